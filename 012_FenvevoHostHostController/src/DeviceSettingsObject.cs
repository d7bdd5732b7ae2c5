/*
 * Holds a driver-settings profile as a tree of plain settings classes rooted at
 * DeviceSettingsObject, with no logic of its own. Every nested settings object and every list is a
 * get-only property created with its owner, so none of them is ever null, and callers fill them in
 * place instead of assigning new ones. Every string property starts as an empty string, and every
 * bool, int and enum starts at its zero value, so a new profile has every flag off.
 */
using System.Collections.Generic;

namespace Fenvevo.Host.HostController
{
	/// <summary>
	/// A driver-settings profile as NkxpHelper writes it to and reads it from an .nkxp file.
	/// </summary>
	public class DeviceSettingsObject
	{
		/// <summary>
		/// Each section is created once together with its owner and has no setter, so code that
		/// reads a profile writes into these existing objects.
		/// </summary>
		public AdministrationSettingsObject AdministratorSettingsObject { get; } = new AdministrationSettingsObject();
		public UserSettingsObject UserSettingObject { get; } = new UserSettingsObject();
		public PdlSettingsObject PdlSettingObject { get; } = new PdlSettingsObject();
		public CompatibilitySettingsObject CompatibilitySettingObject { get; } = new CompatibilitySettingsObject();
		public DeviceOptionsObject DeviceOptionObject { get; } = new DeviceOptionsObject();
		public PolicyManagerObject PolicyManagerObject { get; } = new PolicyManagerObject();
	}

	public class AdministrationSettingsObject
	{
		public QuickPrintParams ShowQuickPrintParams { get; } = new QuickPrintParams();
		public bool SendCountInformation { get; set; }
		public bool SendApplicationName { get; set; }
		public bool AssociateProfileWithApplication { get; set; }
		public bool HideFactoryDefaultProfile { get; set; }
		public bool PasswordProtectAdministratorSettings { get; set; }
		public JobEmailNotificationTypes JobEmailNotificationMode { get; set; }
		public string JobEmailNotificationAddress { get; set; } = "";
		public FontPanelMessageTypes FrontPanelMode { get; set; }
		public string Password { get; set; } = "";
		public string OldPassword { get; set; } = "";
		public SNMPSettings SNMPSettings { get; } = new SNMPSettings();
		public LockSettingsParams LockSettings { get; } = new LockSettingsParams();
		public LoginParams LoginParams { get; } = new LoginParams();
		public JobAccountingParams JobAccountingParams { get; } = new JobAccountingParams();
	}

	public class QuickPrintParams
	{
		public bool HideOtherTabs { get; set; }
		public bool ShowQuickPrintTab { get; set; }
		public bool SetQuickTabAsDefault { get; set; }
		public bool HideEditQuickPrintControl { get; set; }
	}

	public class LockSettingsParams
	{
		public bool PasswordSettings { get; set; }
		public bool BlackWhiteMode { get; set; }
		public bool LockEcoPrint { get; set; }
		public bool LockDuplex { get; set; }
		public bool LockMultiplePagesPerSheet { get; set; }
		public bool LockProfileWithApplication { get; set; }
		public bool LockJobTab { get; set; }
		public bool LockSecurity { get; set; }
		public string Password { get; set; } = "";
		public string NewPassword { get; set; } = "";
	}

	public class SNMPSettings
	{
		/// <summary>
		/// MD5 and DES have the value 0, so a new SNMPSettings holds them until they are set.
		/// </summary>
		public enum AuthProtocol { MD5, SHA }
		public enum PrivProtocol { DES, AES }

		public bool IsUseSnmpV3 { get; set; }
		public bool V3Authentication { get; set; }
		public bool V3Encryption { get; set; }
		public bool SdkStatus { get; set; }
		public string ReadCommunity { get; set; } = "";
		public string WriteCommunity { get; set; } = "";
		public string V3Username { get; set; } = "";
		public string V3Password { get; set; } = "";
		public AuthProtocol V3AuthenticationMethod { get; set; }
		public PrivProtocol V3EncryptionType { get; set; }
	}

	public class LoginParams
	{
		/// <summary>
		/// Disable has the value 0, so a new LoginParams starts with LoginType Disable and
		/// EnableLogin false, two separate settings.
		/// </summary>
		public enum LoginTypes { Disable, UseSpecific, PromptForLogin, PromptForLoginAndValidate, VerifyLogin }

		public LoginTypes LoginType { get; set; }
		public string UserName { get; set; } = "";
		public string Password { get; set; } = "";
		public bool EnableLogin { get; set; }
		/// <summary>
		/// Starts empty; users are added to this list, because the list itself cannot be replaced.
		/// </summary>
		public List<UserValue> Users { get; } = new List<UserValue>();
	}

	public class UserValue
	{
		public string LoginUserName { get; set; } = "";
		public string Password { get; set; } = "";
		public string UserName { get; set; } = "";
	}

	public class JobAccountingParams
	{
		/// <summary>
		/// Disable has the value 0, so a new JobAccountingParams starts with AccountType Disable
		/// and an empty Accounts list.
		/// </summary>
		public enum AccountTypes { Disable, UseSpecificAccount, PromptForAccountID, PromptForAccountIDAndValidate, DisplayAccountList }

		public AccountTypes AccountType { get; set; }
		public string AccountID { get; set; } = "";
		public bool EnableAccounting { get; set; }
		public List<AccountValue> Accounts { get; } = new List<AccountValue>();
	}

	public class AccountValue
	{
		public string AccountID { get; set; } = "";
		public string Description { get; set; } = "";
	}

	public class PdlSettingsObject
	{
		/// <summary>
		/// The driver's PDL ids (NkxpHelper's KCPD_PDL_ID_* values).
		/// </summary>
		public enum EPDLType { KCPD_PDL_ID_XL = 0, KCPD_PDL_ID_KPDL = 3, KCPD_PDL_ID_PDF = 7 }
		/// <summary>
		/// This enum and the next name only their value 0, which is what a new PdlOption holds; any
		/// other number cast to them is an unnamed value.
		/// </summary>
		public enum EPDL_PDF_OPTION_ENCRYPTION { KCPD_PDL_OPTIONS_PDF_ENCRYPTION_OFF = 0 }
		public enum EPDL_PDF_OPTION_PRINTSAVE_SAVEMODE { KCPD_PDL_OPTIONS_PDF_PRINTSAVE_SAVEMODE_OFF = 0 }
		/// <summary>
		/// Has no members, so the field holds 0 unless some number is cast into it.
		/// </summary>
		public enum EPDL_PDF_OPTION_PRINTSAVE_AUTOSAVEMODE { }

		public bool GdiCompatibleMode { get; set; }
		/// <summary>
		/// Starts at KCPD_PDL_ID_XL, the member with value 0; only 0, 3 and 7 are named, so numbers
		/// in between cast to unnamed values.
		/// </summary>
		public EPDLType PdlType { get; set; }
		/// <summary>
		/// Both PDLOptionList and PDLList are created with the object and cannot be replaced, only
		/// filled.
		/// </summary>
		public PdlOptionList PDLOptionList { get; } = new PdlOptionList();
		public List<PdlValue> PDLList { get; } = new List<PdlValue>();
	}

	public class PdlOption
	{
		/// <summary>
		/// Each PdlOption carries its own PDL id, which also starts at KCPD_PDL_ID_XL and is kept
		/// apart from PdlSettingsObject.PdlType.
		/// </summary>
		public PdlSettingsObject.EPDLType PdlType { get; set; }
		public bool SkipPrintingBlankPages { get; set; }
		public bool DisableMediaTypeSwitching { get; set; }
		public bool SmartDuplex { get; set; }
		public bool PrintArea { get; set; }
		public bool AllowPassthrough { get; set; }
		public bool EmbedFonts { get; set; }
		public bool CompressData { get; set; }
		public PdlSettingsObject.EPDL_PDF_OPTION_ENCRYPTION Security_Encryption { get; set; }
		public string Security_OwnerPassword { get; set; } = "";
		public string Security_UserPassword { get; set; } = "";
		public PdlSettingsObject.EPDL_PDF_OPTION_PRINTSAVE_SAVEMODE PrintAndSave_SaveMode { get; set; }
		public PdlSettingsObject.EPDL_PDF_OPTION_PRINTSAVE_AUTOSAVEMODE PrintAndSave_AutoSaveMode { get; set; }
		public string PrintAndSave_DefaultFilename { get; set; } = "";
	}

	public class PdlValue
	{
		public string ID { get; set; } = "";
		public string PDL { get; set; } = "";
	}

	public class CompatibilitySettingsObject
	{
		public bool DisableFaceUp { get; set; }
		public bool IgnoreAppCollate { get; set; }
		public bool CombineSourceMediaList { get; set; }
		/// <summary>
		/// Starts empty and, like the other lists, can only be filled, not replaced.
		/// </summary>
		public List<BINITEM> BinList { get; } = new List<BINITEM>();
	}

	public class DeviceOptionsObject
	{
		public List<DeviceOption> DeviceOptions { get; } = new List<DeviceOption>();
		public List<CustomBox> CustomBoxes { get; } = new List<CustomBox>();
	}

	public class DeviceOption
	{
		public string ID { get; set; } = "";
		public string Name { get; set; } = "";
		public string Value { get; set; } = "";
		/// <summary>
		/// Plain ints that start at 0; nothing here gives them a range or a meaning.
		/// </summary>
		public int Confliction { get; set; }
		public int Requirement { get; set; }
	}

	public class CustomBox
	{
		public string ID { get; set; } = "";
		public string BoxName { get; set; } = "";
		public string BoxUsername { get; set; } = "";
		public string Password { get; set; } = "";
		public bool IsShared { get; set; }
	}

	public class PolicyManagerObject
	{
		/// <summary>
		/// SPECIFY and POPUP have the value 0, so a new PolicyManagerObject starts with Authent
		/// SPECIFY and Notify POPUP.
		/// </summary>
		public enum AuthentTypes { SPECIFY, WINDOWS }
		public enum NotificationTypes { POPUP, NOPOPUP_CONTINUE_PRINT, NOPOPUP_CANCEL_PRINT }

		public bool IsPolicyManagerInstall { get; set; }
		public bool PolicyManager { get; set; }
		public bool DisplayUserAcctInfo { get; set; }
		public string UserName { get; set; } = "";
		public string Password { get; set; } = "";
		public string Server { get; set; } = "";
		public string Port { get; set; } = "";
		public AuthentTypes Authent { get; set; }
		public NotificationTypes Notify { get; set; }
	}
}
