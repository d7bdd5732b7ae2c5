namespace Fenvevo.Account.Applications.AccountInfoPollingSettings
{
    partial class AccountPollingEntrySection
    {
        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">true, если управляемый ресурс должен быть удален; иначе false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountPollingEntrySection));
            this.cpPolling = new Fenvevo.Core.Common.Gui.CollapsiblePanel();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.chbEnablingPoll = new System.Windows.Forms.CheckBox();
            this.pnlAccoutPolling = new System.Windows.Forms.Panel();
            this.numHider = new System.Windows.Forms.NumericUpDown();
            this.comboBoxDaysOfMonth = new System.Windows.Forms.ComboBox();
            this.tpTime = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.cbRepInter = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbDay = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cpPolling.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlAccoutPolling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHider)).BeginInit();
            this.SuspendLayout();
            // 
            // cpPolling
            // 
            this.cpPolling.BackColor = System.Drawing.Color.White;
            this.cpPolling.Collapsed = false;
            this.cpPolling.Controls.Add(this.pnlContent);
            this.cpPolling.FocusedTitleColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.cpPolling, "cpPolling");
            this.cpPolling.Name = "cpPolling";
            this.cpPolling.TitleBackColor = System.Drawing.Color.AliceBlue;
            this.cpPolling.TitleForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // pnlContent
            // 
            resources.ApplyResources(this.pnlContent, "pnlContent");
            this.pnlContent.Controls.Add(this.chbEnablingPoll);
            this.pnlContent.Controls.Add(this.pnlAccoutPolling);
            this.pnlContent.Name = "pnlContent";
            // 
            // chbEnablingPoll
            // 
            resources.ApplyResources(this.chbEnablingPoll, "chbEnablingPoll");
            this.chbEnablingPoll.Checked = true;
            this.chbEnablingPoll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbEnablingPoll.Name = "chbEnablingPoll";
            this.chbEnablingPoll.UseVisualStyleBackColor = true;
            // 
            // pnlAccoutPolling
            // 
            resources.ApplyResources(this.pnlAccoutPolling, "pnlAccoutPolling");
            this.pnlAccoutPolling.Controls.Add(this.numHider);
            this.pnlAccoutPolling.Controls.Add(this.comboBoxDaysOfMonth);
            this.pnlAccoutPolling.Controls.Add(this.tpTime);
            this.pnlAccoutPolling.Controls.Add(this.label2);
            this.pnlAccoutPolling.Controls.Add(this.cbRepInter);
            this.pnlAccoutPolling.Controls.Add(this.label5);
            this.pnlAccoutPolling.Controls.Add(this.label3);
            this.pnlAccoutPolling.Controls.Add(this.cbDay);
            this.pnlAccoutPolling.Controls.Add(this.label4);
            this.pnlAccoutPolling.Name = "pnlAccoutPolling";
            // 
            // numHider
            // 
            resources.ApplyResources(this.numHider, "numHider");
            this.numHider.Name = "numHider";
            this.numHider.ValueChanged += new System.EventHandler(this.numHider_ValueChanged);
            // 
            // comboBoxDaysOfMonth
            // 
            resources.ApplyResources(this.comboBoxDaysOfMonth, "comboBoxDaysOfMonth");
            this.comboBoxDaysOfMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDaysOfMonth.FormattingEnabled = true;
            this.comboBoxDaysOfMonth.Name = "comboBoxDaysOfMonth";
            // 
            // tpTime
            // 
            resources.ApplyResources(this.tpTime, "tpTime");
            this.tpTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.tpTime.Name = "tpTime";
            this.tpTime.ShowUpDown = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbRepInter
            // 
            resources.ApplyResources(this.cbRepInter, "cbRepInter");
            this.cbRepInter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRepInter.FormattingEnabled = true;
            this.cbRepInter.Items.AddRange(new object[] {
            resources.GetString("cbRepInter.Items"),
            resources.GetString("cbRepInter.Items1"),
            resources.GetString("cbRepInter.Items2")});
            this.cbRepInter.Name = "cbRepInter";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbDay
            // 
            resources.ApplyResources(this.cbDay, "cbDay");
            this.cbDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDay.FormattingEnabled = true;
            this.cbDay.Items.AddRange(new object[] {
            resources.GetString("cbDay.Items"),
            resources.GetString("cbDay.Items1"),
            resources.GetString("cbDay.Items2"),
            resources.GetString("cbDay.Items3"),
            resources.GetString("cbDay.Items4"),
            resources.GetString("cbDay.Items5"),
            resources.GetString("cbDay.Items6")});
            this.cbDay.Name = "cbDay";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // AccountPollingEntrySection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cpPolling);
            this.Name = "AccountPollingEntrySection";
            this.cpPolling.ResumeLayout(false);
            this.cpPolling.PerformLayout();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.pnlAccoutPolling.ResumeLayout(false);
            this.pnlAccoutPolling.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Fenvevo.Core.Common.Gui.CollapsiblePanel cpPolling;
        private System.Windows.Forms.CheckBox chbEnablingPoll;
        private System.Windows.Forms.Panel pnlAccoutPolling;
        private System.Windows.Forms.ComboBox comboBoxDaysOfMonth;
        private System.Windows.Forms.DateTimePicker tpTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbRepInter;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbDay;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numHider;
        private System.Windows.Forms.Panel pnlContent;
    }
}
