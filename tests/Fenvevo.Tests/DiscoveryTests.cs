/*
 * Runs host discovery end to end inside the shared workbench. Each test feeds either a
 * DiscoveryParam or a private wizard step, then checks the workspace's host list, the Quartz
 * scheduler, or the text the wizard reports. The constructor points KMHOSTINST_STATE at a fresh
 * copy of KmHostInst.xml, sets the domain login and empties the host store and its excluded list.
 * Dispose undoes the login, the variable and the pooled controller sessions, then deletes the
 * copy. Private fields and handlers are reached by reflection, and modal message boxes are
 * answered from a timer so that UI calls return. Sharing the Workbench collection keeps these
 * tests from running in parallel with others in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Fenvevo.Core.Common.Util;
using Fenvevo.Core.Services.Scheduler;
using Fenvevo.Core.Workspace;
using Fenvevo.Host.Applications.HostDiscoveryApp;
using Fenvevo.Host.Applications.HostDiscoveryApp.Gui;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.HostController;
using Fenvevo.Host.Services.HostDiscovery;
using Fenvevo.Host.Services.HostPolling;
using Quartz;
using Quartz.Impl;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Part 013's host discovery in the started workbench, with the domain login of the
    /// installer-helper stand-in's sample hosts (PC-ALPHA at 127.0.0.1, PC-BETA at 127.0.0.2) and
    /// the simulated domain of the directory server that tests/run.sh starts (PC-GAMMA is only in
    /// the directory, so it never answers).
    /// </summary>
    [Collection("Workbench")]
    public class DiscoveryTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder; the "N"
        /// format gives 32 hex digits with no dashes.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "discovery-" + Guid.NewGuid().ToString("N"));

        public DiscoveryTests(WorkbenchFixture workbench)
        {
            Directory.CreateDirectory(folder);
            // File.Copy would throw if hosts.xml already existed, which cannot happen in a folder
            // created a line earlier.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KmHostInst.xml"), Path.Combine(folder, "hosts.xml"));
            // The variable is set for the whole process, so anything started from this process
            // afterwards inherits it until Dispose clears it.
            Environment.SetEnvironmentVariable("KMHOSTINST_STATE", Path.Combine(folder, "hosts.xml"));
            HostInfoManager.Instance.DomainLogin = new HostLoginInfo { UserName = "Administrator", Password = "corp-admin", Domain = "CORP" };
            // the hosts of earlier tests leave the workspace, and the excluded list
            foreach (HostValue host in HostDataManager.Instance.GetAllHosts())
            {
                // DeleteHost also puts the name on the excluded list, as HostDataTests checks, so
                // the exclusion is removed right after; the next discovery can then add the host
                // again.
                HostDataManager.Instance.DeleteHost(host);
                HostDataManager.Instance.DeleteExcludedHost(host.HostName);
            }
        }

        public void Dispose()
        {
            HostInfoManager.Instance.DomainLogin = null;
            // Ends controller sessions that discovery opened, so the next test does not reuse a
            // session from this one.
            HostControllerPool.Instance.ShutdownAll();
            Environment.SetEnvironmentVariable("KMHOSTINST_STATE", null);
            // The recursive delete also removes anything written next to hosts.xml.
            Directory.Delete(folder, true);
        }

        static string[] Hosts()
        {
            // Returns "name ip" strings sorted, so the assertions do not depend on the order the
            // store returns hosts.
            return HostDataManager.Instance.GetAllHosts().Select(h => h.HostName + " " + h.IpAddress).OrderBy(h => h).ToArray();
        }

        [Theory]
        [InlineData(DiscoveryModes.IpRange, "127.0.0.1 127.0.0.5", 5, "PC-ALPHA 127.0.0.1;PC-BETA 127.0.0.2")]
        [InlineData(DiscoveryModes.IpAddress, "127.0.0.2 127.0.0.7", 2, "PC-BETA 127.0.0.2")]
        [InlineData(DiscoveryModes.Domain, "", 3, "PC-ALPHA 127.0.0.1;PC-BETA 127.0.0.2")]
        [InlineData(DiscoveryModes.AD, "LDAP://127.0.0.1:10389/ou=Sales,dc=corp,dc=local", 2, "PC-BETA 127.0.0.2")]
        public void EachModeAddsTheHostsThatAnswer(int mode, string targets, int reached, string expected)
        {
            DiscoveryParam param = new DiscoveryParam { DiscoveryMode = mode, SelectedAdGroup = targets };
            // Both lists get the same split targets whatever the mode, so one row of data serves
            // every mode; for Domain, "".Split(' ') yields a single empty entry.
            param.IpRangeList.AddRange(targets.Split(' '));
            param.IpAddressList.AddRange(targets.Split(' '));

            int found = DiscoveryController.Instance.DiscoverHosts(param);
            // The hosts are read only once the polling session that param carries has nothing
            // ongoing; checking earlier could see a partial list.
            WorkbenchFixture.PumpUntil(() => !PollingManager.Instance.HasOngoingPolling(param.PollingSession));

            Assert.Equal(reached, found);
            Assert.Equal(expected.Split(';'), Hosts());
        }

        [Fact]
        public void AScheduleIsSavedLoadedWithTheWorkspaceRunsAndIsDeleted()
        {
            // In Quartz text this is second 0, minute 0, hour 3, any day of month, every month,
            // weekday 2, i.e. 03:00 every Monday.
            DiscoveryParam param = new DiscoveryParam { DiscoveryMode = DiscoveryModes.IpAddress, Schedule = "0 0 3 ? * 2" };
            param.IpAddressList.Add("127.0.0.2");
            DiscoveryController.Instance.StartDiscovery(param);
            // the program restarts: its scheduler is empty until the workspace opens
            WorkspaceManager.Instance.Close();
            // Removing the job from the scheduler between Close and Open means the job found
            // afterwards can only have come back from the saved workspace.
            SchedulerManagerFactory.GetSchedulerManager().DeleteJob(param.JobId);
            WorkspaceManager.Instance.Open();

            // Single also asserts that exactly one scheduled discovery was loaded.
            DiscoveryParam loaded = DiscoveryController.Instance.ScheduledJobs.ScheduledDiscoveryList.Single();
            IScheduler scheduler = StdSchedulerFactory.GetDefaultScheduler().Result;
            // The reloaded job must carry one cron trigger with the cron text unchanged.
            Assert.Equal("0 0 3 ? * 2", ((ICronTrigger)scheduler.GetTriggersOfJob(new JobKey(param.JobId)).Result.Single()).CronExpressionString);
            Assert.Equal(new[] { "127.0.0.2" }, loaded.IpAddressList);

            // This expression fires every second, so restarting the job makes the discovery run at
            // once, and the wait below ends when PC-BETA is added.
            loaded.Schedule = "* * * * * ?";
            DiscoveryController.Instance.RestartScheduledJob(loaded);
            WorkbenchFixture.PumpUntil(() => Hosts().Length == 1);
            // Index 0 is the only entry; deleting it must remove the job from the scheduler and
            // the saved workspace, which the next three lines check.
            DiscoveryController.Instance.ScheduledJobs.DeleteScheduledDiscovery(0);

            Assert.Equal(new[] { "PC-BETA 127.0.0.2" }, Hosts());
            Assert.False(scheduler.CheckExists(new JobKey(param.JobId)).Result);
            DiscoveryController.Instance.ScheduledJobs.LoadScheduledDiscoveries();
            Assert.Empty(DiscoveryController.Instance.ScheduledJobs.ScheduledDiscoveryList);
        }

        [Theory]
        [InlineData("Host name,IP address")]
        [InlineData("\"Host name\",\"IP address\"")]
        public void CsvImportTakesTheAddressOrElseTheHostNameOfEachRow(string header)
        {
            string csv = header + "\n\"PC-ALPHA\",\"127.0.0.1\"\nPC-BETA,300.1.1.1\n,127.0.0.2\nbad_name,\n";
            using (DiscoveryWizard wizard = new DiscoveryWizard())
            {
                // ImportAddresses takes a Stream, so the test passes the CSV from memory without a
                // file dialog.
                DiscoverySelIpAddrControl step = (DiscoverySelIpAddrControl)typeof(DiscoveryWizard)
                    .GetField("ipAddrControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wizard);
                typeof(DiscoverySelIpAddrControl).GetMethod("ImportAddresses", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(step, new object[] { new MemoryStream(Encoding.UTF8.GetBytes(csv)) });
                DiscoveryParam param = new DiscoveryParam();

                // GetData returns true and writes the imported entries into param.IpAddressList in
                // row order.
                Assert.True(step.GetData(param));
                Assert.Equal(new[] { "127.0.0.1", "PC-BETA", "127.0.0.2" }, param.IpAddressList);
            }
        }

        [Theory]
        [InlineData("127.0.0.5", "127.0.0.1", "end_ip_greater", 0)]
        [InlineData("127.0.0.1", "127.0.1", "invalid_end_ip_msg", 0)]
        [InlineData("10.0.255.255", "10.1.0.0", null, 1)]
        [InlineData("10.0.0.0", "10.0.255.255", "range_too_big", 1)]
        public void RangesAreCheckedWhenAdded(string start, string end, string message, int added)
        {
            List<string> shown = new List<string>();
            using (DiscoveryWizard wizard = new DiscoveryWizard())
            using (Timer timer = new Timer { Interval = 100 })
            {
                Control step = (Control)typeof(DiscoveryWizard).GetField("ipRangeControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wizard);
                Func<string, Control> control = name => step.Controls.Find(name, true).Single();
                control("txbStartIp").Text = start;
                control("txbEndIp").Text = end;
                timer.Tick += delegate
                {
                    // The last modal form open is taken as the message box the handler opened;
                    // when none is open, the tick does nothing.
                    Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                    if (box == null)
                        return;
                    shown.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    // Setting DialogResult on a modal form closes it, which lets ButtonAddClick
                    // return.
                    box.DialogResult = DialogResult.OK;
                };
                timer.Start();
                // The private click handler is called directly with a null sender.
                step.GetType().GetMethod("ButtonAddClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(step, new object[] { null, EventArgs.Empty });

                // The expected text is looked up through ResourceService, so the comparison holds
                // in any language; a null key means no box may appear.
                Assert.Equal(message == null ? new string[0] : new[] { ICSharpCode.Core.ResourceService.GetString(message) }, shown);
                // lsvRanges has one row per accepted range.
                Assert.Equal(added, ((ListView)control("lsvRanges")).Items.Count);
            }
        }

        /// <summary>
        /// Reads each cron text field by field, and also builds it back from setters. The
        /// day-of-week is set only when it is not "?", else the day-of-month only when it is not
        /// "*". For "0 5 7 L * ?", minute 5, hour 7 and SetSelectedDayOfMonth("L") must write the
        /// same text back. The third case uses neither setter, so the defaults alone must give "* *
        /// ?".
        /// </summary>
        [Theory]
        [InlineData("0 30 14 ? * 3", "30", "14", "?", "3")]
        [InlineData("0 5 7 L * ?", "5", "7", "L", "?")]
        [InlineData("0 0 23 * * ?", "0", "23", "*", "?")]
        public void CronScheduleReadsAndWritesQuartzCronText(string cron, string minute, string hour, string dayOfMonth, string dayOfWeek)
        {
            CronSchedule read = new CronSchedule(cron);
            CronSchedule written = new CronSchedule();
            written.SetSelectedMinute(minute);
            written.SetSelectedHour(hour);
            if (dayOfWeek != "?")
                written.SetSelectedDayOfWeek(dayOfWeek);
            else if (dayOfMonth != "*")
                written.SetSelectedDayOfMonth(dayOfMonth);

            Assert.Equal(new[] { minute, hour, dayOfMonth, dayOfWeek },
                new[] { read.GetSelectedMinute(), read.GetSelectedHour(), read.GetSelectedDayOfMonth(), read.GetSelectedDayOfWeek() });
            Assert.Equal(cron, written.ToString());
            // Quartz accepts the text only when exactly one of day-of-month and day-of-week is
            // "?".
            Assert.True(CronExpression.IsValidExpression(written.ToString()));
        }

        /// <summary>
        /// Columns: valid IP text, parsed and supported address, valid host name, valid mail
        /// address. "10.1" fails ValidateIpAddress, although IPAddress.TryParse accepts the short
        /// form as a supported address. "::1" is valid but not supported. A leading hyphen fails as
        /// a host name, and "admin@corp", whose domain has no dot, fails as a mail address.
        /// </summary>
        [Theory]
        [InlineData("127.0.0.1", true, true, false, false)]
        [InlineData("10.1", false, true, false, false)]
        [InlineData("256.1.1.1", false, false, false, false)]
        [InlineData("::1", true, false, false, false)]
        [InlineData("PC-ALPHA", false, false, true, false)]
        [InlineData("pc-alpha.corp.local", false, false, true, false)]
        [InlineData("-alpha", false, false, false, false)]
        [InlineData("admin@corp.local", false, false, false, true)]
        [InlineData("admin@corp", false, false, false, false)]
        public void NetUtilTellsAddressesHostNamesAndMailAddresses(string text, bool ip, bool supported, bool host, bool email)
        {
            IPAddress address;
            Assert.Equal(new[] { ip, supported, host, email }, new[] {
                NetUtil.ValidateIpAddress(text),
                IPAddress.TryParse(text, out address) && NetUtil.IsIpSupported(address),
                NetUtil.ValidateHostName(text),
                NetUtil.ValidateEmail(text) });
        }
    }
}
