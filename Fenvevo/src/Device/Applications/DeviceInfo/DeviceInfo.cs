using Fenvevo.Device.Data.DeviceInfoData;

namespace Fenvevo.Device.Applications.DeviceInfo
{
    /// <summary>The device module's entry point for the other add-ins: a device's properties by its id.</summary>
    public class DeviceInfo
    {
        static readonly DeviceInfo instance = new DeviceInfo();

        public static DeviceInfo Instance
        {
            get { return instance; }
        }

        /// <summary>A column of the device table (MODEL_NAME, IP_ADDRESS, ...); null where none is known.</summary>
        public object GetDevicePropertyByDeviceId(string deviceId, string propertyName)
        {
            return DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, propertyName);
        }
    }
}
