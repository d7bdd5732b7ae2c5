using System;
using System.Drawing;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;

namespace Fenvevo.Core.Services.Messaging
{
    /// <summary>A notice to the user; its type's bits choose the deliveries: 1 popup, 2 e-mail to Target, 4 event log.</summary>
    public class NotificationDetail
    {
        public NotificationDetail(int type)
        {
            Type = type;
        }

        public int Type { get; private set; }

        public string PopupMessage { get; set; }

        /// <summary>A second line, shown as a link.</summary>
        public string PopupLinkedMessage { get; set; }

        /// <summary>Called when the popup's link is clicked.</summary>
        public LinkLabelLinkClickedEventHandler LinkClickedEventHandler { get; set; }

        /// <summary>The e-mail addresses.</summary>
        public string[] Target { get; set; }

        public string EmailSubject { get; set; }

        public string EmailContent { get; set; }
    }

    /// <summary>
    /// Shows a notice in a small window at the bottom right of the workbench's screen for a few
    /// seconds, from any thread.
    /// </summary>
    public class PopupNotificationHandler
    {
        const int ShowMilliseconds = 8000;

        public void Handle(NotificationDetail detail)
        {
            WorkbenchForm workbench = WorkbenchForm.Instance;
            if (workbench == null || !workbench.IsHandleCreated)
                return;
            workbench.BeginInvoke((MethodInvoker)delegate { Show(workbench, detail); });
        }

        private static void Show(WorkbenchForm workbench, NotificationDetail detail)
        {
            Form popup = new Form();
            popup.Name = "PopupNotification";
            popup.Text = workbench.ApplicationName;
            popup.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            popup.ShowInTaskbar = false;
            popup.TopMost = true;
            popup.StartPosition = FormStartPosition.Manual;
            popup.Size = new Size(340, 120);
            Rectangle area = Screen.FromControl(workbench).WorkingArea;
            popup.Location = new Point(area.Right - popup.Width - 8, area.Bottom - popup.Height - 8);
            Label message = new Label();
            message.Text = detail.PopupMessage;
            message.Dock = DockStyle.Fill;
            message.Padding = new Padding(8);
            popup.Controls.Add(message);
            if (!String.IsNullOrEmpty(detail.PopupLinkedMessage))
            {
                LinkLabel link = new LinkLabel();
                link.Text = detail.PopupLinkedMessage;
                link.Dock = DockStyle.Bottom;
                if (detail.LinkClickedEventHandler != null)
                    link.LinkClicked += detail.LinkClickedEventHandler;
                link.LinkClicked += delegate { workbench.Activate(); popup.Close(); };
                popup.Controls.Add(link);
            }
            Timer timer = new Timer();
            timer.Interval = ShowMilliseconds;
            timer.Tick += delegate { timer.Dispose(); popup.Close(); };
            timer.Start();
            popup.Show(workbench);
        }
    }
}
