/*
 * Adds and removes a per-user uninstall entry under HKEY_CURRENT_USER. Register writes five string
 * values under StringTable.귓() plus the key name, and Remove deletes that key's tree from beneath
 * StringTable.귐().
 */
using Microsoft.Win32;

namespace LorneZo.Bootstrapper.Services;

public sealed class RegistryUninstallService
{
    private const string UninstallRegistryPath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";

    public void Register(string keyName, string displayName, string version, string publisher, string installLocation, string uninstallString)
    {
        using RegistryKey? key = Registry.CurrentUser.CreateSubKey(Resources.StringTable.귓() + keyName);
        if (key is null)
            return;

        key.SetValue(Resources.StringTable.궱(), displayName, RegistryValueKind.String);
        key.SetValue(Resources.StringTable.귛(), version, RegistryValueKind.String);
        key.SetValue(Resources.StringTable.궲(), publisher, RegistryValueKind.String);
        key.SetValue(Resources.StringTable.궴(), installLocation, RegistryValueKind.String);
        key.SetValue(Resources.StringTable.귑(), uninstallString, RegistryValueKind.String);
    }

    public void Remove(string keyName)
    {
        using RegistryKey? uninstallKey = Registry.CurrentUser.CreateSubKey(Resources.StringTable.귐());
        uninstallKey?.DeleteSubKeyTree(keyName, throwOnMissingSubKey: false);
    }
}
