using System.ComponentModel;

namespace Fenvevo.Core.Workspace.ExtensionPoints
{
    /// <summary>
    /// Brings a feature's workspace data from an older workspace version to the current one.
    /// Registered under /Fenvevo/Workspace/Migrations.
    /// </summary>
    public interface IWSMigration : IWSFeature
    {
        /// <summary>
        /// Migrates from oldWSVersion, reporting progress on bgwImport between nStartProgress and
        /// nEndProgress.
        /// </summary>
        void MigrateWSData(string oldWSVersion, BackgroundWorker bgwImport, int nStartProgress, int nEndProgress);
    }
}
