/*
 * Creates and deletes shortcut files. The shortcut is made through a COM object found by ProgID
 * StringTable.긍() and driven with late-bound dynamic calls. The file name is the shortcut name
 * plus StringTable.귮(), and the returned path is what the caller stores for later deletion.
 */
using System;
using System.IO;

namespace LorneZo.Bootstrapper.Services;

public sealed class ShortcutService
{
    public string CreateShortcut(string folderPath, string shortcutName, string targetPath, string iconPath)
    {
        Directory.CreateDirectory(folderPath);
        string shortcutPath = Path.Combine(folderPath, shortcutName + Resources.StringTable.귮());

        Type? shellType = Type.GetTypeFromProgID(Resources.StringTable.긍());
        // Throws when that ProgID is not registered on the machine.
        if (shellType is null)
            throw new InvalidOperationException(Resources.StringTable.귗());

        dynamic shell = Activator.CreateInstance(shellType);
        dynamic shortcut = shell.CreateShortcut(shortcutPath);
        shortcut.TargetPath = targetPath;
        // Runs the target from its own folder.
        shortcut.WorkingDirectory = Path.GetDirectoryName(targetPath);

        // An empty or nonexistent icon path leaves the icon unset rather than failing.
        if (!string.IsNullOrWhiteSpace(iconPath) && File.Exists(iconPath))
            shortcut.IconLocation = iconPath;

        shortcut.Save();
        return shortcutPath;
    }

    public void DeleteShortcut(string shortcutPath)
    {
        // An empty path or an already-missing file is ignored, so repeated uninstalls do not throw
        // here.
        if (!string.IsNullOrWhiteSpace(shortcutPath) && File.Exists(shortcutPath))
            File.Delete(shortcutPath);
    }
}
