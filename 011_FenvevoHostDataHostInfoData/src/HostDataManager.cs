/*
 * Keeps host, driver, queue and excluded-host records in one shared data set, copies them into
 * value objects for callers, and writes one host's reported state back to the database. Lookups
 * filter the rows already held in the data set's tables while a connection from the controller
 * factory is attached to the matching adapter's select command. Writes mark rows as added, changed
 * or deleted, push them through the adapters inside one transaction, and then accept or reject the
 * in-memory changes to match the outcome. Each lookup and write method locks the data set, because
 * the adapter commands get their connection and transaction assigned anew on every call. Writes
 * that changed rows raise named events through the event manager.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;

using log4net;

using Fenvevo.Core.Services.DbController;
using Fenvevo.Core.Services.Messaging;

namespace Fenvevo.Host.Data.HostInfoData
{
    /// <summary>
    /// Used mainly through the shared Instance. The constructor is public, so other managers can
    /// exist, and each one owns its own data set and lock.
    /// </summary>
    public class HostDataManager
    {
        #region EVENTS
        /// <summary>
        /// Event names raised after writes. SetHost raises the host, driver and queue events.
        /// DeleteHost raises those three when a host row was removed, and the excluded-host event
        /// when an exclusion was added. DeleteExcludedHost raises only the excluded-host event.
        /// </summary>
        public const string EVENT_HOST_UPDATE_HOST = "HOST_UPDATE_HOST";
        public const string EVENT_HOST_UPDATE_DRIVER = "HOST_UPDATE_DRIVER";
        public const string EVENT_HOST_UPDATE_QUEUE = "HOST_UPDATE_QUEUE";
        public const string EVENT_HOST_UPDATE_EXCLUDED_HOST = "HOST_UPDATE_EXCLUDED_HOST";
        #endregion

        /// <summary>
        /// Created on the first read of Instance and returned unchanged on every later read.
        /// </summary>
        private static HostDataManager instance;

        /// <summary>
        /// Counter appended to generated queue ids. It is static, so every manager shares it, and
        /// only CreateQueueId increments it; that happens under the lock of whichever instance is
        /// calling.
        /// </summary>
        private static long autoIncreNum = 0;

        public static HostDataManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new HostDataManager();
                return instance;
            }
        }

        #region FIELDS

        /// <summary>
        /// Holds the tables and their adapters. It is also the lock object that every lookup and
        /// write in this class synchronises on.
        /// </summary>
        private HostInfoDataSet hostDataSet;
        /// <summary>
        /// Constructed with the same data set instance held in hostDataSet, and exposed through
        /// HostDataSource and the Refresh methods.
        /// </summary>
        private HostInfoDataSource hostDataSource;
        #endregion

        private ILog logger = LogManager.GetLogger("fenvevo.log");

        #region CONSTRUCTORS
        /// <summary>
        /// Builds a fresh data set and a data source bound to it. No connection is opened here;
        /// each method below creates its own connection.
        /// </summary>
        public HostDataManager()
        {
            hostDataSet = new HostInfoDataSet();
            hostDataSource = new HostInfoDataSource(hostDataSet);
        }

        #endregion

        #region PROPERTIES

        public HostInfoDataSource HostDataSource
        {
            get { return hostDataSource; }
        }

        /// <summary>
        /// Passes the argument through unchanged. These refresh calls do not take the data set
        /// lock.
        /// </summary>
        public void RefreshHostData(string s)
        {
            hostDataSource.RefreshHostData(s);
        }

        public void RefreshDriverData()
        {
            hostDataSource.RefreshDriverData();
        }

        public void RefreshQueueData()
        {
            hostDataSource.RefreshQueueData();
        }

        /// <summary>
        /// check if the host has been exluded
        /// </summary>
        /// <param name="hostName">host name of the machine</param>
        /// <returns>1.true if the host is set to be excluded or the check failed; 2.otherwise, don't exclude it</returns>
        public bool IsHostExcluded(string hostName)
        {
            // The filter runs over the rows already held in the excluded-host table. The
            // connection is only attached to the adapter's select command for the length of the
            // call.
            DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
            lock (hostDataSet)
            {
                hostDataSet.ExcludedHostAdapter.SelectCommand.Connection = con;
                DataRow[] selectRows;
                try
                {
                    con.Open();
                    // AddEscape doubles single quotes so that a name containing one stays a single
                    // quoted literal in the filter expression.
                    selectRows = hostDataSet.ExcludedHostTable.Select(string.Format("HOST_NAME = '{0}'", AddEscape(hostName)));
                    return selectRows.Length > 0;
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Detaching before closing leaves the shared command with no connection, ready
                    // for the next caller to bind its own.
                    hostDataSet.ExcludedHostAdapter.SelectCommand.Connection = null;
                    con.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns one DriverValue per driver row of the host, with HostName taken from the
        /// argument rather than from the row. If any exception occurs, the list keeps only the rows
        /// converted before it, which may be none.
        /// </summary>
        public List<DriverValue> GetDriversByHost(string hostName)
        {
            lock (hostDataSet)
            {
                List<DriverValue> driverList = new List<DriverValue>();
                DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
                hostDataSet.DriverAdapter.SelectCommand.Connection = con;
                try
                {
                    con.Open();
                    DataRow[] rows = hostDataSet.DriverTable.Select(string.Format("HOST_NAME = '{0}'", AddEscape(hostName)));
                    if (rows.Length > 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            DriverValue driverValue = new DriverValue();
                            driverValue.HostName = hostName;
                            driverValue.DriverName = row["DRIVER_NAME"].ToString();
                            driverValue.DriverVersion = row["DRIVER_VERSION"].ToString();
                            // A CATEGORY value that is not an integer string throws here, and the
                            // catch ends the loop.
                            driverValue.Category = int.Parse(row["CATEGORY"].ToString());

                            driverList.Add(driverValue);
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    hostDataSet.DriverAdapter.SelectCommand.Connection = null;
                    con.Close();
                }
                return driverList;
            }
        }

        /// <summary>
        /// Returns one QueueValue per queue row of the host, with HostName taken from the argument.
        /// If any exception occurs, the list keeps only the rows converted before it.
        /// </summary>
        public List<QueueValue> GetQueuesByHost(string hostName)
        {
            lock (hostDataSet)
            {
                List<QueueValue> queueList = new List<QueueValue>();
                DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
                hostDataSet.QueueAdapter.SelectCommand.Connection = con;
                try
                {
                    con.Open();
                    DataRow[] rows = hostDataSet.QueueTable.Select(string.Format("HOST_NAME = '{0}'", AddEscape(hostName)));
                    if (rows.Length > 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            QueueValue queueValue = new QueueValue();
                            queueValue.QueueId = row["QUEUE_ID"].ToString();
                            queueValue.HostName = hostName;
                            queueValue.QueueName = row["QUEUE_NAME"].ToString();
                            queueValue.DriverName = row["DRIVER_NAME"].ToString();
                            queueValue.ShareName = row["SHARE_NAME"].ToString();
                            // A PLUGIN value that is not an integer string throws here and stops
                            // the conversion at this row.
                            queueValue.Plugin = int.Parse(row["PLUGIN"].ToString());

                            queueList.Add(queueValue);
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    hostDataSet.QueueAdapter.SelectCommand.Connection = null;
                    con.Close();
                }

                return queueList;
            }
        }

        /// <summary>
        /// Copies every host row into a HostValue, with all fields taken from the row itself.
        /// MEMORY must hold an integer string, or copying stops at that row and the rows gathered
        /// so far are returned.
        /// </summary>
        public List<HostValue> GetAllHosts()
        {
            lock (hostDataSet)
            {
                DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
                List<HostValue> hostList = new List<HostValue>();

                hostDataSet.HostAdapter.SelectCommand.Connection = con;
                try
                {
                    con.Open();
                    // Select with no filter returns every row currently held in the host table.
                    DataRow[] hostRows = hostDataSet.HostTable.Select();
                    foreach (DataRow hostRow in hostRows)
                    {
                        HostValue hostValue = new HostValue();
                        hostValue.HostName = hostRow["HOST_NAME"].ToString();
                        hostValue.IpAddress = hostRow["IP_ADDRESS"].ToString();
                        hostValue.IpAddressForSort = hostRow["IP_ADDRESS_FOR_SORT"].ToString();
                        hostValue.OsInfo = hostRow["OS_INFO"].ToString();
                        hostValue.BitType = hostRow["BIT_TYPE"].ToString();
                        hostValue.MacAddress = hostRow["MAC_ADDRESS"].ToString();
                        hostValue.Status = hostRow["STATUS"].ToString();
                        hostValue.Memory = int.Parse(hostRow["MEMORY"].ToString());
                        hostList.Add(hostValue);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    hostDataSet.HostAdapter.SelectCommand.Connection = null;
                    con.Close();
                }
                return hostList;
            }
        }

        /// <summary>
        /// Returns a value built from the first row matching the name. It returns null when no row
        /// matches or when the lookup throws. HostName is the argument exactly as passed.
        /// </summary>
        public HostValue GetHostById(string hostName)
        {
            DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
            lock (hostDataSet)
            {
                hostDataSet.HostAdapter.SelectCommand.Connection = con;
                try
                {
                    con.Open();
                    DataRow[] rows = hostDataSet.HostTable.Select(string.Format("HOST_NAME = '{0}'", AddEscape(hostName)));
                    if (rows.Length > 0)
                    {
                        HostValue hostValue = new HostValue();
                        hostValue.HostName = hostName;
                        hostValue.IpAddress = rows[0]["IP_ADDRESS"].ToString();
                        hostValue.IpAddressForSort = rows[0]["IP_ADDRESS_FOR_SORT"].ToString();
                        hostValue.OsInfo = rows[0]["OS_INFO"].ToString();
                        hostValue.BitType = rows[0]["BIT_TYPE"].ToString();
                        hostValue.MacAddress = rows[0]["MAC_ADDRESS"].ToString();
                        hostValue.Status = rows[0]["STATUS"].ToString();
                        hostValue.Memory = int.Parse(rows[0]["MEMORY"].ToString());
                        return hostValue;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    hostDataSet.HostAdapter.SelectCommand.Connection = null;
                    con.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on driver name and host name together, because driver rows are stored per host.
        /// It returns null when no row matches or on failure.
        /// </summary>
        public DriverValue GetDriverById(string driverName, string hostName)
        {
            DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
            lock (hostDataSet)
            {
                hostDataSet.DriverAdapter.SelectCommand.Connection = con;
                try
                {
                    con.Open();
                    DataRow[] rows = hostDataSet.DriverTable.Select(string.Format("DRIVER_NAME = '{0}' AND HOST_NAME = '{1}'",
                        AddEscape(driverName), AddEscape(hostName)));
                    if (rows.Length > 0)
                    {
                        DriverValue driverValue = new DriverValue();
                        driverValue.HostName = hostName;
                        driverValue.DriverName = driverName;
                        driverValue.DriverVersion = rows[0]["DRIVER_VERSION"].ToString();
                        driverValue.Category = int.Parse(rows[0]["CATEGORY"].ToString());
                        return driverValue;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    hostDataSet.DriverAdapter.SelectCommand.Connection = null;
                    con.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on queue name and host name together. QueueId comes from the stored row, and the
        /// two names come from the arguments. It returns null when no row matches or on failure.
        /// </summary>
        public QueueValue GetQueueById(string queueName, string hostName)
        {
            DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
            lock (hostDataSet)
            {
                hostDataSet.QueueAdapter.SelectCommand.Connection = con;
                try
                {
                    con.Open();
                    DataRow[] rows = hostDataSet.QueueTable.Select(string.Format("QUEUE_NAME = '{0}' AND HOST_NAME = '{1}'",
                        AddEscape(queueName), AddEscape(hostName)));
                    if (rows.Length > 0)
                    {
                        QueueValue queueValue = new QueueValue();
                        queueValue.QueueId = rows[0]["QUEUE_ID"].ToString();
                        queueValue.HostName = hostName;
                        queueValue.QueueName = queueName;
                        queueValue.DriverName = rows[0]["DRIVER_NAME"].ToString();
                        queueValue.ShareName = rows[0]["SHARE_NAME"].ToString();
                        queueValue.Plugin = int.Parse(rows[0]["PLUGIN"].ToString());
                        return queueValue;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    hostDataSet.QueueAdapter.SelectCommand.Connection = null;
                    con.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Same mapping as GetDriversByHost, but over all driver rows, so HostName comes from each
        /// row.
        /// </summary>
        public List<DriverValue> GetAllDrivers()
        {
            lock (hostDataSet)
            {
                List<DriverValue> driverList = new List<DriverValue>();
                DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
                hostDataSet.DriverAdapter.SelectCommand.Connection = con;
                try
                {
                    con.Open();
                    DataRow[] rows = hostDataSet.DriverTable.Select();
                    if (rows.Length > 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            DriverValue driverValue = new DriverValue();
                            driverValue.HostName = row["HOST_NAME"].ToString();
                            driverValue.DriverName = row["DRIVER_NAME"].ToString();
                            driverValue.DriverVersion = row["DRIVER_VERSION"].ToString();
                            driverValue.Category = int.Parse(row["CATEGORY"].ToString());

                            driverList.Add(driverValue);
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    hostDataSet.DriverAdapter.SelectCommand.Connection = null;
                    con.Close();
                }
                return driverList;
            }
        }

        /// <summary>
        /// Same mapping as GetQueuesByHost, but over all queue rows, so HostName comes from each
        /// row.
        /// </summary>
        public List<QueueValue> GetAllQueues()
        {
            lock (hostDataSet)
            {
                List<QueueValue> queueList = new List<QueueValue>();
                DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
                hostDataSet.QueueAdapter.SelectCommand.Connection = con;
                try
                {
                    con.Open();
                    DataRow[] rows = hostDataSet.QueueTable.Select();
                    if (rows.Length > 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            QueueValue queueValue = new QueueValue();
                            queueValue.QueueId = row["QUEUE_ID"].ToString();
                            queueValue.HostName = row["HOST_NAME"].ToString();
                            queueValue.DriverName = row["DRIVER_NAME"].ToString();
                            queueValue.QueueName = row["QUEUE_NAME"].ToString();
                            queueValue.ShareName = row["SHARE_NAME"].ToString();
                            queueValue.Plugin = int.Parse(row["PLUGIN"].ToString());

                            queueList.Add(queueValue);
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    hostDataSet.QueueAdapter.SelectCommand.Connection = null;
                    con.Close();
                }
                return queueList;
            }
        }

        /// <summary>
        /// Brings one host's stored row, driver rows and queue rows in line with the values passed
        /// in. Both lists must be non-null: the helper methods iterate over them, and a null list
        /// throws inside the try, which rolls back the whole write. A null hostValue throws before
        /// any lock is taken.
        /// </summary>
        public void SetHost(HostValue hostValue, List<DriverValue> driverList, List<QueueValue> queueList)
        {
            logger.Debug("HostDataManager.SetHost() start to set host: " + hostValue.HostName);
            logger.Debug("HostDataManager.SetHost() is [driverList] NULL = " + (driverList == null));
            logger.Debug("HostDataManager.SetHost() is [queueList] NULL = " + (queueList == null));
            // Excluded hosts are skipped entirely. IsHostExcluded also answers true when its own
            // check fails, so a failed check skips the update as well.
            if (IsHostExcluded(hostValue.HostName))
                return;

            DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
            logger.Debug("HostDataManager.SetHost() is [con] NULL = " + (con == null));
            bool isUpdateHost = false;
            bool isUpdateDriver = false;
            bool isUpdateQueue = false;
            // All twelve adapter commands are bound to the same connection, so the host, driver
            // and queue updates below can share one transaction.
            lock (hostDataSet)
            {
                hostDataSet.HostAdapter.SelectCommand.Connection = con;
                hostDataSet.HostAdapter.InsertCommand.Connection = con;
                hostDataSet.HostAdapter.UpdateCommand.Connection = con;
                hostDataSet.HostAdapter.DeleteCommand.Connection = con;

                hostDataSet.QueueAdapter.SelectCommand.Connection = con;
                hostDataSet.QueueAdapter.InsertCommand.Connection = con;
                hostDataSet.QueueAdapter.UpdateCommand.Connection = con;
                hostDataSet.QueueAdapter.DeleteCommand.Connection = con;

                hostDataSet.DriverAdapter.SelectCommand.Connection = con;
                hostDataSet.DriverAdapter.InsertCommand.Connection = con;
                hostDataSet.DriverAdapter.UpdateCommand.Connection = con;
                hostDataSet.DriverAdapter.DeleteCommand.Connection = con;

                DbTransaction transaction = null;
                try
                {
                    logger.Debug("HostDataManager.SetHost() openning connection...  ");
                    con.Open();
                    logger.Debug("HostDataManager.SetHost() BeginTransaction...  ");
                    transaction = con.BeginTransaction();
                    logger.Debug("HostDataManager.SetHost() is [transaction] NULL = " + (transaction == null));
                    // Each command carries the transaction, so the three Update calls below commit
                    // or roll back as one unit.
                    hostDataSet.HostAdapter.SelectCommand.Transaction = transaction;
                    hostDataSet.HostAdapter.InsertCommand.Transaction = transaction;
                    hostDataSet.HostAdapter.UpdateCommand.Transaction = transaction;
                    hostDataSet.HostAdapter.DeleteCommand.Transaction = transaction;

                    hostDataSet.QueueAdapter.SelectCommand.Transaction = transaction;
                    hostDataSet.QueueAdapter.InsertCommand.Transaction = transaction;
                    hostDataSet.QueueAdapter.UpdateCommand.Transaction = transaction;
                    hostDataSet.QueueAdapter.DeleteCommand.Transaction = transaction;

                    hostDataSet.DriverAdapter.SelectCommand.Transaction = transaction;
                    hostDataSet.DriverAdapter.InsertCommand.Transaction = transaction;
                    hostDataSet.DriverAdapter.UpdateCommand.Transaction = transaction;
                    hostDataSet.DriverAdapter.DeleteCommand.Transaction = transaction;

                    // The order is the host row first, then drivers, then queues. Each Update runs
                    // only when its helper reported a change.
                    isUpdateHost = SetHostRow(hostValue);
                    if (isUpdateHost) hostDataSet.HostAdapter.Update(hostDataSet.HostTable);

                    isUpdateDriver = SetDriverRows(hostValue.HostName, driverList);
                    if (isUpdateDriver) hostDataSet.DriverAdapter.Update(hostDataSet.DriverTable);

                    isUpdateQueue = SetQueueRows(hostValue.HostName, queueList);
                    // The queue table is pushed when either drivers or queues changed.
                    if (isUpdateDriver || isUpdateQueue) 
                        hostDataSet.QueueAdapter.Update(hostDataSet.QueueTable);
                    logger.Debug("HostDataManager.SetHost() transaction.Commit... ");
                    transaction.Commit();
                    // AcceptChanges after the commit turns added and modified rows into unchanged
                    // ones and drops deleted rows. The next SetHost therefore compares against
                    // what was just stored.
                    hostDataSet.HostDataSet.AcceptChanges();
                }
                catch (Exception e)
                {
                    logger.Error("HostDataManager.SetHost() failed to set host...", e);
                    if (transaction != null)
                        transaction.Rollback();
                    // RejectChanges returns every table to its last accepted state, undoing the
                    // rows this call added, changed or marked deleted.
                    hostDataSet.HostDataSet.RejectChanges();
                }
                finally
                {
                    // On every path, connections are detached and transactions cleared, so the
                    // shared commands carry nothing into the next call.
                    hostDataSet.HostAdapter.SelectCommand.Connection = null;
                    hostDataSet.HostAdapter.InsertCommand.Connection = null;
                    hostDataSet.HostAdapter.UpdateCommand.Connection = null;
                    hostDataSet.HostAdapter.DeleteCommand.Connection = null;

                    hostDataSet.QueueAdapter.SelectCommand.Connection = null;
                    hostDataSet.QueueAdapter.InsertCommand.Connection = null;
                    hostDataSet.QueueAdapter.UpdateCommand.Connection = null;
                    hostDataSet.QueueAdapter.DeleteCommand.Connection = null;

                    hostDataSet.DriverAdapter.SelectCommand.Connection = null;
                    hostDataSet.DriverAdapter.InsertCommand.Connection = null;
                    hostDataSet.DriverAdapter.UpdateCommand.Connection = null;
                    hostDataSet.DriverAdapter.DeleteCommand.Connection = null;
                    if (con != null)
                        con.Close();

                    hostDataSet.HostAdapter.SelectCommand.Transaction = null;
                    hostDataSet.HostAdapter.InsertCommand.Transaction = null;
                    hostDataSet.HostAdapter.UpdateCommand.Transaction = null;
                    hostDataSet.HostAdapter.DeleteCommand.Transaction = null;

                    hostDataSet.QueueAdapter.SelectCommand.Transaction = null;
                    hostDataSet.QueueAdapter.InsertCommand.Transaction = null;
                    hostDataSet.QueueAdapter.UpdateCommand.Transaction = null;
                    hostDataSet.QueueAdapter.DeleteCommand.Transaction = null;

                    hostDataSet.DriverAdapter.SelectCommand.Transaction = null;
                    hostDataSet.DriverAdapter.InsertCommand.Transaction = null;
                    hostDataSet.DriverAdapter.UpdateCommand.Transaction = null;
                    hostDataSet.DriverAdapter.DeleteCommand.Transaction = null;
                }
            }

            // Events are raised after the lock is released, and a failure while firing them is
            // logged and not rethrown. Queue listeners are also notified when only drivers
            // changed, which matches the queue table push above.
            try
            {
                if (isUpdateHost)
                    EventManagerFactory.GetEventManager().FireAsynchronizedEvent(EVENT_HOST_UPDATE_HOST, this, new GlobalEventArgs(EVENT_HOST_UPDATE_HOST));
                if (isUpdateQueue || isUpdateDriver)
                    EventManagerFactory.GetEventManager().FireAsynchronizedEvent(EVENT_HOST_UPDATE_QUEUE, this, new GlobalEventArgs(EVENT_HOST_UPDATE_QUEUE));
                if (isUpdateDriver)
                    EventManagerFactory.GetEventManager().FireAsynchronizedEvent(EVENT_HOST_UPDATE_DRIVER, this, new GlobalEventArgs(EVENT_HOST_UPDATE_DRIVER));
            }
            catch (Exception e)
            {
                logger.Error("HostDataManager.SetHost() failed to fire events", e);
            }
            logger.Debug("HostDataManager.SetHost() ended.");
        }

        /// <summary>
        /// Adds a host row when no row has this name, or rewrites the first match when any compared
        /// field differs; it returns true in both cases. It returns false when every compared field
        /// already matches. IP_ADDRESS is stored through GetUniformedIp and IP_ADDRESS_FOR_SORT
        /// through GetUniformedIpAddress; the sort key is never compared.
        /// </summary>
        private bool SetHostRow(HostValue hostValue)
        {
            DataRow[] hostRows = hostDataSet.HostTable.Select(string.Format("HOST_NAME = '{0}'", AddEscape(hostValue.HostName)));
            if (hostRows.Length < 1)
            {
                DataRow hostRow = hostDataSet.HostTable.NewRow();
                hostRow["HOST_NAME"] = hostValue.HostName;
                hostRow["IP_ADDRESS"] = GetUniformedIp(hostValue.IpAddress);
                hostRow["IP_ADDRESS_FOR_SORT"] = GetUniformedIpAddress(hostValue.IpAddress);
                hostRow["OS_INFO"] = hostValue.OsInfo;
                hostRow["BIT_TYPE"] = hostValue.BitType;
                hostRow["MAC_ADDRESS"] = hostValue.MacAddress;
                hostRow["STATUS"] = hostValue.Status;
                hostRow["MEMORY"] = hostValue.Memory;

                hostDataSet.HostTable.Rows.Add(hostRow);
                return true;
            }
            else
            {
                // Each check calls Equals on the incoming value with the boxed column value. A
                // null incoming string throws, a DBNull column never matches, and MEMORY matches
                // only when the column holds an int of the same value.
                bool propertiesEquals = hostValue.IpAddress.Equals(hostRows[0]["IP_ADDRESS"])
                    && hostValue.OsInfo.Equals(hostRows[0]["OS_INFO"])
                    && hostValue.BitType.Equals(hostRows[0]["BIT_TYPE"])
                    && hostValue.MacAddress.Equals(hostRows[0]["MAC_ADDRESS"])
                    && hostValue.Status.Equals(hostRows[0]["STATUS"])
                    && hostValue.Memory.Equals(hostRows[0]["MEMORY"]);

                if (!propertiesEquals)
                {
                    hostRows[0]["IP_ADDRESS"] = GetUniformedIp(hostValue.IpAddress);
                    hostRows[0]["IP_ADDRESS_FOR_SORT"] = GetUniformedIpAddress(hostValue.IpAddress);
                    hostRows[0]["OS_INFO"] = hostValue.OsInfo;
                    hostRows[0]["BIT_TYPE"] = hostValue.BitType;
                    hostRows[0]["MAC_ADDRESS"] = hostValue.MacAddress;
                    hostRows[0]["STATUS"] = hostValue.Status;
                    hostRows[0]["MEMORY"] = hostValue.Memory;
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// The first pass updates or adds one row per incoming queue. The second pass deletes this
        /// host's existing rows whose name is not in the list. Existing rows are selected before
        /// the first pass, so rows added there can never be deleted here. Returns true if any row
        /// was added, changed or deleted.
        /// </summary>
        private bool SetQueueRows(string hostName, List<QueueValue> queueList)
        {
            DataRow[] queueRows = hostDataSet.QueueTable.Select(string.Format("HOST_NAME = '{0}'", AddEscape(hostName)));

            bool isUpdate = false;
            foreach (QueueValue queueValue in queueList)
            {
                // SetQueueRow also returns true when it changed an existing row, not only when it
                // added one.
                bool isNewQueue = SetQueueRow(queueRows, queueValue);
                if (isNewQueue)
                    isUpdate = true;
            }

            foreach (DataRow row in queueRows)
            {
                bool exists = ContainsQueueName(row["QUEUE_NAME"].ToString(), queueList);
                if (!exists)
                {
                    // For a row that was already accepted, Delete only marks it. The adapter
                    // issues the delete on Update, and AcceptChanges then removes the row from the
                    // table.
                    row.Delete();
                    isUpdate = true;
                }
            }

            return isUpdate;
        }

        /// <summary>
        /// Linear scan using string.Equals, which is ordinal, so names that differ only in case
        /// count as different queues.
        /// </summary>
        private bool ContainsQueueName(string queueName, List<QueueValue> queueList)
        {
            foreach (QueueValue queueValue in queueList)
            {
                if (queueName.Equals(queueValue.QueueName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Looks for the first row with the same queue name. If its driver, share or plugin
        /// differs, all three are overwritten and true is returned; if they all match, it returns
        /// false. With no match, it adds a row with a newly generated QUEUE_ID and returns true.
        /// Example: incoming queue P with plugin 2 against stored P with plugin 1 rewrites the row
        /// and returns true.
        /// </summary>
        private bool SetQueueRow(DataRow[] rows, QueueValue queueValue)
        {
            bool found = false;

            foreach (DataRow row in rows)
            {
                if (row["QUEUE_NAME"].Equals(queueValue.QueueName))
                {
                    if (!(row["DRIVER_NAME"].Equals(queueValue.DriverName)
                        && row["SHARE_NAME"].Equals(queueValue.ShareName)
                        && row["PLUGIN"].Equals(queueValue.Plugin)))
                    {
                        row["DRIVER_NAME"] = queueValue.DriverName;
                        row["SHARE_NAME"] = queueValue.ShareName;
                        row["PLUGIN"] = queueValue.Plugin;
                        return true;
                    }

                    found = true;
                    break;
                }
            }

            if (!found)
            {
                DataRow row = hostDataSet.QueueTable.NewRow();
                row["QUEUE_ID"] = CreateQueueId(queueValue);
                row["QUEUE_NAME"] = queueValue.QueueName;
                row["DRIVER_NAME"] = queueValue.DriverName;
                // HOST_NAME is taken from the queue value, not from the host name that
                // SetQueueRows filtered on.
                row["HOST_NAME"] = queueValue.HostName;
                row["SHARE_NAME"] = queueValue.ShareName;
                row["PLUGIN"] = queueValue.Plugin;
                hostDataSet.QueueTable.Rows.Add(row);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same two-pass scheme as SetQueueRows, keyed on driver name. Driver rows added in the
        /// first pass are not in driverRows, so the delete pass never touches them.
        /// </summary>
        private bool SetDriverRows(string hostName, List<DriverValue> driverList)
        {
            DataRow[] driverRows = hostDataSet.DriverTable.Select(string.Format("HOST_NAME = '{0}'", AddEscape(hostName)));

            bool isUpdate = false;
            foreach (DriverValue driverValue in driverList)
            {
                bool isNewDriver = SetDriverRow(driverRows, driverValue);
                if (isNewDriver)
                    isUpdate = true;
            }

            foreach (DataRow row in driverRows)
            {
                bool exists = ContainsDriverName(row["DRIVER_NAME"].ToString(), driverList);
                if (!exists)
                {
                    row.Delete();
                    isUpdate = true;
                }
            }

            return isUpdate;
        }

        /// <summary>
        /// Ordinal name comparison over the incoming list. A row is deleted when no incoming driver
        /// has its exact name.
        /// </summary>
        private bool ContainsDriverName(string driverName, List<DriverValue> driverList)
        {
            foreach (DriverValue driverValue in driverList)
            {
                if (driverName.Equals(driverValue.DriverName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only DRIVER_VERSION decides whether an existing row changes, and CATEGORY is rewritten
        /// together with it. Example: stored version 1.0 with category 3 against incoming 1.0 with
        /// category 4 returns false, and the row keeps category 3.
        /// </summary>
        private bool SetDriverRow(DataRow[] rows, DriverValue driverValue)
        {
            bool found = false;
            foreach (DataRow row in rows)
            {
                if (row["DRIVER_NAME"].Equals(driverValue.DriverName))
                {
                    if (!row["DRIVER_VERSION"].Equals(driverValue.DriverVersion))
                    {
                        row["DRIVER_VERSION"] = driverValue.DriverVersion;
                        row["CATEGORY"] = driverValue.Category;
                        return true;
                    }

                    found = true;
                    break;
                }
            }

            if (!found)
            {
                DataRow row = hostDataSet.DriverTable.NewRow();
                row["DRIVER_NAME"] = driverValue.DriverName;
                row["HOST_NAME"] = driverValue.HostName;
                row["DRIVER_VERSION"] = driverValue.DriverVersion;
                row["CATEGORY"] = driverValue.Category;
                hostDataSet.DriverTable.Rows.Add(row);
                return true;
            }

            return false;
        }

        /// <summary>
        /// In one transaction, removes the host's row and records the host as excluded. Later
        /// SetHost calls for that name are then ignored until DeleteExcludedHost removes the
        /// record. Only the commands these steps use are bound: select and delete for hosts, queues
        /// and drivers, and select and insert for exclusions.
        /// </summary>
        public void DeleteHost(HostValue hostValue)
        {
            DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
            lock (hostDataSet)
            {
                hostDataSet.HostAdapter.SelectCommand.Connection = con;
                hostDataSet.HostAdapter.DeleteCommand.Connection = con;

                hostDataSet.QueueAdapter.SelectCommand.Connection = con;
                hostDataSet.QueueAdapter.DeleteCommand.Connection = con;

                hostDataSet.DriverAdapter.SelectCommand.Connection = con;
                hostDataSet.DriverAdapter.DeleteCommand.Connection = con;

                hostDataSet.ExcludedHostAdapter.SelectCommand.Connection = con;
                hostDataSet.ExcludedHostAdapter.InsertCommand.Connection = con;

                DbTransaction transaction = null;
                try
                {
                    con.Open();
                    transaction = con.BeginTransaction();
                    hostDataSet.HostAdapter.SelectCommand.Transaction = transaction;
                    hostDataSet.HostAdapter.DeleteCommand.Transaction = transaction;

                    hostDataSet.QueueAdapter.SelectCommand.Transaction = transaction;
                    hostDataSet.QueueAdapter.DeleteCommand.Transaction = transaction;

                    hostDataSet.DriverAdapter.SelectCommand.Transaction = transaction;
                    hostDataSet.DriverAdapter.DeleteCommand.Transaction = transaction;

                    hostDataSet.ExcludedHostAdapter.SelectCommand.Transaction = transaction;
                    hostDataSet.ExcludedHostAdapter.InsertCommand.Transaction = transaction;

                    // Only the host row is marked deleted here, but the queue and driver tables
                    // are also pushed in the same transaction.
                    bool isUpdateHost = DeleteHostRow(hostValue.HostName);
                    if (isUpdateHost)
                    {
                        hostDataSet.HostAdapter.Update(hostDataSet.HostTable);
                        hostDataSet.QueueAdapter.Update(hostDataSet.QueueTable);
                        hostDataSet.DriverAdapter.Update(hostDataSet.DriverTable);
                    }

                    // The exclusion record is added even when no host row existed, unless the name
                    // is already excluded.
                    bool isUpdateExclude = AddExcludedHostRow(hostValue);
                    if (isUpdateExclude)
                        hostDataSet.ExcludedHostAdapter.Update(hostDataSet.ExcludedHostTable);

                    transaction.Commit();
                    hostDataSet.HostDataSet.AcceptChanges();

                    // These events fire inside the lock and after the commit, unlike those in
                    // SetHost.
                    if (isUpdateHost)
                    {
                        EventManagerFactory.GetEventManager().FireAsynchronizedEvent(EVENT_HOST_UPDATE_HOST, this, new GlobalEventArgs(EVENT_HOST_UPDATE_HOST));
                        EventManagerFactory.GetEventManager().FireAsynchronizedEvent(EVENT_HOST_UPDATE_QUEUE, this, new GlobalEventArgs(EVENT_HOST_UPDATE_QUEUE));
                        EventManagerFactory.GetEventManager().FireAsynchronizedEvent(EVENT_HOST_UPDATE_DRIVER, this, new GlobalEventArgs(EVENT_HOST_UPDATE_DRIVER));
                    }
                    if (isUpdateExclude)
                    {
                        EventManagerFactory.GetEventManager().FireAsynchronizedEvent(EVENT_HOST_UPDATE_EXCLUDED_HOST, this, new GlobalEventArgs(EVENT_HOST_UPDATE_EXCLUDED_HOST));
                    }                    
                }
                catch (Exception)
                {
                    if (transaction != null)
                        transaction.Rollback();
                    // RejectChanges drops the marked host deletion and any new exclusion row from
                    // memory, so the tables again match the last accepted state.
                    hostDataSet.HostDataSet.RejectChanges();
                }
                finally
                {
                    hostDataSet.HostAdapter.SelectCommand.Connection = null;
                    hostDataSet.HostAdapter.DeleteCommand.Connection = null;

                    hostDataSet.QueueAdapter.SelectCommand.Connection = null;
                    hostDataSet.QueueAdapter.DeleteCommand.Connection = null;

                    hostDataSet.DriverAdapter.SelectCommand.Connection = null;
                    hostDataSet.DriverAdapter.DeleteCommand.Connection = null;

                    hostDataSet.ExcludedHostAdapter.SelectCommand.Connection = null;
                    hostDataSet.ExcludedHostAdapter.InsertCommand.Connection = null;

                    con.Close();

                    hostDataSet.HostAdapter.SelectCommand.Transaction = null;
                    hostDataSet.HostAdapter.DeleteCommand.Transaction = null;

                    hostDataSet.QueueAdapter.SelectCommand.Transaction = null;
                    hostDataSet.QueueAdapter.DeleteCommand.Transaction = null;

                    hostDataSet.DriverAdapter.SelectCommand.Transaction = null;
                    hostDataSet.DriverAdapter.DeleteCommand.Transaction = null;

                    hostDataSet.ExcludedHostAdapter.SelectCommand.Transaction = null;
                    hostDataSet.ExcludedHostAdapter.InsertCommand.Transaction = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Removes the first exclusion record for the name in its own transaction. After that, a
        /// successful IsHostExcluded check answers false for the name and SetHost accepts the host
        /// again.
        /// </summary>
        public void DeleteExcludedHost(string hostName)
        {
            DbConnection con = DbControllerFactory.GetDbController().CreateConnection();
            lock (hostDataSet)
            {
                hostDataSet.ExcludedHostAdapter.SelectCommand.Connection = con;
                hostDataSet.ExcludedHostAdapter.DeleteCommand.Connection = con;

                DbTransaction transaction = null;
                try
                {
                    con.Open();
                    transaction = con.BeginTransaction();
                    hostDataSet.ExcludedHostAdapter.SelectCommand.Transaction = transaction;
                    hostDataSet.ExcludedHostAdapter.DeleteCommand.Transaction = transaction;

                    bool isUpdateExcludeHost = DeleteExcludedHostRow(hostName);
                    if (isUpdateExcludeHost)
                        hostDataSet.ExcludedHostAdapter.Update(hostDataSet.ExcludedHostTable);

                    transaction.Commit();
                    hostDataSet.HostDataSet.AcceptChanges();
                    if (isUpdateExcludeHost)
                    {
                        EventManagerFactory.GetEventManager().FireAsynchronizedEvent(EVENT_HOST_UPDATE_EXCLUDED_HOST, this, new GlobalEventArgs(EVENT_HOST_UPDATE_EXCLUDED_HOST));
                    }                    
                }
                catch (Exception)
                {
                    if (transaction != null)
                        transaction.Rollback();
                    hostDataSet.HostDataSet.RejectChanges();
                }
                finally
                {
                    hostDataSet.ExcludedHostAdapter.SelectCommand.Connection = null;
                    hostDataSet.ExcludedHostAdapter.DeleteCommand.Connection = null;
                    con.Close();

                    hostDataSet.ExcludedHostAdapter.SelectCommand.Transaction = null;
                    hostDataSet.ExcludedHostAdapter.DeleteCommand.Transaction = null;
                }
            }
        }

        /// <summary>
        /// Adds an exclusion row carrying the name, OS info, bit type and MAC address. It returns
        /// false without changing anything when the name is already excluded, so deleting the same
        /// host twice does not create a duplicate record.
        /// </summary>
        private bool AddExcludedHostRow(HostValue hostValue)
        {
            DataRow[] hostRows = hostDataSet.ExcludedHostTable.Select(string.Format("HOST_NAME = '{0}'", AddEscape(hostValue.HostName)));
            if (hostRows.Length < 1)
            {
                DataRow hostRow = hostDataSet.ExcludedHostTable.NewRow();
                hostRow["HOST_NAME"] = hostValue.HostName;
                hostRow["OS_INFO"] = hostValue.OsInfo;
                hostRow["BIT_TYPE"] = hostValue.BitType;
                hostRow["MAC_ADDRESS"] = hostValue.MacAddress;

                hostDataSet.ExcludedHostTable.Rows.Add(hostRow);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Marks only the first matching row for deletion and reports whether one was found.
        /// </summary>
        private bool DeleteExcludedHostRow(string hostName)
        {
            DataRow[] hostRows = hostDataSet.ExcludedHostTable.Select(string.Format("HOST_NAME = '{0}'", AddEscape(hostName)));
            if (hostRows.Length > 0)
            {
                hostRows[0].Delete();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Marks only the first host row with this name. Its driver and queue rows are left as they
        /// are.
        /// </summary>
        private bool DeleteHostRow(string hostName)
        {
            DataRow[] hostRows = hostDataSet.HostTable.Select(string.Format("HOST_NAME = '{0}'", AddEscape(hostName)));
            if (hostRows.Length > 0)
            {
                hostRows[0].Delete();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Doubles each single quote for use inside a quoted filter literal; for example, x'y
        /// becomes x''y. A null argument is returned as it is.
        /// </summary>
        private string AddEscape(string s)
        {
            if (s != null)
                return s.Replace("'", "''");
            return s;
        }

        /// <summary>
        /// For any text containing a colon, drops everything from the first percent sign onward, so
        /// fe80::1%12 becomes fe80::1. Other text, including IPv4, is returned unchanged. A null
        /// argument throws.
        /// </summary>
        public string GetUniformedIp(string ipAddress)
        {
            if (ipAddress.Contains(":"))
            {
                if (ipAddress.Contains("%"))
                    ipAddress = ipAddress.Remove(ipAddress.IndexOf("%"), ipAddress.Length - ipAddress.IndexOf("%"));
            }

            return ipAddress;
        }

        /// <summary>
        /// Builds a fixed-width key from an address: IPv4 parts are padded to three digits, and
        /// IPv6 groups are padded to four characters with :: expanded. IPv6 keys get an A prefix,
        /// which follows every digit in ordinal order, so IPv6 keys come after IPv4 keys. Returns
        /// null for null input, for text with neither a dot nor a colon, or for the wrong number of
        /// parts.
        /// </summary>
        public string GetUniformedIpAddress(string ipAddress)
        {
            if (ipAddress == null)
                return null;

            StringBuilder sb = new StringBuilder();
            // A dot is tested first, so any text containing one takes the IPv4 branch even if it
            // also has colons.
            if (ipAddress.Contains("."))
            {
                char[] dot = { '.' };
                string[] strElements = ipAddress.Split(dot);
                if (strElements.Length != 4)
                    return null;

                sb.AppendFormat("{0}.{1}.{2}.{3}", 
                    strElements[0].PadLeft(3, '0'), 
                    strElements[1].PadLeft(3, '0'),
                    strElements[2].PadLeft(3, '0'),
                    strElements[3].PadLeft(3, '0')
                    );
                return sb.ToString();
            }
            else if (ipAddress.Contains(":"))
            {
                // The zone suffix is dropped here as well, so fe80::1%3 and fe80::1 give the same
                // key.
                if (ipAddress.Contains("%"))
                    ipAddress = ipAddress.Remove(ipAddress.IndexOf("%"), ipAddress.Length - ipAddress.IndexOf("%"));

                char[] colon = { ':' };
                int lengthZeroIndex = ipAddress.IndexOf("::");
                if (lengthZeroIndex == -1)
                {
                    string[] strElements = ipAddress.Split(colon);
                    if (strElements.Length != 8)
                        return null;

                    // Example: 2001:db8:0:0:0:0:0:1 becomes
                    // A2001:0db8:0000:0000:0000:0000:0000:0001.
                    sb.AppendFormat("A{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}",
                        strElements[0].PadLeft(4, '0'), 
                        strElements[1].PadLeft(4, '0'),
                        strElements[2].PadLeft(4, '0'),
                        strElements[3].PadLeft(4, '0'),
                        strElements[4].PadLeft(4, '0'),
                        strElements[5].PadLeft(4, '0'),
                        strElements[6].PadLeft(4, '0'),
                        strElements[7].PadLeft(4, '0')
                        );
                    return sb.ToString();
                }
                else
                {
                    // Splits around the first :: and fills the gap with zero groups so that the
                    // total is eight. Example: fe80::1 gives a left side of fe80 and a right side
                    // of 1, so 8 - 1 - 1 = 6 zero groups, yielding
                    // Afe80:0000:0000:0000:0000:0000:0000:0001. For ::1, the empty left side
                    // splits into one empty part that pads to 0000, which still gives eight
                    // groups.
                    string str1 = ipAddress.Substring(0, lengthZeroIndex);
                    string str2 = ipAddress.Substring(lengthZeroIndex + 2);
                    string[] strs1 = str1.Split(colon);
                    string[] strs2 = str2.Split(colon);
                    sb.Append("A");
                    for (int i = 0; i < strs1.Length; i++)
                    {
                        sb.AppendFormat("{0}:", strs1[i].PadLeft(4, '0'));
                    }
                    for (int i = 0; i < 8 - strs1.Length - strs2.Length; i++)
                    {
                        sb.AppendFormat("{0}:", "0000");
                    }
                    for (int i = 0; i < strs2.Length; i++)
                    {
                        sb.AppendFormat("{0}:", strs2[i].PadLeft(4, '0'));
                    }
                    // Each group was written with a trailing colon, and this removes the last one.
                    sb.Remove(sb.Length - 1, 1);
                    return sb.ToString();
                }
            }
            return null;
        }

        #region CreateQueueId(QueueValue value)
        /// <summary>
        /// Builds an id from the queue name cut to its first 64 characters, then the current tick
        /// count, a comma and the next counter value. For example, name Q with ticks 5000 and
        /// counter 7 gives Q5000,7. The counter keeps apart ids made within the same tick.
        /// </summary>
        private string CreateQueueId(QueueValue value)
        {
            string id = value.QueueName;
            if (id.Length > 64)
                id = id.Substring(0, 64);
            autoIncreNum++;
            id = id + DateTime.Now.Ticks.ToString() + "," + autoIncreNum;
            logger.Debug("HostDataManager generated queue id " + id);
            return id;
        }

        #endregion //CreateQueueId(QueueValue value)
    }
}
