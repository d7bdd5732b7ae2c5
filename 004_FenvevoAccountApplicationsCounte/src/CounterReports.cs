/*
 * Shows the counter report settings from ReportMemoryDB as a grid of numbered slots, up to
 * maxReports of them, and lets the user edit, reset or remove the selected reports. Each filled
 * row carries its ReportSettingsValue in Tag, and empty slots carry null. Selection handling, the
 * report lists and the enabling of buttons all depend on that Tag. The constructor fills the grid
 * and subscribes to report insert/update and delete events, and each event rebuilds the whole grid
 * on the form's thread through Invoke. Edits made through CounterReportSettings rewrite the row's
 * cells in place, then reschedule the export through ExportData and persist the report through
 * ReportMemoryDB.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Fenvevo.Account.Applications.CounterReport.Data;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;

namespace Fenvevo.Account.Applications.CounterReport
{
    public class CounterReports : Form
    {
        /// <summary>
        /// Number of slot rows UpdateDisplay iterates; reports stored past this index are never
        /// shown or editable here.
        /// </summary>
        public const int maxReports = 5;

        /// <summary>
        /// Logger instance for Account.CounterReport subsystem
        /// </summary>
        public static log4net.ILog logger = log4net.LogManager.GetLogger("fenvevo.log");

        
        /// <summary>
        /// InitializeComponent must run before UpdateDisplay because the grid and its columns are
        /// created there. The handlers are registered after the first fill, and both events go to
        /// the same full rebuild.
        /// </summary>
        public CounterReports()
        {
            InitializeComponent();

            #region GUI

            WindowManager.SetFormIcon(this);
            WindowManager.Instance().CenterFormTo(this, Fenvevo.Core.Workbench.WorkbenchForm.Instance);
            UpdateDisplay();
            IEventManager eventManager = EventManagerFactory.GetEventManager();
            
            eventManager.AddHandler("EVENT_COUNTER_REPORT_DATA_INSERT_UPDATE_REPORT", OnCounterReportsDataChagned);
            eventManager.AddHandler("EVENT_COUNTER_REPORT_DATA_DELETE_REPORT", OnCounterReportsDataChagned);

            #endregion
        }

        #region Properties

       

        /// <summary>
        /// Collects only tagged rows from the current selection, so selected empty slots add
        /// nothing. A row whose Tag check throws is logged at debug level and skipped rather than
        /// failing the whole list.
        /// </summary>
        List<ReportSettingsValue> SelectedReports
        {
            get
            {
                List<ReportSettingsValue> results = new List<ReportSettingsValue>();
                foreach (DataGridViewRow r in dGVCounterReports.SelectedRows)
                {
                    try
                    {
                        if (r.Tag is ReportSettingsValue)
                        {
                            results.Add((ReportSettingsValue)r.Tag);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (logger.IsDebugEnabled) logger.Debug("CounterReports.SelectedReports() " + ex.Message);
                    }
                }
                return results;
            }
        }

        /// <summary>
        /// Every tagged row in grid order; its count is the total shown in lblCount.
        /// </summary>
        List<ReportSettingsValue> Reports
        {
            get
            {
                List<ReportSettingsValue> results = new List<ReportSettingsValue>();
                foreach (DataGridViewRow r in dGVCounterReports.Rows)
                {
                    try
                    {
                        if (r.Tag is ReportSettingsValue)
                        {
                            results.Add((ReportSettingsValue)r.Tag);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (logger.IsDebugEnabled) logger.Debug("CounterReports.SelectedReports() " + ex.Message);
                    }
                }
                return results;
            }
        }

        #endregion

        #region Data Events

        /// <summary>
        /// Invoke runs the rebuild on the form's UI thread and waits for it. The IsDisposed check
        /// keeps a closed dialog from being invoked. Any exception, including one from a form
        /// disposed after that check, is only logged.
        /// </summary>
        private void OnCounterReportsDataChagned(object sender, GlobalEventArgs e)
        {
            try
            {
                if (logger.IsDebugEnabled)
                    logger.Debug("AccountDevices.OnAccountDevicesDataChagned() " + e.EventType);

                if (!this.IsDisposed)
                    this.Invoke(new GlobalEventHandler(UpdateDisplay), new object[] { sender, e });
            }
            catch (Exception ex)
            {
                logger.Debug("AccountInfo.MainForm.OnAccountInfoDataChagned()", ex);
            }
        }

        /// <summary>
        /// Adapter with the GlobalEventHandler signature so Invoke can reach the parameterless
        /// UpdateDisplay; sender and args are ignored.
        /// </summary>
        private void UpdateDisplay(object sender, GlobalEventArgs e)
        {
            UpdateDisplay();
        }

        #endregion

        #region Component

        /// <summary>
        /// Owns the context menu strip and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tLPanel;
        private System.Windows.Forms.Panel pnlData;
        private System.Windows.Forms.DataGridView dGVCounterReports;
        private System.Windows.Forms.Panel pnlManagement;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.Button btRemove;
        private System.Windows.Forms.Button btSettings;
        private System.Windows.Forms.ContextMenuStrip cMSCounterReports;
        private System.Windows.Forms.ToolStripMenuItem tSMISettings;
        private System.Windows.Forms.ToolStripSeparator tSSeparator;
        private System.Windows.Forms.ToolStripMenuItem tSMIResetCounters;
        private System.Windows.Forms.ToolStripMenuItem tSMIRemoveReport;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn tBCId;
        private System.Windows.Forms.DataGridViewTextBoxColumn tbCReportName;
        private System.Windows.Forms.DataGridViewTextBoxColumn tBCView;
        private System.Windows.Forms.DataGridViewTextBoxColumn tBCSchedule;
        private System.Windows.Forms.DataGridViewTextBoxColumn tBCAutoReset;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the container is disposed here; child controls are released by the base Form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column order set here (slot number, name, view, schedule, auto-reset) fixes the cell
        /// indexes 0 to 4 that ShowReportSettings and RemoveReports write to.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CounterReports));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tLPanel = new System.Windows.Forms.TableLayoutPanel();
            this.pnlData = new System.Windows.Forms.Panel();
            this.dGVCounterReports = new System.Windows.Forms.DataGridView();
            this.tBCId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tbCReportName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tBCView = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tBCSchedule = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tBCAutoReset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlManagement = new System.Windows.Forms.Panel();
            this.lblCount = new System.Windows.Forms.Label();
            this.btClose = new System.Windows.Forms.Button();
            this.btRemove = new System.Windows.Forms.Button();
            this.btSettings = new System.Windows.Forms.Button();
            this.cMSCounterReports = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tSMISettings = new System.Windows.Forms.ToolStripMenuItem();
            this.tSSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tSMIResetCounters = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMIRemoveReport = new System.Windows.Forms.ToolStripMenuItem();
            this.tLPanel.SuspendLayout();
            this.pnlData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dGVCounterReports)).BeginInit();
            this.pnlManagement.SuspendLayout();
            this.cMSCounterReports.SuspendLayout();
            this.SuspendLayout();
            // 
            // tLPanel
            // 
            resources.ApplyResources(this.tLPanel, "tLPanel");
            this.tLPanel.Controls.Add(this.pnlData, 0, 0);
            this.tLPanel.Controls.Add(this.pnlManagement, 0, 1);
            this.tLPanel.Name = "tLPanel";
            // 
            // pnlData
            // 
            this.pnlData.Controls.Add(this.dGVCounterReports);
            resources.ApplyResources(this.pnlData, "pnlData");
            this.pnlData.Name = "pnlData";
            // 
            // dGVCounterReports
            // 
            this.dGVCounterReports.AllowUserToAddRows = false;
            this.dGVCounterReports.AllowUserToDeleteRows = false;
            this.dGVCounterReports.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(2);
            this.dGVCounterReports.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dGVCounterReports.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dGVCounterReports.BackgroundColor = System.Drawing.Color.White;
            this.dGVCounterReports.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dGVCounterReports.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dGVCounterReports.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dGVCounterReports.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.tBCId,
            this.tbCReportName,
            this.tBCView,
            this.tBCSchedule,
            this.tBCAutoReset});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dGVCounterReports.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.dGVCounterReports, "dGVCounterReports");
            this.dGVCounterReports.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dGVCounterReports.GridColor = System.Drawing.Color.LightGray;
            this.dGVCounterReports.Name = "dGVCounterReports";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dGVCounterReports.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dGVCounterReports.RowHeadersVisible = false;
            this.dGVCounterReports.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle5.Padding = new System.Windows.Forms.Padding(2);
            this.dGVCounterReports.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dGVCounterReports.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dGVCounterReports.ShowCellErrors = false;
            this.dGVCounterReports.ShowEditingIcon = false;
            this.dGVCounterReports.ShowRowErrors = false;
            this.dGVCounterReports.StandardTab = true;
            this.dGVCounterReports.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dGVCounterReports_CellMouseClick);
            this.dGVCounterReports.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dGVCounterReports_MouseClick);
            this.dGVCounterReports.SelectionChanged += new System.EventHandler(this.dGVCounterReports_SelectionChanged);
            // 
            // tBCId
            // 
            this.tBCId.FillWeight = 25.38071F;
            resources.ApplyResources(this.tBCId, "tBCId");
            this.tBCId.Name = "tBCId";
            this.tBCId.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.tBCId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // tbCReportName
            // 
            this.tbCReportName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.tbCReportName.FillWeight = 118.6548F;
            resources.ApplyResources(this.tbCReportName, "tbCReportName");
            this.tbCReportName.Name = "tbCReportName";
            this.tbCReportName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // tBCView
            // 
            this.tBCView.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.tBCView.FillWeight = 118.6548F;
            resources.ApplyResources(this.tBCView, "tBCView");
            this.tBCView.Name = "tBCView";
            this.tBCView.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // tBCSchedule
            // 
            this.tBCSchedule.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.tBCSchedule.FillWeight = 118.6548F;
            resources.ApplyResources(this.tBCSchedule, "tBCSchedule");
            this.tBCSchedule.Name = "tBCSchedule";
            this.tBCSchedule.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // tBCAutoReset
            // 
            this.tBCAutoReset.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.tBCAutoReset.FillWeight = 118.6548F;
            resources.ApplyResources(this.tBCAutoReset, "tBCAutoReset");
            this.tBCAutoReset.Name = "tBCAutoReset";
            this.tBCAutoReset.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // pnlManagement
            // 
            this.pnlManagement.Controls.Add(this.lblCount);
            this.pnlManagement.Controls.Add(this.btClose);
            this.pnlManagement.Controls.Add(this.btRemove);
            this.pnlManagement.Controls.Add(this.btSettings);
            resources.ApplyResources(this.pnlManagement, "pnlManagement");
            this.pnlManagement.Name = "pnlManagement";
            // 
            // lblCount
            // 
            resources.ApplyResources(this.lblCount, "lblCount");
            this.lblCount.Name = "lblCount";
            // 
            // btClose
            // 
            resources.ApplyResources(this.btClose, "btClose");
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.Name = "btClose";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // btRemove
            // 
            resources.ApplyResources(this.btRemove, "btRemove");
            this.btRemove.Name = "btRemove";
            this.btRemove.UseVisualStyleBackColor = true;
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // btSettings
            // 
            resources.ApplyResources(this.btSettings, "btSettings");
            this.btSettings.Name = "btSettings";
            this.btSettings.UseVisualStyleBackColor = true;
            this.btSettings.Click += new System.EventHandler(this.btSettings_Click);
            // 
            // cMSCounterReports
            // 
            this.cMSCounterReports.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMISettings,
            this.tSSeparator,
            this.tSMIResetCounters,
            this.tSMIRemoveReport});
            this.cMSCounterReports.Name = "contextMenuStrip1";
            resources.ApplyResources(this.cMSCounterReports, "cMSCounterReports");
            // 
            // tSMISettings
            // 
            this.tSMISettings.Name = "tSMISettings";
            resources.ApplyResources(this.tSMISettings, "tSMISettings");
            this.tSMISettings.Click += new System.EventHandler(this.tSMISettings_Click);
            // 
            // tSSeparator
            // 
            this.tSSeparator.Name = "tSSeparator";
            resources.ApplyResources(this.tSSeparator, "tSSeparator");
            // 
            // tSMIResetCounters
            // 
            this.tSMIResetCounters.Name = "tSMIResetCounters";
            resources.ApplyResources(this.tSMIResetCounters, "tSMIResetCounters");
            this.tSMIResetCounters.Click += new System.EventHandler(this.tSMIResetCounters_Click);
            // 
            // tSMIRemoveReport
            // 
            this.tSMIRemoveReport.Name = "tSMIRemoveReport";
            resources.ApplyResources(this.tSMIRemoveReport, "tSMIRemoveReport");
            this.tSMIRemoveReport.Click += new System.EventHandler(this.tSMIRemoveReport_Click);
            // 
            // CounterReports
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btClose;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tLPanel);
            this.MaximizeBox = false;
            this.Name = "CounterReports";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CounterReports_HelpRequested);
            this.tLPanel.ResumeLayout(false);
            this.pnlData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dGVCounterReports)).EndInit();
            this.pnlManagement.ResumeLayout(false);
            this.pnlManagement.PerformLayout();
            this.cMSCounterReports.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region UpdateControls EventHanlder

        /// <summary>
        /// Rebuilds the selected list on each read, so it reflects the grid at the moment of the
        /// call.
        /// </summary>
        internal int SelectedReportsCount
        {
            get { return SelectedReports.Count; }
        }

        /// <summary>
        /// Walks all rows on each read; used by UpdateControls for the total.
        /// </summary>
        internal int ReportsCount
        {
            get { return Reports.Count; }
        }
       
        /// <summary>
        /// Settings needs exactly one selected row, while remove and reset accept one or more. With
        /// 2 of 3 reports selected, for example, Settings is disabled, the other actions are
        /// enabled, and lblCount is formatted with 2 and 3.
        /// </summary>
        void UpdateControls()
        {
            btSettings.Enabled = tSMISettings.Enabled = dGVCounterReports.SelectedRows.Count == 1;
            btRemove.Enabled =
            tSMIRemoveReport.Enabled =
            tSMIResetCounters.Enabled = (dGVCounterReports.SelectedRows.Count > 0) ? true : false;
            // The selected figure comes from the grid's own selection, which
            // dGVCounterReports_SelectionChanged keeps limited to tagged rows.
            lblCount.Text = string.Format(LocalizeManager.GetLocalized("selected_reports"), dGVCounterReports.SelectedRows.Count, ReportsCount);
        }
        #endregion

        void UpdateDisplay()
        {
            // Untagged rows are not selected again by dGVCounterReports_SelectionChanged, so the
            // cleared rows leave no selection behind (Mono's grid then fails on the next Add).
            foreach (DataGridViewRow r in dGVCounterReports.Rows)
                r.Tag = null;
            dGVCounterReports.ClearSelection();
            dGVCounterReports.Rows.Clear();

            // Row values are built in column order: slot number first, then four data cells.
            List<object> row = null;
            List<ReportSettingsValue> reports = ReportMemoryDB.GetReports();
            // With 3 stored reports, for example, rows 1 to 3 are filled and tagged, and rows 4
            // and 5 are blank with a null Tag.
            for (int i = 0; i < maxReports; i++)
            {
                row = new List<object>();
                row.Add((i + 1).ToString());

                if (i < reports.Count)
                {
                    ReportSettingsValue report = (ReportSettingsValue)reports[i];
                    // A null entry adds no row at all, so its slot number is missing from the
                    // grid.
                    if (report == null)
                        continue;

                    row.Add(report.ReportName);
                    row.Add(ReportSettingsValue.GetViewName(report.ReportId));

                    string period = null;
                    // A mode other than the three handled leaves period null and the schedule cell
                    // blank.
                    switch (report.ReportMode)
                    {
                        case CounterReportMode.Daily:
                            period = string.Format(LocalizeManager.GetLocalized("day_interval"), LocalizeManager.GetLocalized("day"), report.Time.TimeOfDay.ToString());
                            break;
                        case CounterReportMode.Weekly:
                            period = string.Format(LocalizeManager.GetLocalized("week_interval"), LocalizeManager.GetLocalized(report.WeekDay.ToString()), report.Time.TimeOfDay.ToString());
                            break;
                        case CounterReportMode.Monthly:

                            // MonthDay 32 selects the last-day-of-month wording in the
                            // day_interval format. Otherwise MonthDay 15 at 08:30, for example,
                            // fills month_interval with 15 and "08:30:00".
                            if ((report.MonthDay == 32))
                                period = string.Format(LocalizeManager.GetLocalized("day_interval"), LocalizeManager.GetLocalized("last_day_of_the_month"), report.Time.TimeOfDay.ToString());
                            else
                                period = string.Format(LocalizeManager.GetLocalized("month_interval"), report.MonthDay, report.Time.TimeOfDay.ToString());
                            break;
                    }

                    row.Add(period);
                    row.Add(report.AutomaticReset ? LocalizeManager.GetLocalized("Yes") : LocalizeManager.GetLocalized("No"));

                    dGVCounterReports.Rows.Add(row.ToArray());
                    // The row just added is the last one (a null report above adds none).
                    dGVCounterReports.Rows[dGVCounterReports.Rows.Count - 1].Tag = report;

                }
                else
                {
                    // Four nulls keep the row as wide as the five columns, so only the slot number
                    // is shown.
                    row.Add(null);
                    row.Add(null);
                    row.Add(null);
                    row.Add(null);
                    dGVCounterReports.Rows.Add(row.ToArray());
                    dGVCounterReports.Rows[dGVCounterReports.Rows.Count - 1].Tag = null;
                }
            }
            // Called after the rebuild so the buttons and count match the new rows and selection.
            UpdateControls();
        }

        #region Events

        void tSMISettings_Click(object sender, EventArgs e)
        {
            ShowReportSettings();
        }

        /// <summary>
        /// Right-to-left UI cultures get right-aligned RTL reading options on the confirmation.
        /// Cancel stops here, and OK resets counters for every selected tagged report without
        /// rebuilding the grid.
        /// </summary>
        void tSMIResetCounters_Click(object sender, EventArgs e)
        {
            if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                if (MessageBox.Show(LocalizeManager.GetLocalized("resetMess"), LocalizeManager.GetLocalized("warning"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) == DialogResult.Cancel)
                    return;
            }
            else
            {
                if (MessageBox.Show(LocalizeManager.GetLocalized("resetMess"), LocalizeManager.GetLocalized("warning"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    return;
            }
            ExportData.ResetCounters(SelectedReports);
        }

        void tSMIRemoveReport_Click(object sender, EventArgs e)
        {
            RemoveReports();
        }

        void btSettings_Click(object sender, EventArgs e)
        {
            ShowReportSettings();
        }

        /// <summary>
        /// Edits only the first selected row. After OK, the cells are refilled from the report
        /// object's current fields, then the export schedule is updated before the settings are
        /// saved. The dialog is closed on either result, and failures are logged at error level.
        /// </summary>
        private void ShowReportSettings()
        {
            try
            {
                // Guards the menu and button path when nothing is selected.
                if (dGVCounterReports.SelectedRows.Count < 1)
                    return;

                DataGridViewRow dataGridViewRow = dGVCounterReports.SelectedRows[0];
                if (dataGridViewRow.Tag is ReportSettingsValue)
                {
                    ReportSettingsValue report = (ReportSettingsValue)dGVCounterReports.SelectedRows[0].Tag;

                    CounterReportSettings settings = new CounterReportSettings(report);

                    if (settings.ShowDialog() == DialogResult.OK)
                    {
                        // Cell indexes follow the designer column order; cell 0, the slot number,
                        // is left unchanged.
                        dataGridViewRow.Cells[1].Value = report.ReportName;
                        dataGridViewRow.Cells[2].Value = ReportSettingsValue.GetViewName(report.ReportId); 

                        string period = null;

                        switch (report.ReportMode)
                        {
                            case CounterReportMode.Daily:
                                period = string.Format(LocalizeManager.GetLocalized("day_interval"), LocalizeManager.GetLocalized("day"), report.Time.TimeOfDay.ToString());
                                break;
                            case CounterReportMode.Weekly:
                                period = string.Format(LocalizeManager.GetLocalized("week_interval"), LocalizeManager.GetLocalized(report.WeekDay.ToString()), report.Time.TimeOfDay.ToString());
                                break;
                            case CounterReportMode.Monthly:
                                if (report.MonthDay == 32)
                                    period = string.Format(LocalizeManager.GetLocalized("day_interval"), LocalizeManager.GetLocalized("last_day_of_the_month"), report.Time.TimeOfDay.ToString());
                                else
                                    period = string.Format(LocalizeManager.GetLocalized("month_interval"), report.MonthDay, report.Time.TimeOfDay.ToString());
                                break;
                        }

                        dataGridViewRow.Cells[3].Value = period;
                        dataGridViewRow.Cells[4].Value = report.AutomaticReset ? LocalizeManager.GetLocalized("Yes") : LocalizeManager.GetLocalized("No");
                        ExportData.UpdateSchedule(report);
                        ReportMemoryDB.SaveReportSettings(report);
                    }
                    settings.Close();
                }
            }
            catch (Exception ex)
            {
                if (logger.IsErrorEnabled) logger.Error("CounterReports.ShowReportSettings", ex);
            }
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            RemoveReports();
        }

        /// <summary>
        /// For each selected tagged row, stops its export, deletes its settings and blanks cells 1
        /// to 4, keeping the slot number. An exception ends the loop, so later rows stay untouched,
        /// and it is logged.
        /// </summary>
        void RemoveReports()
        {
            try
            {
                foreach (DataGridViewRow r in dGVCounterReports.SelectedRows)
                {
                    if (r.Tag is ReportSettingsValue)
                    {
                        ReportSettingsValue selectedReport = (ReportSettingsValue)r.Tag;

                        ExportData.Stop(selectedReport.ReportId);
                        ReportMemoryDB.DeleteReportSettings(selectedReport.ReportId);

                        r.Cells[1].Value = null;
                        r.Cells[2].Value = null;
                        r.Cells[3].Value = null;
                        r.Cells[4].Value = null;
                    }
                }
            }
            catch (Exception ex)
            {
                if (logger.IsErrorEnabled) logger.Error("CounterReports.RemoveReports", ex);
            }
        }

        /// <summary>
        /// Keeps the selection on tagged rows only by deselecting any empty slot.
        /// </summary>
        private void dGVCounterReports_SelectionChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow r in dGVCounterReports.SelectedRows)
            {
                r.Selected = r.Tag is ReportSettingsValue ? true : false;
            }

            // When no tagged row remains selected, selects the first tagged row. The Count check
            // stops it after one, and with no reports at all nothing is selected.
            if (dGVCounterReports.SelectedRows.Count == 0)
            {
                foreach (DataGridViewRow r in dGVCounterReports.Rows)
                {
                    if (r.Tag is ReportSettingsValue && dGVCounterReports.SelectedRows.Count < 1)
                        r.Selected = true;
                }
            }

            // Refreshes button states and the count after the selection has been corrected.
            UpdateControls();
        }
        #endregion

        /// <summary>
        /// Right-clicking a data row keeps the current selection if the row is already in it, so
        /// the context menu acts on all selected rows. Otherwise the selection is replaced by that
        /// row. RowIndex -1 is the header row.
        /// </summary>
        void dGVCounterReports_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex == -1 || e.Button != MouseButtons.Right)
                return;

            foreach (DataGridViewRow r in dGVCounterReports.SelectedRows)
            {
                if (r.Index == e.RowIndex)
                    return;
            }

            foreach (DataGridViewRow r in dGVCounterReports.SelectedRows)
            {
                r.Selected = false;
            }

            dGVCounterReports.Rows[e.RowIndex].Selected = true;
        }

        /// <summary>
        /// Sets OK, so closing through this button, or with Escape since it is the CancelButton,
        /// ends the dialog with OK.
        /// </summary>
        void btClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Opens the context menu at the screen cursor only for right clicks below the column
        /// headers.
        /// </summary>
        private void dGVCounterReports_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.Location.Y > dGVCounterReports.ColumnHeadersHeight)
                cMSCounterReports.Show(Cursor.Position);
        }

        #endregion

        /// <summary>
        /// F1 opens a fixed topic in the workbench help file, passing a new Form as the help
        /// parent.
        /// </summary>
        private void CounterReports_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(new Form(), Fenvevo.Core.Workbench.WorkbenchForm.Instance.HelpFilePath,
                             HelpNavigator.Topic, "66222.html");
        }
    }
}
