/*
 * Tests host polling end to end. Each test copies KmHostInst.xml from beside the test binaries
 * into its own temporary folder, points KMHOSTINST_STATE at the copy and seeds three hosts into
 * HostDataManager. Refresh starts a polling session and pumps messages until PollingManager
 * reports that session finished, so the assertions read settled data. The tests check the stored
 * host, driver and queue data, the not-on-network and access-denied statuses, that no helper
 * process outlives a refresh, and the details dialogs. Dispose undoes the login, controller,
 * environment and folder changes on the shared singletons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Applications.HostInfo.Gui;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.HostController;
using Fenvevo.Host.Services.HostPolling;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Host polling as the host views start it: the hosts of the workspace asked through the
    /// installer-helper stand-in (a copy of its sample hosts), their answers stored and shown.
    /// </summary>
    [Collection("Workbench")]
    public class HostPollingTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder and state
        /// file.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "polling-" + Guid.NewGuid().ToString("N"));
        readonly string state;
        readonly HostInfoManager manager = HostInfoManager.Instance;

        public HostPollingTests(WorkbenchFixture workbench)
        {
            Directory.CreateDirectory(folder);
            state = Path.Combine(folder, "hosts.xml");
            // Tests edit only this copy, as the memory change below does, so the file beside the
            // binaries stays as it is.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KmHostInst.xml"), state);
            // The environment variable is process-wide, so Dispose clears it again.
            Environment.SetEnvironmentVariable("KMHOSTINST_STATE", state);
            foreach (string name in new[] { "PC-ALPHA", "PC-BETA", "PC-GAMMA" })
                HostDataManager.Instance.SetHost(new HostValue { HostName = name, IpAddress = "127.0.0.9", Status = "Connected" },
                    new List<DriverValue>(), new List<QueueValue>());
            // Set on the shared manager singleton, so Dispose resets it to null for later test
            // classes.
            manager.DomainLogin = new HostLoginInfo { UserName = "Administrator", Password = "corp-admin", Domain = "CORP" };
        }

        public void Dispose()
        {
            manager.DomainLogin = null;
            // Removed after every test, because only one test sets it and the singleton outlives
            // this instance.
            manager.RemoveHostLogin("PC-BETA");
            // Runs before the variable is cleared and the folder holding the state file is
            // deleted.
            HostControllerPool.Instance.ShutdownAll();
            Environment.SetEnvironmentVariable("KMHOSTINST_STATE", null);
            Directory.Delete(folder, true);
        }

        static void Refresh(params string[] hosts)
        {
            // RefreshHosts returns a session id at once. Waiting until that session has no ongoing
            // polling makes the asserts see the stored answers.
            string session = HostInfoManager.Instance.RefreshHosts(hosts.ToList());
            WorkbenchFixture.PumpUntil(() => !PollingManager.Instance.HasOngoingPolling(session));
        }

        [Fact]
        public void RefreshStoresWhatEachHostAnswersAndAnUnknownHostIsNotOnTheNetwork()
        {
            // PC-GAMMA is seeded locally, but its poll is expected to give STATUS_NOT_ON_NETWORK.
            Refresh("PC-ALPHA", "PC-GAMMA");

            HostValue alpha = HostDataManager.Instance.GetHostById("PC-ALPHA");
            Assert.Equal(new object[] { "127.0.0.1", "Windows 10 Pro", "64-bit", 8192, true },
                new object[] { alpha.IpAddress, alpha.OsInfo, alpha.BitType, alpha.Memory, alpha.IsConnected });
            Assert.Equal(new[] { "Galtarix Office 3000 PCL6", "Microsoft XPS Document Writer v4" },
                HostDataManager.Instance.GetDriversByHost("PC-ALPHA").Select(d => d.DriverName).OrderBy(n => n));
            Assert.Equal("Office3000", HostDataManager.Instance.GetQueuesByHost("PC-ALPHA").Single().ShareName);
            Assert.Equal(PollingManager.STATUS_NOT_ON_NETWORK, HostDataManager.Instance.GetHostById("PC-GAMMA").Status);

            // Changing the memory in the state file between two polls shows that the second
            // refresh overwrites the value stored by the first.
            File.WriteAllText(state, File.ReadAllText(state).Replace("memory=\"8192\"", "memory=\"16384\""));
            Refresh("PC-ALPHA");
            Assert.Equal(16384, HostDataManager.Instance.GetHostById("PC-ALPHA").Memory);
        }

        [Fact]
        public void AHostThatRefusesTheLoginKeepsItsDataWithAccessDenied()
        {
            // A per-host login with a wrong password. The expected outcome is access denied, and
            // Dispose removes this login.
            manager.SetHostLogin("PC-BETA", new HostLoginInfo { UserName = "admin", Password = "wrong", Domain = "" });

            Refresh("PC-BETA");

            Assert.Equal(PollingManager.STATUS_ACCESS_DENIED, HostDataManager.Instance.GetHostById("PC-BETA").Status);
        }

        [Fact]
        public void NoHelperIsLeftRunningAfterARefresh()
        {
            // Two sessions in a row, the second on a host the first already polled, so helpers
            // from both sessions must have exited.
            Refresh("PC-ALPHA", "PC-BETA", "PC-GAMMA");
            Refresh("PC-ALPHA");

            WorkbenchFixture.PumpUntil(() => Helpers() == 0, 5000);
        }

        /// <summary>The installer helpers that this process started and that still run.</summary>
        static int Helpers()
        {
            // /proc exists only on Linux. A process counts when its command line names the helper
            // and its parent id equals this process's id.
            string self = Process.GetCurrentProcess().Id.ToString();
            return Directory.GetDirectories("/proc").Count(dir =>
            {
                try
                {
                    // For a stat line "4321 (KmHostInst) S 1000 ...", the part after ')' is " S
                    // 1000 ...". Splitting that on spaces gives "", "S", "1000", so index 2 is the
                    // parent pid.
                    return File.ReadAllText(dir + "/cmdline").Contains("KmHostInst") && File.ReadAllText(dir + "/stat").Split(')')[1].Split(' ')[2] == self;
                }
                catch (Exception)
                {
                    // A process can exit between the listing and the read, and non-process entries
                    // such as /proc/sys have no cmdline file. Neither case counts.
                    return false;
                }
            });
        }

        [Fact]
        public void DetailsWindowsShowTheHostsLiveDriversAndQueues()
        {
            // Both dialogs load details for PC-ALPHA. The wait ends once each txbDetail text box
            // holds the expected driver and queue names.
            using (DriverInfoDialog drivers = new DriverInfoDialog("PC-ALPHA", "drivers"))
            using (QueueInfoDialog queues = new QueueInfoDialog("PC-ALPHA", "queues"))
            {
                drivers.Show();
                queues.Show();
                WorkbenchFixture.PumpUntil(() => drivers.Controls["txbDetail"].Text.Contains("Galtarix Office 3000 PCL6")
                    && queues.Controls["txbDetail"].Text.Contains("Office 3000"));
            }
        }
    }
}
