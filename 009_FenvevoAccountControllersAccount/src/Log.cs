/*
 * Static helpers send messages to one shared log4net logger, as plain text or as format strings.
 * Two of them build a multi-line debug message, one from hashtable entries and one from an
 * object's public properties read by reflection. Each value passes through LogProtector.Protect
 * before it is appended.
 */
using System;
using System.Collections;
using System.Text;
using System.Reflection;

using Fenvevo.Core.Modules.Loggers;
using Fenvevo.Core.Security.Protection; 

namespace Fenvevo.Account.Controllers.AccountController
{
    /**
     * Log component
     * Wrapper for log4net
     * 
     * @name Log
     */
    class Log
    {
        /// <summary>
        /// All wrappers share the "fenvevo.log" logger, so its log4net configuration sets their
        /// level and output.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("fenvevo.log");

        public static void Debug (String message)
        {
            log.Debug(message);
        }

        public static void DebugFormat(String message, params object[] args)
        {
            log.DebugFormat(message, args);
        }

        public static void Error (String message)
        {
            log.Error(message);
        }

        public static void ErrorFormat(String message, params object[] args)
        {
            log.ErrorFormat(message, args);
        }

        /**
         * Log input params
         **/
        public static void DebugHastableInfo(string message, Hashtable info)
        {
            // The caller's message is the first line, and each entry follows on its own line. An
            // empty hashtable logs just the message, and a null one throws in the foreach.
            StringBuilder msg = new StringBuilder(message);

            foreach (DictionaryEntry h in info)
            {
                // Keys are written as they are; only values go through LogProtector.Protect.
                msg.AppendLine().AppendFormat("Key: {0}, Value: {1}", h.Key, LogProtector.Protect(h.Value));
            }

            Log.Debug(msg.ToString());
        }

        /**
         * Log input params
         **/
        public static void DebugObject(string message, object o)
        {
            StringBuilder msg = new StringBuilder(message);

            // A null object throws here, before anything is logged.
            msg.AppendLine("Debug object: " + o.GetType().ToString());

            msg.Append("Properties:");
            
            foreach (PropertyInfo property in o.GetType().GetProperties())
            {
                // An indexer or a throwing getter is logged by name, and the loop goes on to the
                // next property.
                try
                {
                    msg.AppendLine().AppendFormat("Property {0} has value {1}.",
                        property.Name, LogProtector.Protect(property.GetValue(o, null)));
                }
                catch (Exception)
                {
                    msg.AppendLine().AppendFormat("Cannot get value for property {0}", property.Name);
                }
            }

            Log.Debug(msg.ToString());
        }

    }
}
