/*
 * Drives the Accounts view's account-devices, new-account and copy-account commands on two devices
 * registered on ports 9216 and 9217. It checks both the dialogs' grids and the XML state file the
 * device service writes. The dialogs are modal, so a test arms a WinForms timer with When or
 * Answer before it runs a command. The timer then finds the form among Application.OpenForms and
 * acts on it from inside the modal loop. Private controls are reached by reflection through Field,
 * and the export and checker tests call the library directly without any dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Fenvevo.Account.Applications.AccountDevices;
using Fenvevo.Account.Applications.AccountDevices.Gui;
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Account.Applications.AccountInfo.AddRemove;
using Fenvevo.Account.Applications.AccountInfoExport;
using Fenvevo.Account.Controllers.AccountController;
using Fenvevo.Account.Controllers.AccountController.ModelHandling;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonDeviceProperties.CharSets;
using Fenvevo.Device.Data.DeviceInfoData;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// The account devices dialog (part 001) and the new account dialog (part 002) as the Accounts
    /// view's commands open them, on the devices 9216 and 9217 (SF) of the device stand-in that
    /// tests/run.sh starts (its state file DEVICESERVICE_STATE); the dialogs are answered from a
    /// timer, as a user would.
    /// </summary>
    [Collection("Workbench")]
    public class AccountDevicesTests
    {
        /// <summary>
        /// Device ids used as keys in the in-memory device list; their ports, 9216 and 9217, are
        /// what OnDevice looks up in the state file.
        /// </summary>
        const string Mfp = "acc-9216", Sf = "acc-9217";
        readonly WorkbenchFixture workbench;
        readonly AccountsManagerView accounts;

        public AccountDevicesTests(WorkbenchFixture workbench)
        {
            this.workbench = workbench;
            accounts = workbench.Form.ManagerViews.OfType<AccountsManagerView>().Single();
            // xUnit builds this class anew for each test, so this guard adds and polls the two
            // devices only while the shared device list lacks the first one. That poll fills the
            // counters the grid assertions expect, for example 100 and 50 prints for account 6001.
            if (DeviceInfoMemoryDB.GetPropertyByColumnName(Mfp, "IP_ADDRESS") == null)
            {
                DeviceInfoMemoryDB.AddDevice(Mfp, "address=127.0.0.1; port=9216; user=Admin; password=Admin; displayName=Front MFP; hostName=front; model=Sim MFP C300; supportFax=yes");
                DeviceInfoMemoryDB.AddDevice(Sf, "address=127.0.0.1; port=9217; user=Admin; password=Secret; displayName=Back Printer; hostName=back; model=Sim Printer P100; supportFax=no");
                AccountInfo.Instance.SetManaged(new List<string> { Mfp, Sf }, true);
                AccountPolling.RefreshDevices(new List<string> { Mfp, Sf }, AccountPolling.AccountPollingProperties.All);
            }
            // Brings the Accounts view forward; InAccountDevices and the copy test set its
            // selection before running a command.
            workbench.Show(accounts);
        }

        static T Field<T>(object owner, string name)
        {
            // Reads a private instance field by name; a missing field gives a
            // NullReferenceException on GetValue, and a field of another type gives an
            // InvalidCastException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Once a form of the type shows (a modal one included), runs the action on it from the window's messages.</summary>
        static void When<T>(Action<T> action, Func<T, bool> which = null) where T : Form
        {
            // A WinForms timer ticks on the UI thread's message loop, including the nested loop a
            // modal ShowDialog runs, so the tick reaches the dialog while the command that opened
            // it is still blocked.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
                if (form == null)
                    return;
                // Disposed before the action runs, so only the first matching form is handled even
                // if the action opens further forms of the same type.
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        /// <summary>Clicks the button of the next message box.</summary>
        static void Answer(string button)
        {
            // Ampersands are removed because mnemonic markers such as &Yes would otherwise fail
            // the text match; the type-name filter keeps other visible forms from being taken for
            // the message box.
            When<Form>(box => box.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == button).PerformClick(), f => f.GetType().Name == "MessageBoxForm");
        }

        /// <summary>Opens the account devices dialog of the account, as its command does from the Accounts view, and runs the steps in it.</summary>
        void InAccountDevices(string accountId, Action<AccountDevices, DataGridView> steps)
        {
            // AccountDevicesCommand is run with no argument, so the account it opens is taken from
            // this selection, which must be set before Run.
            accounts.SetSelectedItems(new List<string> { accountId });
            // An exception thrown in the timer callback would surface in the message loop rather
            // than here, so it is stored and rethrown, wrapped, after Run returns.
            Exception failure = null;
            When<AccountDevices>(dialog =>
            {
                try
                {
                    steps(dialog, Field<DataGridView>(dialog, "dataGridViewDevices"));
                }
                catch (Exception e)
                {
                    failure = e;
                }
                // Closing in every case ends the modal loop; without it a failed step would leave
                // Run blocked forever.
                dialog.Close();
            });
            new AccountDevicesCommand().Run();
            if (failure != null)
                throw new Exception("in the dialog", failure);
        }

        /// <summary>
        /// Convert.ToString turns null or DBNull cells into empty strings, so the arrays can be
        /// compared as text, e.g. a counter of 150 becomes "150".
        /// </summary>
        static string[] Rows(DataGridView grid, string column)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(row => Convert.ToString(row.Cells[column].Value)).ToArray();
        }

        [Fact]
        public void TheDialogListsTheAccountsDevicesUnderATotalRowAndItsFilterKeepsTheSelection()
        {
            InAccountDevices("6001", (dialog, grid) =>
            {
                // Row 0 is the total row: its 150 is the sum of the two devices' 100 and 50
                // prints.
                Assert.Equal(new[] { "Total", "Front MFP", "Back Printer" }, Rows(grid, "DISPLAY_NAME"));
                Assert.Equal(new[] { "150", "100", "50" }, Rows(grid, "PRINT_TOTAL"));
                // Both device rows are selected so the filter change below can be checked for
                // keeping the selection.
                grid.Rows[1].Selected = grid.Rows[2].Selected = true;

                // Changing the filter choice must keep the device rows selected, while the total
                // row stays unselected.
                Field<ToolStripComboBox>(dialog, "tSCBFilter").SelectedIndex = 3;
                Assert.Equal(new[] { false, true, true }, grid.Rows.Cast<DataGridViewRow>().Select(row => row.Selected));
                // Typing the filter value narrows the grid, and the total is recomputed from the
                // visible rows only, 50 instead of 150.
                Field<ToolStripTextBox>(dialog, "tSTBFilterValue").Text = "back";

                Assert.Equal(new[] { "Total", "Back Printer" }, Rows(grid, "DISPLAY_NAME"));
                Assert.Equal(new[] { "50", "50" }, Rows(grid, "PRINT_TOTAL"));
                // The label counts only device rows that are still shown: Back Printer remains
                // selected, one of one.
                Assert.Equal("1 of 1 devices selected", Field<Label>(dialog, "lblAccountsAllowed").Text);
                // With this filter choice and the value "back" no device matches, and the total
                // row goes too instead of showing zero.
                Field<ToolStripComboBox>(dialog, "tSCBFilter").SelectedIndex = 4;
                Assert.Empty(Rows(grid, "DISPLAY_NAME"));
            });
        }

        /// <summary>The account's element on the simulated device of the port, null where it has none.</summary>
        static XElement OnDevice(int port, string accountId)
        {
            // The file is loaded again on each call so it reflects what the device service wrote
            // after the dialog's actions; Single throws if the port has no device element or more
            // than one.
            return XDocument.Load(Environment.GetEnvironmentVariable("DEVICESERVICE_STATE")).Root.Elements("device")
                .Single(d => (string)d.Attribute("port") == port.ToString()).Elements("account").SingleOrDefault(a => (string)a.Element("account_id") == accountId);
        }

        [Fact]
        public void AddDevicesWritesTheAccountToTheCheckedDeviceAndThePollShowsIt()
        {
            InAccountDevices("6003", (dialog, grid) =>
            {
                // Account 6003 starts only on the front device, so the add dialog lists just the
                // other managed device.
                Assert.Equal(new[] { "Total", "Front MFP" }, Rows(grid, "DISPLAY_NAME"));
                // A fresh timer is needed here because the AccountDevices timer disposed itself
                // before running these steps.
                When<AddDevices>(add =>
                {
                    ListView devices = Field<ListView>(add, "listViewDevices");
                    Assert.Equal(new[] { "Back Printer" }, devices.Items.Cast<ListViewItem>().Select(item => item.Text));
                    devices.Items[0].Checked = true;
                    add.AcceptButton.PerformClick();
                });

                // AddDevices opens modally from this click, which is why its answer had to be
                // armed first.
                Field<ToolStripButton>(dialog, "tSBAddDev").PerformClick();

                // The grid gains the new row only after the write and refresh finish, so messages
                // are pumped until there are three rows rather than asserting at once.
                WorkbenchFixture.PumpUntil(() => grid.Rows.Count == 3);
                Assert.Equal(new[] { "Total", "Front MFP", "Back Printer" }, Rows(grid, "DISPLAY_NAME"));
            });
            Assert.Equal("Added", (string)OnDevice(9217, "6003").Element("name"));
        }

        [Fact]
        public void RemoveTakesTheAccountOffTheSelectedDeviceAfterTheConfirmation()
        {
            InAccountDevices("6004", (dialog, grid) =>
            {
                // Drops any selection made when the grid loaded, so only the back device's row is
                // acted on.
                grid.ClearSelection();
                grid.Rows[2].Selected = true;
                // Armed before the click because the confirmation box is modal and blocks
                // PerformClick until it is answered.
                Answer("Yes");

                Field<ToolStripButton>(dialog, "tSBRemDev").PerformClick();

                WorkbenchFixture.PumpUntil(() => grid.Rows.Count == 2);
                Assert.Equal(new[] { "Total", "Front MFP" }, Rows(grid, "DISPLAY_NAME"));
            });
            // Removal is per device: the front device still holds account 6004.
            Assert.Null(OnDevice(9217, "6004"));
            Assert.NotNull(OnDevice(9216, "6004"));
        }

        [Fact]
        public void ResetSetsTheAccountsCountersOnTheSelectedDeviceToZero()
        {
            InAccountDevices("6005", (dialog, grid) =>
            {
                // With the account on one device, the total row equals that device's row, 70 each.
                Assert.Equal(new[] { "70", "70" }, Rows(grid, "PRINT_TOTAL"));
                grid.Rows[1].Selected = true;
                Answer("Yes");

                Field<ToolStripMenuItem>(dialog, "tSMIResCoun").PerformClick();

                // Both the device row and the total fall to zero once the reset reaches the device
                // and the grid reloads.
                WorkbenchFixture.PumpUntil(() => Rows(grid, "PRINT_TOTAL").SequenceEqual(new[] { "0", "0" }));
                Assert.Equal(new[] { "0", "0" }, Rows(grid, "SCAN_TOTAL"));
            });
            // On the device the reset shows as the account keeping no counter elements.
            Assert.Empty(OnDevice(9216, "6005").Elements("counter"));
        }

        [Fact]
        public void ExportWritesTheMergedDataEachDevicesCountersAndTheDriversAccountList()
        {
            // Output goes under the fixture's folder so the working directory is left untouched.
            string folder = Path.Combine(workbench.Folder, "export");
            Directory.CreateDirectory(folder);
            List<string> devices = new List<string> { Mfp, Sf };

            Export.ExportAccountingInformationWithProgressBar(devices, "6001", false, Path.Combine(folder, "merged.csv"), Export.AccountingDataExportType.ExportMergedAccountingData);
            Export.ExportAccountingInformationWithProgressBar(devices, "6001", true, Path.Combine(folder, "all.xml"), Export.AccountingDataExportType.ExportAllAccoutningDatas);
            Export.ExportAccountIDListInKXDriverFormatWithProgressBar(new Dictionary<string, string> { { "6001", "Sales, North" } }, Path.Combine(folder, "list.csv"));

            string[] merged = File.ReadAllLines(Path.Combine(folder, "merged.csv"));
            Assert.Equal(2, merged.Length);
            // Header and data row are paired by position; splitting on plain commas works because
            // neither line holds a quoted comma, with Sales and North in separate columns.
            Dictionary<string, string> line = merged[0].Split(',').Zip(merged[1].Split(','), (column, value) => new { column, value }).ToDictionary(c => c.column, c => c.value);
            // The merged PRINT_TOTAL 150 is the sum of 100 and 50 over the two devices.
            Assert.Equal(new[] { "6001", "Sales", "North", "150", "20" }, new[] { "ACCOUNT_ID", "ACCOUNT_NAME", "ACCOUNT_SUBNAME", "PRINT_TOTAL", "COPY_TOTAL" }.Select(c => line[c]));
            XElement[] rows = XDocument.Load(Path.Combine(folder, "all.xml")).Root.Elements("Row").ToArray();
            // Sorting by string length puts "Front MFP:100" (13 characters) before "Back
            // Printer:50" (15) whatever row order the export used.
            Assert.Equal(new[] { "Front MFP:100", "Back Printer:50" }, rows.Select(r => r.Element("DISPLAY_NAME").Value + ":" + r.Element("PRINT_TOTAL").Value).OrderBy(r => r.Length));
            // The name containing a comma is written quoted in the driver's list.
            Assert.Equal(new[] { "6001,\"Sales, North\"" }, File.ReadAllLines(Path.Combine(folder, "list.csv")));
        }

        [Fact]
        public void NewAccountWritesTheAccountToTheManagedDevicesAndTheAccountsViewShowsIt()
        {
            // NewAccountCommand shows the dialog modally, so its answer is armed first.
            When<NewAccount>(dialog =>
            {
                Field<TextBox>(dialog, "tbAccID").Text = "6100";
                Field<TextBox>(dialog, "tbAccName").Text = "Newly";
                Field<TextBox>(dialog, "tbAccSubName").Text = "Made";
                dialog.AcceptButton.PerformClick();
            });

            new NewAccountCommand().Run();

            // Both managed devices receive the new account under the entered name.
            Assert.Equal(new[] { "Newly", "Newly" }, new[] { 9216, 9217 }.Select(port => (string)OnDevice(port, "6100").Element("name")));
            // The view's table is reloaded before querying so it includes the account just
            // written.
            accounts.Reload();
            Assert.Equal("Made", accounts.Table.Select("ACCOUNT_ID = '6100'").Single()["ACCOUNT_SUBNAME"]);
        }

        /// <summary>The alarms of the dialog's checkers beside the text box.</summary>
        static string[] Alarms(NewAccount dialog, string textBox)
        {
            // Each checker keeps its own ErrorProvider in a private field; asking every provider
            // for the text box's error gathers all checkers' messages for that box.
            FieldInfo alarms = typeof(TextBoxValueChecker).GetField("alarms", BindingFlags.NonPublic | BindingFlags.Instance);
            return Field<List<TextBoxValueChecker>>(dialog, "valCheckers").Select(checker => ((ErrorProvider)alarms.GetValue(checker)).GetError(Field<TextBox>(dialog, textBox)))
                .Where(alarm => alarm != string.Empty).ToArray();
        }

        [Fact]
        public void NewAccountRefusesOkUntilTheFieldsPassAndWarnsOfAnIdWithAnotherName()
        {
            // The dialog is constructed directly with two devices and their models, and it narrows
            // this map to the devices the account is written to.
            Dictionary<string, AccountModel> devices = new Dictionary<string, AccountModel> { { Mfp, AccountController.GetDeviceModel("Sim MFP C300") }, { Sf, AccountController.GetDeviceModel("Sim Printer P100") } };
            using (NewAccount dialog = new NewAccount(devices))
            {
                When<NewAccount>(shown =>
                {
                    // OK with every field empty must not close the dialog; each box shows its
                    // checker's alarm instead.
                    shown.AcceptButton.PerformClick();
                    Assert.Equal(new[] { "An account ID is 1 to 8 digits." }, Alarms(shown, "tbAccID"));
                    Assert.Equal(new[] { "Enter a value." }, Alarms(shown, "tbAccName"));
                    Assert.Equal(new[] { "Enter a value." }, Alarms(shown, "tbAccSubName"));
                    Field<TextBox>(shown, "tbAccID").Text = "6005";
                    Field<TextBox>(shown, "tbAccName").Text = "Design";
                    Field<TextBox>(shown, "tbAccSubName").Text = "Other";
                    shown.AcceptButton.PerformClick();
                    // Design is refused as a name another account already uses.
                    Assert.Equal(new[] { "An account with this name exists already." }, Alarms(shown, "tbAccName"));
                    Field<TextBox>(shown, "tbAccName").Text = "Other";
                    // Account 6005 already exists under another name, so a warning appears;
                    // answering No keeps the dialog open, as the None result shows.
                    Answer("No");
                    shown.AcceptButton.PerformClick();
                    Assert.Equal(DialogResult.None, shown.DialogResult);
                    Answer("Yes");
                    shown.AcceptButton.PerformClick();
                });

                // ShowDialog runs the modal loop in which the armed timer answers, and it returns
                // only after the confirmed OK.
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Empty(Alarms(dialog, "tbAccName"));
                // Confirming the warning leaves only the back device to receive the account.
                Assert.Equal(new[] { Sf }, dialog.Devices.Keys);
                Assert.Equal("6005/Other/Other", dialog.AccountContent.AccountId + "/" + dialog.AccountContent.AccountName + "/" + dialog.AccountContent.AccountSubName);
            }
        }

        [Fact]
        public void CopyAccountWritesANewIdToTheDevicesOfTheSelectedAccount()
        {
            // Copy uses the selected account 7001 and, per the assertions below, writes the new id
            // only to the back device, which holds 7001.
            accounts.SetSelectedItems(new List<string> { "7001" });
            When<NewAccount>(dialog =>
            {
                Field<TextBox>(dialog, "tbAccID").Text = "6001";
                Field<TextBox>(dialog, "tbAccName").Text = "Copied";
                Field<TextBox>(dialog, "tbAccSubName").Text = "Twin";
                dialog.AcceptButton.PerformClick();
                // 6001 already exists, so the first OK is refused and the dialog stays open for
                // another id.
                Assert.Equal(new[] { "This account ID exists already." }, Alarms(dialog, "tbAccID"));
                Field<TextBox>(dialog, "tbAccID").Text = "6300";
                dialog.AcceptButton.PerformClick();
            });

            new CopyAccountCommand().Run();

            Assert.Equal("Copied", (string)OnDevice(9217, "6300").Element("name"));
            Assert.Null(OnDevice(9216, "6300"));
        }

        /// <summary>
        /// The cases trace the limits: an id passes with 1 to 8 digits (8 passes, 9 fails), 6001
        /// fails as an existing id, 32 characters pass while 33 fail, and the existing name Sales
        /// or subname North is refused.
        /// </summary>
        [Theory]
        [InlineData("id", "12345678", true)]
        [InlineData("id", "", false)]
        [InlineData("id", "123456789", false)]
        [InlineData("id", "12a", false)]
        [InlineData("id", "6001", false)]
        [InlineData("empty", " ", false)]
        [InlineData("b1", "", true)]
        [InlineData("b1", "Name-1 (x)", true)]
        [InlineData("b1", "Ünï", false)]
        [InlineData("b1", "123456789012345678901234567890123", false)]
        [InlineData("subname", "12345678901234567890123456789012", true)]
        [InlineData("subname", "123456789012345678901234567890123", false)]
        [InlineData("name", "Sales", false)]
        [InlineData("name", "Sales 2", true)]
        [InlineData("sfsubname", "North", false)]
        [InlineData("sfsubname", "", true)]
        [InlineData("charset", "a\tb", false)]
        public void TheCheckersRules(string checker, string value, bool passes)
        {
            // A small table with the three account columns gives the table-backed checkers one
            // existing account: 6001, Sales, North.
            DataTable table = new DataTable();
            foreach (string column in new[] { "ACCOUNT_ID", "ACCOUNT_NAME", "ACCOUNT_SUBNAME" })
                table.Columns.Add(column);
            table.Rows.Add("6001", "Sales", "North");
            // Picks the checker under test by key; any key not listed falls through to the
            // character-set checker.
            TextBoxValueChecker rule = checker == "id" ? new AccountIdTextBoxValueChecker(table)
                : checker == "empty" ? new EmptyStringEditBoxChecker()
                : checker == "b1" ? new B1Cheker(32, true, null)
                : checker == "subname" ? new SubnameCheker()
                : checker == "name" ? new AccountNameTextBoxValueChecker(table)
                : checker == "sfsubname" ? new AccountSubNameTextBoxValueChecker(table)
                : (TextBoxValueChecker)new TextBoxValueCharSetChecker(CharPatterns.Default);

            Assert.Equal(passes, rule.CheckValue(value));
        }
    }
}
