using Fenvevo.Device.Data.DeviceInfoData;
using ICSharpCode.Core;

namespace Fenvevo.Core.Managers
{
    /// <summary>Holds when the device module is among the features installed (the setting FeaturesInstalled).</summary>
    public class IsDeviceModuleInstaled : IConditionEvaluator
    {
        public bool IsValid(object caller, Condition condition)
        {
            return Services.Configuration.Configuration.FeaturesInstalled.Contains("Device");
        }
    }

    public class ConnectedDeviceConditionEvaluator
    {
        /// <summary>Whether the device answered its last poll (its status in the device table is Ready).</summary>
        public static bool IsConnected(string deviceId)
        {
            return (string)DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.DEVICE_STATUS) == DbUtility.DevicesDBFields.STATUS_READY;
        }
    }
}
