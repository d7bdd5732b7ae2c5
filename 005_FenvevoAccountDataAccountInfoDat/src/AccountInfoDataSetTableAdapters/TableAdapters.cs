/*
 * Gives table adapters on the workspace database a common core. Each query string becomes a
 * command whose @parameters come from its text, and callers pass argument values positionally in
 * that order. Given a schema table, the data adapter also gets INSERT, UPDATE and DELETE commands
 * built from the table's columns and primary key. Fill and Execute bind the values, then run a
 * select through the shared adapter or a non-query on the command's connection. Derived adapters
 * pass their SQL up through the constructor. Some of them decorate filled tables with device
 * columns or account status text, then accept those changes so they don't show as edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;
using Fenvevo.Core.Services.DbController;
using Fenvevo.Device.Data.DeviceInfoData;
using FirebirdSql.Data.FirebirdClient;

namespace Fenvevo.Account.Data.AccountInfoData.AccountInfoDataSetTableAdapters
{
    /// <summary>
    /// The core of a table adapter on the workspace database: its commands (one per query, their
    /// @parameters taken in order of appearance), the data adapter, and for a table with a key the
    /// insert, update and delete commands built from its columns.
    /// </summary>
    public abstract class FbTableAdapter : Component
    {
        private FbDataAdapter _adapter;
        private FbConnection _connection;
        private FbCommand[] _commandCollection;
        /// <summary>
        /// Null for adapters that only read. Those get a data adapter with no insert, update or
        /// delete command.
        /// </summary>
        private readonly DataTable schema;
        /// <summary>
        /// One command per entry, in the same order. Derived classes address queries by this index.
        /// </summary>
        private readonly string[] queries;

        protected FbTableAdapter(DataTable schema, params string[] queries)
        {
            this.schema = schema;
            this.queries = queries;
            ClearBeforeFill = true;
        }

        public bool ClearBeforeFill { get; set; }

        internal FbDataAdapter Adapter
        {
            get
            {
                if (_adapter == null)
                    InitAdapter();
                return _adapter;
            }
        }

        public FbConnection Connection
        {
            get
            {
                if (_connection == null)
                    _connection = (FbConnection)DbControllerFactory.GetDbController().CreateConnection();
                return _connection;
            }
            set
            {
                _connection = value;
                SetConnection(value, Adapter, CommandCollection);
            }
        }

        internal FbCommand[] CommandCollection
        {
            get
            {
                if (_commandCollection == null)
                    _commandCollection = Array.ConvertAll(queries, query => Command(query, Connection));
                return _commandCollection;
            }
        }

        private void InitAdapter()
        {
            _adapter = new FbDataAdapter();
            // With no schema, Update has no commands to send changes through.
            if (schema == null)
                return;
            List<string> columns = new List<string>(), values = new List<string>(), sets = new List<string>(), keys = new List<string>();
            foreach (DataColumn column in schema.Columns)
            {
                columns.Add(column.ColumnName);
                values.Add("@" + column.ColumnName);
                sets.Add(column.ColumnName + " = @" + column.ColumnName);
            }
            // Key columns are matched on their original row values, so an update that changes a
            // key still finds the old row.
            foreach (DataColumn column in schema.PrimaryKey)
                keys.Add(column.ColumnName + " = @Original_" + column.ColumnName);
            // For instance, a table T with columns DEVICE_ID and NAME keyed on DEVICE_ID yields
            // INSERT INTO T (DEVICE_ID, NAME) VALUES (@DEVICE_ID, @NAME) and UPDATE T SET
            // DEVICE_ID = @DEVICE_ID, NAME = @NAME WHERE DEVICE_ID = @Original_DEVICE_ID.
            string where = " WHERE " + string.Join(" AND ", keys);
            _adapter.InsertCommand = Command("INSERT INTO " + schema.TableName + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", values) + ")", Connection);
            _adapter.UpdateCommand = Command("UPDATE " + schema.TableName + " SET " + string.Join(", ", sets) + where, Connection);
            _adapter.DeleteCommand = Command("DELETE FROM " + schema.TableName + where, Connection);
        }

        /// <summary>A command with a parameter for each @name of its text, bound to that column (@Original_name: its original value).</summary>
        internal static FbCommand Command(string text, FbConnection connection)
        {
            FbCommand command = new FbCommand(text, connection);
            // "@Original_NAME" yields a parameter with that full name, source column NAME and
            // original version. "@NAME" yields the current version. Parameter names keep the "@".
            foreach (Match match in Regex.Matches(text, @"@(Original_)?(\w+)"))
            {
                // A name used twice gets one parameter. Parameter order is therefore the order of
                // first appearance, which is the order callers must pass values in.
                if (command.Parameters.Contains(match.Value))
                    continue;
                FbParameter parameter = new FbParameter(match.Value, null);
                parameter.SourceColumn = match.Groups[2].Value;
                parameter.SourceVersion = match.Groups[1].Success ? DataRowVersion.Original : DataRowVersion.Current;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        internal static void SetConnection(FbConnection connection, FbDataAdapter adapter, FbCommand[] commands)
        {
            // The adapter may have no insert, update or delete command, for example when there is
            // no schema.
            foreach (FbCommand command in new FbCommand[] { adapter.InsertCommand, adapter.UpdateCommand, adapter.DeleteCommand })
                if (command != null)
                    command.Connection = connection;
            foreach (FbCommand command in commands)
                command.Connection = connection;
        }

        private static void SetValues(FbCommand command, object[] values)
        {
            // Value i goes to parameter i. For "... DEVICE_ID = @DEVICE_ID AND ACCOUNT_ID =
            // @ACCOUNT_ID", values ("D1", "A1") bind D1 to @DEVICE_ID and A1 to @ACCOUNT_ID. A
            // null value is sent as a database NULL.
            for (int i = 0; i < values.Length; i++)
                command.Parameters[i].Value = values[i] ?? DBNull.Value;
        }

        internal static int Fill(FbDataAdapter adapter, FbCommand command, DataTable table, bool clearBeforeFill, params object[] values)
        {
            SetValues(command, values);
            // The adapter is shared by all queries, so each fill swaps in its own select command.
            // The last one stays until the next fill.
            adapter.SelectCommand = command;
            if (clearBeforeFill)
                table.Clear();
            return adapter.Fill(table);
        }

        internal static int Execute(FbCommand command, params object[] values)
        {
            SetValues(command, values);
            // The connection is opened only when needed, and it is closed afterwards only if this
            // call opened it. An already-open connection stays open for the caller. The finally
            // block closes it even when the command throws.
            bool wasClosed = command.Connection.State != ConnectionState.Open;
            if (wasClosed)
                command.Connection.Open();
            try
            {
                // Returns the number of affected rows, for example the rows a DELETE removed.
                return command.ExecuteNonQuery();
            }
            finally
            {
                if (wasClosed)
                    command.Connection.Close();
            }
        }

        protected int Fill(DataTable table, int query, params object[] values)
        {
            return Fill(Adapter, CommandCollection[query], table, ClearBeforeFill, values);
        }

        protected int Execute(int query, params object[] values)
        {
            return Execute(CommandCollection[query], values);
        }

        /// <summary>Gives each row the device data of its DEVICE_ID from the device table.</summary>
        protected static void AddDeviceColumns(DataTable table)
        {
            // The eight columns are added as strings. Calling this twice on one table fails, since
            // a column name can't be added twice.
            string[] names = { AccountInfoDBConstant.DEV_STATUS, AccountInfoDBConstant.DEV_DISPLAYNAME, AccountInfoDBConstant.DEV_HOSTNAME,
                AccountInfoDBConstant.DEV_MODELNAME, AccountInfoDBConstant.DEV_BASEMODELNAME, AccountInfoDBConstant.DEV_IPADDRESS,
                AccountInfoDBConstant.DB_IPADDRESS_FOR_SORTING, AccountInfoDBConstant.DEV_COLORMONO };
            foreach (string name in names)
                table.Columns.Add(name, typeof(string));
            foreach (DataRow row in table.Rows)
            {
                foreach (string name in names)
                {
                    // Each value is looked up by the row's DEVICE_ID in the in-memory device
                    // store. A missing value becomes NULL, and any other value becomes its text.
                    object value = DeviceInfoMemoryDB.GetPropertyByColumnName((string)row[AccountInfoDBConstant.DEVICE_ID], name);
                    row[name] = value == null ? (object)DBNull.Value : value.ToString();
                }
            }
            // Marks the added values as unchanged, so a later Update doesn't treat the rows as
            // edited.
            table.AcceptChanges();
        }

        /// <summary>Gives each row the status text of its ACCOUNT_STATUS_INT.</summary>
        protected static void AddAccountStatus(DataTable table)
        {
            table.Columns.Add(AccountInfoDBConstant.ACCOUNT_STATUS, typeof(string));
            // A NULL status counts as 0. This happens for a device with no counter rows under the
            // LEFT JOIN of ACCOUNTING_DEVICES.
            foreach (DataRow row in table.Rows)
                row[AccountInfoDBConstant.ACCOUNT_STATUS] = AccountInfoDBConstant.GetAccountStatusByInt(row.IsNull(AccountInfoDBConstant.ACCOUNT_STATUS_INT) ? 0 : Convert.ToInt32(row[AccountInfoDBConstant.ACCOUNT_STATUS_INT]));
            table.AcceptChanges();
        }

        /// <summary>The counter columns as the format gives each, comma separated.</summary>
        protected static string Counters(string format)
        {
            // For counters named A and B, the format "SUM({0}) AS {0}" gives "SUM(A) AS A, SUM(B)
            // AS B". The column order follows AccountInfoDataSet.Counters.
            return string.Join(", ", Array.ConvertAll(AccountInfoDataSet.Counters, counter => string.Format(format, counter)));
        }
    }

    /// <summary>An adapter of one of the device's tables: all rows, the device's rows, deleting the device's rows.</summary>
    public abstract class DeviceTableAdapter<TTable> : FbTableAdapter where TTable : DataTable, new()
    {
        /// <summary>
        /// The first table instance is the schema for the insert, update and delete commands. The
        /// second only supplies the table name.
        /// </summary>
        protected DeviceTableAdapter(params string[] moreQueries)
            : base(new TTable(), Queries(new TTable().TableName, moreQueries))
        {
        }

        private static string[] Queries(string table, string[] moreQueries)
        {
            // Queries 0 to 2 are the same for every device table: all rows, rows of one device,
            // and deleting one device's rows. Any extra queries start at index 3.
            List<string> queries = new List<string> { "SELECT * FROM " + table, "SELECT * FROM " + table + " WHERE DEVICE_ID = @DEVICE_ID", "DELETE FROM " + table + " WHERE DEVICE_ID = @DEVICE_ID" };
            queries.AddRange(moreQueries);
            return queries.ToArray();
        }

        public virtual int Fill(TTable dataTable)
        {
            return Fill(dataTable, 0);
        }

        public virtual int FillByDeviceID(TTable dataTable, string deviceID)
        {
            return Fill(dataTable, 1, deviceID);
        }

        public virtual int DeleteByDeviceID(string deviceID)
        {
            return Execute(2, deviceID);
        }

        public virtual int Update(TTable dataTable)
        {
            return Adapter.Update(dataTable);
        }
    }

    public class ACC_DEVICETableAdapter : DeviceTableAdapter<AccountInfoDataSet.ACC_DEVICEDataTable>
    {
        public virtual AccountInfoDataSet.ACC_DEVICEDataTable GetData()
        {
            AccountInfoDataSet.ACC_DEVICEDataTable dataTable = new AccountInfoDataSet.ACC_DEVICEDataTable();
            Fill(dataTable);
            return dataTable;
        }

        public virtual AccountInfoDataSet.ACC_DEVICEDataTable GetDataByDeviceID(string deviceID)
        {
            AccountInfoDataSet.ACC_DEVICEDataTable dataTable = new AccountInfoDataSet.ACC_DEVICEDataTable();
            FillByDeviceID(dataTable, deviceID);
            return dataTable;
        }
    }

    public class ACC_MEDIATableAdapter : DeviceTableAdapter<AccountInfoDataSet.ACC_MEDIADataTable>
    {
    }

    public class ACC_MEDIA_LISTTableAdapter : DeviceTableAdapter<AccountInfoDataSet.ACC_MEDIA_LISTDataTable>
    {
    }

    public class ACC_RESTRICTIONSTableAdapter : DeviceTableAdapter<AccountInfoDataSet.ACC_RESTRICTIONSDataTable>
    {
        public ACC_RESTRICTIONSTableAdapter()
            : base("SELECT * FROM ACC_RESTRICTIONS WHERE DEVICE_ID = @DEVICE_ID AND ACCOUNT_ID = @ACCOUNT_ID",
                "DELETE FROM ACC_RESTRICTIONS WHERE DEVICE_ID = @DEVICE_ID AND ACCOUNT_ID = @ACCOUNT_ID")
        {
        }

        public virtual int FillAccount(AccountInfoDataSet.ACC_RESTRICTIONSDataTable dataTable, string deviceID, string accountID)
        {
            return Fill(dataTable, 3, deviceID, accountID);
        }

        public virtual int DeleteAccount(string deviceID, string accountID)
        {
            return Execute(4, deviceID, accountID);
        }
    }

    /// <summary>Each account on the managed devices: the highest of its statuses, its counters summed.</summary>
    public class ACCOUNTSTableAdapter : FbTableAdapter
    {
        public ACCOUNTSTableAdapter()
            : base(null, "SELECT C.ACCOUNT_ID, MAX(C.ACCOUNT_NAME) AS ACCOUNT_NAME, MAX(C.ACCOUNT_SUBNAME) AS ACCOUNT_SUBNAME, MAX(C.ACCOUNT_STATUS_INT) AS ACCOUNT_STATUS_INT, "
                + Counters("SUM(C.{0}) AS {0}") + " FROM ACC_COUNTERS C JOIN ACC_DEVICE D ON D.DEVICE_ID = C.DEVICE_ID WHERE D.MANAGE = 1 GROUP BY C.ACCOUNT_ID")
        {
        }

        public virtual AccountInfoDataSet.ACCOUNTSDataTable GetAccountsData()
        {
            AccountInfoDataSet.ACCOUNTSDataTable dataTable = new AccountInfoDataSet.ACCOUNTSDataTable();
            Fill(dataTable, 0);
            // Adds the status text after filling, because the query returns only the number.
            AddAccountStatus(dataTable);
            return dataTable;
        }
    }

    /// <summary>Each device of ACC_DEVICE, managed or not, with the highest of its accounts' statuses and their counters summed.</summary>
    public class ACCOUNTING_DEVICESTableAdapter : FbTableAdapter
    {
        public ACCOUNTING_DEVICESTableAdapter()
            : base(null, "SELECT D.*, S.ACCOUNT_STATUS_INT, " + Counters("S.{0}") + " FROM ACC_DEVICE D LEFT JOIN (SELECT DEVICE_ID, MAX(ACCOUNT_STATUS_INT) AS ACCOUNT_STATUS_INT, "
                + Counters("SUM({0}) AS {0}") + " FROM ACC_COUNTERS GROUP BY DEVICE_ID) S ON S.DEVICE_ID = D.DEVICE_ID")
        {
        }

        public virtual AccountInfoDataSet.ACCOUNTING_DEVICESDataTable GetAccountingDevicesData()
        {
            AccountInfoDataSet.ACCOUNTING_DEVICESDataTable dataTable = new AccountInfoDataSet.ACCOUNTING_DEVICESDataTable();
            Fill(dataTable, 0);
            AddAccountStatus(dataTable);
            // Status is added before device columns. Each call accepts its changes, so the
            // returned rows are unchanged.
            AddDeviceColumns(dataTable);
            return dataTable;
        }
    }

    /// <summary>An account's counters on each managed device, with the device's data.</summary>
    public class DEVICE_ACCOUNTS_LINKTableAdapter : FbTableAdapter
    {
        public DEVICE_ACCOUNTS_LINKTableAdapter()
            : base(null, "SELECT C.* FROM ACC_COUNTERS C JOIN ACC_DEVICE D ON D.DEVICE_ID = C.DEVICE_ID WHERE C.ACCOUNT_ID = @ACCOUNT_ID AND D.MANAGE = 1")
        {
        }

        public virtual AccountInfoDataSet.DEVICE_ACCOUNTS_LINKDataTable GetDataByAccountID(string accountID)
        {
            AccountInfoDataSet.DEVICE_ACCOUNTS_LINKDataTable dataTable = new AccountInfoDataSet.DEVICE_ACCOUNTS_LINKDataTable();
            // The account ID fills the query's only parameter, @ACCOUNT_ID.
            Fill(dataTable, 0, accountID);
            AddDeviceColumns(dataTable);
            return dataTable;
        }
    }
}
