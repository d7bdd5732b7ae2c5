/*
 * Holds a host's operating system, service pack, network address and memory details in public
 * fields for other code to fill and read. The constructor sets each string field except sVersion
 * to empty and each number to zero, so sVersion stays null until assigned.
 */
using System.Net.NetworkInformation;
using System.Net;  // for IPv4
using System.Management;
using Microsoft.Win32;
using System.Net.Sockets;   // for AddressFamily
using System.Windows.Forms;
using log4net;

namespace Fenvevo.Host.HostController {
    public class OSINFO {
        public string sHostName;
        public string sOsType;
        public string osInfo;
        public string osServicePack;
        public string ipAddress;
        public string macAddress;
        public int spMajor;
        public int spMinor;
        public long memory;
        public string sVersion;

        public OSINFO() {
            this.sHostName = "";
            this.sOsType = "";
            this.osInfo = "";
            this.osServicePack = "";
            this.ipAddress = "";
            this.macAddress = "";
            this.memory = 0;
            this.spMajor = 0;
            this.spMinor = 0;
        }
    }
}
