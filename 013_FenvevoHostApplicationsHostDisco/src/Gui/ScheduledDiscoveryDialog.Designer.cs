namespace Fenvevo.Host.Applications.HostDiscoveryApp.Gui
{
    partial class ScheduledDiscoveryDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduledDiscoveryDialog));
            this.btnClose = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnProperties = new System.Windows.Forms.Button();
            this.btnExcludedHost = new System.Windows.Forms.Button();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.discoveryModeCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.detailCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scheduleCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.indexCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnProperties
            // 
            resources.ApplyResources(this.btnProperties, "btnProperties");
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.UseVisualStyleBackColor = true;
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // btnExcludedHost
            // 
            resources.ApplyResources(this.btnExcludedHost, "btnExcludedHost");
            this.btnExcludedHost.Name = "btnExcludedHost";
            this.btnExcludedHost.UseVisualStyleBackColor = true;
            this.btnExcludedHost.Click += new System.EventHandler(this.btnExcludedHost_Click);
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
            this.dgvData.AllowUserToResizeRows = false;
            this.dgvData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvData.BackgroundColor = System.Drawing.Color.White;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.discoveryModeCol,
            this.detailCol,
            this.scheduleCol,
            this.indexCol});
            this.dgvData.GridColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.dgvData, "dgvData");
            this.dgvData.Name = "dgvData";
            this.dgvData.ReadOnly = true;
            this.dgvData.RowHeadersVisible = false;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvData.SelectionChanged += new System.EventHandler(this.dgvData_SelectionChanged);
            // 
            // ModeCol
            // 
            this.discoveryModeCol.DataPropertyName = "DiscoveryMode";
            this.discoveryModeCol.FillWeight = 76.14214F;
            resources.ApplyResources(this.discoveryModeCol, "discoveryModeCol");
            this.discoveryModeCol.Name = "discoveryModeCol";
            this.discoveryModeCol.ReadOnly = true;
            // 
            // DetailCol
            // 
            this.detailCol.DataPropertyName = "Details";
            this.detailCol.FillWeight = 111.9289F;
            resources.ApplyResources(this.detailCol, "detailCol");
            this.detailCol.Name = "detailCol";
            this.detailCol.ReadOnly = true;
            // 
            // ScheduleCol
            // 
            this.scheduleCol.DataPropertyName = "Schedule";
            this.scheduleCol.FillWeight = 111.9289F;
            resources.ApplyResources(this.scheduleCol, "scheduleCol");
            this.scheduleCol.Name = "scheduleCol";
            this.scheduleCol.ReadOnly = true;
            // 
            // IndexCol
            // 
            this.indexCol.DataPropertyName = "Index";
            resources.ApplyResources(this.indexCol, "indexCol");
            this.indexCol.Name = "indexCol";
            this.indexCol.ReadOnly = true;
            // 
            // ScheduledDiscoveryDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvData);
            this.Controls.Add(this.btnExcludedHost);
            this.Controls.Add(this.btnProperties);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScheduledDiscoveryDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ScheduledDiscoveryDialog_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnProperties;
        private System.Windows.Forms.Button btnExcludedHost;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.DataGridViewTextBoxColumn discoveryModeCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn detailCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn scheduleCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn indexCol;
    }
}
