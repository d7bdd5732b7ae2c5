using System.Collections.Generic;

namespace Fenvevo.Host.Services.HostDiscovery
{
    /// <summary>The discovery modes (DiscoveryParam.DiscoveryMode).</summary>
    public static class DiscoveryModes
    {
        public const int Domain = 1;
        public const int AD = 2;
        public const int IpRange = 3;
        public const int IpAddress = 4;
    }

    /// <summary>
    /// What a discovery looks at, and when it runs (a cron schedule, or null for now); kept in the
    /// workspace's list of scheduled discoveries.
    /// </summary>
    public class DiscoveryParam
    {
        private List<string> ipRangeList = new List<string>();
        private List<string> ipAddressList = new List<string>();

        public int DiscoveryMode { get; set; }

        public string Schedule { get; set; }

        public string JobId { get; set; }

        /// <summary>The directory folder's path (mode 2); empty is the domain's root.</summary>
        public string SelectedAdGroup { get; set; }

        /// <summary>The ranges' first and last addresses, in pairs (mode 3).</summary>
        public List<string> IpRangeList
        {
            get { return ipRangeList; }
            set { ipRangeList = value; }
        }

        /// <summary>Addresses and host names (mode 4).</summary>
        public List<string> IpAddressList
        {
            get { return ipAddressList; }
            set { ipAddressList = value; }
        }

        public string PollingSession { get; set; }
    }

    /// <summary>The hosts a discovery found: the names or addresses they answered at.</summary>
    public class DiscoveryResult
    {
        private readonly List<string> discoveredHostList = new List<string>();

        public List<string> DiscoveredHostList
        {
            get { return discoveredHostList; }
        }
    }
}
