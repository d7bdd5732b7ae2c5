/*
 * Builds the two table tabs of the account application and the toolbar commands that act on them.
 * Each tab hands a TableViewControl its key column, its columns, its toolbar and context-menu
 * paths, the shared resources, a row source, a status-group selector and the events it listens to.
 * The commands work on AccountInfo.Instance and its current selection. Managing a device marks it
 * managed first and then refreshes it. Unmanaging only changes the flag.
 */
using System.Collections.Generic;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.DeviceInfo;
using Fenvevo.Device.Data.DeviceInfoData;

namespace Fenvevo.Account.Applications.AccountInfo
{
    /// <summary>The Accounts tab (ViewType.Accounts): every account on the managed devices, its status and counters summed.</summary>
    public class AccountsManagerView : TableManagerView
    {
        /// <summary>
        /// Both tabs listen to this one array, so any event added or removed here changes both
        /// tabs.
        /// </summary>
        internal static readonly string[] Events = { AccountInfoDBConstant.EVENT_ACCOUNTING_DATA_ALL_OPERATIONS, AccountInfoDBConstant.EVENT_DEVICE_MANAGE,
            AccountInfoDBConstant.EVENT_ACCOUNTING_SETTINGS_DATA_NEW_DEVICE, AccountInfoDBConstant.EVENT_ACCOUNTING_SETTINGS_DATA_DELETE_ACCOUNT,
            DeviceInfoMemoryDB.UpdateDeviceEvent };

        protected override void CreateContentView()
        {
            // Rows are keyed by ACCOUNT_ID. GetAccounts is passed as a method group, not as its
            // result, so the control calls it itself. The selector casts each row's ACCOUNT_STATUS
            // to string, so that column must hold a string.
            control = new TableViewControl(AccountInfoDBConstant.ACCOUNT_ID,
                new[] { "ACCOUNT_ID", "ACCOUNT_NAME", "ACCOUNT_SUBNAME", "ACCOUNT_STATUS", "PRINT_TOTAL", "PRINT_FULLCOLOR", "PRINT_MONOCOLOR",
                    "COPY_TOTAL", "SCAN_TOTAL", "FAX_TRANSMISSION_PAGES" },
                "/Fenvevo/AccountInfo/Accounts/Toolbar", "/Fenvevo/AccountInfo/Accounts/ContextMenu", AccountInfo.Instance.CommonResources,
                AccountInfoMemoryDB.GetAccounts, row => (int)AccountInfo.GetStatusGroup((string)row[AccountInfoDBConstant.ACCOUNT_STATUS]), Events);
        }
    }

    /// <summary>The Accounting devices tab (ViewType.AccountingDevices): each device of the account data, managed or not.</summary>
    public class AccountingDevicesManagerView : TableManagerView
    {
        protected override void CreateContentView()
        {
            // Rows are keyed by DEVICE_ID. Unlike the accounts tab, the status group is worked out
            // from the whole row, not from one column.
            control = new TableViewControl(AccountInfoDBConstant.DEVICE_ID,
                new[] { "DISPLAY_NAME", "IP_ADDRESS", "HOST_NAME", "MODEL_NAME", "DEVICE_STATUS", "MANAGE", "NUMBER_ACCOUNTS", "ACCOUNT_STATUS",
                    "PRINT_TOTAL", "COPY_TOTAL", "SCAN_TOTAL", "FAX_TRANSMISSION_PAGES" },
                "/Fenvevo/AccountInfo/AccountingDevices/Toolbar", "/Fenvevo/AccountInfo/AccountingDevices/ContextMenu", AccountInfo.Instance.CommonResources,
                AccountInfoMemoryDB.GetAccountingDevices, row => (int)AccountInfo.GetDeviceStatusGroup(row), AccountsManagerView.Events);
        }
    }

    /// <summary>Refreshes the selected accounting devices from the devices.</summary>
    public class RefreshSelectedDevicesCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            // SelectedIds is read when the command runs, so only the devices selected at that
            // moment are refreshed.
            AccountInfo.Instance.RefreshDevices(AccountInfo.Instance.SelectedIds, "caption_Refresh_Accounting_Devices", "Loading");
        }
    }

    /// <summary>Refreshes every managed accounting device from the devices.</summary>
    public class RefreshAllDevicesCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            AccountInfo.Instance.RefreshAllManagedAccountingDevices("caption_Refresh_Accounting_Devices", "Loading");
        }
    }

    /// <summary>Manages the selected devices and reads their accounts.</summary>
    public class ManageDevicesCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            // The selection is read once so that both calls act on the same list. The devices are
            // marked managed before the refresh reads them.
            List<string> deviceIds = AccountInfo.Instance.SelectedIds;
            AccountInfo.Instance.SetManaged(deviceIds, true);
            AccountInfo.Instance.RefreshDevices(deviceIds, "caption_Refresh_Accounting_Devices", "Loading");
        }
    }

    /// <summary>Stops managing the selected devices.</summary>
    public class UnmanageDevicesCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            // Unlike ManageDevicesCommand, no refresh follows here.
            AccountInfo.Instance.SetManaged(AccountInfo.Instance.SelectedIds, false);
        }
    }
}
