/*
 * Drives the workbench's printer upgrade wizards from xUnit on temporary copies of an INF folder
 * and a hosts.xml state file that KMHOSTINST_STATE points at. Three hosts are polled first so the
 * views can list their drivers and queues. Run selects items in a manager view and clicks an entry
 * of its context menu. Play starts a WinForms timer that, on each tick, reads and closes message
 * boxes, captures a finished process window's tree and log, cancels once a message was seen, or
 * performs the next scripted step. Tests then read versions back through Version and assert on the
 * captured lines and messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Workbench;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.HostController;
using Fenvevo.Host.Services.HostPolling;
using FirebirdSql.Data.FirebirdClient;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Part 018's wizards, started from the workbench's views as the add-in file registers them, on
    /// the installer-helper stand-in's example hosts (018/example/hosts.xml) and INF files. A timer
    /// on the UI thread plays the user: it acts on the topmost window each time it can.
    /// </summary>
    [Collection("Workbench")]
    public class PrinterUpgradeTests : IDisposable
    {
        /// <summary>
        /// The constructor polls these three hosts; Version and AddDriver look hosts up with
        /// Single, so each name needs exactly one host element in the copied hosts.xml.
        /// </summary>
        static readonly string[] Hosts = { "PRN-SRV64", "PRN-SRV32", "PRN-BUSY" };
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder, state file
        /// and INF copies; Dispose deletes the folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "upgrade-" + Guid.NewGuid().ToString("N"));
        readonly WorkbenchForm form;
        /// <summary>
        /// Texts of every message box Play closed, in order. Successful runs assert it is empty,
        /// and Play cancels the wizard as soon as it holds anything.
        /// </summary>
        readonly List<string> messages = new List<string>();

        public PrinterUpgradeTests(WorkbenchFixture workbench)
        {
            // The copied hosts.xml is the file the environment variable names, so AddDriver's
            // edits and the wizard's changes only touch this test's copy.
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrinterUpgrade")))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            Environment.SetEnvironmentVariable("KMHOSTINST_STATE", Path.Combine(folder, "hosts.xml"));
            form = workbench.Form;
            // Polling has to finish here, or the views would have no drivers or queues to select.
            Poll(Hosts);
        }

        static void Poll(params string[] hosts)
        {
            // The same login is stored for each host and passed in each polling request; the
            // access-denied case later replaces the stored login with a wrong password.
            HostLoginInfo login = new HostLoginInfo { UserName = "admin", Password = "secret" };
            // One session groups all the hosts, so a single wait covers every poll.
            string session = PollingManager.Instance.StartPollingSession();
            foreach (string host in hosts)
            {
                HostInfoManager.Instance.SetHostLogin(host, login);
                PollingManager.Instance.StartPolling(new PollingParam { HostNameOrIP = host, PollingType = PollingType.POLLING_SINGLE_HOST, UserName = "admin", Password = "secret", Domain = "", Session = session });
            }
            // Wait pumps the UI thread's messages while it waits, so polling results that are
            // delivered to the window can arrive.
            Wait(() => !PollingManager.Instance.HasOngoingPolling(session));
        }

        /// <summary>Gives the host another driver, as the Office 3000 PCL6 one of another name or environment, and polls it.</summary>
        void AddDriver(string host, string name, string environment)
        {
            string state = Path.Combine(folder, "hosts.xml");
            XDocument hosts = XDocument.Load(state);
            // Single throws if the host is missing or appears twice.
            XElement h = hosts.Root.Elements("host").Single(e => (string)e.Attribute("name") == host);
            // new XElement(other) makes a deep copy, so the existing driver stays and the host
            // ends up with one more driver element.
            XElement driver = new XElement(h.Elements("driver").First(d => (string)d.Attribute("name") == "Galtarix Office 3000 PCL6"));
            driver.SetAttributeValue("name", name);
            driver.SetAttributeValue("environment", environment);
            h.AddFirst(driver);
            hosts.Save(state);
            // Polls again so the views see the added driver.
            Poll(host);
        }

        public void Dispose()
        {
            // the hosts polled again after an upgrade
            Dictionary<string, int> polls = (Dictionary<string, int>)typeof(PollingManager).GetField("ongoing", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PollingManager.Instance);
            // Upgrades start further polls; the private counts are read under a lock on the
            // dictionary, and Dispose waits until every count is zero before shutting down host
            // controllers and deleting the folder.
            Wait(() => { lock (polls) return polls.Values.All(n => n == 0); });
            HostControllerPool.Instance.ShutdownAll();
            Environment.SetEnvironmentVariable("KMHOSTINST_STATE", null);
            Directory.Delete(folder, true);
        }

        static void Wait(Func<bool> done)
        {
            // The deadline is 60 seconds from now; the loop ends earlier as soon as done() holds.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < end)
            {
                // DoEvents lets timer ticks and invoked callbacks run on this thread. Without it,
                // the UI thread would sleep and the condition could never change.
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            // The condition is checked once more, so one that became true right at the deadline
            // still passes; otherwise the test fails with "timed out".
            Assert.True(done(), "timed out");
        }

        string Inf(string name)
        {
            return Path.Combine(folder, name);
        }

        /// <summary>The stand-in's version of a host's driver of one environment; null where it has none.</summary>
        string Version(string host, string driver, string environment)
        {
            // A missing host throws. A host without that driver in that environment yields null,
            // and two matching drivers would throw.
            XElement d = XDocument.Load(Path.Combine(folder, "hosts.xml")).Root.Elements("host").Single(h => (string)h.Attribute("name") == host)
                .Elements("driver").SingleOrDefault(e => (string)e.Attribute("name") == driver && (string)e.Attribute("environment") == environment);
            return d == null ? null : (string)d.Attribute("version");
        }

        /// <summary>Shows the view, selects the items and clicks the entry of the view's context menu.</summary>
        void Run(string viewId, string commandId, params string[] ids)
        {
            IManagerView view = form.ManagerViews.Single(v => v.ViewId == viewId);
            TabControl tabs = Find<TabControl>(form).First();
            // Tab pages carry their view in Tag; selecting the page shows the view as a click on
            // the tab does.
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Tag == view);
            // selected once the view has them, and still so after the view's last refresh
            DateTime settled = DateTime.Now.AddMilliseconds(500);
            // The wait only ends after the selection has matched, ignoring order, for 500 ms
            // without a change. If a refresh clears it 300 ms in, the next check selects the items
            // again and pushes the deadline to 500 ms after that.
            Wait(() =>
            {
                if (ids.OrderBy(i => i).SequenceEqual(view.SelectedItemIds.OrderBy(i => i)))
                    return DateTime.Now > settled;
                ((ManagerView)view).SetSelectedItems(ids.ToList());
                settled = DateTime.Now.AddMilliseconds(500);
                return false;
            });
            // The entry comes from the context menu of the first grid found inside the view.
            ContextMenuStrip menu = Find<DataGridView>(view.Control).First().ContextMenuStrip;
            // Lets the menu's items work out their enabled state, as opening the menu would.
            MenuService.UpdateStatus(menu.Items);
            // Items are looked up by their name, which is the command id.
            ToolStripItem item = menu.Items[commandId];
            // A command whose condition rejects the selection fails here, instead of a click on a
            // disabled item doing nothing.
            Assert.True(item.Enabled);
            item.PerformClick();
        }

        static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            // Depth-first and pre-order; the children of a matching control are searched too.
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T found in Find<T>(child))
                    yield return found;
            }
        }

        static Control Named(Control parent, string name)
        {
            // Returns the first control with that name in that order, or null if there is none.
            return Find<Control>(parent).FirstOrDefault(c => c.Name == name);
        }

        /// <summary>
        /// Plays the wizard: each tick acts on the topmost window (message boxes are read and closed);
        /// the user's steps run in order, each when it returns true.
        /// </summary>
        List<string> Play(Action start, params Func<Form, bool>[] steps)
        {
            // Index of the next user step, shared across ticks by the closure.
            int step = 0;
            List<string> tree = new List<string>();
            // A WinForms timer ticks on the UI thread and only while messages are pumped, for
            // example inside a modal dialog's loop or Wait's DoEvents.
            Timer timer = new Timer { Interval = 150 };
            timer.Tick += delegate
            {
                // OpenForms lists windows in the order they opened, so the last visible one is the
                // newest.
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (top == null)
                    return;
                // The branches run in priority order. Message boxes are handled first, then
                // finished process windows (button2 enabled), then Cancel once a message was seen,
                // then the next step, and the step only when the window is enabled. A window with
                // a modal child open is disabled.
                if (top.GetType().Name == "MessageBoxForm")
                {
                    // A message box is recognised by its runtime type name, and its text is read
                    // from a private field.
                    messages.Add((string)top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(top));
                    top.Close();
                }
                else if (top.Name.EndsWith("Process") && Named(top, "button2").Enabled)
                {
                    TreeView view = Find<TreeView>(top).First();
                    tree.AddRange(All(view.Nodes));
                    string log = (string)top.GetType().GetField("savefilepath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(top);
                    ((Button)Named(top, "button2")).PerformClick();
                    // Blank log lines are dropped; the rest are trimmed and prefixed "log: ", so
                    // tests can tell them apart from tree lines.
                    tree.AddRange(File.ReadAllLines(log).Where(l => l.Trim() != "").Select(l => "log: " + l.Trim()));
                }
                else if (messages.Count > 0 && Named(top, "buttonCancel") is Button cancel && cancel.Enabled)
                    top.BeginInvoke((MethodInvoker)cancel.PerformClick);
                else if (step < steps.Length && top.Enabled && steps[step](top))
                    step++;
            };
            // If the menu entry opens the wizard modally, start returns only after the wizard
            // closes. The timer, started first, keeps ticking inside that modal loop.
            timer.Start();
            try
            {
                start();
            }
            finally
            {
                // Disposing in finally stops the ticks even when start throws, so this timer never
                // acts on a later test's windows.
                timer.Dispose();
            }
            // Holds the tree and log lines the ticks collected during start.
            return tree;
        }

        static IEnumerable<string> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // Indents two spaces per level. A level-2 node reads as four spaces and then its
                // text, as in the asserts.
                yield return new string(' ', node.Level * 2) + node.Text;
                foreach (string child in All(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>A step: once the named button is enabled, clicks it.</summary>
        static Func<Form, bool> Click(string button, Func<Form, bool> ready = null)
        {
            return top =>
            {
                // Control can be null while the window lacks a control of that name.
                Control control = Named(top, button);
                // the user's mouse over the page (one step enables Next on a mouse move)
                foreach (Panel panel in Find<Panel>(top))
                    typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0) });
                // The step declines until the button exists, is enabled and visible, and ready
                // holds; Play retries it on the next tick.
                if (control == null || !control.Enabled || !control.Visible || (ready != null && !ready(top)))
                    return false;
                // after the tick: a click that opens a modal window must not hold the timer
                top.BeginInvoke((MethodInvoker)((Button)control).PerformClick);
                return true;
            };
        }

        /// <summary>Steps: Have Disk, then the INF's path in its dialog.</summary>
        Func<Form, bool>[] HaveDisk(string inf)
        {
            // Have Disk is clicked only once some tree in the wizard has nodes; the next step then
            // waits for the dialog.
            return new[]
            {
                Click("button_havedisk", top => Find<TreeView>(top).Any(t => t.Nodes.Count > 0)),
                top =>
                {
                    // The step waits until the topmost window is the Have Disk dialog, matched by
                    // type name.
                    if (top.GetType().Name != "HaveDiskDlg")
                        return false;
                    // The full path of the copied INF in this test's folder.
                    Named(top, "textBoxPath").Text = Inf(inf);
                    top.BeginInvoke((MethodInvoker)((Button)Named(top, "buttonOK")).PerformClick);
                    return true;
                }
            };
        }

        static bool InfChosen(Form top)
        {
            // The wizard is taken to have accepted an INF once any tree node's trimmed text ends
            // with ".inf".
            return Find<TreeView>(top).Any(view => All(view.Nodes).Any(t => t.Trim().EndsWith(".inf")));
        }

        /// <summary>A wizard run: the view's entry, the user's picks, the INF, Next and Finish.</summary>
        List<string> Upgrade(string viewId, string commandId, string[] ids, string inf, params Func<Form, bool>[] picks)
        {
            // The steps are the picks, then Have Disk and its dialog, then Next once an INF shows,
            // then Next again.
            return Play(() => Run(viewId, commandId, ids),
                picks.Concat(HaveDisk(inf)).Concat(new[] { Click("buttonNext", InfChosen), Click("buttonNext") }).ToArray());
        }

        /// <summary>A step: ticks the driver's node in the tree of the drivers on the hosts, then Next.</summary>
        static Func<Form, bool> Tick(string driver)
        {
            return top =>
            {
                // Only second-level nodes are searched, and matched by exact text.
                TreeNode node = Find<TreeView>(top).SelectMany(t => t.Nodes.Cast<TreeNode>()).SelectMany(h => h.Nodes.Cast<TreeNode>()).FirstOrDefault(n => n.Text == driver);
                if (node == null || !Named(top, "buttonNext").Enabled)
                    return false;
                // The node is ticked before Next, in the same tick.
                node.Checked = true;
                top.BeginInvoke((MethodInvoker)((Button)Named(top, "buttonNext")).PerformClick);
                return true;
            };
        }

        [Fact]
        public void DriversViewUpgradesTheSelectedDriversOnBothHosts()
        {
            // Item ids are "driver,host", one for each selected row.
            List<string> tree = Play(() => Run("hostDriverView", "UpgradePrinter",
                    "Galtarix Office 3000 PCL6,PRN-SRV64", "Galtarix Office 3000 PCL6,PRN-SRV32"),
                HaveDisk("office3000.inf").Concat(new[] { Click("buttonNext", InfChosen), Click("buttonNext") }).ToArray());

            Assert.Empty(messages);
            Assert.Equal("7.2.0.0", Version("PRN-SRV64", "Galtarix Office 3000 PCL6", "x64"));
            Assert.Equal("7.2.0.0", Version("PRN-SRV32", "Galtarix Office 3000 PCL6", "x86"));
            // Four spaces mean a level-2 node of the result tree.
            Assert.Contains("    Driver upgraded x64 (7.1.0.0->7.2.0.0)", tree);
            Assert.Contains("log: PRN-SRV32\\x86\\Galtarix Office 3000 PCL6\\Driver upgraded x86", tree);
        }
    
        [Fact]
        public void DriversViewUpgradesTwoDriversOfAlikeNamesEachOnce()
        {
            AddDriver("PRN-SRV64", "Galtarix Office 3000", "x64");
            // The INF gains a model line for the second name, inserted before the line with the
            // existing driver's quoted name followed by " =".
            File.WriteAllText(Inf("office3000-both.inf"), File.ReadAllText(Inf("office3000.inf"))
                .Replace("\"Galtarix Office 3000 PCL6\" =", "\"Galtarix Office 3000\" = GO3000, USBPRINT\\Galtarix_Office_3000\n\"Galtarix Office 3000 PCL6\" ="));

            List<string> tree = Play(() => Run("hostDriverView", "UpgradePrinter", "Galtarix Office 3000,PRN-SRV64", "Galtarix Office 3000 PCL6,PRN-SRV64"),
                HaveDisk("office3000-both.inf").Concat(new[] { Click("buttonNext", InfChosen), Click("buttonNext") }).ToArray());

            Assert.Empty(messages);
            // Each driver is logged exactly once. Ordinal sorting fixes the expected order.
            Assert.Equal(new[] { "log: PRN-SRV64\\x64\\Galtarix Office 3000 PCL6\\Driver upgraded x64", "log: PRN-SRV64\\x64\\Galtarix Office 3000\\Driver upgraded x64" },
                tree.Where(line => line.StartsWith("log: ")).OrderBy(line => line, StringComparer.Ordinal));
        }

        [Fact]
        public void HostsViewUpgradesTheDriverTickedOnTheHost()
        {
            List<string> tree = Upgrade("hostView", "UpgradePrinter", new[] { "PRN-SRV32" }, "color5000-x86.inf", Tick("Galtarix Color 5000 GX"));

            Assert.Empty(messages);
            Assert.Equal("2.1.0.0", Version("PRN-SRV32", "Galtarix Color 5000 GX", "x86"));
            // The driver that was not ticked keeps its version.
            Assert.Equal("7.1.0.0", Version("PRN-SRV32", "Galtarix Office 3000 PCL6", "x86"));
            Assert.Contains(tree, line => line.StartsWith("log: PRN-SRV32") && line.Contains("Galtarix Color 5000 GX"));
        }

        [Fact]
        public void QueuesViewUpgradesTheQueuesDriver()
        {
            List<string> tree = Upgrade("hostQueueView", "UpgradePrinter", new[] { "Color 5000,PRN-SRV64" }, "color5000-x64.inf");

            Assert.Empty(messages);
            Assert.Equal("2.1.0.0", Version("PRN-SRV64", "Galtarix Color 5000 GX", "x64"));
            Assert.Contains(tree, line => line.Trim() == "Driver upgraded x64 (2.0.0.0->2.1.0.0)");
            Assert.Contains(tree, line => line.StartsWith("log: PRN-SRV64") && line.Contains("Galtarix Color 5000 GX"));
        }

        [Fact]
        public void QueuesViewUpgradesTheDriverOfQueuesOnSeveralHosts()
        {
            // One host fails while the other succeeds. The failure shows only in the log, so
            // messages stays empty.
            List<string> tree = Upgrade("hostQueueView", "UpgradePrinter", new[] { "Office 3000,PRN-SRV64", "Office 3000,PRN-BUSY" }, "office3000.inf");

            Assert.Empty(messages);
            Assert.Equal("7.2.0.0", Version("PRN-SRV64", "Galtarix Office 3000 PCL6", "x64"));
            // The busy host's driver is unchanged.
            Assert.Equal("7.1.0.0", Version("PRN-BUSY", "Galtarix Office 3000 PCL6", "x64"));
            Assert.Contains(tree, line => line.StartsWith("log: PRN-SRV64") && line.Contains("Galtarix Office 3000 PCL6"));
            Assert.Contains(tree, line => line.StartsWith("log: PRN-BUSY") && line.Contains("The host is busy"));
        }

        [Fact]
        public void QueuesViewLogsEachDriverForItsOwnEnvironments()
        {
            // Adds an x86 copy of the driver on the 64-bit host, so one driver is logged for two
            // environments.
            AddDriver("PRN-SRV64", "Galtarix Office 3000 PCL6", "x86");

            List<string> tree = Play(() => Run("hostQueueView", "UpgradePrinter", "Office 3000,PRN-SRV64", "Color 5000,PRN-SRV64"),
                HaveDisk("office3000.inf").Concat(HaveDisk("color5000-x64.inf")).Concat(new[] { Click("buttonNext", InfChosen), Click("buttonNext") }).ToArray());

            Assert.Empty(messages);
            // Splitting "log: HOST\env\driver\text" on backslashes gives the environment at [1]
            // and the driver at [2]. For example, "log: PRN-SRV64\x86\D\Driver upgraded x86"
            // becomes "x86\D".
            Assert.Equal(new[] { "x64\\Galtarix Color 5000 GX", "x64\\Galtarix Office 3000 PCL6", "x86\\Galtarix Office 3000 PCL6" },
                tree.Where(line => line.StartsWith("log: ")).Select(line => line.Split('\\')[1] + "\\" + line.Split('\\')[2]).OrderBy(line => line, StringComparer.Ordinal));
        }

        [Fact]
        public void QueuesViewAddsTheOtherEnvironmentsDriverOnce()
        {
            List<string> tree = Upgrade("hostQueueView", "AddAdditionalDriver", new[] { "Color 5000,PRN-SRV64" }, "color5000-x86.inf");

            Assert.Empty(messages);
            // The other environment's driver is added, and the existing x64 one keeps its version.
            Assert.Equal("2.1.0.0", Version("PRN-SRV64", "Galtarix Color 5000 GX", "x86"));
            Assert.Equal("2.0.0.0", Version("PRN-SRV64", "Galtarix Color 5000 GX", "x64"));
            Assert.Contains(tree, line => line.StartsWith("log: PRN-SRV64") && line.Contains("Additional driver installed"));

            Upgrade("hostQueueView", "AddAdditionalDriver", new[] { "Color 5000,PRN-SRV64" }, "color5000-x86.inf");
            // The second run only produces this message; the first run added none.
            Assert.Equal(new[] { "The selected drivers are already installed for both 32-bit and 64-bit Windows." }, messages);
        }

        [Theory]
        [InlineData("PRN-SRV64", "Microsoft XPS Document Writer v4", "office3000.inf", "The selected driver cannot be upgraded with this wizard.")]
        [InlineData("PRN-SRV64", "Galtarix Office 3000 PCL6", "office2000.inf", "The INF file does not fit the drivers")]
        [InlineData("PRN-SRV64", "Galtarix Office 3000 PCL6", "office3000-unsigned.inf", "The driver is not signed or its files were not found x64")]
        [InlineData("PRN-BUSY", "Galtarix Office 3000 PCL6", "office3000.inf", "The host is busy x64")]
        [InlineData("PRN-SRV32", "Galtarix Office 3000 PCL6", "office3000-nofiles.inf", "Driver upgrade failed: the driver files could not be copied x86")]
        [InlineData("PRN-SRV32", "", "office3000.inf", "Access is denied on all the selected hosts.")]
        public void DriversViewShowsWhyAnUpgradeFails(string host, string driver, string inf, string message)
        {
            // An empty driver marks the access case. The stored login is replaced after the
            // constructor's polling, so the wizard's connection is refused.
            if (driver == "")
            {
                driver = "Galtarix Office 3000 PCL6";
                HostInfoManager.Instance.SetHostLogin(host, new HostLoginInfo { UserName = "admin", Password = "wrong" });
            }
            List<string> tree = Upgrade("hostDriverView", "UpgradePrinter", new[] { driver + "," + host }, inf);

            // The message may show as a message box or as a tree or log line. Leading spaces are
            // trimmed before the prefix is compared.
            Assert.Contains(messages.Concat(tree), line => line.Trim().StartsWith(message));
            // Every failure leaves the driver at its polled version; the environment follows the
            // host.
            Assert.Equal(driver.StartsWith("Galtarix") ? "7.1.0.0" : "10.0.17763.1", Version(host, driver, host == "PRN-SRV32" ? "x86" : "x64"));
        }

        [Theory]
        [InlineData("PRN-SRV64", "Galtarix Color 5000 GX", "color5000-x64.inf", true)]
        [InlineData("PRN-SRV32", "Galtarix Color 5000 GX", "color5000-x86.inf", true)]
        [InlineData("PRN-SRV64", "Galtarix Color 5000 GX", "color5000-x86.inf", false)]
        [InlineData("PRN-SRV64", "Galtarix Color 5000 GX", "color5000-x64-old.inf", false)]
        [InlineData("PRN-SRV64", "Galtarix Office 3000 PCL6", "office3000.inf", true)]
        [InlineData("PRN-SRV64", "Galtarix Office 3000 PCL6", "office2000.inf", false)]
        public void HaveDiskTakesAnInfOfTheDriversEnvironmentModelAndNoLowerVersion(string host, string driver, string inf, bool taken)
        {
            bool chosen = false;
            // After Have Disk, the step records whether an INF was accepted at that tick, and it
            // also ends once a message was seen. Cancel then closes the wizard without upgrading.
            Play(() => Run("hostDriverView", "UpgradePrinter", driver + "," + host), HaveDisk(inf).Concat(new Func<Form, bool>[]
            {
                top => (chosen = InfChosen(top)) || messages.Count > 0,
                Click("buttonCancel")
            }).ToArray());

            // The INF should be taken only when it matches the driver's environment and model and
            // does not lower the version.
            Assert.Equal(taken, chosen);
        }
    
        [Fact]
        public void DevicesViewUpgradesTheDriverOfTheDevicesModelOnTheChosenHost()
        {
            Func<Form, bool> host = top =>
            {
                // The host list's item is found by its exact text.
                ListViewItem item = Find<ListView>(top).SelectMany(l => l.Items.Cast<ListViewItem>()).FirstOrDefault(i => i.Text == "PRN-SRV64");
                if (item == null)
                    return false;
                item.Checked = true;
                top.BeginInvoke((MethodInvoker)((Button)Named(top, "buttonNext")).PerformClick);
                return true;
            };
            // the workbench's device "mfp-sales" is a Sim MFP C300
            List<string> tree = Upgrade("devices", "UpgradePrinter", new[] { "mfp-sales" }, "sim-c300-x64.inf", host, Tick("Galtarix Sim MFP C300 KX"));

            // The device's model leads the wizard to pick the driver on the chosen host.
            Assert.Empty(messages);
            // The upgraded version is read back from the state file.
            Assert.Equal("3.1.0.0", Version("PRN-SRV64", "Galtarix Sim MFP C300 KX", "x64"));
            Assert.Contains(tree, line => line.StartsWith("log: PRN-SRV64") && line.Contains("Galtarix Sim MFP C300 KX"));
        }
    }
}
