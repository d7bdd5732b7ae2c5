using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    internal partial class BaseDVUpgradeDlg : System.Windows.Forms.Form
    {
        private PrinterUpgradeParam parameters;
        private PrinterUpgradeControl hostStep;
        public EventHandler<EventArgs> Finished;
        public EventHandler<NextClickEventArgs> NextClickExecuted;
        public BaseDVUpgradeDlg()
        {
            InitializeComponent();
            parameters = new PrinterUpgradeParam();
            // Every step gets the same PrinterUpgradeParam instance through Parameters.
            hostStep = new SelectDriverINF();
            hostStep.Parameters = parameters;
            hostStep.NextQuery += new System.EventHandler<EventArgs>(baseDVUpgradeDriverDlg_NextQuery);
            hostStep.EnableNext += new System.EventHandler<BoolEventArgs>(baseDVUpgradeDriverDlg_EnableNext);
            NextClickExecuted += new EventHandler<NextClickEventArgs>(buttonNextClick_Executed);
            Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager.WindowManager.SetFormIcon(this);
            this.Controls.Add(hostStep);

        }
        // This is the event handler that is notified whether the next button may be used
        public void baseDVUpgradeDriverDlg_EnableNext(object sender, BoolEventArgs e)
        {
            buttonNext.Enabled = e.Trigger;
        }

        public void hostStep_EnableFinishThread(object sender, EventArgs e)
        {
            buttonNext.Enabled = true;
        }

        public void hostStep_DisableBackBtnThread(object sender, EventArgs e)
        {
            buttonBack.Enabled = false;
        }

        public PrinterUpgradeParam Parameters
        {
            get { return parameters; }
        }


        // This is the event handler that will get called when the control raises a NextQuery event.
        public void baseDVUpgradeDriverDlg_NextQuery(object sender, EventArgs e)
        {
            // When there's a next query, it means go to the next page. We call the buttonNext_Click()
            // method that handles going to the next page.
            buttonNext_Click(sender, e);
        }

        /// <summary>
        /// Page changes happen only here. When AllowProceed is false, the current page and buttons
        /// stay as they are.
        /// </summary>
        protected void buttonNextClick_Executed(object sender, NextClickEventArgs args)
        {
            // Don't allow proceeding if the step control says it can't.
            if (!args.AllowProceed)
                return;

            // Save the result of whatever happened in the control.
            parameters = hostStep.Parameters;

            // Get the next step. If NextStepType is null, then it means we're done!
            if (hostStep.NextStepType == null)
            {
                DialogResult = DialogResult.OK;
                DVUpgradeProcess dvupgradeProcess = new DVUpgradeProcess(hostStep.Parameters);
                
                // The wizard hides while the upgrade dialog runs with it as owner, and closes only
                // after that dialog returns.
                this.Hide();
                dvupgradeProcess.ShowDialog(this);
                Close();

                // Finished is raised after Close on both the finish path and the cancel path.
                if (Finished != null)
                    Finished(this, new EventArgs());
            }
            else
            {
                // If next type is not null, then there's another step. Remove the current step control
                // and add the next step control.
                this.Controls.Remove(hostStep);
                try
                {
                    // NextStepType must name a PrinterUpgradeControl subclass with a parameterless
                    // constructor.
                    hostStep = (PrinterUpgradeControl)System.Activator.CreateInstance(hostStep.NextStepType);
                }
                catch (System.Exception)
                {
                }
                hostStep.Parameters = parameters;
                hostStep.NextQuery += new System.EventHandler<EventArgs>(baseDVUpgradeDriverDlg_NextQuery);
                hostStep.EnableNext += new System.EventHandler<BoolEventArgs>(baseDVUpgradeDriverDlg_EnableNext);
                // Steps created on Next also get the finish and back-disable hooks; the first step
                // and steps reached through Back do not.
                hostStep.EnabeleFinishThread += new System.EventHandler(hostStep_EnableFinishThread);
                hostStep.DisableBackBtnThread += new System.EventHandler(hostStep_DisableBackBtnThread);
                this.Controls.Add(hostStep);
                buttonBack.Visible = true;

                buttonBack.Enabled = (hostStep.PrevStepType != null);

                // Update the "Next" button text to show "Next" or "Finish" based on whether the following step is the last step.
                buttonNext.Text = (hostStep.NextStepType == null) ? StringResource.StringResources.finish : StringResource.StringResources.next;
                buttonNext.Enabled = hostStep.NextButtonEnable;
                // Cancel follows NextButtonEnable, so a step that blocks Next also blocks Cancel.
                buttonCancel.Enabled = hostStep.NextButtonEnable;
                buttonBack.Enabled = hostStep.BackButtonEnable;
            }
        }

        private void buttonNext_Click(object sender, System.EventArgs e)
        {
            // Let the current step handle the next click.
            NextClickEventArgs nextArgs = new NextClickEventArgs();
            // The current step decides whether moving on is allowed.
            this.hostStep.buttonNext_click(sender, nextArgs);
        }

        private void buttonBack_Click(object sender, System.EventArgs e)
        {
            // Back button - switch back to the previous hostStep and set the control as the previous step of the current one.
            if (hostStep.PrevStepType != null)
            {
                // The outgoing step handles Back first, and PrevStepType is read from that step
                // before hostStep is replaced, so the order matters.
                hostStep.buttonBack_click(sender, e);
                this.Controls.Remove(hostStep);
                hostStep = (PrinterUpgradeControl)System.Activator.CreateInstance(hostStep.PrevStepType);
                // The shared parameters are only copied back from a step on an accepted Next, so
                // changes made on the page being left through Back are not carried over.
                hostStep.Parameters = parameters;
                hostStep.NextQuery += new System.EventHandler<EventArgs>(baseDVUpgradeDriverDlg_NextQuery);
                hostStep.EnableNext += new System.EventHandler<BoolEventArgs>(baseDVUpgradeDriverDlg_EnableNext);
                buttonNext.Text = (hostStep.NextStepType == null) ? StringResource.StringResources.finish : StringResource.StringResources.next;
                this.Controls.Add(hostStep);
                buttonBack.Enabled = (hostStep.PrevStepType != null);
                // Next is always enabled after going back, whatever the previous step allowed
                // before.
                buttonNext.Enabled = true;
                // Back is hidden on the first page.
                buttonBack.Visible = (hostStep.PrevStepType != null);
            }
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
            if (Finished != null)
                Finished(this, new EventArgs());
        }

        private void BaseDVUpgradeDlg_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(new Form(), Fenvevo.Core.Workbench.WorkbenchForm.Instance.HelpFilePath,
                HelpNavigator.Topic, @"76300.html");

        }
    }
}
