/*
 * Installs a throwaway package, then checks the wizard in uninstall mode and that a missing
 * installed record is refused. It also checks that Uninstall removes the files and registry entry
 * at once and the folder shortly after.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using LorneZo.Bootstrapper.Services;
using LorneZo.Bootstrapper.Views;
using Xunit;
using static LorneZo.Bootstrapper.Tests.TestPackage;

namespace LorneZo.Bootstrapper.Tests;

public sealed class UninstallTests
{
    [Fact]
    public void UninstallModeShowsTheRecordAndOnlyTheRemoveButton()
    {
        using var package = new TestPackage();
        new BootstrapperEngine().Install(package.SetupPath, package.Manifest, package.InstallFolder);
        using var form = ShowForm(true, package.UninstallerPath);

        // A capitalised switch is accepted, so the argument check ignores case.
        Assert.True((bool)Call(typeof(MainForm).Assembly.GetType("LorneZo.Bootstrapper.Program")!, "IsUninstallArgument", "/Uninstall"));
        Assert.EndsWith(package.Manifest.ApplicationName, Get<Label>(form, "lbl제품명").Text);
        Assert.Equal("Test Publisher", Get<Label>(form, "lbl배포사").Text);
        Assert.EndsWith("2.1.0", Get<Label>(form, "lbl버전").Text);
        Assert.Equal(package.InstallFolder, Get<TextBox>(form, "txt경로").Text);
        // In uninstall mode the path is shown but cannot be edited, and of the navigation buttons
        // only the install button is visible.
        Assert.False(Get<TextBox>(form, "txt경로").Enabled);
        Assert.True(Get<Button>(form, "btn설치").Visible);
        Assert.False(Get<Button>(form, "btn다음").Visible);
        Assert.False(Get<Button>(form, "btn이전").Visible);
        Assert.False(Get<Panel>(form, "pnl약관").Visible);
    }

    [Fact]
    public void UninstallModeWithoutARecordIsRefused()
    {
        using var package = new TestPackage();
        using var form = new MainForm(true);

        // Setup.exe's folder has no installed.json, so loading from there fails, and so does
        // Uninstall when it is given no record.
        Assert.Throws<InvalidOperationException>(() => Call(form, "LoadUninstallMode", package.SetupPath));
        Assert.Throws<InvalidOperationException>(() => new BootstrapperEngine().Uninstall(package.SetupPath, null!));
    }

    [Fact]
    public void UninstallRemovesTheFilesTheEntryAndThenTheFolder()
    {
        using var package = new TestPackage();
        var engine = new BootstrapperEngine();
        engine.Install(package.SetupPath, package.Manifest, package.InstallFolder);
        // The record is read from beside the uninstaller's path.
        var record = engine.LoadInstalledManifest(package.UninstallerPath)!;

        engine.Uninstall(package.UninstallerPath, record);

        // Right after Uninstall, only the uninstaller itself is still on disk.
        Assert.Equal(new[] { package.UninstallerPath }, Directory.GetFiles(package.InstallFolder, "*", SearchOption.AllDirectories));
        Assert.Null(package.OpenUninstallKey());
        // The folder goes away only after a delay, so the test polls every 100 ms for up to 10
        // seconds.
        var clock = Stopwatch.StartNew();
        while (Directory.Exists(package.InstallFolder) && clock.Elapsed < TimeSpan.FromSeconds(10))
            Thread.Sleep(100);
        Assert.False(Directory.Exists(package.InstallFolder));
    }
}
