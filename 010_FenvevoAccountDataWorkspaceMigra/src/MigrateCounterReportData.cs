/*
 * Queues the creation of ACC_REPORT_SETTINGS, keyed by REPORT_ID, when upgrading a 1.0 or 1.1
 * workspace. Any other version queues nothing, and MigrateXmlData does nothing.
 */
using Fenvevo.Core.Workspace.Migration;

namespace Fenvevo.Account.Data.WorkspaceMigration
{
    internal class MigrateCounterReportData : IWSModuleMigration
    {

        #region IWSModuleMigration Members

        public void PrepareMigrationSQL(Core.Workspace.Migration.UpdateDatabase migrateDatabase, string oldVersion)
        {

            switch (oldVersion)
            {
                case "1.0":
                case "1.1":
                // AUTOMATIC_RESET is NOT NULL with DEFAULT 0, so an insert that leaves it out
                // still succeeds with 0. TIME is quoted just as in ACC_POLLING_ENTRY.
                migrateDatabase.PrepareSQL(
                   @"CREATE TABLE ACC_REPORT_SETTINGS (
    REPORT_ID        VARCHAR(64) NOT NULL,
    REPORT_NAME      VARCHAR(128),
    LAST_REPORT      TIMESTAMP,
    REPORT_MODE      INTEGER,
    MONTH_DAY        INTEGER,
    WEEK_DAY         INTEGER,
    ""TIME""           TIMESTAMP,
    EMAIL_ADDRESSES  VARCHAR(512),
    FILE_FORMAT      INTEGER,
    EMAIL_SUBJECT    VARCHAR(128),
    AUTOMATIC_RESET  INTEGER DEFAULT 0 NOT NULL
)");
                // This follows the CREATE in the queue, so the table exists when the key is added.
                // REPORT_ID alone must then be unique across all report rows.
                migrateDatabase.PrepareSQL (
                    "ALTER TABLE ACC_REPORT_SETTINGS ADD CONSTRAINT PK_ACC_REPORT_SETTINGS PRIMARY KEY (REPORT_ID); " 
);
                break;

                default:
                    break;
            }
        }

        public void MigrateXmlData(string oldVersion)
        {
        }
        #endregion
    }

}
