namespace Fenvevo.Host.Data.HostInfoData
{
    /// <summary>
    /// One printer driver of a host (a row of HOST_DRIVER_INFO).
    /// </summary>
    public class DriverValue
    {
        public string HostName { get; set; }
        public string DriverName { get; set; }
        public string DriverVersion { get; set; }
        public int Category { get; set; }
    }
}
