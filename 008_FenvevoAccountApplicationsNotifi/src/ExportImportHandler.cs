/*
 * Writes the shared notification settings data set to an XML file in the export directory and
 * returns workspace properties naming that file. On import, it reads the named file back into the
 * same data set. Both directions act on NotifController.Instance(), so they share the singleton's
 * settings.
 */
using System.Data;
using System.IO;

using Fenvevo.Core.Workspace;
using ICSharpCode.Core;

namespace Fenvevo.Account.Applications.Notification
{
    public class ExportImportHandler : IWSImportExport
    {
        #region IWSImportExport Members

        public Properties GetExportData(string exportDir)
        {
            string fileName = exportDir + "\\acnt-notification.xml";
            NotifController.Instance().DataSet.WriteXml(fileName);

            Properties wsData = new Properties();
            wsData.Set("AddInVersion", "1.0.0.0");
            wsData.Set("Description", "Accounting Notification Settings");
            wsData.Set("AddInDataVersion", "1.0.0.0");
            wsData.Set("AddInData", "acnt-notification.xml");
            return wsData;
        }

        public void ProcessImportData(Properties wsData, string importDir)
        {
            // The second argument of Get is the fallback name, which matches the file
            // GetExportData writes, so older property sets without an "AddInData" entry still
            // import.
            string fileName = importDir + "\\" + wsData.Get("AddInData", "acnt-notification.xml");
            // A missing file leaves the current settings as they are; ReadXml replaces them with
            // the file's, or throws and keeps them.
            if (File.Exists(fileName))
                NotifController.Instance().DataSet.ReadXml(fileName);
        }

        #endregion
    }
}
