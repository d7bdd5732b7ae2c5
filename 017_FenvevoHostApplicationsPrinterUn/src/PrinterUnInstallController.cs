using System;
using System.Collections;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.HostController;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    /// <summary>
    /// The wizards' backend: asks a host, through the installer helper (ApiKmInst) of the host's
    /// login, for its drivers and printers and removes them. The uninstall calls answer 0 when
    /// done, 9999 when the host is busy, 3001 when the driver is still in use, and the helper's
    /// error code for any other failure. A session that cannot be had (no helper) makes the calls
    /// throw a NullReferenceException, which the wizards read as a host not found.
    /// </summary>
    public class PrinterUnInstallController
    {
        public const int STATUS_OK = 0;
        public const int STATUS_BUSY = 9999;
        public const int STATUS_DRIVER_IN_USE = 3001;
        public const int STATUS_FAILED = -1;
        const int ERROR_ACCESS_DENIED = 5;
        const int ERROR_BUSY = 170;

        string hostName;

        public PrinterUnInstallController(string hostName)
        {
            this.hostName = hostName;
        }

        /// <summary>The helper session of the host's login (its own, else the domain's); none known is an empty login.</summary>
        ApiKmInst Core(string host)
        {
            HostLoginInfo login = HostInfoManager.Instance.GetHostLoginInfo(host ?? hostName, false) ?? new HostLoginInfo();
            ApiKmInst api = HostControllerPool.Instance.GetCore(login.UserName, login.Password, login.Domain);
            if (api == null)
            {
                HostControllerPool.Instance.StartCore(login.UserName, login.Password, login.Domain);
                api = HostControllerPool.Instance.GetCore(login.UserName, login.Password, login.Domain);
            }
            return api;
        }

        static int Status(ApiKmInst.Result result)
        {
            if (result.nResult > 0 && result.nErrorCode == 0)
                return STATUS_OK;
            if (result.nErrorCode == ERROR_BUSY)
                return STATUS_BUSY;
            return result.nErrorCode != 0 ? result.nErrorCode : STATUS_FAILED;
        }

        // the helper's names of the driver environments
        static string Environment(bool bit32)
        {
            return bit32 ? "x86" : "x64";
        }

        public bool IsHostAuthorized(string host)
        {
            return Core(host).IsServerSupportRPC(host).nErrorCode != ERROR_ACCESS_DENIED;
        }

        public bool IsRPCsupported(string host)
        {
            return Status(Core(host).IsServerSupportRPC(host)) == STATUS_OK;
        }

        /// <summary>True for a 32-bit host, and for a host that doesn't say.</summary>
        public bool Ishost32bit(string host)
        {
            string[] os = Core(host).GetOSVersion(host).sAddiInfo.Split('\t');
            return os.Length < 2 || !os[1].Contains("64");
        }

        /// <summary>The host's drivers of one environment: 32-bit (x86) or 64-bit (x64).</summary>
        public DriverList DriverList(string host, bool bit32)
        {
            ArrayList entries = new ArrayList();
            Core(host).EnumDrivers(host, Environment(bit32), ref entries);
            DriverList drivers = new DriverList();
            foreach (string entry in entries)
            {
                string[] f = entry.Split('\t');
                drivers.Add(f[0], f[1], f[2], f[3], int.Parse(f[4]), f[5], f[6]);
            }
            return drivers;
        }

        /// <summary>The drivers the host keeps for the other environment than its own.</summary>
        public DriverList AdditionalDriverList(string host, bool bit32)
        {
            return DriverList(host, !bit32);
        }

        public PrinterList PrinterDriverList(string host)
        {
            ArrayList entries = new ArrayList();
            Core(host).EnumPrinters(host, "", ref entries);
            PrinterList printers = new PrinterList();
            foreach (string entry in entries)
            {
                string[] f = entry.Split('\t');
                PrinterObject printer = printers.Add(f[0], f[1], f[2], f[3], f[4], int.Parse(f[5]), f[6], f[7]);
                printer.PortName = f[8];
                printer.PortHost_IP = f[12];
            }
            return printers;
        }

        /// <summary>The driver of that name in the host's list of one environment, or null.</summary>
        public DriverObject IsDriverInstalled(string host, string driver, bool is32)
        {
            DriverList drivers = DriverList(host, is32);
            for (int i = 0; i < drivers.Count; i++)
                if (drivers[i].DriverName == driver)
                    return drivers[i];
            return null;
        }

        public int printerUnInstallation(string host, string printer, bool deleteDriver)
        {
            return Status(Core(host).RemovePrinter(false, host, printer, deleteDriver));
        }

        /// <summary>Removes the driver of the host's own environment.</summary>
        public int driverUnInstallation(string driver, string host)
        {
            return Status(Core(host).RemovePrinterDriver(false, host, driver, Environment(Ishost32bit(host)), false));
        }

        /// <summary>Removes the driver the host keeps for the other environment.</summary>
        public int Add_driverUnInstallation(string addlDriver, string host)
        {
            return Status(Core(host).RemovePrinterDriver(false, host, addlDriver, Environment(!Ishost32bit(host)), false));
        }

        /// <summary>
        /// Removes the driver, and the additional driver of the same name where the host has one:
        /// "code" or "code,additional code".
        /// </summary>
        public string dv_UnInstallation(string driver, string host)
        {
            string result = driverUnInstallation(driver, host).ToString();
            if (IsDriverInstalled(host, driver, !Ishost32bit(host)) != null)
                result += "," + Add_driverUnInstallation(driver, host);
            return result;
        }
    }
}
