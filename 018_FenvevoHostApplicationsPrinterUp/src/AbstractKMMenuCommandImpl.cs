/*
 * Five commands each open an upgrade wizard dialog modally from Run. ShowDialog blocks the calling
 * thread until the user closes the dialog. Each Run builds a new dialog, so nothing carries over
 * between runs. The host-view menu command and the host tool command open the same dialog type.
 */
using Fenvevo.Core.Workbench;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    public class HVUpgradePrinterCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI.BaseHostUpgradeDlg dlg = new HVGUI.BaseHostUpgradeDlg();

            dlg.ShowDialog();
        }
    }

    public class DVUpgradePrinterCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            BaseDVUpgradeDlg dlg = new BaseDVUpgradeDlg();
            
            dlg.ShowDialog();
        }
    }
	
	public class QVUpgradePrinterCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            QVGUI.BaseQueueViewUpgradeDlg dlg = new QVGUI.BaseQueueViewUpgradeDlg();
            dlg.ShowDialog();
        }
    }
    public class QVInstallAddlDriverCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            QVAddGUI.BaseQVAddlDlg dlg = new QVAddGUI.BaseQVAddlDlg();
            dlg.ShowDialog();
        }
    }

    /// <summary>
    /// This opens the same wizard as HVUpgradePrinterCommand, but from a tool command rather than a
    /// menu command.
    /// </summary>
    public class HostUpgradePrinterToolCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI.BaseHostUpgradeDlg dlg = new HVGUI.BaseHostUpgradeDlg();

            dlg.ShowDialog();
        }
    }
}
