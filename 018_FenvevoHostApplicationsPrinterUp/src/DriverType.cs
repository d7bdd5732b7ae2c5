/*
 * Lists the two driver architectures, each pinned to an explicit integer value.
 */
namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    public enum DriverType
    {
        x86 = 0,
        x64 = 1,
    }
}
