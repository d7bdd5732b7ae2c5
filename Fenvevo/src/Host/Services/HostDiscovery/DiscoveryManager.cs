/*
 * Finds hosts either by listing computer entries of the directory or by pinging a list of targets.
 * DiscoverHosts chooses the path from the mode. Modes 1 and 2 return the name of each computer
 * found under the default directory entry or a chosen folder. Mode 3 expands address ranges one
 * address at a time, and any other mode takes the given addresses as they are; those targets are
 * pinged in parallel, and only the ones that answered are kept, without repeats. FindDomains lists
 * domain entries through the same search, and one shared instance is reached through Instance.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Fenvevo.Core.Services.Configuration;
using log4net;

namespace Fenvevo.Host.Services.HostDiscovery
{
    /// <summary>
    /// Finds the hosts of a network, a domain or a directory folder: the computers the directory
    /// lists (modes 1 and 2), or the addresses and names that answer a ping (modes 3 and 4).
    /// The directory is the one directory entries bind to by default (Configuration.DirectoryServer).
    /// </summary>
    public class DiscoveryManager
    {
        /// <summary>
        /// Milliseconds each ping waits for a reply.
        /// </summary>
        public const int PingTimeout = 1000;

        static readonly DiscoveryManager instance = new DiscoveryManager();
        static readonly ILog logger = LogManager.GetLogger("fenvevo.log");

        public static DiscoveryManager Instance
        {
            get { return instance; }
        }

        /// <summary>The domains of the directory; none when it cannot be read.</summary>
        public List<string> FindDomains()
        {
            List<string> domains = new List<string>();
            try
            {
                // Search is an iterator, so the directory query only runs while AddRange
                // enumerates it, inside this try.
                domains.AddRange(Search(new DirectoryEntry(), "(objectClass=domain)"));
            }
            catch (Exception e)
            {
                logger.Warn("DiscoveryManager: the directory " + Configuration.DirectoryServer + " cannot be read", e);
            }
            return domains;
        }

        public DiscoveryResult DiscoverHosts(DiscoveryParam param)
        {
            DiscoveryResult result = new DiscoveryResult();
            List<string> targets = new List<string>();
            if (param.DiscoveryMode == DiscoveryModes.Domain || param.DiscoveryMode == DiscoveryModes.AD)
            {
                logger.Debug("DiscoveryManager: computers of the directory " + Configuration.DirectoryServer);
                // Domain mode, or an empty folder path, searches from the default entry; only AD
                // mode with a path binds to that folder.
                DirectoryEntry folder = String.IsNullOrEmpty(param.SelectedAdGroup) || param.DiscoveryMode == DiscoveryModes.Domain
                    ? new DirectoryEntry() : new DirectoryEntry(param.SelectedAdGroup);
                // Unlike FindDomains, a directory error here is not caught and reaches the caller.
                result.DiscoveredHostList.AddRange(Search(folder, "(objectClass=computer)"));
                return result;
            }
            if (param.DiscoveryMode == DiscoveryModes.IpRange)
            {
                // Entries are read in (first, last) pairs: an odd entry at the end is left out,
                // and a pair whose first address is above its last adds nothing.
                for (int i = 0; i + 1 < param.IpRangeList.Count; i += 2)
                {
                    uint first = ToNumber(IPAddress.Parse(param.IpRangeList[i]));
                    uint last = ToNumber(IPAddress.Parse(param.IpRangeList[i + 1]));
                    for (ulong address = first; address <= last; address++)
                        targets.Add(new IPAddress(BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)address))).ToString());
                }
            }
            else
            {
                targets.AddRange(param.IpAddressList);
            }
            // Each iteration writes only its own slot, so the parallel pings need no lock and the
            // results keep the targets' order.
            bool[] answered = new bool[targets.Count];
            Parallel.For(0, targets.Count, new ParallelOptions { MaxDegreeOfParallelism = 32 }, i => answered[i] = Answers(targets[i]));
            // Distinct drops a target found twice, such as an address listed twice or covered by
            // overlapping ranges.
            result.DiscoveredHostList.AddRange(targets.Where((target, i) => answered[i]).Distinct());
            return result;
        }

        static IEnumerable<string> Search(DirectoryEntry folder, string filter)
        {
            DirectorySearcher searcher = new DirectorySearcher(folder, filter);
            searcher.PropertiesToLoad.Add("name");
            // Each entry yields the first value of its name property, the only property the search
            // loads.
            foreach (SearchResult entry in searcher.FindAll())
                yield return entry.Properties["name"][0].ToString();
        }

        static uint ToNumber(IPAddress address)
        {
            return (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(address.GetAddressBytes(), 0));
        }

        static bool Answers(string target)
        {
            try
            {
                // Any exception, such as a name that cannot be resolved, counts as no answer.
                using (Ping ping = new Ping())
                    return ping.Send(target, PingTimeout).Status == IPStatus.Success;
            }
            catch (Exception e)
            {
                logger.Debug("DiscoveryManager: " + target + " cannot be reached: " + e.Message);
                return false;
            }
        }
    }
}
