/*
 * Upgrades the account tables of an older workspace and reports progress through a
 * BackgroundWorker. MigrateWSData creates the four module migrators and has each queue its SQL on
 * one shared UpdateDatabase. It then runs that batch once and calls each module's XML step in the
 * same order. Progress climbs from nStartProgress in equal steps: one per module in each phase,
 * plus two after the SQL run.
 */
using System.ComponentModel;
using Fenvevo.Core.Workspace;
using Fenvevo.Core.Workspace.Migration;
using Fenvevo.Core.Workspace.ExtensionPoints;
using System;

namespace Fenvevo.Account.Data.WorkspaceMigration
{
    public class AccountWSMigration : IWSMigration, IWSFeature
    {
        private string featureName;

        #region IWorkspaceFeature Members

        public string FeatureName
        {
            get
            {
                return this.featureName;
            }
            set
            {
                featureName = value;
            }
        }

        #endregion

        #region IWSMigration Members

        public void MigrateWSData(string oldWSVersion, BackgroundWorker bgwImport, int nStartProgress, int nEndProgress)
        {
            // A 1.5 workspace returns before any work is done, so no progress is reported for it.
            if (oldWSVersion == "1.5")
            {
                return;
            }


            UpdateDatabase migrateDatabase = new UpdateDatabase();

            IWSModuleMigration[] migrateModules = {
                                                        new MigrateAccountInfoData(), 
                                                        new MigrateAccountPollingData(), 
                                                        new MigrateAccountNotifData(), 
                                                        new MigrateCounterReportData()
                                                    };

            // The sum counts ten steps: four per phase over two phases, plus two. With a start of
            // 0 and an end of 100 the step is 10. With an end of 55, integer division gives 5, so
            // progress stops at 50 and never passes nEndProgress.
            int progress = (nEndProgress - nStartProgress) / (migrateModules.Length * 2 + 2);

            int currentProgress = nStartProgress;

            try
            {
                for (int index = 0; index < migrateModules.Length; index++)
                {
                    IWSModuleMigration migrateModule = migrateModules[index];
                    migrateModule.PrepareMigrationSQL(migrateDatabase, oldWSVersion);
                    currentProgress += progress;
                    bgwImport.ReportProgress(currentProgress);
                }
                // Runs every queued statement in the order it was queued. This happens before any
                // module's MigrateXmlData is called.
                migrateDatabase.RunSQL();

                currentProgress += progress;
                bgwImport.ReportProgress(currentProgress);

                // This second report fills the other extra step that the divisor allows for.
                currentProgress += progress;
                bgwImport.ReportProgress(currentProgress);
                for (int index = 0; index < migrateModules.Length; index++)
                {
                    IWSModuleMigration migrateModule = migrateModules[index];
                    migrateModule.MigrateXmlData(oldWSVersion);
                    currentProgress += progress;
                    bgwImport.ReportProgress(currentProgress);
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        #endregion

    }


}
