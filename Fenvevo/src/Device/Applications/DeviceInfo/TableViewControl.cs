/*
 * Shows rows read through a callback in a grid: a status icon chosen by a per-row group number
 * comes first, then the given text columns, with their headers and status texts looked up in a
 * resource table. The grid binds to a private copy of the rows. Reload refills that copy in place
 * when the control becomes visible, a named event fires, or the manager view selects a quick view,
 * and it restores the selection by key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Workbench;
using ICSharpCode.Core;

namespace Fenvevo.Device.Applications.DeviceInfo
{
    /// <summary>
    /// A list view over a table of the device or account data: the rows keyed by one column, the
    /// given columns shown with their headers from a string table (the column name in lower case),
    /// a status icon (blank placeholders, one per status group) and the status texts translated.
    /// The rows are read again when one of the given events is fired, and when the view is shown.
    /// </summary>
    internal class TableViewControl : ManagerViewControl
    {
        public const string StatusImage = "STATUS_IMAGE";
        /// <summary>
        /// Six blank 16x16 images, one per status group; the group callback's result indexes this
        /// array directly.
        /// </summary>
        static readonly Image[] statusImages = Enumerable.Range(0, 6).Select(i => (Image)new Bitmap(16, 16)).ToArray();
        readonly string keyColumn;
        readonly string[] columns;
        readonly string toolbarPath;
        readonly ResourceManager headers;
        readonly Func<DataTable> read;
        readonly Func<DataRow, int> statusGroup;

        public TableViewControl(string keyColumn, string[] columns, string toolbarPath, string contextMenuPath, ResourceManager headers,
            Func<DataTable> read, Func<DataRow, int> statusGroup, params string[] events)
        {
            this.keyColumn = keyColumn;
            // The stored list puts the status image column first, but the constructor below uses
            // the parameter, so sorting and text columns use only the given names.
            this.columns = new[] { StatusImage }.Concat(columns).ToArray();
            this.toolbarPath = toolbarPath;
            this.headers = headers;
            this.read = read;
            this.statusGroup = statusGroup;
            DataTable table = read().Copy();
            // Sorts by the first given column, e.g. DISPLAY_NAME for the Devices tab; an empty
            // column array throws here.
            table.DefaultView.Sort = columns[0];
            // Without this the grid would add a column for every table column, not just those
            // listed.
            dgvListView.AutoGenerateColumns = false;
            dgvListView.Columns.Add(new DataGridViewImageColumn { Name = StatusImage, HeaderText = "", Width = 25 });
            foreach (string name in columns)
                dgvListView.Columns.Add(new DataGridViewTextBoxColumn { Name = name, DataPropertyName = name, HeaderText = Header(name), Width = 110 });
            foreach (DataGridViewColumn column in dgvListView.Columns)
                column.HeaderCell.ContextMenuStrip = cmsHeader;
            dgvListView.DataSource = table;
            dgvListView.ContextMenuStrip = MenuService.CreateContextMenu(this, contextMenuPath);
            VisibleChanged += delegate { if (Visible) Reload(); };
            foreach (string name in events)
                EventManagerFactory.GetEventManager().AddHandler(name, delegate
                {
                    // Events can fire before the control has a window handle, which BeginInvoke
                    // needs; such events are skipped, and the posted Reload runs later on the
                    // control's thread.
                    if (IsHandleCreated)
                        BeginInvoke((MethodInvoker)Reload);
                });
        }

        public DataTable Table
        {
            get { return (DataTable)dgvListView.DataSource; }
        }

        /// <summary>Reads the rows again, keeping the filter and the selection.</summary>
        public void Reload()
        {
            List<string> selected = GetSelectedItemIds();
            // Refilling the bound table instead of replacing it keeps the grid's columns, sort and
            // filter; MissingSchemaAction.Ignore drops columns the bound table lacks.
            Table.Rows.Clear();
            Table.Merge(read(), false, MissingSchemaAction.Ignore);
            Table.AcceptChanges();
            // The rows are new objects, so the selection is restored by key.
            SetSelectedItems(selected);
            ShowSelectionString();
        }

        string Header(string column)
        {
            // GetString gives null for a missing name: IP_ADDRESS is looked up as ip_address and
            // falls back to IP_ADDRESS.
            return headers.GetString(column.ToLower()) ?? column;
        }

        protected override bool IsColumnHideable(string name)
        {
            return name != StatusImage && columns.Contains(name);
        }

        protected override string ToolbarPath
        {
            get { return toolbarPath; }
        }

        /// <summary>The row key first (a counter report reads it), then the shown columns.</summary>
        public override string ViewColumns
        {
            // E.g. key DEVICE_ID with base DISPLAY_NAME;DEVICE_ID gives DEVICE_ID;DISPLAY_NAME, as
            // Distinct drops the repeated key.
            get { return string.Join(";", new[] { keyColumn }.Concat(base.ViewColumns.Split(';')).Distinct()); }
        }

        protected override string GenerateManualViewCriteria(string data)
        {
            // E.g. data a;b gives DEVICE_ID = 'a' OR DEVICE_ID = 'b', each id passed through
            // AddEscape; empty data still yields one clause for an empty key.
            return string.Join(" OR ", data.Split(';').Select(id => keyColumn + " = '" + AddEscape(id) + "'"));
        }

        protected override string GenerateQuickSearchCriteria(string input)
        {
            if (string.IsNullOrEmpty(input))
                return string.Empty;
            // Only string-typed columns of the bound table are searched, so the status image
            // column is skipped; with no such column the result is empty.
            return string.Join(" OR ", columns.Where(c => Table.Columns.Contains(c) && Table.Columns[c].DataType == typeof(string))
                .Select(c => c + " LIKE '*" + EscapeLikeValue(input) + "*'"));
        }

        protected override void dgvListView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // A negative row index is the header row, which has no bound row.
            if (e.RowIndex < 0)
                return;
            string name = dgvListView.Columns[e.ColumnIndex].Name;
            DataRow row = ((DataRowView)dgvListView.Rows[e.RowIndex].DataBoundItem).Row;
            // Status texts are looked up lower-cased with spaces as underscores, e.g. Not Ready as
            // not_ready, and are kept as they are when no entry exists.
            if (name == StatusImage)
                e.Value = statusImages[statusGroup(row)];
            else if (name.EndsWith("_STATUS") && e.Value is string)
                e.Value = headers.GetString(((string)e.Value).ToLower().Replace(' ', '_')) ?? e.Value;
        }

        public override List<string> GetSelectedItemIds()
        {
            // Keys are the key column's values as text, so a DBNull key becomes an empty string.
            return dgvListView.SelectedRows.Cast<DataGridViewRow>().Select(Key).ToList();
        }

        public override void SetSelectedItems(List<string> ids)
        {
            foreach (DataGridViewRow row in dgvListView.Rows)
                row.Selected = ids.Contains(Key(row));
        }

        public override List<string> GetAllItemIds()
        {
            return dgvListView.Rows.Cast<DataGridViewRow>().Select(Key).ToList();
        }

        string Key(DataGridViewRow row)
        {
            return ((DataRowView)row.DataBoundItem).Row[keyColumn].ToString();
        }

        protected override string GetSelectionString(int selectionCount, int totalCount)
        {
            return string.Format("{0} of {1} selected", selectionCount, totalCount);
        }
    }

    /// <summary>A manager view showing a TableViewControl; its quick views keep the rows' keys.</summary>
    public abstract class TableManagerView : ManagerView
    {
        static readonly Image blank = new Bitmap(16, 16);

        /// <summary>The rows the view shows (before its filter).</summary>
        public DataTable Table
        {
            get { return ((TableViewControl)control).Table; }
        }

        /// <summary>Reads the rows again.</summary>
        public void Reload()
        {
            ((TableViewControl)control).Reload();
        }

        public override Image ManualViewImage
        {
            get { return blank; }
        }

        public override Image DynamicViewImage
        {
            get { return blank; }
        }

        public override Image DefaultViewImage
        {
            get { return blank; }
        }

        /// <summary>Reads the rows again and shows those of the quick view.</summary>
        public override void Select(Properties quickViewProperties)
        {
            // Reload runs first so that the quick view is applied to freshly read rows.
            Reload();
            base.Select(quickViewProperties);
            control.ShowView(quickViewProperties);
        }

        public override bool IsRemoveFromViewEnabled
        {
            // False unless a quick view is selected and it is a manual one.
            get { return WorkbenchForm.Instance.SelectedQuickView != null && WorkbenchForm.Instance.SelectedQuickView.Type == QuickView.Manual; }
        }
    }
}
