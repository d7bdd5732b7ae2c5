/*
 * Reads and writes ACC_COUNTERS rows through one shared FbDataAdapter and an indexed array of
 * Firebird commands, both built lazily on first use. Each Fill or Get method picks a command by
 * its index and hands it to FbTableAdapter.Fill, which binds the arguments by position, makes that
 * command the adapter's select command and fills the table. Update sends a table's changes back
 * through the same adapter. The connection comes from the DbController factory unless one is
 * assigned, and assigning one moves the adapter's commands and every query command onto it.
 */
using Fenvevo.Core.Services.DbController;
using FirebirdSql.Data.FirebirdClient;

namespace Fenvevo.Account.Data.AccountInfoData.AccountInfoDataSetTableAdapters
{
    /// <summary>
    /// The core of this adapter: its connection, the data adapter InitAdapter builds, the commands
    /// InitCommandCollection builds, and the fills and reads over them.
    /// </summary>
    public partial class ACC_COUNTERSTableAdapter : global::System.ComponentModel.Component
    {
        private FbDataAdapter _adapter;
        private FbConnection _connection;
        private FbCommand[] _commandCollection;

        public ACC_COUNTERSTableAdapter()
        {
            // Fill methods empty the target table first unless a caller turns this off.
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
                // Reading Adapter and CommandCollection here builds them if they don't exist yet,
                // so the new connection reaches every command, not just those already made.
                FbTableAdapter.SetConnection(value, Adapter, CommandCollection);
            }
        }

        internal FbCommand[] CommandCollection
        {
            get
            {
                if (_commandCollection == null)
                    InitCommandCollection();
                return _commandCollection;
            }
        }

        public virtual int Fill(AccountInfoDataSet.ACC_COUNTERSDataTable dataTable)
        {
            // Command 0 takes no arguments. With ClearBeforeFill false, the new rows are added to
            // what the table holds, or merged into it when it has a primary key. Returns the row
            // count the adapter reports.
            return FbTableAdapter.Fill(Adapter, CommandCollection[0], dataTable, ClearBeforeFill);
        }

        public virtual int FillAccount(AccountInfoDataSet.ACC_COUNTERSDataTable dataTable, string DEVICE_ID, string ACCOUNT_ID)
        {
            // Arguments are bound by position, so DEVICE_ID and ACCOUNT_ID must match the order of
            // command 3's parameters.
            return FbTableAdapter.Fill(Adapter, CommandCollection[3], dataTable, ClearBeforeFill, DEVICE_ID, ACCOUNT_ID);
        }

        public virtual int FillByAccountID(AccountInfoDataSet.ACC_COUNTERSDataTable dataTable, string ACCOUNT_ID)
        {
            return FbTableAdapter.Fill(Adapter, CommandCollection[5], dataTable, ClearBeforeFill, ACCOUNT_ID);
        }

        public virtual int FillByDeviceID(AccountInfoDataSet.ACC_COUNTERSDataTable dataTable, string DEVICE_ID)
        {
            return FbTableAdapter.Fill(Adapter, CommandCollection[6], dataTable, ClearBeforeFill, DEVICE_ID);
        }

        public virtual AccountInfoDataSet.ACC_COUNTERSDataTable GetAccount(string DEVICE_ID, string ACCOUNT_ID)
        {
            // Shares command 3 with FillAccount. Every Get method reuses the index of its Fill
            // counterpart.
            return Get(3, DEVICE_ID, ACCOUNT_ID);
        }

        public virtual AccountInfoDataSet.ACC_COUNTERSDataTable GetAllUniqueAccounts()
        {
            return Get(4);
        }

        public virtual AccountInfoDataSet.ACC_COUNTERSDataTable GetByAccountID(string ACCOUNT_ID)
        {
            return Get(5, ACCOUNT_ID);
        }

        public virtual AccountInfoDataSet.ACC_COUNTERSDataTable GetDataByDeviceID(string DEVICE_ID)
        {
            return Get(6, DEVICE_ID);
        }

        public virtual AccountInfoDataSet.ACC_COUNTERSDataTable GetNotExistAccounts(string DEVICE_ID)
        {
            return Get(7, DEVICE_ID);
        }

        public virtual int Update(AccountInfoDataSet.ACC_COUNTERSDataTable dataTable)
        {
            return Adapter.Update(dataTable);
        }

        /// <summary>
        /// Always clears, ignoring ClearBeforeFill, though the table is new and empty anyway. The
        /// row count from Fill is dropped, and callers get only the table.
        /// </summary>
        private AccountInfoDataSet.ACC_COUNTERSDataTable Get(int command, params object[] values)
        {
            AccountInfoDataSet.ACC_COUNTERSDataTable dataTable = new AccountInfoDataSet.ACC_COUNTERSDataTable();
            FbTableAdapter.Fill(Adapter, CommandCollection[command], dataTable, true, values);
            return dataTable;
        }
    }
}
