/*
 * Runs one account operation for the constructor's accounts on each of its devices: DoOperation
 * does it under a progress window and ResetCounters does it silently, and both call Operate once
 * per device. Operate holds exclusive write access to the device, unlocks its account controller,
 * applies the change, locks it again, and gathers per-account failures from the controller's
 * result events. It then polls the device or updates the in-memory data, and returns a failure
 * text or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Account.Controllers.AccountController;
using Fenvevo.Account.Controllers.AccountController.Exceptions;
using Fenvevo.Account.Controllers.AccountController.ValueObjects;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Data.DeviceInfoData;
using Fenvevo.Device.Services.DeviceConnection;

namespace Fenvevo.Account.Applications.AccountInfo.AddRemove
{
    /// <summary>
    /// Adds accounts to devices, removes them or resets their counters, through each device's
    /// account controller; then the devices are polled (AccountInfo.RefreshFromDevice), or without
    /// a poll the change itself is written to the account data, so that the views show it.
    /// </summary>
    public class UIController
    {
        /// <summary>
        /// Only AccountDevicesAdd and AccountDevicesRemove get their own branch in Operate; the
        /// other three all reset counters, and ResetFromSelectedDevice alone swaps the account list
        /// for every account on the device.
        /// </summary>
        public enum AccountOperations
        {
            AccountDevicesAdd,
            AccountDevicesRemove,
            AccountDevicesReset,
            /// <summary>Resets the listed accounts on the devices.</summary>
            ResetSelected,
            /// <summary>Resets every account on the devices.</summary>
            ResetFromSelectedDevice
        }

        /// <summary>
        /// Null lists become empty ones, so with no devices DoOperation ends at once with success
        /// and Operate is never called.
        /// </summary>
        public UIController(List<AccountContent> accounts, List<DeviceContent> devices)
        {
            AccountContentL = accounts ?? new List<AccountContent>();
            DeviceContentL = devices ?? new List<DeviceContent>();
        }

        public List<AccountContent> AccountContentL { get; private set; }

        public List<DeviceContent> DeviceContentL { get; set; }

        /// <summary>Runs the operation on each device while a progress window lists how each went; it stays open when one failed.</summary>
        public void DoOperation(AccountOperations operation)
        {
            using (LoadingWindow window = new LoadingWindow())
            {
                // The caption key is built from the enum member's name, e.g.
                // "caption_AccountDevicesAdd", so renaming a member needs a matching localized
                // string.
                window.SetWindowCaption(LocalizeManager.GetLocalized("caption_" + operation));
                window.SetHeaderText(string.Join(", ", AccountContentL.Select(a => a.AccountId)));
                window.SetColumns(new[] { "col_device", "col_result" }.Select(LocalizeManager.GetLocalized).ToArray());
                window.SetProgressMaximum(DeviceContentL.Count);
                window.SetProgressType(ProgressBarStyle.Continuous);
                window.ProcessDelegate = delegate(IProgressSender sender)
                {
                    bool success = true;
                    foreach (DeviceContent device in DeviceContentL)
                    {
                        string fault = Operate(device.DeviceId, operation);
                        // &= keeps success false once any device has failed, while the loop still
                        // goes on to the remaining devices.
                        success &= fault == null;
                        // The tab splits the message into the two columns set above: the device
                        // name (or its ID) and the localized result.
                        sender.SendMessage((device.DisplayName ?? device.DeviceId) + "\t" + LocalizeManager.GetLocalized(fault ?? "operation_done"),
                            fault == null ? ProgressSenderIconList.Success : ProgressSenderIconList.Error);
                        sender.IncrementProgress();
                    }
                    sender.ThreadFinished(success);
                    if (success)
                        sender.CloseProgress();
                };
                window.ShowDialog();
            }
        }

        /// <summary>Resets the counters (ResetSelected: of the listed accounts; ResetFromSelectedDevice: of all) on each device, without a window.</summary>
        public void ResetCounters(AccountOperations operation)
        {
            // Operate's result is dropped here, so a failing device is neither reported nor stops
            // the loop.
            foreach (DeviceContent device in DeviceContentL)
                Operate(device.DeviceId, operation);
        }

        /// <summary>Does the operation on the device and brings the result into the account data; null, or why it failed.</summary>
        string Operate(string deviceId, AccountOperations operation)
        {
            // Remove and reset use this list; add builds its values from AccountContentL directly.
            List<string> accountIds = AccountContentL.Select(a => a.AccountId).ToList();
            List<string> faults = new List<string>();
            // The controller reports each account's outcome as a global event rather than a return
            // value. This handler keeps only the failures for this device, each as "<account ID>:
            // <localized reason>".
            GlobalEventHandler failed = delegate(object sender, GlobalEventArgs e)
            {
                AccountsControllerResult result = (AccountsControllerResult)e[AccountController.ResultEvent];
                if (result.DeviceID == deviceId && !result.Result)
                    faults.Add(result.Account.AccountID + ": " + LocalizeManager.GetLocalized(result.Reason));
            };
            DeviceConnection connection = DeviceConnection.Instance;
            // Taken before the handler is registered and released in the outer finally, whichever
            // way Operate leaves.
            AccessHandle handle = connection.RequestExclusiveAccess(deviceId, new AccessLevel("Configuring", AccessMode.WriteMode), 0);
            EventManagerFactory.GetEventManager().AddHandler(AccountController.ResultEvent, failed);
            try
            {
                IAccountController controller = AccountController.GetController(connection.GetPrimaryConnection(deviceId).GetAdaptorParams(),
                    (string)DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.MODEL_NAME), deviceId);
                // Read from the device before UnlockSecurity, so every account the device holds is
                // reset, not only the listed ones.
                if (operation == AccountOperations.ResetFromSelectedDevice)
                    accountIds = controller.GetAccountList().Select(a => a.AccountID).ToList();
                // A refused unlock returns here; the outer finally still removes the handler and
                // releases the device.
                if (!controller.UnlockSecurity())
                    return AccountPolling.LoginRefused;
                try
                {
                    if (operation == AccountOperations.AccountDevicesAdd)
                        controller.AddAccounts(AccountContentL.Select(a => new AccountsValue(a.AccountId) { AccountName = a.AccountName, AccountSubName = a.AccountSubName }).ToArray());
                    else if (operation == AccountOperations.AccountDevicesRemove)
                        controller.RemoveAccounts(accountIds.ToArray());
                    else
                        controller.ResetCounters(accountIds.ToArray());
                }
                finally
                {
                    // Locks the device again even when the add, remove or reset throws; the
                    // exception then reaches the outer catch.
                    controller.LockSecurity();
                }
            }
            catch (Exception e)
            {
                // AccountControllerException: no answer or a refused login; else e.g. a device missing from the device list
                return e is AccountControllerException && e.Message == "AUTHENTICATION_ERROR" ? AccountPolling.LoginRefused : AccountPolling.NotResponding;
            }
            finally
            {
                // The handler closes over this call's deviceId and faults; if it stayed registered
                // it would go on collecting results during later calls.
                EventManagerFactory.GetEventManager().RemoveHandler(AccountController.ResultEvent, failed);
                connection.ReleaseExclusiveAccess(handle);
            }
            // Reached only when the device call did not throw; account failures collected by the
            // handler do not skip this update.
            if (AccountInfo.RefreshFromDevice)
                AccountPolling.RefreshDevices(new List<string> { deviceId }, AccountPolling.AccountPollingProperties.DeviceData);
            else if (operation == AccountOperations.AccountDevicesAdd)
            {
                // A device node with one counters node per added account, each carrying the
                // account's name and sub-name, is the ObjectE tree handed to
                // InsertUpdateAccountingEntry.
                ObjectE device = new ObjectE(deviceId) { TableName = AccountInfoDBConstant.TBL_ACC_DEVICE };
                foreach (AccountContent account in AccountContentL)
                {
                    ObjectE counters = new ObjectE(deviceId, account.AccountId) { TableName = AccountInfoDBConstant.TBL_ACC_COUNTERS };
                    counters.Properties.Add(AccountInfoDBConstant.ACC_ACCOUNTNAME, account.AccountName);
                    counters.Properties.Add(AccountInfoDBConstant.ACC_ACCOUNTSUBNAME, account.AccountSubName);
                    device.InnerObjects.Add(counters);
                }
                AccountInfoMemoryDB.InsertUpdateAccountingEntry(deviceId, device, true);
            }
            else if (operation == AccountOperations.AccountDevicesRemove)
                AccountInfoMemoryDB.DeleteAccounts(deviceId, accountIds);
            else
                AccountInfoMemoryDB.ResetCounters(new Dictionary<string, List<string>> { { deviceId, accountIds } });
            // Null means no account failed on this device. Otherwise the failures are joined by ";
            // ", and DoOperation passes that text to LocalizeManager.GetLocalized like any other
            // result key.
            return faults.Count == 0 ? null : string.Join("; ", faults);
        }
    }
}
