namespace Fenvevo.Host.Applications.HostDiscoveryApp.Gui
{
	partial class DiscoverySelIpAddrControl
	{
		/// <summary>
		/// Disposes resources used by the control.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoverySelIpAddrControl));
			this.rdbIp = new System.Windows.Forms.RadioButton();
			this.txbIp = new System.Windows.Forms.TextBox();
			this.rdbHost = new System.Windows.Forms.RadioButton();
			this.txbHost = new System.Windows.Forms.TextBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnRemove = new System.Windows.Forms.Button();
			this.lsbTargets = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// rdbIp
			// 
			resources.ApplyResources(this.rdbIp, "rdbIp");
			this.rdbIp.Checked = true;
			this.rdbIp.Name = "rdbIp";
			this.rdbIp.TabStop = true;
			this.rdbIp.UseVisualStyleBackColor = true;
			this.rdbIp.CheckedChanged += new System.EventHandler(this.RadioButtonIpCheckedChanged);
			// 
			// txbIp
			// 
			this.txbIp.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.txbIp.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
			resources.ApplyResources(this.txbIp, "txbIp");
			this.txbIp.Name = "txbIp";
			this.txbIp.TextChanged += new System.EventHandler(this.TextBoxIpTextChanged);
			// 
			// rdbHost
			// 
			resources.ApplyResources(this.rdbHost, "rdbHost");
			this.rdbHost.Name = "rdbHost";
			this.rdbHost.UseVisualStyleBackColor = true;
			this.rdbHost.CheckedChanged += new System.EventHandler(this.RdbHostCheckedChanged);
			// 
			// txbHost
			// 
			this.txbHost.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.txbHost.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
			resources.ApplyResources(this.txbHost, "txbHost");
			this.txbHost.Name = "txbHost";
			this.txbHost.TextChanged += new System.EventHandler(this.TextBoxHostTextChanged);
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.ButtonAddClick);
			// 
			// btnImport
			// 
			resources.ApplyResources(this.btnImport, "btnImport");
			this.btnImport.Name = "btnImport";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.ButtonImportClick);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// btnRemove
			// 
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.ButtonRemoveClick);
			// 
			// lsbTargets
			// 
			this.lsbTargets.FormattingEnabled = true;
			resources.ApplyResources(this.lsbTargets, "lsbTargets");
			this.lsbTargets.Name = "lsbTargets";
			this.lsbTargets.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lsbTargets.SelectedValueChanged += new System.EventHandler(this.LsbTargetsSelectedValueChanged);
			// 
			// DiscoverySelIpAddrControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lsbTargets);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.txbHost);
			this.Controls.Add(this.rdbHost);
			this.Controls.Add(this.txbIp);
			this.Controls.Add(this.rdbIp);
			this.Name = "DiscoverySelIpAddrControl";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
