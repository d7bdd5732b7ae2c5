namespace Fenvevo.Host.Data.HostInfoData
{
    /// <summary>
    /// One host (a row of HOST_HOST_INFO).
    /// </summary>
    public class HostValue
    {
        public string HostName { get; set; }
        public string IpAddress { get; set; }
        public string IpAddressForSort { get; set; }
        public string OsInfo { get; set; }
        public string BitType { get; set; }
        public string MacAddress { get; set; }
        public string Status { get; set; }
        public int Memory { get; set; }

        /// <summary>
        /// True when the last polling found the host; the host view shows the same STATUS value.
        /// </summary>
        public bool IsConnected
        {
            get { return "Connected".Equals(Status); }
        }
    }
}
