/*
 * Tool command that, when run, opens the dialog from the QVAddGUI namespace as a modal window.
 */
using System.Windows.Forms;
using Fenvevo.Core.CoreServices;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.QVAddGUI;
using Fenvevo.Core.Workbench;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    public class QueueAddDriverToolCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            BaseQVAddlDlg addDlg = new BaseQVAddlDlg();
            // ShowDialog blocks until the user closes the dialog, and its result is discarded.
            addDlg.ShowDialog();
        }
    }
}
