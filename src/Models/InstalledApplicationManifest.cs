using System.Collections.Generic;

namespace LorneZo.Core.Models;

/// <summary>
/// The record written into the install folder, which the uninstaller reads back.
/// </summary>
public sealed class InstalledApplicationManifest
{
    public string ApplicationName { get; set; }

    public string PublisherName { get; set; }

    public string Version { get; set; }

    public string InstallLocation { get; set; }

    public string MainExecutablePath { get; set; }

    public ShortcutOptions ShortcutOptions { get; set; }

    public string DesktopShortcutPath { get; set; }

    public string StartMenuShortcutPath { get; set; }

    public List<string> InstalledFiles { get; set; }
}
