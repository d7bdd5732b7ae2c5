/*
 * Builds a counter report from a saved quick view, can poll the devices behind it first, resets
 * their counters and records the outcome in the Windows event log. GetDataForReport finds the view
 * by Record.ReportId. Through GetQuickViewFilter or GetCriteriaFilter it sets dbConstId to
 * "ACCOUNT_ID" or "DEVICE_ID", and every later method branches on that value. PrepareDataToReport
 * turns the report rows into device ids through DevicesForRefresh and polls them through
 * RefreshItems, which records failures in deviceErrors. ResetCounters, PrepareMessageBody and
 * NotifyEventLog then read those shared collections, so PrepareDataToReport has to run before
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Account.Applications.AccountInfo.AddRemove;
using Fenvevo.Account.Applications.AccountInfo.Export;
using Fenvevo.Account.Applications.AccountInfo.Export.Common.Report;
using Fenvevo.Account.Applications.CounterReport.Data;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Data.DeviceInfoData;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Workbench;
using log4net;
using System.Diagnostics;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Account.Services.AccountInfoPolling.Api;

namespace Fenvevo.Account.Applications.CounterReport
{
    /// <summary>
    /// One instance holds the state of one report run: dbConstId picks account or device mode,
    /// devices holds device ids, accountsOnDevices maps a device id to its account ids, and
    /// deviceErrors maps a device id to a failure reason. No shown code clears these collections,
    /// so a second run on the same instance keeps the earlier entries.
    /// </summary>
    public class ReportHelper
    {
        #region Variables
        /// <summary>
        /// Log
        /// </summary>
        public static ILog logger = LogManager.GetLogger("fenvevo.log");

        /// <summary>
        /// Read only static member.
        /// Contains the name of the Event Log Source.
        /// </summary>
        public const string EVENT_LOG_SOURCE = "JALROVIK Net Viewer";
        // <summary>
        /// Report settings value.
        /// </summary>
        private ReportSettingsValue record = null;
        /// <summary>
        /// View for Report.
        /// </summary>
        private QuickView myView = null;
        /// <summary>
        /// Identifier for work with device or account.
        /// </summary>
        private string dbConstId = null;
        /// <summary>
        /// Variable for cheking Device Errors. 
        /// </summary>
        private bool isErrors = false;

        /// <summary>
        /// List of MFD Ids.
        /// </summary>
        private List<string> devices = new List<string>();
        /// <summary>
        /// Dictionary, where key: device Id - value: collection account.
        /// </summary>
        private Dictionary<string, List<string>> accountsOnDevices = new Dictionary<string, List<string>>();
        /// <summary>
        /// Dictionary, where key: device Id - value: error.
        /// </summary>
        private Dictionary<string, string> deviceErrors = new Dictionary<string, string>();
       /// <summary>
        /// String builder for check Device Errors.
        /// </summary>
        private StringBuilder resultMessage = new StringBuilder();
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="record">ReportSettingsValue</param>
        public ReportHelper(ReportSettingsValue record)
        {
            // A null settings object is logged and then rejected before any state is set.
            if (record == null)
            {
                if (logger.IsErrorEnabled) logger.Error("ReportHelper.ReportHelper: Caught exception.ReportSettingsValue can't be null");
                throw new ArgumentNullException("ReportSettingsValue can't be null");
            }
            // RefreshItems sets this on the first polling failure, and the localized "Failed"
            // header is written only while it is still false, so RefreshItems adds that header at
            // most once.
            IsErrors = false;
            Record = record;
        }

        #region Properties
        /// <summary>
        /// Get/and set ReportSettingsValue.
        /// </summary>
        public ReportSettingsValue Record
        {
            get { return this.record; }
            set { this.record = value; }
        }

        /// <summary>
        /// Get/and set ResultMessage.
        /// </summary>
        public StringBuilder ResultMessage
        {
            // Text collects here across RefreshItems and NotifyEventLog and is written to the
            // event log in one entry; replacing the builder through this setter drops what was
            // already collected.
            get { return this.resultMessage; }
            set { this.resultMessage = value; }
        }

        /// <summary>
        /// Get/and set IsErrors.
        /// </summary>
        public bool IsErrors
        {
            get { return this.isErrors; }
            set { this.isErrors = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Start reset counters.
        /// </summary>
        public void ResetCounters()
        {
            // Works only on the collections filled by PrepareDataToReport; while dbConstId is
            // still null, neither branch runs and nothing is reset.
            UIController uiController = null;

            #region change for Account
            if (dbConstId == "ACCOUNT_ID")
            {
                foreach (string key in accountsOnDevices.Keys)
                {
                    // Devices that failed polling are skipped; e.g. if D2 failed, the accounts on
                    // D1 are reset and those on D2 are not.
                    if (!deviceErrors.ContainsKey(key))
                    {
                        List<Applications.AccountInfo.AddRemove.DeviceContent> deviceContentList = new List<Applications.AccountInfo.AddRemove.DeviceContent>();
                        // The device entry carries only its id; the other constructor arguments
                        // are false or null.
                        deviceContentList.Add(new Applications.AccountInfo.AddRemove.DeviceContent(false, key, null, null, null));

                        List<Applications.AccountInfo.AddRemove.AccountContent> accountContentList = new List<Applications.AccountInfo.AddRemove.AccountContent>();

                        // One entry for each account that DevicesForRefresh mapped to this device,
                        // so only the report's accounts on this device are reset.
                        foreach (string s in accountsOnDevices[key])
                        {
                            accountContentList.Add(new Applications.AccountInfo.AddRemove.AccountContent(false, s, null, null));
                        }

                        // A new controller for each device, so each reset call covers exactly one
                        // device.
                        uiController = new UIController(accountContentList, deviceContentList);
                        uiController.ResetCounters(UIController.AccountOperations.ResetSelected); // Reset selected accounts
                    }
                }
            }
            #endregion

            #region  change for Device
            else if (dbConstId == "DEVICE_ID")
            {
                foreach (string key in devices)
                {
                    if (!deviceErrors.ContainsKey(key))
                    {
                        List<Applications.AccountInfo.AddRemove.DeviceContent> deviceContentList = new List<Applications.AccountInfo.AddRemove.DeviceContent>();
                        deviceContentList.Add(new Applications.AccountInfo.AddRemove.DeviceContent(false, key, null, null, null));
                        // The account list is empty because in device mode the device alone
                        // selects what is reset.
                        uiController = new UIController(new List<Applications.AccountInfo.AddRemove.AccountContent>(), deviceContentList);
                        uiController.ResetCounters(UIController.AccountOperations.ResetFromSelectedDevice); // Reset from selected device
                    }
                }
            }
            #endregion
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Get filter from Quick view.
        /// </summary>
        /// <returns>filter</returns>
        private string GetQuickViewFilter()
        {
            // Builds a DataView row filter of the form ID = 'x' OR ID = 'y' from the id list
            // stored in the view, and sets dbConstId as a side effect; it returns an empty string
            // when myView is null or the list property is empty.
            StringBuilder sb = new StringBuilder();

            if (myView != null)
            {
                string views = string.Empty;
                // Underscores are removed and case is ignored before matching, so any view id that
                // contains the accounts type name counts as an account view; every other view is
                // handled as a device view.
                if (myView.ManagerView.ViewId.Replace("_", "").ToUpper().Contains(ViewType.Accounts.ToUpper()))
                {
                    views = ViewType.Accounts;
                    dbConstId = "ACCOUNT_ID";
                }
                else
                {
                    views = ViewType.AccountingDevices;
                    dbConstId = "DEVICE_ID";
                }
                if (!string.IsNullOrEmpty(myView.Properties[views]))
                {
                    string[] idList = myView.Properties[views].Split(';');
                    for (int i = 0; i < idList.Length; i++)
                    {
                        // An id whose record exists with Manage other than 1 is left out of the
                        // filter; an id with no record (null) is kept.
                        AccountingDevice accountingDevice = AccountInfoMemoryDB.GetDeviceAccountObject(idList[i], true, false);
                        if (accountingDevice != null && accountingDevice.Manage != 1)
                        {
                            continue;
                        }

                        if (sb.Length > 0)
                            sb.Append(" OR ");
                        // Single quotes are doubled for DataView filter syntax; e.g. the ids
                        // "A1;B'2" in device mode give DEVICE_ID = 'A1' OR DEVICE_ID = 'B''2'.
                        sb.Append(dbConstId).Append(" = '").Append(idList[i].Replace("'", "''")).Append("'");
                    }
                }
            }
            ExportData.logger.DebugFormat("ReportHelper.GetQuickViewFilter: Quick view filter is following-{0}", sb.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Get columns from Quick view.
        /// </summary>
        /// <returns>list with column names</returns>
        private List<string> GetColumns()
        {
            // Returns the view's ';'-separated column names in display order, or an empty list
            // when there is no view or no column property.
            List<string> listColumns = new List<string>();
            if (myView != null)
            {
                if (myView.Properties.Contains(QVProperty.Columns))
                {
                    listColumns.AddRange(myView.Properties[QVProperty.Columns].Split(';'));
                }
            }
            return listColumns;
        }

        /// <summary>
        /// Get sortcolumn from Quick view.
        /// </summary>
        /// <returns>column name</returns>
        private string GetSortColumn()
        {
            // Returns null when there is no view or no sort property; the value goes straight into
            // DataView.Sort, so it has to use that property's syntax.
            string sortColumn = null;
            if (myView != null)
            {
                if (myView.Properties.Contains(QVProperty.SortColumn))
                    sortColumn = myView.Properties.Get<string>(QVProperty.SortColumn, string.Empty);
            }
            return sortColumn;
        }

        /// <summary>
        /// Get filter from selected criteria data.
        /// </summary>
        /// <param name="criteriaData">DataRow[]</param>
        /// <returns>filter</returns>
        private string GetCriteriaFilter(DataRow[] criteriaData)
        {
            // Used when the view stores no id list. It turns rows already chosen by the view's
            // Criteria expression into an id filter of the same ID = 'x' OR ... form.
            string view = String.Empty;
            string id = string.Empty;

            // Reads myView without a null check; GetDataForReport calls this method only after
            // checking that myView is not null.
            bool isAccount = myView.ManagerView.ViewId.Replace("_", "").ToUpper().Contains(ViewType.Accounts.ToUpper());
            if (isAccount)
            {
                view = ViewType.Accounts;
                dbConstId = "ACCOUNT_ID";
            }
            else
            {
                view = ViewType.AccountingDevices;
                dbConstId = "DEVICE_ID";
            }
            StringBuilder sb = new StringBuilder();

            foreach (DataRow row in criteriaData)
            {
                // Each row is cast to the typed row for the view's kind, and its id is read from
                // the column named by dbConstId.
                if (isAccount)
                    id = (row as AccountInfoDataSet.ACCOUNTSRow)[dbConstId].ToString();
                else
                    id = (row as AccountInfoDataSet.ACCOUNTING_DEVICESRow)[dbConstId].ToString();

                if (sb.Length > 0)
                    sb.Append(" OR ");
                sb.Append(dbConstId).Append(" = '").Append(id.Replace("'", "''")).Append("'");
            }
            // Empty when criteriaData has no rows, and an empty RowFilter leaves the view
            // unfiltered.
            return sb.ToString();
        }

        /// <summary>
        /// Get DataTable from memory db for exporting to csv.
        /// </summary>
        /// <returns>account or device data</returns>
        public DataTable GetDataForReport()
        {
            // When any step throws, the error is logged rather than rethrown and the method
            // returns null, so callers must check the result, as PrepareDataToReport does.
            try
            {
                ExportData.logger.DebugFormat("ReportHelper.GetDataForReport: Start get data for reportID-{0}", Record.ReportId);
                // Looked up again on every call. If no quick view has this id, myView is null, the
                // filter stays empty and dbConstId keeps whatever value it had before.
                myView = WorkbenchForm.Instance.FindQvById(Record.ReportId);
                string filter = GetQuickViewFilter();

                DataView dv = new DataView();

                #region get Accounts DataView
                // dbConstId was just set by GetQuickViewFilter, so this picks the in-memory table
                // that matches the view's kind.
                if (dbConstId == "ACCOUNT_ID")
                    dv.Table = AccountInfoMemoryDB.GetAccounts();
                #endregion
                #region get Device DataView
                else if (dbConstId == "DEVICE_ID")
                    dv.Table = AccountInfoMemoryDB.GetAccountingDevices();
                #endregion

                // An explicit id list comes first. The Criteria expression is used only when that
                // list produced no filter, which also happens when every listed item has Manage
                // other than 1.
                if (string.IsNullOrEmpty(filter) && myView != null)
                {
                    if (myView.Properties["Criteria"] != null)
                        filter = GetCriteriaFilter(dv.Table.Select(myView.Properties["Criteria"]));
                }
                dv.RowFilter = filter;
                dv.Sort = GetSortColumn();

                List<string> columns = new List<string>();
                columns.AddRange(GetColumns());

                // Status column for the current mode, used to drop its icon column and to make
                // sure the status itself is exported.
                string statusColumnName = dbConstId == "DEVICE_ID" ? "DEVICE_STATUS" : "ACCOUNT_STATUS";

                // Remove useless columns
                columns.Remove(statusColumnName + "_ICON");

                // The sortable IP column is exported as plain IP_ADDRESS in the same position;
                // e.g. [NAME, IP_ADDRESS_FOR_SORTING, MODEL] becomes [NAME, IP_ADDRESS, MODEL].
                if (columns.Contains("IP_ADDRESS_FOR_SORTING"))
                {
                    int ipAddressIndex = columns.IndexOf("IP_ADDRESS_FOR_SORTING");
                    columns.Remove("IP_ADDRESS_FOR_SORTING");
                    columns.Insert(ipAddressIndex, "IP_ADDRESS");
                }

                // A hidden status column is forced in at index 1, right after the first column,
                // and account reports use its _INT form. E.g. [ACCOUNT_ID, NAME] becomes
                // [ACCOUNT_ID, ACCOUNT_STATUS_INT, NAME]. Nothing is added when no columns are
                // configured.
                if (columns.Count > 0 && !columns.Contains(statusColumnName))
                {
                    if (dbConstId == "ACCOUNT_ID")
                        columns.Insert(1, statusColumnName + "_INT");
                    else
                        columns.Insert(1, statusColumnName);
                }
                ExportData.logger.DebugFormat("ReportHelper.GetDataForReport: End get data for reportID-{0}", Record.ReportId);
                // Copies the listed columns in list order, keeps duplicate rows because distinct
                // is false, and reuses the source table's name.
                return dv.ToTable(dv.Table.TableName, false, columns.ToArray());
            }
            catch (Exception ex)
            {
                if (logger.IsErrorEnabled) logger.Error("ReportHelper.GetDataForReport: Caught exception.", ex);
            }
            return null;
        }

        /// <summary>
        /// Prepare data to report.
        /// </summary>
        /// <param name="withoutRefresh">true - without polling, false with polling</param>
        /// <returns>data for report</returns>
        public DataTable PrepareDataToReport(bool withoutRefresh)
        {
            // The first read supplies the set of ids to collect and poll. With polling, the data
            // is read a second time afterwards so the report shows the refreshed values. If the
            // first read returns null, nothing is collected or polled, but a second read is still
            // made when polling was requested.
            DataTable dataTable = GetDataForReport();
            if (dataTable != null)
            {
                List<string> arIds = new List<string>();
                foreach (DataRow row in dataTable.Rows)
                {
                    // The exported table has to contain the id column named by dbConstId for this
                    // lookup to work.
                    arIds.Add(row[dbConstId].ToString());
                }
                // Find all devices
                DevicesForRefresh(arIds);

                // DevicesForRefresh runs in both cases, so ResetCounters and NotifyEventLog have
                // device lists even when polling is skipped.
                if (!withoutRefresh)
                    // Refresh Accounts or Devices
                    RefreshItems();
            }
            return (withoutRefresh ? dataTable : GetDataForReport());
        }

        /// <summary>
        /// Prepare mail body.
        /// </summary>
        /// <param name="fileName">attachment file name</param>
        /// <returns>mail body</returns>
        public string PrepareMessageBody(string fileName)
        {
            // Builds the plain-text mail body: report name, schedule, day, time, file format and
            // attachment name, plus reset failures when automatic reset is on. It returns an empty
            // string when Record is null.
            StringBuilder stringBuilder = new StringBuilder();
            if (Record != null)
            {
                int monthDay = 0;
                stringBuilder.AppendLine(Record.ReportName.TrimEnd());
                stringBuilder.AppendLine(LocalizeManager.GetLocalized("schedule") + " - " + LocalizeManager.GetLocalized(Record.ReportMode.ToString()));
                switch (Record.ReportMode)
                {
                    case CounterReportMode.Weekly:
                        stringBuilder.AppendLine(LocalizeManager.GetLocalized("date") + ": " + LocalizeManager.GetLocalized(Record.WeekDay.ToString()));
                        break;
                    case CounterReportMode.Monthly:
                        monthDay = Record.MonthDay;
                        // A MonthDay of 32 is shown as the last day of the current month; e.g. a
                        // run in April prints 30, and one in February of a non-leap year prints
                        // 28.
                        if (Record.MonthDay == 32)
                            monthDay = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                        stringBuilder.AppendLine(LocalizeManager.GetLocalized("date") + ": " + monthDay);
                        break;
                }
                stringBuilder.AppendLine(LocalizeManager.GetLocalized("time") + ": " + Record.Time.ToShortTimeString());
                stringBuilder.AppendLine(LocalizeManager.GetLocalized("fileFormat") + " - " + Record.FileFormat.ToString());
                // fileName must not be null, because it is trimmed here.
                stringBuilder.AppendLine(LocalizeManager.GetLocalized("attFile") + " - " + fileName.TrimEnd());

                string deviceInfo = null;
                int cnt = 0;
                if (Record.AutomaticReset)
                {
                    // The keys are device ids in both modes, because polling failures are recorded
                    // per device and not per account.
                    foreach (string deviceId in deviceErrors.Keys)
                    {
                        cnt++;
                        // Each device is written as display name (IP address, host name), read
                        // from the device memory DB.
                        deviceInfo = string.Format("{0}({1}, {2})",
                            DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.DISPLAY_NAME),
                            DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.IP_ADDRESS),
                            DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.HOST_NAME));
                        // The localized cantReset text is used as a format string, so it needs a
                        // {0} placeholder for the device text.
                        stringBuilder.AppendLine(string.Format(LocalizeManager.GetLocalized("cantReset"), deviceInfo));
                        // A blank separator follows every entry except the last; e.g. three failed
                        // devices give two separators.
                        if (deviceErrors.Count != cnt)
                            stringBuilder.AppendLine(System.Environment.NewLine);
                    }
                }
            }
            return stringBuilder.ToString();
        }
        #endregion

        #region Service methods

        /// <summary>
        /// Refresh Devices or Accounts.
        /// </summary>
        private void RefreshItems()
        {
            // Subscribes to ACCOUNT_POLLING_RESULT, asks AccountPolling to refresh the collected
            // devices, then unsubscribes. Failures that arrive as events or as exceptions are both
            // recorded in deviceErrors and ResultMessage.
            try
            {
                ExportData.logger.DebugFormat("ReportHelper.RefreshItems: Start refresh for reportID-{0}", Record.ReportId);
                IEventManager eventMgr = EventManagerFactory.GetEventManager();
                GlobalEventHandler evHandler = new GlobalEventHandler(delegate(
                    object senderE, GlobalEventArgs e)
                {
                    // Only failed results are recorded; a successful result changes nothing.
                    AccountPollingResult result = e["ACCOUNT_POLLING_RESULT"] as AccountPollingResult;
                    if (result != null)
                    {
                        if (result.Result)
                        {
                            // Device is calling
                        }
                        else
                        {
                            #region Fill Error Messages
                            if (!IsErrors)
                                ResultMessage.AppendLine(LocalizeManager.GetLocalized("Failed"));
                            IsErrors = true;
                            // With automatic reset the reasons are not listed here, because
                            // NotifyEventLog lists the affected devices instead.
                            if (!Record.AutomaticReset)
                                ResultMessage.AppendLine(LocalizeManager.GetLocalized(result.Reason));
                            ExportData.logger.DebugFormat("ReportHelper.RefreshItems: Error from device - {0}", result.Reason);
                            // Dictionary.Add throws ArgumentException if this device id already
                            // has an entry.
                            deviceErrors.Add(result.DeviceID, result.Reason);
                            #endregion
                        }
                    }
                });
                eventMgr.AddHandler("ACCOUNT_POLLING_RESULT", evHandler);

                // Device mode polls the report's device ids, and account mode polls the devices
                // that hold the report's accounts; both calls get a new list built from the
                // collection.
                if (dbConstId == "DEVICE_ID")
                    // Refresh Devices
                    AccountPolling.RefreshDevices(new List<string>(devices), AccountPolling.AccountPollingProperties.DeviceData);
                else
                {
                    if (dbConstId == "ACCOUNT_ID")
                        // Refresh Accounts
                        AccountPolling.RefreshDevices(new List<string>(accountsOnDevices.Keys), AccountPolling.AccountPollingProperties.DeviceData);
                }
                // Unsubscribes so that this instance stops receiving polling results.
                eventMgr.RemoveHandler("ACCOUNT_POLLING_RESULT", evHandler);
                ExportData.logger.DebugFormat("ReportHelper.RefreshItems: End refresh for reportID-{0}", Record.ReportId);
            }
            catch (Exception ex)
            {
                if (logger.IsErrorEnabled) logger.Error("ReportHelper.RefreshItems: Caught exception.", ex);
                // After an exception, every polled device without a recorded error gets the
                // exception message, so ResetCounters skips all of them; e.g. with D1, D2 and D3
                // where D2 had already failed, D1 and D3 get the message and D2 keeps its reason.
                if (!IsErrors)
                    ResultMessage.AppendLine(LocalizeManager.GetLocalized("Failed"));
                IsErrors = true;
                foreach (string deviceId in (dbConstId == "DEVICE_ID" ? devices : new List<string>(accountsOnDevices.Keys)))
                {
                    if (!deviceErrors.ContainsKey(deviceId))
                        deviceErrors[deviceId] = ex.Message;
                }
            }
        }
        /// <summary>
        /// Find all devices.
        /// </summary>
        /// <param name="arrIds">accounts or devices</param>
        private void DevicesForRefresh(List<string> arrIds)
        {
            // Turns report ids into device ids: device mode copies them as they are, and account
            // mode looks up each account's rows and groups the accounts by device id.
            try
            {
                if (dbConstId == "DEVICE_ID")
                {
                    devices.AddRange(arrIds);
                }
                else
                {
                    if (dbConstId == "ACCOUNT_ID")
                    {
                        foreach (string s in arrIds)
                        {
                            string deviceId = null;
                            // An account found on several devices is added under each one; e.g.
                            // account A on D1 and D2 gives D1: [A] and D2: [A].
                            foreach (DataRow row in AccountInfoMemoryDB.GetDataByAccountID(s).Rows)
                            {
                                deviceId = row["DEVICE_ID"].ToString();
                                if (accountsOnDevices.ContainsKey(deviceId))
                                    accountsOnDevices[deviceId].Add(s);
                                else
                                {
                                    // The first account seen for a device creates that device's
                                    // list.
                                    accountsOnDevices.Add(deviceId, new List<string>());
                                    accountsOnDevices[deviceId].Add(s);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; whatever was collected before the failure is kept.
                if (logger.IsErrorEnabled) logger.Error("ReportHelper.DevicesForRefresh: Caught exception.", ex);
            }
        }

        /// <summary>
        /// Notify Event Log.
        /// </summary>
        public void NotifyEventLog()
        {
            // Writes one Information entry with event id 1 under EVENT_LOG_SOURCE, made of
            // ResultMessage, the reset failures or a success line, and the view name. myView has
            // to be non-null by this point, because its name is read at the end.
            if ((deviceErrors.Count > 0) && (Record.AutomaticReset))
            {
                // The header is added here without setting IsErrors.
                if (!IsErrors)
                    ResultMessage.AppendLine(LocalizeManager.GetLocalized("Failed"));
                ResultMessage.AppendLine(LocalizeManager.GetLocalized("resetFailed"));
                string deviceInfo = null;

                ExportData.logger.DebugFormat("ReportHelper.NotifyEventLog: Automatic Counter Reset Error:");
                // Device mode writes one line per failed device; account mode writes one line for
                // each account on that device.
                foreach (string deviceId in deviceErrors.Keys)
                {
                    if (dbConstId == "DEVICE_ID")
                    {
                        deviceInfo = string.Format("{0}({1}, {2})",
                        DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.DISPLAY_NAME),
                        DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.IP_ADDRESS),
                        DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.HOST_NAME));
                        ResultMessage.AppendLine(deviceInfo);
                        ExportData.logger.DebugFormat("ReportHelper.NotifyEventLog: Device is {0}:", deviceInfo);
                    }
                    else if (dbConstId == "ACCOUNT_ID")
                    {
                        deviceInfo = null;
                        // Every account mapped to the failed device is listed; e.g. D1 holding A
                        // and B writes "A, name(ip, host)" and "B, name(ip, host)".
                        foreach (string account in accountsOnDevices[deviceId])
                        {
                            deviceInfo = string.Format("{0}, {1}({2}, {3})", account,
                                DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.DISPLAY_NAME),
                                DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.IP_ADDRESS),
                                DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.HOST_NAME));
                            ResultMessage.AppendLine(deviceInfo);
                            ExportData.logger.DebugFormat("ReportHelper.NotifyEventLog: Device is {0}:", deviceInfo);
                        }
                    }
                }
            }
            else
            {
                // Success is written only when no failure was recorded during polling.
                if (!IsErrors)
                {
                    ResultMessage.AppendLine(LocalizeManager.GetLocalized("Success"));
                }
            }
            // The view name always closes the message, whether the run succeeded or failed.
            ResultMessage.AppendLine(myView.ViewName.TrimEnd());
            EventLog.WriteEntry(EVENT_LOG_SOURCE, ResultMessage.ToString(), EventLogEntryType.Information, 1);
        }
        #endregion
    }
}
