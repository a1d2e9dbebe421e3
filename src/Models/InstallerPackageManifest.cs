/*
 * Describes a setup package: the product details shown in the wizard, the proposed install folder,
 * optional icon and licence files, and the trial, shortcut and uninstall-entry choices.
 */
namespace LorneZo.Core.Models;

/// <summary>
/// The package manifest that sits beside the setup executable.
/// </summary>
public sealed class InstallerPackageManifest
{
    public string ApplicationName { get; set; }

    public string PublisherName { get; set; }

    public string Version { get; set; }

    public string DefaultInstallDirectory { get; set; }

    public string MainExecutableRelativePath { get; set; }

    public string? IconFileName { get; set; }

    /// <summary>
    /// Null skips the licence page, while a name whose file is missing makes loading the package
    /// fail.
    /// </summary>
    public string? LicenseAgreementFileName { get; set; }

    public bool IsTrialBuild { get; set; }

    public string TrialBannerText { get; set; }

    public bool CreateUninstallEntry { get; set; }

    public ShortcutOptions ShortcutOptions { get; set; }
}
