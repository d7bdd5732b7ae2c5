/*
 * Shows a fixed-size dialog where the user enters a scanner name and a driver name and sets two
 * options, then passes them to a native library to configure the scanner. OK sends the trimmed
 * texts and the options as 1 or 0. A nonzero result is shown in an error box and keeps the dialog
 * open, while zero closes it with OK. A separate button calls the native function that creates the
 * QC later source and discards its result. Cancel closes the dialog without calling native code.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ScannerConfigUI
{
	/// <summary>
	/// The interactive scanner configuration: names the scanner and its driver and configures it,
	/// or creates the "QC later" source, through the native scanner set-up library.
	/// </summary>
	public class ConfigureScanner : Form
	{
		/// <summary>
		/// Each native entry point is resolved from the DLL on its first call. Strings are
		/// marshalled with the default ANSI charset, and a missing DLL or export throws at that
		/// call.
		/// </summary>
		[DllImport("ScannerConfig.dll")]
		static extern int ScannerConfig_ConfigScanner(string scannerName, string driverName, int icDefault, int warnDriverNotInstalled);
		[DllImport("ScannerConfig.dll")]
		static extern int ScannerConfig_CreateQCLaterSource();

		readonly TextBox txtScanner = new TextBox();
		readonly TextBox txtDriver = new TextBox();
		readonly CheckBox chkICDefault = new CheckBox();
		readonly CheckBox chkWarnDriverNotInstalled = new CheckBox();

		public ConfigureScanner()
		{
			Text = StringResourceManager.getString("DialogTitle.VRS.Scanner.Configuration");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(400, 215);

			Controls.Add(new Label { Text = StringResourceManager.getString("Label.Scanner"), Location = new Point(12, 12), AutoSize = true });
			txtScanner.SetBounds(12, 30, 376, 20);
			Controls.Add(new Label { Text = StringResourceManager.getString("Label.Driver"), Location = new Point(12, 58), AutoSize = true });
			txtDriver.SetBounds(12, 76, 376, 20);
			chkICDefault.Text = StringResourceManager.getString("Check.ICDefault");
			chkICDefault.SetBounds(12, 106, 376, 22);
			// Both options start checked, so a user who only types the names sends 1 and 1.
			chkICDefault.Checked = true;
			chkWarnDriverNotInstalled.Text = StringResourceManager.getString("Check.WarnDriverNotInstalled");
			chkWarnDriverNotInstalled.SetBounds(12, 130, 376, 22);
			chkWarnDriverNotInstalled.Checked = true;
			Controls.AddRange(new Control[] { txtScanner, txtDriver, chkICDefault, chkWarnDriverNotInstalled });

			Button btnQCLater = new Button { Text = StringResourceManager.getString("Button.QCLaterSource"), Bounds = new Rectangle(12, 176, 160, 27) };
			btnQCLater.Click += delegate { ScannerConfig_CreateQCLaterSource(); };
			Button btnOK = new Button { Text = StringResourceManager.getString("Button.OK"), Bounds = new Rectangle(232, 176, 75, 27) };
			btnOK.Click += btnOK_Click;
			Button btnCancel = new Button { Text = StringResourceManager.getString("Button.Cancel"), Bounds = new Rectangle(313, 176, 75, 27), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] { btnQCLater, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		void btnOK_Click(object sender, EventArgs e)
		{
			// Empty fields are sent as empty strings; trimming removes any leading and trailing
			// spaces before the native call.
			int err = ScannerConfig_ConfigScanner(txtScanner.Text.Trim(), txtDriver.Text.Trim(),
				chkICDefault.Checked ? 1 : 0, chkWarnDriverNotInstalled.Checked ? 1 : 0);
			if (err != 0)
			{
				// The error format string receives the native return code as argument 0; for
				// example, a return of 5 is placed where {0} appears.
				MessageBox.Show(this, String.Format(StringResourceManager.getString("Error.Configure.Scanner"), err),
					StringResourceManager.getString("DialogTitle.Configuration.Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			// Setting DialogResult on a modal form closes it. The error path returns before this
			// line, leaving the form open so the user can correct the input.
			DialogResult = DialogResult.OK;
		}
	}
}
