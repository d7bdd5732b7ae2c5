/*
 * Removes, for one host picked by index from the wizard parameters, the printers and drivers named
 * by the top-level nodes of a result tree. Each outcome is reported both as a child node in that
 * tree and as one log line per top-level node. The constructor binds the host, the tree and the
 * log file and creates the uninstall controller for that host. PrinterUnInstall then walks the
 * tree and posts each tree change to the UI thread through BeginInvoke with InvokeMethod or
 * InvokeAddlMethod. When the walk ends, or stops on an exception, CheckThread tells the caller
 * that this host is done.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.DVGUI;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    /// <summary>
    /// Class to UnInstall Printer using Thread
    /// </summary>
    class HVUnInstallThreadClass
    {
        /// <summary>
        /// Position of this host in parameters.HostPropertyList; every host, driver and printer
        /// name used below is read through it.
        /// </summary>
        int hostpropertyindex;
        UnInstallationParam parameters;
        ProgressBar Unistallprogressbar;
        /// <summary>
        /// Top-level result nodes: each is either a driver name or the additional-driver group
        /// node, and the index into this collection is what InvokeMethod and InvokeAddlMethod
        /// receive.
        /// </summary>
        TreeNodeCollection rootnode;
        TreeNode printernode;
        /// <summary>
        /// Controller built for this host's name in the constructor and used for every uninstall
        /// call.
        /// </summary>
        PrinterUnInstallController huc;
        /// <summary>
        /// Log file that receives one line per top-level node through LogWriter.WriteLog.
        /// </summary>
        string file = null; //To hold Logfile Name

        public HVUnInstallThreadClass(int i, UnInstallationParam param, TreeNodeCollection _rootnode, ProgressBar Uninstall_progressbar, string _file)
        {
            hostpropertyindex = i;
            rootnode = _rootnode;
            parameters = param;
            Unistallprogressbar = Uninstall_progressbar;
            // The index must be valid for HostPropertyList here, otherwise the constructor throws.
            huc = new PrinterUnInstallController(parameters.HostPropertyList[hostpropertyindex].HostName); //To get HostName
            file = _file;
        }


        /// <summary>
        /// Raised at most once per PrinterUnInstall call, either after the last node or from the
        /// catch block; it is the only completion signal, since the method itself always returns
        /// null.
        /// </summary>
        public event EventHandler CheckThread;

        /// <summary>
        /// function to Call PrinterUnInstallation
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public object PrinterUnInstall(object state)
        {
            // Text of the log line for the current top-level node; it is rebuilt from the host
            // name for each node and declared outside the try so the catch block can still write
            // the partial line.
            string logContent = "";
            // Set just before CheckThread is raised, so an exception thrown by a CheckThread
            // handler does not make the catch block raise it a second time.
            bool reported = false;
            try
            {
                // One pass per top-level node, with the log line written at the end of each pass.
                // Example for a node DriverX whose printers P1 and P2 are both removed and whose
                // driver is checked and removed: tab, host, bit label, then
                // \P1\DriverX\<un_installed_printer>\P2\DriverX\<un_installed_printer>\<un_installed_driver>.
                for (int i = 0; i < rootnode.Count; i++)
                {
                    logContent = "\t" + parameters.HostPropertyList[hostpropertyindex].HostName;
                    //To check Bit Type of OS
                    if (parameters.HostPropertyList[hostpropertyindex].Bit_Type == true)
                    {
                        logContent = logContent + @"\" + LocalizeManager.GetLocalized("x_thirtytwo_bit");
                    }
                    else
                    {
                        logContent = logContent + @"\" + LocalizeManager.GetLocalized("x_sixtyfour_bit");
                    }

                    // Every node other than the additional-driver group is matched by its text
                    // against each driver name of the host.
                    if (rootnode[i].Text != StringResources.addl_driver)
                    {
                        for (int j = 0; j < parameters.HostPropertyList[hostpropertyindex].PrinterDriverProperties.Count; j++)
                        {
                            for (int k = 0; k < parameters.HostPropertyList[hostpropertyindex].PrinterDriverProperties[j].PrinterNames.Count; k++)
                            {
                                // The driver-name test sits inside the printer loop, so every
                                // printer of the matching driver is removed, while drivers whose
                                // name differs from the node add nothing to the tree or the log.
                                if (rootnode[i].Text == parameters.HostPropertyList[hostpropertyindex].PrinterDriverProperties[j].DriverName)
                                {
                                    logContent = logContent + @"\" + parameters.HostPropertyList[hostpropertyindex].PrinterDriverProperties[j].PrinterNames[k] + @"\" + parameters.HostPropertyList[hostpropertyindex].PrinterDriverProperties[j].DriverName;
                                    int status = huc.printerUnInstallation(parameters.HostPropertyList[hostpropertyindex].HostName, parameters.HostPropertyList[hostpropertyindex].PrinterDriverProperties[j].PrinterNames[k], false);

                                    // Each outcome becomes a child of node i: image index 0 for
                                    // success, 1 for busy or failure.
                                    if (status == 0)
                                    {
                                        // Tree changes are posted only when the call runs off the
                                        // UI thread; BeginInvoke queues InvokeMethod there without
                                        // waiting, and i is boxed into the argument array, so the
                                        // node index is fixed at posting time rather than read
                                        // when the delegate runs.
                                        if (rootnode[i].TreeView.InvokeRequired)
                                        {
                                            logContent = logContent + @"\" + StringResources.un_installed_printer;
                                            TreeNode tnode2 = new TreeNode(StringResources.un_installed_printer, 0, 0);
                                            rootnode[i].TreeView.BeginInvoke(new InvokeDelegate(InvokeMethod), (object)(tnode2), (object)(i));
                                        }
                                    }
                                    else if (status == PrinterUnInstallController.STATUS_BUSY)
                                    {
                                        if (rootnode[i].TreeView.InvokeRequired)
                                        {
                                            logContent = logContent + @"\" + LocalizeManager.GetLocalized("busystatus") + "\r\n";
                                            TreeNode tnode2 = new TreeNode(LocalizeManager.GetLocalized("busystatus"), 1, 1);
                                            rootnode[i].TreeView.BeginInvoke(new InvokeDelegate(InvokeMethod), (object)(tnode2), (object)(i));
                                        }

                                    }
                                    else
                                    {
                                        logContent = logContent + @"\" + StringResources.un_Installed_printerfailed;
                                        if (rootnode[i].TreeView.InvokeRequired)
                                        {
                                            TreeNode tnode2 = new TreeNode(StringResources.un_Installed_printerfailed, 1, 1);
                                            rootnode[i].TreeView.BeginInvoke(new InvokeDelegate(InvokeMethod), (object)(tnode2), (object)(i));
                                        }
                                    }
                                }
                            }

                            //driver selected for uninstallation
                            if (parameters.HostPropertyList[hostpropertyindex].PrinterDriverProperties[j].DriverChecked == true)
                            {
                                // The driver is uninstalled only when it is checked and names this
                                // node, and only after the loop above has tried every one of its
                                // printers in the same pass over j.
                                if (rootnode[i].Text == parameters.HostPropertyList[hostpropertyindex].PrinterDriverProperties[j].DriverName)
                                {
                                    // need to uninstall 
                                    int status = huc.driverUnInstallation(parameters.HostPropertyList[hostpropertyindex].PrinterDriverProperties[j].DriverName, parameters.HostPropertyList[hostpropertyindex].HostName);
                                    // Besides busy, this call can return STATUS_DRIVER_IN_USE,
                                    // which gets its own message; the driver call takes the driver
                                    // name first and the host name second, the reverse order of
                                    // printerUnInstallation.
                                    if (status == 0)
                                    {
                                        logContent = logContent + "\\" + StringResources.un_installed_driver;
                                        if (rootnode[i].TreeView.InvokeRequired)
                                        {
                                            TreeNode tnode3 = new TreeNode(StringResources.un_installed_driver, 0, 0);
                                            rootnode[i].TreeView.BeginInvoke(new InvokeDelegate(InvokeMethod), (object)(tnode3), (object)(i));
                                        }
                                    }
                                    else if (status == PrinterUnInstallController.STATUS_BUSY)
                                    {
                                        logContent = logContent + @"\" + LocalizeManager.GetLocalized("busystatus");
                                        if (rootnode[i].TreeView.InvokeRequired)
                                        {
                                            TreeNode templerr = new TreeNode(LocalizeManager.GetLocalized("busystatus"), 1, 1);
                                            rootnode[i].TreeView.BeginInvoke(new InvokeDelegate(InvokeMethod), (object)(templerr), (object)(i));
                                        }

                                    } 
                                    else if (status == PrinterUnInstallController.STATUS_DRIVER_IN_USE)
                                    {
                                        logContent = logContent + "\\" + LocalizeManager.GetLocalized("driver_in_use");
                                        if (rootnode[i].TreeView.InvokeRequired)
                                        {
                                            TreeNode temp = new TreeNode(StringResources.driver_in_use, 1, 1);
                                            rootnode[i].TreeView.BeginInvoke(new InvokeDelegate(InvokeMethod), (object)(temp), (object)(i));
                                        }

                                    } 
                                    else
                                    {
                                        logContent = logContent + @"\" + StringResources.un_Installed_driverfailed;
                                        if (rootnode[i].TreeView.InvokeRequired)
                                        {
                                            TreeNode temp = new TreeNode(StringResources.un_Installed_driverfailed, 1, 1);
                                            rootnode[i].TreeView.BeginInvoke(new InvokeDelegate(InvokeMethod), (object)(temp), (object)(i));
                                        }

                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // The additional-driver group holds one child per driver name; each child
                        // equal to one of the host's AdditionalDriverNames is uninstalled, and its
                        // result goes one level deeper, under that child.
                        TreeNodeCollection Addlnode;
                        Addlnode = rootnode[i].Nodes;
                        for (int x = 0; x < Addlnode.Count; x++)
                        {
                            for (int y = 0; y < parameters.HostPropertyList[hostpropertyindex].AdditionalDriverNames.Count; y++)
                            {
                                if (Addlnode[x].Text == parameters.HostPropertyList[hostpropertyindex].AdditionalDriverNames[y])
                                {
                                    // need to uninstall 
                                    int temp = huc.Add_driverUnInstallation(parameters.HostPropertyList[hostpropertyindex].AdditionalDriverNames[y], parameters.HostPropertyList[hostpropertyindex].HostName);
                                    // Only 0 counts as success here; every other status, busy
                                    // included, is logged and shown as failed.
                                    if (temp == 0)
                                    {
                                        logContent = logContent + @"\" + parameters.HostPropertyList[hostpropertyindex].AdditionalDriverNames[y] + @"\" + StringResources.un_installed_addldriver;
                                        if (Addlnode[x].TreeView.InvokeRequired)
                                        {
                                            TreeNode tnode3 = new TreeNode(StringResources.un_installed_addldriver, 0, 0);
                                            AddToTreeNode delegete = new AddToTreeNode(AddSubNode);
                                            // InvokeAddlMethod receives the group index i and the
                                            // child index x, so the result node lands under
                                            // rootnode[i].Nodes[x].
                                            Addlnode[x].TreeView.BeginInvoke(new InvokeAddlDelegate(InvokeAddlMethod), (object)(tnode3), (object)(i), (object)(x));
                                        }
                                    }
                                    else
                                    {
                                        logContent = logContent + @"\" + parameters.HostPropertyList[hostpropertyindex].AdditionalDriverNames[y] + @"\" + StringResources.un_installed_addldriverfailed;
                                        if (Addlnode[x].TreeView.InvokeRequired)
                                        {
                                            TreeNode templerr = new TreeNode(StringResources.un_installed_addldriverfailed, 1, 1);
                                            AddToTreeNode delegete = new AddToTreeNode(AddSubNode);
                                            Addlnode[x].TreeView.BeginInvoke(new InvokeAddlDelegate(InvokeAddlMethod), (object)(templerr), (object)(i), (object)(x));
                                        }

                                    }
                                }
                            }
                        }
                    }
                    // Written once per top-level node, after all printers and drivers of that node
                    // have been handled.
                    LogWriter.WriteLog(file, logContent);
                }

                // Reached only when every node was processed; with no subscriber, nothing signals
                // completion.
                if (CheckThread != null)
                {
                    System.Diagnostics.Debug.WriteLine(" if (CheckThread != null)");
                    reported = true;
                    CheckThread(this, EventArgs.Empty);
                }
            }
            catch (Exception)
            {
                // The line of the node that failed is still written, and the caller still learns
                // that this host is done.
                if (!reported)
                {
                    // A failure of this log write is swallowed so that the CheckThread raise below
                    // still runs.
                    try
                    {
                        LogWriter.WriteLog(file, logContent);
                    }
                    catch (Exception)
                    {
                    }
                    if (CheckThread != null)
                        CheckThread(this, EventArgs.Empty);
                }
            }
            // Results travel through the tree, the log and CheckThread, not through the return
            // value.
            return null;
        }

        /// <summary>
        /// function to Add Tree Node
        /// </summary>
        /// <param name="tnode"></param>
        /// <param name="x"></param>
        private void AddSubNode(TreeNode tnode, int x)
        {
            // Same body as InvokeMethod; it must run on the UI thread that owns the tree.
            rootnode[x].Nodes.Add(tnode);
            rootnode[x].TreeView.ExpandAll();
        }

        /// <summary>
        /// function to Invoke Method
        /// </summary>
        /// <returns></returns>
        public void InvokeMethod(TreeNode tnode, int x)
        {
            // Runs on the UI thread through BeginInvoke; ExpandAll keeps every posted result
            // visible.
            rootnode[x].Nodes.Add(tnode);
            rootnode[x].TreeView.ExpandAll();
        }

        public void InvokeAddlMethod(TreeNode tnode, int x, int y)
        {
            // Adds under the y-th child of the x-th top-level node, which is the additional-driver
            // entry matched in PrinterUnInstall.
            rootnode[x].Nodes[y].Nodes.Add(tnode);
            rootnode[x].Nodes[y].TreeView.ExpandAll();
        }


        private static object progressLock = new object();

        /// <summary>
        /// function to delegate control to Progressbar
        /// </summary>
        /// <returns></returns>
        private delegate void SetProgressBarControl();
        private delegate void AddToTreeNode(TreeNode tnode, int x);

        /// <summary>
        /// BeginInvoke takes a Delegate plus an argument array, so these typed delegates wrap
        /// InvokeMethod and InvokeAddlMethod with signatures that match the boxed arguments passed
        /// in PrinterUnInstall.
        /// </summary>
        public delegate void InvokeDelegate(TreeNode tnode, int x);
        public delegate void InvokeAddlDelegate(TreeNode tnode, int x, int y);

    }
}
