/*
 * Supplies the host module's migration steps. For workspaces at version 1.0, 1.1 or 1.2 it queues
 * creation of the four host tables on the UpdateDatabase it is given, and for any other version,
 * or null, it queues nothing. The statements are only prepared here, and HostWSMigration calls
 * RunSQL once every module has prepared. XML migration has no work to do.
 */
using Fenvevo.Core.Workspace.Migration;
using Fenvevo.Core.Workspace.ExtensionPoints;
using Fenvevo.Core;
using Fenvevo.Host.Feature;
using Fenvevo.Core.Common;
using Fenvevo.Core.Extension;
using Fenvevo.Host.Common.PluginPoints;

namespace Fenvevo.Host.Data.WorkspaceMigration
{
    class MigrateHostData:IWSModuleMigration
    {
        public void PrepareMigrationSQL(UpdateDatabase updateDatabase,string oldVersion)
        {
            switch (oldVersion)
            {
                case "1.0":
                case "1.1":
                case "1.2":
                    // Holds one row per host name. The other three tables repeat HOST_NAME as
                    // VARCHAR(64), but no foreign key links them to this table.
                    updateDatabase.PrepareSQL("create table HOST_HOST_INFO (" +
                   "    HOST_NAME VARCHAR(64) not null," +
                   "    IP_ADDRESS VARCHAR(128)," +
                   "    IP_ADDRESS_FOR_SORT VARCHAR(128)," +
                   "    OS_INFO VARCHAR(96)," +
                   "    BIT_TYPE VARCHAR(8)," +
                   "    MAC_ADDRESS VARCHAR(24)," +
                   "    STATUS VARCHAR(32)," +
                   "    MEMORY INTEGER," +
                   "    constraint PK_HOST_HOST_INFO primary key (HOST_NAME)" +
                   " )");

                    // Keyed only by QUEUE_ID, so two queues with the same name on one host are
                    // allowed if their IDs differ.
                    updateDatabase.PrepareSQL("create table HOST_QUEUE_INFO (" +
                    "    QUEUE_ID VARCHAR(128) not null," +
                    "    QUEUE_NAME VARCHAR(256) not null," +
                    "    DRIVER_NAME VARCHAR(128) not null," +
                    "    HOST_NAME VARCHAR(64) not null," +
                    "    SHARE_NAME VARCHAR(128)," +
                    "    PLUGIN INTEGER," +
                    "    constraint PK_HOST_QUEUE_INFO primary key (QUEUE_ID)" +
                    " )");

                    // The composite key allows one row per driver per host. For example, the same
                    // driver installed on two hosts gives two rows.
                    updateDatabase.PrepareSQL("create table HOST_DRIVER_INFO (" +
                    "    DRIVER_NAME VARCHAR(128) not null," +
                    "    DRIVER_VERSION VARCHAR(64)," +
                    "    HOST_NAME VARCHAR(64) not null," +
                    "    CATEGORY INTEGER," +
                    "    constraint PK_HOST_DRIVER_INFO primary key (DRIVER_NAME, HOST_NAME)" +
                    " )");

                    updateDatabase.PrepareSQL("create table HOST_EXCLUDED_HOST (" +
                    "    HOST_NAME VARCHAR(64) not null," +
                    "    OS_INFO VARCHAR(96)," +
                    "    BIT_TYPE VARCHAR(8)," +
                    "    MAC_ADDRESS VARCHAR(24)," +
                    "    constraint PK_HOST_EXCLUDED_HOST primary key (HOST_NAME)" +
                    " )");
                    break;
            }
        }

        /// <summary>
        /// Nothing is done for any version, so the XML phase of HostWSMigration only advances
        /// progress.
        /// </summary>
        public void MigrateXmlData(string oldVersion)
        {
        }
    }
}
