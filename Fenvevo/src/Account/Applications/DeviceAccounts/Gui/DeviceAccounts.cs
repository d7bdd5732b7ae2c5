using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Fenvevo.Account.Applications.AccountInfo.AddRemove;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Device.Applications.CommonDeviceProperties;

namespace Fenvevo.Account.Applications.DeviceAccounts.Gui
{
    /// <summary>
    /// A device's account list (ID, name, sub-name) as a copier holds it: rows are edited, added
    /// and deleted in place; Cancel takes the changes back.
    /// </summary>
    public class DeviceAccounts : Form
    {
        static readonly string[] columns = { "ACCOUNT_ID", "ACCOUNT_NAME", "ACCOUNT_SUBNAME" };
        readonly AccountInfoDataSet.ACC_COUNTERSDataTable counters;
        readonly DataGridView grid = new DataGridView();

        public DeviceAccounts(UIController controller, string targetModelName, AccountInfoDataSet.ACC_COUNTERSDataTable counters, string title, List<Data.AccountInfoData.Account> accounts)
        {
            this.counters = counters;
            Text = LocalizeManager.GetLocalized("device_accounts_caption") + " - " + title;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = ShowInTaskbar = false;
            ClientSize = new Size(520, 360);
            Label header = new Label { Text = title, Dock = DockStyle.Top, Height = 24, Name = "header" };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            Button ok = new Button { Text = LocalizeManager.GetLocalized("OK"), DialogResult = DialogResult.OK, Bounds = new Rectangle(352, 8, 75, 25), Anchor = AnchorStyles.Right | AnchorStyles.Top };
            Button cancel = new Button { Text = LocalizeManager.GetLocalized("Cancel"), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(433, 8, 75, 25), Anchor = AnchorStyles.Right | AnchorStyles.Top };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            CancelButton = cancel;
            grid.Dock = DockStyle.Fill;
            grid.Name = "grid";
            grid.AllowUserToAddRows = grid.AllowUserToDeleteRows = true;
            grid.DataError += delegate(object sender, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; };
            grid.DataBindingComplete += delegate
            {
                foreach (DataGridViewColumn column in grid.Columns)
                {
                    column.Visible = System.Array.IndexOf(columns, column.DataPropertyName) >= 0;
                    column.HeaderText = LocalizeManager.GetLocalized(column.DataPropertyName.ToLower());
                }
            };
            Controls.AddRange(new Control[] { grid, header, buttons });
            counters.Columns["DEVICE_ID"].DefaultValue = "DeviceID";
            counters.AcceptChanges();
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            grid.DataSource = counters;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            grid.EndEdit();
            grid.DataSource = null;
            if (DialogResult == DialogResult.OK)
                counters.AcceptChanges();
            else
                counters.RejectChanges();
            base.OnFormClosed(e);
        }
    }
}
