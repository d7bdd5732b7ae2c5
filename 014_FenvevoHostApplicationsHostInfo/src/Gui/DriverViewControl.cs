/*
 * Lists every host's printer drivers in the workbench grid and maps rows to ids of the form
 * "driver,host". Selection, restoring a selection and manual views all go through these ids.
 * Manual views become OR-joined filters, one per id, and quick search becomes a like filter over
 * the five default columns. The base class calls the column, criteria and toolbar overrides.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.Core;

namespace Fenvevo.Host.Applications.HostInfo.Gui
{
    /// <summary>
    /// Grid view of the printer drivers of the hosts; a row's id is "driver,host", the order
    /// HostInfoManager.GetSelectedDrivers hands to HostDataManager.GetDriverById.
    /// </summary>
    internal class DriverViewControl : BaseViewControl
    {
        /// <summary>
        /// Parallel to defaultColSizes: each column name takes the width at the same index.
        /// </summary>
        string[] defaultVisibleCols = { "DRIVER_NAME", "DRIVER_VERSION", "HOST_NAME", "OS_INFO", "BIT_TYPE" };
        int[] defaultColSizes = { 220, 120, 160, 200, 150 };

        public DriverViewControl()
        {
            // The data source is bound first, because the header texts and menus below need the
            // grid's columns to exist.
            dgvListView.DataSource = HostInfoManager.Instance.GetDriverViewData();
            dgvListView.ContextMenuStrip = MenuService.CreateContextMenu(this, "/Fenvevo/DriverInfoList/ContextMenu");
            dgvListView.Columns["DRIVER_NAME"].HeaderText = ResourceService.GetString("driver_name");
            dgvListView.Columns["DRIVER_VERSION"].HeaderText = ResourceService.GetString("driver_version");
            dgvListView.Columns["HOST_NAME"].HeaderText = ResourceService.GetString("host_name");
            dgvListView.Columns["OS_INFO"].HeaderText = ResourceService.GetString("os_info");
            dgvListView.Columns["BIT_TYPE"].HeaderText = ResourceService.GetString("bit_type");
            foreach (DataGridViewColumn column in dgvListView.Columns)
                column.HeaderCell.ContextMenuStrip = cmsHeader;
            // Called last, so the columns already carry their titles and header menus when the
            // default set and widths are applied.
            RestoreDefaultColumns();
        }

        protected override string[] GetDefaultVisibleColumns()
        {
            return defaultVisibleCols;
        }

        protected override int[] GetDefaultVisibleColumnSizes()
        {
            return defaultColSizes;
        }

        protected override bool IsColumnHideable(string name)
        {
            // The driver name column can never be hidden, and only the default columns can be
            // hidden at all.
            return !name.Equals("DRIVER_NAME") && Array.IndexOf(defaultVisibleCols, name) >= 0;
        }

        static string GetId(DataGridViewRow row)
        {
            // For driver "KMGX" on host "HOSTA" the id is "KMGX,HOSTA".
            return row.Cells["DRIVER_NAME"].Value + "," + row.Cells["HOST_NAME"].Value;
        }

        public override List<string> GetSelectedItemIds()
        {
            List<string> ids = new List<string>();
            foreach (DataGridViewRow row in dgvListView.SelectedRows)
                ids.Add(GetId(row));
            return ids;
        }

        public override List<string> GetAllItemIds()
        {
            List<string> ids = new List<string>();
            foreach (DataGridViewRow row in dgvListView.Rows)
                ids.Add(GetId(row));
            return ids;
        }

        public override void SetSelectedItems(List<string> ids)
        {
            // Null leaves the selection as it is; otherwise every row is selected or cleared, so
            // rows missing from ids lose their selection.
            if (ids == null)
                return;
            foreach (DataGridViewRow row in dgvListView.Rows)
                row.Selected = ids.Contains(GetId(row));
        }

        protected override string GenerateManualViewCriteria(string data)
        {
            StringBuilder criteria = new StringBuilder();
            // data holds ids separated by ';'. "D1,H1;D2,H2" gives "(DRIVER_NAME = 'D1' AND
            // HOST_NAME = 'H1') OR (DRIVER_NAME = 'D2' AND HOST_NAME = 'H2')", with each value
            // first passed through AddEscape.
            foreach (string id in data.Split(';'))
            {
                // The added comma gives an id without a host a second part: "D1" becomes ["D1",
                // ""], so key[1] exists and HOST_NAME is compared with ''.
                string[] key = (id + ",").Split(',');
                if (criteria.Length > 0)
                    criteria.Append(" OR ");
                criteria.Append("(DRIVER_NAME = '").Append(AddEscape(key[0]))
                    .Append("' AND HOST_NAME = '").Append(AddEscape(key[1])).Append("')");
            }
            return criteria.ToString();
        }

        protected override string GenerateQuickSearchCriteria(string input)
        {
            // An empty search gives empty criteria rather than a filter that matches everything.
            if (string.IsNullOrEmpty(input))
                return string.Empty;
            input = EscapeLikeValue(input);
            StringBuilder criteria = new StringBuilder();
            foreach (string column in defaultVisibleCols)
            {
                if (criteria.Length > 0)
                    criteria.Append(" OR ");
                // Input "hp" gives "DRIVER_NAME like '*hp*' OR DRIVER_VERSION like '*hp*' OR ..."
                // for each default column, after EscapeLikeValue.
                criteria.Append(column).Append(" like '*").Append(input).Append("*'");
            }
            return criteria.ToString();
        }

        protected override string GetSelectionString(int selectionCount, int totalCount)
        {
            // The resource text takes the selected count as {0} and the total as {1}.
            return String.Format(ResourceService.GetString("driver_selection_msg"), selectionCount, totalCount);
        }

        protected override string ToolbarPath
        {
            get { return "/Fenvevo/DriverInfoList/Toolbar"; }
        }
    }
}
