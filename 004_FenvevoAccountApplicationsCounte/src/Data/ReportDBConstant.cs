/*
 * Holds the report settings table name, its column names and the report data event strings as
 * compile-time constants.
 */
namespace Fenvevo.Account.Applications.CounterReport.Data
{
	/// <summary>
	/// Defines report database table and column name constants.
	/// </summary>
	class ReportDBConstant
	{
		public const string EVENT_TYPE_DID_INSERT_UPDATE_REPORT = "EVENT_COUNTER_REPORT_DATA_INSERT_UPDATE_REPORT";
		public const string EVENT_TYPE_DID_DELETE_REPORT = "EVENT_COUNTER_REPORT_DATA_DELETE_REPORT";
		public const string EVENT_PARAM_DID_VALUE = "CounterReportDataValue";

		// Table name for accound report settings.
		public const string TBL_ACC_REPORT_SETTINGS = "ACC_REPORT_SETTINGS";

		// Report column constant
		public const string COL_REPORT_ID = "REPORT_ID";
		/// <summary>
		/// These names must match the ACC_REPORT_SETTINGS columns of the report dataset, because
		/// the XML import reads rows only into columns that already exist there.
		/// </summary>
		public const string COL_REPORT_NAME = "REPORT_NAME";
		public const string COL_REPORT_MODE = "REPORT_MODE";
		public const string COL_TIME = "TIME";
		public const string COL_WEEK_DAY = "WEEK_DAY";
		public const string COL_MONTH_DAY = "MONTH_DAY";
		public const string COL_EMAIL_ADDRESSES = "EMAIL_ADDRESSES";
		public const string COL_FILE_FORMAT = "FILE_FORMAT";
		public const string COL_EMAIL_SUBJECT = "EMAIL_SUBJECT";
		public const string COL_AUTOMATIC_RESET = "AUTOMATIC_RESET";
	}
}
