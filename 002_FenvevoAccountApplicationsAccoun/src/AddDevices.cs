/*
 * A dialog that lists, with check boxes, the managed accounting devices an account can still be
 * added to; DeviceContentL then turns the checked rows into DeviceContent objects. The list is
 * built once in the constructor from the in-memory account data.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Account.Controllers.AccountController;
using Fenvevo.Account.Controllers.AccountController.ModelHandling;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Device.Applications.CommonDeviceProperties;

namespace Fenvevo.Account.Applications.AccountInfo.AddRemove
{
    /// <summary>
    /// Picks managed accounting devices to add an account to: those that don't carry it yet, and
    /// SF-generation devices only where the account's name and sub-name suit them (isSupportSF).
    /// </summary>
    public class AddDevices : Form
    {
        /// <summary>
        /// Each item's sub-items follow the column order display name, IP address, host name, which
        /// DeviceContentL relies on when it reads them by index.
        /// </summary>
        readonly ListView listViewDevices = new ListView { CheckBoxes = true, View = View.Details, FullRowSelect = true, Bounds = new Rectangle(12, 12, 456, 236) };

        public AddDevices(string accountId, string accountName, string accountSubName, bool isSupportSF)
        {
            Text = string.Format(LocalizeManager.GetLocalized("add_devices_caption"), accountId, accountName);
            ClientSize = new Size(480, 292);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            // Header text comes from the shared resources and falls back to the key itself, e.g.
            // "ip_address", when no string is found.
            foreach (string column in new[] { "display_name", "ip_address", "host_name" })
                listViewDevices.Columns.Add(AccountInfo.Instance.CommonResources.GetString(column) ?? column, 148);
            foreach (DataRow row in AccountInfoMemoryDB.GetAccountingDevices().Select(AccountInfoDBConstant.DEV_MANAGE + " = 1"))
            {
                string deviceId = (string)row[AccountInfoDBConstant.DEVICE_ID];
                AccountModel model = AccountController.GetDeviceModel(row["MODEL_NAME"] as string);
                // && binds tighter than ||, so a device is skipped when it already has the
                // account, or when SF is not supported and its model is known and of the SF
                // generation. A device whose model is not found stays in the list.
                if (AccountInfoMemoryDB.IsAccountExistOnDevice(deviceId, accountId)
                    || !isSupportSF && model != null && model.DeviceGeneration == AccountModel.DeviceGenerations.SF)
                    continue;
                // Tag holds the device ID, which is not shown in the list but is what
                // DeviceContentL hands on.
                listViewDevices.Items.Add(new ListViewItem(new[] { row["DISPLAY_NAME"].ToString(), row["IP_ADDRESS"].ToString(), row["HOST_NAME"].ToString() }) { Tag = deviceId });
            }
            Button ok = new Button { Text = LocalizeManager.GetLocalized("OK"), DialogResult = DialogResult.OK, Bounds = new Rectangle(312, 256, 75, 25) };
            Button cancel = new Button { Text = LocalizeManager.GetLocalized("Cancel"), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(393, 256, 75, 25) };
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { listViewDevices, ok, cancel });
            Device.Applications.CommonDeviceProperties.WindowManager.WindowManager.SetFormIcon(this);
        }

        /// <summary>The checked devices.</summary>
        public List<DeviceContent> DeviceContentL
        {
            get
            {
                // Every returned device is marked checked, and its three text fields are read by
                // sub-item position.
                return listViewDevices.CheckedItems.Cast<ListViewItem>()
                    .Select(item => new DeviceContent(true, (string)item.Tag, item.SubItems[0].Text, item.SubItems[1].Text, item.SubItems[2].Text)).ToList();
            }
        }
    }
}
