/*
 * A wizard step where the user builds a list of at most ten IPv4 start/end ranges. Add validates
 * the two text boxes, appends the range to the list view, and records both addresses in the
 * controller's shared IP history, which also feeds the boxes' autocomplete. The wizard's Next
 * button is enabled only while the list holds at least one range, and GetData flattens the list
 * into DiscoveryParam.IpRangeList. ParentWizard must be set before SetData or any button handler
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using log4net;
using Fenvevo.Host.Services.HostDiscovery;
using ICSharpCode.Core;
using System.Net;
using System.Net.Sockets;

namespace Fenvevo.Host.Applications.HostDiscoveryApp.Gui
{
   public partial class DiscoverySelIpRangeControl : UserControl, IDiscoveryStep
    {	
    private DiscoveryWizard parentWizard;

    public DiscoverySelIpRangeControl()
    {
	    InitializeComponent();

        this.txbStartIp.AutoCompleteCustomSource = DiscoveryController.Instance.PreviousIPs;
        this.txbEndIp.AutoCompleteCustomSource = DiscoveryController.Instance.PreviousIPs;
    }

    public DiscoveryWizard ParentWizard
    {
        get
        {
            return parentWizard;
        }
        set
        {
            parentWizard = value;
        }
    }

    public void SetData(DiscoveryParam param)
    {
        // Ignores param and only syncs the Next button with the current list.
        parentWizard.EnableNextButton(lsvRanges.Items.Count > 0);
    }

    public bool GetData(DiscoveryParam param)
    {
        if (lsvRanges.Items.Count < 1)
        {
            System.Windows.Forms.MessageBox.Show(this, ResourceService.GetString("empty_ip_range"),
                                                ParentWizard.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        param.IpRangeList.Clear();

        foreach (object obj in lsvRanges.Items)
        {
            ListViewItem item = obj as ListViewItem;

            if (item == null)
                continue;

            IPAddress startIp, endIp;
            if (IPAddress.TryParse(item.SubItems[0].Text, out startIp) &&
                IPAddress.TryParse(item.SubItems[1].Text, out endIp))
            {
                param.IpRangeList.Add(startIp.ToString());
                param.IpRangeList.Add(endIp.ToString());
            }
        }
        
        return true;
    }

    public string GetInstruction1()
    {
        return ResourceService.GetString("ip_range_instruction_1");
    }

    public string GetInstruction2()
    {
        return ResourceService.GetString("ip_range_instruction_2");
    }
    public bool ShowingExcludedHost()
    {
        return false;
    }


	#region control drawing

    private void ButtonAddClick(object sender, EventArgs e)
    {
        if (ValidateEntries())
        {
		    ListViewItem item = new ListViewItem(new string[] {txbStartIp.Text, txbEndIp.Text});
		    lsvRanges.Items.Add(item);
            parentWizard.EnableNextButton(true);

            // Each new address is added once, and the history file is rewritten right away.
            if (!DiscoveryController.Instance.PreviousIPs.Contains(txbStartIp.Text))
            {
                DiscoveryController.Instance.PreviousIPs.Add(txbStartIp.Text);
                DiscoveryController.Instance.SavePreviousIPs();
            }

            if (!DiscoveryController.Instance.PreviousIPs.Contains(txbEndIp.Text))
            {
                DiscoveryController.Instance.PreviousIPs.Add(txbEndIp.Text);
                DiscoveryController.Instance.SavePreviousIPs();
            }
        }
    }

    private const int MAX_NETWORKS_COUNT = 10;

    private bool ValidateEntries()
    {
        // The limit is checked before parsing, so an eleventh range is refused whatever it holds.
        if (lsvRanges.Items.Count >= MAX_NETWORKS_COUNT)
		{
            System.Windows.Forms.MessageBox.Show(this, ResourceService.GetString("max_networks_reached"),
                                                ParentWizard.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

        IPAddress startIp, endIp;
        bool valid = IPAddress.TryParse(txbStartIp.Text, out startIp);
        // IPAddress.TryParse also accepts shorter forms such as "10.1" and IPv6 addresses;
        // requiring InterNetwork and four dot-separated parts rejects them. The box text is then
        // replaced by the parsed address's string, so the list, the duplicate check and the
        // history all hold the same form.
        if (valid && startIp.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork &&
            txbStartIp.Text.Split('.').Length == 4)
        {
            txbStartIp.Text = startIp.ToString();
        }
        else
        {
            System.Windows.Forms.MessageBox.Show(this, ResourceService.GetString("invalid_start_ip_msg"),
                                    ParentWizard.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        valid = IPAddress.TryParse(txbEndIp.Text, out endIp);
        if (valid && endIp.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork &&
            txbEndIp.Text.Split('.').Length == 4)
        {
            txbEndIp.Text = endIp.ToString();
        }
        else
        {
            System.Windows.Forms.MessageBox.Show(this, ResourceService.GetString("invalid_end_ip_msg"),
                                        ParentWizard.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        // An equal start and end is refused with the same message as a reversed range.
        if (startIp.Equals(endIp))
        {
            System.Windows.Forms.MessageBox.Show(this, ResourceService.GetString("end_ip_greater"),
                                    ParentWizard.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        byte[] startBytes = startIp.GetAddressBytes();
        byte[] endBytes = endIp.GetAddressBytes();

        for (int index = 0; index < startBytes.Length; index++)
        {
            if (startBytes[index] > endBytes[index])
            {
                System.Windows.Forms.MessageBox.Show(this, ResourceService.GetString("end_ip_greater"),
                                    ParentWizard.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (startBytes[index] < endBytes[index])
                break;

        }

        // A range counts as a duplicate only when both ends exactly match an existing row.
        foreach (ListViewItem item in lsvRanges.Items)
        {
            if (item.SubItems.Count > 1)
            {
                string start = item.SubItems[0].Text;
                string end = item.SubItems[1].Text;

                if (startIp.ToString().Equals(start) && endIp.ToString().Equals(end))
                {
                    System.Windows.Forms.MessageBox.Show(this, ResourceService.GetString("range_already_exists"),
                        ParentWizard.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
        }
		
        double diff = 0;
        for (int index = 0; index < startBytes.Length; index++)
        {
            diff = diff * 256 + endBytes[index] - startBytes[index];
        }

        double sec = Math.Round(diff / 5 / 3600);

        if (sec >= 1)
        {
            System.Windows.Forms.MessageBox.Show(this, ResourceService.GetString("range_too_big"),
                ParentWizard.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        return true;
    }

    #endregion




    private void TextBoxStartIpTextChanged(object sender, EventArgs e)
    {
        // Add stays disabled until both boxes hold text.
        btnAdd.Enabled = this.txbStartIp.Text.Length > 0 && this.txbEndIp.Text.Length > 0;
    }

    private void TextBoxEndIpTextChanged(object sender, EventArgs e)
    {
        btnAdd.Enabled = this.txbStartIp.Text.Length > 0 && this.txbEndIp.Text.Length > 0;
    }

    private void LsvRangesSelectedIndexChanged(object sender, EventArgs e)
    {
        btnRemove.Enabled = lsvRanges.SelectedItems.Count > 0;
    }

    private void ButtonRemoveClick(object sender, EventArgs e)
    {
        // Removes the first selected item until none remain, since each removal changes
        // SelectedItems.
        while (lsvRanges.SelectedItems.Count > 0)
            lsvRanges.Items.Remove(lsvRanges.SelectedItems[0]);

        parentWizard.EnableNextButton(lsvRanges.Items.Count > 0);
    }
}
}
