/*
 * Shows the progress of a printer driver upgrade grouped by print queue, and keeps a text log of
 * it. On load it builds a three-level tree of queue, then driver with version, then host, and
 * queues one QVUpgradeThreadClass work item per host on a SmartThreadPool, handing each item the
 * same tree nodes, progress bar and log writer. Each work item reports through CheckThread; once
 * the reports match the host count, the bar is filled, the buttons are enabled and every host is
 * refreshed. The form closes only through button2, and button1 copies the log to a file the user
 * chooses.
 */
using System;
using System.Windows.Forms;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Host.Applications.Commonctrl;
using Fenvevo.Host.Applications.HostInfo;
using Amib.Threading;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;



namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.QVGUI
{
    partial class QVUpgradeProcess : Form
    {
        /// <summary>
        /// Temporary file made by GetTempFileName in the constructor; the log writer writes here
        /// and button1_Click copies it out.
        /// </summary>
        private string savefilepath;
        /// <summary>
        /// Opened on load, shared with every work item, and closed only in
        /// QVUpgradeProcess_FormClosed.
        /// </summary>
        System.IO.StreamWriter file;
        private bool thread_state = true;
        /// <summary>
        /// Number of CheckThread reports so far; reaching the host count marks the end of the run.
        /// </summary>
        int threadcount = 0;
        PrinterUpgradeParam parameters = new PrinterUpgradeParam();
        /// <summary>
        /// SmartThreadPool with a 10000 ms idle timeout, at most 15 worker threads and at least 1;
        /// started in the constructor, shut down on application exit.
        /// </summary>
        SmartThreadPool smartThreadPool = new SmartThreadPool(10000, 15, 1);
        /// <summary>
        /// Turned on only by button2_Click so that IFormClosing stops cancelling user closes.
        /// </summary>
        private bool close = false;
        public QVUpgradeProcess(PrinterUpgradeParam param)
        {
            InitializeComponent();
            parameters = param;
            // GetTempFileName creates the empty file as well; the StreamWriter opened on load
            // writes over it.
            savefilepath = System.IO.Path.GetTempFileName();
            smartThreadPool.Start();
            WindowManager.SetFormIcon(this);
        }
        #region Event Handling

        /// <summary>
        /// Invoked on the UI thread at the end of the run; the ok text it sets on button2 is the
        /// condition button1_Click tests before saving.
        /// </summary>
        private void SetButtonValue()
        {
            lock (buttonLock)
            {
                System.Diagnostics.Debug.WriteLine("Upgradeprogressbar.InvokeRequired--uninstall wizard--SetProgressBarValues");
                button2.Text = StringResources.ok;
                label1.Text = StringResources.upgraded;
                button1.Enabled = true;
                button2.Enabled = true;
                treeView_qv_upgrade.ExpandAll();
            }
        }
        private delegate void SetProgressBarControl();
        /// <summary>
        /// Ends the marquee animation and shows a full continuous bar, Value set to the Maximum of
        /// 100.
        /// </summary>
        private void SetProgressBarValue()
        {
            lock (progressLock)
            {
                qvupgrade_progressBar.MarqueeAnimationSpeed = 0;
                qvupgrade_progressBar.Style = ProgressBarStyle.Continuous;
                qvupgrade_progressBar.Minimum = 0;
                qvupgrade_progressBar.Maximum = 100;
                qvupgrade_progressBar.Value = qvupgrade_progressBar.Maximum;
            }
        }

        /// <summary>
        /// Static, so all instances of this form share these lock objects.
        /// </summary>
        private static object threadCount_Lock = new object();
        private static object buttonLock = new object();
        private static object progressLock = new object();
        private delegate void SetButtonText();

        /// <summary>
        /// Handler for each work item's CheckThread. With 2 hosts the first call only raises
        /// threadcount to 1; the second raises it to 2, equal to HostPropertyList.Count, and only
        /// then are the UI updates and host refreshes done.
        /// </summary>
        public void myPrivateEvHandler(Object sender, EventArgs e)
        {
            lock (threadCount_Lock)
            {
                this.threadcount++;
            }
            if (this.threadcount == this.parameters.HostPropertyList.Count)
            {
                // From a pool thread, Invoke runs the update on the UI thread and waits for it to
                // finish.
                if (qvupgrade_progressBar.InvokeRequired)
                {
                    SetProgressBarControl progress_handler = new SetProgressBarControl(SetProgressBarValue);
                    qvupgrade_progressBar.Invoke(progress_handler);
                }
                if (button2.InvokeRequired)
                {
                    SetButtonText b_handler = new SetButtonText(SetButtonValue);
                    button2.Invoke(b_handler);
                }
                // Every host in the parameter list is refreshed through HostInfoManager once the
                // UI is updated.
                for (int i = 0; i < this.parameters.HostPropertyList.Count; i++)
                {
                    HostInfoManager.Instance.RefreshHost(parameters.HostPropertyList[i].HostName);
                }
            }
            
        }
        #endregion
        /// <summary>
        /// Method to Get the Queue node in the tree
        /// </summary>
        /// <param name="QueueName"></param>
        /// <returns></returns>
        private int GetQueueNode(string QueueName)
        {
            // Only top-level nodes are searched, comparing their text to QueueName with
            // culture-aware CompareTo.
            for (int i = 0; i < treeView_qv_upgrade.Nodes.Count; i++)
            {
                if (treeView_qv_upgrade.Nodes[i].Text.CompareTo(QueueName) == 0)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Searches the children of queue node index for the text DriverName plus version in
        /// brackets, so "D" and "1.2" match "D (1.2)". Returns -1 on no match, and also when an
        /// out-of-range index throws inside the try.
        /// </summary>
        private int GetDriverNode(string DriverName, int index,string version)
        {
            try
            {
                for (int i = 0; i < treeView_qv_upgrade.Nodes[index].Nodes.Count; i++)
                {
                    string n = DriverName+" ("+version+")";
                    if (n.CompareTo(treeView_qv_upgrade.Nodes[index].Nodes[i].Text) == 0)
                        return i;
                }
                return -1;
            }
            catch (Exception ex)
            {

            }
            return -1;
        }
       
        private void QVUpgradeProcess_Load(object sender, EventArgs e)
        {
            // The exit hook and the log writer are in place before any work item is queued,
            // because every item writes through this writer.
            Application.ApplicationExit += new EventHandler(this.OnApplicationExit);
            file = new System.IO.StreamWriter(savefilepath);
            // Save stays disabled until SetButtonValue enables it when all hosts have reported.
            button1.Enabled = false;
            // BeginInvoke runs this block after Load returns, once the window handle the system
            // menu calls use exists.
            this.BeginInvoke(new MethodInvoker(() =>
            {
                FormClosing += new FormClosingEventHandler(IFormClosing);
                //For removing system close menu
                IntPtr hMenu = PrinterUpgradeControl.GetSystemMenu(this.Handle, false);

                // Get menu item count
                int menuItemCount = PrinterUpgradeControl.GetMenuItemCount(hMenu);

                // Remove the menu item
                PrinterUpgradeControl.RemoveMenu(hMenu, menuItemCount - 1, 0x400);

                // Tree building and queueing happen in one pass, so a host's work item can start
                // before later hosts are in the tree.
                for (int j = 0; j < this.parameters.HostPropertyList.Count; j++)//for to initialize each host with their driver and no.queues
                {
                    for (int k = 0; k < parameters.HostPropertyList[j].Printer_DriverParam.Count; k++)//get the no.of drivers to be appended
                    {
                        for (int l = 0; l < parameters.HostPropertyList[j].Printer_DriverParam[k].QueueList.Count; l++)//get the no.of queues to be appended
                        {
                            // Index of an existing top-level node for this queue, or -1 when there
                            // is none.
                            int queue_flag = GetQueueNode(parameters.hostPropertyList[j].Printer_DriverParam[k].QueueList[l]);
                            if (queue_flag == -1)
                            {

                                // New queue: it gets a new driver node, which gets this host as
                                // its first child.
                                TreeNode queueNodeName = new TreeNode(parameters.HostPropertyList[j].Printer_DriverParam[k].QueueList[l], 2, 2);
                                treeView_qv_upgrade.Nodes.Add(queueNodeName);
                                TreeNode driverNodeName = new TreeNode((parameters.HostPropertyList[j].Printer_DriverParam[k].DriverName + " (" + (parameters.HostPropertyList[j].Printer_DriverParam[k].Driver_Version) + ")"), 2, 2);
                                queueNodeName.Nodes.Add(driverNodeName);
                                TreeNode hostNodeName = new TreeNode(parameters.hostPropertyList[j].HostName, 2, 2);
                                driverNodeName.Nodes.Add(hostNodeName);
                            }
                            else
                            {
                                // Queue exists; look for this driver and version under it.
                                int driver_flag = GetDriverNode(parameters.hostPropertyList[j].Printer_DriverParam[k].DriverName, queue_flag, parameters.HostPropertyList[j].Printer_DriverParam[k].Driver_Version);
                                if (driver_flag == -1)
                                {
                                                // Driver and version are new under this queue: a
                                                // driver node is added with this host under it.
                                                TreeNode driverNodeName = new TreeNode((parameters.HostPropertyList[j].Printer_DriverParam[k].DriverName + " (" + (parameters.HostPropertyList[j].Printer_DriverParam[k].Driver_Version) + ")"), 2, 2);
                                    treeView_qv_upgrade.Nodes[queue_flag].Nodes.Add(driverNodeName);
                                    TreeNode hostNodeName = new TreeNode(parameters.hostPropertyList[j].HostName, 2, 2);
                                    driverNodeName.Nodes.Add(hostNodeName);
                                }
                                else
                                {
                                    // Queue and driver both exist, so the host is appended under
                                    // them without checking for an existing host node.
                                    TreeNode hostNodeName = new TreeNode(parameters.hostPropertyList[j].HostName, 2, 2);
                                    treeView_qv_upgrade.Nodes[queue_flag].Nodes[driver_flag].Nodes.Add(hostNodeName);
                                }
                            }
                        }
                        
                        // Expands the whole tree after each driver's queues are added.
                        treeView_qv_upgrade.ExpandAll();
                    }
                        
                    

                    // Receives the host index j and the full parameter object together with the
                    // shared tree nodes, progress bar and log writer.
                    QVUpgradeThreadClass QVUpgradethread = new QVUpgradeThreadClass(j, parameters, treeView_qv_upgrade.Nodes, qvupgrade_progressBar, file);
                    // Subscribed before queueing so even a quickly finishing item's report is
                    // handled.
                    QVUpgradethread.CheckThread += myPrivateEvHandler;
                    smartThreadPool.QueueWorkItem(
                           new WorkItemCallback(QVUpgradethread.PrinterUpgrade));
                  
                }
            }));
        }
        /// <summary>
        /// Stops the pool when the application exits; exceptions from Shutdown are swallowed.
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
       
        

        private void button2_Click(object sender, EventArgs e)
        {
            // The flag is set first so IFormClosing lets this close proceed.
            close = true;
            this.Close();
        }
        /// <summary>
        /// Cancels user-initiated closes, including the title bar button, until close is set; other
        /// close reasons pass through.
        /// </summary>
        private void IFormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && !close)
            {

                e.Cancel = true;//closeevent is stopped
            }
        }

        /// <summary>
        /// Does nothing until the run has ended, as shown by button2 carrying the ok text from
        /// SetButtonValue.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (button2.Text == StringResources.ok)
            {
                var saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog1.Title = StringResources.Save_the_export;

                System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.DialogResult.None;
                saveFileDialog1.CheckFileExists = false;
                saveFileDialog1.DefaultExt = ".txt";
                saveFileDialog1.Filter = "txt files (*.txt)|*.txt";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.RestoreDirectory = true;
                dialogResult = saveFileDialog1.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    // Flushing first makes the temporary file contain all log text written so far.
                    file.Flush();
                    System.IO.FileInfo f = new System.IO.FileInfo(savefilepath);
                    // The source is shared ReadWrite because the log writer still has it open;
                    // FileMode.Create replaces any file at the chosen path.
                    using (System.IO.FileStream src = f.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                    using (System.IO.FileStream dst = new System.IO.FileStream(saveFileDialog1.FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                    {
                        // Streams the log across without loading it all into memory.
                        src.CopyTo(dst);
                    }
                }
            }
        }

        private void QVUpgradeProcess_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Close flushes remaining buffered text and releases the temporary file.
            file.Close();
        }
        
    }
}
