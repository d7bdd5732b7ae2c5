/*
 * Shows the progress of a printer driver upgrade across several hosts and keeps a text log of it.
 * On load it builds a tree with one top-level node per driver and version, holding the hosts that
 * use it, then queues one DVUpgradeThreadClass work item per host on a SmartThreadPool, giving
 * each item the same tree nodes, progress bar and log writer. Each work item reports through
 * CheckThread; when the reports equal the host count, the bar is filled, the buttons are enabled
 * and every host is refreshed. The form closes only through button2, and button1 copies the log to
 * a chosen file.
 */
using System;
using System.Windows.Forms;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Host.Applications.Commonctrl;
using Fenvevo.Host.Applications.HostInfo;
using Amib.Threading;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.QVGUI;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    partial class DVUpgradeProcess : Form
    {
         /// <summary>
         /// Temporary file created by GetTempFileName in the constructor; the log writer writes to
         /// it and button1_Click reads it back.
         /// </summary>
         private string savefilepath;
         /// <summary>
         /// Opened on load and closed when the form closes; every work item is handed this same
         /// writer.
         /// </summary>
         System.IO.StreamWriter file;
         private bool thread_state = true;
         /// <summary>
         /// Count of CheckThread reports received so far, compared with the host count to detect
         /// the end of the run.
         /// </summary>
         int threadcount = 0;
         PrinterUpgradeParam parameters = new PrinterUpgradeParam();
        /// <summary>
        /// SmartThreadPool with a 10000 ms idle timeout, at most 15 worker threads and at least 1;
        /// started in the constructor and shut down on application exit.
        /// </summary>
        SmartThreadPool smartThreadPool = new SmartThreadPool(10000, 15, 1);
        /// <summary>
        /// Set only by button2_Click, letting IFormClosing allow a user close after that button is
        /// pressed.
        /// </summary>
        private bool close = false;

         public DVUpgradeProcess(PrinterUpgradeParam param)
        {
            InitializeComponent();
            parameters = param;
            
            // GetTempFileName also creates the empty file, which the StreamWriter opened on load
            // then overwrites.
            savefilepath = System.IO.Path.GetTempFileName();
            smartThreadPool.Start();
            WindowManager.SetFormIcon(this);
        }
       
        #region Event Handling

        private void buttonBack_Click(object sender, EventArgs e)
        {

        }
        private void buttonNext_Click(object sender, NextClickEventArgs e)
        {

        }

        /// <summary>
        /// These locks are static, so every instance of this form shares them.
        /// </summary>
        private static object threadCount_Lock = new object();
        private static object buttonLock = new object();
        private static object progressLock = new object();
        private delegate void SetButtonText();
        /// <summary>
        /// Runs on the UI thread through Invoke once all hosts have reported; the ok text it puts
        /// on button2 is what button1_Click checks before saving.
        /// </summary>
        private void SetButtonValue()
        {
            lock (buttonLock)
            {
                System.Diagnostics.Debug.WriteLine("Unistallprogressbar.InvokeRequired--uninstall wizard--SetProgressBarValues");
                button2.Text = StringResources.ok;
                label1.Text =StringResources.upgraded;
                button1.Enabled = true;
                button2.Enabled = true;
                treeView_Up_Process.ExpandAll();
            }
        }
        private delegate void SetProgressBarControl();
        /// <summary>
        /// Stops the marquee and fills the bar by switching to a continuous style and setting Value
        /// to the Maximum of 100.
        /// </summary>
        private void SetProgressBarValue()
        {
            
            lock (progressLock)
            {
                DVupgrade_progressBar.MarqueeAnimationSpeed = 0;
                DVupgrade_progressBar.Style = ProgressBarStyle.Continuous;
                DVupgrade_progressBar.Minimum = 0;
                DVupgrade_progressBar.Maximum = 100;
                DVupgrade_progressBar.Value = DVupgrade_progressBar.Maximum;
            }
        }
      
        /// <summary>
        /// Subscribed to each work item's CheckThread. With 3 hosts the third call brings
        /// threadcount to 3, equal to HostPropertyList.Count, and that call does the final UI
        /// updates and host refresh; earlier calls only count.
        /// </summary>
        public void myPrivateEvHandler(Object sender, EventArgs e)
        {
            lock (threadCount_Lock)
            {
                this.threadcount++;
            }
            if (this.threadcount == this.parameters.HostPropertyList.Count)
            {
                // From a pool thread, Invoke runs the update on the UI thread and blocks this
                // worker until it is done.
                if (DVupgrade_progressBar.InvokeRequired)
                {
                    SetProgressBarControl progress_handler = new SetProgressBarControl(SetProgressBarValue);
                    DVupgrade_progressBar.Invoke(progress_handler);
                }
                if (button2.InvokeRequired)
                {
                    SetButtonText b_handler = new SetButtonText(SetButtonValue);
                    button2.Invoke(b_handler);
                }
                // Each host in the parameter list is refreshed through HostInfoManager after the
                // UI updates.
                for (int i = 0; i < this.parameters.HostPropertyList.Count; i++)
                {
                    HostInfoManager.Instance.RefreshHost(parameters.HostPropertyList[i].HostName);
                }
            }
            
        }



    #endregion

        public void myDisableBackBtnEvtHandler(Object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Looks among top-level nodes for the text built as in Load, so DriverName "D" and version
        /// "1.2" match a node "D (1.2)". Uses culture-aware CompareTo and returns -1 when nothing
        /// matches or an exception is caught.
        /// </summary>
        private int GetDriverNodeIndex(string DriverName, string version)
        {
            try
            {
                for (int i = 0; i < treeView_Up_Process.Nodes.Count; i++)
                {
                    string n = DriverName + " (" + version + ")";
                    if (n.CompareTo(treeView_Up_Process.Nodes[i].Text) == 0)
                    {
                        return i;
                    }

                }
                return -1;
            }
            catch (Exception ex)
            {

            }
            return -1;
        }

        /// <summary>
        /// Searches the children of the top-level node at index for HostName; an out-of-range index
        /// throws inside the try and also ends as -1.
        /// </summary>
        private int GetHostNodeIndex(string HostName, int index)
        {
            try
            {
                for (int i = 0; i < treeView_Up_Process.Nodes[index].Nodes.Count; i++)
                {
                    if (HostName.CompareTo(treeView_Up_Process.Nodes[index].Nodes[i].Text) == 0)
                        return i;
                }
                return -1;
            }
            catch (Exception ex)
            {

            }
            return -1;
        }
        

        /// <summary>
        /// The exit hook and the log writer are set up before any work item is queued, since every
        /// item writes through this writer.
        /// </summary>
        private void DVUpgradeProcess_Load(object sender, EventArgs e)
        {
            Application.ApplicationExit += new EventHandler(this.OnApplicationExit);
            
            file = new System.IO.StreamWriter(savefilepath);
            // The save button stays disabled until SetButtonValue enables it at the end of the
            // run.
            button1.Enabled = false;
            // BeginInvoke defers the rest until Load has returned and the window handle exists,
            // which the system menu calls use.
            this.BeginInvoke(new MethodInvoker(() =>
            {
                FormClosing += new FormClosingEventHandler(IFormClosing);
                IntPtr hMenu = PrinterUpgradeControl.GetSystemMenu(this.Handle, false);

                // Get menu item count
                int menuItemCount = PrinterUpgradeControl.GetMenuItemCount(hMenu);

                // Remove the menu item
                PrinterUpgradeControl.RemoveMenu(hMenu, menuItemCount - 1, 0x400);

                // Tree building and queueing share one pass, so an earlier host's work item may
                // start before later hosts are added to the tree.
                for (int j = 0; j < this.parameters.HostPropertyList.Count; j++)//for to initialize each host with their drivers
                {
                    for (int k = 0; k < parameters.HostPropertyList[j].Printer_DriverParam.Count; k++)//get the no.of drivers to be appended
                    {
                        // Index of an existing node for this driver and version, or -1 if none
                        // exists yet.
                        int flag = GetDriverNodeIndex(parameters.HostPropertyList[j].Printer_DriverParam[k].DriverName, parameters.HostPropertyList[j].Printer_DriverParam[k].Driver_Version);

                        if (flag == -1)
                        {


                            // First time this driver and version appears: a new top-level node is
                            // created with this host as its first child.
                            TreeNode driverNode = new TreeNode((parameters.HostPropertyList[j].Printer_DriverParam[k].DriverName + " (" + parameters.HostPropertyList[j].Printer_DriverParam[k].Driver_Version + ")"), 2, 2);
                            treeView_Up_Process.Nodes.Add(driverNode);
                            TreeNode hostNodeName = new TreeNode(parameters.HostPropertyList[j].HostName, 2, 2);
                            driverNode.Nodes.Add(hostNodeName);
                            
                        }
                        else
                        {
                            // Driver node exists; the host is added only if not already under it,
                            // so the same driver and version listed twice for one host gives one
                            // host node.
                            if (GetHostNodeIndex(parameters.HostPropertyList[j].HostName,flag) == -1)
                            {
                                TreeNode hostNodeName = new TreeNode(parameters.HostPropertyList[j].HostName, 2, 2);
                                treeView_Up_Process.Nodes[flag].Nodes.Add(hostNodeName);
                            }
                            
                        }
                    }

                    // Gets the host index j and the whole parameter object along with the shared
                    // tree nodes, progress bar and log writer.
                    DVUpgradeThreadClass DVupgradethread = new DVUpgradeThreadClass(j, parameters, treeView_Up_Process.Nodes, DVupgrade_progressBar, file);
                    // Subscribing before queueing means even a fast work item's report reaches
                    // myPrivateEvHandler.
                    DVupgradethread.CheckThread += myPrivateEvHandler;
                    smartThreadPool.QueueWorkItem(
                           new WorkItemCallback(DVupgradethread.PrinterUpgrade));
                   
                 
                }
            }));
        }
        /// <summary>
        /// Shuts the pool down when the application exits; any exception from Shutdown is
        /// swallowed.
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
        /// Acts only after the run has finished, detected by button2 carrying the ok text set in
        /// SetButtonValue.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (button2.Text== StringResources.ok)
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
                    // Pushes buffered log text into the temporary file before it is read.
                    file.Flush();
                    System.IO.FileInfo f = new System.IO.FileInfo(savefilepath);
                    byte[] data;
                    // ReadWrite sharing is needed because the log writer still holds the file
                    // open.
                    using (System.IO.FileStream src = f.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                    {
                        data = new byte[src.Length];
                        int read = 0;
                        // Read can return fewer bytes than asked, so it loops until the buffer is
                        // full or Read returns 0.
                        while (read < data.Length)
                        {
                            int n = src.Read(data, read, data.Length - read);
                            if (n == 0)
                                break;
                            read += n;
                        }
                    }
                    // Writes the copy in one call, replacing any file already at the chosen path.
                    System.IO.File.WriteAllBytes(saveFileDialog1.FileName, data);
                }
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Set before Close so IFormClosing does not cancel this close.
            close = true;
            this.Close();
        }
        /// <summary>
        /// Cancels user-initiated closes, such as the title bar button, until close is set; closes
        /// for other reasons are not blocked.
        /// </summary>
        private void IFormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && !close)
            {

                e.Cancel = true;//closeevent is stopped
            }
        }

        /// <summary>
        /// The log writer is closed only here; it is flushed before the log is saved.
        /// </summary>
        private void DVUpgradeProcess_FormClosed(object sender, FormClosedEventArgs e)
        {
            
            // Close flushes any remaining buffered text before the temporary file is released.
            file.Close();
        
        }
        
    }
}
