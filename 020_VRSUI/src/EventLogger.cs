using System;
using System.Diagnostics;

namespace VRSUI
{
    /// <summary>
    /// Writes the window's diagnostic messages to the trace listeners set in the program's config.
    /// </summary>
    public static class EventLogger
    {
        public static void log(string message)
        {
            Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + message, "VRSUI");
        }

        public static void logException(Exception exception)
        {
            logException(exception.ToString());
        }

        public static void logException(string message)
        {
            log("Exception: " + message);
        }
    }
}
