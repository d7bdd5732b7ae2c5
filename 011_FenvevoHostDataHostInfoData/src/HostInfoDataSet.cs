/*
 * Keeps the four host tables in one DataSet, builds parameterized select, insert, update and
 * delete commands for each from its columns and key, and moves rows between the tables, the
 * database and XML files. Each table shares an index, 0 to 3, with its adapter, and InitCommands,
 * InitData and ReadXml all pair Tables[i] with adapters[i] by that index. InitCommands has to run
 * before InitData or ReadXml, since the adapter slots start out null. ReadXml calls InitData while
 * it already holds the lock, which works because a lock can be taken again by the thread that
 * holds it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;

using Fenvevo.Core.Services.DbController;
using Fenvevo.Core.Services.Messaging;

namespace Fenvevo.Host.Data.HostInfoData
{
    /// <summary>
    /// The host tables of the workspace (part 015's HOST_HOST_INFO, HOST_DRIVER_INFO,
    /// HOST_QUEUE_INFO, HOST_EXCLUDED_HOST) held in one DataSet, with an adapter for each table.
    /// The adapters leave their commands without a connection: each caller binds its own. Callers
    /// lock this object around every use, as HostDataManager does.
    /// </summary>
    public class HostInfoDataSet
    {
        /// <summary>
        /// Holds the tables in the constructor's order, and the rest of the class finds them by
        /// that index alone.
        /// </summary>
        private DataSet hostDataSet = new DataSet("HostInfo");
        private DataTable hostTable;
        private DataTable driverTable;
        private DataTable queueTable;
        private DataTable excludedHostTable;
        /// <summary>
        /// Slot i belongs to hostDataSet.Tables[i]; all four stay null, and so do the adapter
        /// properties, until InitCommands fills them.
        /// </summary>
        private DbDataAdapter[] adapters = new DbDataAdapter[4];

        public HostInfoDataSet()
        {
            // The first columns form the key. Parents come before children, the order in which
            // rows are loaded and imported.
            hostTable = AddTable("HOST_HOST_INFO", 1, "HOST_NAME", "IP_ADDRESS", "IP_ADDRESS_FOR_SORT", "OS_INFO", "BIT_TYPE", "MAC_ADDRESS", "STATUS", "MEMORY");
            driverTable = AddTable("HOST_DRIVER_INFO", 2, "DRIVER_NAME", "HOST_NAME", "DRIVER_VERSION", "CATEGORY");
            queueTable = AddTable("HOST_QUEUE_INFO", 1, "QUEUE_ID", "QUEUE_NAME", "DRIVER_NAME", "HOST_NAME", "SHARE_NAME", "PLUGIN");
            excludedHostTable = AddTable("HOST_EXCLUDED_HOST", 1, "HOST_NAME", "OS_INFO", "BIT_TYPE", "MAC_ADDRESS");
        }

        /// <summary>
        /// Makes every column a string except MEMORY, PLUGIN and CATEGORY, which are ints, and
        /// makes the first keyCount columns the primary key.
        /// </summary>
        private DataTable AddTable(string name, int keyCount, params string[] columns)
        {
            DataTable table = hostDataSet.Tables.Add(name);
            foreach (string column in columns)
                table.Columns.Add(column, column == "MEMORY" || column == "PLUGIN" || column == "CATEGORY" ? typeof(int) : typeof(string));
            // With keyCount 2 on HOST_DRIVER_INFO the key is DRIVER_NAME plus HOST_NAME, so a
            // driver name can appear once per host; a keyCount larger than the column count makes
            // Array.Copy throw.
            DataColumn[] key = new DataColumn[keyCount];
            Array.Copy(table.Columns.Cast<DataColumn>().ToArray(), key, keyCount);
            table.PrimaryKey = key;
            return table;
        }

        public DataSet HostDataSet { get { return hostDataSet; } }
        public DataTable HostTable { get { return hostTable; } }
        public DataTable DriverTable { get { return driverTable; } }
        public DataTable QueueTable { get { return queueTable; } }
        public DataTable ExcludedHostTable { get { return excludedHostTable; } }
        public DbDataAdapter HostAdapter { get { return adapters[0]; } }
        public DbDataAdapter DriverAdapter { get { return adapters[1]; } }
        public DbDataAdapter QueueAdapter { get { return adapters[2]; } }
        public DbDataAdapter ExcludedHostAdapter { get { return adapters[3]; } }

        /// <summary>
        /// Builds each table's select, insert, update and delete commands; rows are matched on
        /// their key columns.
        /// </summary>
        public void InitCommands()
        {
            // Only as many tables as there are adapter slots get commands, even if more tables are
            // added through HostDataSet.
            for (int i = 0; i < adapters.Length; i++)
            {
                DataTable table = hostDataSet.Tables[i];
                string[] columns = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
                string[] keys = table.PrimaryKey.Select(c => c.ColumnName).ToArray();
                // The non-key columns form the SET list, giving for HOST_DRIVER_INFO: UPDATE
                // HOST_DRIVER_INFO SET DRIVER_VERSION = @DRIVER_VERSION, CATEGORY = @CATEGORY
                // WHERE DRIVER_NAME = @DRIVER_NAME AND HOST_NAME = @HOST_NAME.
                string[] values = columns.Except(keys).ToArray();
                string where = " WHERE " + string.Join(" AND ", keys.Select(c => c + " = @" + c));

                DbDataAdapter adapter = DbControllerFactory.GetDbController().CreateDataApdaper();
                // HostDataManager accepts the changes itself once the transaction is committed.
                adapter.AcceptChangesDuringUpdate = false;
                // The select takes no parameters; insert and update bind every column, keys
                // included, to the row's current values.
                adapter.SelectCommand = CreateCommand("SELECT " + string.Join(", ", columns) + " FROM " + table.TableName, table, new string[0], DataRowVersion.Current);
                adapter.InsertCommand = CreateCommand("INSERT INTO " + table.TableName + " (" + string.Join(", ", columns) + ") VALUES (@" + string.Join(", @", columns) + ")",
                    table, columns, DataRowVersion.Current);
                adapter.UpdateCommand = CreateCommand("UPDATE " + table.TableName + " SET " + string.Join(", ", values.Select(c => c + " = @" + c)) + where,
                    table, columns, DataRowVersion.Current);
                // Delete binds only the key columns and reads their original values, because a
                // deleted row has no current version to read.
                adapter.DeleteCommand = CreateCommand("DELETE FROM " + table.TableName + where, table, keys, DataRowVersion.Original);
                adapters[i] = adapter;
            }
        }

        /// <summary>
        /// Names each parameter @ plus its column, maps it back to that column and version, and
        /// types it Int32 for int columns and String otherwise, following AddTable's typing.
        /// </summary>
        private static DbCommand CreateCommand(string sql, DataTable table, string[] columns, DataRowVersion version)
        {
            IDbController controller = DbControllerFactory.GetDbController();
            DbCommand command = controller.CreateCommand();
            command.CommandText = sql;
            foreach (string column in columns)
            {
                DbParameter parameter = controller.CreateParameter();
                parameter.ParameterName = "@" + column;
                parameter.SourceColumn = column;
                parameter.SourceVersion = version;
                parameter.DbType = table.Columns[column].DataType == typeof(int) ? DbType.Int32 : DbType.String;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        /// <summary>
        /// Loads every table anew from the workspace database.
        /// </summary>
        public void InitData()
        {
            lock (this)
            {
                DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
                try
                {
                    con.Open();
                    // Clear empties every table, so rows deleted from the database do not survive
                    // a reload.
                    hostDataSet.Clear();
                    for (int i = 0; i < adapters.Length; i++)
                    {
                        adapters[i].SelectCommand.Connection = con;
                        adapters[i].Fill(hostDataSet.Tables[i]);
                    }
                }
                finally
                {
                    // Runs even when Open or Fill throws, so no adapter keeps the closed
                    // connection.
                    foreach (DbDataAdapter adapter in adapters)
                        adapter.SelectCommand.Connection = null;
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Fills target (a table with the columns of the hosts, their queues and the queues'
        /// drivers) with the rows the criteria (a DataTable filter) select: one row per queue of a
        /// host, one row for a host without queues.
        /// </summary>
        public void GetHostsBySearchCriteria(DataTable target, string criteria)
        {
            // Builds every joined row in a clone of target so the filter sees the whole join; rows
            // already in target stay, and matching rows are appended after them.
            DataTable all = target.Clone();
            foreach (DataRow host in hostTable.Select())
            {
                DataRow[] queues = host.GetChildRows("HostQueue");
                // A host without queues is visited once with a null queue, giving one row with
                // host values only; a host with three queues gives three rows.
                foreach (DataRow queue in queues.Length > 0 ? queues : new DataRow[] { null })
                {
                    DataRow driver = queue == null ? null : queue.GetParentRow("DriverQueue");
                    DataRow row = all.NewRow();
                    foreach (DataColumn column in all.Columns)
                    {
                        // Each column comes from the first of queue, driver and host whose table
                        // has it, so HOST_NAME and DRIVER_NAME come from the queue row when there
                        // is one; a column none of them has stays DBNull.
                        foreach (DataRow source in new DataRow[] { queue, driver, host })
                        {
                            if (source != null && source.Table.Columns.Contains(column.ColumnName))
                            {
                                row[column] = source[column.ColumnName];
                                break;
                            }
                        }
                    }
                    all.Rows.Add(row);
                }
            }
            // criteria is a DataTable filter expression over target's column names; an empty one
            // selects every joined row.
            foreach (DataRow row in all.Select(criteria))
                target.ImportRow(row);
        }

        public void WriteXml(string fileName)
        {
            lock (this)
            {
                hostDataSet.WriteXml(fileName);
            }
        }

        /// <summary>
        /// Imports a file written by WriteXml: reloads the tables from the database, then adds and
        /// stores, in one transaction, each row of the file whose key the tables do not hold.
        /// </summary>
        public void ReadXml(string fileName)
        {
            // Parses the file into a clone, outside the lock, with constraints off so that
            // duplicate keys in the file do not fail the read; IgnoreSchema reads the data into
            // this DataSet's columns.
            DataSet read = hostDataSet.Clone();
            read.EnforceConstraints = false;
            read.ReadXml(fileName, XmlReadMode.IgnoreSchema);
            lock (this)
            {
                // Reloading first makes the key lookups below compare against what the database
                // holds now.
                InitData();
                DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
                DbTransaction transaction = null;
                try
                {
                    con.Open();
                    transaction = con.BeginTransaction();
                    for (int i = 0; i < adapters.Length; i++)
                    {
                        DataTable table = hostDataSet.Tables[i];
                        foreach (DataRow row in read.Tables[i].Rows)
                        {
                            // Skips any row whose key is already present, from the database or
                            // from earlier in the same file, so the file never overwrites a row;
                            // new rows enter in the Added state.
                            if (table.Rows.Find(table.PrimaryKey.Select(c => row[c.ColumnName]).ToArray()) == null)
                                table.Rows.Add(row.ItemArray);
                        }
                        // Only the insert command needs the connection and transaction, because
                        // after the reload the added rows are the tables' only changes.
                        adapters[i].InsertCommand.Connection = con;
                        adapters[i].InsertCommand.Transaction = transaction;
                        adapters[i].Update(table);
                    }
                    transaction.Commit();
                    // Accepting only after Commit keeps the rows Added until then, so that with
                    // AcceptChangesDuringUpdate off, RejectChanges below still removes them if any
                    // insert or the commit fails.
                    hostDataSet.AcceptChanges();
                }
                catch (Exception)
                {
                    if (transaction != null)
                        transaction.Rollback();
                    hostDataSet.RejectChanges();
                    // Rethrowing also skips the update events that follow the lock.
                    throw;
                }
                finally
                {
                    foreach (DbDataAdapter adapter in adapters)
                    {
                        adapter.InsertCommand.Connection = null;
                        adapter.InsertCommand.Transaction = null;
                    }
                    con.Close();
                }
            }
            // the views show what was imported
            foreach (string eventType in new string[] { HostDataManager.EVENT_HOST_UPDATE_HOST, HostDataManager.EVENT_HOST_UPDATE_DRIVER, HostDataManager.EVENT_HOST_UPDATE_QUEUE })
                EventManagerFactory.GetEventManager().FireAsynchronizedEvent(eventType, this, new GlobalEventArgs(eventType));
        }
    }
}
