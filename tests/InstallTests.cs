/*
 * Drives the setup wizard form and the engine's Install against a throwaway package. It checks the
 * licence page, header and path page, and the Next and Back flow gated by agreement. It also
 * checks that a missing manifest, licence or payload is refused, and which files, record and
 * registry entry an install leaves.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LorneZo.Bootstrapper.Services;
using LorneZo.Bootstrapper.Views;
using LorneZo.Core.Models;
using Xunit;
using static LorneZo.Bootstrapper.Tests.TestPackage;

namespace LorneZo.Bootstrapper.Tests;

public sealed class InstallTests
{
    [Fact]
    public void InstallModeStartsOnTheLicencePageWithThePackageHeader()
    {
        using var package = new TestPackage();
        using var form = ShowForm(false, package.SetupPath);

        // The title starts with the application name, which is unique to each package.
        Assert.StartsWith(package.Manifest.ApplicationName, form.Text);
        Assert.Equal(package.Manifest.ApplicationName, Get<Label>(form, "lbl제품명").Text);
        Assert.Equal("Test Publisher", Get<Label>(form, "lbl배포사").Text);
        // Only the end is checked because the label carries a prefix before the version.
        Assert.EndsWith("2.1.0", Get<Label>(form, "lbl버전").Text);
        Assert.NotNull(Get<PictureBox>(form, "pic아이콘").Image);
        Assert.True(Get<Label>(form, "lbl체험판").Visible);
        Assert.Equal("trial", Get<Label>(form, "lbl체험판").Text);
        // TestPackage writes each file's own name as its content, so this shows the licence file
        // was loaded.
        Assert.Equal("license.txt", Get<RichTextBox>(form, "txt약관").Text);
        Assert.True(Get<Panel>(form, "pnl약관").Visible);
        Assert.False(Get<Panel>(form, "pnl경로").Visible);
        // The path box starts from the manifest's DefaultInstallDirectory, which TestPackage sets
        // to its install folder.
        Assert.Equal(package.InstallFolder, Get<TextBox>(form, "txt경로").Text);
    }

    [Fact]
    public void WithoutALicenceTheWizardOpensOnThePathPage()
    {
        using var package = new TestPackage(licenseFileName: null);
        using var form = ShowForm(false, package.SetupPath);

        Assert.False(Get<Panel>(form, "pnl약관").Visible);
        Assert.True(Get<Panel>(form, "pnl경로").Visible);
        Assert.False(Get<Label>(form, "lbl약관단계").Visible);
        Assert.False(Get<Button>(form, "btn이전").Visible);
        Assert.True(Get<Button>(form, "btn설치").Visible);
    }

    [Fact]
    public void AMissingManifestOrNamedLicenceIsRefused()
    {
        using var package = new TestPackage(licenseFileName: "absent.txt");
        using var form = new MainForm(false);

        // A named licence whose file is absent fails first; once installer.json is gone too,
        // loading fails with InvalidOperationException instead.
        Assert.Throws<FileNotFoundException>(() => Call(form, "LoadInstallMode", package.SetupPath));
        File.Delete(Path.Combine(package.Folder, "installer.json"));
        Assert.Throws<System.InvalidOperationException>(() => Call(form, "LoadInstallMode", package.SetupPath));
    }

    [Fact]
    public void NextNeedsAgreementAndBackReturnsToTheLicence()
    {
        using var package = new TestPackage();
        using var form = ShowForm(false, package.SetupPath);
        var next = Get<Button>(form, "btn다음");

        // Next stays disabled until the agreement box is ticked.
        Assert.False(next.Enabled);
        Get<CheckBox>(form, "chk동의").Checked = true;
        Assert.True(next.Enabled);
        next.PerformClick();
        Assert.True(Get<Panel>(form, "pnl경로").Visible);
        Assert.False(Get<Panel>(form, "pnl약관").Visible);
        Assert.True(Get<Button>(form, "btn설치").Visible);

        Get<Button>(form, "btn이전").PerformClick();
        Assert.True(Get<Panel>(form, "pnl약관").Visible);
        Assert.False(Get<Panel>(form, "pnl경로").Visible);
    }

    [Fact]
    public void InstallLaysOutThePayloadTheUninstallerAndTheRecord()
    {
        using var package = new TestPackage();
        new BootstrapperEngine().Install(package.SetupPath, package.Manifest, package.InstallFolder);

        // Sorted ordinally, so capitals come before lower case. Setup.exe arrives renamed as
        // Uninstall.exe with its .config following it, while Setup.pdb and installer.json are not
        // copied.
        string[] expected = { "Uninstall.exe", "Uninstall.exe.config", "app.ico", "bin/App.exe", "installed.json", "license.txt", "readme.txt" };
        Assert.Equal(expected, Directory.GetFiles(package.InstallFolder, "*", SearchOption.AllDirectories)
            .Select(f => f.Substring(package.InstallFolder.Length + 1).Replace('\\', '/')).OrderBy(f => f, System.StringComparer.Ordinal));
        // Contents equal to the source file names prove that the uninstaller and its config are
        // copies of Setup.exe and its config.
        Assert.Equal("Setup.exe", File.ReadAllText(package.UninstallerPath));
        Assert.Equal("Setup.exe.config", File.ReadAllText(package.UninstallerPath + ".config"));

        var record = new JsonDataContractFileSerializer().Load<InstalledApplicationManifest>(Path.Combine(package.InstallFolder, "installed.json"))!;
        // The record lists every installed file by full path, except installed.json itself.
        Assert.Equal(expected.Where(f => f != "installed.json").Select(f => Path.Combine(package.InstallFolder, f)).OrderBy(f => f),
            record.InstalledFiles.OrderBy(f => f));
        Assert.Equal(package.InstallFolder, record.InstallLocation);

        using var key = package.OpenUninstallKey()!;
        Assert.Equal(package.Manifest.ApplicationName, key.GetValue("DisplayName"));
        Assert.Equal("2.1.0", key.GetValue("DisplayVersion"));
        Assert.Equal("Test Publisher", key.GetValue("Publisher"));
        Assert.Equal(package.InstallFolder, key.GetValue("InstallLocation"));
        // The uninstaller path is quoted so that folders with spaces still parse, and the switch
        // follows it.
        Assert.Equal("\"" + package.UninstallerPath + "\" /uninstall", key.GetValue("UninstallString"));
    }

    [Fact]
    public void InstallWithoutAPayloadIsRefused()
    {
        using var package = new TestPackage();
        File.Delete(Path.Combine(package.Folder, "payload.zip"));

        Assert.Throws<FileNotFoundException>(() => new BootstrapperEngine().Install(package.SetupPath, package.Manifest, package.InstallFolder));
        // A refused install leaves no uninstaller in the target folder.
        Assert.False(File.Exists(package.UninstallerPath));
    }
}
