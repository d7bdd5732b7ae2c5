using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Workbench;
using FirebirdSql.Data.FirebirdClient;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
    public class WorkbenchStartTests
    {
        [Fact]
        public void StartBuildsTheMenusFromTheAddInFileAndHandsTheActivatorsTheWindow()
        {
            string workspace = Configuration.WorkspaceDirectory;
            string folder = Path.Combine(Path.GetTempPath(), "workspace-" + Guid.NewGuid().ToString("N"));
            Configuration.WorkspaceDirectory = folder;
            WorkbenchForm form = Program.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fenvevo.addin"));
            try
            {
                string[] menuIds = AddInTree.GetCodonsAt(WorkbenchForm.MainMenuPath).Select(codon => codon.Id).ToArray();
                Assert.NotEmpty(menuIds);
                Assert.Equal(menuIds, form.MainMenu.Items.Cast<ToolStripItem>().Select(item => item.Name));
                Assert.NotEmpty(Program.Activators);
                Assert.All(Program.Activators, activator => Assert.Same(form, activator.Owner));
            }
            finally
            {
                Program.Stop();
                form.Dispose();
                Configuration.WorkspaceDirectory = workspace;
                FbConnection.ClearAllPools();
                Directory.Delete(folder, true);
            }
        }
    }
}
