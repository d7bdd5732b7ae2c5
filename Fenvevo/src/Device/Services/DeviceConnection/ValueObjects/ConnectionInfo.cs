/*
 * Builds the connection parameters of one device from its row in the in-memory device table,
 * looking the row up by the device id given at construction. Every call to GetAdaptorParams
 * queries the table again.
 */
using Fenvevo.Core.Adaptors;
using Fenvevo.Device.Data.DeviceInfoData;

namespace Fenvevo.Device.Services.DeviceConnection.ValueObjects
{
    /// <summary>How to reach one device, as the device table lists it.</summary>
    public class ConnectionInfo
    {
        readonly string deviceId;

        public ConnectionInfo(string deviceId)
        {
            this.deviceId = deviceId;
        }

        public AdaptorParams GetAdaptorParams()
        {
            // The port is stored as text and parsed here, so a row whose port is null, empty or
            // not a number makes int.Parse throw and this call fail.
            return new AdaptorParams
            {
                Address = (string)DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.IP_ADDRESS),
                Port = int.Parse((string)DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DeviceInfoMemoryDB.PORT)),
                UserName = (string)DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DeviceInfoMemoryDB.USER_NAME),
                Password = (string)DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DeviceInfoMemoryDB.PASSWORD),
            };
        }
    }
}
