/*
 * Keeps an in-memory DataTable of devices, loaded once by the static constructor from the
 * appSettings of the .config beside this assembly. Each setting's value is parsed as a
 * connection-string-style list of key=value pairs. Every read and write locks the table.
 * SetProperties collects the values that really changed and fires one update event with them after
 * releasing the lock. DbUtility supplies the column names and status texts used throughout.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenvevo.Core.Services.Messaging;

namespace Fenvevo.Device.Data.DeviceInfoData
{
    /// <summary>
    /// The device module's table of the devices the workbench knows. There is no discovery: the
    /// workbench's settings list them (key "Device.&lt;id&gt;", value "address=..; port=..; user=..;
    /// password=..; displayName=..; hostName=..; model=..; colorMono=Color|Mono; supportFax=yes|no");
    /// their state comes from talking to them.
    /// </summary>
    public static class DeviceInfoMemoryDB
    {
        /// <summary>
        /// Stripped from the setting key to give the device id: "Device.printer1" becomes
        /// "printer1".
        /// </summary>
        public const string SettingPrefix = "Device.";
        public const string UpdateDeviceEvent = "EVENT_DEVICE_INFO_DATA_UPDATE_DEVICE";
        /// <summary>
        /// The key in the update event's arguments under which SetProperties stores an ObjectEntry.
        /// </summary>
        public const string NewValue = "DeviceInfoDataNewValue";
        public const string PORT = "PORT";
        public const string USER_NAME = "USER_NAME";
        public const string PASSWORD = "PASSWORD";

        /// <summary>
        /// Every access locks this table object itself.
        /// </summary>
        static readonly DataTable devices = new DataTable("DEVICES");

        static DeviceInfoMemoryDB()
        {
            // The order of the columns matters: AddDevice's LoadDataRow array is positional and
            // must follow it. Columns added by name alone hold strings.
            foreach (string column in new[] { DbUtility.DevicesDBFields.DEVICE_ID, DbUtility.DevicesDBFields.DISPLAY_NAME,
                DbUtility.DevicesDBFields.IP_ADDRESS, DbUtility.DevicesDBFields.IP_ADDRESS_FOR_SORTING, DbUtility.DevicesDBFields.HOST_NAME,
                DbUtility.DevicesDBFields.MODEL_NAME, DbUtility.DevicesDBFields.BASE_MODEL_NAME, DbUtility.DevicesDBFields.DEVICE_STATUS,
                DbUtility.DevicesDBFields.COLOR_MONO, DbUtility.DevicesDBFields.SUPPORT_FAX, PORT, USER_NAME, PASSWORD })
                devices.Columns.Add(column);
            // The key on DEVICE_ID lets Rows.Find look devices up by id. It also lets LoadDataRow
            // replace the row of an id already present instead of adding a second one.
            devices.PrimaryKey = new[] { devices.Columns[0] };
            KeyValueConfigurationCollection settings = ConfigurationManager.OpenExeConfiguration(typeof(DeviceInfoMemoryDB).Assembly.Location).AppSettings.Settings;
            foreach (string key in settings.AllKeys.Where(k => k.StartsWith(SettingPrefix)))
                AddDevice(key.Substring(SettingPrefix.Length), settings[key].Value);
        }

        /// <summary>Adds a device as a setting's value describes it; its state is unknown until it is reached.</summary>
        public static void AddDevice(string deviceId, string setting)
        {
            DbConnectionStringBuilder values = new DbConnectionStringBuilder { ConnectionString = setting };
            // A key absent from the setting gives null, which GetPropertyByColumnName later
            // reports as null.
            Func<string, object> value = key => values.ContainsKey(key) ? values[key] : null;
            string address = (string)value("address");
            lock (devices)
                devices.LoadDataRow(new[] { deviceId, value("displayName"), address,
                    string.Join(".", address.Split('.').Select(part => part.PadLeft(3, '0'))), value("hostName"),
                    value("model"), value("model"), DbUtility.DevicesDBFields.STATUS_UNKNOWN, value("colorMono"), value("supportFax"), value("port"), value("user"), value("password") }, true);
        }

        /// <summary>A copy of the device table.</summary>
        public static DataTable GetDevices()
        {
            // Callers get a copy, so they can read or bind it without the lock, and their edits
            // never reach this table.
            lock (devices)
                return devices.Copy();
        }

        /// <summary>The value of a device's column (DISPLAY_NAME, IP_ADDRESS, ...); null where none is known.</summary>
        public static object GetPropertyByColumnName(string deviceId, string columnName)
        {
            lock (devices)
            {
                DataRow row = devices.Rows.Find(deviceId);
                // An unknown id, an unknown column name and an empty cell all give null.
                return row == null || !devices.Columns.Contains(columnName) || row.IsNull(columnName) ? null : row[columnName];
            }
        }

        /// <summary>Sets a device's properties; the changed ones are fired as EVENT_DEVICE_INFO_DATA_UPDATE_DEVICE.</summary>
        public static void SetProperties(string deviceId, Hashtable properties)
        {
            // Changes are gathered under the lock, but the event is fired only after the lock is
            // released, so the table is not held while handlers run.
            Hashtable changed = new Hashtable();
            lock (devices)
            {
                DataRow row = devices.Rows.Find(deviceId);
                // An unknown id changes nothing and fires no event.
                if (row == null)
                    return;
                // Only values that differ from the row's are written and reported: setting
                // USER_NAME to its current value leaves it out of changed. If nothing differs, no
                // event fires.
                foreach (DictionaryEntry property in properties)
                    if (!Equals(row[(string)property.Key], property.Value))
                        row[(string)property.Key] = changed[property.Key] = property.Value;
            }
            if (changed.Count == 0)
                return;
            GlobalEventArgs args = new GlobalEventArgs(UpdateDeviceEvent);
            args[NewValue] = new ObjectEntry(deviceId, changed);
            // Fired synchronously, with no sender.
            EventManagerFactory.GetEventManager().FireEvent(UpdateDeviceEvent, null, args);
        }
    }

    public static class DbUtility
    {
        /// <summary>The columns of the device table.</summary>
        public static class DevicesDBFields
        {
            public const string DEVICE_ID = "DEVICE_ID";
            public const string DISPLAY_NAME = "DISPLAY_NAME";
            public const string IP_ADDRESS = "IP_ADDRESS";
            public const string IP_ADDRESS_FOR_SORTING = "IP_ADDRESS_FOR_SORTING";
            public const string HOST_NAME = "HOST_NAME";
            public const string MODEL_NAME = "MODEL_NAME";
            public const string BASE_MODEL_NAME = "BASE_MODEL_NAME";
            public const string DEVICE_STATUS = "DEVICE_STATUS";
            public const string COLOR_MONO = "COLOR_MONO";
            public const string SUPPORT_FAX = "SUPPORT_FAX";

            public const string STATUS_UNKNOWN = "Unknown";
            public const string STATUS_READY = "Ready";
            public const string STATUS_DISCONNECTED = "Disconnected";
            public const string STATUS_ERROR = "Error";
        }
    }

    /// <summary>A device as an update event carries it: its id and the properties that changed.</summary>
    public class ObjectEntry
    {
        public ObjectEntry(string id, Hashtable properties)
        {
            ID = id;
            Properties = properties;
        }

        public string ID { get; private set; }

        public Hashtable Properties { get; private set; }
    }
}
