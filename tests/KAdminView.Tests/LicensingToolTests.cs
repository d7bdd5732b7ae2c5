/*
 * Runs the licensing commands Activate, Deactivate and Register through Body with various
 * arguments. DialogDriver.Run checks that each command returns 0 and lists the dialogs and message
 * boxes it showed, in order. The registry is redirected to a folder beside the test binaries
 * before it is first used. Each test's constructor empties the licence store, the RunOnce value,
 * the info file and the licensing file, so every test starts with no licence. Inside one test,
 * later steps build on the values that earlier steps wrote.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static KAdminView.Tests.DialogDriver;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace KAdminView.Tests
{
/// <summary>
/// The commands' branches on the licence store and their arguments, through Body(args), from an
/// empty store (Mono's registry kept in a folder of the test's own).
/// </summary>
public class LicensingToolTests
{
	/// <summary>
	/// The licence store key under LocalMachine, which tests seed with SetStore and inspect with
	/// StoreValues.
	/// </summary>
	const string Store = "Software\\Galtarix\\VRS\\Licensing";
	const string RunOnce = "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce";
	static readonly string InfoFile = Path.Combine (Environment.GetFolderPath (
		Environment.SpecialFolder.LocalApplicationData), ConfigurationManager.AppSettings ["InstallationInfoFile"]);
	static readonly int ServerPort = new Uri (ConfigurationManager.AppSettings ["ActServerUrl"]).Port;
	static readonly string LicensingFile = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "StationInitKey.lic");

	static LicensingToolTests ()
	{
		// This must be set before Registry is touched, because Mono takes its registry folder from
		// this variable.
		Environment.SetEnvironmentVariable ("MONO_REGISTRY_PATH",
			Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "registry"));
	}

	public LicensingToolTests ()
	{
		Registry.LocalMachine.DeleteSubKeyTree (Store, false);
		Registry.LocalMachine.CreateSubKey (RunOnce).DeleteValue ("!XRunActivate", false);
		File.Delete (InfoFile);
		File.Delete (LicensingFile);
	}

	static void SetStore (string name, object value)
	{
		Registry.LocalMachine.CreateSubKey (Store).SetValue (name, value);
	}

	static string[] StoreValues ()
	{
		return Registry.LocalMachine.CreateSubKey (Store).GetValueNames ();
	}

	static string S (string key)
	{
		return StringResourceManager.getString (key);
	}

	[Fact]
	public void ActivateWithoutLicenceOpensActivationDialogAndWritesInfoFile ()
	{
		Assert.Equal (new[] { "ActivateDlg" }, Run (() => new Activate ().Body (new string [0]), 0));
		Assert.Contains ("LicenseLevel=Basic", File.ReadAllLines (InfoFile));
	}

	[Fact]
	public void ActivateArgumentsChooseTheirBranches ()
	{
		Assert.Equal (new[] { "ActivateReminderDlg" }, Run (() => new Activate ().Body (new[] { "/reminder" }), 0));
		Assert.False (File.Exists (InfoFile));

		// The reboot is still pending: return at once.
		Registry.LocalMachine.CreateSubKey (RunOnce).SetValue ("!XRunActivate", "x");
		Assert.Empty (Run (() => new Activate ().Body (new[] { "/install", "/prereboot" }), 0));
		Assert.False (File.Exists (InfoFile));

		// An OEM installation asks for registration, then launches the (absent) update check.
		SetStore ("OEMName", "Acme");
		Assert.Equal (new[] { "RegisterDlg", "Launch Error: Could not launch check for updates: "
			+ KAdminServices.GetCheckForUpdatesPath () },
			Run (() => new Activate ().Body (new[] { "/install" }), 0));

		// OEMName is still set from the step above. With SilentInstall added, the same /install
		// shows nothing yet still writes the info file.
		SetStore ("SilentInstall", 1);
		Assert.Empty (Run (() => new Activate ().Body (new[] { "/install" }), 0));
		Assert.True (File.Exists (InfoFile));
	}

	[Fact]
	public void EnterpriseLicensingFileThatCannotBeVerifiedIsInvalid ()
	{
		File.WriteAllText (LicensingFile, "Level=Purchased");
		// An unverifiable licensing file brings a warning box before the activation dialog. The
		// expected texts come through S, so they follow the loaded string resources.
		Assert.Equal (new[] { S ("Error.Activate.LicenseWarningCaption") + ": " + S ("Error.Activate.InvalidEnterpriseLicensingFile"),
			"ActivateDlg" }, Run (() => new Activate ().Body (new string [0]), 0));
		// The /enterprise path shows nothing and must store no enterprise level, which leaves the
		// licence at Basic.
		Assert.Empty (Run (() => new Activate ().Body (new[] { "/enterprise" }), 0));
		Assert.Equal (EnterpriseStationLicense.Inactive, KAdminServices.GetEnterpriseStationLevel ());
		Assert.DoesNotContain ("EnterpriseStationLevel", StoreValues ());
		Assert.Equal (LicenseLevel.Basic, KAdminServices.GetLicenseLevel ());
	}

	[Fact]
	public void DeactivateWithoutLicence ()
	{
		Assert.Equal (new[] { S ("Info.Deactivate.DeactivationCaption") + ": " + S ("Info.Deactivate.NoLicense") },
			Run (() => new Deactivate ().Body (new string [0]), 0));
		Assert.Empty (Run (() => new Deactivate ().Body (new[] { "/uninstall" }), 0));
	}

	[Fact]
	public void RegisterBranches ()
	{
		string caption = S ("Info.Register.RegisterNoteCaption") + ": ";
		Assert.Equal (new[] { caption + S ("Info.Register.NoLicense"), caption + S ("Info.Register.PurchaseLicense"), "BuyDlg" },
			Run (() => new Register ().Body (new string [0]), 0, Reply (DialogResult.No), Reply (DialogResult.Yes)));
		Assert.Equal (new[] { caption + S ("Info.Register.NoLicense"), "ActivateDlg" },
			Run (() => new Register ().Body (new string [0]), 0, Reply (DialogResult.Yes)));
		SetStore ("OEMName", "Acme");
		// With an OEM name set, the command goes straight to the registration dialog.
		Assert.Equal (new[] { "RegisterDlg" }, Run (() => new Register ().Body (new string [0]), 0));
	}

	[Fact]
	public void RequestsFromTheDialogsAreRefusedByTheLicenceServer ()
	{
		int port = ServerPort;
		using (Process server = Process.Start (new ProcessStartInfo ("mono", Path.Combine (AppDomain.CurrentDomain.BaseDirectory,
			"../../../../../stubs/LicenseServer/bin/Debug/net48/LicenseServer.exe") + " " + port) { UseShellExecute = false }))
		{
			try
			{
				// Waits up to 50 × 100 ms, about five seconds, for the server to accept
				// connections; if it never does, the steps below run anyway.
				for (int i = 0; i < 50 && !Listening (port); i++)
					Thread.Sleep (100);
				string refused = "Activate: " + String.Format (S ("Error.ActServer.Refused"),
					"Activate refused: this licence server grants no licences.", "Refused");
				// Clicks Activate on the first dialog and answers OK to the refusal box. The
				// activation dialog that reopens is cancelled because the answers have run out.
				Assert.Equal (new[] { "ActivateDlg", refused, "ActivateDlg" }, Run (() => new Activate ().Body (new string [0]), 0,
					Click ("Activate"), Reply (DialogResult.OK)));
				SetStore ("OEMName", "Acme");
				// The entries are joined with "|" so the refusal text is found in whichever
				// recorded entry holds it.
				Assert.Contains ("Register_4_10 refused", string.Join ("|", Run (() => new Register ().Body (new string [0]), 0,
					Click ("Register"), Reply (DialogResult.OK))));
			}
			finally
			{
				// Killed in finally so a failing assertion does not leave the server running on
				// the port.
				server.Kill ();
			}
		}
		Assert.DoesNotContain ("ActivationCode", StoreValues ());
		Assert.False (KAdminServices.GetRegistered ());
	}

	/// <summary>
	/// The port counts as listening once a TCP connection to it succeeds; a refused connection
	/// throws SocketException.
	/// </summary>
	static bool Listening (int port)
	{
		try
		{
			using (new TcpClient ("127.0.0.1", port))
				return true;
		}
		catch (SocketException)
		{
			return false;
		}
	}
}
}
