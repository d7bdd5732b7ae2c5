/*
 * Runs the uninstallation of the printers and drivers of one selected host on a worker thread. It
 * reports each outcome in two places: as child nodes in a tree view and as lines added to a log
 * file. The constructor fixes the host by its index in the parameter list and creates the
 * controller that does the removals. PrinterUnInstall then walks the tree's driver nodes and their
 * host children, matches them by text against that host's driver entries, and for each match
 * removes every listed printer before removing the driver. Tree updates are posted to the UI
 * thread with BeginInvoke and applied by AddSubNode. When the walk ends or fails, the collected
 * log text is written once and CheckThread is raised.
 */
#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Fenvevo.Device.Applications.CommonDeviceProperties;

#endregion USING DIRECTIVES

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard.DVGUI
{
    /// <summary>
    /// This class is used to run the printer uninstallation thread
    /// </summary>
    internal class DVUnInstallThreadClass
    {
        #region GLOBAL VARIABLES

        /// <summary>
        /// Variable to hold UnInstallation parameters 
        /// </summary>
        private UnInstallationParam parameters;

        /// <summary>
        /// Variable to hold Host index
        /// </summary>
        private int hostindex;

        /// <summary>
        /// Variable to hold Treenodelist
        /// </summary>
        private TreeNodeCollection nodes;

        /// <summary>
        /// Variable to hold progressbar
        /// </summary>
        private ProgressBar dv_uninstallbar;

        /// <summary>
        /// delegate referring AddToTreeNode
        /// </summary>
        private delegate void AddToTreeNode(TreeNode tnode, int nc, int temp);

        /// <summary>
        /// delegate referring AddToDriverNode
        /// </summary>
        private delegate void AddToDriverNode(TreeNode tnode, int nc);

        /// <summary>
        /// Refers the instance of printeruninstallationcontroller class
        /// </summary>
        private PrinterUnInstallController huc;

        /// <summary>
        /// Variable to hold event
        /// </summary>
        private EventHandler l;

        /// <summary>
        /// Variable to hold log file path
        /// </summary>
        private string file = null;
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// This is a constructor to initialize variable
        /// </summary>
        /// <param name="param"></param>
        /// <param name="hostindex"></param>
        /// <param name="nodes"></param>
        /// <param name="dv_uninstallbar"></param>
        public DVUnInstallThreadClass(UnInstallationParam param, int hostindex, TreeNodeCollection nodes, ProgressBar dv_uninstallbar, string _file)
        {
            parameters = param;
            this.hostindex = hostindex;
            this.nodes = nodes;
            this.dv_uninstallbar = dv_uninstallbar;
            // The controller is bound to the host at hostindex, so an index outside
            // HostPropertyList throws here, before any uninstall work starts.
            huc = new PrinterUnInstallController(parameters.HostPropertyList[hostindex].HostName);
            file = _file;
        }
        #endregion CONSTRUCTOR
        #region Public Event for threading
        /// <summary>
        /// Subscriptions use a lock-free compare-and-swap loop, so handlers can be added or removed
        /// from any thread while the worker runs.
        /// </summary>
        public event EventHandler CheckThread
        { 
            add
            {
                EventHandler handler2;
                // Starts from the current handler list; if another thread changes l before the
                // swap, the loop repeats with the newer list as its base.
                EventHandler handler = l;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler)System.Delegate.Combine(handler2, value);
                    // CompareExchange stores handler3 only if l still equals handler2 and returns
                    // what it found. For example, if a second thread turned A into A+B meanwhile,
                    // the returned A+B differs from A, and the loop retries and combines onto A+B.
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref l, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                // This is the same retry loop as add, using Delegate.Remove. Removing a handler
                // that is not subscribed leaves the list as it was, so the swap succeeds on the
                // first pass.
                EventHandler handler2;
                EventHandler handler = l;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref l, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        #endregion Public Event for threading
        #region PrinterUnInstallation process 
        /// <summary>
        /// This method is used to process the seleced hosts
        /// </summary>
        /// <param name="state"></param>
        public object PrinterUnInstall(object state)
        {
            // One line for each printer and for the no-printer case; the driver's result ends the
            // line of its last printer.
            string log_data = "";
            // Any exception from the controller, the log text or the tree indexing ends the walk
            // for all remaining drivers and printers. The event below is still raised.
            try
            {
                // Top-level nodes are compared with driver names and their children with host
                // names. Work therefore happens only where a driver node has a child named after
                // this host. A driver name listed twice in PrinterDriverProperties is handled
                // twice.
                for (int ncount = 0; ncount < nodes.Count; ncount++)
                {
                    for (int ndcount = 0; ndcount < parameters.HostPropertyList[hostindex].PrinterDriverProperties.Count; ndcount++)
                    {

                        // Debug.WriteLine calls are compiled only when DEBUG is defined, so these
                        // traces are absent from release builds.
                        System.Diagnostics.Debug.WriteLine("FENVEVO ----Printer Uninstallation checking for drivernode before if" + nodes[ncount].Text + "----------" + parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].DriverName);

                        // The == comparison on strings is ordinal and case-sensitive, so a node
                        // text that differs from the driver name only in case is skipped.
                        if (nodes[ncount].Text == parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].DriverName)//Checking whether the driver available in the list
                        {
                            System.Diagnostics.Debug.WriteLine("FENVEVO ----Printer Uninstallation checking for drivernode after if" + nodes[ncount].Text + "----------" + parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].DriverName);

                            for (int innercount = 0; innercount < nodes[ncount].Nodes.Count; innercount++)
                            {
                                System.Diagnostics.Debug.WriteLine("FENVEVO ----Printer Uninstallation checing for hostnode before if" + nodes[ncount].Nodes[innercount].Text + "----------" + parameters.HostPropertyList[hostindex].HostName);

                                if (nodes[ncount].Nodes[innercount].Text == parameters.HostPropertyList[hostindex].HostName)//Checking whether the host available in the list
                                {
                                    System.Diagnostics.Debug.WriteLine("FENVEVO ----Printer Uninstallation checing for hostnode after if" + nodes[ncount].Nodes[innercount].Text + "----------" + parameters.HostPropertyList[hostindex].HostName);

                                    System.Diagnostics.Debug.WriteLine("FENVEVO ----parameters.HostPropertyList[hostindex].PrinterDriverProperties[i].PrinterNames.Count" + parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].PrinterNames.Count.ToString());

                                    // With no printers, the host still gets one log line ending in
                                    // the no-printers text and a node with image index 2. The
                                    // printer loop below then runs zero times, and the driver is
                                    // still removed.
                                    if (parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].PrinterNames.Count == 0)
                                    {
                                        // Example: host H1, Bit_Type true, driver D1, printers P1
                                        // and P2 both removed and the driver removed gives two
                                        // lines. They read tab H1\<32-bit label>\D1\P1\<removed
                                        // text> and tab H1\<32-bit label>\D1\P2\<removed
                                        // text>\<driver removed text>.
                                        log_data += (log_data == "" ? "" : System.Environment.NewLine) + "\t" + parameters.HostPropertyList[hostindex].HostName;
                                        // Bit_Type true selects the thirty-two-bit label and false
                                        // selects the sixty-four-bit label.
                                        if (parameters.HostPropertyList[hostindex].Bit_Type == true)
                                        {
                                            log_data = log_data + "\\" + LocalizeManager.GetLocalized("x_thirtytwo_bit") ;
                                        }
                                        else
                                        {
                                            log_data = log_data + "\\" +  LocalizeManager.GetLocalized("x_sixtyfour_bit") ;
                                        }
                                        string logdata = log_data;
                                        log_data = logdata + "\\" + parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].DriverName + "\\" + Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.no_printers ;
                                        // The image indices mean 2 for the no-printers node, 0 for
                                        // successes and 1 for busy or failed results below.
                                        TreeNode tnode = new TreeNode(Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.no_printers, 2, 2);
                                        // The node is posted only when InvokeRequired is true,
                                        // that is, when this runs on a thread other than the one
                                        // owning the tree. BeginInvoke returns at once, and
                                        // AddSubNode adds the node later on that thread.
                                        if (nodes[ncount].Nodes[innercount].TreeView.InvokeRequired)
                                        {
                                            TreeView nn = nodes[ncount].Nodes[innercount].TreeView;
                                            nn.BeginInvoke(new AddToTreeNode(AddSubNode), new object[] { tnode, ncount, innercount });
                                        }
                                    }

                                    // Printers are removed one at a time in list order, and each
                                    // gets its own log line and node. A failed status does not
                                    // stop the next printer; only an exception does.
                                    for (int inncount = 0; inncount < parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].PrinterNames.Count; inncount++)
                                    {
                                        log_data += (log_data == "" ? "" : System.Environment.NewLine) + "\t" + parameters.HostPropertyList[hostindex].HostName;
                                        if (parameters.HostPropertyList[hostindex].Bit_Type == true)
                                        {
                                            log_data = log_data + "\\" + LocalizeManager.GetLocalized("x_thirtytwo_bit");
                                        }
                                        else
                                        {
                                            log_data = log_data + "\\" + LocalizeManager.GetLocalized("x_sixtyfour_bit");
                                        }
                                        string logdata = log_data;
                                        log_data = logdata + "\\" + parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].DriverName + "\\" + parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].PrinterNames[inncount];         //host index+ driver index + porint index
                                          System.Diagnostics.Debug.WriteLine("FENVEVO ----Printer Uninstallation before started api" + parameters.HostPropertyList[hostindex].HostName + "---" + parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].PrinterNames[inncount]);
                                        // A return of 0 means removed and STATUS_BUSY means busy.
                                        // Any other value is logged and shown as a failure.
                                        int retstatus = huc.printerUnInstallation(parameters.HostPropertyList[hostindex].HostName, parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].PrinterNames[inncount], false);
                                        System.Diagnostics.Debug.WriteLine("FENVEVO ----Printer Uninstallation  after api" + retstatus.ToString());
                                        if (retstatus == 0)
                                        {
                                            log_data = log_data + "\\" + Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.un_installed_printer;
                                            // Success and busy nodes show the printer name after
                                            // the status text.
                                            TreeNode tnode = new TreeNode(Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.un_installed_printer + " - " + parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].PrinterNames[inncount], 0, 0);
                                            if (nodes[ncount].Nodes[innercount].TreeView.InvokeRequired)
                                            {
                                                TreeView nn = nodes[ncount].Nodes[innercount].TreeView;
                                                nn.BeginInvoke(new AddToTreeNode(AddSubNode), new object[] { tnode, ncount, innercount });
                                            }
                                        }
                                        else if (retstatus == PrinterUnInstallController.STATUS_BUSY)
                                        {
                                            log_data = log_data + "\\" + LocalizeManager.GetLocalized("busystatus");
                                            TreeNode tnode = new TreeNode(LocalizeManager.GetLocalized("busystatus") + " - " + parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].PrinterNames[inncount], 1, 1);
                                            if (nodes[ncount].Nodes[innercount].TreeView.InvokeRequired)
                                            {
                                                TreeView nn = nodes[ncount].Nodes[innercount].TreeView;
                                                nn.BeginInvoke(new AddToTreeNode(AddSubNode), new object[] { tnode, ncount, innercount });
                                            }
                                        }
                                        else
                                        {
                                            log_data = log_data + "\\" + Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.un_Installed_printerfailed;
                                            // The failure node carries only the failure text,
                                            // without the printer name; the log line still has the
                                            // name in its printer field.
                                            TreeNode tnode = new TreeNode(Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.un_Installed_printerfailed, 1, 1);
                                            if (nodes[ncount].Nodes[innercount].TreeView.InvokeRequired)
                                            {
                                                TreeView nn = nodes[ncount].Nodes[innercount].TreeView;
                                                nn.BeginInvoke(new AddToTreeNode(AddSubNode), new object[] { tnode, ncount, innercount });
                                            }
                                        }
                                    }
                                    System.Diagnostics.Debug.WriteLine("FENVEVO ----Printer Uninstallation before started driverapi" + parameters.HostPropertyList[hostindex].HostName + "---" + parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].DriverName);

                                    // The driver is removed after all its printers have been
                                    // tried, whatever their outcome. The controller returns its
                                    // results as one comma-separated string.
                                    string driverRetun = huc.dv_UnInstallation(parameters.HostPropertyList[hostindex].PrinterDriverProperties[ndcount].DriverName, parameters.HostPropertyList[hostindex].HostName);//Uninstall the driver
                                    string driverretvalue = "";
                                    string additionaldriverretvalue = "";

                                    // One part sets only the driver result, and two parts set the
                                    // driver and the additional driver result. More than two parts
                                    // leave both empty, so nothing is logged for the driver. For
                                    // example, "0,x" gives driver result "0" and additional result
                                    // "x".
                                    string[] ruturn = driverRetun.Split(',');
                                    if (parameters.HostPropertyList[hostindex].Bit_Type == true)
                                    {
                                        if (ruturn.Length == 1)
                                        {
                                            driverretvalue = ruturn[0];
                                        }
                                        else if (ruturn.Length == 2)
                                        {
                                            driverretvalue = ruturn[0];
                                            additionaldriverretvalue = ruturn[1];
                                        }

                                    }
                                    else
                                    {
                                        if (ruturn.Length == 1)
                                        {
                                            driverretvalue = ruturn[0];
                                        }
                                        else if (ruturn.Length == 2)
                                        {
                                            driverretvalue = ruturn[0];
                                            additionaldriverretvalue = ruturn[1];
                                        }
                                    }
                                    System.Diagnostics.Debug.WriteLine("FENVEVO ----Printer Uninstallation after started driverapi");

                                    // An empty driver result adds nothing to the log line or the
                                    // tree.
                                    if (driverretvalue != "")
                                    {
                                        // Results are compared as text. "0" means removed, and the
                                        // ToString forms of STATUS_BUSY and STATUS_DRIVER_IN_USE
                                        // select those branches; any other text counts as a
                                        // failure.
                                        if (driverretvalue.Equals("0"))
                                        {
                                            log_data = log_data + "\\" + Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.un_installed_driver;
                                            TreeNode tnode = new TreeNode(Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.un_installed_driver, 0, 0);
                                            
                                            // Driver results are also added through AddSubNode, so
                                            // they appear under the host node at innercount, next
                                            // to the printer results, rather than on the driver
                                            // node itself.
                                            if (nodes[ncount].TreeView.InvokeRequired)
                                            {
                                                TreeView nn = nodes[ncount].TreeView;
                                                nn.BeginInvoke(new AddToTreeNode(AddSubNode), new object[] { tnode, ncount, innercount });
                                            }
                                        }
                                        else if (driverretvalue.Equals(PrinterUnInstallController.STATUS_BUSY.ToString()))
                                        {
                                            log_data = log_data + "\\" + LocalizeManager.GetLocalized("busystatus");
                                            TreeNode tnode = new TreeNode( LocalizeManager.GetLocalized("busystatus"), 1, 1);
                                            if (nodes[ncount].TreeView.InvokeRequired)
                                            {
                                                TreeView nn = nodes[ncount].TreeView;
                                                nn.BeginInvoke(new AddToTreeNode(AddSubNode), new object[] { tnode, ncount, innercount });
                                            }
                                        }
                                        else if(driverretvalue.Equals(PrinterUnInstallController.STATUS_DRIVER_IN_USE.ToString()))
                                        {
                                              // The log text here comes from LocalizeManager,
                                              // while the node text comes from StringResources.
                                              log_data = log_data + "\\" + LocalizeManager.GetLocalized("driver_in_use") ;
                                              TreeNode tnode = new TreeNode(Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.driver_in_use, 1, 1);
                                              if (nodes[ncount].TreeView.InvokeRequired)
                                              {
                                                  TreeView nn = nodes[ncount].TreeView;
                                                  nn.BeginInvoke(new AddToTreeNode(AddSubNode), new object[] { tnode, ncount, innercount });
                                              }
                                        }
                                        else
                                        {
                                            log_data = log_data + "\\" + Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.un_Installed_driverfailed;
                                            TreeNode tnode = new TreeNode(Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.un_Installed_driverfailed, 1, 1);
                                            if (nodes[ncount].TreeView.InvokeRequired)
                                            {
                                                TreeView nn = nodes[ncount].TreeView;
                                                nn.BeginInvoke(new AddToTreeNode(AddSubNode), new object[] { tnode, ncount, innercount });
                                            }
                                        }
                                    }
                                    if (additionaldriverretvalue != "")
                                    {
                                        if (additionaldriverretvalue.Equals("0"))
                                        {
                                            log_data = log_data + "\\" + Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.un_installed_addldriver;
                                            // Nodes for the additional driver use the
                                            // single-argument TreeNode constructor, so they take
                                            // the tree's default image instead of index 0 or 1.
                                            TreeNode tnode = new TreeNode(Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.un_installed_addldriver);

                                            if (nodes[ncount].TreeView.InvokeRequired)
                                            {
                                                TreeView nn = nodes[ncount].TreeView;
                                                nn.BeginInvoke(new AddToTreeNode(AddSubNode), new object[] { tnode, ncount, innercount });
                                            }
                                        }
                                        else if (additionaldriverretvalue.Equals(PrinterUnInstallController.STATUS_BUSY.ToString()))
                                        {
                                            log_data = log_data + "\\" + LocalizeManager.GetLocalized("busystatus");
                                            TreeNode tnode = new TreeNode( LocalizeManager.GetLocalized("busystatus"));
                                            if (nodes[ncount].TreeView.InvokeRequired)
                                            {
                                                TreeView nn = nodes[ncount].TreeView;
                                                nn.BeginInvoke(new AddToTreeNode(AddSubNode), new object[] { tnode, ncount, innercount });
                                            }
                                        }
                                        else
                                        {
                                            log_data = log_data + "\\" + Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.un_installed_addldriverfailed;
                                            TreeNode tnode = new TreeNode(Host.Applications.PrinterUnInstallationWizard.Resources.StringResources.un_installed_addldriverfailed);
                                            if (nodes[ncount].TreeView.InvokeRequired)
                                            {
                                                TreeView nn = nodes[ncount].TreeView;
                                                nn.BeginInvoke(new AddToTreeNode(AddSubNode), new object[] { tnode, ncount, innercount });
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Written once after all loops; if nothing matched, the empty string is written
                // as a blank line.
                LogWriter.WriteLog(file, log_data);
            }
            catch (Exception)
            {
                // The lines of what was done before the failure are still written.
                try
                {
                    // The nested try keeps a failure to write the log from leaving this method, so
                    // the event below is still raised.
                    LogWriter.WriteLog(file, log_data);
                }
                catch (Exception)
                {
                }
            }

            // CheckThread is raised once per call, after logging, whether the walk finished or
            // failed. Handlers run on this worker thread with this object as the sender.
            if (l != null)//event raising for threading
                l(this, EventArgs.Empty);

            // The state argument is never read, and the result is always null.
            return null;
        }
        #endregion PrinterUnInstallation process 

        #region AddSubNode

        /// <summary>
        /// This method is used to add subnode from threadclass
        /// </summary>
        /// <param name="tnode"></param>
        /// <param name="nc"></param>
        /// <param name="temp"></param>
        private void AddSubNode(TreeNode tnode, int nc, int temp)
        {
            // This runs on the tree's thread through BeginInvoke. nc and temp are the driver and
            // host node positions recorded when the node was posted, and they are looked up again
            // here when it runs.
            nodes[nc].Nodes[temp].Nodes.Add(tnode);
            // ExpandAll opens every node in the whole tree, not only this branch.
            nodes[nc].Nodes[temp].TreeView.ExpandAll();//Expanding the treeview            
        }
        /// <summary>
        /// This method is userd to add to driver node 
        /// </summary>
        /// <param name="tnode"></param>
        /// <param name="nc"></param>
        /// <param name="temp"></param>
        private void AddingToDriverNode(TreeNode tnode, int nc, int temp)
        {
            // Adds the node directly under the driver node at nc; temp is not read.
            nodes[nc].Nodes.Add(tnode);
            nodes[nc].TreeView.ExpandAll();//Expanding the treeview            
        }
        #endregion AddSubNode
    }
}
