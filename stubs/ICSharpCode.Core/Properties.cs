// Stand-in for SharpDevelop's core library (ICSharpCode.Core): the property bag and the global
// settings store, with the members the workbench and its add-ins call.
using System;
using System.Collections.Generic;
using System.Xml;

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

    /// <summary>
    /// The program-wide settings, read from the program's property file: an element
    /// &lt;Property name="..." value="..."/&gt; per value, &lt;Properties name="..."&gt; holding such
    /// elements per nested Properties.
    /// </summary>
    public static class PropertyService
    {
        static Properties properties = new Properties();

        public static void Load(string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            properties = Read(document.DocumentElement);
        }

        static Properties Read(XmlElement element)
        {
            Properties read = new Properties();
            foreach (XmlElement child in element.SelectNodes("*"))
                read.Set(child.GetAttribute("name"), child.Name == "Properties" ? (object)Read(child) : child.GetAttribute("value"));
            return read;
        }

        public static T Get<T>(string key, T defaultValue)
        {
            return properties.Get(key, defaultValue);
        }

        public static void Set<T>(string key, T value)
        {
            properties.Set(key, value);
        }
    }
}
