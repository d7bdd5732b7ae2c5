/*
 * Drives the ApiKmInst client and its pool against the host helper started beside the program.
 * Each test works on its own copy of KmHostInst.xml, named through KMHOSTINST_STATE. Calls return
 * an ApiKmInst.Result with nResult, nErrorCode and sAddiInfo, and list calls fill ArrayLists by
 * ref with tab-separated rows. Private members such as ResultParser and the NkxpHelper type are
 * reached by reflection through Call. The file also covers the driver category rules of DriverList
 * and an NKXP profile written and read back.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Fenvevo.Host.HostController;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Part 012 through its gate to the installer-helper stand-in (started beside Fenvevo.exe), on a
    /// copy of the stand-in's sample hosts: PC-ALPHA (127.0.0.1, admin/alpha) and PC-BETA, both in
    /// domain CORP (Administrator/corp-admin).
    /// </summary>
    public class HostControllerTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance, so concurrent or repeated runs never share a hosts
        /// file.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "hosts-" + Guid.NewGuid().ToString("N"));

        public HostControllerTests()
        {
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KmHostInst.xml"), Path.Combine(folder, "hosts.xml"));
            // Set for the whole process, before any session starts, and cleared again in Dispose.
            Environment.SetEnvironmentVariable("KMHOSTINST_STATE", Path.Combine(folder, "hosts.xml"));
        }

        public void Dispose()
        {
            // Runs even when an assertion failed mid-test, so no pooled session outlives the test.
            HostControllerPool.Instance.ShutdownAll();
            Environment.SetEnvironmentVariable("KMHOSTINST_STATE", null);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void PooledSessionListsTheHostsDriversPrintersAndSystem()
        {
            HostControllerPool.Instance.StartCore("admin", "alpha", "");
            // The session was started with "admin" and looked up with "ADMIN"; the later null
            // after ShutdownAll shows GetCore does not open sessions, so this lookup matched the
            // existing one regardless of the case of the user name.
            ApiKmInst api = HostControllerPool.Instance.GetCore("ADMIN", "alpha", "");
            ArrayList drivers = null, printers = null;

            // An nResult of 1 means success; the driver list is asked for the "Windows x64"
            // environment only.
            Assert.Equal(1, api.EnumDrivers("PC-ALPHA", "Windows x64", ref drivers).nResult);
            Assert.Equal(1, api.EnumPrinters("", "", ref printers).nResult);
            ApiKmInst.Result os = api.GetOSVersion("PC-ALPHA");

            // Each driver row is tab-separated, with the driver name in the first field.
            Assert.Equal(new[] { "Galtarix Office 3000 PCL6", "Microsoft XPS Document Writer v4" }, drivers.Cast<string>().Select(d => d.Split('\t')[0]));
            Assert.Equal("Office 3000\tGaltarix Office 3000 PCL6", string.Join("\t", ((string)printers[0]).Split('\t').Take(2)));
            // For GetOSVersion, sAddiInfo starts with host name, bitness and system name as tab
            // fields.
            Assert.Equal(new[] { "PC-ALPHA", "64-bit", "Windows 10 Pro" }, os.sAddiInfo.Split('\t').Take(3));
            HostControllerPool.Instance.ShutdownAll();
            // After ShutdownAll the pool answers null rather than opening a new session.
            Assert.Null(HostControllerPool.Instance.GetCore("admin", "alpha", ""));
        }

        [Fact]
        public void DriverAndPrinterInstalledFromAnInfAreListedUntilRemoved()
        {
            string inf = Path.Combine(folder, "lab.inf");
            // A minimal INF: DriverVer gives date and version, Manufacturer points to the
            // Models.NTamd64 section, the model line gives the name and hardware id, and the
            // install section names the data file. The driver row checked below is built from
            // these values.
            File.WriteAllText(inf, "[Version]\nClass=Printer\nDriverVer=03/14/2025,8.2.0.15\n\n[Manufacturer]\n%MFG%=Models,NTamd64\n\n" +
                "[Models.NTamd64]\n\"Galtarix Lab 5000 PCL6\" = LAB5000, USBPRINT\\GaltarixLab_5000\n\n[LAB5000]\nDataFile=GL5000.gpd\n\n[Strings]\nMFG=\"Galtarix\"\n");
            ArrayList drivers = null, printers = null;
            // A client built directly, outside the pool, with the domain login; using disposes it
            // before the final asserts, which only read the lists it filled.
            using (ApiKmInst api = new ApiKmInst(IntPtr.Zero, "Administrator", "corp-admin", "CORP"))
            {
                // On success, sAddiInfo carries the version taken from DriverVer.
                Assert.Equal("1 0 8.2.0.15", Raw(api.InstallDriverByApi(IntPtr.Zero, false, "PC-BETA", inf, "Galtarix Lab 5000 PCL6", "Windows x64", 3)));
                Assert.Equal("1 0 LAB", Raw(api.GenerateTcpIpPort("PC-BETA", "LAB", "192.168.10.50", "", false, false)));
                // The test expects this first printer install, with the newly installed driver, to
                // fail with error 1797 and that message, while the next call with a driver already
                // present succeeds.
                Assert.Equal("0 1797 The printer driver is unknown.", Raw(api.InstallPrinterByApi(IntPtr.Zero, false, "PC-BETA", "", "Lab", "Galtarix Lab 5000 PCL6", "LAB", false, "", false, "", 0)));
                // The printer is shared as "Lab", and its comment contains quotes, which must come
                // back unchanged.
                Assert.Equal(1, api.InstallPrinterByApi(IntPtr.Zero, false, "PC-BETA", "", "Lab", "Galtarix Office 2000 KX", "LAB", true, "Lab", false, "a \"quoted\" note", 0).nResult);
                api.EnumDrivers("PC-BETA", "", ref drivers);
                api.EnumPrinters("PC-BETA", "", ref printers);

                // Row layout: name, hardware id, manufacturer from [Strings], INF path, 0,
                // version, data file and architecture.
                Assert.Contains("Galtarix Lab 5000 PCL6\tUSBPRINT\\GaltarixLab_5000\tGaltarix\t" + inf + "\t0\t8.2.0.15\tGL5000.gpd\tx64", drivers.Cast<string>());
                Assert.Contains("a \"quoted\" note", printers.Cast<string>().Single(p => p.StartsWith("Lab\t")).Split('\t'));
                // The display version is the part of DriverVer after the comma.
                Assert.Equal("8.2.0.15", HostController.Instance.GetInfDisplayVersion(inf));
                // Removing the driver that printer Lab still uses fails with error code 3001, so
                // the printer is removed first and then the new driver.
                Assert.Equal(3001, api.RemovePrinterDriver(false, "PC-BETA", "Galtarix Office 2000 KX", "", false).nErrorCode);
                Assert.Equal(1, api.RemovePrinter(false, "PC-BETA", "Lab", false).nResult);
                Assert.Equal(1, api.RemovePrinterDriver(false, "PC-BETA", "Galtarix Lab 5000 PCL6", "Windows x64", false).nResult);
                api.EnumDrivers("PC-BETA", "", ref drivers);
                api.EnumPrinters("PC-BETA", "", ref printers);
            }
            // Only the drivers and printers from the sample file remain once both installs are
            // undone.
            Assert.Equal(new[] { "Galtarix Office 2000 KX" }, drivers.Cast<string>().Select(d => d.Split('\t')[0]));
            Assert.Equal(new[] { "Reception" }, printers.Cast<string>().Select(p => p.Split('\t')[0]));
        }

        /// <summary>
        /// A plain local login works by host name, and a domain-qualified user name with an empty
        /// domain field works by address. A wrong password and a wrong domain both give error 5,
        /// and an unknown address gives RPC_NOTSUPPORTED.
        /// </summary>
        [Theory]
        [InlineData("admin", "alpha", "", "PC-ALPHA", 1, 0)]
        [InlineData("CORP\\Administrator", "corp-admin", "", "127.0.0.2", 1, 0)]
        [InlineData("admin", "wrong", "", "PC-ALPHA", 0, 5)]
        [InlineData("Administrator", "corp-admin", "OTHER", "PC-BETA", 0, 5)]
        [InlineData("admin", "alpha", "", "10.9.9.9", 0, HostResult.RPC_NOTSUPPORTED)]
        public void RpcCheckAnswersByHostAndLogin(string user, string password, string domain, string host, int result, int error)
        {
            using (ApiKmInst api = new ApiKmInst(IntPtr.Zero, user, password, domain))
            {
                ApiKmInst.Result rst = api.IsServerSupportRPC(host);
                Assert.Equal(new[] { result, error }, new[] { rst.nResult, rst.nErrorCode });
            }
        }

        /// <summary>
        /// From the expected values: the reply is split on spaces into result, error code and the
        /// rest as info, which keeps its own spaces. A two-part reply "1 5" is expected to give
        /// error 0. A non-numeric first field or a null reply gives result -1.
        /// </summary>
        [Theory]
        [InlineData("1 0 LPT1: and more", 1, 0, "LPT1: and more")]
        [InlineData("1 5", 1, 0, "")]
        [InlineData("3", 3, 0, "")]
        [InlineData("x 1 2", -1, 0, "")]
        [InlineData(null, -1, 0, "")]
        public void ReplyParserReadsResultErrorAndInfo(string raw, int result, int error, string info)
        {
            // GetUninitializedObject makes an instance without running a constructor, so no
            // connection is opened just to call the parser.
            object api = FormatterServices.GetUninitializedObject(typeof(ApiKmInst));
            ApiKmInst.Result rst = (ApiKmInst.Result)Call(api, "ResultParser", raw);
            Assert.Equal(result + " " + error + " " + info, Raw(rst));
        }

        /// <summary>
        /// Category follows the data file and the name: a .mdx file gives eKX, eKXPS with an "XPS"
        /// name and eFAX with "XPS Fax", while the GX data file gives eGX even with "Fax". .gpd
        /// gives eMINIPCL, .ppd with "XPS" gives eMINIXPS, and ".mdx.ppd" gives eMINIKPDL. A
        /// directory prefix changes nothing, and some model names give eGX whatever the data file.
        /// </summary>
        [Theory]
        [InlineData("KXDRV.mdx", "Model A", DriverObject.EDriverCategory.eKX)]
        [InlineData("C:\\drv\\KXDRV.mdx", "Model A XPS", DriverObject.EDriverCategory.eKXPS)]
        [InlineData("KXDRV.mdx", "Model A XPS Fax", DriverObject.EDriverCategory.eFAX)]
        [InlineData("KMGX600.mdx", "Model A Fax", DriverObject.EDriverCategory.eGX)]
        [InlineData("drv.dat", "FS-1016MFP", DriverObject.EDriverCategory.eGX)]
        [InlineData("drv.dat", "Model B", DriverObject.EDriverCategory.eOTHER)]
        [InlineData("drv.gpd", "Model C", DriverObject.EDriverCategory.eMINIPCL)]
        [InlineData("drv.ppd", "Model C XPS", DriverObject.EDriverCategory.eMINIXPS)]
        [InlineData("drv.mdx.ppd", "Model D", DriverObject.EDriverCategory.eMINIKPDL)]
        [InlineData("", "FS-1116MFP", DriverObject.EDriverCategory.eGX)]
        [InlineData("", "Model E", DriverObject.EDriverCategory.eOTHER)]
        public void DriverCategoryFollowsDataFileAndName(string dataFile, string name, DriverObject.EDriverCategory category)
        {
            DriverList list = new DriverList();
            // The category is worked out when the row is added, from the name and the last
            // argument, the data file.
            list.Add(name, "", "", "", 0, "1.0", dataFile);
            Assert.Equal(category, list[0].DriverCategory);
        }

        /// <summary>
        /// Fills one or more fields in every settings section, writes the profile with the static
        /// CreateNKXP, then reads it with a new helper in the order Init, Load, getters, and
        /// compares each field.
        /// </summary>
        [Fact]
        public void NkxpProfileReadsBackWhatWasWritten()
        {
            DeviceSettingsObject settings = new DeviceSettingsObject();
            settings.AdministratorSettingsObject.ShowQuickPrintParams.ShowQuickPrintTab = true;
            settings.AdministratorSettingsObject.SNMPSettings.IsUseSnmpV3 = true;
            settings.AdministratorSettingsObject.SNMPSettings.V3Authentication = true;
            settings.AdministratorSettingsObject.SNMPSettings.V3AuthenticationMethod = SNMPSettings.AuthProtocol.SHA;
            settings.AdministratorSettingsObject.LoginParams.LoginType = LoginParams.LoginTypes.UseSpecific;
            settings.AdministratorSettingsObject.LoginParams.UserName = "kim";
            settings.AdministratorSettingsObject.JobAccountingParams.AccountType = JobAccountingParams.AccountTypes.DisplayAccountList;
            settings.AdministratorSettingsObject.JobAccountingParams.Accounts.Add(new AccountValue { AccountID = "012", Description = "Sales" });
            settings.UserSettingObject.Department = "Lab";
            settings.PdlSettingObject.PdlType = PdlSettingsObject.EPDLType.KCPD_PDL_ID_PDF;
            settings.PdlSettingObject.PDLOptionList.Add(new PdlOption { PdlType = PdlSettingsObject.EPDLType.KCPD_PDL_ID_PDF, EmbedFonts = true });
            settings.CompatibilitySettingObject.BinList.Add(new BINITEM { id = "1", name = "Tray 1", value = "7" });
            settings.DeviceOptionObject.DeviceOptions.Add(new DeviceOption { ID = "20", Name = "Duplexer", Value = "1" });
            settings.PolicyManagerObject.Notify = PolicyManagerObject.NotificationTypes.NOPOPUP_CANCEL_PRINT;
            string file = Path.Combine(folder, "profile.nkxp");

            // The helper type is looked up by name in the assembly of ApiKmInst.
            Type helper = typeof(ApiKmInst).Assembly.GetType("Fenvevo.Host.HostController.NkxpHelper");
            helper.GetMethod("CreateNKXP").Invoke(null, new object[] { settings, file });
            // Passing true lets Activator use a non-public constructor.
            object reader = Activator.CreateInstance(helper, true);
            Assert.True((bool)Call(reader, "Init", file));
            Call(reader, "Load");

            AdministrationSettingsObject admin = (AdministrationSettingsObject)Call(reader, "GetAdminstratorFeature");
            PdlSettingsObject pdl = (PdlSettingsObject)Call(reader, "GetPdlSettingsFeature");
            Assert.True(admin.ShowQuickPrintParams.ShowQuickPrintTab && admin.SNMPSettings.IsUseSnmpV3);
            Assert.Equal(SNMPSettings.AuthProtocol.SHA, admin.SNMPSettings.V3AuthenticationMethod);
            Assert.Equal("kim", admin.LoginParams.UserName);
            Assert.Equal(JobAccountingParams.AccountTypes.DisplayAccountList, admin.JobAccountingParams.AccountType);
            Assert.Equal("012 Sales", admin.JobAccountingParams.Accounts.Single().AccountID + " " + admin.JobAccountingParams.Accounts.Single().Description);
            Assert.Equal("Lab", ((UserSettingsObject)Call(reader, "GetUserSettingsFeature")).Department);
            Assert.Equal(PdlSettingsObject.EPDLType.KCPD_PDL_ID_PDF, pdl.PdlType);
            Assert.True(pdl.PDLOptionList[0].EmbedFonts);
            Assert.Equal("Tray 1", ((CompatibilitySettingsObject)Call(reader, "GetCompatibilitySettingsFeature")).BinList.Single().name);
            Assert.Equal("Duplexer", ((DeviceOptionsObject)Call(reader, "GetDeviceOptionsObject")).DeviceOptions.Single().Name);
            Assert.Equal(PolicyManagerObject.NotificationTypes.NOPOPUP_CANCEL_PRINT, ((PolicyManagerObject)Call(reader, "GetPolicyManagerObject")).Notify);
        }

        /// <summary>
        /// Joins the three result fields with spaces so that one assertion compares them all; a
        /// null sAddiInfo becomes an empty string in the concatenation.
        /// </summary>
        static string Raw(ApiKmInst.Result rst)
        {
            return rst.nResult + " " + rst.nErrorCode + " " + rst.sAddiInfo;
        }

        static object Call(object target, string method, params object[] args)
        {
            // Finds public and non-public instance methods; an overloaded name would make
            // GetMethod throw, a void method returns null, and exceptions from the call arrive
            // wrapped in TargetInvocationException.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }
    }
}
