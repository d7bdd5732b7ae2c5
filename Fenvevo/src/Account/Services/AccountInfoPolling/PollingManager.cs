/*
 * Stores account polling schedules in ACC_POLLING_ENTRY and runs them from a thread-pool timer.
 * Each tick calls PollDueDevices over the window from the previous check to now. That method
 * matches every row of the device table to its own record or the default one, and polls managed,
 * enabled devices whose next due time falls in the window. Records are read fresh from the
 * database on every call, and Write replaces a device's row inside a transaction. Command binds
 * parameters by position from a fixed name list, so each SQL text must use a leading run of those
 * names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Account.Services.AccountInfoPolling.Api;
using Fenvevo.Core.Services.DbController;

namespace Fenvevo.Account.Services.AccountInfoPolling
{
    /// <summary>
    /// The account polling schedules, kept in the workspace's table ACC_POLLING_ENTRY (the default
    /// record under the device id DEFAULT), and the timer that polls each managed device when its
    /// schedule (its own record, else the default) comes due.
    /// </summary>
    public class PollingManager
    {
        /// <summary>
        /// The default record is stored under this id and read back with a null DeviceID.
        /// </summary>
        public const string DefaultDeviceId = "DEFAULT";
        /// <summary>
        /// One shared instance, created with the class.
        /// </summary>
        static readonly PollingManager instance = new PollingManager();
        /// <summary>
        /// Also the lock object that keeps ticks from overlapping.
        /// </summary>
        Timer timer;
        /// <summary>
        /// End of the last covered window; after Start only the timer callback moves it.
        /// </summary>
        DateTime lastCheck;

        public static PollingManager Instance
        {
            get { return instance; }
        }

        /// <summary>Checks every interval for schedules that came due since the last check.</summary>
        public void Start(TimeSpan interval)
        {
            // Schedules due before Start are not polled: the first window opens now, and the first
            // tick comes one interval later.
            lastCheck = DateTime.Now;
            timer = new Timer(delegate
            {
                // a tick still polling makes the next one skip; the one after covers its time too
                if (!Monitor.TryEnter(timer))
                    return;
                // Taken before polling, so a schedule coming due while devices are being polled
                // falls into the next window.
                DateTime now = DateTime.Now;
                try
                {
                    PollDueDevices(lastCheck, now);
                }
                catch (Exception e)
                {
                    log4net.LogManager.GetLogger("fenvevo.log").Error("PollingManager: scheduled polling failed", e);
                }
                finally
                {
                    // The window moves on even when polling threw, so schedules due in that window
                    // are not run again.
                    lastCheck = now;
                    Monitor.Exit(timer);
                }
            }, null, interval, interval);
        }

        public void Stop()
        {
            // Calling Stop before Start does nothing.
            if (timer != null)
                timer.Dispose();
        }

        /// <summary>Polls each managed device whose enabled schedule comes due after from, up to to.</summary>
        public void PollDueDevices(DateTime from, DateTime to)
        {
            // All records are read once per pass; the default is read on its own and stands for
            // every device without a row.
            Dictionary<string, AccountPollingRecord> records = ReadRecords(null);
            AccountPollingRecord defaultRecord = GetDefaulAccountPollingRecord();
            foreach (DataRow device in AccountInfoMemoryDB.GetDeviceTable().Rows)
            {
                AccountPollingRecord record;
                if (!records.TryGetValue((string)device[AccountInfoDBConstant.DEVICE_ID], out record))
                    record = defaultRecord;
                // NextDue(from) <= to picks a due time in (from, to]. For a daily 09:59 schedule,
                // the window 09:58–09:59 gives 09:59 and polls; the next window, 09:59–10:00,
                // gives tomorrow's 09:59 and does not. Devices whose DEV_MANAGE is not 1 are
                // skipped, and polls run one by one on the timer thread.
                if (Convert.ToInt32(device[AccountInfoDBConstant.DEV_MANAGE]) == 1 && record.Enable && record.NextDue(from) <= to)
                    AccountPolling.RefreshDeviceImmediate((string)device[AccountInfoDBConstant.DEVICE_ID], AccountPolling.AccountPollingProperties.All);
            }
        }

        /// <summary>The device's own record, else a new one for it with the default's values.</summary>
        public AccountPollingRecord GetAccountPollingRecord(string deviceId)
        {
            AccountPollingRecord record;
            // Only the device's own row is queried.
            if (ReadRecords(deviceId).TryGetValue(deviceId, out record))
                return record;
            AccountPollingRecord defaultRecord = GetDefaulAccountPollingRecord();
            // The copy is not stored; it carries the device id, so passing it to
            // SetAccountPollingRecord saves it as the device's own record.
            return new AccountPollingRecord(deviceId)
            {
                Enable = defaultRecord.Enable, Mode = defaultRecord.Mode, MonthDay = defaultRecord.MonthDay,
                Weekday = defaultRecord.Weekday, Time = defaultRecord.Time, WarningLevel = defaultRecord.WarningLevel
            };
        }

        public void SetAccountPollingRecord(AccountPollingRecord record)
        {
            // Replaces whatever row the device had.
            Write(record.DeviceID, record);
        }

        public AccountPollingRecord GetDefaulAccountPollingRecord()
        {
            AccountPollingRecord record;
            // With no stored default, a new record applies: enabled, daily at midnight, month day
            // 1, weekday Sunday, warning level Level2 (share 0.8).
            return ReadRecords(DefaultDeviceId).TryGetValue(DefaultDeviceId, out record) ? record : new AccountPollingRecord();
        }

        public void SetDefaulAccountPollingRecord(AccountPollingRecord record)
        {
            Write(DefaultDeviceId, record);
        }

        /// <summary>The stored records by device id: the one device's, or all.</summary>
        static Dictionary<string, AccountPollingRecord> ReadRecords(string deviceId)
        {
            Dictionary<string, AccountPollingRecord> records = new Dictionary<string, AccountPollingRecord>();
            using (DbConnection connection = DbControllerFactory.GetDbController().CreateConnection())
            {
                connection.Open();
                // With no device id the WHERE clause is left out, and Command binds no parameter
                // since the SQL lacks @DEVICE_ID.
                DbCommand command = Command(connection, "SELECT DEVICE_ID, ENABLE, MODE, MONTH_DAY, WEEK_DAY, \"TIME\", WARNING_LEVEL FROM ACC_POLLING_ENTRY"
                    + (deviceId == null ? "" : " WHERE DEVICE_ID = @DEVICE_ID"), deviceId);
                using (DbDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        records[reader.GetString(0)] = new AccountPollingRecord(reader.GetString(0) == DefaultDeviceId ? null : reader.GetString(0))
                        {
                            Enable = reader.GetInt32(1) == 1, Mode = (AccountPollingRecord.AccountPollingMode)reader.GetInt32(2), MonthDay = reader.GetInt32(3),
                            Weekday = (AccountPollingRecord.Weekdays)reader.GetInt32(4), Time = reader.GetDateTime(5),
                            WarningLevel = (AccountPollingRecord.WarningLevels)reader.GetInt32(6)
                        };
            }
            return records;
        }

        static void Write(string deviceId, AccountPollingRecord record)
        {
            using (DbConnection connection = DbControllerFactory.GetDbController().CreateConnection())
            {
                connection.Open();
                // Delete and insert share a transaction, so each write leaves a single row with
                // SCHEDULE_INDEX 0, and an insert that throws leaves the delete uncommitted.
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    Command(connection, "DELETE FROM ACC_POLLING_ENTRY WHERE DEVICE_ID = @DEVICE_ID", deviceId, transaction).ExecuteNonQuery();
                    Command(connection, "INSERT INTO ACC_POLLING_ENTRY (DEVICE_ID, SCHEDULE_INDEX, ENABLE, MODE, MONTH_DAY, WEEK_DAY, \"TIME\", WARNING_LEVEL) "
                        + "VALUES (@DEVICE_ID, 0, @ENABLE, @MODE, @MONTH_DAY, @WEEK_DAY, @TIME, @WARNING_LEVEL)", deviceId, transaction,
                        record.Enable ? 1 : 0, (int)record.Mode, record.MonthDay, (int)record.Weekday, record.Time, (int)record.WarningLevel).ExecuteNonQuery();
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Order matters: Command pairs these names with its device id and values by position.
        /// </summary>
        static readonly string[] parameters = { "@DEVICE_ID", "@ENABLE", "@MODE", "@MONTH_DAY", "@WEEK_DAY", "@TIME", "@WARNING_LEVEL" };

        static DbCommand Command(DbConnection connection, string sql, string deviceId, DbTransaction transaction = null, params object[] values)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = transaction;
            List<object> all = new List<object> { deviceId };
            all.AddRange(values);
            // Binding stops at the first name the SQL lacks or when values run out: the DELETE
            // binds only @DEVICE_ID, the INSERT all seven, and the unfiltered SELECT none.
            for (int i = 0; i < all.Count && sql.Contains(parameters[i]); i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = parameters[i];
                parameter.Value = all[i];
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
