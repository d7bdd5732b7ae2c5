namespace Fenvevo.Account.Data.AccountInfoData.AccountInfoDataSetTableAdapters {
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    public partial class ACC_COUNTERSTableAdapter : global::System.ComponentModel.Component {
        /// <summary>
        ///Insert command.
        ///</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, true)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Insert(string DEVICE_ID, string ACCOUNT_ID, string ACCOUNT_STATUS, decimal? ACCOUNT_STATUS_INT, string ACCOUNT_NAME, string ACCOUNT_SUBNAME, decimal? PRINT_TOTAL, decimal? PRINT_FULLCOLOR, decimal? PRINT_SINGLECOLOR, decimal? PRINT_MONOCOLOR, decimal? COPY_TOTAL, decimal? COPY_FULLCOLOR, decimal? COPY_SINGLECOLOR, decimal? COPY_MONOCOLOR, decimal? FAX_RECEIVE, decimal? SCAN_TOTAL, decimal? SCAN_COPY, decimal? SCAN_FAX, decimal? SCAN_OTHER, decimal? FAX_TRANSMISSION_PAGES, decimal? FAX_TRANSMISSION_TIME, decimal? DUPLEX_1_SIDED, decimal? DUPLEX_2_SIDED, decimal? COMBINE_NONE, decimal? COMBINE_2_IN_1, decimal? COMBINE_4_IN_1, decimal? PS_1, decimal? PS_2, decimal? PS_3, decimal? PS_4, decimal? PS_5, decimal? PS_OTHER, System.DateTime? UPDATED) {
            if ((DEVICE_ID == null)) {
                throw new global::System.ArgumentNullException("DEVICE_ID");
            }
            else {
                this.Adapter.InsertCommand.Parameters[0].Value = ((string)(DEVICE_ID));
            }
            if ((ACCOUNT_ID == null)) {
                throw new global::System.ArgumentNullException("ACCOUNT_ID");
            }
            else {
                this.Adapter.InsertCommand.Parameters[1].Value = ((string)(ACCOUNT_ID));
            }
            if ((ACCOUNT_STATUS == null)) {
                this.Adapter.InsertCommand.Parameters[2].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[2].Value = ((string)(ACCOUNT_STATUS));
            }
            if ((ACCOUNT_STATUS_INT.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[3].Value = ((decimal)(ACCOUNT_STATUS_INT.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[3].Value = global::System.DBNull.Value;
            }
            if ((ACCOUNT_NAME == null)) {
                this.Adapter.InsertCommand.Parameters[4].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[4].Value = ((string)(ACCOUNT_NAME));
            }
            if ((ACCOUNT_SUBNAME == null)) {
                this.Adapter.InsertCommand.Parameters[5].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[5].Value = ((string)(ACCOUNT_SUBNAME));
            }
            if ((PRINT_TOTAL.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[6].Value = ((decimal)(PRINT_TOTAL.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[6].Value = global::System.DBNull.Value;
            }
            if ((PRINT_FULLCOLOR.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[7].Value = ((decimal)(PRINT_FULLCOLOR.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[7].Value = global::System.DBNull.Value;
            }
            if ((PRINT_SINGLECOLOR.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[8].Value = ((decimal)(PRINT_SINGLECOLOR.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[8].Value = global::System.DBNull.Value;
            }
            if ((PRINT_MONOCOLOR.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[9].Value = ((decimal)(PRINT_MONOCOLOR.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[9].Value = global::System.DBNull.Value;
            }
            if ((COPY_TOTAL.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[10].Value = ((decimal)(COPY_TOTAL.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[10].Value = global::System.DBNull.Value;
            }
            if ((COPY_FULLCOLOR.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[11].Value = ((decimal)(COPY_FULLCOLOR.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[11].Value = global::System.DBNull.Value;
            }
            if ((COPY_SINGLECOLOR.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[12].Value = ((decimal)(COPY_SINGLECOLOR.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[12].Value = global::System.DBNull.Value;
            }
            if ((COPY_MONOCOLOR.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[13].Value = ((decimal)(COPY_MONOCOLOR.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[13].Value = global::System.DBNull.Value;
            }
            if ((FAX_RECEIVE.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[14].Value = ((decimal)(FAX_RECEIVE.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[14].Value = global::System.DBNull.Value;
            }
            if ((SCAN_TOTAL.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[15].Value = ((decimal)(SCAN_TOTAL.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[15].Value = global::System.DBNull.Value;
            }
            if ((SCAN_COPY.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[16].Value = ((decimal)(SCAN_COPY.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[16].Value = global::System.DBNull.Value;
            }
            if ((SCAN_FAX.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[17].Value = ((decimal)(SCAN_FAX.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[17].Value = global::System.DBNull.Value;
            }
            if ((SCAN_OTHER.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[18].Value = ((decimal)(SCAN_OTHER.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[18].Value = global::System.DBNull.Value;
            }
            if ((FAX_TRANSMISSION_PAGES.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[19].Value = ((decimal)(FAX_TRANSMISSION_PAGES.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[19].Value = global::System.DBNull.Value;
            }
            if ((FAX_TRANSMISSION_TIME.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[20].Value = ((decimal)(FAX_TRANSMISSION_TIME.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[20].Value = global::System.DBNull.Value;
            }
            if ((DUPLEX_1_SIDED.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[21].Value = ((decimal)(DUPLEX_1_SIDED.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[21].Value = global::System.DBNull.Value;
            }
            if ((DUPLEX_2_SIDED.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[22].Value = ((decimal)(DUPLEX_2_SIDED.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[22].Value = global::System.DBNull.Value;
            }
            if ((COMBINE_NONE.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[23].Value = ((decimal)(COMBINE_NONE.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[23].Value = global::System.DBNull.Value;
            }
            if ((COMBINE_2_IN_1.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[24].Value = ((decimal)(COMBINE_2_IN_1.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[24].Value = global::System.DBNull.Value;
            }
            if ((COMBINE_4_IN_1.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[25].Value = ((decimal)(COMBINE_4_IN_1.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[25].Value = global::System.DBNull.Value;
            }
            if ((PS_1.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[26].Value = ((decimal)(PS_1.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[26].Value = global::System.DBNull.Value;
            }
            if ((PS_2.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[27].Value = ((decimal)(PS_2.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[27].Value = global::System.DBNull.Value;
            }
            if ((PS_3.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[28].Value = ((decimal)(PS_3.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[28].Value = global::System.DBNull.Value;
            }
            if ((PS_4.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[29].Value = ((decimal)(PS_4.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[29].Value = global::System.DBNull.Value;
            }
            if ((PS_5.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[30].Value = ((decimal)(PS_5.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[30].Value = global::System.DBNull.Value;
            }
            if ((PS_OTHER.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[31].Value = ((decimal)(PS_OTHER.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[31].Value = global::System.DBNull.Value;
            }
            if ((UPDATED.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[32].Value = ((System.DateTime)(UPDATED.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[32].Value = global::System.DBNull.Value;
            }
            System.Data.ConnectionState previousConnectionState = this.Adapter.InsertCommand.Connection.State;
            if (((this.Adapter.InsertCommand.Connection.State & System.Data.ConnectionState.Open) 
                        != System.Data.ConnectionState.Open)) {
                this.Adapter.InsertCommand.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = this.Adapter.InsertCommand.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == System.Data.ConnectionState.Closed)) {
                    this.Adapter.InsertCommand.Connection.Close();
                }
            }
            return returnValue;
        }
    }
}
