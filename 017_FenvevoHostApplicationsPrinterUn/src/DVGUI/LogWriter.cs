/*
 * Appends text lines to a log file, one call at a time across all threads.
 */
#region USING DIRECTIVE

using System.IO;
#endregion USING DIRECTIVE

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard.DVGUI
{
    internal class LogWriter
    {
        #region GLOBAL VARIABLE

        /// <summary>
        /// One static lock object shared by every call serializes appends from concurrent uninstall
        /// threads, so their text does not interleave.
        /// </summary>
        static object writer_Lock = new object();

        #endregion

        #region LogWriter FUNCTIONALITY METHOD

        /// <summary>
        /// This method is used to create log file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="log"></param>
        public static void WriteLog(string fileName, string log)
        {
            lock (writer_Lock)
            {
                StreamWriter writer;

                // Append mode creates the file when it is absent and adds to its end otherwise.
                writer = new StreamWriter(fileName, true);
                writer.WriteLine(log);
                writer.Flush();
                writer.Close();
            }
        }
        #endregion
    }


}
