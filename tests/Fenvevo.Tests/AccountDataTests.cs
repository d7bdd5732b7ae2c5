/*
 * Checks the in-memory account store, AccountInfoMemoryDB: devices are fed in as ObjectE trees and
 * read back through its DataTables and objects, account statuses are recomputed, devices
 * unmanaged, and the data exported and imported again. Device, Counters and Restrictions build
 * those trees, a device object with table name ACC_DEVICE and MANAGE 1 holding per-account
 * ACC_COUNTERS and ACC_RESTRICTIONS objects. Fired listens for one named event on the shared event
 * manager around an action, and Column turns a table into a sorted string array so assertions do
 * not depend on row order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Workspace;
using FirebirdSql.Data.FirebirdClient;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Part 005's account data (AccountInfoMemoryDB and its workspace export and import) on a new
    /// workspace in a temporary folder of the Firebird server started by tests/run.sh.
    /// </summary>
    public class AccountDataTests : NewWorkspaceTests
    {
        static ObjectE Device(string deviceId, params ObjectE[] accounts)
        {
            ObjectE device = new ObjectE(deviceId) { TableName = "ACC_DEVICE" };
            device.Properties.Add("MANAGE", 1);
            device.InnerObjects.AddRange(accounts);
            return device;
        }

        /// <summary>
        /// Besides the two totals, the counters carry a name built from the account ID (a1 gives
        /// "name of a1") and the status Stored, which the status theory below recomputes.
        /// </summary>
        static ObjectE Counters(string deviceId, string accountId, int printTotal, int copyTotal)
        {
            ObjectE counters = new ObjectE(deviceId, accountId) { TableName = "ACC_COUNTERS" };
            counters.Properties.Add("ACCOUNT_NAME", "name of " + accountId);
            counters.Properties.Add("ACCOUNT_STATUS", "Stored");
            counters.Properties.Add("ACCOUNT_STATUS_INT", 0);
            counters.Properties.Add("PRINT_TOTAL", printTotal);
            counters.Properties.Add("COPY_TOTAL", copyTotal);
            return counters;
        }

        static ObjectE Restrictions(string deviceId, string accountId, string limit)
        {
            ObjectE restrictions = new ObjectE(deviceId, accountId) { TableName = "ACC_RESTRICTIONS" };
            restrictions.Properties.Add("PRINT_TOTAL_R", limit);
            restrictions.Properties.Add("COPY_TOTAL_R", limit);
            return restrictions;
        }

        /// <summary>Runs the action and returns the event the name gives that it fired.</summary>
        static GlobalEventArgs Fired(string eventName, Action action)
        {
            // Waits up to 5 s for the handler, so an event raised on another thread after the
            // action returns is still caught; if none arrives in time, null is returned and the
            // caller's indexing fails.
            GlobalEventArgs fired = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            GlobalEventHandler handler = (sender, e) => { fired = e; done.Set(); };
            EventManagerFactory.GetEventManager().AddHandler(eventName, handler);
            try
            {
                action();
                done.Wait(5000);
            }
            finally
            {
                EventManagerFactory.GetEventManager().RemoveHandler(eventName, handler);
            }
            return fired;
        }

        static void StoreTwoDevices()
        {
            // Two devices share account a1: d1 gives a1 10 prints and a2 5, d2 gives a1 7, which
            // the tests sum per account and per device.
            AccountInfoMemoryDB.InsertUpdateAccountingEntry("d1", Device("d1", Counters("d1", "a1", 10, 1), Counters("d1", "a2", 5, 0)), true);
            AccountInfoMemoryDB.InsertUpdateAccountingEntry("d2", Device("d2", Counters("d2", "a1", 7, 2)), true);
        }

        static string[] Column(DataTable table, string column)
        {
            // Rows are ordered by the string form of their first column and the named column is
            // returned as strings, so the comparison ignores insertion order but sorts as text.
            return table.Rows.Cast<DataRow>().OrderBy(row => row[0].ToString()).Select(row => row[column].ToString()).ToArray();
        }

        [Fact]
        public void StoredDeviceAccountsAreReadBackThroughTheAccountsAndAccountingDevicesData()
        {
            ObjectE d1 = Device("d1", Counters("d1", "a1", 10, 1), Counters("d1", "a2", 5, 0));
            GlobalEventArgs fired = Fired(AccountInfoDBConstant.EVENT_ACCOUNTING_DATA_ALL_OPERATIONS,
                () => AccountInfoMemoryDB.InsertUpdateAccountingEntry("d1", d1, true));
            AccountInfoMemoryDB.InsertUpdateAccountingEntry("d2", Device("d2", Counters("d2", "a1", 7, 2)), true);

            // The all-operations event carries the very ObjectE passed in, not a copy.
            Assert.Same(d1, fired["DeviceAccountingDataNewValue"]);
            DataTable accounts = AccountInfoMemoryDB.GetAccounts();
            Assert.IsType<AccountInfoDataSet.ACCOUNTSRow>(accounts.Rows[0]);
            Assert.Equal(new[] { "a1", "a2" }, Column(accounts, "ACCOUNT_ID"));
            // Account rows sum over devices: a1 has 10 on d1 plus 7 on d2, giving 17, and a2 has
            // 5.
            Assert.Equal(new[] { "17", "5" }, Column(accounts, "PRINT_TOTAL"));
            Assert.Equal(new[] { "name of a1", "name of a2" }, Column(accounts, "ACCOUNT_NAME"));
            DataTable devices = AccountInfoMemoryDB.GetAccountingDevices();
            Assert.IsType<AccountInfoDataSet.ACCOUNTING_DEVICESRow>(devices.Rows[0]);
            // Device rows sum over their accounts: d1 has 10 plus 5, giving 15, and d2 has 7.
            Assert.Equal(new[] { "15", "7" }, Column(devices, "PRINT_TOTAL"));
            Assert.Equal(new[] { "1", "1" }, Column(devices, "MANAGE"));
            // By account ID the totals are not summed: a1 yields one row per device, 10 and 7.
            Assert.Equal(new[] { "10", "7" }, Column(AccountInfoMemoryDB.GetDataByAccountID("a1"), "PRINT_TOTAL"));
            Assert.Equal(2, AccountInfoMemoryDB.GetDeviceAccountObject("d1", false, false).AccountsCounters.Count);
        }

        /// <summary>
        /// Each row changes one input from another: rows one and two swap the current and previous
        /// warning level, rows three and four differ only in copy total, and row five differs from
        /// row one only in the limit string.
        /// </summary>
        [Theory]
        [InlineData("1(100)", 85, 0, 0.8, 0.9, "Warning")]
        [InlineData("1(100)", 85, 0, 0.9, 0.8, "Normal")]
        [InlineData("1(100)", 150, 85, 0.8, 0.9, "Exceeded")]
        [InlineData("1(100)", 150, 0, 0.8, 0.9, "Stored")]
        [InlineData("2(100)", 85, 0, 0.8, 0.9, "Stored")]
        public void AccountStatusIsRecomputedFromLimitsWhereTheWarningLevelChangeMovesIt(string limit, int printTotal, int copyTotal, double warningLevel, double previousWarningLevel, string status)
        {
            ObjectE device = Device("d1", Counters("d1", "a1", printTotal, copyTotal), Restrictions("d1", "a1", limit));
            // Stored with the status Stored that Counters sets, so any other expected status comes
            // from the recomputation.
            AccountInfoMemoryDB.InsertUpdateAccountingEntry("d1", device, true);

            // The levels are cast to decimal here because attribute arguments such as InlineData
            // cannot carry decimals.
            AccountInfoMemoryDB.UpdateAccountStatus((decimal)warningLevel, (decimal)previousWarningLevel);

            Assert.Equal(status, AccountInfoMemoryDB.GetAccountObject("d1", "a1").AccountStatus);
        }

        [Fact]
        public void UnmanagingADeviceDropsItsAccountsAndManagingItMarksItManagedAgain()
        {
            StoreTwoDevices();

            // The manage event carries the device ID under the event's own name as key, and the
            // new state as the string "False".
            GlobalEventArgs fired = Fired(AccountInfoDBConstant.EVENT_DEVICE_MANAGE, () => AccountInfoMemoryDB.ChangeManage("d1", false));

            Assert.Equal("d1", fired[AccountInfoDBConstant.EVENT_DEVICE_MANAGE]);
            Assert.Equal("False", fired["Manage"]);
            Assert.False(AccountInfoMemoryDB.IsDeviceManaged("d1"));
            // Only d2's account a1 is left, while the devices table still has two rows, one of
            // them now with MANAGE 0.
            Assert.Equal(new[] { "a1" }, Column(AccountInfoMemoryDB.GetAccounts(), "ACCOUNT_ID"));
            Assert.Equal(new[] { "0", "1" }, Column(AccountInfoMemoryDB.GetAccountingDevices(), "MANAGE"));
            AccountInfoMemoryDB.ChangeManage("d1", true);
            Assert.True(AccountInfoMemoryDB.IsDeviceManaged("d1"));
        }

        [Fact]
        public void ExportedAccountDataImportsIntoANewWorkspaceAndAnotherVersionIsSkipped()
        {
            StoreTwoDevices();
            // The items built under this path are filtered to the account data one by its full
            // type name.
            IWSImportExport importExport = AddInTree.BuildItems<IWSImportExport>("/Fenvevo/Workspace/ImportExport", null).Single(item => item.GetType().FullName == "Fenvevo.Account.Data.AccountInfoData.ImportExport");
            string exportDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N"))).FullName;
            folders.Add(exportDir);
            Properties exported = importExport.GetExportData(exportDir);
            // Importing into a new workspace means the rows checked below cannot be left over from
            // StoreTwoDevices.
            OpenNewWorkspace();

            Properties otherVersion = new Properties();
            otherVersion.Set("AddInDataVersion", "2.0.0.0");
            otherVersion.Set("AddInData", exported["AddInData"]);
            importExport.ProcessImportData(otherVersion, exportDir);
            Assert.Equal(0, AccountInfoMemoryDB.GetDeviceTable().Rows.Count);
            importExport.ProcessImportData(exported, exportDir);

            // The export names its data file in AddInData, and the import restores both devices
            // and the summed totals 17 and 5 seen before export.
            Assert.Equal("AccountInfoData.xml", exported["AddInData"]);
            Assert.Equal(new[] { "d1", "d2" }, Column(AccountInfoMemoryDB.GetDeviceTable(), "DEVICE_ID"));
            Assert.Equal(new[] { "17", "5" }, Column(AccountInfoMemoryDB.GetAccounts(), "PRINT_TOTAL"));
        }
    }
}
