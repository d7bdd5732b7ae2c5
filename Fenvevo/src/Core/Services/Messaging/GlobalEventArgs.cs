using System;
using System.Collections;

namespace Fenvevo.Core.Services.Messaging
{
    /// <summary>Handles an event of the process-wide event manager.</summary>
    public delegate void GlobalEventHandler(object sender, GlobalEventArgs e);

    /// <summary>An event of the event manager: its name and the values that go with it.</summary>
    public class GlobalEventArgs : EventArgs
    {
        readonly string eventType;
        readonly Hashtable properties = new Hashtable();

        public GlobalEventArgs(string eventType)
        {
            this.eventType = eventType;
        }

        public string EventType
        {
            get { return eventType; }
        }

        public object this[string key]
        {
            get { return properties[key]; }
            set { properties[key] = value; }
        }

        public Hashtable GetProperties()
        {
            return properties;
        }
    }
}
