/*
 * Keeps the ACC_REPORT_SETTINGS table in a static, lazily loaded typed DataSet and writes changes
 * back to the Firebird database through one shared table adapter. Reads go through the
 * ReportDataSet property, which fills the table on first use. Saves and deletes edit rows in
 * memory under datasetLock, then push the pending changes in a transaction and accept or reject
 * them depending on the outcome. After a successful save or delete, an asynchronous global event
 * carries the affected ReportSettingsValue to listeners.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

using FirebirdSql.Data.FirebirdClient;

using log4net;

using Fenvevo.Core.Manager;
using Fenvevo.Core.Services.DbController;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Services.Messaging.Interface;

using Fenvevo.Account.Applications.CounterReport.Data;

using System.Windows.Forms;
using Fenvevo.Device.Applications.CommonDeviceProperties;

using System.Net.Mail;

namespace Fenvevo.Account.Applications.CounterReport.Data
{
    /// <summary>
    /// Memory implementation in DB 
    /// </summary>
    public class ReportMemoryDB
    {
        #region Dataset, Table Adapters

        #region Dataset
        /// <summary>
        /// Null until the ReportDataSet getter first runs; it is set back to null when that first
        /// fill fails.
        /// </summary>
        private static ReportDataSet reportDataSet;
        #endregion

        #region TableAdapters
        /// <summary>
        /// A single adapter instance serves the fill and both write paths; its connection and
        /// command transactions are reassigned on every call.
        /// </summary>
        private static Fenvevo.Account.Applications.CounterReport.Data.ReportDataSetTableAdapters.ACC_REPORT_SETTINGSTableAdapter adaptorReportSett = new Fenvevo.Account.Applications.CounterReport.Data.ReportDataSetTableAdapters.ACC_REPORT_SETTINGSTableAdapter();
        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// the logger for this class
        /// </summary>
        private static ILog logger = LogManager.GetLogger("fenvevo.log");

        /// <summary>
        /// Locker object to prevent access to dataset by several threads at one time
        /// </summary>
        internal static object datasetLock = new object();

        #endregion

        #region Data scenarios
        /// <summary>
        /// Fill single DataSet's table with data from database.
        /// </summary>
        internal static void FillDataSetFromDB()
        {
            if (logger.IsDebugEnabled)
                logger.Debug("ReportMemoryDB: starting FillDataSetFromDB");

            try
            {
                lock (datasetLock)
                {
                    // Rows loaded by Fill are marked Unchanged, so HasChanges later reports only
                    // edits made in memory.
                    adaptorReportSett.Adapter.AcceptChangesDuringFill = true;

                    // Each fill gets a fresh connection from the controller; Fill opens a closed
                    // connection itself and closes it afterwards.
                    adaptorReportSett.Connection = (FbConnection)DbControllerFactory.GetDbController().CreateConnection();
                    adaptorReportSett.Fill(reportDataSet.ACC_REPORT_SETTINGS);
                }
            }
            catch (Exception e)
            {
                if (logger.IsErrorEnabled)
                {
                    logger.Error("ReportMemoryDB:FillDataSetFromDB from Table: " + e.Message);
                    logger.Error("ReportMemoryDB:FillDataSetFromDB from Table: " + e.StackTrace);
                }
                // Rethrowing lets the ReportDataSet getter discard the unfilled dataset, so the
                // next read retries the load.
                throw e;
            }

            if (logger.IsDebugEnabled)
                logger.Debug("ReportMemoryDB: End of FillDataSetFromDB");
        }

        /// <summary>
        /// Save all updates from DataSet by Update model
        /// </summary>
        internal static void InsertUpdateToDB()
        {
            if (logger.IsDebugEnabled)
                logger.Debug("ReportMemoryDB: starting InsertUpdateToDB");

            IDbController dbController = DbControllerFactory.GetDbController();
            using (FbConnection conn = (FbConnection)dbController.CreateConnection())
            {
                // Stays null if BeginTransaction throws; the catch block then has nothing to roll back.
                FbTransaction trans = null;
                // The connection is opened before the try, so an open failure propagates without a
                // rollback or RejectChanges.
                conn.Open();

                try
                {
                    adaptorReportSett.Connection = conn;
                    trans = conn.BeginTransaction();
                    adaptorReportSett.Adapter.InsertCommand.Transaction = trans;
                    adaptorReportSett.Adapter.UpdateCommand.Transaction = trans;
                    adaptorReportSett.Adapter.DeleteCommand.Transaction = trans;
                    // Rows keep their Added/Modified/Deleted state through Update, so the
                    // in-memory changes can still be rejected if the commit fails.
                    adaptorReportSett.Adapter.AcceptChangesDuringUpdate = false;

                    adaptorReportSett.Update(reportDataSet.ACC_REPORT_SETTINGS);

                    // The in-memory changes are accepted only after the commit succeeds, which
                    // keeps the dataset matching what the database holds.
                    trans.Commit();
                    ReportDataSet.AcceptChanges();
                }
                catch (Exception e)
                {
                    if (trans != null) trans.Rollback();
                    // Undoes every pending edit in the dataset, so the failed row returns to its
                    // last loaded or accepted values.
                    ReportDataSet.RejectChanges();

                    if (logger.IsErrorEnabled)
                    {
                        logger.Error("ReportMemoryDB:SaveDataSet to Table: " + e.Message);
                        logger.Error("ReportMemoryDB:SaveDataSet to Table: " + e.StackTrace);
                    }
                    throw e;
                }
                finally
                {
                    // The shared adapter is left with no connection or transaction, so the next
                    // call starts from a clean state.
                    adaptorReportSett.Connection = null;
                    conn.Close();
                    adaptorReportSett.Adapter.InsertCommand.Transaction = null;
                    adaptorReportSett.Adapter.UpdateCommand.Transaction = null;
                    adaptorReportSett.Adapter.DeleteCommand.Transaction = null;
                }
            }

            if (logger.IsDebugEnabled)
                logger.Debug("ReportMemoryDB: End of InsertUpdateToDB");
        }

        /// <summary>
        /// Save all updates from DataSet by Update model
        /// </summary>
        internal static void DeleteFromDB()
        {
            if (logger.IsDebugEnabled)
                logger.Debug("ReportMemoryDB: starting DeleteFromDB");

            IDbController dbController = DbControllerFactory.GetDbController();
            using (FbConnection conn = (FbConnection)dbController.CreateConnection())
            {
                FbTransaction trans = null;
                conn.Open();

                try
                {
                    adaptorReportSett.Connection = conn;
                    trans = conn.BeginTransaction();
                    adaptorReportSett.Adapter.InsertCommand.Transaction = trans;
                    adaptorReportSett.Adapter.UpdateCommand.Transaction = trans;
                    adaptorReportSett.Adapter.DeleteCommand.Transaction = trans;
                    adaptorReportSett.Adapter.AcceptChangesDuringUpdate = false;

                    // Deleted rows go to the database through DeleteCommand; any other pending row
                    // changes in the table are sent in the same transaction.
                    adaptorReportSett.Update(reportDataSet.ACC_REPORT_SETTINGS);

                    trans.Commit();
                    ReportDataSet.AcceptChanges();
                }
                catch (Exception e)
                {
                    if (trans != null) trans.Rollback();
                    ReportDataSet.RejectChanges();

                    if (logger.IsErrorEnabled)
                    {
                        logger.Error("ReportMemoryDB:SaveDataSet to Table: " + e.Message);
                        logger.Error("ReportMemoryDB:SaveDataSet to Table: " + e.StackTrace);
                    }
                    throw e;
                }
                finally
                {
                    adaptorReportSett.Connection = null;
                    conn.Close();
                    adaptorReportSett.Adapter.InsertCommand.Transaction = null;
                    adaptorReportSett.Adapter.UpdateCommand.Transaction = null;
                    adaptorReportSett.Adapter.DeleteCommand.Transaction = null;
                }
            }

            if (logger.IsDebugEnabled)
                logger.Debug("ReportMemoryDB: End of DeleteFromDB");
        }

        /// <summary>
        /// Get DataSet. If the data set doesn't exist, load it
        /// </summary>
        public static DataSet ReportDataSet
        {
            get
            {
                // Lazy load: the first access creates and fills the dataset, so any public method
                // may be the one that hits the database.
                if (reportDataSet == null)
                {
                    reportDataSet = new ReportDataSet();

                    try
                    {
                        FillDataSetFromDB();
                    }
                    catch
                    {
                        // Clearing the field after a failed fill stops a half-loaded dataset from
                        // being cached.
                        reportDataSet = null;
                        throw;
                    }
                }
                return reportDataSet;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Get report settings
        /// </summary>
        public static ReportSettingsValue GetReportSettings(string reportId)
        {
            // A null or empty ID returns null without touching the dataset, so it never triggers a
            // load.
            if (String.IsNullOrEmpty(reportId))
                return null;

            // Single quotes are doubled for the Select expression; for example, an ID O'Brien
            // becomes REPORT_ID='O''Brien'.
            string filter = "REPORT_ID='" + reportId.Replace("'", "''") + "'";

            DataRow[] foundRows = ReportDataSet.Tables["ACC_REPORT_SETTINGS"].Select(filter);
            // Only the first matching row is used; no match gives null.
            if (foundRows.Length < 1 || foundRows[0] == null)
                return null;
            return new ReportSettingsValue( ( ReportDataSet.ACC_REPORT_SETTINGSRow )foundRows[ 0 ] );
        }

        /// <summary>
        /// Save report settings
        /// </summary>
        /// <param name="pev">Report settings to save</param>
        public static void SaveReportSettings(ReportSettingsValue pev)
        {
            if (pev == null)
                return;

            lock (datasetLock)
            {
                // Reading ReportDataSet inside the lock means a first-time load also happens under
                // datasetLock.
                ExportData.logger.DebugFormat("ReportSendMailJob.SaveReportSettings: Start save report settings for reportID {0}", pev.ReportId );

                string filter = "REPORT_ID='" + (pev.ReportId ?? string.Empty).Replace("'", "''") + "'";
                DataRow[] foundRows = ReportDataSet.Tables["ACC_REPORT_SETTINGS"].Select(filter);

                DataRow ewRow = null;
                bool newEW = false;
                // A missing row is created and its values are copied in before Rows.Add, so the
                // row enters the table already populated; an existing row is updated in place.
                if (foundRows.Length < 1 || foundRows[0] == null)
                {
                    ewRow = ReportDataSet.Tables["ACC_REPORT_SETTINGS"].NewRow();
                    pev.ConvertPollingEntryValue((ReportDataSet.ACC_REPORT_SETTINGSRow)ewRow);
                    ReportDataSet.Tables["ACC_REPORT_SETTINGS"].Rows.Add(ewRow);
                }
                else
                {
                    ewRow = foundRows[0];
                    pev.ConvertPollingEntryValue((ReportDataSet.ACC_REPORT_SETTINGSRow)ewRow);
                }

                // The database round trip is skipped when the dataset has no pending changes.
                if (ReportDataSet.HasChanges())
                    InsertUpdateToDB();
                ExportData.logger.DebugFormat("ReportSendMailJob.SaveReportSettings: End save report settings for reportID {0}", pev.ReportId );
            }

            // The event is fired after the lock is released, and only if no exception left the
            // method. The listener receives the same pev object that was passed in.
            GlobalEventArgs eventArgs = new GlobalEventArgs("EVENT_COUNTER_REPORT_DATA_INSERT_UPDATE_REPORT");
            eventArgs["CounterReportDataValue"] = pev;
            EventManagerFactory.GetEventManager().FireAsynchronizedEvent(eventArgs.EventType, null, eventArgs);
        }

        /// <summary>
        /// Delete report settings
        /// </summary>
        /// <param name="reportId">Report settings identificator</param>
        public static void DeleteReportSettings(string reportId)
        {
            if (String.IsNullOrEmpty(reportId))
                return;

            ReportSettingsValue reportValue = null;

            lock (datasetLock)
            {
                ExportData.logger.DebugFormat("ReportSendMailJob.SaveReportSettings: Start to delete report settings for reportID {0}", reportId );

                // The value is captured before the row is deleted; a Deleted row can no longer be
                // read, and Select no longer returns it.
                reportValue = ReportMemoryDB.GetReportSettings(reportId);

                string filter = "REPORT_ID='" + reportId.Replace("'", "''") + "'";
                DataRow[] foundRows = ReportDataSet.Tables["ACC_REPORT_SETTINGS"].Select(filter);
                // With no stored row the method returns from inside the lock, so no delete event
                // is fired.
                if (foundRows.Length < 1 || foundRows[0] == null)
                    return;

                foundRows[0].Delete();

                if (ReportDataSet.HasChanges())
                    DeleteFromDB();

                ExportData.logger.DebugFormat("ReportSendMailJob.SaveReportSettings: End to delete report settings for reportID {0}", reportId );
            }

            GlobalEventArgs eventArgs = new GlobalEventArgs("EVENT_COUNTER_REPORT_DATA_DELETE_REPORT");
            // The delete event carries the snapshot taken before deletion.
            eventArgs["CounterReportDataValue"] = reportValue;

            EventManagerFactory.GetEventManager().FireAsynchronizedEvent(eventArgs.EventType, null, eventArgs);
        }

        /// <summary>
        /// Get all report settings
        /// </summary>
        /// <returns>List of ReportSettingsValue </returns>
        public static List<ReportSettingsValue> GetReports()
        {
            List<ReportSettingsValue> retVal = new List<ReportSettingsValue>();
            lock (datasetLock)
            {
                // Each row's ID is passed back through GetReportSettings; the nested lock taken by
                // the getter is reentrant for the same thread.
                foreach (DataRow drv in ReportDataSet.Tables["ACC_REPORT_SETTINGS"].Rows)
                {
                    retVal.Add(ReportMemoryDB.GetReportSettings(drv["REPORT_ID"].ToString()));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Get rows count
        /// </summary>
        public static int GetRowsCount()
        {
            // Returns the number of rows currently in the in-memory table; like the other reads, a
            // first call loads the table from the database.
            return ReportDataSet.Tables["ACC_REPORT_SETTINGS"].Rows.Count;
        }
        #endregion
    }
}
