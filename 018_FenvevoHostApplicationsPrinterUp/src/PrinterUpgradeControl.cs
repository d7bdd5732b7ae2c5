/*
 * Serves as the base of every upgrade-wizard step. It docks a caption panel on top and a fill
 * panel in the centre, where each subclass adds its own controls. The hosting dialog sets
 * Parameters after creating a step, reads NextStepType and PrevStepType to choose the step order
 * and button texts, and forwards Next and Back clicks through buttonNext_click and
 * buttonBack_click. Error messages can come from worker threads and are moved onto the UI thread.
 * The window-menu helpers pass straight through to the uninstallation wizard's base control.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    /// <summary>
    /// Base of the wizard steps: a caption panel on top, the step's own controls in the centre
    /// panel, and the events through which a step talks to the dialog that hosts it.
    /// </summary>
    internal class PrinterUpgradeControl : UserControl
    {
        /// <summary>
        /// Null until the hosting dialog assigns Parameters, which happens after construction, so
        /// it must not be read in a step's constructor.
        /// </summary>
        protected PrinterUpgradeParam parameters;
        /// <summary>
        /// Each step gets its own controller with no host name, so every call must pass the host
        /// explicitly.
        /// </summary>
        protected PrinterUpgradeController puc = new PrinterUpgradeController();
        protected Panel panelBaseTop;
        protected Panel panelBaseCenter;
        protected Label labelBaseTopDescription;
        protected Label labelBaseTopCaption;
        protected Label labelBasePanelDescription;

        public event EventHandler<EventArgs> NextQuery;
        public event EventHandler<BoolEventArgs> EnableNext;
        public event EventHandler EnabeleFinishThread;
        public event EventHandler DisableBackBtnThread;
        public event EventHandler<NextClickEventArgs> NextClick;
        public event EventHandler<EventArgs> BackClick;

        public PrinterUpgradeControl()
        {
            panelBaseTop = new Panel();
            panelBaseCenter = new Panel();
            labelBaseTopCaption = new Label();
            labelBaseTopDescription = new Label();
            labelBasePanelDescription = new Label();
            labelBaseTopCaption.Name = "labelBaseTopCaption";
            labelBaseTopCaption.Font = new Font(Font, FontStyle.Bold);
            labelBaseTopCaption.SetBounds(12, 8, 520, 18);
            labelBaseTopDescription.Name = "labelBaseTopDescription";
            labelBaseTopDescription.SetBounds(24, 28, 500, 30);
            labelBasePanelDescription.Name = "labelBasePanelDescription";
            labelBasePanelDescription.SetBounds(12, 8, 520, 30);
            panelBaseTop.Name = "panelBaseTop";
            panelBaseTop.BackColor = SystemColors.Window;
            panelBaseTop.Dock = DockStyle.Top;
            panelBaseTop.Height = 62;
            panelBaseTop.Controls.Add(labelBaseTopCaption);
            panelBaseTop.Controls.Add(labelBaseTopDescription);
            panelBaseCenter.Name = "panelBaseCenter";
            panelBaseCenter.Dock = DockStyle.Fill;
            panelBaseCenter.Controls.Add(labelBasePanelDescription);
            // The fill panel is added first so the top panel is docked first. The centre then
            // fills only the space left below the 62-pixel top, and adding them in the other order
            // would let the centre lie under the top panel.
            Controls.Add(panelBaseCenter);
            Controls.Add(panelBaseTop);
            // At 544 by 340, the step spans the dialog's 544-pixel client width and ends above the
            // buttons placed at y 350.
            Size = new Size(544, 340);
        }

        public PrinterUpgradeParam Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        public virtual Type NextStepType
        {
            get { return null; }
        }

        public virtual Type PrevStepType
        {
            get { return null; }
        }

        /// <summary>
        /// By default Back is enabled exactly when a previous step exists; the dialog copies this
        /// value into the Back button.
        /// </summary>
        public virtual bool BackButtonEnable
        {
            get { return PrevStepType != null; }
        }

        public virtual bool NextButtonEnable
        {
            get { return true; }
        }

        /// <summary>
        /// With no NextClick handler the click does nothing, so the dialog's Next has no effect for
        /// such a step.
        /// </summary>
        public void buttonNext_click(object sender, NextClickEventArgs e)
        {
            if (NextClick != null)
                NextClick(sender, e);
        }

        /// <summary>
        /// The dialog calls this before replacing the step, so handlers still see the step's
        /// controls.
        /// </summary>
        public void buttonBack_click(object sender, EventArgs e)
        {
            if (BackClick != null)
                BackClick(sender, e);
        }

        /// <summary>Shown when a host or driver check fails; callable from a worker thread.</summary>
        public void ShowErrorMessage()
        {
            ShowMessage(LocalizeManager.GetLocalized("error_case_check"));
        }

        public void ShowNotSupportedErrorMessage()
        {
            ShowMessage(StringResources.driver_not_supported);
        }

        void ShowMessage(string text)
        {
            // Invoke runs the call on the UI thread and blocks the worker until the message box is
            // closed.
            if (InvokeRequired)
            {
                Invoke(new Action<string>(ShowMessage), text);
                return;
            }
            // The box is owned by the step's form, and its caption is the workbench application
            // name, or empty when there is no workbench.
            MessageBox.Show(ParentForm, text, WorkbenchForm.Instance != null ? WorkbenchForm.Instance.ApplicationName : "", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Enables a disabled wizard that is being closed (WM_CLOSE), which Mono would ignore.</summary>
        public static void EnableToClose(Form form, Message m)
        {
            // This only ever enables the form and leaves an enabled form untouched; it runs before
            // base handling, so the close is processed on an enabled form.
            if (m.Msg == 0x0010 && !form.Enabled)
                form.Enabled = true;
        }

        // The window menu calls, made as the uninstallation wizard's steps make them.
        public static IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert)
        {
            // Handles and flags pass through unchanged, so both wizards share one set of
            // window-menu calls.
            return PrinterUnInstallationWizard.BaseHostUnInstallControl.GetSystemMenu(hWnd, bRevert);
        }

        public static int GetMenuItemCount(IntPtr hMenu)
        {
            return PrinterUnInstallationWizard.BaseHostUnInstallControl.GetMenuItemCount(hMenu);
        }

        public static int RemoveMenu(IntPtr hMenu, int nPosition, int wFlags)
        {
            return PrinterUnInstallationWizard.BaseHostUnInstallControl.RemoveMenu(hMenu, nPosition, wFlags);
        }
    }
}
