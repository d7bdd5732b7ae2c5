/*
 * Tool command that, when run, opens the queue view upgrade dialog from the QVGUI namespace
 * modally.
 */
using System.Windows.Forms;
using Fenvevo.Core.CoreServices;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.QVGUI;
using Fenvevo.Core.Workbench;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    public class QueueUpgradePrinterToolCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            BaseQueueViewUpgradeDlg baseDialog = new BaseQueueViewUpgradeDlg();
            // Run does not return until the user closes this dialog, and the result is discarded.
            baseDialog.ShowDialog();
        }
    }
}
