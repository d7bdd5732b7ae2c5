/*
 * Provides the base page for each wizard step: a fixed-size control with a caption band over a
 * fill area, plus a parameter object and an uninstall controller. The hosting dialog swaps in its
 * own parameter object through Parameters. It reads NextStepType and PrevStepType to choose the
 * following page and to enable Back. It forwards its button clicks through buttonNext_click and
 * buttonBack_click to the step's events, where a handler can clear AllowProceed to keep the wizard
 * on the page. The window menu wrappers turn a failing native call into zero results.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    /// <summary>Raised by a wizard's Next button; a step clears AllowProceed to stay.</summary>
    internal class NextClickEventArgs : EventArgs
    {
        /// <summary>
        /// Starts true, so a step with no handler, or whose handlers accept, lets the wizard move
        /// on.
        /// </summary>
        public bool AllowProceed = true;
    }

    /// <summary>
    /// A step of the host-view and device-view wizards: a caption panel on top, the step's page
    /// below, the wizard's parameters, and the Next and Back clicks of the dialog hosting it.
    /// </summary>
    internal class BaseHostUnInstallControl : UserControl
    {
        protected Panel panelBaseTop;
        protected Panel panelBaseCenter;
        protected Label labelBaseTopCaption;
        protected Label labelBasePanelDescription;
        /// <summary>
        /// Each step starts with its own object, but the dialog replaces it through Parameters
        /// before showing the step, so all pages of one wizard work on the same object.
        /// </summary>
        protected UnInstallationParam parameters = new UnInstallationParam();
        /// <summary>
        /// Built with an empty host name; steps such as HostList pass the host name to each call
        /// instead.
        /// </summary>
        protected PrinterUnInstallController huc = new PrinterUnInstallController(string.Empty);

        public event EventHandler<NextClickEventArgs> NextClick;
        public event EventHandler<EventArgs> BackClick;

        public BaseHostUnInstallControl()
        {
            panelBaseTop = new Panel();
            panelBaseCenter = new Panel();
            labelBaseTopCaption = new Label();
            labelBasePanelDescription = new Label();
            panelBaseTop.Dock = DockStyle.Top;
            panelBaseTop.Height = 48;
            panelBaseTop.BackColor = SystemColors.Window;
            labelBaseTopCaption.SetBounds(12, 16, 460, 20);
            labelBaseTopCaption.Font = new Font(Font, FontStyle.Bold);
            panelBaseTop.Controls.Add(labelBaseTopCaption);
            panelBaseCenter.Dock = DockStyle.Fill;
            labelBasePanelDescription.SetBounds(12, 8, 460, 32);
            panelBaseCenter.Controls.Add(labelBasePanelDescription);
            // The fill panel is added before the top panel because WinForms docks the last-added
            // control first. That lets the caption band claim its 48 pixels before the fill panel
            // takes the rest. In the other order the fill panel would lie under the band.
            Controls.Add(panelBaseCenter);
            Controls.Add(panelBaseTop);
            // 484 by 330 fits the dialog's 484-wide client area above its separator line at 332.
            Size = new Size(484, 330);
        }

        public UnInstallationParam Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        public virtual bool BackButton
        {
            // Back is offered only when a step names a previous page; the base names none.
            get { return PrevStepType != null; }
        }

        public virtual Type NextStepType
        {
            // Null marks the last step: the dialog labels Next as Finish and starts the uninstall
            // on it.
            get { return null; }
        }

        public virtual Type PrevStepType
        {
            get { return null; }
        }

        /// <summary>
        /// Called by the dialog rather than bound to a button; handlers get the dialog's own event
        /// args, and the dialog reads AllowProceed from them once this returns.
        /// </summary>
        public void buttonNext_click(object sender, NextClickEventArgs e)
        {
            if (NextClick != null)
                NextClick(sender, e);
        }

        public void buttonBack_click(object sender, EventArgs e)
        {
            if (BackClick != null)
                BackClick(sender, e);
        }

        /// <summary>A host that can't be reached or managed, or lacks the driver.</summary>
        public void ShowErrorMessage()
        {
            // Falls back to an empty caption when no workbench window exists.
            MessageBox.Show(ParentForm, StringResources.host_error, WorkbenchForm.Instance != null ? WorkbenchForm.Instance.ApplicationName : "", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        [DllImport("user32.dll", EntryPoint = "GetSystemMenu")]
        static extern IntPtr NativeGetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll", EntryPoint = "GetMenuItemCount")]
        static extern int NativeGetMenuItemCount(IntPtr hMenu);

        [DllImport("user32.dll", EntryPoint = "RemoveMenu")]
        static extern int NativeRemoveMenu(IntPtr hMenu, int nPosition, int wFlags);

        // The window menu calls do nothing where user32 is missing (Mono on Linux).
        public static IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert)
        {
            // Any failure of the native call, such as the library not loading, yields a null
            // handle, which the two wrappers below treat as no menu.
            try { return NativeGetSystemMenu(hWnd, bRevert); }
            catch (Exception) { return IntPtr.Zero; }
        }

        public static int GetMenuItemCount(IntPtr hMenu)
        {
            // A null handle short-circuits to zero items without a native call.
            try { return hMenu == IntPtr.Zero ? 0 : NativeGetMenuItemCount(hMenu); }
            catch (Exception) { return 0; }
        }

        public static int RemoveMenu(IntPtr hMenu, int nPosition, int wFlags)
        {
            try { return hMenu == IntPtr.Zero ? 0 : NativeRemoveMenu(hMenu, nPosition, wFlags); }
            catch (Exception) { return 0; }
        }
    }
}
