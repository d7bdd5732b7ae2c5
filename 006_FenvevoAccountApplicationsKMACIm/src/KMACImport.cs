/*
 * Reads an XML export file into account data and warns the user about models it cannot handle.
 * IsImportFileValid loads the file and accepts it only when the root element's local name is
 * "kmAccounting". Import loads the file again, passes its root element to KMACData.Deserialize,
 * and lists any models that were reported as not supported. A load or parse error turns into false
 * in the validity check but is logged and rethrown from Import.
 */
#region using

using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using log4net;

using Fenvevo.Account.Applications.AccContManager;
using Fenvevo.Account.Applications.KMACImport.Resources;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Workspace;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Data.DeviceInfoData;

#endregion

namespace Fenvevo.Account.Applications.KMACImport
{
	/// <summary>
	/// Manages KMAC.xml file export/import
	/// </summary>
	public class KMACImport: IFileImport
	{
        #region properties

		private static readonly string KMACExportLocalName = "kmAccounting";

        #endregion

		private static ILog logger = LogManager.GetLogger("fenvevo.log");

        #region IFileImport Members

		public string FileType
		{
			get{return "xml";}
		}

        /// <summary>
        /// Progress is reported at nStartProgress, and at nEndProgress when the import ends; a
        /// failure to load or read the file is thrown to the caller.
        /// </summary>
        public void Import(string sImportFile, string sNewWSFolder, BackgroundWorker bgwImport, int nStartProgress, int nEndProgress)
        {
            logger.DebugFormat("KMACImport->Import (0)  sImportFile = {0}   sNewWSFolder = {1}", sImportFile, sNewWSFolder);

            bgwImport.ReportProgress(nStartProgress);

            try
            {
                KMACData pAccData = new KMACData();

                XmlDocument doc = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities that the file
                // refers to.
                doc.XmlResolver = null;
                doc.Load(sImportFile);
                pAccData.Deserialize(doc.DocumentElement);

				if (pAccData.ModelsNotSupported.Count > 0)
				{
					StringBuilder models = new StringBuilder(LocalizeManager.GetLocalized("message_nonsupported_models"));
					
					// Starting above 5 puts a line break before the first model, so the names
					// begin below the localized message text. After that, six models fit on each
					// line: model 7 raises the counter from 5 to 6 and gets a new line.
					int on_newline = 1000;
					int i = 0;
					
					foreach ( string model in pAccData.ModelsNotSupported)
					{	
						if ( ++on_newline > 5 )
						{
							models.AppendLine();
							on_newline = 0;
						}
						
						models.Append( model );
						
						// A separator goes only between names, so the last model ends the text
						// without a trailing comma.
						if( i + 1 < pAccData.ModelsNotSupported.Count )
							models.Append(", ");
						
						i++;
					}
					
					// Right-to-left UI cultures get a message box with right-to-left reading and
					// right alignment.
					if(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
						MessageBox.Show(models.ToString() , WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) ;
					else
						MessageBox.Show(models.ToString() , WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						
				}				
			}
			catch (Exception ex)
			{
				// A failure is thrown on, so that the caller learns the import did not end.
				logger.Debug("KMACImport->Import (2) Exception catch: ", ex);
				throw;
			}

            // This line runs only when the load and deserialization succeeded, because every
            // exception is rethrown above.
            bgwImport.ReportProgress(nEndProgress);
			
			logger.Debug("KMACImport->Import (3) ended ");
        }

		public bool IsImportFileValid(string sFullPath)
		{
			logger.Debug("KMACImport->IsImportFileValid (0)  sFullPath = " + sFullPath);
			
			bool result = false;

			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(sFullPath);
				
				logger.Debug("KMACImport->IsImportFileValid (1)  doc.DocumentElement.LocalName = " + doc.DocumentElement.LocalName);
				
				// Only the local name is compared, so a namespace prefix on the root element does
				// not matter, but the case must match exactly.
				if (doc.DocumentElement.LocalName == KMACExportLocalName)
					result = true;
				else
					result = false;
			}
			catch (Exception ex)
			{
				// A missing file, unreadable XML or any other failure counts as an invalid file
				// rather than an error for the caller.
				logger.Debug("KMACImport->IsImportFileValid (2) Exception catch: ", ex);
				result = false;
			}
			
			logger.Debug("KMACImport->IsImportFileValid (3) ended  result = " + result);

			return result;
		}        

        #endregion
	}
}
