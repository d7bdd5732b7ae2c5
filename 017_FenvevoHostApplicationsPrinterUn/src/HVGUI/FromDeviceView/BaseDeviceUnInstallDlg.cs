namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard.HVGUI.FromDeviceView
{
    /// <summary>
    /// The device-view uninstall wizard: the hosts whose queues print to the selected devices,
    /// then the host-view wizard's steps for them.
    /// </summary>
    internal class BaseDeviceUnInstallDlg : BaseHostUnInstallDlg
    {
        public BaseDeviceUnInstallDlg()
            : base(new HostList(), SourceType.DeviceView)
        {
        }
    }
}
