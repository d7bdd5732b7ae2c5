/*
 * Drives a separate 32- or 64-bit helper executable, reached through KmApiGate, to manage
 * printers, drivers, ports, plugins and driver profiles on the local machine or a remote one. The
 * constructor stores the caller's window handle and credentials and calls LoadApiLib, which picks
 * the helper, gives it a new pipe name and records success in m_bGateLoaded. Each Result-returning
 * method builds one text command such as ADDPRN or ENUMPORTS, sends it with m_oGate.ProcessCommand
 * and turns the reply into a Result through ResultParser. When the flag is false the command is
 * skipped and the caller gets a Result with nResult -1. Dispose or FreeApiLib releases the helper
 * under the same pipe name and clears the flag.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using System.Security.Principal;

namespace Fenvevo.Host.HostController
{
    /// <summary>
    /// Each instance owns one gate and one pipe name, so every command from this object goes to the
    /// same helper. Commands are sent one at a time, and each waits for its reply string before
    /// parsing it.
    /// </summary>
    public class ApiKmInst : IDisposable
    {
        /// <summary>
        /// True only between a successful KmApiGate.LoadApiLib and FreeApiLib. Every command method
        /// tests it first, so it alone decides between sending a command and returning the default
        /// Result.
        /// </summary>
        private bool m_bGateLoaded;
        /// <summary>
        /// Built in LoadApiLib with the stored credentials. It stays null if an exception is raised
        /// before that line runs.
        /// </summary>
        private KmApiGate m_oGate;

        /// <summary>
        /// Window handle that LoadApiLib hands to the gate. The hWnd parameters of the command
        /// methods are not used in building their command lines.
        /// </summary>
        private IntPtr m_hWnd;
        /// <summary>
        /// Domain, user ID and password are stored before the constructor calls LoadApiLib, which
        /// needs them to construct KmApiGate. That is why these assignments come first.
        /// </summary>
        private String m_sDomain;
        private String m_sUserID;
        private String m_sPasswd;

        /// <summary>
        /// Option bits 1, 2 and 4 for the dwOption arguments. The install methods test each one
        /// with (dwOption &amp; flag) == flag, so callers combine them with OR. Example: 1 | 4 = 5
        /// yields " -f -verchk" from InstallDriverByApi. These are instance fields rather than
        /// constants.
        /// </summary>
        public int KMOPT_FORCE_INSTALL = 1;
        public int KMOPT_COPY_FILES = 1 << 1;
        public int KMOPT_COPY_VERSION_CHECK = 1 << 2;

        /// <summary>
        /// Set by LoadApiLib and passed back to the gate by FreeApiLib, so release targets the same
        /// pipe that load opened. It stays empty until a load reaches the assignment.
        /// </summary>
        private string _sPipeName = "";
        private Object locker = new Object();

        // Flag: Has Dispose already been called?
        bool _disposed;

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            // FreeApiLib sets _disposed, so a second Dispose call finds the flag set and does not
            // release again.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            // Only the managed path, disposing true, frees the helper. A call with false changes
            // nothing.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Free any other managed objects here.
                    FreeApiLib();
                }
            }
        }

        /// <summary>
        /// Starts the helper immediately. A failed start does not throw out of the constructor, so
        /// callers learn of it only from IsGateLoaded or from the nResult of -1 on later commands.
        /// </summary>
        public ApiKmInst(IntPtr hWnd, String tszUserId, String tszPasswd, String tszDomain)
        {
            m_hWnd = hWnd;
            m_sDomain = tszDomain;
            m_sUserID = tszUserId;
            m_sPasswd = tszPasswd;
            m_bGateLoaded = false;

            // The returned flag is ignored here because LoadApiLib has already stored it in
            // m_bGateLoaded.
            LoadApiLib();

            _disposed = false;
        }

        /// <summary>
        /// Chooses the helper executable next to this assembly, creates a gate with the stored
        /// credentials and asks it to start the helper on a new pipe. It returns and stores whether
        /// that succeeded. Exceptions are caught, so a failure shows up only as a false result.
        /// </summary>
        public bool LoadApiLib()
        {
            try
            {
                // Keeps the assembly path up to and including its last backslash. For example
                // C:\Apps\Host.dll gives C:\Apps\. If there is no backslash, LastIndexOf gives -1,
                // the length is 0 and the helper names stay relative.
                string sHost = Assembly.GetExecutingAssembly().Location;
                sHost = sHost.Substring(0, Assembly.GetExecutingAssembly().Location.LastIndexOf('\\') + 1);

                String sHostInst32 = sHost + "KmHostInst32.exe";
                String sHostInst64 = sHost + "KmHostInst64.exe";
                String sPipeName;

                // PT_WIN32 selects KmHostInst32.exe and any other platform value selects
                // KmHostInst64.exe. Only this branch logs the pipe name.
                if (KxApi.Get64ProcessType() == Win32Native.Platform.PT_WIN32)
                {
                    // Appending a new GUID in its default 36-character hyphenated form gives every
                    // load its own pipe name. Two instances, or two loads in one instance,
                    // therefore never share a pipe name.
                    sPipeName = "KmHostInst32" + Guid.NewGuid().ToString();
                    DebugOut.DbgOut("sPipeName " + sPipeName, new object[0]);

                    m_oGate = new KmApiGate(m_sUserID, m_sPasswd, m_sDomain);
                    // The gate's own success value becomes m_bGateLoaded. _sPipeName is assigned
                    // only after the gate call returns, so if that call throws, any earlier pipe
                    // name is kept.
                    m_bGateLoaded = m_oGate.LoadApiLib(m_hWnd, sHostInst32, sPipeName);
                    _sPipeName = sPipeName;
                }
                else
                {
                    sPipeName = "KmHostInst64" + Guid.NewGuid().ToString();

                    m_oGate = new KmApiGate(m_sUserID, m_sPasswd, m_sDomain);
                    m_bGateLoaded = m_oGate.LoadApiLib(m_hWnd, sHostInst64, sPipeName);
                    _sPipeName = sPipeName; 

                }
            }
            catch (Win32Exception)
            {
            }
            catch (Exception ex)
            {
                // Exceptions other than Win32Exception are logged, and a Win32Exception is dropped
                // without a log. Either way m_bGateLoaded keeps its earlier value, which is false
                // on the first load.
                DebugOut.DbgOut(ex.ToString(), new object[0]);
            }
            return m_bGateLoaded;
        }

        /// <summary>
        /// Sends the release for the pipe recorded at load time, then clears the loaded flag and
        /// marks the object disposed. After this every command returns the default Result. m_oGate
        /// is used without a check, so the gate must have been constructed first.
        /// </summary>
        public void FreeApiLib()
        {
            m_oGate.FreeApiLib(_sPipeName);
            m_bGateLoaded = false;
            _disposed = true;
        }

        /// <summary>
        /// Reports the flag that every command method checks before sending anything.
        /// </summary>
        public bool IsGateLoaded()
        {
            return m_bGateLoaded;
        }

        /// <summary>
        /// Exposes the pipe name generated by the last load that reached its assignment.
        /// </summary>
        public string PipeName { get { return _sPipeName; } }
        /// <summary>
        /// Holds one parsed reply. nResult starts at -1, which is what every command returns when
        /// the helper is not loaded or the leading number cannot be parsed. Methods here treat
        /// nResult &gt; 0 as the condition for reading sAddiInfo.
        /// </summary>
        public class Result
        {
            public int nResult;
            public int nErrorCode;
            public string sAddiInfo;

            public Result()
            {
                nResult = -1;
                nErrorCode = 0;
                sAddiInfo = "";
            }

            /// <summary>
            /// Restores the same defaults the constructor sets: -1, 0 and an empty string.
            /// </summary>
            public void ClearResult()
            {
                nResult = -1;
                nErrorCode = 0;
                sAddiInfo = "";
            }

            /// <summary>
            /// Copies all three fields from rst. The command methods use it to move a parsed reply
            /// into the Result they return.
            /// </summary>
            public void Copy(Result rst)
            {
                nResult = rst.nResult;
                nErrorCode = rst.nErrorCode;
                sAddiInfo = rst.sAddiInfo;
            }
        }


        /// <summary>
        /// Reads a reply of the form "result errorcode additional text". For "1 0 Color" the first
        /// space is at index 1, so nResult = 1. The next search starts at 2 and finds a space at 3,
        /// so nErrorCode = 0, and sAddiInfo takes everything after that space, "Color". The
        /// additional text may itself contain spaces.
        /// </summary>
        private Result ResultParser(String sRawResult)
        {
            DebugOut.DbgOut("ResultParser: " + sRawResult, new object[0]);
            Result rst = new Result();

            try
            {

                String sResult = "";
                String sErrorCode = "";
                String sAdditionalInfo = "";

                int iStartPos = 0;
                // With no space at all the whole string is taken as the result number. For example
                // "5" gives nResult 5 and leaves the error code 0 and the text empty.
                int iPos = sRawResult.IndexOf(' ');

                if (iPos >= 0)
                {
                    // get result
                    sResult = sRawResult.Substring(iStartPos, iPos);

                    // A non-numeric first token throws here. The catch below then leaves nResult
                    // at -1, so "abc 0" parses as a failure.
                    rst.nResult = System.Convert.ToInt32(sResult);

                    iStartPos = iPos + 1;

                    // A reply with only two tokens, such as "1 7", finds no second space. It keeps
                    // nErrorCode 0 and an empty sAddiInfo, and the 7 is discarded.
                    iPos = sRawResult.IndexOf(' ', iStartPos);

                    if (iPos >= 0)
                    {
                        // get error code
                        sErrorCode = sRawResult.Substring(iStartPos, iPos - iStartPos);

                        rst.nErrorCode = System.Convert.ToInt32(sErrorCode);

                        // get addtional info if it exists
                        sAdditionalInfo = sRawResult.Substring(iPos + 1);

                        // Any part already parsed is kept even if a later conversion throws. For
                        // example "2 x y" keeps nResult 2 while nErrorCode stays 0.
                        rst.sAddiInfo = sAdditionalInfo;
                    }
                }
                else
                {
                    // An empty reply fails conversion here, and a null reply already fails at
                    // IndexOf. Both end in the catch, which returns the defaults with nResult -1.
                    rst.nResult = System.Convert.ToInt32(sRawResult);
                }
            }
            catch (Exception)
            {
            }

            // Parsing never throws to the caller. Bad input only leaves fields at their defaults.
            return rst;
        }

        /// <summary>
        /// Sends ADDTCPPORT to create a TCP/IP port, on the local machine or on wszRemote, named by
        /// wszPortName and pointing at either the host name or the IP address. bSimulation adds
        /// -sim.
        /// </summary>
        public Result GenerateTcpIpPort(String wszRemote,
                                        String wszPortName,
                                        String wszIpAddr,
                                        String wszHostName,
                                        bool bUseHostName,
                                        bool bSimulation)
        {
            Result rst = new Result();
            // A double quote in a name would end the quoted argument early. It is therefore sent
            // as the numeric entity &#034;, which keeps the value a single token on the helper's
            // command line. The same replacement is made for every printer, port, share and
            // comment text below. Because it runs before the gate check, a null name throws even
            // when the helper is not loaded.
            String aszPortName = wszPortName.Replace("\"", "&#034;");
            String cmdline = "";

            if (m_bGateLoaded)
            {
                String tszUseIp = "";
                // The host name is used only when bUseHostName is true and the name is not empty.
                // Otherwise the IP address is sent. A null host name is not equal to "", so it is
                // chosen and string.Format writes it as an empty quoted value.
                if (bUseHostName)
                {
                    if (wszHostName != "")
                    {
                        tszUseIp = wszHostName;
                    }
                    else
                    {
                        tszUseIp = wszIpAddr;
                    }
                }
                else
                {
                    tszUseIp = wszIpAddr;
                }

                if (wszRemote != null && wszRemote != "")
                    cmdline = string.Format("ADDTCPPORT -r \"{0}\" -pt \"{1}\" -ip \"{2}\"", wszRemote, aszPortName, tszUseIp);
                else
                    cmdline = string.Format("ADDTCPPORT -pt \"{0}\" -ip \"{1}\"", aszPortName, tszUseIp);

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                String sRawString = "";
                // The gate fills sRawString through ref. If it leaves the string empty,
                // ResultParser returns nResult -1.
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);
            }
            return rst;
        }

        /// <summary>
        /// Sends ADDLOCALPORT with the escaped port name, plus -r for a remote machine and -sim
        /// when simulating. It returns the parsed reply.
        /// </summary>
        public Result GenerateLocalPort(String wszRemote,
                                        String wszPortName,
                                        bool bSimulation)
        {
            Result rst = new Result();
            String aszPortName = wszPortName.Replace("\"", "&#034;");
            String cmdline = "";

            if (m_bGateLoaded)
            {
                if (wszRemote != null && wszRemote != "")
                    cmdline = string.Format("ADDLOCALPORT -r \"{0}\" -pt \"{1}\"", wszRemote, aszPortName);
                else
                    cmdline = string.Format("ADDLOCALPORT -pt \"{0}\"", aszPortName);

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);
            }
            return rst;
        }

        public Result GetOSVersion(String wszRemote)
        {
            Result rst = new Result();

            String cmdline = "";

            if (m_bGateLoaded)
            {
                if (wszRemote != null && wszRemote != "")
                {
                    cmdline = string.Format("GETOSVERSION2 -r \"{0}\"", wszRemote);
                }
                else
                {
                    cmdline = string.Format("GETOSVERSION2 -r \"{0}\"", "127.0.0.1");
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);
            }

            return rst;
        }

        public Result TestKxSvc(String wszRemote)
        {
            DebugOut.DbgOut("TestKxSvc\n", new object[0]);

            Result rst = new Result();

            String cmdline = "";

            if (m_bGateLoaded)
            {
                if (wszRemote != null && wszRemote != "")
                {
                    cmdline = string.Format("STARTSVCTEST -r \"{0}\"", wszRemote);
                }
                else
                {
                    cmdline = string.Format("STARTSVCTEST -r \"{0}\"", "127.0.0.1");
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);
            }
            else
            {
                DebugOut.DbgOut("TestKxSvc: Process not started\n", new object[0]);
            }
            return rst;
        }

        /// <summary>
        /// Sends ISPLUGON for a printer and a plugin class given in -m. Only the printer name is
        /// escaped, and the plugin class is inserted as given.
        /// </summary>
        public Result IsPluginOn(String sRemote, String sPrinterName, String sPlugClass)
        {
            Result rst = new Result();

            String cmdline = "";

            String sNewPrinterName = sPrinterName;
            sNewPrinterName = sNewPrinterName.Replace("\"", "&#034;");

            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("ISPLUGON -r \"{0}\" -p \"{1}\" -m \"{2}\"", sRemote, sNewPrinterName, sPlugClass);
                }
                else
                {
                    cmdline = string.Format("ISPLUGON -p \"{0}\" -m \"{1}\"", sNewPrinterName, sPlugClass);
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);
            }

            return rst;
        }

        /// <summary>
        /// Sends ENABLEPLUGIN, which passes the plugin DLL as -plugdll, where the query and disable
        /// commands pass a class name as -m.
        /// </summary>
        public Result EnablePlugin(String sRemote, String sPrinterName, String sPlugDll)
        {
            Result rst = new Result();

            String cmdline = "";

            String sNewPrinterName = sPrinterName;
            sNewPrinterName = sNewPrinterName.Replace("\"", "&#034;");

            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("ENABLEPLUGIN -r \"{0}\" -p \"{1}\" -plugdll \"{2}\"", sRemote, sNewPrinterName, sPlugDll);
                }
                else
                {
                    cmdline = string.Format("ENABLEPLUGIN -p \"{0}\" -plugdll \"{1}\"", sNewPrinterName, sPlugDll);
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);
            }

            return rst;
        }

        /// <summary>
        /// Sends DISABLEPLUGIN. Its arguments mirror IsPluginOn, with the printer name in -p and
        /// the plugin class in -m.
        /// </summary>
        public Result DisablePlugin(String sRemote, String sPrinterName, String sPlugClass)
        {
            Result rst = new Result();

            String cmdline = "";

            String sNewPrinterName = sPrinterName;
            sNewPrinterName = sNewPrinterName.Replace("\"", "&#034;");

            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("DISABLEPLUGIN -r \"{0}\" -p \"{1}\" -m \"{2}\"", sRemote, sNewPrinterName, sPlugClass);
                }
                else
                {
                    cmdline = string.Format("DISABLEPLUGIN -p \"{0}\" -m \"{1}\"", sNewPrinterName, sPlugClass);
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);
            }

            return rst;
        }

        /// <summary>
        /// Sends ISCOLORPAGECOUNTENABLED for one printer. The answer comes back only through the
        /// parsed Result fields.
        /// </summary>
        public Result IsColorPageCountEnabled(String sRemote, String sPrinterName)
        {
            Result rst = new Result();

            String cmdline = "";

            String sNewPrinterName = sPrinterName;
            sNewPrinterName = sNewPrinterName.Replace("\"", "&#034;");

            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("ISCOLORPAGECOUNTENABLED -r \"{0}\" -p \"{1}\"", sRemote, sNewPrinterName);
                }
                else
                {
                    cmdline = string.Format("ISCOLORPAGECOUNTENABLED -p \"{0}\"", sNewPrinterName);
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);
            }

            return rst;
        }

        /// <summary>
        /// Sends ENABLECOLORPAGE. It has the same shape as the query and takes no simulation flag.
        /// </summary>
        public Result EnableColorPageCount(String sRemote, String sPrinterName)
        {
            Result rst = new Result();

            String cmdline = "";

            String sNewPrinterName = sPrinterName;
            sNewPrinterName = sNewPrinterName.Replace("\"", "&#034;");

            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("ENABLECOLORPAGE -r \"{0}\" -p \"{1}\"", sRemote, sNewPrinterName);
                }
                else
                {
                    cmdline = string.Format("ENABLECOLORPAGE -p \"{0}\"", sNewPrinterName);
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);
            }

            return rst;
        }

        /// <summary>
        /// Sends DISABLECOLORPAGE, the counterpart of EnableColorPageCount.
        /// </summary>
        public Result DisableColorPageCount(String sRemote, String sPrinterName)
        {
            Result rst = new Result();

            String cmdline = "";

            String sNewPrinterName = sPrinterName;
            sNewPrinterName = sNewPrinterName.Replace("\"", "&#034;");

            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("DISABLECOLORPAGE -r \"{0}\" -p \"{1}\"", sRemote, sNewPrinterName);
                }
                else
                {
                    cmdline = string.Format("DISABLECOLORPAGE -p \"{0}\"", sNewPrinterName);
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);
            }

            return rst;
        }
        public Result IsServerSupportRPC(String sRemote)
        {
            Result rst = new Result();

            String cmdline = "";

            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("CHECKRPC -r \"{0}\"", sRemote);
                }
                else
                {
                    cmdline = string.Format("CHECKRPC -r \"{0}\"", "127.0.0.1");
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                // Details are logged only when nResult is positive, and the log includes the pipe
                // name. Failed replies are returned without logging.
                if (rsOut.nResult > 0)
                {
                    DebugOut.DbgOut("CHECKRPC _sPipeName {0}\n", _sPipeName);
                    DebugOut.DbgOut("CHECKRPC m_nErrorCode returns {0}\n", rst.nErrorCode);
                    DebugOut.DbgOut("CHECKRPC m_tszResult returns {0}\n", rst.sAddiInfo);
                }
            }
            return rst;
        }
        /// <summary>
        /// Sends ISDRIVERINSTALLED with the INF file in -i and the model name in -d. The
        /// environment and version are added only under the condition below.
        /// </summary>
        public Result IsDriverInstalled(String sRemote, String sInfFile, String sModelName, String sEnvironment, int nVersion)
        {
            Result rst = new Result();

            String cmdline = "";

            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("ISDRIVERINSTALLED -r \"{0}\" -i \"{1}\" -d \"{2}\"", sRemote, sInfFile, sModelName);
                }
                else
                {
                    cmdline = string.Format("ISDRIVERINSTALLED -i \"{0}\" -d \"{1}\"", sInfFile, sModelName);
                }

                // The environment and the version flag are both skipped when sEnvironment is
                // empty. For example environment "Windows x64" with version 3 appends -env
                // "Windows x64" -v3. A version other than 0, 2 or 3 appends no flag at all.
                if (sEnvironment != "")
                {
                    String sEnv = "";
                    sEnv = string.Format(" -env \"{0}\"", sEnvironment);
                    cmdline += sEnv;

                    switch (nVersion)
                    {
                        case 0:
                            cmdline += " -v0";
                            break;
                        case 2:
                            cmdline += " -v2";
                            break;
                        case 3:
                            cmdline += " -v3";
                            break;
                    }
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("ISDRIVERINSTALLED m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("ISDRIVERINSTALLED m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }


        /// <summary>
        /// Sends ENUMDRIVERS with the class fixed to "Printer". The list the gate collects is
        /// returned through alDrivers, and the status through the Result.
        /// </summary>
        public Result EnumDrivers(String sRemote, String sEnvironment, ref ArrayList alDrivers)
        {
            Result rst = new Result();

            String cmdline = "";

            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("ENUMDRIVERS -r \"{0}\" -c \"{1}\"", sRemote, "Printer");
                }
                else
                {
                    cmdline = string.Format("ENUMDRIVERS -c \"{0}\"", "Printer");
                }

                if (sEnvironment != "")
                {
                    String sEnv = "";
                    sEnv = string.Format(" -env \"{0}\"", sEnvironment);
                    cmdline += sEnv;
                }


                ArrayList alResults;
                alResults = new ArrayList();


                String sRawString = "";
                // This overload also collects reply items into alResults. The true argument is
                // passed through to the gate unchanged.
                m_oGate.ProcessCommand(cmdline, ref sRawString, alResults, true);

                // ArrayList.Clone makes a shallow copy, so the caller receives a new list holding
                // the same item references. alDrivers is replaced only when the helper is loaded;
                // otherwise the caller's list is left as it was.
                alDrivers = (ArrayList)alResults.Clone();

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);


                DebugOut.DbgOut("ENUMDRIVERS m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("ENUMDRIVERS m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Sends ENUMDEVICES for class "Printer", filtered by sInfFile. It collects and returns the
        /// list the same way as EnumDrivers.
        /// </summary>
        public Result EnumPrinters(String sRemote, String sInfFile, ref ArrayList alPrinters)
        {
            Result rst = new Result();

            String cmdline = "";

            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("ENUMDEVICES -r \"{0}\" -c \"{1}\" -i \"{2}\"", sRemote, "Printer", sInfFile);
                }
                else
                {
                    cmdline = string.Format("ENUMDEVICES -c \"{0}\" -i \"{1}\"", "Printer", sInfFile);
                }

                ArrayList alResults;
                alResults = new ArrayList();

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString, alResults, true);

                alPrinters = (ArrayList)alResults.Clone();


                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("ENUMDEVICES m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("ENUMDEVICES m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Sends ENUMPORTS, with no arguments in the local case. The port list is handed back as a
        /// shallow copy in alPorts.
        /// </summary>
        public Result EnumPorts(String sRemote, ref ArrayList alPorts)
        {
            Result rst = new Result();

            String cmdline = "";

            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("ENUMPORTS -r \"{0}\"", sRemote);
                }
                else
                {
                    cmdline = string.Format("ENUMPORTS");
                }

                ArrayList alResults;
                alResults = new ArrayList();

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString, alResults, true);

                alPorts = (ArrayList)alResults.Clone();

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("ENUMPORTS m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("ENUMPORTS m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Uses the default options KMOPT_COPY_FILES | KMOPT_COPY_VERSION_CHECK, which is 2 | 4 =
        /// 6. The command therefore gets " -cpy -verchk" but not " -f".
        /// </summary>
        public Result InstallDriverByApi(IntPtr hWnd, bool bSimulation, String sRemote, String sInfFile, String sDriverName, String sEnvironment, int nVersion)
        {
            return InstallDriverByApi(hWnd, bSimulation, sRemote, sInfFile,
                                            sDriverName, sEnvironment, nVersion,
                                            KMOPT_COPY_FILES | KMOPT_COPY_VERSION_CHECK);
        }

        /// <summary>
        /// Sends ADDDRV with the INF file and driver name. It then appends optional parts in a
        /// fixed order: environment, version, -f, -cpy, -verchk, -sim.
        /// </summary>
        public Result InstallDriverByApi(IntPtr hWnd, bool bSimulation, String sRemote,
                                                String sInfFile, String sDriverName,
                                                String sEnvironment, int nVersion, int dwOption)
        {
            Result rst = new Result();

            String cmdline = "";

            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("ADDDRV -r \"{0}\" -i \"{1}\" -d \"{2}\"", sRemote, sInfFile, sDriverName);
                }
                else
                {
                    cmdline = string.Format("ADDDRV -i \"{0}\" -d \"{1}\"", sInfFile, sDriverName);
                }

                
                if (sEnvironment != "")
                {
                    String sEnv = "";
                    sEnv = string.Format(" -env \"{0}\"", sEnvironment);
                    cmdline += sEnv;
                }

                // Unlike IsDriverInstalled, the version flag here does not depend on sEnvironment.
                // Version 3 with an empty environment still adds -v3.
                switch (nVersion)
                {
                    case 0:
                        cmdline += " -v0";
                        break;
                    case 2:
                        cmdline += " -v2";
                        break;
                    case 3:
                        cmdline += " -v3";
                        break;
                }

                // Each bit is tested on its own. With dwOption 7 all three of -f, -cpy and -verchk
                // are appended, and with 0 none are.
                if ((dwOption & KMOPT_FORCE_INSTALL) == KMOPT_FORCE_INSTALL) 
                {
                    cmdline += " -f";
                }

                if ((dwOption & KMOPT_COPY_FILES) == KMOPT_COPY_FILES)
                {
                    cmdline += " -cpy";
                }

                if ((dwOption & KMOPT_COPY_VERSION_CHECK) == KMOPT_COPY_VERSION_CHECK)
                {
                    cmdline += " -verchk";
                }

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("ADDDRV m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("ADDDRV m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }


        /// <summary>
        /// Sends ADDPRN to create a printer from a driver and port, with optional INF, share,
        /// comment, default and simulation parts. Only the -f and -cpy bits of dwOption are read
        /// here; the version-check bit is ignored.
        /// </summary>
        public Result InstallPrinterByApi(IntPtr hWnd, bool bSimulation,
                                          String sRemote, String sInfFile, String sPrinterName, 
                                          String sDriverName, String sPortName, 
                                          bool bShared, String sShareName, 
                                          bool bDefault, String sComment, int dwOption)
        {
            Result rst = new Result();
            String aszPrinterName = sPrinterName;
            String aszShareName = sShareName;
            String aszComment = sComment;
            String aszPortName = sPortName;

            // The share name and comment are converted even when they will not be sent, so they
            // must not be null even when bShared is false or the comment is unused.
            aszPrinterName = aszPrinterName.Replace("\"", "&#034;");
            aszShareName = aszShareName.Replace("\"", "&#034;");
            aszComment = aszComment.Replace("\"", "&#034;");
            aszPortName = aszPortName.Replace("\"", "&#034;");

            String cmdline = "";
            if (m_bGateLoaded)
            {

                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("ADDPRN -r \"{0}\" -d \"{1}\" -p \"{2}\" -pt \"{3}\"", sRemote, sDriverName, aszPrinterName, aszPortName);
                }
                else
                {
                    cmdline = string.Format("ADDPRN -d \"{0}\" -p \"{1}\" -pt \"{2}\"", sDriverName, aszPrinterName, aszPortName);
                }

                if ((dwOption & KMOPT_FORCE_INSTALL) == KMOPT_FORCE_INSTALL)
                {
                    cmdline += " -f";
                }

                if ((dwOption & KMOPT_COPY_FILES) == KMOPT_COPY_FILES)
                {
                    cmdline += " -cpy";
                }

                String sOptional = "";

                // The INF file is added only when it is non-empty, and it is not escaped.
                if (sInfFile != "")
                {
                    sOptional = "";
                    sOptional = string.Format(" -i \"{0}\"", sInfFile);
                    cmdline += sOptional;
                }

                // The share name is sent only when bShared is true, whatever its content. An empty
                // share name with bShared true is sent as -sh "".
                if (bShared)
                {
                    sOptional = "";
                    sOptional = string.Format(" -sh \"{0}\"", aszShareName);
                    cmdline += sOptional;
                }

                // The test uses the unescaped comment, but the escaped text is what gets sent.
                if (sComment != "")
                {
                    sOptional = "";
                    sOptional = string.Format(" -cmt \"{0}\"", aszComment);
                    cmdline += sOptional;
                }

                if (bDefault)
                {
                    sOptional = " -df";
                    cmdline += sOptional;
                }

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("ADDPRN m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Sends GETPRNINFO and returns the parsed status. sRawData receives the reply text only on
        /// success.
        /// </summary>
        public Result GetPrinterInfo(IntPtr hWnd, bool bSimulation, String sRemote, String sPrinterName, ref String sRawData)
        {
            Result rst = new Result();
            String aszPrinterName = sPrinterName;
            aszPrinterName = aszPrinterName.Replace("\"", "&#034;");

            String cmdline = "";
            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("GETPRNINFO -r \"{0}\" -p \"{1}\"", sRemote, aszPrinterName);
                }
                else
                {
                    cmdline = string.Format("GETPRNINFO -p \"{0}\"", aszPrinterName);
                }

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                // sRawData is set only when nResult > 0 and nErrorCode is 0, otherwise the
                // caller's value is kept. For example the reply "1 0 data" sets it to "data",
                // while "0 5 x" leaves it unchanged.
                if (rsOut.nResult > 0)
                {
                    if (rsOut.nErrorCode == 0)
                    {
                        sRawData = rsOut.sAddiInfo;
                    }
                }

                DebugOut.DbgOut("GETPRNINFO m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("GETPRNINFO m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }


        /// <summary>
        /// Forwards to the full overload with option 0. That overload still sends -opt "0".
        /// </summary>
        public Result SetPrinter(IntPtr hWnd, bool bSimulation,
                                          String sRemote, String sPrinterName, String sExistingPrinterName,
                                          String sPortName,
                                          bool bShared, String sShareName,
                                          bool bDefault, String sComment)
        {
            return SetPrinter(hWnd, bSimulation, sRemote, sPrinterName, sExistingPrinterName, sPortName, bShared, sShareName, bDefault, sComment, 0);
        }

        /// <summary>
        /// Sends SETPRN for sPrinterName. sExistingPrinterName goes in -oldp, and the share,
        /// comment, default, port and option settings are added as optional parts.
        /// </summary>
        public Result SetPrinter(IntPtr hWnd, bool bSimulation,
                                          String sRemote, String sPrinterName, String sExistingPrinterName,
                                          String sPortName,
                                          bool bShared, String sShareName,
                                          bool bDefault, String sComment, int nOption)
        {
            Result rst = new Result();
            String aszExistingPrinterName = sExistingPrinterName;
            String aszPrinterName = sPrinterName;
            String aszShareName = sShareName;
            String aszComment = sComment;
            String aszPortName = sPortName;

            aszExistingPrinterName = aszExistingPrinterName.Replace("\"", "&#034;");
            aszPrinterName = aszPrinterName.Replace("\"", "&#034;");
            aszShareName = aszShareName.Replace("\"", "&#034;");
            aszComment = aszComment.Replace("\"", "&#034;");
            aszPortName = aszPortName.Replace("\"", "&#034;");

            String cmdline = "";
            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("SETPRN -r \"{0}\" -p \"{1}\"", sRemote, aszPrinterName);
                }
                else
                {
                    cmdline = string.Format("SETPRN -p \"{0}\"", aszPrinterName);
                }

                String sOptional = "";

                // An existing name that is empty after escaping leaves out -oldp. A non-empty one
                // is sent alongside the new name in -p.
                if (aszExistingPrinterName != "")
                {
                    sOptional = "";
                    sOptional = string.Format(" -oldp \"{0}\"", aszExistingPrinterName);
                    cmdline += sOptional;
                }

                if (bShared)
                {
                    sOptional = "";
                    sOptional = string.Format(" -sh \"{0}\"", aszShareName);
                    cmdline += sOptional;
                }

                if (sComment != "")
                {
                    sOptional = "";
                    sOptional = string.Format(" -cmt \"{0}\"", aszComment);
                    cmdline += sOptional;
                }

                if (bDefault)
                {
                    sOptional = " -df";
                    cmdline += sOptional;
                }

                // The port is sent only when the unescaped port name is non-empty, so an empty
                // port name leaves the port argument out entirely.
                if (sPortName != "")
                {
                    sOptional = "";
                    sOptional = string.Format(" -pt \"{0}\"", aszPortName);
                    cmdline += sOptional;
                }

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                {
                    // -opt is always appended, even for 0, so every SETPRN command ends with it.
                    // For example nOption 2 gives -opt "2".
                    String sOptional1 = "";
                    sOptional1 = string.Format(" -opt \"{0}\"", nOption);
                    cmdline += sOptional1;
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("SETPRN m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("SETPRN m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Sends GETPRNDATA for a printer. -db is added only when sValueName is non-empty, and the
        /// data comes back in the Result's sAddiInfo. sValue does not appear in the command.
        /// </summary>
        public Result GetPrinterData(IntPtr hWnd, bool bSimulation,
                                   String sRemote, String sPrinterName, String sValueName,
                                   String sValue)
        {
            Result rst = new Result();


            String aszPrinterName = sPrinterName;
            aszPrinterName = aszPrinterName.Replace("\"", "&#034;");

            String cmdline = "";
            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("GETPRNDATA -r \"{0}\" -p \"{1}\"", sRemote, aszPrinterName);
                }
                else
                {
                    cmdline = string.Format("GETPRNDATA -p \"{0}\"", aszPrinterName);
                }

                if (sValueName != "")
                {
                    String sOptional = "";
                    sOptional = string.Format(" -db \"{0}\"", sValueName);
                    cmdline += sOptional;
                }

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("GETPRNDATA m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("GETPRNDATA m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Sends SETPRNDATA. -db and -dbv are each added only when their string is non-empty, so a
        /// set with no value name sends just the printer.
        /// </summary>
        public Result SetPrinterData(IntPtr hWnd, bool bSimulation,
                                    String sRemote, String sPrinterName, String sValueName,
                                    String sValue)
        {
            Result rst = new Result();


            String aszPrinterName = sPrinterName;
            aszPrinterName = aszPrinterName.Replace("\"", "&#034;");

            String cmdline = "";
            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("SETPRNDATA -r \"{0}\" -p \"{1}\"", sRemote, aszPrinterName);
                }
                else
                {
                    cmdline = string.Format("SETPRNDATA -p \"{0}\"", aszPrinterName);
                }

                if (sValueName != "")
                {
                    String sOptional = "";
                    sOptional = string.Format(" -db \"{0}\"", sValueName);
                    cmdline += sOptional;
                }

                if (sValue != "")
                {
                    String sOptional = "";
                    sOptional = string.Format(" -dbv \"{0}\"", sValue);
                    cmdline += sOptional;
                }

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("SETPRNDATA m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("SETPRNDATA m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Sends SETPRNDATASDK with a profile file. -kxpfile is always appended, even when sNKXP is
        /// empty, and the path is not escaped.
        /// </summary>
        public Result SetPrinterDataViaSdkNkxp(IntPtr hWnd, bool bSimulation,
                                    String sRemote, String sPrinterName, String sNKXP)
        {
            Result rst = new Result();


            String aszPrinterName = sPrinterName;
            aszPrinterName = aszPrinterName.Replace("\"", "&#034;");

            String cmdline = "";
            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("SETPRNDATASDK -r \"{0}\" -p \"{1}\"", sRemote, aszPrinterName);
                }
                else
                {
                    cmdline = string.Format("SETPRNDATASDK -p \"{0}\"", aszPrinterName);
                }

                String sOptional = "";
                sOptional = string.Format(" -kxpfile \"{0}\"", sNKXP);
                cmdline += sOptional;

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("SETPRNDATA m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("SETPRNDATA m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Its numeric values are sent as -n by the SDK get and set methods. For example eKMPM is
        /// formatted as -n "17".
        /// </summary>
        public enum EDriverMainFeature
        {
            eAdministrator = 11,
            eUser = 12,
            ePDL = 13,
            eCompatibility = 14,
            eDeviceOption = 15,
            eKMPM = 17
        }

        /// <summary>
        /// Plain integer values. They are not converted by this class, so a caller passes them as
        /// an int in nValueName.
        /// </summary>
        public enum EAdministratorSettings
        {
            eCheckAdminPassword = 22 ,
            eCheckAdminLockSettingPassword = 23
        }

        public enum ECompatibilitySettings
        {
            eResetCompatibility = 5
        }
        /// <summary>
        /// Both members have the value 1.
        /// </summary>
        public enum EKMPMSettings
        {
            eIsOn = 1,
            ePlugOnOff = 1
        }
        public enum EDeviceOption
        {
            eHarddisk = 1,
            eHarddiskList = 100
        }

        /// <summary>
        /// Sends SETPRNDATASDK with the feature group in -n and the value number in -db, both
        /// always present, plus -dbv when sValue is non-empty. For example eAdministrator, 22 and
        /// "x" give -n "11" -db "22" -dbv "x".
        /// </summary>
        public Result SetPrinterDataViaSdk(IntPtr hWnd, bool bSimulation,
                                    String sRemote, String sPrinterName, EDriverMainFeature eMain,
                                    int nValueName, String sValue)
        {
            Result rst = new Result();


            String aszPrinterName = sPrinterName;
            aszPrinterName = aszPrinterName.Replace("\"", "&#034;");

            String cmdline = "";
            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("SETPRNDATASDK -r \"{0}\" -p \"{1}\"", sRemote, aszPrinterName);
                }
                else
                {
                    cmdline = string.Format("SETPRNDATASDK -p \"{0}\"", aszPrinterName);
                }

                {
                    String sOptional = "";
                    // The enum is cast to its integer before formatting, so the helper receives
                    // the number rather than the member name.
                    sOptional = string.Format(" -n \"{0}\"", (int)eMain);
                    cmdline += sOptional;
                }
                {
                    String sOptional = "";
                    sOptional = string.Format(" -db \"{0}\"", nValueName);
                    cmdline += sOptional;
                }

                if (sValue != "")
                {
                    String sOptional = "";
                    sOptional = string.Format(" -dbv \"{0}\"", sValue);
                    cmdline += sOptional;
                }

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("SETPRNDATA m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("SETPRNDATA m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Builds the same -n, -db and optional -dbv parts as the set variant but sends
        /// GETPRNDATASDK. The reply is returned parsed in the Result.
        /// </summary>
        public Result GetPrinterDataViaSdk(IntPtr hWnd, bool bSimulation,
                                    String sRemote, String sPrinterName, EDriverMainFeature eMain,
                                    int nValueName, String sValue)
        {
            Result rst = new Result();


            String aszPrinterName = sPrinterName;
            aszPrinterName = aszPrinterName.Replace("\"", "&#034;");

            String cmdline = "";
            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("GETPRNDATASDK -r \"{0}\" -p \"{1}\"", sRemote, aszPrinterName);
                }
                else
                {
                    cmdline = string.Format("GETPRNDATASDK -p \"{0}\"", aszPrinterName);
                }

                {
                    String sOptional = "";
                    sOptional = string.Format(" -n \"{0}\"", (int)eMain);
                    cmdline += sOptional;
                }
                {
                    String sOptional = "";
                    sOptional = string.Format(" -db \"{0}\"", nValueName);
                    cmdline += sOptional;
                }

                if (sValue != "")
                {
                    String sOptional = "";
                    sOptional = string.Format(" -dbv \"{0}\"", sValue);
                    cmdline += sOptional;
                }

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("GETPRNDATASDK m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("GETPRNDATASDK m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Asks GETPRNDATASDK to write the printer's data to a new .nkxp file under the common
        /// application data folder. The file path is not returned to the caller.
        /// </summary>
        public Result GetPrinterDataViaSdk(IntPtr hWnd, bool bSimulation,
                                    String sRemote, String sPrinterName)
        {
            Result rst = new Result();


            String aszPrinterName = sPrinterName;
            aszPrinterName = aszPrinterName.Replace("\"", "&#034;");

            String cmdline = "";
            if (m_bGateLoaded)
            {
                // The temp folder under CommonApplicationData is created if missing. This happens
                // only when the helper is loaded and before the command is sent.
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
	            folderPath = Path.Combine(folderPath, "temp");

                if (!Directory.Exists(folderPath))
                    Directory.CreateDirectory(folderPath);

                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("GETPRNDATASDK -r \"{0}\" -p \"{1}\"", sRemote, aszPrinterName);
                }
                else
                {
                    cmdline = string.Format("GETPRNDATASDK -p \"{0}\"", aszPrinterName);
                }

                {
                    String sOptional = "";
                    Guid guid = Guid.NewGuid();
                    // A new GUID names the file, so repeated calls never reuse a path, for example
                    // <folder>\<guid>.nkxp.
                    sOptional = string.Format(" -kxpfile \"{0}\\{1}.nkxp\"", folderPath, guid.ToString());
                    cmdline += sOptional;
                }

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("GETPRNDATASDK m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("GETPRNDATASDK m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }
        /// <summary>
        /// Sends ADDPROF to import the profile file into the printer. The file path is inserted as
        /// given.
        /// </summary>
        public Result ImportProfile(IntPtr hWnd, bool bSimulation,
                                   String sRemote, String sPrinterName, String sKxpFile)
        {
            Result rst = new Result();


            String aszPrinterName = sPrinterName;
            aszPrinterName = aszPrinterName.Replace("\"", "&#034;");

            String cmdline = "";
            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("ADDPROF -r \"{0}\" -p \"{1}\" -kxpfile \"{2}\"", sRemote, aszPrinterName, sKxpFile);
                }
                else
                {
                    cmdline = string.Format("ADDPROF -p \"{0}\" -kxpfile \"{1}\"", aszPrinterName, sKxpFile);
                }


                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("ADDPROF m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("ADDPROF m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Sends SETDEFPROF with the profile file and the profile name in -pd. -sim and -skipds are
        /// appended in that order when their flags are set.
        /// </summary>
        public Result SetDefaultProfile(IntPtr hWnd, bool bSimulation,
                                    String sRemote, String sPrinterName, String sKxpFile,
                                    String sDefaultProfile, bool bSkipDeviceSetting)
        {
            Result rst = new Result();


            String aszPrinterName = sPrinterName;
            aszPrinterName = aszPrinterName.Replace("\"", "&#034;");

            String cmdline = "";
            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("SETDEFPROF -r \"{0}\" -p \"{1}\" -kxpfile \"{2}\" -pd \"{3}\"", sRemote, aszPrinterName, sKxpFile, sDefaultProfile);
                }
                else
                {
                    cmdline = string.Format("SETDEFPROF -p \"{0}\" -kxpfile \"{1}\" -pd \"{2}\"", aszPrinterName, sKxpFile, sDefaultProfile);
                }


                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                if (bSkipDeviceSetting)
                {
                    cmdline += " -skipds";
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("SETDEFPROF m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("SETDEFPROF m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Sends GETMODELNAMEFROMKXP, which takes a file only and no printer or remote machine.
        /// sModel is assigned the reply text only when nResult &gt; 0 and nErrorCode is 0.
        /// </summary>
        public Result GetProfileModel(String sKxpFile, ref String sModel)
        {
            Result rst = new Result();
            String cmdline = "";
            if (m_bGateLoaded)
            {
                cmdline = string.Format("GETMODELNAMEFROMKXP -kxpfile \"{0}\"", sKxpFile);

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);
                if (rsOut.nResult > 0)
                {
                    if (rsOut.nErrorCode == 0)
                    {
                        sModel = rsOut.sAddiInfo;
                    }
                }
                DebugOut.DbgOut("GETMODELNAMEFROMKXP m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("GETMODELNAMEFROMKXP m_tszResult returns {0}\n", rst.sAddiInfo);
            }
            return rst;
        }

        /// <summary>
        /// Sends GETPROFLISTFROMKXP and hands back the collected list as a shallow copy in
        /// alProfList. The format string leaves a trailing space on this command line.
        /// </summary>
        public Result GetProfileList(String sKxpFile, ref ArrayList alProfList)
        {
            Result rst = new Result();
            String cmdline = "";
            if (m_bGateLoaded)
            {
                cmdline = string.Format("GETPROFLISTFROMKXP -kxpfile \"{0}\" ", sKxpFile);


                ArrayList alResults;
                alResults = new ArrayList();

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString, alResults, true);

                alProfList = (ArrayList)alResults.Clone();

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("GETPROFLISTFROMKXP m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("GETPROFLISTFROMKXP m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Sends RMVPRN. bDeleteDriver maps to -f, the same flag that means force in the install
        /// commands.
        /// </summary>
        public Result RemovePrinter(bool bSimulation,
                                    String sRemote, String sPrinterName, bool bDeleteDriver)
        {
            Result rst = new Result();


            String aszPrinterName = sPrinterName;
            aszPrinterName = aszPrinterName.Replace("\"", "&#034;");

            String cmdline = "";
            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("RMVPRN -r \"{0}\" -p \"{1}\"", sRemote, aszPrinterName);
                }
                else
                {
                    cmdline = string.Format("RMVPRN -p \"{0}\"", aszPrinterName);
                }

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                if (bDeleteDriver)
                {
                    cmdline += " -f";
                }

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("RMVPRN m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("RMVPRN m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Sends RMVDRV. A non-empty environment always adds -v3 with it, bForce adds -f, and -rmdp
        /// is appended on every call.
        /// </summary>
        public Result RemovePrinterDriver(bool bSimulation, String sRemote, String sDriverName, String sEnvironment, bool bForce)
        {
            Result rst = new Result();

            String cmdline = "";
            if (m_bGateLoaded)
            {
                if (sRemote != null && sRemote != "")
                {
                    cmdline = string.Format("RMVDRV -r \"{0}\" -d \"{1}\"", sRemote, sDriverName);
                }
                else
                {
                    cmdline = string.Format("RMVDRV -d \"{0}\"", sDriverName);
                }

                if (sEnvironment != "")
                {
                    String sEnv = "";
                    sEnv = string.Format(" -env \"{0}\" -v3", sEnvironment);
                    cmdline += sEnv;
                }

                if (bSimulation)
                {
                    cmdline += " -sim";
                }

                if (bForce)
                {
                    cmdline += " -f";
                }

                cmdline += " -rmdp";

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
                rst.Copy(rsOut);

                DebugOut.DbgOut("RMVDRV m_nErrorCode returns {0}\n", rst.nErrorCode);
                DebugOut.DbgOut("RMVDRV m_tszResult returns {0}\n", rst.sAddiInfo);
            }

            return rst;
        }

        /// <summary>
        /// Sends QUIT and parses the reply, but does not free the gate or clear m_bGateLoaded.
        /// Nothing assigns bRet, so the method returns false whatever the reply.
        /// </summary>
        public bool SHUTDOWN()
        {
            bool bRet = false;

            String cmdline = "";

            if (m_bGateLoaded)
            {
                cmdline = string.Format("QUIT");

                String sRawString = "";
                m_oGate.ProcessCommand(cmdline, ref sRawString);

                Result rsOut = ResultParser(sRawString);
            }

            return bRet;
        }
    }

}
