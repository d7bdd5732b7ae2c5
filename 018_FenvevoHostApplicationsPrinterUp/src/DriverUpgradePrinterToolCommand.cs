/*
 * Tool command that, when run, opens the driver upgrade dialog as a modal window over the caller.
 */
using System.Windows.Forms;
using Fenvevo.Host.Applications.PrinterUpgradeWizard;
using Fenvevo.Core.CoreServices;
using Fenvevo.Core.Workbench;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    public class DriverUpgradePrinterToolCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            BaseDVUpgradeDlg baseDialog = new BaseDVUpgradeDlg();
            // ShowDialog blocks until the user closes the dialog, and its result is not used.
            baseDialog.ShowDialog();
        }
    }
}
