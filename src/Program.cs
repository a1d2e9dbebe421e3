/*
 * Starts the Windows Forms UI and passes MainForm true when any command-line argument matches
 * StringTable.귧(), compared case-insensitively.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LorneZo.Bootstrapper.Views;

namespace LorneZo.Bootstrapper
{
    internal static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // A null args array makes the ?. chain yield null, and null == true is false, so
            // MainForm then gets false.
            Application.Run(new MainForm(args?.Any(IsUninstallArgument) == true));
        }

        private static bool IsUninstallArgument(string argument)
        {
            return string.Equals(argument, Resources.StringTable.귧(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
