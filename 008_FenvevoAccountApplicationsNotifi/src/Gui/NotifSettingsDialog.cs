/*
 * Edits notification settings for the devices selected in the active manager view. Devices whose
 * account row is not loaded, or whose MANAGE value is 0, are skipped. On construction the dialog
 * loads their current settings from the notification controller. Each option is shown as checked,
 * unchecked, or indeterminate when the devices disagree. On OK it validates the address field and
 * merges every option that is not indeterminate into each device's existing flags. It then hands
 * the merged array to the controller and closes. When the mail server is not ready, the email
 * controls are disabled and carry an explanatory tooltip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Fenvevo.Core.Common.Util;
using Fenvevo.Core.Data.Common;
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Core.Services.Messaging;
using ICSharpCode.Core;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.CommonDeviceProperties;


namespace Fenvevo.Account.Applications.Notification.Gui {
	
	public class NotifSettingsDialog : Form {
		private CheckBox ckxCounterLimit;
		private CheckBox ckxWarningLevel;
		private Label label4;
		private Label label3;
		private Button btnCancel;
		private Button btnOK;
		private Label label2;
		private CheckBox ckxEventLog;
		private CheckBox ckxPopup;
		private TextBox tbxAddress;
		private Label label1;
		private CheckBox ckxEmail;
		private ToolTip toolTip1;

		private log4net.ILog logger = log4net.LogManager.GetLogger("fenvevo.log");
	
		private string[] selectedDeviceIds;
		private NotifSettingsDetail[] settings;		
		private System.ComponentModel.IContainer components = null;

		public NotifSettingsDialog() {
			InitializeComponent();            
            
			PopulateData();
		}
		
		private void PopulateData()
		{
			selectedDeviceIds = GetSelectedDeviceIds();
			// Settings are fetched for a freshly filtered id list. The result may hold fewer
			// entries than selectedDeviceIds; FindDetail covers devices without an entry.
			settings = NotifController.Instance().GetNotifSettings(GetSelectedDeviceIds());
			
			bool settingEmailDiff = false;
			bool settingPopupDiff = false;
			bool settingEventLogDiff = false;
			bool settingErrorDiff = false;
			bool errorCountDiff = false;
			bool addressDiff = false;

            bool curSettingEmail = false;
            bool curSettingPopup = false;
            bool curSettingEventLog = false;
            // With no settings at all, both error checkboxes start checked and all three
            // notification channels start unchecked.
            bool curSettingWarningLevel = true;
            bool curSettingCounterLimit = true;

			
			string firstAddresses = null;

            // The first device serves as the reference value. The loop below compares every later
            // device against it and sets the matching Diff flag on the first mismatch.
            if (settings.Length > 0)
            {
				curSettingEmail=((settings[0].NotificationType & 2)>0);
				curSettingPopup=((settings[0].NotificationType & 1)>0);
				curSettingEventLog=((settings[0].NotificationType & 4)>0);				
				// Addresses are compared as one comma-joined string, with empty Email2 and Email3
				// skipped. For example, Email1 "a@x", Email2 "" and Email3 "c@x" give "a@x,c@x".
				firstAddresses= settings[0].Email1;
                if ((settings[0].Email2 != null) && (settings[0].Email2.Length > 0))
                    firstAddresses = firstAddresses + "," + settings[0].Email2;
                if ((settings[0].Email3 != null) && (settings[0].Email3.Length > 0))
					firstAddresses = firstAddresses + "," + settings[0].Email3;
                
				curSettingWarningLevel = ((settings[0].MonitoredErrors & NotifConst.STATUS_EXCEEDS_WARNING_LEVEL) > 0);
				curSettingCounterLimit = ((settings[0].MonitoredErrors & NotifConst.STATUS_EXCEEDS_COUNTER_LIMIT) > 0);
			}
			
			for (int i = 1; i < settings.Length; i++) {
				if (!settingEmailDiff) {
					if (curSettingEmail != ((settings[i].NotificationType & 2)>0))
						settingEmailDiff = true;
				}
				
				if (!settingPopupDiff) {
					if (curSettingPopup != ((settings[i].NotificationType & 1)>0))
						settingPopupDiff = true;
				}
				
				if (!settingEventLogDiff) {
					if (curSettingEventLog != ((settings[i].NotificationType & 4)>0))
						settingEventLogDiff = true;
				}
				if (!addressDiff)
				{
                    string temp = settings[i].Email1;
					if ((settings[i].Email2 != null) && (settings[i].Email2.Length > 0))
						temp = temp + "," + settings[i].Email2;
					if ((settings[i].Email3 != null) && (settings[i].Email3.Length > 0))
						temp = temp + "," + settings[i].Email3;
					// This is an exact, case-sensitive comparison. Two devices with no addresses
					// both yield null, so they count as equal.
					if (!string.Equals(firstAddresses, temp))
						addressDiff = true;
				}
				if (!settingErrorDiff) {
					if (curSettingWarningLevel != ((settings[i].MonitoredErrors & NotifConst.STATUS_EXCEEDS_WARNING_LEVEL) > 0))
						settingErrorDiff = true;
				}
				if (!errorCountDiff) {
					if (curSettingCounterLimit != ((settings[i].MonitoredErrors & NotifConst.STATUS_EXCEEDS_COUNTER_LIMIT) > 0))
						errorCountDiff = true;
				}
			}
			
			if (settingEmailDiff) {
				ckxEmail.CheckState = CheckState.Indeterminate;				
			} else
				ckxEmail.Checked = curSettingEmail;
				
			if (settingPopupDiff) {
				ckxPopup.CheckState = CheckState.Indeterminate;
			} else
				ckxPopup.Checked = curSettingPopup;
				
			if (settingEventLogDiff) {
				ckxEventLog.CheckState = CheckState.Indeterminate;				
			} else
				ckxEventLog.Checked = curSettingEventLog;
				
			// CheckBox.Checked is also true in the indeterminate state. So a shared address list
			// is shown even when the email mode is mixed.
			if (!addressDiff && ckxEmail.Checked)
				tbxAddress.Text = firstAddresses;
			else
				tbxAddress.Text = "";
				
			if (settingErrorDiff) {
				ckxWarningLevel.CheckState = CheckState.Indeterminate;				
			} else
				ckxWarningLevel.Checked = curSettingWarningLevel;
				
			if (errorCountDiff) {
				ckxCounterLimit.CheckState = CheckState.Indeterminate;				
			} else
				ckxCounterLimit.Checked = curSettingCounterLimit;
				
			// Email controls depend on the mail server being ready, whatever the loaded settings
			// say.
			ckxEmail.Enabled = EmailNotificationHandler.IsMailServerReady();
			tbxAddress.Enabled = EmailNotificationHandler.IsMailServerReady() && ckxEmail.Checked;
						
			label1.Enabled = EmailNotificationHandler.IsMailServerReady() && ckxEmail.Checked;
			label3.Enabled = EmailNotificationHandler.IsMailServerReady() && ckxEmail.Checked;			
			
			// Each email control gets the not-configured message through toolTip1 while it is
			// disabled.
			if (!EmailNotificationHandler.IsMailServerReady()) {
				string tooltip = ResourceService.GetString("acc_notif_mail_settings_option_not_configured");
				TransparentSheet.PutOnWithToolTipMessage(ckxEmail, tooltip, toolTip1);
				TransparentSheet.PutOnWithToolTipMessage(tbxAddress, tooltip, toolTip1);
				TransparentSheet.PutOnWithToolTipMessage(label1, tooltip, toolTip1);
				TransparentSheet.PutOnWithToolTipMessage(label3, tooltip, toolTip1);
			}
		}
		
		/// <summary>
		/// Reads the ids from the active manager view and keeps only devices whose MANAGE column is
		/// nonzero.
		/// </summary>
		private string[] GetSelectedDeviceIds() {
			List<string> result = new List<string>();
			
			// Filter out Devices with MANAGE=0
            foreach (string deviceId in WorkbenchForm.Instance.ActiveManagerView.SelectedItemIds) {
            	DataRow row = AccountInfo.AccountInfo.Instance.GetDataRow(deviceId);
            	
            	if (row == null)
            		continue;	// account details haven't loaded yet
            	
            	bool manage = ((int)row["MANAGE"] == 0) ? false : true;
            	if (manage)
            		result.Add(deviceId);
            }				
			return result.ToArray();
		}
		/// <summary>
		/// Validation runs first. Any message shows a box and returns, leaving the dialog open with
		/// nothing saved.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e) {
		
			string message = null;
			MessageBoxIcon messageBoxIcon = MessageBoxIcon.None;
			ValidateInput(ref message, ref messageBoxIcon);
			
			if (message != null) {
				// MessageBox.Show does not apply the right-to-left mode by itself.
				if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
					MessageBox.Show(this, message,
					ResourceService.GetString("notif_settings"),
					MessageBoxButtons.OK,
					messageBoxIcon,
				    MessageBoxDefaultButton.Button1,
				    MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
				else
					MessageBox.Show(this, message,
					ResourceService.GetString("notif_settings"),
					MessageBoxButtons.OK,
					messageBoxIcon);
				return;
			}
			
			string addr1 = null;
			string addr2 = null;
			string addr3 = null;

			if (ckxEmail.Checked) {
				// At most three addresses are used. Validation has already rejected more than
				// three when email is checked or indeterminate.
				string[] addrs = getAddresses();
				if (addrs != null) {
					if (addrs.Length > 0)
						addr1 = addrs[0].Trim();
					if (addrs.Length > 1)
						addr2 = addrs[1].Trim();
					if (addrs.Length > 2)
						addr3 = addrs[2].Trim();
				}
			}
			
			// One entry is built per selected device. FindDetail returns the loaded object itself,
			// which is edited in place, or a new default detail.
			NotifSettingsDetail[] newSettings = new NotifSettingsDetail[selectedDeviceIds.Length];
			
			for (int i = 0; i < selectedDeviceIds.Length; i++) {
				newSettings[i] = FindDetail(selectedDeviceIds[i]);
				newSettings[i].DeviceId = selectedDeviceIds[i];
				
				// NotificationType bits: 1 is popup, 2 is email, 4 is event log. An indeterminate
				// box leaves that bit as each device already had it.
				if (ckxEmail.CheckState != CheckState.Indeterminate) {
					if (ckxEmail.Checked)
						newSettings[i].NotificationType = newSettings[i].NotificationType | 2;
					else {
						// Masking with 5 keeps popup and event log and drops email. Turning email
						// off also clears all three stored addresses.
						newSettings[i].NotificationType = newSettings[i].NotificationType & 5;
						newSettings[i].Email1 = null;
						newSettings[i].Email2 = null;
						newSettings[i].Email3 = null;
					}
				}
				if (ckxPopup.CheckState != CheckState.Indeterminate) {
					if (ckxPopup.Checked)
						newSettings[i].NotificationType = newSettings[i].NotificationType | 1;
					else
						newSettings[i].NotificationType = newSettings[i].NotificationType & 6;
				}

				if (ckxEventLog.CheckState != CheckState.Indeterminate) {
					if (ckxEventLog.Checked)
						newSettings[i].NotificationType = newSettings[i].NotificationType | 4;
					else
						newSettings[i].NotificationType = newSettings[i].NotificationType & 3;
				}
				
				// The address fields are replaced as a set. Entering "a@x, b@y" gives addr1 "a@x",
				// addr2 "b@y" and addr3 null, so any earlier third address is removed. An empty
				// field keeps each device's existing addresses.
				if (ckxEmail.Checked && (getAddresses() != null))
				{
					newSettings[i].Email1=addr1;
					newSettings[i].Email2=addr2;
					newSettings[i].Email3=addr3;
				}
					
				if (ckxWarningLevel.CheckState != CheckState.Indeterminate) {
					if (ckxWarningLevel.Checked)
						newSettings[i].MonitoredErrors = newSettings[i].MonitoredErrors | NotifConst.STATUS_EXCEEDS_WARNING_LEVEL;
					else
						newSettings[i].MonitoredErrors = newSettings[i].MonitoredErrors & NotifConst.STATUS_EXCEEDS_COUNTER_LIMIT;
				}

				if (ckxCounterLimit.CheckState != CheckState.Indeterminate) {
				   if (ckxCounterLimit.Checked)
						newSettings[i].MonitoredErrors = newSettings[i].MonitoredErrors | NotifConst.STATUS_EXCEEDS_COUNTER_LIMIT;
					else
						newSettings[i].MonitoredErrors= newSettings[i].MonitoredErrors & NotifConst.STATUS_EXCEEDS_WARNING_LEVEL;
				}
			}
			
			// Every selected device is sent in one call, including devices whose options were all
			// indeterminate.
			NotifController.Instance().SetNotifSettings(newSettings);
			
			// Closes the dialog after the settings are handed to the controller; disposing it here
			// left its owner disabled under Mono.
			Close();
		}
		
		/// <summary>
		/// Linear search by exact device id. A device missing from the loaded settings gets a new
		/// default detail, so the flags start from that object's initial values.
		/// </summary>
		private NotifSettingsDetail FindDetail(string deviceId) {
			for (int i = 0; i < settings.Length; i ++) {
				if (settings[i].DeviceId.Equals(deviceId))
					return settings[i];
			}
			return new NotifSettingsDetail();
		}
		
		/// <summary>
		/// A null message means the input is valid. Only the first problem found is reported.
		/// </summary>
		private void ValidateInput(ref string message, ref MessageBoxIcon messageBoxIcon)
        {
			message = null;
			messageBoxIcon = MessageBoxIcon.Asterisk;
			string[] addresses = getAddresses();
			if(addresses==null){
				// An empty address field is an error only when email is on for fewer than two
				// devices. With several devices it is accepted and leaves their stored addresses
				// unchanged.
				if( ckxEmail.Checked && selectedDeviceIds.Length <2){
					message = ResourceService.GetString("enter_addresses_msg");
					messageBoxIcon = MessageBoxIcon.Asterisk;
				}
				return;
			}
			
			// Addresses are checked only when email is checked or mixed. Each must be at most 64
			// characters and pass NetUtil.ValidateEmail, and the loop stops at the first failure.
			if (ckxEmail.CheckState == CheckState.Checked || ckxEmail.CheckState == CheckState.Indeterminate) {
				
				if (addresses.Length > 3)
				{
					message = ResourceService.GetString("max_3_addresses_msg");
					messageBoxIcon = MessageBoxIcon.Error;
				}
				else
				{
					foreach (string address in addresses)                           
					{
					   if(address.Length > 64) 
					   {
						   message = ResourceService.GetString("max_size_64");
						   messageBoxIcon = MessageBoxIcon.Error;
						   break;
					   }
    
					   if(NetUtil.ValidateEmail(address) == false) {
							message = String.Format(ResourceService.GetString("invalid_email_address"), address);
							messageBoxIcon = MessageBoxIcon.Error;
							break;
					   }
					}
				}
			}
		}
		
		private void btnCancel_Click(object sender, EventArgs e) {
			Close();
		}
		
		/// <summary>
		/// Splits on commas, trims each part and drops empty parts. For example " a@x , ,b@y" gives
		/// ["a@x","b@y"]. Returns null when nothing is left, which callers treat as no addresses
		/// entered.
		/// </summary>
		public  String[] getAddresses() {
			if (tbxAddress.Text.Length < 1)
				return null;
			string[] addresses = tbxAddress.Text.Split(new char[]{','});
			List<string> addr = new List<string>();
			foreach (string address in addresses) {
				string temp = address.Trim();
				if (!string.IsNullOrEmpty(temp))
					addr.Add(temp);
			}
			
			if (addr.Count < 1)
				return null;
			
			return addr.ToArray();
		}
		/// <summary>
		/// Joins with plain commas, the separator that getAddresses splits on.
		/// </summary>
		public  void setAddresses(string[] addresses) {
			tbxAddress.Text = String.Join(",", addresses);
		}
		/*
		 * Custom User Interface 
		 */
		
		void ckxEmail_CheckedChanged(object sender, EventArgs e)
		{
			// Address entry and its labels follow the email checkbox. This also fires when the
			// user changes the box after it was loaded as indeterminate.
			tbxAddress.Enabled = ckxEmail.Checked;
			label1.Enabled = ckxEmail.Checked;
			label3.Enabled = ckxEmail.Checked;
		}		
		
		void NotifSettingsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Opens a fixed topic in the workbench help file.
			Help.ShowHelp(this,WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic,"66027.html");
		}
		
		#region Dispose
		/// <summary>
		/// The components container owns toolTip1, so disposing it releases the tooltip.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion //Dispose
		
		#region Component Designer generated code
		
		/// <summary>
		/// Text and layout come from the form's resources. OK is the accept button, so Enter runs
		/// the same validation as clicking it. Cancel is the cancel button, so Escape closes the
		/// dialog without saving.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotifSettingsDialog));
			this.ckxCounterLimit = new System.Windows.Forms.CheckBox();
			this.ckxWarningLevel = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.ckxEventLog = new System.Windows.Forms.CheckBox();
			this.ckxPopup = new System.Windows.Forms.CheckBox();
			this.tbxAddress = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.ckxEmail = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			
			
			
			resources.ApplyResources(this.ckxCounterLimit , "ckxCounterLimit");
			this.ckxCounterLimit.Name = "ckxCounterLimit";
			this.ckxCounterLimit.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.ckxWarningLevel , "ckxWarningLevel");
			this.ckxWarningLevel.Name = "ckxWarningLevel";
			this.ckxWarningLevel.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.label4 , "label4");
			this.label4.Name = "label4";
			resources.ApplyResources(this.label3 , "label3");
			this.label3.Name = "label3";
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel , "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			resources.ApplyResources(this.btnOK , "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			resources.ApplyResources(this.label2 , "label2");
			this.label2.Name = "label2";
			resources.ApplyResources(this.ckxEventLog , "ckxEventLog");
			this.ckxEventLog.Name = "ckxEventLog";
			this.ckxEventLog.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.ckxPopup , "ckxPopup");
			this.ckxPopup.Name = "ckxPopup";
			this.ckxPopup.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.tbxAddress , "tbxAddress");
			this.tbxAddress.Name = "tbxAddress";
			resources.ApplyResources(this.label1 , "label1");
			this.label1.Name = "label1";
			resources.ApplyResources(this.ckxEmail , "ckxEmail");
			this.ckxEmail.Name = "ckxEmail";
			this.ckxEmail.UseVisualStyleBackColor = true;
			this.ckxEmail.CheckedChanged += new System.EventHandler(this.ckxEmail_CheckedChanged);
			
			
			
			this.AcceptButton = this.btnOK;

			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.ckxCounterLimit);
			this.Controls.Add(this.ckxWarningLevel);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.ckxEventLog);
			this.Controls.Add(this.ckxPopup);
			this.Controls.Add(this.tbxAddress);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ckxEmail);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NotifSettingsDialog";
			this.ShowIcon = false;
			
			
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler (this.NotifSettingsDialog_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}		
		#endregion //Component Designer generated code
		
	}
}
