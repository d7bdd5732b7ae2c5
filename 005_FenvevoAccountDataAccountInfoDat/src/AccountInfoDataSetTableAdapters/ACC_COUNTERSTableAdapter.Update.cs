#pragma warning disable 1591

namespace Fenvevo.Account.Data.AccountInfoData.AccountInfoDataSetTableAdapters {
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    [global::System.ComponentModel.DesignerAttribute("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner" +
        ", Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
    public partial class ACC_COUNTERSTableAdapter : global::System.ComponentModel.Component {
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public virtual int Update(string DEVICE_ID, string ACCOUNT_ID, string ACCOUNT_STATUS, global::System.Nullable<decimal> ACCOUNT_STATUS_INT, string ACCOUNT_NAME, string ACCOUNT_SUBNAME, global::System.Nullable<decimal> PRINT_TOTAL, global::System.Nullable<decimal> PRINT_FULLCOLOR, global::System.Nullable<decimal> PRINT_SINGLECOLOR, global::System.Nullable<decimal> PRINT_MONOCOLOR, global::System.Nullable<decimal> COPY_TOTAL, global::System.Nullable<decimal> COPY_FULLCOLOR, global::System.Nullable<decimal> COPY_SINGLECOLOR, global::System.Nullable<decimal> COPY_MONOCOLOR, global::System.Nullable<decimal> FAX_RECEIVE, global::System.Nullable<decimal> SCAN_TOTAL, global::System.Nullable<decimal> SCAN_COPY, global::System.Nullable<decimal> SCAN_FAX, global::System.Nullable<decimal> SCAN_OTHER, global::System.Nullable<decimal> FAX_TRANSMISSION_PAGES, global::System.Nullable<decimal> FAX_TRANSMISSION_TIME, global::System.Nullable<decimal> DUPLEX_1_SIDED, global::System.Nullable<decimal> DUPLEX_2_SIDED, global::System.Nullable<decimal> COMBINE_NONE, global::System.Nullable<decimal> COMBINE_2_IN_1, global::System.Nullable<decimal> COMBINE_4_IN_1, global::System.Nullable<decimal> PS_1, global::System.Nullable<decimal> PS_2, global::System.Nullable<decimal> PS_3, global::System.Nullable<decimal> PS_4, global::System.Nullable<decimal> PS_5, global::System.Nullable<decimal> PS_OTHER, global::System.Nullable<System.DateTime> UPDATED, string Original_DEVICE_ID, string Original_ACCOUNT_ID, string Original_ACCOUNT_STATUS, global::System.Nullable<decimal> Original_ACCOUNT_STATUS_INT, string Original_ACCOUNT_NAME, string Original_ACCOUNT_SUBNAME, global::System.Nullable<decimal> Original_PRINT_TOTAL, global::System.Nullable<decimal> Original_PRINT_FULLCOLOR, global::System.Nullable<decimal> Original_PRINT_SINGLECOLOR, global::System.Nullable<decimal> Original_PRINT_MONOCOLOR, global::System.Nullable<decimal> Original_COPY_TOTAL, global::System.Nullable<decimal> Original_COPY_FULLCOLOR, global::System.Nullable<decimal> Original_COPY_SINGLECOLOR, global::System.Nullable<decimal> Original_COPY_MONOCOLOR, global::System.Nullable<decimal> Original_FAX_RECEIVE, global::System.Nullable<decimal> Original_SCAN_TOTAL, global::System.Nullable<decimal> Original_SCAN_COPY, global::System.Nullable<decimal> Original_SCAN_FAX, global::System.Nullable<decimal> Original_SCAN_OTHER, global::System.Nullable<decimal> Original_FAX_TRANSMISSION_PAGES, global::System.Nullable<decimal> Original_FAX_TRANSMISSION_TIME, global::System.Nullable<decimal> Original_DUPLEX_1_SIDED, global::System.Nullable<decimal> Original_DUPLEX_2_SIDED, global::System.Nullable<decimal> Original_COMBINE_NONE, global::System.Nullable<decimal> Original_COMBINE_2_IN_1, global::System.Nullable<decimal> Original_COMBINE_4_IN_1, global::System.Nullable<decimal> Original_PS_1, global::System.Nullable<decimal> Original_PS_2, global::System.Nullable<decimal> Original_PS_3, global::System.Nullable<decimal> Original_PS_4, global::System.Nullable<decimal> Original_PS_5, global::System.Nullable<decimal> Original_PS_OTHER, global::System.Nullable<System.DateTime> Original_UPDATED) {
            if ((DEVICE_ID == null)) {
                throw new global::System.ArgumentNullException("DEVICE_ID");
            }
            else {
                this.Adapter.UpdateCommand.Parameters[0].Value = ((string)(DEVICE_ID));
            }
            if ((ACCOUNT_ID == null)) {
                throw new global::System.ArgumentNullException("ACCOUNT_ID");
            }
            else {
                this.Adapter.UpdateCommand.Parameters[1].Value = ((string)(ACCOUNT_ID));
            }
            if ((ACCOUNT_STATUS == null)) {
                this.Adapter.UpdateCommand.Parameters[2].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[2].Value = ((string)(ACCOUNT_STATUS));
            }
            if ((ACCOUNT_STATUS_INT.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[3].Value = ((decimal)(ACCOUNT_STATUS_INT.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[3].Value = global::System.DBNull.Value;
            }
            if ((ACCOUNT_NAME == null)) {
                this.Adapter.UpdateCommand.Parameters[4].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[4].Value = ((string)(ACCOUNT_NAME));
            }
            if ((ACCOUNT_SUBNAME == null)) {
                this.Adapter.UpdateCommand.Parameters[5].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[5].Value = ((string)(ACCOUNT_SUBNAME));
            }
            if ((PRINT_TOTAL.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[6].Value = ((decimal)(PRINT_TOTAL.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[6].Value = global::System.DBNull.Value;
            }
            if ((PRINT_FULLCOLOR.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[7].Value = ((decimal)(PRINT_FULLCOLOR.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[7].Value = global::System.DBNull.Value;
            }
            if ((PRINT_SINGLECOLOR.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[8].Value = ((decimal)(PRINT_SINGLECOLOR.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[8].Value = global::System.DBNull.Value;
            }
            if ((PRINT_MONOCOLOR.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[9].Value = ((decimal)(PRINT_MONOCOLOR.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[9].Value = global::System.DBNull.Value;
            }
            if ((COPY_TOTAL.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[10].Value = ((decimal)(COPY_TOTAL.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[10].Value = global::System.DBNull.Value;
            }
            if ((COPY_FULLCOLOR.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[11].Value = ((decimal)(COPY_FULLCOLOR.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[11].Value = global::System.DBNull.Value;
            }
            if ((COPY_SINGLECOLOR.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[12].Value = ((decimal)(COPY_SINGLECOLOR.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[12].Value = global::System.DBNull.Value;
            }
            if ((COPY_MONOCOLOR.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[13].Value = ((decimal)(COPY_MONOCOLOR.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[13].Value = global::System.DBNull.Value;
            }
            if ((FAX_RECEIVE.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[14].Value = ((decimal)(FAX_RECEIVE.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[14].Value = global::System.DBNull.Value;
            }
            if ((SCAN_TOTAL.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[15].Value = ((decimal)(SCAN_TOTAL.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[15].Value = global::System.DBNull.Value;
            }
            if ((SCAN_COPY.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[16].Value = ((decimal)(SCAN_COPY.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[16].Value = global::System.DBNull.Value;
            }
            if ((SCAN_FAX.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[17].Value = ((decimal)(SCAN_FAX.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[17].Value = global::System.DBNull.Value;
            }
            if ((SCAN_OTHER.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[18].Value = ((decimal)(SCAN_OTHER.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[18].Value = global::System.DBNull.Value;
            }
            if ((FAX_TRANSMISSION_PAGES.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[19].Value = ((decimal)(FAX_TRANSMISSION_PAGES.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[19].Value = global::System.DBNull.Value;
            }
            if ((FAX_TRANSMISSION_TIME.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[20].Value = ((decimal)(FAX_TRANSMISSION_TIME.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[20].Value = global::System.DBNull.Value;
            }
            if ((DUPLEX_1_SIDED.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[21].Value = ((decimal)(DUPLEX_1_SIDED.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[21].Value = global::System.DBNull.Value;
            }
            if ((DUPLEX_2_SIDED.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[22].Value = ((decimal)(DUPLEX_2_SIDED.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[22].Value = global::System.DBNull.Value;
            }
            if ((COMBINE_NONE.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[23].Value = ((decimal)(COMBINE_NONE.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[23].Value = global::System.DBNull.Value;
            }
            if ((COMBINE_2_IN_1.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[24].Value = ((decimal)(COMBINE_2_IN_1.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[24].Value = global::System.DBNull.Value;
            }
            if ((COMBINE_4_IN_1.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[25].Value = ((decimal)(COMBINE_4_IN_1.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[25].Value = global::System.DBNull.Value;
            }
            if ((PS_1.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[26].Value = ((decimal)(PS_1.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[26].Value = global::System.DBNull.Value;
            }
            if ((PS_2.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[27].Value = ((decimal)(PS_2.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[27].Value = global::System.DBNull.Value;
            }
            if ((PS_3.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[28].Value = ((decimal)(PS_3.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[28].Value = global::System.DBNull.Value;
            }
            if ((PS_4.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[29].Value = ((decimal)(PS_4.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[29].Value = global::System.DBNull.Value;
            }
            if ((PS_5.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[30].Value = ((decimal)(PS_5.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[30].Value = global::System.DBNull.Value;
            }
            if ((PS_OTHER.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[31].Value = ((decimal)(PS_OTHER.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[31].Value = global::System.DBNull.Value;
            }
            if ((UPDATED.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[32].Value = ((System.DateTime)(UPDATED.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[32].Value = global::System.DBNull.Value;
            }
            if ((Original_DEVICE_ID == null)) {
                throw new global::System.ArgumentNullException("Original_DEVICE_ID");
            }
            else {
                this.Adapter.UpdateCommand.Parameters[33].Value = ((string)(Original_DEVICE_ID));
            }
            if ((Original_ACCOUNT_ID == null)) {
                throw new global::System.ArgumentNullException("Original_ACCOUNT_ID");
            }
            else {
                this.Adapter.UpdateCommand.Parameters[34].Value = ((string)(Original_ACCOUNT_ID));
            }
            if ((Original_ACCOUNT_STATUS == null)) {
                this.Adapter.UpdateCommand.Parameters[35].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[36].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[35].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[36].Value = ((string)(Original_ACCOUNT_STATUS));
            }
            if ((Original_ACCOUNT_STATUS_INT.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[37].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[38].Value = ((decimal)(Original_ACCOUNT_STATUS_INT.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[37].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[38].Value = global::System.DBNull.Value;
            }
            if ((Original_ACCOUNT_NAME == null)) {
                this.Adapter.UpdateCommand.Parameters[39].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[40].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[39].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[40].Value = ((string)(Original_ACCOUNT_NAME));
            }
            if ((Original_ACCOUNT_SUBNAME == null)) {
                this.Adapter.UpdateCommand.Parameters[41].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[42].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.UpdateCommand.Parameters[41].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[42].Value = ((string)(Original_ACCOUNT_SUBNAME));
            }
            if ((Original_PRINT_TOTAL.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[43].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[44].Value = ((decimal)(Original_PRINT_TOTAL.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[43].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[44].Value = global::System.DBNull.Value;
            }
            if ((Original_PRINT_FULLCOLOR.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[45].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[46].Value = ((decimal)(Original_PRINT_FULLCOLOR.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[45].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[46].Value = global::System.DBNull.Value;
            }
            if ((Original_PRINT_SINGLECOLOR.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[47].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[48].Value = ((decimal)(Original_PRINT_SINGLECOLOR.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[47].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[48].Value = global::System.DBNull.Value;
            }
            if ((Original_PRINT_MONOCOLOR.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[49].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[50].Value = ((decimal)(Original_PRINT_MONOCOLOR.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[49].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[50].Value = global::System.DBNull.Value;
            }
            if ((Original_COPY_TOTAL.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[51].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[52].Value = ((decimal)(Original_COPY_TOTAL.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[51].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[52].Value = global::System.DBNull.Value;
            }
            if ((Original_COPY_FULLCOLOR.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[53].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[54].Value = ((decimal)(Original_COPY_FULLCOLOR.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[53].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[54].Value = global::System.DBNull.Value;
            }
            if ((Original_COPY_SINGLECOLOR.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[55].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[56].Value = ((decimal)(Original_COPY_SINGLECOLOR.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[55].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[56].Value = global::System.DBNull.Value;
            }
            if ((Original_COPY_MONOCOLOR.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[57].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[58].Value = ((decimal)(Original_COPY_MONOCOLOR.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[57].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[58].Value = global::System.DBNull.Value;
            }
            if ((Original_FAX_RECEIVE.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[59].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[60].Value = ((decimal)(Original_FAX_RECEIVE.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[59].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[60].Value = global::System.DBNull.Value;
            }
            if ((Original_SCAN_TOTAL.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[61].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[62].Value = ((decimal)(Original_SCAN_TOTAL.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[61].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[62].Value = global::System.DBNull.Value;
            }
            if ((Original_SCAN_COPY.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[63].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[64].Value = ((decimal)(Original_SCAN_COPY.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[63].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[64].Value = global::System.DBNull.Value;
            }
            if ((Original_SCAN_FAX.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[65].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[66].Value = ((decimal)(Original_SCAN_FAX.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[65].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[66].Value = global::System.DBNull.Value;
            }
            if ((Original_SCAN_OTHER.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[67].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[68].Value = ((decimal)(Original_SCAN_OTHER.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[67].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[68].Value = global::System.DBNull.Value;
            }
            if ((Original_FAX_TRANSMISSION_PAGES.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[69].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[70].Value = ((decimal)(Original_FAX_TRANSMISSION_PAGES.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[69].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[70].Value = global::System.DBNull.Value;
            }
            if ((Original_FAX_TRANSMISSION_TIME.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[71].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[72].Value = ((decimal)(Original_FAX_TRANSMISSION_TIME.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[71].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[72].Value = global::System.DBNull.Value;
            }
            if ((Original_DUPLEX_1_SIDED.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[73].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[74].Value = ((decimal)(Original_DUPLEX_1_SIDED.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[73].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[74].Value = global::System.DBNull.Value;
            }
            if ((Original_DUPLEX_2_SIDED.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[75].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[76].Value = ((decimal)(Original_DUPLEX_2_SIDED.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[75].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[76].Value = global::System.DBNull.Value;
            }
            if ((Original_COMBINE_NONE.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[77].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[78].Value = ((decimal)(Original_COMBINE_NONE.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[77].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[78].Value = global::System.DBNull.Value;
            }
            if ((Original_COMBINE_2_IN_1.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[79].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[80].Value = ((decimal)(Original_COMBINE_2_IN_1.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[79].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[80].Value = global::System.DBNull.Value;
            }
            if ((Original_COMBINE_4_IN_1.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[81].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[82].Value = ((decimal)(Original_COMBINE_4_IN_1.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[81].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[82].Value = global::System.DBNull.Value;
            }
            if ((Original_PS_1.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[83].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[84].Value = ((decimal)(Original_PS_1.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[83].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[84].Value = global::System.DBNull.Value;
            }
            if ((Original_PS_2.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[85].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[86].Value = ((decimal)(Original_PS_2.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[85].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[86].Value = global::System.DBNull.Value;
            }
            if ((Original_PS_3.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[87].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[88].Value = ((decimal)(Original_PS_3.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[87].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[88].Value = global::System.DBNull.Value;
            }
            if ((Original_PS_4.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[89].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[90].Value = ((decimal)(Original_PS_4.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[89].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[90].Value = global::System.DBNull.Value;
            }
            if ((Original_PS_5.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[91].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[92].Value = ((decimal)(Original_PS_5.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[91].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[92].Value = global::System.DBNull.Value;
            }
            if ((Original_PS_OTHER.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[93].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[94].Value = ((decimal)(Original_PS_OTHER.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[93].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[94].Value = global::System.DBNull.Value;
            }
            if ((Original_UPDATED.HasValue == true)) {
                this.Adapter.UpdateCommand.Parameters[95].Value = ((object)(0));
                this.Adapter.UpdateCommand.Parameters[96].Value = ((System.DateTime)(Original_UPDATED.Value));
            }
            else {
                this.Adapter.UpdateCommand.Parameters[95].Value = ((object)(1));
                this.Adapter.UpdateCommand.Parameters[96].Value = global::System.DBNull.Value;
            }
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.UpdateCommand.Connection.State;
            if (((this.Adapter.UpdateCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.UpdateCommand.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = this.Adapter.UpdateCommand.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.UpdateCommand.Connection.Close();
                }
            }
            return returnValue;
        }
    }
}

#pragma warning restore 1591
