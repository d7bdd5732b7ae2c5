/*
 * The entry point sets the visual-style and text-rendering defaults, then returns without opening
 * any form.
 */
#region USING DIRECTIVES

using System;
using System.Windows.Forms;
using Fenvevo.Device.Applications.CommonDeviceProperties;

#endregion USING DIRECTIVES

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must be called before any window is created.
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
