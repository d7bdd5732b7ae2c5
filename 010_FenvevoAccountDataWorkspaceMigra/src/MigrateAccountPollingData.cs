/*
 * Queues the creation of ACC_POLLING_ENTRY and its primary key when upgrading a 1.0 or 1.1
 * workspace. Other versions queue nothing, and the XML step does no work.
 */
using Fenvevo.Core.Workspace.Migration;

namespace Fenvevo.Account.Data.WorkspaceMigration
{
    internal class MigrateAccountPollingData : IWSModuleMigration
    {

        #region IWSModuleMigration Members

        public void PrepareMigrationSQL(Core.Workspace.Migration.UpdateDatabase migrateDatabase, string oldVersion)
        {

            switch (oldVersion)
            {
                case "1.0":
                case "1.1":
                // In this verbatim string the doubled quotes produce "TIME", a quoted identifier,
                // so the column name is not read as the TIME keyword.
                migrateDatabase.PrepareSQL(
                   @"CREATE TABLE ACC_POLLING_ENTRY (
    DEVICE_ID       VARCHAR(64) NOT NULL,
    SCHEDULE_INDEX  INTEGER NOT NULL,
    ENABLE          INTEGER,
    MODE            INTEGER,
    MONTH_DAY       INTEGER,
    WEEK_DAY        INTEGER,
    ""TIME""          TIMESTAMP,
    WARNING_LEVEL   INTEGER
)");
                // Keying on DEVICE_ID and SCHEDULE_INDEX allows several schedule rows per device,
                // with each index used once.
                migrateDatabase.PrepareSQL (
                    "ALTER TABLE ACC_POLLING_ENTRY ADD CONSTRAINT ACC_POLLING_ENTRY_PK PRIMARY KEY (DEVICE_ID, SCHEDULE_INDEX)" 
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
