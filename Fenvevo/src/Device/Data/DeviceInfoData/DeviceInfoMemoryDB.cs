namespace Fenvevo.Device.Data.DeviceInfoData
{
    /// <summary>
    /// The device module's table of the devices the workbench knows. Declared here with the member
    /// the account data calls; the device module fills it in.
    /// </summary>
    public static class DeviceInfoMemoryDB
    {
        /// <summary>The value of a device's column (DISPLAY_NAME, IP_ADDRESS, ...); null where none is known.</summary>
        public static object GetPropertyByColumnName(string deviceId, string columnName)
        {
            return null;
        }
    }
}
