/*
 * Presents host inventory data as flat tables for host, queue and driver views. The constructor
 * loads the wrapped HostInfoDataSet, rewrites MAC addresses, adds relations linking hosts, drivers
 * and queues, and builds the joined tables through DataSetHelper. It then fills the driver and
 * queue tables. Each RefreshXData method clears its table and refills it in place while holding a
 * lock on that table, so callers keep the same instances. Refresh only reloads the data set; the
 * joined tables change only when the RefreshXData methods run.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace Fenvevo.Host.Data.HostInfoData
{
    public class HostInfoDataSource
    {
        HostInfoDataSet hostDataSet;
        DataSetHelper helper;

        private DataTable joinedHostTable;
        private DataTable joinedQueueTable;
        private DataTable joinedDriverTable;
        private DataTable joinedAllTable;

        /// <summary>
        /// Returns the table's shared DefaultView, so any sort or filter a caller sets stays on it
        /// for every later caller.
        /// </summary>
        public DataView GetExcludedHostViewData()
        {
            return this.hostDataSet.ExcludedHostTable.DefaultView;
        }

        public DataTable GetHostViewData()
        {
            return joinedHostTable;
        }

        public DataTable GetQueueViewData()
        {
            return joinedQueueTable;
        }

        public DataTable GetDriverViewData()
        {
            return joinedDriverTable;
        }

        public void Refresh()
        {
            hostDataSet.InitData();
        }

        public void RefreshHostData(String searchCriteria)
        {
            // The lock is on this table only; queue and driver refreshes lock their own tables and
            // do not block this one.
            lock (this.joinedHostTable)
            {
                joinedHostTable.Rows.Clear();
                // A null or empty criteria string copies every host row unchanged, with no search.
                if (searchCriteria == null || searchCriteria.Length < 1)
                {
                    foreach (DataRow queueRow in hostDataSet.HostTable.Rows)
                    {
                        joinedHostTable.ImportRow(queueRow);
                    }

                }
                else
                {
                    List<string> addList = new List<string>();
                    string hostName;
                    joinedAllTable.Rows.Clear();
                    addList.Clear();
                    // The search result holds one row per queue joined to its host's columns, so a
                    // host can appear several times.
                    hostDataSet.GetHostsBySearchCriteria(joinedAllTable, searchCriteria);

                    foreach (DataRow queueRow in joinedAllTable.Rows)
                    {
                        hostName = queueRow["HOST_NAME"].ToString();

                        // This keeps one row per host name: a matching host with three queues
                        // gives one host row.
                        if (addList.Contains(hostName))
                        {
                            continue;
                        }

                        // The new row uses the host table's schema; only the eight columns below
                        // are filled, and any others are left empty.
                        DataRow hostRow = joinedHostTable.NewRow();

                        hostRow["HOST_NAME"] = queueRow["HOST_NAME"];
                        hostRow["IP_ADDRESS"] = queueRow["IP_ADDRESS"];
                        hostRow["IP_ADDRESS_FOR_SORT"] = queueRow["IP_ADDRESS_FOR_SORT"];
                        hostRow["MAC_ADDRESS"] = queueRow["MAC_ADDRESS"];
                        hostRow["OS_INFO"] = queueRow["OS_INFO"];
                        hostRow["BIT_TYPE"] = queueRow["BIT_TYPE"];
                        hostRow["MEMORY"] = queueRow["MEMORY"];
                        hostRow["STATUS"] = queueRow["STATUS"];

                        joinedHostTable.Rows.Add(hostRow);
                        addList.Add(hostName);
                    }
                }
            }
        }
        public void RefreshDriverData()
        {
            lock (this.joinedDriverTable)
            {
                joinedDriverTable.Rows.Clear();
                // The dotted names take the host's OS_INFO and BIT_TYPE through the HostDriver
                // relation added in the constructor.
                helper.InsertJoinInto(joinedDriverTable, hostDataSet.DriverTable,
                    @"DRIVER_NAME, DRIVER_VERSION, HOST_NAME, HostDriver.OS_INFO, HostDriver.BIT_TYPE", "", "");
            }
        }

        public void RefreshQueueData()
        {
            lock (this.joinedQueueTable)
            {
                joinedQueueTable.Rows.Clear();
                helper.InsertJoinInto(joinedQueueTable, hostDataSet.QueueTable,
                    "QUEUE_NAME, SHARE_NAME, DRIVER_NAME, HOST_NAME, HostQueue.OS_INFO, HostQueue.BIT_TYPE", "", "");
            }
        }

        public void WriteXml(String xmlName)
        {
            this.hostDataSet.WriteXml(xmlName);
        }

        public void ReadXml(String xmlName)
        {
            this.hostDataSet.ReadXml(xmlName);
        }

        public HostInfoDataSource(HostInfoDataSet hostDataSet)
        {
            this.hostDataSet = hostDataSet;
            // Commands are set up before the first load.
            hostDataSet.InitCommands();
            hostDataSet.InitData();

            foreach (DataRow row in hostDataSet.HostTable.Rows)
            {
                string mac_address = row["MAC_ADDRESS"].ToString();
                // Colon separators become hyphens, so "00:1A:2B" is shown as "00-1A-2B".
                if (mac_address.Contains(":"))
                {
                    row["MAC_ADDRESS"] = mac_address.Replace(":", "-");
                }
            }
            // The rewrite is for display: left pending, it would make DeleteHost's update of the
            // host table fail, as DeleteHost binds no update command.
            hostDataSet.HostTable.AcceptChanges();

            // A property can't be passed by ref, so the data set is first copied into a local
            // variable.
            DataSet hostData = hostDataSet.HostDataSet;
            helper = new DataSetHelper(ref hostData);

            // Each relation links parent host or driver rows to child rows by key. Adding it
            // creates constraints by default, so HOST_NAME must be unique in the host table.
            hostDataSet.HostDataSet.Relations.Add("HostQueue",
                        hostDataSet.HostTable.Columns["HOST_NAME"],
                        hostDataSet.QueueTable.Columns["HOST_NAME"]);
            hostDataSet.HostDataSet.Relations.Add("HostDriver",
                        hostDataSet.HostTable.Columns["HOST_NAME"],
                        hostDataSet.DriverTable.Columns["HOST_NAME"]);
            // Queues match drivers on driver name and host name together, because the same driver
            // name can exist on several hosts.
            hostDataSet.HostDataSet.Relations.Add("DriverQueue",
                        new DataColumn[2]{
                        hostDataSet.DriverTable.Columns["DRIVER_NAME"], 
                        hostDataSet.DriverTable.Columns["HOST_NAME"]},
                        new DataColumn[2]{ 
                        hostDataSet.QueueTable.Columns["DRIVER_NAME"],
                        hostDataSet.QueueTable.Columns["HOST_NAME"]});
            // The join tables must be built after the relations, because their column lists name
            // HostQueue, HostDriver and DriverQueue.
            joinedQueueTable = this.helper.CreateJoinTable("JOINED_QUEUE", hostDataSet.QueueTable,
                "QUEUE_NAME, SHARE_NAME, DRIVER_NAME, HOST_NAME, HostQueue.OS_INFO, HostQueue.BIT_TYPE");
            joinedDriverTable = this.helper.CreateJoinTable("JOINED_DRIVER", hostDataSet.DriverTable,
                        "DRIVER_NAME, DRIVER_VERSION, HOST_NAME, HostDriver.OS_INFO, HostDriver.BIT_TYPE");
            // Used only by the search path in RefreshHostData, which needs the host and
            // driver-version columns on each queue row.
            joinedAllTable = helper.CreateJoinTable("JOINED_ALL",
                        hostDataSet.QueueTable, "QUEUE_NAME, SHARE_NAME, DRIVER_NAME, " +
                        "DriverQueue.DRIVER_VERSION, HOST_NAME, HostQueue.OS_INFO, " +
                        "HostQueue.BIT_TYPE, HostQueue.IP_ADDRESS, HostQueue.IP_ADDRESS_FOR_SORT, " +
                        "HostQueue.MAC_ADDRESS, HostQueue.STATUS, HostQueue.MEMORY");

            // A separate copy, so clearing and refilling it for a search leaves HostTable intact.
            joinedHostTable = hostDataSet.HostTable.Copy();

            // The host table is already filled by Copy; only the driver and queue tables still
            // need rows.
            RefreshDriverData();
            RefreshQueueData();
        }
    }
}
