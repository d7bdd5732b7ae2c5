/*
 * Shows a copier's account rows in an unbound grid and, on OK, rebuilds the counters table from
 * the grid. First it maps each old account ID to its device ID and clears the table. It then adds
 * one row for each grid row that has a non-empty, not yet added ID. Rebuilt rows set only device,
 * ID, name and sub-name, and their other columns take the table's defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Fenvevo.Account.Applications.AccountInfo.AddRemove;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Device.Applications.CommonDeviceProperties;

namespace Fenvevo.Account.Applications.DeviceAccounts.Gui
{
    /// <summary>
    /// A device's account list (ID, name, sub-name) as a copier holds it: rows are edited, added
    /// and deleted; OK writes them back into the copier's table (a row without ID, or whose ID
    /// came before, is left out), Cancel leaves it.
    /// </summary>
    public class DeviceAccounts : Form
    {
        /// <summary>
        /// The order matters: OnFormClosed reads the cells back by index 0 to 2.
        /// </summary>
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
            Button ok = new Button { Name = "ok", Text = LocalizeManager.GetLocalized("OK"), DialogResult = DialogResult.OK, Bounds = new Rectangle(352, 8, 75, 25) };
            Button cancel = new Button { Text = LocalizeManager.GetLocalized("Cancel"), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(433, 8, 75, 25) };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            CancelButton = cancel;
            grid.Dock = DockStyle.Fill;
            grid.Name = "grid";
            foreach (string column in columns)
                grid.Columns.Add(column, LocalizeManager.GetLocalized(column.ToLower()));
            // The grid holds copies of the values, so the table is untouched until OK.
            foreach (AccountInfoDataSet.ACC_COUNTERSRow row in counters.Rows)
                grid.Rows.Add(row.ACCOUNT_ID, row.ACCOUNT_NAME, row.ACCOUNT_SUBNAME);
            // The grid is added first so it docks last and fills the space left between the header
            // and the button panel.
            Controls.AddRange(new Control[] { grid, header, buttons });
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                grid.EndEdit();
                // Each account ID may appear only once in the table, because ToDictionary throws
                // on a duplicate key.
                Dictionary<string, string> deviceIds = counters.Rows.Cast<AccountInfoDataSet.ACC_COUNTERSRow>().ToDictionary(r => r.ACCOUNT_ID, r => r.DEVICE_ID);
                // The table is cleared before the loop, so Find only sees rows already added in
                // this pass.
                counters.Rows.Clear();
                foreach (DataGridViewRow edited in grid.Rows)
                {
                    // An empty cell converts to "" and is skipped. " A1 " is saved as "A1".
                    string id = Convert.ToString(edited.Cells[0].Value).Trim();
                    // Find looks the row up by the primary key, given as device ID then account
                    // ID. A second grid row with the same ID is skipped, and so is the grid's
                    // new-row placeholder.
                    if (edited.IsNewRow || id.Length == 0 || counters.Rows.Find(new object[] { deviceIds.ContainsKey(id) ? deviceIds[id] : "DeviceID", id }) != null)
                        continue;
                    AccountInfoDataSet.ACC_COUNTERSRow row = (AccountInfoDataSet.ACC_COUNTERSRow)counters.NewRow();
                    // An ID that was not in the old table, such as "B7", gets the device ID
                    // "DeviceID".
                    row.DEVICE_ID = deviceIds.ContainsKey(id) ? deviceIds[id] : "DeviceID";
                    row.ACCOUNT_ID = id;
                    row.ACCOUNT_NAME = Convert.ToString(edited.Cells[1].Value);
                    row.ACCOUNT_SUBNAME = Convert.ToString(edited.Cells[2].Value);
                    counters.Rows.Add(row);
                }
            }
            base.OnFormClosed(e);
        }
    }
}
