/*
 * Upgrades the printer drivers of one host and reports each result both to a tree view and to a
 * text writer. PrinterUpgrade walks the root nodes of a tree. It matches each node's text against
 * the host's driver list and installs the 32-bit and/or 64-bit driver through a
 * PrinterUpgradeController. For every attempt it appends a status line to a summary string and
 * posts a child node to the tree on the UI thread. When the walk ends, or an exception stops it,
 * the summary goes to the shared writer under a lock and CheckThread is raised, so listeners learn
 * that this host's pass is over.
 */
using System;
using Fenvevo.Host.Applications.PrinterUpgradeWizard;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;
using Fenvevo.Host.Applications.HostInfo;
using System.Drawing.Printing;
using System.Diagnostics;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.DeviceInfo;
using System.Windows.Forms;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI
{
    /// <summary>
    /// One instance serves one host, chosen by its position in
    /// PrinterUpgradeParam.HostPropertyList, and PrinterUpgrade is called on it once to do that
    /// host's work.
    /// </summary>
    internal class HVUpgradeThreadClass
    {
        /// <summary>
        /// Position of the host in parameters.HostPropertyList; every host name and driver lookup
        /// in PrinterUpgrade goes through this index.
        /// </summary>
        private int hostpropertyindex;
        private PrinterUpgradeParam parameters;
        /// <summary>
        /// Root nodes of the tree, matched by Text against driver names; AddChildNode finds its
        /// parent by position in this collection, so the indexes passed to it must refer to it.
        /// </summary>
        private TreeNodeCollection rootnode;
        /// <summary>
        /// Read only by AddSubChildNode, which indexes into it the same way AddChildNode indexes
        /// rootnode.
        /// </summary>
        private TreeNodeCollection addlnodes;
        /// <summary>
        /// Controller bound to this host's name in the constructor; it performs every
        /// DriverInstallation call.
        /// </summary>
        private PrinterUpgradeController puc;
        /// <summary>
        /// Raised once per PrinterUpgrade call, after the summary is written, on the normal path
        /// and on the exception path alike.
        /// </summary>
        public event EventHandler CheckThread;
        /// <summary>
        /// Writer that receives the text summary; each write locks on it, so instances given the
        /// same writer write one at a time.
        /// </summary>
        private System.IO.StreamWriter file = null;
        /// <summary>
        /// The host entry is read here, so the host index must already be valid when the object is
        /// built.
        /// </summary>
        public HVUpgradeThreadClass(int host_properytyindex, PrinterUpgradeParam param, TreeNodeCollection _rootnode, ProgressBar upgrade_progressbar, System.IO.StreamWriter _file)
        {
            this.hostpropertyindex = host_properytyindex;
            this.parameters = param;
            this.rootnode = _rootnode;
            // The host name is looked up now, so an index outside HostPropertyList fails at
            // construction rather than during the upgrade.
            this.puc = new PrinterUpgradeController(parameters.HostPropertyList[hostpropertyindex].HostName);
            this.file = _file;
        }

        /// <summary>
        /// The state argument is not read and the method always returns null. The result goes out
        /// through the tree, the writer and CheckThread. The tree updates are queued with
        /// BeginInvoke, so some may still be pending when CheckThread fires.
        /// </summary>
        public object PrinterUpgrade(object state)
        {
            // Grows by one line per attempted install, for example "\tHOST\\<32-bit
            // label>\\DriverA\\<upgraded text>(<32-bit label>)\r\n". It stays empty if no root
            // node matches a driver.
            String str = "";
            // Set only after the summary is written and CheckThread has run. An exception thrown
            // later, for instance by a CheckThread handler, therefore does not make the catch
            // block write the summary or raise the event a second time.
            bool completed = false;
            try
            {
                // Root nodes are visited in tree order, and within one node the 32-bit install
                // runs before the 64-bit one, so the summary and the child nodes follow that
                // order.
                for (int index = 0; index < rootnode.Count; index++)
                {
                    System.Diagnostics.Debug.WriteLine("FENVEVO ---- PrinterUpgrade: " + rootnode[index].Text);
                    System.Diagnostics.Debug.WriteLine("FENVEVO ---- PrinterUpgrade count: " + rootnode.Count.ToString());
                    // A node whose text equals the addl_driver label is skipped, with no install
                    // and no child node.
                    if (rootnode[index].Text != StringResources.addl_driver)
                    {
                        // Every driver whose DriverName equals the node text is handled. If two
                        // entries share a name, both are installed and both results land under the
                        // same node.
                        for (int j = 0; j < parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam.Count; j++)
                        {
                            System.Diagnostics.Debug.WriteLine("FENVEVO ---- PrinterUpgrade second for: " + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].DriverName);
                            System.Diagnostics.Debug.WriteLine("FENVEVO ---- PrinterUpgrade count second for loop: " + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam.Count.ToString());
                            if (rootnode[index].Text == parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].DriverName)
                            {

                                System.Diagnostics.Debug.WriteLine("FENVEVO ---- PrinterUpgrade second for: " + parameters.HostPropertyList[hostpropertyindex].HostName);
                                // The 32-bit and 64-bit checks are independent. A driver with both
                                // flags set gets two installs and two child nodes, and one with
                                // neither flag set gets nothing.
                                if (parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].Is32BitDriverPresent == true)
                                {
                                    System.Diagnostics.Debug.WriteLine("FENVEVO ---- PrinterUpgrade second for Is32BitDriverPresent: " + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].Is32BitDriverPresent.ToString());

                                    System.Diagnostics.Debug.WriteLine("FENVEVO ---- PrinterUpgrade second for: " + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].Driver_Bit_Type.ToString());
                                    
                                    // The status returned by DriverInstallation selects one of
                                    // five branches below; each branch appends a suffix to the
                                    // summary and builds a child node.
                                    int upgradeStatus = puc.DriverInstallation(parameters.hostPropertyList[hostpropertyindex].HostName,
                                    parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].DriverName,
                                    parameters.hostPropertyList[hostpropertyindex].Printer_DriverParam[j].Inf_Filepath,
                                    StringResources.x_thirtytwo_bit, true);

                                    // The host, bit label and driver name are appended before the
                                    // status is known; the branch below always completes the line
                                    // with a suffix ending in CRLF.
                                    str = str + "\t" + parameters.HostPropertyList[hostpropertyindex].HostName + "\\" +
                                        StringResources.x_thirtytwo_bit + "\\" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].DriverName;
                                    // Status 0 is the only success case. Its node shows the old
                                    // Driver_Version and the version HostController reads from the
                                    // 32-bit inf, for example "(1.0->2.0)".
                                    if (upgradeStatus == 0)
                                    {
                                        str = str + "\\" + StringResources.driver_upgraded + "(" + StringResources.x_thirtytwo_bit + ")" + "\r\n";
                                        // Image index 0 marks success nodes; every other branch
                                        // uses image index 1.
                                        TreeNode tnode = new TreeNode(StringResources.driver_upgraded + " " + StringResources.x_thirtytwo_bit + " (" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].Driver_Version + "->" + Fenvevo.Host.HostController.HostController.Instance.GetInfDisplayVersion(parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].Inf_Filepath) + ")", 0, 0);
                                        // PrinterUpgrade runs off the UI thread here, so the node
                                        // is handed to the TreeView's thread with BeginInvoke,
                                        // which does not wait. The index travels with the node so
                                        // AddChildNode can find the parent.
                                        if (rootnode[index].TreeView.InvokeRequired)
                                        {
                                            AddToTreeNode d = new AddToTreeNode(AddChildNode);
                                            rootnode[index].TreeView.BeginInvoke(d, new Object[] { tnode, index });
                                        }

                                    }
                                    else if (upgradeStatus == 9999)
                                    {
                                        // For status 9999 the summary line reads as a failure, but
                                        // the tree node uses the localized "busystatus" text
                                        // instead.
                                        str = str + "\\" + StringResources.driver_upgrade_failed + "(" + StringResources.x_thirtytwo_bit + ")" + "\r\n";
                                        TreeNode tnode = new TreeNode(LocalizeManager.GetLocalized("busystatus") + " " + StringResources.x_thirtytwo_bit, 1, 1);
                                        if (rootnode[index].TreeView.InvokeRequired)
                                        {
                                            AddToTreeNode d = new AddToTreeNode(AddChildNode);
                                            rootnode[index].TreeView.BeginInvoke(d, new Object[] { tnode, index });
                                        }

                                    }
                                    else if (upgradeStatus == 18 || upgradeStatus == 578)
                                    {
                                        // Statuses 18 and 578 share one branch: a failure line in
                                        // the summary and the localized "driver_upgrade_failed1"
                                        // text in the tree.
                                        str = str + "\\" + StringResources.driver_upgrade_failed + "(" + StringResources.x_thirtytwo_bit + ")" + "\r\n";
                                        TreeNode tnode = new TreeNode(LocalizeManager.GetLocalized("driver_upgrade_failed1") + " " + StringResources.x_thirtytwo_bit, 1, 1);
                                        if (rootnode[index].TreeView.InvokeRequired)
                                        {
                                            AddToTreeNode d = new AddToTreeNode(AddChildNode);
                                            rootnode[index].TreeView.BeginInvoke(d, new Object[] { tnode, index });
                                        }

                                    }
                                    else if (upgradeStatus == 2)
                                    {
                                        // For status 2 both the summary and the tree use the
                                        // localized "new_string_for_unsigned" text instead of the
                                        // failure label.
                                        str = str + "\\" + LocalizeManager.GetLocalized("new_string_for_unsigned") + "(" + StringResources.x_thirtytwo_bit + ")" + "\r\n";
                                        TreeNode tnode = new TreeNode(LocalizeManager.GetLocalized("new_string_for_unsigned") + " " + StringResources.x_thirtytwo_bit, 1, 1);
                                        if (rootnode[index].TreeView.InvokeRequired)
                                        {
                                            AddToTreeNode d = new AddToTreeNode(AddChildNode);
                                            rootnode[index].TreeView.BeginInvoke(d, new Object[] { tnode, index });
                                        }
                                    }
                                    else
                                    {
                                        // Any status not matched above gets the generic failure
                                        // text in both the summary and the tree.
                                        str = str + "\\" + StringResources.driver_upgrade_failed + "(" + StringResources.x_thirtytwo_bit + ")" + "\r\n";
                                        TreeNode tnode = new TreeNode(StringResources.driver_upgrade_failed + " " + StringResources.x_thirtytwo_bit, 1, 1);
                                        if (rootnode[index].TreeView.InvokeRequired)
                                        {
                                            AddToTreeNode d = new AddToTreeNode(AddChildNode);
                                            rootnode[index].TreeView.BeginInvoke(d, new Object[] { tnode, index });
                                        }
                                    }
                                }
                                // The 64-bit branch mirrors the 32-bit one. It differs only in
                                // using Inf_Filepath64 for the install and the version display,
                                // and the sixty-four-bit label in all texts.
                                if (parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].Is64BitDriverPresent == true)
                                {
                                    System.Diagnostics.Debug.WriteLine("FENVEVO ---- PrinterUpgrade second for Is64BitDriverPresent: " + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].Is64BitDriverPresent.ToString());

                                    System.Diagnostics.Debug.WriteLine("FENVEVO ---- PrinterUpgrade second for Is64BitDriverPresent: " + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].Driver_Bit_Type.ToString());

                                    System.Diagnostics.Debug.WriteLine("FENVEVO ---- PrinterUpgrade second for Is64BitDriverPresent: " + parameters.HostPropertyList[hostpropertyindex].HostName);

                                    System.Diagnostics.Debug.WriteLine("FENVEVO ---- PrinterUpgrade second for Is64BitDriverPresent: " + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].DriverName);

                                    // Same controller and host as the 32-bit call; only the inf
                                    // path and the bit label change.
                                    int upgradeStatus = puc.DriverInstallation(parameters.HostPropertyList[hostpropertyindex].HostName,
                                    parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].DriverName,
                                    parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].Inf_Filepath64,
                                    StringResources.x_sixtyfour_bit, true);
                                    // Starts the 64-bit summary line; the status suffix below
                                    // completes it.
                                    str = str + "\t" + parameters.HostPropertyList[hostpropertyindex].HostName + "\\" +
                                        StringResources.x_sixtyfour_bit + "\\" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].DriverName;
                                    if (upgradeStatus == 0)
                                    {
                                        str = str + "\\" + StringResources.driver_upgraded + "(" + StringResources.x_sixtyfour_bit + ")" + "\r\n";
                                        // The new version shown in the tree is read from the
                                        // 64-bit inf, which may differ from the 32-bit one.
                                        TreeNode tnode = new TreeNode(StringResources.driver_upgraded + " " + StringResources.x_sixtyfour_bit + " (" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].Driver_Version + "->" + Fenvevo.Host.HostController.HostController.Instance.GetInfDisplayVersion(parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[j].Inf_Filepath64) + ")", 0, 0);
                                        if (rootnode[index].TreeView.InvokeRequired)
                                        {
                                            AddToTreeNode d = new AddToTreeNode(AddChildNode);
                                            // Queued like the 32-bit node, so under a given root
                                            // its child nodes appear in the order the installs
                                            // finished here.
                                            rootnode[index].TreeView.BeginInvoke(d, new Object[] { tnode, index });
                                        }


                                    }
                                    else if (upgradeStatus == 9999)
                                    {
                                        str = str + "\\" + StringResources.driver_upgrade_failed + "(" + StringResources.x_sixtyfour_bit + ")" + "\r\n";
                                        TreeNode tnode = new TreeNode(LocalizeManager.GetLocalized("busystatus") + " " + StringResources.x_sixtyfour_bit, 1, 1);
                                        if (rootnode[index].TreeView.InvokeRequired)
                                        {
                                            AddToTreeNode d = new AddToTreeNode(AddChildNode);
                                            rootnode[index].TreeView.BeginInvoke(d, new Object[] { tnode, index });
                                        }

                                    }
                                    else if (upgradeStatus == 18 || upgradeStatus == 578)
                                    {
                                        str = str + "\\" + StringResources.driver_upgrade_failed + "(" + StringResources.x_sixtyfour_bit + ")" + "\r\n";
                                        TreeNode tnode = new TreeNode(LocalizeManager.GetLocalized("driver_upgrade_failed1") + " " + StringResources.x_sixtyfour_bit, 1, 1);
                                        if (rootnode[index].TreeView.InvokeRequired)
                                        {
                                            AddToTreeNode d = new AddToTreeNode(AddChildNode);
                                            rootnode[index].TreeView.BeginInvoke(d, new Object[] { tnode, index });
                                        }

                                    }
                                    else if (upgradeStatus == 2)
                                    {
                                        str = str + "\\" + LocalizeManager.GetLocalized("new_string_for_unsigned") + "(" + StringResources.x_sixtyfour_bit + ")" + "\r\n";
                                        TreeNode tnode = new TreeNode(LocalizeManager.GetLocalized("new_string_for_unsigned") + " " + StringResources.x_sixtyfour_bit, 1, 1);
                                        if (rootnode[index].TreeView.InvokeRequired)
                                        {
                                            AddToTreeNode d = new AddToTreeNode(AddChildNode);
                                            rootnode[index].TreeView.BeginInvoke(d, new Object[] { tnode, index });
                                        }
                                    }
                                    else
                                    {
                                        str = str + "\\" + StringResources.driver_upgrade_failed + "(" + StringResources.x_sixtyfour_bit + ")" + "\r\n";
                                        TreeNode tnode = new TreeNode(StringResources.driver_upgrade_failed + " " + StringResources.x_sixtyfour_bit, 1, 1);
                                        if (rootnode[index].TreeView.InvokeRequired)
                                        {
                                            AddToTreeNode d = new AddToTreeNode(AddChildNode);
                                            rootnode[index].TreeView.BeginInvoke(d, new Object[] { tnode, index });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The lock keeps this summary from interleaving with writes by other instances
                // that share the same writer.
                lock (file)
                {
                    // An empty summary still produces a blank line.
                    file.WriteLine(str);
                    // Flushing here makes the summary available in the file before CheckThread
                    // listeners run.
                    file.Flush();
                }
                // Marked before raising the event, so a throwing handler does not trigger the
                // fallback writes below.
                completed = true;
                // With no subscribers the event is simply not raised.
                if (CheckThread != null)
                {
                    // Handlers run on this worker thread, not on the UI thread.
                    CheckThread(this, EventArgs.Empty);
                }
            }
            catch (System.Exception)
            {
                // On an early failure, the partial summary (results gathered before the exception)
                // is still written and CheckThread still fires. Listeners therefore hear from this
                // host whether or not the upgrade finished.
                if (!completed)
                {
                    // Wrapped on its own so that a failure while writing does not stop the event
                    // from being raised below.
                    try
                    {
                        // Same lock as the normal path, so a fallback write cannot interleave with
                        // another instance's summary.
                        lock (file)
                        {
                            file.WriteLine(str);
                            file.Flush();
                        }
                    }

                    catch (System.Exception)
                    {
                    }
                    // Any exception from a handler is swallowed here, so nothing escapes
                    // PrinterUpgrade.
                    try
                    {
                        // Raised at most once per call: only this path or the normal path reaches
                        // it, as decided by completed.
                        if (CheckThread != null)
                        {
                            CheckThread(this, EventArgs.Empty);
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
                
            }
            // Callers get no status back; the writer and the event carry the outcome.
            return null;
        }
        /// <summary>
        /// Delegate type passed to BeginInvoke; its signature matches both AddChildNode and
        /// AddSubChildNode.
        /// </summary>
        private delegate void AddToTreeNode(TreeNode tnode, int x);
        /// <summary>
        /// Runs on the TreeView's thread after BeginInvoke. It appends the node under root number x
        /// and expands that root so the new result is visible.
        /// </summary>
        private void AddChildNode(TreeNode tnode, int x)
        {
            rootnode[x].Nodes.Add(tnode);
            rootnode[x].ExpandAll();
        }
        /// <summary>
        /// Works like AddChildNode but adds under addlnodes[x], expanding that node afterwards.
        /// </summary>
        private void AddSubChildNode(TreeNode tnode, int x)
        {
            addlnodes[x].Nodes.Add(tnode);
            addlnodes[x].ExpandAll();
        }

    }
}
