/*
 * This is the confirmation page of the driver-view upgrade wizard. On load it lists each selected
 * driver with its INF version and its host. On Next it runs checks on a worker thread before the
 * wizard may go on. The worker walks parameters.HostPropertyList host by host and asks puc whether
 * the host supports RPC. For each driver it checks whether the driver is installed and whether its
 * INF file exists. The first failure disables and closes the parent BaseDVUpgradeDlg and reports
 * AllowProceed false. If every check passes, the worker reports AllowProceed true. The visibility
 * of lbMsg drives whether the Next button is enabled.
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

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{/// <summary>
/// This is the final setting page, uses can get confirmation information before they do upgrade
/// </summary>
    class DVUpgradeConfirmSetting : PrinterUpgradeControl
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
        /// ApplyResources takes each control's text and layout from the page's resource file. The
        /// VisibleChanged hook on lbMsg is what ties the busy label to the Next button.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DVUpgradeConfirmSetting));
            this.txbConfirm = new System.Windows.Forms.TextBox();
            this.lbMsg = new System.Windows.Forms.Label();
            this.panelBaseTop.SuspendLayout();
            this.panelBaseCenter.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBaseTop
            // 
            resources.ApplyResources(this.panelBaseTop, "panelBaseTop");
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
            resources.ApplyResources(this.panelBaseCenter, "panelBaseCenter");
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
            // DVUpgradeConfirmSetting
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DVUpgradeConfirmSetting";
            this.Load += new System.EventHandler(this.DVUpgradeConfirmSetting_Load);
            this.panelBaseTop.ResumeLayout(false);
            this.panelBaseCenter.ResumeLayout(false);
            this.panelBaseCenter.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Delegate
        /// <summary>
        /// This parameterless signature lets AddLabelToUI and HideLabelToUI run on the UI thread
        /// through Invoke.
        /// </summary>
        public delegate void AddLabel();
        /// <summary>
        /// The signature matches buttonNextClickExecuted, so that method can be queued with
        /// BeginInvoke, with its two arguments packed in an object array.
        /// </summary>
        private delegate void NextClickExecutedDelegate(object sender, NextClickEventArgs args); 
        #endregion

        #region public functions

        /// <summary>
        /// Next and Back from the wizard are routed to this page's handlers. Back does nothing on
        /// this page.
        /// </summary>
        public DVUpgradeConfirmSetting()
        {
            InitializeComponent();
            NextClick += new EventHandler<NextClickEventArgs>(buttonNext_Click);
            BackClick += new EventHandler<EventArgs>(buttonBack_Click);
        }

        void buttonBack_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This casts ParentForm to BaseDVUpgradeDlg and passes the check result to that dialog's
        /// NextClickExecuted. It is reached only through BeginInvoke, or from a delegate that is
        /// already on the UI thread.
        /// </summary>
        private void buttonNextClickExecuted(object sender, NextClickEventArgs e)
        {
            ((BaseDVUpgradeDlg)this.ParentForm).NextClickExecuted(this, e);
        }

        /// <summary>
        /// Hiding lbMsg raises VisibleChanged, and that handler enables the parent's Next button
        /// again.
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
        /// This runs on the worker thread that buttonNext_Click starts. Every failure takes the
        /// same steps: disable the parent form, show the error, queue an AllowProceed false report
        /// if the dialog has a NextClickExecuted handler, queue Close, and return. Because of the
        /// return, no later host or driver is checked.
        /// </summary>
        private void buttonNextExecute()
        {
            // Invoke blocks until the label is shown, so Next is already disabled before the first
            // remote check starts.
            try
            {
                //add label and disabled "Next" button
                this.Invoke(new AddLabel(this.AddLabelToUI));

                // An empty HostPropertyList skips the loop and goes straight to the AllowProceed
                // true report. For example, with hosts A and B where only B lacks RPC support, all
                // of A's drivers are checked before B fails.
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    if (!puc.IsRPCsupported(parameters.HostPropertyList[i].HostName))
                    {
                        BaseDVUpgradeDlg parentForm = (BaseDVUpgradeDlg)this.ParentForm;
                        ShowErrorMessage();

                        // Invoke waits until the whole form is disabled, which blocks further
                        // input before the failure is reported.
                        parentForm.Invoke(new MethodInvoker(delegate { parentForm.Enabled = false; }));
                        if (((BaseDVUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                        {
                            NextClickEventArgs arg = new NextClickEventArgs();
                            arg.AllowProceed = false;
                            NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                            // The report is queued rather than called, because the worker thread
                            // must not touch the dialog directly.
                            this.BeginInvoke(del, new object[] { this, arg });
                        }

                        // Close is queued after the report, so the UI thread processes the report
                        // first.
                        parentForm.BeginInvoke(new MethodInvoker(parentForm.Close));
                        return;
                    }

                    for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                    {
                        DriverObject drv = new DriverObject();

                        // Bit_Type chooses the variant. When true, IsDriverInstalled gets true and
                        // Inf_Filepath is checked. When false, it gets false and Inf_Filepath64 is
                        // checked.
                        if (parameters.HostPropertyList[i].Bit_Type)
                        {               
                            // The installed-driver lookup runs first, but its result is tested
                            // only after the file check. So a missing INF file is reported ahead
                            // of a driver that is not installed.
                            drv = puc.IsDriverInstalled(parameters.HostPropertyList[i].HostName, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, true);
                            FileInfo fInfo = new FileInfo(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath);
                            // FileInfo.Exists is false both for a missing file and for a path that
                            // cannot be accessed.
                            if (false == fInfo.Exists)
                            {
                                BaseDVUpgradeDlg parentForm = (BaseDVUpgradeDlg)this.ParentForm;
                                parentForm.Invoke(new MethodInvoker(delegate { parentForm.Enabled = false; }));
                                ShowErrorMessage();

                                if (((BaseDVUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                                {
                                    NextClickEventArgs arg = new NextClickEventArgs();
                                    arg.AllowProceed = false;
                                    NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                                    this.BeginInvoke(del, new object[] { this, arg });
                                }

                                parentForm.BeginInvoke(new MethodInvoker(parentForm.Close));
                                return;
                            }
                        }
                        else
                        {
                            drv = puc.IsDriverInstalled(parameters.HostPropertyList[i].HostName, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, false);
                            FileInfo fInfo = new FileInfo(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64);
                            if (false == fInfo.Exists)
                            {
                                BaseDVUpgradeDlg parentForm = (BaseDVUpgradeDlg)this.ParentForm;
                                parentForm.Invoke(new MethodInvoker(delegate { parentForm.Enabled = false; }));
                                ShowErrorMessage();

                                if (((BaseDVUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                                {
                                    NextClickEventArgs arg = new NextClickEventArgs();
                                    arg.AllowProceed = false;
                                    NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                                    this.BeginInvoke(del, new object[] { this, arg });
                                }

                                parentForm.BeginInvoke(new MethodInvoker(parentForm.Close));
                                return;
                            }
                        }

                        // if the drivers are not installed, do not allow to proceed, return.
                        if (drv == null)
                        {
                            BaseDVUpgradeDlg parentForm = (BaseDVUpgradeDlg)this.ParentForm;
                            parentForm.Invoke(new MethodInvoker(delegate { parentForm.Enabled = false; }));
                            ShowErrorMessage();

                            if (((BaseDVUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                            {
                                NextClickEventArgs arg = new NextClickEventArgs();
                                arg.AllowProceed = false;
                                NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                                this.BeginInvoke(del, new object[] { this, arg });
                            }

                            parentForm.BeginInvoke(new MethodInvoker(parentForm.Close));
                            return;
                        }

                    }                     
                }

                //hide label and enabled "Next" button
                lbMsg.Invoke(new AddLabel(this.HideLabelToUI));
                // This point is reached only when every host and driver passed all checks. The
                // label was hidden with a blocking Invoke, so Next is enabled again before the
                // true result is queued.
                if (((BaseDVUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                {
                    NextClickEventArgs arg = new NextClickEventArgs();
                    arg.AllowProceed = true;
                    NextClickExecutedDelegate del = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                    this.BeginInvoke(del, new object[] { this, arg });
                }

            }
            catch (Exception)
            {
                // Any exception in the checks lands here, including one thrown by FileInfo for an
                // empty or malformed path. BeginInvoke throws InvalidOperationException when the
                // page has no window handle, and that exception is swallowed so the worker thread
                // ends quietly.
                try
                {
                    // This delegate already runs on the UI thread, so it calls
                    // buttonNextClickExecuted directly.
                    this.BeginInvoke(new MethodInvoker(delegate
                    {
                        // A page already left through Back has no wizard to report to.
                        if (this.ParentForm == null)
                            return;
                        HideLabelToUI();

                        if (((BaseDVUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                        {
                            NextClickEventArgs arg = new NextClickEventArgs();
                            arg.AllowProceed = false;
                            buttonNextClickExecuted(this, arg);
                        }
                    }));
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>
        /// The checks run on a new thread so the UI keeps responding during the remote queries. The
        /// thread copies the UI thread's cultures, so resource strings and formatting match the UI
        /// language.
        /// </summary>
        void buttonNext_Click(object sender, NextClickEventArgs e)
        {
            Thread thrdInstallAP = new Thread(new ThreadStart(this.buttonNextExecute));
            thrdInstallAP.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thrdInstallAP.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thrdInstallAP.Start();
          
        }

        public override Type NextStepType
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Back leads to the SelectDriverINF page.
        /// </summary>
        public override Type PrevStepType
        {
            get
            {
                return typeof (SelectDriverINF);
            }
        }

        /// <summary>
        /// BeginInvoke defers building the summary until after the Load handler returns. Each
        /// driver gets its own block, so a host is repeated once per driver. For example, host H
        /// with drivers D1 and D2 gives two blocks. Each block is a driver line with the INF
        /// version in parentheses, then the host label and H, indented.
        /// </summary>
        private void DVUpgradeConfirmSetting_Load(object sender, EventArgs e)
        {
            this.BeginInvoke(new MethodInvoker(() =>
            {
                StringBuilder strInfo = new StringBuilder();
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    for (int j=0; j<parameters.HostPropertyList[i].Printer_DriverParam.Count;j++)
                    {
                        strInfo.Append(StringResources.drivername);
                        strInfo.Append("  ");
                        if (parameters.HostPropertyList[i].Bit_Type)
                        {
                            // GetInfDisplayVersion reads the same INF path that the Next checks
                            // test for existence.
                            strInfo.Append(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName + " (" +
                                           HostController.HostController.Instance.GetInfDisplayVersion(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath) + ")");
                        }
                        else
                        {
                            strInfo.Append(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName + " (" +
                                           HostController.HostController.Instance.GetInfDisplayVersion(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64) + ")");
                        }
                        strInfo.Append(Environment.NewLine);

                        strInfo.Append("       ");

                        strInfo.Append(StringResources.hostname);
                        strInfo.Append(Environment.NewLine);
                        strInfo.Append("       ");
                        strInfo.Append(parameters.HostPropertyList[i].HostName);
                        strInfo.Append(Environment.NewLine);
                    }
                }
                txbConfirm.Text = strInfo.ToString();
            }));
        }

        /// <summary>
        /// Next is enabled only while lbMsg is hidden, so each show or hide of the label also
        /// toggles the button. The button is looked up in the parent form by its control name.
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
