/*
 * Shows progress while printer drivers are upgraded on several hosts at once. On load, a posted
 * callback builds a tree with one root node per host name, holding its driver names and a group of
 * additional drivers. It then queues one HVUpgradeThreadClass worker per host on a
 * SmartThreadPool, handing each the host's child nodes and a StreamWriter over a temp file that
 * all workers share. myPrivateEvHandler, subscribed to each worker's CheckThread, counts reports
 * and, once the count equals the host count, fills the progress bar, relabels the buttons and
 * refreshes every host. User closes are cancelled unless they come through button2, and button1
 * copies the log to a chosen file.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;


using Fenvevo.Host.Applications.Commonctrl;

using Amib.Threading;


using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Host.Applications.HostInfo;


namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI
{
    internal class UpgardeInstallProcess : Form
    {

        /// <summary>
        /// Guards threadcount, which CheckThread handlers on pool threads increment; being static,
        /// it is shared by every instance of this form.
        /// </summary>
        private static object threadCount_Lock = new object();
        private bool thread_state = true;
        /// <summary>
        /// Number of workers that have reported through CheckThread; equality with
        /// HostPropertyList.Count marks the end of the run.
        /// </summary>
        private int threadcount = 0;
        /// <summary>
        /// Temp file created in the constructor; file writes into it and button1_Click copies it
        /// out.
        /// </summary>
        private string savefilepath;
        /// <summary>
        /// Opened in the load handler and handed to every worker, so all hosts append to one log.
        /// </summary>
        private StreamWriter file;
        /// <summary>
        /// Set only by button2_Click; IFormClosing lets a user close through only when it is true.
        /// </summary>
        private bool close = false;

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar upgrade_progressBar;
        private System.Windows.Forms.ImageList imageList1;
        private Fenvevo.Host.Applications.Commonctrl.ProcessTreeview treeViewUpgradeProcess;
        private System.ComponentModel.IContainer components = null;

        private delegate void SetButtonText();
        private delegate void SetProgressBarControl();

        private static object buttonLock = new object();
        private static object progressLock = new object();

        private PrinterUpgradeParam parameters = new PrinterUpgradeParam();

        /// <summary>
        /// Built with a 10000 ms idle timeout, at most 15 worker threads and at least 1.
        /// </summary>
        Amib.Threading.SmartThreadPool smartThreadPool = new Amib.Threading.SmartThreadPool(10000, 15, 1);

        public UpgardeInstallProcess(PrinterUpgradeParam param)
        {
            InitializeComponent();
            parameters = param;
            // GetTempFileName creates an empty file with a unique name, which the load handler
            // later opens for writing.
            savefilepath = Path.GetTempFileName();
            // Started here, before Load queues anything, so each work item can run as soon as it
            // is queued.
            smartThreadPool.Start();
            Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager.WindowManager.SetFormIcon(this);

        }

        /// <summary>
        /// Runs on the UI thread through button2.Invoke after the last host reports, and puts the
        /// form in its finished state; buttonLock only serializes entries into this method.
        /// </summary>
        private void SetButtonValue()
        {
            bool locktaken = false;
            try
            {
                // The ref flag is set only once the lock is held, so the finally block never exits
                // a monitor it did not enter.
                System.Threading.Monitor.Enter(buttonLock,ref locktaken);
                Debug.WriteLine("Unistallprogressbar.InvokeRequired--uninstall wizard--SetProgressBarValues");
                this.button2.Text = Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.ok;
                this.label1.Text = Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.upgraded;
                // Enabling button1 makes export possible; button1_Click additionally requires
                // button2 to show the ok text set just above.
                button1.Enabled = true;
                button2.Enabled = true;
                this.treeViewUpgradeProcess.ExpandAll();
            }
            finally
            {
                if (locktaken==true)
                {
                    System.Threading.Monitor.Exit(buttonLock);             
                }
            }
            
        }

        /// <summary>
        /// Replaces the marquee started in the load handler with a full continuous bar; Minimum and
        /// Maximum are set first so Value is assigned within range.
        /// </summary>
        private void SetProgressBarValue()
        {
            bool locktaken = false; 
            try
            {                    
                    System.Threading.Monitor.Enter(progressLock,ref locktaken);
                    this.upgrade_progressBar.MarqueeAnimationSpeed = 0;
                    this.upgrade_progressBar.Style = ProgressBarStyle.Continuous;
                    upgrade_progressBar.Minimum = 0;
                    upgrade_progressBar.Maximum = 100;
                    upgrade_progressBar.Value= upgrade_progressBar.Maximum;
            }
            finally
            {
                if (locktaken==true)
                {
                    System.Threading.Monitor.Exit(progressLock);              
                }
            }
        }

        /// <summary>
        /// Called once per host worker, on that worker's pool thread, so several calls can run at
        /// the same time. Example: with three hosts, the call that brings threadcount to 3 performs
        /// the finishing steps.
        /// </summary>
        public void myPrivateEvHandler(object sender, EventArgs e)
        {
            try
            {
                System.Threading.Monitor.Enter(threadCount_Lock);
                threadcount = threadcount + 1;
            }
            finally
            {
                System.Threading.Monitor.Exit(threadCount_Lock);
            }
            if (threadcount == parameters.HostPropertyList.Count)
            {
                // Invoke is synchronous, so the reporting pool thread waits until the UI thread
                // has run each update.
                if (this.upgrade_progressBar.InvokeRequired == true)
                {
                    SetProgressBarControl setProgressBarControl = new SetProgressBarControl(SetProgressBarValue);
                    upgrade_progressBar.Invoke(setProgressBarControl);
                }

                if (this.button2.InvokeRequired == true)
                {
                    SetButtonText setButtonText = new SetButtonText(SetButtonValue);
                    button2.Invoke(setButtonText);
                }

                // Refreshes every host through the HostInfoManager singleton, on the reporting
                // thread, after the UI has switched to its finished state.
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    HostInfoManager.Instance.RefreshHost(parameters.HostPropertyList[i].HostName);
                }
            }
        }


        /// <summary>
        /// Event handler for the form load event: builds the host and driver tree
        /// and queues one upgrade worker per host.
        /// </summary>
        private void UpgardeInstallProcess_Load(object sender, EventArgs e)
        {
            // Subscribed so the pool is shut down when the application exits.
            System.Windows.Forms.Application.ApplicationExit += new System.EventHandler(this.OnApplicationExit);
            upgrade_progressBar.MarqueeAnimationSpeed = 100;
            file = new StreamWriter(savefilepath);
            // Export stays disabled until SetButtonValue runs after the last host reports.
            button1.Enabled = false;
            // BeginInvoke posts this work to the message queue, so it runs after Load returns,
            // when the window handle exists.
            BeginInvoke(new MethodInvoker(() =>
            {
                this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IFormClosing);
                // Removes the item at the last position (count - 1) of the form's system menu.
                IntPtr hMenu = PrinterUpgradeControl.GetSystemMenu(this.Handle, false);
                int menuItemCount = PrinterUpgradeControl.GetMenuItemCount(hMenu);
                PrinterUpgradeControl.RemoveMenu(hMenu, menuItemCount - 1, 0x400);
                // One pass per host; a root node whose text already equals the host name is
                // reused, so duplicate host names share one root.
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    TreeNode root_node = null;
                    for (int j = 0; j < treeViewUpgradeProcess.Nodes.Count; j++)
                    {
                        if (treeViewUpgradeProcess.Nodes[j].Text == parameters.HostPropertyList[i].HostName)
                        {
                            root_node = treeViewUpgradeProcess.Nodes[j];
                            break;
                        }
                    }
                    if (root_node == null)
                    {
                        root_node = new TreeNode(parameters.HostPropertyList[i].HostName, 2, 2);
                        this.treeViewUpgradeProcess.Nodes.Add(root_node);
                    }
                    for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                    {
                        TreeNode driver_node = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, 2, 2);
                        root_node.Nodes.Add(driver_node);
                    }
                    // The group node is created for a host's first additional driver. For later
                    // entries, the else branch looks for a top-level node with the same text and
                    // switches to it if found; otherwise it keeps this host's node.
                    TreeNode addl_driver = null;
                    for (int j = 0; j < parameters.HostPropertyList[i].AddlDriverParam.Count; j++)
                    {
                        if (addl_driver == null)
                        {
                            addl_driver = new TreeNode
                                (Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.addl_driver, 2, 2);
                            root_node.Nodes.Add(addl_driver);

                        }
                        else
                        {
                            for (int k = 0; k < treeViewUpgradeProcess.Nodes.Count; k++)
                            {
                                if (treeViewUpgradeProcess.Nodes[k].Text == Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.addl_driver)
                                {
                                    addl_driver = treeViewUpgradeProcess.Nodes[k];
                                }
                            }
                        }
                        TreeNode driver_node = new TreeNode(parameters.HostPropertyList[i].AddlDriverParam[j].AddlDriverName, 2, 2);
                        addl_driver.Nodes.Add(driver_node);
                    }
                    // The worker gets the host index and this root's child collection. The handler
                    // is attached before queueing so that a fast worker's report is not lost.
                    HVUpgradeThreadClass hvPrivateWorkerThread = new HVUpgradeThreadClass(i, parameters, root_node.Nodes, upgrade_progressBar, file);
                    hvPrivateWorkerThread.CheckThread += new EventHandler(myPrivateEvHandler);
                    smartThreadPool.QueueWorkItem(new WorkItemCallback(hvPrivateWorkerThread.PrinterUpgrade));
                }
            }));
        }

        /// <summary>
        /// Shuts the pool down; any exception from Shutdown is ignored, so exit proceeds.
        /// </summary>
        public void OnApplicationExit(object sender, EventArgs e)
        {
            try
            {
                smartThreadPool.Shutdown();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// window form close event
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // The flag must be set before Close, because a Close call from code also reports
            // CloseReason.UserClosing.
            close = true;
            this.Close();
        }

        /// <summary>
        /// prevents the user from closing the window before the upgrade has finished
        /// </summary>
        private void IFormClosing(object sender, FormClosingEventArgs e)
        {
            // Only user-initiated closes are cancelled; other reasons, such as Windows shutdown,
            // always go through.
            if(e.CloseReason == CloseReason.UserClosing && !close)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// export button event handler copies the temp file
        /// to the destination filename.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Export works only in the finished state, recognized by button2's ok text.
            if (button2.Text == Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.ok)
            {
                SaveFileDialog saveLogFIleDialog = new SaveFileDialog();
                saveLogFIleDialog.Title = Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.Save_the_export;
                DialogResult dr = new DialogResult();
                saveLogFIleDialog.CheckFileExists = false;
                saveLogFIleDialog.DefaultExt = ".txt";
                saveLogFIleDialog.Filter = "txt files (*.txt)|*.txt";
                saveLogFIleDialog.FilterIndex = 1;
                saveLogFIleDialog.RestoreDirectory = true;
                dr = saveLogFIleDialog.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    // Every host has finished, so the log is complete; closing it flushes the
                    // buffer and releases the file for the copy.
                    file.Close();
                    // CopyTo overwrites an existing destination file because its second argument
                    // is true.
                    FileInfo fileinfo = new FileInfo(savefilepath);
                    fileinfo.CopyTo(saveLogFIleDialog.FileName, true);
                }
            }
        }

        private void UpgardeInstallProcess_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Also runs after an export has already closed the writer; a second Close on a
            // StreamWriter does nothing.
            file.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text and layout come from resources; image 0 is the OK status icon and image 1 the
        /// critical one.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpgardeInstallProcess));
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.upgrade_progressBar = new System.Windows.Forms.ProgressBar();
            this.treeViewUpgradeProcess = new Fenvevo.Host.Applications.Commonctrl.ProcessTreeview(this.imageList1);
            this.SuspendLayout();
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "StatusReadyOKSmall16x16.png");
            this.imageList1.Images.SetKeyName(1, "StatusCriticalSmall16x16.png");
            // 
            // upgrade_progressBar
            // 
            resources.ApplyResources(this.upgrade_progressBar, "upgrade_progressBar");
            this.upgrade_progressBar.Name = "upgrade_progressBar";
            this.upgrade_progressBar.Step = 1;
            this.upgrade_progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // treeViewUpgradeProcess
            // 
            resources.ApplyResources(this.treeViewUpgradeProcess, "treeViewUpgradeProcess");
            this.treeViewUpgradeProcess.ImageList = this.imageList1;
            this.treeViewUpgradeProcess.Name = "treeViewUpgradeProcess";
            // 
            // UpgardeInstallProcess
            // 
            this.AcceptButton = this.button2;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeViewUpgradeProcess);
            this.Controls.Add(this.upgrade_progressBar);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpgardeInstallProcess";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.UpgardeInstallProcess_FormClosed);
            this.Load += new System.EventHandler(this.UpgardeInstallProcess_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
