/*
 * Exports the in-memory report dataset to an XML file in a workspace folder and reads such a file
 * back on import. GetExportData writes the dataset with its schema while holding
 * ReportMemoryDB.datasetLock, then returns properties naming the file and its data version.
 * ProcessImportData checks that version and passes the file path to ImportCurrentVersion.
 * ImportCurrentVersion loads the XML into the same dataset under the same lock and saves to the
 * database only if the dataset then has changes.
 */
using System;
using System.IO;
using System.Xml;

using ICSharpCode.Core;
using log4net;

using Fenvevo.Account.Applications.CounterReport.Data;
using Fenvevo.Core.Workspace;

namespace Fenvevo.Account.Applications.CounterReport
{
	class ImportExport: IWSImportExport
	{
        private static readonly ILog logger = LogManager.GetLogger("fenvevo.log");
        /// <summary>
        /// Export writes this as AddInDataVersion, and import accepts only this exact string, so
        /// changing it makes earlier exports be skipped with a warning.
        /// </summary>
        private const string CURRENT_COUNTER_REPORT_VERSION = "1.0.0.0";
        private const string COUNTER_REPORTFILE_NAME = "CounterReport.xml";

        public ICSharpCode.Core.Properties GetExportData(string exportDir)
        {
            string counterReportPath = Path.Combine(exportDir, COUNTER_REPORTFILE_NAME);
            lock (ReportMemoryDB.datasetLock)
            {
                ReportMemoryDB.ReportDataSet.WriteXml(counterReportPath, System.Data.XmlWriteMode.WriteSchema);
            }
            
            ICSharpCode.Core.Properties exportedProperties = new ICSharpCode.Core.Properties();
            exportedProperties.Set("Description", "Counter Report");
            exportedProperties.Set("AddInDataVersion", CURRENT_COUNTER_REPORT_VERSION);
            exportedProperties.Set("AddInData", COUNTER_REPORTFILE_NAME);

            return exportedProperties;
        }

        public void ProcessImportData(ICSharpCode.Core.Properties wsData, string importDir)
        {
            // Falls back to the default file name when AddInData is absent, so an importDir of ws
            // gives ws/CounterReport.xml.
            string counterReportXml = Path.Combine(importDir, wsData.Get("AddInData", COUNTER_REPORTFILE_NAME));
            string dataVersion = wsData["AddInDataVersion"];
            if (dataVersion == null)
            {
                logger.WarnFormat(
                    "CounterReport.ImportExport.ProcessImportData: Counter report importing skipped due to missing data version number. Data file name: {0}", 
                    counterReportXml);
                return;
            }

            try
            {
                switch (dataVersion)
                {
                    case CURRENT_COUNTER_REPORT_VERSION:
                        this.ImportCurrentVersion(counterReportXml);
                        break;
                    default:
                        logger.WarnFormat("CounterReport.ImportExport.ProcessImportData: Unsupported counter report version number: {0}. Data importing skipped.", dataVersion);
                        break;
                }
            }
            catch (Exception exc)
            {
                logger.Error("CounterReport.ImportExport.ProcessImportData: Exception catch:", exc);
                throw exc;
            }
        }

		private void ImportCurrentVersion(string counterReportXml)
        {
            try
            {
                lock (ReportMemoryDB.datasetLock)
                {
                    // Read counter report xml data into data table.
                    DateTime dt = DateTime.Now;
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // DTDs are rejected and no resolver is set, so the reader will not load
                    // external entities or documents referenced by the file.
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(counterReportXml, readerSettings))
                    {
                        // IgnoreSchema skips the schema written on export and reads rows into the
                        // existing tables, discarding elements that do not match them.
                        ReportMemoryDB.ReportDataSet.ReadXml(reader, System.Data.XmlReadMode.IgnoreSchema);
                    }

                    // Rows added by ReadXml are pending changes, so a file with no matching rows,
                    // and no earlier pending changes, skips the database write.
                    bool hasChanges = ReportMemoryDB.ReportDataSet.HasChanges();

                    if (hasChanges)
                    {
                        // Insert/Update report settings into database.
                        ReportMemoryDB.InsertUpdateToDB();
                        TimeSpan ts = DateTime.Now.Subtract(dt);
                        // The count is every row now in the table, including rows that were there
                        // before the import.
                        logger.DebugFormat("CounterReport.ImportExport.ImportCurrentVersion:\n {0} reports (ACC_DEVICE) imported.\n Time used: {1} ms.",
						ReportMemoryDB.ReportDataSet.Tables[ReportDBConstant.TBL_ACC_REPORT_SETTINGS].Rows.Count, ts.TotalMilliseconds);
                    }
                    else
                    {
                        TimeSpan ts = DateTime.Now.Subtract(dt);
                        logger.DebugFormat("CounterReport.ImportExport.ImportCurrentVersion: No data imported. Time used: {0} ms.", ts.TotalMilliseconds);
                    }
                }
            }
            catch (Exception exc)
            {
                logger.Error("CounterReport.ImportExport.ImportCurrentVersion: Exception catch:", exc);
                throw exc;
            }
        }
	}
}
