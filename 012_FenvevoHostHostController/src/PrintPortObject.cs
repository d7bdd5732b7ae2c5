/*
 * Plain data holder describing one print port by its name, address, monitor and description. Each
 * is a settable string that starts empty rather than null, so callers can compare or call string
 * methods on an unset value without a null check.
 */
namespace Fenvevo.Host.HostController
{
    public class PrintPortObject
    {
        #region Constructor
        private string _PortName = "";
        private string _Monitor = "";
        private string _Description = "";
        private string _Address = "";
        public PrintPortObject()
        {
        }
        #endregion
        /// <summary>
        /// Port name
        /// </summary>
        public string PortName
        {
            get
            {
                return _PortName;
            }
            set
            {
                _PortName = value;
            }
        }
        /// <summary>
        /// Port address (IP address)
        /// </summary>
        public string PortAddress
        {
            get
            {
                return _Address;
            }
            // No format check is made here, so whatever string is assigned, IP address or not, is
            // returned unchanged.
            set
            {
                _Address = value;
            }
        }

        /// <summary>
        /// Port Monitor (LocalPort, TCPMon,.. )
        /// </summary>
        public string Monitor
        {
            get
            {
                return _Monitor;
            }
            // Unlike PrinterObject.IsIp, nothing here derives an IP flag from the monitor name; it
            // is stored as given.
            set
            {
                _Monitor = value;
            }
        }

        /// <summary>
        /// Port Description
        /// </summary>
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }
    }
}
