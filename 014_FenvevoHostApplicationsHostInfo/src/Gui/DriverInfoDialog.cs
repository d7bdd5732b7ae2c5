/*
 * Shows a host's name, address, OS, bit type and installed drivers, filled in asynchronously from
 * host polling. Each constructor registers HandlePollingResponse for the global
 * "HOST_POLLING_RESPONSE" event and calls RefreshHost, which starts a HOST_DETAILS polling session
 * using the stored login for the host. When a response for this host arrives, it is marshalled to
 * the UI thread through Invoke and ShowData, which rebuilds the text, hides the waiting label and
 * re-enables Refresh. Closing the form removes the event handler, and if a window key was
 * supplied, also removes the form's WindowManager entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using ICSharpCode.Core;

using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Workbench;

using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;

using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.Services.HostPolling;

using log4net;

namespace Fenvevo.Host.Applications.HostInfo.Gui 
{

    public class DriverInfoDialog : Form
    {
        #region Delegates

        /// <summary>
        /// Matches ShowData's signature so that HandlePollingResponse can pass ShowData to
        /// Control.Invoke.
        /// </summary>
        public delegate void updateDriverDetailDelegate(HostValue host, List<DriverValue> driverList);

        #endregion Delegates

        #region Constructors

        public DriverInfoDialog()
        {
            InitializeComponent();

            using (Graphics gratch = this.CreateGraphics())
            {
                SizeF size = gratch.MeasureString(btnRefresh.Text, btnRefresh.Font);
                // Widens the button when the localized caption is wider than 75 pixels. For
                // example, a measured width of 92.4 becomes 92 + 10 = 102.
                if (size.Width > 75) btnRefresh.Width = (int)size.Width + 10;
            }

            WindowManager.SetFormIcon(this);

            // The handler is kept in a field so that the same delegate instance can be passed to
            // RemoveHandler in DriverInfoDialog_FormClosing.
            pollingResponseHandler = new GlobalEventHandler(HandlePollingResponse);
            EventManagerFactory.GetEventManager().AddHandler("HOST_POLLING_RESPONSE",
                                                             pollingResponseHandler);

            List<HostValue> selectedHost = HostInfoManager.Instance.GetSelectedHosts();
            if (selectedHost.Count > 0)
                this.hostName = selectedHost[0].HostName;
            RefreshHost();

            IntPtr handle = this.Handle;      // To avoid Cross-thread operation exception

        }

        /// <summary>
        /// Used when the window is tracked by WindowManager: windowKey is what
        /// DriverInfoDialog_FormClosed removes.
        /// </summary>
        public DriverInfoDialog(string hostName, string windowKey)
        {
            InitializeComponent();

            using (Graphics gratch = this.CreateGraphics())
            {
                SizeF size = gratch.MeasureString(btnRefresh.Text, btnRefresh.Font);
                if (size.Width > 75) btnRefresh.Width = (int)size.Width + 10;
            }

            WindowManager.SetFormIcon(this);

            pollingResponseHandler = new GlobalEventHandler(HandlePollingResponse);
            EventManagerFactory.GetEventManager().AddHandler("HOST_POLLING_RESPONSE",
                                                             pollingResponseHandler);

            this.hostName = hostName;
            this.windowKey = windowKey;
            RefreshHost();
        }

        #endregion Constructors

        #region Methods

        public void RefreshHost()
        {
            HostLoginInfo hostLogin = HostInfoManager.Instance.GetHostLoginInfo(hostName, false);
            logger.DebugFormat("DriverInfoDialog.RefreshHost(): hostLogin check: {0}, hostName: \"{1}\"", 
                (hostLogin == null), hostName);

            // Without stored login info, no polling starts and the detail text keeps its current
            // content.
            if (hostLogin != null)
            {
                PollingParam param = new PollingParam();
                param.HostNameOrIP = hostName;
                param.PollingType = PollingType.HOST_DETAILS;
                param.UserName = hostLogin.UserName;
                param.Password = hostLogin.Password;
                param.Domain = hostLogin.Domain;
                // Each refresh starts a new polling session.
                param.Session = PollingManager.Instance.StartPollingSession();

                HostValue tmpHostValue = HostDataManager.Instance.GetHostById(hostName);
                // The IP address cached by HostDataManager is passed along as the previous address
                // for this poll.
                param.PreviousIPaddress = tmpHostValue.IpAddress;

                PollingManager.Instance.StartPolling(param);
            }
        }

        public void HandlePollingResponse(object sender, GlobalEventArgs args)
        {
            HostValue hostValue = args["host"] as HostValue;
            logger.DebugFormat("DriverInfoDialog.HandlePollingResponse(): hostValue.HostName: \"{0}\", hostName: \"{1}\"", 
                hostValue.HostName, hostName);

            // The event is global, so responses for other hosts also arrive here. Uppercasing both
            // names makes the match case-insensitive, for example "srv01" matches "SRV01".
            if (hostValue.HostName.ToUpper().Equals(hostName.ToUpper()))
            {
                List<DriverValue> driverList = args["driver-list"] as List<DriverValue>;
                updateDriverDetailDelegate del = new updateDriverDetailDelegate(ShowData);
                // Invoke runs ShowData on the thread that owns the form's handle, and the calling
                // polling thread waits until it returns.
                this.Invoke(del, new object[] { hostValue, driverList });
            }
        }

        private void ShowData(HostValue host, List<DriverValue> driverList)
        {
            if (host == null)
            {
                // A null host is only logged, so lblMsg and btnRefresh keep their state. After a
                // Refresh click, the button stays disabled.
                logger.Debug("DriverInfoDialog.ShowData(): host == null");
            }
            else
            {
                StringBuilder strb = new StringBuilder();
                strb.Append(String.Format(ResourceService.GetString("host_name_msg"), host.HostName)).Append(Environment.NewLine)
                    .Append(String.Format(ResourceService.GetString("ip_address_msg"), host.IpAddress)).Append(Environment.NewLine)
                    .Append(String.Format(ResourceService.GetString("os_info_msg"), host.OsInfo)).Append(Environment.NewLine)
                    .Append(String.Format(ResourceService.GetString("bit_type_msg"), host.BitType)).Append(Environment.NewLine)
                    .Append(Environment.NewLine)
                    .Append(ResourceService.GetString("installed_drivers")).Append(":").Append(Environment.NewLine);

                // Each driver contributes a name line, a version line and a blank separator line.
                foreach (DriverValue driver in driverList)
                {
                    strb.Append(String.Format(ResourceService.GetString("driver_name_msg"), driver.DriverName)).Append(Environment.NewLine)
                        .Append(String.Format(ResourceService.GetString("driver_version_msg"), driver.DriverVersion)).Append(Environment.NewLine)
                        .Append(Environment.NewLine);
                }

                this.txbDetail.Text = strb.ToString();
                this.lblMsg.Visible = false;
                this.btnRefresh.Enabled = true;
            }
        }

        #endregion Methods

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Private Methods

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DriverInfoDialog));
            this.txbDetail = new System.Windows.Forms.TextBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblMsg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txbDetail
            // 
            this.txbDetail.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txbDetail, "txbDetail");
            this.txbDetail.Name = "txbDetail";
            this.txbDetail.ReadOnly = true;
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblMsg
            // 
            resources.ApplyResources(this.lblMsg, "lblMsg");
            this.lblMsg.Name = "lblMsg";
            // 
            // DriverInfoDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.txbDetail);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DriverInfoDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DriverInfoDialog_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DriverInfoDialog_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DriverInfoDialog_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Polling is started before the waiting label is shown and the button disabled.
            // ShowData reverses both when a matching response arrives.
            this.RefreshHost();
            this.lblMsg.Visible = true;
            this.btnRefresh.Enabled = false;
        }

        private void DriverInfoDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            logger.Debug("QueueInfoDialog.QueueInfoDialog_FormClosing(): hostName: " + this.hostName);
            // After removal, later polling responses no longer reach this form's Invoke.
            EventManagerFactory.GetEventManager().RemoveHandler("HOST_POLLING_RESPONSE",
                                                                pollingResponseHandler);
        }

        private void DriverInfoDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(new Form(), WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic, "76315.html");
        }

        private void DriverInfoDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only the two-argument constructor sets windowKey, so forms built with the default
            // constructor skip this.
            if (windowKey != null)
            {
                WindowManager.Instance().RemoveDialogWindow(windowKey);
            }
        }

        #endregion Private Methods

        #region Fields

        private Button btnOK;
        private Button btnRefresh;
        private System.ComponentModel.IContainer components = null;
        private string hostName = null;
        private Label lblMsg;
        private ILog logger = LogManager.GetLogger("fenvevo.log");
        private GlobalEventHandler pollingResponseHandler;
        private TextBox txbDetail;
        private string windowKey = null;

        #endregion Fields



    }
}
