/*
 * Runs host polls on thread-pool threads and counts, per session id, how many are queued or
 * running. Callers start a session, queue polls under it, wait with HasOngoingPolling and then
 * remove it. Each poll asks the host, through the installer helper, for its OS details, drivers
 * and print queues, and publishes them in one HOST_POLLING_RESPONSE event that carries the session
 * id. All counts live in a single dictionary guarded by its own lock. Shutdown empties it and
 * makes later StartPolling calls return without queuing anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.HostController;
using log4net;

namespace Fenvevo.Host.Services.HostPolling
{
    /// <summary>
    /// Polls hosts on worker threads, each poll in a session that callers wait on; every answer
    /// goes out as the HOST_POLLING_RESPONSE event.
    /// </summary>
    public class PollingManager
    {
        public const string EVENT_HOST_POLLING_RESPONSE = "HOST_POLLING_RESPONSE";
        /// <summary>The STATUS values of a polled host.</summary>
        public const string STATUS_CONNECTED = "Connected";
        public const string STATUS_NOT_ON_NETWORK = "NotOnNetwork";
        public const string STATUS_ACCESS_DENIED = "AccessDenied";
        /// <summary>
        /// The RPC check's error code for a refused login; any other failure code becomes
        /// NotOnNetwork.
        /// </summary>
        const int ERROR_ACCESS_DENIED = 5;

        static readonly PollingManager instance = new PollingManager();
        static readonly ILog logger = LogManager.GetLogger("fenvevo.log");
        /// <summary>
        /// Session id mapped to its number of queued or running polls. A finishing poll only
        /// decrements a session that is still present here.
        /// </summary>
        readonly Dictionary<string, int> ongoing = new Dictionary<string, int>();
        /// <summary>
        /// Set only by Shutdown, and read and written only under the ongoing lock.
        /// </summary>
        bool shutdown;

        public static PollingManager Instance
        {
            get { return instance; }
        }

        public string StartPollingSession()
        {
            // A new id registered with zero polls, so HasOngoingPolling stays false until a poll
            // is queued.
            string session = Guid.NewGuid().ToString();
            lock (ongoing)
                ongoing[session] = 0;
            return session;
        }

        public void StartPolling(PollingParam param)
        {
            lock (ongoing)
            {
                if (shutdown)
                    return;
                int count;
                // The count rises before the work is queued, so a waiter never sees zero while
                // this poll is pending. A session unknown here is created with a count of 1,
                // because TryGetValue leaves count at 0.
                ongoing.TryGetValue(param.Session, out count);
                ongoing[param.Session] = count + 1;
            }
            // Errors in Poll are logged and not passed on. The finally step decrements only a
            // session that still exists, so a poll ending after StopPollingSession or Shutdown
            // does not bring the session back.
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    Poll(param);
                }
                catch (Exception ex)
                {
                    logger.Error("PollingManager: polling " + param.HostNameOrIP + " failed", ex);
                }
                finally
                {
                    lock (ongoing)
                        if (ongoing.ContainsKey(param.Session))
                            ongoing[param.Session]--;
                }
            });
        }

        public bool HasOngoingPolling(string session)
        {
            int count;
            // False for a null or unknown session, so waiting on a stopped session ends at once.
            lock (ongoing)
                return session != null && ongoing.TryGetValue(session, out count) && count > 0;
        }

        public void StopPollingSession(string session)
        {
            // Polls already running under this session carry on and can still fire events with its
            // id.
            lock (ongoing)
                ongoing.Remove(session);
        }

        public void Shutdown()
        {
            // Work items already queued still run; only calls made after this are refused.
            lock (ongoing)
            {
                shutdown = true;
                ongoing.Clear();
            }
        }

        /// <summary>
        /// Asks the host, through the installer helper, for its system, drivers and queues. A
        /// host that doesn't answer, or refuses the login, keeps what the workspace knows of it
        /// with that status; discovery (HOST_INFO) hands on only the hosts that answer.
        /// </summary>
        void Poll(PollingParam param)
        {
            string target = param.HostNameOrIP;
            // the poll's own helper, freed (and so ended) when the poll is done
            using ApiKmInst api = new ApiKmInst(IntPtr.Zero, param.UserName, param.Password, param.Domain);
            // An nResult of zero or less means the host gave no RPC link; nErrorCode then
            // separates a refused login from an unreachable host.
            ApiKmInst.Result rpc = api.IsServerSupportRPC(target);
            if (rpc.nResult <= 0)
            {
                HostValue stored = HostDataManager.Instance.GetHostById(target);
                // HOST_INFO polls, and hosts the workspace does not hold, produce no event when
                // the check fails.
                if (param.PollingType == PollingType.HOST_INFO || stored == null)
                    return;
                // The stored host is republished with the new status, together with its stored
                // drivers and queues, looked up by its stored name.
                stored.Status = rpc.nErrorCode == ERROR_ACCESS_DENIED ? STATUS_ACCESS_DENIED : STATUS_NOT_ON_NETWORK;
                FireResponse(stored, HostDataManager.Instance.GetDriversByHost(stored.HostName), HostDataManager.Instance.GetQueuesByHost(stored.HostName), param.Session);
                return;
            }

            // The OS answer is tab-separated; fields 0 to 5 and 8 are used, and fields 2 and 3 are
            // joined and trimmed, so "A" and "" give "A". Fewer than nine fields, or a non-numeric
            // field 8, throws; the worker logs the error and no event is fired.
            string[] os = api.GetOSVersion(target).sAddiInfo.Split('\t');
            HostValue host = new HostValue();
            host.HostName = os[0];
            host.BitType = os[1];
            host.OsInfo = (os[2] + " " + os[3]).Trim();
            host.IpAddress = os[4];
            host.MacAddress = os[5];
            host.Memory = int.Parse(os[8]);
            host.Status = STATUS_CONNECTED;

            ArrayList entries = new ArrayList();
            api.EnumDrivers(target, "", ref entries);
            DriverList driverObjects = new DriverList();
            List<DriverValue> drivers = new List<DriverValue>();
            // Each driver entry needs at least seven tab fields with a numeric field 4. Repeated
            // names keep only the version and category of their first entry.
            foreach (string entry in entries)
            {
                string[] f = entry.Split('\t');
                DriverObject driver = driverObjects[driverObjects.Add(f[0], f[1], f[2], f[3], int.Parse(f[4]), f[5], f[6])];
                // a driver installed for both environments is one driver of the host
                if (drivers.Exists(d => d.DriverName == driver.DriverName))
                    continue;
                DriverValue value = new DriverValue();
                value.HostName = host.HostName;
                value.DriverName = driver.DriverName;
                value.DriverVersion = driver.Version;
                value.Category = (int)driver.DriverCategory;
                drivers.Add(value);
            }

            entries = new ArrayList();
            api.EnumPrinters(target, "", ref entries);
            List<QueueValue> queues = new List<QueueValue>();
            foreach (string entry in entries)
            {
                // Queue entries need at least fifteen tab fields; fields 0, 1, 8, 9, 10 and 14 are
                // read, and a non-empty field 14 sets Plugin to 1, otherwise 0.
                string[] f = entry.Split('\t');
                QueueValue queue = new QueueValue();
                queue.HostName = host.HostName;
                queue.QueueName = f[0];
                queue.DriverName = f[1];
                queue.PortName = f[8];
                queue.ShareName = f[9];
                queue.Comments = f[10];
                queue.Plugin = f[14].Length > 0 ? 1 : 0;
                queues.Add(queue);
            }
            // Fired even when the host reports no drivers or queues.
            FireResponse(host, drivers, queues, param.Session);
        }

        static void FireResponse(HostValue host, List<DriverValue> drivers, List<QueueValue> queues, string session)
        {
            // The event carries the keys session, host, driver-list and queue-list, and is sent
            // from the shared instance.
            GlobalEventArgs args = new GlobalEventArgs(EVENT_HOST_POLLING_RESPONSE);
            args["session"] = session;
            args["host"] = host;
            args["driver-list"] = drivers;
            args["queue-list"] = queues;
            EventManagerFactory.GetEventManager().FireEvent(EVENT_HOST_POLLING_RESPONSE, instance, args);
        }
    }
}
