/*
 * Pool worker for one host in the additional-driver flow. For each driver listed for that host, it
 * calls PrinterUpgradeController.driverInstallation for 32-bit or 64-bit as Bit_Type selects. Each
 * result is written as a tab-indented line host\bitness\driver\status to the shared StreamWriter.
 * It is also posted to the tree's UI thread as a status child node under every matching queue,
 * driver and host path in rootnode. After the driver loop, or after any exception, CheckThread is
 * raised once so subscribers can count finished hosts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Host.Applications.HostInfo;


namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.QVAddGUI
{
    internal class QVAddlThreadClass
    {
        /// <summary>
        /// Index into parameters.HostPropertyList that picks the one host this worker handles.
        /// </summary>
        private int hostpropertyindex;
        private PrinterUpgradeParam parameters;
        /// <summary>
        /// Each worker has its own controller instance.
        /// </summary>
        private PrinterUpgradeController puc = new PrinterUpgradeController();

        /// <summary>
        /// Read as three levels (queue, driver, host); lookups run on the pool thread, while nodes
        /// are added only through BeginInvoke.
        /// </summary>
        System.Windows.Forms.TreeNodeCollection rootnode;

        /// <summary>
        /// Matches AddChildNode: x, y and j are the queue, driver and host indices, followed by the
        /// label and two image indices.
        /// </summary>
        private delegate void AddToTreeNode(
           int x, int y, int j, string text, int img, int def_img);

        public event EventHandler CheckThread;
        public event EventHandler DisableBackBtn;
        private StreamWriter file = null;

        /// <summary>
        /// Only stores references; no work starts until the pool calls PrinterAddl.
        /// </summary>
        public QVAddlThreadClass(int host_properytyindex,
            PrinterUpgradeParam param,
            System.Windows.Forms.TreeNodeCollection _rootnode,
            System.Windows.Forms.ProgressBar upgrade_progressbar,
            StreamWriter _file)
        {
            this.hostpropertyindex = host_properytyindex;
            this.parameters = param;
            this.rootnode = _rootnode;            
            this.file = _file;
        }

        /// <summary>
        /// Returns the index of the first top-level node whose text compares equal under
        /// String.CompareTo, which is culture-sensitive; returns -1 if none matches or the lookup
        /// throws.
        /// </summary>
        private int GetQueueNode(string QueueName)
        {
            try
            {
                for (int i = 0; i < rootnode.Count; i++)
                {
                    if (rootnode[i].Text.CompareTo(QueueName) == 0)
                        return i;
                }
            }
            catch (Exception e)
            {

            }
            return -1;
        }

        /// <summary>
        /// Returns the matching child index under queue node index, or -1 when there is no match or
        /// the lookup throws, for example when index is out of range.
        /// </summary>
        private int GetDriverNode(string DriverName, int index)
        {
            try
            {
                for (int i = 0; i < rootnode[index].Nodes.Count; i++)
                {
                    if (rootnode[index].Nodes[i].Text.CompareTo(DriverName) == 0)
                        return i;
                }
            }
            catch (Exception e)
            {

            }
            return -1;
        }

        /// <summary>
        /// Unlike the two lookups above it has no catch, so an exception here propagates to
        /// PrinterAddl's catch and ends its loop.
        /// </summary>
        private int GetHostNode(string HostName, int index, int driverIndex)
        {
            for (int i = 0; i < rootnode[index].Nodes[driverIndex].Nodes.Count; i++)
            {
                if (rootnode[index].Nodes[driverIndex].Nodes[i].Text.CompareTo(HostName) == 0)
                    return i;
            }
            return -1;
        }


        /// <summary>
        /// Matches WorkItemCallback: state is not read, and the return value is always null.
        /// </summary>
        public object PrinterAddl(object state)
        {

            // Any exception ends the loop silently; CheckThread is still raised so the form's
            // finished count reaches the host count.
            bool reported = false;
            try
            {
                // Holds the log line for the current driver; it is rebuilt on every pass.
                string strTxt = "";

                for (int i = 0; i < this.parameters.HostPropertyList[this.hostpropertyindex].Printer_DriverParam.Count; i++)
                {
                    // Both codes start at -1, so the bitness that is not attempted can never match
                    // 0 or 9999 in the tree checks below.
                    int errorcode_32 = -1, errorcode_64 = -1;

                    Debug.WriteLine("FENVEVO ---- addl driver driverindex hostindex errocode_32 errorcode_64 : count:  "
                        + this.parameters.HostPropertyList[this.hostpropertyindex].Printer_DriverParam.Count.ToString()
                         + "driver name:  "
                         + this.parameters.HostPropertyList[this.hostpropertyindex].Printer_DriverParam[i].DriverName + "hostbanem:  " + this.parameters.HostPropertyList[this.hostpropertyindex].HostName);
                    if (this.parameters.HostPropertyList[this.hostpropertyindex].Bit_Type == true)
                    {
                        errorcode_32 = this.puc.driverInstallation(true, this.parameters.HostPropertyList[this.hostpropertyindex].Printer_DriverParam[i].DriverName,
                                                                                          this.parameters.HostPropertyList[this.hostpropertyindex].HostName,
                                                                                          this.parameters.HostPropertyList[this.hostpropertyindex].Printer_DriverParam[i].Inf_Filepath, false);
                        strTxt = "\t" + this.parameters.HostPropertyList[this.hostpropertyindex].HostName + "\\" + StringResource.StringResources.x_thirtytwo_bit + "\\"
                                + this.parameters.HostPropertyList[this.hostpropertyindex].Printer_DriverParam[i].DriverName;

                        // 0 is written as installed, 9999 gets the localized busystatus text, and
                        // anything else counts as failed; for example, a return of 5 gives
                        // host\32-bit label\driver\failed label.
                        if (errorcode_32 == 0)
                        {
                            strTxt = strTxt + "\\" + StringResource.StringResources.installed_addl_driver;
                        }
                        else if (errorcode_32 == 9999)
                        {
                            strTxt = strTxt + "\\" + LocalizeManager.GetLocalized("busystatus");
                        }
                        else
                        {
                            strTxt = strTxt + "\\" + StringResource.StringResources.failed_addl_driver;
                        }
                    }
                    else
                    {
                        errorcode_64 = this.puc.driverInstallation(false, this.parameters.HostPropertyList[this.hostpropertyindex].Printer_DriverParam[i].DriverName,
                                                                                           this.parameters.HostPropertyList[this.hostpropertyindex].HostName,
                                                                                           this.parameters.HostPropertyList[this.hostpropertyindex].Printer_DriverParam[i].Inf_Filepath, false);

                        strTxt = "\t" + this.parameters.HostPropertyList[this.hostpropertyindex].HostName + "\\" + StringResource.StringResources.x_sixtyfour_bit + "\\"
                             + this.parameters.HostPropertyList[this.hostpropertyindex].Printer_DriverParam[i].DriverName;

                        if (errorcode_64 == 0)
                        {
                            strTxt = strTxt + "\\" + StringResource.StringResources.installed_addl_driver;
                        }
                        else if (errorcode_64 == 9999)
                        {
                            strTxt = strTxt + "\\" + LocalizeManager.GetLocalized("busystatus");
                        }
                        else
                        {
                            strTxt = strTxt + "\\" + StringResource.StringResources.failed_addl_driver;
                        }
                    }

                    // Scans every top-level node: if the driver appears under two queue nodes and
                    // this host sits under both, each host node gets a status child.
                    for (int j = 0; j < this.rootnode.Count; j++)
                    {
                        Debug.WriteLine("FENVEVO ---- addl driver queuenode : " + rootnode[j].Text);
                        int driverIndex = GetDriverNode(this.parameters.HostPropertyList[this.hostpropertyindex].Printer_DriverParam[i].DriverName, j);
                        if (driverIndex != -1)
                        {
                            int hostIndex = GetHostNode(this.parameters.HostPropertyList[this.hostpropertyindex].HostName, j, driverIndex);
                            if (hostIndex != -1)
                            {
                                // Because only one code was set, these OR tests effectively check
                                // the attempted bitness.
                                if (errorcode_32 == 0 || errorcode_64 == 0)
                                {
                                    Debug.WriteLine("FENVEVO ---- addl driver driverindex hostindex errocode_32 errorcode_64 :   "
                                  + driverIndex.ToString() + "  " + hostIndex.ToString() + "  " + rootnode[j].ToString()
                               + "  " + errorcode_32.ToString() + " " + errorcode_64.ToString());
                                    // BeginInvoke queues the node add on the tree's UI thread
                                    // without waiting; image 0 marks success, and image 1 marks
                                    // busy or failure.
                                    this.rootnode[j].TreeView.BeginInvoke(new AddToTreeNode(this.AddChildNode), j, driverIndex, hostIndex,
                                    Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.installed_addl_driver, 0, 0);
                                }
                                else if (errorcode_32 == 9999 || errorcode_64 == 9999)
                                {
                                    Debug.WriteLine("FENVEVO ---- addl driver driverindex hostindex errocode_32 errorcode_64 :   "
                                  + driverIndex.ToString() + "  " + hostIndex.ToString() + "  " + rootnode[j].ToString()
                               + "  " + errorcode_32.ToString() + " " + errorcode_64.ToString());
                                    this.rootnode[j].TreeView.BeginInvoke(new AddToTreeNode(this.AddChildNode), j, driverIndex, hostIndex,
                                           LocalizeManager.GetLocalized("busystatus"), 1, 1);
                                }
                                else
                                {
                                    Debug.WriteLine("FENVEVO ---- addl driver driverindex hostindex errocode_32 errorcode_64 :   "
                                 + driverIndex.ToString() + "  " + hostIndex.ToString() + "  " + rootnode[j].ToString()
                              + "  " + errorcode_32.ToString() + " " + errorcode_64.ToString());
                                    this.rootnode[j].TreeView.BeginInvoke(new AddToTreeNode(this.AddChildNode), j, driverIndex, hostIndex,
                                           StringResource.StringResources.failed_addl_driver, 1, 1);
                                }

                            }
                        }
                    }
                    // The writer is shared by all workers, so writes are serialized on it; Flush keeps
                    // the temp file current for export.
                    lock (file)
                    {
                        file.WriteLine(strTxt);
                        file.Flush();
                    }
                }

                // reported is set before raising, so an exception thrown by a handler does not
                // make the catch raise CheckThread a second time.
                if (CheckThread != null)
                {
                    reported = true;
                    CheckThread(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                // The exception path still reports, so one failing host does not keep the
                // completion count below the host count.
                if (!reported && CheckThread != null)

                {
                    CheckThread(this, EventArgs.Empty);
                }
            }

            return null;
        }

        /// <summary>
        /// Runs on the UI thread; the indices were found on the worker when the call was posted, so
        /// they hold only if the tree has not been restructured in between.
        /// </summary>
        private void AddChildNode(int x, int y, int j, string text, int img, int def_img)
        {
            TreeNode childnode = new TreeNode(text, img, def_img);
            rootnode[x].Nodes[y].Nodes[j].Nodes.Add(childnode);
            // Expands the whole tree so each newly added status is visible.
            rootnode[x].TreeView.ExpandAll();
        }


    }
}
