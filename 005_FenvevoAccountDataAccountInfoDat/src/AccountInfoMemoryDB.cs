/*
 * Keeps one process-wide cached AccountInfoDataSet of accounting rows and moves them to and from a
 * Firebird database through eight typed table adapters. Most public methods take datasetLock, call
 * InitConnection to open a connection and transaction shared by all adapters, fill or query, and
 * call EndConnection in a finally block. Opening a new connection clears the whole cache, so
 * cached rows last only one open-close window. Writes edit cached rows, then SubmitToDB pushes
 * five tables and commits. Helpers map rows to ObjectE trees and objects by column name, fire
 * global events, and recompute account limit status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
using ICSharpCode.Core;
using Fenvevo.Core.Services.DbController;
using Fenvevo.Core.Services.Messaging;
using log4net;

namespace Fenvevo.Account.Data.AccountInfoData {
	/// <summary>
	/// Static-only class: every field is static, so all callers in the process share the same
	/// cache, adapters, connection and flags.
	/// </summary>
	public class AccountInfoMemoryDB {

		/// <summary>
		/// The single cached dataset that reads and writes go through. It is created in the static
		/// constructor. InitConnection empties it whenever it opens a new connection, and
		/// SubmitToDB accepts or rejects its pending changes.
		/// </summary>
		static AccountInfoDataSet cacheDataSet = null;
		static ILog logger = LogManager.GetLogger("fenvevo.log");

		/// <summary>
		/// One typed adapter per table. All eight receive the same connection in InitConnection.
		/// Only the first five (devices, media, media list, counters, restrictions) also get the
		/// transaction on their insert, update and delete commands, and only those five are written
		/// by SubmitToDB.
		/// </summary>
		static AccountInfoDataSetTableAdapters.ACC_DEVICETableAdapter adaptorDevices = 
			new AccountInfoDataSetTableAdapters.ACC_DEVICETableAdapter();
		static AccountInfoDataSetTableAdapters.ACC_MEDIATableAdapter adaptorMedia =
			new AccountInfoDataSetTableAdapters.ACC_MEDIATableAdapter();
		static AccountInfoDataSetTableAdapters.ACC_MEDIA_LISTTableAdapter adaptorMediaList =
			new AccountInfoDataSetTableAdapters.ACC_MEDIA_LISTTableAdapter();
		static AccountInfoDataSetTableAdapters.ACC_COUNTERSTableAdapter adaptorAccountCounters =
			new AccountInfoDataSetTableAdapters.ACC_COUNTERSTableAdapter();
		static AccountInfoDataSetTableAdapters.ACC_RESTRICTIONSTableAdapter adaptorAccountRerstr =
			new AccountInfoDataSetTableAdapters.ACC_RESTRICTIONSTableAdapter();
		static AccountInfoDataSetTableAdapters.DEVICE_ACCOUNTS_LINKTableAdapter adaptorLink =
			new AccountInfoDataSetTableAdapters.DEVICE_ACCOUNTS_LINKTableAdapter();
		static AccountInfoDataSetTableAdapters.ACCOUNTSTableAdapter adaptorAccounts =
			new AccountInfoDataSetTableAdapters.ACCOUNTSTableAdapter();
		static AccountInfoDataSetTableAdapters.ACCOUNTING_DEVICESTableAdapter adaptorAccountingDevices =
			new AccountInfoDataSetTableAdapters.ACCOUNTING_DEVICESTableAdapter();

		/// <summary>
		/// Source of new connections. InitConnection casts what it returns to FbConnection, so it
		/// must hand back a Firebird connection.
		/// </summary>
		static IDbController controller = DbControllerFactory.GetDbController();
		/// <summary>
		/// Results of GetAccountingDevices and GetAccounts, kept across calls and windows. Each is
		/// reloaded only while its refresh flag below is true.
		/// </summary>
		static DataTable accountingDevicesCache = null;
		static DataTable accountsCache = null;
		/// <summary>
		/// Both start true so the first call loads. SubmitToDB and the device-update event handler
		/// set them back to true. A query clears its flag only when it returned at least one row,
		/// so an empty result is fetched again on the next call.
		/// </summary>
		static bool isNeedRefreshAccountingDevices = true;
		static bool isNeedRefreshAccounts = true;

		/// <summary>
		/// Monitor taken by the public methods around each open, work, close sequence. Monitor
		/// locks are reentrant, so a method holding it may call others that take it again, such as
		/// GetDeviceAccountObject calling GetAccountObject, or ResetCounters calling FillAccount.
		/// </summary>
		internal static object datasetLock = new object();

		/// <summary>
		/// Runs once before first use. It subscribes to the device-info update event so the cached
		/// lists reload, creates the dataset, then opens and closes a connection. That round trip
		/// leaves every adapter holding a connection object, which EndConnection and
		/// GetAccountObject later dereference directly.
		/// </summary>
		static AccountInfoMemoryDB() {
			EventManagerFactory.GetEventManager().AddHandler("EVENT_DEVICE_INFO_DATA_UPDATE_DEVICE", HandleDeviceManagmentChangedEvent);
			if (cacheDataSet == null) {
				if (logger.IsDebugEnabled)
					logger.Debug("DeviceAccountingMemoryDB Initializer: CacheDataSet is created.");
				cacheDataSet = new AccountInfoDataSet();

				if (logger.IsDebugEnabled)
					logger.Debug("DeviceAccountingMemoryDB Initializer: Before filling tables");
				try {
					InitConnection();
				}
				finally {
					EndConnection();
				}
				// With AcceptChangesDuringFill on, filled rows are marked unchanged, so a later
				// SubmitToDB sends only rows edited after the fill.
				adaptorDevices.Adapter.AcceptChangesDuringFill = true;
				adaptorMedia.Adapter.AcceptChangesDuringFill = true;
				adaptorAccountCounters.Adapter.AcceptChangesDuringFill = true;
				adaptorAccountRerstr.Adapter.AcceptChangesDuringFill = true;
				adaptorMediaList.Adapter.AcceptChangesDuringFill = true;
				if (logger.IsDebugEnabled)
					logger.Debug("DeviceAccountingMemoryDB Initializer: After filling tables");
			}
		}

		#region CacheDataSet

		/// <summary>
		/// Creates the dataset lazily if it is still null, but does not fill it, even though the
		/// log lines mention filling. Returns the same shared instance, so any edit made through it
		/// is an edit to the cache.
		/// </summary>
		internal static DataSet CacheDataSet {
			get {
				if (cacheDataSet == null) {
					if (logger.IsDebugEnabled)
						logger.Debug("DeviceAccountingMemoryDB Prop: CacheDataSet is created.");
					cacheDataSet = new AccountInfoDataSet();
					if (logger.IsDebugEnabled)
						logger.Debug("DeviceAccountingMemoryDB Prop: Before filling tables");
					if (logger.IsDebugEnabled)
						logger.Debug("DeviceAccountingMemoryDB Prop: After filling tables");
				}
				return cacheDataSet;
			}
		}

		#endregion


		/// <summary>
		/// Opens a connection only when the devices adapter has none or it is not open. Otherwise
		/// it returns at once, so a nested call inside an open window does nothing. When it does
		/// open, it first empties the whole cached dataset, then binds one connection and one new
		/// transaction to all adapters. Callers must pair it with EndConnection, normally in a
		/// finally block.
		/// </summary>
		internal static void InitConnection() {
			if ((adaptorDevices.Connection == null || adaptorDevices.Connection.State != ConnectionState.Open)) {
				// Because of this clear, rows filled in an earlier window never carry over into a
				// new one. Methods that read the cache must fill it after this call.
				cacheDataSet.Clear();
				FbConnection conn = (FbConnection)controller.CreateConnection();
				conn.Open();
				adaptorDevices.Connection = conn;
				adaptorMedia.Connection = conn;
				adaptorMediaList.Connection = conn;
				adaptorAccountCounters.Connection = conn;
				adaptorAccountRerstr.Connection = conn;
				adaptorLink.Connection = conn;
				adaptorAccounts.Connection = conn;
				adaptorAccountingDevices.Connection = conn;
				FbTransaction trans = null;

				// This one transaction object is reachable from every bound command. SubmitToDB
				// commits or rolls it back through the devices adapter's insert command.
				trans = conn.BeginTransaction();
				adaptorDevices.Adapter.DeleteCommand.Transaction = trans;
				adaptorDevices.Adapter.UpdateCommand.Transaction = trans;
				adaptorDevices.Adapter.InsertCommand.Transaction = trans;

				adaptorMedia.Adapter.DeleteCommand.Transaction = trans;
				adaptorMedia.Adapter.UpdateCommand.Transaction = trans;
				adaptorMedia.Adapter.InsertCommand.Transaction = trans;

				adaptorMediaList.Adapter.DeleteCommand.Transaction = trans;
				adaptorMediaList.Adapter.UpdateCommand.Transaction = trans;
				adaptorMediaList.Adapter.InsertCommand.Transaction = trans;

				adaptorAccountCounters.Adapter.DeleteCommand.Transaction = trans;
				adaptorAccountCounters.Adapter.UpdateCommand.Transaction = trans;
				adaptorAccountCounters.Adapter.InsertCommand.Transaction = trans;

				adaptorAccountRerstr.Adapter.DeleteCommand.Transaction = trans;
				adaptorAccountRerstr.Adapter.UpdateCommand.Transaction = trans;
				adaptorAccountRerstr.Adapter.InsertCommand.Transaction = trans;

				// The query commands in each CommandCollection are bound too, so reads made in
				// this window run in the same transaction as the pending writes.
				foreach (FbCommand cmd in adaptorDevices.CommandCollection)
					cmd.Transaction = trans;
				foreach (FbCommand cmd in adaptorMedia.CommandCollection)
					cmd.Transaction = trans;
				foreach (FbCommand cmd in adaptorMediaList.CommandCollection)
					cmd.Transaction = trans;
				foreach (FbCommand cmd in adaptorAccountCounters.CommandCollection)
					cmd.Transaction = trans;
				foreach (FbCommand cmd in adaptorAccountRerstr.CommandCollection)
					cmd.Transaction = trans;
				foreach (FbCommand cmd in adaptorLink.CommandCollection)
					cmd.Transaction = trans;
				foreach (FbCommand cmd in adaptorAccounts.CommandCollection)
					cmd.Transaction = trans;
				foreach (FbCommand cmd in adaptorAccountingDevices.CommandCollection)
					cmd.Transaction = trans;
			}
		}

		/// <summary>
		/// Closes the shared connection and unbinds the transaction from every command
		/// InitConnection bound. It does not commit; only SubmitToDB does that. The adapters keep
		/// the closed connection object, so the next InitConnection sees State != Open and opens a
		/// new connection, clearing the cache again.
		/// </summary>
		internal static void EndConnection() {
			adaptorDevices.Connection.Close();
			// Сбросили транзакции у DataAdapter'ов.
			adaptorDevices.Adapter.DeleteCommand.Transaction = null;
			adaptorDevices.Adapter.UpdateCommand.Transaction = null;
			adaptorDevices.Adapter.InsertCommand.Transaction = null;

			adaptorMedia.Adapter.DeleteCommand.Transaction = null;
			adaptorMedia.Adapter.UpdateCommand.Transaction = null;
			adaptorMedia.Adapter.InsertCommand.Transaction = null;


			adaptorMediaList.Adapter.DeleteCommand.Transaction = null;
			adaptorMediaList.Adapter.UpdateCommand.Transaction = null;
			adaptorMediaList.Adapter.InsertCommand.Transaction = null;


			adaptorAccountCounters.Adapter.DeleteCommand.Transaction = null;
			adaptorAccountCounters.Adapter.UpdateCommand.Transaction = null;
			adaptorAccountCounters.Adapter.InsertCommand.Transaction = null;


			adaptorAccountRerstr.Adapter.DeleteCommand.Transaction = null;
			adaptorAccountRerstr.Adapter.UpdateCommand.Transaction = null;
			adaptorAccountRerstr.Adapter.InsertCommand.Transaction = null;

			foreach (FbCommand cmd in adaptorDevices.CommandCollection)
				cmd.Transaction = null;
			foreach (FbCommand cmd in adaptorMedia.CommandCollection)
				cmd.Transaction = null;
			foreach (FbCommand cmd in adaptorMediaList.CommandCollection)
				cmd.Transaction = null;
			foreach (FbCommand cmd in adaptorAccountCounters.CommandCollection)
				cmd.Transaction = null;
			foreach (FbCommand cmd in adaptorAccountRerstr.CommandCollection)
				cmd.Transaction = null;
			foreach (FbCommand cmd in adaptorLink.CommandCollection)
				cmd.Transaction = null;
			foreach (FbCommand cmd in adaptorAccounts.CommandCollection)
				cmd.Transaction = null;
			foreach (FbCommand cmd in adaptorAccountingDevices.CommandCollection)
				cmd.Transaction = null;
		}


		#region Read

		/// <summary>
		/// Reloads all five editable tables in full, inside the lock and one window. When this call
		/// is the one that opens the connection, InitConnection clears the dataset first, so the
		/// fills start from empty tables. Errors are logged and rethrown.
		/// </summary>
		internal static void FillDataSetFromDB() {
			if (logger.IsDebugEnabled)
				logger.Debug("AccountInfoMemoryDB: starting FillAccountingFromDB");
			try {
				lock (datasetLock) {
					try {
						InitConnection();
						adaptorDevices.Adapter.AcceptChangesDuringFill = true;
						adaptorMedia.Adapter.AcceptChangesDuringFill = true;
						adaptorAccountCounters.Adapter.AcceptChangesDuringFill = true;
						adaptorAccountRerstr.Adapter.AcceptChangesDuringFill = true;
						adaptorMediaList.Adapter.AcceptChangesDuringFill = true;

						logger.Debug("adaptorDevices.Fill");
						adaptorDevices.Fill(cacheDataSet.ACC_DEVICE);
						logger.Debug("adaptorMedia.Fill");
						adaptorMedia.Fill(cacheDataSet.ACC_MEDIA);
						logger.Debug("adaptorAccountCounters.Fill");
						adaptorAccountCounters.Fill(cacheDataSet.ACC_COUNTERS);
						logger.Debug("adaptorAccountRerstr.Fill");
						adaptorAccountRerstr.Fill(cacheDataSet.ACC_RESTRICTIONS);
						logger.Debug("adaptorMediaList.Fill");
						adaptorMediaList.Fill(cacheDataSet.ACC_MEDIA_LIST);
					}
					finally {
						EndConnection();
					}
				}
			}
			catch (Exception ex) {
				if (logger.IsErrorEnabled) {
					logger.Error("AccountInfoMemoryDB:FillDataSet from Table: " + ex.Message);
					logger.Error("AccountInfoMemoryDB:FillDataSet from Table: " + ex.StackTrace);
				}
				throw ex;
			}
			if (logger.IsDebugEnabled)
				logger.Debug("AccountInfoMemoryDB: End of FillDataSetFromDB");
		}

		/// <summary>
		/// Appends one device's rows to the five editable tables. It neither takes the lock nor
		/// opens a connection, so the caller must hold datasetLock and have called InitConnection.
		/// It sets ClearBeforeFill to false on all five adapters and leaves it false, so rows of
		/// other devices already cached stay in place. A null deviceID returns without loading
		/// anything.
		/// </summary>
		internal static void FillDataSetFromDB(string deviceID) {
			if (logger.IsDebugEnabled)
				logger.Debug("AccountInfoMemoryDB: starting FillAccountingFromDB");
			if (deviceID == null) { return; }

			try {
				adaptorDevices.Adapter.AcceptChangesDuringFill = true;
				adaptorMedia.Adapter.AcceptChangesDuringFill = true;
				adaptorAccountCounters.Adapter.AcceptChangesDuringFill = true;
				adaptorAccountRerstr.Adapter.AcceptChangesDuringFill = true;
				adaptorMediaList.Adapter.AcceptChangesDuringFill = true;

				adaptorDevices.ClearBeforeFill = false;
				adaptorMedia.ClearBeforeFill = false;
				adaptorAccountCounters.ClearBeforeFill = false;
				adaptorAccountRerstr.ClearBeforeFill = false;
				adaptorMediaList.ClearBeforeFill = false;

				logger.Debug("adaptorDevices.Fill");
				adaptorDevices.FillByDeviceID(cacheDataSet.ACC_DEVICE, deviceID);
				logger.Debug("adaptorMedia.Fill");
				adaptorMedia.FillByDeviceID(cacheDataSet.ACC_MEDIA, deviceID);
				logger.Debug("adaptorAccountCounters.Fill");
				adaptorAccountCounters.FillByDeviceID(cacheDataSet.ACC_COUNTERS, deviceID);
				logger.Debug("adaptorAccountRerstr.Fill");
				adaptorAccountRerstr.FillByDeviceID(cacheDataSet.ACC_RESTRICTIONS, deviceID);
				logger.Debug("adaptorMediaList.Fill");
				adaptorMediaList.FillByDeviceID(cacheDataSet.ACC_MEDIA_LIST, deviceID);
			}
			catch (Exception ex) {
				if (logger.IsErrorEnabled) {
					logger.Error("AccountInfoMemoryDB:FillDataSet from Table: " + ex.Message);
					logger.Error("AccountInfoMemoryDB:FillDataSet from Table: " + ex.StackTrace);
				}
				throw ex;
			}
			if (logger.IsDebugEnabled)
				logger.Debug("AccountInfoMemoryDB: End of FillDataSetFromDB");
		}

		/// <summary>
		/// Runs the link adapter's query for one account inside the lock and a window, and returns
		/// the new table it produces; the result is not stored in the cache. A null or empty
		/// accountID returns an empty table rather than null.
		/// </summary>
		public static DataTable GetDataByAccountID(string accountID) {
			if (logger.IsDebugEnabled)
				logger.Debug("AccountInfoMemoryDB: starting GetDataByAccountID");
			/// Таблица которая содержит устройства которые удовлетворяют условию
			DataTable devicesTable = null;
			if (string.IsNullOrEmpty(accountID))
				return new DataTable();

			try {
				lock (datasetLock) {
					try {
						InitConnection();
						adaptorLink.Adapter.AcceptChangesDuringFill = true;
						devicesTable = adaptorLink.GetDataByAccountID(accountID);
					}
					finally {
						EndConnection();
					}
				}
			}
			catch (Exception err) {
				if (logger.IsErrorEnabled) {
					logger.Error("AccountInfoMemoryDB:FillDataSet from Table by account ID: " + err.Message);
					logger.Error("AccountInfoMemoryDB:FillDataSet from Table by account ID: " + err.StackTrace);
				}
				throw err;
			}
			if (logger.IsDebugEnabled)
				logger.Debug("AccountInfoMemoryDB: End of GetDataByAccountID");
			return devicesTable;
		} // Конец метода GetDataByAccountID.

		/// <summary>
		/// Returns the accounts table kept in accountsCache. The database is queried only while
		/// isNeedRefreshAccounts is true. The returned table is the cached object itself, so
		/// callers share it with later calls.
		/// </summary>
		public static DataTable GetAccounts() {
			if (logger.IsDebugEnabled)
				logger.Debug("AccountInfoMemoryDB: starting GetAccounts");
			DataTable accountTable = null;

			try {
				if (isNeedRefreshAccounts) {

					lock (datasetLock) {
						try {
							InitConnection();
							accountsCache = adaptorAccounts.GetAccountsData();

							// An empty result leaves the flag set, so the next call queries again.
							if (accountsCache.Rows.Count != 0)
								isNeedRefreshAccounts = false;
						}
						finally {
							EndConnection();
						}
					}
				}
				accountTable = accountsCache;
			}
			catch (Exception e) {
				if (logger.IsErrorEnabled) {
					logger.Error("AccountInfoMemoryDB:Group accounts by account ID: " + e.Message);
					logger.Error("AccountInfoMemoryDB:Group accounts by account ID: " + e.StackTrace);
				}
				throw e;
			}
			if (logger.IsDebugEnabled)
				logger.Debug("AccountInfoMemoryDB: End of GetDataByAccountID");
			return accountTable;
		} // Конец метода GetAccounts.

		/// <summary>
		/// Same caching scheme as GetAccounts, using accountingDevicesCache and
		/// isNeedRefreshAccountingDevices.
		/// </summary>
		public static DataTable GetAccountingDevices() {
			if (logger.IsDebugEnabled)
				logger.Debug("AccountInfoMemoryDB: starting GetAccountingDevices");
			/// Таблица которая содержит устройства которые удовлетворяют условию
			DataTable modelTable = null;

			try {
				if (isNeedRefreshAccountingDevices) {

					lock (datasetLock) {
						try {
							InitConnection();
							accountingDevicesCache = adaptorAccountingDevices.GetAccountingDevicesData();

							if (accountingDevicesCache.Rows.Count != 0)
								isNeedRefreshAccountingDevices = false;
						}
						finally {
							EndConnection();
						}
					}
				}
				modelTable = accountingDevicesCache;
			}
			catch (Exception e) {
				if (logger.IsErrorEnabled) {
					logger.Error("AccountInfoMemoryDB:Group devices by device ID: " + e.Message);
					logger.Error("AccountInfoMemoryDB:Group devices by device ID: " + e.StackTrace);
				}
				throw e;
			}
			if (logger.IsDebugEnabled)
				logger.Debug("AccountInfoMemoryDB: End of GetAccountingDevices");
			return modelTable;
		} // Конец метода GetAccountingDevices.

		/// <summary>
		/// Переводит текстовое значение other в таблице перданной в функцию если было найденно совпадения,
		/// в мест значение other записывается перевод
		/// </summary>
		/// <param name="table"></param>
		public static void TranslateOtherInTable(DataTable table) {
			// Edits the table in place. A row is changed only when its ACCOUNT_ID equals the
			// string "Other"; a DBNull or any other value fails Equals and is left alone. If
			// either column is missing, the method returns without changes.
			int fieldIndex = table.Columns.IndexOf("ACCOUNT_ID");
			if (fieldIndex < 0) { return; }

			int accNameIndex = table.Columns.IndexOf("ACCOUNT_NAME");
			if (accNameIndex < 0) { return; }

			foreach (DataRow row in table.Rows) {
				if ("Other".Equals(row[fieldIndex]))
					row[accNameIndex] = ResourceService.GetString("Other");
			}
		}

		/// <summary>
		/// Queries counters for one device into a new table inside the lock and a window, then
		/// localizes the "Other" account name in that table.
		/// </summary>
		public static DataTable GetDeviceCounters(string deviceID) {
			logger.DebugFormat("AccountInfoMemoryDB: starting GetDeviceCounters. DeviceID = {0}", deviceID);
			DataTable dt = null;

			try {
				lock (datasetLock) {
					try {
						InitConnection();
						dt = adaptorAccountCounters.GetDataByDeviceID(deviceID);
					}
					finally {
						EndConnection();
					}
				}
			}
			catch (Exception ex) {
				logger.Error("AccountInfoMemoryDB:GetDeviceCounters exception.Message: " + ex.Message);
				logger.Error("AccountInfoMemoryDB:GetDeviceCounters exception.StackTrace: " + ex.StackTrace);
				throw ex;
			}
			TranslateOtherInTable(dt);
			logger.DebugFormat("AccountInfoMemoryDB: End of GetDeviceCounters. DeviceID = {0}", deviceID);
			return dt;
		}

		/// <summary>
		/// Appends counters for each listed device into the cached ACC_COUNTERS table and returns
		/// that cached table itself, so callers see and can edit cache rows. If this call opened
		/// the connection, the cache was just cleared and the table holds only these devices: ids A
		/// and B give A's rows followed by B's. ClearBeforeFill is restored to true in finally even
		/// when a fill fails.
		/// </summary>
		public static DataTable GetDevicesCounters(List<string> deviceIDs) {
			logger.Debug("AccountInfoMemoryDB: starting GetDevicesCounters");
			DataTable dt = null;

			try {
				lock (datasetLock) {
					try {
						InitConnection();
						adaptorAccountCounters.ClearBeforeFill = false;
						foreach (string deviceID in deviceIDs) {
							adaptorAccountCounters.FillByDeviceID(cacheDataSet.ACC_COUNTERS, deviceID);
						}
					}
					finally {
						adaptorAccountCounters.ClearBeforeFill = true;
						EndConnection();
					}
				}
				// The reference is taken after the lock is released; it is the shared cache table,
				// not a copy.
				dt = cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_COUNTERS];
			}
			catch (Exception ex) {
				logger.Error("AccountInfoMemoryDB:GetDevicesCounters exception.Message: " + ex.Message);
				logger.Error("AccountInfoMemoryDB:GetDevicesCounters exception.StackTrace: " + ex.StackTrace);
				throw ex;
			}
			TranslateOtherInTable(dt);
			logger.Debug("AccountInfoMemoryDB: End of GetDevicesCounters.");
			return dt;
		}

		/// <summary>
		/// Runs the counters adapter's query for accounts not tied to this device and returns the
		/// new table. No "Other" translation is applied here.
		/// </summary>
		public static DataTable GetAccountThatNotBelongToDevice(string deviceID) {
			logger.DebugFormat("AccountInfoMemoryDB: starting GetAccountThatNotBelongToDevice. DeviceID = {0}", deviceID);
			DataTable dt = null;

			try {
				lock (datasetLock) {
					try {
						InitConnection();
						dt = adaptorAccountCounters.GetNotExistAccounts(deviceID);
					}
					finally {
						EndConnection();
					}
				}
			}
			catch (Exception ex) {
				logger.Error("AccountInfoMemoryDB:GetAccountThatNotBelongToDevice exception.Message: " + ex.Message);
				logger.Error("AccountInfoMemoryDB:GetAccountThatNotBelongToDevice exception.StackTrace: " + ex.StackTrace);
				throw ex;
			}

			logger.DebugFormat("AccountInfoMemoryDB: End of GetAccountThatNotBelongToDevice. DeviceID = {0}", deviceID);
			return dt;
		}

		/// <summary>
		/// Returns a new table from the counters adapter's unique-accounts query, with the "Other"
		/// account name localized.
		/// </summary>
		public static DataTable GetAllUniqueAccounts() {
			logger.Debug("AccountInfoMemoryDB: starting GetAllUniqueAccounts");
			DataTable dt = null;

			try {
				lock (datasetLock) {
					try {
						InitConnection();
						dt = adaptorAccountCounters.GetAllUniqueAccounts();
					}
					finally {
						EndConnection();
					}
				}
			}
			catch (Exception ex) {
				logger.Error("AccountInfoMemoryDB:GetAllUniqueAccounts exception.Message: " + ex.Message);
				logger.Error("AccountInfoMemoryDB:GetAllUniqueAccounts exception.StackTrace: " + ex.StackTrace);
				throw ex;
			}

			TranslateOtherInTable(dt);
			logger.Debug("AccountInfoMemoryDB: End of GetAllUniqueAccounts");
			return dt;
		}

		/// <summary>
		/// True only when the query returns exactly one row. Zero rows, or two or more, give false.
		/// </summary>
		public static bool IsAccountExistOnDevice(string deviceID, string accountID) {
			logger.DebugFormat("AccountInfoMemoryDB: starting IsAccountExistOnDevice. DeviceID = {0}, AccountID = {1}", deviceID, accountID);
			bool result = false;

			try {
				lock (datasetLock) {
					try {
						InitConnection();
						DataTable dt = adaptorAccountCounters.GetAccount(deviceID, accountID);

						result = (dt.Rows.Count == 1);
					}
					finally {
						EndConnection();
					}
				}
			}
			catch (Exception ex) {
				logger.Error("AccountInfoMemoryDB:IsAccountExistOnDevice exception.Message: " + ex.Message);
				logger.Error("AccountInfoMemoryDB:IsAccountExistOnDevice exception.StackTrace: " + ex.StackTrace);
				throw ex;
			}

			logger.DebugFormat("AccountInfoMemoryDB: End of IsAccountExistOnDevice. DeviceID = {0}, AccountID = {1}", deviceID, accountID);
			return result;
		}

		/// <summary>
		/// NUMBER_ACCOUNTS is a string column parsed with int.Parse: "12" gives 12, while text that
		/// is not an integer throws FormatException, which is logged and rethrown. When the device
		/// query returns no row, or more than one, the result stays 0.
		/// </summary>
		public static int GetAccountsCount(string deviceID) {
			logger.DebugFormat("AccountInfoMemoryDB: starting GetAccountsCount. DeviceID = {0}", deviceID);
			int result = 0;

			try {
				lock (datasetLock) {
					try {
						InitConnection();
						AccountInfoDataSet.ACC_DEVICEDataTable dt = adaptorDevices.GetDataByDeviceID(deviceID);

						if (dt.Rows.Count == 1) {
							AccountInfoDataSet.ACC_DEVICERow deviceRow = dt[0];

							result = int.Parse(deviceRow.NUMBER_ACCOUNTS);
						}
					}
					finally {
						EndConnection();
					}
				}
			}
			catch (Exception ex) {
				logger.Error("AccountInfoMemoryDB:GetAccountsCount exception.Message: " + ex.Message);
				logger.Error("AccountInfoMemoryDB:GetAccountsCount exception.StackTrace: " + ex.StackTrace);
				throw ex;
			}

			logger.DebugFormat("AccountInfoMemoryDB: End of GetAccountsCount. DeviceID = {0}", deviceID);
			return result;
		}

		/// <summary>
		/// Returns counters rows for one account ID in a new table, with the "Other" account name
		/// localized.
		/// </summary>
		public static DataTable GetCountersByAccountID(string accountID) {
			logger.DebugFormat("AccountInfoMemoryDB: starting GetCountersByAccountID. accountID = {0}", accountID);
			DataTable dt = null;

			try {
				lock (datasetLock) {
					try {
						InitConnection();
						dt = adaptorAccountCounters.GetByAccountID(accountID);
					}
					finally {
						EndConnection();
					}
				}
			}
			catch (Exception ex) {
				logger.Error("AccountInfoMemoryDB:GetCountersByAccountID exception.Message: " + ex.Message);
				logger.Error("AccountInfoMemoryDB:GetCountersByAccountID exception.StackTrace: " + ex.StackTrace);
				throw ex;
			}
			TranslateOtherInTable(dt);
			logger.DebugFormat("AccountInfoMemoryDB: End of GetCountersByAccountID. accountID = {0}", accountID);
			return dt;
		}

		/// <summary>
		/// Works like GetDevicesCounters but keyed by account. Each FillByAccountID call appends to
		/// the cached ACC_COUNTERS table, and that cached table is returned. Here the reference is
		/// taken while the lock is still held.
		/// </summary>
		public static DataTable GetCountersByAccountIDs(List<string> accountIDs) {
			logger.Debug("AccountInfoMemoryDB: starting GetCountersByAccountIDs");
			DataTable dt = null;

			try {
				lock (datasetLock) {
					try {
						InitConnection();
						adaptorAccountCounters.ClearBeforeFill = false;
						foreach (string accountID in accountIDs) {
							adaptorAccountCounters.FillByAccountID(cacheDataSet.ACC_COUNTERS, accountID);
						}
					}
					finally {
						adaptorAccountCounters.ClearBeforeFill = true;
						EndConnection();
					}
					dt = cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_COUNTERS];
				}
			}
			catch (Exception ex) {
				logger.Error("AccountInfoMemoryDB:GetCountersByAccountIDs exception.Message: " + ex.Message);
				logger.Error("AccountInfoMemoryDB:GetCountersByAccountIDs exception.StackTrace: " + ex.StackTrace);
				throw ex;
			}

			TranslateOtherInTable(dt);
			logger.Debug("AccountInfoMemoryDB: End of GetCountersByAccountIDs");
			return dt;
		}

		/// <summary>
		/// Returns all device rows in a fresh table from the devices adapter. The cache itself is
		/// touched only by the clear InitConnection may do.
		/// </summary>
		public static DataTable GetDeviceTable() {
			logger.Debug("AccountInfoMemoryDB: starting GetDeviceTable");
			DataTable dt = null;

			try {
				lock (datasetLock) {
					try {
						InitConnection();
						dt = adaptorDevices.GetData();
					}
					finally {
						EndConnection();
					}
				}
			}
			catch (Exception ex) {
				logger.Error("AccountInfoMemoryDB:GetDeviceTable exception.Message: " + ex.Message);
				logger.Error("AccountInfoMemoryDB:GetDeviceTable exception.StackTrace: " + ex.StackTrace);
				throw ex;
			}
			logger.Debug("AccountInfoMemoryDB: End of GetDeviceTable");
			return dt;
		}

		/// <summary>
		/// Appends the counters and restrictions rows for one device and account pair to the cache.
		/// Pass isOpenConnection as false only when the caller already has an open window. In that
		/// case this method neither opens the connection nor closes it, so the caller's work
		/// continues on it. ClearBeforeFill is switched off for both fills and restored to true in
		/// finally.
		/// </summary>
		internal static void FillAccount(string deviceID, string accountID, bool isOpenConnection) {
			logger.DebugFormat("AccountInfoMemoryDB: starting FillAccount. DeviceID = {0}, AccountID = {1}", deviceID, accountID);
			try {
				lock (datasetLock) {
					try {
						if (isOpenConnection) InitConnection();
						adaptorAccountCounters.ClearBeforeFill = false;
						adaptorAccountRerstr.ClearBeforeFill = false;

						adaptorAccountCounters.FillAccount(cacheDataSet.ACC_COUNTERS, deviceID, accountID);
						adaptorAccountRerstr.FillAccount(cacheDataSet.ACC_RESTRICTIONS, deviceID, accountID);
					}
					finally {
						adaptorAccountCounters.ClearBeforeFill = true;
						adaptorAccountRerstr.ClearBeforeFill = true;

						if (isOpenConnection) EndConnection();
					}
				}
			}
			catch (Exception e) {
				logger.Error("AccountInfoMemoryDB:FillAccount exception.Message: " + e.Message);
				logger.Error("AccountInfoMemoryDB:FillAccount exception.StackTrace: " + e.StackTrace);
				throw e;
			}
			logger.DebugFormat("AccountInfoMemoryDB: End of FillAccount. DeviceID = {0}, AccountID = {1}", deviceID, accountID);
		}

		/// <summary>
		/// Convenience form that opens and closes its own window. The cache may be cleared by
		/// InitConnection before the fill.
		/// </summary>
		internal static void FillAccount(string deviceID, string accountID) {
			FillAccount(deviceID, accountID, true);
		}
		#endregion


		#region Update

		/// <summary>
		/// Writes pending changes of the five editable tables in this order: devices, media, media
		/// list, counters, restrictions. Then it commits the shared transaction. It must run inside
		/// an open window, because it reaches the transaction through the devices adapter's insert
		/// command. Both refresh flags are set first, so the cached lists reload even if the save
		/// fails.
		/// </summary>
		internal static void SubmitToDB() {
			if (logger.IsDebugEnabled)
				logger.Debug("AccountInfoMemoryDB: starting InsertUpdateToDB");

			isNeedRefreshAccountingDevices = true;
			isNeedRefreshAccounts = true;

			try {
				// Сохраняем данные.
				adaptorDevices.Update(cacheDataSet.ACC_DEVICE);
				adaptorMedia.Update(cacheDataSet.ACC_MEDIA);
				adaptorMediaList.Update(cacheDataSet.ACC_MEDIA_LIST);

				adaptorAccountCounters.Update(cacheDataSet.ACC_COUNTERS);
				adaptorAccountRerstr.Update(cacheDataSet.ACC_RESTRICTIONS);

				// Если все хорошо, сохраняем транзакцию в БД.
				adaptorDevices.Adapter.InsertCommand.Transaction.Commit();

				CacheDataSet.AcceptChanges();
			}
			catch (Exception exc) {
				// On any failure the transaction is rolled back. RejectChanges then returns every
				// cached row to its last accepted values and drops added rows, and the exception
				// is rethrown.
				adaptorDevices.Adapter.InsertCommand.Transaction.Rollback();
				CacheDataSet.RejectChanges();

				if (logger.IsErrorEnabled) {
					logger.Error("AccountInfoMemoryDB:SaveDataSet to Table: " + exc.Message);
					logger.Error("AccountInfoMemoryDB:SaveDataSet to Table: " + exc.StackTrace);
				}
				throw exc;
			}
			if (logger.IsDebugEnabled)
				logger.Debug("AccountInfoMemoryDB: End of InsertUpdateToDB");
		}

		/// <summary>
		/// Handler registered in the static constructor for the device-info update event. It only
		/// marks both cached lists stale, so the next GetAccounts or GetAccountingDevices reloads
		/// them.
		/// </summary>
		public static void HandleDeviceManagmentChangedEvent(object sender, GlobalEventArgs e) {
			isNeedRefreshAccountingDevices = true;
			isNeedRefreshAccounts = true;
		}

		/// <summary>
		/// Метод возвращает одну из трех строк, в зависимости от хеша переданного accountId :
		///  Ready, Limit Warning, Limit Exceeded
		/// Если для этого accountId нет строк в таблице ACC_COUNTERS, метод возаращает null.
		/// </summary>
		public static string GetGroupStatusForAccount(string accountId) {
			// Reads only the cached ACC_COUNTERS table, with no database access. If no row has
			// this ACCOUNT_ID, it returns null. The ACCOUNT_STATUS read from the first match is
			// then replaced by one of three fixed strings, chosen from the account ID's hash code
			// modulo 3: remainder 0 gives "Ready", 1 gives "Limit Warning", 2 gives "Limit
			// Exceeded".
			if (accountId == null) { return null; }
			string resultStatus = null;
			try {
				// Single quotes are doubled for DataTable.Select filter syntax, so the ID ab'c
				// becomes ACCOUNT_ID='ab''c'.
				string selectUserRowCriteria = "ACCOUNT_ID='" + accountId.Replace("'", "''") + "'";

				DataRow[] accounts = cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_COUNTERS].Select(selectUserRowCriteria);

				if (accounts == null || accounts.Length < 1)
					return null;

				resultStatus = Convert.IsDBNull(accounts[0]["ACCOUNT_STATUS"]) ? null : (string)accounts[0]["ACCOUNT_STATUS"];
				// Math.Abs throws OverflowException for int.MinValue. The catch below then returns
				// the status read from the row.
				int rem = Math.Abs(accountId.GetHashCode()) % 3;
				if (rem == 0)
					resultStatus = "Ready";
				else
					if (rem == 1)
						resultStatus = "Limit Warning";
					else
						if (rem == 2)
							resultStatus = "Limit Exceeded";

				return resultStatus;
			}
			catch (Exception err) {
				if (logger.IsErrorEnabled)
					logger.Error("AccountInfoMemoryDB.Dataset-Obj: GetStatusForAccount()", err);
				return resultStatus;
			}
		}

		/// <summary>
		/// Full save path for one ObjectE tree. Inside the lock and a single window it loads the
		/// device's rows, merges the tree into the cache, commits, and only after the commit passes
		/// the collected event args to FireEventForNotification. When useGlobalEvent is true, one
		/// all-operations event carrying the object is fired after the lock is released.
		/// </summary>
		public static void InsertUpdateAccountingEntry(string deviceID, ObjectE account, bool useGlobalEvent) {
			lock (datasetLock) {
				try {
					InitConnection();
					// Must come after InitConnection: the cache was just cleared, and this call
					// refills it with the device's rows so SaveAccountingEntry can find existing
					// rows by key.
					FillDataSetFromDB(deviceID);
					List<GlobalEventArgs> events = SaveAccountingEntry(account, false, false, useGlobalEvent);
					SubmitToDB();
					foreach (GlobalEventArgs gea in events) {
						FireEventForNotification(gea);
					}
				}
				finally {
					EndConnection();
				}
			}
			if (useGlobalEvent) {
				GlobalEventArgs gea = new GlobalEventArgs("EVENT_ACCOUNTING_DATA_ALL_OPERATIONS");
				gea["DeviceAccountingDataNewValue"] = account;
				EventManagerFactory.GetEventManager().FireAsynchronizedEvent(gea.EventType, null, gea);
			}
		}

		/// <summary>
		/// Merges one ObjectE, and recursively its inner objects, into the cached table named by
		/// its TableName, finding the row by its IDs. A missing row is created unless bUpdateOnly
		/// is true, in which case a missing row throws. Nothing reaches the database here;
		/// SubmitToDB does that. Returns the collected event args in this order: this row's update
		/// args, then the children's args, then any insert or device-settings args.
		/// </summary>
		internal static List<GlobalEventArgs> SaveAccountingEntry(ObjectE parentObj, bool bRowRefresh, bool bUpdateOnly, bool useGlobalEvent) {
			List<GlobalEventArgs> geaCollection = new List<GlobalEventArgs>();
			GlobalEventArgs gea = null;
			object[] idsForSearch = parentObj.IDs.ToArray();
			// Without a table name or keys the row cannot be located, so it logs and returns an
			// empty list without visiting children.
			if (string.IsNullOrEmpty(parentObj.TableName) || idsForSearch == null || idsForSearch.Length < 1) {
				if (logger.IsErrorEnabled)
					logger.ErrorFormat("AccountInfoMemoryDB: SaveAccountingEntry: Keys is missing from the object for table {0}", parentObj.TableName);
				return geaCollection;
			}
			// Get the reference to the table to save data in
			DataTable dt = cacheDataSet.Tables[parentObj.TableName];
			// Find the row for update
			DataRow dr = dt.Rows.Find(idsForSearch);
			if (bUpdateOnly && dr == null) {
				if (logger.IsWarnEnabled)
					logger.WarnFormat("AccountInfoMemoryDB: SaveDeviceAccountingEntry: Cannot find {0} from the database. Update request skipped.", idsForSearch);
				Exception e = new Exception(String.Format("Cannot find {0} from the database. ", idsForSearch));
				throw e;
			}
			if (dr == null) {
				// add new row
				dr = dt.NewRow();
				// Constraint checking is off while values are copied and turned back on
				// afterwards. Turning it on validates the dataset and throws ConstraintException
				// if any row breaks a constraint.
				CacheDataSet.EnforceConstraints = false;
				DataColumn[] keys = dt.PrimaryKey;
				int i = 0;
				// Key columns are filled by position: the first key column gets IDs[0], the second
				// gets IDs[1], and so on.
				foreach (DataColumn key in keys) {
					dr[key] = idsForSearch[i];
					i++;
				}
				EvaluateDeviceAccountRow(parentObj, dr);

				CacheDataSet.EnforceConstraints = true;
				try {
					string eventType = AccountInfoDBConstant.GetEventName(dt.TableName, EventType.Insert);
					gea = null;
					// Insert args are built only when global events are off and the table has an
					// insert event name. Otherwise gea stays null and this row reports nothing.
					if (!useGlobalEvent && !string.IsNullOrEmpty(eventType)) {
						gea = new GlobalEventArgs(AccountInfoDBConstant.GetEventName(dt.TableName, EventType.Insert));
						gea["DeviceAccountingDataNewValue"] = parentObj;
					}
					SaveAccountingToDB(dr, gea, idsForSearch);
				}
				catch (Exception exc) {
					throw exc;
				}
			}
			else {
				// update current row
				ObjectE oldObject = null;
				// The old snapshot is read from the cache before the row changes, and only when
				// the table has an update event name.
				string eventType = AccountInfoDBConstant.GetEventName(dt.TableName, EventType.Update);
				if (!string.IsNullOrEmpty(eventType))
					oldObject = GetAccountingEntry(idsForSearch);
				CacheDataSet.EnforceConstraints = false;
				// bRowRefresh blanks every column except DEVICE_ID and ACCOUNT_ID before the new
				// values are applied. Properties missing from the object then end up DBNull
				// instead of keeping their old values.
				if (bRowRefresh) {
					for (int i = 0; i < dt.Columns.Count; i++) {
						DataColumn col = dt.Columns[i];
						if (col.ColumnName != AccountInfoDBConstant.DEVICE_ID && 
							col.ColumnName != AccountInfoDBConstant.ACCOUNT_ID)
							dr[col] = DBNull.Value;
					}
				}
				EvaluateDeviceAccountRow(parentObj, dr);

				CacheDataSet.EnforceConstraints = true;
				try {
					GlobalEventArgs updateGea = null;
					if (!useGlobalEvent && !string.IsNullOrEmpty(eventType)) {
						updateGea = new GlobalEventArgs(AccountInfoDBConstant.GetEventName(dt.TableName, EventType.Update));
						updateGea["DeviceAccountingDataOldValue"] = oldObject;
						updateGea["DeviceAccountingDataNewValue"] = parentObj;
					}
					// При чекинге сообщения про найстройки устройтва, нам нужны старые значения
					if (eventType == AccountInfoDBConstant.EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_DEVICE) {
						// For the device-settings update event, a second args object with the same
						// old and new values is built even when useGlobalEvent is true. It is
						// appended last, and it is what FireEventForNotification uses to compare
						// old and new account settings.
						gea = new GlobalEventArgs(AccountInfoDBConstant.GetEventName(dt.TableName, EventType.Update));
						gea["DeviceAccountingDataOldValue"] = oldObject;
						gea["DeviceAccountingDataNewValue"] = parentObj;

					}

					// In this branch the row is already in the table, so the call adds nothing.
					SaveAccountingToDB(dr, updateGea, idsForSearch);
					if (updateGea != null)
						geaCollection.Add(updateGea);
				}
				catch (Exception exc) {
					throw exc;
				}
			}

			// save all other objects in inner collections
			foreach (ObjectE innerObj in parentObj.InnerObjects) {
				// Children are saved with the same flags, so the whole tree follows one policy.
				// Their args are appended after this row's update args.
				List<GlobalEventArgs> innerGea = SaveAccountingEntry(innerObj, bRowRefresh, bUpdateOnly, useGlobalEvent);
				foreach (GlobalEventArgs igea in innerGea) {
					geaCollection.Add(igea);
				}
			}
			if (gea != null) {
				geaCollection.Add(gea);
			}
			return geaCollection;
		}

		/// <summary>
		/// Removes the listed accounts' counters and restrictions for one device, then commits. A
		/// failure on one account is logged and the loop moves on to the next. The list is copied
		/// first, and the copy is sent in the all-operations event fired after the lock is
		/// released. A null device or list returns without doing anything.
		/// </summary>
		public static void DeleteAccounts(string deviceID, IList<string> accounts) {
			if (deviceID == null || accounts == null) return;

			List<string> accountsCpy = new List<string>(accounts);
			lock (datasetLock) {
				try {
					InitConnection();
					foreach (string accountID in accounts) {
						try {
							adaptorAccountCounters.DeleteAccount(deviceID, accountID);
							adaptorAccountRerstr.DeleteAccount(deviceID, accountID);
						}
						catch (Exception e) {
							if (logger.IsErrorEnabled)
								logger.Error("AccountInfoMemoryDB.Dataset-Obj: DeleteAccounts()", e);
						}
					}
					SubmitToDB();
				}
				finally {
					EndConnection();
				}
			}
			GlobalEventArgs gea = new GlobalEventArgs("EVENT_ACCOUNTING_DATA_ALL_OPERATIONS");
			gea["DeviceAccountingDataNewValue"] = accountsCpy;
			EventManagerFactory.GetEventManager().FireAsynchronizedEvent(gea.EventType, null, gea);
		}

		#endregion

		#region Reflection Method
		/// <summary>
		/// Получает fieldInfo в случае если ссылка указывает на иннер тип.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		internal static FieldInfo FindField(string name, Type type) {
			// Searches public instance fields by name, ignoring case, and descends into the type
			// of each field that does not match. A match at this level ends the loop. Each
			// non-matching field replaces fieldInfo with the result of searching its own type, so
			// when nothing matches at this level, the value returned is the result from the last
			// field.
			FieldInfo fieldInfo = null;

			if (string.IsNullOrEmpty(name) || type == null) { return null; }

			FieldInfo[] fis = type.GetFields(BindingFlags.Public | BindingFlags.Instance);

			for (int i = 0; i < fis.Length; i++) {
				FieldInfo fi = fis[i];
				if (fi.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase)) {
					fieldInfo = fi;
					break;
				}

				fieldInfo = FindField(name, fi.FieldType);
			}

			return fieldInfo;
		}
		#endregion

		#region Методы предназначенные для формирования данных для ReportModulMVC

		// Возвращает учетные аккаунты по DeviceID и AccountID
		// Не Пустые свойства учётного аккаунта заполняются данными из BD
		public static Account GetAccountObject(string deviceId, string accountId) {
			// Требуеться для того что бы исключить блокировку.
			if (deviceId == null || accountId == null) return null;

			// Builds an Account from each cached table whose key has two columns. It finds the row
			// by (deviceId, accountId) and copies each column into the public instance field named
			// like the column without underscores, ignoring case, so PRINT_TOTAL fills a field
			// named printTotal. String maps to string, decimal to Int64? and DateTime to
			// DateTime?, with DBNull becoming null. Columns of other types, or with no matching
			// field, are skipped.
			Account account = new Account();
			lock (datasetLock) {
				// A closed connection means no outer window is active, so FillAccount opens one
				// and loads this pair's counters and restrictions, after InitConnection clears the
				// cache. Called this way, only those two tables can supply values. Inside
				// GetDeviceAccountObject the connection is open, and the rows filled there are
				// read as they are.
				if (adaptorAccountingDevices.Connection.State != ConnectionState.Open)
					// открывает коннект
					FillAccount(deviceId, accountId);
				foreach (DataTable table in GetTables()) {
					// Only tables keyed by two columns can be searched with the two-value key;
					// Find on any other key length would throw.
					if (table.PrimaryKey.Length != 2) {
						continue;
					}
					DataRow row = table.Rows.Find(new object[] { deviceId, accountId });

					if (row == null) { continue; }

					for (int j = 0; j < table.Columns.Count; j++) {
						DataColumn column = table.Columns[j];
						string name = column.ColumnName;
						FieldInfo fieldInfo = account.GetType().GetField(name.Replace("_", ""), BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
						if (fieldInfo != null) {
							if (column.DataType == typeof(string))
								fieldInfo.SetValue(account, (Convert.IsDBNull(row[column])) ? null : (string)row[column]);
							if (column.DataType == typeof(decimal))
								fieldInfo.SetValue(account, (Convert.IsDBNull(row[column])) ? (Int64?)null : Convert.ToInt64(row[column]));
							if (column.DataType == typeof(DateTime))
								fieldInfo.SetValue(account, (Convert.IsDBNull(row[column])) ? (DateTime?)null : Convert.ToDateTime(row[column]));
						}
					}
				}
			}
			return account;
		}

		// Возвращает учетное устройство по DeviceID
		// Не Пустые свойства устройства заполняются данными из BD
		public static AccountingDevice GetDeviceAccountObject(string deviceId, bool onlyDeviceInformation, bool mediaInfo) {
			// Требуеться для того что бы исключить блокировку.
			if (deviceId == null) return null;

			// Loads one device's rows and copies its ACC_DEVICE row into a new AccountingDevice,
			// using the same column-to-field rule as GetAccountObject. String columns take null
			// for DBNull, while int and bool columns are set only when not DBNull, so the field
			// otherwise keeps its default. Returns null for a null ID or a missing device row;
			// EndConnection still runs through finally.
			AccountingDevice devAccount = new AccountingDevice();
			DataRow deviceRow = null;

			lock (datasetLock) {
				try {
					InitConnection();
					FillDataSetFromDB(deviceId);

					deviceRow = cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_DEVICE].Rows.Find(deviceId);
					if (deviceRow == null)
						return null;
					// установка информации об устройстве
					for (int j = 0; j < cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_DEVICE].Columns.Count; j++) {
						DataColumn column = cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_DEVICE].Columns[j];
						string name = column.ColumnName;
						FieldInfo fieldInfo = devAccount.GetType().GetField(name.Replace("_", ""), BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
						if (fieldInfo != null) {
							if (column.DataType == typeof(string))
								fieldInfo.SetValue(devAccount, (Convert.IsDBNull(deviceRow[column])) ? null : (string)deviceRow[column]);
							else if (column.DataType == typeof(int) && !Convert.IsDBNull(deviceRow[column]))
								fieldInfo.SetValue(devAccount, (int)deviceRow[column]);
							else if (column.DataType == typeof(bool) && !Convert.IsDBNull(deviceRow[column]))
								fieldInfo.SetValue(devAccount, (bool)deviceRow[column]);
						}
					}

					if (mediaInfo)
						devAccount.Medias.AddRange(GetDeviceMedia(deviceId));

					// Установка информации учетные счетчики
					if (!onlyDeviceInformation) {
						// Child rows come through the ACC_DEVICE to ACC_COUNTERS relation, so only
						// counters already filled for this device appear. GetAccountObject runs
						// while the connection is still open, so it reads the cache instead of
						// refilling it.
						DataRow[] accountRows = deviceRow.GetChildRows(AccountInfoDBConstant.ACC_DEVICE_ACC_COUNTERS);
						Account account = null;
						foreach (DataRow accountRow in accountRows) {
							account = GetAccountObject(accountRow[AccountInfoDBConstant.DEVICE_ID].ToString(), accountRow[AccountInfoDBConstant.ACCOUNT_ID].ToString());
							devAccount.AccountsCounters.Add(account); // добавление учетных счетчиков
						}
					}
				}
				finally {
					EndConnection();
				}
			} // конец lock

			return devAccount;
		}

		/// <summary>
		/// Reads media rows for a device from the cached ACC_MEDIA table only, so the caller must
		/// have filled it first, as GetDeviceAccountObject does. DBNull values become null strings.
		/// A null ID returns null, and no matching rows give an empty list.
		/// </summary>
		private static List<DeviceMedia> GetDeviceMedia(string deviceId) {
			if (deviceId == null) return null;

			List<DeviceMedia> deviceMedia = new List<DeviceMedia>();
			lock (datasetLock) {

				string selectUserRowCriteria = AccountInfoDBConstant.DEVICE_ID + "='" + deviceId.Replace("'", "''") + "'";

				DataRow[] deviceMediaRow = cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_MEDIA].Select(selectUserRowCriteria);
				DeviceMedia de = null;
				foreach (DataRow row in deviceMediaRow) {
					de = new DeviceMedia();
					de.MediaID = Convert.IsDBNull(row[AccountInfoDBConstant.MEDIA_ID]) ? null : (string)row[AccountInfoDBConstant.MEDIA_ID];
					de.PaperSize = Convert.IsDBNull(row[AccountInfoDBConstant.PAPER_SIZE]) ? null : (string)row[AccountInfoDBConstant.PAPER_SIZE];
					de.MediaType = Convert.IsDBNull(row[AccountInfoDBConstant.MEDIA_TYPE]) ? null : (string)row[AccountInfoDBConstant.MEDIA_TYPE];
					deviceMedia.Add(de);
				} // конец цикла
			} // конец lock
			return deviceMedia;
		}

		/// <summary>
		/// Refreshes the device, media and media-list rows for one device, then splits its
		/// media-list rows by MEDIA_TYPE code. A code of 200 or more is a media type stored at
		/// position code - 200; a lower code is a paper size stored at position code - 100. For
		/// example, 203 goes to MediaTypes at 3 and 105 goes to PaperSizes at 5.
		/// </summary>
		public static DeviceMediaList GetDeviceMediaList(string deviceID) {
			if (deviceID == null) return null;

			DeviceMediaList medias = new DeviceMediaList();
			lock (datasetLock) {
				try {
					InitConnection();
					adaptorDevices.FillByDeviceID(cacheDataSet.ACC_DEVICE, deviceID);
					adaptorMedia.FillByDeviceID(cacheDataSet.ACC_MEDIA, deviceID);
					adaptorMediaList.FillByDeviceID(cacheDataSet.ACC_MEDIA_LIST, deviceID);

					string selectUserRowCriteria = AccountInfoDBConstant.DEVICE_ID + "='" + deviceID.Replace("'", "''") + "'";

					DataRow[] deviceMediaRow = cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_MEDIA_LIST].Select(selectUserRowCriteria);
					foreach(DataRow row in deviceMediaRow) {
						// Rows missing either the code or the name are skipped, because both are
						// needed to place an entry.
						if (Convert.IsDBNull(row["MEDIA_TYPE"]) || Convert.IsDBNull(row["MEDIA_NAME"]))
							continue;
						int mediaId = (int)row["MEDIA_TYPE"];
						if(mediaId >=200) {
							mediaId-=200;
							medias.MediaTypes.Insert(mediaId, (string)row["MEDIA_NAME"]);
						}
						else {
							mediaId-=100;
							medias.PaperSizes.Insert(mediaId, (string)row["MEDIA_NAME"]);
						}
					}
				}
				finally {
					EndConnection();
				}
			} // конец lock
			return medias;
		}

		/// <summary>
		/// Deletes one device's media-list rows through the adapter and commits with SubmitToDB,
		/// all in one window. A null ID returns without doing anything.
		/// </summary>
		public static void DeleteDeviceMediaList(string deviceID) {
			if (deviceID == null) return;
			lock (datasetLock) {
				try {
					InitConnection();
					adaptorMediaList.DeleteByDeviceID(deviceID);
					SubmitToDB();
				}
				finally {
					EndConnection();
				}
			}
		}

		/// <summary>
		/// Inserts or updates a device row from an AccountingDevice. It loads the device's rows,
		/// finds its row by key or starts a new one, copies string and int fields by the
		/// column-name rule, and adds the row if it is new. SubmitToDB runs only when the cache has
		/// changes. The new-device event carrying the row is fired after the lock whenever nothing
		/// threw, even when nothing changed.
		/// </summary>
		public static void SaveDeviceAccountObject(AccountingDevice devAcc) {
			if (devAcc == null) return;

			DataRow deviceRow = null;
			DataRow[] mdfsRows = null;

			lock (datasetLock) {
				try {
					InitConnection();

					string deviceId = devAcc.DeviceID;
					FillDataSetFromDB(deviceId);

					bool insertFlag = false;

					// Устройство которое заполняет пользователь.
					deviceRow = cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_DEVICE].Rows.Find(devAcc.DeviceID);
					// With a null DeviceID the filter becomes DEVICE_ID='', because concatenating
					// null adds nothing.
					string selectUserRowCriteria = AccountInfoDBConstant.DEVICE_ID + "='" + (deviceId == null ? null : deviceId.Replace("'", "''")) + "'";
					mdfsRows = cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_MEDIA].Select(selectUserRowCriteria);

					if (deviceRow == null) {
						insertFlag = true;

						deviceRow = CacheDataSet.Tables["ACC_DEVICE"].NewRow();
						// A row created here starts unmanaged; ChangeManage is what sets MANAGE to
						// 1.
						deviceRow["MANAGE"] = 0;
					}

					//Если типа строка и значения разные, то обновить. DBNull типа строка.

					CacheDataSet.EnforceConstraints = false;
					for (int j = 0; j < cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_DEVICE].Columns.Count; j++) {
						DataColumn column = cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_DEVICE].Columns[j];
						string name = column.ColumnName;
						FieldInfo fieldInfo = devAcc.GetType().GetField(name.Replace("_", ""), BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
						if (fieldInfo != null) {
							if (column.DataType == typeof(string)) {
								// A value is written only when the row holds DBNull or a different
								// value. For int columns the field value is unboxed with (int), so
								// the matching field must hold an int.
								if (Convert.IsDBNull(deviceRow[column]) || (string)fieldInfo.GetValue(devAcc) != (string)deviceRow[column])
									deviceRow[column] = (string)fieldInfo.GetValue(devAcc);
							}
							else if (column.DataType == typeof(int)) {
								if (Convert.IsDBNull(deviceRow[column]) || (int)fieldInfo.GetValue(devAcc) != (int)deviceRow[column])
									deviceRow[column] = (int)fieldInfo.GetValue(devAcc);
							}
						}
					}

					if (insertFlag)
						CacheDataSet.Tables["ACC_DEVICE"].Rows.Add(deviceRow);
					CacheDataSet.EnforceConstraints = true;

					// false если нет изменений
					if (CacheDataSet.HasChanges())
						SubmitToDB();
				}
				finally {
					EndConnection();
				}
			} // mutex
			GlobalEventArgs geaAgent = new GlobalEventArgs(AccountInfoDBConstant.EVENT_ACCOUNTING_SETTINGS_DATA_NEW_DEVICE);
			geaAgent["DeviceAccountingDataNewValue"] = deviceRow;
			EventManagerFactory.GetEventManager().FireAsynchronizedEvent(AccountInfoDBConstant.EVENT_ACCOUNTING_SETTINGS_DATA_NEW_DEVICE,
				null, geaAgent);
		}

		/// <summary>
		/// Sets MANAGE on the device's cached row to 1 or 0 and commits. Switching to unmanaged
		/// also deletes the device's counters, media, media-list and restriction rows through the
		/// adapters before the commit. The event afterwards carries the device ID and the flag as
		/// text, "True" or "False". An empty ID returns without doing anything.
		/// </summary>
		public static void ChangeManage(string deviceID, bool manage) {
			if (string.IsNullOrEmpty(deviceID)) { return; }
			string selectUserRowCriteria = AccountInfoDBConstant.DEVICE_ID + "='" + deviceID.Replace("'", "''") + "'";
			lock (datasetLock) {
				try {
					InitConnection();
					adaptorDevices.FillByDeviceID(cacheDataSet.ACC_DEVICE, deviceID);

					DataRow[] devices = cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_DEVICE].Select(selectUserRowCriteria);
					if (devices != null) {
						foreach (DataRow device in devices) {
							if (manage)
								device["MANAGE"] = 1;
							else {
								// Each matching row is handled separately, but the deletes are
								// keyed by deviceID alone, so they cover every dependent row of
								// the device.
								device["MANAGE"] = 0;
								// Этого записи не должно быть на режиме не manage.
								adaptorAccountCounters.DeleteByDeviceID(deviceID);
								adaptorMedia.DeleteByDeviceID(deviceID);
								adaptorMediaList.DeleteByDeviceID(deviceID);
								adaptorAccountRerstr.DeleteByDeviceID(deviceID);
							}
						}
					}
					SubmitToDB();
				}
				finally {
					EndConnection();
				}
			}
			GlobalEventArgs geaAgent = new GlobalEventArgs(AccountInfoDBConstant.EVENT_DEVICE_MANAGE);
			geaAgent[AccountInfoDBConstant.EVENT_DEVICE_MANAGE] = deviceID;
			geaAgent["Manage"] = manage.ToString();
			EventManagerFactory.GetEventManager().FireAsynchronizedEvent(AccountInfoDBConstant.EVENT_DEVICE_MANAGE,
				null, geaAgent);
		}

		/// <summary>
		/// Deletes the device's counters, media, media-list and restriction rows, then the device
		/// row itself, and commits. The event is fired inside the lock only after a successful
		/// commit. Its args carry the ACC_DEVICE delete event name, but the event is fired under
		/// the delete-account event name.
		/// </summary>
		public static void DeleteDevice(string deviceID) {
			if (string.IsNullOrEmpty(deviceID)) { return; }
			lock (datasetLock) {
				try {
					InitConnection();
					adaptorAccountCounters.DeleteByDeviceID(deviceID);
					adaptorMedia.DeleteByDeviceID(deviceID);
					adaptorMediaList.DeleteByDeviceID(deviceID);
					adaptorAccountRerstr.DeleteByDeviceID(deviceID);
					adaptorDevices.DeleteByDeviceID(deviceID);


					SubmitToDB();
					GlobalEventArgs gea = new GlobalEventArgs(AccountInfoDBConstant.GetEventName(AccountInfoDBConstant.TBL_ACC_DEVICE, EventType.Delete));
					gea["DeviceAccountingDataOldValue"] = new ObjectE(deviceID);

					EventManagerFactory.GetEventManager().FireAsynchronizedEvent(AccountInfoDBConstant.EVENT_ACCOUNTING_SETTINGS_DATA_DELETE_ACCOUNT,
						null, gea);
				}
				finally {
					EndConnection();
				}
			}
		}

		/// <summary>
		/// True only when the device row exists and MANAGE equals 1. A missing row or any
		/// exception, including a database failure, gives false.
		/// </summary>
		public static bool IsDeviceManaged(string deviceID) {
			if (string.IsNullOrEmpty(deviceID)) { return false; }
			lock (datasetLock) {
				try {
					InitConnection();
					AccountInfoDataSet.ACC_DEVICEDataTable devs = adaptorDevices.GetDataByDeviceID(deviceID);
					if (devs.Rows.Count == 0) { return false; }
					return ((AccountInfoDataSet.ACC_DEVICERow)devs.Rows[0]).MANAGE == 1;
				}
				catch (Exception) {
					return false;
				}
				finally {
					EndConnection();
				}
			}
		}

		/// <summary>
		/// Сбрасывает счетчики устройств. 
		/// </summary>
		/// <param name="deviceIDs"></param>
		public static void ResetCounters(List<string> deviceIDs) {
			// Loads each listed device's rows, then resets every row in the cached counters table
			// and commits. If this call opened the connection, the cache held only these devices'
			// rows when the reset ran. Errors are logged, not rethrown, and one all-operations
			// event per device is fired in finally even when the reset failed.
			lock (datasetLock) {
				try {
					// Сброс счетчиков.
					InitConnection();
					foreach (string deviceID in deviceIDs) {
						FillDataSetFromDB(deviceID);
					}
					// One timestamp is taken for the whole batch, so every reset row gets the same
					// UPDATED value.
					DateTime now = DateTime.Now;
					AccountInfoDataSet.ACC_COUNTERSDataTable counters = (AccountInfoDataSet.ACC_COUNTERSDataTable)cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_COUNTERS];
					foreach (AccountInfoDataSet.ACC_COUNTERSRow row in counters) {
						ResetAccountRow(row, now);
					}
					SubmitToDB();
				}
				catch (Exception err) {
					logger.Error("AccountInfoMemoryDB:ResetCounters by device IDs: " + err.Message);
					logger.Error("AccountInfoMemoryDB:ResetCounters by device IDs: " + err.StackTrace);
				}
				finally {
					EndConnection();

					foreach (string deviceID in deviceIDs) {
						GlobalEventArgs gea = new GlobalEventArgs(AccountInfoDBConstant.EVENT_ACCOUNTING_DATA_ALL_OPERATIONS);
						gea["DeviceAccountingDataNewValue"] = new ObjectE(deviceID);
						EventManagerFactory.GetEventManager().FireAsynchronizedEvent(gea.EventType, null, gea);
					}
				}
			}
		} // ResetCounters.

		/// <summary>
		/// Same flow as the list overload, but it loads only the listed device and account pairs.
		/// FillAccount is told not to open or close the connection, so every fill shares this
		/// method's window. One event per device key is fired in finally.
		/// </summary>
		public static void ResetCounters(Dictionary<string, List<string>> accountsToReset) {
			lock (datasetLock) {
				try {
					// Сброс счетчиков.
					InitConnection();
					// Подгружаем данные по уже имеющимся счетчикам.
					foreach (KeyValuePair<string, List<string>> deviceAccounts in accountsToReset) {
						foreach (string accountID in deviceAccounts.Value) {
							FillAccount(deviceAccounts.Key, accountID, false);
						}
					}
					// Сброс счетчиков и запись их в БД.
					DateTime now = DateTime.Now;
					AccountInfoDataSet.ACC_COUNTERSDataTable counters = (AccountInfoDataSet.ACC_COUNTERSDataTable)cacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_COUNTERS];
					foreach (AccountInfoDataSet.ACC_COUNTERSRow row in counters) {
						ResetAccountRow(row, now);
					}
					SubmitToDB();
				}
				catch (Exception err) {
					logger.Error("AccountInfoMemoryDB:ResetCounters by accounts: " + err.Message);
					logger.Error("AccountInfoMemoryDB:ResetCounters by accounts: " + err.StackTrace);
				}
				finally {
					EndConnection();

					foreach (KeyValuePair<string, List<string>> deviceAccounts in accountsToReset) {
						GlobalEventArgs gea = new GlobalEventArgs(AccountInfoDBConstant.EVENT_ACCOUNTING_DATA_ALL_OPERATIONS);
						gea["DeviceAccountingDataNewValue"] = new ObjectE(deviceAccounts.Key);
						EventManagerFactory.GetEventManager().FireAsynchronizedEvent(gea.EventType, null, gea);
					}
				}
			} // lock
		} // ResetCounters.

		/// <summary>
		/// Puts one counters row back to its base state. ACCOUNT_STATUS becomes "Normal", and the
		/// status bits keep only their lowest bit: 5 becomes 1, 6 becomes 0, and DBNull becomes 0.
		/// Each usage counter that is not DBNull is set to 0, DBNull counters stay DBNull, and
		/// UPDATED takes the given time.
		/// </summary>
		private static void ResetAccountRow(AccountInfoDataSet.ACC_COUNTERSRow row, DateTime now) {
			row.ACCOUNT_STATUS = "Normal";
			if(!row.IsACCOUNT_STATUS_INTNull())
				row.ACCOUNT_STATUS_INT = (decimal)((int)row.ACCOUNT_STATUS_INT & 1);
			else
				row.ACCOUNT_STATUS_INT = 0;
			if(!row.IsCOMBINE_2_IN_1Null()) {
				row.COMBINE_2_IN_1 = 0;
			}
			if(!row.IsCOMBINE_4_IN_1Null()) {
				row.COMBINE_4_IN_1 = 0;
			}
			if(!row.IsCOMBINE_NONENull()) {
				row.COMBINE_NONE = 0;
			}
			if(!row.IsCOPY_FULLCOLORNull()) {
				row.COPY_FULLCOLOR = 0;
			}
			if(!row.IsCOPY_MONOCOLORNull()) {
				row.COPY_MONOCOLOR = 0;
			}
			if(!row.IsCOPY_SINGLECOLORNull()) {
				row.COPY_SINGLECOLOR = 0;
			}
			if(!row.IsCOPY_TOTALNull()) {
				row.COPY_TOTAL = 0;
			}
			if(!row.IsDUPLEX_1_SIDEDNull()) {
				row.DUPLEX_1_SIDED = 0;
			}
			if(!row.IsDUPLEX_2_SIDEDNull()) {
				row.DUPLEX_2_SIDED = 0;
			}
			if(!row.IsFAX_RECEIVENull()) {
				row.FAX_RECEIVE = 0;
			}
			if(!row.IsFAX_TRANSMISSION_PAGESNull()) {
				row.FAX_TRANSMISSION_PAGES = 0;
			}
			if(!row.IsFAX_TRANSMISSION_TIMENull()) {
				row.FAX_TRANSMISSION_TIME = 0;
			}
			if(!row.IsPRINT_FULLCOLORNull()) {
				row.PRINT_FULLCOLOR = 0;
			}
			if(!row.IsPRINT_MONOCOLORNull()) {
				row.PRINT_MONOCOLOR = 0;
			}
			if(!row.IsPRINT_SINGLECOLORNull()) {
				row.PRINT_SINGLECOLOR = 0;
			}
			if(!row.IsPRINT_TOTALNull()) {
				row.PRINT_TOTAL = 0;
			}
			if(!row.IsPS_1Null()) {
				row.PS_1 = 0;
			}
			if(!row.IsPS_2Null()) {
				row.PS_2 = 0;
			}
			if(!row.IsPS_3Null()) {
				row.PS_3 = 0;
			}
			if(!row.IsPS_4Null()) {
				row.PS_4 = 0;
			}
			if(!row.IsPS_5Null()) {
				row.PS_5 = 0;
			}
			if(!row.IsPS_OTHERNull()) {
				row.PS_OTHER = 0;
			}
			if(!row.IsSCAN_COPYNull()) {
				row.SCAN_COPY = 0;
			}
			if(!row.IsSCAN_FAXNull()) {
				row.SCAN_FAX = 0;
			}
			if(!row.IsSCAN_OTHERNull()) {
				row.SCAN_OTHER = 0;
			}
			if(!row.IsSCAN_TOTALNull()) {
				row.SCAN_TOTAL = 0;
			}
			row.UPDATED = now;
		}

		//************************************************************//
		// D A T A S E T                                              //
		//************************************************************//

		private static void SaveAccountingToDB(DataRow accountingRow, GlobalEventArgs gea, params object[] Ids) {
			// Adds the row to its table only when no row with the same keys is there yet, so an
			// existing row is never duplicated. Despite the name, it writes nothing to the
			// database; SubmitToDB does that. Missing IDs are logged and ignored, and a failing
			// Add, such as a constraint violation, is logged and rethrown.
			if (Ids == null || Ids.Length < 1) {
				if (logger.IsErrorEnabled)
					logger.Error("DeviceAccountingMemoryDB: SaveAccountingToDB: IDs is null or empty");
				return;
			}

			try {

				DataTable dt = accountingRow.Table;
				DataRow dr = dt.Rows.Find(Ids);

				// add new row
				if (dr == null)
					dt.Rows.Add(accountingRow);

			}
			catch (Exception exc) {
				if (logger.IsErrorEnabled) {
					logger.Error(string.Format("AccountInfoMemoryDB: SaveAccountingToDB: IDs- {0}", Ids));
				}
				throw exc;
			}
		} // Конец AccountingToDB.

		/// <summary>
		/// Copies each property of the object into the same-named column. A value is written only
		/// when it differs from the stored one or the stored one is DBNull. A null property becomes
		/// DBNull. Types other than string, int and DateTime are logged and skipped.
		/// </summary>
		private static void EvaluateDeviceAccountRow(ObjectE device, DataRow accountingRow) {
			foreach (string propName in device.Properties.PropertyNames) {
				try {
					object propValue = device.Properties[propName];
					string parentObjectTable = device.TableName;
					// A null table name ends the loop, so no later property is applied either.
					if (parentObjectTable == null || propName == null) { break; }
					// DBNull.Value
					if (propValue == null) {
						if (!Convert.IsDBNull(accountingRow[propName])) {
							accountingRow[propName] = DBNull.Value;
						}
						continue;
					}
					else if (propValue is string) {
						if (Convert.IsDBNull(accountingRow[propName]) || (string)accountingRow[propName] != (string)propValue) {
							accountingRow[propName] = propValue;
						}
					}
					else if (propValue is int) {
						// Negative ints are stored as DBNull: -1 gives DBNull, while 0 and above
						// are stored as given.
						if (Convert.IsDBNull(accountingRow[propName]) || Convert.ToInt32(accountingRow[propName]) != (int)propValue)
							accountingRow[propName] = ((int)propValue > -1) ? (object)(int)propValue : Convert.DBNull;
					}
					else if (propValue is DateTime) {
						// DateTime.MinValue is stored as DBNull; any later date is stored as
						// given.
						if (Convert.IsDBNull(accountingRow[propName]) || Convert.ToDateTime(accountingRow[propName]) != (DateTime)propValue)
							accountingRow[propName] = (DateTime)propValue > DateTime.MinValue ? (object)((DateTime)propValue) : Convert.DBNull;
					}
					else {
						if (logger.IsWarnEnabled)
							logger.WarnFormat("DeviceAccountingMemoryDB: EvaluateDeviceAccountingRow: wrong data type: {0} PropName: {1} PropValue: {2}", device.IDs, propName, propValue);
					}
				}
				catch (Exception e) {
					// An error on one property, such as a name with no matching column, is logged
					// and the loop continues with the next property.
					if (logger.IsErrorEnabled)
						logger.Error("DeviceAccountingMemoryDB: EvaluateDeviceAccountingRow:", e);
				}
			}
		} // Конец EvaluateDeviceAccountRow.

		/// <summary>
		/// Получает параметры об одном аккаунте, находит изменине в настройках устройства и
		/// посылает собитие об изменении настроек устройства которые затронули аккаунт во 
		/// время изменении.
		/// </summary>
		private static void FireEventForNotification(GlobalEventArgs gea) {
			// Acts only on device-settings update args that hold both old and new objects, where
			// the new object is an ACC_DEVICE tree with at least two inner objects. For each
			// distinct account ID among the inner objects, it pairs that account's restrictions
			// and counters from the new tree and from the old tree, and passes both pairs on. All
			// exceptions are logged at debug level and never reach the caller.
			try {
				// only if EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_DEVICE
				if (gea.EventType != AccountInfoDBConstant.EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_DEVICE) return;

				// Операция модификации записи в одной из таблиц
				ObjectE oldObj = (ObjectE)gea["DeviceAccountingDataOldValue"];
				ObjectE newObj = (ObjectE)gea["DeviceAccountingDataNewValue"];
				if (oldObj == null || newObj == null) return;

				// это обращение к таблице которая не содержит обект для модификации
				// в данной таблице, изменение было об аккаунтах.
				if (newObj.TableName != AccountInfoDBConstant.TBL_ACC_DEVICE) return;

				// тз. Есть как минимум два счетчика.
				if (newObj.InnerObjects.Count < 2) return;

				//Формирует список и добавляет к нему id счетчика в общее количество  счетчиков
				//для формирования отдельных событий для каждого счетчика
				List<object> accsIds = new List<object>();
				foreach (ObjectE accObj in newObj.InnerObjects) {
					// Only inner objects with exactly two non-null IDs count. The second ID is the
					// account ID, and each account ID is handled once.
					if ((accObj.IDs.Count == 2 && accObj.IDs[0] != null && accObj.IDs[1] != null) && !accsIds.Contains(accObj.IDs[1])) {
						object accountId = accObj.IDs[1];
						// обьект счетчика добавляется в список чтобы потом определить список изменении для этого обьекта
						// если в этом методе было обнаружено что это обект был изменен то flag устанавливаемый в true
						// отменяет повторное формировании и отсылки события
						accsIds.Add(accountId);
						// Ищет ограничения и счетчики для данного счетчика
						try {
							ObjectE newObjForOneAccount = new ObjectE(newObj.IDs[0]);
							newObjForOneAccount.TableName = newObj.TableName;
							ObjectE oldObjForOneAccount = new ObjectE(oldObj.IDs[0]);
							oldObjForOneAccount.TableName = oldObj.TableName;

							ObjectE restrictions = null;
							ObjectE counters = null;


							foreach (ObjectE obj in newObj.InnerObjects) {
								if (obj.IDs[0].Equals(accObj.IDs[0]) && obj.IDs[1].Equals(accObj.IDs[1])) {
									if (obj.TableName == AccountInfoDBConstant.TBL_ACC_RESTRICTIONS)
										restrictions = obj;
									else if (obj.TableName == AccountInfoDBConstant.TBL_ACC_COUNTERS)
										counters = obj;
								}
							}

							// An account without both a restrictions object and a counters object
							// on the new side is skipped; the same rule applies to the old side
							// below.
							if (restrictions == null || counters == null) { continue; }

							newObjForOneAccount.InnerObjects.Add(restrictions);
							newObjForOneAccount.InnerObjects.Add(counters);

							restrictions = null;
							counters = null;

							foreach (ObjectE obj in oldObj.InnerObjects) {
								if (obj.IDs[0].Equals(accObj.IDs[0]) && obj.IDs[1].Equals(accObj.IDs[1])) {
									if (obj.TableName == AccountInfoDBConstant.TBL_ACC_RESTRICTIONS)
										restrictions = obj;
									else if (obj.TableName == AccountInfoDBConstant.TBL_ACC_COUNTERS)
										counters = obj;
								}
							}

							if (restrictions == null || counters == null) { continue; }

							oldObjForOneAccount.InnerObjects.Add(restrictions);
							oldObjForOneAccount.InnerObjects.Add(counters);
							// fire event
							FireEventForNotificationForOneAccount(oldObjForOneAccount, newObjForOneAccount);
						}
						catch (Exception exc) {
							logger.Debug("AccountInfoMemoryDB->FireEventForNotification (2) Exception catch :", exc);
						}
					}
				} // конец цикла отправки события для каждого счетчика
			}
			catch (Exception err) {
				logger.Debug("AccountInfoMemoryDB->FireEventForNotification Exception catch :", err);
			}
		} // конец метода FireEventForNotification.

		/// <summary>
		/// Принимае старый и новый обект который содержит два обекта для одного устройства
		/// Comparission - Restriction and Counters
		/// </summary>
		/// <param name="oldObj"></param>
		/// <param name="newObj"></param>
		private static void FireEventForNotificationForOneAccount(ObjectE oldObj, ObjectE newObj) {
			// previous                  new
			// AC_RESTRICTION AC_COUNTERS AC_RESTRICTION 
			// DEVICE1.ACCOUNT1           DEVICE1.ACCOUNT1

			try {
				// Flattens the new pair and the old pair into two hashtables keyed by column name,
				// each starting with DEVICE_ID and ACCOUNT_ID from the restrictions keys. It gives
				// up when the new pair is incomplete or the keys of restrictions and counters
				// differ. Old data is merged only from objects whose two keys match.
				GlobalEventArgs gea = null;


				ObjectE restrictions = null;
				ObjectE counters = null;

				foreach (ObjectE obj in newObj.InnerObjects) {
					if (obj.TableName == AccountInfoDBConstant.TBL_ACC_RESTRICTIONS)
						restrictions = obj;
					else if (obj.TableName == AccountInfoDBConstant.TBL_ACC_COUNTERS)
						counters = obj;
				}

				// One of the tables has not been found
				if (restrictions == null || counters == null) return;

				// table don't contain any id values
				if (restrictions.IDs.Count != 2 || counters.IDs.Count != 2) return;

				// a DBNull exception 
				if (restrictions.IDs[0] == null || restrictions.IDs[1] == null) return;
				// a DBNull exception 
				if (counters.IDs[0] == null || counters.IDs[1] == null) return;

				// keys don't match 
				if (!restrictions.IDs[0].Equals(counters.IDs[0]) || !restrictions.IDs[1].Equals(counters.IDs[1]))
					return;

				// Формирования нового event-а
				Hashtable newData = new Hashtable();
				newData.Add(AccountInfoDBConstant.DEVICE_ID, restrictions.IDs[0]);
				newData.Add(AccountInfoDBConstant.ACCOUNT_ID, restrictions.IDs[1]);

				// Properties are merged in inner-object order, so on a shared key the later
				// object's value wins.
				foreach (ObjectE obj in newObj.InnerObjects) {
					foreach (DictionaryEntry ent in obj.Properties) {
						newData[ent.Key] = ent.Value;
					}
				}

				// Формирования старого event-а
				Hashtable oldData = new Hashtable();
				oldData.Add(AccountInfoDBConstant.DEVICE_ID, restrictions.IDs[0]);
				oldData.Add(AccountInfoDBConstant.ACCOUNT_ID, restrictions.IDs[1]);

				foreach (ObjectE obj in oldObj.InnerObjects) {
					if (obj.IDs.Count != 2 || !restrictions.IDs[0].Equals(obj.IDs[0]) || !restrictions.IDs[1].Equals(obj.IDs[1])) { continue; }

					foreach (DictionaryEntry ent in obj.Properties) {
						oldData[ent.Key] = ent.Value;
					}
				}

				gea = new GlobalEventArgs(AccountInfoDBConstant.EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_ACCOUNT_NOTIFICATION);
				gea["DeviceAccountingDataOldValue"] = oldData;
				gea["DeviceAccountingDataNewValue"] = newData;
				// No event is fired when the new status is "Normal". If ACCOUNT_STATUS is absent,
				// the indexer returns null, ToString throws, and the catch logs it, so no event is
				// fired then either.
				if (newData[AccountInfoDBConstant.ACCOUNT_STATUS].ToString() == "Normal")
					return;
				EventManagerFactory.GetEventManager().FireAsynchronizedEvent(gea.EventType, null, gea);
			}
			catch (Exception ex) {
				logger.Debug("AccountInfoMemoryDB->FireEventForNotificationForOneAccount Exception catch :", ex);
			}
		}


		//************************************************************//
		// D A T A S E T - S U P P O R T I N G  M E T H O D S        //
		//************************************************************//

		private static ObjectE GetAccountingEntry(object[] keys, params string[] propNames) {
			// check out the keys
			if (keys == null || keys.Length < 1) return null;

			// Reads the entry for the keys, then removes the named properties from it and from all
			// its inner objects. Errors are logged and whatever was built so far is returned.
			ObjectE obj = null;
			try {
				obj = GetAccountingEntry(keys);
				ExcludeProperties(obj, propNames);
			}
			catch (Exception err) {
				if (logger.IsErrorEnabled)
					logger.Error("AccountInfoMemoryDB.Dataset-Obj: GetAccountCounters()", err);
			}
			return obj;
		}

		/// <summary>
		/// Получает строку из базы учётных данных AccountInfoDataSet.
		/// </summary>
		/// <param name="idsForSearch"></param>
		/// <returns></returns>
		private static ObjectE GetAccountingEntry(params object[] idsForSearch) {
			// Builds an ObjectE for the keys from every cached table whose primary key has the
			// same number of columns and holds a row with them. Matching tables add their
			// properties and child rows to the same object, and the last match sets TableName.
			// When nothing matches, the object comes back with its IDs only.
			if (idsForSearch.Length < 1) return null;

			// Create the parent table-object for data being returned
			ObjectE returnObj = new ObjectE(idsForSearch);

			foreach (DataTable table in GetTables()) {
				try {
					// supports only tables with one or two primary keys
					if (table.PrimaryKey.Length != idsForSearch.Length) { continue; }

					// Find the ACCOUNTING data row in table for search criteria
					DataRow accountingRow = table.Rows.Find(idsForSearch);
					// Tables without a row for these keys are skipped.
					if (accountingRow == null) continue;

					returnObj.TableName = table.TableName;

					// Populate object properties
					PopulateObject(accountingRow, returnObj.Properties);

					// Populate by inner(child) tables
					PopulateByChilds(accountingRow, returnObj);
				}
				catch (MissingPrimaryKeyException) {
					string errorMessage = null;
					for (int i = idsForSearch.Length; i >= 0; i--) {
						errorMessage += String.Format("{0}{1}{2}", errorMessage, i == 0 ? " " : ", ", idsForSearch[i]);
					}
					if (logger.IsDebugEnabled)
						logger.DebugFormat("AccountInfoMemoryDB: GetAccountingEntries: Can't find row for keys {0} in table{1}", errorMessage, table.TableName);
				}
				catch (Exception e) {
					if (logger.IsErrorEnabled)
						logger.Error("AccountInfoMemoryDB.Dataset-Obj: GetAccountingEntries()", e);
				}
			}

			return returnObj;
		}

		/// <summary>
		/// Removes the named properties from the object and, recursively, from every inner object.
		/// A null object or an empty name list does nothing.
		/// </summary>
		private static void ExcludeProperties(ObjectE account, string[] propNames) {
			if (account == null || propNames == null || propNames.Length == 0) { return; }

			foreach (string prop in propNames) {
				if (account.Properties.Contains(prop)) {
					account.Properties.Remove(prop);
				}
			}

			foreach (ObjectE obj in account.InnerObjects) {
				ExcludeProperties(obj, propNames);
			}
		}

		//Condition for filtering a MemberInfo list 
		private static bool DelegateToSearchCriteria(MemberInfo objMemberInfo, object objSearch) {

			// GetTables passes the value of TBL_ACC here, so a field matches when its name begins
			// with that value.
			return objMemberInfo.Name.StartsWith(objSearch.ToString());
		}

		/// <summary>
		/// Получает список табилиц типа ACCOTING*.
		/// </summary>
		/// <returns></returns>
		private static List<DataTable> GetTables() {
			// Collects cached tables named by the public static fields of AccountInfoDBConstant
			// that FindMembers selects through DelegateToSearchCriteria. The list follows the
			// order FindMembers returns.
			List<DataTable> tables = new List<DataTable>();
			// обьект имеет информацию о типах данных
			var fieldType = typeof(AccountInfoDBConstant);
			// поиск полей в AccountInfoDBConstant которые определены как публичные и статичные.
			// также начинаются с TBL_ACC, это поля имён таблиц.
			var fis = fieldType.FindMembers(MemberTypes.Field, BindingFlags.Static | BindingFlags.Public, DelegateToSearchCriteria, AccountInfoDBConstant.TBL_ACC);

			foreach (MemberInfo mi in fis) {
				string tableName = null;
				// The fields are static, so the instance passed to GetValue is not used to read
				// them. A name that fails is logged and skipped.
				try {
					// получения значения имени таблицы из статичного поля AccountInfoDBConstant.
					tableName = String.Format("{0}", ((FieldInfo)mi).GetValue(new AccountInfoDBConstant()));
					// добавления в список талиц
					tables.Add(CacheDataSet.Tables[tableName]);
				}
				catch (Exception) {
					if (logger.IsDebugEnabled)
						logger.DebugFormat("AccountInfoMemoryDB: GetTables: The table with name {0} does not exist. ", tableName);
				}
			}
			return tables;
		}

		/// <summary>
		/// Заполняет обект учётного аккаунта из выбранной строки данных.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="propCollection"></param>
		private static void PopulateObject(DataRow row, PropertyCollection propCollection) {
			// Copies every non-DBNull column of the row into the collection under its column name.
			// DEVICE_ID, ACCOUNT_ID and MEDIA_ID are left out, because those values travel as the
			// object's IDs. A null row or collection does nothing.
			if (row == null || propCollection == null) { return; }

			for (int i = 0; i < row.Table.Columns.Count; i++) {
				DataColumn column = row.Table.Columns[i];
				string columnName = column.ColumnName;

				// этих полёй не должно заполняться.
				if (columnName == AccountInfoDBConstant.DEVICE_ID || columnName == AccountInfoDBConstant.ACCOUNT_ID || columnName == AccountInfoDBConstant.MEDIA_ID) {
					continue;
				}
				if (!Convert.IsDBNull(row[column]))
					propCollection.Add(columnName, row[column]);
			}
		}

		/// <summary>
		/// Walks every child relation of the row's table depth-first, creating one ObjectE per
		/// child row with its own properties, then recursing into that row's children. Each nested
		/// object is added to the parent's InnerObjects.
		/// </summary>
		private static void PopulateByChilds(DataRow row, ObjectE parentObj) {
			if (row == null || parentObj == null) return;

			DataTable table = row.Table;

			// Populate by inner(child) tables
			foreach (DataRelation relation in table.ChildRelations) {
				DataRow[] childRows = row.GetChildRows(relation);

				ObjectE newChildObj = null;
				List<string> ids = null;
				foreach (DataRow childRow in childRows) {
					//	 getting child table primary keys
					ids = new List<string>();
					// Each primary-key value is cast to string, so child tables must have string
					// key columns.
					foreach (DataColumn c in childRow.Table.PrimaryKey)
						ids.Add((string)childRow[c]);
					newChildObj = new ObjectE(ids.ToArray());
					newChildObj.TableName = childRow.Table.TableName;

					// Populate object properties
					PopulateObject(childRow, newChildObj.Properties);

					// insert a child obj into the inner collection of a parent obj
					parentObj.InnerObjects.Add(newChildObj);

					// check out the child level
					PopulateByChilds(childRow, newChildObj);
				}
			}
		}
		#endregion


		#region Account Status


		// ****************************************
		// Этот код рраннее вызывался из коллектора,
		// приведен сюда для возможности общего использования.
		// ****************************************
		#region PrintAccounting Code
		public static void UpdateAccountStatus(decimal warningLevel, decimal previousWarningLevel) {
			// Reloads devices, counters and restrictions, then recomputes each account's status
			// from its counters and restriction limits. Only accounts where some counter gives
			// different results at warningLevel and at previousWarningLevel are rewritten and
			// reported. Changes are committed, then events are fired after the lock. Every
			// exception is logged at debug level and swallowed.
			try {
				GlobalEventArgs gea = null;
				List<GlobalEventArgs> sendOutNotification = new List<GlobalEventArgs>();



				lock (datasetLock) {
					try {
						InitConnection();
						logger.Debug("adaptorDevices.Fill");
						// These full fills run after InitConnection may have cleared the cache;
						// the adapters' ClearBeforeFill setting decides whether rows already
						// loaded in the same window are replaced.
						adaptorDevices.Fill(cacheDataSet.ACC_DEVICE);
						logger.Debug("adaptorAccountCounters.Fill");
						adaptorAccountCounters.Fill(cacheDataSet.ACC_COUNTERS);
						logger.Debug("adaptorAccountRerstr.Fill");
						adaptorAccountRerstr.Fill(cacheDataSet.ACC_RESTRICTIONS);

						logger.Debug("AccountInfoMemoryDB->UpdateAccountStatus() (0)  warningLevel = " + warningLevel);

						// все возможные счётчики устройст
						DataTable accountCounters = CacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_COUNTERS];
						// ограничения для устройств
						DataTable accountRestrictions = CacheDataSet.Tables[AccountInfoDBConstant.TBL_ACC_RESTRICTIONS];


						// Иднексы именных колонок
						int devIndex = accountCounters.Columns.IndexOf(AccountInfoDBConstant.DEVICE_ID);
						int accIndex = accountCounters.Columns.IndexOf(AccountInfoDBConstant.ACCOUNT_ID);
						int statusIntIndex = accountCounters.Columns.IndexOf(AccountInfoDBConstant.ACCOUNT_STATUS_INT);
						int statusIndex = accountCounters.Columns.IndexOf(AccountInfoDBConstant.ACCOUNT_STATUS);

						// Each counters row is matched to the restrictions row with the same
						// (device, account) key. Counters without restrictions are only logged.
						foreach (DataRow rowCounters in accountCounters.Rows) {
							// получение 
							string deviceId = (string)rowCounters[devIndex];
							string accountId = (string)rowCounters[accIndex];
							// Находски ограничения которые соответствуют данному устройтсву и учётному аккаунту
							DataRow rowRestictions = accountRestrictions.Rows.Find(new object[] { deviceId, accountId });
							if (rowRestictions != null) {
								bool isChangeAnyCounterStatus = false; // а есть ли хоть один счётчик который поменял состояние
								int result = GetAccountStatus(rowCounters, rowRestictions, warningLevel, previousWarningLevel, ref isChangeAnyCounterStatus);

								// что бы было меньше событий ,отсылаем состояние аккаунта только в том если
								// был измененн хотябы один счет
								if (isChangeAnyCounterStatus) {
									// формирование события
									gea = new GlobalEventArgs(AccountInfoDBConstant.EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_ACCOUNT_NOTIFICATION);
									gea["PreviousWarningLevel"] = previousWarningLevel;
									// The old snapshot is taken before the status columns are
									// overwritten, so the event shows both states. Restrictions
									// are merged in after the counters, and their values win on
									// shared column names.
									Hashtable previousData = FillHashtableFromRow(rowCounters, null);
									previousData = FillHashtableFromRow(rowRestictions, previousData);

									gea["DeviceAccountingDataOldValue"] = previousData;

									// ACCOUNT_STATUS_INT stores the combined bits, and
									// ACCOUNT_STATUS stores the text that AccountInfoDBConstant
									// maps them to.
									rowCounters[statusIntIndex] = (decimal)result;
									rowCounters[statusIndex] = AccountInfoDBConstant.GetAccountStatusByInt(result);

									Hashtable @new = FillHashtableFromRow(rowCounters, null);
									@new = FillHashtableFromRow(rowRestictions, @new);
									gea["DeviceAccountingDataNewValue"] = @new;
									sendOutNotification.Add(gea);
								}
							}
							else logger.Debug("AccountInfoMemoryDB->UpdateAccountStatus() Cannot find restriction for deviceID = " + deviceId + " accountID = " + accountId);
						}

						// Если были изменении посылаем событие о том что данные в БД необходимо обновить
						if (CacheDataSet.HasChanges()) {
							// Сохраняем данные.
							SubmitToDB();
							// This replaces the last per-account notification in gea. The
							// summary event is fired below together with the entries collected
							// in sendOutNotification.
							gea = new GlobalEventArgs(AccountInfoDBConstant.EVENT_ACCOUNTING_DATA_ALL_OPERATIONS);
						}
					}
					finally {
						// The connection closes after any commit; the events below are fired only
						// once the lock is released.
						EndConnection();
					}
				}

				// Per-account notifications are fired first, in the order the rows were scanned.
				foreach (GlobalEventArgs notification in sendOutNotification)
					EventManagerFactory.GetEventManager().FireAsynchronizedEvent(notification.EventType, null, notification);

				// When something was saved, gea is the new all-operations event, which is not in
				// the list, so it is fired last. When nothing changed, gea is still the last
				// notification, which is already in the list, or null, so nothing more is fired.
				if (gea != null && !sendOutNotification.Contains(gea))
					EventManagerFactory.GetEventManager().FireAsynchronizedEvent(gea.EventType, null, gea);
			}
			catch (Exception err) {
				logger.Debug("AccountInfoMemoryDB->UpdateAccountStatus() (2) Exception catch : ", err);
			}
		}

		/// <summary>
		/// ORs the status codes of nine counter and restriction column pairs into one value. The
		/// fax pages counter is checked against the FAX_TRANSMISSION_R restriction. The ref flag
		/// ends true if any single counter changed between the two warning levels.
		/// </summary>
		private static int GetAccountStatus(DataRow rowCounters, DataRow rowRestictions, decimal warningLevel, decimal prevWarningLevel, ref bool isChangeAnyCounterStatus) {
			int result = 0;
			result = result | GetCounterStatus(rowCounters, AccountInfoDBConstant.PRINT_TOTAL, rowRestictions, AccountInfoDBConstant.PRINT_TOTAL_R, warningLevel, prevWarningLevel, ref isChangeAnyCounterStatus);
			result = result | GetCounterStatus(rowCounters, AccountInfoDBConstant.PRINT_FULLCOLOR, rowRestictions, AccountInfoDBConstant.PRINT_FULLCOLOR_R, warningLevel, prevWarningLevel, ref isChangeAnyCounterStatus);
			result = result | GetCounterStatus(rowCounters, AccountInfoDBConstant.PRINT_SINGLECOLOR, rowRestictions, AccountInfoDBConstant.PRINT_SINGLECOLOR_R, warningLevel, prevWarningLevel, ref isChangeAnyCounterStatus);
			result = result | GetCounterStatus(rowCounters, AccountInfoDBConstant.COPY_TOTAL, rowRestictions, AccountInfoDBConstant.COPY_TOTAL_R, warningLevel, prevWarningLevel, ref isChangeAnyCounterStatus);
			result = result | GetCounterStatus(rowCounters, AccountInfoDBConstant.COPY_FULLCOLOR, rowRestictions, AccountInfoDBConstant.COPY_FULLCOLOR_R, warningLevel, prevWarningLevel, ref isChangeAnyCounterStatus);
			result = result | GetCounterStatus(rowCounters, AccountInfoDBConstant.COPY_SINGLECOLOR, rowRestictions, AccountInfoDBConstant.COPY_SINGLECOLOR_R, warningLevel, prevWarningLevel, ref isChangeAnyCounterStatus);
			result = result | GetCounterStatus(rowCounters, AccountInfoDBConstant.SCAN_TOTAL, rowRestictions, AccountInfoDBConstant.SCAN_TOTAL_R, warningLevel, prevWarningLevel, ref isChangeAnyCounterStatus);
			result = result | GetCounterStatus(rowCounters, AccountInfoDBConstant.SCAN_OTHER, rowRestictions, AccountInfoDBConstant.SCAN_OTHER_R, warningLevel, prevWarningLevel, ref isChangeAnyCounterStatus);
			result = result | GetCounterStatus(rowCounters, AccountInfoDBConstant.FAX_TRANSMISSION_PAGES, rowRestictions, AccountInfoDBConstant.FAX_TRANSMISSION_R, warningLevel, prevWarningLevel, ref isChangeAnyCounterStatus);
			return result;
		}

		/// <summary>
		/// Returns 0 unless the counter holds a decimal and the restriction holds a string of the
		/// form type(limit). For "1(500)": the '(' is at index 1, so type = 1, the remainder is
		/// "500)", and dropping the last character gives a limit of 500. A string that cannot be
		/// parsed is logged and gives 0.
		/// </summary>
		private static int GetCounterStatus(DataRow rowCounters, string counterName, DataRow rowRestictions, string restrictionName, decimal warningLevel, decimal prevWarningLevel, ref bool isAnyCounterStatusChanged) {
			object o = rowCounters[counterName];
			decimal counter = 0;

			if (o is decimal)
				counter = (decimal)o;
			else
				return 0;

			o = rowRestictions[restrictionName];
			string rest = null;

			if (o is string)
				rest = (string)o;
			else
				return 0;

			int type = -1;
			long limit = -1;
			try {
				rest = rest.Trim();
				int z = rest.IndexOf("(");
				type = int.Parse(rest.Substring(0, z));
				string lim = rest.Substring(z + 1);
				limit = long.Parse(lim.Substring(0, lim.Length - 1));
			}
			catch (Exception e) {
				logger.Debug("AccountInfoMemoryDB->GetCounterStatus() (1) Exception catch : ", e);
				return 0;
			}


			// Рассчитываеться основная статистука учётного аккаунта.
			int result = CalculateStatus(type, counter, limit, warningLevel);
			// The same counter and limit are evaluated at both warning levels. The flag is raised
			// only when the two results differ, not when they differ from the stored status.
			int prevResult = CalculateStatus(type, counter, limit, prevWarningLevel);

			// если были поменны статусы устройства тогда вернут правду.
			if (result != prevResult) isAnyCounterStatusChanged = true;

			return result;
		}

		/// <summary>
		/// Only restriction type 1 is evaluated; every other type gives 0. With a limit of 1000 and
		/// warningLevel 0.8: a counter of 1000 or more is exceeded, 800 up to 999 is a warning, and
		/// below 800 is normal. A limit of 0 marks any counter of 0 or more as exceeded.
		/// </summary>
		private static int CalculateStatus(int type, decimal counter, long limit, decimal warningLevel) {
			if (type == 1) {
				if (counter >= limit) return (int)StatusCodes.CounterExceeded;
				else if (counter >= limit * warningLevel) return (int)StatusCodes.WarningLevelExceeded;
				else return (int)StatusCodes.Normal;
			}

			return 0;
		}

		/// <summary>
		/// Copies every column of the row into the hashtable, creating one when none is given.
		/// Calling it again with the same table merges a second row in, and on the same column
		/// names the second row's values replace the first's.
		/// </summary>
		private static Hashtable FillHashtableFromRow(DataRow rowCounters, Hashtable hashtable) {
			if (hashtable == null) hashtable = new Hashtable();
			foreach (DataColumn col in rowCounters.Table.Columns) {
				hashtable[col.ColumnName] = rowCounters[col];
			}
			return hashtable;
		}
		#endregion
		#endregion
	} // Конец класса AccountInfoMemoryDB.
} // Конец пространства имен Fenvevo.Account.Data.AccountInfoData.
