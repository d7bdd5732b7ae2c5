namespace Fenvevo.Account.Data.AccountInfoData.AccountInfoDataSetTableAdapters {
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    public partial class ACC_COUNTERSTableAdapter : global::System.ComponentModel.Component {

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, false)]
        public virtual int UpdateAccount(string ACCOUNT_STATUS, global::System.Nullable<decimal> ACCOUNT_STATUS_INT, string ACCOUNT_NAME, string ACCOUNT_SUBNAME, global::System.Nullable<decimal> PRINT_TOTAL, global::System.Nullable<decimal> PRINT_FULLCOLOR, global::System.Nullable<decimal> PRINT_SINGLECOLOR, global::System.Nullable<decimal> PRINT_MONOCOLOR, global::System.Nullable<decimal> COPY_TOTAL, global::System.Nullable<decimal> COPY_FULLCOLOR, global::System.Nullable<decimal> COPY_SINGLECOLOR, global::System.Nullable<decimal> COPY_MONOCOLOR, global::System.Nullable<decimal> FAX_RECEIVE, global::System.Nullable<decimal> SCAN_TOTAL, global::System.Nullable<decimal> SCAN_COPY, global::System.Nullable<decimal> SCAN_FAX, global::System.Nullable<decimal> SCAN_OTHER, global::System.Nullable<decimal> FAX_TRANSMISSION_PAGES, global::System.Nullable<decimal> FAX_TRANSMISSION_TIME, global::System.Nullable<decimal> DUPLEX_1_SIDED, global::System.Nullable<decimal> DUPLEX_2_SIDED, global::System.Nullable<decimal> COMBINE_NONE, global::System.Nullable<decimal> COMBINE_2_IN_1, global::System.Nullable<decimal> COMBINE_4_IN_1, global::System.Nullable<decimal> PS_1, global::System.Nullable<decimal> PS_2, global::System.Nullable<decimal> PS_3, global::System.Nullable<decimal> PS_4, global::System.Nullable<decimal> PS_5, global::System.Nullable<decimal> PS_OTHER, global::System.Nullable<global::System.DateTime> UPDATED, string Original_DEVICE_ID, string Original_ACCOUNT_ID) {
            global::FirebirdSql.Data.FirebirdClient.FbCommand command = this.CommandCollection[9];
            if ((ACCOUNT_STATUS == null)) {
                command.Parameters[0].Value = global::System.DBNull.Value;
            }
            else {
                command.Parameters[0].Value = ((string)(ACCOUNT_STATUS));
            }
            if ((ACCOUNT_STATUS_INT.HasValue == true)) {
                command.Parameters[1].Value = ((decimal)(ACCOUNT_STATUS_INT.Value));
            }
            else {
                command.Parameters[1].Value = global::System.DBNull.Value;
            }
            if ((ACCOUNT_NAME == null)) {
                command.Parameters[2].Value = global::System.DBNull.Value;
            }
            else {
                command.Parameters[2].Value = ((string)(ACCOUNT_NAME));
            }
            if ((ACCOUNT_SUBNAME == null)) {
                command.Parameters[3].Value = global::System.DBNull.Value;
            }
            else {
                command.Parameters[3].Value = ((string)(ACCOUNT_SUBNAME));
            }
            if ((PRINT_TOTAL.HasValue == true)) {
                command.Parameters[4].Value = ((decimal)(PRINT_TOTAL.Value));
            }
            else {
                command.Parameters[4].Value = global::System.DBNull.Value;
            }
            if ((PRINT_FULLCOLOR.HasValue == true)) {
                command.Parameters[5].Value = ((decimal)(PRINT_FULLCOLOR.Value));
            }
            else {
                command.Parameters[5].Value = global::System.DBNull.Value;
            }
            if ((PRINT_SINGLECOLOR.HasValue == true)) {
                command.Parameters[6].Value = ((decimal)(PRINT_SINGLECOLOR.Value));
            }
            else {
                command.Parameters[6].Value = global::System.DBNull.Value;
            }
            if ((PRINT_MONOCOLOR.HasValue == true)) {
                command.Parameters[7].Value = ((decimal)(PRINT_MONOCOLOR.Value));
            }
            else {
                command.Parameters[7].Value = global::System.DBNull.Value;
            }
            if ((COPY_TOTAL.HasValue == true)) {
                command.Parameters[8].Value = ((decimal)(COPY_TOTAL.Value));
            }
            else {
                command.Parameters[8].Value = global::System.DBNull.Value;
            }
            if ((COPY_FULLCOLOR.HasValue == true)) {
                command.Parameters[9].Value = ((decimal)(COPY_FULLCOLOR.Value));
            }
            else {
                command.Parameters[9].Value = global::System.DBNull.Value;
            }
            if ((COPY_SINGLECOLOR.HasValue == true)) {
                command.Parameters[10].Value = ((decimal)(COPY_SINGLECOLOR.Value));
            }
            else {
                command.Parameters[10].Value = global::System.DBNull.Value;
            }
            if ((COPY_MONOCOLOR.HasValue == true)) {
                command.Parameters[11].Value = ((decimal)(COPY_MONOCOLOR.Value));
            }
            else {
                command.Parameters[11].Value = global::System.DBNull.Value;
            }
            if ((FAX_RECEIVE.HasValue == true)) {
                command.Parameters[12].Value = ((decimal)(FAX_RECEIVE.Value));
            }
            else {
                command.Parameters[12].Value = global::System.DBNull.Value;
            }
            if ((SCAN_TOTAL.HasValue == true)) {
                command.Parameters[13].Value = ((decimal)(SCAN_TOTAL.Value));
            }
            else {
                command.Parameters[13].Value = global::System.DBNull.Value;
            }
            if ((SCAN_COPY.HasValue == true)) {
                command.Parameters[14].Value = ((decimal)(SCAN_COPY.Value));
            }
            else {
                command.Parameters[14].Value = global::System.DBNull.Value;
            }
            if ((SCAN_FAX.HasValue == true)) {
                command.Parameters[15].Value = ((decimal)(SCAN_FAX.Value));
            }
            else {
                command.Parameters[15].Value = global::System.DBNull.Value;
            }
            if ((SCAN_OTHER.HasValue == true)) {
                command.Parameters[16].Value = ((decimal)(SCAN_OTHER.Value));
            }
            else {
                command.Parameters[16].Value = global::System.DBNull.Value;
            }
            if ((FAX_TRANSMISSION_PAGES.HasValue == true)) {
                command.Parameters[17].Value = ((decimal)(FAX_TRANSMISSION_PAGES.Value));
            }
            else {
                command.Parameters[17].Value = global::System.DBNull.Value;
            }
            if ((FAX_TRANSMISSION_TIME.HasValue == true)) {
                command.Parameters[18].Value = ((decimal)(FAX_TRANSMISSION_TIME.Value));
            }
            else {
                command.Parameters[18].Value = global::System.DBNull.Value;
            }
            if ((DUPLEX_1_SIDED.HasValue == true)) {
                command.Parameters[19].Value = ((decimal)(DUPLEX_1_SIDED.Value));
            }
            else {
                command.Parameters[19].Value = global::System.DBNull.Value;
            }
            if ((DUPLEX_2_SIDED.HasValue == true)) {
                command.Parameters[20].Value = ((decimal)(DUPLEX_2_SIDED.Value));
            }
            else {
                command.Parameters[20].Value = global::System.DBNull.Value;
            }
            if ((COMBINE_NONE.HasValue == true)) {
                command.Parameters[21].Value = ((decimal)(COMBINE_NONE.Value));
            }
            else {
                command.Parameters[21].Value = global::System.DBNull.Value;
            }
            if ((COMBINE_2_IN_1.HasValue == true)) {
                command.Parameters[22].Value = ((decimal)(COMBINE_2_IN_1.Value));
            }
            else {
                command.Parameters[22].Value = global::System.DBNull.Value;
            }
            if ((COMBINE_4_IN_1.HasValue == true)) {
                command.Parameters[23].Value = ((decimal)(COMBINE_4_IN_1.Value));
            }
            else {
                command.Parameters[23].Value = global::System.DBNull.Value;
            }
            if ((PS_1.HasValue == true)) {
                command.Parameters[24].Value = ((decimal)(PS_1.Value));
            }
            else {
                command.Parameters[24].Value = global::System.DBNull.Value;
            }
            if ((PS_2.HasValue == true)) {
                command.Parameters[25].Value = ((decimal)(PS_2.Value));
            }
            else {
                command.Parameters[25].Value = global::System.DBNull.Value;
            }
            if ((PS_3.HasValue == true)) {
                command.Parameters[26].Value = ((decimal)(PS_3.Value));
            }
            else {
                command.Parameters[26].Value = global::System.DBNull.Value;
            }
            if ((PS_4.HasValue == true)) {
                command.Parameters[27].Value = ((decimal)(PS_4.Value));
            }
            else {
                command.Parameters[27].Value = global::System.DBNull.Value;
            }
            if ((PS_5.HasValue == true)) {
                command.Parameters[28].Value = ((decimal)(PS_5.Value));
            }
            else {
                command.Parameters[28].Value = global::System.DBNull.Value;
            }
            if ((PS_OTHER.HasValue == true)) {
                command.Parameters[29].Value = ((decimal)(PS_OTHER.Value));
            }
            else {
                command.Parameters[29].Value = global::System.DBNull.Value;
            }
            if ((UPDATED.HasValue == true)) {
                command.Parameters[30].Value = ((System.DateTime)(UPDATED.Value));
            }
            else {
                command.Parameters[30].Value = global::System.DBNull.Value;
            }
            if ((Original_DEVICE_ID == null)) {
                throw new global::System.ArgumentNullException("Original_DEVICE_ID");
            }
            else {
                command.Parameters[31].Value = ((string)(Original_DEVICE_ID));
            }
            if ((Original_ACCOUNT_ID == null)) {
                throw new global::System.ArgumentNullException("Original_ACCOUNT_ID");
            }
            else {
                command.Parameters[32].Value = ((string)(Original_ACCOUNT_ID));
            }
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = command.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            return returnValue;
        }
    }
}
