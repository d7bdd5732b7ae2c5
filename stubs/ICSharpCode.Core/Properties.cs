// Stand-in for SharpDevelop's core library (ICSharpCode.Core): the property bag and the global
// settings store, with the members the workbench and its add-ins call.
using System;
using System.Collections.Generic;

namespace ICSharpCode.Core
{
    /// <summary>A bag of named values: add-in attributes, quick-view and workspace export data.</summary>
    public class Properties
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public string this[string key]
        {
            get
            {
                object value;
                return values.TryGetValue(key, out value) && value != null ? value.ToString() : "";
            }
            set { values[key] = value; }
        }

        public IEnumerable<string> Keys
        {
            get { return values.Keys; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public T Get<T>(string key, T defaultValue)
        {
            object value;
            if (!values.TryGetValue(key, out value) || value == null)
                return defaultValue;
            if (value is T)
                return (T)value;
            return (T)Convert.ChangeType(value, typeof(T));
        }

        public void Set<T>(string key, T value)
        {
            values[key] = value;
        }
    }

    /// <summary>The program-wide settings.</summary>
    public static class PropertyService
    {
        static readonly Properties properties = new Properties();

        public static T Get<T>(string key, T defaultValue)
        {
            return properties.Get(key, defaultValue);
        }
    }
}
