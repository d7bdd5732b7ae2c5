/*
 * Converts device settings between an XML file of numbered features and the settings objects the
 * host works with. Init loads the file into an XmlDocument. Load then walks /settings/features
 * once and fills hashFeatures with one entry per feature name. The Get… methods build fresh
 * AdministrationSettingsObject, UserSettingsObject, PdlSettingsObject,
 * CompatibilitySettingsObject, PolicyManagerObject and DeviceOptionsObject instances from that
 * table. The static CreateNKXP goes the other way: it turns a DeviceSettingsObject into the same
 * feature layout and writes it to a file, without touching any instance state. Each feature
 * element carries a numeric string name and a value, and some also carry extra attributes or item
 * children that hold lists.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using log4net;

namespace Fenvevo.Host.HostController
{
	/// <summary>
	/// Holds one loaded settings document and the feature table parsed from it. Init must succeed
	/// before Load, and Load must run before the getters, or the getters return objects holding
	/// only their constructor defaults.
	/// </summary>
	internal class NkxpHelper
	{
		#region Constant Variables
		/// <summary>
		/// Attribute names that appear on feature and item elements of the settings XML; the reader
		/// and writer below spell the same names as string literals.
		/// </summary>
		private const string ATTR_NAME = "name";
		private const string ATTR_ID = "id";
		private const string ATTR_CODE = "code";
		private const string ATTR_DESCRIPTION = "description";
		private const string ATTR_VALUE = "value";
		private const string ATTR_READ = "read";
		private const string ATTR_WRITE = "write";
		
		/// <summary>
		/// Credential attributes shared by user-login items, the user-login feature and the SNMP
		/// feature.
		/// </summary>
		private const string ATTR_USERNAME = "username";
		private const string ATTR_USERID = "userid";
		private const string ATTR_PASSWORD = "password";

		/// <summary>
		/// SNMP v3 attributes; each holds a numeric code, where 0 means off, 1 means MD5 or DES,
		/// and 2 means SHA or AES.
		/// </summary>
		private const string ATTR_AUTHENTICATION = "authentication";
		private const string ATTR_PRIVACY = "privacy";

		/// <summary>
		/// sdkresult is optional on the SNMP feature and defaults to "0" when Load finds it
		/// missing; confliction and requirement are optional on device-info items.
		/// </summary>
		private const string ATTR_SDKRESULT = "sdkresult";
		private const string ATTR_CONFLICTION = "confliction";
		private const string ATTR_REQUIREMENT = "requirement";

		/// <summary>
		/// Element name of each child of /settings/features that Load turns into a table entry;
		/// other element names there are ignored.
		/// </summary>
		private const string NODE_FEATURE = "feature";

		#region KCPD_FN_P_SETTINGS 3000

		/// <summary>
		/// Feature IDs are strings because they are compared directly with the feature's name
		/// attribute and used as Hashtable keys, so "3000" and "03000" count as different features.
		/// </summary>
		private const string KCPD_FID_PS_MEMORY					= "3000";
		private const string KCPD_FID_PS_RAM					= "3001";
		private const string KCPD_FID_PS_DEVICE_COUNT			= "3002";
		private const string KCPD_FID_PS_DEVICE_INFO			= "3003";
		private const string KCPD_FID_PS_DEVICE_INFOTABLE		= "3004";
		private const string KCPD_FID_PS_DEVICE_ENABLELIST		= "3005";
		private const string KCPD_FID_PS_CUSTOM_BOX_LIST		= "3006";
		private const string KCPD_FID_PS_CUSTOM_BOX_ITEM_ADD	= "3007";
		private const string KCPD_FID_PS_CUSTOM_BOX_ITEM_DEL	= "3008";

		/// <summary>
		/// User-login and job-accounting IDs, written to or read from the file as mode values with
		/// optional item lists.
		/// </summary>
		private const string KCPD_FID_PS_USER_LOGIN				= "3100";
		
		private const string KCPD_FID_PS_JOB_ACCOUNTING				= "3101";
		private const string KCPD_FID_PS_QUICK_PRINT_TAB			= "3102";
		private const string KCPD_FID_PS_COLOR_PAGE_CNT				= "3103";
		private const string KCPD_FID_PS_MONO_UI_LOCKDOWN			= "3104";
		private const string KCPD_FID_PS_ADMIN_PASSWORD				= "3105";
		private const string KCPD_FID_PS_SNMP_SETTINGS				= "3106";
		private const string KCPD_FID_PS_LOCK_SECURITY_SETTINGS		= "3107";
		private const string KCPD_FID_PS_PRINT_PREVIEW				= "3108";
		private const string KCPD_FID_PS_JOB_ACCOUNTING_CODE		= "3101";
		private const string KCPD_FID_PS_JOB_ACCOUNTING_SETTING		= "3109";
		private const string KCPD_FID_PS_USER_LOGIN_CODE			= "3110";
		private const string KCPD_FID_PS_USER_LOGIN_SETTING			= "3111";
		private const string KCPD_FID_PS_ASSOCIATE_PROFILE_W_APP	= "3112";
		private const string KCPD_FID_PS_SEND_APP_NAME				= "3113";
		private const string KCPD_FID_PS_GUILOCK_PASSWORD			= "3114";
		private const string KCPD_FID_PS_JOB_ACCOUNTING_LIST		= "3115";
		private const string KCPD_FID_PS_USER_LOGIN_LIST			= "3116";
		private const string KCPD_FID_PS_JOB_ACCOUNTING_ITEM_ADD	= "3117";
		private const string KCPD_FID_PS_USER_LOGIN_ITEM_ADD		= "3118";
		private const string KCPD_FID_PS_JOB_ACCOUNTING_ITEM_DEL	= "3119";
		private const string KCPD_FID_PS_USER_LOGIN_ITEM_DEL		= "3120";
		
		/// <summary>
		/// Lock-security flags, each stored as a "1" or "0" value and mapped one-to-one onto a
		/// LockSettings boolean.
		/// </summary>
		private const string KCPD_FID_PS_LOCKSEC_BLACKNWHITE		= "3121";
		private const string KCPD_FID_PS_LOCKSEC_ECOPRINT			= "3122";
		private const string KCPD_FID_PS_LOCKSEC_DUPLEX			= "3123";
		private const string KCPD_FID_PS_LOCKSEC_NUP				= "3124";
		private const string KCPD_FID_PS_LOCKSEC_ASSOCIATEPROFIL	= "3125";
		private const string KCPD_FID_PS_LOCKSEC_JOBTAB			= "3126";
		private const string KCPD_FID_PS_LOCKSEC_SECURITY			= "3127";

		/// <summary>
		/// Specific-credential and temporary-unlock IDs are declared here but are not read or
		/// written by this class; the specific user and account are carried as extra attributes on
		/// 3111 and 3109 instead.
		/// </summary>
		private const string KCPD_FID_PS_USER_LOGIN_SPECIFIC_USERNAME	= "3128";
		private const string KCPD_FID_PS_USER_LOGIN_SPECIFIC_PASSWORD	= "3129";
		private const string KCPD_FID_PS_JOB_ACCOUNTING_SPECIFIC_ACCOUNTID	= "3130";

		private const string KCPD_FID_PS_TEMP_UNLOCK_ADMIN_PASSWORD	= "3131";
		private const string KCPD_FID_PS_TEMP_UNLOCK_LOCK_SECURITY	= "3132";
		private const string KCPD_FID_PS_HIDE_FACTORY_DEFAULT_PROFILE = "3133";

		/// <summary>
		/// 3134 holds a mode code from the KCPD_TL_JOB_EMAIL_NOTIFICATION group, 3135 a free-text
		/// address and 3136 a front-panel code.
		/// </summary>
		private const string KCPD_FID_PS_JOB_EMAIL_NOTIFICATION_MODE	   = "3134";
		private const string KCPD_FID_PS_JOB_EMAIL_NOTIFICATION_EMAIL_ADDRESS = "3135";
		private const string KCPD_FID_PS_FRONT_PANEL_MESSAGE			= "3136";

		/// <summary>
		/// User-setting features; 3200 and 3201 hold free text, while 3202 and 3203 hold integers.
		/// </summary>
		private const string KCPD_FID_PS_USERNAME						= "3200";
		private const string KCPD_FID_PS_DEPARTMENT						= "3201";
		private const string KCPD_FID_PS_UNITS							= "3202";
		private const string KCPD_FID_PS_LANGUAGE						= "3203";
		
		/// <summary>
		/// 3300 holds the PDL type as an integer, 3301 is a 0/1 flag and 3302 carries nested
		/// pdl/item children per PDL type.
		/// </summary>
		private const string KCPD_FID_PS_PDL							= "3300";
		private const string KCPD_FID_PS_GDI_MODE						= "3301";
		private const string KCPD_FID_PS_PDL_OPTIONS					= "3302";

		/// <summary>
		/// Compatibility flags plus 3404, whose value is empty and whose data lives in item
		/// children with id, name and value.
		/// </summary>
		private const string KCPD_FID_PS_FACE_UP_REVERSE				= "3400";
		private const string KCPD_FID_PS_IGNORE_APP_COLLATE				= "3401";
		private const string KCPD_FID_PS_COMBINE_SOURCE_MEDIA			= "3402";
		private const string KCPD_FID_PS_RESET_COMPATIBILITY			= "3403";
		private const string KCPD_FID_PS_BIN_REASSIGN_LIST				= "3404";

		/// <summary>
		/// The PDL list uses ID "1011", outside the 3000 block, but it is stored and looked up the
		/// same way as the others.
		/// </summary>
		private const string KCPD_FID_PDL_LIST					= "1011";
		#endregion

		#region KCPD_FN_POLICY_MANAGER 10002

		/// <summary>
		/// Policy-manager features; 10002 is only read by GetPolicyManagerObject, and CreateNKXP
		/// writes no feature with that name.
		/// </summary>
		private const string KCPD_FID_PS_POLICY_MANAGER_INSTALL				= "10002";
		private const string KCPD_FID_PS_POLICY_MANAGER						= "10003";
		private const string KCPD_FID_PS_POLICY_MANAGER_USERNAME			= "10004";
		private const string KCPD_FID_PS_POLICY_MANAGER_PASSWORD			= "10005";
		private const string KCPD_FID_PS_POLICY_MANAGER_SERVER				= "10006";
		private const string KCPD_FID_PS_POLICY_MANAGER_PORT				= "10007";
		private const string KCPD_FID_PS_POLICY_MANAGER_AUTHENT			= "10008";
		private const string KCPD_FID_PS_POLICY_MANAGER_NOTIFY				= "10009";
		private const string KCPD_FID_PS_POLICY_MANAGER_DISPLAY_USER_ACCT_INFO = "10010";

		#endregion
		#region KCPD_TL_PRINTERSETUP_QPBITFLAG
		/// <summary>
		/// Bits of the 3102 value. For example, tabs not hidden, the quick-print tab shown, no
		/// default and edit hidden gives 1 | 2 | 8 = 11, and GetAdminstratorFeature decodes 11 back
		/// to the same four booleans.
		/// </summary>
		private const int KCPD_PRINTERSETUP_QPBITFLAG_OLDTABS				= 1 << 0;
		private const int KCPD_PRINTERSETUP_QPBITFLAG_QUICKPRINT			= 1 << 1;
		private const int KCPD_PRINTERSETUP_QPBITFLAG_QUICKPRINT_DEFAULT	= 1 << 2;
		private const int KCPD_PRINTERSETUP_QPBITFLAG_HIDEEDIT				= 1 << 3;
		#endregion

		#region KCPD_TL_PRINTERSETUP_USERLOGIN
		/// <summary>
		/// Values of feature 3111. Only 1 makes Load read the username and password attributes, and
		/// every value except 0 turns EnableLogin on when read back.
		/// </summary>
		private const int KCPD_PRINTERSETUP_USERLOGIN_DISABLE				= 0;
		private const int KCPD_PRINTERSETUP_USERLOGIN_USESPECIFIC			= 1;
		private const int KCPD_PRINTERSETUP_USERLOGIN_PROMPT				= 2;
		private const int KCPD_PRINTERSETUP_USERLOGIN_PROMPT_N_VALIDATE		= 3;
		private const int KCPD_PRINTERSETUP_USERLOGIN_VERIFY_USER_N_PC		= 4;
		#endregion
		
		#region KCPD_TL_PRINTERSETUP_JOBACCOUNTING
		/// <summary>
		/// Values of feature 3109. The writer emits 4 for PromptForAccountIDAndValidate and 3 for
		/// DisplayAccountList, which match MANAGELIST_PROMPT and MANAGELIST on the read side, so
		/// the mode survives a round trip.
		/// </summary>
		private const int KCPD_PRINTERSETUP_JOBACCOUNTING_DISABLE				= 0;
		private const int KCPD_PRINTERSETUP_JOBACCOUNTING_USESPECIFIC			= 1;
		private const int KCPD_PRINTERSETUP_JOBACCOUNTING_PROMPTCODE			= 2;	
		private const int KCPD_PRINTERSETUP_JOBACCOUNTING_MANAGELIST			= 3;
		private const int KCPD_PRINTERSETUP_JOBACCOUNTING_MANAGELIST_PROMPT		= 4;	
		#endregion
		
		#region KCPD_TL_PRINTERSETUP_UNITS
		/// <summary>
		/// Unit codes for 3202; code 1 is not used, and the reader maps any value other than 2 to
		/// inches.
		/// </summary>
		private const int KCPD_CPS_UNITS_INCHES									= 0;
		private const int KCPD_CPS_UNITS_MM										= 2;
		#endregion
			
		#region KCPD_TL_PDL_ID
		/// <summary>
		/// Numeric identifiers for the PDL types, 0 through 11.
		/// </summary>
		private const int KCPD_PDL_ID_XL				= 0;
		private const int KCPD_PDL_ID_5C				= 1;
		private const int KCPD_PDL_ID_5E				= 2;
		private const int KCPD_PDL_ID_KPDL				= 3;
		private const int KCPD_PDL_ID_PRESCRIBE			= 4;
		private const int KCPD_PDL_ID_TIFF6				= 5;
		private const int KCPD_PDL_ID_CANON				= 6;
		private const int KCPD_PDL_ID_PDF				= 7;
		private const int KCPD_PDL_ID_MGDI				= 8;
		private const int KCPD_PDL_ID_OAKT				= 9;
		private const int KCPD_PDL_ID_FAX				= 10;
		private const int KCPD_PDL_ID_XPS				= 11;
		#endregion

		#region KCPD_TL_POLICY_MANAGER

		/// <summary>
		/// Values of 10008; a value other than 0 or 1 leaves Authent at the PolicyManagerObject
		/// default when read.
		/// </summary>
		private const int KCPD_KMPM_AUTHENTICATION_SPECIFY		= 0;
		private const int KCPD_KMPM_AUTHENTICATION_WINDOWS		= 1;

		/// <summary>
		/// Values of 10009 start at 1; 0 or anything above 3 leaves Notify at its default when
		/// read.
		/// </summary>
		private const int KCPD_KMPM_NOTIFICATION_POPUP					= 1;
		private const int KCPD_KMPM_NOTIFICATION_NOPOPUP_CONTINUE_PRINT	= 2;
		private const int KCPD_KMPM_NOTIFICATION_NOPOPUP_CANCEL_PRINT	= 3;

		#endregion
		#region KCPD_TL_JOB_EMAIL_NOTIFICATION
		/// <summary>
		/// Codes written to 3134 by CreateNKXP, in the same order as JobEmailNotificationTypes.Off,
		/// UseSpecific and Prompt.
		/// </summary>
		private const int KCPD_JOB_EMAIL_NOTIFICATION_OFF					= 0;
		private const int KCPD_JOB_EMAIL_NOTIFICATION_USE_SPECIFIC			= 1;
		private const int KCPD_JOB_EMAIL_NOTIFICATION_PROMPT				= 2;
		private const int KCPD_JOB_EMAIL_MAX_EMAIL_LENGTH					= 128;
		#endregion
		#region KCPD_TL_FRONT_PANEL_MESSAGE
		/// <summary>
		/// Codes written to 3136, matching FontPanelMessageTypes Off, JobName, UserName and
		/// Department.
		/// </summary>
		private const int KCPD_FRONT_PANEL_MESSAGE_OFF	        = 0;
		private const int KCPD_FRONT_PANEL_MESSAGE_JOBNAME	    = 1;
		private const int KCPD_FRONT_PANEL_MESSAGE_USERNAME		= 2;
		private const int KCPD_FRONT_PANEL_MESSAGE_DEPARTMENT	= 3;
		#endregion

		#endregion
		#region Member Variables
		/// <summary>
		/// The parsed settings file; it stays null until Init loads a file, and Load does nothing
		/// while it is null.
		/// </summary>
		protected XmlDocument document;
		/// <summary>
		/// Maps each feature name string to its parsed entry. Entries are FEATURE objects, except
		/// 3106, which holds an SNMP object. Load fills the table with Add, so a name may appear
		/// only once.
		/// </summary>
		private Hashtable hashFeatures = new Hashtable();
		#endregion
		#region Operation

		/// <summary>
		/// Loads sFile into document and returns true on success. If document is already set, the
		/// call returns true without reading sFile again.
		/// </summary>
		public bool Init(string sFile)
		{
			bool bReturnbool = false;

			if ( document == null)
			{
				// An empty path skips loading entirely and returns false, leaving document null.
				if (sFile != "")
				{
					FileInfo file = new FileInfo(sFile);
					// A missing file is reported by an exception rather than a false return, so
					// callers must handle both outcomes.
					if(!file.Exists)
					{
						throw new FileNotFoundException("exc_user_file_not_found", file.FullName);
					}
					try
					{
						this.document = new XmlDocument();
						// A null XmlResolver stops Load from resolving external DTDs or entities
						// that the file refers to.
						this.document.XmlResolver = null;
						// A malformed file throws here, is swallowed below, and is reported only
						// through the false return.
						this.document.Load(file.FullName);
						bReturnbool = true;
					}
					catch(System.Exception)
					{
						// bReturnbool is false when file is invalid
					}
				}
			}
			else
				bReturnbool = true;

			return bReturnbool;
		}

		/// <summary>
		/// Parses every feature element under /settings/features into hashFeatures. Without
		/// document or that node, the table stays empty. The table is never cleared, so calling
		/// Load a second time re-adds the same names, and Hashtable.Add throws ArgumentException.
		/// </summary>
		public void Load()
		{
			if(document != null)
			{
				XmlNode nFeatureForHostController = document.SelectSingleNode("/settings/features");
				if(nFeatureForHostController != null)
				{
					XmlNodeList listConfigs = nFeatureForHostController.ChildNodes;
					if(listConfigs != null)
					{
						// Comment nodes and elements other than feature are skipped. Any other
						// node type falls to the name test, so whitespace or text nodes, if
						// present, are also skipped.
						foreach (XmlNode nodeConfig in listConfigs)
						{
							if(nodeConfig.NodeType == XmlNodeType.Comment)
							{
							}
							else if(NODE_FEATURE == nodeConfig.Name)
							{
								// Every feature must have a name attribute; indexing a missing
								// attribute yields null, and reading Value from it throws
								// NullReferenceException.
								string sName = nodeConfig.Attributes["name"].Value;

								// 3302 is the only feature whose children are pdl elements, each
								// holding its own item list. It is stored as a FEATURE whose
								// alList holds PDLOPTION objects.
								if(KCPD_FID_PS_PDL_OPTIONS == sName)
								{
									string sValue = nodeConfig.Attributes["value"].Value;
									FEATURE feature = new FEATURE();
									feature.name = sName;
									feature.val = sValue;

									// The entry is added before its children are parsed; the
									// children are appended to the same object, so the table sees
									// the complete list.
									hashFeatures.Add( (object)sName, (object)feature );
									DebugOut.DbgOut(" {0} {1}\n", sName, sName);

									XmlNodeList elemList = nodeConfig.ChildNodes;
									if(elemList != null)
									{
										foreach (XmlNode node in elemList)
										{
											if(node.NodeType == XmlNodeType.Comment)
											{
											}
											else if("pdl" == node.Name)
											{
												PDLOPTION pdlOption = new PDLOPTION();
												// Each pdl element needs an id attribute, which
												// GetPdlSettingsFeature later converts to an
												// EPDLType integer.
												pdlOption.id = node.Attributes["id"].Value;

												XmlNodeList itemList = node.ChildNodes;
												if(itemList != null)
												{
													foreach (XmlNode item in itemList)
													{
														if(item.NodeType == XmlNodeType.Comment)
														{
														}
														else if("item" == item.Name)
														{
															// Each item needs both id and value; the ids are
															// option names such as SkipPrintingBlankPages,
															// matched again by string in GetPdlSettingsFeature.
															string sItemId = item.Attributes["id"].Value;
															string sItemValue = item.Attributes["value"].Value;

															PDLITEMOPTION pdlItemOption = new PDLITEMOPTION();
															pdlItemOption.id = sItemId;
															pdlItemOption.value = sItemValue;

															pdlOption.alItems.Add(pdlItemOption);
														}
													}
												}
												feature.alList.Add(pdlOption);
											}
										}
									}
								}
								else if(KCPD_FID_PS_SNMP_SETTINGS == sName)
								{
									// SNMP is the only feature kept as an SNMP object rather than
									// a FEATURE. Its seven attributes from value to privacy are
									// required, because each is read without a null check.
									string sValue		= nodeConfig.Attributes["value"].Value;
									string sReadComm	= nodeConfig.Attributes["read"].Value;
									string sWriteComm	= nodeConfig.Attributes["write"].Value;
									string sUserName	= nodeConfig.Attributes["username"].Value;
									string sPassword	= nodeConfig.Attributes["password"].Value;
									string sAuthent		= nodeConfig.Attributes["authentication"].Value;
									string sPrivacy		= nodeConfig.Attributes["privacy"].Value;
									string sSdk			= "0";
									// A file without sdkresult yields "0", which
									// GetAdminstratorFeature turns into SdkStatus false.
									if(nodeConfig.Attributes["sdkresult"] != null )
									{
										sSdk = nodeConfig.Attributes["sdkresult"].Value;
									}

									SNMP snmp		= new SNMP();
									snmp.name		= sName;
									snmp.val		= sValue;
									snmp.readcommunity = sReadComm;
									snmp.writecommunity = sWriteComm;
									snmp.username	= sUserName;
									snmp.password	= sPassword;
									snmp.authentication = sAuthent;
									snmp.privacy	= sPrivacy;
									snmp.sdkresult  = sSdk;

									hashFeatures.Add( (object)sName, (object)snmp );
									DebugOut.DbgOut(" {0} {1}\n", sName, sName);
								}
								else
								{
									// The general case: any other feature name, including unknown
									// ones, is stored with its value. The blocks below then attach
									// list children for the few names that have them.
									string sValue = nodeConfig.Attributes["value"].Value;
									FEATURE feature = new FEATURE();
									feature.name = sName;
									feature.val = sValue;

									hashFeatures.Add( (object)sName, (object)feature );
									DebugOut.DbgOut(" {0} {1}\n", sName, sName);

									// For job accounting, a value of "1" (use a specific account)
									// pulls JobAccountingID into addiAttri1. An empty value skips
									// Convert.ToInt32, which would throw FormatException on "".
									if(sName == KCPD_FID_PS_JOB_ACCOUNTING_SETTING)
									{
										if(feature.val != "")
										{
											int nVal = Convert.ToInt32(feature.val);
											if(nVal == 1)
											{
												if(nodeConfig.Attributes["JobAccountingID"] != null)
												{
													feature.addiAttri1 = nodeConfig.Attributes["JobAccountingID"].Value;
												}
											}
										}
										// Account items are collected for every mode, not just
										// mode 1; each item needs code and description attributes.
										XmlNodeList accountItemList = nodeConfig.ChildNodes;
										if(accountItemList != null)
										{
											foreach (XmlNode item in accountItemList)
											{
												if(item.NodeType == XmlNodeType.Comment)
												{
												}
												else if("item" == item.Name)
												{
													string sItemCode = item.Attributes["code"].Value;
													string sItemDescription = item.Attributes["description"].Value;

													JOBACCOUNTITEM userItem = new JOBACCOUNTITEM();
													userItem.code = sItemCode;
													userItem.description = sItemDescription;
													
													feature.alList.Add(userItem);
												}
											}
										}
									}
									// For user login, mode "1" copies optional username and
									// password attributes into addiAttri1 and addiAttri2. Absent
									// attributes leave those fields as they were.
									if(sName == KCPD_FID_PS_USER_LOGIN_SETTING)
									{
										if(feature.val != "")
										{
											int nVal = Convert.ToInt32(feature.val);
											if(nVal == 1)
											{
												if(nodeConfig.Attributes["username"] != null)
												{
													feature.addiAttri1 = nodeConfig.Attributes["username"].Value;
												}
												if(nodeConfig.Attributes["password"] != null)
												{
													feature.addiAttri2 = nodeConfig.Attributes["password"].Value;
												}
											}
										}
										// Each user item requires userid, password and username;
										// missing ones throw before the item is added.
										XmlNodeList userItemList = nodeConfig.ChildNodes;
										if(userItemList != null)
										{
											foreach (XmlNode item in userItemList)
											{
												if(item.NodeType == XmlNodeType.Comment)
												{
												}
												else if("item" == item.Name)
												{
													// The attribute userid becomes USERLOGINITEM.userid,
													// which GetAdminstratorFeature later puts in
													// UserValue.LoginUserName, while username goes to
													// UserName.
													string sItemUserID = item.Attributes["userid"].Value;
													string sItemPassword = item.Attributes["password"].Value;
													string sItemUserName = item.Attributes["username"].Value;

													USERLOGINITEM userItem = new USERLOGINITEM();
													userItem.userid = sItemUserID;
													userItem.username = sItemUserName;
													userItem.password = sItemPassword;
													
													feature.alList.Add(userItem);
												}
											}
										}
									}
									// PDL list items carry an id and a display name;
									// GetPdlSettingsFeature copies them into PdlValue ID and PDL.
									if(sName == KCPD_FID_PDL_LIST)
									{
										XmlNodeList elemList = nodeConfig.ChildNodes;
										if(elemList != null)
										{
											foreach (XmlNode node in elemList)
											{
												if(node.NodeType == XmlNodeType.Comment)
												{
												}
												else if("item" == node.Name)
												{
													string sItemId = node.Attributes["id"].Value;
													string sItemName = node.Attributes["name"].Value;

													PDLITEM pdlItem = new PDLITEM();
													pdlItem.id = sItemId;
													pdlItem.name = sItemName;
													
													feature.alList.Add(pdlItem);
												}
											}
										}
									}
									// Bin reassignment items carry id, value and name; the same
									// three attributes are written back by CreateNKXP.
									if(sName == KCPD_FID_PS_BIN_REASSIGN_LIST)
									{
										XmlNodeList elemList = nodeConfig.ChildNodes;
										if(elemList != null)
										{
											foreach (XmlNode node in elemList)
											{
												if(node.NodeType == XmlNodeType.Comment)
												{
												}
												else if("item" == node.Name)
												{
													string sItemId = node.Attributes["id"].Value;
													string sItemValue = node.Attributes["value"].Value;
													string sItemName = node.Attributes["name"].Value;

													BINITEM binItem = new BINITEM();
													binItem.id = sItemId;
													binItem.value = sItemValue;
													binItem.name = sItemName;
													
													feature.alList.Add(binItem);
												}
											}
										}
									}
									// Custom box items need id, BoxName, BoxUserName, isShared and
									// password; note the capitalised attribute names, which
									// CreateNKXP writes the same way.
									if(sName == KCPD_FID_PS_CUSTOM_BOX_LIST)
									{
										XmlNodeList elemList = nodeConfig.ChildNodes;
										if(elemList != null)
										{
											foreach (XmlNode node in elemList)
											{
												if(node.NodeType == XmlNodeType.Comment)
												{
												}
												else if("item" == node.Name)
												{
													string sItemId = node.Attributes["id"].Value;
													string sItemBoxName = node.Attributes["BoxName"].Value;
													string sItemBoxUserName = node.Attributes["BoxUserName"].Value;
													string sItemBoxShared = node.Attributes["isShared"].Value;
													string sItemBoxPassword = node.Attributes["password"].Value;

													CUSTOMBOXITEM customboxItem = new CUSTOMBOXITEM();
													customboxItem.id = sItemId;
													customboxItem.boxName = sItemBoxName;
													customboxItem.boxUserName = sItemBoxUserName;
													customboxItem.isShared = false;
													// Only the exact string "1" marks a box as shared;
													// "0", "true" or anything else leaves it false.
													if(sItemBoxShared == "1")	customboxItem.isShared = true;
													customboxItem.password = sItemBoxPassword;
													
													feature.alList.Add(customboxItem);
												}
											}
										}
									}
									// Device info items each become a DeviceOption; id, name and
									// value are required, while confliction and requirement may be
									// omitted.
									if(sName == KCPD_FID_PS_DEVICE_INFOTABLE)
									{
										XmlNodeList elemList = nodeConfig.ChildNodes;
										if(elemList != null)
										{
											foreach (XmlNode node in elemList)
											{
												if(node.NodeType == XmlNodeType.Comment)
												{
												}
												else if("item" == node.Name)
												{
													string sItemId		= node.Attributes["id"].Value;
													string sItemName	= node.Attributes["name"].Value;
													string sItemValue	= node.Attributes["value"].Value;
													// A missing optional attribute becomes null here.
													string sItemConfliction	= node.Attributes["confliction"] != null ? node.Attributes["confliction"].Value : null;
													string sItemRequirement	= node.Attributes["requirement"] != null ? node.Attributes["requirement"].Value : null;
													
													DeviceOption deviceOption	= new DeviceOption();
													deviceOption.ID			= sItemId;
													deviceOption.Name		= sItemName;
													deviceOption.Value		= sItemValue;
													// Convert.ToInt32 turns a null string into 0, so an
													// item without confliction or requirement gets 0
													// rather than an exception; a non-numeric value
													// would still throw FormatException.
													deviceOption.Confliction = Convert.ToInt32(sItemConfliction);
													deviceOption.Requirement = Convert.ToInt32(sItemRequirement);
													
													feature.alList.Add(deviceOption);
												}
											}
										}
									}
								}// if - else
							}//if name = feature
						}//for loop

					}//if configlist != null

				}//if feature node != null
			}
		}

		/// <summary>
		/// Writes deviceSettings as a complete settings file at sSaveToFile, in the same
		/// /settings/features/feature layout that Load reads. Static, so it needs no Init or Load.
		/// Every nested settings object it reads (administrator, user, PDL, compatibility, device
		/// options, policy manager) must be non-null, since each is dereferenced directly.
		/// </summary>
		public static void CreateNKXP(DeviceSettingsObject deviceSettings, String sSaveToFile) 
		{
			// The XML is built in memory first and copied to disk only at the end, so an exception
			// while reading the settings leaves the target file untouched.
			MemoryStream memStream = new MemoryStream();
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
			xmlWriterSettings.Indent = true;
			// The XML declaration is omitted even though WriteStartDocument is called, so the file
			// starts directly with the settings element.
			xmlWriterSettings.OmitXmlDeclaration = true;

			XmlWriter w = XmlWriter.Create(memStream, xmlWriterSettings);

			w.WriteStartDocument();
			w.WriteStartElement("settings");
			w.WriteStartElement("features");

			{	// KCPD_FID_PS_QUICK_PRINT_TAB
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_QUICK_PRINT_TAB) );

				// Packs four booleans into one integer with the QPBITFLAG bits. HideOtherTabs is
				// inverted: the OLDTABS bit is set when other tabs are not hidden.
				int nValue = 0;
				if (!deviceSettings.AdministratorSettingsObject.ShowQuickPrintParams.HideOtherTabs)
					nValue |= KCPD_PRINTERSETUP_QPBITFLAG_OLDTABS;
				if (deviceSettings.AdministratorSettingsObject.ShowQuickPrintParams.ShowQuickPrintTab)
					nValue |= KCPD_PRINTERSETUP_QPBITFLAG_QUICKPRINT;
				if (deviceSettings.AdministratorSettingsObject.ShowQuickPrintParams.SetQuickTabAsDefault)
					nValue |= KCPD_PRINTERSETUP_QPBITFLAG_QUICKPRINT_DEFAULT;
				if (deviceSettings.AdministratorSettingsObject.ShowQuickPrintParams.HideEditQuickPrintControl)
					nValue |= KCPD_PRINTERSETUP_QPBITFLAG_HIDEEDIT;

				w.WriteAttributeString("value", Convert.ToString(nValue) );
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_COLOR_PAGE_CNT
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_COLOR_PAGE_CNT) );
				// Boolean settings are written as "1" or "0"; the readers treat only "1" as true.
				if(deviceSettings.AdministratorSettingsObject.SendCountInformation)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				w.WriteEndElement();
			}

			{	// KCPD_FID_PS_SEND_APP_NAME
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_SEND_APP_NAME) );
				if(deviceSettings.AdministratorSettingsObject.SendApplicationName)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_ASSOCIATE_PROFILE_W_APP
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_ASSOCIATE_PROFILE_W_APP) );
				if(deviceSettings.AdministratorSettingsObject.AssociateProfileWithApplication)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				w.WriteEndElement();
			}

			{
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_HIDE_FACTORY_DEFAULT_PROFILE) );
				if(deviceSettings.AdministratorSettingsObject.HideFactoryDefaultProfile)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				w.WriteEndElement();
			}

			{
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_JOB_EMAIL_NOTIFICATION_MODE) );
				// The three checks are independent; if JobEmailNotificationMode matched none of
				// them, the feature would get no value attribute, and GetAdminstratorFeature would
				// then fail on Convert.ToInt32.
				if(deviceSettings.AdministratorSettingsObject.JobEmailNotificationMode == JobEmailNotificationTypes.Off)
					w.WriteAttributeString("value", Convert.ToString(0) );
				if(deviceSettings.AdministratorSettingsObject.JobEmailNotificationMode == JobEmailNotificationTypes.UseSpecific)
					w.WriteAttributeString("value", Convert.ToString(1) );
				if(deviceSettings.AdministratorSettingsObject.JobEmailNotificationMode == JobEmailNotificationTypes.Prompt)
					w.WriteAttributeString("value", Convert.ToString(2) );
				w.WriteEndElement();
			}
			{
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_JOB_EMAIL_NOTIFICATION_EMAIL_ADDRESS) );
				// The address is written verbatim and read back verbatim into
				// JobEmailNotificationAddress.
				w.WriteAttributeString("value", deviceSettings.AdministratorSettingsObject.JobEmailNotificationAddress );
				w.WriteEndElement();
			}

			{
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_FRONT_PANEL_MESSAGE) );
				// FrontPanelMode maps to 0 through 3; GetAdminstratorFeature casts the integer
				// straight back to FontPanelMessageTypes.
				if(deviceSettings.AdministratorSettingsObject.FrontPanelMode == FontPanelMessageTypes.Off)
					w.WriteAttributeString("value", Convert.ToString(0) );
				if(deviceSettings.AdministratorSettingsObject.FrontPanelMode == FontPanelMessageTypes.JobName)
					w.WriteAttributeString("value", Convert.ToString(1) );
				if(deviceSettings.AdministratorSettingsObject.FrontPanelMode == FontPanelMessageTypes.UserName)
					w.WriteAttributeString("value", Convert.ToString(2) );
				if(deviceSettings.AdministratorSettingsObject.FrontPanelMode == FontPanelMessageTypes.Department)
					w.WriteAttributeString("value", Convert.ToString(3) );
				w.WriteEndElement();
			}


			{	// KCPD_FID_PS_ADMIN_PASSWORD
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_ADMIN_PASSWORD) );
				if(deviceSettings.AdministratorSettingsObject.PasswordProtectAdministratorSettings)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );

				// The admin feature carries both the new password and the old one.
				w.WriteAttributeString("password", deviceSettings.AdministratorSettingsObject.Password );
				w.WriteAttributeString("oldpassword", deviceSettings.AdministratorSettingsObject.OldPassword );
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_SNMP_SETTINGS
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_SNMP_SETTINGS) );

				SNMPSettings snmp	= deviceSettings.AdministratorSettingsObject.SNMPSettings;
				// SNMP version is encoded as "2" for v3 and "1" otherwise; the reader treats only
				// "2" as v3.
				if(snmp.IsUseSnmpV3)	w.WriteAttributeString("value", "2" );
				else					w.WriteAttributeString("value", "1" );

				w.WriteAttributeString("read", snmp.ReadCommunity );
				w.WriteAttributeString("write", snmp.WriteCommunity );
				
				w.WriteAttributeString("username", snmp.V3Username );
				w.WriteAttributeString("password", snmp.V3Password );

				// The authentication code is 0 when disabled, or 1/2 for MD5/SHA when enabled. An
				// enabled flag with any other method writes no authentication attribute, and Load
				// would then throw because the attribute is required.
				if(snmp.V3Authentication)
				{
					if(snmp.V3AuthenticationMethod == SNMPSettings.AuthProtocol.MD5)
						w.WriteAttributeString("authentication", Convert.ToString(1) );
					if(snmp.V3AuthenticationMethod == SNMPSettings.AuthProtocol.SHA)
						w.WriteAttributeString("authentication", Convert.ToString(2) );
				}
				else
				{
					w.WriteAttributeString("authentication", Convert.ToString(0) );
				}

				// Privacy follows the same scheme: 0 off, 1 DES, 2 AES.
				if(snmp.V3Encryption)
				{
					if(snmp.V3EncryptionType == SNMPSettings.PrivProtocol.DES)
						w.WriteAttributeString("privacy", Convert.ToString(1) );
					if(snmp.V3EncryptionType == SNMPSettings.PrivProtocol.AES)
						w.WriteAttributeString("privacy", Convert.ToString(2) );
				}
				else
				{
					w.WriteAttributeString("privacy", Convert.ToString(0) );
				}
				
				w.WriteEndElement();
			}

			{	// KCPD_FID_PS_GUILOCK_PASSWORD
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_GUILOCK_PASSWORD) );
				if(deviceSettings.AdministratorSettingsObject.LockSettings.PasswordSettings)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				// In the GUI-lock feature, LockSettings.Password is written as oldpassword and
				// NewPassword as password, which is the opposite pairing of names from the admin
				// feature above.
				w.WriteAttributeString("oldpassword", deviceSettings.AdministratorSettingsObject.LockSettings.Password );
				w.WriteAttributeString("password", deviceSettings.AdministratorSettingsObject.LockSettings.NewPassword );
				w.WriteEndElement();
			}
			{
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_LOCKSEC_BLACKNWHITE) );
				if(deviceSettings.AdministratorSettingsObject.LockSettings.BlackWhiteMode)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				w.WriteEndElement();
			}
			{
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_LOCKSEC_ECOPRINT) );
				if(deviceSettings.AdministratorSettingsObject.LockSettings.LockEcoPrint)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				w.WriteEndElement();
			}
			{
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_LOCKSEC_DUPLEX) );
				if(deviceSettings.AdministratorSettingsObject.LockSettings.LockDuplex)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				w.WriteEndElement();
			}
			{
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_LOCKSEC_NUP) );
				if(deviceSettings.AdministratorSettingsObject.LockSettings.LockMultiplePagesPerSheet)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				w.WriteEndElement();
			}
			{
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_LOCKSEC_ASSOCIATEPROFIL) );
				if(deviceSettings.AdministratorSettingsObject.LockSettings.LockProfileWithApplication)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				w.WriteEndElement();
			}
			{
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_LOCKSEC_JOBTAB) );
				if(deviceSettings.AdministratorSettingsObject.LockSettings.LockJobTab)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				w.WriteEndElement();
			}
			{
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_LOCKSEC_SECURITY) );
				if(deviceSettings.AdministratorSettingsObject.LockSettings.LockSecurity)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				w.WriteEndElement();
			}

			{	// KCPD_FID_PS_USER_LOGIN_SETTING
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_USER_LOGIN_SETTING) );
				// Only UseSpecific adds username and password to the feature itself, matching
				// Load, which reads them only for value 1.
				if(deviceSettings.AdministratorSettingsObject.LoginParams.LoginType == LoginParams.LoginTypes.Disable)
					w.WriteAttributeString("value", Convert.ToString(0) );
				if(deviceSettings.AdministratorSettingsObject.LoginParams.LoginType == LoginParams.LoginTypes.UseSpecific)
				{
					w.WriteAttributeString("value", Convert.ToString(1) );
					w.WriteAttributeString("username", deviceSettings.AdministratorSettingsObject.LoginParams.UserName );
					w.WriteAttributeString("password", deviceSettings.AdministratorSettingsObject.LoginParams.Password );
				}
				if(deviceSettings.AdministratorSettingsObject.LoginParams.LoginType == LoginParams.LoginTypes.PromptForLogin)
					w.WriteAttributeString("value", Convert.ToString(2) );
				if(deviceSettings.AdministratorSettingsObject.LoginParams.LoginType == LoginParams.LoginTypes.PromptForLoginAndValidate)
					w.WriteAttributeString("value", Convert.ToString(3) );
				if(deviceSettings.AdministratorSettingsObject.LoginParams.LoginType == LoginParams.LoginTypes.VerifyLogin)
					w.WriteAttributeString("value", Convert.ToString(4) );

				// Users are written as item children whatever the login type, so the list survives
				// even while login is disabled.
				foreach (UserValue user in deviceSettings.AdministratorSettingsObject.LoginParams.Users)
				{
					w.WriteStartElement("item");
					w.WriteAttributeString("userid", user.LoginUserName);
					w.WriteAttributeString("password", user.Password);
					w.WriteAttributeString("username", user.UserName);
					w.WriteEndElement();
				}

				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_JOB_ACCOUNTING_SETTING
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_JOB_ACCOUNTING_SETTING) );
				// Each account type maps to a code: Disable 0, UseSpecificAccount 1,
				// PromptForAccountID 2, DisplayAccountList 3, PromptForAccountIDAndValidate 4.
				// Only type 1 adds JobAccountingID.
				if(deviceSettings.AdministratorSettingsObject.JobAccountingParams.AccountType == JobAccountingParams.AccountTypes.Disable)
					w.WriteAttributeString("value", Convert.ToString(0) );
				if(deviceSettings.AdministratorSettingsObject.JobAccountingParams.AccountType == JobAccountingParams.AccountTypes.UseSpecificAccount)
				{
					w.WriteAttributeString("value", Convert.ToString(1) );
					w.WriteAttributeString("JobAccountingID", deviceSettings.AdministratorSettingsObject.JobAccountingParams.AccountID );
				}
				if(deviceSettings.AdministratorSettingsObject.JobAccountingParams.AccountType == JobAccountingParams.AccountTypes.PromptForAccountID)
					w.WriteAttributeString("value", Convert.ToString(2) );

				if(deviceSettings.AdministratorSettingsObject.JobAccountingParams.AccountType == JobAccountingParams.AccountTypes.PromptForAccountIDAndValidate)
					w.WriteAttributeString("value", Convert.ToString(4) );

				if(deviceSettings.AdministratorSettingsObject.JobAccountingParams.AccountType == JobAccountingParams.AccountTypes.DisplayAccountList)
					w.WriteAttributeString("value", Convert.ToString(3) );

				// Accounts become item children with code and description, the attributes Load
				// reads back into JOBACCOUNTITEM.
				foreach (AccountValue account in deviceSettings.AdministratorSettingsObject.JobAccountingParams.Accounts)
				{
					w.WriteStartElement("item");
					w.WriteAttributeString("code", account.AccountID);
					w.WriteAttributeString("description", account.Description);
					w.WriteEndElement();
				}

				w.WriteEndElement();
			}
			
			{	// KCPD_FID_PS_USERNAME
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_USERNAME) );
				w.WriteAttributeString("value", deviceSettings.UserSettingObject.UserName );
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_DEPARTMENT
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_DEPARTMENT) );
				w.WriteAttributeString("value", deviceSettings.UserSettingObject.Department );
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_UNITS
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_UNITS) );
				// Inches are written as 0 and millimetres as 2, matching KCPD_CPS_UNITS_INCHES and
				// KCPD_CPS_UNITS_MM.
				if(deviceSettings.UserSettingObject.Unit == UserSettingsObject.EUnit.eInches)
					w.WriteAttributeString("value", Convert.ToString(0) );//inches
				if(deviceSettings.UserSettingObject.Unit == UserSettingsObject.EUnit.eMillmeters)
					w.WriteAttributeString("value", Convert.ToString(2) );//millmeters

				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_LANGUAGE
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_LANGUAGE) );
				// Language is written as its enum integer; the reader ignores 0, so a language
				// whose integer is 0 is not applied on read.
				w.WriteAttributeString("value",  Convert.ToString((int)deviceSettings.UserSettingObject.Language) );
				w.WriteEndElement();
			}

			// The following features come from PdlSettingObject; PdlType is written both as the
			// value of 3300 and as the value of 3302.
			PdlSettingsObject pdlSettingObject = deviceSettings.PdlSettingObject;

			{	// KCPD_FID_PS_GDI_MODE
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_GDI_MODE));
				if(pdlSettingObject.GdiCompatibleMode)
					w.WriteAttributeString("value", "1");
				else
					w.WriteAttributeString("value", "0");
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_PDL
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_PDL));
				w.WriteAttributeString("value", Convert.ToString((int)pdlSettingObject.PdlType));
				w.WriteEndElement();
			}

			{	// KCPD_FID_PS_PDL_OPTIONS
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_PDL_OPTIONS));
				w.WriteAttributeString("value", Convert.ToString((int)pdlSettingObject.PdlType));

				// Each PdlOption becomes one pdl element whose id is its PdlType integer. Only
				// three types get item children; for any other type the pdl element is written
				// empty.
				for(int i=0; i<pdlSettingObject.PDLOptionList.Count; i++)
				{
					PdlOption pdlOption = (PdlOption)pdlSettingObject.PDLOptionList[i];
					w.WriteStartElement("pdl");
					w.WriteAttributeString("id", Convert.ToString((int)pdlOption.PdlType));
					
					// only write valid option per PDLType 
					if(pdlOption.PdlType == PdlSettingsObject.EPDLType.KCPD_PDL_ID_XL)
					{
						if(pdlOption.SkipPrintingBlankPages)
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "SkipPrintingBlankPages");
							w.WriteAttributeString("value", "1");
							w.WriteEndElement();
						}
						else
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "SkipPrintingBlankPages");
							w.WriteAttributeString("value", "0");
							w.WriteEndElement();
						}
						if(pdlOption.DisableMediaTypeSwitching)
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "DisableMediaTypeSwitching");
							w.WriteAttributeString("value", "1");
							w.WriteEndElement();
						}
						else
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "DisableMediaTypeSwitching");
							w.WriteAttributeString("value", "0");
							w.WriteEndElement();
						}
						if(pdlOption.SmartDuplex)
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "SmartDuplex");
							w.WriteAttributeString("value", "1");
							w.WriteEndElement();
						}
						else
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "SmartDuplex");
							w.WriteAttributeString("value", "0");
							w.WriteEndElement();

						}
						if(pdlOption.PrintArea)
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "PrintArea");
							w.WriteAttributeString("value", "1");
							w.WriteEndElement();
						}
						else
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "PrintArea");
							w.WriteAttributeString("value", "0");
							w.WriteEndElement();

						}
					}
					// KPDL writes AllowPassthrough and SmartDuplex; SmartDuplex shares its id with
					// the XL option and is read into the same property.
					if(pdlOption.PdlType == PdlSettingsObject.EPDLType.KCPD_PDL_ID_KPDL)
					{
						if(pdlOption.AllowPassthrough)
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "AllowPassthrough");
							w.WriteAttributeString("value", "1");
							w.WriteEndElement();
						}
						else
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "AllowPassthrough");
							w.WriteAttributeString("value", "0");
							w.WriteEndElement();
						}
						if(pdlOption.SmartDuplex)
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "SmartDuplex");
							w.WriteAttributeString("value", "1");
							w.WriteEndElement();
						}
						else
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "SmartDuplex");
							w.WriteAttributeString("value", "0");
							w.WriteEndElement();

						}
					}
					// PDF writes EmbedFonts and CompressData, then the security and print-and-save
					// groups below.
					if(pdlOption.PdlType == PdlSettingsObject.EPDLType.KCPD_PDL_ID_PDF)
					{
						if(pdlOption.EmbedFonts)
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "EmbedFonts");
							w.WriteAttributeString("value", "1");
							w.WriteEndElement();
						}
						else
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "EmbedFonts");
							w.WriteAttributeString("value", "0");
							w.WriteEndElement();
						}
						if(pdlOption.CompressData)
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "CompressData");
							w.WriteAttributeString("value", "1");
							w.WriteEndElement();
						}
						else
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "CompressData");
							w.WriteAttributeString("value", "0");
							w.WriteEndElement();
						}

						// With encryption on, the stored passwords are written. With encryption
						// off, the encryption code is still written, but both password items are
						// blanked to "", so reading the file back yields empty passwords.
						if(!(pdlOption.Security_Encryption == PdlSettingsObject.EPDL_PDF_OPTION_ENCRYPTION.KCPD_PDL_OPTIONS_PDF_ENCRYPTION_OFF))
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "Security_Encryption");
							w.WriteAttributeString("value", Convert.ToString((int)pdlOption.Security_Encryption));
							w.WriteEndElement();

							w.WriteStartElement("item");
							w.WriteAttributeString("id", "Security_OwnerPassword");
							w.WriteAttributeString("value", pdlOption.Security_OwnerPassword);
							w.WriteEndElement();

							w.WriteStartElement("item");
							w.WriteAttributeString("id", "Security_UserPassword");
							w.WriteAttributeString("value", pdlOption.Security_UserPassword);
							w.WriteEndElement();
						}
						else
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "Security_Encryption");
							w.WriteAttributeString("value", Convert.ToString((int)pdlOption.Security_Encryption));
							w.WriteEndElement();

							w.WriteStartElement("item");
							w.WriteAttributeString("id", "Security_OwnerPassword");
							w.WriteAttributeString("value", "");
							w.WriteEndElement();

							w.WriteStartElement("item");
							w.WriteAttributeString("id", "Security_UserPassword");
							w.WriteAttributeString("value", "");
							w.WriteEndElement();
						}

						// With print-and-save off, the auto-save mode is forced to "0" and the
						// default file name to "", whatever the option object held.
						if(!(pdlOption.PrintAndSave_SaveMode == PdlSettingsObject.EPDL_PDF_OPTION_PRINTSAVE_SAVEMODE.KCPD_PDL_OPTIONS_PDF_PRINTSAVE_SAVEMODE_OFF))
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "PrintAndSave_SaveMode");
							w.WriteAttributeString("value", Convert.ToString((int)pdlOption.PrintAndSave_SaveMode));
							w.WriteEndElement();

							w.WriteStartElement("item");
							w.WriteAttributeString("id", "PrintAndSave_AutoSaveMode");
							w.WriteAttributeString("value", Convert.ToString((int)pdlOption.PrintAndSave_AutoSaveMode));
							w.WriteEndElement();

							w.WriteStartElement("item");
							w.WriteAttributeString("id", "PrintAndSave_DefaultFilename");
							w.WriteAttributeString("value", pdlOption.PrintAndSave_DefaultFilename);
							w.WriteEndElement();
						}
						else
						{
							w.WriteStartElement("item");
							w.WriteAttributeString("id", "PrintAndSave_SaveMode");
							w.WriteAttributeString("value", Convert.ToString((int)pdlOption.PrintAndSave_SaveMode));
							w.WriteEndElement();

							w.WriteStartElement("item");
							w.WriteAttributeString("id", "PrintAndSave_AutoSaveMode");
							w.WriteAttributeString("value", "0");
							w.WriteEndElement();

							w.WriteStartElement("item");
							w.WriteAttributeString("id", "PrintAndSave_DefaultFilename");
							w.WriteAttributeString("value", "");
							w.WriteEndElement();

						}
					}
					// Closes the pdl element; each pdl element must be closed inside the loop so
					// the next option becomes a sibling, not a child.
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}

			{	// KCPD_FID_PDL_LIST
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PDL_LIST));
				// List features carry an empty value; their data is entirely in item children, and
				// Load ignores the value for them.
				w.WriteAttributeString("value", "");

				foreach (PdlValue element in pdlSettingObject.PDLList)
				{
					w.WriteStartElement("item");
					w.WriteAttributeString("id", element.ID);
					w.WriteAttributeString("name", element.PDL);
					w.WriteEndElement();
				}

				w.WriteEndElement();
			}
			
			CompatibilitySettingsObject compatibilitySettingsObject = deviceSettings.CompatibilitySettingObject;

			{	// KCPD_FID_PS_FACE_UP_REVERSE
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_FACE_UP_REVERSE));
				if(compatibilitySettingsObject.DisableFaceUp)
					w.WriteAttributeString("value", "1");
				else
					w.WriteAttributeString("value", "0");
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_IGNORE_APP_COLLATE
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_IGNORE_APP_COLLATE));
				if(compatibilitySettingsObject.IgnoreAppCollate)
					w.WriteAttributeString("value", "1");
				else
					w.WriteAttributeString("value", "0");
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_COMBINE_SOURCE_MEDIA
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_COMBINE_SOURCE_MEDIA));
				if(compatibilitySettingsObject.CombineSourceMediaList)
					w.WriteAttributeString("value", "1");
				else
					w.WriteAttributeString("value", "0");
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_BIN_REASSIGN_LIST
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_BIN_REASSIGN_LIST));
				w.WriteAttributeString("value", "");

				// Bin items are written with id, name and value, and Load reads them back into
				// BINITEM objects with the same three fields.
				foreach (BINITEM element in compatibilitySettingsObject.BinList)
				{
					w.WriteStartElement("item");
					w.WriteAttributeString("id", element.id);
					w.WriteAttributeString("name", element.name);
					w.WriteAttributeString("value", element.value);
					w.WriteEndElement();
				}

				w.WriteEndElement();
			}

			DeviceOptionsObject deviceOptionsObject = deviceSettings.DeviceOptionObject;

			{	// KCPD_FID_PS_DEVICE_INFOTABLE
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_DEVICE_INFOTABLE));
				// Device info items include the integer confliction and requirement; Load converts
				// these back with Convert.ToInt32.
				w.WriteAttributeString("value", "");

				foreach (DeviceOption element in deviceOptionsObject.DeviceOptions)
				{
					w.WriteStartElement("item");
					w.WriteAttributeString("id", element.ID);
					w.WriteAttributeString("name", element.Name);
					w.WriteAttributeString("value", element.Value);
					w.WriteAttributeString("confliction", Convert.ToString(element.Confliction));
					w.WriteAttributeString("requirement", Convert.ToString(element.Requirement));
					w.WriteEndElement();
				}

				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_CUSTOM_BOX_LIST
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_CUSTOM_BOX_LIST));
				w.WriteAttributeString("value", "");

				foreach (CustomBox element in deviceOptionsObject.CustomBoxes)
				{
					w.WriteStartElement("item");
					w.WriteAttributeString("id", element.ID);
					w.WriteAttributeString("BoxName", element.BoxName);
					w.WriteAttributeString("BoxUserName", element.BoxUsername);
					// isShared is written as "1" or "0", and only "1" reads back as shared.
					if(element.IsShared)
						w.WriteAttributeString("isShared", "1");
					else
						w.WriteAttributeString("isShared", "0");
					w.WriteAttributeString("password", element.Password);
					w.WriteEndElement();
				}

				w.WriteEndElement();
			}

			PolicyManagerObject policyManagerSettings = deviceSettings.PolicyManagerObject;

			{	// KCPD_FID_PS_POLICY_MANAGER
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_POLICY_MANAGER));
				// The policy-manager switch is a 0/1 flag; the install flag 10002 is not written.
				if(policyManagerSettings.PolicyManager)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				w.WriteEndElement();
			}

			{	// KCPD_FID_PS_POLICY_MANAGER_USERNAME
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_POLICY_MANAGER_USERNAME));
				w.WriteAttributeString("value", policyManagerSettings.UserName);
				w.WriteEndElement();
			}

			{	// KCPD_FID_PS_POLICY_MANAGER_PASSWORD
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_POLICY_MANAGER_PASSWORD));
				w.WriteAttributeString("value", policyManagerSettings.Password);
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_POLICY_MANAGER_SERVER
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_POLICY_MANAGER_SERVER));
				w.WriteAttributeString("value", policyManagerSettings.Server);
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_POLICY_MANAGER_PORT
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_POLICY_MANAGER_PORT));
				// Port is written as a string and read back as a string, with no numeric check
				// either way.
				w.WriteAttributeString("value", policyManagerSettings.Port);
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_POLICY_MANAGER_AUTHENT
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_POLICY_MANAGER_AUTHENT));
				// Authentication maps SPECIFY to 0 and WINDOWS to 1, the KCPD_KMPM_AUTHENTICATION
				// values the reader compares against.
				if(policyManagerSettings.Authent == PolicyManagerObject.AuthentTypes.SPECIFY)
					w.WriteAttributeString("value", Convert.ToString(0) );
				if(policyManagerSettings.Authent == PolicyManagerObject.AuthentTypes.WINDOWS)
					w.WriteAttributeString("value", Convert.ToString(1) );
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_POLICY_MANAGER_NOTIFY
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_POLICY_MANAGER_NOTIFY));
				// Notification codes are 1 to 3; no code is written for any other
				// NotificationTypes value.
				if(policyManagerSettings.Notify == PolicyManagerObject.NotificationTypes.POPUP)
					w.WriteAttributeString("value", Convert.ToString(1) );
				if(policyManagerSettings.Notify == PolicyManagerObject.NotificationTypes.NOPOPUP_CONTINUE_PRINT)
					w.WriteAttributeString("value", Convert.ToString(2) );
				if(policyManagerSettings.Notify == PolicyManagerObject.NotificationTypes.NOPOPUP_CANCEL_PRINT)
					w.WriteAttributeString("value", Convert.ToString(3) );
				w.WriteEndElement();
			}
			{	// KCPD_FID_PS_POLICY_MANAGER_DISPLAY_USER_ACCT_INFO
				w.WriteStartElement("feature");
				w.WriteAttributeString("name", Convert.ToString(KCPD_FID_PS_POLICY_MANAGER_DISPLAY_USER_ACCT_INFO));
				if(policyManagerSettings.DisplayUserAcctInfo)
					w.WriteAttributeString("value", Convert.ToString(1) );
				else
					w.WriteAttributeString("value", Convert.ToString(0) );
				w.WriteEndElement();
			}


			// Closes features, then settings; Flush and Close push the writer's buffered output
			// into memStream before its bytes are copied.
			w.WriteEndElement();
			w.WriteEndElement();
			w.Flush();
			w.Close();


			// ToArray copies the whole buffer regardless of stream position.
			byte[] ss = memStream.ToArray();
			// FileMode.Create creates the file or truncates an existing one, so an earlier file at
			// sSaveToFile is replaced completely.
			BinaryWriter binWriter = new BinaryWriter(new FileStream(sSaveToFile, FileMode.Create ));
			binWriter.Write(ss);
			binWriter.Flush();
			binWriter.Close();

		}

		/// <summary>
		/// Returns the raw table entry for a feature name, or null when Load did not see that name.
		/// The entry is returned itself, not a copy, so changes to it affect later getter calls.
		/// </summary>
		public FEATURE GetFeature(string feature)
		{
			FEATURE val = null;

			if( hashFeatures.ContainsKey((object)feature) )
			{
				val = (FEATURE)hashFeatures[(object)feature];
			}
			
			return val;
		}

		/// <summary>
		/// Builds a new AdministrationSettingsObject from the table. Each setting is overwritten
		/// only when its feature was loaded; otherwise the constructor default stays.
		/// </summary>
		public AdministrationSettingsObject GetAdminstratorFeature()
		{
			AdministrationSettingsObject return_administrator = new AdministrationSettingsObject();

			FEATURE tmpfeature = null;

			// Decodes the 3102 bit mask. Value 11 (binary 1011) gives HideOtherTabs false,
			// ShowQuickPrintTab true, SetQuickTabAsDefault false and HideEditQuickPrintControl
			// true. A non-numeric value throws FormatException.
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_QUICK_PRINT_TAB) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_QUICK_PRINT_TAB];

				int nVal = System.Convert.ToInt32(tmpfeature.val);

				// HideOtherTabs starts true and is cleared by the bit below; the other three are
				// only set to true, so cleared bits leave their defaults.
				return_administrator.ShowQuickPrintParams.HideOtherTabs = true;
				if( (nVal & KCPD_PRINTERSETUP_QPBITFLAG_OLDTABS )==KCPD_PRINTERSETUP_QPBITFLAG_OLDTABS)	// HideOtherTabs should be false if set the old tabs flag.
					return_administrator.ShowQuickPrintParams.HideOtherTabs = false;
				if( (nVal & KCPD_PRINTERSETUP_QPBITFLAG_QUICKPRINT )==KCPD_PRINTERSETUP_QPBITFLAG_QUICKPRINT)
					return_administrator.ShowQuickPrintParams.ShowQuickPrintTab = true;
				if( (nVal & KCPD_PRINTERSETUP_QPBITFLAG_QUICKPRINT_DEFAULT )==KCPD_PRINTERSETUP_QPBITFLAG_QUICKPRINT_DEFAULT)
					return_administrator.ShowQuickPrintParams.SetQuickTabAsDefault = true;
				if( (nVal & KCPD_PRINTERSETUP_QPBITFLAG_HIDEEDIT )==KCPD_PRINTERSETUP_QPBITFLAG_HIDEEDIT)
					return_administrator.ShowQuickPrintParams.HideEditQuickPrintControl = true;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_COLOR_PAGE_CNT) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_COLOR_PAGE_CNT];

				// Each flag is reset to false first, so any value other than "1", including "",
				// reads as false.
				return_administrator.SendCountInformation = false;

				if(tmpfeature.val == "1")
					return_administrator.SendCountInformation = true;

			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_SEND_APP_NAME) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_SEND_APP_NAME];

				return_administrator.SendApplicationName = false;
				if(tmpfeature.val == "1")
					return_administrator.SendApplicationName = true;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_ASSOCIATE_PROFILE_W_APP) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_ASSOCIATE_PROFILE_W_APP];

				return_administrator.AssociateProfileWithApplication = false;

				if(tmpfeature.val == "1")
					return_administrator.AssociateProfileWithApplication = true;
			}

			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_HIDE_FACTORY_DEFAULT_PROFILE) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_HIDE_FACTORY_DEFAULT_PROFILE];

				return_administrator.HideFactoryDefaultProfile = false;

				if(tmpfeature.val == "1")
					return_administrator.HideFactoryDefaultProfile = true;
			}

			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_JOB_EMAIL_NOTIFICATION_MODE) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_JOB_EMAIL_NOTIFICATION_MODE];
				// The mode integer is cast straight to JobEmailNotificationTypes with no range
				// check; an empty value throws FormatException.
				return_administrator.JobEmailNotificationMode = (JobEmailNotificationTypes)Convert.ToInt32(tmpfeature.val);
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_JOB_EMAIL_NOTIFICATION_EMAIL_ADDRESS) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_JOB_EMAIL_NOTIFICATION_EMAIL_ADDRESS];
				return_administrator.JobEmailNotificationAddress = tmpfeature.val;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_FRONT_PANEL_MESSAGE) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_FRONT_PANEL_MESSAGE];
				// Same direct cast for the front-panel mode: 0 to 3 map onto the enum members
				// written by CreateNKXP.
				return_administrator.FrontPanelMode = (FontPanelMessageTypes)Convert.ToInt32(tmpfeature.val);
			}

			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_ADMIN_PASSWORD) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_ADMIN_PASSWORD];

				return_administrator.PasswordProtectAdministratorSettings = false;

				if(tmpfeature.val == "1")
					return_administrator.PasswordProtectAdministratorSettings = true;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_SNMP_SETTINGS) )
			{
				// The SNMP entry is stored as an SNMP object by Load, so it is read with that type
				// here rather than as FEATURE.
				SNMP snmp = (SNMP)hashFeatures[(object)KCPD_FID_PS_SNMP_SETTINGS];

				// sdkresult is "1" for true; Load supplies "0" when the attribute is absent.
				if( Convert.ToInt32(snmp.sdkresult) == 1)
					return_administrator.SNMPSettings.SdkStatus = true;
				else
					return_administrator.SNMPSettings.SdkStatus = false;

				return_administrator.SNMPSettings.IsUseSnmpV3 = false;
				if(snmp.val != "" && snmp.val == "2")
					return_administrator.SNMPSettings.IsUseSnmpV3 = true;

				return_administrator.SNMPSettings.ReadCommunity = snmp.readcommunity;
				return_administrator.SNMPSettings.WriteCommunity = snmp.writecommunity;

				return_administrator.SNMPSettings.V3Username = snmp.username;
				return_administrator.SNMPSettings.V3Password = snmp.password;

				// Authentication codes above 0 turn V3Authentication on; 1 selects MD5 and 2
				// selects SHA, and a higher code turns the flag on while leaving the method at its
				// default.
				if(Convert.ToInt32(snmp.authentication) > 0)
				{
					return_administrator.SNMPSettings.V3Authentication = true;
					if(Convert.ToInt32(snmp.authentication) == 1 )
						return_administrator.SNMPSettings.V3AuthenticationMethod = SNMPSettings.AuthProtocol.MD5;
					if(Convert.ToInt32(snmp.authentication) == 2 )
						return_administrator.SNMPSettings.V3AuthenticationMethod = SNMPSettings.AuthProtocol.SHA;
				}

				// Privacy codes work the same way: 1 selects DES and 2 selects AES.
				if(Convert.ToInt32(snmp.privacy) > 0)
				{
					return_administrator.SNMPSettings.V3Encryption = true;
					if(Convert.ToInt32(snmp.privacy) == 1 )
						return_administrator.SNMPSettings.V3EncryptionType = SNMPSettings.PrivProtocol.DES;
					if(Convert.ToInt32(snmp.privacy) == 2 )
						return_administrator.SNMPSettings.V3EncryptionType = SNMPSettings.PrivProtocol.AES;
				}
			}
			// The GUI-lock and lock-security features are 0/1 flags mapped one-to-one onto
			// LockSettings.
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_GUILOCK_PASSWORD) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_GUILOCK_PASSWORD];

				return_administrator.LockSettings.PasswordSettings = false;
				if(tmpfeature.val == "1")
					return_administrator.LockSettings.PasswordSettings = true;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_LOCKSEC_BLACKNWHITE) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_LOCKSEC_BLACKNWHITE];

				return_administrator.LockSettings.BlackWhiteMode = false;
				if(tmpfeature.val == "1")
					return_administrator.LockSettings.BlackWhiteMode = true;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_LOCKSEC_ECOPRINT) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_LOCKSEC_ECOPRINT];

				return_administrator.LockSettings.LockEcoPrint = false;
				if(tmpfeature.val == "1")
					return_administrator.LockSettings.LockEcoPrint = true;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_LOCKSEC_DUPLEX) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_LOCKSEC_DUPLEX];

				return_administrator.LockSettings.LockDuplex = false;
				if(tmpfeature.val == "1")
					return_administrator.LockSettings.LockDuplex = true;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_LOCKSEC_NUP) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_LOCKSEC_NUP];

				return_administrator.LockSettings.LockMultiplePagesPerSheet = false;
				if(tmpfeature.val == "1")
					return_administrator.LockSettings.LockMultiplePagesPerSheet = true;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_LOCKSEC_ASSOCIATEPROFIL) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_LOCKSEC_ASSOCIATEPROFIL];

				return_administrator.LockSettings.LockProfileWithApplication = false;
				if(tmpfeature.val == "1")
					return_administrator.LockSettings.LockProfileWithApplication = true;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_LOCKSEC_JOBTAB) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_LOCKSEC_JOBTAB];

				return_administrator.LockSettings.LockJobTab = false;
				if(tmpfeature.val == "1")
					return_administrator.LockSettings.LockJobTab = true;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_LOCKSEC_SECURITY) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_LOCKSEC_SECURITY];

				return_administrator.LockSettings.LockSecurity = false;
				if(tmpfeature.val == "1")
					return_administrator.LockSettings.LockSecurity = true;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_USER_LOGIN_SETTING) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_USER_LOGIN_SETTING];

				// The login mode must be numeric; an empty value, which Load accepts, throws
				// FormatException here.
				int nVal = Convert.ToInt32(tmpfeature.val);

				if(nVal == KCPD_PRINTERSETUP_USERLOGIN_DISABLE)
					return_administrator.LoginParams.LoginType = LoginParams.LoginTypes.Disable;
				if(nVal == KCPD_PRINTERSETUP_USERLOGIN_USESPECIFIC)
				{
					return_administrator.LoginParams.LoginType = LoginParams.LoginTypes.UseSpecific;
					// For mode 1, the username and password that Load stored in addiAttri1 and
					// addiAttri2 are copied out.
					return_administrator.LoginParams.UserName = tmpfeature.addiAttri1;
					return_administrator.LoginParams.Password = tmpfeature.addiAttri2;
				}
				if(nVal == KCPD_PRINTERSETUP_USERLOGIN_PROMPT)
					return_administrator.LoginParams.LoginType = LoginParams.LoginTypes.PromptForLogin;
				if(nVal == KCPD_PRINTERSETUP_USERLOGIN_PROMPT_N_VALIDATE)
					return_administrator.LoginParams.LoginType = LoginParams.LoginTypes.PromptForLoginAndValidate;
				if(nVal == KCPD_PRINTERSETUP_USERLOGIN_VERIFY_USER_N_PC)
					return_administrator.LoginParams.LoginType = LoginParams.LoginTypes.VerifyLogin;
				// EnableLogin is only ever set to true here; for mode 0 it keeps its default.
				if(nVal != KCPD_PRINTERSETUP_USERLOGIN_DISABLE)
					return_administrator.LoginParams.EnableLogin = true;

				// Every entry of alList is cast to USERLOGINITEM, so the list must hold only the
				// items Load adds for 3111.
				foreach (USERLOGINITEM item in tmpfeature.alList)
				{
					UserValue user = new UserValue();
					user.LoginUserName = item.userid;
					user.Password = item.password;
					user.UserName = item.username;
					return_administrator.LoginParams.Users.Add(user);
				}
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_JOB_ACCOUNTING_SETTING) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_JOB_ACCOUNTING_SETTING];

				// The job-accounting mode must also be numeric. Code 3 maps to DisplayAccountList
				// and 4 to PromptForAccountIDAndValidate, mirroring the writer.
				int nVal = Convert.ToInt32(tmpfeature.val);

				if(nVal == KCPD_PRINTERSETUP_JOBACCOUNTING_DISABLE)
					return_administrator.JobAccountingParams.AccountType = JobAccountingParams.AccountTypes.Disable;
				if(nVal == KCPD_PRINTERSETUP_JOBACCOUNTING_USESPECIFIC)
				{
					return_administrator.JobAccountingParams.AccountType = JobAccountingParams.AccountTypes.UseSpecificAccount;
					return_administrator.JobAccountingParams.AccountID = tmpfeature.addiAttri1;
				}
				if(nVal == KCPD_PRINTERSETUP_JOBACCOUNTING_PROMPTCODE)
					return_administrator.JobAccountingParams.AccountType = JobAccountingParams.AccountTypes.PromptForAccountID;

				if(nVal == KCPD_PRINTERSETUP_JOBACCOUNTING_MANAGELIST_PROMPT)
					return_administrator.JobAccountingParams.AccountType = JobAccountingParams.AccountTypes.PromptForAccountIDAndValidate;

				if(nVal == KCPD_PRINTERSETUP_JOBACCOUNTING_MANAGELIST)
					return_administrator.JobAccountingParams.AccountType = JobAccountingParams.AccountTypes.DisplayAccountList;

				// As with login, EnableAccounting is set for any mode other than 0 and otherwise
				// left at its default.
				if(nVal != KCPD_PRINTERSETUP_JOBACCOUNTING_DISABLE)
					return_administrator.JobAccountingParams.EnableAccounting = true;

				// Account items become AccountValue entries with code as AccountID; they are
				// appended to whatever list the new object starts with.
				foreach (JOBACCOUNTITEM item in tmpfeature.alList)
				{
					AccountValue account = new AccountValue();
					account.AccountID = item.code;
					account.Description = item.description;
					return_administrator.JobAccountingParams.Accounts.Add(account);
				}
			}
			return return_administrator;
		}

		/// <summary>
		/// Builds a new UserSettingsObject; user name and department are copied as text, while unit
		/// and language are decoded from integers.
		/// </summary>
		public UserSettingsObject GetUserSettingsFeature()
		{

			UserSettingsObject return_usersetting = new UserSettingsObject();
			
			FEATURE tmpfeature = null;

			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_USERNAME) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_USERNAME];
				return_usersetting.UserName = tmpfeature.val;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_DEPARTMENT) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_DEPARTMENT];
				return_usersetting.Department = tmpfeature.val;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_UNITS) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_UNITS];

				// Units default to inches once the feature exists, and only code 2 switches to
				// millimetres, so a stray code 1 reads as inches.
				return_usersetting.Unit = UserSettingsObject.EUnit.eInches;

				int nVal = Convert.ToInt32(tmpfeature.val);
				if(nVal == KCPD_CPS_UNITS_MM)
					return_usersetting.Unit = UserSettingsObject.EUnit.eMillmeters;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_LANGUAGE) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_LANGUAGE];

				// A language code of 0 is skipped and leaves the UserSettingsObject default; any
				// other integer is cast to ELanguage unchecked.
				if( System.Convert.ToInt32(tmpfeature.val) != 0 )
				{
					return_usersetting.Language = (UserSettingsObject.ELanguage)Convert.ToInt32(tmpfeature.val);
				}
			}
			
			return return_usersetting;
		}

		/// <summary>
		/// Builds a new PdlSettingsObject from the GDI flag, PDL type, PDL list and per-PDL option
		/// items.
		/// </summary>
		public PdlSettingsObject GetPdlSettingsFeature()
		{
			PdlSettingsObject return_pdlsetting = new PdlSettingsObject();

			FEATURE tmpfeature = null;

			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_GDI_MODE) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_GDI_MODE];

				return_pdlsetting.GdiCompatibleMode = false;
				if(tmpfeature.val == "1")
					return_pdlsetting.GdiCompatibleMode = true;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_PDL) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_PDL];

				// The PDL type integer is cast to EPDLType without a range check.
				return_pdlsetting.PdlType = (PdlSettingsObject.EPDLType)Convert.ToInt32( tmpfeature.val );				
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PDL_LIST) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PDL_LIST];

				// The 1011 list holds PDLITEM objects, copied into PdlValue entries of ID and PDL
				// name.
				foreach (PDLITEM item in tmpfeature.alList)
				{
					PdlValue pdlItem = new PdlValue();
					pdlItem.ID = item.id;
					pdlItem.PDL = item.name;
					return_pdlsetting.PDLList.Add(pdlItem);
				}
			}

			
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_PDL_OPTIONS) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_PDL_OPTIONS];

				// Each PDLOPTION becomes a new PdlOption whose type comes from the pdl element's
				// id attribute.
				foreach (PDLOPTION item in tmpfeature.alList)
				{
					PdlOption pdlItem = new PdlOption();
					pdlItem.PdlType = (PdlSettingsObject.EPDLType)Convert.ToInt32(item.id);

					// Items are matched by exact id string, so an unknown id is ignored and a
					// misspelled one leaves its property at the PdlOption default.
					foreach (PDLITEMOPTION innerItem in item.alItems)
					{
						// Boolean items are true only when the value converts to 1; "0" gives
						// false and a non-numeric value throws FormatException.
						if(innerItem.id == "SkipPrintingBlankPages")		pdlItem.SkipPrintingBlankPages = (Convert.ToInt32(innerItem.value)==1?true:false);
						
						if(innerItem.id == "DisableMediaTypeSwitching")		pdlItem.DisableMediaTypeSwitching = (Convert.ToInt32(innerItem.value)==1?true:false);
						if(innerItem.id == "SmartDuplex")					pdlItem.SmartDuplex = (Convert.ToInt32(innerItem.value)==1?true:false);
						if(innerItem.id == "PrintArea")						pdlItem.PrintArea = (Convert.ToInt32(innerItem.value)==1?true:false);
						
						if(innerItem.id == "AllowPassthrough")				pdlItem.AllowPassthrough = (Convert.ToInt32(innerItem.value)==1?true:false);

						if(innerItem.id == "EmbedFonts")					pdlItem.EmbedFonts = (Convert.ToInt32(innerItem.value)==1?true:false);
						if(innerItem.id == "CompressData")					pdlItem.CompressData = (Convert.ToInt32(innerItem.value)==1?true:false);
						// Enum-valued items are cast straight from their integers, and password
						// and file-name items are copied as text.
						if(innerItem.id == "Security_Encryption")			pdlItem.Security_Encryption = (PdlSettingsObject.EPDL_PDF_OPTION_ENCRYPTION)Convert.ToInt32(innerItem.value);
						if(innerItem.id == "Security_OwnerPassword")		pdlItem.Security_OwnerPassword = innerItem.value;
						if(innerItem.id == "Security_UserPassword")			pdlItem.Security_UserPassword = innerItem.value;

						if(innerItem.id == "PrintAndSave_SaveMode")			pdlItem.PrintAndSave_SaveMode = (PdlSettingsObject.EPDL_PDF_OPTION_PRINTSAVE_SAVEMODE)Convert.ToInt32(innerItem.value);
						if(innerItem.id == "PrintAndSave_AutoSaveMode")		pdlItem.PrintAndSave_AutoSaveMode = (PdlSettingsObject.EPDL_PDF_OPTION_PRINTSAVE_AUTOSAVEMODE)Convert.ToInt32(innerItem.value);
						if(innerItem.id == "PrintAndSave_DefaultFilename")	pdlItem.PrintAndSave_DefaultFilename = innerItem.value;

					}

					return_pdlsetting.PDLOptionList.Add(pdlItem);
				}

			}
			
			return return_pdlsetting;
		}

		/// <summary>
		/// Builds a new CompatibilitySettingsObject from three 0/1 flags and the bin reassignment
		/// list.
		/// </summary>
		public CompatibilitySettingsObject GetCompatibilitySettingsFeature()
		{
			CompatibilitySettingsObject return_compatibilitysetting = new CompatibilitySettingsObject();

			FEATURE tmpfeature = null;

			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_FACE_UP_REVERSE) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_FACE_UP_REVERSE];

				return_compatibilitysetting.DisableFaceUp = false;
				if(tmpfeature.val == "1")
					return_compatibilitysetting.DisableFaceUp = true;
			}

			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_IGNORE_APP_COLLATE) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_IGNORE_APP_COLLATE];

				return_compatibilitysetting.IgnoreAppCollate = false;
				if(tmpfeature.val == "1")
					return_compatibilitysetting.IgnoreAppCollate = true;
			}

			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_COMBINE_SOURCE_MEDIA) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_COMBINE_SOURCE_MEDIA];

				return_compatibilitysetting.CombineSourceMediaList = false;
				if(tmpfeature.val == "1")
					return_compatibilitysetting.CombineSourceMediaList = true;
			}

			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_BIN_REASSIGN_LIST) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_BIN_REASSIGN_LIST];

				// Each BINITEM is copied into a new instance, so the returned BinList does not
				// share objects with the loaded table.
				foreach (BINITEM item in tmpfeature.alList)
				{
					BINITEM itemBin = new BINITEM();
					itemBin.id = item.id;
					itemBin.name = item.name;
					itemBin.value = item.value;
					return_compatibilitysetting.BinList.Add(itemBin);
				}
			}

			return return_compatibilitysetting;
		}

		/// <summary>
		/// Builds a new PolicyManagerObject; text features are copied as is, and flags and codes
		/// are decoded.
		/// </summary>
		public PolicyManagerObject GetPolicyManagerObject()
		{
			PolicyManagerObject return_policymanagersetting = new PolicyManagerObject();
			
			FEATURE tmpfeature = null;

			// The install flag is read only from the file; CreateNKXP never writes it.
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_POLICY_MANAGER_INSTALL) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_POLICY_MANAGER_INSTALL];
				return_policymanagersetting.IsPolicyManagerInstall = false;
				if(tmpfeature.val == "1")
					return_policymanagersetting.IsPolicyManagerInstall = true;
			}

			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_POLICY_MANAGER) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_POLICY_MANAGER];

				return_policymanagersetting.PolicyManager = false;
				if(tmpfeature.val == "1")
					return_policymanagersetting.PolicyManager = true;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_POLICY_MANAGER_USERNAME) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_POLICY_MANAGER_USERNAME];

				return_policymanagersetting.UserName = tmpfeature.val;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_POLICY_MANAGER_PASSWORD) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_POLICY_MANAGER_PASSWORD];

				return_policymanagersetting.Password = tmpfeature.val;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_POLICY_MANAGER_SERVER) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_POLICY_MANAGER_SERVER];

				return_policymanagersetting.Server = tmpfeature.val;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_POLICY_MANAGER_PORT) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_POLICY_MANAGER_PORT];

				return_policymanagersetting.Port = tmpfeature.val;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_POLICY_MANAGER_AUTHENT) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_POLICY_MANAGER_AUTHENT];

				// The authentication code must be numeric; 0 selects SPECIFY and 1 selects
				// WINDOWS.
				int nVal = Convert.ToInt32(tmpfeature.val);

				if(nVal == KCPD_KMPM_AUTHENTICATION_SPECIFY)
					return_policymanagersetting.Authent = PolicyManagerObject.AuthentTypes.SPECIFY;
				if(nVal == KCPD_KMPM_AUTHENTICATION_WINDOWS)
					return_policymanagersetting.Authent = PolicyManagerObject.AuthentTypes.WINDOWS;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_POLICY_MANAGER_NOTIFY) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_POLICY_MANAGER_NOTIFY];

				// Notification codes 1 to 3 select POPUP, NOPOPUP_CONTINUE_PRINT or
				// NOPOPUP_CANCEL_PRINT.
				int nVal = Convert.ToInt32(tmpfeature.val);

				if(nVal == KCPD_KMPM_NOTIFICATION_POPUP)
					return_policymanagersetting.Notify = PolicyManagerObject.NotificationTypes.POPUP;
				if(nVal == KCPD_KMPM_NOTIFICATION_NOPOPUP_CONTINUE_PRINT)
					return_policymanagersetting.Notify = PolicyManagerObject.NotificationTypes.NOPOPUP_CONTINUE_PRINT;
				if(nVal == KCPD_KMPM_NOTIFICATION_NOPOPUP_CANCEL_PRINT)
					return_policymanagersetting.Notify = PolicyManagerObject.NotificationTypes.NOPOPUP_CANCEL_PRINT;
			}
			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_POLICY_MANAGER_DISPLAY_USER_ACCT_INFO) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_POLICY_MANAGER_DISPLAY_USER_ACCT_INFO];

				return_policymanagersetting.DisplayUserAcctInfo = false;
				if(tmpfeature.val == "1")
					return_policymanagersetting.DisplayUserAcctInfo = true;
			}

			return return_policymanagersetting;
		}

		/// <summary>
		/// Builds a new DeviceOptionsObject from the device info table and the custom box list.
		/// </summary>
		public DeviceOptionsObject GetDeviceOptionsObject()
		{
			DeviceOptionsObject deviceOptions = new DeviceOptionsObject();

			FEATURE tmpfeature = null;

			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_DEVICE_INFOTABLE) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_DEVICE_INFOTABLE];

				// Each DeviceOption is copied field by field into a new object, so callers can
				// edit the result without changing hashFeatures.
				foreach(DeviceOption sourceItem in tmpfeature.alList)
				{
					DeviceOption newItem = new DeviceOption();
					newItem.ID				= sourceItem.ID;
					newItem.Name			= sourceItem.Name;
					newItem.Value			= sourceItem.Value;
					newItem.Confliction		= sourceItem.Confliction;
					newItem.Requirement		= sourceItem.Requirement;

					deviceOptions.DeviceOptions.Add(newItem);
				}
			}

			if( hashFeatures.ContainsKey((object)KCPD_FID_PS_CUSTOM_BOX_LIST) )
			{
				tmpfeature = (FEATURE)hashFeatures[(object)KCPD_FID_PS_CUSTOM_BOX_LIST];

				// CUSTOMBOXITEM fields are copied into CustomBox properties, with boxUserName
				// mapped onto BoxUsername.
				foreach(CUSTOMBOXITEM sourceItem in tmpfeature.alList)
				{
					CustomBox newItem = new CustomBox();
					newItem.ID				= sourceItem.id;
					newItem.BoxName			= sourceItem.boxName;
					newItem.BoxUsername		= sourceItem.boxUserName;
					newItem.Password		= sourceItem.password;
					newItem.IsShared		= sourceItem.isShared;

					deviceOptions.CustomBoxes.Add(newItem);
				}
			}

			// If neither feature was loaded, both lists keep whatever the DeviceOptionsObject
			// constructor created.
			return deviceOptions;

		}


		#endregion

	}
}
