/*
 * Drives the multi-set copiers, both through the accounting devices view's command and directly,
 * against the simulated devices listed in devices. The constructor runs before each test: it adds
 * any missing device to DeviceInfoMemoryDB, marks all seven devices as managed and polls them.
 * Dispose deletes the temp folder, stops the timers and rethrows the first failure caught in a
 * window. On<T> answers windows from timers, and each answer runs on the window's own message
 * queue. Device state after a copy is read from the XML file named by DEVICESERVICE_STATE, using
 * Device and AccountIds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Account.Applications.DeviceAccountingSettings.Gui;
using Fenvevo.Account.Applications.DeviceAccounts.Gui;
using Fenvevo.Account.Applications.MultiSet;
using Fenvevo.Account.Applications.MultiSet.Copiers;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonDeviceProperties.GuiCheckLogin;
using Fenvevo.Device.Applications.CommonMultiSet.Copiers;
using Fenvevo.Device.Data.DeviceInfoData;
using ICSharpCode.Core;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Multi-set (part 007) as the accounting devices view's Multi-Set command runs it, on the
    /// devices 9230-9236 of the device stand-in that tests/run.sh starts (9234 is given a wrong
    /// password, nothing answers on 9235); windows are answered from timers, as a user would.
    /// </summary>
    [Collection("Workbench")]
    public class MultiSetTests : IDisposable
    {
        /// <summary>
        /// Each row holds an ID, a port, a password and a model. The ID in upper case becomes the
        /// display name, which is why list texts such as "MS-ADD" are matched by prefix.
        /// </summary>
        static readonly string[,] devices = {
            { "ms-src", "9230", "Admin", "Sim MFP C300" }, { "ms-add", "9231", "Admin", "Sim MFP C300" }, { "ms-replace", "9232", "Admin", "Sim MFP C300" },
            { "ms-wc3", "9233", "Admin", "Sim MFP C200" }, { "ms-refuse", "9234", "Wrong", "Sim MFP C300" }, { "ms-dead", "9235", "Admin", "Sim MFP C300" },
            { "ms-sf", "9236", "Secret", "Sim Printer P100" } };
        readonly WorkbenchFixture workbench;
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own uniquely named
        /// folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "multiset-" + Guid.NewGuid().ToString("N"));

        public MultiSetTests(WorkbenchFixture workbench)
        {
            this.workbench = workbench;
            Directory.CreateDirectory(folder);
            List<string> ids = new List<string>();
            for (int i = 0; i < devices.GetLength(0); i++)
            {
                // The devices stay in the memory database from one test to the next, so a device
                // is added only when it has no IP_ADDRESS yet.
                if (DeviceInfoMemoryDB.GetPropertyByColumnName(devices[i, 0], "IP_ADDRESS") == null)
                    DeviceInfoMemoryDB.AddDevice(devices[i, 0], "address=127.0.0.1; port=" + devices[i, 1] + "; user=Admin; password=" + devices[i, 2]
                        + "; displayName=" + devices[i, 0].ToUpper() + "; model=" + devices[i, 3]);
                ids.Add(devices[i, 0]);
            }
            // the devices' accounts in the open workspace, whatever earlier tests opened
            AccountInfo.Instance.SetManaged(ids, true);
            // The poll loads the accounts and counters of every device before a test reads them.
            AccountPolling.RefreshDevices(ids, AccountPolling.AccountPollingProperties.All);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
            // Timers whose window never appeared are disposed here, so they cannot answer a window
            // of the next test.
            timers.ForEach(timer => timer.Dispose());
            timers.Clear();
            // Cleanup runs first and only the first failure is rethrown; the list is cleared
            // before the throw, so the next test starts empty.
            Exception failure = failures.FirstOrDefault();
            failures.Clear();
            if (failure != null)
                throw failure;
        }

        /// <summary>Once a window of the type shows that which takes, runs the action on it from its own messages.</summary>
        static void On<T>(Func<T, bool> which, Action<T> action) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, so it only fires while messages are
            // pumped, for example inside a modal dialog's loop or PumpUntil.
            Timer timer = new Timer { Interval = 100 };
            timers.Add(timer);
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && which(f));
                if (form == null)
                    return;
                // The timer is disposed as soon as a matching window is found, so each On call
                // answers exactly one window.
                timer.Dispose();
                // The tick handler returns before the action runs, so the action can itself click
                // buttons that open further modal windows.
                form.BeginInvoke((MethodInvoker)delegate
                {
                    try
                    {
                        action(form);
                    }
                    catch (Exception ex)
                    {
                        // a failed answer closes its window, so that the command returns and the test fails
                        failures.Add(ex);
                        form.Close();
                    }
                });
            };
            timer.Start();
        }

        /// <summary>
        /// The lists are static because On is static and its callbacks have no test instance.
        /// Dispose empties them after each test.
        /// </summary>
        static readonly List<Exception> failures = new List<Exception>();
        // the answers of a test that its windows did not take end with it
        static readonly List<Timer> timers = new List<Timer>();

        /// <summary>Shows the whole accounting devices view (no quick view) with the devices' rows as polled now.</summary>
        AccountingDevicesManagerView ShowDevices()
        {
            // Single throws unless the workbench holds exactly one view of this type.
            AccountingDevicesManagerView view = workbench.Form.ManagerViews.OfType<AccountingDevicesManagerView>().Single();
            workbench.Show(view);
            view.Select(null);
            System.Diagnostics.Stopwatch settle = System.Diagnostics.Stopwatch.StartNew();
            // Messages are pumped for about a second so pending UI work can finish before Reload
            // fetches the rows.
            WorkbenchFixture.PumpUntil(() => settle.ElapsedMilliseconds > 1000);
            view.Reload();
            return view;
        }

        static T Field<T>(object owner, string name)
        {
            // Reads a private instance field by name. If no such field exists, GetField returns
            // null and the GetValue call throws.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Closes the copy's progress window once its work is over; its lines are kept in lines.</summary>
        static void CloseWhenFinished(List<string> lines, string caption = "Multi-Set")
        {
            // Waits until the window's private finished flag is set and its caption matches, so a
            // window that is still working or has another caption is left open.
            On<LoadingWindow>(w => Field<bool>(w, "finished") && w.Text == caption, w =>
            {
                // The cells of each row in details are joined with " | ", which gives the "device
                // | step | result | message" lines the tests compare against.
                lines.AddRange(Field<ListView>(w, "details").Items.Cast<ListViewItem>().Select(i => string.Join(" | ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
                w.Close();
            });
        }

        static XElement Device(int port)
        {
            // The state file is read again on every call, so it shows what the last copy wrote.
            // Single throws if no device, or more than one device, has the port.
            return XDocument.Load(Environment.GetEnvironmentVariable("DEVICESERVICE_STATE")).Root.Elements("device").Single(d => (string)d.Attribute("port") == port.ToString());
        }

        static string[] AccountIds(int port)
        {
            // The IDs are sorted so the comparison does not depend on the order of accounts on the
            // device.
            return Device(port).Elements("account").Select(a => (string)a.Element("account_id")).OrderBy(id => id).ToArray();
        }

        [Fact]
        public void TheAccountListOfADeviceIsAddedToTheCheckedDevicesAndTheDevicesThatFailAreReported()
        {
            AccountingDevicesManagerView view = ShowDevices();
            view.SetSelectedItems(new List<string> { "ms-src", "ms-add" });
            List<string> lines = new List<string>();
            // The first login window that appears is closed without an answer.
            On<LoginDialog>(d => true, d => d.Close());
            CloseWhenFinished(lines);
            On<MultiSetForm>(f => true, f =>
            {
                // The form opens with the account list copier chosen and the first device as the
                // source.
                Assert.Equal(LocalizeManager.GetLocalized("AccountList"), Dialogs.Find<ComboBox>(f, "copiers").Text);
                Assert.StartsWith("MS-SRC", Dialogs.Find<ComboBox>(f, "sourceDevice").Text);
                CheckedListBox destinations = Dialogs.Find<CheckedListBox>(f, "destinations");
                for (int i = 0; i < destinations.Items.Count; i++)
                    destinations.SetItemChecked(i, new[] { "MS-ADD", "MS-REFUSE", "MS-DEAD" }.Any(destinations.Items[i].ToString().StartsWith));
                Dialogs.Find<Button>(f, "copy").PerformClick();
                // Closing the form after the copy click lets MultiSetCommand.Run return.
                f.Close();
            });
            new MultiSetCommand().Run();

            Assert.Equal(new[] { "8001", "8002" }, AccountIds(9231));
            // The device keeps its own account 8001 named "Old": adding 8001 ends with the
            // already-present message instead of overwriting it.
            Assert.Equal("Old", (string)Device(9231).Elements("account").First().Element("name"));
            Assert.Contains(lines, l => l.StartsWith("MS-ADD | " + string.Format(LocalizeManager.GetLocalized("mes_adding_account_id"), "8001")) && l.EndsWith(LocalizeManager.GetLocalized("exc_already_account")));
            Assert.Contains("MS-REFUSE | " + LocalizeManager.GetLocalized("connectingToDevice") + " | Failed | " + LocalizeManager.GetLocalized("authenticationError"), lines);
            Assert.Contains("MS-DEAD | " + LocalizeManager.GetLocalized("connectingToDevice") + " | Failed | " + LocalizeManager.GetLocalized("deviceStatusErrorConnectionFailed"), lines);
            // The device with the wrong password must have received no accounts.
            Assert.Empty(Device(9234).Elements("account"));
            // The new account also appears among the device's counters in the memory database.
            Assert.Contains("8002", AccountInfoMemoryDB.GetDeviceCounters("ms-add").Rows.Cast<DataRow>().Select(r => (string)r["ACCOUNT_ID"]));
        }

        [Fact]
        public void TheListSavedAsXmlAndCsvLoadsBackAndReplacesADevicesList()
        {
            // The source's list is saved to XML and to CSV. The XML then replaces a device's list,
            // and the CSV converted to XML must match the first XML.
            string xml = Path.Combine(folder, "accounts.xml"), csv = Path.Combine(folder, "accounts.csv"), again = Path.Combine(folder, "again.xml");
            foreach (string file in new[] { xml, csv })
            {
                AccountListCopier toFile = new AccountListCopier();
                toFile.SetSourceDevice("ms-src");
                toFile.SetDestinationFile(file);
                CloseWhenFinished(new List<string>());
                toFile.Copy();
            }
            string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            // Line one of the CSV is the header. The first data row starts with ID, name,
            // sub-name, the restriction "1(300)" and an empty field, all joined by the culture's
            // list separator.
            Assert.StartsWith(string.Join(separator, "8001", "Sales", "North", "1(300)", ""), File.ReadAllLines(csv)[1]);

            AccountListCopier fromXml = new AccountListCopier();
            fromXml.SetSourceFile(xml);
            fromXml.SetDestinationType("Sim MFP C300");
            fromXml.SetDestinationDevices(new[] { "ms-replace" });
            // The previous accounts are deleted first, so the device ends with exactly the copied
            // accounts plus the one added in the editor.
            fromXml.DeletePreviousSettings = true;
            On<DeviceAccounts>(d => true, d =>
            {
                Dialogs.Find<DataGridView>(d, "grid").Rows.Add("8003", "Visitors", "Lobby");
                Dialogs.Find<Button>(d, "ok").PerformClick();
            });
            // ViewAndEdit shows the editor, where the On handler above adds row 8003 and clicks
            // OK.
            fromXml.ViewAndEdit();
            CloseWhenFinished(new List<string>());
            fromXml.Copy();
            Assert.Equal(new[] { "8001", "8002", "8003" }, AccountIds(9232));
            XElement sales = Device(9232).Elements("account").First();
            Assert.Equal("North", (string)sales.Element("sub_name"));
            // The restriction "1(300)" is written as a PrinterTotal limit of 300 with mode 1.
            Assert.Equal("300", (string)sales.Elements("limit").Single(l => (string)l.Attribute("item") == "PrinterTotal" && (string)l.Attribute("mode") == "1"));

            AccountListCopier fromCsv = new AccountListCopier();
            fromCsv.SetSourceFile(csv);
            fromCsv.SetDestinationFile(again);
            CloseWhenFinished(new List<string>());
            fromCsv.Copy();
            // The root elements are compared as text, so the CSV round trip must give the same
            // XML.
            Assert.Equal(XDocument.Load(xml).Root.ToString(), XDocument.Load(again).Root.ToString());
        }

        [Fact]
        public void AnAccountAddedInTheEditorIsSavedToCsvAndReadBackWithEveryOther()
        {
            string csv = Path.Combine(folder, "edited.csv"), again = Path.Combine(folder, "edited.xml");
            AccountListCopier toCsv = new AccountListCopier();
            toCsv.SetSourceDevice("ms-src");
            On<DeviceAccounts>(d => true, d =>
            {
                // The row is inserted at index 0, before the source's accounts. The file read back
                // still lists the IDs as 8000, 8001, 8002.
                Dialogs.Find<DataGridView>(d, "grid").Rows.Insert(0, "8000", "Finance", "HQ");
                Dialogs.Find<Button>(d, "ok").PerformClick();
            });
            toCsv.ViewAndEdit();
            // The destination is set after editing, and the edited list is what the copy writes.
            toCsv.SetDestinationFile(csv);
            CloseWhenFinished(new List<string>());
            toCsv.Copy();

            AccountListCopier fromCsv = new AccountListCopier();
            fromCsv.SetSourceFile(csv);
            fromCsv.SetDestinationFile(again);
            CloseWhenFinished(new List<string>());
            fromCsv.Copy();
            Assert.Equal(new[] { "8000", "8001", "8002" }, XDocument.Load(again).Root.Elements("AccountValue").Select(a => (string)a.Element("AccountID").Attribute("value")));
        }

        [Fact]
        public void NewOpensAnEmptyListAndDefaultSettingsToEditAndCopyInBothCopiers()
        {
            string list = Path.Combine(folder, "new-list.xml"), settings = Path.Combine(folder, "new-settings.xml");
            List<string> shown = new List<string>();
            // The inner answers are set up inside this action, so they only start watching once
            // the multi-set form is showing.
            On<MultiSetForm>(f => true, f =>
            {
                ComboBox copiers = Dialogs.Find<ComboBox>(f, "copiers");
                CheckedListBox destinations = Dialogs.Find<CheckedListBox>(f, "destinations");
                On<DeviceAccounts>(d => true, d =>
                {
                    DataGridView grid = Dialogs.Find<DataGridView>(d, "grid");
                    // The new-row placeholder is not counted, so an empty list gives "0 accounts".
                    shown.Add(grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow) + " accounts");
                    grid.Rows.Add("8100", "New", "");
                    Dialogs.Find<Button>(d, "ok").PerformClick();
                });
                On<DeviceAccountingSettingsForm>(d => true, d =>
                {
                    shown.Add("error report " + Dialogs.Find<NumericUpDown>(d, "ErrorReport").Value);
                    Dialogs.Find<NumericUpDown>(d, "ErrorReport").Value = 1;
                    Dialogs.Find<Button>(d, "ok").PerformClick();
                });
                foreach (string file in new[] { list, settings })
                {
                    // The copier is chosen by its localized text: the list file uses the account
                    // list copier and the settings file uses the settings copier.
                    copiers.SelectedItem = copiers.Items.Cast<object>().Single(c => c.ToString() == LocalizeManager.GetLocalized(file == list ? "AccountList" : "DeviceAccountingSettings"));
                    Dialogs.Find<RadioButton>(f, "fromNew").Checked = true;
                    for (int i = 0; i < destinations.Items.Count; i++)
                        destinations.SetItemChecked(i, false);
                    Dialogs.Find<CheckBox>(f, "toFile").Checked = true;
                    Dialogs.Find<TextBox>(f, "destinationFile").Text = file;
                    Dialogs.Find<Button>(f, "viewAndEdit").PerformClick();
                    // A new closer is set up for each copy, because each On answers only one
                    // window.
                    CloseWhenFinished(new List<string>());
                    Dialogs.Find<Button>(f, "copy").PerformClick();
                }
                f.Close();
            });
            new MultiSetCommand().Run();

            // The editors opened under "New" showed no accounts and an error report of 0, and the
            // copies saved the edited values.
            Assert.Equal(new[] { "0 accounts", "error report 0" }, shown);
            Assert.Equal("8100", (string)XDocument.Load(list).Root.Element("AccountValue").Element("AccountID").Attribute("value"));
            Assert.Equal("1", (string)XDocument.Load(settings).Root.Element("ErrorReport").Attribute("value"));
        }

        [Fact]
        public void SettingsCopiedFromAPolledDeviceCarryItsMediaLists()
        {
            string deviceId = Dialogs.Managed(9201);
            // media lists of an earlier poll, longer than the device's now
            ObjectE stored = new ObjectE(deviceId) { TableName = AccountInfoDBConstant.TBL_ACC_DEVICE };
            // Three media rows with IDs "000" to "002" are stored, more than the device reports
            // now.
            for (int i = 0; i < 3; i++)
            {
                ObjectE media = new ObjectE(deviceId, i.ToString("D3")) { TableName = AccountInfoDBConstant.TBL_ACC_MEDIA };
                media.Properties.Add("MEDIA_TYPE", "OldType" + i);
                media.Properties.Add("PAPER_SIZE", "OldSize" + i);
                stored.InnerObjects.Add(media);
            }
            AccountInfoMemoryDB.InsertUpdateAccountingEntry(deviceId, stored, true);
            // The refresh polls the device again after the old rows were stored.
            AccountPolling.RefreshDevices(new List<string> { deviceId }, AccountPolling.AccountPollingProperties.All);
            // The copier is built from the add-in tree and found by its Name.
            AccountBaseCopier copier = AddInTree.BuildItems<AccountBaseCopier>(MultiSetForm.CopiersPath, null).Single(c => c.Name == "DeviceAccountingSettings");
            copier.SetSourceDevice(deviceId);
            copier.SetDestinationType("Sim Printer P100");
            string[] shown = null;
            On<DeviceAccountingSettingsForm>(f => true, f =>
            {
                shown = new[] { "MediaType", "MediaSize" }.Select(name => Dialogs.Find<TextBox>(f, name).Text).ToArray();
                f.Close();
            });
            copier.ViewAndEdit();

            // The editor shows the media type and sizes the device reports now, not the three
            // stored rows.
            Assert.Equal(new[] { "Plain", "A4, Letter" }, shown);
        }

        [Fact]
        public void AccountingSettingsOfAWc3DeviceAreEditedAndNarrowedForAnSfPrinter()
        {
            string xml = Path.Combine(folder, "settings.xml");
            AccountBaseCopier copier = AddInTree.BuildItems<AccountBaseCopier>(MultiSetForm.CopiersPath, null).Single(c => c.Name == "DeviceAccountingSettings");
            copier.SetSourceDevice("ms-wc3");
            copier.SetDestinationType("Sim Printer P100");
            copier.SetDestinationDevices(new[] { "ms-sf" });
            copier.SetDestinationFile(xml);
            On<DeviceAccountingSettingsForm>(f => true, f =>
            {
                // For this destination type the main account mode field is shown disabled.
                Assert.False(Dialogs.Find<NumericUpDown>(f, "AccountModeMain").Enabled);
                Dialogs.Find<NumericUpDown>(f, "ErrorCancel").Value = 1;
                Dialogs.Find<Button>(f, "ok").PerformClick();
            });
            copier.ViewAndEdit();
            List<string> lines = new List<string>();
            CloseWhenFinished(lines);
            copier.Copy();

            XElement accounting = Device(9236).Element("accounting");
            // Names and expected values are matched by position; error_cancel is 1 because it was
            // set in the editor.
            Assert.Equal(new[] { "0", "2", "2", "1", "1", "1", "1" }, new[] { "account_mode_main", "management_type", "account_mode", "error_report", "error_cancel", "print_permission", "balance_pattern" }
                .Select(name => (string)accounting.Element(name)));
            // The same settings are also saved to the file, where AccountMode is 2.
            Assert.Equal("2", (string)XDocument.Load(xml).Root.Element("AccountMode").Attribute("value"));
            Assert.Contains("MS-SF | " + LocalizeManager.GetLocalized("dateWroteToDevice") + " | Success | ", lines);
        }

        [Fact]
        public void TheMultiSetCommandNeedsTheAccountingDevicesViewAndAConnectedSelectedDevice()
        {
            AccountingDevicesManagerView view = ShowDevices();
            Condition condition = new Condition("AccountMultiSet", new Properties { ["activeView"] = "AccountingDevices" });
            ToolStripItem item = view.Control.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Text == ResourceService.GetString("multiset_menu"));
            // Each step gives a selected device, whether the command should be valid, and the
            // action the condition should report when it is checked.
            foreach (var step in new[] { Tuple.Create("ms-src", true, ConditionFailedAction.Nothing), Tuple.Create("ms-dead", false, ConditionFailedAction.Disable) })
            {
                view.SetSelectedItems(new List<string> { step.Item1 });
                // Idle is raised so the toolbar item's enabled state can update before it is read.
                Application.RaiseIdle(EventArgs.Empty);
                Assert.Equal(step.Item2, new AccountMultiSetConditionEvaluator().IsValid(null, condition));
                Assert.Equal(step.Item3, condition.Action);
                Assert.Equal(step.Item2, item.Enabled);
            }
            // On the accounts view the command is invalid and the condition's action becomes
            // Exclude.
            workbench.Show(workbench.Form.ManagerViews.OfType<AccountsManagerView>().Single());
            Assert.False(new AccountMultiSetConditionEvaluator().IsValid(null, condition));
            Assert.Equal(ConditionFailedAction.Exclude, condition.Action);
            Assert.True(new IsDeviceModuleDisableExcludeConditionEvaluator().IsValid(null, condition));
        }

        [Theory]
        [InlineData("checksum", "wrongChecksum")]
        [InlineData("schema", "fileHasWrongFormate")]
        public void ATemplateWithAWrongChecksumOrOutsideItsSchemaIsRefused(string fault, string message)
        {
            string xml = Path.Combine(folder, fault + ".xml");
            // For the schema case the ID "12a" is not a number. For the checksum case the file is
            // changed after its checksum was added, so the two no longer match.
            File.WriteAllText(xml, "<DeviceAccountsList_v5_2><AccountValue><AccountID value=\"" + (fault == "schema" ? "12a" : "12") + "\"/><AccountName value=\"Sales\"/></AccountValue></DeviceAccountsList_v5_2>");
            CoperUtilites.AddChecksum(xml);
            if (fault == "checksum")
                File.WriteAllText(xml, File.ReadAllText(xml).Replace("Sales", "Sales2"));
            List<string> lines = new List<string>();
            // SetSourceFile shows a progress window with the localized "loading" caption, so the
            // closer watches for that caption.
            CloseWhenFinished(lines, LocalizeManager.GetLocalized("loading"));
            // A refused template makes SetSourceFile throw, and its progress window records a
            // failed validation line.
            Assert.Throws<SourceCommunicationException>(() => new AccountListCopier().SetSourceFile(xml));
            Assert.Contains(lines, l => l.StartsWith(fault + ".xml | " + LocalizeManager.GetLocalized("valideteSourceFile") + " | Failed | " + LocalizeManager.GetLocalized(message)));
        }

        [Theory]
        [InlineData("AccountName,AccountID\nSales,12\nSupport,13", null)]
        [InlineData("AccountID,AccountName\n12,Sales\nx,Support", "throws")]
        public void ACsvTemplateIsSplitByTheListSeparatorAndItsIdsMustBeNumbers(string text, string fault)
        {
            string csv = Path.Combine(folder, "template.csv");
            string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            // Commas are replaced by the culture's list separator, which parseCSV splits on.
            File.WriteAllText(csv, text.Replace(",", separator));
            if (fault != null)
                Assert.ThrowsAny<Exception>(() => new AccountListCopier().parseCSV(csv));
            else
                Assert.Equal(new[] { "Sales", "12" }, new AccountListCopier().parseCSV(csv)[1]);
        }

        [Fact]
        public void TheMappingGetsASubNameRowWhereItHasNone()
        {
            // Each inner list holds a column name followed by its values.
            List<List<string>> mapped = new AccountListCopier().GetMappedContent(new List<List<string>> { new List<string> { "AccountID", "1" }, new List<string> { "AccountName", "A" } });
            // A missing sub-name is added as the first row, with two empty entries.
            Assert.Equal(new[] { "AccountSubName", "", "" }, mapped[0]);
            // Mapping again keeps the row count at 3, so a sub-name row is added only when none is
            // present.
            Assert.Equal(3, new AccountListCopier().GetMappedContent(mapped).Count);
        }

        [Theory]
        [InlineData("AccountList", "ms-src", true)]
        [InlineData("AccountList", "ms-wc3", false)]
        [InlineData("AccountList", "ms-sf", false)]
        [InlineData("DeviceAccountingSettings", "ms-src", false)]
        [InlineData("DeviceAccountingSettings", "ms-wc3", true)]
        [InlineData("DeviceAccountingSettings", "ms-sf", true)]
        public void EachCopierTakesTheSourceDevicesOfItsGenerations(string copier, string deviceId, bool supported)
        {
            // The device's model decides the result: the account list copier takes only ms-src,
            // while the settings copier takes ms-wc3 and ms-sf.
            Assert.Equal(supported, AddInTree.BuildItems<AccountBaseCopier>(MultiSetForm.CopiersPath, null).Single(c => c.Name == copier).IsSupportedAsSourceDevice(deviceId));
        }

        [Theory]
        [InlineData("1(300)", false, "BalItem_PrinterTotal", 300, 1)]
        [InlineData("1(300)", true, "BalItem_TotalPrint", 300, 1)]
        [InlineData("250", false, "BalItem_PrinterTotal", 250, 1)]
        public void ARestrictionLimitsItsCounterOrTheTotal(string restriction, bool isTotal, string item, long limit, int mode)
        {
            // With isTotal set, the restriction "1(300)" limits the total print item instead of
            // the printer total. A plain "250" also gives mode 1.
            var value = AccountUtilites.GetAccountsValue(new Account.Data.AccountInfoData.Account { AccountID = "1", PrintTotalR = restriction }, isTotal, null);
            Assert.Equal(limit, (long)value.BalItemValue.GetType().GetField(item).GetValue(value.BalItemValue));
            // The limit field's name comes from the item's name, with "BalItem_" replaced by
            // "BalLim_".
            Assert.Equal(mode, (int)value.BalLimitValue.GetType().GetField(item.Replace("BalItem_", "BalLim_")).GetValue(value.BalLimitValue));
        }
    }
}
