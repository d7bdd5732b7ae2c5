/*
 * Wizard step that collects scan targets, each an IP address or a host name, in lsbTargets and
 * copies them into param.IpAddressList on GetData. Typed entries are checked by ValidateEntries
 * and remembered in DiscoveryController's previous-IP or previous-host lists, which also feed the
 * text boxes' autocomplete. A .csv import finds IP and host-name columns by matching header
 * captions against the localized lists below. Any other file is scanned with NetUtil's IP patterns
 * and then line by line for host names. Add, remove and import each end by updating the wizard's
 * Next button.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.Core;
using System.IO;
using System.Text.RegularExpressions;
using System.Net;
using Fenvevo.Core.Common.Util;
using Fenvevo.Host.Services.HostDiscovery;

namespace Fenvevo.Host.Applications.HostDiscoveryApp.Gui
{
	public partial class DiscoverySelIpAddrControl : UserControl,IDiscoveryStep
	{
		private RadioButton rdbIp;
		private TextBox txbIp;
		private RadioButton rdbHost;
		private TextBox txbHost;
		private Button btnAdd;
		private Button btnImport;
		private GroupBox groupBox1;
		private Label label1;
		private DiscoveryWizard parentWizard;
		private Button btnRemove;
		private ListBox lsbTargets;
		
		/// <summary>
		/// Captions that identify the IP column in an imported CSV header; they are matched after
		/// trimming spaces and quotes, ignoring case.
		/// </summary>
		private readonly string[] IP_ADDRESS_COLUMNS = { "IP address", "IP-Adresse", "Dirección IP",
				"Adresse IP", "Indirizzo IP", "IP アドレス", "Endereço IP", "عنوان IP", "IP Address",
				"IP 位址", "IP adresa", "IP-adresse", "IP-Adresse", "Διεύθυνση IP", "IP-osoite", "Adresse IP",
				"כתובת IP", "IP-cím", "Indirizzo IP", "IPアドレス", "IP 주소", "IP-adres", "Adres IP",
				"Endereço IP", "Adresă IP", "IP-адрес", "IP-adress", "IP Adresi", "IP 地址", "Dirección IP" };
		
		/// <summary>
		/// Captions that identify the host-name column, matched the same way as the IP captions.
		/// </summary>
		private readonly string[] HOST_NAME_COLUMNS = { "Host name", "Host-Name", "Hostname", "Nombre De Host",
				"Nom d´hôte", "Nome host", "ホスト名", "Nome do host", "اسم المضيف", "主機名", "Název hostitele",
				"Host-navn", "Όνομα κεντρ. υπολογιστή", "Isäntänimi", "Nom d'hôte", "שם מארח", "Állomásnév",
				"Nome host", "ホスト名", "호스트 이름", "Hostnaam", "Vertsnavn", "Nazwa hosta",
				"Nome do host", "Nume gazdă", "Имя хоста", "Värdnamn", "Ana Makine Adı", "主机名",
				"Nombre del host", "Nome do anfitrião" };
		
		/// <summary>
		/// Both boxes use the controller's stored lists as their autocomplete source, so values
		/// saved by ButtonAddClick show up as suggestions.
		/// </summary>
		public DiscoverySelIpAddrControl()
		{
			InitializeComponent();			
			txbIp.AutoCompleteCustomSource = DiscoveryController.Instance.PreviousIPs;
			txbHost.AutoCompleteCustomSource = DiscoveryController.Instance.PreviousHosts;
		}
		
		public DiscoveryWizard ParentWizard
		{
			get { return parentWizard; }
			set { parentWizard = value; }
		}
		
		public void SetData(DiscoveryParam param)
		{
			parentWizard.EnableNextButton(lsbTargets.Items.Count>0);
		}
		
		/// <summary>
		/// Refuses to advance when the list is empty. Otherwise it replaces the parameter's list
		/// with each item's string form, in list order.
		/// </summary>
		public bool GetData(DiscoveryParam param)
		{
			if(lsbTargets.Items.Count<1)
			{
				MessageBox.Show(this,ResourceService.GetString("empty_targets"),ParentWizard.Text,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
			
			param.IpAddressList.Clear();
			foreach(Object o in lsbTargets.Items)
				param.IpAddressList.Add(o.ToString());
			
			return true;
		}
		
		public string GetInstruction1()
		{
			return ResourceService.GetString("ip_instruction_1");
		}
		
		public string GetInstruction2()
		{
			return ResourceService.GetString("ip_instruction_2");
		}
		
		public bool ShowingExcludedHost()
		{
			return false;
		}
		
		/// <summary>
		/// Both radio handlers do the same thing: enable only the text box of the checked mode.
		/// </summary>
		private void RadioButtonIpCheckedChanged(object sender, EventArgs e)
		{
			txbIp.Enabled = rdbIp.Checked;
			txbHost.Enabled = rdbHost.Checked;
		}
		
		/// <summary>
		/// btnAdd follows whichever box is being typed in; ValidateEntries still checks only the
		/// box of the checked mode.
		/// </summary>
		private void TextBoxIpTextChanged(object sender, EventArgs e)
		{
			btnAdd.Enabled = (txbIp.Text.Length>0);
		}
		
		private void TextBoxHostTextChanged(object sender, EventArgs e)
		{
			btnAdd.Enabled = (txbHost.Text.Length>0);
		}
		
		private void RdbHostCheckedChanged(object sender, EventArgs e)
		{
			txbIp.Enabled = rdbIp.Checked;
			txbHost.Enabled = rdbHost.Checked;
		}
		
		private void LsbTargetsSelectedValueChanged(object sender, EventArgs e)
		{
			btnRemove.Enabled = (lsbTargets.SelectedItems.Count>0);
		}
		
		/// <summary>
		/// Repeatedly removes the first selected item, because each removal shrinks SelectedItems;
		/// this covers MultiExtended selections.
		/// </summary>
		private void ButtonRemoveClick(object sender, EventArgs e)
		{
			while(lsbTargets.SelectedItems.Count>0)
				lsbTargets.Items.Remove(lsbTargets.SelectedItems[0]);
			
			parentWizard.EnableNextButton(lsbTargets.Items.Count>0);
		}
		
		/// <summary>
		/// After validation, a new entry is added once to the matching history list and saved, then
		/// appended to the targets.
		/// </summary>
		private void ButtonAddClick(object sender, EventArgs e)
		{
			if(!ValidateEntries()) return;
			
			string ipHost;
			if(rdbIp.Checked) 
			{
				ipHost = txbIp.Text;
				if(!DiscoveryController.Instance.PreviousIPs.Contains(ipHost))
				{
					DiscoveryController.Instance.PreviousIPs.Add(ipHost);
					DiscoveryController.Instance.SavePreviousIPs();
				}
			}
			else 
			{
				ipHost = txbHost.Text;
				if(!DiscoveryController.Instance.PreviousHosts.Contains(ipHost))
				{
					DiscoveryController.Instance.PreviousHosts.Add(ipHost);
					DiscoveryController.Instance.SavePreviousHosts();
				}
			}

			lsbTargets.Items.Add(ipHost);
			parentWizard.EnableNextButton(true);
		}
		
		/// <summary>
		/// Picks the parser by a case-insensitive ".csv" extension. ImportException messages are
		/// shown as they are, and any other exception shows a generic read error. Items added
		/// before a failure stay in the list.
		/// </summary>
		private void ButtonImportClick(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = ResourceService.GetString("import_file_filter");
			openFileDialog.RestoreDirectory = true;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					Stream myStream;
					if((myStream = openFileDialog.OpenFile())!=null)
					{
						using(myStream)
						{
							if(openFileDialog.FileName.EndsWith(".csv", StringComparison.InvariantCultureIgnoreCase))
							{
								ImportAddresses(myStream);
							}
							else
							{
								System.IO.StreamReader readTxt = new System.IO.StreamReader(myStream, System.Text.Encoding.UTF8);
								ImportFromText(readTxt.ReadToEnd());
								readTxt.Close();
							}
						}
					}
				}
				catch(ImportException importException)
				{
					MessageBox.Show(this, importException.Message, ParentWizard.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				catch(Exception)
				{
					MessageBox.Show(this, ResourceService.GetString("cannot_read_file"), ParentWizard.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			
			parentWizard.EnableNextButton(lsbTargets.Items.Count>0);
		}
		
		/// <summary>
		/// The first line is the header, and for each kind the last matching column wins. For
		/// example, the header Name,"IP address",Host name gives ipPos 1 and hostPos 2. Every later
		/// row is split on commas.
		/// </summary>
		private void ImportAddresses(Stream myStream)
		{
			bool importIpAddress = rdbIp.Checked;
			
			System.IO.StreamReader file = new System.IO.StreamReader(myStream, System.Text.Encoding.UTF8);
						
			string myLine=file.ReadLine();
			if(myLine==null) throw new ImportException(ResourceService.GetString("empty_file"));
			
			string[] columns=myLine.Split(',');
			int ipPos=-1, hostPos=-1;
			
			for(int i=0; i<columns.Length; i++)
			{
				columns[i] = columns[i].Trim().Trim('"', '\'').Trim();
				foreach(string col in IP_ADDRESS_COLUMNS)
				{
					if(columns[i].Equals(col, StringComparison.InvariantCultureIgnoreCase))
						ipPos = i;
				}
				
				foreach(string col in HOST_NAME_COLUMNS)
				{
					if(columns[i].Equals(col, StringComparison.InvariantCultureIgnoreCase)) hostPos = i;
				}
			}
			
			if(ipPos<0 && hostPos<0) throw new ImportException(ResourceService.GetString("column_not_found"));

			myLine=file.ReadLine();
			while(myLine!=null)
			{
				string[] myArr = myLine.Split(',');
				
				string validIp=null;
				if(ipPos>=0 && ipPos<myArr.Length)
				{
					validIp = myArr[ipPos];
					if(validIp.StartsWith("\"") || validIp.StartsWith("'"))
						validIp = validIp.Substring(1);
					
					if(validIp.EndsWith("\"") || validIp.EndsWith("'"))
						validIp = validIp.Substring(0, validIp.Length-1);

					if(!lsbTargets.Items.Contains(validIp))
					{
						IPAddress address;
						if(IPAddress.TryParse(validIp, out address) && NetUtil.IsIpSupported(address) && NetUtil.ValidateIpAddress(validIp))
						{
						}
						else
						{
							validIp=null;	
						}
					}
					else
					{
						validIp=null;	
					}
				}
				
				// The host value is dropped if it is already listed, blank, or rejected by
				// NetUtil.ValidateHostName.
				string validHost=null;
				if(hostPos>=0 && hostPos<myArr.Length)
				{
					validHost = myArr[hostPos];
					if(validHost.StartsWith("\"") || validHost.StartsWith("'"))
						validHost = validHost.Substring(1);
					
					if(validHost.EndsWith("\"") || validHost.EndsWith("'"))
						validHost = validHost.Substring(0, validHost.Length-1);
					
					if(!lsbTargets.Items.Contains(validHost) && !validHost.Trim().Equals("")
					   && NetUtil.ValidateHostName(validHost))
					{
					}
					else
					{
						validHost=null;
					}
				}
				
				if(validHost!=null && validIp!=null)
				{
					if(importIpAddress)
						lsbTargets.Items.Add(validIp);
					else
						lsbTargets.Items.Add(validHost);
				}
				else if(validHost!=null)
				{
					lsbTargets.Items.Add(validHost);
				}
				else if(validIp!=null)
				{
					lsbTargets.Items.Add(validIp);
				}

				myLine=file.ReadLine();
			}
		}

		/// <summary>
		/// The first pass adds every match of each NetUtil.ipPatterns regex, skipping text already
		/// listed, so a match found by two patterns is added once.
		/// </summary>
		private void ImportFromText(string text)
		{
			foreach(string p in NetUtil.ipPatterns)
			{
				Regex regex = new Regex(p);
				MatchCollection ms = regex.Matches(text);
				foreach (Match m in ms)
				{
					string ip = m.ToString();
					if(!lsbTargets.Items.Contains(ip)) lsbTargets.Items.Add(ip);
				}
			}
			
			// Second pass: each whole trimmed line is tried as a host name. Lines may be separated
			// by "\r\n", "\n" or "\r".
			string[] lines = text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
			foreach(string s in lines)
			{
				if(s!=null)
				{
					string host = s.Trim();
					if(NetUtil.ValidateHostName(host))
						if(!lsbTargets.Items.Contains(host)) lsbTargets.Items.Add(host);
				}
			}
		}
		
		/// <summary>
		/// Checks only the checked mode's box and returns false at the first failure, after showing
		/// an error. An IP must parse and pass NetUtil validation, then be supported, then not
		/// already be listed; a host must pass ValidateHostName and not already be listed. The
		/// duplicate check is an exact string match, so "Srv1" and "srv1" can both be added.
		/// </summary>
		private bool ValidateEntries()
		{			
			string ipHost;
			if(rdbIp.Checked) 
			{
				IPAddress ip;
				if(!IPAddress.TryParse(txbIp.Text, out ip) || !NetUtil.ValidateIpAddress(txbIp.Text))
				{
					MessageBox.Show(this,ResourceService.GetString("invalid_ip"),ParentWizard.Text,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return false;
				}
				
				if(!NetUtil.IsIpSupported(ip))
				{
					MessageBox.Show(this,ResourceService.GetString("ip_not_support"),ParentWizard.Text,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return false;
				}
				
				ipHost = txbIp.Text;
				if(lsbTargets.Items.Contains(ipHost))
				{
					MessageBox.Show(this,ResourceService.GetString("target_already_selected"),ParentWizard.Text,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return false;
				}
			}
			else 
			{
				if(!NetUtil.ValidateHostName(txbHost.Text))
				{
					MessageBox.Show(this,ResourceService.GetString("invalid_host"),ParentWizard.Text,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return false;
				}
				
				ipHost = txbHost.Text;
				if(lsbTargets.Items.Contains(ipHost))
				{
					MessageBox.Show(this,ResourceService.GetString("target_already_selected_hostname"),ParentWizard.Text,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return false;
				}
			}
			
			return true;
		}
	}
	
	/// <summary>
	/// Raised by the CSV import for an empty file or a missing column; ButtonImportClick shows its
	/// message directly.
	/// </summary>
	public class ImportException : ApplicationException
	{
		public ImportException()
		{
		}
		
		public ImportException(string message) : base(message)
		{
		}
	}
}
