/*
 * Copies a device account list from one source to one or more destinations. The source can be a
 * managed device, an XML template or a CSV file. The destinations can be devices and/or one XML or
 * CSV file. Setting a source fills two shared fields: deviceAccountsTable holds one row per
 * account (ID, name, sub-name), and accounts holds the counter strings; later steps match the two
 * by account ID. Source reads, validation and copies each run on a worker thread owned by a
 * LoadingWindow, and the worker reports through the window's IProgressSender. SetSourceDevice and
 * SetSourceFile turn a null table, a false Result or a cancel into SourceCommunicationException.
 * Copy runs StartCopy, which starts one SetDataToDevice thread per destination device plus one
 * file-writer thread, joins them all, and shares a single progress sender and Result flag among
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Account.Applications.AccountInfo.AddRemove;
using Fenvevo.Account.Applications.DeviceAccounts.Gui;
using Fenvevo.Account.Controllers.AccountController;
using Fenvevo.Account.Controllers.AccountController.Exceptions;
using Fenvevo.Account.Controllers.AccountController.ModelHandling;
using Fenvevo.Account.Controllers.AccountController.ValueObjects;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonDeviceProperties.GuiCheckLogin;
using Fenvevo.Device.Applications.CommonMultiSet.Copiers;
using Fenvevo.Device.Controllers.DeviceController;
using Fenvevo.Device.Services.DeviceConnection;
using Fenvevo.Device.Services.DeviceConnection.ValueObjects;
using Fenvevo.Device.Services.DeviceSettings;
using ICSharpCode.Core;
using Fenvevo.Account.Services.AccountInfoPolling.Api;

namespace Fenvevo.Account.Applications.MultiSet.Copiers
{
    /// <summary>
    /// Fenvevo device multiset account list copier class
    /// </summary>
    public class AccountListCopier : AccountBaseCopier, IAddableSettingsCopier, IMapper
    {
        #region Const

        /// <summary>
        /// Returned unchanged by the Name property. sourceFileFilter is likewise returned as a
        /// plain key string, whereas DestinationFileFilter builds a real dialog filter from
        /// resource strings.
        /// </summary>
        private const string name                           = "AccountList";
        private const string sourceFileFilter               = "MsXmlCsvAllFileFilter";

        /// <summary>
        /// Root element name. The XML writer emits it, and IsCorrectFileType, CheckSourceFile and
        /// ReadFromXml compare against it. A file whose root has any other name is rejected as a
        /// source.
        /// </summary>
        private const string XML_MAIN_SECTION               = "DeviceAccountsList_v5_2";
        /// <summary>
        /// Each account is written as one AccountValue element under the root. Each child element
        /// is named by one of the constants below and keeps its data in a single "value" attribute,
        /// never in element text. ReadFromXml and AddElement both rely on that layout.
        /// </summary>
        private const string XML_ACCOUNT_VALUE              = "AccountValue";
        private const string XML_VALUE                      = "value";

        /// <summary>
        /// These three names are also the CSV header cells. AccountID and AccountName are required
        /// (see reqColumnIds); the sub-name column is optional and is read only when present.
        /// </summary>
        private const string XML_ACCOUNT_ID                 = "AccountID";
        private const string XML_ACCOUNT_NAME               = "AccountName";
        private const string XML_ACCOUNT_SUB_NAME           = "AccountSubName";

        /// <summary>
        /// The ten counter names must match public field names on the Account data class exactly.
        /// ReadFromXml and ReadFromCSV set those fields by reflection with GetField(name). If a
        /// name stops matching, GetField returns null and SetValue throws, failing the whole read.
        /// </summary>
        private const string XML_PRINT_TOTAL                = "PrintTotalR";
        private const string XML_PRINT_FULL_COLOR           = "PrintFullColorR";
        private const string XML_PRINT_SINGLE_COLOR         = "PrintSingleColorR";

        private const string XML_COPY_TOTAL                 = "CopyTotalR";
        private const string XML_COPY_FULL_COLOR            = "CopyFullColorR";
        /// <summary>
        /// The lower-case "c" matches the Account field CopySinglecolorR that WriteToCsv and
        /// CreateBaseElement read directly. Changing the case would break the reflection lookup on
        /// reading.
        /// </summary>
        private const string XML_COPY_SINGLE_COLOR          = "CopySinglecolorR";

        /// <summary>
        /// XML_SCAN_TOTAL is the one column InvisibleProperties hides from the mapping view. It is
        /// still written to and read from files like the other counters.
        /// </summary>
        private const string XML_SCAN_TOTAL                 = "ScanTotalR";
        private const string XML_SCAN_OTHER                 = "ScanOtherR";

        private const string XML_FAX_TRANSMISSION           = "FAXTransmissionR";
        private const string XML_FAX_TRANSMISSION_PORT      = "FAXTransmissionPortR";

        private const string XML_TOTAL_COUNTER              = "TotalCounter";

        /// <summary>
        /// Appended by plain string concatenation to the executing assembly's directory in
        /// CheckSourceFile. The leading backslash is what separates the directory from the
        /// sub-folder.
        /// </summary>
        private const string SCHEMA_FILE_NAME               = "\\XmlSchemas\\AccountListXMLSchema.xsd";

        #endregion

        #region Fields

        /// <summary>
        /// Delete previous settings on the device or not
        /// </summary>
        private bool deletePreviousSettings = false;

        /// <summary>
        /// Is supported parameter by source
        /// </summary>
        private bool isSupportedBySource;

        /// <summary>
        /// Is supported by destination
        /// </summary>
        private bool isSupportedByDestination;

        /// <summary>
        /// Column IDs of the account list
        /// </summary>
        private string[] acclstColumnIds = new string[] { 
            XML_ACCOUNT_ID, 
            XML_ACCOUNT_NAME, 
            XML_ACCOUNT_SUB_NAME,
            XML_PRINT_TOTAL,
            XML_PRINT_FULL_COLOR,
            XML_PRINT_SINGLE_COLOR,
            XML_COPY_TOTAL,
            XML_COPY_FULL_COLOR,
            XML_COPY_SINGLE_COLOR,
            XML_SCAN_TOTAL,
            XML_SCAN_OTHER,
            XML_FAX_TRANSMISSION,
            XML_FAX_TRANSMISSION_PORT};
        /// <summary>
        /// The header columns a CSV must contain before CheckSourceFileCsv reads it.
        /// RequiredProperties hands out copies of this list, so outside callers cannot change what
        /// the validator demands.
        /// </summary>
        private List<string> reqColumnIds = new List<string>(new string[] { XML_ACCOUNT_ID, XML_ACCOUNT_NAME});

        /// <summary>
        /// ID of the device that is source for copy
        /// </summary>
        private string sourceDeviceID;
        /// <summary>
        /// File path of the file that is source for the copy
        /// </summary>
        private string sourceFilePath;
        /// <summary>
        /// Set by SetDestinationType and passed only to the editor dialog in ViewAndEdit. The
        /// device write path picks its model from each target device's own properties instead.
        /// </summary>
        private string targetModelName;
        /// <summary>
        /// ID collection of the devices that are destinations for copy
        /// </summary>
        private List<string> targetDeviceIDs;
        /// <summary>
        /// File path of the file that is destination for the copy
        /// </summary>
        private string targetFilePath;
        /// <summary>
        /// Is check source was operated
        /// </summary>
        private bool isCheckSource;
        /// <summary>
        /// Is check target was operated
        /// </summary>
        private bool isCheckTarget;
        
        /// <summary>
        /// Is communication with source device faild
        /// </summary>
        private bool isSourceCommunicationFaild;
        
        /// <summary>
        /// Device access controller object
        /// </summary>
        private IAccountController sourceDeviceAccountController;
        /// <summary>
        /// Device settings objecs data table
        /// </summary>
        private AccountInfoDataSet.ACC_COUNTERSDataTable deviceAccountsTable;

        /// <summary>
        /// List of accounts
        /// </summary>
        private List<Account.Data.AccountInfoData.Account> accounts;

        /// <summary>
        /// Document object for using to review and edit
        /// </summary>
        private XmlDocument document;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates account list copier
        /// </summary>
        public AccountListCopier()
        {
            // Both check flags start raised. The first read of IsSupportedBySource or
            // IsSupportedByDestination therefore computes a real answer instead of returning the
            // default false of the cached fields.
            isCheckSource = true;
            isCheckTarget = true;
            isSourceCommunicationFaild = false;
            // Starts as an empty list. StartCopy and IsSupportedDestination read Count without a
            // null check, even before any destination has been set.
            targetDeviceIDs = new List<string>();
        }

        #endregion

        #region ICopier

        /// <summary>
        /// Get name of the copier
        /// </summary>
        public override string Name
        {
            get
            {
                // Constant name, unaffected by which source or destination is set.
                return name;
            }
        }

        /// <summary>
        /// Get source device file filter
        /// </summary>
        public override string SourceFileFilter
        {
            get
            {
                // Returns the key unchanged; turning it into a file dialog filter happens
                // elsewhere.
                return sourceFileFilter;
            }
        }

        /// <summary>
        /// Get descreaption file filter
        /// </summary>
        public override string DestinationFileFilter
        {
            get
            {
                // Builds "text|*.xml|text|*.csv" from two resource strings, so XML is the first
                // choice in the dialog. StartCopy chooses the writer from the picked file's
                // extension, not from the filter index.
                return ResourceService.GetString("xml_file_filter") + "|*.xml|" + ResourceService.GetString("csv_file_filter") + "|*.csv";
            }
        }

        /// <summary>
        /// Is current source setting by current copier has device that can has source settings
        /// </summary>
        /// <value>
        /// Current status for current setted source
        /// </value>
        public override bool IsSupportedBySource
        {
            get
            {
                // Recomputes only after a source setter raised isCheckSource. IsSupportedSource
                // lowers the flag again, so repeated reads return the cached answer without new
                // property lookups.
                if (isCheckSource)
                    IsSupportedSource();
                return isSupportedBySource;
            }
        }

        /// <summary>
        /// Determine whether currect copier support certain device as source
        /// </summary>
        /// <param name="deviceId">Device ID</param>
        /// <returns>Is determine device support as source</returns>
        public override bool IsSupportedAsSourceDevice(string deviceId)
        {
            try
            {
                // A device qualifies only when its MANAGE property is exactly "1". A null or any
                // other text ends the check at once with false.
                string manage = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "MANAGE");
                if (manage == null || manage != "1") return false;

                // When BASE_MODEL_NAME exists it replaces MODEL_NAME for the model lookup.
                // SetDataToDevice makes the same substitution, so the support check and the actual
                // write use the same model.
                string model = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "MODEL_NAME");
                string baseModel = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "BASE_MODEL_NAME");
                if (baseModel != null)
                    model = baseModel;

                // mod is null when the lookup knows no model by that name. That case skips the
                // generation switch and uses the MANAGE-based fallback below.
                AccountModel mod = AccountController.GetDeviceModel(model);

                //Manage type determine
                if (mod != null)
                {
                    // The generation decides support. UnKnown and any generation not listed here
                    // are refused. EappConf_2 defers to the model's own CanBeSource flag.
                    // EappConf_5, jsAPl120, jsAPl130 and jsAPl155 are always accepted.
                    switch (mod.DeviceGeneration)
                    {
                        case AccountModel.DeviceGenerations.UnKnown:
                            return false;

                        case AccountModel.DeviceGenerations.EappConf_2:
                            return mod.CanBeSource;

                        case AccountModel.DeviceGenerations.EappConf_5:
                        case AccountModel.DeviceGenerations.jsAPl120:
                        case AccountModel.DeviceGenerations.jsAPl130:
                        case AccountModel.DeviceGenerations.jsAPl155:
                            return true;

                        default:
                            return false;
                    }
                }
                else
                {
                    // Fallback when no model matched: MANAGE is read again and parsed with
                    // Convert.ToBoolean. That parse accepts only boolean text, and any parse
                    // failure lands in the catch below, which returns false.
                    string userLimit = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "MANAGE");
                    return (!string.IsNullOrEmpty(userLimit) && Convert.ToBoolean(userLimit));
                }
            }
            catch (Exception)
            {
                // Any failure in the property lookups, the model lookup or the parse counts as
                // "not supported" instead of reaching the caller.
                return false;
            }
        }

        /// <summary>
        /// Is current destinations setting by current copier has devices that can has destination settings
        /// </summary>
        /// <value>
        /// Current status for current setted destinations
        /// </value>
        public override bool IsSupportedByDestination
        {
            get
            {
                // Same caching as the source side: destination setters raise isCheckTarget, and
                // IsSupportedDestination lowers it after recomputing.
                if (isCheckTarget)
                    IsSupportedDestination();
                return isSupportedByDestination;
            }
        }
        #endregion

        #region IAddableSettingsCopier

        /// <summary>
        /// Delete previous settings on the device or not
        /// </summary>
        public bool DeletePreviousSettings
        {
            get
            {
                return deletePreviousSettings;
            }
            set
            {
                // Read by StartCopy, where it raises the progress budget from two phases to three
                // per row, and by SetDataToDevice, where it decides whether the device is emptied
                // first and whether existing IDs are added instead of reported.
                deletePreviousSettings = value;
            }
        }

        /// <summary>
        /// Start GUI for view and edit data
        /// </summary>
        public override void ViewAndEdit()
        {
            // A blank table and list are created only for a new list, that is, when neither a file
            // nor a device is the source. Otherwise the data already loaded by SetSourceFile or
            // SetSourceDevice goes to the editor as it is.
            if ((deviceAccountsTable == null || accounts == null) && string.IsNullOrEmpty(sourceFilePath) && string.IsNullOrEmpty(sourceDeviceID))
            {
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: Creates new controller");
                deviceAccountsTable = new AccountInfoDataSet.ACC_COUNTERSDataTable();
                accounts = new List<Account.Data.AccountInfoData.Account>();
            }

            // These source-device properties fill the single DeviceContent entry passed to
            // UIController. The model name and address also go into the title when the source is a
            // device.
            string sourceDeviceName = AccountInfo.AccountInfo.Instance.GetPropertyById(sourceDeviceID, "DISPLAY_NAME");
            string sourceDeviceAddress = AccountInfo.AccountInfo.Instance.GetPropertyById(sourceDeviceID, "IP_ADDRESS");
            string sourceDeviceModelName = AccountInfo.AccountInfo.Instance.GetPropertyById(sourceDeviceID, "MODEL_NAME");
            string sourceDeviceHostName = AccountInfo.AccountInfo.Instance.GetPropertyById(sourceDeviceID, "HOST_NAME");

            List<DeviceContent> deviceList = new List<DeviceContent>();
            deviceList.Add(new DeviceContent(false, sourceDeviceID, sourceDeviceName, sourceDeviceAddress, sourceDeviceHostName));

            UIController uiController = new UIController(null, deviceList);

            string sourceTitle = string.Empty;
            // Title choice: no file and no device gives "Newly Created"; a file without a device
            // gives the template title with the path; any device ID gives model and address. Each
            // source setter clears the other source, so at most one of them is set.
            if (string.IsNullOrEmpty(sourceFilePath) && string.IsNullOrEmpty(sourceDeviceID))
            {
                sourceTitle = LocalizeManager.GetLocalized("Newly Created");
            }
            else if(string.IsNullOrEmpty(sourceDeviceID))
            {
                sourceTitle = string.Format(LocalizeManager.GetLocalized("From Template File ({0})"), sourceFilePath);
            }
            else
            {
                sourceTitle = string.Format(LocalizeManager.GetLocalized("From Device {0} ({1})"), sourceDeviceModelName, sourceDeviceAddress);
            }

            // The dialog gets the copier's own table and list references, so any changes it makes
            // to those objects are what a later Copy writes.
            DeviceAccounts.Gui.DeviceAccounts mainForm = new DeviceAccounts.Gui.DeviceAccounts(uiController, targetModelName, deviceAccountsTable, sourceTitle, accounts);
            // Modal: this call blocks until the editor closes.
            mainForm.ShowDialog();
        }

        /// <summary>
        /// Set source device
        /// </summary>
        /// <param name="deviceId">Source device ID</param>
        public override void SetSourceDevice(string deviceId)
        {
            // Setting a device source clears the file path, the cached controller and the loaded
            // table, and raises the support flag. No data from an earlier source can then reach
            // the next copy.
            sourceDeviceID = deviceId;
            sourceFilePath = string.Empty;
            isCheckSource = true;
            sourceDeviceAccountController = null;
            deviceAccountsTable = null;

            // An empty ID only clears the source. No window is shown and no exception is thrown.
            if (string.IsNullOrEmpty(deviceId))
                return;

            LoadingWindow lw = new LoadingWindow();
            // SourceDeviceAuthentication runs on the window's worker thread. It fills
            // deviceAccountsTable and accounts, then closes the window.
            lw.ProcessTread = new Thread(new ParameterizedThreadStart(SourceDeviceAuthentication));
            lw.Text = LocalizeManager.GetLocalized("loading");
            lw.SetHeaderText(LocalizeManager.GetLocalized("connectingToDevice"));
            CoperUtilites.SetProgressStandardColumns(lw);
            lw.SetProgressType(ProgressBarStyle.Blocks);
            lw.IsCloseOnCancel(true);
            // Blocks until the worker closes the window, either after reading or after a cancel.
            lw.ShowDialog();
            // Success is judged by the table, not by a result flag. GetDataFromDevice leaves the
            // table null on a read error or a cancel, and that null or a user cancel reaches the
            // caller as SourceCommunicationException.
            if (deviceAccountsTable == null || lw.IsCanceled)
                throw new SourceCommunicationException();
        }

        /// <summary>
        /// Set source file
        /// </summary>
        /// <param name="fileName">Source file path</param>
        public override void SetSourceFile(string fileName)
        {
            LoadingWindow lw = null;
            try
            {
                // Setting a file source clears sourceDeviceID, so ViewAndEdit and
                // IsSupportedSource treat the source as a file. The readers below replace the
                // table and list when they parse it.
                sourceFilePath = fileName;
                sourceDeviceID = string.Empty;
                isCheckSource = true;
                sourceDeviceAccountController = null;

                // An empty path only clears the source. Returning inside the try skips the result
                // check after the catch.
                if (string.IsNullOrEmpty(fileName))
                    return;

                lw = new LoadingWindow();

                // The extension is lower-cased, so ".XML" and ".Csv" also match. ".xml" runs
                // CheckSourceFile and ".csv" runs CheckSourceFileCsv on the window's worker
                // thread.
                string ext = Path.GetExtension(fileName).ToLower();
                switch (ext)
                {
                    case ".xml":
                        lw.ProcessTread = new Thread(new ParameterizedThreadStart(CheckSourceFile));
                        break;
                    case ".csv":
                        lw.ProcessTread = new Thread(new ParameterizedThreadStart(CheckSourceFileCsv));
                        break;
                    default:
                        break;
                }

                lw.Text = LocalizeManager.GetLocalized("loading");
                lw.SetHeaderText(LocalizeManager.GetLocalized("validetingSourceFile"));
                CoperUtilites.SetProgressFileColumns(lw);
                lw.SetProgressType(ProgressBarStyle.Marquee);
                lw.IsCloseOnCancel(true);
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: SetSourceFile: Start validate file thread.");
                // Blocks while the chosen validator runs. The validator leaves its verdict in the
                // window's Result.
                lw.ShowDialog();
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: SetSourceFile: End validate file thread.");
            }
            catch (Exception ex)
            {
                // Any exception while preparing or showing the window is logged with file name,
                // message and stack trace. The controller reference is dropped and the error is
                // raised again as SourceCommunicationException, so callers see a single failure
                // type.
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: SetSourceFile: " + fileName);
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: SetSourceFile: " + ex.Message);
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: SetSourceFile: " + ex.StackTrace);
                sourceDeviceAccountController = null;
                throw new SourceCommunicationException();
            }

            // A missing or false Result, or a user cancel, also fails the source. For example,
            // CheckSourceFileCsv sets Result to true before reading, so a CSV with some rejected
            // rows still passes this check.
            if (lw != null && (lw.Result == null || !((bool)lw.Result) || lw.IsCanceled))
                throw new SourceCommunicationException();
        }

        /// <summary>
        /// Check is file correct for this copier
        /// </summary>
        /// <param name="fileName">File path</param>
        /// <returns>Is correct for this copier</returns>
        public override bool IsCorrectFileType(string fileName)
        {
            try
            {
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: IsCorrectFileType: Started: " + fileName);
                // A local document is used, so this check leaves the shared document field alone.
                // With XmlResolver set to null the loader does not fetch external resources such
                // as DTDs.
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                using (FileStream inputStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    document.Load(inputStream);
                }
                XmlElement root = document.DocumentElement;
                if (root != null)
                {
                    CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: IsCorrectFileType: rootName: " + root.Name);
                    // Only the root element name is compared. Any load or I/O error is logged and
                    // the method returns false.
                    if (root.Name == XML_MAIN_SECTION)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: IsCorrectFileType: Ex.Nessage: " + ex.Message);
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: IsCorrectFileType: Ex.StackTrace: " + ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Set destinations device model name
        /// </summary>
        /// <param name="modelName">Destination devices model name</param>
        public override void SetDestinationType(string modelName)
        {
            // Each destination setter raises isCheckTarget, so the next read of
            // IsSupportedByDestination recomputes against the new model or device list.
            targetModelName = modelName;
            isCheckTarget = true;
        }

        /// <summary>
        /// Clear destinatin devices
        /// </summary>
        public override void ClearDestinationDevices()
        {
            // Clears the list in place; the flag makes the empty list count as unsupported on the
            // next check.
            targetDeviceIDs.Clear();
            isCheckTarget = true;
        }

        /// <summary>
        /// Add destination device
        /// </summary>
        /// <param name="devieceId">Device id</param>
        public override void AddDestinationDevice(string devieceId)
        {
            // Duplicates are kept. An ID added twice gets two SetDataToDevice threads in
            // StartCopy.
            targetDeviceIDs.Add(devieceId);
            isCheckTarget = true;
        }

        /// <summary>
        /// Set destination devices
        /// </summary>
        /// <param name="deviceIds">Device ids</param>
        public override void SetDestinationDevices(IEnumerable<string> deviceIds)
        {
            // Replaces the whole list with the given IDs. deviceIds is enumerated directly, so it
            // must not be null.
            targetDeviceIDs = new List<string>();
            foreach (string id in deviceIds)
                targetDeviceIDs.Add(id);

            isCheckTarget = true;
        }

        /// <summary>
        /// Set destination file
        /// </summary>
        /// <param name="fileName">File path</param>
        public override void SetDestinationFile(string fileName)
        {
            // An empty or null path means no file output. Otherwise its extension picks the XML or
            // CSV writer in StartCopy.
            targetFilePath = fileName;
            isCheckTarget = true;
        }

        /// <summary>
        /// Start copy
        /// </summary>
        public override void Copy()
        {
            LoadingWindow lw = null;
            lw = new LoadingWindow();
            // StartCopy runs on the window's worker thread and starts the per-device and file
            // threads from there.
            lw.ProcessTread = new Thread(new ParameterizedThreadStart(StartCopy));

            lw.Text = LocalizeManager.GetLocalized("tool_multiset_prop");
            lw.SetHeaderText(LocalizeManager.GetLocalized("initializing"));
            // The file column layout is used only when a file target is set. Otherwise the window
            // uses the standard device columns that SetDataToDevice's detail rows expect.
            if (string.IsNullOrEmpty(targetFilePath))
                CoperUtilites.SetProgressStandardColumns(lw);
            else
                CoperUtilites.SetProgressFileColumns(lw);

            lw.SetProgressType(ProgressBarStyle.Blocks);
            lw.IsCloseOnCancel(true);
            // Details are enabled because every worker reports per-device or per-file rows through
            // AddExtendedMessage and calls OpenDetails on errors.
            lw.EnanleDetails = true;
            lw.ShowDialog();
        }

        /// <summary>
        /// No preparation step is needed; all work starts in Copy.
        /// </summary>
        public override void PreCopy()
        {
        }
        #endregion

        #region IMapper

        /// <summary>
        /// Get custom 1st title
        /// </summary>
        public string CustomTitle1
        {
            // Resource text used as the first custom title in the mapping view.
            get { return ResourceService.GetString("mapping_custom_acc_title"); }
        }

        /// <summary>
        /// Get custom 2nd title
        /// </summary>
        public string CustomTitle2
        {
            get { return ResourceService.GetString("mapping_custom2_title"); }
        }

        /// <summary>
        /// Get value type in string
        /// </summary>
        public Type GetValueType
        {
            // The mapping view works against the Account data class, whose public fields carry the
            // counter column names.
            get { return typeof(Fenvevo.Account.Data.AccountInfoData.Account); }
        }

        /// <summary>
        /// Get invisible properties list
        /// </summary>
        public List<string> InvisibleProperties
        {
            get
            {
                //scan
                return new List<string> { XML_SCAN_TOTAL };
            }
        }

        /// <summary>
        /// Get required properties list
        /// </summary>
        public List<string> RequiredProperties
        {
            get
            {
                // Returns a copy, so callers cannot alter reqColumnIds, which CheckSourceFileCsv
                // relies on.
                return new List<string>(reqColumnIds);
            }
        }

        /// <summary>
        /// Get mapped and indexed list of contents from mapped list
        /// </summary>
        /// <param name="mappedList">Mapped list</param>
        /// <returns>Mapped and indexed list of contents</returns>
        public List<List<string>> GetMappedContent(List<List<string>> mappedList)
        {
            // Makes sure the mapped list has an AccountSubName row. Each inner list is a property
            // name followed by its values. If no row starts with the sub-name, a row of the name
            // plus maxCount empty strings is inserted at the front, where maxCount is the longest
            // row including its name cell. Example: ["AccountID","1","2"] and
            // ["AccountName","a","b"] give maxCount 3, so ["AccountSubName","","",""] is inserted.
            string requiredProperty = XML_ACCOUNT_SUB_NAME;
            List<List<string>> result = new List<List<string>>();
            // result is the same list object as mappedList. The insert below therefore changes the
            // caller's list as well as the returned value.
            result = mappedList;

            List<string> newList = new List<string>(new string[] { requiredProperty });

            int maxCount = 0;
            bool isExists = false;
            foreach (List<string> row in mappedList)
            {
                // row[0] is read on every row, so each row must hold at least its name cell; an
                // empty row throws.
                if (row[0].Equals(requiredProperty))
                    isExists = true;

                if (row.Count > maxCount)
                    maxCount = row.Count;
            }

            // Empties are added only when the sub-name row is missing; the loop runs maxCount
            // times either way.
            for (int i = 0; i < maxCount; i++)
            {
                if (isExists==false)
                    newList.Add(string.Empty);
            }

            if (isExists==false)
                result.Insert(0, newList);

            return result;
        }

        /// <summary>
        /// Getter for MappedFieldCheckerList
        /// </summary>
        public List<MappedFieldChecker> mappedFieldCheckerList
        {
            get
            {
                // No field checkers are supplied: callers get null, not an empty list.
                return null;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Request user part
        /// </summary>
        private AccountsValue RequestUser()
        {
            // Shows a modal login dialog and wraps the entered login in a new AccountsValue. Any
            // dialog result other than OK returns null.
            LoginDialog ld = new LoginDialog();
            ld.HeaderText = LocalizeManager.GetLocalized("loginUserWindowCaption");
            DialogResult result = ld.ShowDialog();
            if (result == DialogResult.OK)
                return new AccountsValue(ld.Login);
            else
                return null;
        }

        private delegate AccountsValue RequestUserDelegate();

        /// <summary>
        /// Get data from a device
        /// </summary>
        /// <param name="threadData">Thread data</param>
        private void SourceDeviceAuthentication(object threadData)
        {
            // Resets the failure flag for this attempt. It is set again only when the user cancels
            // during the read.
            isSourceCommunicationFaild = false;

            IProgressSender sender = null;
            if (threadData != null)
            {
                // The LoadingWindow passes a Hashtable whose "progress-sender" entry is the
                // window's IProgressSender. All headers and progress go through it.
                sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];
                sender.SetHeaderText(LocalizeManager.GetLocalized("connectingToDevice"));
                sender.SetProgressType(ProgressBarStyle.Marquee);
            }

            // Reads on this same worker thread. On failure it leaves deviceAccountsTable null,
            // which SetSourceDevice then reports.
            GetDataFromDevice(threadData);
            if (sender.IsCanceled)
            {
                // On cancel, the controller and table are dropped so SetSourceDevice throws. On
                // success ThreadFinished is called before CloseProgress.
                isSourceCommunicationFaild = true;
                sourceDeviceAccountController = null;
                deviceAccountsTable = null;
                sender.CloseProgress();
            }
            else
            {
                sender.ThreadFinished();
                sender.CloseProgress();
            }
        }

        /// <summary>
        /// Takes the source device's accounts from the in-memory account database, not over the
        /// device connection. It fills accounts (counters) and deviceAccountsTable (ID, name,
        /// sub-name rows). On a read error or a cancel the table is set to null, which is the
        /// failure signal the caller tests.
        /// </summary>
        private void GetDataFromDevice(object threadData)
        {
            IProgressSender sender = null;
            if (threadData != null)
            {
                sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];
                sender.SetHeaderText(LocalizeManager.GetLocalized("readingAccountList"));
            }

            if (sender != null)
            {
                // A cancel before reading returns without creating a table. SetSourceDevice
                // already set it to null, so the source fails.
                if (sender.IsCanceled)
                {
                    sender.CloseProgress();
                    return;
                }

                sender.SetHeaderText(LocalizeManager.GetLocalized("readingAccountList"));
                sender.SetProgressType(ProgressBarStyle.Marquee);
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + String.Format(LocalizeManager.GetLocalized("connectedToDevice"), CoperUtilites.GetDeviceInformation(sourceDeviceID)));
                sender.IncrementProgress();
            }
            try
            {
                // accounts takes the device object's AccountsCounters list. The table rows built
                // below are matched to it by ACCOUNT_ID in GetListToSet, WriteToCsv and
                // CreateBaseElement.
                AccountingDevice source = AccountInfoMemoryDB.GetDeviceAccountObject(sourceDeviceID, false, false);
                accounts = source.AccountsCounters;

                DataTable tempTable = AccountInfoMemoryDB.GetDeviceCounters(sourceDeviceID);
                deviceAccountsTable = new AccountInfoDataSet.ACC_COUNTERSDataTable();

                AccountInfoDataSet.ACC_COUNTERSRow row;
                // Only rows whose DEVICE_ID equals the source are copied into the new table.
                foreach (AccountInfoDataSet.ACC_COUNTERSRow valueRow in tempTable.Rows)
                {
                    if (valueRow.DEVICE_ID == sourceDeviceID)
                    {
                        // Rows whose ACCOUNT_ID does not parse as an int are skipped. "12" is
                        // kept; "abc", "" and "2147483648" throw in int.Parse and are dropped.
                        try
                        {
                            int.Parse(valueRow.ACCOUNT_ID);
                        }
                        catch
                        {
                            continue;
                        }

                        // Only the four identity columns are copied; counters stay in the accounts
                        // list.
                        row = (AccountInfoDataSet.ACC_COUNTERSRow)deviceAccountsTable.NewRow();
                        row.DEVICE_ID = valueRow.DEVICE_ID;
                        row.ACCOUNT_ID = valueRow.ACCOUNT_ID;
                        row.ACCOUNT_NAME = valueRow.ACCOUNT_NAME;
                        row.ACCOUNT_SUBNAME = valueRow.ACCOUNT_SUBNAME;
                        deviceAccountsTable.Rows.Add(row);
                    }
                }
            }
            catch (Exception ex)
            {
                // Error path: a cancel only closes the window. Otherwise the failure is logged, a
                // detail row with "cantReadAccountList" is added, details are opened and the
                // thread is finished. The table is set to null so SetSourceDevice raises
                // SourceCommunicationException.
                if (sender != null)
                {
                    if (sender.IsCanceled)
                    {
                        sender.CloseProgress();
                        return;
                    }
                    sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                    sender.SetProgressType(ProgressBarStyle.Blocks);
                    CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + String.Format(LocalizeManager.GetLocalized("cantReadAccountList"), CoperUtilites.GetDeviceInformation(sourceDeviceID)));
                    CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + ex.Message);
                    CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + ex.StackTrace);
                    CoperUtilites.AddExtendedMessage(sender, sourceDeviceID, LocalizeManager.GetLocalized("cantReadAccountList"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("unknownError"), ProgressSenderIconList.ic_error, false);
                    sender.SetProgressType(ProgressBarStyle.Blocks);
                    deviceAccountsTable = null;
                    sender.OpenDetails();
                    sender.ThreadFinished();
                }
                return;
            }

            // A cancel after a successful read also discards the table, so the source still counts
            // as failed.
            if (threadData != null)
            {
                if (sender.IsCanceled)
                {
                    deviceAccountsTable = null;
                    sender.SetProgressType(ProgressBarStyle.Blocks);
                    sender.CloseProgress();
                    return;
                }
                else
                {
                    sender.SetProgressType(ProgressBarStyle.Blocks);
                }
            }

            CoperUtilites.WriteLog("MultiSet: AccountListCopier: " + LocalizeManager.GetLocalized("readAccountList"));
        }

        /// <summary>
        /// Writes the loaded list to one device. StartCopy runs it on its own thread per
        /// destination, with "device-id" in threadData. Order: administrator login check, exclusive
        /// write access and UnlockSecurity, optional RemoveAllAccounts, GetAccountList and
        /// GetDeviceAccountSettings, building the values, AddAccounts for new IDs, reporting IDs
        /// that already exist, releasing access and LockSecurity. The finally then refreshes
        /// polling and the memory database. Failures set the shared sender.Result to false, so one
        /// failed device marks the whole copy as failed.
        /// </summary>
        private void SetDataToDevice(object threadData)
        {
            if (threadData == null)
                return;

            bool isError = false;
            IProgressSender sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];
            string deviceID = (string)((Hashtable)threadData)["device-id"];

            string deviceDisplayName = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceID, "DISPLAY_NAME");
            string deviceIpAddress = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceID, "IP_ADDRESS");
            string deviceHostName = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceID, "HOST_NAME");

            string deviceModelName = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceID, "MODEL_NAME");
            string deviceBaseModelName = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceID, "BASE_MODEL_NAME");
            // Same base-model preference as the support checks, so the controller is created for
            // the model that passed those checks.
            if (deviceBaseModelName != null)
                deviceModelName = deviceBaseModelName;

            sender.SetHeaderText(LocalizeManager.GetLocalized("settingData"));
            CoperUtilites.WriteLog(string.Format("MultiSet: AccountListCopier: SetDataToDevice Started: {0}({1}) ", deviceModelName, deviceIpAddress));

            IAccountController accountController = null;

            if (sender.IsCanceled)
                return;

            // Requires an administrator login. On failure Result becomes false and the method
            // returns before any access is requested.
            if (!CoperUtilites.CheckLoginWithStandardDeviceColumns(sender, deviceID, LoginLevel.Administrator))
            {
                sender.Result = false;
                return;
            }

            // --- Request Exclusive Access ---
            if (sender.IsCanceled)
                return;

            AccessHandle accessHandle = null;
            try
            {
                AccessLevel accessLevel = new AccessLevel("Configuring", AccessMode.WriteMode);
                DeviceConnection myDeviceConnection = DeviceConnection.Instance;
                // Exclusive write access for this device. From here on the handle is released,
                // with its status message cleared first, before the later failure and cancel
                // returns and at the normal end.
                accessHandle = myDeviceConnection.RequestExclusiveAccess(deviceID, accessLevel, 0);

                ConnectionInfo connectionInfo = myDeviceConnection.GetPrimaryConnection(deviceID);
                AdaptorParams adaptorParams = connectionInfo.GetAdaptorParams();
                // The controller is built from the primary connection's adaptor parameters, the
                // chosen model name and the device ID.
                accountController = AccountController.GetController(adaptorParams, deviceModelName, deviceID);

                // Opens the device for changes. The later paths call LockSecurity and ignore any
                // error it raises.
                accountController.UnlockSecurity();
            }
            catch (Exception ex)
            {
                // On a connect failure the handle, if one was obtained, is released. Connection
                // and timeout errors get a connection-failed reason; any other exception is
                // reported as an authentication error.
                if (accessHandle != null)
                {
                    accessHandle.AccessLevel.StatusMsg = string.Empty;
                    DeviceConnection.Instance.ReleaseExclusiveAccess(accessHandle);
                }
                if (sender.IsCanceled)
                    return;

                sender.SetHeaderText(LocalizeManager.GetLocalized("error"));

                string errorMsg = LocalizeManager.GetLocalized("authenticationError");
                if (ex is ConnectException || ex is DeviceControllerTimeoutException)
                {
                    errorMsg = LocalizeManager.GetLocalized("deviceStatusErrorConnectionFailed");
                }

                CoperUtilites.WriteLog(string.Format(LocalizeManager.GetLocalized("cantConnect"), CoperUtilites.GetDeviceInformation(deviceID)));
                CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("connectingToDevice"), LocalizeManager.GetLocalized("Failed"), errorMsg, ProgressSenderIconList.ic_error, false);
                sender.OpenDetails();
                
                sender.Result = false;
                return;
            }
            if (sender.IsCanceled)
            {
                if (accessHandle != null)
                {
                    accessHandle.AccessLevel.StatusMsg = string.Empty;
                    DeviceConnection.Instance.ReleaseExclusiveAccess(accessHandle);
                }
                return;
            }
            CoperUtilites.WriteLog("MultiSet: AccountListCopier: " + string.Format(LocalizeManager.GetLocalized("connectedToDevice"), CoperUtilites.GetDeviceInformation(deviceID)));
            CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("connectingToDevice"), LocalizeManager.GetLocalized("Success"), string.Empty, ProgressSenderIconList.ic_success, false);
            
            IEventManager eventManager = EventManagerFactory.GetEventManager();

            // While this device is being written, a LOADING_WINDOW_CANCELED event is forwarded as
            // ACCOUNT_CONTROLLER_CANCLE_EVENT, tagged with this device's ID. The outer finally
            // removes the handler.
            GlobalEventHandler cancleEventHandler1 = delegate(object senderE, GlobalEventArgs e)
            {
                if (sender.IsCanceled)
                {
                    GlobalEventArgs eventArgs = new GlobalEventArgs("ACCOUNT_CONTROLLER_CANCLE_EVENT");
                    eventArgs["device_id"] = deviceID;
                    EventManagerFactory.GetEventManager().FireEvent("ACCOUNT_CONTROLLER_CANCLE_EVENT", this, eventArgs);
                }
            };

            eventManager.AddHandler("LOADING_WINDOW_CANCELED", cancleEventHandler1);

            // Collects the values sent through AddAccounts. It is declared outside the try because
            // the finally reads it to update names in the memory database.
            List<AccountsValue> deviceRequestAdds = new List<AccountsValue>();
            try
            {
                // #. Delete if it is nessesary
                if (DeletePreviousSettings)
                {
                    // Deletion gets a budget of 100 points per source row. Each
                    // ACCOUNT_CONTROLLER_RESULT for this device adds
                    // maximumProg*Count/accountsToDelete points, unless that would pass the
                    // budget. Example: 4 rows give 400 points; with 8 accounts on the device, a
                    // result with Count 2 adds 400*2/8 = 100.
                    int maximumProg = deviceAccountsTable.Rows.Count * 100;
                    int addedProgPoints = 0;
                    int accountsToDelete = accountController.GetAccountCount();

                    GlobalEventHandler progressEventHandler = delegate(object senderE, GlobalEventArgs e)
                    {
                        AccountsControllerResult result = e["ACCOUNT_CONTROLLER_RESULT"] as AccountsControllerResult;
                        if (result != null)
                        {
                            // When the device had no accounts, accountsToDelete is 0 and the
                            // handler adds nothing, which avoids a division by zero. The finally
                            // below then adds the whole budget.
                            if (result.DeviceID.Equals(deviceID) && !sender.IsCanceled && accountsToDelete != 0)
                            {
                                int points = maximumProg * result.Count / accountsToDelete;
                                if (addedProgPoints + points <= maximumProg)
                                {
                                    addedProgPoints += points;
                                    sender.IncrementProgress(points);
                                }
                            }
                        }
                    };
                    eventManager.AddHandler("ACCOUNT_CONTROLLER_RESULT", progressEventHandler);

                    try
                    {
                        CoperUtilites.WriteLog("MultiSet: AccountListCopier: accountController.ClearAccounts() Started");
                        // Removal errors are only logged. The copy goes on to read the list and
                        // add accounts.
                        accountController.RemoveAllAccounts();
                    }
                    catch (Exception ex)
                    {
                        CoperUtilites.WriteLog("MultiSet: AccountListCopier: accountController.ClearAccounts()");
                        CoperUtilites.WriteLog("MultiSet: AccountListCopier: " + ex.Message);
                        CoperUtilites.WriteLog("MultiSet: AccountListCopier: " + ex.StackTrace);
                    }
                    finally
                    {
                        // Tops up to exactly maximumProg even if removal failed or results were
                        // lost, so each device spends the same deletion share. The handler is then
                        // removed, so later results do not count twice.
                        int remainingPoints = maximumProg - addedProgPoints;
                        if (remainingPoints > 0)
                            sender.IncrementProgress(remainingPoints);
                        eventManager.RemoveHandler("ACCOUNT_CONTROLLER_RESULT", progressEventHandler);
                    }
                }

                if (sender.IsCanceled)
                {
                    if (accessHandle != null)
                    {
                        accessHandle.AccessLevel.StatusMsg = string.Empty;
                        DeviceConnection.Instance.ReleaseExclusiveAccess(accessHandle);
                    }
                    return;
                }

                AccountsListValue list;
                try
                {
                    CoperUtilites.WriteLog("MultiSet: AccountListCopier: accountController.GetAccountList()");
                    // Reads the device's current list to tell new IDs from existing ones. A
                    // controller error here releases access, relocks and fails this device.
                    list = accountController.GetAccountList();
                    CoperUtilites.WriteLog("MultiSet: AccountListCopier: accountController.GetAccountList(): no exception");
                    AccountUtilites.AddLogForAccountsValueList(list);
                }
                catch (AccountControllerException ex1)
                {
                    if (accessHandle != null)
                    {
                        accessHandle.AccessLevel.StatusMsg = string.Empty;
                        DeviceConnection.Instance.ReleaseExclusiveAccess(accessHandle);
                    }
                    try
                    {
                        accountController.LockSecurity();
                    }
                    catch { }

                    CoperUtilites.WriteLog("MultiSet: AccountListCopier: accountController.GetAccountCodes()");
                    CoperUtilites.WriteLog("MultiSet: AccountListCopier: " + ex1.Message);
                    CoperUtilites.WriteLog("MultiSet: AccountListCopier: " + ex1.StackTrace);
                    CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("dateWroteToDevice"), LocalizeManager.GetLocalized("Failed"), ex1.Message, ProgressSenderIconList.ic_error, false);
                    sender.Result = false;
                    sender.OpenDetails();
                    return;
                }

                if (sender.IsCanceled)
                {
                    if (accessHandle != null)
                    {
                        accessHandle.AccessLevel.StatusMsg = string.Empty;
                        DeviceConnection.Instance.ReleaseExclusiveAccess(accessHandle);
                    }
                    return;
                }

                //Get device value total model limit type
                bool isAccTotalLimit = false;
                AccountsDeviceValue acv = null;
                try
                {
                    // The balance settings decide isAccTotalLimit. Any exception, and later a null
                    // answer, fail this device after release and relock.
                    acv = accountController.GetDeviceAccountSettings();
                }
                catch (Exception ex)
                {
                    if (accessHandle != null)
                    {
                        accessHandle.AccessLevel.StatusMsg = string.Empty;
                        DeviceConnection.Instance.ReleaseExclusiveAccess(accessHandle);
                    }
                    try
                    {
                        accountController.LockSecurity();
                    }
                    catch { }
                    CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("dateWroteToDevice"), LocalizeManager.GetLocalized("Failed"), ex.Message, ProgressSenderIconList.ic_error, false);
                    sender.Result = false;
                    sender.OpenDetails();
                    return;
                }

                if (sender.IsCanceled)
                {
                    if (accessHandle != null)
                    {
                        accessHandle.AccessLevel.StatusMsg = string.Empty;
                        DeviceConnection.Instance.ReleaseExclusiveAccess(accessHandle);
                    }
                    return;
                }

                // isAccTotalLimit is true only when BalancePattern equals AccountingTotal.
                // GetListToSet passes it on to AccountUtilites.GetAccountsValue.
                if (acv != null)
                    isAccTotalLimit = acv.BalancePattern == balancePatterns.AccountingTotal;
                else
                {
                    if (accessHandle != null)
                    {
                        accessHandle.AccessLevel.StatusMsg = string.Empty;
                        DeviceConnection.Instance.ReleaseExclusiveAccess(accessHandle);
                    }
                    try
                    {
                        accountController.LockSecurity();
                    }
                    catch { }
                    // A null settings answer is reported with the fixed reason text
                    // "UNEXPECTED_RESPONSE" rather than a localized message.
                    CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("dateWroteToDevice"), LocalizeManager.GetLocalized("Failed"), "UNEXPECTED_RESPONSE", ProgressSenderIconList.ic_error, false);
                    sender.Result = false;
                    sender.OpenDetails();
                    return;
                }

                // The model info supplies the generation and the color flag that
                // ValidateAccountsValueForAdd uses below.
                AccountModel mod = accountController.GetModelInfo();
                List<AccountsValue> toEdit = GetListToSet(isAccTotalLimit, mod);
                List<AccountsValue> toAdd = new List<AccountsValue>();

                string validateErrorMsg = null;
                try
                {
                    // With DeletePreviousSettings, every value is added. Otherwise IDs already on
                    // the device go to toAdd, where they are only reported as failed, and the rest
                    // are added. Example: device holds 1 and 2, source holds 2 and 3: 3 is added
                    // and 2 is reported as already present.
                    if (DeletePreviousSettings)
                    {
                        deviceRequestAdds.AddRange(toEdit);
                    }
                    else
                    {
                        foreach (AccountsValue item in toEdit)
                        {
                            AccountsValue itemValue = item;
                            if (list.IsUserExists(itemValue.AccountID))
                                toAdd.Add(itemValue);
                            else
                                deviceRequestAdds.Add(itemValue);
                        }
                    }

                    // Handles results for this device only: writes a detail row per account (or
                    // one for the batch when Account is null), sets isError on any false Result,
                    // and adds Count*100 progress points.
                    GlobalEventHandler validationEventHandler = delegate(object senderE, GlobalEventArgs e)
                    {
                        AccountsControllerResult result = e["ACCOUNT_CONTROLLER_RESULT"] as AccountsControllerResult;
                        if (result != null)
                        {
                            if (result.DeviceID.Equals(deviceID) && !sender.IsCanceled)
                            {
                                if (result.Account != null)
                                {
                                    CoperUtilites.AddExtendedMessage(sender, result.DeviceID, string.Format(LocalizeManager.GetLocalized("mes_adding_account_id"), result.Account.AccountID), result.Result ? LocalizeManager.GetLocalized("Success") : LocalizeManager.GetLocalized("Failed"), result.Reason, result.Result ? ProgressSenderIconList.ic_success : ProgressSenderIconList.ic_error, false);
                                }
                                else
                                {
                                    CoperUtilites.AddExtendedMessage(sender, result.DeviceID, LocalizeManager.GetLocalized("Submitting accounts to device"), result.Result ? LocalizeManager.GetLocalized("Success") : LocalizeManager.GetLocalized("Failed"), result.Reason, result.Result ? ProgressSenderIconList.ic_success : ProgressSenderIconList.ic_error, false);
                                }

                                if (!result.Result)
                                    isError = true;

                                sender.IncrementProgress(result.Count * 100);
                            }
                        }
                    };

                    eventManager.AddHandler("ACCOUNT_CONTROLLER_RESULT", validationEventHandler);
                    try
                    {
                        // Checked again after the handler is registered; the finally below removes
                        // the handler on this return too.
                        if (sender.IsCanceled)
                        {
                            if (accessHandle != null)
                            {
                                accessHandle.AccessLevel.StatusMsg = string.Empty;
                                DeviceConnection.Instance.ReleaseExclusiveAccess(accessHandle);
                            }
                            return;
                        }

                        // Each value is adjusted by ValidateAccountsValueForAdd before sending.
                        // The generation defaults to jsAPl155 when no model is known. An exception
                        // in this loop is swallowed, the values after it stay unadjusted, and the
                        // add still runs.
                        if (deviceRequestAdds.Count > 0)
                        {
                            try
                            {
                                foreach (AccountsValue item in deviceRequestAdds)
                                {
                                    AccountsValue itemValue = item;
                                    AccountModel.DeviceGenerations generation = AccountModel.DeviceGenerations.jsAPl155;
                                    if (mod != null)
                                        generation = mod.DeviceGeneration;

                                    ValidateAccountsValueForAdd(itemValue, generation, mod.IsColor);
                                }
                            }
                            catch { }

                            CoperUtilites.WriteLog("MultiSet: AccountListCopier: accountController.AddAccounts()");
                            if (sender.IsCanceled)
                            {
                                if (accessHandle != null)
                                {
                                    accessHandle.AccessLevel.StatusMsg = string.Empty;
                                    DeviceConnection.Instance.ReleaseExclusiveAccess(accessHandle);
                                }
                                return;
                            }

                            AccountUtilites.AddLogForAccountsValueList(deviceRequestAdds);
                            // The whole batch goes out in one call. Per-account outcomes and
                            // progress arrive through the ACCOUNT_CONTROLLER_RESULT events handled
                            // above.
                            accountController.AddAccounts(deviceRequestAdds.ToArray());
                        }

                        if (sender.IsCanceled)
                        {
                            if (accessHandle != null)
                            {
                                accessHandle.AccessLevel.StatusMsg = string.Empty;
                                DeviceConnection.Instance.ReleaseExclusiveAccess(accessHandle);
                            }
                            return;
                        }

                        // Each ID that already exists gets a failed row with the "already exists"
                        // reason and 100 progress points, and the device ends with isError set.
                        if (toAdd.Count > 0)
                        {
                            CoperUtilites.WriteLog("MultiSet: AccountListCopier: accountController.accountToEdit()");
                            foreach (AccountsValue valueRow in toAdd)
                            {
                                AccountsValue item = valueRow;
                                CoperUtilites.AddExtendedMessage(sender, deviceID, string.Format(LocalizeManager.GetLocalized("mes_adding_account_id"), item.AccountID), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("exc_already_account"), ProgressSenderIconList.ic_error, false);
                                sender.IncrementProgress(100);
                            }
                            isError = true;
                        }
                    }
                    finally
                    {
                        // Removed in a finally, so no later result event from another step reaches
                        // this handler.
                        eventManager.RemoveHandler("ACCOUNT_CONTROLLER_RESULT", validationEventHandler);
                    }
                }
                catch (Exception ex)
                {
                    // Any error while adding fails this device: access is released, a detail row
                    // shows the message, Result becomes false and details open.
                    CoperUtilites.WriteErrorLog("DeviceMultiSet: AccountListCopier: " + ex.Message);
                    CoperUtilites.WriteErrorLog("DeviceMultiSet: AccountListCopier: " + ex.StackTrace);
                    if (ex is AccountControllerException)
                        validateErrorMsg = ex.Message;

                    if (accessHandle != null)
                    {
                        accessHandle.AccessLevel.StatusMsg = string.Empty;
                        DeviceConnection.Instance.ReleaseExclusiveAccess(accessHandle);
                    }
                    CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("dateWroteToDevice"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized(ex.Message), ProgressSenderIconList.ic_error, false);
                    isError = true;
                    sender.Result = false;
                    sender.OpenDetails();
                    return;
                }
                
                CoperUtilites.WriteLog("MultiSet: AccountListCopier: " + string.Format(LocalizeManager.GetLocalized("AccountListSet"), CoperUtilites.GetDeviceInformation(deviceID)));

                // --- Done ---
                if (accessHandle != null)
                {
                    // Normal end: access is released and the device relocked before the outcome
                    // row is written.
                    accessHandle.AccessLevel.StatusMsg = string.Empty;
                    DeviceConnection.Instance.ReleaseExclusiveAccess(accessHandle);
                }

                try
                {
                    accountController.LockSecurity();
                }
                catch { }

                if (sender.IsCanceled) return;

                // The success row appears only if no add result failed and no existing IDs were
                // met. Otherwise a failed row is written, with validateErrorMsg as the reason when
                // it was set.
                if (!isError)
                {
                    CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("dateWroteToDevice"), LocalizeManager.GetLocalized("Success"), string.Empty, ProgressSenderIconList.ic_success, false);
                }
                else
                {
                    CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("dateWroteToDevice"), LocalizeManager.GetLocalized("Failed"), validateErrorMsg == null ? string.Empty : validateErrorMsg, ProgressSenderIconList.ic_error, false);
                    sender.OpenDetails();
                    sender.Result = false;
                    return;
                }
            }
            finally
            {
                // Runs on every exit from the try above, including failures and cancels. Exits
                // before the try, such as login or connect failures, skip it. Unless the window
                // was canceled, it refreshes the device's polling data and then writes the names
                // of the added accounts into the memory database.
                eventManager.RemoveHandler("LOADING_WINDOW_CANCELED", cancleEventHandler1);

                if (!sender.IsCanceled)
                {
                    // Polling gets a budget of 100 points per source row. For a report below 100,
                    // points = maximum*(Progress-addedPercents)/100. Example with 5 rows (500):
                    // Progress 40 adds 200; Progress 70 adds 500*30/100 = 150; Progress 100 adds
                    // the remaining 500-350 = 150.
                    int maximum = deviceAccountsTable.Rows.Count * 100;
                    int addedPercents = 0;
                    int addedPoints = 0;

                    GlobalEventHandler pollingEventHandler = delegate(object senderE, GlobalEventArgs e)
                    {
                        AccountPollingResult result = e["ACCOUNT_POLLING_RESULT"] as AccountPollingResult;
                        if (result != null && result.DeviceID == deviceID)
                        {
                            if (result.Result)
                            {
                                int points = 0;
                                if (result.Progress == 100)
                                {
                                    CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("readingAccountList"), LocalizeManager.GetLocalized("Success"), string.Empty, ProgressSenderIconList.ic_success, false);
                                    points = maximum - addedPoints;
                                }
                                else
                                {
                                    points = (int)((double)maximum * (double)(result.Progress - addedPercents) / 100d);
                                    // addedPercents moves only when points is nonzero. Small steps
                                    // that round to zero are then counted later, once their sum is
                                    // worth at least one point.
                                    if (points != 0)
                                        addedPercents = result.Progress;
                                    addedPoints += points;
                                }

                                sender.IncrementProgress(points);
                            }
                            else
                            {
                                // A polling failure marks this device failed and opens the
                                // details, even after a successful write.
                                CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("readingAccountList"), LocalizeManager.GetLocalized("Failed"), result.Reason, ProgressSenderIconList.ic_error, false);
                                isError = true;
                                sender.OpenDetails();
                                sender.Result = false;
                            }
                        }
                    };
                    eventManager.AddHandler("ACCOUNT_POLLING_RESULT", pollingEventHandler);

                    GlobalEventHandler cancleEventHandler2 = delegate(object senderE, GlobalEventArgs e)
                    {
                        if (sender.IsCanceled)
                        {
                            GlobalEventArgs eventArgs = new GlobalEventArgs("ACCOUNT_POLLING_CANCLE_EVENT");
                            // A window cancel during the refresh is forwarded as
                            // ACCOUNT_POLLING_CANCLE_EVENT, without a device ID.
                            EventManagerFactory.GetEventManager().FireEvent("ACCOUNT_POLLING_CANCLE_EVENT", this, eventArgs);
                        }
                    };
                    eventManager.AddHandler("LOADING_WINDOW_CANCELED", cancleEventHandler2);

                    // Both handlers are removed as soon as this call returns. Only events raised
                    // during the call count toward progress.
                    AccountPolling.RefreshDeviceImmediate(deviceID, AccountPolling.AccountPollingProperties.All);

                    eventManager.RemoveHandler("ACCOUNT_POLLING_RESULT", pollingEventHandler);
                    eventManager.RemoveHandler("LOADING_WINDOW_CANCELED", cancleEventHandler2);

                    try
                    {
                        AccountModel mod = accountController.GetModelInfo();
                        // Runs only when model info exists and Caption is false. For each added
                        // account the memory database now holds, an ACC_COUNTERS child with
                        // ACCOUNT_NAME and ACCOUNT_SUBNAME is attached to one ACC_DEVICE object.
                        // All of them are written in a single InsertUpdateAccountingEntry call;
                        // errors are only logged.
                        if (mod != null && !mod.Caption)
                        {
                            ObjectE toInsert = new ObjectE(new object[] { deviceID });
                            toInsert.TableName = "ACC_DEVICE";

                            Account.Data.AccountInfoData.Account origAccount = null;
                            
                            foreach (AccountsValue account in deviceRequestAdds)
                            {
                                AccountsValue item = account;

                                origAccount = AccountInfoMemoryDB.GetAccountObject(deviceID, item.AccountID);
                                // Accounts the refresh did not produce in the memory database are
                                // skipped, so no new records are created here.
                                if (origAccount != null && origAccount.AccountID != null)
                                {
                                    ObjectE innerObject = new ObjectE(new object[] { deviceID, item.AccountID });
                                    innerObject.Properties.Add("ACCOUNT_NAME", item.AccountName);
                                    innerObject.Properties.Add("ACCOUNT_SUBNAME", item.AccountSubName);
                                    innerObject.TableName = "ACC_COUNTERS";
                                    toInsert.InnerObjects.Add(innerObject);
                                }
                            }

                            if (toInsert.InnerObjects.Count > 0)
                                AccountInfoMemoryDB.InsertUpdateAccountingEntry(deviceID, toInsert, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        CoperUtilites.WriteErrorLog("DeviceMultiSet: AccountListCopier: " + ex.Message);
                        CoperUtilites.WriteErrorLog("DeviceMultiSet: AccountListCopier: " + ex.StackTrace);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the copy on the window's worker thread. Result is set to true up front, because the
        /// writer threads only ever set it to false. It sizes the progress bar, starts every
        /// writer, joins them, and sets the final header before finishing the window.
        /// </summary>
        private void StartCopy(object threadData)
        {
            IProgressSender sender = null;
            if (threadData != null)
            {
                sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];
                sender.Result = true;
            }

            if (sender != null)
            {
                if (sender.IsCanceled)
                    return;

                //reset progress
                sender.SendProgress(0);

                // Progress maximum = devices × rows × 100 × (3 with deletion, else 2), plus 1 when
                // a file is written, and at least 1. Example: 2 devices and 10 rows without
                // deletion give 2*10*100*2 = 4000, or 4001 with a file. The shares match the
                // adding (Count*100), polling (100 per row) and deletion (100 per row) budgets in
                // SetDataToDevice.
                int maximum = targetDeviceIDs.Count * deviceAccountsTable.Rows.Count * 100 * (deletePreviousSettings ? 3 : 2);
                if (!string.IsNullOrEmpty(targetFilePath))
                    maximum++;

                // Keeps the maximum above zero when there are no devices or no rows.
                if (maximum == 0)
                    maximum++;

                sender.SetProgressMaximum(maximum);
            }

            //copy to devices from list
            List<Thread> multisetThreads = new List<Thread>();
            if (targetDeviceIDs.Count != 0)
            {
                foreach (string deviceId in targetDeviceIDs)
                {
                    CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: Start write to device " + CoperUtilites.GetDeviceInformation(deviceId));
                    // One thread per destination, all running at the same time. Each gets its own
                    // Hashtable carrying the shared progress sender and its device ID.
                    Thread thread = new Thread(new ParameterizedThreadStart(SetDataToDevice));
                    Hashtable hash = new Hashtable();
                    hash["progress-sender"] = ((Hashtable)threadData)["progress-sender"];
                    hash["device-id"] = deviceId;
                    thread.Start(hash);
                    multisetThreads.Add(thread);
                }
            }

            Thread deviceToFileThread = null;

            //copy to file
            if (!string.IsNullOrEmpty(targetFilePath))
            {
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: Start write to file " + targetFilePath);
                // The writer is chosen by lower-cased extension, as in SetSourceFile: ".xml" uses
                // WriteToXml and ".csv" uses WriteToCsv. The file thread runs alongside the device
                // threads.
                string ext = Path.GetExtension(targetFilePath).ToLower();

                switch (ext)
                {
                    case ".xml":
                        deviceToFileThread = new Thread(new ParameterizedThreadStart(WriteToXml));
                        break;
                    case ".csv":
                        deviceToFileThread = new Thread(new ParameterizedThreadStart(WriteToCsv));
                        break;
                    default:
                        break;
                }

                Hashtable hash = new Hashtable();
                hash["progress-sender"] = ((Hashtable)threadData)["progress-sender"];

                deviceToFileThread.Start(hash);
            }


            //#. Clean up
            foreach (Thread thread in multisetThreads)
            {
                // StartCopy waits for every device thread and then the file thread before it
                // writes the summary header and calls ThreadFinished.
                thread.Join();
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: Write to device ends");
            }

            if (deviceToFileThread != null)
            {
                deviceToFileThread.Join();
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: Write to file ends");
            }
            // Header choice: exactly one device gives that device's text; otherwise a file target
            // gives "sent to file"; otherwise "sent to all". With one device and a file, the
            // device text wins.
            if (targetDeviceIDs.Count == 1)
            {
                string status = string.Format(LocalizeManager.GetLocalized("AccountListSet"), CoperUtilites.GetShortDeviceInformation(targetDeviceIDs[0]));
                sender.SetHeaderText(status);
            }
            else if (!string.IsNullOrEmpty(targetFilePath))
            {
                sender.SetHeaderText(LocalizeManager.GetLocalized("accountListSentToFile"));
            }
            else
                sender.SetHeaderText(LocalizeManager.GetLocalized("accountListSentToAll"));

            sender.SetWindowCaption(LocalizeManager.GetLocalized("tool_multiset_prop"));

            sender.ThreadFinished();
            CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: Copy ends");
        }

        /// <summary>
        /// Builds the XML in the shared document field, saves it over targetFilePath, and calls
        /// AddChecksum on the saved file. CheckSourceFile calls CheckChecksum on XML sources when
        /// they are read back.
        /// </summary>
        private void WriteToXml(object threadData)
        {
            if (threadData == null)
                return;

            IProgressSender sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];

            CreateDocument(threadData);
            try
            {
                // A cancel after building skips the save, so no file is written.
                if (sender.IsCanceled)
                    return;

                document.Save(targetFilePath);
                CoperUtilites.AddChecksum(targetFilePath);
            }
            catch (XmlException ex)
            {
                // XML errors and I/O or access errors give the same detail row, open the details
                // and set Result to false. Other exception types are not caught here.
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + LocalizeManager.GetLocalized("cantCreateFile"));
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + ex.Message);
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + ex.StackTrace);
                CoperUtilites.AddExtendedMessage(sender, targetFilePath, LocalizeManager.GetLocalized("CreateFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("UnknownError"), ProgressSenderIconList.ic_error, true);
                sender.OpenDetails();
                sender.Result = false;
                return;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + LocalizeManager.GetLocalized("cantCreateFile"));
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + ex.Message);
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + ex.StackTrace);
                CoperUtilites.AddExtendedMessage(sender, targetFilePath, LocalizeManager.GetLocalized("CreateFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("UnknownError"), ProgressSenderIconList.ic_error, true);
                sender.OpenDetails();
                sender.Result = false;
                return;
            }

            CoperUtilites.AddExtendedMessage(sender, targetFilePath, LocalizeManager.GetLocalized("dateWroteToFile"), LocalizeManager.GetLocalized("Success"), string.Empty, ProgressSenderIconList.ic_success, true);
        }

        /// <summary>
        /// Writes a header of the 13 column IDs, then one line per table row. Cells are separated
        /// by the current culture's list separator, and parseCSV splits by the same setting, so
        /// files read back correctly only under the same culture. Example: with "," the header
        /// starts "AccountID,AccountName,AccountSubName,...".
        /// </summary>
        private void WriteToCsv(object threadData)
        {
            if (threadData == null)
                return;

            IProgressSender sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];
            
            // Taken from the worker thread's culture at write time.
            string separator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;

            try
            {
                // append is false, so an existing file is overwritten. The text is UTF-8.
                StreamWriter sr = new StreamWriter(targetFilePath, false, Encoding.UTF8);

                int i;
                for (i = 0; i < acclstColumnIds.Length; i++)
                {
                    sr.Write(acclstColumnIds[i]);
                    if (i < acclstColumnIds.Length - 1)
                        sr.Write(separator);
                }
                sr.WriteLine();

                if (sender.IsCanceled)
                    return;

                foreach (AccountInfoDataSet.ACC_COUNTERSRow row in deviceAccountsTable.Rows)
                {
                    StringBuilder sb = new StringBuilder();
                    // Each identity value ends with a separator, so the counter cells that follow
                    // start in the fourth column.
                    sb.Append(row.ACCOUNT_ID + separator);
                    sb.Append(row.ACCOUNT_NAME + separator);
                    sb.Append(row.ACCOUNT_SUBNAME + separator);

                    StringBuilder sb2 = new StringBuilder();
                    
                    // Counters come from the first account with the same ID. Without a match, the
                    // limit fields are left empty, so that every row has all 13 columns.
                    foreach (Fenvevo.Account.Data.AccountInfoData.Account item in accounts)
                    {
                        if (item.AccountID != row.ACCOUNT_ID)
                            continue;

                        sb2.Append(item.PrintTotalR + separator);
                        sb2.Append(item.PrintFullColorR + separator);
                        sb2.Append(item.PrintSingleColorR + separator);
                        sb2.Append(item.CopyTotalR + separator);
                        sb2.Append(item.CopyFullColorR + separator);
                        sb2.Append(item.CopySinglecolorR + separator);
                        sb2.Append(item.ScanTotalR + separator);
                        sb2.Append(item.ScanOtherR + separator);
                        sb2.Append(item.FAXTransmissionR + separator);
                        sb2.Append(item.FAXTransmissionPortR);
                        break;
                    }
                    // Worked count: new string[10] joined gives nine separators. Together with the
                    // three identity cells, each ending in a separator, that makes 12 separators
                    // and 13 cells.
                    if (sb2.Length == 0)
                        sb2.Append(string.Join(separator, new string[acclstColumnIds.Length - 3]));

                    // One progress point per row.
                    sender.IncrementProgress();
                    sr.Write(sb.ToString() + sb2.ToString());
                    sr.WriteLine();
                }
                sr.Close();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + LocalizeManager.GetLocalized("cantCreateFile"));
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + ex.Message);
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + ex.StackTrace);
                CoperUtilites.AddExtendedMessage(sender, targetFilePath, LocalizeManager.GetLocalized("CreateFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("UnknownError"), ProgressSenderIconList.ic_error, true);
                sender.OpenDetails();
                sender.Result = false;
                return;
            }
            CoperUtilites.AddExtendedMessage(sender, targetFilePath, LocalizeManager.GetLocalized("dateWroteToFile"), LocalizeManager.GetLocalized("Success"), string.Empty, ProgressSenderIconList.ic_success, true);
        }

        /// <summary>
        /// Streams the file with XmlReader. Nothing counts until the root element is seen, which
        /// creates a fresh table and list. Each AccountValue start tag creates a pending row and
        /// account, child elements fill them from their "value" attribute, and the end tag stores
        /// both. Example: AccountValue with AccountID value "7" and AccountName value "A" yields
        /// one row with ID 7, name A and DEVICE_ID "DeviceID".
        /// </summary>
        private void ReadFromXml(object threadData)
        {
            CoperUtilites.WriteLog("MultiSet: AccountListCopier: Read from file starts");
            bool isXML = false;
            if (threadData == null)
                return;

            IProgressSender sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];
            
            XmlReader reader = null;

            CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: ReadFromXml: Create " + sourceFilePath);
            try
            {
                // Only InvalidOperationException is handled here. Other exceptions from
                // XmlReader.Create reach the caller, which is CheckSourceFile's outer catch.
                reader = XmlReader.Create(sourceFilePath);
            }
            catch (InvalidOperationException)
            {
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: File " + sourceFilePath + " does not XML file");
                CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("msGetDeviceInformationFromSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.ic_error, true);
                sender.OpenDetails();
                sender.Result = false;
                return;
            }

            CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: ReadFromXml: start read");

            AccountInfoDataSet.ACC_COUNTERSRow tempRow = null;
            Fenvevo.Account.Data.AccountInfoData.Account tempAccount = null;

            try
            {
                while (reader.Read())
                {
                    #region reading data
                    // Nodes before the root, such as the declaration and whitespace, are skipped.
                    if (!isXML)
                    {
                        if (reader.LocalName == XML_MAIN_SECTION)
                        {
                            isXML = true;
                            deviceAccountsTable = new AccountInfoDataSet.ACC_COUNTERSDataTable();
                            accounts = new List<Account.Data.AccountInfoData.Account>();
                        }
                        continue;
                    }

                    switch (reader.LocalName)
                    {
                        case XML_ACCOUNT_VALUE:
                            {
                                // The table exists once the root was seen, so AccountValue nodes
                                // are only handled inside a matched root.
                                if (deviceAccountsTable == null)
                                    continue;

                                if (reader.IsStartElement())
                                {
                                    tempRow = (AccountInfoDataSet.ACC_COUNTERSRow)deviceAccountsTable.NewRow();
                                    tempAccount = new Fenvevo.Account.Data.AccountInfoData.Account();
                                }
                                else
                                {
                                    // The end tag stores the pending row only when an AccountID
                                    // child set an ID. DEVICE_ID gets the fixed text "DeviceID"
                                    // because file rows belong to no device.
                                    if (tempRow.ACCOUNT_ID != null)
                                    {
                                        //set devID from miltifunction settings
                                        tempRow.DEVICE_ID = "DeviceID";

                                        deviceAccountsTable.Rows.Add(tempRow);
                                        accounts.Add(tempAccount);
                                    }
                                }
                            }
                            break;

                        case XML_ACCOUNT_ID:
                            {
                                // Identity values go into both the table row and the account
                                // object, so later lookups by ACCOUNT_ID find the matching
                                // counters.
                                if (tempAccount != null && tempRow != null)
                                {
                                    string name = reader.LocalName;
                                    string value = reader.GetAttribute(XML_VALUE);
                                    tempRow.ACCOUNT_ID = value;
                                    tempAccount.AccountID = value;
                                }
                            }
                            break;

                        case XML_ACCOUNT_NAME:
                            {
                                if (tempAccount != null && tempRow != null)
                                {
                                    string name = reader.LocalName;
                                    string value = reader.GetAttribute(XML_VALUE);

                                    tempRow.ACCOUNT_NAME = value;
                                    tempAccount.AccountName = value;
                                }
                            }
                            break;

                        case XML_ACCOUNT_SUB_NAME:
                            {
                                if (tempAccount != null && tempRow != null)
                                {
                                    string name = reader.LocalName;
                                    string value = reader.GetAttribute(XML_VALUE);

                                    tempRow.ACCOUNT_SUBNAME = value;
                                    tempAccount.AccountSubName = value;
                                }
                            }
                            break;

                        case XML_PRINT_TOTAL:
                        case XML_PRINT_FULL_COLOR:
                        case XML_PRINT_SINGLE_COLOR:
                        case XML_COPY_TOTAL:
                        case XML_COPY_FULL_COLOR:
                        case XML_COPY_SINGLE_COLOR:
                        case XML_SCAN_TOTAL:
                        case XML_SCAN_OTHER:
                        case XML_FAX_TRANSMISSION:
                        case XML_FAX_TRANSMISSION_PORT:
                            {
                                if (tempAccount != null)
                                {
                                    string name = reader.LocalName;
                                    string value = reader.GetAttribute(XML_VALUE);
                                    // Counters are set by reflection, with the element name as the
                                    // field name. Values stay strings exactly as read from the
                                    // attribute.
                                    tempAccount.GetType().GetField(name).SetValue(tempAccount, value);
                                }
                            }
                            break;

                        default:
                            break;
                    }
                    #endregion
                }
            }
            catch (XmlException ex)
            {
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: File " + sourceFilePath + " does not XML file");
                CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("msGetDeviceInformationFromSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.ic_error, true);
                sender.OpenDetails();
                sender.Result = false;
                return;
            }
            finally
            {
                // The reader is closed in the finally on success, on an XML error and on any other
                // exception.
                reader.Close();
            }

            // isXML is true once the root was found. A file without that root reports a wrong
            // format and sets Result to false.
            if (isXML)
            {
                CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("msGetDeviceInformationFromSourceFile"), LocalizeManager.GetLocalized("Success"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.ic_success, true);
                CoperUtilites.WriteLog("MultiSet: AccountListCopier: Read from file Success");
            }
            else
            {
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: File " + sourceFilePath + " does not XML file");
                CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("msGetDeviceInformationFromSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.ic_error, true);
                sender.OpenDetails();
                sender.Result = false;

                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: Read from file faild");
            }
        }

        /// <summary>
        /// Returns true only when at least one row was rejected for a missing ID or name. The
        /// caller then keeps the window open so the user can read the details. Row 0 is the header,
        /// and columns are found by name with IndexOf, so their order in the file is free. Example:
        /// header "AccountName,AccountID" with line "Bob,12" gives ID 12 and name Bob.
        /// </summary>
        private bool ReadFromCSV(object threadData)
        {
            CoperUtilites.WriteLog("MultiSet: AccountListCopier: Read from file starts");
            bool isCSV = false;
            if (threadData == null)
                return false;

            IProgressSender sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];
            
            CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: ReadFromCsv: start reading");
            bool hasFailedAccounts = false;
            AccountInfoDataSet.ACC_COUNTERSRow tempRow = null;
            Fenvevo.Account.Data.AccountInfoData.Account tempAccount = null;

            try
            {
                // parseCSV throws on a non-integer AccountID, which lands in the catch below as a
                // wrong-format file. The table and list are replaced only after parsing succeeds.
                List<List<string>> info = parseCSV(sourceFilePath);
                if (info != null)
                    isCSV = true;

                deviceAccountsTable = new AccountInfoDataSet.ACC_COUNTERSDataTable();
                accounts = new List<Account.Data.AccountInfoData.Account>();

                // Starts at 1 to skip the header line.
                for (int i = 1; i <= info.Count - 1; i++)
                {
                    tempRow = (AccountInfoDataSet.ACC_COUNTERSRow)deviceAccountsTable.NewRow();
                    tempAccount = new Fenvevo.Account.Data.AccountInfoData.Account();
                    //set devID from miltifunction settings
                    tempRow.DEVICE_ID = "DeviceID";
                    int counter = 0;
                    foreach (string item in acclstColumnIds)
                    {
                        switch (item)
                        {
                            case XML_ACCOUNT_ID:
                                {
                                    if (tempAccount != null && tempRow != null)
                                    {
                                        // AccountID and AccountName are looked up without a header
                                        // check because CheckSourceFileCsv has already verified
                                        // them. A data line with fewer cells than the needed index
                                        // throws, and the whole file is reported as wrong format.
                                        tempRow.ACCOUNT_ID = info[i][info[0].IndexOf(XML_ACCOUNT_ID)];
                                        tempAccount.AccountID = info[i][info[0].IndexOf(XML_ACCOUNT_ID)];
                                    }
                                }
                                break;

                            case XML_ACCOUNT_NAME:
                                {
                                    if (tempAccount != null && tempRow != null)
                                    {
                                        tempRow.ACCOUNT_NAME = info[i][info[0].IndexOf(XML_ACCOUNT_NAME)];
                                        tempAccount.AccountName = info[i][info[0].IndexOf(XML_ACCOUNT_NAME)];
                                    }
                                }
                                break;

                            case XML_ACCOUNT_SUB_NAME:
                                {
                                    if (tempAccount != null && tempRow != null)
                                    {
                                        // The sub-name and counters are optional: they are read
                                        // only when their column exists in the header.
                                        if (info[0].Contains(XML_ACCOUNT_SUB_NAME))
                                        {
                                            tempRow.ACCOUNT_SUBNAME = info[i][info[0].IndexOf(XML_ACCOUNT_SUB_NAME)];
                                            tempAccount.AccountSubName = info[i][info[0].IndexOf(XML_ACCOUNT_SUB_NAME)];
                                        }
                                    }
                                }
                                break;

                            case XML_PRINT_TOTAL:
                            case XML_PRINT_FULL_COLOR:
                            case XML_PRINT_SINGLE_COLOR:
                            case XML_COPY_TOTAL:
                            case XML_COPY_FULL_COLOR:
                            case XML_COPY_SINGLE_COLOR:
                            case XML_SCAN_TOTAL:
                            case XML_SCAN_OTHER:
                            case XML_FAX_TRANSMISSION:
                            case XML_FAX_TRANSMISSION_PORT:
                                {
                                    if (tempAccount != null)
                                    {
                                        if (info[0].Contains(item))
                                        {
                                            tempAccount.GetType().GetField(item).SetValue(tempAccount, info[i][info[0].IndexOf(item)]);
                                        }
                                    }
                                }
                                break;

                            default:
                                break;
                        }
                        counter++;
                    }

                    // A row is kept only when the trimmed ID and name are both non-empty. The
                    // stored values keep their original spacing. A blank ID or name would be kept
                    // by trim but rejected here.
                    if (!string.IsNullOrEmpty(tempAccount.AccountID.Trim()) && !string.IsNullOrEmpty(tempAccount.AccountName.Trim()))
                    {
                        {
                            deviceAccountsTable.Rows.Add(tempRow);
                            accounts.Add(tempAccount);
                        }
                    }
                    else
                    {
                        string excMsg = LocalizeManager.GetLocalized("MsFailedAccountImportNoFields");
                        
                        // The message says which field is missing: both, only the ID (naming the
                        // account by its name), or only the name (naming it by its ID).
                        if (string.IsNullOrEmpty(tempAccount.AccountID.Trim()) && string.IsNullOrEmpty(tempAccount.AccountName.Trim()))
                        {
                            excMsg = LocalizeManager.GetLocalized("MsFailedAccountImportNoFields");
                        }
                        else if (string.IsNullOrEmpty(tempAccount.AccountID.Trim()))
                        {
                            excMsg = string.Format(LocalizeManager.GetLocalized("MsFailedAccountImportNoID"), tempAccount.AccountName.Trim());
                        }
                        else if (string.IsNullOrEmpty(tempAccount.AccountName.Trim()))
                        {
                            excMsg = string.Format(LocalizeManager.GetLocalized("MsFailedAccountImportNoName"), tempAccount.AccountID.Trim());
                        }

                        CoperUtilites.AddExtendedMessage(sender, System.IO.Path.GetFileName(sourceFilePath), LocalizeManager.GetLocalized("msGetDeviceInformationFromSourceFile"), LocalizeManager.GetLocalized("Failed"), excMsg, ProgressSenderIconList.ic_error, true);
                        sender.OpenDetails();
                        hasFailedAccounts = true;
                    }
                }
                // isCSV is true whenever parseCSV returned a list, so the success row appears even
                // when some rows were rejected above.
                if (isCSV)
                {
                    CoperUtilites.AddExtendedMessage(sender, System.IO.Path.GetFileName(sourceFilePath), LocalizeManager.GetLocalized("msGetDeviceInformationFromSourceFile"), LocalizeManager.GetLocalized("Success"), string.Empty, ProgressSenderIconList.ic_success, true);
                    CoperUtilites.WriteLog("MultiSet: AccountListCopier: Read from file Success");
                }
                else
                {
                    CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: File " + sourceFilePath + " does not XML file");
                    CoperUtilites.AddExtendedMessage(sender, System.IO.Path.GetFileName(sourceFilePath), LocalizeManager.GetLocalized("msGetDeviceInformationFromSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.ic_error, true);
                    sender.OpenDetails();
                    sender.Result = false;

                    CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: Read from file faild");
                }
            }
            catch (Exception ex)
            {
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: File " + sourceFilePath + " does not CSV file");
                CoperUtilites.AddExtendedMessage(sender, System.IO.Path.GetFileName(sourceFilePath), LocalizeManager.GetLocalized("msGetDeviceInformationFromSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.ic_error, true);
                sender.OpenDetails();
                sender.Result = false;
            }
            return hasFailedAccounts;
        }

        /// <summary>
        /// Check source file in second thread
        /// </summary>
        /// <param name="threadData">Thread data</param>
        private void CheckSourceFile(object threadData)
        {
            // Validates an XML source in a fixed order: the file exists, its extension is ".XML"
            // (compared case-insensitively after ToUpper), it passes the schema next to the
            // assembly, it loads into the shared document, its root name matches, and its checksum
            // is checked. Only then does ReadFromXml fill the table and list. Each failure adds a
            // detail row, sets Result to false and finishes the thread; success sets Result to
            // true and closes the window.
            CoperUtilites.WriteLog("MultiSet: AccountListCopier: Validate starts");
            IProgressSender sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];
            
            try
            {
                //check file exists
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: Checks exist");
                if (!File.Exists(sourceFilePath))
                {
                    CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: File " + sourceFilePath + " does not exist");
                    CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("wrongSourceFile"), ProgressSenderIconList.ic_error, true);
                    sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                    sender.OpenDetails();
                    sender.Result = false;
                    sender.ThreadFinished();
                    return;
                }

                //check file extension
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: Checks extention");
                if (!Path.GetExtension(sourceFilePath).ToUpper().Equals(".XML"))
                {
                    CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: File " + sourceFilePath + " does not XML file");
                    CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("MsCsvFormatUndefined"), ProgressSenderIconList.ic_error, true);
                    sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                    sender.OpenDetails();
                    sender.Result = false;
                    sender.ThreadFinished();
                    return;
                }
                string assemblyLocation = Assembly.GetExecutingAssembly().Location;
                FileInfo info = new FileInfo(assemblyLocation);
                // The schema path is the executing assembly's directory followed by
                // SCHEMA_FILE_NAME. Example: an assembly in C:\App gives
                // C:\App\XmlSchemas\AccountListXMLSchema.xsd.
                string schemaFullPath = info.Directory.FullName + SCHEMA_FILE_NAME;

                // ValidateXml reports its own detail rows through the sender; this method only
                // opens the details and fails.
                if (!CoperUtilites.ValidateXml(sourceFilePath, schemaFullPath, sender))
                {
                    sender.OpenDetails();
                    sender.Result = false;
                    sender.ThreadFinished();
                    return;
                }

                //load xml document
                try
                {
                    document = new XmlDocument();
                    // External resources are not resolved while loading, as in IsCorrectFileType.
                    document.XmlResolver = null;
                    CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: Checks load document");
                    using (FileStream inputStream = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read))
                    {
                        document.Load(inputStream);
                    }
                }
                catch (IOException)
                {
                    CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: Cant load file " + sourceFilePath);
                    CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("cantReadFile"), ProgressSenderIconList.ic_error, true);
                    sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                    sender.OpenDetails();
                    sender.Result = false;
                    sender.ThreadFinished();
                    return;
                }
                catch (Exception)
                {
                    CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: Cant load file " + sourceFilePath);
                    CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.ic_error, true);
                    sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                    sender.OpenDetails();
                    sender.Result = false;
                    sender.ThreadFinished();
                    return;
                }

                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: Checks DeviceAccountsList_v5_2");
                try
                {
                    XmlElement root = document.DocumentElement;
                    if (root.Name != XML_MAIN_SECTION)
                    {
                        CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: File " + sourceFilePath + " does have users");
                        CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.ic_error, true);
                        sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                        sender.OpenDetails();
                        sender.Result = false;
                        sender.ThreadFinished();
                        return;
                    }

                    // CheckChecksum reports through the sender. Unless it throws, the method goes
                    // on to reading the file.
                    CoperUtilites.CheckChecksum(sourceFilePath, sender);
                }
                catch (Exception)
                {
                    CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: File " + sourceFilePath + " does have users");
                    CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.ic_error, true);
                    sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                    sender.OpenDetails();
                    sender.Result = false;
                    sender.ThreadFinished();
                    return;
                }

                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: Checks read");
                // The file is read again by ReadFromXml to fill the table and list. The document
                // loaded above is used only for the root check.
                ReadFromXml(threadData);
                CoperUtilites.WriteLog("MultiSet: AccountListCopier: Validate end Success");
                sender.Result = true;
                sender.CloseProgress();
            }
            catch (Exception ex)
            {
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: File " + sourceFilePath + " unknown exeption");
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + ex.Message);
                CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: " + ex.StackTrace);
                CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.ic_error, true);
                sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                sender.OpenDetails();
                sender.Result = false;
                sender.ThreadFinished();
            }
        }


        /// <summary>
        /// Check CSV source file in second thread
        /// </summary>
        /// <param name="threadData">Thread data</param>
        private void CheckSourceFileCsv(object threadData)
        {
            // Validates a CSV source: the file exists, its extension is ".CSV", and its header
            // holds every entry of reqColumnIds; then ReadFromCSV fills the data. A missing
            // required column sets Result to false and closes the window without a detail row. Any
            // exception, including parseCSV's throw on a non-integer ID, does the same.
            CoperUtilites.WriteLog("MultiSet: AccountListCopier: Validate starts");
            IProgressSender sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];
            
            try
            {
                //check file exists
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: Checks exist");
                if (!File.Exists(sourceFilePath))
                {
                    CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: File " + sourceFilePath + " does not exist");
                    CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("wrongSourceFile"), ProgressSenderIconList.ic_error, true);
                    sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                    sender.OpenDetails();
                    sender.Result = false;
                    sender.ThreadFinished();
                    return;
                }

                //check file extension
                CoperUtilites.WriteDebugLog("MultiSet: AccountListCopier: Checks extention");
                if (!Path.GetExtension(sourceFilePath).ToUpper().Equals(".CSV"))
                {
                    CoperUtilites.WriteErrorLog("MultiSet: AccountListCopier: File " + sourceFilePath + " does not XML file");
                    CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("MsCsvFormatUndefined"), ProgressSenderIconList.ic_error, true);
                    sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                    sender.OpenDetails();
                    sender.Result = false;
                    sender.ThreadFinished();
                    return;
                }

                // The file is parsed here for the header check and parsed again inside
                // ReadFromCSV.
                List<List<string>> info = parseCSV(sourceFilePath);
                bool validation = true;
                foreach (var key in reqColumnIds)
                    if (!info[0].Contains(key))
                    {
                        validation = false;
                        break;
                    }

                if (!validation)
                {
                    sender.Result = false;
                    sender.ThreadFinished();
                    ((LoadingWindow)sender).Close();
                    return;
                }

                // Result is set to true before reading. Only an exception or an unparsed file
                // inside ReadFromCSV sets it back to false.
                sender.Result = true;
                bool isRead = ReadFromCSV(threadData);
                CoperUtilites.WriteLog("MultiSet: AccountListCopier: Validate end Success");
                // When rows were rejected, ThreadFinished(true) keeps the window open on the
                // details. Otherwise the window simply closes.
                if (isRead)
                {
                    sender.ThreadFinished(true);
                }
                else
                {
                    sender.CloseProgress();
                }
            }
            catch (Exception ex)
            {
                sender.Result = false;
                ((LoadingWindow)sender).Close();
                sender.ThreadFinished();
                return;
            }
        }

        /// <summary>
        /// Reads UTF-8 lines and splits each on the culture's list separator, with no quoting.
        /// Convert.ToChar needs a one-character separator and throws otherwise. If the header holds
        /// AccountID, every other line's cell at that index must parse as an int. Example with ";":
        /// "12;Bob" passes, "x1;Bob" throws. An empty file makes array[0] throw.
        /// </summary>
        public List<List<string>> parseCSV(string path)
        {
            List<List<string>> array = new List<List<string>>();
            using (StreamReader hReader = new StreamReader(path, System.Text.Encoding.UTF8))
            {
                string line;
                string[] values;
                char sep = Convert.ToChar(Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator);
                while ((line = hReader.ReadLine()) != null)
                {
                    values = line.Split(sep);
                    array.Add(new List<string>(values));
                }
            }

            if (array[0].Contains(XML_ACCOUNT_ID))
            {
                int res;
                foreach (List<string> item in array)
                {
                    // A line whose AccountID cell repeats the header name is skipped by this
                    // check, which lets the header line itself pass.
                    if (item[array[0].IndexOf(XML_ACCOUNT_ID)] != XML_ACCOUNT_ID)//just for use normal other in final check
                        if (!int.TryParse(item[array[0].IndexOf(XML_ACCOUNT_ID)], out res))
                            throw new Exception();
                }
            }

            return array;
        }

        /// <summary>
        /// Is current source setting by current copier has device that can has source settings
        /// </summary>
        private void IsSupportedSource()
        {
            // The answer is cached until a setter raises the flag again. A file source or no
            // source counts as supported; a device source is checked with
            // IsSupportedAsSourceDevice.
            isCheckSource = false;
            if (!string.IsNullOrEmpty(sourceFilePath))
            {
                isSupportedBySource = true;
            }
            else if (!string.IsNullOrEmpty(sourceDeviceID))
            {
                isSupportedBySource = IsSupportedAsSourceDevice(sourceDeviceID);
            }
            else
                isSupportedBySource = true;
        }

        /// <summary>
        /// Is current destinations setting by current copier has devices that can has destination settings
        /// </summary>
        private void IsSupportedDestination()
        {
            // Only the first destination decides support, and an empty list is unsupported.
            // Example: with [A, B], only A is checked.
            isCheckTarget = false;

            if (targetDeviceIDs.Count!=0)
            {
                isSupportedByDestination = IsSupportedAsDestinationDevice(targetDeviceIDs[0]);
                return;
            }
            else
            {
                isSupportedByDestination = false;
                return;
            }
        }

        /// <summary>
        /// Determine whether currect copier support certain device as destination
        /// </summary>
        /// <param name="deviceId">Device ID</param>
        /// <returns>Is determine device support as destination</returns>
        private bool IsSupportedAsDestinationDevice(string deviceId)
        {
            // Same checks as IsSupportedAsSourceDevice: MANAGE must be "1", the base model is
            // preferred, and the generation switch decides. The only difference is that EappConf_2
            // defers to CanBeDestination.
            try
            {
                string manage = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "MANAGE");
                if (manage == null || manage != "1") return false;

                string model = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "MODEL_NAME");
                string baseModel = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "BASE_MODEL_NAME");
                if (baseModel != null)
                    model = baseModel;

                AccountModel mod = AccountController.GetDeviceModel(model);

                //Manage type determine
                if (mod != null)
                {
                    switch (mod.DeviceGeneration)
                    {
                        case AccountModel.DeviceGenerations.UnKnown:
                            return false;

                        case AccountModel.DeviceGenerations.EappConf_2:
                            return mod.CanBeDestination;

                        case AccountModel.DeviceGenerations.EappConf_5:
                        case AccountModel.DeviceGenerations.jsAPl120:
                        case AccountModel.DeviceGenerations.jsAPl130:
                        case AccountModel.DeviceGenerations.jsAPl155:
                            return true;

                        default:
                            return false;
                    }
                }
                else
                {
                    string userLimit = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "MANAGE");
                    return (!string.IsNullOrEmpty(userLimit) && Convert.ToBoolean(userLimit));
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds one AccountsValue per table row. When accounts holds an entry with the same ID,
        /// the first match is converted by AccountUtilites.GetAccountsValue with isTotal and the
        /// model. The name and sub-name are then always taken from the table row. Example: row ID
        /// 5, name "A", no counter entry gives a bare AccountsValue for "5" named "A".
        /// </summary>
        private List<AccountsValue> GetListToSet(bool isTotal, AccountModel model)
        {
            bool isMFP = false;
            if (model != null)
                isMFP = model.IsMFP;
            List<AccountsValue> lvl = new List<AccountsValue>();
            AccountsValue vl;
            foreach (AccountInfoDataSet.ACC_COUNTERSRow account in deviceAccountsTable.Rows)
            {

                vl = new AccountsValue(account.ACCOUNT_ID);
                vl.AccountID = account.ACCOUNT_ID;

                foreach (Fenvevo.Account.Data.AccountInfoData.Account item in accounts)
                {
                    if (item.AccountID != vl.AccountID)
                        continue;

                    vl = AccountUtilites.GetAccountsValue(item, isTotal, model);
                    break;
                }

                // Table names override whatever the conversion produced, so edits made to the
                // table in the editor take effect.
                vl.AccountName = account.ACCOUNT_NAME;
                vl.AccountSubName = account.ACCOUNT_SUBNAME;
                lvl.Add(vl);
            }
            return lvl;
        }

        /// <summary>
        /// For each balance item, a value of -1 whose limit is Mode0 or Mode2 becomes 9999999 on
        /// jsAPl155 and 999999 on any other generation. Example: CopyTotal -1 with limit Mode2 on
        /// EappConf_5 becomes 999999; on jsAPl155 it becomes 9999999. Values are changed in place
        /// on the passed object.
        /// </summary>
        private void ValidateAccountsValueForAdd(AccountsValue account, AccountModel.DeviceGenerations generation, bool isColor)
        {
            if (account.BalItemValue.BalItem_CopyFullColor == -1 && (account.BalLimitValue.BalLim_CopyFullColor == balanceLimits.Mode0 || account.BalLimitValue.BalLim_CopyFullColor == balanceLimits.Mode2))
            {
                if (generation==AccountModel.DeviceGenerations.jsAPl155)
                    account.BalItemValue.BalItem_CopyFullColor = 9999999;
                else
                    account.BalItemValue.BalItem_CopyFullColor = 999999;
            }

            if (account.BalItemValue.BalItem_CopyMonoColor == -1 && (account.BalLimitValue.BalLim_CopyMonoColor == balanceLimits.Mode0 || account.BalLimitValue.BalLim_CopyMonoColor == balanceLimits.Mode2))
            {
                if (generation == AccountModel.DeviceGenerations.jsAPl155)
                    account.BalItemValue.BalItem_CopyMonoColor = 9999999;
                else
                    account.BalItemValue.BalItem_CopyMonoColor = 999999;
            }

            if (account.BalItemValue.BalItem_CopyTotal == -1 && (account.BalLimitValue.BalLim_CopyTotal == balanceLimits.Mode0 || account.BalLimitValue.BalLim_CopyTotal == balanceLimits.Mode2))
            {
                if (generation == AccountModel.DeviceGenerations.jsAPl155)
                    account.BalItemValue.BalItem_CopyTotal = 9999999;
                else
                    account.BalItemValue.BalItem_CopyTotal = 999999;
            }

            if (account.BalItemValue.BalItem_FaxSend == -1 && (account.BalLimitValue.BalLim_FaxSend == balanceLimits.Mode0 || account.BalLimitValue.BalLim_FaxSend == balanceLimits.Mode2))
            {
                if (generation == AccountModel.DeviceGenerations.jsAPl155)
                    account.BalItemValue.BalItem_FaxSend = 9999999;
                else
                    account.BalItemValue.BalItem_FaxSend = 999999;
            }

            if (account.BalItemValue.BalItem_PrinterColor == -1 && (account.BalLimitValue.BalLim_PrinterFullColor == balanceLimits.Mode0 || account.BalLimitValue.BalLim_PrinterFullColor == balanceLimits.Mode2))
            {
                if (generation == AccountModel.DeviceGenerations.jsAPl155)
                    account.BalItemValue.BalItem_PrinterColor = 9999999;
                else
                    account.BalItemValue.BalItem_PrinterColor = 999999;
            }

            if (account.BalItemValue.BalItem_PrinterTotal == -1 && (account.BalLimitValue.BalLim_PrinterTotal == balanceLimits.Mode0 || account.BalLimitValue.BalLim_PrinterTotal == balanceLimits.Mode2))
            {
                if (generation == AccountModel.DeviceGenerations.jsAPl155)
                    account.BalItemValue.BalItem_PrinterTotal = 9999999;
                else
                    account.BalItemValue.BalItem_PrinterTotal = 999999;
            }

            if (account.BalItemValue.BalItem_ScanOther == -1 && (account.BalLimitValue.BalLim_ScanOther == balanceLimits.Mode0 || account.BalLimitValue.BalLim_ScanOther == balanceLimits.Mode2))
            {
                if (generation == AccountModel.DeviceGenerations.jsAPl155)
                    account.BalItemValue.BalItem_ScanOther = 9999999;
                else
                    account.BalItemValue.BalItem_ScanOther = 999999;
            }

            if (account.BalItemValue.BalItem_ScanTotal == -1 && (account.BalLimitValue.BalLim_ScanTotal == balanceLimits.Mode0 || account.BalLimitValue.BalLim_ScanTotal == balanceLimits.Mode2))
            {
                if (generation == AccountModel.DeviceGenerations.jsAPl155)
                    account.BalItemValue.BalItem_ScanTotal = 9999999;
                else
                    account.BalItemValue.BalItem_ScanTotal = 999999;
            }

            if (account.BalItemValue.BalItem_TotalFullColorPrint == -1 && (account.BalLimitValue.BalLim_TotalFullColorPrint == balanceLimits.Mode0 || account.BalLimitValue.BalLim_TotalFullColorPrint == balanceLimits.Mode2))
            {
                if (generation == AccountModel.DeviceGenerations.jsAPl155)
                    account.BalItemValue.BalItem_TotalFullColorPrint = 9999999;
                else
                    account.BalItemValue.BalItem_TotalFullColorPrint = 999999;
            }

            if (account.BalItemValue.BalItem_TotalMonoColorPrint == -1 && (account.BalLimitValue.BalLim_TotalMonoColorPrint == balanceLimits.Mode0 || account.BalLimitValue.BalLim_TotalMonoColorPrint == balanceLimits.Mode2))
            {
                if (generation == AccountModel.DeviceGenerations.jsAPl155)
                    account.BalItemValue.BalItem_TotalMonoColorPrint = 9999999;
                else
                    account.BalItemValue.BalItem_TotalMonoColorPrint = 999999;
            }

            if (account.BalItemValue.BalItem_TotalPrint == -1 && (account.BalLimitValue.BalLim_TotalPrint == balanceLimits.Mode0 || account.BalLimitValue.BalLim_TotalPrint == balanceLimits.Mode2))
            {
                if (generation == AccountModel.DeviceGenerations.jsAPl155)
                    account.BalItemValue.BalItem_TotalPrint = 9999999;
                else
                    account.BalItemValue.BalItem_TotalPrint = 999999;
            }

            // On every generation except jsAPl155, values above 999999 are lowered to 999999.
            // Example: PrinterTotal 1500000 on jsAPl120 becomes 999999, while on jsAPl155 it stays
            // 1500000.
            if (generation != AccountModel.DeviceGenerations.jsAPl155)
            {
                if (account.BalItemValue.BalItem_CopyFullColor > 999999)
                    account.BalItemValue.BalItem_CopyFullColor = 999999;

                if (account.BalItemValue.BalItem_CopyMonoColor > 999999)
                    account.BalItemValue.BalItem_CopyMonoColor = 999999;

                if (account.BalItemValue.BalItem_CopyTotal > 999999)
                    account.BalItemValue.BalItem_CopyTotal = 999999;

                if (account.BalItemValue.BalItem_FaxSend > 999999)
                    account.BalItemValue.BalItem_FaxSend = 999999;

                if (account.BalItemValue.BalItem_PrinterColor > 999999)
                    account.BalItemValue.BalItem_PrinterColor = 999999;

                if (account.BalItemValue.BalItem_PrinterTotal > 999999)
                    account.BalItemValue.BalItem_PrinterTotal = 999999;

                if (account.BalItemValue.BalItem_ScanOther > 999999)
                    account.BalItemValue.BalItem_ScanOther = 999999;

                if (account.BalItemValue.BalItem_ScanTotal > 999999)
                    account.BalItemValue.BalItem_ScanTotal = 999999;

                if (account.BalItemValue.BalItem_TotalFullColorPrint > 999999)
                    account.BalItemValue.BalItem_TotalFullColorPrint = 999999;

                if (account.BalItemValue.BalItem_TotalMonoColorPrint > 999999)
                    account.BalItemValue.BalItem_TotalMonoColorPrint = 999999;

                if (account.BalItemValue.BalItem_TotalPrint > 999999)
                    account.BalItemValue.BalItem_TotalPrint = 999999;
            }

            // On a device without color, the three full-color items and both mono-color items are
            // set to -1, and their five limits are set to the enum value cast from -1. The total,
            // scan and fax items are kept.
            if (!isColor)
            {
                account.BalItemValue.BalItem_CopyFullColor = -1;
                account.BalItemValue.BalItem_PrinterColor = -1;
                account.BalItemValue.BalItem_TotalFullColorPrint = -1;
                account.BalItemValue.BalItem_CopyMonoColor = -1;
                account.BalItemValue.BalItem_TotalMonoColorPrint = -1;

                account.BalLimitValue.BalLim_CopyFullColor = (balanceLimits)(-1);
                account.BalLimitValue.BalLim_PrinterFullColor = (balanceLimits)(-1);
                account.BalLimitValue.BalLim_TotalFullColorPrint = (balanceLimits)(-1);
                account.BalLimitValue.BalLim_CopyMonoColor = (balanceLimits)(-1);
                account.BalLimitValue.BalLim_TotalMonoColorPrint = (balanceLimits)(-1);
            }
        }

        /// <summary>
        /// Replaces the shared document with a new one: an XML 1.0 declaration with no encoding or
        /// standalone attribute, then the root from CreateBaseElement. This overwrites any document
        /// CheckSourceFile loaded earlier.
        /// </summary>
        private void CreateDocument(object threadData)
        {
            if (threadData == null)
                return;

            document = new XmlDocument();

            XmlDeclaration xmlDeclaration = document.CreateXmlDeclaration("1.0", null, null);
            document.AppendChild(xmlDeclaration);

            XmlElement baseElement = CreateBaseElement(threadData);

            document.AppendChild(baseElement);
        }

        /// <summary>
        /// Adds one AccountValue element per table row. The three identity children are always
        /// written; the ten counter children come from the first account with the same ID and are
        /// left out when none matches. The sender gets one progress point per row.
        /// </summary>
        private XmlElement CreateBaseElement(object threadData)
        {
            IProgressSender sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];
            XmlElement root = document.CreateElement(XML_MAIN_SECTION);

            XmlElement temp = null;

            foreach (AccountInfoDataSet.ACC_COUNTERSRow row in deviceAccountsTable.Rows)
            {
                //#. Create user element for each row
                temp = document.CreateElement(XML_ACCOUNT_VALUE);

                //#. Add properties
                AddElement(XML_ACCOUNT_ID, row.ACCOUNT_ID, temp);
                AddElement(XML_ACCOUNT_NAME, row.ACCOUNT_NAME, temp);
                AddElement(XML_ACCOUNT_SUB_NAME, row.ACCOUNT_SUBNAME, temp);

                foreach (Fenvevo.Account.Data.AccountInfoData.Account item in accounts)
                {
                    if (item.AccountID != row.ACCOUNT_ID)
                        continue;

                    AddElement(XML_PRINT_TOTAL, item.PrintTotalR, temp);
                    AddElement(XML_PRINT_FULL_COLOR, item.PrintFullColorR, temp);
                    AddElement(XML_PRINT_SINGLE_COLOR, item.PrintSingleColorR, temp);
                    AddElement(XML_COPY_TOTAL, item.CopyTotalR, temp);
                    AddElement(XML_COPY_FULL_COLOR, item.CopyFullColorR, temp);
                    AddElement(XML_COPY_SINGLE_COLOR, item.CopySinglecolorR, temp);
                    AddElement(XML_SCAN_TOTAL, item.ScanTotalR, temp);
                    AddElement(XML_SCAN_OTHER, item.ScanOtherR, temp);
                    AddElement(XML_FAX_TRANSMISSION, item.FAXTransmissionR, temp);
                    AddElement(XML_FAX_TRANSMISSION_PORT, item.FAXTransmissionPortR, temp);
                    break;
                }

                //#. Append user element to base element
                root.AppendChild(temp);

                sender.IncrementProgress();
            }

            return root;
        }

        /// <summary>
        /// Add elemant to document
        /// </summary>
        /// <param name="name">Element name</param>
        /// <param name="value">Element value</param>
        /// <param name="child">Child</param>
        private void AddElement(string name, string value, XmlElement child)
        {
            // Appends an element such as AccountID with value="12" under the given parent. The
            // data sits in the "value" attribute, which ReadFromXml reads back with GetAttribute.
            XmlElement xmlElement = document.CreateElement(name);
            XmlAttribute xmlAttribute = document.CreateAttribute(XML_VALUE);
            xmlAttribute.Value = value;
            xmlElement.Attributes.Append(xmlAttribute);
            child.AppendChild(xmlElement);
        }

        #endregion
    }
}
