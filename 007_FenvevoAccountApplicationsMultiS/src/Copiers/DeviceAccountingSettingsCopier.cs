/*
 * Copies one set of device accounting settings, held as an AccountsDeviceValue in
 * accountingDevice, from a single source to many destinations. The source is a managed device read
 * from the in-memory account database, an XML template file that is validated and parsed, or a
 * blank object created in ViewAndEdit. SetSourceDevice and SetSourceFile each do their loading on
 * a LoadingWindow worker thread. Copy runs StartCopy, which starts one SetDataToDevice thread per
 * target device and one WriteToXml thread for a target file, then waits for all of them. Support
 * answers are cached behind flags that the source and destination setters re-arm, and
 * accountingDevice and the document field are shared by all these threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fenvevo.Device.Applications.CommonMultiSet.Copiers;
using System.Xml;
using System.IO;
using System.Reflection;
using Fenvevo.Account.Controllers.AccountController;
using System.Threading;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Account.Controllers.AccountController.ValueObjects;
using Fenvevo.Device.Controllers.DeviceController;
using Fenvevo.Account.Controllers.AccountController.ModelHandling;
using Fenvevo.Device.Services.DeviceConnection;
using Fenvevo.Device.Services.DeviceConnection.ValueObjects;
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Account.Applications.DeviceAccountingSettings;
using Fenvevo.Device.Applications.CommonMultiSet;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Account.Services.AccountInfoPolling.Api;
using Fenvevo.Device.Services.DeviceSettings;
using Fenvevo.Account.Applications.DeviceAccountingSettings.Gui;
using System.Windows.Forms;
using Fenvevo.Account.Controllers.AccountController.OidHandling;
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Services.Messaging;
using GuiCheckLogin = Fenvevo.Device.Applications.CommonDeviceProperties.GuiCheckLogin;

namespace Fenvevo.Account.Applications.MultiSet.Copiers
{
    /// <summary>
    /// Copy and ViewAndEdit both dereference accountingDevice. When a source is set,
    /// SetSourceDevice or SetSourceFile must therefore have loaded it successfully before either of
    /// them runs.
    /// </summary>
    internal class DeviceAccountingSettingsCopier : AccountBaseCopier
    {

        /// <summary>
        /// Name returns this key unchanged. SourceFileFilter returns the raw filter key, while
        /// DestinationFileFilter returns the localized text for the same key.
        /// </summary>
        private const string name = "DeviceAccountingSettings";
        private const string sourceFileFilter = "MsXmlFileFilter";
        private bool _isDataChanged = false; 

        /// <summary>
        /// Element names of the settings file. The root is AccountingDeviceValue_v5.2, and each
        /// scalar setting is an empty child element whose value attribute holds the enum's integer.
        /// AddElement writes this form and ReadFromXml reads it back.
        /// </summary>
        private const string XML_ACCOUNTING_DEVICE_VALUE = "AccountingDeviceValue_v5.2";
        private const string XML_VALUE = "value";
        private const string XML_ACCOUNT_MODE_MAIN = "AccountModeMain";
        private const string XML_MANAGEMENT_TYPE = "ManagementType";
        private const string XML_ACCOUNT_MODE = "AccountMode";
        private const string XML_ERROR_REPORT = "ErrorReport";
        private const string XML_ERROR_CANCEL = "ErrorCancel";
        private const string XML_PRINT_PERMITTION = "PrintPermittion";
        private const string XML_BALANCE_PATTERN = "BalancePattern";
        private const string XML_MEDIA_TYPE = "MediaType";
        private const string XML_MEDIA_SIZE = "MediaSize";
        /// <summary>
        /// CheckSourceFile appends this directly to the folder of the executing assembly, so it
        /// starts with a backslash.
        /// </summary>
        private const string SCHEMA_FILE_NAME = "\\XmlSchemas\\DeviceAccountingSettingsXMLSchema.xsd";


        /// <summary>
        /// ValidateSettings looks for this substring in the AccountMode enum name when it narrows
        /// the mode for printer-only models.
        /// </summary>
        private const string IS_PRINT = "Print";
        private const string IS_COPY = "Copy";
        private const string IS_FAX = "Fax";
        private const string IS_SCAN = "Scan";


        /// <summary>
        /// Cached answers of the support checks. They are recomputed only while isCheckSource or
        /// isCheckTarget is true, and each source or destination setter sets those flags again.
        /// </summary>
        private bool isSupportedBySource;
        private bool isSupportedByDestination;

        /// <summary>
        /// deviceID دستگاه منبع
        /// </summary>
        private string sourceDeviceID;

        /// <summary>
        /// مسير فايل منبع
        /// </summary>
        private string sourceFilePath;
        
        /// <summary>
        /// نام مدل دستگاه هدف
        /// </summary>
        private string targetModelName;

        /// <summary>
        /// مجموعه deviceID های هدف
        /// </summary>
        private List<string> targetDeviceIDs;

        /// <summary>
        /// مسير فايل مقصد
        /// </summary>
        private string targetFilePath;

        /// <summary>
        /// مجموعه تنظيمات منبع
        /// </summary>
        private AccountsDeviceValue accountingDevice;

        /// <summary>
        /// فلگ تعيين حالت بررسي نياز به بررسي منبع بودن يا نبودن
        /// </summary>
        private bool isCheckSource;

        /// <summary>
        /// فلگ تعيين حالت بررسي نياز به بررسي هدف بودن يا نبودن
        /// </summary>
        private bool isCheckTarget;

        /// <summary>
        /// فلگ تعيين حالت بروز مشکل ارتباط با دستگاه منبع
        /// </summary>
        private bool isSourceCommunicationFaild;

        
        private IAccountController sourceDeviceAccountController;
        /// <summary>
        /// Shared XmlDocument. CheckSourceFile loads the source file into it, and CreateDocument
        /// replaces it with a new tree for WriteToXml. CreateBaseElement and AddElement create
        /// their nodes from it, so CreateDocument must assign it before they run.
        /// </summary>
        private XmlDocument document;

        #region Constructor ----------------------------------
        /// <summary>
        /// Both check flags start true, so the first read of IsSupportedBySource or
        /// IsSupportedByDestination computes its answer. The target list starts empty rather than
        /// null, so the destination check and StartCopy can count it before any destination is set.
        /// </summary>
        public DeviceAccountingSettingsCopier()
        {
            isCheckSource = true;
            isCheckTarget = true;
            isSourceCommunicationFaild = false;
            targetDeviceIDs = new List<string>();
        }
        #endregion --------------------------------- Constructor

        #region Publics -------------------------------------------
        public override string Name
        {
            get {
                return name;
            }
        }

        public override bool isDataChanged
        {
            get
            {
                return _isDataChanged;
            }

            set
            {
                 _isDataChanged = value ;
            }
        }

        public override string SourceFileFilter
        {
            get {
                return sourceFileFilter;
            }
        }

        public override string DestinationFileFilter
        {
            get
            {
                return LocalizeManager.GetLocalized(sourceFileFilter);
            }
        }

        /// <summary>
        /// The check is lazy: it runs only when isCheckSource is set. IsSupportedSource clears the
        /// flag, so later reads return the cached value until SetSourceDevice or SetSourceFile
        /// re-arms it.
        /// </summary>
        public override bool IsSupportedBySource
        {
            get {
                if (isCheckSource)
                    IsSupportedSource();

                return isSupportedBySource;
            }
        }

        /// <summary>
        /// Decides whether a device may be a source, using its account-info properties and the
        /// model's generation. Example: MANAGE "1", MODEL_NAME M and BASE_MODEL_NAME B look up
        /// model B. If B is SF generation, the answer is its CanBeSource; for WC1, WC2, WC3 or GDI3
        /// it is true; for Unknown or any other generation it is false.
        /// </summary>
        public override bool IsSupportedAsSourceDevice(string deviceId)
        {
            try
            {
                // Anything other than the exact string "1", including a missing property, rejects
                // the device before any model lookup.
                string managePropValue = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "MANAGE");
                if (managePropValue == null || managePropValue != "1")
                {
                    return false;
                }

                // A non-null BASE_MODEL_NAME replaces MODEL_NAME, so the model lookup uses the
                // base name whenever one is recorded.
                String moduleName = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "MODEL_NAME");
                string moduleNameResolved = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "BASE_MODEL_NAME");
                if (moduleNameResolved != null)
                    moduleName = moduleNameResolved;


                AccountModel model = AccountController.GetDeviceModel(moduleName);

                if (model != null)
                {
                    switch (model.DeviceGeneration)
                    {
                        case AccountModel.DeviceGenerations.Unknown:
                            return false;
                        case AccountModel.DeviceGenerations.Generation_SF:
                            return model.CanBeSource;
                        case AccountModel.DeviceGenerations.Generation_WC1:
                        case AccountModel.DeviceGenerations.Generation_WC2:
                        case AccountModel.DeviceGenerations.Generation_WC3:
                        case AccountModel.DeviceGenerations.Generation_GDI3:
                            return true;
                        default:
                            return false;
                    }
                }
                else
                {
                    // With no model entry, the answer falls back to parsing MANAGE with
                    // Convert.ToBoolean. An empty value gives false without parsing.
                    string manageValue = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "MANAGE");
                    return !string.IsNullOrEmpty(manageValue) && Convert.ToBoolean(manageValue);
                }


            }
            catch (Exception)
            {
                // An exception from the property lookups, the model lookup or the parse marks the
                // device as unsupported instead of reaching the caller.
                return false;
            }
        }

        /// <summary>
        /// Uses the same lazy scheme as IsSupportedBySource, keyed on isCheckTarget. The answer
        /// comes from the first target device only.
        /// </summary>
        public override bool IsSupportedByDestination
        {
            get
            {
                if (isCheckTarget)
                    IsSupportedDestination();

                return isSupportedByDestination;
            }
        }

        /// <summary>
        /// Opens the settings form for accountingDevice, judged against the destination model. A
        /// blank AccountsDeviceValue is created only when there is no object, no source file and no
        /// source device. If a source was chosen, its settings must already have been loaded.
        /// </summary>
        public override void ViewAndEdit()
        {
            if (accountingDevice == null && string.IsNullOrEmpty(sourceFilePath) && string.IsNullOrEmpty(sourceDeviceID))
            {
                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: Creates new controller");
                accountingDevice = new AccountsDeviceValue();
            }

            // A missing media list is filled with five "Unknown" entries so neither list is null
            // when the form is built. An existing list is kept as it is, whatever its length, and
            // Copy pads the same way.
            if (accountingDevice.MediaSize == null)
            {
                accountingDevice.MediaSize = new List<string>();

                for (int i = 0; i < 5; i++)
                    accountingDevice.MediaSize.Add("Unknown");
            }

            if (accountingDevice.MediaType == null)
            {
                accountingDevice.MediaType = new List<string>();

                for (int i = 0; i < 5; i++)
                    accountingDevice.MediaType.Add("Unknown");
            }

            string deviceIp = AccountInfo.AccountInfo.Instance.GetPropertyById(sourceDeviceID, "IP_ADDRESS");
            String deviceOrginalModuleName = AccountInfo.AccountInfo.Instance.GetPropertyById(sourceDeviceID, "MODEL_NAME");

            string applyFrom = string.Empty;
            if (string.IsNullOrEmpty(sourceFilePath) && string.IsNullOrEmpty(sourceDeviceID))
            {
                applyFrom = LocalizeManager.GetLocalized("Newly Created");
            }
            else if (string.IsNullOrEmpty(sourceDeviceID))
            {
                applyFrom = string.Format(LocalizeManager.GetLocalized("From Template File ({0})"), sourceFilePath);
            }
            else
            {
                applyFrom = string.Format(LocalizeManager.GetLocalized("From Device {0} ({1})"), deviceOrginalModuleName, deviceIp);
            }

            try
            {
                // The property controller is built for the model named by the last
                // SetDestinationType call, together with accountingDevice, so the form is set up
                // for the destination model rather than the source device.
                DeviceAccountingSettingsPropertyController propertyController = new DeviceAccountingSettingsPropertyController(AccountController.GetDeviceModel(targetModelName), accountingDevice, true, true, string.Empty);
                DeviceAccountingSettingsForm controllerForm = new DeviceAccountingSettingsForm(propertyController, null, true);

                // The form is shown modally, so ViewAndEdit returns only after the user closes it.
                controllerForm.ShowDialog();
            }
            catch (Exception ex)
            {
                // Failures while building or showing the form are logged with the source id,
                // message and stack trace, and are not rethrown, so the caller sees a normal
                // return.
                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: ViewAndEdit: " + sourceDeviceID);
                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: ViewAndEdit: " + ex.Message);
                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: ViewAndEdit: " + ex.StackTrace);
                sourceDeviceAccountController = null;
            }
            
        }

        /// <summary>
        /// Switches the source to a device. It clears any file source, re-arms the source check and
        /// drops previously loaded settings, so a failed load cannot leave earlier data behind for
        /// Copy.
        /// </summary>
        public override void SetSourceDevice(string deviceId)
        {
            sourceDeviceID = deviceId;
            sourceFilePath = string.Empty;
            isCheckSource = true;
            sourceDeviceAccountController = null;
            accountingDevice = null;

            // An empty id leaves the source cleared with accountingDevice null. No window is shown
            // and nothing is thrown.
            if (string.IsNullOrEmpty(deviceId))
                return;

            LoadingWindow loadingWindow = new LoadingWindow();
            // SourceDeviceAuthentication runs on the loading window's worker thread and fills
            // accountingDevice while the dialog is shown.
            loadingWindow.ProcessTread = new Thread(SourceDeviceAuthentication);

            loadingWindow.Text = LocalizeManager.GetLocalized("loading");
            loadingWindow.SetHeaderText(LocalizeManager.GetLocalized("connectingToDevice"));
            CoperUtilites.SetProgressStandardColumns(loadingWindow);
            loadingWindow.SetProgressType(ProgressBarStyle.Blocks);

            loadingWindow.IsCloseOnCancel(true);

            loadingWindow.ShowDialog();

            // After the dialog returns, a cancel or a null accountingDevice becomes a
            // SourceCommunicationException for the caller. The object is null when the device had
            // no entry in the memory database or its settings could not be converted.
            if (accountingDevice == null || loadingWindow.IsCanceled)
                throw new SourceCommunicationException();
        }

        /// <summary>
        /// Switches the source to an XML file and validates and parses it on a loading-window
        /// thread through CheckSourceFile. Unlike SetSourceDevice, it does not clear
        /// accountingDevice first; ReadFromXml replaces it once the root element is found.
        /// </summary>
        public override void SetSourceFile(string fileName)
        {
            LoadingWindow loadingWindow = null;

            try
            {
                sourceFilePath = fileName;
                sourceDeviceID = string.Empty;
                isCheckSource = true;
                sourceDeviceAccountController = null;
                // An empty name returns before loadingWindow is created. The Result test at the
                // end of the method is then skipped and no exception is raised.
                if (string.IsNullOrEmpty(fileName))
                    return;

                loadingWindow = new LoadingWindow();
                loadingWindow.ProcessTread = new Thread(CheckSourceFile);

                loadingWindow.Text = LocalizeManager.GetLocalized("loading");
                loadingWindow.SetHeaderText(LocalizeManager.GetLocalized("validetingSourceFile"));
                CoperUtilites.SetProgressFileColumns(loadingWindow);
                loadingWindow.SetProgressType(ProgressBarStyle.Marquee);

                loadingWindow.IsCloseOnCancel(true);

                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: SetSourceFile: Start validate file thread.");
                //شروع اعتبار سنجي فايل منبع
                loadingWindow.ShowDialog();
                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: SetSourceFile: End validate file thread.");
            }
            catch (Exception ex)
            {
                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: SetSourceFile: " + fileName);
                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: SetSourceFile: " + ex.Message);
                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: SetSourceFile: " + ex.StackTrace);
                sourceDeviceAccountController = null;
                // Any exception while setting up or showing the window is logged and surfaces to
                // the caller as SourceCommunicationException.
                throw new SourceCommunicationException();
            }

            // Success requires CheckSourceFile to have set Result to true and the user not to have
            // cancelled. A null or false Result also throws.
            if ((loadingWindow != null) && ((loadingWindow.Result == null) || (!(bool)loadingWindow.Result) || loadingWindow.IsCanceled))
                throw new SourceCommunicationException();

        }

        /// <summary>
        /// A quick type probe: it loads the whole file and accepts it only when the root element is
        /// named AccountingDeviceValue_v5.2. No schema or checksum check is made here;
        /// CheckSourceFile does those. Unreadable or malformed files are logged and give false.
        /// </summary>
        public override bool IsCorrectFileType(string fileName)
        {
            try
            {
                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: IsCorrectFileType: Started: " + fileName);

                XmlDocument document = new XmlDocument();
                // A null XmlResolver stops the loader from fetching external DTDs or entities that
                // the file refers to.
                document.XmlResolver = null;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    document.Load(fs);
                }

                XmlElement root = document.DocumentElement;
                if (root != null)
                {
                    CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: IsCorrectFileType: rootName: " + root.Name);
                    if (root.Name == XML_ACCOUNTING_DEVICE_VALUE)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: IsCorrectFileType: Ex.Nessage: " + ex.Message);
                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: IsCorrectFileType: Ex.StackTrace: " + ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Only stores the model name, which ViewAndEdit and ValidateSettings later read. Setting
        /// isCheckTarget makes the next IsSupportedByDestination read compute its answer again.
        /// </summary>
        public override void SetDestinationType(string modelName)
        {
            targetModelName = modelName;
            isCheckTarget = true;
        }

        /// <summary>
        /// After clearing, IsSupportedByDestination reports false until a device is added again.
        /// </summary>
        public override void ClearDestinationDevices()
        {
            targetDeviceIDs.Clear();
            isCheckTarget = true;
        }

        /// <summary>
        /// Appends without checking for duplicates. An id added twice gets two writer threads in
        /// StartCopy and counts twice in the progress maximum.
        /// </summary>
        public override void AddDestinationDevice(string devieceId)
        {
            targetDeviceIDs.Add(devieceId);
            isCheckTarget = true;
        }

        /// <summary>
        /// Replaces the list with a new copy of deviceIds rather than appending. A null deviceIds
        /// throws from the foreach.
        /// </summary>
        public override void SetDestinationDevices(IEnumerable<string> deviceIds)
        {
            targetDeviceIDs = new List<string>();
            foreach (string deviceID in deviceIds)
                targetDeviceIDs.Add(deviceID);

            isCheckTarget = true;
        }

        public override void SetDestinationFile(string fileName)
        {
            // StartCopy writes a file only when this value is non-empty, and XmlDocument.Save
            // receives it unchanged.
            targetFilePath = fileName;
            isCheckTarget = true;
        }

        /// <summary>
        /// Runs StartCopy on a loading window and returns when that dialog closes. accountingDevice
        /// must already be set, because the padding below dereferences it. Missing media lists get
        /// five "Unknown" entries, as in ViewAndEdit, so the file and device writes see non-null
        /// lists.
        /// </summary>
        public override void Copy()
        {
            if (accountingDevice.MediaSize == null)
            {
                accountingDevice.MediaSize = new List<string>();

                for (int i = 0; i < 5; i++)
                    accountingDevice.MediaSize.Add("Unknown");
            }

            if (accountingDevice.MediaType == null)
            {
                accountingDevice.MediaType = new List<string>();

                for (int i = 0; i < 5; i++)
                    accountingDevice.MediaType.Add("Unknown");
            }
            
            LoadingWindow loadingWindow = null;

            loadingWindow = new LoadingWindow();
            loadingWindow.ProcessTread = new Thread(StartCopy);

            loadingWindow.Text = LocalizeManager.GetLocalized("tool_multiset_prop");
            loadingWindow.SetHeaderText(LocalizeManager.GetLocalized("initializing"));
            // Device columns are used when there is no target file. Once a file is set, the
            // file-column layout is chosen even if devices are targeted as well.
            if (string.IsNullOrEmpty(targetFilePath))
                CoperUtilites.SetProgressStandardColumns(loadingWindow);
            else
                CoperUtilites.SetProgressFileColumns(loadingWindow);
            loadingWindow.SetProgressType(ProgressBarStyle.Blocks);

            loadingWindow.IsCloseOnCancel(true);
            loadingWindow.EnanleDetails = true;

            loadingWindow.ShowDialog();
        }

		public override void PreCopy()
		{
		}
        #endregion -------------------------------------------- Publics

        #region Privates  ---------------------------------------

        /// <summary>
        /// بررسي سازگاري دستگاه منبع
        /// </summary>
        private void IsSupportedSource()
        {
            // The flag is cleared first so IsSupportedBySource keeps this answer. A file source,
            // or no source at all, counts as supported; only a device source goes through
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
        /// بررسي سازگاري دستگاه هدف
        /// </summary>
        private void IsSupportedDestination()
        {
            isCheckTarget = false;
            if (targetDeviceIDs.Count != 0)
            {
                // Only targetDeviceIDs[0] is checked, so for a list of several models the answer
                // depends on the first entry. An empty list counts as unsupported even when a
                // target file is set.
                isSupportedByDestination = IsSupportedAsDestinationDevice(targetDeviceIDs[0]);
            }
            else
            {
                isSupportedByDestination = false;
            }
        }

        /// <summary>
        /// بررسي سازگاري دستگاه هدف
        /// </summary>
        /// <param name="deviceId">deviceID</param>
        /// <returns>وضعيت سازگاري</returns>
        private bool IsSupportedAsDestinationDevice(string deviceId)
        {
            // Follows the same rules as IsSupportedAsSourceDevice, except that an SF-generation
            // model answers with CanBeDestination.
            try
            {
                string managePropValue = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "MANAGE");
                if (managePropValue == null || managePropValue != "1")
                {
                    return false;
                }

                string moduleName = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "MODEL_NAME");
                string moduleNameResolved = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "BASE_MODEL_NAME");
                if (moduleNameResolved != null)
                    moduleName = moduleNameResolved;

                
                AccountModel model = AccountController.GetDeviceModel(moduleName);

                if (model != null)
                {
                    switch (model.DeviceGeneration)
                    {
                        case AccountModel.DeviceGenerations.Unknown:
                            return false;
                        case AccountModel.DeviceGenerations.Generation_SF:
                            return model.CanBeDestination;
                        case AccountModel.DeviceGenerations.Generation_WC1:
                        case AccountModel.DeviceGenerations.Generation_WC2:
                        case AccountModel.DeviceGenerations.Generation_WC3:
                        case AccountModel.DeviceGenerations.Generation_GDI3:
                            return true;
                        default:
                            return false;
                    }
                }
                else
                {
                    string manageValue = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "MANAGE");
                    return !string.IsNullOrEmpty(manageValue) && Convert.ToBoolean(manageValue);
                }

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// ورود به دستگاه منبع
        /// </summary>
        /// <param name="threadData">پارامتر ترد</param>
		private void SourceDeviceAuthentication(object threadData)
		{
			// Worker-thread body started by SetSourceDevice: it reads the settings through
			// GetDataFromDevice and then closes the loading window. threadData is expected to be a
			// Hashtable whose "progress-sender" entry is the window's IProgressSender.
			isSourceCommunicationFaild = false;
			IProgressSender window = null;

			if (threadData != null)
			{
				window = (IProgressSender)((Hashtable)threadData)["progress-sender"];
				window.SetHeaderText(LocalizeManager.GetLocalized("connectingToDevice"));
				window.SetProgressType(ProgressBarStyle.Marquee);

			}

            GetDataFromDevice(threadData);

            // On cancel, the window is closed without ThreadFinished, and SetSourceDevice rejects
            // the run through IsCanceled even if settings were read. Otherwise ThreadFinished is
            // signalled before CloseProgress.
            if (window.IsCanceled)
            {
                isSourceCommunicationFaild = true;
                sourceDeviceAccountController = null;
                window.CloseProgress();
            }
            else
            {
                window.ThreadFinished();
                window.CloseProgress();
            }
        }

        /// <summary>
        /// عمل خواندن اطلاعات از روي دستگاه ‌منبع
        /// </summary>
        /// <param name="threadData">پارامتر ترد</param>
		private void GetDataFromDevice(object threadData)
		{
			// Fills accountingDevice for sourceDeviceID from AccountInfoMemoryDB and reports
			// progress and errors through the sender. It returns early, leaving accountingDevice
			// null, when the user cancels before the read or the database has no object for the
			// device.
			IProgressSender sender = null;
			Hashtable data;

			if (threadData != null)
			{
				data = (Hashtable)threadData;
				sender = (IProgressSender)data["progress-sender"];
				sender.SetHeaderText(LocalizeManager.GetLocalized("readingDeviceAccSett"));
			}

			if (sender != null)
			{
				// Cancel is checked before the database is touched. A run cancelled here leaves
				// accountingDevice null, as SetSourceDevice left it.
				if (sender.IsCanceled)
				{
					sender.CloseProgress();
					return;
				}

				sender.SetHeaderText(LocalizeManager.GetLocalized("readingDeviceAccSett"));
				sender.SetProgressType(ProgressBarStyle.Marquee);
				CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: " + string.Format(LocalizeManager.GetLocalized("connectedToDevice"), CoperUtilites.GetDeviceInformation(sourceDeviceID)));
				sender.IncrementProgress();
			}

            // A null object ends the method quietly. SetSourceDevice then finds accountingDevice
            // still null and throws SourceCommunicationException.
            AccountingDevice obAccountingDevice = AccountInfoMemoryDB.GetDeviceAccountObject(sourceDeviceID, true, true);
            if (obAccountingDevice == null)
            {
                return;
            }
            
			try
			{
				accountingDevice = AccountUtilites.GetAccountsDeviceValue(obAccountingDevice);
                string moduleName = AccountInfo.AccountInfo.Instance.GetPropertyById(sourceDeviceID, "MODEL_NAME");

				AccountModel accModel = AccountController.GetDeviceModel(moduleName);

				// An unknown account mode gets a default from the model generation. Because &&
				// binds tighter than ||, the test reads WC1 or WC2 or (WC3 and MFP). So a WC2
				// printer gets PrintAndCopyAndFaxAndScanAccounting, a WC3 printer keeps Unknow,
				// and SF or GDI3 models are left untouched.
				if (accountingDevice.AccountMode == accountModes.Unknow)
				{
					if (accModel.DeviceGeneration == AccountModel.DeviceGenerations.Generation_WC1 ||
						accModel.DeviceGeneration == AccountModel.DeviceGenerations.Generation_WC2 ||
						accModel.DeviceGeneration == AccountModel.DeviceGenerations.Generation_WC3 && accModel.IsMFP)
						accountingDevice.AccountMode = accountModes.PrintAndCopyAndFaxAndScanAccounting;
				}
			}
			catch (Exception ex)
			{
                // On a read or conversion error, accountingDevice is set to null, so
                // SetSourceDevice will throw. The error is logged and listed in the opened
                // details. A cancel during the failure only closes the window.
                if (sender != null)
                {
                    if (sender.IsCanceled)
                    {
                        sender.CloseProgress();
                        return;
                    }

                    accountingDevice = null;
					sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
					sender.SetProgressType(ProgressBarStyle.Blocks);
					CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: " + string.Format(LocalizeManager.GetLocalized("cantReadDeviceAccSett"), CoperUtilites.GetDeviceInformation(sourceDeviceID)));
                    CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: " + ex.Message);
                    CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: " + ex.StackTrace);
					CoperUtilites.AddExtendedMessage(sender, sourceDeviceID, LocalizeManager.GetLocalized("cantReadDeviceAccSett"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("unknownError"), ProgressSenderIconList.Error);
					sender.SetProgressType(ProgressBarStyle.Blocks);
                    sender.OpenDetails();
                    sender.ThreadFinished();
                }
            }

            // A final cancel check closes the window. Otherwise the bar returns to block style and
            // SourceDeviceAuthentication finishes the window.
            if (threadData != null)
			{
                if (sender.IsCanceled)
                {
                    sender.SetProgressType(ProgressBarStyle.Blocks);
                    sender.CloseProgress();
                    return;
                }

				sender.SetProgressType(ProgressBarStyle.Blocks);
            }

			CoperUtilites.WriteLog("MultiSet: DeviceAccountingSettingsCopier: " + LocalizeManager.GetLocalized("readDeviceAccSett"));
        }

        /// <summary>
        /// آزاد سازي امنيت دستگاه
        /// </summary>
        /// <param name="connInfo">اطلاعات اتصال</param>
        /// <returns>وضعيت موفقيت عمل آزاد سازي امنيت دستگاه</returns>
        private bool Unlock(ConnectionInfo connInfo, IAccountController controller)
        {
            // The result is whatever the controller's UnlockSecurity returns. SetDataToDevice
            // writes only when it is true and relocks in its finally block.
            return controller.UnlockSecurity();
        }

        /// <summary>
        /// عمل نوشتن اطلاعات روي دستگاه هدف
        /// </summary>
        /// <param name="threadData">پارامتر ترد</param>
        private void SetDataToDevice(object threadData)
        {
            // Per-device worker started by StartCopy with a Hashtable holding "progress-sender"
            // and "device-id". It checks administrator login, takes exclusive access to the
            // device, unlocks it, writes accountingDevice through the account controller, relocks
            // it and releases access. It then has account polling read the device back, so the bar
            // advances with that refresh. Failures are reported for this device and set
            // sender.Result to false.
            int addedProgress = 0;
            bool isError = false;

            if (threadData == null)
                return;

            IProgressSender sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];
            string deviceID = (string)((Hashtable)threadData)["device-id"];
            // Model-name resolution matches the support checks: BASE_MODEL_NAME wins when present.
            // The resolved name is passed to AccountController.GetController.
            string moduleName = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceID, "MODEL_NAME");
            string moduleNameResolved = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceID, "BASE_MODEL_NAME");
            if (moduleNameResolved != null)
                moduleName = moduleNameResolved;
            string deviceIp = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceID, "IP_ADDRESS");

            CoperUtilites.WriteLog(string.Format("MultiSet: DeviceAccountingSettingsCopier: SetDataToDevice Started: {0}({1}) ", moduleName, deviceIp));

            sender.SetHeaderText(LocalizeManager.GetLocalized("settingData"));

            IAccountController controller = null;

            if (sender.IsCanceled)
                return;

            // Administrator login is required before any connection is opened. A failed check sets
            // Result to false and nothing is written to this device.
            if (!CoperUtilites.CheckLoginWithStandardDeviceColumns(sender, deviceID, GuiCheckLogin.LoginLevel.Administrator))
            {
                sender.Result = false;
                return;
            }

            if (sender.IsCanceled)
                return;

            AccessHandle handler = null;
            DeviceConnection connection = null;
            ConnectionInfo connInfo = null;
            try
            {
                // Exclusive access under a "Configuring" access level is held while the controller
                // is built and the settings are written. Every return below that holds the handle
                // clears its StatusMsg and releases it.
                AccessLevel accessLvl = new AccessLevel("Configuring", AccessMode.Create);
                
                connection = DeviceConnection.Instance;
                handler = connection.RequestExclusiveAccess(deviceID, accessLvl, 0);
                connInfo = connection.GetPrimaryConnection(deviceID);
                AdaptorParams param = connInfo.GetAdaptorParams();
                controller = AccountController.GetController(param, moduleName, deviceID);
            }
            catch (Exception ex)
            {
                // The handle may have been granted before a later step failed, so it is released
                // before the error is reported.
                if (handler != null)
                {
                    handler.AccessLevel.StatusMsg = string.Empty;
                    DeviceConnection.Instance.ReleaseExclusiveAccess(handler);
                }

                if (sender.IsCanceled)
                    return;

                sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                string reason = LocalizeManager.GetLocalized("authenticationError");
                // Connection and timeout exceptions are reported as a connection failure. Any
                // other failure while connecting or building the controller is reported as an
                // authentication error.
                if ((ex is ConnectException) || (ex is DeviceControllerTimeoutException))
                {
                    reason = LocalizeManager.GetLocalized("deviceStatusErrorConnectionFailed");
                }
                
                CoperUtilites.WriteLog(string.Format(LocalizeManager.GetLocalized("cantConnect"), CoperUtilites.GetDeviceInformation(deviceID)));
                CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("connectingToDevice"), LocalizeManager.GetLocalized("Failed"), reason, ProgressSenderIconList.Error);

                sender.OpenDetails();
                sender.Result = false;
                return;
            }

            // A cancel that arrives after the controller is built releases the device without
            // unlocking it or writing to it.
            if (sender.IsCanceled)
            {
                if (handler != null)
                {
                    handler.AccessLevel.StatusMsg = string.Empty;
                    DeviceConnection.Instance.ReleaseExclusiveAccess(handler);
                }

                return;
            }

            try
            {

                // The write happens only after a successful unlock. The settings are first logged
                // through AddLogForAccountsDeviceValue and then sent with
                // EditDeviceAccountSettings.
                if (Unlock(connInfo, controller))
                {
                    if (accountingDevice != null)
                    {
                        CoperUtilites.WriteLog("MultiSet: DeviceAccountingSettingsCopier: Set Account device value to controller.");

                        AccountUtilites.AddLogForAccountsDeviceValue(accountingDevice);
                        controller.EditDeviceAccountSettings(accountingDevice);
                    }
                }
                else
                {
                    // A refused unlock is reported as an authentication error, and the device is
                    // released without any write attempt.
                    CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("connectingToDevice"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("authenticationError"), ProgressSenderIconList.Error);
                    sender.OpenDetails();
                    sender.Result = false;

                    if (handler != null)
                    {
                        handler.AccessLevel.StatusMsg = string.Empty;
                        DeviceConnection.Instance.ReleaseExclusiveAccess(handler);
                    }

                    return;
                }

            }
            catch (Exception ex)
            {
                // Write errors are logged with message and stack trace and reported under the
                // data-written step. They end this device's work after access is released; the
                // finally block still relocks the device.
                CoperUtilites.WriteErrorLog("DeviceMultiSet: DeviceAccountingSettingsCopier: " + ex.Message);
                CoperUtilites.WriteErrorLog("DeviceMultiSet: DeviceAccountingSettingsCopier: " + ex.StackTrace);

                CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("dateWroteToDevice"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("UnknownError"), ProgressSenderIconList.Error);
                isError = true;
                if (handler != null)
                {
                    handler.AccessLevel.StatusMsg = string.Empty;
                    DeviceConnection.Instance.ReleaseExclusiveAccess(handler);
                }
                sender.OpenDetails();
                sender.Result = false;
                return;
            }
            finally
            {
                // Runs on every exit from the try, including its early returns, so the device is
                // relocked after a write, a refused unlock or an error. Relock failures are
                // ignored, so they do not replace the write outcome.
                try
                {
                    controller.LockSecurity();
                }
                catch
                {
                }
            }

            // Reaching this point means the unlock and write returned without error, so the
            // connection step is reported as successful.
            CoperUtilites.WriteLog("MultiSet: DeviceAccountingSettingsCopier: " + string.Format(LocalizeManager.GetLocalized("connectedToDevice"), CoperUtilites.GetDeviceInformation(deviceID)));
            CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("connectingToDevice"), LocalizeManager.GetLocalized("Success"), string.Empty, ProgressSenderIconList.Success);

            CoperUtilites.WriteLog("MultiSet: DeviceAccountingSettingsCopier: " + string.Format(LocalizeManager.GetLocalized("AccountListSet"), CoperUtilites.GetDeviceInformation(deviceID)));

            if (handler != null)
            {
                handler.AccessLevel.StatusMsg = string.Empty;
                DeviceConnection.Instance.ReleaseExclusiveAccess(handler);
            }

            if (!isError)
            {
                CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("dateWroteToDevice"), LocalizeManager.GetLocalized("Success"), string.Empty, ProgressSenderIconList.Success);
            }
            else
            {
                CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("dateWroteToDevice"), LocalizeManager.GetLocalized("Failed"), string.Empty, ProgressSenderIconList.Error);
                sender.OpenDetails();
                sender.Result = false;
                return;
            }
            // A successful write adds 100 of the 200 units that StartCopy reserves per device;
            // polling increments fill the rest.
            sender.IncrementProgress(100);


			// Immediate account polling reads the device back. Its results arrive as
			// ACCOUNT_POLLING_RESULT events, which the handler below turns into progress and
			// messages.
			IEventManager eventManager = EventManagerFactory.GetEventManager();
			addedProgress = 0;
			GlobalEventHandler handlerProg = new GlobalEventHandler(delegate(object senderE, GlobalEventArgs e)
			{
				// Events for other devices are ignored, because each device thread registers its
				// own handler under the same event name.
				AccountPollingResult result = e["ACCOUNT_POLLING_RESULT"] as AccountPollingResult;
				if (result != null && result.DeviceID == deviceID)
				{
					if (result.Result)
					{
						if (result.Progress == 100)
						{
							CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("readingDeviceAccSett"), LocalizeManager.GetLocalized("Success"), string.Empty, ProgressSenderIconList.Success);
						}
						// TotalProgress is cumulative, so only the difference from the last value
						// is added. Example: successive totals of 30, 70 and 100 add 30, 40 and
						// 30, and addedProgress ends at 100.
						int incrementValue = result.TotalProgress - addedProgress;
						sender.IncrementProgress(incrementValue);
						addedProgress = result.TotalProgress;
					}
					else
					{
						// A failed poll is shown with the reason from the polling result and sets
						// Result to false for the copy.
						CoperUtilites.AddExtendedMessage(sender, deviceID, LocalizeManager.GetLocalized("readingDeviceAccSett"), LocalizeManager.GetLocalized("Failed"), result.Reason, ProgressSenderIconList.Error);
						isError = true;
						sender.OpenDetails();
						sender.Result = false;
					}
				}
			});

			// Passes a loading-window cancel on to account polling by firing
			// ACCOUNT_POLLING_CANCLE_EVENT, but only when this sender reports IsCanceled.
			GlobalEventHandler handleCanceled = new GlobalEventHandler(delegate
			{
				if (sender.IsCanceled)
				{
					GlobalEventArgs cancelEvent = new GlobalEventArgs("ACCOUNT_POLLING_CANCLE_EVENT");
					EventManagerFactory.GetEventManager().FireEvent("ACCOUNT_POLLING_CANCLE_EVENT", this, cancelEvent);
				}
			});

			// Both handlers are added just before RefreshDeviceImmediate and removed right after
			// it returns. Only events delivered while that call runs reach them.
			eventManager.AddHandler("ACCOUNT_POLLING_RESULT", handlerProg);
			eventManager.AddHandler("LOADING_WINDOW_CANCELED", handleCanceled);


            AccountPolling.RefreshDeviceImmediate(deviceID, AccountPolling.AccountPollingProperties.AccountingDevice);

			eventManager.RemoveHandler("ACCOUNT_POLLING_RESULT", handlerProg);
			eventManager.RemoveHandler("LOADING_WINDOW_CANCELED", handleCanceled);

        }

		/// <summary>
		/// Loading-window thread body for Copy. It sizes the progress bar, adjusts accountingDevice
		/// to the target model, and starts one SetDataToDevice thread per target id plus, when a
		/// target file is set, one WriteToXml thread. It joins them all before setting the final
		/// header and calling ThreadFinished. All threads share one sender.
		/// </summary>
		private void StartCopy(object threadData)
		{
            try
            {
                IProgressSender sender = null;

                //فيلد ريزالت کلاس لودينگ ويندو را به اين منظور به ترو تغيير مي دهيم
                //که در صورت بروز مشکل در قسمت ستون هاي نوشتن امکان اجراي مراحل بعد فراهم گردد
                if (threadData != null)
                {
                    sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];
                    sender.Result = true;
                }

                if (sender != null)
                {
                    if (sender.IsCanceled)
                        return;

                    sender.SendProgress(0);

                    // Each device reserves 200 units and a target file 1 unit, which is the single
                    // IncrementProgress in CreateBaseElement. Example: three devices plus a file
                    // give 3*200+1 = 601. No devices and no file give 0, which is raised to 1 so
                    // the maximum is not zero.
                    int progressMax = targetDeviceIDs.Count * 200;
                    if (!string.IsNullOrEmpty(targetFilePath))
                        progressMax += 1;
                    if (progressMax == 0)
                        progressMax += 1;

                    sender.SetProgressMaximum(progressMax);
                }
                
                List<Thread> deviceThreds = new List<Thread>();
                if (targetDeviceIDs.Count != 0)
                {
                    // ValidateSettings runs once, against targetModelName, before any thread
                    // starts, and changes accountingDevice in place. It is skipped when there are
                    // no target devices, so a file-only copy saves the settings unadjusted.
                    ValidateSettings();

                    Thread deviceThread;
                    Hashtable deviceData;
                    foreach (string deviceID in targetDeviceIDs)
                    {
                        CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: Start write to device " + CoperUtilites.GetDeviceInformation(deviceID));

                        // Each device thread gets its own Hashtable with the shared sender and its
                        // id. The threads run concurrently and all read the same accountingDevice.
                        deviceThread = new Thread(SetDataToDevice);
                        deviceData = new Hashtable();

                        deviceData["progress-sender"] = ((Hashtable)threadData)["progress-sender"];
                        deviceData["device-id"] = deviceID;

                        deviceThread.Start(deviceData);
                        deviceThreds.Add(deviceThread);
                    }
                }

                Thread fileThread = null;
                if (!string.IsNullOrEmpty(targetFilePath))
                {
                    CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: Start write to file " + targetFilePath);

                    // The file is written in parallel with the device threads, from the same
                    // accountingDevice after any ValidateSettings adjustment.
                    fileThread = new Thread(WriteToXml);
                    Hashtable fileThreadData = new Hashtable();
                    fileThreadData["progress-sender"] = ((Hashtable)threadData)["progress-sender"];

                    fileThread.Start(fileThreadData);
                }

                // Device threads are joined first and then the file thread, so the final header is
                // set only after every write has finished.
                foreach (Thread thrd in deviceThreds)
                {
                    thrd.Join();
                    CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: Write to device ends");
                }

                if (fileThread != null)
                {
                    fileThread.Join();
                    CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: Write to file ends");
                }

                string header;
                // With exactly one target device, the header names that device, even when a file
                // is also written. Otherwise a set file gives the saved-to-file text, and any
                // other case the sent-to-all text.
                if (targetDeviceIDs.Count == 1)
                {
                    header = string.Format(LocalizeManager.GetLocalized("devAccSettSent"), CoperUtilites.GetShortDeviceInformation(targetDeviceIDs[0]));
                    sender.SetHeaderText(header);
                }
                else if (!string.IsNullOrEmpty(targetFilePath))
                {
                    sender.SetHeaderText(LocalizeManager.GetLocalized("devAccSettSevedToFile"));
                }
                else
                    sender.SetHeaderText(LocalizeManager.GetLocalized("devAccSettSentToAll"));

                sender.SetWindowCaption(LocalizeManager.GetLocalized("tool_multiset_prop"));
                sender.ThreadFinished();
                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: Copy ends");
            }
            catch (Exception ex)
            {
                CoperUtilites.WriteLog("MultiSet: DeviceAccountingSettingsCopier: StartCopy Exception catch ", ex);
            }

		}

        /// <summary>
        /// نوشتن تنظيمات به فايل XML مقصد
        /// </summary>
        /// <param name="threadData">پارامتر ترد</param>
        private void WriteToXml(object threadData)
        {
            // File-writer thread body. It builds the XML tree in the shared document field, saves
            // it to targetFilePath and then has CoperUtilites.AddChecksum process the saved file.
            // XML, I/O and access-denied errors are logged, listed in the details and set Result
            // to false.
            if (threadData == null)
                return;

            IProgressSender sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];

            // The tree is built before the cancel check, so a cancel skips only the save and the
            // checksum.
            CreateDocument(threadData);

            try
            {
                if (sender.IsCanceled)
                    return;

                document.Save(targetFilePath);
                CoperUtilites.AddChecksum(targetFilePath);
            }
            catch (XmlException ex)
            {
                CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: " + LocalizeManager.GetLocalized("cantCreateFile"));
                CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: " + ex.Message);
                CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: " + ex.StackTrace);
                CoperUtilites.AddExtendedMessage(sender, targetFilePath, LocalizeManager.GetLocalized("CreateFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("UnknownError"), ProgressSenderIconList.Error, true);
                sender.OpenDetails();
                sender.Result = false;
                return;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: " + LocalizeManager.GetLocalized("cantCreateFile"));
                CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: " + ex.Message);
                CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: " + ex.StackTrace);
                CoperUtilites.AddExtendedMessage(sender, targetFilePath, LocalizeManager.GetLocalized("CreateFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("UnknownError"), ProgressSenderIconList.Error, true);
                sender.OpenDetails();
                sender.Result = false;
                return;
            }

            // Success is reported against the file path once Save and AddChecksum have both
            // returned.
            CoperUtilites.AddExtendedMessage(sender, targetFilePath, LocalizeManager.GetLocalized("dateWroteToFile"), LocalizeManager.GetLocalized("Success"), string.Empty, ProgressSenderIconList.Success, true);
        }

        /// <summary>
        /// Streams the source file with XmlReader and rebuilds accountingDevice from it. Nothing is
        /// read until a node named AccountingDeviceValue_v5.2 appears; that node creates a new
        /// AccountsDeviceValue, and later nodes are matched by local name. Settings absent from the
        /// file keep the defaults of the new object. CheckSourceFile calls this after its schema,
        /// root and checksum steps.
        /// </summary>
        private void ReadFromXml(object threadData)
        {
            CoperUtilites.WriteLog("MultiSet: DeviceAccountingSettingsCopier: Read from file starts");

            bool isGetAccount = false;

            if (threadData == null)
                return;

            IProgressSender sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];

            XmlReader document = null;

            CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: ReadFromXml: Create " + sourceFilePath);
            try
            {
                // Only InvalidOperationException from XmlReader.Create is handled here. Other
                // errors reach the outer catch in CheckSourceFile.
                document = XmlReader.Create(sourceFilePath);
            }
            catch (InvalidOperationException)
            {
                CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + " does not XML file");
                CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("msGetDeviceInformationFromSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.Error, true);
                sender.OpenDetails();
                sender.Result = false;
                return;
            }

            CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: ReadFromXml: start read");

            // These flags record that the container element of each media list has been seen.
            bool complete_MediaSize = false;
            bool complete_MediaType = false;

            try
            {
                while (document.Read())
                {
                    if (!isGetAccount)
                    {
                        // The first node with the root name sets isGetAccount. If none appears,
                        // the file is reported as having the wrong format after the loop.
                        if (document.LocalName == XML_ACCOUNTING_DEVICE_VALUE)
                        {
                            accountingDevice = new AccountsDeviceValue();
                            isGetAccount = true;
                        }
                        continue;
                    }


                    // Read visits start and end tags alike, but this writer saves scalar settings
                    // as empty elements, so each scalar matches once. Its value attribute is
                    // parsed as an integer and cast to the matching enum.
                    switch (document.LocalName)
                    {
                        case XML_ACCOUNT_MODE_MAIN:
                            {
                                string name = document.LocalName;
                                // An empty or missing attribute leaves the field at its default. A
                                // non-numeric value is logged and skipped rather than stopping the
                                // read.
                                string value = document.GetAttribute(XML_VALUE);
                                try
                                {
                                    if (!string.IsNullOrEmpty(value))
                                        accountingDevice.AccountModeMain = (accountModesMain)int.Parse(value);
                                }
                                catch (Exception ex)
                                {
                                    CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + "Can't read AccountModeMain attribute");
                                }
                            }
                            break;
                        case XML_MANAGEMENT_TYPE:
                            {
                                string name = document.LocalName;
                                string value = document.GetAttribute(XML_VALUE);
                                try
                                {
                                    if (!string.IsNullOrEmpty(value))
                                        accountingDevice.ManagementType = (ManagementTypes)int.Parse(value);
                                }
                                catch (Exception ex)
                                {
                                    CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + "Can't read ManagementType attribute");
                                }
                            }
                            break;
                        case XML_ACCOUNT_MODE:
                            {
                                string name = document.LocalName;
                                string value = document.GetAttribute(XML_VALUE);
                                try
                                {
                                    if (!string.IsNullOrEmpty(value))
                                        accountingDevice.AccountMode = (accountModes)int.Parse(value);
                                }
                                catch (Exception ex)
                                {
                                    CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + "Can't read AccountMode attribute");
                                }
                            }
                            break;
                        case XML_ERROR_REPORT:
                            {
                                string name = document.LocalName;
                                string value = document.GetAttribute(XML_VALUE);
                                try
                                {
                                    if (!string.IsNullOrEmpty(value))
                                        accountingDevice.ErrorReport = (errorReports)int.Parse(value);
                                }
                                catch (Exception ex)
                                {
                                    CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + "Can't read ErrorReport attribute");
                                }
                            }
                            break;
                        case XML_ERROR_CANCEL:
                            {
                                string name = document.LocalName;
                                string value = document.GetAttribute(XML_VALUE);
                                try
                                {
                                    if (!string.IsNullOrEmpty(value))
                                        accountingDevice.ErrorCancel = (errorCancels)int.Parse(value);
                                }
                                catch (Exception ex)
                                {
                                    CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + "Can't read ErrorCancel attribute");
                                }
                            }
                            break;
                        case XML_BALANCE_PATTERN:
                            {
                                string name = document.LocalName;
                                string value = document.GetAttribute(XML_VALUE);
                                try
                                {
                                    if (!string.IsNullOrEmpty(value))
                                        accountingDevice.BalancePattern = (balancePatterns)int.Parse(value);
                                }
                                catch (Exception ex)
                                {
                                    CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + "Can't read BalancePattern attribute");
                                }
                            }
                            break;
                        case XML_PRINT_PERMITTION:
                            {
                                string name = document.LocalName;
                                string value = document.GetAttribute(XML_VALUE);
                                try
                                {
                                    if (!string.IsNullOrEmpty(value))
                                        accountingDevice.PrintPermittion = (printPermittions)int.Parse(value);
                                }
                                catch (Exception ex)
                                {
                                    CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + "Can't read PrintPermittion attribute");
                                }
                            }
                            break;
                        case XML_MEDIA_TYPE:
                            {
                                // A list is stored as a MediaType container holding MediaType
                                // children with the same name. The first match, the container,
                                // creates a new list, and each later match adds its value.
                                // Example: a container whose children hold A4 and Letter yields
                                // the list A4, Letter. The closing container tag has no
                                // attributes, so GetAttribute returns null and nothing is added.
                                if (!complete_MediaType)
                                {
                                    accountingDevice.MediaType = new List<string>();
                                    complete_MediaType = true;
                                }
                                else
                                {
                                    try
                                    {
                                        string value = document.GetAttribute(XML_VALUE);
                                        if (!string.IsNullOrEmpty(value))
                                            accountingDevice.MediaType.Add(value);
                                    }
                                    catch (Exception ex)
                                    {
                                        CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + "Can't read MediaType attribute");
                                    }
                                }
                            }
                            break;
                        case XML_MEDIA_SIZE:
                            {
                                // MediaSize follows the same container-then-items scheme as
                                // MediaType.
                                if (!complete_MediaSize)
                                {
                                    accountingDevice.MediaSize = new List<string>();
                                    complete_MediaSize = true;
                                }
                                else
                                {
                                    try
                                    {
                                        string value = document.GetAttribute(XML_VALUE);
                                        if (!string.IsNullOrEmpty(value))
                                            accountingDevice.MediaSize.Add(value);
                                    }
                                    catch (Exception ex)
                                    {
                                        CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + "Can't read MediaSize attribute");
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            catch (XmlException ex)
            {
                // A document that turns malformed part-way through is reported as a wrong-format
                // file. Fields read before the error stay in the new accountingDevice.
                CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + " does not XML file");
                CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("msGetDeviceInformationFromSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.Error, true);
                sender.OpenDetails();
                sender.Result = false;
                return;
            }
            finally
            {
                // The reader is closed on every way out of the loop, including the XmlException
                // return.
                document.Close();
            }

            // Success depends only on having found the root element, not on how many settings were
            // read.
            if (isGetAccount)
            {
                CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("msGetDeviceInformationFromSourceFile"), LocalizeManager.GetLocalized("Success"), string.Empty, ProgressSenderIconList.Success, true);
                CoperUtilites.WriteLog("MultiSet: DeviceAccountingSettingsCopier: Read from file Success");
            }
            else
            {
                CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + " does not XML file");
                CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("msGetDeviceInformationFromSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.Error, true);
                sender.OpenDetails();
                sender.Result = false;
                CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: Read from file faild");
            }
        }

        /// <summary>
        /// بررسي صحت فايل منبع و استخراج اطلاعات از روي آن
        /// </summary>
        /// <param name="threadData">پارامتر ترد</param>
        private void CheckSourceFile(object threadData)
        {
            // Validation thread body for SetSourceFile. Checks run in order: the file exists, the
            // extension is .xml, schema validation, loading into the shared document, the root
            // element name and the checksum; then ReadFromXml fills accountingDevice. Each failure
            // adds a message, opens the details, sets Result to false and calls ThreadFinished.
            // The success path sets Result to true and closes the window instead.
            CoperUtilites.WriteLog("MultiSet: DeviceAccountingSettingsCopier: Validate starts");
            IProgressSender sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];

            try
            {
                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: Checks exist");
                //بررسي صحت خواندن فايل
                if (!File.Exists(sourceFilePath))
                {
                    // A missing file stops validation before any parsing, with the
                    // wrong-source-file message.
                    CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + " does not exist");
                    CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("wrongSourceFile"), ProgressSenderIconList.Error, true);
                    sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                    sender.OpenDetails();
                    sender.Result = false;
                    sender.ThreadFinished();
                    return;
                }

                CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: Checks extention");
                //بررسي صحت خواندن فايل
                if (!Path.GetExtension(sourceFilePath).ToUpper().Equals(".XML"))
                {
                    // The extension is upper-cased before the comparison, so .xml, .XML and .Xml
                    // all pass.
                    CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + " does not XML file");
                    CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("MsCsvFormatUndefined"), ProgressSenderIconList.Error, true);
                    sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                    sender.OpenDetails();
                    sender.Result = false;
                    sender.ThreadFinished();
                    return;
                }

				//بارگذاري فايل ماخوذ از تنظيمات
				string fileExecutablePath = Assembly.GetExecutingAssembly().Location;

				// The schema is looked up next to the executing assembly. For an assembly in
				// folder D, the path is D followed by
				// \XmlSchemas\DeviceAccountingSettingsXMLSchema.xsd.
				FileInfo tmpInfo = new FileInfo(fileExecutablePath);
                string xmlFileName = tmpInfo.Directory.FullName + SCHEMA_FILE_NAME;
                // ValidateXml is given the sender. On a false result this method only opens the
                // details and marks failure, without adding a message of its own.
                if (!CoperUtilites.ValidateXml(sourceFilePath, xmlFileName, sender))
                {
                    sender.OpenDetails();
                    sender.Result = false;
                    sender.ThreadFinished();
                    return;
                }

				try
				{
					document = new XmlDocument();
					// XmlResolver is cleared as in IsCorrectFileType before loading into the
					// shared document field.
					document.XmlResolver = null;

					CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: Checks load document");
					using (FileStream fs = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read))
					{
						document.Load(fs);
					}
				}
				catch (IOException ex)
				{
					// I/O failures are reported as an unreadable file. Any other load error is
					// reported as a wrong format.
					CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: Cant load file " + sourceFilePath);
					CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("cantReadFile"), ProgressSenderIconList.Error, true);
					sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
					sender.OpenDetails();
					sender.Result = false;
					sender.ThreadFinished();
					return;
				}
				catch (Exception ex)
				{
					CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: Cant load file " + sourceFilePath);
					CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.Error, true);
					sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
					sender.OpenDetails();
					sender.Result = false;
					sender.ThreadFinished();
					return;
				}

				try
				{
					CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: Checks AccountingDeviceValue_v5.2");
					XmlElement root = document.DocumentElement;
					// A root other than AccountingDeviceValue_v5.2 is rejected here, even if
					// schema validation passed.
					if (root.Name != XML_ACCOUNTING_DEVICE_VALUE)
					{
						CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + " does have users");
						CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.Error, true);
						sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
						sender.OpenDetails();
						sender.Result = false;
						sender.ThreadFinished();
						return;
					}

                    // CheckChecksum is handed the sender. An exception from it goes to the catch
                    // below and is reported as a wrong format.
                    CoperUtilites.CheckChecksum(sourceFilePath, sender);
				}
				catch (Exception ex)
				{
					CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + " does have users");
					CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.Error, true);
					sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
					sender.OpenDetails();
					sender.Result = false;
					sender.ThreadFinished();
					return;
				}

				CoperUtilites.WriteDebugLog("MultiSet: DeviceAccountingSettingsCopier: Checks read");
                // ReadFromXml reports its own success or failure on the same sender.
                ReadFromXml(threadData);

                CoperUtilites.WriteLog("MultiSet: DeviceAccountingSettingsCopier: Validate end Success");
                sender.Result = true;
                sender.CloseProgress();
            }
            catch (Exception ex)
            {
                // Any exception not handled by the earlier steps is logged with message and stack
                // trace and reported as a wrong-format file.
                CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: File " + sourceFilePath + " unknown exeption");
                CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: " + ex.Message);
                CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: " + ex.StackTrace);
                CoperUtilites.AddExtendedMessage(sender, sourceFilePath, LocalizeManager.GetLocalized("valideteSourceFile"), LocalizeManager.GetLocalized("Failed"), LocalizeManager.GetLocalized("fileHasWrongFormate"), ProgressSenderIconList.Error, true);
                sender.SetHeaderText(LocalizeManager.GetLocalized("error"));
                sender.OpenDetails();
                sender.Result = false;
                sender.ThreadFinished();
            }
        }
                
        /// <summary>
        /// Adjusts accountingDevice in place to the model named by SetDestinationType; that model
        /// must resolve, because accModel is used without a null check. An unsupported
        /// AccountModeMain is reset to Unknow, an Unknow AccountMode is left alone, and
        /// printer-only SF and WC3 models have AccountMode narrowed to a single print or copy mode.
        /// </summary>
        private void ValidateSettings()
        {
			AccountModel accModel = AccountController.GetDeviceModel(targetModelName);

			// This reset happens before the early return below, so it applies even when
			// AccountMode is Unknow.
			if (!accModel.Support_AccountModeMain)
				accountingDevice.AccountModeMain = accountModesMain.Unknow;

			if (accountingDevice.AccountMode == accountModes.Unknow)
				return;

			LocalDeviceGeneration type = LocalDeviceGeneration.Unknown;
			// Maps the model's generation, plus IsMFP for SF and WC3, onto LocalDeviceGeneration.
			// Only the two printer results change anything below.
			switch (accModel.DeviceGeneration)
			{
				case AccountModel.DeviceGenerations.Generation_SF:
					if (accModel.IsMFP)
						type = LocalDeviceGeneration.SF_MFP;
					else
						type = LocalDeviceGeneration.SF_Printer;
					break;
				case AccountModel.DeviceGenerations.Generation_WC1:
					type = LocalDeviceGeneration.WC1;
					break;
				case AccountModel.DeviceGenerations.Generation_WC2:
					type = LocalDeviceGeneration.WC2;
					break;
				case AccountModel.DeviceGenerations.Generation_WC3:
					if (accModel.IsMFP)
						type = LocalDeviceGeneration.WC3_MFP;
					else
						type = LocalDeviceGeneration.WC3_Printer;
					break;
				// Unknown, GDI3 and any other generation arrive here, are logged and keep type
				// Unknown, so their AccountMode is not narrowed.
				default:
					CoperUtilites.WriteErrorLog("MultiSet: DeviceAccountingSettingsCopier: ValidateSettings: LocalDeviceGeneration.Unknown");
					break;
			}

            // Narrowing uses the enum name. PrintAndCopyAndFaxAndScanAccounting contains "Print"
            // and becomes PrintAccounting, while a mode whose name lacks "Print" becomes
            // CopyAccounting. The match is case-sensitive.
            if (type == LocalDeviceGeneration.SF_Printer || type == LocalDeviceGeneration.WC3_Printer)
            {
                if (accountingDevice.AccountMode.ToString().Contains(IS_PRINT))
                    accountingDevice.AccountMode = accountModes.PrintAccounting;
                else
                    accountingDevice.AccountMode = accountModes.CopyAccounting;
            }           
            
        }

		/// <summary>
		/// Local classification used by ValidateSettings, which splits SF and WC3 into printer and
		/// MFP variants by IsMFP.
		/// </summary>
		internal enum LocalDeviceGeneration
		{
			Unknown,
			SF_Printer,
			SF_MFP,
			WC1,
			WC2,
			WC3_Printer,
			WC3_MFP,
			GDI3
		}
        #endregion --------------------------------------- Privates
        #region XML -----------------------------------------------
        private void CreateDocument(object threadData)
        {
            // Rebuilds the shared document from scratch on each call, discarding whatever
            // CheckSourceFile loaded into it.
            if (threadData == null)
                return;

            document = new XmlDocument();
            // The declaration carries only version 1.0, with no encoding or standalone value.
            XmlDeclaration xmlDecl = document.CreateXmlDeclaration("1.0", null, null);
            document.AppendChild(xmlDecl);

            XmlElement root = CreateBaseElement(threadData);
            document.AppendChild(root);
        }

        /// <summary>
        /// Writes the seven scalar settings as integer-valued elements in a fixed order, then the
        /// media lists as nested containers, and counts one progress unit for the file.
        /// </summary>
        private XmlElement CreateBaseElement(object threadData)
        {
            IProgressSender sender = (IProgressSender)((Hashtable)threadData)["progress-sender"];

            XmlElement newRoot = document.CreateElement(XML_ACCOUNTING_DEVICE_VALUE);

            // Enums are stored as their integer values, which matches the int.Parse and cast in
            // ReadFromXml. Example: an AccountMode whose underlying value is 3 is written with
            // value "3".
            AddElement(XML_ACCOUNT_MODE_MAIN, ((int)accountingDevice.AccountModeMain).ToString(), newRoot);
            AddElement(XML_MANAGEMENT_TYPE, ((int)accountingDevice.ManagementType).ToString(), newRoot);
            AddElement(XML_ACCOUNT_MODE, ((int)accountingDevice.AccountMode).ToString(), newRoot);            
            AddElement(XML_ERROR_REPORT, ((int)accountingDevice.ErrorReport).ToString(), newRoot);
            AddElement(XML_ERROR_CANCEL, ((int)accountingDevice.ErrorCancel).ToString(), newRoot);
            AddElement(XML_PRINT_PERMITTION, ((int)accountingDevice.PrintPermittion).ToString(), newRoot);
            AddElement(XML_BALANCE_PATTERN, ((int)accountingDevice.BalancePattern).ToString(), newRoot);

			XmlElement child;
            // A null list writes no container, so a file read back leaves that list null until
            // Copy or ViewAndEdit pads it. Each item becomes a child with its container's element
            // name, which is the layout the first-match rule in ReadFromXml reads.
            if (accountingDevice.MediaType != null)
            {
                child = document.CreateElement(XML_MEDIA_TYPE);
                newRoot.AppendChild(child);

                foreach (string item in accountingDevice.MediaType)
                {
                    string value = item;
                    AddElement(XML_MEDIA_TYPE, value, child);
                }
            }

            if (accountingDevice.MediaSize != null)
            {
                child = document.CreateElement(XML_MEDIA_SIZE);
                newRoot.AppendChild(child);

                foreach (string item in accountingDevice.MediaSize)
                {
                    string value = item;
                    AddElement(XML_MEDIA_SIZE, value, child);
                }
            }

            // This single increment is the 1 unit that StartCopy adds to the maximum for a target
            // file.
            sender.IncrementProgress();
            return newRoot;
        }

        private void AddElement(string name, string value, XmlElement child)
        {
            // Creates an element called name with one value attribute and no children, and appends
            // it under the given parent.
            XmlElement element = document.CreateElement(name);
            XmlAttribute valueAttrib = document.CreateAttribute(XML_VALUE);
            valueAttrib.Value = value;
            element.Attributes.Append(valueAttrib);

            child.AppendChild(element);
        }

        #endregion ----------------------------------------------
    }


}
