/*
 * Opens the account polling settings through the workbench's own menus and context menu and checks
 * what the polling store and the account status read back afterward. Dialogs.Answer runs a click
 * that opens a modal window and hands each modal window, in order, to the next answer from a
 * timer. An answer that opens another modal window, such as a prompt, is therefore answered too.
 * Dispose restores a default polling record after each test, and the Dialogs helpers find devices,
 * menu items, named controls and message-box text and add pages through the device service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Account.Services.AccountInfoPolling.Api;
using Fenvevo.Device.Data.DeviceInfoData;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Part 003 in the workbench: Tools > Options > Account Polling, and the account-polling
    /// section of the devices' Properties dialog, for one device and for several.
    /// </summary>
    [Collection("Workbench")]
    public class AccountPollingSettingsTests : IDisposable
    {
        readonly WorkbenchFixture workbench;
        readonly AccountingDevicesManagerView view;

        public AccountPollingSettingsTests(WorkbenchFixture workbench)
        {
            this.workbench = workbench;
            // The Accounting Devices view is shown because the Properties command used below sits
            // on its grid's context menu.
            view = workbench.Form.ManagerViews.OfType<AccountingDevicesManagerView>().Single();
            workbench.Show(view);
        }

        public void Dispose()
        {
            // xUnit calls Dispose after each test; a fresh record undoes the monthly Level1
            // default the options test saves.
            PollingManager.Instance.SetDefaulAccountPollingRecord(new AccountPollingRecord());
        }

        [Fact]
        public void TheOptionsPageSavesTheDefaultScheduleAndAChangedLevelUpdatesTheAccountsStatusAndOffersARefresh()
        {
            // Account 7001 on port 9207 starts Normal; the options change must turn it to Warning
            // without another poll.
            string deviceId = Dialogs.Managed(9207);
            AccountPolling.RefreshDevices(new List<string> { deviceId }, AccountPolling.AccountPollingProperties.All);
            Assert.Equal("Normal", AccountInfoMemoryDB.GetAccountObject(deviceId, "7001").AccountStatus);
            string prompt = null;

            // The second answer receives the prompt opened after OK, keeps its text and declines
            // the refresh it offers with No.
            Dialogs.Answer(() => Dialogs.MenuItem(workbench.Form.MainMenu.Items, "Tools", "Options...").PerformClick(),
                options =>
                {
                    // Per the assertion below, interval index 2 is saved as Monthly and day index
                    // 31 as MonthDay 32.
                    Dialogs.Find<ComboBox>(options, "cbRepInter").SelectedIndex = 2;
                    Dialogs.Find<ComboBox>(options, "comboBoxDaysOfMonth").SelectedIndex = 31;
                    Dialogs.Find<RadioButton>(options, "rb60").Checked = true;
                    Dialogs.Find<Button>(options, "OK").PerformClick();
                },
                box => { prompt = Dialogs.Text(box); box.DialogResult = DialogResult.No; });

            AccountPollingRecord saved = PollingManager.Instance.GetDefaulAccountPollingRecord();
            Assert.Equal(new object[] { AccountPollingRecord.AccountPollingMode.Monthly, 32, AccountPollingRecord.WarningLevels.Level1 },
                new object[] { saved.Mode, saved.MonthDay, saved.WarningLevel });
            Assert.Equal("Warning", AccountInfoMemoryDB.GetAccountObject(deviceId, "7001").AccountStatus);
            Assert.StartsWith("The warning level has changed", prompt);
        }

        [Fact]
        public void ThePropertiesPageShowsMixedSchedulesOfSeveralDevicesAndSavesWhatIsSetToEach()
        {
            string weekly = Dialogs.Managed(9301), monthly = Dialogs.Managed(9302);
            // Only the time of day of this value is compared by the schedule; the date part
            // carries no meaning here.
            DateTime time = new DateTime(2000, 1, 1, 10, 30, 0);
            PollingManager.Instance.SetAccountPollingRecord(new AccountPollingRecord(weekly) { Mode = AccountPollingRecord.AccountPollingMode.Weekly, Weekday = AccountPollingRecord.Weekdays.Wednesday, Time = time });
            PollingManager.Instance.SetAccountPollingRecord(new AccountPollingRecord(monthly) { Mode = AccountPollingRecord.AccountPollingMode.Monthly, MonthDay = 15, Time = time });
            // The view's table fills later than the record is set, so messages are pumped until
            // the second device's row exists and the selection can find both.
            WorkbenchFixture.PumpUntil(() => view.Table.Select("DEVICE_ID = '" + monthly + "'").Length == 1);
            view.SetSelectedItems(new List<string> { weekly, monthly });
            bool[] shown = null;

            Dialogs.Answer(() => Dialogs.ContextMenuItem(view, "Properties...").PerformClick(),
                properties =>
                {
                    // With mixed schedules the interval box shows no selection (index -1), while
                    // the weekday and month-day boxes stay enabled and the time picker visible.
                    shown = new[] { Dialogs.Find<ComboBox>(properties, "cbRepInter").SelectedIndex == -1, Dialogs.Find<ComboBox>(properties, "cbDay").Enabled,
                        Dialogs.Find<ComboBox>(properties, "comboBoxDaysOfMonth").Enabled, Dialogs.Find<DateTimePicker>(properties, "tpTime").Visible };
                    // Only the weekday is changed; saving must write that value to each device and
                    // leave each one's mode and month day alone.
                    Dialogs.Find<ComboBox>(properties, "cbDay").SelectedIndex = 5;
                    Dialogs.Find<Button>(properties, "OK").PerformClick();
                });

            Assert.Equal(new[] { true, true, true, true }, shown);
            AccountPollingRecord first = PollingManager.Instance.GetAccountPollingRecord(weekly), second = PollingManager.Instance.GetAccountPollingRecord(monthly);
            // The monthly device also receives Friday, yet its mode and MonthDay 15 are kept.
            Assert.Equal(new object[] { AccountPollingRecord.AccountPollingMode.Weekly, AccountPollingRecord.Weekdays.Friday, AccountPollingRecord.AccountPollingMode.Monthly, 15, AccountPollingRecord.Weekdays.Friday },
                new object[] { first.Mode, first.Weekday, second.Mode, second.MonthDay, second.Weekday });

            view.SetSelectedItems(new List<string> { weekly });
            Dialogs.Answer(() => Dialogs.ContextMenuItem(view, "Properties...").PerformClick(),
                properties =>
                {
                    // With one device the page shows its own values: interval index 1 for Weekly
                    // and day index 5 for Friday.
                    shown = new[] { Dialogs.Find<ComboBox>(properties, "cbRepInter").SelectedIndex == 1, Dialogs.Find<ComboBox>(properties, "cbDay").SelectedIndex == 5 };
                    // Index 0 switches this device to Daily.
                    Dialogs.Find<ComboBox>(properties, "cbRepInter").SelectedIndex = 0;
                    Dialogs.Find<Button>(properties, "OK").PerformClick();
                });

            Assert.Equal(new[] { true, true }, shown);
            Assert.Equal(AccountPollingRecord.AccountPollingMode.Daily, PollingManager.Instance.GetAccountPollingRecord(weekly).Mode);
        }
    }

    /// <summary>Helpers of the tests that go through the workbench's dialogs.</summary>
    static class Dialogs
    {
        /// <summary>A managed device of the device list on the stand-in's port.</summary>
        public static string Managed(int port)
        {
            // The id is derived only from the port, so each port gives one device id.
            string deviceId = "device-" + port;
            DeviceInfoMemoryDB.AddDevice(deviceId, "address=127.0.0.1; port=" + port + "; user=Admin; password=Admin; displayName=Device " + port + "; hostName=host-" + port + "; model=Sim MFP C300");
            AccountInfo.Instance.SetManaged(new List<string> { deviceId }, true);
            return deviceId;
        }

        /// <summary>Runs action; each modal window it opens is handed, in turn, to the next answer.</summary>
        public static void Answer(Action action, params Action<Form>[] answers)
        {
            int next = 0;
            HashSet<Form> seen = new HashSet<Form>();
            // The using block disposes the timer once action returns, which is after every modal
            // window it opened has closed.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Takes the last visible modal form listed among the open forms, so a prompt
                    // opened over a dialog is picked before the dialog.
                    Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    // seen makes each window answered once however many ticks see it, and modal
                    // windows beyond the given answers are left alone.
                    if (modal == null || !seen.Add(modal) || next >= answers.Length)
                        return;
                    // answered from the window's own loop, so that the timer ticks on in what the answer opens
                    Action<Form> answer = answers[next++];
                    modal.BeginInvoke((MethodInvoker)delegate { answer(modal); });
                };
                timer.Start();
                // action blocks in the first modal loop, and the timer keeps ticking inside it.
                action();
            }
            // Fails if fewer modal windows appeared than answers were given.
            Assert.Equal(answers.Length, next);
        }

        public static ToolStripItem MenuItem(ToolStripItemCollection items, params string[] path)
        {
            ToolStripItem item = items.Cast<ToolStripItem>().Single(i => i.Text == path[0]);
            // Walks the path one menu level at a time; each level needs exactly one item with that
            // text, and every item before the last must be a ToolStripMenuItem.
            return path.Length == 1 ? item : MenuItem(((ToolStripMenuItem)item).DropDownItems, path.Skip(1).ToArray());
        }

        /// <summary>An item of the context menu of a view's rows.</summary>
        public static ToolStripItem ContextMenuItem(Fenvevo.Core.Workbench.IManagerView view, string text)
        {
            // The view's control must hold exactly one grid as a direct child, and that grid's
            // context menu supplies the items.
            return MenuItem(view.Control.Controls.OfType<DataGridView>().Single().ContextMenuStrip.Items, text);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants by control name and requires exactly one match.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>The text of a message box.</summary>
        public static string Text(Form box)
        {
            // The message box form keeps its text in the private field msgbox_text, read by
            // reflection.
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        public static void AddPages(int port, string accountId, int pages)
        {
            // Starts the device service executable under mono with the add-pages verb for that
            // port and account; the path climbs five levels from the test assembly's folder to the
            // stubs build output.
            Process addPages = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../../../stubs/DeviceService/bin/Debug/net48/DeviceService.exe") + " add-pages " + port + " " + accountId + " print-black " + pages) { UseShellExecute = false });
            // Waiting for exit makes the pages exist before the next poll reads them.
            addPages.WaitForExit();
        }
    }
}
