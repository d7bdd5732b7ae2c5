using System;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    /// <summary>
    /// Enum to hold the Source page identification value
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// Used to hold the Source view as Host view
        /// </summary>
        HostView,
        /// <summary>
        /// Used to hold the Source view as Device View
        /// </summary>
        DeviceView,
    }
}
