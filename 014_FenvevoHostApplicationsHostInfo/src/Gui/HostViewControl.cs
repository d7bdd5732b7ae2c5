/*
 * Shows the host list in a grid bound to HostInfoManager's host view data, giving it localized
 * headers, a hidden STATUS column and an added image column whose icon is drawn from STATUS. The
 * base view control gets its default visible columns, widths and hideable rules from here, along
 * with filter strings for manual and quick search. It also maps row selection to and from host
 * names. While cells are formatted, IP_ADDRESS_FOR_SORT shows the IP_ADDRESS text, and export
 * swaps those hidden-key columns back to columns with real data.
 */
using log4net;
using ICSharpCode.Core;
using Fenvevo.Core.Common.Gui;
using Fenvevo.Core.Workbench;
using Fenvevo.Host.Data.HostInfoData;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Fenvevo.Host.Applications.HostInfo.Gui
{
    internal class HostViewControl : BaseViewControl 
    {
        public const string COL_STATUS_IMAGE = "STATUS_IMAGE";       
        /// <summary>
        /// Seven names here and seven widths in defaultColSizes, in the same order, so
        /// COL_STATUS_IMAGE gets 25 (matching the width SetupColumns gives it) and HOST_NAME gets
        /// 150.
        /// </summary>
        private string[] defaultVisibleCols = { COL_STATUS_IMAGE, "HOST_NAME", "IP_ADDRESS_FOR_SORT", "OS_INFO", 
            "BIT_TYPE", "MAC_ADDRESS", "MEMORY" };
        private int[] defaultColSizes = { 25, 150, 120, 200, 100, 160, 150 };
        private ILog logger = LogManager.GetLogger("fenvevo.log"); 

        public HostViewControl()
        {
            // Binding comes first because SetupColumns and RestoreDefaultColumns look up the grid
            // columns by data field name, and those columns exist only after the data source is
            // set.
            this.dgvListView.DataSource = HostInfoManager.Instance.GetHostViewData();
            this.SetupContextMenus();
            this.SetupColumns();

            // make sure that the device view is restored to intial Visible/Size state
            // in case the user managed to change it 
            this.RestoreDefaultColumns();
        }

        private void SetupColumns()
        {
            // set the column header text
            this.dgvListView.Columns["HOST_NAME"].HeaderText = ResourceService.GetString("host_name");            
            this.dgvListView.Columns["IP_ADDRESS_FOR_SORT"].HeaderText = ResourceService.GetString("ip_address");
            this.dgvListView.Columns["IP_ADDRESS"].HeaderText = ResourceService.GetString("ip_address");
            this.dgvListView.Columns["OS_INFO"].HeaderText = ResourceService.GetString("os_info");
            this.dgvListView.Columns["BIT_TYPE"].HeaderText = ResourceService.GetString("bit_type");
            this.dgvListView.Columns["MAC_ADDRESS"].HeaderText = ResourceService.GetString("mac_address");  
            this.dgvListView.Columns["MEMORY"].HeaderText = ResourceService.GetString("memory_header");
            // STATUS stays in the grid, hidden, because dgvListView_CellFormatting reads each
            // row's STATUS value to pick the status icon.
            this.dgvListView.Columns["STATUS"].HeaderText = "";

            // hide the status column
            this.dgvListView.Columns["STATUS"].Visible = false;

            // create the Status Image column
            DataGridViewImageColumn statusImageColumn = new DataGridViewImageColumn();
            statusImageColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            statusImageColumn.ImageLayout = DataGridViewImageCellLayout.Normal;
            statusImageColumn.Name = COL_STATUS_IMAGE;
            // The image column is added after the bound columns, so DisplayIndex 0 is set next to
            // move it to the left edge on screen.
            this.dgvListView.Columns.Add(statusImageColumn);
            statusImageColumn.DisplayIndex = 0;
            statusImageColumn.Width = 25;
            statusImageColumn.Resizable = DataGridViewTriState.False;
            statusImageColumn.HeaderText = "";

            // setup the columns context menus
            foreach (DataGridViewColumn column in this.dgvListView.Columns)
            {
                // The image column was added before this loop, so its header gets cmsHeader too.
                column.HeaderCell.ContextMenuStrip = this.cmsHeader;
            }
        }

        protected override string[] GetDefaultVisibleColumns()
        {
            return this.defaultVisibleCols;
        }

        protected override int[] GetDefaultVisibleColumnSizes()
        {
            return this.defaultColSizes;
        }

        /// <summary>
        /// COL_STATUS_IMAGE can never be hidden, and any column outside defaultVisibleCols, such as
        /// IP_ADDRESS or STATUS, also returns false.
        /// </summary>
        protected override bool IsColumnHideable(string name)
        {
            // not hideable
            if (name.Equals(COL_STATUS_IMAGE))
                return false;

            // if a name in default visible columns return true
            else
            {
                foreach (string col in this.defaultVisibleCols)
                {
                    if (name.Equals(col))
                        return true;
                }

                // or false if not found
                return false;
            }
        }

        /// <summary>
        /// Turns a semicolon-separated list of host names into an OR of equality tests. For example
        /// "a;o'b" gives HOST_NAME = 'a' OR HOST_NAME = 'o''b'. An empty string splits into one
        /// empty value and gives HOST_NAME = ''.
        /// </summary>
        protected override string GenerateManualViewCriteria(string data)
        {
            string toSplit = (string)data;
            string[] values = toSplit.Split(';');

            StringBuilder strBuild = new StringBuilder();

            foreach (string val in values)
            {
                if (strBuild.Length > 0)
                    strBuild.Append(" OR ");

                // Doubling each single quote keeps a name such as o'b inside its quoted literal.
                strBuild.Append("HOST_NAME")
                    .Append(" = '").Append(val.Replace("'", "''")).Append("'");
            }

            return strBuild.ToString();
        }

        private void SetupContextMenus()
        {
            ContextMenuStrip cMenu = ICSharpCode.Core.MenuService.CreateContextMenu(this, "/Fenvevo/HostInfoList/ContextMenu");
            cMenu.BackColor = System.Drawing.Color.White;
            this.dgvListView.ContextMenuStrip = cMenu;
        }

        // --------------------------------------------------------------------
        #region Methods needed for toolbar support

        protected override void dgvListView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The base formatting runs first, and this code then replaces e.Value only for the two
            // columns it handles.
            base.dgvListView_CellFormatting(sender, e);

            try
            {
                // strStatus stays empty for every column except the status image, so other cells
                // get the localized form of an empty string as their tooltip.
                String strStatus = String.Empty;
                if (this.dgvListView.Columns[e.ColumnIndex].Name == COL_STATUS_IMAGE)
                {
                    Object status = this.dgvListView.Rows[e.RowIndex].Cells["STATUS"].Value;
                    strStatus = status.ToString();
                    // A STATUS value that is exactly "Connected" gets the ready icon. Any other
                    // value gets the not-on-network icon. A null value throws in ToString above
                    // and is swallowed by the catch, so the cell is left as the base formatted it.
                    if (status.Equals("Connected"))
                        e.Value = Fenvevo.Host.Applications.HostInfo.Resources.ImageResource.StatusReadyOk;
                    else
                        e.Value = Fenvevo.Host.Applications.HostInfo.Resources.ImageResource.StatusNotOnNetwork;
                }
                else if (this.dgvListView.Columns[e.ColumnIndex].Name == "IP_ADDRESS_FOR_SORT")
                {
                    // The grid sorts this column by its own hidden key, but the cell shows the
                    // plain IP_ADDRESS text.
                    e.Value = this.dgvListView.Rows[e.RowIndex].Cells["IP_ADDRESS"].Value;
                }

                // add tool tip for status 
                DataGridViewCell cell = this.dgvListView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                cell.ToolTipText = Fenvevo.Device.Applications.CommonDeviceProperties.LocalizeManager.Instance.getLocalized(strStatus);
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Gets the collection of selected host names.
        /// </summary>
        /// <returns>List of strings that contain the selected host names.</returns>
        public override List<String> GetSelectedItemIds()
        {
            List<String> hostNames = new List<String>();

            foreach (DataGridViewRow currRow in this.dgvListView.SelectedRows)
            {
                // Names come in SelectedRows order, and a row whose HOST_NAME is null throws here.
                hostNames.Add(currRow.Cells["HOST_NAME"].Value.ToString());
            }

            return hostNames;
        }

        /// <summary>
        /// Sets the row selections based on a collection of any matching hostnames or keys.  
        /// </summary>
        /// <param name="ids">List of strings that contain host names or keys.</param>
        public override void SetSelectedItems(List<String> ids)
        {
            if (ids == null)
            {
                logger.Debug("HostViewControl.SetSelectedItems ids collection is null");
                return;
            }

            try
            {
                foreach (DataGridViewRow currRow in this.dgvListView.Rows)
                {
                    if (currRow.Cells["HOST_NAME"].Value != null)
                    {
                        // Each row with a host name is set to either selected or not, so rows
                        // missing from ids lose any earlier selection. Rows with a null HOST_NAME
                        // keep their state.
                        currRow.Selected = ids.Contains(currRow.Cells["HOST_NAME"].Value.ToString());
                    }
                }
            }
            catch (System.Exception ex)
            {
                logger.Debug("HostViewControl.SetSelectedItems caught exception: ", ex);
            }
        }

        /// <summary>
        /// Used by find for the Select All list.
        /// </summary>
        /// <returns></returns>
        public override List<String> GetAllItemIds()
        {
            List<String> list = new List<string>();

            foreach (DataGridViewRow currRow in this.dgvListView.Rows)
            {
                // Every grid row is included, not just the filtered or visible ones the user
                // picked.
                list.Add(currRow.Cells["HOST_NAME"].Value.ToString());
            }
            return list;
        }

        protected override string GenerateQuickSearchCriteria(string input)
        {
            // Null or empty input gives no criteria.
            if (input == null || input.Length <= 0)
                return string.Empty;

            // cleanup non escaped single quotes so they don't
            // cause SQL errors; C Sharp single quote odd I know
            input = EscapeLikeValue(input);

            // For input ab this builds HOST_NAME like '*ab*' OR IP_ADDRESS like '*ab*' and so on
            // across five columns. MEMORY is not searched, and the search uses IP_ADDRESS rather
            // than the sort key column.
            return new StringBuilder()
                    .Append("HOST_NAME")
                    .Append(" like ").Append("'*").Append(input).Append("*'")
                .Append(" OR ")
                    .Append("IP_ADDRESS")
                    .Append(" like ").Append("'*").Append(input).Append("*'")
                .Append(" OR ")
                    .Append("OS_INFO")
                    .Append(" like ").Append("'*").Append(input).Append("*'")
                .Append(" OR ")
                    .Append("BIT_TYPE")
                    .Append(" like ").Append("'*").Append(input).Append("*'")
                .Append(" OR ")
                    .Append("MAC_ADDRESS")
                    .Append(" like ").Append("'*").Append(input).Append("*'").ToString();
        }

        protected override string GetSelectionString(int selectionCount, int totalCount)
        {
            // The localized message gets the selection count as argument 0 and the total count as
            // argument 1.
            return String.Format(ResourceService.GetString("host_selection_msg"), selectionCount, totalCount);
        }

        protected override string ToolbarPath
        {
            // This add-in tree path shares its /Fenvevo/HostInfoList prefix with the context menu
            // path used in SetupContextMenus.
            get { return "/Fenvevo/HostInfoList/Toolbar"; }
        }

        protected override List<string> GetExportViewColumns()
        {
            // Position 0 is taken to be the status image column, which holds no cell data, so it
            // is exported as STATUS. An empty list from the base would throw here.
            List<string> list = base.GetExportViewColumns();
            // had to replace the first column with 
            // a column that has real data
            list[0] = "STATUS";

            // go through and replace secondary key with primary IP Address key
            for (int i = 0; i < list.Count; i++)
            {
                // The export writes the readable IP address in place of its sort key.
                if (list[i].Equals("IP_ADDRESS_FOR_SORT"))
                    list[i] = "IP_ADDRESS";
            }
            return list;
        }

        #endregion

    }
}
