/*
 * Queues the SQL that brings the account counter, device, restriction and media tables up to the
 * current schema, with the statements chosen by the old workspace version. For 1.0 and 1.1 it
 * creates all five tables with their keys and then adds the MANAGEMENT_TYPE column. For 1.2 to 1.4
 * it adds only that column. Any other version queues nothing. Statements only wait on the shared
 * UpdateDatabase, which runs them later in the order they were queued.
 */
using Fenvevo.Core.Workspace.Migration;

namespace Fenvevo.Account.Data.WorkspaceMigration
{
    internal class MigrateAccountInfoData : IWSModuleMigration
    {

        #region IWSModuleMigration Members

        /// <summary>
        /// Nothing runs here, because PrepareSQL only adds to the queue. Since statements run in
        /// queue order, each CREATE must come before the ALTERs that touch its table.
        /// </summary>
        public void PrepareMigrationSQL(Core.Workspace.Migration.UpdateDatabase migrateDatabase, string oldVersion)
        {
            switch (oldVersion)
            {
                case "1.0":
                case "1.1":
                    // The key is added on the next line, over DEVICE_ID and ACCOUNT_ID, which
                    // gives one counter row per account on each device.
                    migrateDatabase.PrepareSQL(
                       @"CREATE TABLE ACC_COUNTERS (
    DEVICE_ID               VARCHAR(64) NOT NULL,
    ACCOUNT_ID              VARCHAR(16) NOT NULL,
    ACCOUNT_STATUS          VARCHAR(32),
    ACCOUNT_STATUS_INT      DECIMAL(16,0),
    ACCOUNT_NAME            VARCHAR(32),
    ACCOUNT_SUBNAME         VARCHAR(64),
    PRINT_TOTAL             DECIMAL(16,0),
    PRINT_FULLCOLOR         DECIMAL(16,0),
    PRINT_SINGLECOLOR       DECIMAL(16,0),
    PRINT_MONOCOLOR         DECIMAL(16,0),
    COPY_TOTAL              DECIMAL(16,0),
    COPY_FULLCOLOR          DECIMAL(16,0),
    COPY_SINGLECOLOR        DECIMAL(16,0),
    COPY_MONOCOLOR          DECIMAL(16,0),
    FAX_RECEIVE             DECIMAL(16,0),
    SCAN_TOTAL              DECIMAL(16,0),
    SCAN_COPY               DECIMAL(16,0),
    SCAN_FAX                DECIMAL(16,0),
    SCAN_OTHER              DECIMAL(16,0),
    FAX_TRANSMISSION_PAGES  DECIMAL(16,0),
    FAX_TRANSMISSION_TIME   DECIMAL(16,0),
    DUPLEX_1_SIDED          DECIMAL(16,0),
    DUPLEX_2_SIDED          DECIMAL(16,0),
    COMBINE_NONE            DECIMAL(16,0),
    COMBINE_2_IN_1          DECIMAL(16,0),
    COMBINE_4_IN_1          DECIMAL(16,0),
    PS_1                    DECIMAL(16,0),
    PS_2                    DECIMAL(16,0),
    PS_3                    DECIMAL(16,0),
    PS_4                    DECIMAL(16,0),
    PS_5                    DECIMAL(16,0),
    PS_OTHER                DECIMAL(16,0),
    UPDATED                 TIMESTAMP
)");
                    migrateDatabase.PrepareSQL(
                        "ALTER TABLE ACC_COUNTERS ADD CONSTRAINT PK_ACC_COUNTERS PRIMARY KEY (DEVICE_ID, ACCOUNT_ID); " 
    );
                    // ACC_DEVICE has to exist, with its primary key, before the ACC_MEDIA_LIST
                    // foreign key queued further down can reference it.
                    migrateDatabase.PrepareSQL(
                       @"CREATE TABLE ACC_DEVICE (
    DEVICE_ID           VARCHAR(64) NOT NULL,
    MANAGE              INTEGER NOT NULL,
    NUMBER_ACCOUNTS     VARCHAR(64),
    LIMIT_COUNTER_UNIT  VARCHAR(64),
    LIMITCOUNTER_MAX    VARCHAR(64),
    ACCOUNT_MODE_MAIN   VARCHAR(64),
    ACCOUNT_MODE        VARCHAR(64),
    ERROR_REPORT        VARCHAR(64),
    LIMIT_REPORT        VARCHAR(64),
    JOB_ERROR           VARCHAR(64),
    JOB_LIMMIT          VARCHAR(64),
    PRINT_PERMITTION    VARCHAR(64),
    COPY_COUNTER        VARCHAR(64)
)");
                    migrateDatabase.PrepareSQL(
                        "ALTER TABLE ACC_DEVICE ADD CONSTRAINT PK_ACC_DEVICE PRIMARY KEY (DEVICE_ID)");
                    migrateDatabase.PrepareSQL(
                       @"CREATE TABLE ACC_RESTRICTIONS (
    DEVICE_ID                VARCHAR(64) NOT NULL,
    ACCOUNT_ID               VARCHAR(16) NOT NULL,
    PRINT_TOTAL_R            VARCHAR(64),
    PRINT_FULLCOLOR_R        VARCHAR(64),
    PRINT_SINGLECOLOR_R      VARCHAR(64),
    COPY_TOTAL_R             VARCHAR(64),
    COPY_FULLCOLOR_R         VARCHAR(64),
    COPY_SINGLECOLOR_R       VARCHAR(64),
    SCAN_TOTAL_R             VARCHAR(64),
    SCAN_OTHER_R             VARCHAR(64),
    FAX_TRANSMISSION_R       VARCHAR(64),
    FAX_TRANSMISSION_PORT_R  VARCHAR(64),
    TOTAL_COUNTER            VARCHAR(64)
)");
                    migrateDatabase.PrepareSQL(
                        "ALTER TABLE ACC_RESTRICTIONS ADD CONSTRAINT PK_ACC_RESTRICTIONS PRIMARY KEY (DEVICE_ID, ACCOUNT_ID)");
                    migrateDatabase.PrepareSQL(
                        @"CREATE TABLE ACC_MEDIA (
    DEVICE_ID   VARCHAR(64) NOT NULL,
    MEDIA_ID    VARCHAR(32) NOT NULL,
    PAPER_SIZE  VARCHAR(64),
    MEDIA_TYPE  VARCHAR(64)
)");
                    migrateDatabase.PrepareSQL(
                        "ALTER TABLE ACC_MEDIA ADD CONSTRAINT PK_ACC_MEDIA PRIMARY KEY (DEVICE_ID, MEDIA_ID)");
                    // The key covers all three columns, so one device can hold the same media name
                    // under different MEDIA_TYPE values.
                    migrateDatabase.PrepareSQL(
                        @"CREATE TABLE ACC_MEDIA_LIST (
   DEVICE_ID   VARCHAR(64) NOT NULL,
   MEDIA_TYPE  INTEGER NOT NULL,
   MEDIA_NAME  VARCHAR(64) NOT NULL
)");
                    migrateDatabase.PrepareSQL(
                        "ALTER TABLE ACC_MEDIA_LIST ADD CONSTRAINT PK_ACC_MEDIA_LIST PRIMARY KEY (DEVICE_ID, MEDIA_TYPE, MEDIA_NAME)");
                    // With ON DELETE CASCADE, deleting an ACC_DEVICE row also removes that
                    // device's ACC_MEDIA_LIST rows.
                    migrateDatabase.PrepareSQL(
                        "ALTER TABLE ACC_MEDIA_LIST ADD CONSTRAINT FK_ACC_MEDIA_LIST FOREIGN KEY (DEVICE_ID) REFERENCES ACC_DEVICE (DEVICE_ID) ON DELETE CASCADE");
                    // The column is added after the CREATE rather than inside it. This matches the
                    // single statement used for 1.2 to 1.4, so both paths give ACC_DEVICE the same
                    // shape.
                    migrateDatabase.PrepareSQL(
                        "ALTER TABLE ACC_DEVICE ADD MANAGEMENT_TYPE VARCHAR(64);");
                    break;
                // A 1.2, 1.3 or 1.4 workspace already has these tables and only lacks the new
                // column.
                case "1.2":
                case "1.3":
                case "1.4":
                    migrateDatabase.PrepareSQL("ALTER TABLE ACC_DEVICE ADD MANAGEMENT_TYPE VARCHAR(64);");
                    break;
                // An unrecognised version string falls through here, queues nothing and raises no
                // error.
                default:
                    break;
            }

        }


        /// <summary>
        /// There is no XML data to convert for these tables, so this returns without work for every
        /// version.
        /// </summary>
        public void MigrateXmlData(string oldVersion)
        {
            
        }
        #endregion
    }
}
