/*
 * Tests counter reports: scheduled mails of a quick view's rows, optionally resetting the counters
 * after sending. Reports are set up through the views' toolbar dialogs or saved straight into
 * ReportMemoryDB and scheduled with ExportData. Jobs are then run or inspected on the shared
 * Quartz scheduler, and mails are caught by a MailSink on a loopback port. The helpers locate a
 * report's jobs and toolbar items, read the event log, and reload a report from the database by
 * clearing ReportMemoryDB's cached data set. Dispose stops every schedule and deletes every
 * report, so no job outlives its test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Account.Applications.CounterReport;
using Fenvevo.Account.Applications.CounterReport.Data;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Core.Extension;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Services.Scheduler;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Workspace;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.DeviceInfo;
using ICSharpCode.Core;
using Quartz;
using Quartz.Impl.Matchers;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Part 004 in the workbench: counter reports of the account views' quick views, set up from the
    /// view's toolbar, sent by the scheduler to a local SMTP sink, listed and removed, scheduled again
    /// at start, removed with their quick view, and carried by the workspace export.
    /// </summary>
    [Collection("Workbench")]
    public class CounterReportTests : IDisposable
    {
        readonly WorkbenchFixture workbench;
        /// <summary>
        /// A MailSink rather than netDumbster, because report mails carry attachments.
        /// </summary>
        readonly MailSink sink = new MailSink();
        readonly string folder = Path.Combine(Path.GetTempPath(), "counter-report-" + Guid.NewGuid().ToString("N"));
        readonly Properties mailSettings = PropertyService.Get<Properties>(EmailNotificationHandler.MailSettingsProperty, null);
        /// <summary>
        /// The default scheduler, shared by all tests, on which ExportData registers report jobs.
        /// </summary>
        static readonly IScheduler scheduler = SchedulerManagerFactory.GetSchedulerManager().GetDefaultScheduler();

        public CounterReportTests(WorkbenchFixture workbench)
        {
            this.workbench = workbench;
            Properties mail = new Properties();
            mail.Set("Server", "127.0.0.1");
            mail.Set("Port", sink.Port.ToString());
            mail.Set("SenderAddress", "fenvevo@localhost");
            mail.Set("SenderName", "Fenvevo");
            PropertyService.Set(EmailNotificationHandler.MailSettingsProperty, mail);
            // Mono's event log is sent to files under the test folder, where Logged reads the
            // report's entry.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(folder, "eventlog"));
        }

        public void Dispose()
        {
            // Schedules are stopped before the reports are deleted, so no job fires for a report
            // mid-removal.
            ExportData.Stop();
            foreach (ReportSettingsValue report in ReportMemoryDB.GetReports())
                ReportMemoryDB.DeleteReportSettings(report.ReportId);
            sink.Dispose();
            PropertyService.Set(EmailNotificationHandler.MailSettingsProperty, mailSettings);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        static List<JobKey> Jobs(string reportId)
        {
            // GetJobKeys is asynchronous, so Result blocks for the keys. A job belongs to a report
            // when its name contains the report id.
            return scheduler.GetJobKeys(GroupMatcher<JobKey>.AnyGroup()).Result.Where(key => key.Name.Contains(reportId)).ToList();
        }

        static ToolStripItem ToolbarItem(IManagerView view, string text)
        {
            // StatusStrip derives from ToolStrip, so it is excluded explicitly to reach the view's
            // command toolbar.
            return view.Control.Controls.OfType<ToolStrip>().First(strip => !(strip is StatusStrip)).Items.Cast<ToolStripItem>().Single(item => item.Text == text);
        }

        static ReportSettingsValue Report(string name, DateTime lastReport)
        {
            // A fresh GUID id ties the report to no quick view. Time and LastReport are the same
            // moment.
            return new ReportSettingsValue(Guid.NewGuid().ToString()) { ReportName = name, EmailAddresses = "ops@example.com", Time = lastReport, LastReport = lastReport };
        }

        /// <summary>The message of the report's event-log entry, or null.</summary>
        static string Logged(string reportName)
        {
            // Exists is checked first because the Application log may not exist before any report
            // has logged.
            return !EventLog.Exists("Application") ? null : new EventLog("Application").Entries.Cast<EventLogEntry>().Where(entry => entry.Source == ReportHelper.EVENT_LOG_SOURCE)
                .Select(entry => entry.Message).FirstOrDefault(message => message.StartsWith(reportName));
        }

        /// <summary>The report read again from the database, as after a restart.</summary>
        static ReportSettingsValue Stored(string reportId)
        {
            // under the data set's lock, so that a delete running on a worker thread is not cut in two
            lock (typeof(ReportMemoryDB).GetField("datasetLock", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
            {
                // Clearing the cached static data set makes GetReportSettings load it again.
                typeof(ReportMemoryDB).GetField("reportDataSet", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                return ReportMemoryDB.GetReportSettings(reportId);
            }
        }

        [Theory]
        [InlineData(9220, "CSV")]
        [InlineData(9221, "XML")]
        public void AReportSetUpForAQuickViewMailsItsRowsAndColumnsAtItsTimeResetsTheCountersAndLogs(int port, string format)
        {
            string deviceId = Dialogs.Managed(port);
            AccountPolling.RefreshDevices(new List<string> { deviceId }, AccountPolling.AccountPollingProperties.All);
            TableManagerView view = format == "CSV" ? (TableManagerView)workbench.Form.ManagerViews.OfType<AccountsManagerView>().Single()
                : workbench.Form.ManagerViews.OfType<AccountingDevicesManagerView>().Single();
            workbench.Show(view);
            string[] ids = format == "CSV" ? new[] { "8201", "8202" } : new[] { deviceId };
            string key = format == "CSV" ? "ACCOUNT_ID" : "DEVICE_ID";
            WorkbenchFixture.PumpUntil(() => ids.All(id => view.Table.Select(key + " = '" + id + "'").Length == 1));
            DataGridViewColumn hidden = view.Control.Controls.OfType<DataGridView>().Single().Columns["PRINT_TOTAL"];
            // PRINT_TOTAL is hidden only while the quick view is created, then shown again. Its
            // absence from the report proves the report uses the columns saved with the quick
            // view, not the grid's current ones.
            hidden.Visible = false;
            view.Select(null);
            view.SetSelectedItems(ids.ToList());
            workbench.Form.AddQuickView(QuickView.Manual, "Report view " + port);
            hidden.Visible = true;
            QuickView quickView = workbench.Form.SelectedQuickView;
            // Today at the current hour and minute plus two, with zero seconds: a time still ahead
            // and at the picker's minute precision.
            DateTime time = DateTime.Today.Add(new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0)).AddMinutes(2);

            Dialogs.Answer(() => ToolbarItem(view, ResourceService.GetString("menu_qv_counter_report_sett")).PerformClick(), dialog =>
            {
                Dialogs.Find<TextBox>(dialog, "tbReportName").Text = "Counters " + port;
                Dialogs.Find<DateTimePicker>(dialog, "tPTime").Value = time;
                Dialogs.Find<TextBox>(dialog, "tbEmail").Text = "ops@example.com, boss@example.com";
                Dialogs.Find<ComboBox>(dialog, "cbFormat").SelectedIndex = format == "CSV" ? 0 : 1;
                Dialogs.Find<CheckBox>(dialog, "chbAutoReset").Checked = true;
                Dialogs.Find<Button>(dialog, "btOk").PerformClick();
            }, box => box.DialogResult = DialogResult.Yes);
            // The report is keyed by the quick view's id, so exactly one job carries it.
            JobKey job = Jobs(quickView.ViewID).Single();
            // The next fire time is read before triggering, to check it against the time chosen in
            // the dialog.
            DateTimeOffset? next = scheduler.GetTriggersOfJob(job).Result.Single().GetNextFireTimeUtc();
            // Runs the job now instead of waiting two minutes. Completion is seen through the
            // event-log entry, awaited up to 30000 ms.
            scheduler.TriggerJob(job).Wait();
            WorkbenchFixture.PumpUntil(() => Logged("Counters " + port) != null, 30000);
            // Polls again so the memory database reflects the counters the report reset.
            AccountPolling.RefreshDevices(new List<string> { deviceId }, AccountPolling.AccountPollingProperties.All);

            KeyValuePair<string, string> mail = sink.Mails.Single();
            string[] blocks = mail.Value.Split(new[] { "\r\n\r\n" }, StringSplitOptions.None);
            // The attachment's base64 body is the block after its header block. It is decoded as
            // UTF-8 with any byte-order mark stripped.
            string attachment = Encoding.UTF8.GetString(Convert.FromBase64String(blocks[Array.FindIndex(blocks, block => block.Contains("attachment; filename"))+ 1])).TrimStart('\uFEFF');
            Assert.Equal(time, next.Value.LocalDateTime);
            Assert.Equal("boss@example.com,ops@example.com", mail.Key);
            Assert.Contains("Subject: " + LocalizeManager.GetLocalized("default_email_subject") + "\r\n", mail.Value);
            // The expected columns are the quick view's saved ones without DEVICE_ID and MANAGE,
            // plus a trailing UPDATED column.
            string[] columns = quickView.Properties[QVProperty.Columns].Split(';').Where(column => column != "DEVICE_ID" && column != "MANAGE").Concat(new[] { "UPDATED" }).ToArray();
            if (format == "CSV")
            {
                string[] lines = attachment.Trim().Split('\n').Select(line => line.TrimEnd('\r')).ToArray();
                // The CSV header uses the localized column names; each following line starts with
                // a selected id.
                Assert.Equal(columns.Select(column => AccountInfo.Instance.CommonResources.GetString(column.ToLower())), lines[0].Split(','));
                Assert.Equal(ids, lines.Skip(1).Select(line => line.Split(',')[0]));
            }
            else
            {
                XElement export = XElement.Parse(attachment);
                Assert.Equal(columns, export.Element("Columns").Elements().Select(column => (string)column.Attribute("name")));
                Assert.Equal(new[] { "Device " + port }, export.Elements("Row").Select(row => (string)row.Element("DISPLAY_NAME")));
            }
            Assert.DoesNotContain("PRINT_TOTAL", columns);
            // Sending moves LastReport one day on from the chosen time.
            Assert.Equal(time.AddDays(1), Stored(quickView.ViewID).LastReport);
            // The auto-reset option has set the device's print total to zero.
            Assert.Equal(0m, Convert.ToDecimal(AccountInfoMemoryDB.GetAccountingDevices().Select("DEVICE_ID = '" + deviceId + "'").Single()["PRINT_TOTAL"]));
            // The log entry holds the report name, "Success", and the quick view's name on
            // separate lines.
            Assert.Equal(new[] { "Counters " + port, "Success", "Report view " + port }, Logged("Counters " + port).Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0));
        }

        [Fact]
        public void WithoutAMailServerTheSettingsCommandTellsSoAndOpensNoDialog()
        {
            PropertyService.Set(EmailNotificationHandler.MailSettingsProperty, new Properties());
            AccountsManagerView view = workbench.Form.ManagerViews.OfType<AccountsManagerView>().Single();
            workbench.Show(view);
            workbench.Form.AddQuickView(QuickView.Dynamic, "No mail");
            string message = null;

            Dialogs.Answer(() => ToolbarItem(view, ResourceService.GetString("menu_qv_counter_report_sett")).PerformClick(),
                box => { message = Dialogs.Text(box); box.DialogResult = DialogResult.OK; });

            Assert.Equal(ResourceService.GetString("report_message_mail_settings_option_not_configured"), message);
            // No report is stored for the quick view, since no dialog was opened.
            Assert.Null(ReportMemoryDB.GetReportSettings(workbench.Form.SelectedQuickView.ViewID));
        }

        [Fact]
        public void TheListRemovesAReportStoppingOnlyItsJobAndResetsTheCountersOfAnother()
        {
            string deviceId = Dialogs.Managed(9222);
            AccountPolling.RefreshDevices(new List<string> { deviceId }, AccountPolling.AccountPollingProperties.All);
            AccountingDevicesManagerView devices = workbench.Form.ManagerViews.OfType<AccountingDevicesManagerView>().Single();
            workbench.Show(devices);
            WorkbenchFixture.PumpUntil(() => devices.Table.Select("DEVICE_ID = '" + deviceId + "'").Length == 1);
            devices.Select(null);
            devices.SetSelectedItems(new List<string> { deviceId });
            workbench.Form.AddQuickView(QuickView.Manual, "Reset view");
            // "Removed" has a random id and no quick view. "Kept" belongs to the quick view just
            // made from the selected device, so resetting its counters reaches that device.
            ReportSettingsValue removed = Report("Removed", DateTime.Now.AddDays(1));
            ReportSettingsValue kept = new ReportSettingsValue(workbench.Form.SelectedQuickView.ViewID) { ReportName = "Kept", EmailAddresses = "ops@example.com" };
            foreach (ReportSettingsValue report in new[] { removed, kept })
            {
                ReportMemoryDB.SaveReportSettings(report);
                ExportData.AddSchedule(report);
            }
            AccountsManagerView view = workbench.Form.ManagerViews.OfType<AccountsManagerView>().Single();
            workbench.Show(view);
            string[] listed = null, relisted = null;

            Dialogs.Answer(() => ToolbarItem(view, ResourceService.GetString("menu_qv_counter_reports")).PerformClick(), dialog =>
            {
                DataGridView grid = Dialogs.Find<DataGridView>(dialog, "dGVCounterReports");
                listed = grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[1].Value as string).ToArray();
                grid.ClearSelection();
                // Rows with no report carry a null Tag and are skipped when picking the row to
                // remove.
                grid.Rows.Cast<DataGridViewRow>().Single(row => row.Tag == null ? false : ((ReportSettingsValue)row.Tag).ReportId == removed.ReportId).Selected = true;
                Dialogs.Find<Button>(dialog, "btRemove").PerformClick();
                // The removal settles asynchronously, so the grid is pumped (at most 100 times 20
                // ms) until it has five rows with "Kept" first.
                for (int i = 0; i < 100 && (grid.Rows.Count != 5 || grid.Rows[0].Cells[1].Value as string != "Kept"); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                relisted = grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[1].Value as string).ToArray();
                grid.Rows[0].Selected = true;
                ((ContextMenuStrip)dialog.GetType().GetField("cMSCounterReports", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Items["tSMIResetCounters"].PerformClick();
                Dialogs.Find<Button>(dialog, "btClose").PerformClick();
            }, box => box.DialogResult = DialogResult.OK);
            AccountPolling.RefreshDevices(new List<string> { deviceId }, AccountPolling.AccountPollingProperties.All);

            // The grid holds five rows, with names only on the reports' rows.
            Assert.Equal(new[] { "Removed", "Kept", null, null, null }, listed);
            Assert.Equal(new[] { "Kept", null, null, null, null }, relisted);
            // Removing a report drops its own job and its stored row, and leaves the other
            // report's job in place.
            Assert.Empty(Jobs(removed.ReportId));
            Assert.Single(Jobs(kept.ReportId));
            Assert.Null(Stored(removed.ReportId));
            Assert.NotNull(Stored(kept.ReportId));
            Assert.Equal(0m, Convert.ToDecimal(AccountInfoMemoryDB.GetAccountingDevices().Select("DEVICE_ID = '" + deviceId + "'").Single()["PRINT_TOTAL"]));
        }

        [Fact]
        public void AtStartEveryStoredReportIsScheduledAgainAndAnUnsentOneIsMovedOnWithAMessage()
        {
            // "Missed" was due two days ago at 9:00, while "Due" is a day ahead.
            ReportSettingsValue unsent = Report("Missed", DateTime.Today.AddDays(-2).AddHours(9)), due = Report("Due", DateTime.Now.AddDays(1));
            ReportMemoryDB.SaveReportSettings(unsent);
            ReportMemoryDB.SaveReportSettings(due);
            IActivator activator = Program.Activators.Single(a => a.GetType().FullName == "Fenvevo.Account.Applications.CounterReport.Activator");
            // The report activator is stopped first, and the cached data set is reloaded, so the
            // restart below reads the reports from the database.
            activator.Stop(null);
            Stored(due.ReportId);
            string message = null;

            // Every auto-start activator is started again, as at program start; the message box it
            // raises is answered OK.
            Dialogs.Answer(() => AddInTree.BuildItems<IActivator>(Program.AutoStartPath, workbench.Form).ForEach(autoStart => autoStart.Start(null)),
                box => { message = Dialogs.Text(box); box.DialogResult = DialogResult.OK; });

            // The message names only the missed report.
            Assert.Equal(string.Format(ResourceService.GetString("singleReport"), Environment.NewLine + string.Format(ResourceService.GetString("report_view"), "Missed", "") + Environment.NewLine), message);
            Assert.Equal(new[] { 1, 1 }, new[] { Jobs(unsent.ReportId).Count, Jobs(due.ReportId).Count });
            // The missed report is moved on to tomorrow at 9:00 and scheduled like the other.
            Assert.Equal(DateTime.Today.AddDays(1).AddHours(9), Stored(unsent.ReportId).LastReport);
        }

        [Fact]
        public void DeletingTheQuickViewStopsAndRemovesItsReport()
        {
            AccountsManagerView view = workbench.Form.ManagerViews.OfType<AccountsManagerView>().Single();
            workbench.Show(view);
            workbench.Form.AddQuickView(QuickView.Dynamic, "Deleted view");
            ReportSettingsValue report = new ReportSettingsValue(workbench.Form.SelectedQuickView.ViewID) { EmailAddresses = "ops@example.com" };
            ReportMemoryDB.SaveReportSettings(report);
            ExportData.AddSchedule(report);
            // The quick-view tree is the first control of the split container's left panel; its
            // context menu holds the delete command.
            TreeView tree = (TreeView)workbench.Form.Controls.OfType<SplitContainer>().Single().Panel1.Controls[0];

            tree.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == "Delete Quick View").PerformClick();

            // the event's handler runs on a worker thread: the report leaves the table, its job and the store
            WorkbenchFixture.PumpUntil(() => ReportMemoryDB.GetReportSettings(report.ReportId) == null
                && !Jobs(report.ReportId).Any() && Stored(report.ReportId) == null);
        }

        [Fact]
        public void WorkspaceExportAndImportCarryTheReports()
        {
            ReportSettingsValue report = Report("Exported", DateTime.Now.AddDays(1));
            report.ReportMode = CounterReportMode.Monthly;
            // A month day of 32 is saved as is and must survive the round trip unchanged.
            report.MonthDay = 32;
            ReportMemoryDB.SaveReportSettings(report);
            Directory.CreateDirectory(folder);
            WorkspaceManager.Instance.Export(folder);
            ReportMemoryDB.DeleteReportSettings(report.ReportId);
            XDocument list = XDocument.Load(Path.Combine(folder, WorkspaceManager.ExportListFileName));
            // Only the CounterReport entry is kept in the export list, so the import touches no
            // other add-in.
            list.Root.Elements().Where(addIn => (string)addIn.Attribute("id") != "CounterReport").Remove();
            list.Save(Path.Combine(folder, WorkspaceManager.ExportListFileName));

            WorkspaceManager.Instance.Import(folder);

            ReportSettingsValue imported = Stored(report.ReportId);
            Assert.True(File.Exists(Path.Combine(folder, "CounterReport.xml")));
            // The report deleted after export is restored from CounterReport.xml with its name,
            // mode, day and addresses.
            Assert.Equal(new object[] { "Exported", CounterReportMode.Monthly, 32, "ops@example.com" }, new object[] { imported.ReportName, imported.ReportMode, imported.MonthDay, imported.EmailAddresses });
        }

        [Theory]
        [InlineData(CounterReportMode.Daily, 2, 0, 0)]
        [InlineData(CounterReportMode.Daily, -2, 1, 0)]
        [InlineData(CounterReportMode.Weekly, 2, 0, 0)]
        [InlineData(CounterReportMode.Weekly, -2, 7, 0)]
        [InlineData(CounterReportMode.Monthly, 2, 0, 0)]
        [InlineData(CounterReportMode.Monthly, -2, 0, 1)]
        public void TheNextReportDateIsTheChosenTimeOnTheNextChosenDay(CounterReportMode mode, int minutes, int days, int months)
        {
            DateTime now = DateTime.Now, time = now.AddMinutes(minutes);
            ReportSettingsValue report = Report("Rule", now);
            report.ReportMode = mode;
            report.WeekDay = now.DayOfWeek;
            report.MonthDay = now.Day;
            using (CounterReportSettings dialog = new CounterReportSettings(report))
            {
                // The dialog is shown and pumped once so its controls exist before they are set.
                dialog.Show();
                Application.DoEvents();
                Dialogs.Find<DateTimePicker>(dialog, "tPTime").Value = time;
                Dialogs.Find<Button>(dialog, "btOk").PerformClick();
            }

            DateTime next = now.Date.AddMonths(months);
            Assert.Equal(new DateTime(next.Year, next.Month, Math.Min(now.Day, DateTime.DaysInMonth(next.Year, next.Month)), time.Hour, time.Minute, 0).AddDays(days), report.LastReport);
        }

        [Theory]
        [InlineData("ops@example.com", true, "invalid_email_address")]
        [InlineData("ops@example.com, boss@example.com,it@example.com", true, "invalid_email_address")]
        [InlineData("a@example.com,b@example.com,c@example.com,d@example.com", false, "maxEmails")]
        [InlineData("ops@example.com,", false, "invalid_email_address")]
        [InlineData("ops@example", false, "invalid_email_address")]
        [InlineData("", false, "invalid_email_address")]
        public void TheAddressCheckerTakesUpToThreeValidAddresses(string addresses, bool valid, string description)
        {
            // The comma is the separator the address list is split on.
            MultiMailTextBoxCheker checker = new MultiMailTextBoxCheker(',');

            Assert.Equal(new object[] { valid, LocalizeManager.GetLocalized(description) }, new object[] { checker.CheckValue(addresses), checker.ValueDescription });
        }
    }

    /// <summary>
    /// A local SMTP sink keeping each mail's recipients (sorted, comma-separated) and text; netDumbster
    /// drops a mail with an attachment as Mono writes it (its MIME boundary unquoted).
    /// </summary>
    sealed class MailSink : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose; Port reads the port actually bound.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Each entry pairs the sorted, comma-joined recipients with the message text, lines joined
        /// by CRLF. The serving thread adds under a lock on the list.
        /// </summary>
        public readonly List<KeyValuePair<string, string>> Mails = new List<KeyValuePair<string, string>>();

        public MailSink()
        {
            listener.Start();
            // A background thread, so a sink left running does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        void Serve()
        {
            try
            {
                // Serves one connection at a time, until AcceptTcpClient throws once the listener
                // is stopped.
                while (true)
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream()))
                    using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        // A new recipient list per connection, so each mail keeps only its own
                        // RCPT TO addresses.
                        List<string> to = new List<string>();
                        writer.WriteLine("220 sink");
                        // Every command up to QUIT gets a 250 reply. After DATA that reply follows
                        // the stored text, ending the message exchange.
                        for (string line; (line = reader.ReadLine()) != null && !line.StartsWith("QUIT"); )
                        {
                            if (line.StartsWith("RCPT TO:"))
                                to.Add(line.Substring(8).Trim(' ', '<', '>'));
                            if (line.StartsWith("DATA"))
                            {
                                writer.WriteLine("354 go on");
                                StringBuilder text = new StringBuilder();
                                // The message text runs up to the lone "." line, which SMTP uses
                                // to end DATA.
                                for (string data; (data = reader.ReadLine()) != "."; )
                                    text.Append(data).Append("\r\n");
                                lock (Mails)
                                    Mails.Add(new KeyValuePair<string, string>(string.Join(",", to.OrderBy(address => address)), text.ToString()));
                            }
                            writer.WriteLine("250 ok");
                        }
                        writer.WriteLine("221 bye");
                    }
            }
            catch (Exception)
            {
                // the listener stopped
            }
        }

        public void Dispose()
        {
            // Mirrors the test class's cleanup, so no scheduled report mails the sink after it
            // stops.
            ExportData.Stop();
            foreach (ReportSettingsValue report in ReportMemoryDB.GetReports())
                ReportMemoryDB.DeleteReportSettings(report.ReportId);
            listener.Stop();
        }
    }
}
