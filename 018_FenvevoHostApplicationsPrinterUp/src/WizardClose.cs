using System.Windows.Forms;

// The wizards disable themselves before they close on an error; Mono drops the close (WM_CLOSE) of
// a disabled form, so each wizard takes it enabled.
namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    internal partial class BaseDVUpgradeDlg
    {
        protected override void WndProc(ref Message m)
        {
            PrinterUpgradeControl.EnableToClose(this, m);
            base.WndProc(ref m);
        }
    }
}

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.QVGUI
{
    internal partial class BaseQueueViewUpgradeDlg
    {
        protected override void WndProc(ref Message m)
        {
            PrinterUpgradeControl.EnableToClose(this, m);
            base.WndProc(ref m);
        }
    }
}

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.QVAddGUI
{
    internal partial class BaseQVAddlDlg
    {
        protected override void WndProc(ref Message m)
        {
            PrinterUpgradeControl.EnableToClose(this, m);
            base.WndProc(ref m);
        }
    }
}
