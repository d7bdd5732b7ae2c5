namespace Fenvevo.Account.Data.AccountInfoData.AccountInfoDataSetTableAdapters {
    
    public partial class ACC_COUNTERSTableAdapter : global::System.ComponentModel.Component {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(string ACCOUNT_STATUS, decimal? ACCOUNT_STATUS_INT, string ACCOUNT_NAME, string ACCOUNT_SUBNAME, decimal? PRINT_TOTAL, decimal? PRINT_FULLCOLOR, decimal? PRINT_SINGLECOLOR, decimal? PRINT_MONOCOLOR, decimal? COPY_TOTAL, decimal? COPY_FULLCOLOR, decimal? COPY_SINGLECOLOR, decimal? COPY_MONOCOLOR, decimal? FAX_RECEIVE, decimal? SCAN_TOTAL, decimal? SCAN_COPY, decimal? SCAN_FAX, decimal? SCAN_OTHER, decimal? FAX_TRANSMISSION_PAGES, decimal? FAX_TRANSMISSION_TIME, decimal? DUPLEX_1_SIDED, decimal? DUPLEX_2_SIDED, decimal? COMBINE_NONE, decimal? COMBINE_2_IN_1, decimal? COMBINE_4_IN_1, decimal? PS_1, decimal? PS_2, decimal? PS_3, decimal? PS_4, decimal? PS_5, decimal? PS_OTHER, System.DateTime? UPDATED, string Original_DEVICE_ID, string Original_ACCOUNT_ID, string Original_ACCOUNT_STATUS, decimal? Original_ACCOUNT_STATUS_INT, string Original_ACCOUNT_NAME, string Original_ACCOUNT_SUBNAME, decimal? Original_PRINT_TOTAL, decimal? Original_PRINT_FULLCOLOR, decimal? Original_PRINT_SINGLECOLOR, decimal? Original_PRINT_MONOCOLOR, decimal? Original_COPY_TOTAL, decimal? Original_COPY_FULLCOLOR, decimal? Original_COPY_SINGLECOLOR, decimal? Original_COPY_MONOCOLOR, decimal? Original_FAX_RECEIVE, decimal? Original_SCAN_TOTAL, decimal? Original_SCAN_COPY, decimal? Original_SCAN_FAX, decimal? Original_SCAN_OTHER, decimal? Original_FAX_TRANSMISSION_PAGES, decimal? Original_FAX_TRANSMISSION_TIME, decimal? Original_DUPLEX_1_SIDED, decimal? Original_DUPLEX_2_SIDED, decimal? Original_COMBINE_NONE, decimal? Original_COMBINE_2_IN_1, decimal? Original_COMBINE_4_IN_1, decimal? Original_PS_1, decimal? Original_PS_2, decimal? Original_PS_3, decimal? Original_PS_4, decimal? Original_PS_5, decimal? Original_PS_OTHER, System.DateTime? Original_UPDATED) {
            return this.Update(Original_DEVICE_ID, Original_ACCOUNT_ID, ACCOUNT_STATUS, ACCOUNT_STATUS_INT, ACCOUNT_NAME, ACCOUNT_SUBNAME, PRINT_TOTAL, PRINT_FULLCOLOR, PRINT_SINGLECOLOR, PRINT_MONOCOLOR, COPY_TOTAL, COPY_FULLCOLOR, COPY_SINGLECOLOR, COPY_MONOCOLOR, FAX_RECEIVE, SCAN_TOTAL, SCAN_COPY, SCAN_FAX, SCAN_OTHER, FAX_TRANSMISSION_PAGES, FAX_TRANSMISSION_TIME, DUPLEX_1_SIDED, DUPLEX_2_SIDED, COMBINE_NONE, COMBINE_2_IN_1, COMBINE_4_IN_1, PS_1, PS_2, PS_3, PS_4, PS_5, PS_OTHER, UPDATED, Original_DEVICE_ID, Original_ACCOUNT_ID, Original_ACCOUNT_STATUS, Original_ACCOUNT_STATUS_INT, Original_ACCOUNT_NAME, Original_ACCOUNT_SUBNAME, Original_PRINT_TOTAL, Original_PRINT_FULLCOLOR, Original_PRINT_SINGLECOLOR, Original_PRINT_MONOCOLOR, Original_COPY_TOTAL, Original_COPY_FULLCOLOR, Original_COPY_SINGLECOLOR, Original_COPY_MONOCOLOR, Original_FAX_RECEIVE, Original_SCAN_TOTAL, Original_SCAN_COPY, Original_SCAN_FAX, Original_SCAN_OTHER, Original_FAX_TRANSMISSION_PAGES, Original_FAX_TRANSMISSION_TIME, Original_DUPLEX_1_SIDED, Original_DUPLEX_2_SIDED, Original_COMBINE_NONE, Original_COMBINE_2_IN_1, Original_COMBINE_4_IN_1, Original_PS_1, Original_PS_2, Original_PS_3, Original_PS_4, Original_PS_5, Original_PS_OTHER, Original_UPDATED);
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int DeleteAccount(string Original_DEVICE_ID, string Original_ACCOUNT_ID) {
            global::FirebirdSql.Data.FirebirdClient.FbCommand command = this.CommandCollection[1];
            if ((Original_DEVICE_ID == null)) {
                throw new global::System.ArgumentNullException("Original_DEVICE_ID");
            }
            else {
                command.Parameters[0].Value = ((string)(Original_DEVICE_ID));
            }
            if ((Original_ACCOUNT_ID == null)) {
                throw new global::System.ArgumentNullException("Original_ACCOUNT_ID");
            }
            else {
                command.Parameters[1].Value = ((string)(Original_ACCOUNT_ID));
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
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int DeleteByDeviceID(string Original_DEVICE_ID) {
            global::FirebirdSql.Data.FirebirdClient.FbCommand command = this.CommandCollection[2];
            if ((Original_DEVICE_ID == null)) {
                throw new global::System.ArgumentNullException("Original_DEVICE_ID");
            }
            else {
                command.Parameters[0].Value = ((string)(Original_DEVICE_ID));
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, false)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int InsertAccount(string DEVICE_ID, string ACCOUNT_ID, string ACCOUNT_STATUS, decimal? ACCOUNT_STATUS_INT, string ACCOUNT_NAME, string ACCOUNT_SUBNAME, decimal? PRINT_TOTAL, decimal? PRINT_FULLCOLOR, decimal? PRINT_SINGLECOLOR, decimal? PRINT_MONOCOLOR, decimal? COPY_TOTAL, decimal? COPY_FULLCOLOR, decimal? COPY_SINGLECOLOR, decimal? COPY_MONOCOLOR, decimal? FAX_RECEIVE, decimal? SCAN_TOTAL, decimal? SCAN_COPY, decimal? SCAN_FAX, decimal? SCAN_OTHER, decimal? FAX_TRANSMISSION_PAGES, decimal? FAX_TRANSMISSION_TIME, decimal? DUPLEX_1_SIDED, decimal? DUPLEX_2_SIDED, decimal? COMBINE_NONE, decimal? COMBINE_2_IN_1, decimal? COMBINE_4_IN_1, decimal? PS_1, decimal? PS_2, decimal? PS_3, decimal? PS_4, decimal? PS_5, decimal? PS_OTHER, System.DateTime? UPDATED) {
            global::FirebirdSql.Data.FirebirdClient.FbCommand command = this.CommandCollection[8];
            if ((DEVICE_ID == null)) {
                throw new global::System.ArgumentNullException("DEVICE_ID");
            }
            else {
                command.Parameters[0].Value = ((string)(DEVICE_ID));
            }
            if ((ACCOUNT_ID == null)) {
                throw new global::System.ArgumentNullException("ACCOUNT_ID");
            }
            else {
                command.Parameters[1].Value = ((string)(ACCOUNT_ID));
            }
            if ((ACCOUNT_STATUS == null)) {
                command.Parameters[2].Value = global::System.DBNull.Value;
            }
            else {
                command.Parameters[2].Value = ((string)(ACCOUNT_STATUS));
            }
            if ((ACCOUNT_STATUS_INT.HasValue == true)) {
                command.Parameters[3].Value = ((decimal)(ACCOUNT_STATUS_INT.Value));
            }
            else {
                command.Parameters[3].Value = global::System.DBNull.Value;
            }
            if ((ACCOUNT_NAME == null)) {
                command.Parameters[4].Value = global::System.DBNull.Value;
            }
            else {
                command.Parameters[4].Value = ((string)(ACCOUNT_NAME));
            }
            if ((ACCOUNT_SUBNAME == null)) {
                command.Parameters[5].Value = global::System.DBNull.Value;
            }
            else {
                command.Parameters[5].Value = ((string)(ACCOUNT_SUBNAME));
            }
            if ((PRINT_TOTAL.HasValue == true)) {
                command.Parameters[6].Value = ((decimal)(PRINT_TOTAL.Value));
            }
            else {
                command.Parameters[6].Value = global::System.DBNull.Value;
            }
            if ((PRINT_FULLCOLOR.HasValue == true)) {
                command.Parameters[7].Value = ((decimal)(PRINT_FULLCOLOR.Value));
            }
            else {
                command.Parameters[7].Value = global::System.DBNull.Value;
            }
            if ((PRINT_SINGLECOLOR.HasValue == true)) {
                command.Parameters[8].Value = ((decimal)(PRINT_SINGLECOLOR.Value));
            }
            else {
                command.Parameters[8].Value = global::System.DBNull.Value;
            }
            if ((PRINT_MONOCOLOR.HasValue == true)) {
                command.Parameters[9].Value = ((decimal)(PRINT_MONOCOLOR.Value));
            }
            else {
                command.Parameters[9].Value = global::System.DBNull.Value;
            }
            if ((COPY_TOTAL.HasValue == true)) {
                command.Parameters[10].Value = ((decimal)(COPY_TOTAL.Value));
            }
            else {
                command.Parameters[10].Value = global::System.DBNull.Value;
            }
            if ((COPY_FULLCOLOR.HasValue == true)) {
                command.Parameters[11].Value = ((decimal)(COPY_FULLCOLOR.Value));
            }
            else {
                command.Parameters[11].Value = global::System.DBNull.Value;
            }
            if ((COPY_SINGLECOLOR.HasValue == true)) {
                command.Parameters[12].Value = ((decimal)(COPY_SINGLECOLOR.Value));
            }
            else {
                command.Parameters[12].Value = global::System.DBNull.Value;
            }
            if ((COPY_MONOCOLOR.HasValue == true)) {
                command.Parameters[13].Value = ((decimal)(COPY_MONOCOLOR.Value));
            }
            else {
                command.Parameters[13].Value = global::System.DBNull.Value;
            }
            if ((FAX_RECEIVE.HasValue == true)) {
                command.Parameters[14].Value = ((decimal)(FAX_RECEIVE.Value));
            }
            else {
                command.Parameters[14].Value = global::System.DBNull.Value;
            }
            if ((SCAN_TOTAL.HasValue == true)) {
                command.Parameters[15].Value = ((decimal)(SCAN_TOTAL.Value));
            }
            else {
                command.Parameters[15].Value = global::System.DBNull.Value;
            }
            if ((SCAN_COPY.HasValue == true)) {
                command.Parameters[16].Value = ((decimal)(SCAN_COPY.Value));
            }
            else {
                command.Parameters[16].Value = global::System.DBNull.Value;
            }
            if ((SCAN_FAX.HasValue == true)) {
                command.Parameters[17].Value = ((decimal)(SCAN_FAX.Value));
            }
            else {
                command.Parameters[17].Value = global::System.DBNull.Value;
            }
            if ((SCAN_OTHER.HasValue == true)) {
                command.Parameters[18].Value = ((decimal)(SCAN_OTHER.Value));
            }
            else {
                command.Parameters[18].Value = global::System.DBNull.Value;
            }
            if ((FAX_TRANSMISSION_PAGES.HasValue == true)) {
                command.Parameters[19].Value = ((decimal)(FAX_TRANSMISSION_PAGES.Value));
            }
            else {
                command.Parameters[19].Value = global::System.DBNull.Value;
            }
            if ((FAX_TRANSMISSION_TIME.HasValue == true)) {
                command.Parameters[20].Value = ((decimal)(FAX_TRANSMISSION_TIME.Value));
            }
            else {
                command.Parameters[20].Value = global::System.DBNull.Value;
            }
            if ((DUPLEX_1_SIDED.HasValue == true)) {
                command.Parameters[21].Value = ((decimal)(DUPLEX_1_SIDED.Value));
            }
            else {
                command.Parameters[21].Value = global::System.DBNull.Value;
            }
            if ((DUPLEX_2_SIDED.HasValue == true)) {
                command.Parameters[22].Value = ((decimal)(DUPLEX_2_SIDED.Value));
            }
            else {
                command.Parameters[22].Value = global::System.DBNull.Value;
            }
            if ((COMBINE_NONE.HasValue == true)) {
                command.Parameters[23].Value = ((decimal)(COMBINE_NONE.Value));
            }
            else {
                command.Parameters[23].Value = global::System.DBNull.Value;
            }
            if ((COMBINE_2_IN_1.HasValue == true)) {
                command.Parameters[24].Value = ((decimal)(COMBINE_2_IN_1.Value));
            }
            else {
                command.Parameters[24].Value = global::System.DBNull.Value;
            }
            if ((COMBINE_4_IN_1.HasValue == true)) {
                command.Parameters[25].Value = ((decimal)(COMBINE_4_IN_1.Value));
            }
            else {
                command.Parameters[25].Value = global::System.DBNull.Value;
            }
            if ((PS_1.HasValue == true)) {
                command.Parameters[26].Value = ((decimal)(PS_1.Value));
            }
            else {
                command.Parameters[26].Value = global::System.DBNull.Value;
            }
            if ((PS_2.HasValue == true)) {
                command.Parameters[27].Value = ((decimal)(PS_2.Value));
            }
            else {
                command.Parameters[27].Value = global::System.DBNull.Value;
            }
            if ((PS_3.HasValue == true)) {
                command.Parameters[28].Value = ((decimal)(PS_3.Value));
            }
            else {
                command.Parameters[28].Value = global::System.DBNull.Value;
            }
            if ((PS_4.HasValue == true)) {
                command.Parameters[29].Value = ((decimal)(PS_4.Value));
            }
            else {
                command.Parameters[29].Value = global::System.DBNull.Value;
            }
            if ((PS_5.HasValue == true)) {
                command.Parameters[30].Value = ((decimal)(PS_5.Value));
            }
            else {
                command.Parameters[30].Value = global::System.DBNull.Value;
            }
            if ((PS_OTHER.HasValue == true)) {
                command.Parameters[31].Value = ((decimal)(PS_OTHER.Value));
            }
            else {
                command.Parameters[31].Value = global::System.DBNull.Value;
            }
            if ((UPDATED.HasValue == true)) {
                command.Parameters[32].Value = ((System.DateTime)(UPDATED.Value));
            }
            else {
                command.Parameters[32].Value = global::System.DBNull.Value;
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
#pragma warning restore 1591
