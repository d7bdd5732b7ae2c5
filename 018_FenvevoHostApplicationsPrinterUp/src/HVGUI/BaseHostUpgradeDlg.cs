/*
 * Shows one wizard step at a time and hands each step the same PrinterUpgradeParam, so values
 * gathered by earlier steps reach later steps and the install. Next passes the click to the
 * current step. The dialog advances only when NextClickExecuted is invoked with AllowProceed true.
 * Back lets the step react first, then rebuilds the previous step. After the last step, the dialog
 * hides, runs UpgardeInstallProcess modally and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI
{
    /// <summary>
    /// The host-view upgrade wizard: shows one step at a time from SelectRemotePrinterDriver on,
    /// and runs UpgardeInstallProcess after the last step.
    /// </summary>
    internal class BaseHostUpgradeDlg : Form
    {
        /// <summary>
        /// A public delegate field rather than an event. The constructor adds
        /// buttonNextClick_Executed to it, so whoever invokes it decides whether the wizard moves
        /// on.
        /// </summary>
        public EventHandler<NextClickEventArgs> NextClickExecuted;
        /// <summary>
        /// A single instance lives for the whole dialog and is given to every step, including steps
        /// rebuilt by Back.
        /// </summary>
        protected PrinterUpgradeParam parameters = new PrinterUpgradeParam();
        private PrinterUpgradeControl hostStep;
        private Button buttonNext = new Button();
        private Button buttonBack = new Button();
        private Button buttonCancel = new Button();

        public BaseHostUpgradeDlg() : this(typeof(SelectRemotePrinterDriver))
        {
        }

        protected BaseHostUpgradeDlg(Type firstStep)
        {
            Text = StringResources.driver_upgrade_msg_title;
            ClientSize = new Size(544, 384);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            buttonBack.Name = "buttonBack";
            buttonBack.Text = StringResources.back;
            buttonBack.SetBounds(280, 350, 80, 24);
            buttonBack.Visible = false;
            buttonBack.Click += buttonBack_Click;
            buttonNext.Name = "buttonNext";
            buttonNext.Text = StringResources.next;
            buttonNext.SetBounds(366, 350, 80, 24);
            // The lambda reads hostStep when the click happens, so the click always goes to the
            // step currently shown.
            buttonNext.Click += delegate { hostStep.buttonNext_click(buttonNext, new NextClickEventArgs()); };
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Text = StringResources.cancel;
            buttonCancel.SetBounds(452, 350, 80, 24);
            buttonCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { buttonBack, buttonNext, buttonCancel });
            // Enter acts as Next. Esc acts as Cancel, which closes the dialog with
            // DialogResult.Cancel.
            AcceptButton = buttonNext;
            CancelButton = buttonCancel;
            NextClickExecuted += buttonNextClick_Executed;
            WindowManager.SetFormIcon(this);
            // The first step is shown here, so hostStep is never null by the time a button can be
            // clicked.
            ShowStep(firstStep);
        }

        protected override void WndProc(ref Message m)
        {
            // This runs before base handling, so a close request reaching a disabled dialog first
            // re-enables it.
            PrinterUpgradeControl.EnableToClose(this, m);
            base.WndProc(ref m);
        }

        void ShowStep(Type stepType)
        {
            // Each visit builds a fresh step. Only what a step put into parameters survives Back
            // and Next.
            if (hostStep != null)
                Controls.Remove(hostStep);
            hostStep = (PrinterUpgradeControl)System.Activator.CreateInstance(stepType);
            hostStep.Parameters = parameters;
            Controls.Add(hostStep);
            // With no next step the button reads Finish. For example, the last step's NextStepType
            // is null, so Next becomes Finish.
            buttonNext.Text = hostStep.NextStepType == null ? StringResources.finish : StringResources.next;
            buttonBack.Visible = hostStep.PrevStepType != null;
            buttonBack.Enabled = hostStep.BackButtonEnable;
        }

        void buttonNextClick_Executed(object sender, NextClickEventArgs args)
        {
            if (!args.AllowProceed)
                return;
            if (hostStep.NextStepType != null)
            {
                ShowStep(hostStep.NextStepType);
                return;
            }
            // OK is set first so the caller's ShowDialog returns OK. The install process is shown
            // with this dialog as owner while it is hidden.
            DialogResult = DialogResult.OK;
            UpgardeInstallProcess process = new UpgardeInstallProcess(parameters);
            Hide();
            process.ShowDialog(this);
            Close();
        }

        void buttonBack_Click(object sender, EventArgs e)
        {
            // A guard for a step without a previous one, although the Back button is hidden in
            // that case.
            if (hostStep.PrevStepType == null)
                return;
            hostStep.buttonBack_click(sender, e);
            ShowStep(hostStep.PrevStepType);
            // Next is re-enabled because the step left behind may have disabled it.
            buttonNext.Enabled = true;
        }
    }
}
