/*
 * Asks for the path of a driver's INF file, typed in or picked through a browse dialog filtered to
 * .inf. OK closes the dialog with DialogResult.OK only when the trimmed path names an existing
 * file. Otherwise it shows an error and the dialog stays open. Callers read the result from
 * FilePath and may replace the caption through DialogTitle.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    /// <summary>
    /// "Have Disk": asks for the driver's INF file, typed as a local or UNC path or browsed for.
    /// </summary>
    internal class HaveDiskDlg : Form
    {
        private TextBox textBoxPath = new TextBox();

        public HaveDiskDlg()
        {
            Text = StringResources.havedisk_title;
            ClientSize = new Size(420, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Label label = new Label();
            label.Text = StringResources.havedisk_path;
            label.SetBounds(12, 12, 396, 18);
            textBoxPath.Name = "textBoxPath";
            textBoxPath.SetBounds(12, 36, 310, 22);
            Button browse = new Button();
            browse.Name = "buttonBrowse";
            browse.Text = StringResources.browse;
            browse.SetBounds(328, 35, 80, 24);
            browse.Click += delegate
            {
                OpenFileDialog dialog = new OpenFileDialog();
                // The filter applies only to browsing. A typed path with any extension still
                // passes OK if the file exists.
                dialog.Filter = "Setup Information (*.inf)|*.inf";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    textBoxPath.Text = dialog.FileName;
            };
            Button ok = new Button();
            ok.Name = "buttonOK";
            ok.Text = StringResources.ok;
            ok.SetBounds(242, 76, 80, 24);
            ok.Click += delegate
            {
                // File.Exists is false for an empty path, a missing file or an unreadable
                // location. Text with surrounding spaces is checked after trimming, through
                // FilePath.
                if (File.Exists(FilePath))
                    DialogResult = DialogResult.OK;
                else
                    MessageBox.Show(this, StringResources.inf_not_found, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            };
            Button cancel = new Button();
            cancel.Name = "buttonCancel";
            cancel.Text = StringResources.cancel;
            cancel.SetBounds(328, 76, 80, 24);
            // Cancel closes the dialog without any check.
            cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { label, textBoxPath, browse, ok, cancel });
            // Enter goes through the same existence check as clicking OK.
            AcceptButton = ok;
            CancelButton = cancel;
            WindowManager.SetFormIcon(this);
        }

        /// <summary>
        /// Write-only; it replaces the title that the constructor set from the resources.
        /// </summary>
        public string DialogTitle
        {
            set { Text = value; }
        }

        public string FilePath
        {
            // Surrounding spaces are dropped, so a pasted path with stray blanks still matches
            // what File.Exists checked.
            get { return textBoxPath.Text.Trim(); }
        }
    }
}
