namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI.FromDeviceView
{
    /// <summary>
    /// The upgrade wizard started from the devices view: as the host-view wizard, starting with the
    /// hosts whose queues serve the selected devices.
    /// </summary>
    internal class BaseDeviceViewUpgrade : BaseHostUpgradeDlg
    {
        public BaseDeviceViewUpgrade() : base(typeof(HostList))
        {
        }
    }
}
