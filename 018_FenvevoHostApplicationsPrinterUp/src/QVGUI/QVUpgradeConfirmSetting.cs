/*
 * Shows the final confirmation page of the queue upgrade wizard and checks on Next whether the
 * upgrade can run. On load, it lists each queue with its driver name, the INF display version and
 * the host. Next starts a worker thread that shows lbMsg, which disables the parent's buttonNext.
 * The thread then checks RPC support for each host and, for each driver, whether it is installed
 * and whether its INF file exists. Bit_Type chooses the INF path and the flag passed to
 * IsDriverInstalled. The first failure shows an error, reports AllowProceed false to
 * BaseQueueViewUpgradeDlg and closes it; success reports AllowProceed true, which starts the
 * upgrade because NextStepType is null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;

using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.HostController;
using System.IO;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.QVGUI;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;


namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.QVGUI
{
    /// <summary>
    /// The parameters and puc members used below are not declared here, so they come from
    /// PrinterUpgradeControl.
    /// </summary>
    internal class QVUpgradeConfirmSetting : PrinterUpgradeControl
    {
        /// <summary>
        /// Read-only summary filled by QVUpgradeConfirmSetting_Load.
        /// </summary>
        private System.Windows.Forms.TextBox txbConfirm;
        /// <summary>
        /// Shown while the worker runs; its visibility drives the parent's Next button through
        /// lbMsg_VisibleChanged.
        /// </summary>
        private System.Windows.Forms.Label lbMsg;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// CTOR
        /// </summary>
        public QVUpgradeConfirmSetting()
        {
            InitializeComponent();

            // Next hands the check to a new thread so the form stays responsive during remote
            // calls.
            NextClick += new EventHandler<NextClickEventArgs>(buttonNext_Click);
            BackClick += new EventHandler<EventArgs>(buttonBack_Click);
        }
        private void buttonBack_Click(object sender, EventArgs e)
        {

        }
        
        /// <summary>
        /// Must run on the UI thread. It calls the parent's NextClickExecuted delegate, which in
        /// that dialog runs buttonNextClick_Executed; the cast throws if the parent is another form
        /// type.
        /// </summary>
        private void buttonNextClickExecuted(object sender, NextClickEventArgs e)
        {
            ((BaseQueueViewUpgradeDlg)ParentForm).NextClickExecuted(this, e);

        }

        //Hide or Show Label
        public delegate void AddLabel();
        /// <summary>
        /// Reached through Invoke; hiding the label re-enables the parent's Next button.
        /// </summary>
        public void HideLabelToUI()
        {
            lbMsg.Visible = false;
        }
        /// <summary>
        /// Raises VisibleChanged, which disables the parent's Next button for the length of the
        /// check.
        /// </summary>
        public void AddLabelToUI()
        {
            lbMsg.Visible = true;
        }

        //QV
        private void buttonNextExecute()
        {
            // Runs on a worker thread. An exception ends the check: the label is hidden and the
            // error is shown, but no result is sent to the parent.
            try
            {
                
                // Invoke waits until the label is shown, so Next is disabled before the first
                // remote call.
                this.Invoke(new AddLabel(AddLabelToUI));

                // Hosts are checked in order and the first failure stops the loop; an empty list
                // leads straight to success.
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    if (puc.IsRPCsupported(parameters.HostPropertyList[i].HostName) == false)
                    {
                        // The failure path runs on the UI thread while the worker waits, after
                        // which the worker returns without reporting success.
                        this.Invoke(new MethodInvoker(delegate()
                        {
                        // On this failure path the label is left visible while the parent form is
                        // disabled and closed.
                        BaseQueueViewUpgradeDlg frm = (BaseQueueViewUpgradeDlg)ParentForm;
                        ShowErrorMessage();

                        frm.Enabled = false;
                        if (((BaseQueueViewUpgradeDlg)ParentForm).NextClickExecuted != null)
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

                    // Each driver is checked only after its host has passed the RPC check.
                    for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                    {
                        // Both branches below replace this object with the result of
                        // IsDriverInstalled, so the null check later sees only that result.
                        DriverObject driver = new DriverObject();

                        // Bit_Type true pairs Inf_Filepath with flag true; false pairs
                        // Inf_Filepath64 with flag false. Load uses the same choice for the
                        // displayed version.
                        if (parameters.HostPropertyList[i].Bit_Type == true)
                        {
                            // The installed-driver query runs before the file check, so a host is
                            // queried even when the INF file is missing.
                            driver = puc.IsDriverInstalled(parameters.HostPropertyList[i].HostName, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, true);
                            // An empty or invalid path makes the FileInfo constructor throw, which
                            // goes to the catch block rather than this failure branch.
                            FileInfo infFileName = new FileInfo(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath);
                            if (infFileName.Exists == false)
                            {
                                this.Invoke(new MethodInvoker(delegate()
                                {
                                BaseQueueViewUpgradeDlg frm = (BaseQueueViewUpgradeDlg)ParentForm;
                                ShowErrorMessage();

                                frm.Enabled = false;
                                if (((BaseQueueViewUpgradeDlg)ParentForm).NextClickExecuted != null)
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
                        }
                        else
                        {
                            driver = puc.IsDriverInstalled(parameters.HostPropertyList[i].HostName, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, false);
                            // Inf_Filepath64 is used when Bit_Type is false.
                            FileInfo infFileName = new FileInfo(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64);
                            if (infFileName.Exists == false)
                            {
                                this.Invoke(new MethodInvoker(delegate()
                                {
                                BaseQueueViewUpgradeDlg frm = (BaseQueueViewUpgradeDlg)ParentForm;
                                ShowErrorMessage();

                                frm.Enabled = false;
                                if (((BaseQueueViewUpgradeDlg)ParentForm).NextClickExecuted != null)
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
                        
                        }


                        // A null result from IsDriverInstalled fails the check; it is tested only
                        // after the INF file has been found.
                        if (driver == null)
                        {
                            this.Invoke(new MethodInvoker(delegate()
                            {
                            BaseQueueViewUpgradeDlg frm = (BaseQueueViewUpgradeDlg)ParentForm;
                            ShowErrorMessage();

                            frm.Enabled = false;
                            if (((BaseQueueViewUpgradeDlg)ParentForm).NextClickExecuted != null)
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
                    }

                }

                
                // All checks passed: hiding the label re-enables Next before the result is queued.
                lbMsg.Invoke(new AddLabel(HideLabelToUI));
                if (((BaseQueueViewUpgradeDlg)ParentForm).NextClickExecuted != null)
                {
                    NextClickEventArgs args = new NextClickEventArgs();
                    args.AllowProceed = true;
                    NextClickExecutedDelegate ncded = new NextClickExecutedDelegate(buttonNextClickExecuted);
                    // BeginInvoke lets the worker end without waiting while the parent runs the
                    // upgrade dialog.
                    this.BeginInvoke(ncded, new object[] { this, args });
                }
            }
            catch(Exception)
            {
                // Unlike the other failure paths, this one hides the label and shows the error but
                // sends no result, so the wizard stays on this page.
                try
                {
                    // Invoke throws InvalidOperationException when the control has no window
                    // handle; that is swallowed so the thread ends quietly.
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        // A page already left through Back has no wizard to report to.
                        if (ParentForm == null)
                            return;
                        HideLabelToUI();
                        ShowErrorMessage();
                    }));
                }
                catch (InvalidOperationException)
                {
                }

            }
            
 
        }   //End of buttonNextExecute
        
        private delegate void NextClickExecutedDelegate(object sender, NextClickEventArgs args);
        
        private void buttonNext_Click(object sender, NextClickEventArgs e)
        {
            Thread oThread = new System.Threading.Thread(new ThreadStart(buttonNextExecute));

            // The thread copies both cultures from the UI thread so the worker uses the same
            // language settings.
            oThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            oThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            oThread.Start();
        }
        
        //If Form is the last, value is Nothing.
        public override Type NextStepType
        {
            // Null marks this page as the last one, so an AllowProceed result makes the parent run
            // QVUpgradeProcess.
            get { return null; }
        }
        
        //If Form is the first, value is Nothing.
        public override Type PrevStepType
        {
            // Back leads to QVSelectDriverINF.
            get { return typeof(QVSelectDriverINF); }
        }
        
        private int GetQueueNode(string QueueName)
        {
            return -1;
        }

        /// <summary>
        /// The summary is built in a call queued after Load. For each host, driver and queue it
        /// writes the queue label and name, then the driver name with the INF display version in
        /// parentheses, then the host name. For example, two hosts with one driver and three queues
        /// each give six blocks. Unlike the add page, blocks start with no blank line.
        /// </summary>
        private void QVUpgradeConfirmSetting_Load(object sender, EventArgs e)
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
                                f.Append(StringResources.queuename);
                                f.Append("  ");
                                f.Append(parameters.HostPropertyList[i].Printer_DriverParam[j].QueueList[k]);
                                f.Append(Environment.NewLine);
                                f.Append("       ");
                                f.Append(StringResources.drivername);
                                f.Append(Environment.NewLine);
                                f.Append("       ");
                                if (parameters.HostPropertyList[i].Bit_Type == true)
                                {
                                    // The version comes from the INF file chosen by Bit_Type, the
                                    // same file that buttonNextExecute checks.
                                    f.Append(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName + " (" + HostController.HostController.Instance.GetInfDisplayVersion(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath) + ")");
                                }
                                else
                                {
                                    f.Append(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName + " (" + HostController.HostController.Instance.GetInfDisplayVersion(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64) + ")");
                                }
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
        
        private void lbMsg_VisibleChanged(object sender, EventArgs e)
        {
            // The parent must have a top-level control named buttonNext; the key lookup returns
            // null otherwise.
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
        /// lbMsg is moved to child index 0 last, so it sits on top of txbConfirm in the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QVUpgradeConfirmSetting));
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
            // QVUpgradeConfirmSetting
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "QVUpgradeConfirmSetting";
            this.Load += new System.EventHandler(this.QVUpgradeConfirmSetting_Load);
            this.panelBaseTop.ResumeLayout(false);
            this.panelBaseCenter.ResumeLayout(false);
            this.panelBaseCenter.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
