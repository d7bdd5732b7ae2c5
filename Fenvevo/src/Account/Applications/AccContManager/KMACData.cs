using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml;
using Fenvevo.Account.Controllers.AccountController;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Device.Data.DeviceInfoData;

namespace Fenvevo.Account.Applications.AccContManager
{
    /// <summary>
    /// The accounting file (KMAC.xml) of the workspace import: root kmAccounting, a device element
    /// per device (address, model, name) holding an account element per account (id, name,
    /// subName, and its counters as attributes named by the ACC_COUNTERS columns, e.g.
    /// PRINT_TOTAL="120"). Deserialize writes the devices whose model the model list knows into the
    /// account tables, managed; a device of the device table with the same address and name keeps
    /// its id, another joins the device table.
    /// </summary>
    public class KMACData
    {
        public KMACData()
        {
            ModelsNotSupported = new List<string>();
        }

        /// <summary>The models of the file's devices that the model list lacks; these devices are left out.</summary>
        public List<string> ModelsNotSupported { get; private set; }

        public void Deserialize(XmlElement element)
        {
            foreach (XmlElement device in element.SelectNodes("device"))
            {
                string address = device.GetAttribute("address"), model = device.GetAttribute("model"), name = device.GetAttribute("name");
                if (AccountController.GetDeviceModel(model) == null)
                {
                    if (!ModelsNotSupported.Contains(model))
                        ModelsNotSupported.Add(model);
                    continue;
                }
                string deviceId = DeviceInfoMemoryDB.GetDevices().Rows.Cast<DataRow>()
                    .Where(d => (string)d[DbUtility.DevicesDBFields.IP_ADDRESS] == address && d[DbUtility.DevicesDBFields.DISPLAY_NAME] as string == name)
                    .Select(d => (string)d[DbUtility.DevicesDBFields.DEVICE_ID]).FirstOrDefault();
                if (deviceId == null)
                {
                    deviceId = address + "/" + name;
                    DeviceInfoMemoryDB.AddDevice(deviceId, new DbConnectionStringBuilder { { "address", address }, { "displayName", name }, { "model", model } }.ConnectionString);
                }
                ObjectE accountingDevice = new ObjectE(deviceId) { TableName = AccountInfoDBConstant.TBL_ACC_DEVICE };
                accountingDevice.Properties.Add(AccountInfoDBConstant.DEV_MANAGE, 1);
                XmlNodeList accounts = device.SelectNodes("account");
                accountingDevice.Properties.Add(AccountInfoDBConstant.DEV_NUMBERACCOUNTS, accounts.Count.ToString());
                foreach (XmlElement account in accounts)
                {
                    ObjectE counters = new ObjectE(deviceId, account.GetAttribute("id")) { TableName = AccountInfoDBConstant.TBL_ACC_COUNTERS };
                    counters.Properties.Add(AccountInfoDBConstant.ACC_ACCOUNTNAME, account.GetAttribute("name"));
                    counters.Properties.Add(AccountInfoDBConstant.ACC_ACCOUNTSUBNAME, account.GetAttribute("subName"));
                    foreach (string counter in AccountInfoDataSet.Counters)
                        if (account.HasAttribute(counter))
                            counters.Properties.Add(counter, int.Parse(account.GetAttribute(counter)));
                    counters.Properties.Add(AccountInfoDBConstant.ACCOUNT_STATUS_INT, 0);
                    counters.Properties.Add(AccountInfoDBConstant.ACCOUNT_STATUS, AccountInfoDBConstant.GetAccountStatusByInt(0));
                    counters.Properties.Add(AccountInfoDBConstant.ACC_UPDATED, DateTime.Now);
                    accountingDevice.InnerObjects.Add(counters);
                }
                AccountInfoMemoryDB.InsertUpdateAccountingEntry(deviceId, accountingDevice, true);
            }
        }
    }
}
