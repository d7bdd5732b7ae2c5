/*
 * Lists the scheduled host discovery jobs in a read-only grid and lets the user add, edit and
 * delete them or open the excluded-hosts dialog. RefreshData reads
 * DiscoveryController.Instance.ScheduledJobs.ScheduledDiscoveryList, turns each DiscoveryParam
 * into a ShedulersGridData row with localized mode, detail and schedule text, and binds the rows
 * through a sortable ShedulerBindingList. Each row stores its position in that job list as Index,
 * and the Delete and Properties handlers read it back from the indexCol cell to find the job.
 * Every change is followed by RefreshData, so those positions match the list again. Sorting on the
 * Schedule column orders rows by the parsed cron fields rather than by the displayed text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using log4net;

using Fenvevo.Core.Services.Scheduler;
using Fenvevo.Core.Workbench;

using Fenvevo.Host.Services.HostDiscovery;
using Fenvevo.Host.Applications.HostInfo.Gui;
using ICSharpCode.Core;

namespace Fenvevo.Host.Applications.HostDiscoveryApp.Gui
{
    public partial class ScheduledDiscoveryDialog : Form
    {
        /// <summary>
        /// Row model for the grid. The designer columns bind to DiscoveryMode, Details, Schedule
        /// and Index by DataPropertyName, and Parameters keeps the source job so that sorting can
        /// re-read its cron expression.
        /// </summary>
        private class ShedulersGridData
        {
            private string discoveryMode;
            private string details;
            private string schedule;
            private DiscoveryParam parameters;
            private int index;

            public string DiscoveryMode
            {
                get { return this.discoveryMode; }
                set { this.discoveryMode = value; }
            }
            public string Details
            {
                get { return this.details; }
                set { this.details = value; }
            }
            public string Schedule
            {
                get { return this.schedule; }
                set { this.schedule = value; }
            }
            public DiscoveryParam Parameters
            {
                get { return this.parameters; }
                set { this.parameters = value; }
            }
            public int Index
            {
                get { return this.index; }
                set { this.index = value; }
            }

            /// <summary>
            /// Declaration order matters: the Schedule sort compares these values first, so
            /// ascending order puts Unknown before Daily, Weekly and Monthly.
            /// </summary>
            internal enum SheduleMode
            {
                Unknown = 0,
                Daily = 1,
                Weekly = 2,
                Monthly = 3
            }

            /// <summary>
            /// Uses the same tests as the schedule text in RefreshData. A day of week other than
            /// "?" means weekly. Otherwise, a day of month that is neither "?" nor "*" means
            /// monthly, and anything else is daily. A null Parameters or a cron string that throws
            /// gives Unknown.
            /// </summary>
            public SheduleMode GetSheduleMode()
            {
                SheduleMode mode;

                if (this.parameters == null)
                {
                    mode = SheduleMode.Unknown;
                }
                else
                {
                    try
                    {
                        CronSchedule schedule = new CronSchedule(parameters.Schedule);

                        if (!schedule.GetSelectedDayOfWeek().Equals("?"))
                        {
                            mode = SheduleMode.Weekly;
                        }
                        else
                        {
                            if ((!schedule.GetSelectedDayOfMonth().Equals("?")) && (!schedule.GetSelectedDayOfMonth().Equals("*")))
                            {
                                mode = SheduleMode.Monthly;
                            }
                            else
                            {
                                mode = SheduleMode.Daily;
                            }
                        }
                    }
                    catch
                    {
                        mode = SheduleMode.Unknown;
                    }
                }
                return mode;
            }
        }

        private static ILog log = LogManager.GetLogger("fenvevo.log");
        /// <summary>
        /// Index 0 is Sunday. RefreshData subtracts one from the cron day-of-week number before it
        /// indexes this array, so 1 selects Sunday and 7 selects Saturday.
        /// </summary>
        private string[] weekdays = new string[] {  ResourceService.GetString("sunday"),
                                                    ResourceService.GetString("monday"),
                                                    ResourceService.GetString("tuesday"),
                                                    ResourceService.GetString("wednesday"),
                                                    ResourceService.GetString("thursday"),
                                                    ResourceService.GetString("friday"),
                                                    ResourceService.GetString("saturday")};
        public ScheduledDiscoveryDialog()
        {
            InitializeComponent();
            // Fills the grid before the button is measured. The button sizing does not depend on
            // the data.
            RefreshData();

            // Resize and repositioning excluded host button
            Graphics graph = this.CreateGraphics();
            try
            {
                int padding = 15;
                SizeF size = graph.MeasureString(this.btnExcludedHost.Text, this.btnExcludedHost.Font);
                // The button is widened to fit its localized text plus 15 pixels on each side. For
                // example, text measured at 80.3 pixels gives 81 + 30 = 111.
                this.btnExcludedHost.Width = (int)Math.Ceiling(size.Width) + padding * 2;
            }
            finally
            {
                graph.Dispose();
            }
            // After the width changes, the button is moved so that its right edge stays 6 pixels
            // left of the Close button.
            this.btnExcludedHost.Left = this.btnClose.Left - this.btnExcludedHost.Width - 6;
        }

        /// <summary>
        /// Rebuilds the whole data source from the controller's scheduled job list each time it
        /// runs, so Index values are always renumbered 0, 1, 2 and so on in list order.
        /// </summary>
        private void RefreshData()
        {
            ShedulerBindingList<ShedulersGridData> shedulersGridDataList = new ShedulerBindingList<ShedulersGridData>();
            Cursor.Current = Cursors.WaitCursor;

            // With auto-generation off, only the four designer columns appear. Otherwise every
            // public property, including Parameters, would get a column.
            dgvData.AutoGenerateColumns = false;
            try
            {
                // Counts the jobs in list order. It becomes each row's Index, which is how the
                // button handlers map a selected row back to its job even after the grid has been
                // sorted.
                int rowIndex = 0;
                // Add the values to table's row
                foreach (DiscoveryParam parameters in DiscoveryController.Instance.ScheduledJobs.ScheduledDiscoveryList)
                {
                    string mode = "";
                    string detail = "";
                    string strSchedule = "";

                    if (parameters.DiscoveryMode == DiscoveryModes.Domain)
                    {
                        mode = ResourceService.GetString("mode_domain");
                    }
                    else if (parameters.DiscoveryMode == DiscoveryModes.AD)
                    {
                        mode = ResourceService.GetString("mode_ad");
                        // An empty or null AD group is shown with the localized root-group label.
                        detail = String.IsNullOrEmpty(parameters.SelectedAdGroup) ? ResourceService.GetString("root_group") : parameters.SelectedAdGroup;
                    }
                    else if (parameters.DiscoveryMode == DiscoveryModes.IpRange)
                    {
                        mode = ResourceService.GetString("mode_ip_range");
                        StringBuilder strBuilder = new StringBuilder();
                        // IpRangeList is read as consecutive start/end pairs. For example, four
                        // entries a, b, c, d give "a-b c-d ".
                        for (int startIndex = 0; startIndex < parameters.IpRangeList.Count; startIndex += 2)
                        {
                            strBuilder.Append(parameters.IpRangeList[startIndex] + "-" + parameters.IpRangeList[startIndex + 1] + " ");
                        }
                        detail = strBuilder.ToString();
                    }
                    else
                    {
                        mode = ResourceService.GetString("mode_ip");
                        StringBuilder strBuilder = new StringBuilder();
                        foreach (object ip in parameters.IpAddressList)
                        {
                            strBuilder.Append(ip.ToString() + " ");
                        }
                        detail = strBuilder.ToString();
                    }
                    
                    // build schedule text
                    CronSchedule schedule = new CronSchedule(parameters.Schedule);
                    // The date part is fixed and unused. Only the hour and minute parsed from the
                    // cron expression matter, because ToShortTimeString formats just the time.
                    DateTime dtmp = new DateTime(2009, 7, 31, int.Parse(schedule.GetSelectedHour()), int.Parse(schedule.GetSelectedMinute()), 0);

                    if (!schedule.GetSelectedDayOfWeek().Equals("?"))
                    {
                        // The cron day-of-week is 1-based while the weekdays array is 0-based. For
                        // example, "2" gives index 1, the Monday string.
                        int dow = int.Parse(schedule.GetSelectedDayOfWeek()) - 1;
                        strSchedule = String.Format(ResourceService.GetString("start_weekly"), weekdays[dow], dtmp.ToShortTimeString());
                    }
                    else if ((!schedule.GetSelectedDayOfMonth().Equals("?")) && (!schedule.GetSelectedDayOfMonth().Equals("*")))
                    {
                        // An "L" day of month is shown with the localized "last" word. Any other
                        // value is shown as the raw day string.
                        string scheduleDate = (schedule.GetSelectedDayOfMonth().Equals("L")) ?
                                              ResourceService.GetString("last")
                                              :
                                              schedule.GetSelectedDayOfMonth();
                        strSchedule = String.Format(ResourceService.GetString("start_monthly"), scheduleDate, dtmp.ToShortTimeString());
                    }
                    else
                    {
                        strSchedule = String.Format(ResourceService.GetString("start_daily"), dtmp.ToShortTimeString());
                    }

                    ShedulersGridData shedulerGridData = new ShedulersGridData();
                    shedulerGridData.DiscoveryMode = mode;
                    shedulerGridData.Details = detail;
                    shedulerGridData.Schedule = strSchedule;
                    shedulerGridData.Index = rowIndex;
                    shedulerGridData.Parameters = parameters;
                    shedulersGridDataList.Add(shedulerGridData);

                    rowIndex++;
                }
            }
            catch (Exception e)
            {
                // Any exception while a job is converted stops the loop here and is only logged.
                // The rows built before it are still bound below.
                log.Debug("ScheduledDiscoveryDialog.RefreshData: Global Exception.Message" + e.Message);
                log.Debug("ScheduledDiscoveryDialog.RefreshData: Global Exception.StackTrace" + e.StackTrace);
            }
            // Binding after the catch means a failure still shows a partial list. Selecting the
            // first row raises SelectionChanged, which enables Delete and Properties.
            dgvData.DataSource = shedulersGridDataList;
            if (shedulersGridDataList.Count != 0)
                dgvData.Rows[0].Selected = true;
            Cursor.Current = Cursors.Default;
        }

        #region UI events

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Close ends the modal dialog; disposing it here left its owner disabled under Mono.
            this.Close();
        }

        private void btnExcludedHost_Click(object sender, EventArgs e)
        {
            ExcludedHostsDialog dialog = new ExcludedHostsDialog();
            dialog.ShowDialog();
            // The job list is not re-read here. Only the button states are updated.
            ResetButtons();
        }

        private void btnProperties_Click(object sender, EventArgs e)
        {
            if (this.dgvData.SelectedRows.Count > 0)
            {
                // indexCol holds the job's position from the last RefreshData, not the grid row
                // number, so this lookup stays correct when the grid has been sorted.
                int selectedIndex = int.Parse(this.dgvData.SelectedRows[0].Cells["indexCol"].Value.ToString());
                DiscoveryWizard wizard = new DiscoveryWizard(DiscoveryController.Instance.ScheduledJobs.ScheduledDiscoveryList[selectedIndex]);
                wizard.ShowDialog();
                // Refreshes after the wizard closes so that any edits to the job show in the grid.
                RefreshData();
            }
            ResetButtons();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (this.dgvData.SelectedRows.Count > 0)
            {
                int selectedIndex = int.Parse(this.dgvData.SelectedRows[0].Cells["indexCol"].Value.ToString());
                // Deleting shifts the positions of later jobs, so the RefreshData that follows is
                // needed to renumber every row's Index before the next lookup.
                DiscoveryController.Instance.ScheduledJobs.DeleteScheduledDiscovery(selectedIndex);
                RefreshData();
            }
            ResetButtons();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The grid is rebuilt after the wizard closes so that a newly scheduled job appears.
            DiscoveryWizard wizard = new DiscoveryWizard(true);
            wizard.ShowDialog();
            RefreshData();
            ResetButtons();
        }

        private void ResetButtons()
        {
            // Both buttons act on the first selected row, so they are enabled only while at least
            // one row is selected.
            this.btnDelete.Enabled = (this.dgvData.SelectedRows.Count > 0);
            this.btnProperties.Enabled = (this.dgvData.SelectedRows.Count > 0);
        }

        private void ScheduledDiscoveryDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the help file at a fixed topic page and uses a new Form as the owner rather
            // than this dialog.
            Help.ShowHelp(new Form(), WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic, @"75955.html");
        }

        private void dgvData_SelectionChanged(object sender, EventArgs e)
        {
            ResetButtons();
        }

        #endregion UI events

        /// <summary>
        /// BindingList whose sort overrides let the DataGridView sort when a column header is
        /// clicked. Comparison uses reflection on the property named by the column's descriptor.
        /// </summary>
        internal class ShedulerBindingList<T> : BindingList<T>
        {
            private PropertyDescriptor propertyDescriptor;
            private ListSortDirection listSortDirection;
            private bool isSorted;

            protected override bool SupportsSortingCore
            {
                get { return true; }
            }
            protected override bool IsSortedCore
            {
                get { return this.isSorted; }
            }
            protected override PropertyDescriptor SortPropertyCore
            {
                get { return this.propertyDescriptor; }
            }
            protected override ListSortDirection SortDirectionCore
            {
                get { return this.listSortDirection; }
            }

            protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
            {
                // A BindingList created with the default constructor wraps a List<T>, which is why
                // the cast yields a list that can be sorted in place.
                List<T> itemList = this.Items as List<T>;

                itemList.Sort(
                    (t1, t2) =>
                    {
                        // Records the property, direction and sorted flag that the
                        // SortPropertyCore, SortDirectionCore and IsSortedCore overrides report
                        // back to the grid.
                        this.propertyDescriptor = prop;
                        this.listSortDirection = direction;
                        this.isSorted = true;

                        // Every comparison result is multiplied by this value, so descending order
                        // simply negates the ascending result.
                        int sortDirection = (direction == ListSortDirection.Ascending) ? 1 : -1;
                        PropertyInfo propertyInfo = typeof(T).GetProperty(prop.Name);

                        object o1 = propertyInfo.GetValue(t1, null);
                        object o2 = propertyInfo.GetValue(t2, null);

                        // The schedule text is localized and formatted, so it would not sort by
                        // when a job runs. Instead rows are compared by mode, then by day, then by
                        // time of day.
                        if(prop.Name == "Schedule")
                        {
                            try
                            {
                                ShedulersGridData shedulersGridData1 = (t1 as ShedulersGridData);
                                ShedulersGridData shedulersGridData2 = (t2 as ShedulersGridData);

                                ShedulersGridData.SheduleMode mode1 = shedulersGridData1.GetSheduleMode();
                                ShedulersGridData.SheduleMode mode2 = shedulersGridData2.GetSheduleMode();

                                CronSchedule schedule1 = new CronSchedule(shedulersGridData1.Parameters.Schedule);
                                CronSchedule schedule2 = new CronSchedule(shedulersGridData2.Parameters.Schedule);

                                int compare = mode1.CompareTo(mode2);
                                if (compare != 0)
                                    return sortDirection * compare;

                                switch (mode1)
                                {
                                    case ShedulersGridData.SheduleMode.Daily:
                                        break;
                                    case ShedulersGridData.SheduleMode.Weekly:
                                        {
                                            // Weekday numbers are compared as strings. For the
                                            // single-digit values 1 to 7 this gives the same order
                                            // as a numeric comparison.
                                            int compare1 = schedule1.GetSelectedDayOfWeek().CompareTo(schedule2.GetSelectedDayOfWeek());
                                            if (compare1 != 0)
                                                return sortDirection * compare1;
                                        }
                                        break;
                                    case ShedulersGridData.SheduleMode.Monthly:
                                        {
													int scheduleDate1 = 0;
													int scheduleDate2 = 0;
													// A day that does not parse, such as "L" for the
													// last day, becomes 32 so that it sorts after any
													// numeric day from 1 to 31.
													if (!int.TryParse(schedule1.GetSelectedDayOfMonth(), out scheduleDate1)) scheduleDate1 = 32;
													if (!int.TryParse(schedule2.GetSelectedDayOfMonth(), out scheduleDate2)) scheduleDate2 = 32;
													int compare1 = scheduleDate1.CompareTo(scheduleDate2);
                                            if (compare1 != 0)
                                                return sortDirection * compare1;
                                        }
                                        break;
                                }

                                // Uses a fixed date so that only hour and minute decide the order
                                // when mode and day are equal. Daily jobs reach this step
                                // directly.
                                DateTime time1 = new DateTime(1900, 1, 1, int.Parse(schedule1.GetSelectedHour()), int.Parse(schedule1.GetSelectedMinute()), 0);
                                DateTime time2 = new DateTime(1900, 1, 1, int.Parse(schedule2.GetSelectedHour()), int.Parse(schedule2.GetSelectedMinute()), 0);

                                return sortDirection * time1.CompareTo(time2);
                            }
                            catch ( Exception e)
                            {
                                // A cron string that fails to parse is logged and treated as equal
                                // to the other row, so the sort goes on.
                                ScheduledDiscoveryDialog.log.Error("SchedulerViewer.ApplySortCore: Error", e);
                                return 0;
                            }
                        }
                        else
                        {
                            // Other columns use the values' own IComparable ordering.
                            IComparable comparRow1 = o1 as IComparable;

                            if (comparRow1 != null)
                            {
                                return sortDirection * comparRow1.CompareTo(o2);
                            }
                            else
                            {
                                comparRow1 = o2 as IComparable;

                                if (comparRow1 != null)
                                {
                                    // When only the second value is comparable, the comparison
                                    // runs the other way round and the result is negated so the
                                    // order stays consistent. If neither value is comparable, the
                                    // two rows count as equal.
                                    return -1 * sortDirection * comparRow1.CompareTo(o1);
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                        }
                    }
                );

                // A Reset notification makes the bound grid re-read every row in the new order.
                this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }
    }
}
