/*
 * Manages the scheduled counter report jobs and builds their attachments. Start walks the reports
 * returned by ReportMemoryDB. For any report whose date has passed, it moves the next-report date
 * one period ahead and saves it. It then schedules a cron job for every report through AddSchedule
 * and shows one summary message for the overdue ones. Stop deletes default-group jobs whose names
 * contain CounterReportSchedule; the single-report overloads and UpdateSchedule act on one report
 * id. Every job runs ReportSendMailJob with the report id in its data map. Because job names carry
 * a tick count, jobs are found by substring rather than by exact name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Globalization;
using System.Text;

using Quartz;
using Quartz.Impl.Matchers;
using System.Linq;

using ICSharpCode.Core;

using log4net;

using Fenvevo.Device.Applications.CommonDeviceProperties;

using Fenvevo.Account.Applications.CounterReport.Data;
using Fenvevo.Core.Services.Scheduler;
using Fenvevo.Core.Services.Messaging;

namespace Fenvevo.Account.Applications.CounterReport
{
    /// <summary>
    /// Class export account info to csv file
    /// </summary>
    public class ExportData
    {
        #region Field(s)

        /// <summary>
        /// One shared log4net logger; most error paths check IsErrorEnabled before writing.
        /// </summary>
        public static log4net.ILog logger = log4net.LogManager.GetLogger("fenvevo.log");
        /// <summary>
        /// The type/table name for accounts.
        /// </summary>
        public const string ACCOUNTS = "Accounts";
        /// <summary>
        /// The type/table name for accounting devices.
        /// </summary>
        public const string ACCOUNTING_DEVICES = "AccountingDevices";

        /// <summary>
        /// {0} is the report id and {1} the tick count at scheduling time, so each call yields a
        /// new name. For example, report abc gives CounterReportSchedule : ReportID abc :
        /// UniqueKey: followed by the ticks. Since the name is never the same twice, the Stop
        /// methods match jobs by substring.
        /// </summary>
        internal static string COUNTER_REPORT_SCHEDULE_NAME = "CounterReportSchedule : ReportID {0} : UniqueKey: {1}";
        #endregion

        #region Method(s)

        /// <summary>
        /// Start CounterReport addin.
        /// </summary>
        public static void Start()
        {
            // Collects one line per overdue report for the summary message; it starts with a
            // newline so the list sits below the message text.
            StringBuilder sbr = new StringBuilder();
            //empty line between title and list of reports
            sbr.Append(Environment.NewLine);

            int startedReportsCount = 0;
            foreach (ReportSettingsValue record in ReportMemoryDB.GetReports())
            {
                // Each report is handled in its own try block, so an error on one report is
                // swallowed and the remaining reports are still scheduled.
                try
                {
                    // Read the reports setting from DB, check whether it is the unsent report
                    if (record.IsUnsentReport())
                    {
                        startedReportsCount++;
                        //add to summary report-name and view name
                        sbr.AppendLine(String.Format(LocalizeManager.GetLocalized("report_view"), record.ReportName, ReportSettingsValue.GetViewName(record.ReportId)));

                        //for old reports we initialize last report field
                        DateTime now = DateTime.Now;
                        // Builds today's date at the report's hour and minute, then moves it one
                        // period ahead. For example, a Time of 08:30 gives tomorrow at 08:30 in
                        // Daily mode, seven days from today at 08:30 in Weekly mode, and the same
                        // day next month at 08:30 in Monthly mode.
                        now = now.Date.AddHours(record.Time.Hour);
                        DateTime scheduledDateTime = now.AddMinutes(record.Time.Minute);
                        switch (record.ReportMode)
                        {
                            case CounterReportMode.Daily:
                                record.LastReport = scheduledDateTime.AddDays(1);
                                break;
                            case CounterReportMode.Weekly:
                                record.LastReport = scheduledDateTime.AddDays(7);
                                break;
                            case CounterReportMode.Monthly:
                                record.LastReport = scheduledDateTime.AddMonths(1);
                                break;
                        }
                        // Saving the new date keeps IsUnsentReport false on the next start until
                        // that date passes.
                        ReportMemoryDB.SaveReportSettings(record);
                    }
                    //start report
                    AddSchedule(record);
                }
                catch (Exception)
                {
                }
            }

            // The message appears only when at least one report was overdue. The singular or
            // plural text is chosen by the count, and the collected list is passed as its format
            // argument.
            if (startedReportsCount > 0)
            {
                String sendingReportSummaryMessage = String.Format(LocalizeManager.GetLocalized(startedReportsCount == 1 ? "singleReport" : "multipleReport"), sbr);
                // Right-to-left UI cultures get a message box with right alignment and
                // right-to-left reading.
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    System.Windows.Forms.MessageBox.Show(sendingReportSummaryMessage, LocalizeManager.GetLocalized("header_counter_reports"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign | System.Windows.Forms.MessageBoxOptions.RtlReading);
                else
                    System.Windows.Forms.MessageBox.Show(sendingReportSummaryMessage, LocalizeManager.GetLocalized("header_counter_reports"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Schedules one stored report by id. An unknown id does nothing, and scheduling errors are
        /// logged rather than thrown.
        /// </summary>
        internal static void Start(string reportID)
        {
            ReportSettingsValue record = ReportMemoryDB.GetReportSettings(reportID);
            if (record == null)
            {
                return;
            }
            try
            {
                AddSchedule(record);
            }
            catch (Exception ex)
            {
                if (logger.IsErrorEnabled) logger.Error("AccountPolling.Start: Caught exception.", ex);
            }
        }

        /// <summary>
        /// This method is to stop CounterReport addin.
        /// </summary>
        public static void Stop()
        {
            try
            {
                // The Quartz calls are asynchronous; .Result and .Wait block until each one
                // finishes, so the method returns only after the deletions complete.
                IScheduler scheduler = SchedulerManagerFactory.GetSchedulerManager().GetDefaultScheduler();
                // Get each job in the default group
                string[] jobNames = scheduler.GetJobKeys(GroupMatcher<JobKey>.GroupEquals(JobKey.DefaultGroup)).Result.Select(key => key.Name).ToArray();
                // Only default-group jobs whose names contain CounterReportSchedule are deleted;
                // other jobs in the group remain.
                foreach (string jobName in jobNames)
                {
                    //stop only the counter report scheduled
                    if (!jobName.Contains("CounterReportSchedule"))
                        continue;
                    logger.DebugFormat("ExportData.Stop: Start to stop schedule-{0}", jobName);
                    scheduler.DeleteJob(new JobKey(jobName)).Wait();
                    logger.DebugFormat("ExportData.Stop: End to stop schedule-{0}", jobName);
                }

            }
            catch (Exception ex)
            {
                if (logger.IsErrorEnabled) logger.Error("AccountPolling.Stop: Caught exception.", ex);
            }
        }

        internal static void Stop(string reportID)
        {
            try
            {
                // Looks for the job whose name holds both the schedule prefix and the given report
                // id.
                IScheduler scheduler = SchedulerManagerFactory.GetSchedulerManager().GetDefaultScheduler();
                // Get each job in the default group
                string[] jobNames = scheduler.GetJobKeys(GroupMatcher<JobKey>.GroupEquals(JobKey.DefaultGroup)).Result.Select(key => key.Name).ToArray();
                foreach (string jobName in jobNames)
                {
                    //stop only the counter report scheduled
                    if (!(jobName.Contains("CounterReportSchedule") && jobName.Contains(reportID)))
                        continue;
                    logger.DebugFormat("ExportData.Stop: Start to stop schedule for reportID-{0}", reportID);
                    scheduler.DeleteJob(new JobKey(jobName)).Wait();
                    logger.DebugFormat("ExportData.Stop: End to stop schedule for reportID-{0}", reportID);
                    // The loop ends at the first match, so one call deletes at most one job.
                    break;
                }
            }
            catch (Exception ex)
            {
                if (logger.IsErrorEnabled) logger.Error("CounterReports.Stop", ex);
            }
        }

        internal static void UpdateSchedule(ReportSettingsValue record)
        {
            // The old job is removed before the new one is added. Otherwise both would stay
            // scheduled, since each job gets its own tick-based name.
            Stop(record.ReportId);
            try
            {
                AddSchedule(record);
            }
            catch (Exception ex)
            {
                if (logger.IsErrorEnabled) logger.Error("CounterReports.UpdateSchedule", ex);
            }
        }

        /// <summary>
        /// Send mail for Counter reports, immediate send all data.
        /// </summary>
        public static void SendDataByReport(string reportId)
        {
            try
            {
                // Register the Job to be scheduled in the JobDataMap
                Hashtable jobProperties = new Hashtable();
                jobProperties.Add("report-id", reportId);
                jobProperties.Add("properties", ExportType.All);

                // Runs ReportSendMailJob once right away under a new tick-based name. It carries
                // the same report-id and properties entries as the cron jobs and leaves the
                // report's cron job in place.
                SchedulerManagerFactory.GetSchedulerManager().ScheduleImmediateJob(string.Format(COUNTER_REPORT_SCHEDULE_NAME, reportId, DateTime.Now.Ticks), typeof(ReportSendMailJob), jobProperties);
            }
            catch (Exception ex)
            {
                if (logger.IsErrorEnabled) logger.Error("AccountPolling.RefreshDevice: Caught exception.", ex);
            }
        }

        /// <summary>
        /// This method adds the scheduled job of the report.
        /// </summary>
        public static void AddSchedule(ReportSettingsValue record)
        {
            // A null record is ignored.
            if (record == null)
                return;

            logger.DebugFormat("ExportData.AddSchedule: Start to add schedule for reportID-{0}", record.ReportId);
            // The trigger fires at the report's hour and minute. Weekly and Monthly modes add a
            // day field below, while Daily sets none.
            CronSchedule cron = new CronSchedule();
            cron.SetSelectedMinute(record.Time.Minute.ToString());
            cron.SetSelectedHour(record.Time.Hour.ToString());

            if (record.ReportMode == CounterReportMode.Weekly)
            {
                // DayOfWeek counts Sunday as 0, while Quartz cron counts it as 1. So Monday (1)
                // becomes "2" and Saturday (6) becomes "7".
                int week = ((int)record.WeekDay) + 1;
                cron.SetSelectedDayOfWeek(week.ToString());
            }
            else if (record.ReportMode == CounterReportMode.Monthly)
            {
                // MonthDay 32 maps to the cron token L, the last day of the month; other values
                // pass through unchanged, e.g. 15 gives "15".
                cron.SetSelectedDayOfMonth(record.MonthDay == 32 ? "L" : record.MonthDay.ToString());
            }

            // Register the Job to be scheduled in the JobDataMap
            Hashtable jobProperties = new Hashtable();
            // ReportSendMailJob receives the report id and the export type All through the job's
            // data map.
            jobProperties.Add("report-id", record.ReportId);
            jobProperties.Add("properties", ExportType.All);
            try
            {
                SchedulerManagerFactory.GetSchedulerManager().ScheduleCronJob(String.Format(COUNTER_REPORT_SCHEDULE_NAME, record.ReportId, DateTime.Now.Ticks), typeof(ReportSendMailJob), jobProperties, cron);
            }
            catch (ObjectAlreadyExistsException ex)
            {
                //as the jobname is changed for each report, below line will never hit.
                logger.Debug("ExportData.AddSchedule: Caught exception.", ex);
                AddSchedule(record);
            }
            logger.DebugFormat("ExportData.AddSchedule: End to add schedule for reportID-{0}", record.ReportId);
        }

        #region report attachment file

        /// <summary>
        /// Prepare report attachment file
        /// </summary>
        /// <param name="dataToWrite"></param>
        /// <param name="record"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool PrepareAttachment(DataTable dataToWrite, ReportSettingsValue record, string filePath)
        {
            // Returns false on null input or on any exception, which is logged. True means the
            // export call returned without throwing.
            if (dataToWrite == null || record == null)
                return false;
            try
            {
                // Maps the report's FileFormat to the export enum by member name, e.g. CSV to the
                // member named CSV. A name the export enum lacks makes Enum.Parse throw, so the
                // method returns false.
                Fenvevo.Account.Applications.AccountInfoExport.Export.ExportType format = (Fenvevo.Account.Applications.AccountInfoExport.Export.ExportType)Enum.Parse(typeof(Fenvevo.Account.Applications.AccountInfoExport.Export.ExportType), record.FileFormat.ToString());
                // Add a new column for extending the csv "Updated" and set default value as current time
                DataColumn updatedColumn = new DataColumn("UPDATED");
                updatedColumn.DataType = typeof(DateTime);
                updatedColumn.AllowDBNull = false;
                updatedColumn.ColumnName = "UPDATED";
                updatedColumn.DefaultValue = DateTime.Now;
                dataToWrite.Columns.Add(updatedColumn);

                // Define column to be exported
                Dictionary<string, string> columnsToExport = new Dictionary<string, string>();

                // Every column except DEVICE_ID and MANAGE is exported in table order. Each is
                // headed by the shared resource string for its lower-cased name, or by the raw
                // name when no such string exists.
                foreach (DataColumn dc in dataToWrite.Columns)
                {
                    if (dc.ColumnName == "DEVICE_ID" ||
                        dc.ColumnName == "MANAGE")
                    {
                        continue;
                    }
                    //translate header, as the views show it
                    columnsToExport.Add(dc.ColumnName, Fenvevo.Account.Applications.AccountInfo.AccountInfo.Instance.CommonResources.GetString(dc.ColumnName.ToLower()) ?? dc.ColumnName);
                }
                // Export, either to csv or xml file
                Fenvevo.Account.Applications.AccountInfoExport.Export.Instance.ExportToFile(format, filePath, new System.Collections.ArrayList(dataToWrite.Rows), columnsToExport, record.ReportName);

                return true;
            }
            catch (Exception ex)
            {
                logger.Error("ExportData.PrepareAttachment: Caught exception.", ex);
                return false;
            }
        }
        #endregion

        #region event handler
        /// <summary>
        /// AddedNewMyView event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void AddedNewMyView(object sender, GlobalEventArgs e)
        {
            // Adds a report with default settings for a new view, provided the event properties
            // carry a non-empty Id.
            Hashtable hash = (Hashtable)e.GetProperties();
            String viewId;
            if (hash.Contains("Id") && !string.IsNullOrEmpty(viewId = hash["Id"].ToString()))
            {
                try
                {
                    int count =ReportMemoryDB.GetRowsCount();
                    // A report is created only while fewer than six are stored: with five stored a
                    // sixth is added, and with six none is.
                    if (count < 6)
                    {
                        ReportSettingsValue record = new ReportSettingsValue(viewId);
                        ReportMemoryDB.SaveReportSettings(record);
                        AddSchedule(record);
                    }
                }
                catch (Exception ex)
                {
                    if (logger.IsErrorEnabled) logger.Error("ExportData.AddedNewMyVie: Caught exception.", ex);
                }
            }
        }

        /// <summary>
        /// DeletedMyView event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void DeletedMyView(object sender, GlobalEventArgs e)
        {
            Hashtable hash = (Hashtable)e.GetProperties();
            String viewId;
            if (hash.Contains("Id") && !string.IsNullOrEmpty(viewId = hash["Id"].ToString()))
            {
                try
                {
                    // The job is stopped before the stored settings are deleted. Stop logs its own
                    // errors, so the delete still runs if stopping fails.
                    Stop(viewId);
                    ReportMemoryDB.DeleteReportSettings(viewId);
                }
                catch (Exception ex)
                {
                    if (logger.IsErrorEnabled) logger.Error("ExportData.AddedNewMyVie: Caught exception.", ex);
                }
            }
        }

        #endregion

        #region - Automatic Reset counters during service startup -
        /// <summary>
        /// Automatic reset all the counter data
        /// </summary>
        /// <param name="reports">Existing reports</param>
        internal static void ResetCounters(List<ReportSettingsValue> reports)
        {
            // Each report is reset through a copy with AutomaticReset set, so the records in the
            // list stay unchanged. PrepareDataToReport(true) runs before ResetCounters on the same
            // helper.
            ReportHelper reportHelper = null;
            ReportSettingsValue reportSettingsValue = null;
            foreach (ReportSettingsValue record in reports)
            {
                reportSettingsValue = new ReportSettingsValue(record);
                reportSettingsValue.AutomaticReset = true;
                reportHelper = new ReportHelper(reportSettingsValue);
                reportHelper.PrepareDataToReport(true);
                reportHelper.ResetCounters();
            }
        }
        #endregion

        #endregion
    }
}
