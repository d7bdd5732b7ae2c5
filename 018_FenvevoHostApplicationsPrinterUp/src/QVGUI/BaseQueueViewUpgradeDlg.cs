/*
 * Hosts the queue upgrade wizard, showing one PrinterUpgradeControl page at a time, starting with
 * QVSelectDriverINF. Next passes the click to the current page, which later answers through the
 * NextClickExecuted field. An AllowProceed result either replaces the page with the type named by
 * its NextStepType or, when that is null, hides the form, runs QVUpgradeProcess modally, closes
 * and raises Finished. Back rebuilds the page named by PrevStepType. A single PrinterUpgradeParam
 * object is handed to every new page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Fenvevo.Core.Workbench;
using Fenvevo.Host.HostController;

using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.QVAddGUI;

using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.QVGUI
{
    internal partial class BaseQueueViewUpgradeDlg : Form
    {
        /// <summary>
        /// Raised after the form closes, whether through Cancel or after the upgrade dialog
        /// returns.
        /// </summary>
        public EventHandler<EventArgs> Finished;
        /// <summary>
        /// A public delegate field that pages call directly; the constructor adds
        /// buttonNextClick_Executed to it.
        /// </summary>
        public EventHandler<NextClickEventArgs> NextClickExecuted;
        /// <summary>
        /// Shared wizard state handed to each page; it is read back from the page before advancing.
        /// </summary>
        private PrinterUpgradeParam parameters;
        /// <summary>
        /// The page currently in this form's Controls; it is replaced on every step.
        /// </summary>
        private PrinterUpgradeControl hostStep;

        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.ComponentModel.IContainer components = null;


        public BaseQueueViewUpgradeDlg()
        {
            InitializeComponent();
            parameters = new PrinterUpgradeParam();
            hostStep = new QVSelectDriverINF();
            hostStep.Parameters = parameters;
            // The first page gets only NextQuery and EnableNext; the two thread events are wired
            // only on pages reached through Next.
            hostStep.NextQuery += new EventHandler<EventArgs>(baseQueueViewUpgradeDlg_NextQuery);
            hostStep.EnableNext += new EventHandler<BoolEventArgs>(baseQueueViewUpgradeDlg_EnableNext);
            this.NextClickExecuted += new EventHandler<NextClickEventArgs>(buttonNextClick_Executed);

            WindowManager.SetFormIcon(this);
            this.Controls.Add(hostStep);
        }
        public void baseQueueViewUpgradeDlg_EnableNext(object sender, BoolEventArgs e)
        {
            // Lets a page turn the Next button on or off as its inputs change.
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

        //After setting, execute upgrade process.
        public void baseQueueViewUpgradeDlg_NextQuery(object sender, EventArgs e)
        {
            // A page raising NextQuery acts exactly like a click on Next.
            buttonNext_Click(sender, e);

        }
        protected void buttonNextClick_Executed(object sender, NextClickEventArgs args)
        {
            // A false result leaves the current page in place; the page itself has already handled
            // the failure.
            if (args.AllowProceed == false)
                return;

            // Picks up any changes the page made to its Parameters before they are passed on.
            parameters = hostStep.Parameters;

            // Null NextStepType means the current page was the last, so the upgrade runs now.
            if (hostStep.NextStepType == null)
            {
                DialogResult = DialogResult.OK;

                QVUpgradeProcess upgradeProc = new QVUpgradeProcess(hostStep.Parameters);
                // The form is hidden while ShowDialog(this) blocks until the upgrade dialog
                // closes; only then does this form close and raise Finished.
                this.Hide();
                upgradeProc.ShowDialog(this);
                Close();
                if (Finished != null)
                    Finished(this, new EventArgs());
            }
            else
            {
                this.Controls.Remove(hostStep);
                try
                {
                    // Activator.CreateInstance needs a public parameterless constructor on the
                    // page type.
                    hostStep = (PrinterUpgradeControl)System.Activator.CreateInstance(hostStep.NextStepType);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.StackTrace, "error");
                }
                hostStep.Parameters = parameters;
                hostStep.NextQuery += new EventHandler<EventArgs>(baseQueueViewUpgradeDlg_NextQuery);
                hostStep.EnableNext += new EventHandler<BoolEventArgs>(baseQueueViewUpgradeDlg_EnableNext);
                hostStep.EnabeleFinishThread += new EventHandler(hostStep_EnableFinishThread);
                hostStep.DisableBackBtnThread += new EventHandler(hostStep_DisableBackBtnThread);
                this.Controls.Add(hostStep);

                buttonBack.Visible = true;
                buttonBack.Enabled = (hostStep.PrevStepType == null) ? false : true;


                // The button reads "finish" when the new page is the last one.
                buttonNext.Text =  hostStep.NextStepType == null ? StringResources.finish : StringResources.next;
                buttonNext.Enabled = hostStep.NextButtonEnable;
                buttonBack.Enabled = hostStep.BackButtonEnable;
                // Cancel follows the page's NextButtonEnable, so it is locked whenever Next is.
                buttonCancel.Enabled = hostStep.NextButtonEnable;
            }

            
        }
        private void buttonNext_Click(object sender, EventArgs e)
        {
            NextClickEventArgs args = new NextClickEventArgs();
            // The answer comes later through NextClickExecuted, which may be raised from a page's
            // worker thread.
            hostStep.buttonNext_click(sender, args);

        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so the caller sees Cancel, then Finished is raised.
            DialogResult = DialogResult.Cancel;
            Close();
            if (Finished != null)
                Finished(this, new EventArgs());
        }
        private void buttonBack_Click(object sender, EventArgs e)
        {
            // Back is ignored on the first page.
            if (hostStep.PrevStepType != null)
            {
                hostStep.buttonBack_click(sender, e);
                this.Controls.Remove(hostStep);


                // The previous page is a new instance, so only what is stored in parameters
                // survives going back; PrevStepType is read from the old page before it is
                // replaced.
                hostStep = (PrinterUpgradeControl)System.Activator.CreateInstance(hostStep.PrevStepType);
                hostStep.Parameters = parameters;
                hostStep.NextQuery += new EventHandler<EventArgs>(baseQueueViewUpgradeDlg_NextQuery);
                hostStep.EnableNext += new EventHandler<BoolEventArgs>(baseQueueViewUpgradeDlg_EnableNext);
                buttonNext.Text = hostStep.NextStepType == null ? StringResources.finish : StringResources.next;
                this.Controls.Add(hostStep);

                buttonBack.Enabled = (hostStep.PrevStepType == null) ? false : true;

                // Next is enabled unconditionally on the restored page.
                buttonNext.Enabled = true;
                // The Back button is hidden again on the first page.
                buttonBack.Visible = (hostStep.PrevStepType == null) ? false : true;
            }
        }

        private void BaseQueueViewUpgradeDlg_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // F1 opens a fixed topic from the workbench help file.
            Help.ShowHelp(new Form(),
                        WorkbenchForm.Instance.HelpFilePath
                        , HelpNavigator.Topic, "76300.html");



        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseQueueViewUpgradeDlg));
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonBack = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonBack
            // 
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.UseVisualStyleBackColor = true;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // BaseQueueViewUpgradeDlg
            // 
            this.AcceptButton = this.buttonNext;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "BaseQueueViewUpgradeDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BaseQueueViewUpgradeDlg_HelpRequested);
            this.ResumeLayout(false);
        }
    }
}
