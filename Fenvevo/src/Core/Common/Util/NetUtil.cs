using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Fenvevo.Core.Common.Util
{
    /// <summary>Checks of addresses, host names and e-mail addresses as users type them.</summary>
    public static class NetUtil
    {
        const string Ipv4Pattern = @"\b(?:(?:25[0-5]|2[0-4]\d|1?\d?\d)\.){3}(?:25[0-5]|2[0-4]\d|1?\d?\d)\b";

        /// <summary>Patterns of the addresses found in a text.</summary>
        public static readonly string[] ipPatterns = { Ipv4Pattern };

        /// <summary>A whole IPv4 address in dotted form, or an IPv6 address.</summary>
        public static bool ValidateIpAddress(string text)
        {
            IPAddress address;
            return text != null && (Regex.IsMatch(text, "^" + Ipv4Pattern + "$")
                || (text.Contains(":") && IPAddress.TryParse(text, out address) && address.AddressFamily == AddressFamily.InterNetworkV6));
        }

        /// <summary>Hosts are reached by IPv4 only.</summary>
        public static bool IsIpSupported(IPAddress address)
        {
            return address.AddressFamily == AddressFamily.InterNetwork;
        }

        /// <summary>Dot-separated labels of letters, digits and inner hyphens; the last is not all digits.</summary>
        public static bool ValidateHostName(string text)
        {
            return text != null && text.Length <= 255
                && Regex.IsMatch(text, @"^([A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?\.)*[A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?$")
                && !Regex.IsMatch(text, @"(^|\.)\d+$");
        }

        public static bool ValidateEmail(string text)
        {
            return text != null && Regex.IsMatch(text, @"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$");
        }
    }
}
