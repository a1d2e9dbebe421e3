/*
 * Holds which shortcuts to create and an optional Start menu folder name for them.
 */
namespace LorneZo.Core.Models;

public sealed class ShortcutOptions
{
    public bool CreateDesktopShortcut { get; set; }

    public bool CreateStartMenuShortcut { get; set; }

    public string? StartMenuFolderName { get; set; }
}
