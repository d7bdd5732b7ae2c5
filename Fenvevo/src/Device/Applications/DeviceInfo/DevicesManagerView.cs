/*
 * Fills the Devices tab with a table control over the device table, keyed by device id, sorted by
 * display name and reloaded on the device update event.
 */
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Device.Data.DeviceInfoData;

namespace Fenvevo.Device.Applications.DeviceInfo
{
    /// <summary>The Devices tab: the devices of the device table, with their state.</summary>
    public class DevicesManagerView : TableManagerView
    {
        protected override void CreateContentView()
        {
            // The status group, cast to int, indexes the control's six status images, so it must
            // lie from 0 to 5.
            control = new TableViewControl(DbUtility.DevicesDBFields.DEVICE_ID,
                new[] { DbUtility.DevicesDBFields.DISPLAY_NAME, DbUtility.DevicesDBFields.IP_ADDRESS, DbUtility.DevicesDBFields.HOST_NAME,
                    DbUtility.DevicesDBFields.MODEL_NAME, DbUtility.DevicesDBFields.DEVICE_STATUS },
                "/Fenvevo/DeviceInfoList/Toolbar", "/Fenvevo/DeviceInfoList/ContextMenu", AccountInfo.Instance.CommonResources,
                DeviceInfoMemoryDB.GetDevices, row => (int)AccountInfo.GetStatusGroup((string)row[DbUtility.DevicesDBFields.DEVICE_STATUS]),
                DeviceInfoMemoryDB.UpdateDeviceEvent);
        }
    }
}
