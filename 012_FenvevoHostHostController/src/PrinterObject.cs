/*
 * Extends the driver description with per-printer settings: name, share, port, monitor, address,
 * default and connection flags. Most members are plain stored values, and IsIp is the only one
 * computed, from the port monitor name. The inherited DriverCategory still works from the driver
 * fields set through PrinterList.Add. String fields start empty except the share name, which stays
 * null until set.
 */
using System;

namespace Fenvevo.Host.HostController
{
    public class PrinterObject : DriverObject
    {
        public enum EStatus
        {
            eEnable = 0,
            eDisable = 1,
            eNotSupported = 2
        }
        #region Constructor
        private string _sPrinterName = "";
        private bool bShared = false;
        private string portname = "";
        private bool bDefault = false;
        private string sComment = "";
        private bool _PrintConnection = false;
        private bool _bIp = false;
        private string _portaddress = "";       
        private string _PortMonitor = "";
        /// <summary>
        /// shareName has no initializer, so ShareName returns null, not an empty string, until it
        /// is assigned.
        /// </summary>
        private string shareName;

        public PrinterObject()
        {
        }
        #endregion Constructor
        /// <summary>
        /// Name of printer
        /// </summary>
        public string PrinterName
        {
            get
            {
                return this._sPrinterName;
            }
            set
            {
                this._sPrinterName = value;
            }
        }

        /// <summary>
        /// Sharing name of printer
        /// </summary>
        public string ShareName
        {
            get
            {
                return shareName;
            }
            set
            {
                shareName = value;
            }
        }

        /// <summary>
        /// Is Shared or not
        /// </summary>
        public bool Shared
        {
            get
            {
                return bShared;
            }
            set
            {
                bShared = value;
            }
        }

        /// <summary>
        /// Port of printer
        /// </summary>
        public string PortName
        {
            // The port name is stored independently of PortMonitor and PortHost_IP, so setting it
            // updates neither of them.
            get
            {
                return portname;
            }
            set
            {
                portname = value;
            }
        }

        /// <summary>
        /// Is this an Ip printer
        /// </summary>
        public bool IsIp
        {
            // IsIp has no setter and follows PortMonitor, so set the monitor to change the result.
            get
            {
                bool bResult = false;
                // The comparison ignores case by upper-casing the monitor, so "TCPMon.dll" or
                // "tcpmon.dll" give true, while "LocalPort" or an empty monitor give false.
                // PortMonitor must not be set to null, since ToUpper is called on it.
                if (_PortMonitor.ToUpper() == @"TCPMON.DLL")
                    bResult = true;
                return bResult;                
            }
        }

        /// <summary>
        /// Port address of printer
        /// </summary>
        public string PortHost_IP
        {
            get
            {
                return _portaddress;
            }
            // Holds the port's host or IP text as given; IsIp does not look at this value.
            set
            {
                _portaddress = value;
            }
        }

        /// <summary>
        /// Monitor of printer (LocalPort,TCPMon.dll, ...)
        /// </summary>
        public string PortMonitor
        {
            get
            {
                return _PortMonitor;
            }
            set
            {
                _PortMonitor = value;
            }
        }

        /// <summary>
        /// Is this the default printer or not
        /// </summary>
        public bool Default
        {
            get
            {
                return bDefault;
            }
            // Each instance keeps its own flag, and setting it does not touch any other
            // PrinterObject instance.
            set
            {
                bDefault = value;
            }
        }

        /// <summary>
        /// Comment of printer
        /// </summary>
        public string Comment
        {
            get
            {
                return sComment;
            }
            set
            {
                sComment = value;
            }
        }

        /// <summary>
        /// Is this printer a connection from the printer server
        /// </summary>
        public bool IsPrintConnection
        {
            get
            {
                return _PrintConnection;
            }
            // Defaults to false and is never derived from the port or monitor fields.
            set
            {
                _PrintConnection = value;
            }
        }
    }
}
