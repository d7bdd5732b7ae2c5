/*
 * A process-wide event bus keyed by event name, with one multicast delegate per name kept under a
 * lock. Handlers are fired one by one, on the caller's thread or on a thread-pool thread.
 * EventManagerFactory hands out the single instance. FireNotification sends a notice to the popup,
 * mail and event-log deliveries by its bit flags, and it logs failures rather than throwing them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using log4net;

namespace Fenvevo.Core.Services.Messaging
{
    /// <summary>The process-wide event bus: handlers by event name.</summary>
    public interface IEventManager
    {
        void AddHandler(string eventType, GlobalEventHandler handler);
        void RemoveHandler(string eventType, GlobalEventHandler handler);
        /// <summary>Calls the handlers on the caller's thread.</summary>
        void FireEvent(string eventType, object sender, GlobalEventArgs e);
        /// <summary>Calls the handlers on a worker thread; they Invoke onto the UI themselves.</summary>
        void FireAsynchronizedEvent(string eventType, object sender, GlobalEventArgs e);
        /// <summary>Delivers the notice as its type's bits ask: 1 popup, 2 e-mail, 4 event-log entry.</summary>
        void FireNotification(NotificationDetail detail);
    }

    public static class EventManagerFactory
    {
        static readonly IEventManager eventManager = new EventManager();

        public static IEventManager GetEventManager()
        {
            return eventManager;
        }
    }

    class EventManager : IEventManager
    {
        static readonly ILog logger = LogManager.GetLogger("fenvevo.log");
        /// <summary>
        /// Every read and write of this dictionary is locked, because FireAsynchronizedEvent reads
        /// it from pool threads.
        /// </summary>
        readonly Dictionary<string, GlobalEventHandler> handlers = new Dictionary<string, GlobalEventHandler>();

        public void AddHandler(string eventType, GlobalEventHandler handler)
        {
            lock (handlers)
            {
                GlobalEventHandler existing;
                handlers.TryGetValue(eventType, out existing);
                // Combining with a missing (null) entry gives just the new handler. Adding the
                // same handler twice makes it run twice per firing.
                handlers[eventType] = existing + handler;
            }
        }

        public void RemoveHandler(string eventType, GlobalEventHandler handler)
        {
            lock (handlers)
            {
                GlobalEventHandler existing;
                if (handlers.TryGetValue(eventType, out existing))
                    handlers[eventType] = existing - handler;
            }
        }

        public void FireEvent(string eventType, object sender, GlobalEventArgs e)
        {
            GlobalEventHandler handler;
            // Only the lookup is locked. Delegates are immutable, so changes made during a firing
            // affect only later firings, and handlers may add or remove handlers without deadlock.
            lock (handlers)
                handlers.TryGetValue(eventType, out handler);
            if (handler == null)
                return;
            // Each handler is called separately, so one that throws is logged and the rest still
            // run. The caller never sees the exception.
            foreach (GlobalEventHandler one in handler.GetInvocationList())
            {
                try
                {
                    one(sender, e);
                }
                catch (Exception ex)
                {
                    logger.Error("EventManager: a handler of " + eventType + " failed", ex);
                }
            }
        }

        public void FireAsynchronizedEvent(string eventType, object sender, GlobalEventArgs e)
        {
            // This returns at once. The same e object reaches the worker thread, so changes the
            // caller makes to it afterwards may be seen by the handlers.
            ThreadPool.QueueUserWorkItem(delegate { FireEvent(eventType, sender, e); });
        }

        public void FireNotification(NotificationDetail detail)
        {
            // One try block covers all three deliveries, so a failure in an earlier one skips the
            // later ones.
            try
            {
                // Each bit is tested on its own. For example, Type 5 (1|4) shows a popup and
                // writes a log entry but sends no mail, and Type 0 delivers nothing.
                if ((detail.Type & 1) != 0)
                    new PopupNotificationHandler().Handle(detail);
                if ((detail.Type & 2) != 0)
                    new EmailNotificationHandler().Handle(detail);
                // under Mono the entry goes to the event log that MONO_EVENTLOG_TYPE names (local:<folder>)
                if ((detail.Type & 4) != 0)
                    EventLog.WriteEntry(Configuration.Configuration.ProductLabel, detail.EmailSubject + Environment.NewLine + detail.EmailContent, EventLogEntryType.Warning);
            }
            catch (Exception ex)
            {
                logger.Error("EventManager: a notification failed", ex);
            }
        }
    }
}
