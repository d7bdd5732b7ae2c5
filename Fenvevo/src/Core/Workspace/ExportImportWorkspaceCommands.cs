using System.IO;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// Workspace menu command: exports the workspace's data into a folder, named by the list file
    /// (Workspace.xml) the user saves there.
    /// </summary>
    public class ExportWorkspaceCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = "Export Workspace";
                dialog.FileName = WorkspaceManager.ExportListFileName;
                dialog.Filter = "Workspace export|" + WorkspaceManager.ExportListFileName;
                if (dialog.ShowDialog(WorkbenchForm.Instance) == DialogResult.OK)
                    WorkspaceManager.Instance.Export(Path.GetDirectoryName(dialog.FileName));
            }
        }
    }

    /// <summary>Workspace menu command: imports an exported workspace, chosen by its list file.</summary>
    public class ImportWorkspaceCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Import Workspace";
                dialog.Filter = "Workspace export|" + WorkspaceManager.ExportListFileName;
                if (dialog.ShowDialog(WorkbenchForm.Instance) == DialogResult.OK)
                    WorkspaceManager.Instance.Import(Path.GetDirectoryName(dialog.FileName));
            }
        }
    }
}
