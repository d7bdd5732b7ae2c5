using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Device.Applications.CommonDeviceProperties;

namespace Fenvevo.Account.Applications.AccountInfoExport
{
    /// <summary>
    /// Writes account data to files: CSV (a header line of the columns' titles, then a line for
    /// each row) or XML (the title, the columns, then each row with an element for each column);
    /// the account-ID list for the printer driver is a CSV file of "ID,name" lines.
    /// </summary>
    public class Export
    {
        public enum ExportType
        {
            CSV,
            XML
        }

        public enum AccountingDataExportType
        {
            /// <summary>One row: the account with its counters summed over the devices.</summary>
            ExportMergedAccountingData,
            /// <summary>A row for each device: the device and every counter of the account there.</summary>
            ExportAllAccoutningDatas
        }

        static readonly Export instance = new Export();
        static readonly string[] deviceColumns = { "DISPLAY_NAME", "IP_ADDRESS", "HOST_NAME", "MODEL_NAME" };

        public static Export Instance
        {
            get { return instance; }
        }

        public static string GetCsvFilter()
        {
            return LocalizeManager.GetLocalized("csv_filter");
        }

        /// <summary>
        /// Writes the account's data on the devices (CSV, XML for a .xml file) while a progress
        /// window shows; translateHeaders: the columns' titles as the views show them, else their names.
        /// </summary>
        public static void ExportAccountingInformationWithProgressBar(List<string> deviceIds, string accountId, bool translateHeaders, string filePath, AccountingDataExportType type)
        {
            WithProgressBar(delegate
            {
                DataTable table = GetAccountingData(deviceIds, accountId, type);
                Dictionary<string, string> columns = table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName,
                    c => translateHeaders ? AccountInfo.AccountInfo.Instance.CommonResources.GetString(c.ColumnName.ToLower()) ?? c.ColumnName : c.ColumnName);
                Instance.ExportToFile(Path.GetExtension(filePath).Equals(".xml", StringComparison.OrdinalIgnoreCase) ? ExportType.XML : ExportType.CSV,
                    filePath, new ArrayList(table.Rows), columns, accountId);
            });
        }

        /// <summary>The account's rows on the devices (ACC_COUNTERS), merged into one or with each device's columns.</summary>
        internal static DataTable GetAccountingData(List<string> deviceIds, string accountId, AccountingDataExportType type)
        {
            DataRow[] counters = AccountInfoMemoryDB.GetCountersByAccountID(accountId).Rows.Cast<DataRow>()
                .Where(row => deviceIds.Contains((string)row[AccountInfoDBConstant.DEVICE_ID])).ToArray();
            DataTable table = new DataTable(accountId);
            string[] accountColumns = { AccountInfoDBConstant.ACCOUNT_ID, AccountInfoDBConstant.ACC_ACCOUNTNAME, AccountInfoDBConstant.ACC_ACCOUNTSUBNAME };
            if (type == AccountingDataExportType.ExportAllAccoutningDatas)
                foreach (string column in deviceColumns)
                    table.Columns.Add(column);
            foreach (string column in accountColumns)
                table.Columns.Add(column);
            foreach (string column in AccountInfoDataSet.Counters)
                table.Columns.Add(column, typeof(decimal));
            if (type == AccountingDataExportType.ExportAllAccoutningDatas)
            {
                table.Columns.Add(AccountInfoDBConstant.ACCOUNT_STATUS);
                table.Columns.Add(AccountInfoDBConstant.ACC_UPDATED, typeof(DateTime));
                foreach (DataRow row in counters)
                {
                    DataRow line = table.Rows.Add();
                    foreach (string column in deviceColumns)
                        line[column] = AccountInfo.AccountInfo.Instance.GetPropertyById((string)row[AccountInfoDBConstant.DEVICE_ID], column);
                    foreach (DataColumn column in table.Columns)
                        if (row.Table.Columns.Contains(column.ColumnName))
                            line[column] = row[column.ColumnName];
                }
            }
            else if (counters.Length > 0)
            {
                DataRow line = table.Rows.Add();
                foreach (string column in accountColumns)
                    line[column] = counters[0][column];
                foreach (string column in AccountInfoDataSet.Counters)
                    if (counters.Any(row => !row.IsNull(column)))
                        line[column] = counters.Where(row => !row.IsNull(column)).Sum(row => (decimal)row[column]);
            }
            return table;
        }

        /// <summary>Writes the accounts' IDs and names as the printer driver reads its account list: an "ID,name" line each.</summary>
        public static void ExportAccountIDListInKXDriverFormatWithProgressBar(Dictionary<string, string> accountIdToName, string filePath)
        {
            WithProgressBar(delegate
            {
                File.WriteAllLines(filePath, accountIdToName.Select(account => Csv(account.Key) + "," + Csv(account.Value)), Encoding.UTF8);
            });
        }

        /// <summary>Writes the rows' values of the columns (keys; values: their titles) as CSV or XML.</summary>
        public void ExportToFile(ExportType type, string filePath, ArrayList rows, Dictionary<string, string> columnToHeader, string title)
        {
            if (type == ExportType.CSV)
            {
                List<string> lines = new List<string> { string.Join(",", columnToHeader.Values.Select(Csv)) };
                foreach (DataRow row in rows)
                    lines.Add(string.Join(",", columnToHeader.Keys.Select(column => Csv(Text(row[column])))));
                File.WriteAllLines(filePath, lines, Encoding.UTF8);
                return;
            }
            using (XmlWriter writer = XmlWriter.Create(filePath, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("Export");
                writer.WriteAttributeString("title", title);
                writer.WriteStartElement("Columns");
                foreach (KeyValuePair<string, string> column in columnToHeader)
                {
                    writer.WriteStartElement("Column");
                    writer.WriteAttributeString("name", column.Key);
                    writer.WriteAttributeString("title", column.Value);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                foreach (DataRow row in rows)
                {
                    writer.WriteStartElement("Row");
                    foreach (string column in columnToHeader.Keys)
                        writer.WriteElementString(column, Text(row[column]));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        static string Text(object value)
        {
            return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        static string Csv(string value)
        {
            value = value ?? string.Empty;
            return value.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>Runs the writing while a progress window shows; a failure stays in the window.</summary>
        static void WithProgressBar(MethodInvoker write)
        {
            using (LoadingWindow window = new LoadingWindow())
            {
                window.SetWindowCaption(LocalizeManager.GetLocalized("caption_export"));
                window.SetHeaderText(LocalizeManager.GetLocalized("exporting"));
                window.SetProgressType(ProgressBarStyle.Marquee);
                window.ProcessDelegate = delegate(IProgressSender sender)
                {
                    write();
                    sender.ThreadFinished(true);
                    sender.CloseProgress();
                };
                window.ShowDialog();
            }
        }
    }
}
