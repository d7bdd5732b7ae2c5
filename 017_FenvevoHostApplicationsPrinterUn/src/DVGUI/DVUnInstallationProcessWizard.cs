/*
 * Runs and displays a printer driver uninstall across a list of hosts, with the tree grouped by
 * driver name. On load, the form builds one top-level node per driver with its hosts beneath, then
 * queues one DVUnInstallThreadClass work item per host on a shared thread pool. Each work item
 * gets the tree nodes, the progress bar and a temporary export file path, and raises CheckThread
 * when it finishes. myPrivateEvHandler counts these signals. When the count reaches the host
 * count, it completes the progress bar and buttons on the UI thread and refreshes every host. The
 * user can close the dialog only with button2, and can export the temp file with button1 after
 * completion.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Utility;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;
using System.IO;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard.DVGUI
{
    internal partial class DVUnInstallationProcessWizard : Form
    {
        /// <summary>
        /// Win32 flag telling RemoveMenu that its second argument is a zero-based position rather
        /// than a command ID.
        /// </summary>
        private const int MF_BYPOSITION = 0x400;

        delegate void SetProgressBarControl();
        delegate void SetButtonText();
        /// <summary>
        /// SmartThreadPool arguments are an idle timeout of 10000 ms, at most 15 worker threads and
        /// at least 1. Each host's uninstall becomes one work item here.
        /// </summary>
        Amib.Threading.SmartThreadPool smartThreadPool = new Amib.Threading.SmartThreadPool(10000, 15, 1);
        UnInstallationParam parameters = new UnInstallationParam();
        /// <summary>
        /// Set only by button2_Click. IFormClosing uses it to let a user-initiated close through.
        /// </summary>
        bool close = false;
        /// <summary>
        /// These locks are static, so they are shared by every instance of this form, not just this
        /// one.
        /// </summary>
        static object threadCount_Lock = new object();
        static object progressLock = new object();
        static object buttonLock = new object();
       
        /// <summary>
        /// Initializes the form, creates the export file and starts the thread pool.
        /// </summary>
        /// <param name="param"></param>
        public DVUnInstallationProcessWizard(UnInstallationParam param)
        {
            InitializeComponent();
            this.parameters = param;
            // GetTempFileName creates an empty file and returns its path. Every host's worker gets
            // this same path, and button1_Click later copies the file out.
            this.savefilepath = Path.GetTempFileName();// added for export
            // The pool is started before Load queues any work, so queued items begin as soon as
            // they are added.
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

        /// <summary>
        /// Sets the progress bar to complete after the uninstallation process has finished in all the selected Hosts
        /// </summary>
        private void SetProgressBarValue()
        {
            // Stops the marquee and switches to a continuous bar filled to its maximum, so the bar
            // shows 100 of 100 when everything is done.
            lock (progressLock)
            {
                Debug.WriteLine("Unistallprogressbar.InvokeRequired--uninstall wizard--SetProgressBarValues");             
                progressBar_dv.MarqueeAnimationSpeed = 0;
                progressBar_dv.Style = ProgressBarStyle.Continuous;                
                progressBar_dv.Minimum = 0;
                progressBar_dv.Maximum = 100;
                progressBar_dv.Value = progressBar_dv.Maximum;               	
            }
        }

        /// <summary>
        /// Marks the run as finished. button1_Click compares button2's text with
        /// StringResources.ok, so setting it here is what makes export possible.
        /// </summary>
        private void SetButtonValue()
        {
            lock (buttonLock)
            {
                Debug.WriteLine("Unistallprogressbar.InvokeRequired--uninstall wizard--SetProgressBarValues");
                this.button2.Text = StringResources.ok;
                this.label1.Text = StringResources.deleted;
                button1.Enabled = true;
                button2.Enabled = true;
            }
        }
        /// <summary>
        /// Counts the finished uninstallation threads; when all are done, completes the UI and refreshes the Hosts
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void myPrivateEvHandler(object sender, EventArgs e)
        {
            // Called once per host from worker threads, so the increment is serialized under a
            // lock shared with every other completion call.
            lock (threadCount_Lock)
            {
                threadcount++;                
            }
            // Example: with three hosts, the third completion signal makes threadcount 3 and
            // completion runs once.
            if (threadcount == (parameters.HostPropertyList.Count))
            {
                // The handler runs on a worker thread, so the control updates are marshalled to
                // the UI thread through Invoke.
                if (this.progressBar_dv.InvokeRequired == true)
                {
                    SetProgressBarControl objUpdateProgDelegate = new SetProgressBarControl(this.SetProgressBarValue);
                    progressBar_dv.Invoke(objUpdateProgDelegate);
                }
                if (this.button2.InvokeRequired == true)
                {
                    SetButtonText objlabDelegate2 = new SetButtonText(this.SetButtonValue);
                    button2.Invoke(objlabDelegate2);
                }
                // After the UI is updated, every host in the list is refreshed in HostInfoManager
                // so other views see the removed drivers.
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                    Fenvevo.Host.Applications.HostInfo.HostInfoManager.Instance.RefreshHost(parameters.HostPropertyList[i].HostName);
            }
        }

        /// <summary>
        /// Reads the Host and Driver per host information from the List, prepares the data for TreeView and Triggers the event to start the Uninstallation process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DVUnInstallationProcessWizard_Load(object sender, EventArgs e)
        {
            // OnApplicationExit is subscribed here so the thread pool is shut down if the
            // application exits while this form exists.
            Application.ApplicationExit += new EventHandler(this.OnApplicationExit);

                // BeginInvoke defers the setup to a later message on the UI thread, after Load
                // returns, when the window handle used below exists.
                this.BeginInvoke(new MethodInvoker(()=>{
                this.FormClosing += IFormClosing;
                button1.Enabled = false;

                // Takes the window's system menu and removes its last entry by position.
                IntPtr systemMenuHandle = BaseHostUnInstallControl.GetSystemMenu(this.Handle, false);
                int menuItemCount = BaseHostUnInstallControl.GetMenuItemCount(systemMenuHandle);
                BaseHostUnInstallControl.RemoveMenu(systemMenuHandle, menuItemCount - 1, MF_BYPOSITION);

                // Assigning image list to Tree View of custom driver installation wizard
                treeViewUnInstallProcess.ImageList = imageList1;
                treeViewUnInstallProcess.DrawMode = TreeViewDrawMode.OwnerDrawAll;
                treeViewUnInstallProcess.LineColor = SystemColors.GrayText;
                treeViewUnInstallProcess.DrawNode += new DrawTreeNodeEventHandler(treeViewUnInstallProcess_DrawNode);
                treeViewUnInstallProcess.AfterCollapse += new TreeViewEventHandler(treeViewUnInstallProcess_AfterCollapse);

                // Outer loop per host and inner loop per driver of that host. A host with no
                // drivers adds no nodes but still queues a work item, so it still counts toward
                // completion.
                for (int hostcount = 0; hostcount < this.parameters.HostPropertyList.Count; hostcount++)
                {
                    for (int displaycount = 0; displaycount < this.parameters.HostPropertyList[hostcount].PrinterDriverProperties.Count; displaycount++)
                    {
                        TreeNode HostDriverNode = null;
                        // Looks for an existing top-level node with the same driver name, so hosts
                        // sharing a driver end up under one node.
                        for (int i = 0; i < treeViewUnInstallProcess.Nodes.Count; i++)
                        {
                            if (treeViewUnInstallProcess.Nodes[i].Text == this.parameters.HostPropertyList[hostcount].PrinterDriverProperties[displaycount].DriverName)
                            {
                                HostDriverNode = treeViewUnInstallProcess.Nodes[i];
                            }
                        }
                        if (HostDriverNode == null)
                        {
                            // Image index 2 is used for new nodes. The draw and collapse handlers
                            // treat any index at or past the image list's count as having no
                            // image.
                            HostDriverNode = new TreeNode(this.parameters.HostPropertyList[hostcount].PrinterDriverProperties[displaycount].DriverName, 2, 2);
                            this.treeViewUnInstallProcess.Nodes.Add(HostDriverNode);
                        }
                        TreeNode HostNode = new TreeNode(this.parameters.HostPropertyList[hostcount].HostName, 2, 2);
                        HostDriverNode.Nodes.Add(HostNode);
                    }
                    // Each worker gets the whole top-level node collection, not a per-host
                    // subtree, together with its host index and the shared export path.
                    DVUnInstallThreadClass objthreadEventArg = new DVUnInstallThreadClass(this.parameters, hostcount, this.treeViewUnInstallProcess.Nodes, progressBar_dv,savefilepath);
                    // The completion handler is attached before the item is queued, so a
                    // fast-finishing item cannot raise CheckThread before anyone is listening.
                    objthreadEventArg.CheckThread += new System.EventHandler(this.myPrivateEvHandler);

                    smartThreadPool.QueueWorkItem(new Amib.Threading.WorkItemCallback(objthreadEventArg.PrinterUnInstall));
                }
            }));
        }

        /// <summary>
        /// Handles the collapse event of the Tree view to re-draw the collapsed node.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewUnInstallProcess_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Only nodes without a valid image are invalidated, so their dotted lines are
                // redrawn. Exceptions are swallowed so a repaint problem does not surface to the
                // user.
                if ((!treeViewUnInstallProcess.CheckBoxes) && (imageList1 != null))
                {
                    if (e.Node.ImageIndex >= imageList1.Images.Count)
                    {
                        treeViewUnInstallProcess.Invalidate(e.Node.Bounds);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Draws the dotted tree lines for nodes without an image.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewUnInstallProcess_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            try
            {
                e.DrawDefault = true;

                if (treeViewUnInstallProcess.ShowLines && (imageList1 != null))
                {
                    if (e.Node.ImageIndex >= imageList1.Images.Count)
                    {
                        int imageWidth = imageList1.ImageSize.Width;
                        // Example: with a 16-pixel image width and bounds Left 40, Top 20, Bottom
                        // 36, leftPos is 40-3-8 = 29 and pixelsDown is 28. The horizontal line
                        // then runs from x 21 to 37 at y 28.
                        int leftPos = e.Node.Bounds.Left - 3 - imageWidth / 2;
                        int pixelsDown = (e.Node.Bounds.Top + e.Node.Bounds.Bottom) / 2;

                        using (Pen nodeLinePen = new Pen(treeViewUnInstallProcess.LineColor, 1.0f))
                        {
                            nodeLinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                            e.Graphics.DrawLine(nodeLinePen,
                               leftPos - imageWidth / 2, pixelsDown,
                               leftPos + imageWidth / 2, pixelsDown);

                            // The short vertical line down toward the children is drawn only for
                            // expanded nodes. In the example it runs from y 28 to 36 at x 29.
                            if (!treeViewUnInstallProcess.CheckBoxes && e.Node.IsExpanded)
                            {
                                e.Graphics.DrawLine(nodeLinePen, leftPos, pixelsDown, leftPos, pixelsDown + imageWidth / 2);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Shuts down the thread pool when the application exits
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnApplicationExit(object sender, EventArgs e)
        {
          
                // Exceptions from shutting down the pool are ignored, so application exit
                // continues.
                try
                {
                    this.smartThreadPool.Shutdown();
                }
                catch (Exception) { }
        }

        /// <summary>
        /// Exports the uninstallation log to a file chosen by the user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Export is allowed only after SetButtonValue has set button2's text to the ok string,
            // which means every host has finished.
            if (button2.Text == StringResources.ok)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = StringResources.Save_the_export;
                DialogResult result1 = DialogResult.None;
                saveFileDialog.CheckFileExists = false;                
                saveFileDialog.Filter = "txt files (*.txt)|*.txt";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = true;
                result1 = saveFileDialog.ShowDialog();
                if (result1 == DialogResult.OK)
                {
                    // The temp log is copied to the chosen file, replacing any existing file of
                    // that name.
                    FileInfo f = new FileInfo(savefilepath);
                    f.CopyTo(saveFileDialog.FileName, true);
                }
            }

        }
        private void DVUnInstallationProcessWizard_FormClosed(object sender, FormClosedEventArgs e)
        {
        }


        private void button2_Click(object sender, EventArgs e)
        {
            // The flag must be set before Close, so IFormClosing does not cancel this
            // user-initiated close.
            close = true;
            this.Close();
        }

        private void IFormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing with the title bar or Alt+F4 is cancelled. Closes for other reasons, such as
            // application exit, are not blocked.
            if (e.CloseReason == CloseReason.UserClosing && !this.close)
            {
                e.Cancel = true;
            }
        }
    }
}
