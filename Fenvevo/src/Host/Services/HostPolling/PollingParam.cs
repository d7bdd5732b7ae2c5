namespace Fenvevo.Host.Services.HostPolling
{
    /// <summary>What to poll: a host, with the login to use, in a polling session.</summary>
    public class PollingParam
    {
        public string HostNameOrIP { get; set; }
        public long PollingType { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
        public string Session { get; set; }
        /// <summary>The address the workspace knows the host by, before this poll.</summary>
        public string PreviousIPaddress { get; set; }
    }

    /// <summary>
    /// Kinds of poll: a discovered host's information, a refresh of a host of the workspace, and
    /// the live poll of the driver and queue details windows (3).
    /// </summary>
    public static class PollingType
    {
        public const long HOST_INFO = 1;
        public const long POLLING_SINGLE_HOST = 2;
        public const long HOST_DETAILS = 3;
    }
}
