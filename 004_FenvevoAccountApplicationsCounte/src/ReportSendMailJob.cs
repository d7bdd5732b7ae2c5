/*
 * A scheduled Quartz job that mails one counter report. It reads the report id from the job data
 * and skips the run while another executing job's key name contains that id. It then exports the
 * report to a file in the personal folder and mails it with the stored mail settings. Afterwards
 * it advances LastReport by one period, saves the settings, resets counters when asked and writes
 * the result to the event log. The export file is removed in the finally block on every exit path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.IO;
using Quartz;
using System.Net.Mail;
using ICSharpCode.Core;

using Fenvevo.Core.Services.Scheduler;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Account.Applications.CounterReport.Data;

namespace Fenvevo.Account.Applications.CounterReport
{
    /// <summary>
    /// Represents Job for sening of E-mail
    /// </summary>
    public class ReportSendMailJob : IJob
    {
        public async System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {

            string fileName = null;

            try
            {
                if (context == null)
                    return;

                object idSource = context.MergedJobDataMap["report-id"];
                object propertiesSource = context.MergedJobDataMap["properties"];

                // Wrong types in the job data throw here and end in the general catch.
                string id = (string)idSource;
                ExportType data = (ExportType)propertiesSource;

                // Blocks on the scheduler's asynchronous query with Result.
                var executingJobs = SchedulerManagerFactory.GetSchedulerManager().GetDefaultScheduler().GetCurrentlyExecutingJobs().Result;

                foreach (IJobExecutionContext job in executingJobs)
                {
                    // Matching is by substring of the key name, and the current job's own key is
                    // excluded.
                    if (job.JobDetail.Key.Name.Contains(id) && job.JobDetail.Key.Name != context.JobDetail.Key.Name)
                        return;
                }

                ExportData.logger.DebugFormat("ReportSendMailJob.Execute: Start scheduling job for reportID-{0}", id);

                ReportSettingsValue reportSettings = ReportMemoryDB.GetReportSettings(id);
                // The name is the report name, today's date at the report's hour and minute in the
                // current culture, and .csv or .xml. Culture formats may hold characters that are
                // invalid in file names, which ValidateFileName replaces.
                string fileNameAppended = reportSettings.ReportName + " " + DateTime.Now.Date.AddHours(reportSettings.Time.Hour).AddMinutes(reportSettings.Time.Minute).ToString(DateTimeFormatInfo.CurrentInfo) + ((reportSettings.FileFormat == FileFormat.CSV) ? ".csv" : ".xml");
                ExportData.logger.DebugFormat("ReportSendMailJob.Execute: File name {0}", fileNameAppended);
                this.ValidateFileName(ref fileNameAppended);
                fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), fileNameAppended);
                ExportData.logger.DebugFormat("ReportSendMailJob.Execute: Validated file name {0}", fileNameAppended);
                

 

                ReportHelper reportHelper = new ReportHelper(reportSettings);
                reportHelper.ResultMessage.AppendLine(reportSettings.ReportName);

                // A failed export is recorded as an error, but the mail is still sent below, just
                // without an attachment.
                bool isAttachmentExported = ExportData.PrepareAttachment(reportHelper.PrepareDataToReport(false), reportSettings, fileName);
                if (!isAttachmentExported)
                {
                    if (!reportHelper.IsErrors) reportHelper.ResultMessage.AppendLine(LocalizeManager.GetLocalized("Failed"));
                    reportHelper.IsErrors = true;
                    ExportData.logger.Debug("ReportSendMailJob.Execute: Exporting File Error");
                    reportHelper.ResultMessage.AppendLine(LocalizeManager.GetLocalized("exportingError"));
                }

                // With no server set, the method returns before LastReport is advanced or saved,
                // so the schedule is not moved on.
                ICSharpCode.Core.Properties props = PropertyService.Get<ICSharpCode.Core.Properties>("MAIL_SETTINGS_PROPERTY", new ICSharpCode.Core.Properties());
                if (props != null)
                {
                    //если сервер не указан, то почту отправить нельзя
                    if (string.IsNullOrEmpty(props.Get<string>("Server", string.Empty)))
                        return;

                    //инициализируем объект сообщения


                    MailMessage email = new MailMessage();
                    email.From = new MailAddress(props["SenderAddress"], props["SenderName"]);

                    // Blank entries, such as one after a trailing comma, are skipped.
                    string[] emailsStr = reportSettings.EmailAddresses.Trim().Split(',');
                    foreach (string es in emailsStr)
                    {
                        if (string.IsNullOrEmpty(es.Trim()))
                            continue;

                        email.To.Add(es.Trim());
                    }
                    email.Subject = reportSettings.EmailSubject;
                    email.Body = reportHelper.PrepareMessageBody(fileNameAppended);
                    email.SubjectEncoding = System.Text.Encoding.UTF8;
                    email.BodyEncoding = System.Text.Encoding.UTF8;

                    // A non-numeric Port throws here and is handled by the general catch.
                    MailSender sender = new MailSender(email, props["Server"], int.Parse(props["Port"]));

                    if (isAttachmentExported)
                        sender.Attach(fileName);

                    bool isSended = sender.SendMail(props["UserId"], props["Password"]);

                    // The next time advances by one period whether or not the mail was sent, and
                    // is saved before any counter reset.
                    switch (reportSettings.ReportMode)
                    {
                        case CounterReportMode.Daily:

                            reportSettings.LastReport = reportSettings.LastReport.AddDays(1);
                            break;
                        case CounterReportMode.Weekly:

                            reportSettings.LastReport = reportSettings.LastReport.AddDays(7);
                            break;
                        case CounterReportMode.Monthly:

                            reportSettings.LastReport = reportSettings.LastReport.AddMonths(1);
                            break;
                    }
                    ReportMemoryDB.SaveReportSettings(reportSettings);

                    if (isSended)
                    {
                        // Counters are reset only after a successful send with AutomaticReset on.
                        if (reportSettings.AutomaticReset)
                            reportHelper.ResetCounters();
                    }
                    else
                    {
                        if (!reportHelper.IsErrors) reportHelper.ResultMessage.AppendLine(LocalizeManager.GetLocalized("Failed"));
                        reportHelper.IsErrors = true;
                        ExportData.logger.Debug("ReportSendMailJob.Execute: Sending E-mail Error");
                        reportHelper.ResultMessage.AppendLine(LocalizeManager.GetLocalized("sendingError"));
                    }

                    reportHelper.NotifyEventLog();

                }

                ExportData.logger.DebugFormat("ReportSendMailJob.Execute: End scheduling job for reportID-{0}", id);
            }
            catch (JobExecutionException ex)
            {
                ExportData.logger.Error("ReportSendMailJob.Execute: Caught exception.", ex);
            }
            catch (Exception e)
            {
                ExportData.logger.Error("ReportSendMailJob.Execute: Caught exception.", e);
            }
            finally
            {
                // File.Exists returns false for null, so exits before fileName is set delete
                // nothing.
                if(File.Exists(fileName))
                    File.Delete(fileName);
            }

        }

        /// <summary>
        /// Replaces each character that Path.GetInvalidFileNameChars reports with '-'. On Windows
        /// these include ':' and '/', so a time like 08:30 becomes 08-30.
        /// </summary>
        private void ValidateFileName(ref string fileName)
        {
            char c;
            char[] invalidChars = Path.GetInvalidFileNameChars();
            for (int i = 0; i < invalidChars.Length; i++)
            {
                c = invalidChars[i];
                if (fileName.Contains(c.ToString()))
                    fileName = fileName.Replace(c, '-');
            }
 
        }
    }
}
