/*
 * Drives the scanner configuration launcher through its private Main: in this process for most
 * tests, and as separate mono processes for the second-copy test. Each test has its own store
 * file, named through SCANNERCONFIG_STORE, where the launcher leaves tab-separated lines that Kept
 * reads back. SCANNERCONFIG_VRS_RUNNING is cleared so that only the test that sets it sees the
 * refusal. A timer catches each window Main opens and records it, then closes it or hands it to a
 * fill step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ScannerConfigUI;
using Xunit;

namespace ScannerConfigUtil.Tests
{
	// The launcher's jobs, run through its own Main; the native stand-in keeps what it is given in
	// the store file named by SCANNERCONFIG_STORE.
	public class ScannerConfigLauncherTests : IDisposable
	{
		static readonly string Exe = typeof(ConfigureScanner).Assembly.Location;
		readonly string store = Path.Combine(Path.GetTempPath(), "ScannerConfig.Tests." + Guid.NewGuid().ToString("N"));

		public ScannerConfigLauncherTests()
		{
			Environment.SetEnvironmentVariable("SCANNERCONFIG_STORE", store);
			Environment.SetEnvironmentVariable("SCANNERCONFIG_VRS_RUNNING", null);
		}

		public void Dispose()
		{
			File.Delete(store);
		}

		string[] Kept()
		{
			// A run that configured nothing leaves no store file, and that counts as no lines.
			return File.Exists(store) ? File.ReadAllLines(store) : new string[0];
		}

		// Runs Main in this process. Each window it opens is recorded as "title|message" (the
		// message as Mono's message box keeps it) and closed; the configuration dialog is handed to
		// fill instead, when one is given.
		static List<string> Run(string[] args, Action<ConfigureScanner> fill = null)
		{
			List<string> shown = new List<string>();
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += delegate
			{
				// The forms are copied to a list first, because closing a form changes
				// Application.OpenForms while it is being walked.
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					// Only Mono's message box has the msgbox_text field. For other forms the
					// null-conditional leaves the text after "|" empty.
					shown.Add(form.Text + "|" + text?.GetValue(form));
					Action<ConfigureScanner> once = form is ConfigureScanner ? fill : null;
					// fill is dropped after the first form seen, whatever its type, so it runs at
					// most once and every later window is simply closed.
					fill = null;
					if (once != null) once((ConfigureScanner)form); else form.Close();
				}
			};
			timer.Start();
			try
			{
				typeof(ConfigureScanner).Assembly.GetType("ScannerConfigUtil.ScannerConfigLauncher")
					.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
			}
			finally
			{
				// Disposed so the timer cannot tick into the next test's forms.
				timer.Dispose();
			}
			return shown;
		}

		[Fact]
		public void Configure_PassesJoinedSettingsAndFlags_AndReportsFailureOnlyWithoutI()
		{
			Assert.Empty(Run(new[] { "-s", "Scanner", "A" }));
			// With -i, warnDriverNotInstalled comes out as 1 instead of 0. The words after -s are
			// joined with a space, giving "Scanner A" and "Scanner B".
			Assert.Empty(Run(new[] { "-i", "-s", "Scanner", "B" }));
			Assert.Equal(new[] {
				"ConfigScanner\tScanner A\t\ticDefault=1\twarnDriverNotInstalled=0",
				"ConfigScanner\tScanner B\t\ticDefault=1\twarnDriverNotInstalled=1" }, Kept());

			Assert.Equal(new[] { "Configuration Error|The scanner could not be configured (error 87)." }, Run(new[] { "-s", "" }));
			// An empty scanner name fails with error 87; with -i, the same failure shows no
			// message.
			Assert.Empty(Run(new[] { "-i", "-s", "" }));
		}

		[Fact]
		public void QCLater_CreatesTheSource()
		{
			Assert.Empty(Run(new[] { "-q" }));
			Assert.Equal(new[] { "Source\tQC Later" }, Kept());
		}

		[Fact]
		public void UsageAndInvalidArguments_ShowTheirMessage_AndConfigureNothing()
		{
			Assert.StartsWith("VRS Scanner Configuration|Usage:", Run(new[] { "-?" }).Single());
			Assert.StartsWith("VRS Scanner Configuration|Invalid arguments: -q x", Run(new[] { "-q", "x" }).Single());
			Assert.StartsWith("VRS Scanner Configuration|Invalid arguments: -s", Run(new[] { "-s" }).Single());
			Assert.Empty(Kept());
		}

		[Fact]
		public void WhileVRSRuns_EveryFormIsRefused()
		{
			Environment.SetEnvironmentVariable("SCANNERCONFIG_VRS_RUNNING", "1");
			Assert.StartsWith("VRS Running|VRS is running.", Run(new[] { "-s", "Scanner" }).Single());
			Assert.StartsWith("VRS Running|", Run(new string[0]).Single());
			Assert.Empty(Kept());
		}

		[Fact]
		public void NoArgument_TheDialogConfiguresTheScannerItIsGiven()
		{
			List<string> shown = Run(new string[0], window =>
			{
				window.Controls.OfType<TextBox>().First().Text = "Scanner C";
				window.Controls.OfType<CheckBox>().First().Checked = false;
				window.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
			});
			Assert.Equal(new[] { "VRS Scanner Configuration|" }, shown);
			Assert.Equal(new[] { "ConfigScanner\tScanner C\t\ticDefault=0\twarnDriverNotInstalled=1" }, Kept());
		}

		[Fact]
		public void SecondCopy_LeavesWithNoArgument_AndCarriesOnWithOne()
		{
			using (Process first = Start())
			{
				try
				{
					// Gives the first copy time to start before the other copies are launched.
					System.Threading.Thread.Sleep(2000);
					// With VRS running, a copy that went on would wait on the refusal message.
					Assert.True(Exits(Start("SCANNERCONFIG_VRS_RUNNING")));
					// A copy given -q still does its work and exits, while the first copy keeps
					// running.
					Assert.True(Exits(Start(null, "-q")));
					Assert.Equal(new[] { "Source\tQC Later" }, Kept());
					Assert.False(first.HasExited);
				}
				finally
				{
					first.Kill();
				}
			}
		}

		static bool Exits(Process process)
		{
			using (process)
			{
				// Waits up to 15 seconds; a copy still running after that is killed and reported
				// as false.
				if (process.WaitForExit(15000))
					return true;
				process.Kill();
				return false;
			}
		}

		Process Start(string setting = null, string args = "")
		{
			// The path is quoted so that a folder name with spaces stays one argument.
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Exe + "\" " + args) { UseShellExecute = false };
			start.EnvironmentVariables["SCANNERCONFIG_STORE"] = store;
			if (setting != null)
				start.EnvironmentVariables[setting] = "1";
			return Process.Start(start);
		}
	}
}
