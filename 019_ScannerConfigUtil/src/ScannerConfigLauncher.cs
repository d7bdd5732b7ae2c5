/*
 * Entry point that either shows a scanner configuration dialog or calls a native
 * scanner-configuration library, chosen by the command-line arguments. It first looks for another
 * running copy of the same executable. If one is found, a plain launch exits quietly, while a
 * launch with two or more arguments warns, asks that copy to close and waits for it to end. It
 * then stops if the native running check returns nonzero, and otherwise dispatches on the argument
 * pattern. The shared utility cleanup in the finally block runs on every exit path, including the
 * early returns.
 */
using System;
using System.Runtime.InteropServices;

using System.Windows.Forms;

namespace ScannerConfigUtil
{
	class ScannerConfigLauncher
	{
		[DllImport("user32.dll")]
		public static extern IntPtr SetForegroundWindow(IntPtr WndHandle);		
		[DllImport("ScannerConfig.dll")]
		static extern int ScannerConfig_ConfigScanner(string scannerName, string driverName, int icDefault, int warnDriverNotInstalled);		
		[DllImport("ScannerConfig.dll")]		
		static extern int ScannerConfig_VRSRunning();
		[DllImport("ScannerConfig.dll")]
		static extern int ScannerConfig_CreateQCLaterSource();
		/// <summary>
		/// Windows Forms dialogs and message boxes need the single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
            try
            {
                string executableName = System.IO.Path.GetFileName(Application.ExecutablePath);
                // The match is by file name only, so a non-null result is treated as another copy
                // of this same program.
                System.Diagnostics.Process runningScannerConfigProcess = KAdminView.Utility.FindApplicationRunning(executableName);
                if (runningScannerConfigProcess != null)
                {
                    //if the ScannerConfiguraion utility was running and then the user launch ScannerConfiguration utility from the desktop
                    //then return doing nothing. This case may be when the user does not remember started scanner configuration utility
                    if (args.Length == 0)
                    {
                        // A single-argument launch such as "-q" falls past this block and runs
                        // alongside the existing copy without closing it.
                        return;
                    }

                    if (args.Length > 1)
                    {
                        //If the user launches another instance of ScannerConfigUtil and if the previously instance is running
                        //Close the previous instance first or when the user has a desktop shortcut to ScannerConfigUtil and then
                        //the user run ScannerConfigUtil by clicking on 'Start'->'All Program'->'Base Module'->'Scanner Configuration' then 
                        //terminate the previously running copy of ScannerConfigUtil because the user intended to get the latest copy
                        string message = ScannerConfigUI.StringResourceManager.getString("Warning.SCU.Running");
                        string caption = ScannerConfigUI.StringResourceManager.getString("DialogTitle.VRS.Scanner.Configuration");
                       
                        // The other copy's main window is the owner, so the warning is tied to
                        // that window rather than floating on its own.
                        MessageBox.Show(new KAdminView.Utility.Win32Window(runningScannerConfigProcess.MainWindowHandle), message, caption,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        // CloseMainWindow only posts a close request and returns false when it
                        // cannot, for example when that process has no main window.
                        if (runningScannerConfigProcess.CloseMainWindow() == false)
                        {
                            message = ScannerConfigUI.StringResourceManager.getString("Warning.Close.SCU.Manually");
                            MessageBox.Show(new KAdminView.Utility.Win32Window(runningScannerConfigProcess.MainWindowHandle), message, caption,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        }
                        // Blocks until the other copy ends, whether it closed on request or the
                        // user closed it by hand, so two copies never configure at once.
                        runningScannerConfigProcess.WaitForExit();
                    }
                }
                // Any nonzero result counts as running and ends the launch after a stop-icon
                // message.
                if (ScannerConfig_VRSRunning() != 0)
                {
                    string text = ScannerConfigUI.StringResourceManager.getString("Error.VRS.Running");
                    string caption = ScannerConfigUI.StringResourceManager.getString("DialogTitle.VRS.Running");
                    MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);

                    return;
                }
			
                if (args.Length == 0)
                {
                    ScannerConfigUI.ConfigureScanner configurationWindow = new ScannerConfigUI.ConfigureScanner();
                    configurationWindow.Visible = false;
                    configurationWindow.ShowDialog();
                }
                else if (args.Length > 1 && args[0].Equals("-s"))
                {
                    // Arguments after "-s" are rejoined with single spaces, so "-s My Scanner A"
                    // yields "My Scanner A".
                    string scannerConfigString = args[1];
                    for (int i = 2; i < args.Length; i++)
                    {
                        scannerConfigString += " ";
                        scannerConfigString += args[i];
                    }
				
                    int warnDriverNotInstalled = 0;
                    int icDefault = 1;
                    // Here the driver-not-installed warning is off (0) and the default flag is on
                    // (1). A nonzero return is shown to the user as an error code.
                    int err = ScannerConfig_ConfigScanner(scannerConfigString, "", icDefault, warnDriverNotInstalled);
                    if (err != 0)
                    {
                        string text = System.String.Format(ScannerConfigUI.StringResourceManager.getString("Error.Configure.Scanner"),   err.ToString());
                        MessageBox.Show(text, ScannerConfigUI.StringResourceManager.getString("DialogTitle.Configuration.Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else if (args.Length == 1 && args[0].Equals("-q"))
                {
                    // The return value of this call is discarded.
                    ScannerConfig_CreateQCLaterSource();
			
                }
                else if (args.Length > 2 && args[0].Equals("-i") && args[1].Equals("-s"))
                {
                    // Same rejoining as the "-s" branch, but starting after "-i -s"; "-i -s Scan
                    // X" yields "Scan X".
                    string scannerConfigString = args[2];
                    for (int i = 3; i < args.Length; i++)
                    {
                        scannerConfigString += " ";
                        scannerConfigString += args[i];
                    }
				
                    int warnDriverNotInstalled = 1;
                    int icDefault = 1;
                    // Both flags are 1 here, and any error return is discarded without a message.
                    ScannerConfig_ConfigScanner(scannerConfigString, "", warnDriverNotInstalled, icDefault);
				
                }
                else if (args.Length == 1 && args[0].Equals("-?"))
                {
                    string text = ScannerConfigUI.StringResourceManager.getString("Info.Usage");
                    string caption = ScannerConfigUI.StringResourceManager.getString("DialogTitle.VRS.Scanner.Configuration");
                    MessageBox.Show(text, caption);
                }
                else
                {
                    // Only non-empty argument lists reach this branch, because the empty case was
                    // handled first, so args[0] exists.
                    string errorArguments = args[0];
                    for (int i = 1; i < args.Length; ++i)
                    {
                        errorArguments += " ";
                        errorArguments += args[i];
                    }
                    string text = System.String.Format(ScannerConfigUI.StringResourceManager.getString("Error.Invalid.Arguments"), errorArguments);
                       
                    string caption = ScannerConfigUI.StringResourceManager.getString("DialogTitle.VRS.Scanner.Configuration");
                    MessageBox.Show(text, caption);
                }
            } 
            finally
            {
                // Runs even when an exception escapes, after the early returns, and after the
                // dialog closes.
                KAdminView.Utility.Dispose();
            }
		
		}
	}
}
