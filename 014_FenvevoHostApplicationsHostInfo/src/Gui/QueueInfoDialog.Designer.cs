namespace Fenvevo.Host.Applications.HostInfo.Gui
{
	partial class QueueInfoDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueueInfoDialog));
			this.txbDetail = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnRefresh = new System.Windows.Forms.Button();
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
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnRefresh
			// 
			resources.ApplyResources(this.btnRefresh, "btnRefresh");
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.UseVisualStyleBackColor = true;
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// lblMsg
			// 
			resources.ApplyResources(this.lblMsg, "lblMsg");
			this.lblMsg.Name = "lblMsg";
			// 
			// QueueInfoDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblMsg);
			this.Controls.Add(this.btnRefresh);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txbDetail);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QueueInfoDialog";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.QueueInfoDialog_FormClosed);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QueueInfoDialog_FormClosing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.QueueInfoDialog_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.TextBox txbDetail;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnRefresh;
		private System.Windows.Forms.Label lblMsg;
	}
}
