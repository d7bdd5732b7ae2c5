/*
 * Shows the final confirmation page of the add-driver wizard and checks that the wizard can
 * proceed. On load, every queue is listed with its driver, bit type and host in a read-only text
 * box. Next starts a worker thread that shows lbMsg, which disables the parent form's buttonNext
 * while it is visible. The thread then checks each host for RPC support and each driver's INF file
 * on disk. At the first failure it shows an error, reports AllowProceed false to the parent
 * BaseQVAddlDlg and closes that form; if every check passes it reports AllowProceed true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;

using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.HostController;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.QVGUI;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.QVAddGUI
{
    /// <summary>
    /// The parameters and puc members used below are not declared here, so they come from
    /// PrinterUpgradeControl.
    /// </summary>
    internal class QVAddlConfirmSetting : PrinterUpgradeControl
    {
        /// <summary>
        /// Read-only summary of the queues to be added, filled by QVAddlConfirmSetting_Load.
        /// </summary>
        private System.Windows.Forms.TextBox txbConfirm;
        /// <summary>
        /// Visible only while the Next check runs; lbMsg_VisibleChanged ties its visibility to the
        /// parent's buttonNext.
        /// </summary>
        private System.Windows.Forms.Label lbMsg;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// CTOR
        /// </summary>
        public QVAddlConfirmSetting()
        {
            InitializeComponent();

            // Next hands the work to a new thread so the form keeps painting while remote hosts
            // are queried.
            NextClick += new EventHandler<NextClickEventArgs>(buttonNext_Click);
            BackClick += new EventHandler<EventArgs>(buttonBack_Click);
        }

        /// <summary>
        /// Does nothing: this page keeps no state of its own that Back would need to undo.
        /// </summary>
        private void buttonBack_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs on the UI thread: it is called only from delegates run by Invoke or BeginInvoke.
        /// ParentForm must be a BaseQVAddlDlg, or the cast throws.
        /// </summary>
        private void buttonNextClickExecuted(object sender, NextClickEventArgs e)
        {
            ((BaseQVAddlDlg)ParentForm).NextClickExecuted(this, e);

        }

        //Hide or Show Label
        public delegate void AddLabel();
        /// <summary>
        /// Always reached through Invoke from the worker, so the label changes on the UI thread;
        /// hiding it re-enables the parent's Next button.
        /// </summary>
        public void HideLabelToUI()
        {
            lbMsg.Visible = false;
        }
        /// <summary>
        /// Making the label visible raises VisibleChanged, which disables the parent's Next button
        /// until the check ends.
        /// </summary>
        public void AddLabelToUI()
        {
            lbMsg.Visible = true;
            lbMsg.Show();
        }

        //QV
        private void buttonNextExecute()
        {
            // Runs on a worker thread. An exception ends the check and sends the parent a result
            // that does not allow proceeding.
            try
            {

                // Invoke blocks the worker until the label is shown, so Next is already disabled
                // before any host is contacted.
                this.Invoke(new AddLabel(AddLabelToUI));

                // Hosts are checked in list order and the first failure ends everything; an empty
                // list goes straight to the success report.
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    if (puc.IsRPCsupported(parameters.HostPropertyList[i].HostName) == false)
                    {
                        // The failure path runs on the UI thread and the worker waits for it, then
                        // returns so no success report follows.
                        this.Invoke(new MethodInvoker(delegate()
                        {
                            BaseQVAddlDlg frm = (BaseQVAddlDlg)ParentForm;

                            // Hiding the label first re-enables buttonNext through VisibleChanged
                            // before the whole form is disabled and closed.
                            lbMsg.Invoke(new AddLabel(HideLabelToUI));
                            frm.Enabled = false;
                            ShowErrorMessage();
                            // The result is reported only when the parent has a handler, but
                            // frm.Close runs either way.
                            if (((BaseQVAddlDlg)ParentForm).NextClickExecuted != null)
                            {
                                NextClickEventArgs args = new NextClickEventArgs();
                                args.AllowProceed = false;
                                NextClickExecutedDelegate ncded = new NextClickExecutedDelegate(buttonNextClickExecuted);
                                // Called directly, not through Invoke, because this delegate
                                // already runs on the UI thread.
                                ncded(this, args);
                            }
                            frm.Close();
                        }));

                        return;
                    }
                    // A host's drivers are checked only after its RPC check passes.
                    for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                    {
                        // An empty or invalid Inf_Filepath makes the FileInfo constructor throw,
                        // which sends control to the catch block instead of this branch.
                        FileInfo infFileName = new FileInfo(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath);
                        if (infFileName.Exists == false)
                        {
                            this.Invoke(new MethodInvoker(delegate()
                            {
                                lbMsg.Invoke(new AddLabel(HideLabelToUI));
                                BaseQVAddlDlg frm = (BaseQVAddlDlg)ParentForm;

                                frm.Enabled = false;
                                ShowErrorMessage();
                                if (((BaseQVAddlDlg)ParentForm).NextClickExecuted != null)
                                {
                                    NextClickEventArgs args = new NextClickEventArgs();
                                    args.AllowProceed = false;
                                    NextClickExecutedDelegate ncded = new NextClickExecutedDelegate(buttonNextClickExecuted);
                                    ncded(this, args);
                                }
                                frm.Close();
                            }));
                            return;
                        }

                    } //Driver List
                }    //Host List
                // Every host and INF file passed.
                lbMsg.Invoke(new AddLabel(HideLabelToUI));
                if (((BaseQVAddlDlg)ParentForm).NextClickExecuted != null)
                {
                    NextClickEventArgs args = new NextClickEventArgs();
                    args.AllowProceed = true;
                    NextClickExecutedDelegate ncded = new NextClickExecutedDelegate(buttonNextClickExecuted);
                    // BeginInvoke queues the report and lets the worker end without waiting for
                    // the parent to build its next step.
                    this.BeginInvoke(ncded, new object[] { this, args });
                }
            }
            catch (Exception)
            {
                // BeginInvoke throws InvalidOperationException when the control has no window
                // handle; that is swallowed so the worker thread ends quietly.
                try
                {
                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        // A page already left through Back has no wizard to report to.
                        if (ParentForm == null)
                            return;
                        // Called directly because this delegate runs on the UI thread.
                        HideLabelToUI();
                        if (((BaseQVAddlDlg)ParentForm).NextClickExecuted != null)

                        {
                            NextClickEventArgs args = new NextClickEventArgs();
                            args.AllowProceed = false;
                            buttonNextClickExecuted(this, args);
                        }
                    }));
                }
                catch (InvalidOperationException)
                {
                }
            }


        }   //End of buttonNextExecute

        private delegate void NextClickExecutedDelegate(object sender, NextClickEventArgs args);

        /// <summary>
        /// The thread copies both cultures from the UI thread so resource lookups on the worker use
        /// the same language.
        /// </summary>
        private void buttonNext_Click(object sender, NextClickEventArgs e)
        {
            Thread oThread = new System.Threading.Thread(new ThreadStart(buttonNextExecute));

            oThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            oThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            oThread.Start();
        }

        //If Form is the last, value is Nothing.
        public override Type NextStepType
        {
            // Null marks this page as the last step of the wizard.
            get { return null; }
        }

        //If Form is the first, value is Nothing.
        public override Type PrevStepType
        {
            // Back leads to QVSelectAddlINF.
            get { return typeof(QVSelectAddlINF); }
        }

        /// <summary>
        /// The text is built in a call queued after Load. Each queue gives one block: a blank line,
        /// the queue label and name, then the driver label and the driver with Driver_Bit_Type in
        /// parentheses, then the host label and the host name, with each label and value line
        /// indented seven spaces. For example, host H1 with driver D of type x64 on queues Q1 and
        /// Q2 gives two blocks that differ only in the queue name.
        /// </summary>
        private void QVAddlConfirmSetting_Load(object sender, EventArgs e)
        {
            try
            {
                this.BeginInvoke(new MethodInvoker(delegate()
                {
                    StringBuilder f = new StringBuilder();

                    for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                    {
                        for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                        {

                            for (int k = 0; k < parameters.HostPropertyList[i].Printer_DriverParam[j].QueueList.Count; k++)
                            {
                                // Each block begins with a newline, so the text starts with a
                                // blank line.
                                f.Append(Environment.NewLine);
                                f.Append(StringResources.queuename);
                                f.Append("  ");
                                f.Append(parameters.HostPropertyList[i].Printer_DriverParam[j].QueueList[k]);
                                f.Append(Environment.NewLine);
                                f.Append("       ");
                                f.Append(StringResources.drivername);
                                f.Append(Environment.NewLine);
                                f.Append("       ");
                                f.Append(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName + " (" + parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Bit_Type + ")");
                                f.Append(Environment.NewLine);
                                f.Append("       ");
                                f.Append(StringResources.hostname);
                                f.Append(Environment.NewLine);
                                f.Append("       ");
                                f.Append(parameters.HostPropertyList[i].HostName);
                                f.Append(Environment.NewLine);
                            }
                        }
                    }
                    txbConfirm.Text = f.ToString();
                }));
            }
            catch (System.NullReferenceException)
            {
            }
        }

        //Hide or Show Next button during add printer server
        private void lbMsg_VisibleChanged(object sender, EventArgs e)
        {
            // The parent form must have a top-level control named buttonNext; the key lookup
            // returns null otherwise.
            Control.ControlCollection cc = this.ParentForm.Controls;
            if (lbMsg.Visible == true)
            {
                cc["buttonNext"].Enabled = false;

            }
            else
            {
                cc["buttonNext"].Enabled = true;

            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex call moves a control to index 0. Because lbMsg is moved last, it sits
        /// at the top of the z-order above txbConfirm.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QVAddlConfirmSetting));
            this.txbConfirm = new System.Windows.Forms.TextBox();
            this.lbMsg = new System.Windows.Forms.Label();
            this.panelBaseTop.SuspendLayout();
            this.panelBaseCenter.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelBaseTopDescription
            // 
            resources.ApplyResources(this.labelBaseTopDescription, "labelBaseTopDescription");
            // 
            // labelBaseTopCaption
            // 
            resources.ApplyResources(this.labelBaseTopCaption, "labelBaseTopCaption");
            // 
            // panelBaseCenter
            // 
            this.panelBaseCenter.Controls.Add(this.lbMsg);
            this.panelBaseCenter.Controls.Add(this.txbConfirm);
            this.panelBaseCenter.Controls.SetChildIndex(this.labelBasePanelDescription, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.txbConfirm, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.lbMsg, 0);
            // 
            // labelBasePanelDescription
            // 
            resources.ApplyResources(this.labelBasePanelDescription, "labelBasePanelDescription");
            // 
            // txbConfirm
            // 
            resources.ApplyResources(this.txbConfirm, "txbConfirm");
            this.txbConfirm.Name = "txbConfirm";
            this.txbConfirm.ReadOnly = true;
            // 
            // lbMsg
            // 
            resources.ApplyResources(this.lbMsg, "lbMsg");
            this.lbMsg.BackColor = System.Drawing.SystemColors.Control;
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.VisibleChanged += new System.EventHandler(this.lbMsg_VisibleChanged);
            // 
            // QVAddlConfirmSetting
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "QVAddlConfirmSetting";
            this.Load += new System.EventHandler(this.QVAddlConfirmSetting_Load);
            this.panelBaseTop.ResumeLayout(false);
            this.panelBaseCenter.ResumeLayout(false);
            this.panelBaseCenter.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
