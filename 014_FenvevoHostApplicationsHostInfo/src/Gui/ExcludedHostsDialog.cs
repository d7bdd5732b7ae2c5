/*
 * Lists the excluded hosts and lets the user take some off the list. Removing deletes each
 * selected name through HostDataManager and then reloads the list from HostInfoManager, so the
 * list always shows the stored state rather than an edited copy.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Host.Data.HostInfoData;

namespace Fenvevo.Host.Applications.HostInfo.Gui
{
    /// <summary>
    /// Lists the hosts that deleting took out of the workspace, which discovery and polling leave
    /// out; a host removed from the list is found again.
    /// </summary>
    public class ExcludedHostsDialog : Form
    {
        readonly ListBox lstHosts = new ListBox();

        public ExcludedHostsDialog()
        {
            Button btnRemove = new Button();
            Button btnClose = new Button();
            Text = "Excluded Hosts";
            ClientSize = new Size(320, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            lstHosts.Name = "lstHosts";
            // MultiExtended lets the user pick several hosts with Shift and Ctrl and remove them
            // in one click.
            lstHosts.SelectionMode = SelectionMode.MultiExtended;
            lstHosts.SetBounds(12, 12, 296, 200);
            btnRemove.Name = "btnRemove";
            btnRemove.Text = "Remove";
            btnRemove.SetBounds(152, 224, 75, 23);
            // Remove has no DialogResult, so the dialog stays open and shows the shortened list.
            btnRemove.Click += delegate { RemoveSelected(); };
            btnClose.Text = "Close";
            btnClose.DialogResult = DialogResult.OK;
            btnClose.SetBounds(233, 224, 75, 23);
            Controls.Add(lstHosts);
            Controls.Add(btnRemove);
            Controls.Add(btnClose);
            // Enter and Esc both go to Close, and Close ends the dialog with OK either way.
            AcceptButton = CancelButton = btnClose;
            FillList();
        }

        void FillList()
        {
            lstHosts.Items.Clear();
            foreach (DataRowView row in HostInfoManager.Instance.GetExcludedHostViewData())
                lstHosts.Items.Add(row["HOST_NAME"].ToString());
        }

        void RemoveSelected()
        {
            // The list is not changed while its selection is being read; it is rebuilt only after
            // every delete is done.
            foreach (string hostName in lstHosts.SelectedItems)
                HostDataManager.Instance.DeleteExcludedHost(hostName);
            FillList();
        }
    }
}
