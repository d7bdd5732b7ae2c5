/*
 * Lets the user set or clear one login (user name, password, domain) for every host currently
 * selected in HostInfoManager. InitData fills the domain list and pre-fills the controls. The
 * checkbox is ticked with values shown only when every selected host has an identical stored
 * login; mixed or partial logins set it to indeterminate. On OK, a definite tick writes the
 * entered login to each host, an untick removes each host's login, and indeterminate leaves stored
 * logins unchanged. CheckedChanged keeps the fields' enabled state in step with the checkbox.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.Services.HostDiscovery;
using Fenvevo.Core.Workbench;

using Fenvevo.Device.Applications.CommonDeviceProperties;
using ICSharpCode.Core;

namespace Fenvevo.Host.Applications.HostInfo.Gui
{
	/// <summary>
	/// Dialog for setting the login used to administer the selected hosts.
	/// </summary>
	public partial class HostAdminLoginDialog : Form
	{
		private List<HostValue> hosts = new List<HostValue>();

		private string hostName;
			/// <summary>
			/// Places the three input fields 5 pixels right of the widest of the three labels, but
			/// never left of 143; e.g. label right edges 100, 120 and 90 give 125, which is raised
			/// to 143.
			/// </summary>
			public HostAdminLoginDialog()
		{
			InitializeComponent();

			InitData();

			int labelWidth = label1.Right;

			if (labelWidth < label2.Right)
				labelWidth = label2.Right;

			if (labelWidth < label3.Right)
				labelWidth = label3.Right;

			labelWidth += 5;

			if (labelWidth < 143)
				labelWidth = 143;

			txbUser.Left = labelWidth;
			txbPassword.Left = labelWidth;
			cbxDomain.Left = labelWidth;
		}


		/// <summary>
		/// Runs after InitializeComponent, so the designer's combo items are replaced by the
		/// discovered domains before a stored domain is written into the combo text.
		/// </summary>
		void InitData()
		{
			cbxDomain.Items.Clear();
			cbxDomain.Items.AddRange(DiscoveryManager.Instance.FindDomains().ToArray());

			hosts = HostInfoManager.Instance.GetSelectedHosts();
			if (hosts.Count > 1)
			{
				this.Text = LocalizeManager.GetLocalized("title_multiple_host_login");
			}
			
			List<HostLoginInfo> hostLogins = GetHostLogins(hosts);
			if (hostLogins.Count == 0)
			{
				//do nothing, leave all controls in default state.
			}
			else if (hostLogins.Count == hosts.Count && IsHostLoginsEqual(hostLogins))
			{
				// Reached only when every selected host has a stored login and all are identical;
				// e.g. three hosts with only two logins, or logins that differ, fall through to
				// the indeterminate state.
				BindHostLoginToControls(hostLogins[0]);
			}
			else
			{
				// Indeterminate also counts as Checked, so this raises CheckedChanged from the
				// unchecked start and ResetSelections disables the fields.
				ckxEnable.CheckState = CheckState.Indeterminate;

			}

		}

		void ResetSelections()
		{
			if (ckxEnable.CheckState == CheckState.Indeterminate)
			{
				EnableFields(false);
			}
			else
			{
				EnableFields(ckxEnable.Checked);
			}
		}

		List<HostLoginInfo> GetHostLogins(List<HostValue> hosts)
		{
			List<HostLoginInfo> logins = new List<HostLoginInfo> ();
			
			HostLoginInfo info;
			foreach (HostValue h in hosts)
			{
				info = HostInfoManager.Instance.FindHostLogin(h.HostName);
				if (info != null)
				{
					logins.Add(info);
				}
			}
			
			return logins;
		}

		/// <summary>
		/// Compares only neighbouring entries, which suffices because string equality is
		/// transitive; e.g. three logins check pairs 0–1 and 1–2. Empty or single-entry lists
		/// return true.
		/// </summary>
		bool IsHostLoginsEqual(List<HostLoginInfo> hostLogins)
		{
			for (int i = 0; i+1 < hostLogins.Count; i++)
			{
				if (hostLogins[i].Domain != hostLogins[i+1].Domain ||
				    hostLogins[i].Password != hostLogins[i+1].Password ||
				    hostLogins[i].UserName != hostLogins[i+1].UserName)
				{
					return false;
				}
			}
			
			return true;
		}

		

		
		void EnableFields(bool enable)
		{
			txbUser.Enabled = enable;
			txbPassword.Enabled = enable;
			cbxDomain.Enabled = enable;
		}
		void BindHostLoginToControls(HostLoginInfo hostLoginInfo)
		{
			ckxEnable.Checked = true;
			txbUser.Text = hostLoginInfo.UserName;
			txbPassword.Text = hostLoginInfo.Password;
			cbxDomain.Text = hostLoginInfo.Domain;


		}

		void btnOK_Click(object sender, EventArgs e)
		{
			if (!ValidateInput())
				return;

			// Indeterminate means no single login was chosen, so stored logins are left as they
			// are.
			if (ckxEnable.CheckState != CheckState.Indeterminate)
			{
				if (ckxEnable.Checked)
				{
					HostLoginInfo loginInfo = new HostLoginInfo();
					loginInfo.UserName = txbUser.Text;
					loginInfo.Password = txbPassword.Text;
					loginInfo.Domain = cbxDomain.Text;

					foreach (HostValue host in hosts)
					{
						HostInfoManager.Instance.SetHostLogin(host.HostName, loginInfo);
					}
				}
				else
				{
					foreach (HostValue host in hosts)
					{
						HostInfoManager.Instance.RemoveHostLogin(host.HostName);
					}
				}
			}

			this.DialogResult = DialogResult.OK;
			this.Dispose();
			
		}

		void btnCancel_Click(object sender, EventArgs e)
		{
			this.Dispose();
		}
		
		
		void ckxEnable_CheckedChanged(object sender, EventArgs e)
		{
			ResetSelections();
		}
		
		bool ValidateInput()
		{
			// Checked is also true when indeterminate, hence the second test; only a definite tick
			// requires a user name.
			if (ckxEnable.Checked && ckxEnable.CheckState != CheckState.Indeterminate)
			{
				if (txbUser.Text.Length < 1)
		        {
		            MessageBox.Show(this, ResourceService.GetString("user_name_empty"), this.Text, 
		                            MessageBoxButtons.OK, MessageBoxIcon.Error);
		            return false;
		        }
			}
			return true;
		}
		
		void HostAdminLoginDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			Help.ShowHelp(new Form(), WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic, "76330.html");
		}
	}
	
}
