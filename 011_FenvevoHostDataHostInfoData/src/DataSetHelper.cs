using System;
using System.Data;

namespace Fenvevo.Host.Data.HostInfoData
{
    /// <summary>
    /// Joins a table with its parent tables. A field list names the columns, comma separated:
    /// "COLUMN" for a column of the source table, "Relation.COLUMN" for a column of the parent row
    /// reached through that relation of the source table. The joined column keeps the plain name.
    /// </summary>
    public class DataSetHelper
    {
        private DataSet dataSet;

        public DataSetHelper(ref DataSet dataSet)
        {
            this.dataSet = dataSet;
        }

        /// <summary>
        /// Creates an empty table with one column for each field, typed as its source column.
        /// </summary>
        public DataTable CreateJoinTable(string tableName, DataTable sourceTable, string fieldList)
        {
            DataTable table = new DataTable(tableName);
            foreach (string field in fieldList.Split(','))
            {
                string[] parts = field.Trim().Split('.');
                DataColumn column = parts.Length == 1 ? sourceTable.Columns[parts[0]]
                    : sourceTable.ParentRelations[parts[0]].ParentTable.Columns[parts[1]];
                table.Columns.Add(column.ColumnName, column.DataType);
            }
            return table;
        }

        /// <summary>
        /// Adds to destTable one row for each source row the filter selects, in the given sort
        /// order. A field of a missing parent row stays empty.
        /// </summary>
        public void InsertJoinInto(DataTable destTable, DataTable sourceTable, string fieldList, string rowFilter, string sort)
        {
            string[] fields = fieldList.Split(',');
            foreach (DataRow sourceRow in sourceTable.Select(rowFilter, sort))
            {
                DataRow row = destTable.NewRow();
                foreach (string field in fields)
                {
                    string[] parts = field.Trim().Split('.');
                    if (parts.Length == 1)
                    {
                        row[parts[0]] = sourceRow[parts[0]];
                    }
                    else
                    {
                        DataRow parentRow = sourceRow.GetParentRow(parts[0]);
                        if (parentRow != null)
                            row[parts[1]] = parentRow[parts[1]];
                    }
                }
                destTable.Rows.Add(row);
            }
        }
    }
}
