/*
 * Migrates host data from an older workspace version in two phases and reports progress through a
 * BackgroundWorker, spread between the given start and end values. First, each module migration
 * queues SQL on one shared UpdateDatabase, and RunSQL is then called once for the whole batch.
 * After that, each module migrates its XML data. The only module is MigrateHostData, and version
 * "1.5" returns at once without reporting any progress.
 */
using System;
using Fenvevo.Core.Workspace;
using System.ComponentModel;
using Fenvevo.Core.Workspace.Migration;
using Fenvevo.Host.Feature;
using Fenvevo.Core.Workspace.ExtensionPoints;

namespace Fenvevo.Host.Data.WorkspaceMigration
{
    public class HostWSMigration : IWSMigration
    {
        private string featureName;

        public void MigrateWSData(string oldVersion, BackgroundWorker bgwImport, int nStartProgress, int nEndProgress)
        {
            if (oldVersion == "1.5")
                return;

            UpdateDatabase updateDatabase = new UpdateDatabase();
            IWSModuleMigration[] iWSModuleMigrationFiles = { new MigrateHostData() };
            // There are two steps per module plus two for the database run and the XML start. With
            // one module, start 20 and end 60, the step is 40/4 = 10. The reports are then 30, 40,
            // 50 and 60. Integer division can stop short of the end: start 0 and end 10 give a
            // step of 2, and the last report is 8.
            int progressStep = (nEndProgress - nStartProgress) / ((iWSModuleMigrationFiles.Length * 2) + 2);
            int currentProgress = nStartProgress;
            try
            {
                // database data
                for (int i = 0; i < iWSModuleMigrationFiles.Length; i++)
                {
                    IWSModuleMigration iWSModuleMigrationfile = iWSModuleMigrationFiles[i];
                    iWSModuleMigrationfile.PrepareMigrationSQL(updateDatabase,oldVersion);
                    currentProgress += progressStep;
                    bgwImport.ReportProgress(currentProgress);
                }
                // This runs only after every module has prepared its statements, so all queued SQL
                // executes in one call.
                updateDatabase.RunSQL();
                currentProgress += progressStep;
                bgwImport.ReportProgress(currentProgress);

                // xml data
                currentProgress += progressStep;
                bgwImport.ReportProgress(currentProgress);
                for (int i = 0; i < iWSModuleMigrationFiles.Length; i++)
                {
                    IWSModuleMigration iWSModuleMigrationfile = iWSModuleMigrationFiles[i];
                    iWSModuleMigrationfile.MigrateXmlData(oldVersion);
                    currentProgress += progressStep;
                    bgwImport.ReportProgress(currentProgress);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        #region IWSFeature Members

        public string FeatureName
        {
            get
            {
                return featureName;
            }
            set
            {
                featureName = value;
            }
        }

        #endregion
    }
}
