/*
 * Runs the printer and driver uninstall jobs from the host, driver, queue and device views against
 * simulated hosts described in an XML state file, then checks that file. Each test writes Hosts
 * into its own folder, points KMHOSTINST_STATE at it, sets per-host logins, seeds the hosts with
 * one driver each, and then polls UN-A and UN-B so the views hold polled data. Drive runs a
 * command's modal job while a timer answers its dialogs step by step. When, Ready, Answer and
 * Finished build those steps, and Open, All and Node find forms, controls and tree nodes. The last
 * test calls the controller directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.DeviceInfo;
using Fenvevo.Device.Data.DeviceInfoData;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.HostController;
using Fenvevo.Host.Services.HostPolling;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Part 017's jobs run from the workbench's views, their dialogs driven as a user would, on
    /// simulated hosts of the installer-helper stand-in: UN-A (64-bit, two drivers, the first also
    /// kept for 32-bit clients, three printers), UN-B (busy) and UN-C (refuses the login).
    /// </summary>
    [Collection("Workbench")]
    public class PrinterUninstallTests : IDisposable
    {
        /// <summary>
        /// Single quotes keep the verbatim string readable and become double quotes when the file
        /// is written. UN-A holds Office PCL6 for both x64 and x86, and the x86 copy is what the
        /// wizard lists under Additional drivers. UN-B is marked busy, and UN-C has a driver but no
        /// printer.
        /// </summary>
        const string Hosts = @"<hosts>
  <host name='UN-A' ip='127.0.0.21' os='Windows 10 Pro' bits='64-bit' user='admin' password='a'>
    <driver name='Office PCL6' version='1.0' environment='x64'/><driver name='Office PCL6' version='1.0' environment='x86'/>
    <driver name='Label KX' version='2.0' environment='x64'/>
    <printer name='Sales' driver='Office PCL6' port='IP_10.0.0.5'/><printer name='Front' driver='Office PCL6' port='IP_10.0.0.5'/>
    <printer name='Labels' driver='Label KX' port='LPT1:'/>
    <port name='IP_10.0.0.5' address='10.0.0.5' monitor='TCPMON.DLL'/><port name='LPT1:' monitor='Local Port'/>
  </host>
  <host name='UN-B' ip='127.0.0.22' os='Windows 7' bits='32-bit' user='admin' password='b' busy='1'>
    <driver name='Office PCL6' version='1.0' environment='x86'/><printer name='Desk' driver='Office PCL6' port='LPT1:'/>
  </host>
  <host name='UN-C' ip='127.0.0.23' os='Windows 7' bits='32-bit' user='admin' password='c'>
    <driver name='Office PCL6' version='1.0' environment='x86'/>
  </host>
</hosts>";

        readonly string folder = Path.Combine(Path.GetTempPath(), "uninstall-" + Guid.NewGuid().ToString("N"));
        readonly string state;
        readonly HostInfoManager manager = HostInfoManager.Instance;

        public PrinterUninstallTests(WorkbenchFixture workbench)
        {
            Directory.CreateDirectory(folder);
            state = Path.Combine(folder, "hosts.xml");
            File.WriteAllText(state, Hosts.Replace('\'', '"'));
            Environment.SetEnvironmentVariable("KMHOSTINST_STATE", state);
            manager.SetHostLogin("UN-A", new HostLoginInfo { UserName = "admin", Password = "a" });
            manager.SetHostLogin("UN-B", new HostLoginInfo { UserName = "admin", Password = "b" });
            // This password differs from the one UN-C has in the state file, so its login is
            // refused; the UN-A and UN-B logins match theirs.
            manager.SetHostLogin("UN-C", new HostLoginInfo { UserName = "admin", Password = "wrong" });
            // Each host is seeded with one Office PCL6 row. UN-C is never polled, so its seeded
            // row is what the drivers view offers in the login test.
            foreach (string name in new[] { "UN-A", "UN-B", "UN-C" })
                HostDataManager.Instance.SetHost(new HostValue { HostName = name, IpAddress = "127.0.0.9", Status = "Connected" },
                    new List<DriverValue> { new DriverValue { HostName = name, DriverName = "Office PCL6", DriverVersion = "1.0" } }, new List<QueueValue>());
            // Only UN-A and UN-B are polled; UN-C keeps its seeded data.
            Refresh("UN-A", "UN-B");
        }

        public void Dispose()
        {
            // Removes all three logins from the shared manager singleton.
            foreach (string name in new[] { "UN-A", "UN-B", "UN-C" })
                manager.RemoveHostLogin(name);
            HostControllerPool.Instance.ShutdownAll();
            Environment.SetEnvironmentVariable("KMHOSTINST_STATE", null);
            Directory.Delete(folder, true);
        }

        static void Refresh(params string[] hosts)
        {
            string session = HostInfoManager.Instance.RefreshHosts(hosts.ToList());
            WorkbenchFixture.PumpUntil(() => !PollingManager.Instance.HasOngoingPolling(session));
        }

        string[] Printers(string host)
        {
            // Reads the state file on each call, so it shows what the job left behind. Printer
            // names are returned sorted.
            return XDocument.Load(state).Root.Elements("host").Single(h => (string)h.Attribute("name") == host)
                .Elements("printer").Select(p => (string)p.Attribute("name")).OrderBy(n => n).ToArray();
        }

        string[] Drivers(string host)
        {
            // Each driver is written as name/environment, for example "Office PCL6/x86", so the
            // x64 and x86 copies of one driver count separately.
            return XDocument.Load(state).Root.Elements("host").Single(h => (string)h.Attribute("name") == host)
                .Elements("driver").Select(d => (string)d.Attribute("name") + "/" + (string)d.Attribute("environment")).OrderBy(n => n).ToArray();
        }

        /// <summary>Selects the items once the views have shown the polled hosts (events reload them on the window's thread).</summary>
        static void Select(ManagerView view, params string[] ids)
        {
            // A fixed wait instead of a condition: messages are pumped until 1500 ms have passed,
            // then the ids are set.
            Stopwatch settle = Stopwatch.StartNew();
            WorkbenchFixture.PumpUntil(() => settle.ElapsedMilliseconds > 1500);
            view.SetSelectedItems(ids.ToList());
            // The count check catches any id the view did not select.
            Assert.Equal(ids.Length, view.SelectedItemIds.Count);
        }

        static Form Open(string type)
        {
            // LastOrDefault picks the most recently opened visible form of that type, which is the
            // top one when dialogs nest. It returns null if there is none.
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == type && f.Visible);
        }

        /// <summary>
        /// Yields matches depth first, each control before its descendants, through every level of
        /// nesting.
        /// </summary>
        static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T inner in All<T>(child))
                    yield return inner;
            }
        }

        /// <summary>
        /// Follows node texts down from the roots. Single throws if a step finds no node or several
        /// nodes with that text, and an empty path returns null.
        /// </summary>
        static TreeNode Node(TreeView tree, params string[] path)
        {
            TreeNodeCollection nodes = tree.Nodes;
            TreeNode node = null;
            foreach (string text in path)
                nodes = (node = nodes.Cast<TreeNode>().Single(n => n.Text == text)).Nodes;
            return node;
        }

        static bool Ready(string dialog, string step)
        {
            Form form = Open(dialog);
            // A wizard page counts as ready only when the form is enabled, no loading window is
            // open, Next is enabled and a child control of the page's type is present. This keeps
            // a step from acting on a page that is still loading.
            return form != null && form.Enabled && Open("LoadingWindow") == null && form.Controls["buttonNext"].Enabled
                && form.Controls.Cast<Control>().Any(c => c.GetType().Name == step);
        }

        /// <summary>Answers the message box the job shows with the button of that text.</summary>
        static Tuple<Func<bool>, Action> Answer(string button, Action<string> check = null)
        {
            // Waits for the message box, optionally checks its whole text, then clicks the button
            // whose caption matches once '&' accelerator marks are removed.
            return When(() => Open("MessageBoxForm") != null, delegate
            {
                Form box = Open("MessageBoxForm");
                if (check != null)
                    check(string.Join("|", All<Control>(box).Select(c => c.Text).Concat(new[] { box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box) as string })));
                All<Button>(box).Single(b => b.Text.Replace("&", "") == button).PerformClick();
            });
        }

        /// <summary>
        /// Runs a job; while its modal dialogs are up, a timer posts each step's action once its
        /// condition holds (posted, so that a dialog the action opens lets the timer go on).
        /// </summary>
        static void Drive(Action job, params Tuple<Func<bool>, Action>[] steps)
        {
            // Counts the actions posted so far; after the job it must equal steps.Length.
            int step = 0;
            bool timedOut = false;
            Exception error = null;
            Stopwatch watch = Stopwatch.StartNew();
            // A Windows Forms timer ticks on this thread through the message loops of the modal
            // dialogs that job() opens, so it keeps running while job blocks.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // An action error or 60 seconds ends the drive, and disposing the modal forms lets
                // job() return.
                if (error != null || watch.Elapsed.TotalSeconds > 60)
                {
                    // timedOut is true only when no action error caused the stop, so an error is
                    // reported as such instead.
                    timedOut = error == null;
                    timer.Stop();
                    // Reverse disposes the most recently opened modal form first, and ToList
                    // copies the list before disposing changes OpenForms.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).Reverse().ToList())
                        form.Dispose();
                }
                else if (step < steps.Length && steps[step].Item1())
                {
                    // The counter advances before the action runs, so a step is posted once even
                    // if its condition still holds on the next tick.
                    Action action = steps[step++].Item2;
                    // The posted action catches and stores its exception, because a throw on the
                    // window thread would not reach this method. The next tick sees the error and
                    // closes the dialogs.
                    WorkbenchForm.Instance.BeginInvoke(new MethodInvoker(delegate
                    {
                        try { action(); }
                        catch (Exception ex) { error = ex; }
                    }));
                }
            };
            timer.Start();
            // Blocks until the job's dialogs close, whether the steps closed them or the timer
            // disposed them.
            job();
            timer.Dispose();
            if (error != null)
                throw new Exception("step " + step + " failed", error);
            Assert.False(timedOut, "the job's dialogs were still open");
            // Every step must have run; a job that ends early leaves the count short.
            Assert.Equal(steps.Length, step);
        }

        static Tuple<Func<bool>, Action> When(Func<bool> condition, Action action)
        {
            return Tuple.Create(condition, action);
        }

        /// <summary>The progress window's steps: wait until all hosts are done, read its log, close.</summary>
        static Tuple<Func<bool>, Action> Finished(string dialog, Action<Form, string[]> check)
        {
            // The step waits until the newest visible form of that type exists and its button2 is
            // enabled.
            return When(() => Open(dialog) != null && Open(dialog).Controls["button2"].Enabled, delegate
            {
                Form form = Open(dialog);
                // The log path is read from the private savefilepath field by reflection. Each
                // line starts with a tab and joins host, bit type, printer, driver and outcomes
                // with backslashes.
                string log = (string)form.GetType().GetField("savefilepath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                check(form, File.ReadAllLines(log));
                ((Button)form.Controls["button2"]).PerformClick();
            });
        }

        [Fact]
        public void HostViewJobRemovesTheTickedPrintersDriversAndAdditionalDriver()
        {
            // Selecting UN-A in the host view opens the host-based wizard.
            Select(manager.HostView, "UN-A");
            TreeView progress = null;
            Drive(() => new HostUnInstallPrinterToolCommand().Run(),
                When(() => Ready("BaseHostUnInstallDlg", "SelectRemotePrinter"), delegate
                {
                    TreeView tree = All<TreeView>(Open("BaseHostUnInstallDlg")).Single();
                    // Only Sales is ticked under Office PCL6, so Front keeps that driver in use
                    // and the driver is not removed.
                    Node(tree, "UN-A", "Office PCL6", "Sales").Checked = true;
                    // The chained assignment ticks Labels and then Label KX itself, so the driver
                    // goes once its only printer is gone.
                    Node(tree, "UN-A", "Label KX").Checked = Node(tree, "UN-A", "Label KX", "Labels").Checked = true;
                    // The x86 copy listed under Additional drivers; removing it leaves only Office
                    // PCL6/x64.
                    Node(tree, "UN-A", "Additional drivers", "Office PCL6").Checked = true;
                    ((Button)Open("BaseHostUnInstallDlg").Controls["buttonNext"]).PerformClick();
                }),
                When(() => Ready("BaseHostUnInstallDlg", "UnInstallConfirmSettings"),
                    () => ((Button)Open("BaseHostUnInstallDlg").Controls["buttonNext"]).PerformClick()),
                Finished("UnInstallationProcessWizard", (form, log) =>
                {
                    progress = All<TreeView>(form).Single();
                    Assert.Equal(new[] { "Printer uninstalled" }, Node(progress, "UN-A", "Office PCL6").Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.Equal(new[] { "Printer uninstalled", "Driver uninstalled" }, Node(progress, "UN-A", "Label KX").Nodes.Cast<TreeNode>().Select(n => n.Text));
                    // The log lines are sorted before comparing. The Labels line ends with both
                    // the printer and the driver removal.
                    Assert.Equal(new[] { "\tUN-A\\64-bit\\Labels\\Label KX\\Printer uninstalled\\Driver uninstalled", "\tUN-A\\64-bit\\Office PCL6\\Additional driver uninstalled",
                        "\tUN-A\\64-bit\\Sales\\Office PCL6\\Printer uninstalled" }, log.OrderBy(l => l));
                }));

            // The state file shows the outcome: Front remains, Label KX and the x86 copy are gone.
            Assert.Equal(new[] { "Front" }, Printers("UN-A"));
            Assert.Equal(new[] { "Office PCL6/x64" }, Drivers("UN-A"));
            // The stored queues update while messages are pumped, so the count is polled rather
            // than read once.
            WorkbenchFixture.PumpUntil(() => HostDataManager.Instance.GetQueuesByHost("UN-A").Count == 1);
            Assert.Equal(new[] { "Office PCL6" }, HostDataManager.Instance.GetDriversByHost("UN-A").Select(d => d.DriverName));
        }

        [Fact]
        public void DriversViewJobRemovesTheDriversWithTheirPrintersAndReportsABusyHostOrPrinter()
        {
            // Marks Front busy, so its removal reports a busy host and Office PCL6 stays in use on
            // UN-A.
            File.WriteAllText(state, File.ReadAllText(state).Replace("name=\"Front\"", "name=\"Front\" busy=\"1\""));
            // Ids in the driver view are "driver,host".
            Select(manager.DriverView, "Office PCL6,UN-A", "Office PCL6,UN-B");
            Drive(() => new DriverUnInstallPrinterToolCommand().Run(),
                When(() => Ready("BaseDVUnInstallationDlg", "DVUnInstallConfirmSetting"), delegate
                {
                    TreeView tree = All<TreeView>(Open("BaseDVUnInstallationDlg")).Single();
                    // The drivers wizard groups its tree by driver, then by host.
                    Assert.Equal(new[] { "UN-A", "UN-B" }, Node(tree, "Office PCL6").Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(n => n));
                    ((Button)Open("BaseDVUnInstallationDlg").Controls["buttonNext"]).PerformClick();
                }),
                Finished("DVUnInstallationProcessWizard", (form, log) =>
                {
                    TreeView progress = All<TreeView>(form).Single();
                    // On UN-A, Sales goes and busy Front stays, so the driver is reported in use,
                    // yet its x86 copy is still removed.
                    Assert.Equal(new[] { "Printer uninstalled - Sales", "The host is busy - Front", "The driver is in use", "Additional driver uninstalled" },
                        Node(progress, "Office PCL6", "UN-A").Nodes.Cast<TreeNode>().Select(n => n.Text));
                    // UN-B is busy as a whole, so both its printer and its driver report the host
                    // as busy.
                    Assert.Equal(new[] { "The host is busy - Desk", "The host is busy" }, Node(progress, "Office PCL6", "UN-B").Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.Contains("\tUN-B\\32-bit\\Office PCL6\\Desk\\The host is busy\\The host is busy", log);
                    Assert.Contains("\tUN-A\\64-bit\\Office PCL6\\Front\\The host is busy\\The driver is in use by a printer\\Additional driver uninstalled", log);
                }));

            // Labels and Label KX are untouched because only Office PCL6 was selected, and the x86
            // copy is gone.
            Assert.Equal(new[] { "Front", "Labels" }, Printers("UN-A"));
            Assert.Equal(new[] { "Label KX/x64", "Office PCL6/x64" }, Drivers("UN-A"));
            Assert.Equal(new[] { "Desk" }, Printers("UN-B"));
            // After the job, Front and Labels are the two queues left on UN-A.
            WorkbenchFixture.PumpUntil(() => HostDataManager.Instance.GetQueuesByHost("UN-A").Count == 2);
        }

        [Fact]
        public void DriversViewJobStopsAtAHostThatRefusesTheLogin()
        {
            // UN-C was never polled, so the seeded driver row is the one selected, and its login
            // is refused.
            Select(manager.DriverView, "Office PCL6,UN-C");
            Drive(() => new DriverUnInstallPrinterCommand().Run(),
                Answer("OK", text => Assert.Contains("Access is denied on all of the selected hosts.", text)));
            // Nothing changed on UN-C.
            Assert.Equal(new[] { "Office PCL6/x86" }, Drivers("UN-C"));
        }

        [Fact]
        public void DevicesViewJobRemovesTheQueuesPrintingToTheSelectedDevice()
        {
            // The device's address is the one on the IP port shared by Sales and Front on UN-A,
            // and the wizard lists those queues for it.
            DeviceInfoMemoryDB.AddDevice("un-device", "address=10.0.0.5; displayName=UN printer; hostName=un-printer");
            TableManagerView devices = WorkbenchForm.Instance.ManagerViews.OfType<DevicesManagerView>().Single();
            devices.Reload();
            // The devices tab page, found by its Tag, is brought forward for the job, and the
            // previous tab is restored afterwards.
            TabControl tabs = All<TabControl>(WorkbenchForm.Instance).Single();
            TabPage shown = tabs.SelectedTab;
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(page => page.Tag == devices);
            Select(devices, "un-device");
            Drive(() => new UnInstallPrinterFromDeviceViewCommand().Run(),
                When(() => Ready("BaseDeviceUnInstallDlg", "HostList"), delegate
                {
                    ListView hosts = All<ListView>(Open("BaseDeviceUnInstallDlg")).Single();
                    // One row per host: the host name, its printers on that device, and a ticked
                    // box. Labels, on LPT1:, is not listed.
                    Assert.Equal("UN-A|Sales, Front|True", string.Join("|", hosts.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text + "|" + i.Checked)));
                    ((Button)Open("BaseDeviceUnInstallDlg").Controls["buttonNext"]).PerformClick();
                }),
                When(() => Ready("BaseDeviceUnInstallDlg", "SelectRemotePrinter"), delegate
                {
                    TreeView tree = All<TreeView>(Open("BaseDeviceUnInstallDlg")).Single();
                    // Only the device's printers are ticked, not their driver and not Labels.
                    Assert.True(Node(tree, "UN-A", "Office PCL6", "Sales").Checked && Node(tree, "UN-A", "Office PCL6", "Front").Checked);
                    Assert.False(Node(tree, "UN-A", "Office PCL6").Checked || Node(tree, "UN-A", "Label KX", "Labels").Checked);
                    ((Button)Open("BaseDeviceUnInstallDlg").Controls["buttonNext"]).PerformClick();
                }),
                When(() => Ready("BaseDeviceUnInstallDlg", "UnInstallConfirmSettings"),
                    () => ((Button)Open("BaseDeviceUnInstallDlg").Controls["buttonNext"]).PerformClick()),
                Finished("UnInstallationProcessWizard", (form, log) =>
                    Assert.Equal(new[] { "\tUN-A\\64-bit\\Sales\\Office PCL6\\Printer uninstalled\\Front\\Office PCL6\\Printer uninstalled" }, log)));

            tabs.SelectedTab = shown;
            Assert.Equal(new[] { "Labels" }, Printers("UN-A"));
            // Both printers are gone, but Office PCL6 stays in both environments because only
            // printers were removed.
            Assert.Equal(new[] { "Label KX/x64", "Office PCL6/x64", "Office PCL6/x86" }, Drivers("UN-A"));
        }

        [Fact]
        public void DeleteQueueRemovesTheSelectedQueues()
        {
            Select(manager.QueueView, "Front,UN-A", "Labels,UN-A");
            Drive(() => new DeleteQueueToolCommand().Run(), Answer("Yes"));
            Assert.Equal(new[] { "Sales" }, Printers("UN-A"));
            WorkbenchFixture.PumpUntil(() => HostDataManager.Instance.GetQueuesByHost("UN-A").Count == 1);
        }

        /// <summary>
        /// Each case gives the host, the item kind, the name and the expected status. The last two
        /// cases expect raw numeric codes instead of named constants: an unknown printer, and the
        /// host whose login is refused.
        /// </summary>
        [Theory]
        [InlineData("UN-A", "printer", "Sales", PrinterUnInstallController.STATUS_OK)]
        [InlineData("UN-B", "printer", "Desk", PrinterUnInstallController.STATUS_BUSY)]
        [InlineData("UN-A", "driver", "Office PCL6", PrinterUnInstallController.STATUS_DRIVER_IN_USE)]
        [InlineData("UN-A", "additional driver", "Office PCL6", PrinterUnInstallController.STATUS_OK)]
        [InlineData("UN-A", "printer", "Nowhere", 1801)]
        [InlineData("UN-C", "printer", "Desk", 5)]
        public void ControllerAnswersTheHelpersOutcomeAsTheWizardsStatusCodes(string host, string item, string name, int status)
        {
            PrinterUnInstallController controller = new PrinterUnInstallController(host);
            // Any item other than "printer" or "driver" goes to Add_driverUnInstallation. The
            // printer call takes the host first; the two driver calls take the name first.
            int result = item == "printer" ? controller.printerUnInstallation(host, name, false)
                : item == "driver" ? controller.driverUnInstallation(name, host) : controller.Add_driverUnInstallation(name, host);
            Assert.Equal(status, result);
            // Only UN-C, whose login is refused, reports as not authorized.
            Assert.Equal(host != "UN-C", controller.IsHostAuthorized(host));
        }
    }
}
