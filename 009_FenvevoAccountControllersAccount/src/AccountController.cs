/*
 * Wraps one device's account settings web service as an IAccountController. GetController points
 * the service at the device's URL and timeout, logs in with the adaptor's user name and password,
 * and keeps the returned token on the service, which sends it with every later request. Single
 * operations go through Call, which turns a missing answer or a non-success result into
 * AccountControllerException. Per-account operations go through ForEachAccount, which reports each
 * account's result as a global event and stops on a cancel event for this device. Counter and
 * limit values reach the value objects by reflection on field names.
 */
using System;
using System.Collections.Generic;
using Fenvevo.Account.Controllers.AccountController.Exceptions;
using Fenvevo.Account.Controllers.AccountController.KMWSDL.ValueObjects;
using Fenvevo.Account.Controllers.AccountController.ModelHandling;
using Fenvevo.Account.Controllers.AccountController.ValueObjects;
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Security.Protection;
using Fenvevo.Core.Services.Messaging;

namespace Fenvevo.Account.Controllers.AccountController
{
    /// <summary>
    /// The account controller of a device, over its account web service (AccountSettingService):
    /// GetController logs in with the device's login and every later call carries the user token.
    /// </summary>
    public class AccountController : IAccountController
    {
        /// <summary>
        /// Name of the per-account result event; the same string is the key of the result in the
        /// event args.
        /// </summary>
        public const string ResultEvent = "ACCOUNT_CONTROLLER_RESULT";
        /// <summary>
        /// Event that stops a running ForEachAccount when its device_id argument equals this
        /// controller's device id.
        /// </summary>
        public const string CancelEvent = "ACCOUNT_CONTROLLER_CANCLE_EVENT";

        // Counter limits: the BalItemValue field, the BalLimitValue field; the first is the device's item name.
        private static readonly string[,] limitItems = {
            { "PrinterTotal", "PrinterTotal" }, { "PrinterColor", "PrinterFullColor" }, { "CopyTotal", "CopyTotal" },
            { "CopyFullColor", "CopyFullColor" }, { "CopyMonoColor", "CopyMonoColor" }, { "FaxSend", "FaxSend" },
            { "ScanTotal", "ScanTotal" }, { "ScanOther", "ScanOther" }, { "TotalPrint", "TotalPrint" },
            { "TotalFullColorPrint", "TotalFullColorPrint" }, { "TotalMonoColorPrint", "TotalMonoColorPrint" } };

        private readonly AdaptorParams adaptorParams;
        private readonly string deviceId;
        private readonly AccountSettingService service = new AccountSettingService();
        /// <summary>
        /// Set by the cancel handler, reset at the start of each ForEachAccount, and read before
        /// each account.
        /// </summary>
        private bool canceled;

        private AccountController(AdaptorParams adaptorParams, string deviceId)
        {
            this.adaptorParams = adaptorParams;
            this.deviceId = deviceId;
            // URL and timeout come from the adaptor params and replace the URL the service was
            // constructed with.
            service.Url = adaptorParams.GetUrl(AccountSettingService.Path);
            service.Timeout = adaptorParams.Timeout;
        }

        public static AccountModel GetDeviceModel(string modelName)
        {
            return AccountModel.Find(modelName);
        }

        /// <summary>A controller logged in to the device; throws AccountControllerException when the login is refused or the device does not answer.</summary>
        public static IAccountController GetController(AdaptorParams adaptorParams, string modelName, string deviceId)
        {
            Log.DebugFormat("AccountController.GetController: {0} ({1}) at {2}", deviceId, modelName, adaptorParams.GetUrl(""));
            AccountController controller = new AccountController(adaptorParams, deviceId);
            // The login goes through Call, so a refused login throws and no controller is
            // returned. The token stored here is added to every later request the service builds.
            controller.service.UserToken = controller.Call(() => controller.service.create_user_token(adaptorParams.UserName, adaptorParams.Password)).user_token;
            // Registers the token as a secret with LogProtector.
            LogProtector.AddSecret(controller.service.UserToken.token);
            return controller;
        }

        public int GetAccountCount()
        {
            return Call(() => service.get_account_number()).number;
        }

        public AccountsListValue GetAccountList()
        {
            AccountsListValue list = new AccountsListValue();
            // A missing account array gives an empty list. Each counter's item name selects the
            // CounterValue field of the same name by reflection.
            foreach (ACCOUNT_ENTRY entry in Call(() => service.get_account_list()).account ?? new ACCOUNT_ENTRY[0])
            {
                AccountsValue account = new AccountsValue(entry.account_id) { AccountName = entry.name, AccountSubName = entry.sub_name };
                foreach (ITEM_ENTRY counter in entry.counter ?? new ITEM_ENTRY[0])
                    typeof(CounterValue).GetField(counter.item).SetValue(account.CounterValue, counter.value);
                // Each limit is matched by its item name against the first column of limitItems.
                // Its value goes to BalItem_ plus the first column, and its mode, cast to
                // balanceLimits, goes to BalLim_ plus the second column. For example, item
                // PrinterColor sets BalItem_PrinterColor and BalLim_PrinterFullColor. Limits whose
                // names are not in the table are ignored.
                foreach (ITEM_ENTRY limit in entry.limit ?? new ITEM_ENTRY[0])
                    for (int i = 0; i < limitItems.GetLength(0); i++)
                        if (limitItems[i, 0] == limit.item)
                        {
                            typeof(BalItemValue).GetField("BalItem_" + limitItems[i, 0]).SetValue(account.BalItemValue, limit.value);
                            typeof(BalLimitValue).GetField("BalLim_" + limitItems[i, 1]).SetValue(account.BalLimitValue, (balanceLimits)limit.mode);
                        }
                list.Add(account);
            }
            return list;
        }

        public void AddAccounts(AccountsValue[] accounts)
        {
            ForEachAccount(accounts, delegate(AccountsValue account)
            {
                Log.DebugObject("AccountController.AddAccounts: ", account);
                ACCOUNT_ENTRY entry = new ACCOUNT_ENTRY { account_id = account.AccountID, name = account.AccountName, sub_name = account.AccountSubName };
                // One limit entry is sent for every table row. Value and mode are read from the
                // same fields that GetAccountList writes, and the mode enum is cast back to int.
                entry.limit = new ITEM_ENTRY[limitItems.GetLength(0)];
                for (int i = 0; i < entry.limit.Length; i++)
                    entry.limit[i] = new ITEM_ENTRY
                    {
                        item = limitItems[i, 0],
                        value = (long)typeof(BalItemValue).GetField("BalItem_" + limitItems[i, 0]).GetValue(account.BalItemValue),
                        mode = (int)typeof(BalLimitValue).GetField("BalLim_" + limitItems[i, 1]).GetValue(account.BalLimitValue),
                    };
                // Uses Send rather than Call, so a refused add does not throw; ForEachAccount
                // reports its result in the event instead.
                return Send(() => service.add_account(entry));
            });
        }

        public void RemoveAllAccounts()
        {
            // Reads the whole list first, which throws if that fails, then deletes each account by
            // its id.
            ForEachAccount(GetAccountList().ToArray(), delegate(AccountsValue account)
            {
                return Send(() => service.delete_account(account.AccountID));
            });
        }

        public void RemoveAccounts(string[] accountIds)
        {
            // These value objects carry only the id; they let ForEachAccount report which account
            // each result belongs to.
            ForEachAccount(Array.ConvertAll(accountIds, id => new AccountsValue(id)), account => Send(() => service.delete_account(account.AccountID)));
        }

        public void ResetCounters(string[] accountIds)
        {
            ForEachAccount(Array.ConvertAll(accountIds, id => new AccountsValue(id)), account => Send(() => service.reset_counter(account.AccountID)));
        }

        public AccountsDeviceValue GetDeviceAccountSettings()
        {
            ACCOUNTING_SETTING_ENTRY setting = Call(() => service.get_accounting_setting()).setting;
            // The integers are cast to the enums unchanged, and media lists missing from the
            // answer become empty lists.
            return new AccountsDeviceValue
            {
                AccountModeMain = (accountModesMain)setting.account_mode_main,
                ManagementType = (ManagementTypes)setting.management_type,
                AccountMode = (accountModes)setting.account_mode,
                ErrorReport = (errorReports)setting.error_report,
                ErrorCancel = (errorCancels)setting.error_cancel,
                PrintPermittion = (printPermittions)setting.print_permission,
                BalancePattern = (balancePatterns)setting.balance_pattern,
                MediaType = new List<string>(setting.media_type ?? new string[0]),
                MediaSize = new List<string>(setting.media_size ?? new string[0]),
            };
        }

        public void EditDeviceAccountSettings(AccountsDeviceValue value)
        {
            Log.DebugObject("AccountController.EditDeviceAccountSettings: ", value);
            // Enums go back as their integer values, and null media lists are sent as null.
            ACCOUNTING_SETTING_ENTRY setting = new ACCOUNTING_SETTING_ENTRY
            {
                account_mode_main = (int)value.AccountModeMain,
                management_type = (int)value.ManagementType,
                account_mode = (int)value.AccountMode,
                error_report = (int)value.ErrorReport,
                error_cancel = (int)value.ErrorCancel,
                print_permission = (int)value.PrintPermittion,
                balance_pattern = (int)value.BalancePattern,
                media_type = value.MediaType == null ? null : value.MediaType.ToArray(),
                media_size = value.MediaSize == null ? null : value.MediaSize.ToArray(),
            };
            Call(() => service.set_accounting_setting(setting));
        }

        public AccountModel GetModelInfo()
        {
            // Looks up the reported model name in the model list. When the list lacks it, a
            // generation that parses as a DeviceGenerations name or number gives a bare model with
            // every flag false; otherwise the result is null.
            account_settingResponse info = Call(() => service.get_model_info());
            AccountModel.DeviceGenerations generation;
            return GetDeviceModel(info.model_name)
                ?? (Enum.TryParse(info.generation, out generation) ? new AccountModel(generation) : null);
        }

        public bool UnlockSecurity()
        {
            // Sent with Send so an authentication error can be told apart: that result returns
            // false, while any other non-success result throws through Check.
            account_settingResponse response = Send(() => service.unlock_security(adaptorParams.Password));
            if (response.result == RESULT_CODE_TYPE.AUTHENTICATION_ERROR)
                return false;
            Check(response);
            return true;
        }

        public void LockSecurity()
        {
            Call(() => service.lock_security());
        }

        /// <summary>
        /// Runs the step for each account until the step fails to reach the device or a cancel
        /// event names this device, firing each step's result.
        /// </summary>
        private void ForEachAccount(AccountsValue[] accounts, Func<AccountsValue, account_settingResponse> step)
        {
            // Reads device_id from the cancel event and stops only this device's loop.
            GlobalEventHandler cancel = delegate(object sender, GlobalEventArgs e)
            {
                if (deviceId == (string)e["device_id"])
                    canceled = true;
            };
            IEventManager events = EventManagerFactory.GetEventManager();
            // Reset before the handler is added, so a cancel from an earlier run does not stop
            // this one.
            canceled = false;
            events.AddHandler(CancelEvent, cancel);
            try
            {
                foreach (AccountsValue account in accounts)
                {
                    // Cancel is checked before each account, so the account in progress finishes
                    // and its result is still reported.
                    if (canceled)
                        break;
                    // A refused step does not stop the loop. Only an exception from Send does, and
                    // the remaining accounts then get no step and no event.
                    RESULT_CODE_TYPE result = step(account).result;
                    GlobalEventArgs args = new GlobalEventArgs(ResultEvent);
                    // Success gives an empty message; any other result gives its name, such as
                    // ALREADY_EXISTS. Each event counts one account.
                    args[ResultEvent] = new AccountsControllerResult(deviceId, result == RESULT_CODE_TYPE.SUCCESS,
                        result == RESULT_CODE_TYPE.SUCCESS ? string.Empty : result.ToString(), 1, account);
                    events.FireEvent(ResultEvent, this, args);
                }
            }
            finally
            {
                // Removes the handler even when a step throws, so later cancel events no longer
                // reach this controller.
                events.RemoveHandler(CancelEvent, cancel);
            }
        }

        /// <summary>The device's answer, whatever its result; AccountControllerException when there is none.</summary>
        private account_settingResponse Send(Func<account_settingResponse> call)
        {
            try
            {
                return call();
            }
            catch (Exception e)
            {
                // Any exception from the call is logged with the device id and URL, then rethrown
                // as AccountControllerException with the original as its inner exception.
                Log.ErrorFormat("AccountController: device {0} at {1}: {2}", deviceId, service.Url, e.Message);
                throw new AccountControllerException(e.Message, e);
            }
        }

        /// <summary>The answer when the device carried the call out; AccountControllerException naming the result when not.</summary>
        private account_settingResponse Call(Func<account_settingResponse> call)
        {
            return Check(Send(call));
        }

        private account_settingResponse Check(account_settingResponse response)
        {
            // Any result other than SUCCESS throws, with the result name as the message.
            if (response.result != RESULT_CODE_TYPE.SUCCESS)
            {
                Log.ErrorFormat("AccountController: device {0} answered {1}", deviceId, response.result);
                throw new AccountControllerException(response.result.ToString());
            }
            return response;
        }
    }
}
