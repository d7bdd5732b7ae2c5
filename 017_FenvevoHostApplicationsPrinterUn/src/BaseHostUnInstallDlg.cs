/*
 * Runs a wizard that shows one step control at a time in a fixed dialog with Back, Next and Cancel
 * buttons. Every step gets the same parameter object, tagged with the view the wizard was started
 * from. Each Next click first lets the current step veto. It then either creates the step's next
 * page by its type or, on the last page, hides the wizard and runs the uninstall progress window
 * modally before closing. Back also recreates its page from a type, so a step's controls are
 * rebuilt each time it is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;
using WM = Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager.WindowManager;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    /// <summary>
    /// The host-view uninstall wizard: select printers and drivers of the selected hosts, confirm,
    /// then the progress window. Its Next button is named "buttonNext", as the steps look it up.
    /// </summary>
    internal class BaseHostUnInstallDlg : Form
    {
        protected UnInstallationParam parameters = new UnInstallationParam();
        BaseHostUnInstallControl hostStep;
        Button buttonBack = new Button();
        Button buttonNext = new Button();
        Button buttonCancel = new Button();

        /// <summary>
        /// The host-view wizard starts with the printer selection page.
        /// </summary>
        public BaseHostUnInstallDlg()
            : this(new SelectRemotePrinter(), SourceType.HostView)
        {
        }

        protected BaseHostUnInstallDlg(BaseHostUnInstallControl firstStep, SourceType sourceType)
        {
            Text = StringResources.wizard_title;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(484, 376);
            GroupBox line = new GroupBox();
            // A two-pixel-high group box draws the separator between the step area and the
            // buttons.
            line.SetBounds(0, 332, 484, 2);
            buttonBack.SetBounds(226, 344, 75, 23);
            buttonBack.Text = StringResources.back;
            buttonBack.Click += buttonBack_Click;
            buttonNext.SetBounds(303, 344, 75, 23);
            buttonNext.Name = "buttonNext";
            buttonNext.Click += buttonNext_Click;
            buttonCancel.SetBounds(397, 344, 75, 23);
            buttonCancel.Text = StringResources.cancel;
            // Cancel ends the modal dialog through its DialogResult, with no handler needed.
            buttonCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { line, buttonBack, buttonNext, buttonCancel });
            AcceptButton = buttonNext;
            CancelButton = buttonCancel;
            WM.SetFormIcon(this);
            parameters.SourceType = sourceType;
            ShowStep(firstStep);
        }

        /// <summary>Closes the wizard, also while it is disabled (Mono ignores Close on a disabled window).</summary>
        public new void Close()
        {
            Enabled = true;
            base.Close();
        }

        void ShowStep(BaseHostUnInstallControl step)
        {
            // Only one step sits in the controls at a time; the previous one is taken out before
            // the new one goes in.
            if (hostStep != null)
                Controls.Remove(hostStep);
            hostStep = step;
            // Handing every step the dialog's parameters is what carries choices from one page to
            // the next.
            hostStep.Parameters = parameters;
            hostStep.Location = Point.Empty;
            Controls.Add(hostStep);
            buttonBack.Enabled = hostStep.BackButton;
            buttonNext.Text = hostStep.NextStepType == null ? StringResources.finish : StringResources.next;
        }

        void buttonNext_Click(object sender, EventArgs e)
        {
            NextClickEventArgs eventArgClick = new NextClickEventArgs();
            hostStep.buttonNext_click(sender, eventArgClick);
            // Stops if a handler vetoed, or if the dialog was closed and disposed while the
            // handler ran.
            if (!eventArgClick.AllowProceed || IsDisposed)
                return;
            if (hostStep.NextStepType == null)
            {
                UnInstallationProcessWizard process = new UnInstallationProcessWizard(parameters);
                // Hidden rather than closed so the progress window runs modally under the same
                // owner; the wizard closes only once that window returns.
                Hide();
                process.ShowDialog(Owner);
                Close();
            }
            else
                ShowStep((BaseHostUnInstallControl)System.Activator.CreateInstance(hostStep.NextStepType));
        }

        void buttonBack_Click(object sender, EventArgs e)
        {
            // Guards against a step with no previous page even if Back was clicked.
            if (hostStep.PrevStepType == null)
                return;
            hostStep.buttonBack_click(sender, e);
            ShowStep((BaseHostUnInstallControl)System.Activator.CreateInstance(hostStep.PrevStepType));
        }
    }
}
