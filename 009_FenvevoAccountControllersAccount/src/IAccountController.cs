using Fenvevo.Account.Controllers.AccountController.ModelHandling;
using Fenvevo.Account.Controllers.AccountController.ValueObjects;

namespace Fenvevo.Account.Controllers.AccountController
{
    /// <summary>
    /// The account functions of one device. Calls throw AccountControllerException when the
    /// device refuses them or does not answer.
    /// </summary>
    public interface IAccountController
    {
        int GetAccountCount();

        AccountsListValue GetAccountList();

        /// <summary>Adds each account (needs UnlockSecurity); fires ACCOUNT_CONTROLLER_RESULT for each.</summary>
        void AddAccounts(AccountsValue[] accounts);

        /// <summary>Deletes every account (needs UnlockSecurity); fires ACCOUNT_CONTROLLER_RESULT for each.</summary>
        void RemoveAllAccounts();

        /// <summary>Deletes the accounts (needs UnlockSecurity); fires ACCOUNT_CONTROLLER_RESULT for each.</summary>
        void RemoveAccounts(string[] accountIds);

        /// <summary>Sets the accounts' counters to 0 (needs UnlockSecurity); fires ACCOUNT_CONTROLLER_RESULT for each.</summary>
        void ResetCounters(string[] accountIds);

        AccountsDeviceValue GetDeviceAccountSettings();

        /// <summary>Writes the accounting settings (needs UnlockSecurity).</summary>
        void EditDeviceAccountSettings(AccountsDeviceValue value);

        /// <summary>The model the device says it is, null when neither the model list nor the device knows its generation.</summary>
        AccountModel GetModelInfo();

        /// <summary>Opens the device's security lock with the administrator password; false when the device refuses it.</summary>
        bool UnlockSecurity();

        void LockSecurity();
    }
}
