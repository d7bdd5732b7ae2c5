using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Account.Services.AccountInfoPolling.Api;
using Fenvevo.Core.Extension;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Data.DeviceInfoData;

namespace Fenvevo.Account.Applications.AccountInfo
{
    /// <summary>The groups of device and account states, one status icon each.</summary>
    public enum StatusGroup
    {
        Ready,
        Warning,
        Error,
        Disconnected,
        Busy,
        Unmanaged
    }

    /// <summary>
    /// The account manager application: the Accounts and Accounting devices views, the
    /// properties of their rows, the refresh of the accounting devices from the devices, and
    /// their management.
    /// </summary>
    public class AccountInfo
    {
        static readonly AccountInfo instance = new AccountInfo();
        readonly ResourceManager commonResources =
            new ResourceManager("Fenvevo.Account.Applications.AccountInfo.Resources.CommonResources", typeof(AccountInfo).Assembly);

        public static AccountInfo Instance
        {
            get { return instance; }
        }

        /// <summary>Back colour of a Total row.</summary>
        public static Color TotalRowBackColor
        {
            get { return Color.LightSteelBlue; }
        }

        /// <summary>Whether the user was told once what not refreshing the counters means.</summary>
        public static bool WasNotifiedAboutRefresh { get; set; }

        /// <summary>Whether account changes are followed by a refresh from the device.</summary>
        public static bool RefreshFromDevice { get; set; } = true;

        /// <summary>Column headers (the column names in lower case) and status texts of the views.</summary>
        public ResourceManager CommonResources
        {
            get { return commonResources; }
        }

        /// <summary>The ids selected in the shown view: accounts in the Accounts view, devices in the device views.</summary>
        public List<string> SelectedIds
        {
            get
            {
                IManagerView view = WorkbenchForm.Instance == null ? null : WorkbenchForm.Instance.ActiveManagerView;
                return view == null ? new List<string>() : view.SelectedItemIds;
            }
        }

        public static StatusGroup GetStatusGroup(string status)
        {
            switch (status)
            {
                case "Ready":
                case AccountInfoDBConstant.ACC_CONSTANT_NORMAL:
                    return StatusGroup.Ready;
                case AccountInfoDBConstant.ACC_CONSTANT_WARNING:
                    return StatusGroup.Warning;
                case "Disconnected":
                case "Unknown":
                    return StatusGroup.Disconnected;
                case "Busy":
                    return StatusGroup.Busy;
                case "Unmanage":
                    return StatusGroup.Unmanaged;
                default:
                    return StatusGroup.Error;
            }
        }

        /// <summary>The status group of an accounting device's row: unmanaged, unreachable, else its accounts' worst.</summary>
        internal static StatusGroup GetDeviceStatusGroup(DataRow device)
        {
            StatusGroup state = GetStatusGroup(device[AccountInfoDBConstant.DEV_STATUS] as string);
            if (Convert.ToInt32(device[AccountInfoDBConstant.DEV_MANAGE]) != 1)
                return StatusGroup.Unmanaged;
            return state != StatusGroup.Ready ? state : GetStatusGroup((string)device[AccountInfoDBConstant.ACCOUNT_STATUS]);
        }

        /// <summary>The accounting device's row, null for a device the account data lacks.</summary>
        public DataRow GetDataRow(string id)
        {
            return Find(AccountInfoMemoryDB.GetAccountingDevices(), AccountInfoDBConstant.DEVICE_ID, id);
        }

        /// <summary>A property of an accounting device, an account, or a device of the device table; null where none holds it.</summary>
        public string GetPropertyById(string id, string propertyName)
        {
            DataRow row = GetDataRow(id) ?? Find(AccountInfoMemoryDB.GetAccounts(), AccountInfoDBConstant.ACCOUNT_ID, id);
            if (row != null && row.Table.Columns.Contains(propertyName) && !row.IsNull(propertyName))
                return row[propertyName].ToString();
            object value = DeviceInfoMemoryDB.GetPropertyByColumnName(id, propertyName);
            return value == null ? null : value.ToString();
        }

        static DataRow Find(DataTable table, string column, string id)
        {
            return table.Select(column + " = '" + (id ?? string.Empty).Replace("'", "''") + "'").FirstOrDefault();
        }

        public void RefreshAllManagedAccountingDevices(string captionKey, string headerKey)
        {
            RefreshDevices(AccountInfoMemoryDB.GetDeviceTable().Select(AccountInfoDBConstant.DEV_MANAGE + " = 1")
                .Select(row => (string)row[AccountInfoDBConstant.DEVICE_ID]).ToList(), captionKey, headerKey);
        }

        /// <summary>Polls the devices while a progress window shows; then names the devices that failed and why.</summary>
        public void RefreshDevices(List<string> deviceIds, string captionKey, string headerKey)
        {
            List<string> failures = new List<string>();
            GlobalEventHandler failed = delegate(object sender, GlobalEventArgs e)
            {
                AccountPollingResult result = (AccountPollingResult)e[AccountPolling.ResultEvent];
                if (!result.Result)
                    failures.Add((GetPropertyById(result.DeviceID, AccountInfoDBConstant.DEV_DISPLAYNAME) ?? result.DeviceID) + ": " + LocalizeManager.GetLocalized(result.Reason));
            };
            EventManagerFactory.GetEventManager().AddHandler(AccountPolling.ResultEvent, failed);
            try
            {
                using (Form window = new Form())
                {
                    window.Text = LocalizeManager.GetLocalized(captionKey);
                    window.ClientSize = new Size(320, 72);
                    window.FormBorderStyle = FormBorderStyle.FixedDialog;
                    window.ControlBox = false;
                    window.ShowInTaskbar = false;
                    window.StartPosition = FormStartPosition.CenterParent;
                    window.Controls.Add(new Label { Text = LocalizeManager.GetLocalized(headerKey), Bounds = new Rectangle(12, 12, 296, 20) });
                    window.Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Bounds = new Rectangle(12, 40, 296, 20) });
                    window.Shown += delegate
                    {
                        new Thread(delegate()
                        {
                            try
                            {
                                AccountPolling.RefreshDevices(deviceIds, AccountPolling.AccountPollingProperties.All);
                            }
                            finally
                            {
                                window.BeginInvoke((MethodInvoker)window.Close);
                            }
                        }) { IsBackground = true }.Start();
                    };
                    window.ShowDialog(WorkbenchForm.Instance);
                }
            }
            finally
            {
                EventManagerFactory.GetEventManager().RemoveHandler(AccountPolling.ResultEvent, failed);
            }
            if (failures.Count > 0)
                MessageBox.Show(WorkbenchForm.Instance, LocalizeManager.GetLocalized("refresh_failed") + "\n" + string.Join("\n", failures),
                    Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Manages the devices (a device the account data lacks is added to it), or stops
        /// managing them, which drops their accounts.
        /// </summary>
        public void SetManaged(List<string> deviceIds, bool manage)
        {
            foreach (string deviceId in deviceIds)
            {
                if (manage && GetDataRow(deviceId) == null)
                {
                    ObjectE device = new ObjectE(deviceId) { TableName = AccountInfoDBConstant.TBL_ACC_DEVICE };
                    device.Properties.Add(AccountInfoDBConstant.DEV_MANAGE, 1);
                    AccountInfoMemoryDB.InsertUpdateAccountingEntry(deviceId, device, true);
                }
                AccountInfoMemoryDB.ChangeManage(deviceId, manage);
            }
        }
    }

    /// <summary>Starts the scheduled account polling with the workbench, and stops it at exit.</summary>
    sealed class Activator : IActivator
    {
        public event EventHandler OwnerChanged;

        public object Owner { get; set; }

        public void Initialize(Dictionary<string, string[]> args)
        {
        }

        public void Start(Dictionary<string, string[]> args)
        {
            PollingManager.Instance.Start(TimeSpan.FromSeconds(20));
            EventManagerFactory.GetEventManager().AddHandler(Notification.NotifConst.EVENT_TYPE_NOTIF_LINK_CLICK, OpenAccount);
        }

        public void Stop(Dictionary<string, string[]> args)
        {
            PollingManager.Instance.Stop();
            EventManagerFactory.GetEventManager().RemoveHandler(Notification.NotifConst.EVENT_TYPE_NOTIF_LINK_CLICK, OpenAccount);
        }

        /// <summary>A notification popup's link opens its account: the Accounts view shown whole, the account's row selected.</summary>
        static void OpenAccount(object sender, GlobalEventArgs e)
        {
            WorkbenchForm.Instance.BeginInvoke((MethodInvoker)delegate
            {
                AccountsManagerView view = WorkbenchForm.Instance.ManagerViews.OfType<AccountsManagerView>().Single();
                WorkbenchForm.Instance.ShowView(view);
                view.SetSelectedItems(new List<string> { (string)e["ACCOUNT_ID"] });
            });
        }
    }
}
