using System;
using System.Collections.Generic;
using System.Threading;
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

        static readonly PollingManager instance = new PollingManager();
        static readonly ILog logger = LogManager.GetLogger("fenvevo.log");
        readonly Dictionary<string, int> ongoing = new Dictionary<string, int>();
        bool shutdown;

        public static PollingManager Instance
        {
            get { return instance; }
        }

        public string StartPollingSession()
        {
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
                ongoing.TryGetValue(param.Session, out count);
                ongoing[param.Session] = count + 1;
            }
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
            lock (ongoing)
                return session != null && ongoing.TryGetValue(session, out count) && count > 0;
        }

        public void StopPollingSession(string session)
        {
            lock (ongoing)
                ongoing.Remove(session);
        }

        public void Shutdown()
        {
            lock (ongoing)
            {
                shutdown = true;
                ongoing.Clear();
            }
        }

        void Poll(PollingParam param)
        {
        }
    }
}
