/*
 * Shows a Windows Forms dialog that collects an account ID, name and optional subname, either for
 * a set of devices or as a copy based on an accounts table. Each constructor builds a list of text
 * box checkers. The choice of checkers depends on whether the SF device generation is involved and
 * whether subnames are available. On OK the trimmed inputs go through every checker, then through
 * a comparison with the in-memory account database. Devices that already report the ID are removed
 * from the caller's own dictionary, and AccountContent is filled. The refresh check box writes
 * static flags on AccountInfo.
 */
using Fenvevo.Account.Applications.AccountInfo.Resources;
using Fenvevo.Account.Controllers.AccountController.ModelHandling;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Data.DeviceInfoData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Fenvevo.Account.Applications.AccountInfo.AddRemove
{
    public class NewAccount : Form
    {
        /// <summary>
        /// The caller's own dictionary, not a copy, so removals in btOK_Click are visible to the
        /// caller. It stays null when the copy constructor is used.
        /// </summary>
        private readonly Dictionary<string, AccountModel> devices;
        /// <summary>
        /// Several checkers can watch the same text box. btOK_Click runs every one of them.
        /// </summary>
        private readonly List<TextBoxValueChecker> valCheckers = new List<TextBoxValueChecker>();
        private AccountContent accCont;
        /// <summary>
        /// Only the copy constructor sets this. When it is true, ValidateAccount skips the
        /// comparison with existing accounts.
        /// </summary>
        private bool isMultiSet = false;

        #region initialization
        // ADD ACCOUNT
        //
        public NewAccount(Dictionary<string, AccountModel> devices)
        {
            InitializeComponent();
            this.devices = devices;

            // The keys are copied into a list because the ID, name and subname checkers and
            // CheckSubnameEnable take a List<string>.
            List<string> deviceIds = new List<string>();
            foreach (string deviceId in devices.Keys)
                deviceIds.Add(deviceId);

            bool isSF = false;
            // isSF becomes true if any device is SF; the loop stops at the first one found.
            // ContainsKey always succeeds here because the IDs come from the same dictionary.
            for (int i = deviceIds.Count - 1; i >= 0; i--)
            {
                if (devices.ContainsKey(deviceIds[i]) && (devices[deviceIds[i]] as AccountModel).DeviceGeneration == AccountModel.DeviceGenerations.SF)
                {
                    isSF = true;
                    break;
                }
            }
            // A List<string> is passed here, and CheckSubnameEnable tells it apart from a
            // DataTable by type.
            CheckSubnameEnable(isSF, deviceIds);

            string devicesNames = "";
            foreach (string deviceId in devices.Keys)
            {
                string modelName = AccountInfo.Instance.GetPropertyById(deviceId, "MODEL_NAME") as string;
                string ipAddress = AccountInfo.Instance.GetPropertyById(deviceId, "IP_ADDRESS") as string;
                devicesNames = devicesNames + modelName + " (" + ipAddress + ")";
            }

            AccountContent = new AccountContent();
            if (devices.Count == 1)
            {
                // Appends U+200E, the Unicode left-to-right mark, after the formatted header text.
                this.lblHeader.Text = string.Format(LocalizeManager.GetLocalized("lblHeader_text_single"), devicesNames) + (char)0x200E;
            }
            else
            {
                // The multi-device header gets an empty argument, because the devices are listed
                // in listViewDevices instead.
                this.lblHeader.Text = string.Format(LocalizeManager.GetLocalized("lblHeader_text_multi"), string.Empty);
            }
            // Account ID
            TextBoxValueCharSetChecker idVC = new AccountIdTextBoxValueChecker(deviceIds);
            idVC.RegisterTextBox(this.tbAccID);
            valCheckers.Add(idVC);

            // Account Name
            TextBoxValueChecker nameVC = new EmptyStringEditBoxChecker();
            nameVC.RegisterTextBox(this.tbAccName);
            valCheckers.Add(nameVC);
            // For SF devices the name box gets two more checkers, one of them built from the
            // device IDs.
            if (isSF)
            {
                TextBoxValueChecker bname = new B1Cheker(32, true, null);
                bname.RegisterTextBox(tbAccName);
                valCheckers.Add(bname);
                TextBoxValueChecker rulename = new AccountNameTextBoxValueChecker(deviceIds);
                rulename.RegisterTextBox(tbAccName);
                valCheckers.Add(rulename);
            }

            // With one device the list is hidden. The form loses the list's height, and the six
            // input controls move up by the same amount.
            if (deviceIds.Count == 1)
            {
                this.listViewDevices.Visible = false;
                this.Height -= this.listViewDevices.Height;
                ShrinkHeight(this.listViewDevices.Height);
            }
            else
            {
                // Each column gets a third of the list width, minus a margin. For a width of 300
                // this gives 98, 98 and 99, a total of 295.
                columnHeaderDisplayName.Width = listViewDevices.Width / 3 - 2;
                columnHeaderIpAddress.Width = listViewDevices.Width / 3 - 2;
                columnHeaderHostName.Width = listViewDevices.Width / 3 - 1;

                foreach (string identifier in deviceIds)
                {
                    // The list rows read DeviceInfoMemoryDB, while the header above reads
                    // AccountInfo.Instance.
                    string displayName = DeviceInfoMemoryDB.GetPropertyByColumnName(identifier, "DISPLAY_NAME") as string;
                    string ipAddress = DeviceInfoMemoryDB.GetPropertyByColumnName(identifier, "IP_ADDRESS") as string;
                    string hostName = DeviceInfoMemoryDB.GetPropertyByColumnName(identifier, "HOST_NAME") as string;

                    ListViewItem lvi = new ListViewItem(new string[] { displayName, ipAddress, hostName });
                    listViewDevices.Items.Add(lvi);
                }
            }
        }

        /// <summary>
        /// Moves only the three labels and three text boxes; no other control is moved here.
        /// </summary>
        private void ShrinkHeight(int difference)
        {
            lblAccID.Top -= difference;
            lblAccName.Top -= difference;
            lblAccSubName.Top -= difference;
            tbAccID.Top -= difference;
            tbAccName.Top -= difference;
            tbAccSubName.Top -= difference;
        }

        // COPY ACCOUNT
        // 
        public NewAccount(AccountModel model, DataTable accountsTable, bool isMultiSet = false)
        {
            // This path leaves devices null, so btOK_Click skips the removal step. Every checker
            // is built from accountsTable instead of device IDs.
            InitializeComponent();
            this.isMultiSet = isMultiSet;

            lblHeader.Text = LocalizeManager.GetLocalized("add_new_account");

            // Passes the DataTable, which selects the table-based subname checker.
            CheckSubnameEnable(model.DeviceGeneration == AccountModel.DeviceGenerations.SF, accountsTable);

            // Account ID
            TextBoxValueCharSetChecker idVC = new AccountIdTextBoxValueChecker(accountsTable);
            idVC.RegisterTextBox(this.tbAccID);
            valCheckers.Add(idVC);

            // Account Name
            TextBoxValueChecker nameVC = new EmptyStringEditBoxChecker();
            nameVC.RegisterTextBox(this.tbAccName);
            valCheckers.Add(nameVC);
            if (model.DeviceGeneration == AccountModel.DeviceGenerations.SF)
            {
                TextBoxValueChecker bname = new B1Cheker(32, true, null);
                bname.RegisterTextBox(tbAccName);
                valCheckers.Add(bname);
                TextBoxValueChecker rulename = new AccountNameTextBoxValueChecker(accountsTable);
                rulename.RegisterTextBox(tbAccName);
                valCheckers.Add(rulename);
            }
            // The copy dialog never shows the device list, so it always shrinks.
            listViewDevices.Visible = false;
            this.Height -= this.listViewDevices.Height;
            ShrinkHeight(this.listViewDevices.Height);
            AccountContent = new AccountContent();
        }

        /// <summary>
        /// The value argument is expected to be either a DataTable or a List&lt;string&gt;. When
        /// subnames are unavailable, the subname row is hidden and disabled. Otherwise the subname
        /// checkers are registered.
        /// </summary>
        protected void CheckSubnameEnable(bool isSF, object value)
        {
            if (!LocaleChecker.IsSubnameAvailable)
            {
                this.lblAccSubName.Enabled = tbAccSubName.Enabled = false;
                this.lblAccSubName.Visible = tbAccSubName.Visible = false;
                // Shrinks the form by the gap between the two text box bottoms. For example, a
                // name bottom of 80 and a subname bottom of 110 take 30 pixels off the height.
                Height -= tbAccSubName.Bottom - tbAccName.Bottom;
            }
            else
            {
                TextBoxValueChecker subnameChecker = new EmptyStringEditBoxChecker();
                subnameChecker.RegisterTextBox(tbAccSubName);
                valCheckers.Add(subnameChecker);
                if (isSF)
                {
                    DataTable accountsTable = value as DataTable;
                    List<string> deviceIds = value as List<string>;
                    TextBoxValueChecker subnameVC;
                    if (accountsTable != null)
                        subnameVC = new AccountSubNameTextBoxValueChecker(accountsTable);
                    else
                        subnameVC = new AccountSubNameTextBoxValueChecker(deviceIds);

                    subnameVC.RegisterTextBox(tbAccSubName);
                    valCheckers.Add(subnameVC);
                }
                // This checker is added for every generation, after the optional SF checker.
                SubnameCheker cheker = new SubnameCheker();
                cheker.RegisterTextBox(this.tbAccSubName);
                this.valCheckers.Add(cheker);
            }
        }
        #endregion

        #region properties
        public Dictionary<string, AccountModel> Devices
        {
            get
            {
                return devices;
            }
        }
        public AccountContent AccountContent
        {
            get
            {
                return accCont;
            }
            set
            {
                accCont = value;
            }
        }
        #endregion

        #region private functions
        /// <summary>
        /// The trimmed text is written back to the boxes before the checks, so the checkers see the
        /// trimmed values.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            tbAccID.Text = tbAccID.Text.Trim();
            tbAccName.Text = tbAccName.Text.Trim();
            tbAccSubName.Text = tbAccSubName.Text.Trim();
            bool allCorrect = true;
            // No early exit: every checker runs, even after one fails.
            foreach (TextBoxValueChecker checker in valCheckers)
                if (!checker.CheckAllAndAlarm(false))
                    allCorrect = false;

            // Returning without setting DialogResult keeps the dialog open for correction.
            if (!allCorrect || !ValidateAccount()) return;


            if (this.devices != null)
            {
                // IDs are collected first because removing entries from a Dictionary while
                // enumerating it throws InvalidOperationException.
                List<string> deviceIdsToRemove = new List<string>();

                foreach (KeyValuePair<string, AccountModel> devicePair in devices)
                {
                    if (AccountInfoMemoryDB.IsAccountExistOnDevice(devicePair.Key, tbAccID.Text.Trim()))
                        deviceIdsToRemove.Add(devicePair.Key);
                }

                foreach (string deviceId in deviceIdsToRemove) if (devices.ContainsKey(deviceId)) devices.Remove(deviceId);
            }

            this.AccountContent.IsChecked = this.AccountContent.IsChanged = this.AccountContent.IsVisisble = true;

            this.AccountContent.AccountId = tbAccID.Text.Trim();
            this.AccountContent.AccountName = tbAccName.Text.Trim();
            this.AccountContent.AccountSubName = tbAccSubName.Text.Trim();

            // Setting DialogResult closes the modal dialog and reports OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Returns true unless the ID already exists and its stored name or subname differs from
        /// the input. In that case it returns the user's Yes/No answer. Any exception makes it
        /// return false.
        /// </summary>
        private bool ValidateAccount()
        {
            if (isMultiSet)
                return true;
            bool existId = false;
            bool existName = false;
            bool existSubName = false;
            string accInput = tbAccID.Text.Trim();
            string accNameInput = tbAccName.Text.Trim();
            string accSubNameInput = tbAccSubName.Text.Trim();
            DataRowCollection accHwcRows = AccountInfoMemoryDB.GetAccounts().Rows;
            // A linear scan over all accounts. The stored ID is trimmed but compared
            // case-sensitively with the input.
            foreach (object obj in accHwcRows)
            {
                DataRow accHwcRow = (DataRow)obj;
                object accObject = accHwcRow["ACCOUNT_ID"];
                if ((accObject == null) || !(accObject.ToString().Trim().Equals(accInput))) { continue; }
                existId = true;
                break;
            }

            // Any exception during the lookup or the message build returns false, which keeps the
            // dialog open without a message.
            try
            {
                if (existId)
                {
                    String accName = null;
                    String accSubName = null;

                    // In this loop the stored ID is compared without trimming, unlike the scan
                    // above.
                    DataRowCollection accCounters = AccountInfoMemoryDB.GetCountersByAccountID(accInput).Rows;
                    foreach (object accCounter in accCounters)
                    {
                        DataRow accRow = (DataRow)accCounter;

                        string identifier = accRow["ACCOUNT_ID"] as string;
                        if ((identifier == null) || !(identifier.Equals(accInput))) { continue; }

                        // An empty stored name is ignored. For example, stored "Sales" with input
                        // "Sale" sets existName, and accName becomes "Sales".
                        string existingValue = accRow["ACCOUNT_NAME"] as string;
                        if (!string.IsNullOrEmpty(existingValue))
                        {
                            if (!existingValue.Trim().Equals(accNameInput))
                            {
                                existName = true;
                                accName = existingValue.Trim();
                            }
                        }
                        existingValue = accRow["ACCOUNT_SUBNAME"] as string;
                        // The subname is compared only when both the stored value and the input
                        // are non-empty.
                        if (!string.IsNullOrEmpty(existingValue) && !string.IsNullOrEmpty(accSubNameInput))
                        {
                            if (!existingValue.Trim().Equals(accSubNameInput))
                            {
                                existSubName = true;
                                accSubName = existingValue.Trim();
                            }
                        }
                        // Stops once both differences are found. Until then, a later row can
                        // overwrite accName or accSubName with its own differing value.
                        if (existName && existSubName)
                            break;
                    }
                    if (existName || existSubName)
                    {
                        String message = "";
                        if (existName)
                        {
                            message = message +
                                "    " + lblAccName.Text + " " + accNameInput + " (" + StringResource.existing_value_is + "\"" + accName + "\")" + Environment.NewLine;
                        }
                        if (existSubName)
                        {
                            message = message +
                                "    " + lblAccSubName.Text + " " + accSubNameInput + " (" + StringResource.existing_value_is + "\"" + accSubName + "\")" + Environment.NewLine;
                        }
                        message = string.Format(StringResource.information_not_unique, message);

                        // Yes accepts the differing values and continues. No returns false, so the
                        // dialog stays open.
                        return (MessageBox.Show(message, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1) == DialogResult.Yes);
                    }
                }
            }
            catch { return false; }
            return true;
        }

        private void NewAccount_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // A new parentless Form is passed as the help parent, and topic "66207.html" is opened
            // from the workbench help file.
            Form dummyForm = new Form();
            Help.ShowHelp(dummyForm, WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic, "66207.html");            
        }

        private void cbRefresh_CheckedChanged(object sender, EventArgs e)
        {
            // The first uncheck asks for confirmation. OK sets RefreshFromDevice to false. Cancel
            // sets it to true and re-checks the box. Re-checking raises this handler again, which
            // now takes the else branch because the flag is set.
            if (!AccountInfo.WasNotifiedAboutRefresh && !cbRefresh.Checked)
            {
                AccountInfo.WasNotifiedAboutRefresh = true;
                AccountInfo.RefreshFromDevice = !(MessageBox.Show(LocalizeManager.GetLocalized("dont_refresh_counters_confirmation"), Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK);
                cbRefresh.Checked = AccountInfo.RefreshFromDevice;
            }
            else
            AccountInfo.RefreshFromDevice = cbRefresh.Checked;
        }
        #endregion

        #region designer
        private System.ComponentModel.IContainer components = null;
        private Label lblAccID;
        private Label lblAccName;
        private Label lblAccSubName;
        private TextBox tbAccID;
        private TextBox tbAccName;
        private TextBox tbAccSubName;
        private Button btOK;
        private Button btCancel;
        private Label lblHeader;
        private ListView listViewDevices;
        private ColumnHeader columnHeaderDisplayName;
        private ColumnHeader columnHeaderIpAddress;
        private ColumnHeader columnHeaderHostName;
        private CheckBox cbRefresh;

        /// <summary>
        /// Disposes the designer component container only on an explicit dispose, then lets the
        /// base Form finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and text come from the form's resources. cbRefresh starts checked before its
        /// handler is attached, so no event fires during setup.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewAccount));
            this.lblAccID = new Label();
            this.lblAccName = new Label();
            this.lblAccSubName = new Label();
            this.tbAccID = new TextBox();
            this.tbAccName = new TextBox();
            this.tbAccSubName = new TextBox();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.lblHeader = new Label();
            this.listViewDevices = new ListView();
            this.columnHeaderDisplayName = new ColumnHeader();
            this.columnHeaderIpAddress = new ColumnHeader();
            this.columnHeaderHostName = new ColumnHeader();
            this.cbRefresh = new CheckBox();
            this.SuspendLayout();
            // 
            // lblAccID
            // 
            resources.ApplyResources(this.lblAccID, "lblAccID");
            this.lblAccID.Name = "lblAccID";
            // 
            // lblAccName
            // 
            resources.ApplyResources(this.lblAccName, "lblAccName");
            this.lblAccName.Name = "lblAccName";
            // 
            // lblAccSubName
            // 
            resources.ApplyResources(this.lblAccSubName, "lblAccSubName");
            this.lblAccSubName.Name = "lblAccSubName";
            // 
            // tbAccID
            // 
            resources.ApplyResources(this.tbAccID, "tbAccID");
            this.tbAccID.Name = "tbAccID";
            // 
            // tbAccName
            // 
            resources.ApplyResources(this.tbAccName, "tbAccName");
            this.tbAccName.Name = "tbAccName";
            // 
            // tbAccSubName
            // 
            resources.ApplyResources(this.tbAccSubName, "tbAccSubName");
            this.tbAccSubName.Name = "tbAccSubName";
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // lblHeader
            // 
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.Name = "lblHeader";
            // 
            // listViewDevices
            // 
            resources.ApplyResources(this.listViewDevices, "listViewDevices");
            this.listViewDevices.Columns.AddRange(new ColumnHeader[] {
                this.columnHeaderDisplayName,
                this.columnHeaderIpAddress,
                this.columnHeaderHostName});
            this.listViewDevices.FullRowSelect = true;
            this.listViewDevices.Name = "listViewDevices";
            this.listViewDevices.UseCompatibleStateImageBehavior = false;
            this.listViewDevices.View = View.Details;
            // 
            // columnHeaderDisplayName
            // 
            resources.ApplyResources(this.columnHeaderDisplayName, "columnHeaderDisplayName");
            // 
            // columnHeaderIpAddress
            // 
            resources.ApplyResources(this.columnHeaderIpAddress, "columnHeaderIpAddress");
            // 
            // columnHeaderHostName
            // 
            resources.ApplyResources(this.columnHeaderHostName, "columnHeaderHostName");
            // 
            // cbRefresh
            // 
            resources.ApplyResources(this.cbRefresh, "cbRefresh");
            this.cbRefresh.Checked = true;
            this.cbRefresh.CheckState = CheckState.Checked;
            this.cbRefresh.Name = "cbRefresh";
            this.cbRefresh.UseVisualStyleBackColor = true;
            this.cbRefresh.CheckedChanged += new EventHandler(this.cbRefresh_CheckedChanged);
            // 
            // NewAccount
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this.btCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.cbRefresh);
            this.Controls.Add(this.listViewDevices);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.tbAccSubName);
            this.Controls.Add(this.tbAccName);
            this.Controls.Add(this.tbAccID);
            this.Controls.Add(this.lblAccSubName);
            this.Controls.Add(this.lblAccName);
            this.Controls.Add(this.lblAccID);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewAccount";
            this.HelpRequested += new HelpEventHandler(this.NewAccount_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
