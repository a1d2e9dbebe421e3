/*
 * Installs an application from a zip payload that sits beside the running executable, and later
 * removes it. Install extracts the payload to a temp folder, copies it and the executable's
 * sibling files into the chosen directory, adds the running executable there as the uninstaller,
 * and creates shortcuts. It then saves an installed manifest that lists every copied path.
 * Uninstall works from that manifest. LoadInstalledManifest finds it because Install saves it
 * under the same StringTable.긘() name beside the uninstaller copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using LorneZo.Core.Models;

namespace LorneZo.Bootstrapper.Services;

public sealed class BootstrapperEngine
{
    private readonly JsonDataContractFileSerializer serializer = new();
    private readonly ShortcutService shortcutService = new();
    private readonly RegistryUninstallService registryUninstallService = new();

    /// <summary>
    /// Reads StringTable.궣() from the executable's folder and returns null only when that file is
    /// absent. A file that exists but cannot be read throws.
    /// </summary>
    public InstallerPackageManifest? LoadInstallerManifest(string executablePath)
    {
        string manifestPath = Path.Combine(Path.GetDirectoryName(executablePath) ?? string.Empty, Resources.StringTable.궣());
        return File.Exists(manifestPath)
            ? serializer.Load<InstallerPackageManifest>(manifestPath)
            : null;
    }

    /// <summary>
    /// Same lookup for the StringTable.긘() file that Install writes into the install directory, so
    /// it succeeds when the uninstaller copy runs from there.
    /// </summary>
    public InstalledApplicationManifest? LoadInstalledManifest(string executablePath)
    {
        string manifestPath = Path.Combine(Path.GetDirectoryName(executablePath) ?? string.Empty, Resources.StringTable.긘());
        return File.Exists(manifestPath)
            ? serializer.Load<InstalledApplicationManifest>(manifestPath)
            : null;
    }

    public void Install(string executablePath, InstallerPackageManifest manifest, string selectedInstallDirectory)
    {
        string sourceDirectory = Path.GetDirectoryName(executablePath) ?? string.Empty;
        string payloadPackagePath = Path.Combine(sourceDirectory, Resources.StringTable.귌());
        // Checked before anything is created, so a missing payload leaves no install directory or
        // temp folder behind.
        if (!File.Exists(payloadPackagePath))
            throw new FileNotFoundException(Resources.StringTable.궤());

        // Expands variables such as %LOCALAPPDATA% in the chosen path. CreateDirectory does
        // nothing if the folder already exists.
        string expandedInstallDirectory = Environment.ExpandEnvironmentVariables(selectedInstallDirectory ?? string.Empty);
        Directory.CreateDirectory(expandedInstallDirectory);

        // A fresh GUID subfolder keeps separate runs from extracting into the same place.
        string tempExtractPath = Path.Combine(Path.GetTempPath(), Resources.StringTable.귅(), Guid.NewGuid().ToString(Resources.StringTable.긛()));
        Directory.CreateDirectory(tempExtractPath);
        ZipFile.ExtractToDirectory(payloadPackagePath, tempExtractPath);

        var installedFiles = new List<string>();
        // Ordinal case-insensitive sorting gives the same copy order, and the same InstalledFiles
        // order, on every run.
        foreach (string sourceFile in Directory.EnumerateFiles(tempExtractPath, Resources.StringTable.귴(), SearchOption.AllDirectories).OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
        {
            // Strips the temp root and leading separators. With root C:\T\g and file
            // C:\T\g\bin\a.dll this gives bin\a.dll, which keeps the payload layout.
            string relativePath = sourceFile.Substring(tempExtractPath.Length).TrimStart('\\', '/');
            string destinationFile = Path.Combine(expandedInstallDirectory, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(destinationFile)!);
            File.Copy(sourceFile, destinationFile, true);
            installedFiles.Add(destinationFile);
        }

        string uninstallerTargetPath = Path.Combine(expandedInstallDirectory, Resources.StringTable.궿());
        // The running executable is copied in as StringTable.궿(), and that path is reused in the
        // uninstall string.
        File.Copy(executablePath, uninstallerTargetPath, true);
        installedFiles.Add(uninstallerTargetPath);

        DeployBootstrapperDependencies(sourceDirectory, executablePath, expandedInstallDirectory, installedFiles);

        // With MainExecutableRelativePath bin/App.exe, this becomes bin\App.exe under the install
        // directory.
        string mainExecutablePath = Path.Combine(expandedInstallDirectory, manifest.MainExecutableRelativePath.Replace('/', '\\'));
        string iconFilePath = string.IsNullOrWhiteSpace(manifest.IconFileName)
            ? string.Empty
            : Path.Combine(expandedInstallDirectory, manifest.IconFileName);

        string desktopShortcutPath = string.Empty;
        if (manifest.ShortcutOptions.CreateDesktopShortcut)
            desktopShortcutPath = shortcutService.CreateShortcut(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), manifest.ApplicationName, mainExecutablePath, iconFilePath);

        string startMenuShortcutPath = string.Empty;
        if (manifest.ShortcutOptions.CreateStartMenuShortcut)
        {
            string startMenuFolderName = string.IsNullOrWhiteSpace(manifest.ShortcutOptions.StartMenuFolderName) ? manifest.ApplicationName : manifest.ShortcutOptions.StartMenuFolderName!;
            string startMenuFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), startMenuFolderName);
            startMenuShortcutPath = shortcutService.CreateShortcut(startMenuFolderPath, manifest.ApplicationName, mainExecutablePath, iconFilePath);
        }

        // Shortcut paths stay empty when no shortcut was made. DeleteShortcut skips empty paths.
        var installedManifest = new InstalledApplicationManifest
        {
            ApplicationName = manifest.ApplicationName,
            PublisherName = manifest.PublisherName,
            Version = manifest.Version,
            InstallLocation = expandedInstallDirectory,
            MainExecutablePath = mainExecutablePath,
            ShortcutOptions = manifest.ShortcutOptions,
            DesktopShortcutPath = desktopShortcutPath,
            StartMenuShortcutPath = startMenuShortcutPath,
            InstalledFiles = installedFiles,
        };

        string installedManifestPath = Path.Combine(expandedInstallDirectory, Resources.StringTable.긘());
        // This file is not added to InstalledFiles, so Uninstall deletes it separately.
        serializer.Save(installedManifestPath, installedManifest);

        if (manifest.CreateUninstallEntry)
        {
            // Wraps the uninstaller path between StringTable.귯() and StringTable.궽() to form the
            // registered command.
            string uninstallString = Resources.StringTable.귯() + uninstallerTargetPath + Resources.StringTable.궽();
            registryUninstallService.Register(manifest.ApplicationName, manifest.ApplicationName, manifest.Version, manifest.PublisherName, expandedInstallDirectory, uninstallString);
        }

        DeleteDirectorySafe(tempExtractPath);
    }

    public void Uninstall(string executablePath, InstalledApplicationManifest manifest)
    {
        // LoadInstalledManifest returns null when no manifest file exists. That case throws here
        // before anything is removed.
        if (manifest is null)
            throw new InvalidOperationException(Resources.StringTable.긏());

        shortcutService.DeleteShortcut(manifest.DesktopShortcutPath);
        shortcutService.DeleteShortcut(manifest.StartMenuShortcutPath);
        registryUninstallService.Remove(manifest.ApplicationName);

        // Deletes the longest paths first. Each file is tried on its own and any error is
        // swallowed, so one locked file does not stop the rest. The running executable is skipped
        // through an exact case-insensitive string compare, so it is only skipped when its
        // recorded path is written the same way as executablePath.
        foreach (string filePath in (manifest.InstalledFiles ?? new List<string>()).OrderByDescending(n => n.Length))
        {
            try
            {
                if (File.Exists(filePath) && !string.Equals(filePath, executablePath, StringComparison.OrdinalIgnoreCase))
                    File.Delete(filePath);
            }
            catch
            {
            }
        }

        // Removes the manifest beside the running executable, since it is not listed in
        // InstalledFiles.
        string installedManifestPath = Path.Combine(Path.GetDirectoryName(executablePath) ?? string.Empty, Resources.StringTable.긘());
        if (File.Exists(installedManifestPath))
        {
            try
            {
                File.Delete(installedManifestPath);
            }
            catch
            {
            }
        }

        // The running executable's path and the install directory are handed to a separate
        // process.
        ScheduleInstallDirectoryCleanup(manifest.InstallLocation, executablePath);
    }

    /// <summary>
    /// Copies the top-level files of the source folder that match StringTable.귴() into the install
    /// directory, without subfolders, and records each copy. It skips the running executable,
    /// StringTable.귌(), StringTable.궣() and any name ending in StringTable.긎(). A missing or blank
    /// source folder makes it return without copying.
    /// </summary>
    private static void DeployBootstrapperDependencies(string sourceDirectory, string executablePath, string destinationDirectory, List<string> installedFiles)
    {
        if (string.IsNullOrWhiteSpace(sourceDirectory) || !Directory.Exists(sourceDirectory))
            return;

        string currentExecutableFileName = Path.GetFileName(executablePath);
        foreach (string sourceFile in Directory.EnumerateFiles(sourceDirectory, Resources.StringTable.귴(), SearchOption.TopDirectoryOnly)
                                              .OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
        {
            string fileName = Path.GetFileName(sourceFile);
            if (string.Equals(fileName, currentExecutableFileName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(fileName, Resources.StringTable.귌(), StringComparison.OrdinalIgnoreCase)
                || string.Equals(fileName, Resources.StringTable.궣(), StringComparison.OrdinalIgnoreCase)
                || fileName.EndsWith(Resources.StringTable.긎(), StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            string destinationFileName = fileName;
            // When the running executable is Setup.exe, a file named Setup followed by
            // StringTable.긄() is copied as StringTable.궰().
            if (string.Equals(fileName, Path.GetFileNameWithoutExtension(currentExecutableFileName) + Resources.StringTable.긄(), StringComparison.OrdinalIgnoreCase))
                destinationFileName = Resources.StringTable.궰();

            string destinationFile = Path.Combine(destinationDirectory, destinationFileName);
            // Overwrites, so a top-level payload file of the same name copied earlier is replaced
            // here.
            File.Copy(sourceFile, destinationFile, true);
            installedFiles.Add(destinationFile);
        }
    }

    /// <summary>
    /// Starts a hidden process from StringTable.귙() with the StringTable.긝() format filled with the
    /// executable path as {0} and the install directory as {1}. The process is not waited on.
    /// </summary>
    private static void ScheduleInstallDirectoryCleanup(string installDirectory, string executablePath)
    {
        // Gives up if either path contains a double quote, so neither value can alter the quoting
        // of the formatted arguments. Null paths count as empty here.
        if ((installDirectory ?? string.Empty).IndexOf('"') >= 0 || (executablePath ?? string.Empty).IndexOf('"') >= 0)
            return;

        string arguments = string.Format(Resources.StringTable.긝(), executablePath, installDirectory);
        var startInfo = new ProcessStartInfo(Resources.StringTable.귙(), arguments)
        {
            CreateNoWindow = true,
            UseShellExecute = false,
        };
        Process.Start(startInfo);
    }

    /// <summary>
    /// Best-effort recursive delete. Any error is swallowed so cleanup never fails the caller.
    /// </summary>
    private static void DeleteDirectorySafe(string directoryPath)
    {
        try
        {
            if (Directory.Exists(directoryPath))
                Directory.Delete(directoryPath, recursive: true);
        }
        catch
        {
        }
    }
}
