using System;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    /// <summary>
    /// Enum hols the Drive Arch value
    /// </summary>
    public enum DriverType
    {
        /// <summary>
        /// Used to hold the x86 Drive Arch
        /// </summary>
        x86,
        /// <summary>
        /// Used to hold the x64 driver Arch
        /// </summary>
        x64,

    }
}
