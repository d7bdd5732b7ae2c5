/*
 * Moves account info data between the shared in-memory dataset in AccountInfoMemoryDB and an XML
 * file in a workspace directory. Export fills the cache and writes it with its schema, then
 * returns properties naming the file and its version. Import reads those properties back, and only
 * an exact version match leads to ImportCurrentVersion. Both paths hold
 * AccountInfoMemoryDB.datasetLock while they touch CacheDataSet, so they don't interleave with
 * other code that takes that lock. Import keeps a fixed order: fill the cache, open the
 * connection, merge the XML, then submit only if the merge changed something.
 */
using System;
using ICSharpCode.Core;
using System.IO;
using log4net;
using System.Data;
using Fenvevo.Core.Workspace;

namespace Fenvevo.Account.Data.AccountInfoData
{
    /// <summary>
    /// This class for Account Info Data importing and exporting.
    /// </summary>
    class ImportExport: IWSImportExport
    {
        // Logger
        private static readonly ILog logger = LogManager.GetLogger("fenvevo.log");

        // Current Account Info Data Import/Export version
        private const string CURRENT_ACCOUNT_INFO_DATA_VERSION = "1.0.0.0";
        
        // Data file
        private const string ACCOUNT_INFO_DATA_FILE_NAME = "AccountInfoData.xml";

        #region IWSImportExport Members

        /// <summary>
        /// Return info data which could be exported and stored into workspace.
        /// Data exporting will do here
        /// </summary>
        /// <param name="exportDir">Directory for Add-in data exporting.</param>
        /// <returns>Data properties.</returns>
        public ICSharpCode.Core.Properties GetExportData(string exportDir)
        {
            // The file goes straight into exportDir under a fixed name, so WriteXml replaces any
            // file of that name already there.
            string fileName = Path.Combine(exportDir, ACCOUNT_INFO_DATA_FILE_NAME);
            lock(AccountInfoMemoryDB.datasetLock)
            {
                    // Filling and writing both happen inside the lock, so no other holder of
                    // datasetLock can change the dataset between the two steps.
                    AccountInfoMemoryDB.FillDataSetFromDB();
                    AccountInfoMemoryDB.CacheDataSet.WriteXml(fileName, XmlWriteMode.WriteSchema);
            }
               
            ICSharpCode.Core.Properties props = new ICSharpCode.Core.Properties();
			props.Set("Description", "Account Info Data");
            props.Set("AddInDataVersion", CURRENT_ACCOUNT_INFO_DATA_VERSION);
            // Import reads these keys back: AddInData names the file, and AddInDataVersion must
            // match the current version string exactly.
            props.Set("AddInData", ACCOUNT_INFO_DATA_FILE_NAME);
			
            return props;
        }

        /// <summary>
        /// Add-in data import
        /// </summary>
        /// <param name="wsData">Add-in properties.</param>
        /// <param name="importDir">Directory for add-in data importing.</param>
        public void ProcessImportData(ICSharpCode.Core.Properties wsData, string importDir)
        {
            // When the properties carry no AddInData entry, the standard file name inside
            // importDir is used instead.
            string fileName = Path.Combine(importDir, wsData.Get<string>("AddInData", ACCOUNT_INFO_DATA_FILE_NAME));
            string version = wsData["AddInDataVersion"];
            if (version == null)
            {
                logger.WarnFormat("AccountInfoData.ImportExport.ProcessImportData: Account info data importing skipped due to missing data version number. Data file name: {0}", fileName);
                return;
            }

            try
            {

                switch (version)
                {
                    case CURRENT_ACCOUNT_INFO_DATA_VERSION:
                        ImportCurrentVersion(fileName);
                        break;

                    default:
                        logger.WarnFormat("AccountInfoData.ImportExport.ProcessImportData: Unsupported account info data version number: {0}. Data importing skipped.", version);
                        break;
                }
            }
            catch (Exception e)
            {
                
                // Failures from ImportCurrentVersion are logged there and again here before being
                // rethrown to the caller.
                logger.Error("AccountInfoData.ImportExport.ProcessImportData: Exception catch:", e);
                throw e;
            }
        }

        /// <summary>
        /// Account info data import.
        /// </summary>
        /// <param name="accountInfoDataXml">Data file name.</param>
        private void ImportCurrentVersion(string accountInfoDataXml)
        {
            try
            {
                lock(AccountInfoMemoryDB.datasetLock)
                {
                    DateTime importStart = DateTime.Now;
                    AccountInfoMemoryDB.FillDataSetFromDB();
                    AccountInfoMemoryDB.InitConnection();
                    // With IgnoreSchema the file's inline schema is ignored, and only data that
                    // fits the dataset's existing tables and columns is kept; the rest is
                    // discarded.
                    AccountInfoMemoryDB.CacheDataSet.ReadXml(accountInfoDataXml, XmlReadMode.IgnoreSchema);
                    // HasChanges is false when the file added or altered no row, and then nothing
                    // is submitted.
                    if (AccountInfoMemoryDB.CacheDataSet.HasChanges())
                    {
                        AccountInfoMemoryDB.SubmitToDB();
                        TimeSpan time = DateTime.Now.Subtract(importStart);
                        // The counts are the total rows in each cached table after the merge, not
                        // only the rows that came from the file.
                        logger.DebugFormat("AccountInfoData.ImportExport.ImportCurrentVersion:\n {0} devices (ACC_DEVICE) imported.\n {1} account counters(ACC_COUNTERS)  imported.\n {2} accounts restrictions (ACC_RESTRICTIONS) imported.\n {3} device medias (ACC_MEDIA) imported.\n Time used: {4} ms.",
                            AccountInfoMemoryDB.CacheDataSet.Tables["ACC_DEVICE"].Rows.Count,
                            AccountInfoMemoryDB.CacheDataSet.Tables["ACC_COUNTERS"].Rows.Count,
                            AccountInfoMemoryDB.CacheDataSet.Tables["ACC_RESTRICTIONS"].Rows.Count,
                            AccountInfoMemoryDB.CacheDataSet.Tables["ACC_MEDIA"].Rows.Count,
                            time.TotalMilliseconds);
                    }
                    else
                    {
                        TimeSpan time = DateTime.Now.Subtract(importStart);
                        logger.DebugFormat("AccountInfoData.ImportExport.ImportCurrentVersion: No data imported. Time used: {0} ms.", time.TotalMilliseconds);
                    }
                }

            }
            catch (Exception e)
            {
                
                logger.Error("AccountInfoData.ImportExport.ImportCurrentVersion: Exception catch:", e);
                throw e;
            }
            finally
            {
                // Runs whether the import finished or threw, so the connection opened by
                // InitConnection is ended either way.
                AccountInfoMemoryDB.EndConnection();
            }

        }
        
        #endregion
    }
}
