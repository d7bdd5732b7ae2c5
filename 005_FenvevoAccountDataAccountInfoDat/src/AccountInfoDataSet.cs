/*
 * Builds the typed account DataSet in code. A generic Table base turns a flat list of Type markers
 * and space-separated column names into columns and a primary key, and each nested table class
 * only passes its name, key count and column list. The constructor creates the five ACC_* tables
 * and links two of them to ACC_DEVICE by DEVICE_ID; the three joined tables start with no columns
 * and no key. Typed row classes read columns through casts, with IsXNull checks for the decimal
 * counters.
 */
using System;
using System.Data;
using System.Reflection;

namespace Fenvevo.Account.Data.AccountInfoData
{
    /// <summary>
    /// The account tables of the workspace database (part 010's ACC_* tables, with their keys), and
    /// the tables the account and device data are read into joined (ACCOUNTS, ACCOUNTING_DEVICES,
    /// DEVICE_ACCOUNTS_LINK: their columns come from the query and the device table).
    /// </summary>
    public class AccountInfoDataSet : DataSet
    {
        /// <summary>The counter columns of ACC_COUNTERS, in the order of its table.</summary>
        internal static readonly string[] Counters = {
            "PRINT_TOTAL", "PRINT_FULLCOLOR", "PRINT_SINGLECOLOR", "PRINT_MONOCOLOR", "COPY_TOTAL",
            "COPY_FULLCOLOR", "COPY_SINGLECOLOR", "COPY_MONOCOLOR", "FAX_RECEIVE", "SCAN_TOTAL",
            "SCAN_COPY", "SCAN_FAX", "SCAN_OTHER", "FAX_TRANSMISSION_PAGES",
            "FAX_TRANSMISSION_TIME", "DUPLEX_1_SIDED", "DUPLEX_2_SIDED", "COMBINE_NONE",
            "COMBINE_2_IN_1", "COMBINE_4_IN_1", "PS_1", "PS_2", "PS_3", "PS_4", "PS_5", "PS_OTHER"
            };

        /// <summary>
        /// Tables are added before the relations, because a DataRelation's columns must already
        /// belong to tables of this set.
        /// </summary>
        public AccountInfoDataSet()
        {
            DataSetName = "AccountInfoDataSet";
            Tables.Add(ACC_DEVICE = new ACC_DEVICEDataTable());
            Tables.Add(ACC_MEDIA = new ACC_MEDIADataTable());
            Tables.Add(ACC_MEDIA_LIST = new ACC_MEDIA_LISTDataTable());
            Tables.Add(ACC_COUNTERS = new ACC_COUNTERSDataTable());
            Tables.Add(ACC_RESTRICTIONS = new ACC_RESTRICTIONSDataTable());
            // Relations without constraints: an account's rows may be read without its device's.
            Relations.Add(new DataRelation(AccountInfoDBConstant.ACC_DEVICE_ACC_COUNTERS, ACC_DEVICE.Columns["DEVICE_ID"], ACC_COUNTERS.Columns["DEVICE_ID"], false));
            // Unlike the counters relation, this one is named by a literal. DEVICE_ID is text in
            // all three tables, which a relation needs, since parent and child column types must
            // match.
            Relations.Add(new DataRelation("ACC_DEVICE_ACC_RESTRICTIONS", ACC_DEVICE.Columns["DEVICE_ID"], ACC_RESTRICTIONS.Columns["DEVICE_ID"], false));
        }

        /// <summary>
        /// Set once by the constructor; each is the same object as the matching entry of Tables.
        /// </summary>
        public ACC_DEVICEDataTable ACC_DEVICE { get; private set; }
        public ACC_MEDIADataTable ACC_MEDIA { get; private set; }
        public ACC_MEDIA_LISTDataTable ACC_MEDIA_LIST { get; private set; }
        public ACC_COUNTERSDataTable ACC_COUNTERS { get; private set; }
        public ACC_RESTRICTIONSDataTable ACC_RESTRICTIONS { get; private set; }

        /// <summary>A table of typed rows; the columns given in order, the first keys of them the primary key.</summary>
        public class Table<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            /// <summary>
            /// Items are read left to right: a Type sets the type for every name after it until the
            /// next Type, a string is split on spaces into column names, and names before any Type
            /// are strings. E.g. ("T", 1, "A B", typeof(int), "C") gives string columns A and B, an
            /// int column C, and the key A.
            /// </summary>
            protected Table(string name, int keys, params object[] typesAndColumns)
            {
                TableName = name;
                Type type = typeof(string);
                foreach (object item in typesAndColumns)
                {
                    // A Type item adds no column; it only changes the type used for the names that
                    // follow.
                    if (item is Type)
                        type = (Type)item;
                    else
                        foreach (string column in ((string)item).Split(' '))
                            Columns.Add(column, type);
                }
                // The key is the first keys columns in the order they were added. keys must not
                // exceed the column count or Columns[i] throws, and 0 gives an empty key.
                DataColumn[] key = new DataColumn[keys];
                for (int i = 0; i < keys; i++)
                    key[i] = Columns[i];
                // Setting the key makes those columns unique and non-null, so adding a row with a
                // repeated or missing key throws.
                PrimaryKey = key;
            }

            /// <summary>
            /// Typed access by position; an index outside Rows throws, and the cast holds because
            /// the table creates its rows as TRow.
            /// </summary>
            public TRow this[int index]
            {
                get { return (TRow)Rows[index]; }
            }

            /// <summary>
            /// Returning TRow makes NewRow and loading build typed rows through NewRowFromBuilder.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(TRow);
            }

            /// <summary>
            /// DataTable calls this for every new row. The lookup includes non-public constructors
            /// because the row classes take their DataRowBuilder through an internal constructor; a
            /// TRow without such a constructor fails here.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return (TRow)Activator.CreateInstance(typeof(TRow), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { builder }, null);
            }
        }

        public class ACC_DEVICEDataTable : Table<ACC_DEVICERow>
        {
            /// <summary>
            /// Traced: DEVICE_ID is a string (no Type yet), MANAGE an int, then 12 string columns
            /// from NUMBER_ACCOUNTS to MANAGEMENT_TYPE, 14 in all; the 1 makes DEVICE_ID the key.
            /// </summary>
            public ACC_DEVICEDataTable()
                : base("ACC_DEVICE", 1, "DEVICE_ID", typeof(int), "MANAGE", typeof(string), "NUMBER_ACCOUNTS LIMIT_COUNTER_UNIT LIMITCOUNTER_MAX ACCOUNT_MODE_MAIN ACCOUNT_MODE ERROR_REPORT LIMIT_REPORT JOB_ERROR JOB_LIMMIT PRINT_PERMITTION COPY_COUNTER MANAGEMENT_TYPE")
            {
            }
        }

        public class ACC_MEDIADataTable : Table<DataRow>
        {
            /// <summary>
            /// There are no Type markers, so all four columns are strings; the key is DEVICE_ID
            /// plus MEDIA_ID.
            /// </summary>
            public ACC_MEDIADataTable()
                : base("ACC_MEDIA", 2, "DEVICE_ID MEDIA_ID PAPER_SIZE MEDIA_TYPE")
            {
            }
        }

        public class ACC_MEDIA_LISTDataTable : Table<DataRow>
        {
            /// <summary>
            /// Three keys over three columns puts every column in the key, so rows are told apart
            /// only by the whole triple.
            /// </summary>
            public ACC_MEDIA_LISTDataTable()
                : base("ACC_MEDIA_LIST", 3, "DEVICE_ID", typeof(int), "MEDIA_TYPE", typeof(string), "MEDIA_NAME")
            {
            }
        }

        public class ACC_COUNTERSDataTable : Table<ACC_COUNTERSRow>
        {
            /// <summary>
            /// Traced: DEVICE_ID, ACCOUNT_ID and ACCOUNT_STATUS are strings, ACCOUNT_STATUS_INT a
            /// decimal, ACCOUNT_NAME and ACCOUNT_SUBNAME strings, the 26 Counters names decimals
            /// (joined with spaces here and split again by Table), and UPDATED a DateTime. That
            /// makes 33 columns, keyed by DEVICE_ID and ACCOUNT_ID.
            /// </summary>
            public ACC_COUNTERSDataTable()
                : base("ACC_COUNTERS", 2, "DEVICE_ID ACCOUNT_ID ACCOUNT_STATUS", typeof(decimal), "ACCOUNT_STATUS_INT", typeof(string), "ACCOUNT_NAME ACCOUNT_SUBNAME",
                    typeof(decimal), string.Join(" ", Counters), typeof(DateTime), "UPDATED")
            {
            }
        }

        public class ACC_RESTRICTIONSDataTable : Table<DataRow>
        {
            /// <summary>
            /// All 13 columns are strings, the restriction values included; the key is DEVICE_ID
            /// plus ACCOUNT_ID.
            /// </summary>
            public ACC_RESTRICTIONSDataTable()
                : base("ACC_RESTRICTIONS", 2, "DEVICE_ID ACCOUNT_ID PRINT_TOTAL_R PRINT_FULLCOLOR_R PRINT_SINGLECOLOR_R COPY_TOTAL_R COPY_FULLCOLOR_R COPY_SINGLECOLOR_R SCAN_TOTAL_R SCAN_OTHER_R FAX_TRANSMISSION_R FAX_TRANSMISSION_PORT_R TOTAL_COUNTER")
            {
            }
        }

        /// <summary>Each account on the managed devices, its counters summed over them.</summary>
        public class ACCOUNTSDataTable : Table<ACCOUNTSRow>
        {
            /// <summary>
            /// As built here the primary key is empty, so Rows.Find throws on this table and rows
            /// are not checked for duplicates.
            /// </summary>
            public ACCOUNTSDataTable()
                : base("ACCOUNTS", 0)
            {
            }
        }

        /// <summary>Each device of ACC_DEVICE with its accounts' counters summed, and its device data.</summary>
        public class ACCOUNTING_DEVICESDataTable : Table<ACCOUNTING_DEVICESRow>
        {
            /// <summary>
            /// Built the same way as ACCOUNTS: no columns and no key here.
            /// </summary>
            public ACCOUNTING_DEVICESDataTable()
                : base("ACCOUNTING_DEVICES", 0)
            {
            }
        }

        /// <summary>An account's counters on each managed device, with the device data.</summary>
        public class DEVICE_ACCOUNTS_LINKDataTable : Table<DataRow>
        {
            /// <summary>
            /// Built the same way as ACCOUNTS: no columns and no key here.
            /// </summary>
            public DEVICE_ACCOUNTS_LINKDataTable()
                : base("DEVICE_ACCOUNTS_LINK", 0)
            {
            }
        }

        /// <summary>
        /// Typed access to two of ACC_DEVICE's 14 columns; the others are read through the indexer.
        /// </summary>
        public class ACC_DEVICERow : DataRow
        {
            internal ACC_DEVICERow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// A straight cast, so reading it while the column holds DBNull throws
            /// InvalidCastException.
            /// </summary>
            public string NUMBER_ACCOUNTS { get { return (string)this["NUMBER_ACCOUNTS"]; } set { this["NUMBER_ACCOUNTS"] = value; } }
            /// <summary>
            /// Cast to int, the type the constructor gave MANAGE; DBNull throws here as well.
            /// </summary>
            public int MANAGE { get { return (int)this["MANAGE"]; } set { this["MANAGE"] = value; } }
        }

        /// <summary>An account's counters on a device; its text columns read null where they are empty.</summary>
        public class ACC_COUNTERSRow : DataRow
        {
            internal ACC_COUNTERSRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// DEVICE_ID is in the primary key and so is never DBNull in a row of the table, which
            /// is what lets a straight cast stand here.
            /// </summary>
            public string DEVICE_ID { get { return (string)this["DEVICE_ID"]; } set { this["DEVICE_ID"] = value; } }
            public string ACCOUNT_ID { get { return this["ACCOUNT_ID"] as string; } set { this["ACCOUNT_ID"] = value; } }
            public string ACCOUNT_STATUS { get { return this["ACCOUNT_STATUS"] as string; } set { this["ACCOUNT_STATUS"] = value; } }
            public string ACCOUNT_NAME { get { return this["ACCOUNT_NAME"] as string; } set { this["ACCOUNT_NAME"] = value; } }
            public string ACCOUNT_SUBNAME { get { return this["ACCOUNT_SUBNAME"] as string; } set { this["ACCOUNT_SUBNAME"] = value; } }
            /// <summary>
            /// The decimal getters cast directly and throw on DBNull; call the matching IsXNull
            /// method first, e.g. IsACCOUNT_STATUS_INTNull before ACCOUNT_STATUS_INT.
            /// </summary>
            public decimal ACCOUNT_STATUS_INT { get { return (decimal)this["ACCOUNT_STATUS_INT"]; } set { this["ACCOUNT_STATUS_INT"] = value; } }
            public bool IsACCOUNT_STATUS_INTNull() { return IsNull("ACCOUNT_STATUS_INT"); }
            public decimal PRINT_TOTAL { get { return (decimal)this["PRINT_TOTAL"]; } set { this["PRINT_TOTAL"] = value; } }
            public bool IsPRINT_TOTALNull() { return IsNull("PRINT_TOTAL"); }
            public decimal PRINT_FULLCOLOR { get { return (decimal)this["PRINT_FULLCOLOR"]; } set { this["PRINT_FULLCOLOR"] = value; } }
            public bool IsPRINT_FULLCOLORNull() { return IsNull("PRINT_FULLCOLOR"); }
            public decimal PRINT_SINGLECOLOR { get { return (decimal)this["PRINT_SINGLECOLOR"]; } set { this["PRINT_SINGLECOLOR"] = value; } }
            public bool IsPRINT_SINGLECOLORNull() { return IsNull("PRINT_SINGLECOLOR"); }
            public decimal PRINT_MONOCOLOR { get { return (decimal)this["PRINT_MONOCOLOR"]; } set { this["PRINT_MONOCOLOR"] = value; } }
            public bool IsPRINT_MONOCOLORNull() { return IsNull("PRINT_MONOCOLOR"); }
            public decimal COPY_TOTAL { get { return (decimal)this["COPY_TOTAL"]; } set { this["COPY_TOTAL"] = value; } }
            public bool IsCOPY_TOTALNull() { return IsNull("COPY_TOTAL"); }
            public decimal COPY_FULLCOLOR { get { return (decimal)this["COPY_FULLCOLOR"]; } set { this["COPY_FULLCOLOR"] = value; } }
            public bool IsCOPY_FULLCOLORNull() { return IsNull("COPY_FULLCOLOR"); }
            public decimal COPY_SINGLECOLOR { get { return (decimal)this["COPY_SINGLECOLOR"]; } set { this["COPY_SINGLECOLOR"] = value; } }
            public bool IsCOPY_SINGLECOLORNull() { return IsNull("COPY_SINGLECOLOR"); }
            public decimal COPY_MONOCOLOR { get { return (decimal)this["COPY_MONOCOLOR"]; } set { this["COPY_MONOCOLOR"] = value; } }
            public bool IsCOPY_MONOCOLORNull() { return IsNull("COPY_MONOCOLOR"); }
            public decimal FAX_RECEIVE { get { return (decimal)this["FAX_RECEIVE"]; } set { this["FAX_RECEIVE"] = value; } }
            public bool IsFAX_RECEIVENull() { return IsNull("FAX_RECEIVE"); }
            public decimal SCAN_TOTAL { get { return (decimal)this["SCAN_TOTAL"]; } set { this["SCAN_TOTAL"] = value; } }
            public bool IsSCAN_TOTALNull() { return IsNull("SCAN_TOTAL"); }
            public decimal SCAN_COPY { get { return (decimal)this["SCAN_COPY"]; } set { this["SCAN_COPY"] = value; } }
            public bool IsSCAN_COPYNull() { return IsNull("SCAN_COPY"); }
            public decimal SCAN_FAX { get { return (decimal)this["SCAN_FAX"]; } set { this["SCAN_FAX"] = value; } }
            public bool IsSCAN_FAXNull() { return IsNull("SCAN_FAX"); }
            public decimal SCAN_OTHER { get { return (decimal)this["SCAN_OTHER"]; } set { this["SCAN_OTHER"] = value; } }
            public bool IsSCAN_OTHERNull() { return IsNull("SCAN_OTHER"); }
            public decimal FAX_TRANSMISSION_PAGES { get { return (decimal)this["FAX_TRANSMISSION_PAGES"]; } set { this["FAX_TRANSMISSION_PAGES"] = value; } }
            public bool IsFAX_TRANSMISSION_PAGESNull() { return IsNull("FAX_TRANSMISSION_PAGES"); }
            public decimal FAX_TRANSMISSION_TIME { get { return (decimal)this["FAX_TRANSMISSION_TIME"]; } set { this["FAX_TRANSMISSION_TIME"] = value; } }
            public bool IsFAX_TRANSMISSION_TIMENull() { return IsNull("FAX_TRANSMISSION_TIME"); }
            public decimal DUPLEX_1_SIDED { get { return (decimal)this["DUPLEX_1_SIDED"]; } set { this["DUPLEX_1_SIDED"] = value; } }
            public bool IsDUPLEX_1_SIDEDNull() { return IsNull("DUPLEX_1_SIDED"); }
            public decimal DUPLEX_2_SIDED { get { return (decimal)this["DUPLEX_2_SIDED"]; } set { this["DUPLEX_2_SIDED"] = value; } }
            public bool IsDUPLEX_2_SIDEDNull() { return IsNull("DUPLEX_2_SIDED"); }
            public decimal COMBINE_NONE { get { return (decimal)this["COMBINE_NONE"]; } set { this["COMBINE_NONE"] = value; } }
            public bool IsCOMBINE_NONENull() { return IsNull("COMBINE_NONE"); }
            public decimal COMBINE_2_IN_1 { get { return (decimal)this["COMBINE_2_IN_1"]; } set { this["COMBINE_2_IN_1"] = value; } }
            public bool IsCOMBINE_2_IN_1Null() { return IsNull("COMBINE_2_IN_1"); }
            public decimal COMBINE_4_IN_1 { get { return (decimal)this["COMBINE_4_IN_1"]; } set { this["COMBINE_4_IN_1"] = value; } }
            public bool IsCOMBINE_4_IN_1Null() { return IsNull("COMBINE_4_IN_1"); }
            public decimal PS_1 { get { return (decimal)this["PS_1"]; } set { this["PS_1"] = value; } }
            public bool IsPS_1Null() { return IsNull("PS_1"); }
            public decimal PS_2 { get { return (decimal)this["PS_2"]; } set { this["PS_2"] = value; } }
            public bool IsPS_2Null() { return IsNull("PS_2"); }
            public decimal PS_3 { get { return (decimal)this["PS_3"]; } set { this["PS_3"] = value; } }
            public bool IsPS_3Null() { return IsNull("PS_3"); }
            public decimal PS_4 { get { return (decimal)this["PS_4"]; } set { this["PS_4"] = value; } }
            public bool IsPS_4Null() { return IsNull("PS_4"); }
            public decimal PS_5 { get { return (decimal)this["PS_5"]; } set { this["PS_5"] = value; } }
            public bool IsPS_5Null() { return IsNull("PS_5"); }
            public decimal PS_OTHER { get { return (decimal)this["PS_OTHER"]; } set { this["PS_OTHER"] = value; } }
            public bool IsPS_OTHERNull() { return IsNull("PS_OTHER"); }
            /// <summary>
            /// UPDATED has no IsUPDATEDNull companion, so a row whose UPDATED is DBNull throws
            /// here.
            /// </summary>
            public DateTime UPDATED { get { return (DateTime)this["UPDATED"]; } set { this["UPDATED"] = value; } }
        }

        /// <summary>
        /// Adds no typed properties; the columns of ACCOUNTS rows are read by name.
        /// </summary>
        public class ACCOUNTSRow : DataRow
        {
            internal ACCOUNTSRow(DataRowBuilder builder)
                : base(builder)
            {
            }
        }

        /// <summary>
        /// Gives ACCOUNTING_DEVICESDataTable its own row type for Table's indexer; its columns are
        /// read by name.
        /// </summary>
        public class ACCOUNTING_DEVICESRow : DataRow
        {
            internal ACCOUNTING_DEVICESRow(DataRowBuilder builder)
                : base(builder)
            {
            }
        }
    }
}
