/*
 * Drives the host, driver and queue views through an imported workspace. Each test writes an
 * export list naming the HostInfo add-in's data file, writes that file with two hosts, one driver
 * and one queue, imports it and waits until the views list them. Every host name starts with a
 * random prefix, so Listed keeps only this test's rows in the shared views. The tests then search,
 * select, evaluate command conditions, build quick views, delete and export, reading results back
 * through the grids, the data manager or the written files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Workspace;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Data.HostInfoData;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Parts 011 and 014 as the workbench shows them: hosts imported into the workspace, listed by
    /// the Hosts, Drivers and Queues views, searched, selected, kept in quick views, deleted and
    /// exported. Each test has hosts of its own in the shared workbench.
    /// </summary>
    [Collection("Workbench")]
    public class HostViewsTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "hostviews-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// "T" plus the first six hex digits of a new GUID, for example T3fa9c1, so the hosts
        /// become T3fa9c1-A and T3fa9c1-B.
        /// </summary>
        readonly string prefix = "T" + Guid.NewGuid().ToString("N").Substring(0, 6);
        readonly HostInfoManager manager = HostInfoManager.Instance;

        public HostViewsTests(WorkbenchFixture workbench)
        {
            // Listed reads the grid inside each view's control, so the host view is shown before
            // the import.
            workbench.Show(manager.HostView);
            Directory.CreateDirectory(folder);
            // an exported workspace holding two hosts, a driver and a queue
            File.WriteAllText(Path.Combine(folder, WorkspaceManager.ExportListFileName),
                "<Workspace><AddIn id=\"HostInfo\" AddInData=\"host-info.xml\"/></Workspace>");
            // One element per table row. The driver and the queue both belong to host -A, so
            // deleting -A later also takes the queue away.
            File.WriteAllText(Path.Combine(folder, "host-info.xml"), "<HostInfo>" +
                Host(prefix + "-A", "10.1.0.2", "Windows 10") + Host(prefix + "-B", "10.1.0.10", "Windows 7") +
                "<HOST_DRIVER_INFO><DRIVER_NAME>PCL6</DRIVER_NAME><HOST_NAME>" + prefix + "-A</HOST_NAME><DRIVER_VERSION>6.1</DRIVER_VERSION><CATEGORY>1</CATEGORY></HOST_DRIVER_INFO>" +
                "<HOST_QUEUE_INFO><QUEUE_ID>" + prefix + "</QUEUE_ID><QUEUE_NAME>Sales</QUEUE_NAME><DRIVER_NAME>PCL6</DRIVER_NAME><HOST_NAME>" + prefix + "-A</HOST_NAME><SHARE_NAME>sales</SHARE_NAME><PLUGIN>0</PLUGIN></HOST_QUEUE_INFO>" +
                "</HostInfo>");
            // The views fill while messages are pumped. Each test starts only once both host rows
            // and the queue row with this prefix are shown.
            WorkspaceManager.Instance.Import(folder);
            WorkbenchFixture.PumpUntil(() => Listed(manager.HostView).Count == 2 && Listed(manager.QueueView).Count == 1);
        }

        public void Dispose()
        {
            // Select(null) drops any search or quick view left on the shared host view; the driver
            // view test shows the same call restoring the full list.
            manager.HostView.Select(null);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds one HOST_HOST_INFO row. Only the name, address and OS vary; the other values are
        /// fixed, so the CSV export line can be asserted exactly.
        /// </summary>
        static string Host(string name, string ip, string os)
        {
            return "<HOST_HOST_INFO><HOST_NAME>" + name + "</HOST_NAME><IP_ADDRESS>" + ip + "</IP_ADDRESS><OS_INFO>" + os +
                "</OS_INFO><BIT_TYPE>64-bit</BIT_TYPE><MAC_ADDRESS>00-1A</MAC_ADDRESS><STATUS>Connected</STATUS><MEMORY>4096</MEMORY></HOST_HOST_INFO>";
        }

        /// <summary>This test's rows that a view's grid shows: the first column named, with the host.</summary>
        List<string> Listed(DefaultHostManagerView view)
        {
            // Each view's control must hold exactly one grid, or Single throws.
            DataGridView grid = view.Control.Controls.OfType<DataGridView>().Single();
            // Host rows are identified by name alone; driver and queue rows by "name,host", the
            // same form the uninstall tests pass to SetSelectedItems.
            string column = view is HostManagerView ? "HOST_NAME" : view is DriverManagerView ? "DRIVER_NAME" : "QUEUE_NAME";
            // Every view is filtered on its HOST_NAME cell, so all three grids need that column.
            // The result is sorted so comparisons do not depend on grid order; for example, a
            // queue row gives "Sales,T3fa9c1-A".
            return grid.Rows.Cast<DataGridViewRow>().Where(row => row.Cells["HOST_NAME"].Value.ToString().StartsWith(prefix))
                .Select(row => column == "HOST_NAME" ? row.Cells[column].Value.ToString() : row.Cells[column].Value + "," + row.Cells["HOST_NAME"].Value)
                .OrderBy(id => id).ToList();
        }

        [Fact]
        public void ViewsListTheImportedHostsDriversAndQueuesAndSearchNarrowsThem()
        {
            Assert.Equal(new[] { prefix + "-A", prefix + "-B" }, Listed(manager.HostView));
            Assert.Equal(new[] { "PCL6," + prefix + "-A" }, Listed(manager.DriverView));
            Assert.Equal(new[] { "Sales," + prefix + "-A" }, Listed(manager.QueueView));

            // A row filter expression on the host grid; only -B runs Windows 7.
            manager.HostView.Search("OS_INFO like '*Windows 7*'");
            WorkbenchFixture.PumpUntil(() => Listed(manager.HostView).Count == 1);
            Assert.Equal(new[] { prefix + "-B" }, Listed(manager.HostView));
            // No driver has version 0, so no row from this test is left.
            manager.DriverView.Search("DRIVER_VERSION = '0'");
            Assert.Empty(Listed(manager.DriverView));
            // Select(null) clears the filter, which brings back the single PCL6 row.
            manager.DriverView.Select(null);
            Assert.Single(Listed(manager.DriverView));
        }

        [Fact]
        public void SelectionDrivesTheCommandsConditions()
        {
            // The same condition object is evaluated before and after the selection changes, so
            // the result follows the host view's selection.
            Condition condition = new Condition("HostSelected", new Properties());
            Assert.False(new HostSelectedConditionEvaluator().IsValid(null, condition));

            manager.HostView.SetSelectedItems(new List<string> { prefix + "-B" });

            Assert.True(new HostSelectedConditionEvaluator().IsValid(null, condition));
            Assert.Equal(prefix + "-B", manager.GetSelectedHosts().Single().HostName);
            // Selecting a host does not by itself make remove-from-view valid; the quick view test
            // shows it becoming valid once a manual quick view holds the host.
            Assert.False(new HostRemoveFromViewConditionEvaluator().IsValid(null, condition));
        }

        [Fact]
        public void ManualAndDynamicQuickViewsShowTheirHostsAndRemoveFromViewTakesOneOut()
        {
            manager.HostView.SetSelectedItems(new List<string> { prefix + "-A", prefix + "-B" });
            // The manual quick view stores the selected ids, joined by ';', under hostView and
            // becomes the selected quick view.
            WorkbenchForm.Instance.AddQuickView(QuickView.Manual, "manual " + prefix);
            QuickView manual = WorkbenchForm.Instance.SelectedQuickView;
            Assert.Equal(new[] { prefix + "-A", prefix + "-B" }, manual.Properties["hostView"].Split(';').OrderBy(id => id));

            manager.HostView.SetSelectedItems(new List<string> { prefix + "-A" });
            // Remove-from-view is now valid, because the listed hosts come from the manual quick
            // view.
            Assert.True(new HostRemoveFromViewConditionEvaluator().IsValid(null, new Condition("x", new Properties())));
            // Removes -A from the manual view. The grid drops to -B, and the stored hostView
            // becomes just the -B name.
            new RemoveHostFromViewCommand().Run();
            WorkbenchFixture.PumpUntil(() => Listed(manager.HostView).Count == 1);
            Assert.Equal(new[] { prefix + "-B" }, Listed(manager.HostView));
            Assert.Equal(prefix + "-B", WorkbenchForm.Instance.FindQvById(manual.ViewID).Properties["hostView"]);

            // Clears the manual view before searching, so the dynamic view is built from the
            // search filter rather than from a stored host list.
            manager.HostView.Select(null);
            manager.HostView.Search("HOST_NAME = '" + prefix + "-A'");
            WorkbenchForm.Instance.AddQuickView(QuickView.Dynamic, "dynamic " + prefix);
            // Clearing shows both hosts again. Reapplying the dynamic view's properties must
            // narrow the list back to -A, which shows that the view kept the filter.
            manager.HostView.Select(null);
            WorkbenchFixture.PumpUntil(() => Listed(manager.HostView).Count == 2);
            manager.HostView.Select(WorkbenchForm.Instance.SelectedQuickView.Properties);
            WorkbenchFixture.PumpUntil(() => Listed(manager.HostView).Count == 1);
            Assert.Equal(new[] { prefix + "-A" }, Listed(manager.HostView));
            // The quick views file in the workspace directory must contain the new view's name.
            string saved = File.ReadAllText(Path.Combine(Core.Services.Configuration.Configuration.WorkspaceDirectory, WorkbenchForm.QuickViewsFileName));
            Assert.Contains("dynamic " + prefix, saved);
        }

        [Fact]
        public void DeletedHostLeavesTheViewsWithItsQueuesAndIsExcluded()
        {
            manager.HostView.SetSelectedItems(new List<string> { prefix + "-A" });
            // Deleting -A removes its queue row as well and records the host as excluded.
            manager.DeleteSelectedHosts();
            WorkbenchFixture.PumpUntil(() => Listed(manager.HostView).Count == 1 && Listed(manager.QueueView).Count == 0);
            Assert.True(HostDataManager.Instance.IsHostExcluded(prefix + "-A"));
        }

        [Fact]
        public void ExportsWriteTheHostsWithDriversAndQueuesAndTheShownRows()
        {
            string xml = Path.Combine(folder, "hosts.xml"), csv = Path.Combine(folder, "view.csv");
            // The export writes Hosts/Host elements with attributes and nests each host's Driver
            // and Queue elements inside it.
            manager.ExportHost.StartExportHosts(xml);
            XmlDocument document = new XmlDocument();
            document.Load(xml);
            XmlElement host = (XmlElement)document.SelectSingleNode("/Hosts/Host[@HostName='" + prefix + "-A']");
            Assert.Equal("10.1.0.2", host.GetAttribute("IpAddress"));
            Assert.Equal("PCL6", ((XmlElement)host.SelectSingleNode("Driver")).GetAttribute("DriverName"));
            Assert.Equal("Sales", ((XmlElement)host.SelectSingleNode("Queue")).GetAttribute("QueueName"));

            // ExportViewCsv writes only the rows the grid shows, so after searching for -B the
            // file holds a header and one line, with STATUS as the first column.
            manager.HostView.Search("HOST_NAME = '" + prefix + "-B'");
            WorkbenchFixture.PumpUntil(() => Listed(manager.HostView).Count == 1);
            manager.ExportHost.ExportViewCsv(csv);
            string[] lines = File.ReadAllLines(csv);
            Assert.Equal("STATUS,HOST_NAME,IP_ADDRESS,OS_INFO,BIT_TYPE,MAC_ADDRESS,MEMORY", lines[0]);
            // The line is built from Host(): -B's address and OS, plus the fixed bit type, MAC
            // address and memory.
            Assert.Equal(new[] { "Connected," + prefix + "-B,10.1.0.10,Windows 7,64-bit,00-1A,4096" }, lines.Skip(1));
        }

        [Fact]
        public void WorkspaceExportListsTheHostDataItWrote()
        {
            string export = Path.Combine(folder, "export");
            Directory.CreateDirectory(export);
            // The export writes the list file plus the add-in data files. The HostInfo entry must
            // name host-info.xml again, and that file must hold this test's hosts.
            WorkspaceManager.Instance.Export(export);
            XmlDocument list = new XmlDocument();
            list.Load(Path.Combine(export, WorkspaceManager.ExportListFileName));
            Assert.Equal("host-info.xml", ((XmlElement)list.SelectSingleNode("/Workspace/AddIn[@id='HostInfo']")).GetAttribute("AddInData"));
            Assert.Contains(prefix + "-B", File.ReadAllText(Path.Combine(export, "host-info.xml")));
        }
    }
}
