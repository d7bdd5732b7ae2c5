/*
 * Keeps an in-memory copy of the ACC_NOTIF_SETTINGS table, which holds one row of notification
 * settings per device: a type, up to three e-mail addresses and a monitored status. Each public
 * method first calls InitData, which builds the shared data adapter and fills the table from the
 * database until one load succeeds. Lookups then read only the in-memory rows. Writes open their
 * own connection and transaction, attach them to the adapter's commands, change the rows in memory
 * and push them with one Update call, accepting the changes only after the commit. Every method
 * locks the DataSet, so calls run one at a time against the shared table and adapter.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using System.Runtime.Remoting;
using Fenvevo.Core.Services.DbController;
using log4net;

namespace Fenvevo.Account.Applications.Notification
{
	/// <summary>
	/// DataSet that contains the Settings for each device configured for Notification purpose
	/// </summary>
	public class NotifSettingsDataSet 
	{

		/// <summary>
		/// The single DataSet, also used as the lock object around every use of the table and the
		/// adapter.
		/// </summary>
		private DataSet settingsDataSet;
		private DataTable settingsTable;
		/// <summary>
		/// Rebuilt by InitCommand on each load attempt until one succeeds, then shared by all
		/// methods. Its commands are given a connection only for the length of one call.
		/// </summary>
		private DbDataAdapter dAdapter;
		/// <summary>
		/// Becomes true only after a successful Fill. ReadXml and SetSettings set it back to false
		/// on failure so that the next call reloads the table.
		/// </summary>
		private bool dataInitialized = false;

		private ILog logger = LogManager.GetLogger("fenvevo.log");

		public NotifSettingsDataSet()
		{
			InitDataSet();
		}

		private void InitDataSet()
		{
			//initiates Notif settings dataset
			settingsDataSet = new DataSet("Notif Settings");

			//initiates table
			settingsTable = new DataTable("ACC_NOTIF_SETTINGS");
			settingsDataSet.Tables.Add(settingsTable);

			//Defines columns for table
			DataColumn deviceIdColumn = new DataColumn("DEVICE_ID", typeof(string));
			// DEVICE_ID is the row key (non-null and unique), so a filter on one id matches at
			// most one row, and callers take rows[0].
			deviceIdColumn.AllowDBNull = false;
			deviceIdColumn.Unique = true;
			DataColumn notifTypeColumn = new DataColumn("TYPE", typeof(int));
			DataColumn email1Column = new DataColumn("EMAIL_1", typeof(string));
			DataColumn email2Column = new DataColumn("EMAIL_2", typeof(string));
			DataColumn email3Column = new DataColumn("EMAIL_3", typeof(string));
			DataColumn monitoredErrorsColumn = new DataColumn("MONITORED_STATUS", typeof(int));

			settingsTable.Columns.AddRange( new DataColumn[] {
				deviceIdColumn,
				notifTypeColumn,
				email1Column,
				email2Column,
				email3Column,
				monitoredErrorsColumn
			});
		}

		private void InitCommand()
		{
			//--Sets DataAdapter
			dAdapter =DbControllerFactory.GetDbController().CreateDataApdaper();
			//--Sets DataAdapter properties
			dAdapter.AcceptChangesDuringUpdate = false;

			//--Sets Select Command
			DbCommand selCmd = DbControllerFactory.GetDbController().CreateCommand();
			// The whole table is loaded once. Later lookups never query the database, so rows
			// changed there by others are not seen unless a failed write forces a reload.
			selCmd.CommandText=
					"SELECT * FROM ACC_NOTIF_SETTINGS";
			dAdapter.SelectCommand = selCmd;

			//--Sets Insert Command
			DbCommand insCmd = DbControllerFactory.GetDbController().CreateCommand();
			// The ? placeholders are positional, so parameters must be added in the order of the
			// listed columns. SourceColumn binds each one to the matching value of the row being
			// saved.
			insCmd.CommandText = 
					"INSERT INTO ACC_NOTIF_SETTINGS(DEVICE_ID, TYPE, EMAIL_1, EMAIL_2, EMAIL_3, MONITORED_STATUS) " +
					"VALUES(?, ?, ?, ?, ?, ?)";

			//--Sets parameters for insert command
			DbParameter paramDeviceId = DbControllerFactory.GetDbController().CreateParameter();
			paramDeviceId.DbType = DbType.String;
			paramDeviceId.ParameterName = "DEVICE_ID";
			paramDeviceId.SourceColumn = "DEVICE_ID";
			DbParameter paramType = DbControllerFactory.GetDbController().CreateParameter();
			paramType.DbType = DbType.Int32;
			paramType.ParameterName = "TYPE";
			paramType.SourceColumn = "TYPE";
			DbParameter paramEmail1 = DbControllerFactory.GetDbController().CreateParameter();
			paramEmail1.DbType = DbType.String;
			paramEmail1.ParameterName = "EMAIL_1";
			paramEmail1.SourceColumn = "EMAIL_1";
			DbParameter paramEmail2 = DbControllerFactory.GetDbController().CreateParameter();
			paramEmail2.DbType = DbType.String;
			paramEmail2.ParameterName = "EMAIL_2";
			paramEmail2.SourceColumn = "EMAIL_2";
			DbParameter paramEmail3 = DbControllerFactory.GetDbController().CreateParameter();
			paramEmail3.DbType = DbType.String;
			paramEmail3.ParameterName = "EMAIL_3";
			paramEmail3.SourceColumn = "EMAIL_3";
			DbParameter paramMonitoredErrors = DbControllerFactory.GetDbController().CreateParameter();
			paramMonitoredErrors.DbType = DbType.Int32;
			paramMonitoredErrors.ParameterName = "MONITORED_STATUS";
			paramMonitoredErrors.SourceColumn = "MONITORED_STATUS";

			insCmd.Parameters.Add(paramDeviceId);
			insCmd.Parameters.Add(paramType);
			insCmd.Parameters.Add(paramEmail1);
			insCmd.Parameters.Add(paramEmail2);
			insCmd.Parameters.Add(paramEmail3);
			insCmd.Parameters.Add(paramMonitoredErrors);

			dAdapter.InsertCommand = insCmd;

			//--Sets Update Command
			DbCommand updateCommand = DbControllerFactory.GetDbController().CreateCommand();
			// The five SET values come first and DEVICE_ID feeds the WHERE, so DEVICE_ID is added
			// last below.
			updateCommand.CommandText = 
					"UPDATE ACC_NOTIF_SETTINGS " +
					"SET TYPE = ?, EMAIL_1 = ?, EMAIL_2 = ?, EMAIL_3 = ?, MONITORED_STATUS = ? " +
					"WHERE DEVICE_ID = ?";

			//--Sets parameters for update command
			updateCommand.Parameters.Add((DbParameter)((ICloneable)paramType).Clone());
			updateCommand.Parameters.Add((DbParameter)((ICloneable)paramEmail1).Clone());
			updateCommand.Parameters.Add((DbParameter)((ICloneable)paramEmail2).Clone());
			updateCommand.Parameters.Add((DbParameter)((ICloneable)paramEmail3).Clone());
			updateCommand.Parameters.Add((DbParameter)((ICloneable)paramMonitoredErrors).Clone());
			updateCommand.Parameters.Add((DbParameter)((ICloneable)paramDeviceId).Clone());

			dAdapter.UpdateCommand = updateCommand;

			//--Sets Delete Command
			DbCommand deleteCommand = DbControllerFactory.GetDbController().CreateCommand();
			deleteCommand.CommandText =
					"DELETE FROM ACC_NOTIF_SETTINGS " +
					"WHERE DEVICE_ID = ?";

			//--Sets parameters for delete command
			deleteCommand.Parameters.Add((DbParameter)((ICloneable)paramDeviceId).Clone());

			dAdapter.DeleteCommand = deleteCommand;
		}

		private void InitData()
		{
			// The flag is checked under the lock, so concurrent first calls fill the table only
			// once.
			lock(settingsDataSet)
			{
				if (! dataInitialized)
				{
					DbConnection conn = DbControllerFactory.GetDbController().CreateConnection();

					InitCommand();

					// Fill uses only the select command, so only it needs the connection.
					dAdapter.SelectCommand.Connection = conn;

					try	
					{
						conn.Open();
			
						// Because the connection is already open, Fill leaves it open, and the
						// finally block closes it.
						dAdapter.Fill(settingsTable);
						
						dataInitialized = true;
					}
					catch (Exception e)
					{
						// The failure is logged, not thrown. The caller goes on with an empty
						// table, and the next public call tries the load again.
						logger.Error("NotifSettingsDataSet failed to fill settings table..." + e);
						logger.Error(e.StackTrace);
					}
					finally
					{
						dAdapter.SelectCommand.Connection = null;
						conn.Close();
					}
				}
			}
		}

		private static string EscapeFilterValue(string value)
		{
			// Doubles single quotes for DataTable filter syntax; for example, O'Brien becomes
			// O''Brien inside DEVICE_ID = '...'.
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Writes XML on the argument's path
		/// </summary>
		/// <param name="xmlName">Path and file name for XML report</param>
		public void WriteXml(string xmlName)
		{
			InitData();

			// Writes the DataSet's current rows. If the load failed, the table written is empty.
			settingsDataSet.WriteXml(xmlName);
		}

		/// <summary>
		/// Reads data from XML and writes into the table
		/// </summary>
		/// <param name="xmlName">Path and file name for XML report</param>
		public void ReadXml(string xmlName)
		{
			InitData();

			DbConnection conn = DbControllerFactory.GetDbController().CreateConnection();
			DbTransaction trans = null;

			lock(settingsDataSet)
			{

				// All four commands get the connection, because Update may send a DELETE, an
				// INSERT or an UPDATE depending on each row's state.
				dAdapter.SelectCommand.Connection = conn;
				dAdapter.InsertCommand.Connection = conn;
				dAdapter.UpdateCommand.Connection = conn;
				dAdapter.DeleteCommand.Connection = conn;

				trans = null;

				try	
				{
					conn.Open();
					trans = conn.BeginTransaction();
					dAdapter.SelectCommand.Transaction = trans;
					dAdapter.InsertCommand.Transaction = trans;
					dAdapter.UpdateCommand.Transaction = trans;
					dAdapter.DeleteCommand.Transaction = trans;
			
					// The current rows are deleted and the XML rows loaded as Added rows, so Update
					// sends a DELETE for each old row and an INSERT for each new one inside the
					// transaction (clearing the rows sent no DELETE, and the table has no key).
					foreach (DataRow row in settingsTable.Select()) row.Delete();
					settingsDataSet.ReadXml(xmlName);
					dAdapter.Update(settingsTable);
					trans.Commit();

					// The in-memory table is marked unchanged only after the commit succeeds. On
					// failure, it is read anew from the database.
					settingsDataSet.AcceptChanges();
				}
				catch (Exception e)
				{
					// trans is still null if Open or BeginTransaction threw, and then there is
					// nothing to roll back.
					if (trans != null) trans.Rollback();
					// The adapter accepts each row it inserts at once, which RejectChanges can't
					// undo, so the table is read anew at the next call.
					settingsTable.Clear();
					dataInitialized = false;
					settingsDataSet.RejectChanges();

					logger.Error("NotifSettingsDataSet failed to read xml..." + e);
					logger.Error(e.StackTrace);
					throw;
				}
				finally
				{
					// The commands are detached again so the shared adapter holds no closed
					// connection or finished transaction between calls.
					dAdapter.SelectCommand.Connection = null;
					dAdapter.InsertCommand.Connection = null;
					dAdapter.UpdateCommand.Connection = null;
					dAdapter.DeleteCommand.Connection = null;
					conn.Close();
					dAdapter.SelectCommand.Transaction = null;
					dAdapter.InsertCommand.Transaction = null;
					dAdapter.UpdateCommand.Transaction = null;
					dAdapter.DeleteCommand.Transaction = null;
				}
			}
		}
        
        /// <summary>
        /// Finds if exists any setting for the device and returns it
        /// </summary>
        /// <param name="deviceId">Device Id</param>
        /// <returns>Notification settings (null on failure)</returns>
        public NotifSettingsDetail FindSetting(string deviceId)
        {
			InitData();

            DbConnection conn = DbControllerFactory.GetDbController().CreateConnection();

			lock(settingsDataSet)
			{
				dAdapter.SelectCommand.Connection = conn;

                try
                {
                    conn.Open();
                    // The value is returned from inside try, and the finally block still detaches
                    // and closes the connection.
                    return FindSettingOp(deviceId);
                }
                catch(Exception e)
                {
					logger.Error("NotifSettingsDataSet failed to find setting..." + e);
					logger.Error(e.StackTrace);
                }
                finally
                {
                    dAdapter.SelectCommand.Connection = null;
                    conn.Close();
                }
			}

            // Reached only when an exception was caught and logged.
            return null;
        }

        private NotifSettingsDetail FindSettingOp(string deviceId)
        {
            NotifSettingsDetail s = new NotifSettingsDetail();

            // For device id A'1, the filter is DEVICE_ID = 'A''1'.
            DataRow [] rows = settingsTable.Select(string.Format("DEVICE_ID = '{0}'", EscapeFilterValue(deviceId)));

            // An unknown device still yields a detail object with only DeviceId set; its other
            // properties keep their defaults.
            if (rows.Length < 1)
            {
                s.DeviceId = deviceId;
            }
            else
            {
                s.DeviceId = rows[0]["DEVICE_ID"].ToString();
                // TYPE and MONITORED_STATUS are cast straight to int, so a stored null there
                // throws, and the calling method catches and logs it.
                s.NotificationType = (int)(rows[0]["TYPE"]);
                // A null e-mail column is DBNull, whose ToString gives an empty string.
                s.Email1 = rows[0]["EMAIL_1"].ToString();
                s.Email2 = rows[0]["EMAIL_2"].ToString();
                s.Email3 = rows[0]["EMAIL_3"].ToString();
                s.MonitoredErrors = (int)(rows[0]["MONITORED_STATUS"]);
            }

            return s;
        }

        /// <summary>
        /// Deletes settings for a given device
        /// </summary>
        /// <param name="deviceId">Device Id</param>
        public void deleteSettings(string deviceId)
		{
			InitData();

			DbConnection conn = DbControllerFactory.GetDbController().CreateConnection();
			DbTransaction trans = null;

			lock(settingsDataSet)
			{

				dAdapter.SelectCommand.Connection = conn;
				dAdapter.DeleteCommand.Connection = conn;

				trans = null;

				try	
				{
					conn.Open();
					// One transaction covers the DELETE so that a failure can be rolled back
					// together with the in-memory change.
					trans = conn.BeginTransaction();
					dAdapter.SelectCommand.Transaction = trans;
					dAdapter.DeleteCommand.Transaction = trans;

					DataRow[] rows = settingsTable.Select(string.Format("DEVICE_ID = '{0}'", EscapeFilterValue(deviceId)));

					if (rows.Length > 0)
					{
						// The unique key means there is at most one matching row.
						rows[0].Delete();
						// Only the deleted row is pending, so Update sends one DELETE through the
						// delete command. When no row matches, the empty transaction is simply
						// committed.
						dAdapter.Update(settingsTable);
					}
					trans.Commit();

					settingsDataSet.AcceptChanges();
				}
				catch (Exception e)
				{
					if (trans != null) trans.Rollback();
					// Undoes the Delete mark, so the row is back in the table unchanged.
					settingsDataSet.RejectChanges();

					logger.Error("NotifSettingsDataSet failed to delete setting..." + e);
					logger.Error(e.StackTrace);									           
					throw;
				}
				finally
				{
					dAdapter.SelectCommand.Connection = null;
					dAdapter.DeleteCommand.Connection = null;
					conn.Close();
					dAdapter.SelectCommand.Transaction = null;
					dAdapter.DeleteCommand.Transaction = null;
				}
			}
		}

        /// <summary>
        /// Finds settings for a collection of devices and returns them
        /// </summary>
        /// <param name="deviceIds">Collection of device ids</param>
        /// <returns>notification settings detail</returns>
        public NotifSettingsDetail[] FindSettings(string[] deviceIds)
        {
            ArrayList list = new ArrayList();

            InitData();

            DbConnection conn = DbControllerFactory.GetDbController().CreateConnection();

			lock(settingsDataSet)
			{
				dAdapter.SelectCommand.Connection = conn;

                try
                {
                    conn.Open();
                    // If any lookup throws, the loop stops and the details gathered so far are
                    // returned. A null deviceIds throws here, and an empty array is returned.
                    for (int i = 0; i < deviceIds.Length; ++i)
                    {
                        NotifSettingsDetail s = FindSettingOp(deviceIds[i]);
                        if (s != null) list.Add(s);
                    }
                }
                catch (Exception e)
                {
					logger.Error("NotifSettingsDataSet failed to find settings..." + e);
					logger.Error(e.StackTrace);
                }
                finally
                {
                    dAdapter.SelectCommand.Connection = null;
                    conn.Close();
                }
			}

            // Converts the untyped ArrayList into a typed array. It has one entry per id looked up
            // before any failure.
            return (NotifSettingsDetail [])list.ToArray(typeof(NotifSettingsDetail));
        }

        /// <summary>
        /// Sets collection of settings for devices
        /// </summary>
        /// <param name="settings">Settings to store</param>
        public void SetSettings(NotifSettingsDetail[] settings)
        {
            InitData();

            DbConnection conn = DbControllerFactory.GetDbController().CreateConnection();
            DbTransaction trans = null;

            lock (settingsDataSet)
            {
                dAdapter.SelectCommand.Connection = conn;
                dAdapter.InsertCommand.Connection = conn;
                dAdapter.UpdateCommand.Connection = conn;

                try
                {
                    conn.Open();
                    trans = conn.BeginTransaction();
                    dAdapter.SelectCommand.Transaction = trans;
                    dAdapter.InsertCommand.Transaction = trans;
                    dAdapter.UpdateCommand.Transaction = trans;

                    for (int i = 0; i < settings.Length; ++i)
                    {
                        // The filter also sees rows added by earlier iterations. If the same
                        // DeviceId appears twice, the second pass overwrites the new row, and one
                        // INSERT with the later values is sent.
                        DataRow[] rows = settingsTable.Select(string.Format("DEVICE_ID = '{0}'", EscapeFilterValue(settings[i].DeviceId)));
                        DataRow row = null;

                        if (rows != null && rows.Length > 0) row = rows[0];

                        bool isNewRow = false;

                        if (row == null)
                        {
                            // The new row stays detached until its fields are set. It is added to
                            // the table after DEVICE_ID is filled, so the non-null and unique
                            // checks pass.
                            row = settingsTable.NewRow();
                            row["DEVICE_ID"] = settings[i].DeviceId;
                            isNewRow = true;
                        }

                        row["TYPE"] = settings[i].NotificationType;
                        row["EMAIL_1"] = settings[i].Email1;
                        row["EMAIL_2"] = settings[i].Email2;
                        row["EMAIL_3"] = settings[i].Email3;
                        row["MONITORED_STATUS"] = settings[i].MonitoredErrors;

                        if (isNewRow)
                        {
                            settingsTable.Rows.Add(row);
                        }
                    }
                    // One Update sends an INSERT for each added row and an UPDATE for each
                    // modified one, all inside the transaction.
                    dAdapter.Update(settingsTable);
					trans.Commit();

					// Marks the rows unchanged only after the commit, so the next Update does not
					// send them again.
					settingsDataSet.AcceptChanges();
				}
				catch (Exception e)
				{
					if (trans != null) trans.Rollback();
					// As in ReadXml, the rows inserted before the failure are read anew.
					settingsTable.Clear();
					dataInitialized = false;
					settingsDataSet.RejectChanges();

					logger.Error("NotifSettingsDataSet failed to set setting..." + e);
					logger.Error(e.StackTrace);									  
					throw;
				}
				finally
				{
					dAdapter.SelectCommand.Connection = null;
					dAdapter.InsertCommand.Connection = null;
					dAdapter.UpdateCommand.Connection = null;
					conn.Close();
					dAdapter.SelectCommand.Transaction = null;
					dAdapter.InsertCommand.Transaction = null;
					dAdapter.UpdateCommand.Transaction = null;
				}
			}
        }
    }
}
