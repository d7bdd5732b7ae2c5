using System;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard.DVGUI
{
    /// <summary>The outcome of the driver-view wizard's check of the selected drivers' hosts.</summary>
    internal enum StatusList
    {
        NoError,
        ErrorHostNotFound,
        ErrorHostIsNotAuthorised,
        ListOfHostUnAuthorized,
        DriverNotFound
    }

    /// <summary>
    /// A step of the driver-view wizard (BaseDVUnInstallationDlg): the host-view step with this
    /// wizard's Next click and the events by which it drives the dialog's buttons.
    /// </summary>
    internal class BaseDVUnInstallControl : BaseHostUnInstallControl
    {
        public new event EventHandler<NextClickEventArgs> NextClick;
        public event EventHandler NextQuery;
        public event EventHandler<BoolEventArgs> EnableNext;
        public event EventHandler EnabeleFinishThread;

        public virtual bool NavigationButtonsVisible
        {
            get { return true; }
        }

        public virtual bool NextButtonEnable
        {
            get { return true; }
        }

        public void buttonNext_click(object sender, NextClickEventArgs e)
        {
            if (NextClick != null)
                NextClick(sender, e);
        }
    }
}
