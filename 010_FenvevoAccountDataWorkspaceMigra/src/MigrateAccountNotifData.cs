/*
 * Queues the creation of ACC_NOTIF_SETTINGS when upgrading a 1.0 or 1.1 workspace. Any other
 * version queues nothing, and MigrateXmlData does no work.
 */
using Fenvevo.Core.Workspace.Migration;

namespace Fenvevo.Account.Data.WorkspaceMigration
{
    internal class MigrateAccountNotifData : IWSModuleMigration
    {

        #region IWSModuleMigration Members

        public void PrepareMigrationSQL(Core.Workspace.Migration.UpdateDatabase migrateDatabase, string oldVersion)
        {

            switch (oldVersion)
            {
                case "1.0":
                case "1.1":
                // No primary key is queued for this table, so more than one row may share a
                // DEVICE_ID.
                migrateDatabase.PrepareSQL(
                   @"CREATE TABLE ACC_NOTIF_SETTINGS (
                 DEVICE_ID varchar(64) NOT NULL,
                TYPE integer,
                EMAIL_1 varchar(64),
                EMAIL_2 varchar(64),
                EMAIL_3 varchar(64),
                MONITORED_STATUS integer
)");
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
