namespace Fenvevo.Host.Applications.HostDiscoveryApp.Gui
{
    partial class DiscoverySelIpRangeControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoverySelIpRangeControl));
            this.label1 = new System.Windows.Forms.Label();
            this.txbStartIp = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txbEndIp = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lsvRanges = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txbStartIp
            // 
            this.txbStartIp.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txbStartIp.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            resources.ApplyResources(this.txbStartIp, "txbStartIp");
            this.txbStartIp.Name = "txbStartIp";
            this.txbStartIp.TextChanged += new System.EventHandler(this.TextBoxStartIpTextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txbEndIp
            // 
            this.txbEndIp.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txbEndIp.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            resources.ApplyResources(this.txbEndIp, "txbEndIp");
            this.txbEndIp.Name = "txbEndIp";
            this.txbEndIp.TextChanged += new System.EventHandler(this.TextBoxEndIpTextChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lsvRanges
            // 
            this.lsvRanges.AllowColumnReorder = true;
            resources.ApplyResources(this.lsvRanges, "lsvRanges");
            this.lsvRanges.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lsvRanges.FullRowSelect = true;
            this.lsvRanges.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lsvRanges.Name = "lsvRanges";
            this.lsvRanges.UseCompatibleStateImageBehavior = false;
            this.lsvRanges.View = System.Windows.Forms.View.Details;
            this.lsvRanges.SelectedIndexChanged += new System.EventHandler(this.LsvRangesSelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.ButtonAddClick);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.ButtonRemoveClick);
            // 
            // DiscoverySelIpRangeControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lsvRanges);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.txbEndIp);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txbStartIp);
            this.Controls.Add(this.label1);
            this.Name = "DiscoverySelIpRangeControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txbStartIp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txbEndIp;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ListView lsvRanges;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
    }
}
