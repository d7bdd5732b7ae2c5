/*
 * Distinguishes host view from device view, each pinned to a fixed integer value.
 */
namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    public enum SourceType
    {
        HostView = 0,
        DeviceView = 1,
    }
}
