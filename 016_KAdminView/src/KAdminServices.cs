using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace KAdminView
{
/// <summary>
/// The licence store, kept in the registry (HKLM\Software\Galtarix\VRS\Licensing; Mono keeps it
/// under /etc/mono/registry, or MONO_REGISTRY_PATH). The installer writes the OEM name and the
/// SilentInstall, AscentInstall and UpgradeToStandard flags; the licence values are written by
/// an accepted activation or enterprise licensing file, together with the proof they came with.
/// </summary>
public static class KAdminServices
{
	const string StoreKey = "Software\\Galtarix\\VRS\\Licensing";
	// Values that make up a licence; ResetLicense keeps the activation ones.
	static readonly string[] IdentValues = { "SerialNum", "PartNum", "ProductLevel", "UpgradeLevel",
		"EnterpriseStationLevel", "Registered" };
	static readonly string[] ActivationValues = { "ActivationCode" };
	static readonly string[] MenuItems = { "Register", "Activate", "Deactivate", "CheckForUpdates",
		"Buy", "Upgrade" };

	// Read once: under Mono the web services client takes over the configuration system at its
	// first call, after which the program's appSettings read as empty.
	static readonly NameValueCollection s_settings = new NameValueCollection (ConfigurationManager.AppSettings);
	static string[] s_menuNames = new string [MenuItems.Length];
	static string s_machineID;

	static object Get (string name)
	{
		using (RegistryKey key = Registry.LocalMachine.OpenSubKey (StoreKey))
			return key == null ? null : key.GetValue (name);
	}

	static void Set (string name, object value)
	{
		using (RegistryKey key = Registry.LocalMachine.CreateSubKey (StoreKey))
			key.SetValue (name, value);
	}

	static void Delete (params string[] names)
	{
		using (RegistryKey key = Registry.LocalMachine.CreateSubKey (StoreKey))
			foreach (string name in names)
				key.DeleteValue (name, false);
	}

	internal static string GetString (string name)
	{
		return Convert.ToString (Get (name) ?? "");
	}

	static int GetInt (string name)
	{
		return Convert.ToInt32 (Get (name) ?? 0);
	}

	internal static string Setting (string name)
	{
		return s_settings [name] ?? "";
	}

	// A licence value counts only when the proof it came with (the activation service's code or
	// the licensing file's signature) verifies against the vendor's key. That key is not part of
	// this code base, so no stored licence value verifies, and each reads as absent.
	static bool Verified (string name)
	{
		return false;
	}

	public static void SetMenuItemNames (string register, string activate, string deactivate,
		string checkForUpdates, string buy, string upgrade)
	{
		s_menuNames = new[] { register, activate, deactivate, checkForUpdates, buy, upgrade };
	}

	/// <summary>
	/// Writes the program's menu entries (key Menu of the store) with the names last set.
	/// </summary>
	public static void RefreshMenuItems ()
	{
		using (RegistryKey menu = Registry.LocalMachine.CreateSubKey (StoreKey + "\\Menu"))
			for (int i = 0; i < MenuItems.Length; i++)
				menu.SetValue (MenuItems [i], s_menuNames [i] ?? MenuItems [i]);
	}

	public static bool SilentInstall ()
	{
		return GetInt ("SilentInstall") != 0;
	}

	public static bool AscentInstall ()
	{
		return GetInt ("AscentInstall") != 0;
	}

	public static bool GetUpgradeToStandard ()
	{
		return GetInt ("UpgradeToStandard") != 0;
	}

	public static string GetOEMName ()
	{
		return GetString ("OEMName");
	}

	public static void SetOEMName (string name)
	{
		Set ("OEMName", name);
	}

	/// <summary>
	/// The ID of this machine, from its network addresses and name, computed once a run and kept
	/// in the store.
	/// </summary>
	public static string GetMachineID ()
	{
		if (s_machineID == null)
		{
			string hardware = Environment.MachineName + string.Concat (NetworkInterface.GetAllNetworkInterfaces ()
				.Where (nic => nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
				.Select (nic => nic.GetPhysicalAddress ().ToString ()).OrderBy (mac => mac));
			using (SHA1 sha = SHA1.Create ())
				s_machineID = BitConverter.ToString (sha.ComputeHash (Encoding.UTF8.GetBytes (hardware)), 0, 8)
					.Replace ("-", "");
			Set ("MachineID", s_machineID);
		}
		return s_machineID;
	}

	public static bool GetRegistered ()
	{
		return GetInt ("Registered") != 0;
	}

	internal static void SetRegistered ()
	{
		Set ("Registered", 1);
	}

	public static string GetPartNum ()
	{
		return GetString ("PartNum");
	}

	public static bool IsEnterprisePartNum (string partNum)
	{
		return !String.IsNullOrEmpty (partNum) && Setting ("EnterprisePartNumbers").Split (',')
			.Any (p => String.Equals (p.Trim (), partNum, StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>
	/// True when the product ident (serial and part number) is present and verified.
	/// </summary>
	public static bool ValidateProductIdent ()
	{
		return GetString ("SerialNum") != "" && GetPartNum () != "" && Verified ("PartNum");
	}

	public static LicenseLevel GetProductLevel ()
	{
		return ValidateProductIdent () ? (LicenseLevel) GetInt ("ProductLevel") : LicenseLevel.Basic;
	}

	public static int GetUpgradeLevel ()
	{
		return Verified ("UpgradeLevel") ? GetInt ("UpgradeLevel") : 0;
	}

	public static EnterpriseStationLicense GetEnterpriseStationLevel ()
	{
		return Get ("EnterpriseStationLevel") != null && Verified ("EnterpriseStationLevel")
			? EnterpriseStationLicense.Active : EnterpriseStationLicense.Inactive;
	}

	public static void SetEnterpriseStationLevel (LicenseLevel level)
	{
		Set ("EnterpriseStationLevel", (int) level);
	}

	/// <summary>
	/// The level in force: the enterprise station's if one is installed, else the product's.
	/// </summary>
	public static LicenseLevel GetLicenseLevel ()
	{
		if (GetEnterpriseStationLevel () != EnterpriseStationLicense.Inactive)
			return (LicenseLevel) GetInt ("EnterpriseStationLevel");
		return GetProductLevel ();
	}

	/// <summary>
	/// True when this machine holds an activation of its licence.
	/// </summary>
	public static bool ValidLicenseExists ()
	{
		return GetString ("ActivationCode") != "" && Verified ("ActivationCode");
	}

	internal static void SetActivation (string serialNum, string partNum, string activationCode)
	{
		Set ("SerialNum", serialNum);
		Set ("PartNum", partNum);
		Set ("ActivationCode", activationCode);
	}

	/// <summary>
	/// Removes the licence but keeps its activation.
	/// </summary>
	public static void ResetLicense ()
	{
		Delete (IdentValues);
	}

	/// <summary>
	/// Removes the licence and its activation from this machine.
	/// </summary>
	public static void DeactivateLicense ()
	{
		Delete (IdentValues);
		Delete (ActivationValues);
	}

	/// <summary>
	/// Writes the installation info file (setting InstallationInfoFile, under the local
	/// application data folder if relative): the state of the licence store, one Name=Value a line.
	/// </summary>
	public static void GenerateInstallationInfoFile ()
	{
		string path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData),
			Setting ("InstallationInfoFile"));
		Directory.CreateDirectory (Path.GetDirectoryName (path));
		File.WriteAllLines (path, new[] {
			"MachineID=" + GetMachineID (),
			"Version=" + typeof (KAdminServices).Assembly.GetName ().Version,
			"LicenseLevel=" + GetLicenseLevel (),
			"ProductIdentValid=" + ValidateProductIdent (),
			"PartNum=" + GetPartNum (),
			"SerialNum=" + GetString ("SerialNum"),
			"UpgradeLevel=" + GetUpgradeLevel (),
			"EnterpriseStation=" + GetEnterpriseStationLevel (),
			"OEMName=" + GetOEMName (),
			"Registered=" + GetRegistered () });
	}

	public static string GetCheckForUpdatesPath ()
	{
		return Path.Combine (AppDomain.CurrentDomain.BaseDirectory, Setting ("CheckForUpdatesPath"));
	}

	public static string GetCheckForUpdatesArgs ()
	{
		return Setting ("CheckForUpdatesArgs");
	}
}
}
