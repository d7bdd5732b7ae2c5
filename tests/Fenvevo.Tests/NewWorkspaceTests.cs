using System;
using System.Collections.Generic;
using System.IO;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Workspace;
using FirebirdSql.Data.FirebirdClient;
using ICSharpCode.Core;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Tests on new workspaces in temporary folders of the Firebird server started by tests/run.sh,
    /// opened as the workbench opens its workspace; the first is open when a test starts.
    /// </summary>
    public abstract class NewWorkspaceTests : IDisposable
    {
        readonly string workbenchFolder = Configuration.WorkspaceDirectory;
        protected readonly List<string> folders = new List<string>();

        protected NewWorkspaceTests()
        {
            if (AddInTree.GetCodonsAt("/Fenvevo/Workspace/Migrations").Count == 0)
                AddInTree.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fenvevo.addin"));
            OpenNewWorkspace();
        }

        public virtual void Dispose()
        {
            Configuration.WorkspaceDirectory = workbenchFolder;
            FbConnection.ClearAllPools();
            foreach (string folder in folders)
                Directory.Delete(folder, true);
        }

        protected string OpenNewWorkspace()
        {
            string folder = Path.Combine(Path.GetTempPath(), "workspace-" + Guid.NewGuid().ToString("N"));
            folders.Add(folder);
            Configuration.WorkspaceDirectory = folder;
            WorkspaceManager.Instance.Open();
            return folder;
        }
    }
}
