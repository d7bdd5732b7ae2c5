using System.Collections.Generic;

namespace Fenvevo.Host.Services.HostDiscovery
{
    /// <summary>Finds the hosts of a network, a domain or a directory folder.</summary>
    public class DiscoveryManager
    {
        static readonly DiscoveryManager instance = new DiscoveryManager();

        public static DiscoveryManager Instance
        {
            get { return instance; }
        }

        /// <summary>The domains of the directory.</summary>
        public List<string> FindDomains()
        {
            return new List<string>();
        }
    }
}
