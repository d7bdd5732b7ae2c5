using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace KAdminView
{
/// <summary>
/// Helpers shared by the licensing tool and the programs that reference it.
/// </summary>
public static class Utility
{
	// Processes looked up by FindApplicationRunning, released by Dispose.
	static readonly List<Process> s_processes = new List<Process> ();

	/// <summary>
	/// Describes the licence in force, for messages such as "the licence is active".
	/// </summary>
	public static string GetLicenseDescription ()
	{
		string level = StringResourceManager.getString ("Info.License." + KAdminServices.GetLicenseLevel ());
		if (KAdminServices.GetEnterpriseStationLevel () != EnterpriseStationLicense.Inactive)
			return String.Format (StringResourceManager.getString ("Info.License.EnterpriseStation"), level);
		return level;
	}

	/// <summary>
	/// Returns another running copy of the program named exeName, or null if there is none.
	/// </summary>
	public static Process FindApplicationRunning (string exeName)
	{
		string name = Path.GetFileNameWithoutExtension (exeName);
		int self = Process.GetCurrentProcess ().Id;
		Process found = null;
		foreach (Process process in Process.GetProcesses ())
		{
			s_processes.Add (process);
			try
			{
				if (found == null && process.Id != self
					&& (String.Equals (process.ProcessName, name, StringComparison.OrdinalIgnoreCase) || RunsUnderMono (process, exeName)))
					found = process;
			}
			catch (Exception e) when (e is InvalidOperationException || e is IOException)
			{
				// The process ended while the list was read.
			}
		}
		return found;
	}

	/// <summary>
	/// Under Mono a program's process is "mono", and the program file is one of its arguments.
	/// </summary>
	static bool RunsUnderMono (Process process, string exeName)
	{
		string commandLine = "/proc/" + process.Id + "/cmdline";
		return process.ProcessName.StartsWith ("mono") && File.Exists (commandLine) && Array.Exists (File.ReadAllText (commandLine).Split ('\0'),
			argument => String.Equals (Path.GetFileName (argument), exeName, StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>
	/// Releases the processes looked up by FindApplicationRunning.
	/// </summary>
	public static void Dispose ()
	{
		foreach (Process process in s_processes)
			process.Dispose ();
		s_processes.Clear ();
	}

	/// <summary>
	/// A window handle of another program, as an owner for message boxes.
	/// </summary>
	public class Win32Window : IWin32Window
	{
		// Mono's message boxes take only this program's windows as owners: there a window of
		// another program is stood for by one of no form, and the box shows unowned.
		static Control s_unowned;
		readonly IntPtr m_handle;

		public Win32Window (IntPtr handle)
		{
			m_handle = handle;
		}

		public IntPtr Handle
		{
			get
			{
				if (Type.GetType ("Mono.Runtime") == null || Control.FromHandle (m_handle) != null)
					return m_handle;
				if (s_unowned == null)
					s_unowned = new Control ();
				return s_unowned.Handle;
			}
		}
	}
}
}
