/*
 * Runs a whole import of an XML accounting file through ImportFromFileCommand.ImportFile and
 * checks the result: the workspace it switches to, the message box it shows, and the devices and
 * account totals loaded into AccountInfoMemoryDB. A Windows Forms timer checks the open forms
 * every 100 ms, reads the visible message box and closes it, so the import call can return. Tests
 * that may switch the workspace restore the earlier one in finally. They close the manager, reset
 * Configuration.WorkspaceDirectory, reopen it, reset the managed state and clear the Firebird
 * pools, and only then delete the new folder.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Workspace;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>Workspace > Import from File with a KMAC.xml file (part 006), in the workbench.</summary>
    [Collection("Workbench")]
    public class KMACImportTests
    {
        [Fact]
        public void AKmacFileBecomesANewWorkspaceOfItsDevicesAccountsAndCounters()
        {
            // workspace is kept so that finally can reopen it, and message is filled in by the
            // timer once the box appears.
            string workspace = Configuration.WorkspaceDirectory, message = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // The box is matched by its type name and must be visible, so a hidden instance or
                // any other form is ignored.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (box == null)
                    return;
                // Disposing the timer stops its ticks, so only the first box found is read and
                // closed.
                timer.Dispose();
                message = Dialogs.Text(box);
                // Close is posted with BeginInvoke rather than called inside the tick, so the
                // box's own message loop ends it and ImportFile can return.
                box.BeginInvoke((MethodInvoker)box.Close);
            };
            timer.Start();
            // The path climbs five folders from the test output directory to the example file.
            // ImportFile returns the folder of the workspace it created.
            string folder = ImportFromFileCommand.ImportFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../Fenvevo/examples/KMAC.xml"));
            try
            {
                Assert.Equal(folder, Configuration.WorkspaceDirectory);
                // Carriage returns are removed so the check holds with either line ending; the
                // text must end with a colon, a newline and the model.
                Assert.EndsWith(":\nKM-1000 Copier", message.Replace("\r", ""));
                DataTable devices = AccountInfoMemoryDB.GetAccountingDevices();
                // The IDs are sorted before the comparison, so row order in the table does not
                // matter.
                Assert.Equal(new[] { "127.0.0.7/Hall Printer", "mfp-sales" }, devices.Rows.Cast<DataRow>().Select(r => (string)r["DEVICE_ID"]).OrderBy(id => id));
                Assert.Equal("Hall Printer", devices.Select("DEVICE_ID = '127.0.0.7/Hall Printer'")[0]["DISPLAY_NAME"]);
                DataRow sales = AccountInfoMemoryDB.GetAccounts().Select("ACCOUNT_ID = '1001'").Single();
                // The totals are compared as decimals (150m, 45m), so the stored values must be
                // boxed decimals, not integers.
                Assert.Equal(new object[] { "Sales", "North", 150m, 45m }, new[] { "ACCOUNT_NAME", "ACCOUNT_SUBNAME", "PRINT_TOTAL", "COPY_TOTAL" }.Select(c => sales[c]));
            }
            finally
            {
                WorkspaceManager.Instance.Close();
                Configuration.WorkspaceDirectory = workspace;
                WorkspaceManager.Instance.Open();
                AccountInfoMemoryDB.ChangeManage("none", false);
                // Pooled connections could keep the workspace's database files open, which would
                // make the Directory.Delete below fail.
                FbConnection.ClearAllPools();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AFileThatCannotBeReadThroughIsReportedToTheCaller()
        {
            string file = Path.GetTempFileName(), workspace = Configuration.WorkspaceDirectory;
            // The PRINT_TOTAL value "1,500" contains a comma, and the import is expected to fail
            // on it with a FormatException.
            File.WriteAllText(file, "<kmAccounting><device address=\"127.0.0.1\" model=\"Sim MFP C300\" name=\"Sales MFP\"><account id=\"1001\" name=\"Sales\" PRINT_TOTAL=\"1,500\" /></device></kmAccounting>");
            try
            {
                Assert.Throws<FormatException>(() => ImportFromFileCommand.ImportFile(file));
            }
            finally
            {
                // The import may switch the workspace before it throws, so the current directory
                // is read here and deleted only if it differs from the saved one.
                string folder = Configuration.WorkspaceDirectory;
                WorkspaceManager.Instance.Close();
                Configuration.WorkspaceDirectory = workspace;
                WorkspaceManager.Instance.Open();
                AccountInfoMemoryDB.ChangeManage("none", false);
                FbConnection.ClearAllPools();
                if (folder != workspace)
                    Directory.Delete(folder, true);
                File.Delete(file);
            }
        }

        [Fact]
        public void AFileOfAnotherRootIsRefused()
        {
            string file = Path.GetTempFileName();
            // The root element is not the expected one, so ImportFile must return null and leave
            // the workspace as it was.
            File.WriteAllText(file, "<accounts/>");
            string workspace = Configuration.WorkspaceDirectory;
            Assert.Null(ImportFromFileCommand.ImportFile(file));
            Assert.Equal(workspace, Configuration.WorkspaceDirectory);
            File.Delete(file);
        }
    }
}
