/*
 * Builds a throwaway package folder in the temp directory, holding a zipped payload, stub setup
 * files, an icon and a saved manifest. On disposal it removes that folder, the install folder and
 * the registry entry. Its static helpers let tests build the wizard form without its own Load
 * handler and reach private fields and methods by reflection, rethrowing the real exception.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.ExceptionServices;
using LorneZo.Bootstrapper.Services;
using LorneZo.Bootstrapper.Views;
using LorneZo.Core.Models;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorneZo.Bootstrapper.Tests;

/// <summary>
/// A package folder as the setup program ships it: Setup.exe with its .config and .pdb, the
/// manifest, a licence and payload.zip; and an install folder beside it.
/// </summary>
public sealed class TestPackage : IDisposable
{
    /// <summary>
    /// A fresh GUID keeps each package's folder distinct. Field initializers run before the
    /// constructor body, so Folder, and with it InstallFolder, is ready when the manifest is built.
    /// </summary>
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "setup-test-" + Guid.NewGuid().ToString("N"));
    public readonly InstallerPackageManifest Manifest;

    public TestPackage(string? licenseFileName = "license.txt")
    {
        // The GUID in the name also gives this package a registry key of its own.
        Manifest = new InstallerPackageManifest
        {
            ApplicationName = "Test App " + Guid.NewGuid().ToString("N"),
            PublisherName = "Test Publisher",
            Version = "2.1.0",
            DefaultInstallDirectory = InstallFolder,
            MainExecutableRelativePath = "bin/App.exe",
            LicenseAgreementFileName = licenseFileName,
            IconFileName = "app.ico",
            IsTrialBuild = true,
            TrialBannerText = "trial",
            CreateUninstallEntry = true,
            ShortcutOptions = new ShortcutOptions(),
        };
        // The payload is zipped from a scratch folder that is then deleted, so only payload.zip
        // remains, holding bin/App.exe and readme.txt.
        Directory.CreateDirectory(Path.Combine(Folder, "payload", "bin"));
        File.WriteAllText(Path.Combine(Folder, "payload", "bin", "App.exe"), "app");
        File.WriteAllText(Path.Combine(Folder, "payload", "readme.txt"), "readme");
        ZipFile.CreateFromDirectory(Path.Combine(Folder, "payload"), Path.Combine(Folder, "payload.zip"));
        Directory.Delete(Path.Combine(Folder, "payload"), true);
        // Each file's content is its own name, which lets tests tell which source file a copy came
        // from.
        foreach (string name in new[] { "Setup.exe", "Setup.exe.config", "Setup.pdb", "license.txt" })
            File.WriteAllText(Path.Combine(Folder, name), name);
        // A real icon, so that the form's picture box gets an image.
        using (var icon = File.Create(Path.Combine(Folder, "app.ico")))
            SystemIcons.Application.Save(icon);
        new JsonDataContractFileSerializer().Save(Path.Combine(Folder, "installer.json"), Manifest);
    }

    public string SetupPath => Path.Combine(Folder, "Setup.exe");

    /// <summary>
    /// A sibling of Folder rather than a folder inside it, so the install folder holds only what
    /// the install puts there.
    /// </summary>
    public string InstallFolder => Folder + "-app";

    public string UninstallerPath => Path.Combine(InstallFolder, "Uninstall.exe");

    /// <summary>
    /// Returns null when the key is absent, which UninstallTests relies on.
    /// </summary>
    public RegistryKey? OpenUninstallKey() =>
        Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + Manifest.ApplicationName);

    public void Dispose()
    {
        // CreateSubKey opens the parent key, creating it if needed; false makes the delete do
        // nothing when the app's key was never written.
        Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall").DeleteSubKeyTree(Manifest.ApplicationName, false);
        foreach (string folder in new[] { Folder, InstallFolder })
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
    }

    /// <summary>
    /// The form, loaded for the given executable and shown. The test calls the load step itself,
    /// since in a test host the form's own Load would look beside the host's executable.
    /// </summary>
    public static MainForm ShowForm(bool isUninstallMode, string executablePath)
    {
        var form = new MainForm(isUninstallMode);
        // A delegate bound to this form and its OnFormLoad compares equal to a subscription of
        // that same method on that form, so removing it unhooks the handler.
        form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, "OnFormLoad");
        Call(form, isUninstallMode ? "LoadUninstallMode" : "LoadInstallMode", executablePath);
        form.Show();
        return form;
    }

    /// <summary>
    /// Reads a private instance field; a wrong field name ends in a NullReferenceException from the
    /// null-forgiving access.
    /// </summary>
    public static T Get<T>(object target, string fieldName) =>
        (T)target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(target);

    public static object Call(object target, string methodName, params object[] arguments)
    {
        // A Type target selects a static method on that type, as UninstallTests does for Program.
        var method = (target as Type ?? target.GetType()).GetMethod(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic)!;
        try
        {
            return method.Invoke(target is Type ? null : target, arguments);
        }
        catch (TargetInvocationException exception)
        {
            // Reflection wraps exceptions; rethrowing the inner one with its stack lets
            // Assert.Throws see the real type.
            ExceptionDispatchInfo.Capture(exception.InnerException!).Throw();
            // Never reached; it tells the compiler that this path does not fall through.
            throw;
        }
    }
}
