/*
 * Builds the set of ten Firebird commands for the ACC_COUNTERS table and stores them in the
 * _commandCollection array. The commands cover reading all rows, reading rows filtered by device,
 * by account or by both, listing accounts absent from a device, deleting rows, inserting a full
 * counter row and updating a row by its key. Each command takes the adapter's Connection as it
 * stands when the method runs and declares its own named parameters. Commands are stored by
 * position, so any code that reads the array by index depends on the slot order set here.
 */
namespace Fenvevo.Account.Data.AccountInfoData.AccountInfoDataSetTableAdapters {
    
    
    public partial class ACC_COUNTERSTableAdapter : global::System.ComponentModel.Component {
        
        /// <summary>
        /// Fills the array slot by slot: it creates each command, attaches the connection, sets the
        /// SQL text, and then adds parameters in the order their placeholders appear in that text.
        /// Each run replaces the whole array with new command objects, so settings made on earlier
        /// commands are not carried over. The DebuggerNonUserCode attribute makes the debugger step
        /// over this method by default, so set a breakpoint inside it to trace command setup.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private void InitCommandCollection() {
            // The array length must match the highest slot index plus one. Slots 0 through 9 are
            // all filled below, so adding an eleventh command without enlarging this array would
            // throw IndexOutOfRangeException at the new assignment.
            this._commandCollection = new global::FirebirdSql.Data.FirebirdClient.FbCommand[10];
            this._commandCollection[0] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            // The command holds the connection object it receives here. It uses whatever state
            // that connection is in when it later executes, so the connection must be open, or be
            // opened by the caller, before the command runs.
            this._commandCollection[0].Connection = this.Connection;
            // Slot 0 selects every column of every row with no filter. On an empty table it
            // returns an empty result rather than an error.
            this._commandCollection[0].CommandText = @"SELECT     ACC_COUNTERS.*
FROM         ACC_COUNTERS";
            // CommandType.Text sends the SQL text to the server unchanged, so the placeholder
            // names inside the text must match the ParameterName values added below.
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[1] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._commandCollection[1].Connection = this.Connection;
            // Slot 1 deletes at most the rows matching both key columns. If either parameter is
            // null, the equality test yields unknown and no row is deleted.
            this._commandCollection[1].CommandText = @"DELETE FROM ACC_COUNTERS
WHERE     (DEVICE_ID = @Original_DEVICE_ID) AND (ACCOUNT_ID = @Original_ACCOUNT_ID)";
            this._commandCollection[1].CommandType = global::System.Data.CommandType.Text;
            // SourceColumn and SourceVersion.Original matter only when a data adapter fills this
            // parameter from a DataRow. Original then supplies the key as it was loaded, so the
            // row is still found if the key was edited in memory. When a caller sets Value
            // directly, these two settings have no effect.
            this._commandCollection[1].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@Original_DEVICE_ID", Size = 64, IsNullable = true, SourceColumn = "DEVICE_ID", SourceVersion = global::System.Data.DataRowVersion.Original });
            this._commandCollection[1].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@Original_ACCOUNT_ID", Size = 16, IsNullable = true, SourceColumn = "ACCOUNT_ID", SourceVersion = global::System.Data.DataRowVersion.Original });
            this._commandCollection[2] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._commandCollection[2].Connection = this.Connection;
            // Slot 2 removes every row for one device across all accounts. A device with five
            // account rows loses all five. A null device ID matches nothing, so no rows are
            // removed.
            this._commandCollection[2].CommandText = @"DELETE FROM ACC_COUNTERS
WHERE     (DEVICE_ID = @Original_DEVICE_ID)";
            this._commandCollection[2].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[2].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@Original_DEVICE_ID", Size = 64, IsNullable = true, SourceColumn = "DEVICE_ID", SourceVersion = global::System.Data.DataRowVersion.Original });
            this._commandCollection[3] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._commandCollection[3].Connection = this.Connection;
            // Slot 3 reads the row or rows for one device and account pair. It lists the columns
            // explicitly instead of using *, so a column added to the table appears in this result
            // only if it is added to this list. The embedded \r\n sequences only break up the SQL
            // text and do not change the query.
            this._commandCollection[3].CommandText = "SELECT     DEVICE_ID, ACCOUNT_ID, ACCOUNT_STATUS, ACCOUNT_STATUS_INT, ACCOUNT_NAME, A" +
"CCOUNT_SUBNAME, PRINT_TOTAL, PRINT_FULLCOLOR, \r\n                      PRINT_MONOCO" +
"LOR, COPY_TOTAL, COPY_FULLCOLOR, COPY_SINGLECOLOR, COPY_MONOCOLOR, FAX_RECEIVE, " +
"SCAN_TOTAL, SCAN_COPY, \r\n                      SCAN_FAX, SCAN_OTHER, FAX_TRANSMIS" +
"SION_PAGES, FAX_TRANSMISSION_TIME, DUPLEX_1_SIDED, DUPLEX_2_SIDED, COMBINE_NONE" +
", \r\n                      COMBINE_2_IN_1, COMBINE_4_IN_1, PS_1, PS_2, PS_3, PS_" +
"4, PS_5, PS_OTHER, PRINT_SINGLECOLOR, UPDATED\r\nFROM         ACC_COUNTERS\r\nWHERE " +
"    (DEVICE_ID = @DEVICE_ID) AND (ACCOUNT_ID = @ACCOUNT_ID)";
            this._commandCollection[3].CommandType = global::System.Data.CommandType.Text;
            // DEVICE_ID parameters are declared with Size 64 and ACCOUNT_ID parameters with Size
            // 16 throughout this method. These sizes are passed to the provider as declared, so
            // they should stay in step with the lengths of the table's columns.
            this._commandCollection[3].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@DEVICE_ID", Size = 64, IsNullable = true, SourceColumn = "DEVICE_ID" });
            this._commandCollection[3].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@ACCOUNT_ID", Size = 16, IsNullable = true, SourceColumn = "ACCOUNT_ID" });
            this._commandCollection[4] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._commandCollection[4].Connection = this.Connection;
            // Slot 4 returns one summary row per ACCOUNT_ID. Each MAX picks its own column's
            // highest value, so DEVICE_ID, ACCOUNT_NAME and ACCOUNT_SUBNAME can come from
            // different rows. For example, rows (D1, Ann) and (D2, Al) for one account give D2 and
            // Ann. The subquery compares DEVICE_ID with a fixed string literal instead of a
            // parameter, so an account is dropped only if it has a row stored under that exact
            // device ID. The command takes no parameters.
            this._commandCollection[4].CommandText = "SELECT     ACCOUNT_ID, MAX(DEVICE_ID) AS DEVICE_ID, MAX(ACCOUNT_NAME) AS ACCO" +
"UNT_NAME, MAX(ACCOUNT_SUBNAME) AS ACCOUNT_SUBNAME\r\nFROM         ACC_COUNTERS ACC" +
"1\r\nGROUP BY ACCOUNT_ID\r\nHAVING      (NOT EXISTS\r\n                          (" +
"SELECT     1 AS Expr1\r\n                            FROM          ACC_COUNTERS ACC" +
"\r\n                            WHERE      (DEVICE_ID = \'Not exist device ID\') AND" +
" (ACCOUNT_ID = ACC1.ACCOUNT_ID)))";
            // No parameters are added for slot 4 because its SQL text contains no placeholders.
            this._commandCollection[4].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[5] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._commandCollection[5].Connection = this.Connection;
            // Slot 5 reads every row for one account across all devices. It returns the same
            // columns as slot 3, but ACCOUNT_NAME and ACCOUNT_SUBNAME come before the status
            // columns. A data adapter fill matches result columns to DataTable columns by name, so
            // this difference in order does not change which value lands in which column. A null
            // account ID returns no rows.
            this._commandCollection[5].CommandText = "SELECT     DEVICE_ID, ACCOUNT_ID, ACCOUNT_NAME, ACCOUNT_SUBNAME, ACCOUNT_STA" +
"TUS, ACCOUNT_STATUS_INT, PRINT_TOTAL, PRINT_FULLCOLOR, \r\n                      PRI" +
"NT_MONOCOLOR, COPY_TOTAL, COPY_FULLCOLOR, COPY_SINGLECOLOR, COPY_MONOCOLOR, FAX_" +
"RECEIVE, SCAN_TOTAL, SCAN_COPY, \r\n                      SCAN_FAX, SCAN_OTHER, FAX_T" +
"RANSMISSION_PAGES, FAX_TRANSMISSION_TIME, DUPLEX_1_SIDED, DUPLEX_2_SIDED, COMBIN" +
"E_NONE, \r\n                      COMBINE_2_IN_1, COMBINE_4_IN_1, PS_1, PS_2, PS_3, " +
"PS_4, PS_5, PS_OTHER, PRINT_SINGLECOLOR, UPDATED\r\nFROM         ACC_COUNTERS\r\nWHE" +
"RE     (ACCOUNT_ID = @ACCOUNT_ID)";
            this._commandCollection[5].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[5].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@ACCOUNT_ID", Size = 16, IsNullable = true, SourceColumn = "ACCOUNT_ID" });
            this._commandCollection[6] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._commandCollection[6].Connection = this.Connection;
            // Slot 6 reads every row for one device across all accounts. It uses the same column
            // list as slot 3 and only the device filter. A null device ID returns no rows because
            // the equality test is never true.
            this._commandCollection[6].CommandText = "SELECT     DEVICE_ID, ACCOUNT_ID, ACCOUNT_STATUS, ACCOUNT_STATUS_INT, ACCOUNT_NAME, A" +
"CCOUNT_SUBNAME, PRINT_TOTAL, PRINT_FULLCOLOR, \r\n                      PRINT_MONOCO" +
"LOR, COPY_TOTAL, COPY_FULLCOLOR, COPY_SINGLECOLOR, COPY_MONOCOLOR, FAX_RECEIVE, " +
"SCAN_TOTAL, SCAN_COPY, \r\n                      SCAN_FAX, SCAN_OTHER, FAX_TRANSMIS" +
"SION_PAGES, FAX_TRANSMISSION_TIME, DUPLEX_1_SIDED, DUPLEX_2_SIDED, COMBINE_NONE" +
", \r\n                      COMBINE_2_IN_1, COMBINE_4_IN_1, PS_1, PS_2, PS_3, PS_" +
"4, PS_5, PS_OTHER, PRINT_SINGLECOLOR, UPDATED\r\nFROM         ACC_COUNTERS\r\nWHERE " +
"    (DEVICE_ID = @DEVICE_ID)";
            this._commandCollection[6].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[6].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@DEVICE_ID", Size = 64, IsNullable = true, SourceColumn = "DEVICE_ID" });
            this._commandCollection[7] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._commandCollection[7].Connection = this.Connection;
            // Slot 7 has the same shape as slot 4, but the device in the NOT EXISTS subquery is a
            // parameter. It lists each account that has no row for @DEVICE_ID. For example, if
            // account A has rows on D1 and D2 and account B has a row only on D2, passing D1
            // returns only B. If @DEVICE_ID is null, the subquery never matches, so every account
            // is returned.
            this._commandCollection[7].CommandText = "SELECT     ACCOUNT_ID, MAX(DEVICE_ID) AS DEVICE_ID, MAX(ACCOUNT_NAME) AS ACCO" +
"UNT_NAME, MAX(ACCOUNT_SUBNAME) AS ACCOUNT_SUBNAME\r\nFROM         ACC_COUNTERS ACC" +
"1\r\nGROUP BY ACCOUNT_ID\r\nHAVING      (NOT EXISTS\r\n                          (" +
"SELECT     1 AS Expr1\r\n                            FROM          ACC_COUNTERS ACC" +
"\r\n                            WHERE      (DEVICE_ID = @DEVICE_ID) AND (ACCOUNT_ID" +
" = ACC1.ACCOUNT_ID)))";
            this._commandCollection[7].CommandType = global::System.Data.CommandType.Text;
            // This is the only parameter of slot 7. It is used inside the correlated subquery,
            // while ACC1.ACCOUNT_ID ties each subquery run to the outer group.
            this._commandCollection[7].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@DEVICE_ID", Size = 64, IsNullable = true, SourceColumn = "DEVICE_ID" });
            this._commandCollection[8] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._commandCollection[8].Connection = this.Connection;
            // Slot 8 inserts one complete row with all 33 columns named explicitly. The parameter
            // list below follows the VALUES order exactly, with PRINT_SINGLECOLOR right after
            // PRINT_FULLCOLOR. To add a column, add it to the column list, to VALUES and to the
            // parameters at the matching place.
            this._commandCollection[8].CommandText = @"INSERT INTO ACC_COUNTERS
                      (DEVICE_ID, ACCOUNT_ID, ACCOUNT_STATUS, ACCOUNT_STATUS_INT, ACCOUNT_NAME, ACCOUNT_SUBNAME, PRINT_TOTAL, PRINT_FULLCOLOR, 
                      PRINT_SINGLECOLOR, PRINT_MONOCOLOR, COPY_TOTAL, COPY_FULLCOLOR, COPY_SINGLECOLOR, COPY_MONOCOLOR, FAX_RECEIVE, 
                      SCAN_TOTAL, SCAN_COPY, SCAN_FAX, SCAN_OTHER, FAX_TRANSMISSION_PAGES, FAX_TRANSMISSION_TIME, DUPLEX_1_SIDED, 
                      DUPLEX_2_SIDED, COMBINE_NONE, COMBINE_2_IN_1, COMBINE_4_IN_1, PS_1, PS_2, PS_3, PS_4, PS_5, PS_OTHER, UPDATED)
VALUES     (@DEVICE_ID, @ACCOUNT_ID, @ACCOUNT_STATUS, @ACCOUNT_STATUS_INT, @ACCOUNT_NAME, @ACCOUNT_SUBNAME, @PRINT_TOTAL, 
                      @PRINT_FULLCOLOR, @PRINT_SINGLECOLOR, @PRINT_MONOCOLOR, @COPY_TOTAL, @COPY_FULLCOLOR, @COPY_SINGLECOLOR, 
                      @COPY_MONOCOLOR, @FAX_RECEIVE, @SCAN_TOTAL, @SCAN_COPY, @SCAN_FAX, @SCAN_OTHER, @FAX_TRANSMISSION_PAGES, 
                      @FAX_TRANSMISSION_TIME, @DUPLEX_1_SIDED, @DUPLEX_2_SIDED, @COMBINE_NONE, @COMBINE_2_IN_1, @COMBINE_4_IN_1, @PS_1, 
                      @PS_2, @PS_3, @PS_4, @PS_5, @PS_OTHER, @UPDATED)";
            this._commandCollection[8].CommandType = global::System.Data.CommandType.Text;
            // The key values are taken from the row's current version, the default SourceVersion,
            // because a new row has no original version to read from.
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@DEVICE_ID", Size = 64, IsNullable = true, SourceColumn = "DEVICE_ID" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@ACCOUNT_ID", Size = 16, IsNullable = true, SourceColumn = "ACCOUNT_ID" });
            // String columns carry no DbType and are declared only with a Size, so the provider
            // decides their type from the value given. Numeric counters below set DbType.Decimal
            // explicitly.
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@ACCOUNT_STATUS", Size = 32, IsNullable = true, SourceColumn = "ACCOUNT_STATUS" });
            // Counters and the status number are sent as Decimal with Size 8. A caller that
            // assigns an int or long Value passes it through this Decimal parameter.
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@ACCOUNT_STATUS_INT", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "ACCOUNT_STATUS_INT" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@ACCOUNT_NAME", Size = 32, IsNullable = true, SourceColumn = "ACCOUNT_NAME" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@ACCOUNT_SUBNAME", Size = 64, IsNullable = true, SourceColumn = "ACCOUNT_SUBNAME" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PRINT_TOTAL", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PRINT_TOTAL" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PRINT_FULLCOLOR", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PRINT_FULLCOLOR" });
            // PRINT_SINGLECOLOR is declared with Size 4 here and in slot 9, while the other
            // counter parameters use Size 8. Keep both slots the same if either one changes.
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PRINT_SINGLECOLOR", DbType = global::System.Data.DbType.Decimal, Size = 4, IsNullable = true, SourceColumn = "PRINT_SINGLECOLOR" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PRINT_MONOCOLOR", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PRINT_MONOCOLOR" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COPY_TOTAL", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COPY_TOTAL" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COPY_FULLCOLOR", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COPY_FULLCOLOR" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COPY_SINGLECOLOR", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COPY_SINGLECOLOR" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COPY_MONOCOLOR", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COPY_MONOCOLOR" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@FAX_RECEIVE", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "FAX_RECEIVE" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@SCAN_TOTAL", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "SCAN_TOTAL" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@SCAN_COPY", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "SCAN_COPY" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@SCAN_FAX", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "SCAN_FAX" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@SCAN_OTHER", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "SCAN_OTHER" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@FAX_TRANSMISSION_PAGES", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "FAX_TRANSMISSION_PAGES" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@FAX_TRANSMISSION_TIME", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "FAX_TRANSMISSION_TIME" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@DUPLEX_1_SIDED", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "DUPLEX_1_SIDED" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@DUPLEX_2_SIDED", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "DUPLEX_2_SIDED" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COMBINE_NONE", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COMBINE_NONE" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COMBINE_2_IN_1", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COMBINE_2_IN_1" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COMBINE_4_IN_1", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COMBINE_4_IN_1" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PS_1", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PS_1" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PS_2", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PS_2" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PS_3", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PS_3" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PS_4", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PS_4" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PS_5", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PS_5" });
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PS_OTHER", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PS_OTHER" });
            // UPDATED is the only DateTime parameter. It is stored as supplied, because nothing in
            // this SQL fills in a timestamp on the server side.
            this._commandCollection[8].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@UPDATED", DbType = global::System.Data.DbType.DateTime, Size = 8, IsNullable = true, SourceColumn = "UPDATED" });
            this._commandCollection[9] = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this._commandCollection[9].Connection = this.Connection;
            // Slot 9 overwrites every non-key column of the row matched by both original key
            // values. DEVICE_ID and ACCOUNT_ID are not in the SET list, so this update cannot move
            // a row to a new key. If no row matches, the statement affects zero rows and raises no
            // error.
            this._commandCollection[9].CommandText = @"UPDATE    ACC_COUNTERS
SET              ACCOUNT_STATUS = @ACCOUNT_STATUS, ACCOUNT_STATUS_INT = @ACCOUNT_STATUS_INT, ACCOUNT_NAME = @ACCOUNT_NAME, 
                      ACCOUNT_SUBNAME = @ACCOUNT_SUBNAME, PRINT_TOTAL = @PRINT_TOTAL, PRINT_FULLCOLOR = @PRINT_FULLCOLOR, 
                      PRINT_SINGLECOLOR = @PRINT_SINGLECOLOR, PRINT_MONOCOLOR = @PRINT_MONOCOLOR, COPY_TOTAL = @COPY_TOTAL, 
                      COPY_FULLCOLOR = @COPY_FULLCOLOR, COPY_SINGLECOLOR = @COPY_SINGLECOLOR, COPY_MONOCOLOR = @COPY_MONOCOLOR, 
                      FAX_RECEIVE = @FAX_RECEIVE, SCAN_TOTAL = @SCAN_TOTAL, SCAN_COPY = @SCAN_COPY, SCAN_FAX = @SCAN_FAX, 
                      SCAN_OTHER = @SCAN_OTHER, FAX_TRANSMISSION_PAGES = @FAX_TRANSMISSION_PAGES, 
                      FAX_TRANSMISSION_TIME = @FAX_TRANSMISSION_TIME, DUPLEX_1_SIDED = @DUPLEX_1_SIDED, DUPLEX_2_SIDED = @DUPLEX_2_SIDED, 
                      COMBINE_NONE = @COMBINE_NONE, COMBINE_2_IN_1 = @COMBINE_2_IN_1, COMBINE_4_IN_1 = @COMBINE_4_IN_1, PS_1 = @PS_1, 
                      PS_2 = @PS_2, PS_3 = @PS_3, PS_4 = @PS_4, PS_5 = @PS_5, PS_OTHER = @PS_OTHER, UPDATED = @UPDATED
WHERE     (DEVICE_ID = @Original_DEVICE_ID) AND (ACCOUNT_ID = @Original_ACCOUNT_ID)";
            this._commandCollection[9].CommandType = global::System.Data.CommandType.Text;
            // The parameters follow the SET order first and then the two WHERE keys. The 31 SET
            // parameters mirror those of slot 8 minus the key columns, so a new column must be
            // added in both slots to stay writable.
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@ACCOUNT_STATUS", Size = 32, IsNullable = true, SourceColumn = "ACCOUNT_STATUS" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@ACCOUNT_STATUS_INT", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "ACCOUNT_STATUS_INT" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@ACCOUNT_NAME", Size = 32, IsNullable = true, SourceColumn = "ACCOUNT_NAME" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@ACCOUNT_SUBNAME", Size = 64, IsNullable = true, SourceColumn = "ACCOUNT_SUBNAME" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PRINT_TOTAL", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PRINT_TOTAL" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PRINT_FULLCOLOR", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PRINT_FULLCOLOR" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PRINT_SINGLECOLOR", DbType = global::System.Data.DbType.Decimal, Size = 4, IsNullable = true, SourceColumn = "PRINT_SINGLECOLOR" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PRINT_MONOCOLOR", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PRINT_MONOCOLOR" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COPY_TOTAL", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COPY_TOTAL" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COPY_FULLCOLOR", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COPY_FULLCOLOR" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COPY_SINGLECOLOR", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COPY_SINGLECOLOR" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COPY_MONOCOLOR", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COPY_MONOCOLOR" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@FAX_RECEIVE", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "FAX_RECEIVE" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@SCAN_TOTAL", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "SCAN_TOTAL" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@SCAN_COPY", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "SCAN_COPY" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@SCAN_FAX", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "SCAN_FAX" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@SCAN_OTHER", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "SCAN_OTHER" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@FAX_TRANSMISSION_PAGES", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "FAX_TRANSMISSION_PAGES" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@FAX_TRANSMISSION_TIME", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "FAX_TRANSMISSION_TIME" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@DUPLEX_1_SIDED", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "DUPLEX_1_SIDED" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@DUPLEX_2_SIDED", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "DUPLEX_2_SIDED" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COMBINE_NONE", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COMBINE_NONE" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COMBINE_2_IN_1", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COMBINE_2_IN_1" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@COMBINE_4_IN_1", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "COMBINE_4_IN_1" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PS_1", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PS_1" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PS_2", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PS_2" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PS_3", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PS_3" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PS_4", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PS_4" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PS_5", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PS_5" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@PS_OTHER", DbType = global::System.Data.DbType.Decimal, Size = 8, IsNullable = true, SourceColumn = "PS_OTHER" });
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@UPDATED", DbType = global::System.Data.DbType.DateTime, Size = 8, IsNullable = true, SourceColumn = "UPDATED" });
            // These two parameters read the row's original key version, like those in slot 1, so a
            // row loaded under one key and edited in memory is still updated in place. If either
            // value is null, no row matches.
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@Original_DEVICE_ID", Size = 64, IsNullable = true, SourceColumn = "DEVICE_ID", SourceVersion = global::System.Data.DataRowVersion.Original });
            // This is the last parameter added. It is the final slot filled in the array, after
            // which all ten commands are ready.
            this._commandCollection[9].Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter { ParameterName = "@Original_ACCOUNT_ID", Size = 16, IsNullable = true, SourceColumn = "ACCOUNT_ID", SourceVersion = global::System.Data.DataRowVersion.Original });
        }
    }
}
