/*
 * Shows a marquee dialog while a discovery runs and lets the user stop the polling of its session.
 * The controller sets PollingSession once hosts are found and later closes the dialog; until then
 * Stop does nothing. ShowStatus may be called from worker threads.
 */
using System;
using System.Windows.Forms;

namespace Fenvevo.Host.Applications.HostDiscoveryApp.Gui
{
    /// <summary>
    /// Shows what a running discovery does; Stop ends the polling of its session. The controller
    /// closes it when the discovery is done.
    /// </summary>
    public class DiscoveryProgressDialog : Form
    {
        private Label lblStatus;
        private ProgressBar progressBar;
        private Button btnStop;

        public DiscoveryProgressDialog()
        {
            InitializeComponent();
        }

        /// <summary>The polling session of the discovered hosts; null until hosts were found.</summary>
        public string PollingSession { get; set; }

        /// <summary>Shows the status; from any thread.</summary>
        public void ShowStatus(string status)
        {
            // With a handle and a call from another thread, the text is set later on the UI thread
            // through BeginInvoke, so the caller never waits; without a handle there is nothing to
            // marshal to, so the label is set directly.
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke((MethodInvoker)delegate { lblStatus.Text = status; });
            else
                lblStatus.Text = status;
        }

        private void ButtonStopClick(object sender, EventArgs e)
        {
            // Before hosts are found the click is ignored and the button stays enabled; afterwards
            // it is disabled first, so a second click cannot send a second stop for the same
            // session.
            if (PollingSession != null)
            {
                btnStop.Enabled = false;
                DiscoveryController.Instance.StopPolling(PollingSession);
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoveryProgressDialog));
            this.lblStatus = new Label();
            this.progressBar = new ProgressBar();
            this.btnStop = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = ProgressBarStyle.Marquee;
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.Click += new EventHandler(this.ButtonStopClick);
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnStop);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "DiscoveryProgressDialog";
            this.ResumeLayout(false);
        }
    }
}
