/*
 * A one-table DataSet for the report settings, plus the adapter that moves its rows to and from
 * the database with insert, update and delete SQL built from the table's own columns.
 */
using System;
using System.Data;
using System.Linq;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Account.Data.AccountInfoData.AccountInfoDataSetTableAdapters;

namespace Fenvevo.Account.Applications.CounterReport.Data
{
    /// <summary>The counter report settings of the workspace database (part 010's ACC_REPORT_SETTINGS).</summary>
    public class ReportDataSet : DataSet
    {
        public ReportDataSet()
        {
            DataSetName = "ReportDataSet";
            Tables.Add(ACC_REPORT_SETTINGS = new ACC_REPORT_SETTINGSDataTable());
        }

        public ACC_REPORT_SETTINGSDataTable ACC_REPORT_SETTINGS { get; private set; }

        public class ACC_REPORT_SETTINGSDataTable : AccountInfoDataSet.Table<ACC_REPORT_SETTINGSRow>
        {
            /// <summary>
            /// Types follow the Type markers: REPORT_ID and REPORT_NAME strings, LAST_REPORT a
            /// DateTime, REPORT_MODE, MONTH_DAY and WEEK_DAY ints, TIME a DateTime, EMAIL_ADDRESSES
            /// a string, FILE_FORMAT an int, EMAIL_SUBJECT a string, AUTOMATIC_RESET an int. The 1
            /// makes REPORT_ID the key.
            /// </summary>
            public ACC_REPORT_SETTINGSDataTable()
                : base("ACC_REPORT_SETTINGS", 1, "REPORT_ID REPORT_NAME", typeof(DateTime), "LAST_REPORT", typeof(int), "REPORT_MODE MONTH_DAY WEEK_DAY",
                    typeof(DateTime), "TIME", typeof(string), "EMAIL_ADDRESSES", typeof(int), "FILE_FORMAT", typeof(string), "EMAIL_SUBJECT", typeof(int), "AUTOMATIC_RESET")
            {
            }
        }

        public class ACC_REPORT_SETTINGSRow : DataRow
        {
            internal ACC_REPORT_SETTINGSRow(DataRowBuilder builder)
                : base(builder)
            {
            }
        }
    }
}

namespace Fenvevo.Account.Applications.CounterReport.Data.ReportDataSetTableAdapters
{
    /// <summary>Reads and writes ACC_REPORT_SETTINGS, the report keyed by REPORT_ID (its TIME column quoted, a reserved word).</summary>
    public class ACC_REPORT_SETTINGSTableAdapter : FbTableAdapter
    {
        public ACC_REPORT_SETTINGSTableAdapter()
            : base(null, "SELECT * FROM ACC_REPORT_SETTINGS")
        {
            // Column names are read from a fresh table, so a column added to the table definition
            // is also written by the insert and update commands.
            string[] columns = new ReportDataSet.ACC_REPORT_SETTINGSDataTable().Columns.Cast<DataColumn>().Select(column => column.ColumnName).ToArray();
            // Produces INSERT INTO ACC_REPORT_SETTINGS ("REPORT_ID", "REPORT_NAME", ...) VALUES
            // (@REPORT_ID, @REPORT_NAME, ...), with every column name quoted.
            Adapter.InsertCommand = Command("INSERT INTO ACC_REPORT_SETTINGS (\"" + string.Join("\", \"", columns) + "\") VALUES (@" + string.Join(", @", columns) + ")", null);
            // Every column, the key included, is set from the row, while the WHERE clause uses the
            // original REPORT_ID, so a report whose ID was changed is still found.
            Adapter.UpdateCommand = Command("UPDATE ACC_REPORT_SETTINGS SET " + string.Join(", ", columns.Select(column => "\"" + column + "\" = @" + column))
                + " WHERE REPORT_ID = @Original_REPORT_ID", null);
            Adapter.DeleteCommand = Command("DELETE FROM ACC_REPORT_SETTINGS WHERE REPORT_ID = @Original_REPORT_ID", null);
        }

        public virtual int Fill(ReportDataSet.ACC_REPORT_SETTINGSDataTable dataTable)
        {
            return Fill(dataTable, 0);
        }

        public virtual int Update(ReportDataSet.ACC_REPORT_SETTINGSDataTable dataTable)
        {
            // The data adapter sends each added, changed or deleted row through the matching
            // command built in the constructor.
            return Adapter.Update(dataTable);
        }
    }
}
