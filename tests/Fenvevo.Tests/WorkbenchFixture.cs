using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Workbench;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// The workbench started once, as Program.Main starts it, on a new workspace in a temporary
    /// folder, its window shown; the tests of the collection share it, as the program has one
    /// workspace per run.
    /// </summary>
    public class WorkbenchFixture : IDisposable
    {
        readonly string workbenchFolder = Configuration.WorkspaceDirectory;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "workspace-" + Guid.NewGuid().ToString("N"));
        public readonly WorkbenchForm Form;

        public WorkbenchFixture()
        {
            Configuration.WorkspaceDirectory = Folder;
            Form = Program.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fenvevo.addin"));
            Form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            Program.Stop();
            Form.Dispose();
            Configuration.WorkspaceDirectory = workbenchFolder;
            FbConnection.ClearAllPools();
            Directory.Delete(Folder, true);
        }

        /// <summary>Shows a manager view's tab, as a click on it does.</summary>
        public void Show(IManagerView view)
        {
            TabControl tabs = (TabControl)Form.Controls.Find("ManagerViews", true).Single();
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(page => page.Tag == view);
            Application.DoEvents();
        }

        /// <summary>Runs the window's messages until the condition holds (events Invoke onto it).</summary>
        public static void PumpUntil(Func<bool> condition, int timeoutMs = 20000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < timeoutMs, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }
    }

    [CollectionDefinition("Workbench")]
    public class WorkbenchCollection : ICollectionFixture<WorkbenchFixture>
    {
    }
}
