using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// A file that another program wrote, made into a new workspace (registered under
    /// /Fenvevo/Workspace/FileImports).
    /// </summary>
    public interface IFileImport
    {
        /// <summary>The extension of the files it reads.</summary>
        string FileType { get; }

        void Import(string sImportFile, string sNewWSFolder, BackgroundWorker bgw, int nStartProgress, int nEndProgress);

        bool IsImportFileValid(string sImportFile);
    }

    /// <summary>
    /// Workspace menu command: a new workspace, beside the open one, from a file one of the
    /// registered IFileImports takes.
    /// </summary>
    public class ImportFromFileCommand : AbstractKMMenuCommand
    {
        const string FileImportsPath = "/Fenvevo/Workspace/FileImports";

        public override void Run()
        {
            string[] types = AddInTree.BuildItems<IFileImport>(FileImportsPath, this).Select(i => "*." + i.FileType).Distinct().ToArray();
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = LocalizeManager.GetLocalized("import_from_file");
                dialog.Filter = string.Join(";", types) + "|" + string.Join(";", types);
                if (dialog.ShowDialog(WorkbenchForm.Instance) == DialogResult.OK && ImportFile(dialog.FileName) == null)
                    MessageBox.Show(WorkbenchForm.Instance, LocalizeManager.GetLocalized("import_file_refused"), WorkbenchForm.Instance.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens a new workspace (the open one's folder, the file's name and the time) and imports
        /// the file into it with the first IFileImport that takes it; its folder, or null when
        /// none takes the file.
        /// </summary>
        public static string ImportFile(string file)
        {
            IFileImport import = AddInTree.BuildItems<IFileImport>(FileImportsPath, null).FirstOrDefault(i => i.IsImportFileValid(file));
            if (import == null)
                return null;
            string folder = Services.Configuration.Configuration.WorkspaceDirectory.TrimEnd('/', '\\') + "-"
                + System.IO.Path.GetFileNameWithoutExtension(file) + "-" + DateTime.Now.ToString("yyyyMMddHHmmss");
            WorkspaceManager.Instance.Close();
            Services.Configuration.Configuration.WorkspaceDirectory = folder;
            WorkspaceManager.Instance.Open();
            BackgroundWorker progress = new BackgroundWorker();
            progress.WorkerReportsProgress = true;
            import.Import(file, folder, progress, 0, 100);
            return folder;
        }
    }
}
