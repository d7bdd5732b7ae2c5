/*
 * Runs the workspace migrations and the Clear Out command against the Firebird database of a fresh
 * workspace folder, which the constructor opens for each test. Each test reads and writes that
 * database through connections of its own from the DB controller, then checks table lists,
 * columns, rows or counts with plain SQL. Dispose points the configuration back at the previous
 * folder, closes pooled connections and deletes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.DbController;
using Fenvevo.Core.Workspace;
using FirebirdSql.Data.FirebirdClient;
using ICSharpCode.Core;
using Xunit;

// The workbench's settings and add-in tree are shared by every test of this assembly.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fenvevo.Tests
{
    /// <summary>
    /// Parts 010 and 015 as the workbench runs them from the add-in file, on a new workspace in a
    /// temporary folder of the Firebird server started by tests/run.sh.
    /// </summary>
    public class WorkspaceTests : IDisposable
    {
        /// <summary>
        /// Both lists are in name order, because the table queries sort by name and Assert.Equal
        /// compares element by element.
        /// </summary>
        static readonly string[] AccountTables = { "ACC_COUNTERS", "ACC_DEVICE", "ACC_MEDIA", "ACC_MEDIA_LIST", "ACC_NOTIF_SETTINGS", "ACC_POLLING_ENTRY", "ACC_REPORT_SETTINGS", "ACC_RESTRICTIONS" };
        static readonly string[] HostTables = { "HOST_DRIVER_INFO", "HOST_EXCLUDED_HOST", "HOST_HOST_INFO", "HOST_QUEUE_INFO" };

        readonly string workbenchFolder = Configuration.WorkspaceDirectory;
        readonly string folder = Path.Combine(Path.GetTempPath(), "workspace-" + Guid.NewGuid().ToString("N"));

        public WorkspaceTests()
        {
            // The add-in tree is shared across the assembly. It is loaded only while no migration
            // codons are registered, so a tree that is already loaded is not loaded a second time.
            if (AddInTree.GetCodonsAt("/Fenvevo/Workspace/Migrations").Count == 0)
                AddInTree.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fenvevo.addin"));
            Configuration.WorkspaceDirectory = folder;
            // This first Open on the empty folder must leave behind the migrated tables that every
            // test expects.
            WorkspaceManager.Instance.Open();
        }

        public void Dispose()
        {
            Configuration.WorkspaceDirectory = workbenchFolder;
            // Pooled connections are closed before the folder that holds the database is removed.
            FbConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AccountMigrationGivesANewWorkspaceItsTablesAndA14OneOnlyTheNewColumn()
        {
            // trim() is needed because Firebird keeps relation names in fixed-width, space-padded
            // columns.
            Assert.Equal(AccountTables, Query("select trim(rdb$relation_name) from rdb$relations where rdb$relation_name starting with 'ACC_' order by 1"));
            Execute("insert into ACC_DEVICE (DEVICE_ID, MANAGE) values (@p0, @p1)", "d1", 1);
            // Dropping the column and then stamping the version file "1.4" makes the folder look
            // like a 1.4 workspace. The next Open must then add the column back while keeping row
            // d1.
            Execute("alter table ACC_DEVICE drop MANAGEMENT_TYPE");
            File.WriteAllText(Path.Combine(folder, WorkspaceManager.VersionFileName), "1.4");

            WorkspaceManager.Instance.Open();

            Assert.Contains("MANAGEMENT_TYPE", Query("select trim(rdb$field_name) from rdb$relation_fields where rdb$relation_name = 'ACC_DEVICE'"));
            Assert.Equal(new[] { "d1" }, Query("select DEVICE_ID from ACC_DEVICE"));
            // After migrating, the version file is rewritten with the current version.
            Assert.Equal(WorkspaceManager.CurrentVersion, File.ReadAllText(Path.Combine(folder, WorkspaceManager.VersionFileName)));
        }

        [Fact]
        public void HostMigrationGivesANewWorkspaceItsTablesAndReopeningKeepsThem()
        {
            Assert.Equal(HostTables, Query("select trim(rdb$relation_name) from rdb$relations where rdb$relation_name starting with 'HOST_' order by 1"));
            Execute("insert into HOST_HOST_INFO (HOST_NAME) values (@p0)", "h1");

            // A second Open on an up-to-date workspace must leave existing rows, here h1, in
            // place.
            WorkspaceManager.Instance.Open();

            Assert.Equal(new[] { "h1" }, Query("select HOST_NAME from HOST_HOST_INFO"));
        }

        [Fact]
        public void AccountClearOutFromTheMenuEmptiesTheAccountTables()
        {
            Execute("insert into ACC_DEVICE (DEVICE_ID, MANAGE) values (@p0, @p1)", "d1", 1);
            Execute("insert into ACC_MEDIA_LIST (DEVICE_ID, MEDIA_TYPE, MEDIA_NAME) values (@p0, @p1, @p2)", "d1", 1, "A4");
            Execute("insert into ACC_COUNTERS (DEVICE_ID, ACCOUNT_ID) values (@p0, @p1)", "d1", "a1");
            Execute("insert into ACC_NOTIF_SETTINGS (DEVICE_ID) values (@p0)", "d1");

            // The command runs directly, as its menu item would run it, against the workspace that
            // the configuration names.
            new ClearOutWorkspaceCommand().Run();

            // All eight tables are checked, including the four left empty above; count(*) comes
            // back through Query as the string "0".
            foreach (string table in AccountTables)
                Assert.Equal(new[] { "0" }, Query("select count(*) from " + table));
        }

        [Fact]
        public void HostClearOutFromTheMenuEmptiesTheHostTables()
        {
            Execute("insert into HOST_HOST_INFO (HOST_NAME) values (@p0)", "h1");
            Execute("insert into HOST_DRIVER_INFO (DRIVER_NAME, HOST_NAME) values (@p0, @p1)", "drv", "h1");
            Execute("insert into HOST_QUEUE_INFO (QUEUE_ID, QUEUE_NAME, DRIVER_NAME, HOST_NAME) values (@p0, @p1, @p2, @p3)", "q1", "q", "drv", "h1");
            Execute("insert into HOST_EXCLUDED_HOST (HOST_NAME) values (@p0)", "h2");

            new ClearOutWorkspaceCommand().Run();

            foreach (string table in HostTables)
                Assert.Equal(new[] { "0" }, Query("select count(*) from " + table));
        }

        static DbCommand Command(DbConnection connection, string sql, object[] values)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                parameter.Value = values[i];
                command.Parameters.Add(parameter);
            }
            return command;
        }

        static void Execute(string sql, params object[] values)
        {
            // Each call opens and disposes a connection of its own, so no connection stays open
            // between steps.
            using (DbConnection connection = DbControllerFactory.GetDbController().CreateConnection())
            {
                connection.Open();
                Command(connection, sql, values).ExecuteNonQuery();
            }
        }

        static string[] Query(string sql)
        {
            List<string> rows = new List<string>();
            using (DbConnection connection = DbControllerFactory.GetDbController().CreateConnection())
            {
                connection.Open();
                // Only the first column of each row is read, and ToString turns numbers into text.
                using (DbDataReader reader = Command(connection, sql, new object[0]).ExecuteReader())
                    while (reader.Read())
                        rows.Add(reader[0].ToString());
            }
            return rows.ToArray();
        }
    }
}
