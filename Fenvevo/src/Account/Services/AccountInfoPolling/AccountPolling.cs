/*
 * Reads a device's accounts and accounting settings over its account controller and mirrors them
 * into the in-memory account tables. The three public entry points all run Poll. Poll checks that
 * the device is managed and holds a read access handle on the device connection for the whole
 * exchange. It builds one device ObjectE whose inner objects are the counter, restriction and
 * media rows, writes it in one call, then deletes accounts the device no longer lists. Progress is
 * fired at 30, 60 and 100 through Fire, and the device status is written once the handle is
 * released, whether the exchange succeeded or threw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Fenvevo.Account.Controllers.AccountController;
using Fenvevo.Account.Controllers.AccountController.Exceptions;
using Fenvevo.Account.Controllers.AccountController.ValueObjects;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Account.Services.AccountInfoPolling.Api;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Data.DeviceInfoData;
using Fenvevo.Device.Services.DeviceConnection;

namespace Fenvevo.Account.Services.AccountInfoPolling
{
    /// <summary>
    /// Asks managed devices, through the account controller, for their accounts (counters and
    /// limits) and accounting settings, and stores them with AccountInfoMemoryDB: new and changed
    /// accounts are written, vanished ones deleted, each account's status computed from its
    /// counters, its limits and the default record's warning level. Each step is fired as
    /// ACCOUNT_POLLING_RESULT; a device that does not answer (or is not in the device list) is set
    /// Disconnected in the device table, one that refuses the login Error.
    /// </summary>
    public static class AccountPolling
    {
        /// <summary>
        /// Selects what Poll reads: DeviceData only the account list, AccountingDevice only the
        /// device's account settings and media lists, All both.
        /// </summary>
        public enum AccountPollingProperties
        {
            DeviceData,
            AccountingDevice,
            All
        }

        /// <summary>
        /// Key of both the fired event and the AccountPollingResult stored in its arguments.
        /// </summary>
        public const string ResultEvent = "ACCOUNT_POLLING_RESULT";
        /// <summary>
        /// The three failure reasons are keys that RefreshDevice hands to LocalizeManager.
        /// </summary>
        public const string NotManaged = "device_not_managed";
        public const string NotResponding = "device_not_responding";
        public const string LoginRefused = "device_login_refused";

        // Each counter with a limit: its column, the restriction's column, the BalItemValue and BalLimitValue fields.
        static readonly string[,] limits = {
            { "PRINT_TOTAL", "PRINT_TOTAL_R", "BalItem_PrinterTotal", "BalLim_PrinterTotal" },
            { "PRINT_FULLCOLOR", "PRINT_FULLCOLOR_R", "BalItem_PrinterColor", "BalLim_PrinterFullColor" },
            { "COPY_TOTAL", "COPY_TOTAL_R", "BalItem_CopyTotal", "BalLim_CopyTotal" },
            { "COPY_FULLCOLOR", "COPY_FULLCOLOR_R", "BalItem_CopyFullColor", "BalLim_CopyFullColor" },
            { "SCAN_TOTAL", "SCAN_TOTAL_R", "BalItem_ScanTotal", "BalLim_ScanTotal" },
            { "SCAN_OTHER", "SCAN_OTHER_R", "BalItem_ScanOther", "BalLim_ScanOther" },
            { "FAX_TRANSMISSION_PAGES", "FAX_TRANSMISSION_R", "BalItem_FaxSend", "BalLim_FaxSend" } };

        /// <summary>Polls the device whole; throws AccountControllerException with the reason when it fails.</summary>
        public static void RefreshDevice(string deviceId)
        {
            // Only this entry point reports failure to its caller; the others leave it to the
            // fired ACCOUNT_POLLING_RESULT events.
            AccountPollingResult result = Poll(deviceId, AccountPollingProperties.All);
            if (!result.Result)
                throw new AccountControllerException(LocalizeManager.GetLocalized(result.Reason));
        }

        public static void RefreshDevices(List<string> deviceIds, AccountPollingProperties properties)
        {
            // Devices are polled one after another on the calling thread; their results are
            // dropped here and reach listeners only through the events.
            foreach (string deviceId in deviceIds)
                Poll(deviceId, properties);
        }

        public static void RefreshDeviceImmediate(string deviceId, AccountPollingProperties properties)
        {
            // PollingManager uses this with All for scheduled polls.
            Poll(deviceId, properties);
        }

        static AccountPollingResult Poll(string deviceId, AccountPollingProperties properties)
        {
            // An unmanaged device is not contacted and its device status is left as it was; the
            // failure is fired at progress 100 right away.
            if (!AccountInfoMemoryDB.IsDeviceManaged(deviceId))
                return Fire(new AccountPollingResult(deviceId, false, NotManaged, 100));
            AccountPollingResult result;
            // Stays Ready unless the exchange throws, and is written to the device table after the
            // handle is released.
            string status = DbUtility.DevicesDBFields.STATUS_READY;
            DeviceConnection connection = DeviceConnection.Instance;
            // The handle is taken before the try and released in finally, so it is freed whatever
            // the controller calls throw.
            AccessHandle handle = connection.RequestExclusiveAccess(deviceId, new AccessLevel("Polling", AccessMode.Read), 0);
            try
            {
                // The controller is picked from the primary connection's adaptor parameters and
                // the model name held in the device table.
                IAccountController controller = AccountController.GetController(connection.GetPrimaryConnection(deviceId).GetAdaptorParams(),
                    (string)DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.MODEL_NAME), deviceId);
                Fire(new AccountPollingResult(deviceId, true, null, 30));
                // The device entry gathers every row of this poll: its own properties plus
                // counter, restriction and media rows as inner objects, so one
                // InsertUpdateAccountingEntry call stores them all.
                ObjectE device = new ObjectE(deviceId) { TableName = AccountInfoDBConstant.TBL_ACC_DEVICE };
                // Stays empty unless the account list was read, so an AccountingDevice poll never
                // deletes accounts.
                List<string> vanished = new List<string>();
                if (properties != AccountPollingProperties.AccountingDevice)
                {
                    AccountsListValue accounts = controller.GetAccountList();
                    // The default record's share is used for every device, even one with a
                    // schedule of its own, e.g. 0.8 for Level2.
                    decimal warningShare = PollingManager.Instance.GetDefaulAccountPollingRecord().WarningShare;
                    device.Properties.Add(AccountInfoDBConstant.DEV_NUMBERACCOUNTS, accounts.Count.ToString());
                    foreach (AccountsValue account in accounts)
                        device.InnerObjects.AddRange(AccountObjects(deviceId, account, warningShare));
                    // An account stored for the device but absent from the list just read is
                    // collected for deletion.
                    foreach (DataRow row in AccountInfoMemoryDB.GetDeviceCounters(deviceId).Rows)
                        if (!accounts.IsUserExists((string)row[AccountInfoDBConstant.ACCOUNT_ID]))
                            vanished.Add((string)row[AccountInfoDBConstant.ACCOUNT_ID]);
                }
                if (properties != AccountPollingProperties.DeviceData)
                {
                    AccountsDeviceValue settings = controller.GetDeviceAccountSettings();
                    // Enum settings are stored as their numeric values in text form.
                    device.Properties.Add(AccountInfoDBConstant.DEV_ACCOUNTMODEMAIN, ((int)settings.AccountModeMain).ToString());
                    device.Properties.Add(AccountInfoDBConstant.DEV_MANAGEMENT_TYPE, ((int)settings.ManagementType).ToString());
                    device.Properties.Add(AccountInfoDBConstant.DEV_ACCOUNT_MODE, ((int)settings.AccountMode).ToString());
                    device.Properties.Add(AccountInfoDBConstant.DEV_ERRORREPORT, ((int)settings.ErrorReport).ToString());
                    device.Properties.Add(AccountInfoDBConstant.DEV_JOBERROR, ((int)settings.ErrorCancel).ToString());
                    device.Properties.Add(AccountInfoDBConstant.DEV_PRINT_PERMITTION, ((int)settings.PrintPermittion).ToString());
                    device.Properties.Add(AccountInfoDBConstant.DEV_COPY_COUNTER, ((int)settings.BalancePattern).ToString());
                    // the media lists in ACC_MEDIA, where the copiers read them: a row per index (type and size), rows beyond both lists emptied
                    int media = Math.Max(AccountInfoMemoryDB.GetDeviceAccountObject(deviceId, true, true).Medias.Count, Math.Max(settings.MediaType.Count, settings.MediaSize.Count));
                    // With 5 stored media rows and a device reporting 3 types and 4 sizes, rows
                    // 000 to 004 are written: row 003 gets a size and a default type, row 004
                    // defaults for both, clearing rows left from a longer earlier list.
                    for (int i = 0; i < media; i++)
                    {
                        // The index is zero-padded to three digits ("000", "001", ...) and, with
                        // the device id, identifies the media row.
                        ObjectE row = new ObjectE(deviceId, i.ToString("D3")) { TableName = AccountInfoDBConstant.TBL_ACC_MEDIA };
                        row.Properties.Add(AccountInfoDBConstant.DEV_PAPERSIZE, settings.MediaSize.ElementAtOrDefault(i));
                        row.Properties.Add(AccountInfoDBConstant.DEV_MADIATYPE, settings.MediaType.ElementAtOrDefault(i));
                        device.InnerObjects.Add(row);
                    }
                }
                Fire(new AccountPollingResult(deviceId, true, null, 60));
                // Vanished accounts are deleted only after this write, and not at all if it
                // throws.
                AccountInfoMemoryDB.InsertUpdateAccountingEntry(deviceId, device, true);
                if (vanished.Count > 0)
                    AccountInfoMemoryDB.DeleteAccounts(deviceId, vanished);
                result = new AccountPollingResult(deviceId, true, null, 100);
            }
            catch (Exception e)
            {
                // AccountControllerException: no answer or a refused login; else e.g. a device missing from the device list
                bool refused = e is AccountControllerException && e.Message == "AUTHENTICATION_ERROR";
                // A refused login sets the device Error and anything else Disconnected; either way
                // the result is a failure at progress 100.
                status = refused ? DbUtility.DevicesDBFields.STATUS_ERROR : DbUtility.DevicesDBFields.STATUS_DISCONNECTED;
                result = new AccountPollingResult(deviceId, false, refused ? LoginRefused : NotResponding, 100);
            }
            finally
            {
                connection.ReleaseExclusiveAccess(handle);
            }
            DeviceInfoMemoryDB.SetProperties(deviceId, new Hashtable { { DbUtility.DevicesDBFields.DEVICE_STATUS, status } });
            // The final result, success or failure, is fired and returned.
            return Fire(result);
        }

        /// <summary>An account's counters (with its status) and restrictions, as the tables keep them.</summary>
        static ObjectE[] AccountObjects(string deviceId, AccountsValue account, decimal warningShare)
        {
            // Both rows are identified by device and account id; the caller receives them as a
            // pair, counters first.
            ObjectE counters = new ObjectE(deviceId, account.AccountID) { TableName = AccountInfoDBConstant.TBL_ACC_COUNTERS };
            ObjectE restrictions = new ObjectE(deviceId, account.AccountID) { TableName = AccountInfoDBConstant.TBL_ACC_RESTRICTIONS };
            counters.Properties.Add(AccountInfoDBConstant.ACC_ACCOUNTNAME, account.AccountName);
            counters.Properties.Add(AccountInfoDBConstant.ACC_ACCOUNTSUBNAME, account.AccountSubName);
            // Each public field of CounterValue fills the Counters column whose name matches it
            // with underscores dropped and case ignored, e.g. a field named PrintTotal would fill
            // PRINT_TOTAL. A field with no such column makes First throw
            // InvalidOperationException, and the poll fails.
            foreach (FieldInfo field in typeof(CounterValue).GetFields())
                counters.Properties.Add(AccountInfoDataSet.Counters.First(c => string.Equals(c.Replace("_", ""), field.Name, StringComparison.OrdinalIgnoreCase)),
                    (int)(long)field.GetValue(account.CounterValue));
            int status = 0;
            for (int i = 0; i < limits.GetLength(0); i++)
            {
                int mode = (int)typeof(BalLimitValue).GetField(limits[i, 3]).GetValue(account.BalLimitValue);
                long limit = (long)typeof(BalItemValue).GetField(limits[i, 2]).GetValue(account.BalItemValue);
                // Reads back a counter the loop above stored, so that loop must run first and each
                // first-column name of limits must be one of its columns.
                int counter = (int)counters.Properties[limits[i, 0]];
                // The restriction is kept as text mode(limit), e.g. "1(500)".
                restrictions.Properties.Add(limits[i, 1], mode + "(" + limit + ")");
                // Only mode 1 affects the status, and each such counter adds its code with OR.
                // With limit 500 and share 0.8, a counter of 500 or more adds CounterExceeded, 400
                // to 499 adds WarningLevelExceeded, and below 400 adds Normal.
                if (mode == 1)
                    status |= counter >= limit ? (int)StatusCodes.CounterExceeded
                        : counter >= limit * warningShare ? (int)StatusCodes.WarningLevelExceeded : (int)StatusCodes.Normal;
            }
            counters.Properties.Add(AccountInfoDBConstant.ACCOUNT_STATUS_INT, status);
            // The text status is derived from the combined integer; ACC_UPDATED stamps local time.
            counters.Properties.Add(AccountInfoDBConstant.ACCOUNT_STATUS, AccountInfoDBConstant.GetAccountStatusByInt(status));
            counters.Properties.Add(AccountInfoDBConstant.ACC_UPDATED, DateTime.Now);
            return new[] { counters, restrictions };
        }

        /// <summary>
        /// Returns its argument so Poll can fire and return a result in one statement; the event
        /// carries a null sender.
        /// </summary>
        static AccountPollingResult Fire(AccountPollingResult result)
        {
            GlobalEventArgs args = new GlobalEventArgs(ResultEvent);
            args[ResultEvent] = result;
            EventManagerFactory.GetEventManager().FireEvent(ResultEvent, null, args);
            return result;
        }
    }
}
