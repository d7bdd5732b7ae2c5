/*
 * Tests the workspace host store through HostDataManager on a fresh workspace supplied by
 * NewWorkspaceTests. Data is written with SetHost, then read back through a newly built manager,
 * so the assertions see what the workspace stored rather than what one instance holds. Cases cover
 * the host, driver and queue views, deletion with exclusion, search filters, the IP sort key, and
 * an XML export read into a second workspace.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Workspace;
using Fenvevo.Host.Data.HostInfoData;
using FirebirdSql.Data.FirebirdClient;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Part 011's host store on new workspaces of the Firebird server started by tests/run.sh. Each
    /// HostDataManager made here loads the open workspace, as the workbench's instance does.
    /// </summary>
    public class HostDataTests : NewWorkspaceTests
    {
        /// <summary>
        /// Every host gets the same fixed details. A driver row "KX" is added only when queues are
        /// given, so a host with no queues has neither. Each queue uses driver KX and the share
        /// name queue + "-share".
        /// </summary>
        static void SetHost(HostDataManager manager, string hostName, string ip, string os, params string[] queues)
        {
            HostValue host = new HostValue { HostName = hostName, IpAddress = ip, OsInfo = os, BitType = "64", MacAddress = "00:1A", Status = "Connected", Memory = 4096 };
            List<DriverValue> drivers = new List<DriverValue>();
            if (queues.Length > 0)
                drivers.Add(new DriverValue { HostName = hostName, DriverName = "KX", DriverVersion = "1.0", Category = 10 });
            manager.SetHost(host, drivers, queues.Select(q => new QueueValue { HostName = hostName, QueueName = q, DriverName = "KX", ShareName = q + "-share", Plugin = 1 }).ToList());
        }

        static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).OrderBy(s => s).ToArray();
        }

        static void AssertStored(HostDataManager manager)
        {
            HostInfoDataSource source = manager.HostDataSource;
            Assert.Equal(new[] { "h1" }, Column(source.GetHostViewData(), "HOST_NAME"));
            Assert.Equal(new[] { "KX|h1|Windows 10" }, source.GetDriverViewData().Rows.Cast<DataRow>().Select(r => r["DRIVER_NAME"] + "|" + r["HOST_NAME"] + "|" + r["OS_INFO"]));
            Assert.Equal(new[] { "q1", "q2" }, Column(source.GetQueueViewData(), "QUEUE_NAME"));
            Assert.Equal("010.000.000.002", manager.GetHostById("h1").IpAddressForSort);
        }

        [Fact]
        public void SetHostStoresTheHostWithItsDriversAndQueues()
        {
            SetHost(new HostDataManager(), "h1", "10.0.0.2", "Windows 10", "q1", "q2");

            HostDataManager reloaded = new HostDataManager();
            AssertStored(reloaded);
            // Status "Connected" reads back as IsConnected.
            Assert.True(reloaded.GetHostById("h1").IsConnected);
        }

        [Fact]
        public void DeleteHostRemovesItsRowsAndExcludesIt()
        {
            HostDataManager manager = new HostDataManager();
            SetHost(manager, "h1", "10.0.0.2", "Windows 10", "q1");
            SetHost(manager, "h2", "10.0.0.3", "Windows 7", "q2");

            // A manager loaded after the writes shows the MAC addresses with dashes.
            HostDataManager reopened = new HostDataManager();
            reopened.DeleteHost(reopened.GetHostById("h1"));
            // Storing h1 again after deleting it must not bring it back: the reload shows only h2,
            // with h1 on the excluded list.
            SetHost(reopened, "h1", "10.0.0.2", "Windows 10", "q1");

            HostDataManager reloaded = new HostDataManager();
            Assert.Equal(new[] { "h2" }, reloaded.GetAllHosts().Select(h => h.HostName));
            Assert.Equal(new[] { "h2" }, reloaded.GetAllDrivers().Select(d => d.HostName));
            Assert.Equal(new[] { "q2" }, reloaded.GetAllQueues().Select(q => q.QueueName));
            // The excluded view is a DataView, turned into a table for Column.
            Assert.Equal(new[] { "h1" }, Column(reloaded.HostDataSource.GetExcludedHostViewData().ToTable(), "HOST_NAME"));
            Assert.True(reloaded.IsHostExcluded("h1"));
        }

        /// <summary>
        /// criteria is a row filter using DataTable syntax, and an empty string lists every host.
        /// h1 has two queues but must appear once for QUEUE_NAME = 'q2'. h3 has no queues yet still
        /// matches on OS_INFO.
        /// </summary>
        [Theory]
        [InlineData("", "h1,h2,h3")]
        [InlineData("HOST_NAME like '*2*' OR OS_INFO like '*2*'", "h2")]
        [InlineData("OS_INFO like '*Windows 7*'", "h2,h3")]
        [InlineData("QUEUE_NAME = 'q2'", "h1")]
        public void SearchCriteriaListEachMatchingHostOnce(string criteria, string hosts)
        {
            HostDataManager manager = new HostDataManager();
            SetHost(manager, "h1", "10.0.0.2", "Windows 10", "q1", "q2");
            SetHost(manager, "h2", "10.0.0.3", "Windows 7", "q3");
            SetHost(manager, "h3", "10.0.0.4", "Windows 7");

            manager.RefreshHostData(criteria);

            Assert.Equal(hosts.Split(','), Column(manager.HostDataSource.GetHostViewData(), "HOST_NAME"));
        }

        [Theory]
        [InlineData("9.10.0.1", "009.010.000.001")]
        [InlineData("fe80::1%12", "Afe80:0000:0000:0000:0000:0000:0000:0001")]
        [InlineData("2001:db8:0:0:0:0:0:1", "A2001:0db8:0000:0000:0000:0000:0000:0001")]
        [InlineData("10.0.1", null)]
        [InlineData("host", null)]
        public void IpSortKeyPadsEachPart(string ip, string key)
        {
            Assert.Equal(key, new HostDataManager().GetUniformedIpAddress(ip));
        }

        [Fact]
        public void XmlWrittenFromOneWorkspaceIsStoredByAnother()
        {
            HostDataManager manager = new HostDataManager();
            SetHost(manager, "h1", "10.0.0.2", "Windows 10", "q1", "q2");
            SetHost(manager, "h2", "10.0.0.3", "Windows 7");
            // Deleting h2 puts it on the excluded list, so the exported XML carries an exclusion
            // as well as h1.
            manager.DeleteHost(manager.GetHostById("h2"));
            string file = Path.Combine(folders[0], "host-info.xml");
            manager.HostDataSource.WriteXml(file);

            OpenNewWorkspace();
            // ReadXml stores the file into the newly opened workspace, which the fresh manager
            // below loads.
            new HostDataManager().HostDataSource.ReadXml(file);

            HostDataManager reloaded = new HostDataManager();
            AssertStored(reloaded);
            Assert.True(reloaded.IsHostExcluded("h2"));
        }
    }
}
