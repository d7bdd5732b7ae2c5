using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Account.Applications.AccountInfo.AddRemove;
using Fenvevo.Account.Controllers.AccountController;
using Fenvevo.Account.Controllers.AccountController.ModelHandling;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Core.Workbench;
using ICSharpCode.Core;

namespace Fenvevo.Account.Applications.AccountInfo
{
    /// <summary>Adds a new account (NewAccount in add mode) to the managed accounting devices that don't have it.</summary>
    public class NewAccountCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            Dictionary<string, AccountModel> devices = AccountInfoMemoryDB.GetAccountingDevices().Select(AccountInfoDBConstant.DEV_MANAGE + " = 1")
                .Select(row => (string)row[AccountInfoDBConstant.DEVICE_ID]).ToDictionary(id => id, Model);
            if (devices.Count == 0)
                return;
            using (NewAccount dialog = new NewAccount(devices))
                if (dialog.ShowDialog(WorkbenchForm.Instance) == DialogResult.OK)
                    Add(dialog.AccountContent, dialog.Devices.Keys);
        }

        /// <summary>The device's model as the model list knows it, else of unknown generation.</summary>
        internal static AccountModel Model(string deviceId)
        {
            return AccountController.GetDeviceModel(AccountInfo.Instance.GetPropertyById(deviceId, "MODEL_NAME"))
                ?? new AccountModel(AccountModel.DeviceGenerations.Unknown);
        }

        internal static void Add(AccountContent account, IEnumerable<string> deviceIds)
        {
            List<DeviceContent> devices = deviceIds.Select(id => new DeviceContent(true, id, AccountInfo.Instance.GetPropertyById(id, "DISPLAY_NAME"),
                AccountInfo.Instance.GetPropertyById(id, "IP_ADDRESS"), AccountInfo.Instance.GetPropertyById(id, "HOST_NAME"))).ToList();
            if (devices.Count > 0)
                new UIController(new List<AccountContent> { account }, devices).DoOperation(UIController.AccountOperations.AccountDevicesAdd);
        }
    }

    /// <summary>
    /// Copies the selected account (NewAccount in copy mode): a new ID, name and sub-name on the
    /// managed devices that carry it; SF rules where one of them is of the SF generation.
    /// </summary>
    public class CopyAccountCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            List<string> deviceIds = AccountInfoMemoryDB.GetCountersByAccountID(AccountInfo.Instance.SelectedIds[0]).Rows.Cast<DataRow>()
                .Select(row => (string)row[AccountInfoDBConstant.DEVICE_ID]).Where(AccountInfoMemoryDB.IsDeviceManaged).ToList();
            if (deviceIds.Count == 0)
                return;
            List<AccountModel> models = deviceIds.Select(NewAccountCommand.Model).ToList();
            AccountModel model = models.FirstOrDefault(m => m.DeviceGeneration == AccountModel.DeviceGenerations.SF) ?? models[0];
            using (NewAccount dialog = new NewAccount(model, AccountInfoMemoryDB.GetAccounts()))
                if (dialog.ShowDialog(WorkbenchForm.Instance) == DialogResult.OK)
                    NewAccountCommand.Add(dialog.AccountContent, deviceIds);
        }
    }

    /// <summary>Holds when one row is selected in the view of the toolbar or context menu; the items are disabled otherwise.</summary>
    public class SingleAccountSelectedConditionEvaluator : IConditionEvaluator
    {
        public bool IsValid(object caller, Condition condition)
        {
            condition.Action = ConditionFailedAction.Disable;
            ManagerViewControl view = caller as ManagerViewControl;
            return view != null && view.SelectedCount == 1;
        }
    }
}
