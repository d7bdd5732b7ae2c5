using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.HostController;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    using HostController = Fenvevo.Host.HostController.HostController;

    /// <summary>
    /// The wizards' way to the hosts: checks, driver lists and installs go through part 012's
    /// ApiKmInst, in the session of the host's login (HostInfoManager); INF files are read here.
    /// Install results: 0 done, 9999 the host is busy (ERROR_BUSY), else the helper's error code (2
    /// file or signature missing, 18 or 578 driver files missing).
    /// </summary>
    internal class PrinterUpgradeController
    {
        const int ERROR_ACCESS_DENIED = 5;
        const int ERROR_BUSY = 170;
        private string hostName;

        public PrinterUpgradeController()
        {
        }

        public PrinterUpgradeController(string hostName)
        {
            this.hostName = hostName;
        }

        /// <summary>
        /// The pooled session of the host's login; where this run has none, the domain login is asked
        /// for (on the window's thread) as the host views' commands do; none throws NullReferenceException.
        /// </summary>
        ApiKmInst Api(string host)
        {
            HostLoginInfo login = HostInfoManager.Instance.GetHostLoginInfo(host ?? hostName, false);
            if (login == null)
                WorkbenchForm.Instance.Invoke((MethodInvoker)delegate { login = HostInfoManager.Instance.GetHostLoginInfo(host ?? hostName); });
            ApiKmInst api = HostControllerPool.Instance.GetCore(login.UserName, login.Password, login.Domain);
            if (api == null)
            {
                HostControllerPool.Instance.StartCore(login.UserName, login.Password, login.Domain);
                api = HostControllerPool.Instance.GetCore(login.UserName, login.Password, login.Domain);
            }
            return api;
        }

        static string Environment(HostController.EEnvironment env)
        {
            return env == HostController.EEnvironment.x64 ? "Windows x64" : "Windows NT x86";
        }

        // "x86"/"x64" (or the bit texts that equal them) to the other one.
        static HostController.EEnvironment Parse(string bit)
        {
            return bit != null && bit.Contains("64") ? HostController.EEnvironment.x64 : HostController.EEnvironment.x86;
        }

        public bool IsRPCsupported(string host)
        {
            return Api(host).IsServerSupportRPC(host).nResult > 0;
        }

        public bool IsHostAuthorized(string host)
        {
            return Api(host).GetOSVersion(host).nErrorCode != ERROR_ACCESS_DENIED;
        }

        public bool Ishost32bit(string host)
        {
            string[] os = Api(host).GetOSVersion(host).sAddiInfo.Split('\t');
            return os.Length < 2 || !os[1].Contains("64");
        }

        /// <summary>The host's drivers of one environment.</summary>
        public DriverList DriverList(string host, string bit)
        {
            DriverList list = new DriverList();
            ArrayList entries = new ArrayList();
            Api(host).EnumDrivers(host, Environment(Parse(bit)), ref entries);
            foreach (string entry in entries)
            {
                string[] f = entry.Split('\t');
                int flag;
                int.TryParse(f[4], out flag);
                list[list.Add(f[0], f[1], f[2], f[3], flag, f[5], f[6])].DisplayVersion = f[5];
            }
            return list;
        }

        /// <summary>The drivers of the other environment, which the host keeps for its clients.</summary>
        public DriverList AdditionalDriverList(string host, string bit)
        {
            return DriverList(host, Parse(bit) == HostController.EEnvironment.x64 ? "x86" : "x64");
        }

        public DriverObject IsDriverInstalled(string host, string driverName, bool is32)
        {
            ApiKmInst.Result rst = Api(host).IsDriverInstalled(host, "", driverName,
                Environment(is32 ? HostController.EEnvironment.x86 : HostController.EEnvironment.x64), 3);
            if (rst.nResult <= 0)
                return null;
            DriverObject driver = new DriverObject();
            driver.DriverName = driverName;
            driver.Version = rst.sAddiInfo;
            return driver;
        }

        /// <summary>
        /// Installs the INF's driver for the environment bitType names. An upgrade then sets each
        /// printer that uses the driver again, so that it takes the new driver.
        /// </summary>
        public int DriverInstallation(string host, string driverName, string infPath, string bitType, bool bUpgrade)
        {
            ApiKmInst api = Api(host);
            ApiKmInst.Result rst = api.InstallDriverByApi(IntPtr.Zero, false, host, infPath, driverName, Environment(Parse(bitType)), 3);
            if (rst.nResult <= 0)
                return rst.nErrorCode == ERROR_BUSY ? 9999 : rst.nErrorCode != 0 ? rst.nErrorCode : -1;
            if (bUpgrade)
            {
                ArrayList printers = new ArrayList();
                api.EnumPrinters(host, "", ref printers);
                foreach (string entry in printers)
                {
                    string[] p = entry.Split('\t');
                    if (p[1] == driverName)
                        api.SetPrinter(IntPtr.Zero, false, host, p[0], "", p[8], p[9] != "", p[9], p[11] == "1", p[10]);
                }
            }
            return 0;
        }

        /// <summary>The additional driver: the x64 one for a 32-bit host, the x86 one for a 64-bit host.</summary>
        public int driverInstallation(bool bHost32Bit, string driverName, string host, string infPath, bool bUpgrade)
        {
            return DriverInstallation(host, driverName, infPath, bHost32Bit ? "x64" : "x86", bUpgrade);
        }

        /// <summary>x64 for an INF whose models are only for 64-bit Windows (NTamd64), else x86.</summary>
        public HostController.EEnvironment checkDriverType(string infPath)
        {
            string decorations = Decorations(infPath);
            return decorations.Contains("amd64") && !decorations.Contains("x86") ? HostController.EEnvironment.x64 : HostController.EEnvironment.x86;
        }

        public string checkVersion(string infPath, string host)
        {
            return HostController.Instance.GetInfDisplayVersion(infPath);
        }

        public int[] parseAndconvert(string version)
        {
            return (version ?? "").Split('.').Select(part => { int n; int.TryParse(part, out n); return n; }).ToArray();
        }

        /// <summary>
        /// Whether the INF fits the host's driver: its environment is the driver's (unless the driver
        /// is of either, "none"; an INF with models for both, env x86, fits an x64 driver too), it
        /// lists the driver, and its version is not below the installed one.
        /// </summary>
        public bool checkForDriver(int hostIndex, HostController.EEnvironment env, string driverName, int[] version, PrinterUpgradeParam p, string infPath)
        {
            PrinterDriverParam driver = p.HostPropertyList[hostIndex].Printer_DriverParam.FirstOrDefault(d => d.DriverName == driverName);
            if (driver == null || (driver.Driver_Bit_Type != "none" && driver.Driver_Bit_Type != env.ToString()
                && !(driver.Driver_Bit_Type == HostController.EEnvironment.x64.ToString() && Decorations(infPath).Contains("amd64"))))
                return false;
            if (!getPrinterModels(infPath).Contains(driverName))
                return false;
            int[] installed = parseAndconvert(driver.INF_Driver_Version32bit ?? driver.Driver_Version);
            for (int i = 0; i < Math.Max(version.Length, installed.Length); i++)
            {
                int a = i < version.Length ? version[i] : 0, b = i < installed.Length ? installed[i] : 0;
                if (a != b)
                    return a > b;
            }
            return true;
        }

        /// <summary>The model names that the INF's [Manufacturer] model sections list.</summary>
        public ArrayList getPrinterModels(string infPath)
        {
            ArrayList models = new ArrayList();
            Dictionary<string, List<string[]>> inf = ReadInf(infPath);
            foreach (string[] mfg in Section(inf, "Manufacturer"))
            {
                string[] names = mfg[1].Split(',').Select(n => n.Trim()).ToArray();
                for (int i = 0; i < names.Length; i++)
                    foreach (string[] model in Section(inf, i == 0 ? names[0] : names[0] + "." + names[i]))
                        if (!models.Contains(Expand(inf, model[0])))
                            models.Add(Expand(inf, model[0]));
            }
            return models;
        }

        /// <summary>The model a driver is for: its name without the maker's word and the PDL word.</summary>
        public string GetModelFromDriver(string driverName)
        {
            List<string> words = driverName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (words.Count > 2)
                words.RemoveAt(words.Count - 1);
            if (words.Count > 1)
                words.RemoveAt(0);
            return string.Join(" ", words);
        }

        // The model sections and platform decorations of the INF's [Manufacturer] lines, lower case.
        static string Decorations(string infPath)
        {
            return string.Join(",", Section(ReadInf(infPath), "Manufacturer").Select(m => m[1])).ToLower();
        }

        static Dictionary<string, List<string[]>> ReadInf(string path)
        {
            Dictionary<string, List<string[]>> sections = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);
            List<string[]> current = null;
            if (!File.Exists(path))
                return sections;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Split(';')[0].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    sections[line.Trim('[', ']').Trim()] = current = new List<string[]>();
                else if (current != null && line.Contains("="))
                    current.Add(new[] { line.Substring(0, line.IndexOf('=')).Trim(), line.Substring(line.IndexOf('=') + 1).Trim() });
            }
            return sections;
        }

        static List<string[]> Section(Dictionary<string, List<string[]>> inf, string name)
        {
            List<string[]> lines;
            return inf.TryGetValue(name, out lines) ? lines : new List<string[]>();
        }

        // A quoted text, or a %key% of [Strings].
        static string Expand(Dictionary<string, List<string[]>> inf, string text)
        {
            text = text.Trim().Trim('"');
            string[] value = Section(inf, "Strings").FirstOrDefault(k => text.Length > 1 && text.StartsWith("%") && text.EndsWith("%")
                && string.Equals(k[0], text.Trim('%'), StringComparison.OrdinalIgnoreCase));
            return value != null ? value[1].Trim('"') : text;
        }
    }
}
