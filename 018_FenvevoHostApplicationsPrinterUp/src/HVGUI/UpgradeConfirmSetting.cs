/*
 * This confirmation page serves both the host-view and the device-view upgrade wizards. On load it
 * builds a summary, grouped by host, of the drivers to upgrade and their INF versions. On Next it
 * checks every host and driver on a worker thread before the wizard may go on.
 * parameters.SourceType decides whether the parent is treated as BaseDeviceViewUpgrade or as
 * BaseHostUpgradeDlg for every cast, report and close. The worker asks puc about RPC support and
 * installed drivers, and it checks each INF file. The first failure disables and closes the parent
 * and reports AllowProceed false, while a full pass reports true. Exceptions go through
 * ReportCheckFailure.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;

using Fenvevo;
using Fenvevo.Host;
using Fenvevo.Host.HostController;
using Fenvevo.Host.Services.HostPolling;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI.FromDeviceView;

using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI
{/// <summary>
/// This is the final setting page, uses can get confirmation information before they do upgrade
/// </summary>
    class UpgradeConfirmSetting : PrinterUpgradeControl
    {
        #region Designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txbConfirm;
        private System.Windows.Forms.Label lbMsg;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources takes text and layout from the page's resource file. The VisibleChanged
        /// hook on lbMsg links the busy label to the parent's Next button.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpgradeConfirmSetting));
            this.txbConfirm = new System.Windows.Forms.TextBox();
            this.lbMsg = new System.Windows.Forms.Label();
            this.panelBaseTop.SuspendLayout();
            this.panelBaseCenter.SuspendLayout();
            this.SuspendLayout();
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
            // UpgradeConfirmSetting
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "UpgradeConfirmSetting";
            this.Load += new System.EventHandler(this.UpgradeConfirmSetting_Load);
            this.panelBaseTop.ResumeLayout(false);
            this.panelBaseCenter.ResumeLayout(false);
            this.panelBaseCenter.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Delegate
        /// <summary>
        /// This parameterless signature lets AddLabelToUI and HideLabelToUI be marshalled to the UI
        /// thread.
        /// </summary>
        public delegate void AddLabel();
        /// <summary>
        /// The signature matches buttonNextClickExecuted, so that method can be queued with
        /// BeginInvoke and an object array of its arguments.
        /// </summary>
        private delegate void NextClickExecutedDelegate(object sender, NextClickEventArgs args); 
        #endregion

        #region public functions

        /// <summary>
        /// Next and Back are routed to this page's handlers. The Back handler does nothing.
        /// </summary>
        public UpgradeConfirmSetting()
        {
            InitializeComponent();
            NextClick += new EventHandler<NextClickEventArgs>(buttonNext_Click);
            BackClick += new EventHandler<EventArgs>(buttonBack_Click);
        }

        void buttonBack_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The result is routed by SourceType. DeviceView casts the parent to
        /// BaseDeviceViewUpgrade, and HostView casts it to BaseHostUpgradeDlg. Any other source
        /// type drops the result. In this page the method is only reached through BeginInvoke, so
        /// it runs on the UI thread.
        /// </summary>
        private void buttonNextClickExecuted(object sender, NextClickEventArgs e)
        {
            if (parameters.SourceType == SourceType.DeviceView)
            {
                ((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted(this, e);
            }

            if (parameters.SourceType == SourceType.HostView)
            {
                ((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted(this, e);
            }
        }

        /// <summary>
        /// Hiding lbMsg raises VisibleChanged, which enables the parent's Next button again.
        /// </summary>
        public void HideLabelToUI()
        {
            lbMsg.Visible = false;
        }

        /// <summary>
        /// Showing lbMsg raises VisibleChanged, which disables the parent's Next button while the
        /// checks run.
        /// </summary>
        public void AddLabelToUI()
        {
            lbMsg.Visible = true;
            lbMsg.Show();
        }

        /// <summary>
        /// This runs on the worker thread started by buttonNext_Click. Every failure takes the same
        /// steps: disable the parent with Invoke, show the error, queue an AllowProceed false
        /// report if the parent has a handler, close the parent with Invoke, and return. Because of
        /// the return, no remaining host or driver is checked.
        /// </summary>
        private void buttonNextExecute()
        {
            // Invoke waits until the label is visible, so Next is already disabled when the remote
            // checks begin.
            try
            {
                //add label and disabled "Next" button
                this.Invoke(new AddLabel(this.AddLabelToUI));

                // With an empty HostPropertyList the loop is skipped and AllowProceed true is
                // reported. For example, hosts A and B, where only B fails its RPC check: all of
                // A's drivers are checked first, then B stops the wizard.
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    // RPC support is checked once per host, before any of that host's drivers.
                    if (!puc.IsRPCsupported(parameters.HostPropertyList[i].HostName))
                    {
                        // The DeviceView and HostView blocks are alternatives chosen by
                        // SourceType. If SourceType is neither, the method returns with lbMsg
                        // still visible and sends no report.
                        if(parameters.SourceType == SourceType.DeviceView)
                        {
                            BaseDeviceViewUpgrade parentForm = (BaseDeviceViewUpgrade)this.ParentForm;
                            this.Invoke((MethodInvoker)delegate { parentForm.Enabled = false; });
                            ShowErrorMessage();

                            if (((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted != null)
                            {
                                NextClickEventArgs arg = new NextClickEventArgs();
                                arg.AllowProceed = false;
                                NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                                // BeginInvoke queues the report on the UI thread instead of
                                // waiting for it; it runs before the Close queued on the next line.
                                this.BeginInvoke(del, new object[] { this, arg });
                            }

                            // The close runs through Invoke, so the worker waits here until the
                            // dialog has closed before it returns.
                            this.Invoke((MethodInvoker)delegate { parentForm.Close(); });
                        }

                        if(parameters.SourceType == SourceType.HostView)
                        {
                            BaseHostUpgradeDlg parentForm = (BaseHostUpgradeDlg)this.ParentForm;
                            this.Invoke((MethodInvoker)delegate { parentForm.Enabled = false; });
                            ShowErrorMessage();

                            if (((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                            {
                                NextClickEventArgs arg = new NextClickEventArgs();
                                arg.AllowProceed = false;
                                NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                                this.BeginInvoke(del, new object[] { this, arg });
                            }

                            this.Invoke((MethodInvoker)delegate { parentForm.Close(); });
                        }
                        return;
                    }

                    for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                    {
                        DriverObject drv = new DriverObject();

                        // When Bit_Type is true, the lookup gets true and Inf_Filepath is checked.
                        // When it is false, the lookup gets false and Inf_Filepath64 is checked.
                        if (parameters.HostPropertyList[i].Bit_Type)
                        {
                            // The lookup runs before the file check, but its result is only tested
                            // after it. So a missing INF file is reported ahead of a driver that
                            // is not installed.
                            drv = puc.IsDriverInstalled(parameters.HostPropertyList[i].HostName, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, true);

                            FileInfo fInfo = new FileInfo(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath);;
                            // FileInfo.Exists is false for a missing file or a path that cannot be
                            // accessed. An empty path makes the FileInfo constructor throw, which
                            // ends in ReportCheckFailure.
                            if (false == fInfo.Exists)
                            {
                                if (parameters.SourceType == SourceType.DeviceView)
                                {
                                    BaseDeviceViewUpgrade parentForm = (BaseDeviceViewUpgrade)this.ParentForm;
                                    this.Invoke((MethodInvoker)delegate { parentForm.Enabled = false; });
                                    ShowErrorMessage();

                                    if (((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted != null)
                                    {
                                        NextClickEventArgs arg = new NextClickEventArgs();
                                        arg.AllowProceed = false;
                                        NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                                        this.BeginInvoke(del, new object[] { this, arg });
                                    }

                                    this.Invoke((MethodInvoker)delegate { parentForm.Close(); });

                                }
                                if (parameters.SourceType == SourceType.HostView)
                                {
                                    BaseHostUpgradeDlg parentForm = (BaseHostUpgradeDlg)this.ParentForm;
                                    this.Invoke((MethodInvoker)delegate { parentForm.Enabled = false; });
                                    ShowErrorMessage();

                                    if (((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                                    {
                                        NextClickEventArgs arg = new NextClickEventArgs();
                                        arg.AllowProceed = false;
                                        NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                                        this.BeginInvoke(del, new object[] { this, arg });
                                    }

                                    this.Invoke((MethodInvoker)delegate { parentForm.Close(); });
                                }
                                return;
                            }
                        }
                        else
                        {
                            drv = puc.IsDriverInstalled(parameters.HostPropertyList[i].HostName, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, false);

                            FileInfo fInfo = new FileInfo(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64);
                            if (false == fInfo.Exists)
                            {
                                if (parameters.SourceType == SourceType.DeviceView)
                                {
                                    BaseDeviceViewUpgrade parentForm = (BaseDeviceViewUpgrade)this.ParentForm;
                                    this.Invoke((MethodInvoker)delegate { parentForm.Enabled = false; });
                                    ShowErrorMessage();

                                    if (((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted != null)
                                    {
                                        NextClickEventArgs arg = new NextClickEventArgs();
                                        arg.AllowProceed = false;
                                        NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                                        this.BeginInvoke(del, new object[] { this, arg });
                                    }

                                    this.Invoke((MethodInvoker)delegate { parentForm.Close(); });

                                }
                                if (parameters.SourceType == SourceType.HostView)
                                {
                                    BaseHostUpgradeDlg parentForm = (BaseHostUpgradeDlg)this.ParentForm;
                                    this.Invoke((MethodInvoker)delegate { parentForm.Enabled = false; });
                                    ShowErrorMessage();

                                    if (((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                                    {
                                        NextClickEventArgs arg = new NextClickEventArgs();
                                        arg.AllowProceed = false;
                                        NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                                        this.BeginInvoke(del, new object[] { this, arg });
                                    }

                                    this.Invoke((MethodInvoker)delegate { parentForm.Close(); });
                                }
                                return;
                            }
                        }

                        // A null lookup result stops the upgrade with the same disable, report and
                        // close steps.
                        if (drv == null)
                        {
                            if (parameters.SourceType == SourceType.DeviceView)
                            {
                                BaseDeviceViewUpgrade parentForm = (BaseDeviceViewUpgrade)this.ParentForm;
                                this.Invoke((MethodInvoker)delegate { parentForm.Enabled = false; });
                                ShowErrorMessage();

                                if (((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted != null)
                                {
                                    NextClickEventArgs arg = new NextClickEventArgs();
                                    arg.AllowProceed = false;
                                    NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                                    this.BeginInvoke(del, new object[] { this, arg });
                                }

                                this.Invoke((MethodInvoker)delegate { parentForm.Close(); });
                   
                            }

                            if (parameters.SourceType == SourceType.HostView)
                            {
                                BaseHostUpgradeDlg parentForm = (BaseHostUpgradeDlg)this.ParentForm;
                                this.Invoke((MethodInvoker)delegate { parentForm.Enabled = false; });
                                ShowErrorMessage();

                                if (((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                                {
                                    NextClickEventArgs arg = new NextClickEventArgs();
                                    arg.AllowProceed = false;
                                    NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                                    this.BeginInvoke(del, new object[] { this, arg });
                                }

                                this.Invoke((MethodInvoker)delegate { parentForm.Close(); });
                            }
                            return;
                        }

                    }                     
                }

                //hide label and enabled "Next" button
                lbMsg.Invoke(new AddLabel(this.HideLabelToUI));
                // This is reached only after every check passed. lbMsg was hidden with a blocking
                // Invoke, so Next is enabled again before the true result is queued.
                if (parameters.SourceType == SourceType.DeviceView)
                {
                    if (((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted != null)
                    {
                        NextClickEventArgs arg = new NextClickEventArgs();
                        arg.AllowProceed = true;
                        NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                        this.BeginInvoke(del, new object[] { this, arg });
                    }
                }

                if (parameters.SourceType == SourceType.HostView)
                {
                    if (((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                    {
                        NextClickEventArgs arg = new NextClickEventArgs();
                        arg.AllowProceed = true;
                        NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                        this.BeginInvoke(del, new object[] { this, arg });
                    }
                }

            }
            catch (NullReferenceException)
            {
                // Both catch blocks do the same thing. Any failure in the checks becomes an
                // AllowProceed false report instead of an unhandled exception on the worker
                // thread.
                ReportCheckFailure();
            }
            catch (Exception)
            {
                ReportCheckFailure();
            }
        }

        /// <summary>
        /// Hides the label and reports a failed check to the wizard, on the UI thread.
        /// </summary>
        private void ReportCheckFailure()
        {
            // ParentForm is read once, so the type tests below all see the same form. BeginInvoke
            // needs a live window handle, so a page that has been removed, disposed or has no
            // handle returns without reporting.
            Form parentForm = this.ParentForm;
            if (parentForm == null || this.IsDisposed || !this.IsHandleCreated)
            {
                return;
            }
            // The hide is queued ahead of the report, so the label is hidden and Next is enabled
            // before the parent receives AllowProceed false.
            this.BeginInvoke(new AddLabel(this.HideLabelToUI));
            // The parent's actual type is tested here, so a parent of neither wizard type gets no
            // report.
            if ((parentForm is BaseDeviceViewUpgrade && ((BaseDeviceViewUpgrade)parentForm).NextClickExecuted != null)
                || (parentForm is BaseHostUpgradeDlg && ((BaseHostUpgradeDlg)parentForm).NextClickExecuted != null))
            {
                NextClickEventArgs arg = new NextClickEventArgs();
                arg.AllowProceed = false;
                this.BeginInvoke(new NextClickExecutedDelegate(this.buttonNextClickExecuted), new object[] { this, arg });
            }
        }

        /// <summary>
        /// The checks run on a new thread so the UI keeps responding during the remote queries. The
        /// thread copies the UI thread's cultures, so resource strings match the UI language.
        /// </summary>
        void buttonNext_Click(object sender, NextClickEventArgs e)
        {
            Thread thrdInstallAP = new Thread(new ThreadStart(this.buttonNextExecute));
            thrdInstallAP.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thrdInstallAP.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thrdInstallAP.Start();          
        }

        // overwrite functions
        public override Type NextStepType
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Back leads to the HVSelectDriverINF page.
        /// </summary>
        public override Type PrevStepType
        {
            get
            {
                return typeof(HVSelectDriverINF);
            }
        }

        /// <summary>
        /// The summary is built synchronously while the page loads, grouped by host. For example,
        /// host H with drivers D1 and D2 gives the host label and H on one line, the indented
        /// driver label, then D1 and D2 with their INF versions, each indented ten spaces. A blank
        /// line follows each host.
        /// </summary>
        private void UpgradeConfirmSetting_Load(object sender, EventArgs e)
        {
            StringBuilder strInfo = new StringBuilder();
            for (int i = 0; i < parameters.HostPropertyList.Count; i++)
            {
                strInfo.Append(StringResources.hostname);
                strInfo.Append("  ");
                strInfo.Append(parameters.HostPropertyList[i].HostName);
                strInfo.Append(Environment.NewLine);
                strInfo.Append("       ");
                strInfo.Append(StringResources.drivername);
                strInfo.Append(Environment.NewLine);

                for (int j=0; j<parameters.HostPropertyList[i].Printer_DriverParam.Count;j++)
                {
                    strInfo.Append("          ");
                    if (parameters.HostPropertyList[i].Bit_Type)
                    {
                        // GetInfDisplayVersion reads the same INF path that the Next checks test
                        // for existence.
                        strInfo.Append(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName + " (" +
                                       HostController.HostController.Instance.GetInfDisplayVersion(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath) + ")");
                    }
                    else
                    {
                        strInfo.Append(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName + " (" +
                                       HostController.HostController.Instance.GetInfDisplayVersion(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64) + ")");
                    }
                    strInfo.Append(Environment.NewLine);
                }

                strInfo.Append(Environment.NewLine);
            }
            txbConfirm.Text = strInfo.ToString();
        }

        /// <summary>
        /// Next is enabled only while lbMsg is hidden. The button is found in the parent form by
        /// its control name.
        /// </summary>
        private void lbMsg_VisibleChanged(object sender, EventArgs e)
        {
            ControlCollection crlCol = this.ParentForm.Controls;

            if (lbMsg.Visible)
            {
                crlCol["buttonNext"].Enabled = false;
            }
            else
            {
                crlCol["buttonNext"].Enabled = true;
            }
        }

        #endregion
    }
}
