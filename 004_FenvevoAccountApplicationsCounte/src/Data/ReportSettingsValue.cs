/*
 * Holds the settings of one counter report and moves them between memory and an
 * ACC_REPORT_SETTINGS row. One constructor builds defaults for a new view, one copies another
 * instance, and one reads a row with fallbacks for empty columns. ConvertPollingEntryValue writes
 * every field back to a row. The static helpers look the view up on the running workbench to get
 * its name.
 */
using System;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.CommonDeviceProperties;

namespace Fenvevo.Account.Applications.CounterReport.Data
{
    /// <summary>
    /// A counter report of a quick view (its id is the view's): when it is sent, to whom, in which
    /// format; LastReport is the date of the next report (the last one's, advanced by its period).
    /// </summary>
    public class ReportSettingsValue
    {
        public ReportSettingsValue(string reportId)
        {
            ReportId = reportId;
            ReportName = GetViewName(reportId);
            // Only the hour and minute of Time are used when the job is scheduled, so a new report
            // defaults to 00:00.
            Time = DateTime.Today;
            WeekDay = DayOfWeek.Monday;
            MonthDay = 1;
            EmailAddresses = string.Empty;
            EmailSubject = LocalizeManager.GetLocalized("default_email_subject");
            // Tomorrow at midnight, so IsUnsentReport stays false for a new report until that
            // moment passes.
            LastReport = DateTime.Today.AddDays(1);
        }

        /// <summary>
        /// A field-by-field copy; ResetCounters uses it to change AutomaticReset without touching
        /// the caller's record.
        /// </summary>
        public ReportSettingsValue(ReportSettingsValue copy)
        {
            ReportId = copy.ReportId;
            ReportName = copy.ReportName;
            ReportMode = copy.ReportMode;
            Time = copy.Time;
            WeekDay = copy.WeekDay;
            MonthDay = copy.MonthDay;
            EmailAddresses = copy.EmailAddresses;
            EmailSubject = copy.EmailSubject;
            FileFormat = copy.FileFormat;
            AutomaticReset = copy.AutomaticReset;
            LastReport = copy.LastReport;
        }

        public ReportSettingsValue(ReportDataSet.ACC_REPORT_SETTINGSRow row)
        {
            // REPORT_ID is cast directly and must hold a string. Every other column falls back
            // when its value is not of the expected type, as with DBNull. For example, an empty
            // MONTH_DAY gives 1, and an empty LAST_REPORT gives DateTime.MinValue, which
            // IsUnsentReport then reports as passed.
            ReportId = (string)row["REPORT_ID"];
            ReportName = row["REPORT_NAME"] as string;
            ReportMode = (CounterReportMode)(row["REPORT_MODE"] as int? ?? 0);
            Time = row["TIME"] as DateTime? ?? DateTime.Today;
            WeekDay = (DayOfWeek)(row["WEEK_DAY"] as int? ?? 0);
            MonthDay = row["MONTH_DAY"] as int? ?? 1;
            EmailAddresses = row["EMAIL_ADDRESSES"] as string ?? string.Empty;
            EmailSubject = row["EMAIL_SUBJECT"] as string;
            FileFormat = (FileFormat)(row["FILE_FORMAT"] as int? ?? 0);
            AutomaticReset = (row["AUTOMATIC_RESET"] as int? ?? 0) != 0;
            LastReport = row["LAST_REPORT"] as DateTime? ?? DateTime.MinValue;
        }

        public string ReportId { get; private set; }
        public string ReportName { get; set; }
        public CounterReportMode ReportMode { get; set; }
        public DateTime Time { get; set; }
        public DayOfWeek WeekDay { get; set; }
        /// <summary>1-31, or 32: the last day of the month.</summary>
        public int MonthDay { get; set; }
        public string EmailAddresses { get; set; }
        public string EmailSubject { get; set; }
        public FileFormat FileFormat { get; set; }
        public bool AutomaticReset { get; set; }
        public DateTime LastReport { get; set; }

        /// <summary>Whether the report's date passed without it being sent (the workbench was closed).</summary>
        public bool IsUnsentReport()
        {
            // Compares against the current date and time, not just the date.
            return LastReport < DateTime.Now;
        }

        /// <summary>Writes the settings into the table's row.</summary>
        public void ConvertPollingEntryValue(ReportDataSet.ACC_REPORT_SETTINGSRow row)
        {
            row["REPORT_ID"] = ReportId;
            row["REPORT_NAME"] = ReportName;
            row["REPORT_MODE"] = (int)ReportMode;
            row["TIME"] = Time;
            row["WEEK_DAY"] = (int)WeekDay;
            row["MONTH_DAY"] = MonthDay;
            row["EMAIL_ADDRESSES"] = EmailAddresses;
            row["EMAIL_SUBJECT"] = EmailSubject;
            row["FILE_FORMAT"] = (int)FileFormat;
            // Stored as the integer 1 or 0; the row constructor reads any nonzero value back as
            // true.
            row["AUTOMATIC_RESET"] = AutomaticReset ? 1 : 0;
            row["LAST_REPORT"] = LastReport;
        }

        /// <summary>The quick view of the report.</summary>
        public static QuickView GetView(string reportId)
        {
            // Null when no workbench instance exists, in which case GetViewName returns an empty
            // string.
            return WorkbenchForm.Instance == null ? null : WorkbenchForm.Instance.FindQvById(reportId);
        }

        public static string GetViewName(string reportId)
        {
            QuickView view = GetView(reportId);
            return view == null ? string.Empty : view.ViewName;
        }
    }
}
