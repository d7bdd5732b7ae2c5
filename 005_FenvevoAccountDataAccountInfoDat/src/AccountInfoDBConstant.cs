/*
 * Holds the string names for the accounting tables, their columns, change events, event parameter
 * keys and account status labels, plus the numeric limit levels. Two static helpers turn raw
 * values into these names. GetAccountStatusByInt maps a numeric limit level to a status label by
 * threshold. GetEventName picks the change-event name for a table and an EventType, and gives an
 * empty string whenever no event is defined for that pair. Both helpers are pure lookups on the
 * constants, with no shared mutable state.
 */
using Core.CoreServices;

namespace Fenvevo.Account.Data.AccountInfoData
{
    public partial class AccountInfoDBConstant
    {
        /// <summary>
        /// Event notification constant
        /// </summary>
        public const string EVENT_TYPE_CHANGE_MANAGE = "EVENT_DEVICE_MANAGE";
        /// <summary>
        /// GetEventName hands back exactly the six names from here through
        /// EVENT_TYPE_DID_DELETE_DEVICE: a new, updated or deleted device or account. No code here
        /// produces the remaining event names.
        /// </summary>
        public const string EVENT_TYPE_DID_NEW_DEVICE = "EVENT_ACCOUNTING_SETTINGS_DATA_NEW_DEVICE";
        public const string EVENT_TYPE_DID_NEW_ACCOUNT = "EVENT_ACCOUNTING_SETTINGS_DATA_NEW_ACCOUNT";
        public const string EVENT_TYPE_DID_UPDATE_ACCOUNT = "EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_ACCOUNT";
        public const string EVENT_TYPE_DID_UPDATE_DEVICE = "EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_DEVICE";
        public const string EVENT_TYPE_DID_DELETE_ACCOUNT = "EVENT_ACCOUNTING_SETTINGS_DATA_DELETE_ACCOUNT";
        public const string EVENT_TYPE_DID_DELETE_DEVICE = "EVENT_ACCOUNTING_SETTINGS_DATA_DELETE_DEVICE";
        public const string EVENT_TYPE_DID_GLOBAL_ACCOUNTING = "EVENT_ACCOUNTING_DATA_ALL_OPERATIONS";
        public const string EVENT_TYPE_ADD_EXISTING_DEVICE = "EVENT_TYPE_ADD_EXISTING_DEVICE";
        public const string EVENT_TYPE_DID_UPDATE_ACCOUNT_NOTIFICATION = "EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_ACCOUNT_NOTIFICATION";
        /// <summary>
        /// Event notification param keys
        /// </summary>
        public const string EVENT_PARAM_DID_OLD_VALUE = "DeviceAccountingDataOldValue";
        public const string EVENT_PARAM_DID_NEW_VALUE = "DeviceAccountingDataNewValue";
        public const string EVENT_PARAM_PREVIOUS_WARNING_LENEL = "PreviousWarningLevel";

        public const string TOTAL = "Total";
        public const string OTHER = "Other";

        /// <summary>
        /// Constant for table Device
        /// </summary>
        public const string TBL_ACC_DEVICE = "ACC_DEVICE";
        /// <summary>
        /// GetEventName handles only four of these tables by name. Any change to ACC_MEDIA_LIST, or
        /// to any other table name, yields an empty event name.
        /// </summary>
        public const string TBL_ACC_COUNTERS = "ACC_COUNTERS";
        public const string TBL_ACC_RESTRICTIONS = "ACC_RESTRICTIONS";
        public const string TBL_ACC_MEDIA = "ACC_MEDIA";
        public const string TBL_ACC_MEDIA_LIST = "ACC_MEDIA_LIST";

        public const string DEVICE_ID = "DEVICE_ID";
        public const string DEV_STATUS = "DEVICE_STATUS";
        public const string DEV_DISPLAYNAME = "DISPLAY_NAME";
        public const string DEV_HOSTNAME = "HOST_NAME";
        public const string DEV_MODELNAME = "MODEL_NAME";
        public const string DEV_BASEMODELNAME = "BASE_MODEL_NAME";
        public const string DEV_IPADDRESS = "IP_ADDRESS";
        public const string DB_IPADDRESS_FOR_SORTING = "IP_ADDRESS_FOR_SORTING";
        public const string DEV_COLORMONO = "COLOR_MONO";
        public const string DEV_MANAGE = "MANAGE";
        public const string DEV_NUMBERACCOUNTS = "NUMBER_ACCOUNTS";
        public const string DEV_LIMITCOUNTERUNIT = "LIMIT_COUNTER_UNIT";
        public const string DEV_LIMITCOUNTERMAX = "LIMITCOUNTER_MAX";
        public const string DEV_ACCOUNTMODEMAIN = "ACCOUNT_MODE_MAIN";
        public const string DEV_ACCOUNT_MODE = "ACCOUNT_MODE";
        public const string DEV_MANAGEMENT_TYPE = "MANAGEMENT_TYPE";
        public const string DEV_ERRORREPORT = "ERROR_REPORT";
        public const string DEV_LIMITREPORT = "LIMIT_REPORT";
        public const string DEV_JOBERROR = "JOB_ERROR";
        public const string DEV_JOBLIMMIT = "JOB_LIMMIT";
        public const string DEV_PRINT_PERMITTION = "PRINT_PERMITTION";
        public const string DEV_COPY_COUNTER = "COPY_COUNTER";

        /// <summary>
        /// Constant for table ACC_COUNTERS
        /// </summary>
        public const string ACC_ACCOUNTID = "ACCOUNT_ID";
        public const string ACC_ACCOUNTNAME = "ACCOUNT_NAME";
        public const string ACC_ACCOUNTSUBNAME = "ACCOUNT_SUBNAME";
        public const string ACC_STATUS = "ACCOUNT_STATUS";
        public const string ACC_STATUS_INT = "ACCOUNT_STATUS_INT";
        public const string ACC_PRINTTOTAL = "PRINT_TOTAL";
        public const string ACC_PRINTFULLCOLOR = "PRINT_FULLCOLOR";
        public const string ACC_PRINTSINGLECOLOR = "PRINT_SINGLECOLOR";
        public const string ACC_PRINTMONOCOLOR = "PRINT_MONOCOLOR";
        public const string ACC_COPYTOTAL = "COPY_TOTAL";
        public const string ACC_COPYFULLCOLOR = "COPY_FULLCOLOR";
        public const string ACC_COPYSINGLECOLOR = "COPY_SINGLECOLOR";
        public const string ACC_COPYMONOCOLOR = "COPY_MONOCOLOR";
        public const string ACC_FAXRECEIVE = "FAX_RECEIVE";
        public const string ACC_SCANTOTAL = "SCAN_TOTAL";
        public const string ACC_SCANCOPY = "SCAN_COPY";
        public const string ACC_SCANFAX = "SCAN_FAX";
        public const string ACC_SCANOTHER = "SCAN_OTHER";
        public const string ACC_FAXTRANSMISSIONPAGES = "FAX_TRANSMISSION_PAGES";
        public const string ACC_FAXTRANSMISSIONTIME = "FAX_TRANSMISSION_TIME";
        public const string ACC_DUPLEX1SIDED = "DUPLEX_1_SIDED";
        public const string ACC_DUPLEX2SIDED = "DUPLEX_2_SIDED";
        public const string ACC_COMBINENONE = "COMBINE_NONE";
        public const string ACC_COMBINE2IN1 = "COMBINE_2_IN_1";
        public const string ACC_COMBINE4IN1 = "COMBINE_4_IN_1";
        public const string ACC_PS1 = "PS_1";
        public const string ACC_PS2 = "PS_2";
        public const string ACC_PS3 = "PS_3";
        public const string ACC_PS4 = "PS_4";
        public const string ACC_PS5 = "PS_5";
        public const string ACC_PSOTHER = "PS_OTHER";
        public const string ACC_UPDATED = "UPDATED";

        /// <summary>
        /// These R-suffixed column names share their stems with the string-typed R fields of
        /// Account. Unlike the ACC_ counter columns, they are not carried as nullable longs.
        /// </summary>
        public const string ACCR_PRINTTOTAL = "PRINT_TOTAL_R";
        public const string ACCR_PRINTFULLCOLOR = "PRINT_FULLCOLOR_R";
        public const string ACCR_PRINTSINGLECOLOR = "PRINT_SINGLECOLOR_R";
        public const string ACCR_COPYTOTAL = "COPY_TOTAL_R";
        public const string ACCR_COPYFULLCOLOR = "COPY_FULLCOLOR_R";
        public const string ACCR_COPYSINGLECOLOR = "COPY_SINGLECOLOR_R";
        public const string ACCR_SCANTOTAL = "SCAN_TOTAL_R";
        public const string ACCR_SCANOTHER = "SCAN_OTHER_R";
        public const string ACCR_FAXTRANSMISSION = "FAX_TRANSMISSION_R";
        public const string ACCR_FAXTRANSMISSIONPORT = "FAX_TRANSMISSION_PORT_R";
        public const string ACCR_TOTALCOUNTER = "TOTAL_COUNTER";
        public const string MEDIA_ID = "MEDIA_ID";
        public const string DEV_PAPERSIZE = "PAPER_SIZE";
        public const string DEV_MADIATYPE = "MEDIA_TYPE";
        public const string DEV_MADIANAME = "MEDIA_NAME";

        /// <summary>
        /// These are the only three labels GetAccountStatusByInt can return, and it returns one for
        /// every input.
        /// </summary>
        public const string ACC_CONSTANT_NORMAL = "Normal";
        public const string ACC_CONSTANT_WARNING = "Warning";
        public const string ACC_CONSTANT_EXCEEDED = "Exceeded";

        /// <summary>
        /// GetAccountStatusByInt compares with &gt;= against these levels, so they act as lower
        /// bounds rather than exact matches. UNLIMIT (0) and NORMAL (1) are never compared, so both
        /// fall into the Normal band. Any value of 4 or more counts as Exceeded.
        /// </summary>
        public const int ACC_LIMIT_CONSTANT_UNLIMIT = 0;
        public const int ACC_LIMIT_CONSTANT_NORMAL = 1;
        public const int ACC_LIMIT_CONSTANT_WARNING = 2;
        public const int ACC_LIMIT_CONSTANT_EXCEEDED = 4;

        public const string SORT_TOTAL_ROW = "SORT_TOTAL_ROW";

        private static log4net.ILog logger = log4net.LogManager.GetLogger("fenvevo.log");

        private static AccountInfoDBConstant deviceDBConstant = null;

        /// <summary>
        /// Maps a numeric level to a label by checking the highest threshold first. For example, 5
        /// or 4 gives "Exceeded", 3 or 2 gives "Warning", and 1, 0 or a negative number gives
        /// "Normal". The method never fails and never returns null.
        /// </summary>
        public static string GetAccountStatusByInt(int status)
        {
            // The exceeded test has to come before the warning test. Otherwise a value such as 6
            // would already satisfy >= 2 and be reported as "Warning".
            if (status >= ACC_LIMIT_CONSTANT_EXCEEDED)
            {
                return ACC_CONSTANT_EXCEEDED;
            }
            if (status >= ACC_LIMIT_CONSTANT_WARNING)
            {
                return ACC_CONSTANT_WARNING;
            }
            return ACC_CONSTANT_NORMAL;
        }

        /// <summary>
        /// Picks the event name raised after a row change: the outer switch is on the kind of
        /// change, the inner one on the table. For example, (ACC_COUNTERS, Update) gives
        /// EVENT_TYPE_DID_UPDATE_ACCOUNT and (ACC_DEVICE, Delete) gives
        /// EVENT_TYPE_DID_DELETE_DEVICE. Callers should treat an empty result as "no event for this
        /// change". A null tableName matches no case, so it also gives an empty string rather than
        /// an exception.
        /// </summary>
        internal static string GetEventName(string tableName, EventType type)
        {
            // Starting from an empty string is what makes every unlisted table, and every
            // EventType other than Insert, Update and Delete, return "" instead of null.
            string resultStr = string.Empty;

            switch (type)
            {
                case EventType.Insert:
                    // ACC_MEDIA and ACC_RESTRICTIONS are listed only to state outright that they
                    // raise no event. This is the same result an unlisted table would get.
                    switch (tableName)
                    {
                        case TBL_ACC_DEVICE:
                            resultStr = EVENT_TYPE_DID_NEW_DEVICE;
                            break;
                        case TBL_ACC_MEDIA:
                            resultStr = string.Empty;
                            break;
                        case TBL_ACC_COUNTERS:
                            resultStr = EVENT_TYPE_DID_NEW_ACCOUNT;
                            break;
                        case TBL_ACC_RESTRICTIONS:
                            resultStr = string.Empty;
                            break;
                    }
                    break;
                case EventType.Update:
                    switch (tableName)
                    {
                        case TBL_ACC_DEVICE:
                            resultStr = EVENT_TYPE_DID_UPDATE_DEVICE;
                            break;
                        case TBL_ACC_MEDIA:
                            resultStr = string.Empty;
                            break;
                        case TBL_ACC_COUNTERS:
                            resultStr = EVENT_TYPE_DID_UPDATE_ACCOUNT;
                            break;
                        case TBL_ACC_RESTRICTIONS:
                            resultStr = string.Empty;
                            break;
                    }
                    break;
                case EventType.Delete:
                    switch (tableName)
                    {
                        case TBL_ACC_DEVICE:
                            resultStr = EVENT_TYPE_DID_DELETE_DEVICE;
                            break;
                        case TBL_ACC_MEDIA:
                            resultStr = string.Empty;
                            break;
                        case TBL_ACC_COUNTERS:
                            resultStr = EVENT_TYPE_DID_DELETE_ACCOUNT;
                            break;
                        case TBL_ACC_RESTRICTIONS:
                            resultStr = string.Empty;
                            break;
                    }
                    break;
                // Any other EventType value leaves resultStr empty.
                default:
                    break;

            }

            return resultStr;
        }

    }
}
