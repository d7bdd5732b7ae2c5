using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;

namespace KAdminView
{
/// <summary>
/// Entry logic for the licensing tool. It picks reminder, enterprise, silent-install or interactive
/// handling from the first command-line argument.
/// </summary>
public class Activate
{
	/// <summary>
	/// Every path returns 0, so the exit code never reports whether a licence was installed.
	/// </summary>
	public int Body (string[] args)
	{
		// Test for automated installation.
		bool bSilentInstall = false;
		bool bEnterprise = false;
		if (args.Length > 0)
		{
			// Only args[0] is checked for the mode and it is compared case-sensitively; any
			// unknown first argument falls through to interactive handling.
			if (args [0] == "/reminder")
			{
				ActivateReminderDlg reminder = new ActivateReminderDlg (false);
				reminder.ShowDialog ();
				return 0;
			}
			else if (args [0] == "/enterprise")
				bEnterprise = true;
			else if (args [0] == "/install")
			{
				// While the RunOnce value is still there, the reboot has not happened yet, so
				// return at once and skip the rest of the install.
				if (args.Length > 1 && args [1] == "/prereboot")
				{
					// See if the XRun activate key has already been removed. If
					// the key has been removed, this means that the scanner driver
					// has been installed and the system has been rebooted, hence
					// we need to tell the install program that it can proceed.
					try
					{
						// Get RegistryKey for the local machine.
						RegistryKey machine = Registry.LocalMachine;
						// Any registry failure is caught below and the normal install continues.
						if (machine != null)
						{
							// Open the "RunOnce" regitery key.
							const string RunOnceKey =
							   "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce";
							RegistryKey nextRunKey = machine.OpenSubKey (RunOnceKey);
							if (nextRunKey != null)
							{
								object value = nextRunKey.GetValue ("!XRunActivate");
								if (value != null)
									return 0;
							}
						}
					}
					catch
					{
						// Don't handle exceptions, attempt normal installation.
					}
				}

				// A pre-reboot run whose RunOnce value is already gone also reaches this point and
				// is treated as an ordinary silent install.
				bSilentInstall = true;
			}
		}

		// Set menu item names.
		KAdminServices.SetMenuItemNames (StringResourceManager.getString ("Info.Menu.Register"), 
									    StringResourceManager.getString ("Info.Menu.Activate"), 
										StringResourceManager.getString ("Info.Menu.Deactivate"),
										StringResourceManager.getString ("Info.Menu.CheckForUpdates"),
										StringResourceManager.getString ("Info.Menu.Buy"),
										StringResourceManager.getString ("Info.Menu.Upgrade"));   
		// The menu names must be set before RefreshMenuItems so that the refresh shows the
		// localized text.
		KAdminServices.RefreshMenuItems ();

		// Determine if we want silent install, or if we want to just generate the
		// installation info file.
		bool bSilent = bEnterprise ||
					  (bSilentInstall
						&& (KAdminServices.SilentInstall ()
							|| KAdminServices.AscentInstall ()
							|| KAdminServices.GetOEMName () == "Priravik"));

		// Generate the machine ID before attempting to access any license
		// information. This would be done automatically otherwise (via the other
		// functions we call), however, the ID might change without generating the
		// installation info file. Generate it here to ensure it can only ever
		// change when we next generate the installation info file, for better
		// consistency.
		KAdminServices.GetMachineID ();

		// Check for valid enterprise station, if not, then get license
		// information.
		// Check for, and possibly accept, a new enterprise station licensing file
		// (StationInitKey.lic). This must be done first, as it can alter the
		// license level.
		if (KAdminServices.GetEnterpriseStationLevel () == EnterpriseStationLicense.Inactive
			 && GetEnterpriseStationLicense (bSilent))
		{
			// Generate the installation info file in case the structure has changed,
			// or this is a new installation.
			KAdminServices.GenerateInstallationInfoFile ();
			return 0;
		}

		// Generate or regenerate installation info file.
		if (bSilent)
		{
			// Generate the installation info file in case the structure has changed,
			// or this is a new installation.
			KAdminServices.GenerateInstallationInfoFile ();
			// Enterprise installation, return.
			return 0;
		}

		// Process all other activation calls.

		// Get the license type.
		LicenseLevel level = KAdminServices.GetLicenseLevel ();

		// Determine if we register, activate or we do nothing. We may request a
		// non-new style license from ascent (to enable the original means of
		// upgrade), however, this is only valid if the user is installing via the
		// GUI (not bSilent in this section of code).
		if (!bSilentInstall || KAdminServices.GetUpgradeToStandard ()
			|| level == LicenseLevel.Purchased)
		{
			// Let the user reactivate or add user info
			bool bResult = true;
			// This relies on LicenseLevel being ordered, so any level at or above Standard counts
			// as already active.
			if (level >= LicenseLevel.Standard)
			{
				// Cancel here skips ActivateDlg, but the install info file is still regenerated
				// below.
				bResult = MessageBox.Show (null, String.Format (
							StringResourceManager.getString ("Info.Activate.LicenseIsActive"),
							Utility.GetLicenseDescription ()),
							StringResourceManager.getString ("Info.Activate.ActivationCaption"),
							MessageBoxButtons.OKCancel) == DialogResult.OK;
			}
			// bResult stays true for levels below Standard, so the dialog opens without any
			// prompt.
			if (bResult)
				new ActivateDlg ().ShowDialog ();
		}
		else if (bSilentInstall && !KAdminServices.GetRegistered ()
				 && KAdminServices.GetEnterpriseStationLevel ()
					 == EnterpriseStationLicense.Inactive)
		{
			// Do nothing provided we are a retail or CD start level. We could be a
			// fulfillment site, but without a serial or serial / OEM part number
			// combo that activates a retail or CD level that is pre-activated, then
			// we cannot tell the difference (which is probably what we want).
			// Therefore, we can assume we are a non-fulfillment site in this case,
			// and therefore do not launch registration.
			if (level == LicenseLevel.Standard
				|| !KAdminServices.ValidateProductIdent ()
				  && KAdminServices.GetOEMName () != "")
			{
				// Let the user register
				new RegisterDlg ().ShowDialog ();
			}
		}

		// Launch the check for updates program.
		if (bSilentInstall && KAdminServices.GetEnterpriseStationLevel ()
			== EnterpriseStationLicense.Inactive)
		{
			// The path is read before the try block so that the error message can include it.
			string rupath = KAdminServices.GetCheckForUpdatesPath ();
			try
			{
				// A failure to launch is reported but never ends the run; the info file is still
				// generated afterwards.
				Process.Start (rupath, KAdminServices.GetCheckForUpdatesArgs ());
			}
			catch
			{
				MessageBox.Show (null, "Could not launch check for updates: " + rupath,
					"Launch Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		// Generate or regenerate installation info file.
		KAdminServices.GenerateInstallationInfoFile ();

		// Return.
		return 0;
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	///
	/// @fn bool Activate::GetEnterpriseStationLicense(bool bSilent)
	///
	/// @brief	Gets enterprise license from file.
	///
	/// Attempts to read the enterprise licensing file.  If it is valid, the information in it
	/// will be stored in the registry.
	///
	/// @param bSilent true if in silent mode, or false when interactive mode.
	///
	/// @return	true if a valid license was obtained, false otherwise.
	////////////////////////////////////////////////////////////////////////////////////////////////////
	bool GetEnterpriseStationLicense (bool bSilent)
	{
		// Check for the existence of the enterprise licensing file.
		if (!EnterpriseLicensingFile.Exists ())
			return false;

		// If this system already has a product ident and is a valid type, ignore
		// the file.
		if (KAdminServices.ValidateProductIdent ())
		{
			// A system that already has an enterprise part number ignores the file and gives no
			// warning.
			if (KAdminServices.IsEnterprisePartNum (KAdminServices.GetPartNum ()))
				return false;
			// This is not an enterprise license, warn that this license is being
			// ignored.
			if (!bSilent)
			{
				MessageBox.Show (null, StringResourceManager.getString (
					"Info.Activate.EnterpriseLicensingFileIgnored"),
					StringResourceManager.getString ("Info.Activate.ActivationCaption"));
			}
			// A product ident that is not enterprise always wins over the file; the user is warned
			// only in interactive mode.
			return false;
		}

		// We can accept enterprise licensing on this system, try to read the file.
		LicenseLevel nLevel;
		LicensingFileStatus status = EnterpriseLicensingFile.GetEnterpriseLicenseFromFile (
										out nLevel);
		// Display error messages (if not in silent operation).
		string error = null;
		// A status that has no case here leaves error as null, so the method returns true without
		// installing anything.
		switch (status)
		{
		case LicensingFileStatus.OK:
			// The higher existing level is reported even in silent mode, and the lower enterprise
			// licence is still installed over it.
			if (nLevel < KAdminServices.GetProductLevel ())
				MessageBox.Show (null, "There is an existing license with a higher level.",
				"Enterprise station license failure", MessageBoxButtons.OK,
				MessageBoxIcon.Error);
			// Delete all non-activation information from the registry.
			KAdminServices.ResetLicense ();
			// The OEM name is cleared so that later checks on it, such as the registration prompt,
			// no longer apply.
			KAdminServices.SetOEMName ("");
			// Successful installation, save the enterprise license.
			KAdminServices.SetEnterpriseStationLevel (nLevel);
			if (!bSilent)
			{
				MessageBox.Show (null, String.Format (
								StringResourceManager.getString (
								"Info.Activate.EntpriseStationLicenseInstalled"),
								Utility.GetLicenseDescription ()),
								StringResourceManager.getString (
								"Info.Activate.ActivationSuccessfulCaption"));
			}
			break;
		// A missing file is reported here because the file can vanish between Exists and the read.
		case LicensingFileStatus.FileNotFound:
		case LicensingFileStatus.CannotRead:
			error = StringResourceManager.getString (
				"Error.Activate.CannotReadEnterpriseLicensingFile");
			break;
		case LicensingFileStatus.Invalid:
			error = StringResourceManager.getString (
				"Error.Activate.InvalidEnterpriseLicensingFile");
			break;
		case LicensingFileStatus.Expired:
			error = StringResourceManager.getString (
				"Error.Activate.ExpiredEnterpriseLicensingFile");
			break;
		}
		if (error != null && !bSilent)
		{
			MessageBox.Show (null, error, StringResourceManager.getString (
								"Error.Activate.LicenseWarningCaption"),
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		// Silent mode suppresses the message but still returns false on any error.
		return error == null;
	}
}
}
