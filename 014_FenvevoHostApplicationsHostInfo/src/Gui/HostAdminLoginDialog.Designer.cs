namespace Fenvevo.Host.Applications.HostInfo.Gui
{
	partial class HostAdminLoginDialog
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HostAdminLoginDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.txbUser = new System.Windows.Forms.TextBox();
			this.txbPassword = new System.Windows.Forms.TextBox();
			this.cbxDomain = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.ckxEnable = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// txbUser
			// 
			resources.ApplyResources(this.txbUser, "txbUser");
			this.txbUser.Name = "txbUser";
			// 
			// txbPassword
			// 
			resources.ApplyResources(this.txbPassword, "txbPassword");
			this.txbPassword.Name = "txbPassword";
			this.txbPassword.UseSystemPasswordChar = true;
			// 
			// cbxDomain
			// 
			resources.ApplyResources(this.cbxDomain, "cbxDomain");
			this.cbxDomain.FormattingEnabled = true;
			this.cbxDomain.Items.AddRange(new object[] {
			resources.GetString("cbxDomain.Items")});
			this.cbxDomain.Name = "cbxDomain";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ckxEnable
			// 
			resources.ApplyResources(this.ckxEnable, "ckxEnable");
			this.ckxEnable.Name = "ckxEnable";
			this.ckxEnable.UseVisualStyleBackColor = true;
			this.ckxEnable.CheckedChanged += new System.EventHandler(this.ckxEnable_CheckedChanged);
			// 
			// HostAdminLoginDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ckxEnable);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cbxDomain);
			this.Controls.Add(this.txbPassword);
			this.Controls.Add(this.txbUser);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HostAdminLoginDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HostAdminLoginDialog_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txbUser;
		private System.Windows.Forms.TextBox txbPassword;
		private System.Windows.Forms.ComboBox cbxDomain;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.CheckBox ckxEnable;
	}
}
