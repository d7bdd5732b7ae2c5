/*
 * Builds a small window with a marquee bar and no close box, shown without its own taskbar entry
 * while hosts are refreshed.
 */
using System.Drawing;
using System.Windows.Forms;
using Fenvevo.Core.Services.Configuration;

namespace Fenvevo.Host.Applications.HostInfo.Gui
{
    /// <summary>The modeless window shown while hosts are refreshed; the refresh closes it.</summary>
    public class RefreshProgressDialog : Form
    {
        public RefreshProgressDialog()
        {
            Label message = new Label();
            ProgressBar progress = new ProgressBar();
            message.Text = "Refreshing the host information...";
            message.SetBounds(12, 12, 296, 20);
            progress.Style = ProgressBarStyle.Marquee;
            progress.SetBounds(12, 40, 296, 20);
            Text = Configuration.ProductLabel;
            ClientSize = new Size(320, 72);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // Without a control box the user cannot close the window, so it stays until the
            // refresh closes it from code.
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(message);
            Controls.Add(progress);
        }
    }
}
