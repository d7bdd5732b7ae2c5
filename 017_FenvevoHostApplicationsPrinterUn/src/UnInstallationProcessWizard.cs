using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Utility;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using System.IO;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    /// <summary>
    /// Creates the UI control for the progress of driver deletion and displays the status of driver deletion
    /// </summary>
    internal partial class UnInstallationProcessWizard : Form
    {
        private const int MF_BYPOSITION = 0x400;

        public bool thread_state = true;        
        public int threadcount = 0;
        public Thread[] print_thread = new Thread[2];
       
        /// <summary>
        /// Same pool settings as the device view: 10000 ms idle timeout, up to 15 workers, one kept
        /// alive.
        /// </summary>
        Amib.Threading.SmartThreadPool smartThreadPool = new Amib.Threading.SmartThreadPool(10000, 15, 1);
        UnInstallationParam parameters = new UnInstallationParam();
        delegate void SetProgressBarControl();
        delegate void SetButtonText();
        bool close = false;
        /// <summary>
        /// The locks are static, so every open instance of this form shares them.
        /// </summary>
        static object threadCount_Lock = new object();        
        static object progressLock = new object();        
        static object enableLock = new object();
        static object buttonLock = new object();
       
        /// <summary>
        /// Initializes the form, creates the export file and starts the thread pool.
        /// </summary>
        /// <param name="param"></param>
        public UnInstallationProcessWizard(UnInstallationParam param)
        {
            InitializeComponent();
            parameters = param;
            // Marquee speed is in milliseconds per animation update. SetProgressBarValue sets it
            // to 0 to stop the animation when all hosts are done.
            progressBar.MarqueeAnimationSpeed = 100;

            // GetTempFileName creates an empty file at once. Each work item receives the path for
            // its log, and button1 copies the file out.
            savefilepath = Path.GetTempFileName();// added for export
            // The pool must be running before Load queues one work item per host.
            smartThreadPool.Start();
            
            WindowManager.SetFormIcon(this);

        }

        /// <summary>
        /// Unused handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonBack_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unused handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonNext_Click(object sender, NextClickEventArgs e)
        {
        }

        private void SetButtonValue()
        {
            lock (buttonLock)
            {
                Debug.WriteLine("Unistallprogressbar.InvokeRequired--uninstall wizard--SetProgressBarValues");
                // button1_Click compares button2's text with StringResources.ok, so setting it
                // here is what enables the export.
                this.button2.Text = StringResources.ok;
                this.label1.Text = StringResources.deleted;
                button1.Enabled = true;
                button2.Enabled = true;                
            }
        }

        /// <summary>
        /// Sets the progress bar to complete after the uninstallation process has finished in all the selected Hosts
        /// </summary>
        private void SetProgressBarValue()
        {
            lock (progressLock)
            {
                Debug.WriteLine("Unistallprogressbar.InvokeRequired--uninstall wizard--SetProgressBarValues");
                // A marquee bar ignores Value. Switching to Continuous with Value at Maximum shows
                // a full bar.
                progressBar.MarqueeAnimationSpeed = 0;
                progressBar.Style = ProgressBarStyle.Continuous;                
                progressBar.Minimum = 0;
                progressBar.Maximum = 100;
                progressBar.Value = progressBar.Maximum;               	
            }
        }

       
       

        /// <summary>
        /// Counts the finished uninstallation threads; when all are done, completes the UI and refreshes the Hosts
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        
        public void myPrivateEvHandler(object sender, EventArgs e)
        {
            // Raised through CheckThread once per host when its work item ends, possibly from
            // several pool threads, hence the lock.
            lock (threadCount_Lock)
            {
                threadcount++;
                string[] name = {"myPrivateEvHandler",threadcount.ToString(), "----counter value----",
                threadcount.ToString(), "--thread name---"}; 
                System.Diagnostics.Debug.WriteLine(string.Concat(name));
            }
            // One work item is queued per host, so the count reaching the host count means every
            // removal has reported.
            if (threadcount == parameters.HostPropertyList.Count)
            {
                //Refresh Host in Host View
                if (this.progressBar.InvokeRequired == true)
                {
                    SetProgressBarControl objUpdateProgDelegate = new SetProgressBarControl(this.SetProgressBarValue);
                    // When called off the UI thread, Invoke blocks until the UI thread has applied
                    // the update.
                    progressBar.Invoke(objUpdateProgDelegate);
                }
                if (this.button2.InvokeRequired == true)
                {
                    SetButtonText objlabDelegate2 = new SetButtonText(this.SetButtonValue);
                    button2.Invoke(objlabDelegate2);
                }
                // Each host is refreshed on the calling thread, after all removals have reported.
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                    Fenvevo.Host.Applications.HostInfo.HostInfoManager.Instance.RefreshHost(parameters.HostPropertyList[i].HostName);
            }
        }

        /// <summary>
        /// Reads the Host and Driver per host information from the List, prepares the data for TreeView and Triggers the event to start the Uninstallation process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UnInstallationProcessWizard_Load(object sender, EventArgs e)
        {
            Application.ApplicationExit += new EventHandler (this.OnApplicationExit);
            // BeginInvoke posts the setup to the message queue, so it runs after Load returns.
            this.BeginInvoke(new MethodInvoker(() =>
            {
                button1.Enabled = false;
                // From here a user close is cancelled until button2 sets close.
                this.FormClosing += IFormClosing;
                IntPtr systemMenuHandle = BaseHostUnInstallControl.GetSystemMenu(this.Handle, false);
                int menuItemCount = BaseHostUnInstallControl.GetMenuItemCount(systemMenuHandle);
                // Assigning image list to Tree View of custom driver installation wizard
                treeViewProcess.ImageList = imageList1;

                treeViewProcess.LineColor = SystemColors.GrayText;
                treeViewProcess.DrawMode = TreeViewDrawMode.OwnerDrawAll;
                treeViewProcess.DrawNode += new DrawTreeNodeEventHandler(treeViewProcess_DrawNode);
                treeViewProcess.AfterCollapse += new TreeViewEventHandler(treeViewProcess_AfterCollapse);
                // Removes the last system-menu entry by position, using the item count read before
                // the tree setup.
                BaseHostUnInstallControl.RemoveMenu(systemMenuHandle, menuItemCount - 1, MF_BYPOSITION);                
                
                
                // This view groups by host: one top-level node per host name with its drivers
                // beneath, plus a separate node for additional drivers.
                for (int i = 0; i < this.parameters.HostPropertyList.Count; i++)
                {
                    //Prepare the Tree node
                    TreeNode HostNode = null;
                    // A repeated host name reuses the first matching node, and each host is handed
                    // the subtree of its own HostNode below.
                    for (int j = 0; j < treeViewProcess.Nodes.Count; j++)
                    {
                        if (treeViewProcess.Nodes[j].Text == this.parameters.HostPropertyList[i].HostName)
                        {
                            HostNode = treeViewProcess.Nodes[j];
                            break;
                        }
                    }
                    if (HostNode == null)
                    {
                        // Image index 2 lies past the two named images. DrawNode draws a dotted
                        // connector for nodes whose ImageIndex is at or past the image count.
                        HostNode = new TreeNode(this.parameters.HostPropertyList[i].HostName, 2, 2);
                        this.treeViewProcess.Nodes.Add(HostNode);
                    }
                    for (int k = 0; k < this.parameters.HostPropertyList[i].PrinterDriverProperties.Count; k++)
                    {
                        TreeNode Driver = new TreeNode(this.parameters.HostPropertyList[i].PrinterDriverProperties[k].DriverName, 2, 2);
                        HostNode.Nodes.Add(Driver);
                    }
                    TreeNode addl_driver_name = null;
                    for (int l = 0; l < this.parameters.HostPropertyList[i].AdditionalDriverNames.Count; l++)
                    {
                        // The additional-driver node is created on the first name only, so a host
                        // with no additional drivers gets no such node.
                        if (addl_driver_name == null)
                        {
                            addl_driver_name = new TreeNode(StringResources.addl_driver, 2, 2);
                            HostNode.Nodes.Add(addl_driver_name);
                        }
                        else
                        {
                            for (int j = 0; j < this.treeViewProcess.Nodes.Count; j++)
                            {
                                if (treeViewProcess.Nodes[j].Text == StringResources.addl_driver)
                                    addl_driver_name = treeViewProcess.Nodes[j];
                            }
                        }
                        TreeNode Driver = new TreeNode(this.parameters.HostPropertyList[i].AdditionalDriverNames[l], 2, 2);
                        addl_driver_name.Nodes.Add(Driver);
                        
                    }

                    //Create the UnInstallation wizard object and Assign the event and Trigger the Uninstallation process
                    HVUnInstallThreadClass objthreadEventArg = new HVUnInstallThreadClass(i, this.parameters, HostNode.Nodes, progressBar, savefilepath);
                    objthreadEventArg.CheckThread += new EventHandler(myPrivateEvHandler);

                    // One work item per host, with up to 15 running at once. myPrivateEvHandler
                    // counts their completions.
                    smartThreadPool.QueueWorkItem(new Amib.Threading.WorkItemCallback(objthreadEventArg.PrinterUnInstall));
                    Debug.WriteLine("before start threadcount--" + i.ToString());

                }
            }));
       }

        /// <summary>
        /// Shuts down the thread pool when the application exits
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnApplicationExit(object sender, EventArgs e)
        {

            try
            {
                this.smartThreadPool.Shutdown();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shuts down the thread pool when a node of the Tree view is collapsed after all uninstallations have finished.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewProcess_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (threadcount == parameters.HostPropertyList.Count)
                    smartThreadPool.Shutdown();
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Draws the dotted tree lines for nodes without an image.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewProcess_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
                e.DrawDefault = true;

                if (treeViewProcess.ShowLines && (imageList1 != null))
                {
                    if (e.Node.ImageIndex >= imageList1.Images.Count)
                    {
                       
                        int imageWidth = imageList1.ImageSize.Width;
                        int imageHeight = imageList1.ImageSize.Height;
                        // With a 16-pixel image and Bounds.Left 40, leftPos = 40 - 3 - 8 = 29. The
                        // dash spans 21 to 37 at the row's middle (Top 20, Bottom 36 gives 28). An
                        // expanded node also gets a stub down to 36.
                        int leftPos = e.Node.Bounds.Left - 3 - imageWidth / 2;
                        int pixelsDown = (e.Node.Bounds.Top + e.Node.Bounds.Bottom) / 2;

                        using (Pen nodeLinePen = new Pen(treeViewProcess.LineColor, 1.0f))
                        {
                            nodeLinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                            e.Graphics.DrawLine(nodeLinePen,
                               leftPos - imageWidth / 2, pixelsDown,
                               leftPos + imageWidth / 2, pixelsDown);

                            if (!treeViewProcess.CheckBoxes && e.Node.IsExpanded)
                            {
                                e.Graphics.DrawLine(nodeLinePen, leftPos, pixelsDown, leftPos, pixelsDown + imageWidth / 2);
                            }

                        }
                        
                        
                    }
                }

        }

        private void treeViewProcess_Enter(object sender, EventArgs e)
        {

        }

        private void button2_Click(object sender, EventArgs e)
        {
            close = true;
            this.Close();
            return;
            
        }

        private void IFormClosing(object sender, FormClosingEventArgs e)
        {
            // Only user-initiated closes are cancelled, and only until button2 sets close.
            if (e.CloseReason == CloseReason.UserClosing && !this.close)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Exports the uninstallation log to a file chosen by the user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Export is offered only after completion, which SetButtonValue signals through
            // button2's text.
            if (button2.Text == StringResources.ok)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = StringResources.Save_the_export;
                DialogResult result1 = DialogResult.None;
                saveFileDialog.CheckFileExists = false;                
                // DefaultExt appends .txt when the user types a name without an extension.
                saveFileDialog.DefaultExt = ".txt";
                saveFileDialog.Filter = "txt files (*.txt)|*.txt";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = true;
                result1 = saveFileDialog.ShowDialog();
                if (result1 == DialogResult.OK)
                {
                    FileInfo f = new FileInfo(savefilepath);
                    // Overwrite is true, so a file chosen in the dialog is replaced by the log.
                    f.CopyTo(saveFileDialog.FileName, true);
                }
            }

        }
        private void UnInstallationProcessWizard_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Close();
        }


    }
    /// <summary>
    /// Event args class creation for event to get the Success for uninstallation process after completion
    /// </summary>
    public class BoolEventArgs : System.EventArgs
    {
        private bool trigger;

        public BoolEventArgs(bool trigger)
        {
            this.trigger = trigger;
        }


        public bool Trigger
        {
            get
            {
                return this.trigger;
            }
            set
            {
                this.trigger = value;
            }
        }

    }

}
