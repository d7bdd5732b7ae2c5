/*
 * Runs account polling against the device service in a new workspace and checks the in-memory
 * account database, the Accounts and Accounting Devices views, the polling events and the schedule
 * arithmetic. Poll wraps RefreshDevices with a handler on the result event so a test can inspect
 * each AccountPollingResult. Devices come from Managed, whose id includes port and password so one
 * port can be registered with different credentials. The schedule is tested directly through
 * NextDue and through PollDueDevices with explicit time windows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Account.Services.AccountInfoPolling.Api;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Workspace;
using Fenvevo.Device.Applications.DeviceInfo;
using Fenvevo.Device.Data.DeviceInfoData;
using FirebirdSql.Data.FirebirdClient;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Account polling and the AccountInfo application's views and management, on a new workspace,
    /// against the device stand-in that tests/run.sh starts with DeviceServiceState.xml (nothing
    /// answers on 9209).
    /// </summary>
    public class AccountPollingTests : NewWorkspaceTests
    {
        // A managed device of the device list on the stand-in's port.
        static string Managed(int port, string password = "Admin")
        {
            // Both port and password go into the id, so the refused-login case gets a device of
            // its own on port 9205.
            string deviceId = "device-" + port + "-" + password;
            DeviceInfoMemoryDB.AddDevice(deviceId, "address=127.0.0.1; port=" + port + "; user=Admin; password=" + password + "; displayName=Device " + port + "; model=Sim MFP C300");
            AccountInfo.Instance.SetManaged(new List<string> { deviceId }, true);
            return deviceId;
        }

        static List<AccountPollingResult> Poll(string deviceId)
        {
            List<AccountPollingResult> results = new List<AccountPollingResult>();
            // The handler is attached only around the refresh, so results of other polls are not
            // collected; Last in the failure test relies on at least one result arriving before
            // RefreshDevices returns.
            GlobalEventHandler handler = (sender, e) => results.Add((AccountPollingResult)e[AccountPolling.ResultEvent]);
            EventManagerFactory.GetEventManager().AddHandler(AccountPolling.ResultEvent, handler);
            AccountPolling.RefreshDevices(new List<string> { deviceId }, AccountPolling.AccountPollingProperties.All);
            EventManagerFactory.GetEventManager().RemoveHandler(AccountPolling.ResultEvent, handler);
            return results;
        }

        static DataRow Row(TableManagerView view, string column, string id)
        {
            // Reloads first so the row reflects the latest poll; Single requires exactly one row
            // with that id.
            view.Reload();
            return view.Table.Rows.Cast<DataRow>().Single(row => (string)row[column] == id);
        }

        [Fact]
        public void RefreshFillsTheViewsAndAddedPagesShowNewCountersAndTheOverLimitStatus()
        {
            string deviceId = Managed(9205);
            Poll(deviceId);
            AccountsManagerView accounts = new AccountsManagerView();
            AccountingDevicesManagerView devices = new AccountingDevicesManagerView();
            // ItemArray is filtered by the column name at each index, so the values come in the
            // table's column order: name, print total, status.
            Assert.Equal(new object[] { "Sales", 150m, "Normal" }, Row(accounts, "ACCOUNT_ID", "5001").ItemArray.Where((v, i) => new[] { "ACCOUNT_NAME", "PRINT_TOTAL", "ACCOUNT_STATUS" }.Contains(accounts.Table.Columns[i].ColumnName)));
            // The device on port 9205 reports two accounts.
            Assert.Equal("2", Row(devices, "DEVICE_ID", deviceId)["NUMBER_ACCOUNTS"]);

            // Adds 60 print-black pages to account 5001, so its print total goes from 150 to 210
            // at the next poll.
            Process addPages = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../../../stubs/DeviceService/bin/Debug/net48/DeviceService.exe") + " add-pages 9205 5001 print-black 60") { UseShellExecute = false });
            addPages.WaitForExit();
            Poll(deviceId);

            DataRow account = Row(accounts, "ACCOUNT_ID", "5001");
            Assert.Equal(210m, account["PRINT_TOTAL"]);
            // At 210 the account is reported as Exceeded, which falls in the Error status group.
            Assert.Equal("Exceeded", account["ACCOUNT_STATUS"]);
            Assert.Equal(StatusGroup.Error, AccountInfo.GetStatusGroup((string)account["ACCOUNT_STATUS"]));
            // The account's status does not change the device's own status, which stays Ready.
            Assert.Equal("Ready", AccountInfo.Instance.GetPropertyById(deviceId, "DEVICE_STATUS"));
        }

        /// <summary>
        /// Port 9209 has no listener and fails as not responding with the device Disconnected; a
        /// wrong password on 9205 fails the login and gives Error.
        /// </summary>
        [Theory]
        [InlineData(9209, "Admin", "Disconnected", AccountPolling.NotResponding)]
        [InlineData(9205, "Wrong", "Error", AccountPolling.LoginRefused)]
        public void ADeviceThatDoesNotAnswerOrRefusesTheLoginFailsItsPollAndShowsIt(int port, string password, string status, string reason)
        {
            string deviceId = Managed(port, password);

            AccountPollingResult result = Poll(deviceId).Last();

            Assert.False(result.Result);
            Assert.Equal(reason, result.Reason);
            Assert.Equal(status, DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, "DEVICE_STATUS"));
            // Only the not-responding case maps to the Disconnected status group.
            Assert.Equal(StatusGroup.Disconnected == AccountInfo.GetStatusGroup(status), port == 9209);
        }

        [Fact]
        public void APollWritesNewAndChangedAccountsAndDeletesVanishedOnesFiringTheirEvents()
        {
            string deviceId = Managed(9201);
            // Counters for 1001 and 9999 are stored first with a print total of 1, so the poll
            // must update one account and delete one the device does not report.
            ObjectE stored = new ObjectE(deviceId) { TableName = "ACC_DEVICE" };
            foreach (string accountId in new[] { "1001", "9999" })
            {
                ObjectE counters = new ObjectE(deviceId, accountId) { TableName = "ACC_COUNTERS" };
                counters.Properties.Add("PRINT_TOTAL", 1);
                stored.InnerObjects.Add(counters);
            }
            AccountInfoMemoryDB.InsertUpdateAccountingEntry(deviceId, stored, true);
            // Level1 is set before polling, so the status computed during the poll is Warning.
            PollingManager.Instance.SetDefaulAccountPollingRecord(new AccountPollingRecord { WarningLevel = AccountPollingRecord.WarningLevels.Level1 });
            List<GlobalEventArgs> fired = new List<GlobalEventArgs>();
            // The lock and the half-second sleep after the poll allow for events raised on other
            // threads after RefreshDevices returns.
            GlobalEventHandler handler = (sender, e) => { lock (fired) fired.Add(e); };
            EventManagerFactory.GetEventManager().AddHandler(AccountInfoDBConstant.EVENT_ACCOUNTING_DATA_ALL_OPERATIONS, handler);

            Poll(deviceId);
            System.Threading.Thread.Sleep(500);
            EventManagerFactory.GetEventManager().RemoveHandler(AccountInfoDBConstant.EVENT_ACCOUNTING_DATA_ALL_OPERATIONS, handler);

            DataTable counters1001 = AccountInfoMemoryDB.GetDeviceCounters(deviceId);
            // 1002 arrives new from the device, 1001 is kept with its counters updated from 1 to
            // 150, and 9999 is gone.
            Assert.Equal(new[] { "1001", "1002" }, counters1001.Rows.Cast<DataRow>().Select(r => (string)r["ACCOUNT_ID"]).OrderBy(id => id));
            Assert.Equal(150m, counters1001.Select("ACCOUNT_ID = '1001'")[0]["PRINT_TOTAL"]);
            Assert.Equal("Warning", AccountInfoMemoryDB.GetAccountObject(deviceId, "1001").AccountStatus);
            Assert.Equal("1(200)", AccountInfoMemoryDB.GetAccountObject(deviceId, "1001").PrintTotalR);
            // An added or changed account is announced with its ObjectE as the new value, and the
            // deletion with the list of removed ids, here only 9999.
            Assert.Contains(fired, e => e["DeviceAccountingDataNewValue"] is ObjectE);
            Assert.Contains(fired, e => (e["DeviceAccountingDataNewValue"] as List<string>)?.SequenceEqual(new[] { "9999" }) == true);
        }

        [Fact]
        public void UnmanagingDropsTheDevicesAccountsFromTheAccountsViewAndManagingWithARefreshBringsThemBack()
        {
            string deviceId = Managed(9201);
            Poll(deviceId);
            AccountsManagerView accounts = new AccountsManagerView();

            // Unmanaging removes the device's accounts from the view at once, and the MANAGE
            // property reads "0".
            AccountInfo.Instance.SetManaged(new List<string> { deviceId }, false);
            accounts.Reload();
            Assert.Equal(0, accounts.Table.Rows.Count);
            Assert.Equal("0", AccountInfo.Instance.GetPropertyById(deviceId, "MANAGE"));

            AccountInfo.Instance.SetManaged(new List<string> { deviceId }, true);
            // After managing again, the poll refills the view with the device's two accounts.
            Poll(deviceId);
            accounts.Reload();
            Assert.Equal(2, accounts.Table.Rows.Count);
        }

        /// <summary>
        /// With a time of 10:30: a daily schedule checked before 10:30 is due the same day and at
        /// exactly 10:30 the next day, so due is strictly after; Weekday 3 gives the coming
        /// Wednesday; a month day already passed rolls to next month; 32 falls on the month's last
        /// day.
        /// </summary>
        [Theory]
        [InlineData(AccountPollingRecord.AccountPollingMode.Daily, 0, 1, "2026-12-14 10:00", "2026-12-14 10:30")]
        [InlineData(AccountPollingRecord.AccountPollingMode.Daily, 0, 1, "2026-12-14 10:30", "2026-12-15 10:30")]
        [InlineData(AccountPollingRecord.AccountPollingMode.Weekly, 3, 1, "2026-12-14 10:00", "2026-12-16 10:30")]
        [InlineData(AccountPollingRecord.AccountPollingMode.Monthly, 0, 15, "2026-12-15 11:00", "2027-01-15 10:30")]
        [InlineData(AccountPollingRecord.AccountPollingMode.Monthly, 0, 32, "2027-02-01 00:00", "2027-02-28 10:30")]
        public void AScheduleComesDueAtItsNextDayAndTime(AccountPollingRecord.AccountPollingMode mode, int weekday, int monthDay, string after, string due)
        {
            AccountPollingRecord record = new AccountPollingRecord("d") { Mode = mode, Weekday = (AccountPollingRecord.Weekdays)weekday, MonthDay = monthDay, Time = DateTime.Parse("2000-01-01 10:30") };

            Assert.Equal(DateTime.Parse(due), record.NextDue(DateTime.Parse(after)));
        }

        [Fact]
        public void ADeviceIsPolledWhenItsOwnScheduleComesDueAndNotBefore()
        {
            string deviceId = Managed(9201);
            // Truncates now to the whole minute so the schedule lands exactly one minute later.
            DateTime now = DateTime.Today.AddMinutes((int)DateTime.Now.TimeOfDay.TotalMinutes);
            AccountPollingRecord record = PollingManager.Instance.GetAccountPollingRecord(deviceId);
            record.Time = now.AddMinutes(1);
            PollingManager.Instance.SetAccountPollingRecord(record);
            PollingManager.Instance.SetDefaulAccountPollingRecord(new AccountPollingRecord { Enable = false });

            // The first window ends 30 seconds before the due minute, so nothing is polled; the
            // second window covers it, so the device is polled and gets its two accounts.
            PollingManager.Instance.PollDueDevices(now, now.AddSeconds(30));
            Assert.Equal(0, AccountInfoMemoryDB.GetDeviceCounters(deviceId).Rows.Count);
            PollingManager.Instance.PollDueDevices(now.AddSeconds(30), now.AddMinutes(2));

            Assert.Equal(2, AccountInfoMemoryDB.GetDeviceCounters(deviceId).Rows.Count);
            // Polling leaves the record's time of day as it was set.
            Assert.Equal(now.AddMinutes(1).Minute, PollingManager.Instance.GetAccountPollingRecord(deviceId).Time.Minute);
        }
    }
}
