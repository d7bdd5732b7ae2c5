/*
 * Tool command that, when run, opens the device view upgrade window from the FromDeviceView
 * namespace as a modal dialog.
 */
using System.Windows.Forms;
using Fenvevo.Core.CoreServices;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI.FromDeviceView;
using Fenvevo.Core.Workbench;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    public class UpgradePrinterFromDeviceViewCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            BaseDeviceViewUpgrade addDlg = new BaseDeviceViewUpgrade();
            // ShowDialog blocks until the window closes, and Run ignores the returned result.
            addDlg.ShowDialog();
        }
    }
}
