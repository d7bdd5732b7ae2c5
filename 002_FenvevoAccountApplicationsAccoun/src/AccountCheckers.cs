using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonDeviceProperties.CharSets;

namespace Fenvevo.Account.Applications.AccountInfo.AddRemove
{
    /// <summary>
    /// An account ID: 1 to 8 digits; against an accounts table, one the table doesn't hold; for
    /// devices, one that is not already on every one of them.
    /// </summary>
    public class AccountIdTextBoxValueChecker : TextBoxValueCharSetChecker
    {
        public const int MaxLength = 8;
        readonly List<string> deviceIds;
        readonly DataTable accountsTable;
        string fault = "account_id_value";

        public AccountIdTextBoxValueChecker(List<string> deviceIds) : base(CharPatterns.Digits)
        {
            this.deviceIds = deviceIds;
        }

        public AccountIdTextBoxValueChecker(DataTable accountsTable) : base(CharPatterns.Digits)
        {
            this.accountsTable = accountsTable;
        }

        public override string ValueDescription
        {
            get { return string.Format(LocalizeManager.GetLocalized(fault), MaxLength); }
        }

        public override bool CheckValue(string value)
        {
            value = (value ?? string.Empty).Trim();
            fault = "account_id_value";
            if (value.Length == 0 || value.Length > MaxLength || !base.CheckValue(value))
                return false;
            fault = "account_id_exists";
            if (accountsTable != null)
                return !AccountNameTextBoxValueChecker.Holds(accountsTable, AccountInfoDBConstant.ACCOUNT_ID, value);
            return !deviceIds.All(deviceId => AccountInfoMemoryDB.IsAccountExistOnDevice(deviceId, value));
        }
    }

    /// <summary>
    /// An account name for SF devices, which tell accounts apart by name too: one that no account
    /// of the table (or of the devices) has.
    /// </summary>
    public class AccountNameTextBoxValueChecker : TextBoxValueChecker
    {
        readonly List<string> deviceIds;
        readonly DataTable accountsTable;
        readonly string column;

        public AccountNameTextBoxValueChecker(List<string> deviceIds) : this(deviceIds, null, AccountInfoDBConstant.ACC_ACCOUNTNAME)
        {
        }

        public AccountNameTextBoxValueChecker(DataTable accountsTable) : this(null, accountsTable, AccountInfoDBConstant.ACC_ACCOUNTNAME)
        {
        }

        protected AccountNameTextBoxValueChecker(List<string> deviceIds, DataTable accountsTable, string column)
        {
            this.deviceIds = deviceIds;
            this.accountsTable = accountsTable;
            this.column = column;
        }

        public override string ValueDescription
        {
            get { return LocalizeManager.GetLocalized("account_" + column.ToLower() + "_exists"); }
        }

        public override bool CheckValue(string value)
        {
            value = (value ?? string.Empty).Trim();
            if (value.Length == 0)
                return true;
            if (accountsTable != null)
                return !Holds(accountsTable, column, value);
            return !deviceIds.Any(deviceId => Holds(AccountInfoMemoryDB.GetDeviceCounters(deviceId), column, value));
        }

        /// <summary>Whether a row of the table has the value in the column (trimmed, case-sensitive).</summary>
        internal static bool Holds(DataTable table, string column, string value)
        {
            return table.Rows.Cast<DataRow>().Any(row => row.RowState != DataRowState.Deleted && !row.IsNull(column) && row[column].ToString().Trim() == value);
        }
    }

    /// <summary>An account sub-name for SF devices: empty, or one that no account of the table (or of the devices) has.</summary>
    public class AccountSubNameTextBoxValueChecker : AccountNameTextBoxValueChecker
    {
        public AccountSubNameTextBoxValueChecker(List<string> deviceIds) : base(deviceIds, null, AccountInfoDBConstant.ACC_ACCOUNTSUBNAME)
        {
        }

        public AccountSubNameTextBoxValueChecker(DataTable accountsTable) : base(null, accountsTable, AccountInfoDBConstant.ACC_ACCOUNTSUBNAME)
        {
        }
    }
}
