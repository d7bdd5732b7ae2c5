/*
 * Holds two classes for the account polling options. Activator registers this assembly's string
 * resources with ResourceService when it is initialized; Start and Stop do nothing.
 * AccountPollingOptionNode is an options page. Its constructor builds the controls, loads the
 * stored default polling record from PollingManager into them, and then enables or disables
 * controls to match. Save builds a new record from the controls and stores it. When the warning
 * level has changed, Save also updates account status in AccountInfoMemoryDB with the new and
 * previous thresholds and asks the user whether to refresh all managed accounting devices.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;
using Fenvevo.Core.Extension;
using System.Resources;
using Fenvevo.Account.Applications.AccountInfoPollingSettings.Resources;
using ICSharpCode.Core;
using Fenvevo.Account.Applications.AccountInfoPollingSettings.Properties;
using Fenvevo.Core.Workbench;
using System.Drawing;
using System.Windows.Forms;
using Fenvevo.Account.Services.AccountInfoPolling.Api;
using log4net;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Account.Data.AccountInfoData.Fields;
using Fenvevo.Account.Applications.AccountInfo;

namespace Fenvevo.Account.Applications.AccountInfoPollingSettings
{
	/// <summary>
	/// Application Activator.
	/// </summary>
	class Activator : IActivator
	{
		#region IActivator interface implementation

		public object Owner { get; set; }

        public void Initialize(Dictionary<string, string[]> args)
		{
            // Wraps the StringResource table so that ResourceService.GetString lookups, such as
            // the one in GetTreeNode, can resolve keys defined in this assembly.
            ResourceManager loStrRes1 = new System.Resources.ResourceManager(typeof(Resources.StringResource));

            ResourceService.RegisterNeutralStrings(loStrRes1);
		}

        public void Start(Dictionary<string, string[]> args)
		{
		}

        public void Stop(Dictionary<string, string[]> args)
		{
		}


        /// <summary>
        /// Backing delegate for OwnerChanged, changed only through the compare-and-swap loops in
        /// the accessors below.
        /// </summary>
        private EventHandler _ownerChanged;

        public event EventHandler OwnerChanged
        {
            add
            {
                EventHandler __tempOwnerChanged;
                EventHandler _targetOwnerChanged = _ownerChanged;
                do
                {
                    __tempOwnerChanged = _targetOwnerChanged;
                    // The combined list is written only if _ownerChanged still holds the value
                    // that was read. Otherwise CompareExchange returns the newer value and the
                    // loop retries, so two threads subscribing at once cannot drop each other's
                    // handler.
                    _targetOwnerChanged = System.Threading.Interlocked.CompareExchange<EventHandler>(
                    ref _ownerChanged, (EventHandler)Delegate.Combine(__tempOwnerChanged, value), __tempOwnerChanged);
                }
                while (_targetOwnerChanged != __tempOwnerChanged);
            }
            remove
            {
                EventHandler __tempOwnerChanged;
                EventHandler _targetOwnerChanged = _ownerChanged;
                do
                {
                    __tempOwnerChanged = _targetOwnerChanged;
                    // Same retry loop as add, but removes the handler; removing a handler that was
                    // never added leaves the list unchanged.
                    _targetOwnerChanged = System.Threading.Interlocked.CompareExchange<EventHandler>(
                    ref _ownerChanged, (EventHandler)Delegate.Remove(__tempOwnerChanged, value), __tempOwnerChanged);
                }
                while (_targetOwnerChanged != __tempOwnerChanged);
            }
        }
        #endregion
	}
    public class AccountPollingOptionNode : UserControl, IOptionNode
    {
        #region Fields
        /// <summary>
        /// Set and read by the host through the Properties property; nothing in this class reads
        /// it.
        /// </summary>
        private ICSharpCode.Core.Properties properties;
        private System.Windows.Forms.Panel pnlAccCountPoll;
        private System.Windows.Forms.Panel pnlWarning;
        private System.Windows.Forms.RadioButton rb80;
        private System.Windows.Forms.RadioButton rb60;
        private System.Windows.Forms.DateTimePicker tpTime;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbDay;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbRepInter;
        private System.Windows.Forms.CheckBox chbEnablingPoll;
        private System.Windows.Forms.ComboBox comboBoxDaysOfMonth;
        private Fenvevo.Core.Common.Gui.CollapsiblePanel pnPolling;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel pnlContent;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Static and internal, so one logger is shared by every instance and by other classes in
        /// the assembly.
        /// </summary>
        internal static ILog logger = LogManager.GetLogger("fenvevo.log");
        #endregion

        #region Constructor
        public AccountPollingOptionNode()
        {
            InitializeComponent();
            // Shows the time in the current culture's short-time pattern; this takes effect
            // because Format is set to Custom in InitializeComponent.
            tpTime.CustomFormat = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern;
            // Clears the selection before loadData runs. If loading fails, it stays at -1, and
            // UpdateControls then disables both cbDay and comboBoxDaysOfMonth.
            cbRepInter.SelectedIndex = -1;
            loadData();
            // Runs after loadData so that the enabled states reflect the loaded record rather than
            // the designer defaults.
            UpdateControls();
        }
        #endregion

        #region Methods

        private void UpdateControls()
        {
            pnlAccCountPoll.Enabled =    chbEnablingPoll.Checked;
            // Mode index 1 enables the weekday list and index 2 enables the day-of-month list. Any
            // other index, including 0 or -1, disables both.
            cbDay.Enabled = cbRepInter.SelectedIndex == 1;
            comboBoxDaysOfMonth.Enabled = cbRepInter.SelectedIndex == 2;
        }

        public TreeNode GetTreeNode()
        {
            TreeNode tn = new TreeNode();
            tn.Text = ResourceService.GetString("accountpolling_option");
            // The tag carries the collapsible panel, not this UserControl, so the host receives
            // the panel through the node.
            tn.Tag = this.pnPolling;
            return tn;
        }

        public bool Save()
        {
            // Sentinel value. If reading the previous record fails, it stays at -1 and falls into
            // the 0.8 branch below. It also differs from the new level unless -1 is itself a
            // defined level, so the change handling still runs.
            AccountPollingRecord.WarningLevels oPreLevel = (AccountPollingRecord.WarningLevels)(-1);
            try
            {
                // change polling time slot
                try
                {
                    oPreLevel = PollingManager.Instance.GetDefaulAccountPollingRecord().WarningLevel;
                }
                catch (System.Exception ex)
                {
                    logger.Debug("AccountPollingOptionNode->Save() Exception catch while getting previous warning level : ", ex);
                }

                AccountPollingRecord oAccountPollingInfo = new AccountPollingRecord();
                oAccountPollingInfo.Enable = chbEnablingPoll.Checked;
                // Indexes 0 to 30 become days 1 to 31. Index 31, the last-day-of-month entry, is
                // stored as 32. No selection is stored as 0.
                oAccountPollingInfo.MonthDay = comboBoxDaysOfMonth.SelectedIndex + 1;
                // Stores the raw combo index, so the order of cbRepInter's three items must match
                // the order of the enum values.
                oAccountPollingInfo.Mode = (AccountPollingRecord.AccountPollingMode)cbRepInter.SelectedIndex;
                oAccountPollingInfo.Time = tpTime.Value;
                // Also a raw index, so the order of cbDay's seven items must match the order of
                // Weekdays.
                oAccountPollingInfo.Weekday = (AccountPollingRecord.Weekdays)cbDay.SelectedIndex;
                // Only rb60 selects Level1. rb80 checked, or neither checked, gives Level2.
                if(rb60.Checked)
                    oAccountPollingInfo.WarningLevel = AccountPollingRecord.WarningLevels.Level1;
                else
                    oAccountPollingInfo.WarningLevel = AccountPollingRecord.WarningLevels.Level2;

                PollingManager.Instance.SetDefaulAccountPollingRecord(oAccountPollingInfo);


                // Update warning level in account info memory db
                decimal decLevel1 = 1.0M;
                // Level1 maps to 0.6 and any other level to 0.8. The 1.0 initial value is always
                // overwritten.
                if (oAccountPollingInfo.WarningLevel == AccountPollingRecord.WarningLevels.Level1)
                    decLevel1 = 0.6M;
                else
                    decLevel1 = 0.8M;

                // The same mapping is applied to the previous level. For example, moving from
                // Level1 to Level2 passes 0.8 as the new value and 0.6 as the previous one.
                decimal decLevel2 = 1.0M;
                if (oPreLevel == AccountPollingRecord.WarningLevels.Level1)
                    decLevel2 = 0.6M;
                else
                    decLevel2 = 0.8M;

                if (oAccountPollingInfo.WarningLevel != oPreLevel)
                {
                    AccountInfoMemoryDB.UpdateAccountStatus(decLevel1, decLevel2);
                    // Right-to-left UI cultures get a right-aligned, RTL-reading box. Otherwise
                    // the same Yes/No question is shown plainly.
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        // The caption comes from pnPolling's grandparent. If that is missing, the
                        // exception is caught below, after the record and account status have
                        // already been updated.
                        if ((MessageBox.Show(LocalizeManager.GetLocalized("mes_warning_level_changed_start_polling"), 
                                                    this.pnPolling.Parent.Parent.Text, 
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question,                                                    
                                                    MessageBoxDefaultButton.Button1,
                                                    System.Windows.Forms.MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading)) == DialogResult.Yes)
                        {
                            AccountInfo.AccountInfo.Instance.RefreshAllManagedAccountingDevices("caption_Refresh_Accounting_Devices", "Loading");
                        }
                    }
                    else
                    {
                        if ((MessageBox.Show(LocalizeManager.GetLocalized("mes_warning_level_changed_start_polling"),
                                                    this.pnPolling.Parent.Parent.Text,
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question)) == DialogResult.Yes)
                        {
                            AccountInfo.AccountInfo.Instance.RefreshAllManagedAccountingDevices("caption_Refresh_Accounting_Devices", "Loading");
                        }
                    }

                    
                }
                

               
            }
            catch (System.Exception ex)
            {
                if (logger.IsErrorEnabled)
                    logger.Error(ex.Message);
            }
            // Returns true whether or not saving succeeded; failures are only logged.
            return true;
        }

        private void loadData()
        {
            try
            {
                // add initial/default values
                for (int i = 1; i < 32; i++)
                {
                    // Adds days 1 to 31 at indexes 0 to 30. The list is filled before the stored
                    // value is selected, because SelectedIndex needs the items to exist.
                    comboBoxDaysOfMonth.Items.Add(i);
                }

                // add last day of month
                comboBoxDaysOfMonth.Items.Add(LocalizeManager.GetLocalized("last_day_of_the_month"));

                // Load setting for user
                AccountPollingRecord oAccountPollingInfo = PollingManager.Instance.GetDefaulAccountPollingRecord();

                this.chbEnablingPoll.Checked = oAccountPollingInfo.Enable;
                // This is the inverse of Save, so MonthDay 32 selects the last-day entry at index
                // 31. A value outside 1 to 32 throws ArgumentOutOfRangeException, and the controls
                // after this line are then left unset.
                this.comboBoxDaysOfMonth.SelectedIndex = oAccountPollingInfo.MonthDay - 1;
                this.cbRepInter.SelectedIndex = (int)oAccountPollingInfo.Mode;
                // A time outside the picker's MinDate or MaxDate also throws and skips the
                // remaining lines.
                this.tpTime.Value = oAccountPollingInfo.Time;
                this.cbDay.SelectedIndex = (int)oAccountPollingInfo.Weekday;
                // Level1 checks rb60; any other stored level checks rb80.
                if (oAccountPollingInfo.WarningLevel == AccountPollingRecord.WarningLevels.Level1)
                    rb60.Checked = true;
                else
                    rb80.Checked = true;
            }
            catch (System.Exception ex)
            {
                // A failed load is only logged; the controls keep whatever values were set before
                // the exception.
                if (logger.IsErrorEnabled)
                    logger.Error(ex.Message);
            }
        }
        #endregion

        #region Methods
        private void chbEnablingPoll_CheckedChanged(object sender, EventArgs e)
        {
            // Re-evaluates the enabled states whenever polling is switched on or off.
            UpdateControls();
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Wired to cbRepInter, so changing the repeat interval enables or disables the weekday
            // and day-of-month lists.
            UpdateControls();
        }
        #endregion

        #region Implementation of IOptionNode
        public ICSharpCode.Core.Properties Properties
        {
            get { return this.properties; }
            set { this.properties = value; }
        }
        #endregion

        public string HelpTopic
        {
            // A fixed help page name, the same for every instance.
            get { return @"65904.html"; }
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not during
            // finalization.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountPollingOptionNode));
            this.chbEnablingPoll = new System.Windows.Forms.CheckBox();
            this.pnlWarning = new System.Windows.Forms.Panel();
            this.rb80 = new System.Windows.Forms.RadioButton();
            this.rb60 = new System.Windows.Forms.RadioButton();
            this.pnlAccCountPoll = new System.Windows.Forms.Panel();
            this.comboBoxDaysOfMonth = new System.Windows.Forms.ComboBox();
            this.tpTime = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.cbRepInter = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbDay = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pnPolling = new Fenvevo.Core.Common.Gui.CollapsiblePanel();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlWarning.SuspendLayout();
            this.pnlAccCountPoll.SuspendLayout();
            this.pnPolling.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // chbEnablingPoll
            // 
            resources.ApplyResources(this.chbEnablingPoll, "chbEnablingPoll");
            this.chbEnablingPoll.Name = "chbEnablingPoll";
            this.chbEnablingPoll.UseVisualStyleBackColor = true;
            this.chbEnablingPoll.CheckedChanged += new System.EventHandler(this.chbEnablingPoll_CheckedChanged);
            // 
            // pnlWarning
            // 
            this.pnlWarning.Controls.Add(this.rb80);
            this.pnlWarning.Controls.Add(this.rb60);
            resources.ApplyResources(this.pnlWarning, "pnlWarning");
            this.pnlWarning.Name = "pnlWarning";
            // 
            // rb80
            // 
            resources.ApplyResources(this.rb80, "rb80");
            this.rb80.Name = "rb80";
            this.rb80.TabStop = true;
            this.rb80.UseVisualStyleBackColor = true;
            // 
            // rb60
            // 
            resources.ApplyResources(this.rb60, "rb60");
            this.rb60.Name = "rb60";
            this.rb60.TabStop = true;
            this.rb60.UseVisualStyleBackColor = true;
            // 
            // pnlAccCountPoll
            // 
            this.pnlAccCountPoll.Controls.Add(this.comboBoxDaysOfMonth);
            this.pnlAccCountPoll.Controls.Add(this.tpTime);
            this.pnlAccCountPoll.Controls.Add(this.label2);
            this.pnlAccCountPoll.Controls.Add(this.cbRepInter);
            this.pnlAccCountPoll.Controls.Add(this.label5);
            this.pnlAccCountPoll.Controls.Add(this.label3);
            this.pnlAccCountPoll.Controls.Add(this.cbDay);
            this.pnlAccCountPoll.Controls.Add(this.label4);
            resources.ApplyResources(this.pnlAccCountPoll, "pnlAccCountPoll");
            this.pnlAccCountPoll.Name = "pnlAccCountPoll";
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
            this.cbRepInter.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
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
            // pnPolling
            // 
            this.pnPolling.BackColor = System.Drawing.Color.White;
            this.pnPolling.Collapsed = false;
            this.pnPolling.Controls.Add(this.pnlContent);
            this.pnPolling.FocusedTitleColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.pnPolling, "pnPolling");
            this.pnPolling.Name = "pnPolling";
            this.pnPolling.TitleBackColor = System.Drawing.Color.AliceBlue;
            this.pnPolling.TitleForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // pnlContent
            // 
            resources.ApplyResources(this.pnlContent, "pnlContent");
            this.pnlContent.Controls.Add(this.chbEnablingPoll);
            this.pnlContent.Controls.Add(this.pnlWarning);
            this.pnlContent.Controls.Add(this.pnlAccCountPoll);
            this.pnlContent.Controls.Add(this.label1);
            this.pnlContent.Name = "pnlContent";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // AccountPollingOptionNode
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnPolling);
            this.Name = "AccountPollingOptionNode";
            resources.ApplyResources(this, "$this");
            this.pnlWarning.ResumeLayout(false);
            this.pnlWarning.PerformLayout();
            this.pnlAccCountPoll.ResumeLayout(false);
            this.pnlAccCountPoll.PerformLayout();
            this.pnPolling.ResumeLayout(false);
            this.pnPolling.PerformLayout();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
