#pragma warning disable 1591

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.QVAddGUI
{
    partial class QVSelectAddlINF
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QVSelectAddlINF));
            this.treeView_qv_addl = new System.Windows.Forms.TreeView();
            this.button_havedisk = new System.Windows.Forms.Button();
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
            this.panelBaseCenter.Controls.Add(this.button_havedisk);
            this.panelBaseCenter.Controls.Add(this.treeView_qv_addl);
            this.panelBaseCenter.Controls.SetChildIndex(this.labelBasePanelDescription, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.treeView_qv_addl, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.button_havedisk, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.lbMsg, 0);
            // 
            // labelBasePanelDescription
            // 
            resources.ApplyResources(this.labelBasePanelDescription, "labelBasePanelDescription");
            // 
            // treeView_qv_addl
            // 
            resources.ApplyResources(this.treeView_qv_addl, "treeView_qv_addl");
            this.treeView_qv_addl.Name = "treeView_qv_addl";
            // 
            // button_havedisk
            // 
            resources.ApplyResources(this.button_havedisk, "button_havedisk");
            this.button_havedisk.Name = "button_havedisk";
            this.button_havedisk.UseVisualStyleBackColor = true;
            this.button_havedisk.Click += new System.EventHandler(this.button_havedisk_Click);
            // 
            // lbMsg
            // 
            resources.ApplyResources(this.lbMsg, "lbMsg");
            this.lbMsg.BackColor = System.Drawing.SystemColors.Control;
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.VisibleChanged += new System.EventHandler(this.lbMsg_VisibleChanged);
            // 
            // QVSelectAddlINF
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "QVSelectAddlINF";
            this.Load += new System.EventHandler(this.QVSelectAddlINF_Load);
            this.panelBaseTop.ResumeLayout(false);
            this.panelBaseCenter.ResumeLayout(false);
            this.panelBaseCenter.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView treeView_qv_addl;
        private System.Windows.Forms.ListView temp_drvlst = new System.Windows.Forms.ListView();
        private System.Windows.Forms.Button button_havedisk;

        private log4net.ILog logger = log4net.LogManager.GetLogger("fenvevo.log");
        private System.Collections.Generic.List<string> authcount = new System.Collections.Generic.List<string>();

        private System.Windows.Forms.Label lbMsg;
    }
}

#pragma warning restore 1591
