/*
 * String constants whose values equal their own names: column names of the account tables, the
 * name of the device-to-counters relation, and event names.
 */
namespace Fenvevo.Account.Data.AccountInfoData
{
    /// <summary>
    /// The column, relation and event names AccountInfoMemoryDB reads under these names.
    /// </summary>
    public partial class AccountInfoDBConstant
    {
        /// <summary>
        /// Prefix of the TBL_ACC_* table names that GetTables looks up among the public constants;
        /// not public itself, so that it is not taken for a table name.
        /// </summary>
        internal const string TBL_ACC = "TBL_ACC";

        /// <summary>
        /// Name under which AccountInfoDataSet adds the relation from ACC_DEVICE to ACC_COUNTERS on
        /// DEVICE_ID.
        /// </summary>
        public const string ACC_DEVICE_ACC_COUNTERS = "ACC_DEVICE_ACC_COUNTERS";

        /// <summary>
        /// ACCOUNT_ID, together with DEVICE_ID, keys the rows of ACC_COUNTERS and ACC_RESTRICTIONS.
        /// </summary>
        public const string ACCOUNT_ID = "ACCOUNT_ID";
        public const string ACCOUNT_STATUS = "ACCOUNT_STATUS";
        /// <summary>
        /// ACCOUNT_STATUS is a text column of ACC_COUNTERS, and ACCOUNT_STATUS_INT is its decimal
        /// companion.
        /// </summary>
        public const string ACCOUNT_STATUS_INT = "ACCOUNT_STATUS_INT";

        /// <summary>
        /// Nine of the 26 counter columns that AccountInfoDataSet.Counters lists for ACC_COUNTERS.
        /// </summary>
        public const string PRINT_TOTAL = "PRINT_TOTAL";
        public const string PRINT_FULLCOLOR = "PRINT_FULLCOLOR";
        public const string PRINT_SINGLECOLOR = "PRINT_SINGLECOLOR";
        public const string COPY_TOTAL = "COPY_TOTAL";
        public const string COPY_FULLCOLOR = "COPY_FULLCOLOR";
        public const string COPY_SINGLECOLOR = "COPY_SINGLECOLOR";
        public const string SCAN_TOTAL = "SCAN_TOTAL";
        public const string SCAN_OTHER = "SCAN_OTHER";
        public const string FAX_TRANSMISSION_PAGES = "FAX_TRANSMISSION_PAGES";

        /// <summary>
        /// Column names of ACC_RESTRICTIONS, which holds them as text; FAX_TRANSMISSION_R drops the
        /// _PAGES of its counter's name.
        /// </summary>
        public const string PRINT_TOTAL_R = "PRINT_TOTAL_R";
        public const string PRINT_FULLCOLOR_R = "PRINT_FULLCOLOR_R";
        public const string PRINT_SINGLECOLOR_R = "PRINT_SINGLECOLOR_R";
        public const string COPY_TOTAL_R = "COPY_TOTAL_R";
        public const string COPY_FULLCOLOR_R = "COPY_FULLCOLOR_R";
        public const string COPY_SINGLECOLOR_R = "COPY_SINGLECOLOR_R";
        public const string SCAN_TOTAL_R = "SCAN_TOTAL_R";
        public const string SCAN_OTHER_R = "SCAN_OTHER_R";
        public const string FAX_TRANSMISSION_R = "FAX_TRANSMISSION_R";

        /// <summary>
        /// Columns of ACC_MEDIA; ACC_MEDIA_LIST has a MEDIA_TYPE column as well.
        /// </summary>
        public const string PAPER_SIZE = "PAPER_SIZE";
        public const string MEDIA_TYPE = "MEDIA_TYPE";

        public const string EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_DEVICE = "EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_DEVICE";
        public const string EVENT_ACCOUNTING_SETTINGS_DATA_NEW_DEVICE = "EVENT_ACCOUNTING_SETTINGS_DATA_NEW_DEVICE";
        public const string EVENT_ACCOUNTING_SETTINGS_DATA_DELETE_ACCOUNT = "EVENT_ACCOUNTING_SETTINGS_DATA_DELETE_ACCOUNT";
        public const string EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_ACCOUNT_NOTIFICATION = "EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_ACCOUNT_NOTIFICATION";
        public const string EVENT_ACCOUNTING_DATA_ALL_OPERATIONS = "EVENT_ACCOUNTING_DATA_ALL_OPERATIONS";
        public const string EVENT_DEVICE_MANAGE = "EVENT_DEVICE_MANAGE";
    }
}
