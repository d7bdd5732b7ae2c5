/*
 * Lets the user choose between the current login and an explicit domain account, and stores the
 * choice in HostInfoManager.Instance.DomainLogin. The constructor builds the controls, fills the
 * domain list from DiscoveryManager and, if a stored login has a user name, preselects the
 * explicit-account option with its values. Toggling either radio button enables or disables the
 * credential fields. OK validates the input, replaces DomainLogin with either a new default
 * HostLoginInfo or one built from the fields, and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ICSharpCode.Core;

using Fenvevo.Core.Workbench;

using Fenvevo.Host.Services.HostDiscovery;

namespace Fenvevo.Host.Applications.HostInfo.Gui 
{

    public class DomainAdminLoginDialog : Form
    {
        #region Constructors

        public DomainAdminLoginDialog()
        {
            // InitializeComponent must run first, because InitData writes to the controls it
            // creates.
            InitializeComponent();

            InitData();
        }

        #endregion Constructors

        #region Private Methods

        private void InitData()
        {
            // Clearing removes the placeholder item that InitializeComponent adds to the combo box
            // from resources.
            this.cbxDomain.Items.Clear();
            this.cbxDomain.Items.AddRange(DiscoveryManager.Instance.FindDomains().ToArray());
            HostLoginInfo loginInfo = HostInfoManager.Instance.DomainLogin;
            if (loginInfo != null)
            {
                // A stored login with an empty user name leaves the designer default in place,
                // with the current-login option checked and the fields disabled.
                if (loginInfo.UserName.Length > 0)
                {
                    // The CheckedChanged handlers are already attached at this point, so these
                    // assignments run ResetSelections and enable the credential fields.
                    this.rdbCurrentLogin.Checked = false;
                    this.rdbSpecifyDomain.Checked = true;
                    this.txbUser.Text = loginInfo.UserName;
                    this.txbPassword.Text = loginInfo.Password;
                    this.cbxDomain.SelectedItem = loginInfo.Domain;
                    // If the stored domain is not among the discovered items, SelectedItem stays
                    // null. Writing it into the editable text keeps it visible, and btnOK_Click
                    // reads cbxDomain.Text.
                    if (this.cbxDomain.SelectedItem == null)
                        this.cbxDomain.Text = loginInfo.Domain;
                }
            }
        }

        private void ResetSelections()
        {
            // Both radio handlers call this, and it reads only rdbSpecifyDomain. The fields
            // therefore follow that button whichever of the two raised the event.
            this.txbUser.Enabled = rdbSpecifyDomain.Checked;
            this.txbPassword.Enabled = rdbSpecifyDomain.Checked;
            this.cbxDomain.Enabled = rdbSpecifyDomain.Checked;
        }

        private void rdbCurrentLogin_CheckedChanged(object sender, EventArgs e)
        {
            ResetSelections();
        }

        private void rdbSpecifyDomain_CheckedChanged(object sender, EventArgs e)
        {
            ResetSelections();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!ValidateInput()) return;

            if (rdbCurrentLogin.Checked)
            {
                HostInfoManager.Instance.DomainLogin = new HostLoginInfo();
            }
            else if (rdbSpecifyDomain.Checked)
            {
                HostLoginInfo loginInfo = new HostLoginInfo();
                loginInfo.UserName = txbUser.Text;
                loginInfo.Password = txbPassword.Text;
                // Text rather than SelectedItem is read, so a domain typed by hand is accepted as
                // well as a listed one.
                loginInfo.Domain = cbxDomain.Text;
                HostInfoManager.Instance.DomainLogin = loginInfo;
            }

            Close();
        }

        private bool ValidateInput()
        {
            if (rdbSpecifyDomain.Checked)
            {
                // Only the user name is required. An empty password or domain passes validation.
                if (this.txbUser.Text.Length < 1)
                {
                    MessageBox.Show(this, ResourceService.GetString("user_name_empty"), this.Text,
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            return true;
        }

        private void DomainAdminLoginDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(new Form(), WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic, "76320.html");
        }

        #endregion Private Methods

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            // components stays null in this class because InitializeComponent never creates it, so
            // only the base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Private Methods

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DomainAdminLoginDialog));
            this.rdbCurrentLogin = new System.Windows.Forms.RadioButton();
            this.rdbSpecifyDomain = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.txbUser = new System.Windows.Forms.TextBox();
            this.cbxDomain = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txbPassword = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // rdbCurrentLogin
            // 
            resources.ApplyResources(this.rdbCurrentLogin, "rdbCurrentLogin");
            this.rdbCurrentLogin.Checked = true;
            this.rdbCurrentLogin.Name = "rdbCurrentLogin";
            this.rdbCurrentLogin.TabStop = true;
            this.rdbCurrentLogin.UseVisualStyleBackColor = true;
            this.rdbCurrentLogin.CheckedChanged += new System.EventHandler(this.rdbCurrentLogin_CheckedChanged);
            // 
            // rdbSpecifyDomain
            // 
            resources.ApplyResources(this.rdbSpecifyDomain, "rdbSpecifyDomain");
            this.rdbSpecifyDomain.Name = "rdbSpecifyDomain";
            this.rdbSpecifyDomain.UseVisualStyleBackColor = true;
            this.rdbSpecifyDomain.CheckedChanged += new System.EventHandler(this.rdbSpecifyDomain_CheckedChanged);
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
            // txbPassword
            // 
            resources.ApplyResources(this.txbPassword, "txbPassword");
            this.txbPassword.Name = "txbPassword";
            this.txbPassword.UseSystemPasswordChar = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // DomainAdminLoginDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txbPassword);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbxDomain);
            this.Controls.Add(this.txbUser);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rdbSpecifyDomain);
            this.Controls.Add(this.rdbCurrentLogin);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DomainAdminLoginDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DomainAdminLoginDialog_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Private Methods

        #region Fields

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton rdbCurrentLogin;
        private System.Windows.Forms.RadioButton rdbSpecifyDomain;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txbUser;
        private System.Windows.Forms.ComboBox cbxDomain;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txbPassword;
        private System.Windows.Forms.Label label4;

        #endregion Fields



    }
}
