// Stand-in for SmartThreadPool (Amib.Threading), which no registry serves: a small working pool.
// Work items wait in a queue; up to maxWorkerThreads background threads run them, idle threads
// above minWorkerThreads end after idleTimeout milliseconds. Shutdown drops the items not yet
// started and ends the threads once their running items return.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Amib.Threading
{
    public delegate object WorkItemCallback(object state);

    public class SmartThreadPool
    {
        readonly Queue<WorkItemCallback> queue = new Queue<WorkItemCallback>();
        readonly int idleTimeout, maxThreads, minThreads;
        int threads, idle;
        bool started, shutdown;

        public SmartThreadPool(int idleTimeout, int maxWorkerThreads, int minWorkerThreads)
        {
            this.idleTimeout = idleTimeout;
            maxThreads = maxWorkerThreads;
            minThreads = minWorkerThreads;
        }

        public void Start()
        {
            lock (queue)
            {
                started = true;
                Grow();
            }
        }

        public void QueueWorkItem(WorkItemCallback callback)
        {
            lock (queue)
            {
                queue.Enqueue(callback);
                Grow();
                Monitor.Pulse(queue);
            }
        }

        public void Shutdown()
        {
            lock (queue)
            {
                shutdown = true;
                queue.Clear();
                Monitor.PulseAll(queue);
            }
        }

        // Called under the lock: a new thread counts as idle until it takes an item.
        void Grow()
        {
            while (started && !shutdown && threads < maxThreads && (threads < minThreads || idle < queue.Count))
            {
                threads++;
                idle++;
                new Thread(Work) { IsBackground = true, Name = "SmartThreadPool worker" }.Start();
            }
        }

        void Work()
        {
            while (true)
            {
                WorkItemCallback item;
                lock (queue)
                {
                    while (queue.Count == 0 && !shutdown)
                        if (!Monitor.Wait(queue, idleTimeout) && queue.Count == 0 && threads > minThreads)
                            break;
                    if (queue.Count == 0 || shutdown)
                    {
                        threads--;
                        idle--;
                        return;
                    }
                    item = queue.Dequeue();
                    idle--;
                }
                try
                {
                    item(null);
                }
                catch (Exception)
                {
                    // a failed work item ends alone, as in the pool this stands in for
                }
                lock (queue)
                    idle++;
            }
        }
    }
}
