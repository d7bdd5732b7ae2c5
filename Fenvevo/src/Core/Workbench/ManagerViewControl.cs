using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.Core;
using Fenvevo.Device.Applications.CommonDeviceProperties;

namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// Base of the manager views' list controls: a grid over one of the workspace's tables, the view's
    /// toolbar from the add-in tree with a quick filter, the selection text, and a header menu that
    /// shows and hides columns. The rows shown are those of the quick view's criteria and the
    /// quick filter.
    /// </summary>
    internal class ManagerViewControl : UserControl
    {
        protected DataGridView dgvListView = new ListGrid();
        protected ContextMenuStrip cmsHeader = new ContextMenuStrip();
        readonly ToolStrip toolStrip = new ToolStrip();
        readonly ToolStripTextBox txbQuickSearch = new ToolStripTextBox();
        readonly StatusStrip statusStrip = new StatusStrip();
        readonly ToolStripStatusLabel lblSelection = new ToolStripStatusLabel();
        string viewCriteria = string.Empty;
        string searchCriteria = string.Empty;
        readonly Dictionary<string, DataGridViewColumn> removedColumns = new Dictionary<string, DataGridViewColumn>();
        readonly ToolTip cellToolTip = new ToolTip();

        public ManagerViewControl()
        {
            dgvListView.Dock = DockStyle.Fill;
            dgvListView.ColumnRemoved += (sender, e) => removedColumns[e.Column.Name] = e.Column;
            dgvListView.DataBindingComplete += delegate { RestoreColumns(); };
            dgvListView.ReadOnly = true;
            dgvListView.AllowUserToAddRows = false;
            dgvListView.AllowUserToDeleteRows = false;
            dgvListView.RowHeadersVisible = false;
            dgvListView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvListView.BackgroundColor = Color.White;
            dgvListView.CellFormatting += dgvListView_CellFormatting;
            dgvListView.SelectionChanged += delegate { ShowSelectionString(); };
            dgvListView.MouseDown += dgvListView_MouseDown;
            dgvListView.CellMouseEnter += dgvListView_CellMouseEnter;
            dgvListView.CellMouseLeave += delegate { cellToolTip.Hide(dgvListView); };
            cmsHeader.Opening += cmsHeader_Opening;
            // the overflow drop-down closes before the chosen command runs (Mono's stays open over its dialogs)
            toolStrip.OverflowButton.DropDown.ItemClicked += delegate { toolStrip.OverflowButton.DropDown.Close(); };
            txbQuickSearch.Name = "QuickSearch";
            txbQuickSearch.TextChanged += delegate { ApplyFilter(); };
            txbQuickSearch.TextBox.MinimumSize = new Size(150, 0);
            txbQuickSearch.ToolTipText = "Filter";
            statusStrip.Items.Add(lblSelection);
            statusStrip.SizingGrip = false;
            Controls.Add(dgvListView);
            Controls.Add(toolStrip);
            Controls.Add(statusStrip);
        }

        /// <summary>The id a manual quick view keeps this view's items under.</summary>
        public string ViewId { get; set; }

        public int TotalCount
        {
            get { return dgvListView.Rows.Count; }
        }

        public int SelectedCount
        {
            get { return dgvListView.SelectedRows.Count; }
        }

        /// <summary>The view's quick filter text.</summary>
        public string QuickSearchText
        {
            get { return txbQuickSearch.Text; }
            set { txbQuickSearch.Text = value; }
        }

        /// <summary>A filter expression of the rows (the search of a view that doesn't search its data itself).</summary>
        public string SearchCriteria
        {
            get { return searchCriteria; }
            set
            {
                searchCriteria = value ?? string.Empty;
                ApplyFilter();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            toolStrip.Items.Add(txbQuickSearch);
            toolStrip.Items.Add(new ToolStripSeparator());
            MenuService.AddItemsToMenu(toolStrip.Items, this, ToolbarPath);
            Application.Idle += UpdateToolbar;
            ShowSelectionString();
        }

        protected override void Dispose(bool disposing)
        {
            Application.Idle -= UpdateToolbar;
            base.Dispose(disposing);
        }

        void UpdateToolbar(object sender, EventArgs e)
        {
            if (Visible)
                MenuService.UpdateStatus(toolStrip.Items);
        }

        /// <summary>
        /// Gives the columns that binding made anew (as Mono's grid does when it is shown) the
        /// header, visibility, width and order the view set up on those it removed.
        /// </summary>
        void RestoreColumns()
        {
            List<DataGridViewColumn> restored = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn column in dgvListView.Columns)
            {
                DataGridViewColumn old;
                if (column.DataPropertyName.Length > 0 && removedColumns.TryGetValue(column.Name, out old) && old != column)
                {
                    column.HeaderText = old.HeaderText;
                    column.Visible = old.Visible;
                    column.Width = old.Width;
                    column.HeaderCell.ContextMenuStrip = old.HeaderCell.ContextMenuStrip;
                    restored.Add(column);
                }
            }
            restored.Sort((a, b) => removedColumns[a.Name].DisplayIndex.CompareTo(removedColumns[b.Name].DisplayIndex));
            foreach (DataGridViewColumn column in restored)
                column.DisplayIndex = Math.Min(removedColumns[column.Name].DisplayIndex, dgvListView.Columns.Count - 1);
            removedColumns.Clear();
        }

        /// <summary>Shows the rows of a quick view: a manual one's items, or all rows.</summary>
        public void ShowView(Properties properties)
        {
            viewCriteria = properties != null && ViewId != null && properties.Contains(ViewId)
                ? GenerateManualViewCriteria(properties[ViewId]) : string.Empty;
            ApplyFilter();
        }

        void ApplyFilter()
        {
            DataTable table = dgvListView.DataSource as DataTable;
            if (table == null)
                return;
            List<string> filters = new List<string>();
            foreach (string filter in new string[] { viewCriteria, searchCriteria, GenerateQuickSearchCriteria(txbQuickSearch.Text) })
                if (filter.Length > 0)
                    filters.Add("(" + filter + ")");
            table.DefaultView.RowFilter = string.Join(" AND ", filters.ToArray());
            ShowSelectionString();
        }

        public void ShowSelectionString()
        {
            lblSelection.Text = GetSelectionString(dgvListView.SelectedRows.Count, dgvListView.Rows.Count);
        }

        /// <summary>Shows the default columns only, in their order and sizes.</summary>
        public void RestoreDefaultColumns()
        {
            string[] names = GetDefaultVisibleColumns();
            int[] sizes = GetDefaultVisibleColumnSizes();
            foreach (DataGridViewColumn column in dgvListView.Columns)
                column.Visible = Array.IndexOf(names, column.Name) >= 0;
            for (int i = 0; i < names.Length; i++)
            {
                DataGridViewColumn column = dgvListView.Columns[names[i]];
                if (column != null)
                {
                    column.DisplayIndex = i;
                    column.Width = sizes[i];
                }
            }
        }

        /// <summary>Escapes a value for a LIKE filter of the grid's rows.</summary>
        protected string EscapeLikeValue(string value)
        {
            return ConvertHelper.EscapeLikeValue(value);
        }

        /// <summary>Escapes a value for an equality filter of the grid's rows.</summary>
        protected string AddEscape(string value)
        {
            return value.Replace("'", "''");
        }

        protected virtual string[] GetDefaultVisibleColumns()
        {
            return new string[0];
        }

        protected virtual int[] GetDefaultVisibleColumnSizes()
        {
            return new int[0];
        }

        protected virtual bool IsColumnHideable(string name)
        {
            return false;
        }

        protected virtual string GenerateManualViewCriteria(string data)
        {
            return string.Empty;
        }

        protected virtual string GenerateQuickSearchCriteria(string input)
        {
            return string.Empty;
        }

        protected virtual void dgvListView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
        }

        public virtual List<string> GetSelectedItemIds()
        {
            return new List<string>();
        }

        public virtual void SetSelectedItems(List<string> ids)
        {
        }

        public virtual List<string> GetAllItemIds()
        {
            return new List<string>();
        }

        protected virtual string GetSelectionString(int selectionCount, int totalCount)
        {
            return string.Empty;
        }

        protected virtual string ToolbarPath
        {
            get { return string.Empty; }
        }

        /// <summary>The shown columns, in their display order.</summary>
        protected virtual List<string> GetExportViewColumns()
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn column in dgvListView.Columns)
                if (column.Visible)
                    columns.Add(column);
            columns.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));
            return columns.ConvertAll(column => column.Name);
        }

        /// <summary>The columns a quick view keeps: the shown data columns in display order, ';'-separated.</summary>
        public virtual string ViewColumns
        {
            get { return string.Join(";", GetExportViewColumns().FindAll(name => dgvListView.Columns[name].DataPropertyName.Length > 0)); }
        }

        /// <summary>The rows' order, as a DataView sorts them.</summary>
        public string SortColumn
        {
            get { return dgvListView.DataSource is DataTable ? ((DataTable)dgvListView.DataSource).DefaultView.Sort : string.Empty; }
        }

        /// <summary>The rows the grid shows, in its order, with the export columns.</summary>
        public DataTable GetExportViewTable()
        {
            List<string> names = GetExportViewColumns();
            DataTable table = new DataTable("Row");
            foreach (string name in names)
                table.Columns.Add(name);
            foreach (DataGridViewRow row in dgvListView.Rows)
            {
                DataRow exported = table.NewRow();
                foreach (string name in names)
                    exported[name] = row.Cells[name].Value;
                table.Rows.Add(exported);
            }
            return table;
        }

        /// <summary>A right click selects the row under the mouse, as the context menu acts on the selection.</summary>
        void dgvListView_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = dgvListView.HitTest(e.X, e.Y);
            if (e.Button == MouseButtons.Right && hit.RowIndex >= 0 && !dgvListView.Rows[hit.RowIndex].Selected)
            {
                dgvListView.ClearSelection();
                dgvListView.Rows[hit.RowIndex].Selected = true;
            }
        }

        /// <summary>A grid that keeps its selection at a right click on a selected row (Mono's selects the clicked row alone).</summary>
        class ListGrid : DataGridView
        {
            protected override void OnMouseDown(MouseEventArgs e)
            {
                HitTestInfo hit = HitTest(e.X, e.Y);
                if (e.Button != MouseButtons.Right || hit.RowIndex < 0 || !Rows[hit.RowIndex].Selected)
                    base.OnMouseDown(e);
            }
        }

        /// <summary>Mono's grid shows a cell's ToolTipText for no cell: it is shown here, below the pointer.</summary>
        void dgvListView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && dgvListView[e.ColumnIndex, e.RowIndex].ToolTipText != "")
                cellToolTip.Show(dgvListView[e.ColumnIndex, e.RowIndex].ToolTipText, dgvListView, dgvListView.PointToClient(Cursor.Position + new Size(0, 20)), cellToolTip.AutoPopDelay);
        }

        void cmsHeader_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            cmsHeader.Items.Clear();
            foreach (DataGridViewColumn column in dgvListView.Columns)
            {
                if (!IsColumnHideable(column.Name))
                    continue;
                ToolStripMenuItem item = new ToolStripMenuItem(column.HeaderText);
                item.Checked = column.Visible;
                DataGridViewColumn toggled = column;
                item.Click += delegate { toggled.Visible = !toggled.Visible; };
                cmsHeader.Items.Add(item);
            }
            e.Cancel = cmsHeader.Items.Count == 0;
        }
    }
}
