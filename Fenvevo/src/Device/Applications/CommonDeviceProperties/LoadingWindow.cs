/*
 * A modal progress dialog that starts its worker on a background thread once shown, and lets that
 * worker drive the dialog through IProgressSender calls. Every such call goes through Ui, which
 * runs the change on the form's thread and drops it once the form has closed. The three volatile
 * flags are what the worker and the UI thread share. Workers, parameters and column settings must
 * be given before the window is shown, since Run reads them on the worker thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    /// <summary>
    /// A modal progress window. When shown it runs its worker (ProcessDelegate,
    /// ProcessParamsDelegate with the added parameters, or ProcessTread, started with a Hashtable
    /// holding itself as "progress-sender") on another thread; the worker reports through
    /// IProgressSender. A worker that ends without closing the window leaves it open to be read.
    /// </summary>
    public class LoadingWindow : Form, IProgressSender
    {
        readonly Label header = new Label();
        readonly ProgressBar progressBar = new ProgressBar();
        readonly ListView details = new ListView();
        readonly Button cancelButton = new Button();
        readonly Button detailsButton = new Button();
        readonly List<object> parameters = new List<object>();
        ProgressRoutineDelegate processDelegate;
        ProgressRoutineDelegateParams processParamsDelegate;
        Thread processThread;
        /// <summary>
        /// Volatile because each flag is written on one thread and read on the other. The worker
        /// polls canceled through IsCanceled, sets finished through CloseProgress or
        /// ThreadFinished, and Run and Ui read closed.
        /// </summary>
        volatile bool canceled, finished, closed;
        /// <summary>
        /// Read only by CancelClick: true makes a cancel close the window even while the work is
        /// still running.
        /// </summary>
        bool closeOnCancel;

        public LoadingWindow()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(460, 110);
            header.SetBounds(12, 10, 436, 34);
            progressBar.SetBounds(12, 46, 436, 20);
            detailsButton.SetBounds(292, 76, 75, 25);
            detailsButton.Text = LocalizeManager.GetLocalized("Details");
            detailsButton.Visible = false;
            detailsButton.Click += delegate { ShowDetails(!details.Visible); };
            cancelButton.SetBounds(373, 76, 75, 25);
            cancelButton.Text = LocalizeManager.GetLocalized("Cancel");
            cancelButton.Click += CancelClick;
            details.SetBounds(12, 110, 436, 180);
            details.View = View.Details;
            details.FullRowSelect = true;
            details.Visible = false;
            details.SmallImageList = new ImageList();
            // SendMessage uses (int)icon as the index into this list, so the order of these four
            // colours decides which dot each icon value shows.
            foreach (Color color in new Color[] { Color.Green, Color.Gray, Color.Red, Color.Green })
            {
                Bitmap image = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(image))
                    g.FillEllipse(new SolidBrush(color), 3, 3, 10, 10);
                details.SmallImageList.Images.Add(image);
            }
            Controls.AddRange(new Control[] { header, progressBar, detailsButton, cancelButton, details });
            WindowManager.WindowManager.SetFormIcon(this);
        }

        public object Result { get; set; }

        public bool IsCanceled
        {
            get { return canceled; }
        }

        public ProgressRoutineDelegate ProcessDelegate
        {
            set { processDelegate = value; }
        }

        public ProgressRoutineDelegateParams ProcessParamsDelegate
        {
            set { processParamsDelegate = value; }
        }

        public Thread ProcessTread
        {
            set { processThread = value; }
        }

        public bool EnanleDetails
        {
            set { detailsButton.Visible = value; }
        }

        public bool EnanleCancel
        {
            set { cancelButton.Visible = value; }
        }

        public void IsCloseOnCancel(bool close)
        {
            closeOnCancel = close;
        }

        public void AddParameter(object parameter)
        {
            parameters.Add(parameter);
        }

        /// <summary>
        /// Each column gets 430 divided by the column count, but at least 80: 4 columns are 107
        /// wide each, and 8 columns get 80 each instead of 53.
        /// </summary>
        public void SetColumns(string[] columns)
        {
            Ui(delegate
            {
                details.Columns.Clear();
                foreach (string column in columns)
                    details.Columns.Add(column, Math.Max(80, 430 / columns.Length));
            });
        }

        public void SetHeaderText(string text)
        {
            Ui(delegate { header.Text = text; });
        }

        public void SetWindowCaption(string caption)
        {
            Ui(delegate { Text = caption; });
        }

        public void SetProgressType(ProgressBarStyle style)
        {
            Ui(delegate { progressBar.Style = style; });
        }

        public void SetProgressMaximum(int max)
        {
            Ui(delegate { progressBar.Maximum = max; });
        }

        public void SendProgress(int value)
        {
            // Clamped to the bar's range, so ThreadFinished(true) can pass int.MaxValue and simply
            // fill the bar.
            Ui(delegate { progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value)); });
        }

        public void IncrementProgress()
        {
            IncrementProgress(1);
        }

        public void IncrementProgress(int step)
        {
            // Only the upper bound is clamped: with Maximum 100 and Value 99, a step of 5 leaves
            // the bar at 100.
            Ui(delegate { progressBar.Value = Math.Min(progressBar.Maximum, progressBar.Value + step); });
        }

        public void SendMessage(string message, ProgressSenderIconList icon)
        {
            // The message is split on tabs into the row's cells, so the tab-joined text from
            // AddExtendedMessage fills the device, action, result and details columns in order.
            Ui(delegate { details.Items.Add(new ListViewItem(message.Split('\t'), (int)icon)); });
        }

        public void OpenDetails()
        {
            Ui(delegate { ShowDetails(true); });
        }

        /// <summary>The worker closes the window itself when its work is done; that is no cancel.</summary>
        public void CloseProgress()
        {
            finished = true;
            // The visibility check skips Close when the window is not on screen. Because finished
            // is already set, OnFormClosing does not treat this close as a cancel.
            Ui(delegate { if (Visible) Close(); });
        }

        /// <summary>The work is over: the bar stops and the cancel button becomes Close.</summary>
        public void ThreadFinished()
        {
            finished = true;
            Ui(delegate
            {
                if (progressBar.Style == ProgressBarStyle.Marquee)
                    progressBar.Style = ProgressBarStyle.Blocks;
                cancelButton.Text = LocalizeManager.GetLocalized("Close");
                // Shows and enables the button even when EnanleCancel hid it or a cancel click
                // disabled it, so the user can always dismiss a finished window.
                cancelButton.Enabled = cancelButton.Visible = true;
            });
        }

        /// <summary>As ThreadFinished; a success fills the bar, a failure opens the details.</summary>
        public void ThreadFinished(bool success)
        {
            if (success)
                SendProgress(int.MaxValue);
            else
                OpenDetails();
            // Ui queues each change with BeginInvoke in call order, so the bar or details change
            // lands before the button turns into Close.
            ThreadFinished();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // By OnShown the form's handle exists, which the BeginInvoke in Ui needs when the
            // worker reports.
            Thread worker = new Thread(Run);
            // A background thread does not keep the process alive if the application exits while
            // the work runs.
            worker.IsBackground = true;
            // The worker inherits the UI thread's cultures, so texts it formats or localizes match
            // the window's.
            worker.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            worker.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            worker.Start();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing before the work is finished, for example with the title-bar close box,
            // counts as a cancel. The canceled check keeps a second LOADING_WINDOW_CANCELED from
            // firing after CancelClick already fired one.
            if (!finished && !canceled)
            {
                canceled = true;
                FireCanceled();
            }
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // From here on, Ui discards every change, including those still sent by a worker that
            // keeps running.
            closed = true;
            base.OnFormClosed(e);
        }

        void Run()
        {
            try
            {
                // Only the first worker set, in this order, runs; the others are ignored.
                if (processDelegate != null)
                    processDelegate(this);
                else if (processParamsDelegate != null)
                    processParamsDelegate(this, parameters.ToArray());
                else if (processThread != null)
                {
                    Hashtable data = new Hashtable();
                    data["progress-sender"] = this;
                    processThread.IsBackground = true;
                    // Start with an argument needs a thread built on a parameterized start. Join
                    // holds Run until that thread ends, so ThreadFinished comes after its work.
                    processThread.Start(data);
                    processThread.Join();
                }
            }
            catch (Exception ex)
            {
                SendMessage(ex.Message, ProgressSenderIconList.Error);
                OpenDetails();
            }
            // A window the worker already closed gets no ThreadFinished.
            if (!closed)
                ThreadFinished();
        }

        /// <summary>Closes the window from any thread.</summary>
        public new void Close()
        {
            // Because this hides rather than overrides Form.Close, a call through a Form-typed
            // reference goes straight to the base method without marshalling.
            Ui(delegate { base.Close(); });
        }

        void CancelClick(object sender, EventArgs e)
        {
            // Set before the event fires, so a worker polling IsCanceled sees the cancel at once.
            canceled = true;
            FireCanceled();
            // Once the work is finished, the button reads Close and closes the window. Before
            // that, it only disables itself and leaves stopping to the worker, unless
            // IsCloseOnCancel(true) was called.
            if (finished || closeOnCancel)
                Close();
            else
                cancelButton.Enabled = false;
        }

        /// <summary>Tells the workers listening for LOADING_WINDOW_CANCELED that the user cancelled.</summary>
        void FireCanceled()
        {
            Fenvevo.Core.Services.Messaging.EventManagerFactory.GetEventManager().FireAsynchronizedEvent("LOADING_WINDOW_CANCELED", this,
                new Fenvevo.Core.Services.Messaging.GlobalEventArgs("LOADING_WINDOW_CANCELED"));
        }

        void ShowDetails(bool show)
        {
            details.Visible = show;
            // A height of 300 fits the list, which starts at y 110 and is 180 tall; a height of
            // 110 cuts it off below the buttons.
            ClientSize = new Size(460, show ? 300 : 110);
        }

        // Runs a change of the window on its own thread; after the window has closed, none.
        void Ui(MethodInvoker change)
        {
            if (closed)
                return;
            if (!InvokeRequired)
                change();
            else
                try
                {
                    // An InvalidOperationException from BeginInvoke, as when the handle is gone,
                    // drops the change instead of failing the worker.
                    BeginInvoke(change);
                }
                catch (InvalidOperationException)
                {
                }
        }
    }
}
