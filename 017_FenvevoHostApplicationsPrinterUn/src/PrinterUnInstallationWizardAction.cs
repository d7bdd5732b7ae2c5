/*
 * Menu and toolbar commands of the workbench that open the printer uninstall wizards in host,
 * driver and device view, or delete the selected print queue. Where a toolbar counterpart exists,
 * it runs the same body as its menu command.
 */
using System.Windows.Forms;
using System.IO.Compression;

using Fenvevo.Host.Applications.PrinterUnInstallationWizard;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.DVGUI;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.HVGUI;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.HVGUI.FromDeviceView;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;

using Fenvevo.Core.Workbench;
using Fenvevo.Core.Workbench.Debug;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    public class HostUnInstallPrinterCommand : AbstractKMMenuCommand
    {
        public override void Run() //Drill down to host view Printer UnInstallation wizard
        {
            BaseHostUnInstallDlg f = new BaseHostUnInstallDlg();
            // ShowDialog is modal, so Run returns only after the user closes the wizard.
            f.ShowDialog();
        }
    }

    public class DriverUnInstallPrinterCommand : AbstractKMMenuCommand
    {
        public override void Run() //Drill down to driver view Printer UnInstallation wizard
        {
            // The driver-view wizard starts at its confirmation step and, on finish, hides itself
            // and opens the process wizard over itself.
            BaseDVUnInstallationDlg f = new BaseDVUnInstallationDlg();
            f.ShowDialog();
        }
    }

    public class DeleteQueueCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            // A fresh DeleteQueue is created on every run, so no state is kept between runs.
            Fenvevo.Host.Applications.PrinterUnInstallationWizard.DeleteQueue delprinter = new Fenvevo.Host.Applications.PrinterUnInstallationWizard.DeleteQueue();
            delprinter.DeleteSelectedQueue();
        }
    }

    public class DeleteQueueToolCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            Fenvevo.Host.Applications.PrinterUnInstallationWizard.DeleteQueue delprinter = new Fenvevo.Host.Applications.PrinterUnInstallationWizard.DeleteQueue();
            delprinter.DeleteSelectedQueue();
        }
    }

    public class HostUnInstallPrinterToolCommand : AbstractKMToolCommand 
    {
        public override void Run() //Drill down to host view Printer UnInstallation wizard
        {
            BaseHostUnInstallDlg f = new BaseHostUnInstallDlg();
            f.ShowDialog();
        }
    }

    public class DriverUnInstallPrinterToolCommand : AbstractKMToolCommand 
    {
        public override void Run() //Drill down to Dv view Printer UnInstallation wizard
        {
            BaseDVUnInstallationDlg f = new BaseDVUnInstallationDlg();
            f.ShowDialog();
        }
    }

    public class UnInstallPrinterFromDeviceViewCommand : AbstractKMMenuCommand 
    {
        public override void Run() //UnInstallation from DM with menu Item
        {
            BaseDeviceUnInstallDlg f = new BaseDeviceUnInstallDlg();
            // The device-view wizard has only a menu entry and is shown modally like the others.
            f.ShowDialog(); 
        }
    }
}
