/*
 * Opens the device dialog for one account: Run takes the first id selected in the shared
 * AccountInfo instance, reads its name and sub-name, wraps them in a one-item AccountContent list
 * for a UIController, and passes that controller and the id to the dialog.
 */
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Account.Applications.AccountInfo.AddRemove;
using Fenvevo.Core.Workbench;
using System.Collections.Generic;
using Fenvevo.Account.Applications.AccountDevices.Gui;

namespace Fenvevo.Account.Applications.AccountDevices
{
    /// <summary>
    /// Opens the device dialog for the selected account.
    /// </summary>
    public sealed class AccountDevicesCommand : AbstractKMToolCommand
    {
        /// <summary>
        /// Only the first selected id is used, so at least one account must be selected before Run
        /// is called.
        /// </summary>
        public override void Run()
        {
            //BasicInfo of selected Account
            string accountId = AccountInfo.AccountInfo.Instance.SelectedIds[0];
            string accountName = AccountInfo.AccountInfo.Instance.GetPropertyById(accountId,"ACCOUNT_NAME");
            string accountSubName = AccountInfo.AccountInfo.Instance.GetPropertyById(accountId,"ACCOUNT_SUBNAME");

            //Create Controller for guiClient
            List<AccountContent> accountContents=new List<AccountContent>();
            AccountContent accountContent = new AccountContent(false, accountId, accountName, accountSubName);
            accountContents.Add(accountContent);
            UIController uiController = new UIController(accountContents, null);

            // The dialog gets the same id as the controller's single entry, so both refer to one
            // account.
            AccountDevices.Gui.AccountDevices accountDevicesGui = new AccountDevices.Gui.AccountDevices(uiController,accountId);
            accountDevicesGui.ShowDialog();
        }
    }
}
