/*
 * Tests how accounting devices report counter thresholds and how their notification settings
 * behave. Each test gets a fresh instance. The constructor starts a netDumbster SMTP sink on a
 * free loopback port, points the mail settings at it, sends Mono's event log to files under a
 * per-instance temp folder, and resets the default polling record; Dispose undoes each of these.
 * Tests then drive the real workbench: they poll devices, fire the settings-update event, answer
 * the settings dialog, or export and import the workspace. Every outcome is checked in the sink's
 * mails, the open forms, the event log, or the stored settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Account.Applications.Notification;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Account.Services.AccountInfoPolling.Api;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Workspace;
using ICSharpCode.Core;
using netDumbster.smtp;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Part 008 in the workbench: the notification settings of the accounting devices, the
    /// notifications a poll's counters give (popup, mail to a local SMTP sink, Mono's local event
    /// log), and the settings' workspace export and import.
    /// </summary>
    [Collection("Workbench")]
    public class AccountNotificationTests : IDisposable
    {
        /// <summary>
        /// The accounting devices view, shown in the constructor; the settings-dialog tests select
        /// devices in it and open its context menu.
        /// </summary>
        readonly AccountingDevicesManagerView view;
        readonly WorkbenchFixture workbench;
        /// <summary>
        /// Started on a port the constructor picks; each notification mail lands here once per
        /// recipient address.
        /// </summary>
        readonly SimpleSmtpServer sink;
        /// <summary>
        /// A unique folder per test instance, so event-log files and workspace exports never
        /// collide; Dispose deletes it whole.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "notification-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the mail settings
        /// before the constructor replaces them, and Dispose restores them.
        /// </summary>
        readonly Properties mailSettings = PropertyService.Get<Properties>(EmailNotificationHandler.MailSettingsProperty, null);

        public AccountNotificationTests(WorkbenchFixture workbench)
        {
            this.workbench = workbench;
            view = workbench.Form.ManagerViews.OfType<AccountingDevicesManagerView>().Single();
            workbench.Show(view);
            // Binding to port 0 lets the system choose a free port. The listener is stopped again
            // at once so the sink can bind the same port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            sink = SimpleSmtpServer.Start(port);
            Properties mail = new Properties();
            mail.Set("Server", "127.0.0.1");
            mail.Set("Port", port.ToString());
            mail.Set("SenderAddress", "fenvevo@localhost");
            mail.Set("SenderName", "Fenvevo");
            PropertyService.Set(EmailNotificationHandler.MailSettingsProperty, mail);
            // The "local:" prefix makes Mono write event-log entries as files under the test
            // folder, which the assertions then read through EventLog.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(folder, "eventlog"));
            // An empty record resets any warning level a theory row set, so each test starts from
            // the default level.
            PollingManager.Instance.SetDefaulAccountPollingRecord(new AccountPollingRecord());
        }

        /// <summary>
        /// Reverses the constructor step by step. The folder goes last, since it holds the
        /// event-log files written until then.
        /// </summary>
        public void Dispose()
        {
            sink.Stop();
            PropertyService.Set(EmailNotificationHandler.MailSettingsProperty, mailSettings);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            PollingManager.Instance.SetDefaulAccountPollingRecord(new AccountPollingRecord());
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        static string Body(SmtpMessage mail)
        {
            // Normalises CRLF to LF so the assertions can match multi-line body text with plain
            // "\n" separators.
            return mail.MessageParts[0].BodyData.Replace("\r\n", "\n");
        }

        [Fact]
        public void PollsPastTheWarningLevelAndPastTheLimitNotifyByPopupMailAndEventLogButAnAccountUnderItDoesNot()
        {
            // NotificationType 7 combines the email bit 2, seen in the settings-dialog test, with
            // bits 1 and 4, so all three channels fire. Both addresses are set, so each
            // notification gives two mails.
            string deviceId = Dialogs.Managed(9206);
            NotifController.Instance().SetNotifSettings(new[] { new NotifSettingsDetail { DeviceId = deviceId, NotificationType = 7,
                Email1 = "ops@example.com", Email2 = "boss@example.com", MonitoredErrors = NotifConst.STATUS_ALL } });
            // Polls once before any pages are added, so the later polls are compared against this
            // baseline.
            AccountPolling.RefreshDevices(new List<string> { deviceId }, AccountPolling.AccountPollingProperties.All);
            List<GlobalEventArgs> clicks = new List<GlobalEventArgs>();
            // The lock guards the list, because the event may be raised off the UI thread while
            // PumpUntil reads the count.
            GlobalEventHandler clicked = (sender, e) => { lock (clicks) clicks.Add(e); };
            EventManagerFactory.GetEventManager().AddHandler(NotifConst.EVENT_TYPE_NOTIF_LINK_CLICK, clicked);

            // Account 6001 rises by 20 and later by 40, ending at the 210 the limit mail reports
            // against a limit of 200. The first step crosses only the warning level. Account 6002
            // also gains 20 but stays below it, so only two mails (one per address) are awaited
            // here.
            Dialogs.AddPages(9206, "6001", 20);
            Dialogs.AddPages(9206, "6002", 20);
            AccountPolling.RefreshDevices(new List<string> { deviceId }, AccountPolling.AccountPollingProperties.All);
            Form popup = null;
            // The assignment inside the condition keeps the newest popup whose label names account
            // 6001, so it can be clicked below.
            WorkbenchFixture.PumpUntil(() => sink.ReceivedEmailCount == 2 && (popup = Application.OpenForms.Cast<Form>()
                .LastOrDefault(f => f.Name == "PopupNotification" && f.Controls.OfType<Label>().Any(l => l.Text.Contains("(6001)")))) != null);
            LinkLabel link = popup.Controls.OfType<LinkLabel>().Single();
            // LinkLabel has no public click method, so the protected OnLinkClicked is invoked with
            // the first link to raise LinkClicked as a user click would.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            WorkbenchFixture.PumpUntil(() => clicks.Count == 1);
            // The extra 40 pages push 6001 past its limit, adding one more mail per address for a
            // total of four.
            Dialogs.AddPages(9206, "6001", 40);
            AccountPolling.RefreshDevices(new List<string> { deviceId }, AccountPolling.AccountPollingProperties.All);
            WorkbenchFixture.PumpUntil(() => sink.ReceivedEmailCount == 4);
            // Removed so the handler does not outlive the test on the shared event manager.
            EventManagerFactory.GetEventManager().RemoveHandler(NotifConst.EVENT_TYPE_NOTIF_LINK_CLICK, clicked);

            string warning = ResourceService.GetString("exceeds_warning_msg"), limit = ResourceService.GetString("exceeds_limit_msg");
            Assert.Equal(warning, link.Text);
            // The click event carries the device and account of the popup that was clicked.
            Assert.Equal(new object[] { deviceId, "6001" }, new[] { clicks[0]["DEVICE_ID"], clicks[0]["ACCOUNT_ID"] });
            // Both sides are sorted because mail arrival order is not fixed. Two warning subjects
            // and two limit subjects are expected, one of each per address.
            Assert.Equal(new[] { warning, warning, limit, limit }.Select(status => string.Format(ResourceService.GetString("acct_notif_subject"),
                "Device 9206", "127.0.0.1", "host-9206", "Sales", "6001", status)).OrderBy(subject => subject), sink.ReceivedEmail.Select(mail => mail.Subject).OrderBy(subject => subject));
            // Each mail has exactly one recipient, so every notification is sent separately to
            // each address.
            Assert.Equal(new[] { "boss@example.com", "boss@example.com", "ops@example.com", "ops@example.com" }, sink.ReceivedEmail.Select(mail => mail.ToAddresses.Single().Address).OrderBy(address => address));
            Assert.Contains("Name: Print Total\nValue: 210\nLimit: 200", Body(sink.ReceivedEmail.First(mail => mail.Subject.EndsWith(limit))));
            // Only the entries of the product's source are taken. Their first line's text after
            // the last colon is the status: one entry per notification, not per address.
            Assert.Equal(new[] { warning, limit }, new EventLog("Application").Entries.Cast<EventLogEntry>()
                .Where(entry => entry.Source == Core.Services.Configuration.Configuration.ProductLabel).Select(entry => entry.Message.Split('\n')[0].Split(':').Last().Trim()));
        }

        [Fact]
        public void ThePopupsLinkOpensItsAccountInTheAccountsView()
        {
            string deviceId = Dialogs.Managed(9201);
            AccountPolling.RefreshDevices(new List<string> { deviceId }, AccountPolling.AccountPollingProperties.All);
            AccountsManagerView accounts = workbench.Form.ManagerViews.OfType<AccountsManagerView>().Single();
            // The search first shows account 1002, so finding 1001 selected afterwards shows the
            // handler moved the selection itself.
            accounts.Search("ACCOUNT_ID = '1002'");

            // Called directly with null sender and args; the handler needs only the device and
            // account ids it was built with.
            new PopupLinkClickHandler(deviceId, "1001").HandleLinkClicked(null, null);

            // The handler must both activate the accounts view and select exactly account 1001.
            WorkbenchFixture.PumpUntil(() => workbench.Form.ActiveManagerView == accounts && accounts.SelectedItemIds.SequenceEqual(new[] { "1001" }));
        }

        [Theory]
        [InlineData(150, 170, 1, NotifConst.STATUS_ALL, "1(200)", "exceeds_warning_msg")]
        [InlineData(170, 180, 1, NotifConst.STATUS_ALL, "1(200)", null)]
        [InlineData(110, 130, 0, NotifConst.STATUS_ALL, "1(200)", "exceeds_warning_msg")]
        [InlineData(110, 130, 1, NotifConst.STATUS_ALL, "1(200)", null)]
        [InlineData(150, 210, 1, NotifConst.STATUS_ALL, "1(200)", "exceeds_limit_msg")]
        [InlineData(150, 210, 1, NotifConst.STATUS_EXCEEDS_WARNING_LEVEL, "1(200)", "exceeds_warning_msg")]
        [InlineData(150, 170, 1, NotifConst.STATUS_EXCEEDS_COUNTER_LIMIT, "1(200)", null)]
        [InlineData(150, 210, 1, NotifConst.STATUS_ALL, "0(0)", null)]
        public void ACounterNotifiesOnceWhenItCrossesAWatchedLevelOfItsLimit(long before, long after, int level, int watched, string restriction, string status)
        {
            PollingManager.Instance.SetDefaulAccountPollingRecord(new AccountPollingRecord { WarningLevel = (AccountPollingRecord.WarningLevels)level });
            // NotificationType 2 selects mail only, so the sink alone shows the outcome.
            NotifController.Instance().SetNotifSettings(new[] { new NotifSettingsDetail { DeviceId = "rules", NotificationType = 2, Email1 = "ops@example.com", MonitoredErrors = watched } });
            GlobalEventArgs e = new GlobalEventArgs("EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_ACCOUNT_NOTIFICATION");
            // The old and new rows are compared by the handler; only the new one needs the account
            // and the restriction string.
            e["DeviceAccountingDataOldValue"] = new Hashtable { { "DEVICE_ID", "rules" }, { "PRINT_TOTAL", before } };
            e["DeviceAccountingDataNewValue"] = new Hashtable { { "DEVICE_ID", "rules" }, { "ACCOUNT_ID", "1" }, { "ACCOUNT_NAME", "A" }, { "PRINT_TOTAL", after }, { "PRINT_TOTAL_R", restriction } };

            EventManagerFactory.GetEventManager().FireEvent(e.EventType, null, e);

            // The status is the subject's text after its last colon; no mails are expected when
            // the row's status is null.
            Assert.Equal(status == null ? new string[0] : new[] { ResourceService.GetString(status) }, sink.ReceivedEmail.Select(mail => mail.Subject.Split(':').Last().Trim()));
        }

        [Theory]
        [InlineData("ops@example.com, boss@example.com", null)]
        [InlineData("a@example.com,b@example.com,c@example.com,d@example.com", "max_3_addresses_msg")]
        [InlineData("ops@example", "invalid_email_address")]
        [InlineData("a-very-long-mailbox-name-that-goes-on-and-on-and-on@example-company.com", "max_size_64")]
        public void TheSettingsDialogShowsMixedValuesIndeterminateAndSavesOnlyGoodAddresses(string addresses, string refusal)
        {
            string first = Dialogs.Managed(9311), second = Dialogs.Managed(9312);
            // The two devices differ in notification type (1 and 4) but share MonitoredErrors 3.
            // The dialog therefore shows the popup and event-log boxes indeterminate and the
            // warning-level box checked.
            NotifController.Instance().SetNotifSettings(new[] { new NotifSettingsDetail { DeviceId = first, NotificationType = 1, MonitoredErrors = 3 },
                new NotifSettingsDetail { DeviceId = second, NotificationType = 4, MonitoredErrors = 3 } });
            // Waits until the second device's row has reached the table, so both ids can be
            // selected.
            WorkbenchFixture.PumpUntil(() => view.Table.Select("DEVICE_ID = '" + second + "'").Length == 1);
            view.SetSelectedItems(new List<string> { first, second });
            CheckState[] shown = null;
            string message = null;
            // The first answer fills the settings dialog. A second answer, added only when a
            // refusal is expected, takes the message box that OK raises.
            List<Action<Form>> answers = new List<Action<Form>> { dialog =>
            {
                shown = new[] { "ckxPopup", "ckxEventLog", "ckxWarningLevel" }.Select(name => Dialogs.Find<CheckBox>(dialog, name).CheckState).ToArray();
                Dialogs.Find<CheckBox>(dialog, "ckxEmail").Checked = true;
                Dialogs.Find<TextBox>(dialog, "tbxAddress").Text = addresses;
                Dialogs.Find<Button>(dialog, "btnOK").PerformClick();
                // After a refusal the dialog stays open, so Cancel closes it without saving.
                if (refusal != null)
                    Dialogs.Find<Button>(dialog, "btnCancel").PerformClick();
            } };
            if (refusal != null)
                answers.Add(box => { message = Dialogs.Text(box); box.DialogResult = DialogResult.OK; });

            Dialogs.Answer(() => Dialogs.ContextMenuItem(view, ResourceService.GetString("notif_settings_context")).PerformClick(), answers.ToArray());

            Assert.Equal(new[] { CheckState.Indeterminate, CheckState.Indeterminate, CheckState.Checked }, shown);
            // The refusal text is formatted with the whole address string as typed.
            Assert.Equal(refusal == null ? null : string.Format(ResourceService.GetString(refusal), addresses), message);
            NotifSettingsDetail[] saved = new NotifSettingsDataSet().FindSettings(new[] { first, second });
            // On success the email bit is added to each type (1 becomes 3, 4 becomes 6). The two
            // addresses fill Email1 and Email2 of every selected device. On refusal nothing
            // changes and the address fields stay empty.
            Assert.Equal(refusal == null ? new object[] { 3, "ops@example.com", "boss@example.com", 6, "ops@example.com" } : new object[] { 1, "", "", 4, "" },
                new object[] { saved[0].NotificationType, saved[0].Email1, saved[0].Email2, saved[1].NotificationType, saved[1].Email1 });
        }

        [Fact]
        public void WithoutAMailServerTheEmailControlsAreDisabledWithTheReasonAsTooltip()
        {
            // Empty mail settings mean no server is configured.
            PropertyService.Set(EmailNotificationHandler.MailSettingsProperty, new Properties());
            view.SetSelectedItems(new List<string> { Dialogs.Managed(9313) });
            bool[] enabled = null;
            string tooltip = null;

            Dialogs.Answer(() => Dialogs.ContextMenuItem(view, ResourceService.GetString("notif_settings_context")).PerformClick(), dialog =>
            {
                enabled = new[] { "ckxEmail", "tbxAddress", "ckxPopup" }.Select(name => dialog.Controls[name].Enabled).ToArray();
                // The dialog's tooltip component is private, so it is read through reflection to
                // get the reason text.
                ToolTip tips = (ToolTip)dialog.GetType().GetField("toolTip1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                // The tooltip sits on the "ckxEmailSheet" control, found recursively, rather than
                // on the disabled checkbox itself.
                tooltip = tips.GetToolTip(dialog.Controls.Find("ckxEmailSheet", true).Single());
                Dialogs.Find<Button>(dialog, "btnCancel").PerformClick();
            });

            // Only the mail controls are disabled; the popup checkbox stays usable.
            Assert.Equal(new[] { false, false, true }, enabled);
            Assert.Equal(ResourceService.GetString("acc_notif_mail_settings_option_not_configured"), tooltip);
        }

        [Fact]
        public void WorkspaceExportAndImportCarryTheNotificationSettings()
        {
            NotifController.Instance().SetNotifSettings(new[] { new NotifSettingsDetail { DeviceId = "exported", NotificationType = 6, Email1 = "ops@example.com", MonitoredErrors = 2 } });
            Directory.CreateDirectory(folder);
            // The export holds type 6. The overwrite that follows makes a successful import
            // observable.
            WorkspaceManager.Instance.Export(folder);
            NotifController.Instance().SetNotifSettings(new[] { new NotifSettingsDetail { DeviceId = "exported", NotificationType = 1, MonitoredErrors = 1 } });
            // The export list is replaced by one naming only the Notification add-in, so the
            // import touches no other add-in's data.
            File.WriteAllText(Path.Combine(folder, WorkspaceManager.ExportListFileName), "<Workspace><AddIn id=\"Notification\" AddInData=\"acnt-notification.xml\"/></Workspace>");

            WorkspaceManager.Instance.Import(folder);

            // Both the controller's in-memory copy and the data set read afresh must hold the
            // exported values.
            NotifSettingsDetail imported = NotifController.Instance().GetNotifSetting("exported"), stored = new NotifSettingsDataSet().FindSetting("exported");
            Assert.Equal(new object[] { 6, "ops@example.com", 2, 6, "ops@example.com", 2 },
                new object[] { imported.NotificationType, imported.Email1, imported.MonitoredErrors, stored.NotificationType, stored.Email1, stored.MonitoredErrors });
        }

        [Fact]
        public void SettingsTheDatabaseRefusesAreReportedAndTheStoredOnesKept()
        {
            // a device joined from a KMAC file: its id is its address and name, here 67 characters
            string deviceId = "127.0.0.1/Second floor colour printer beside the north meeting room";
            NotifController.Instance().SetNotifSettings(new[] { new NotifSettingsDetail { DeviceId = "kept", NotificationType = 6, Email1 = "ops@example.com", MonitoredErrors = 2 },
                new NotifSettingsDetail { DeviceId = "renamed", NotificationType = 6, MonitoredErrors = 2 } });
            Directory.CreateDirectory(folder);
            WorkspaceManager.Instance.Export(folder);
            string file = Path.Combine(folder, "acnt-notification.xml"), exported = File.ReadAllText(file);
            // The device id is a text element in the export, so replacing ">renamed<" gives that
            // setting the long id the database refuses.
            File.WriteAllText(file, exported.Replace(">renamed<", ">" + deviceId + "<"));
            File.WriteAllText(Path.Combine(folder, WorkspaceManager.ExportListFileName), "<Workspace><AddIn id=\"Notification\" AddInData=\"acnt-notification.xml\"/></Workspace>");

            // Saving the long id directly fails.
            Assert.ThrowsAny<Exception>(() => NotifController.Instance().SetNotifSettings(new[] { new NotifSettingsDetail { DeviceId = deviceId, NotificationType = 1, MonitoredErrors = 1 } }));
            // Importing the edited export fails as well.
            Assert.ThrowsAny<Exception>(() => WorkspaceManager.Instance.Import(folder));
            NotifSettingsDataSet stored = new NotifSettingsDataSet();
            // The long id has no stored row (type 0), and "kept" still holds its earlier type 6.
            Assert.Equal(new[] { 0, 6 }, new[] { stored.FindSetting(deviceId).NotificationType, stored.FindSetting("kept").NotificationType });

            // the settings kept in memory are still those stored: the export imports again
            File.WriteAllText(file, exported);
            WorkspaceManager.Instance.Import(folder);
            Assert.Equal(6, new NotifSettingsDataSet().FindSetting("kept").NotificationType);
        }
    }
}
