/*
 * A small progress bar filling the control, beside a narrow cancel button. It starts as a marquee;
 * calls made from other threads are posted to the UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    public enum ProgressLoadingStyle
    {
        Stop
    }

    /// <summary>
    /// A small progress bar with a cancel button: it runs (marquee) until a position is set or it is
    /// stopped; callable from any thread.
    /// </summary>
    public class SimpleProgress : UserControl
    {
        private ProgressBar bar = new ProgressBar();
        private Button cancel = new Button();

        public event EventHandler Canceled;

        public SimpleProgress()
        {
            bar.Style = ProgressBarStyle.Marquee;
            bar.Dock = DockStyle.Fill;
            cancel.Text = "x";
            cancel.Width = 22;
            cancel.Dock = DockStyle.Right;
            // Canceled is raised only on a click and only when there are subscribers.
            cancel.Click += delegate { if (Canceled != null) Canceled(this, EventArgs.Empty); };
            Controls.Add(bar);
            Controls.Add(cancel);
            Size = new Size(120, 18);
        }

        public void SetProgressPosition(int position)
        {
            if (InvokeRequired)
            {
                // Posts the call and returns without waiting for it.
                BeginInvoke(new Action<int>(SetProgressPosition), position);
                return;
            }
            bar.Style = ProgressBarStyle.Continuous;
            // Clamps the value into the bar's range: 150 on a 0-100 bar becomes 100.
            bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, position));
        }

        public void SetLoadingStyle(ProgressLoadingStyle style)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<ProgressLoadingStyle>(SetLoadingStyle), style);
                return;
            }
            // Whatever style is passed, the bar fills up and the cancel button is disabled.
            bar.Style = ProgressBarStyle.Continuous;
            bar.Value = bar.Maximum;
            cancel.Enabled = false;
        }
    }
}
