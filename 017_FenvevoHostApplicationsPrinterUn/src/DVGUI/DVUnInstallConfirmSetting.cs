/*
 * Runs the driver-view confirmation page of the printer uninstall wizard. When the page loads,
 * queued work opens a modal LoadingWindow whose routine, HostAuthorizationProcess, checks each
 * selected host's authorization, confirms the driver is on that host, collects the printers that
 * use it and fills parameters.HostPropertyList. The status it returns decides whether the parent
 * dialog closes. On success, a separate thread records each host's bitness and builds a tree of
 * driver nodes with host children. Next stays disabled while lbMsg is visible, and Next rechecks
 * RPC support and driver presence using that stored bitness.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using Fenvevo.Core.CoreServices;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Core.CoreServices.BaseWizard;
using Fenvevo.Host.Data.HostInfoData;
using log4net;
using Fenvevo.Host.HostController;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard.DVGUI
{
    internal partial class DVUnInstallConfirmSetting : BaseDVUnInstallControl
    {        
        /// <summary>
        /// Names of the hosts that IsHostAuthorized rejected. The shown code only adds to this list
        /// and never clears it, so entries from an earlier authorization run would still count
        /// toward the checks below.
        /// </summary>
        private List<string> authcount = new List<string>();
        private static readonly ILog logger = LogManager.GetLogger("fenvevo.log");
        public DVUnInstallConfirmSetting()
        {
            InitializeComponent();
            // Hooks the base wizard's navigation events. Only the Next handler does any work; the
            // Back handler is empty.
            NextClick += new EventHandler<NextClickEventArgs>(buttonNext_Click);
            BackClick += new EventHandler<EventArgs>(buttonBack_Click);
        }

        /// <summary>
        /// Parameterless delegate used with Invoke and BeginInvoke so that the label show and hide
        /// methods run on the UI thread.
        /// </summary>
        public delegate void AddLabel();
        public delegate void InvokeProgressDelegate();
        private void buttonBack_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Checks each host entry again before moving on. A host without RPC support, or a driver
        /// that IsDriverInstalled does not return (null), blocks the step, shows the error message
        /// and closes the whole parent dialog. For example, with entries for hosts A and B, a
        /// missing driver on B stops at B even though A passed.
        /// </summary>
        private void buttonNext_Click(object sender, NextClickEventArgs e)
        {
            for (int index = 0; index < parameters.HostPropertyList.Count; ++index)
            {              
                    if (!huc.IsRPCsupported(parameters.HostPropertyList[index].HostName))
                    {
                        ShowErrorMessage();
                        e.AllowProceed = false;
                        BaseDVUnInstallationDlg baseDvUnInstDlg = (BaseDVUnInstallationDlg)this.ParentForm;
                        baseDvUnInstDlg.Close();
                        return;
                    }
                    else
                    {
                        for (int count = 0; count < parameters.HostPropertyList[index].PrinterDriverProperties.Count; count++)
                        {
                            DriverObject dObj = new DriverObject();
                            // Bit_Type is only set by BackgroundThread. Next cannot be clicked
                            // until that thread hides lbMsg, so the value is in place by the time
                            // this runs.
                            if (parameters.HostPropertyList[index].Bit_Type)
                            {
                                dObj = huc.IsDriverInstalled(parameters.HostPropertyList[index].HostName, parameters.HostPropertyList[index].PrinterDriverProperties[count].DriverName, true);
                            }
                            else
                            {
                                dObj = huc.IsDriverInstalled(parameters.HostPropertyList[index].HostName, parameters.HostPropertyList[index].PrinterDriverProperties[count].DriverName, false);
                            }
                            if (dObj == null)
                            {
                                ShowErrorMessage();
                                e.AllowProceed = false;
                                BaseDVUnInstallationDlg baseDvUninstDlg = (BaseDVUnInstallationDlg)this.ParentForm;
                                baseDvUninstDlg.Close();
                                return;
                            }
                        }
                    }
            }
        }
        public override Type NextStepType
        {
            get { return null; }
        }

        public override Type PrevStepType
        {
            get { return null; }
        }
        public void HideLabelToUI()
        {
            lbMsg.Visible = false;
        }

        public void AddLabelToUI()
        {
            lbMsg.Visible = true;
        }       

        /// <summary>
        /// Runs as the loading window's process routine. UI work is marshalled through Invoke. Each
        /// selected driver adds its own HostProperties entry, so a host chosen with two drivers
        /// appears twice in HostPropertyList. The result is set before CloseProgress on every path.
        /// </summary>
        public void HostAuthorizationProcess(IProgressSender progress)
        {
            // Shows the "please wait" label from the progress routine's thread. Through
            // lbMsg_VisibleChanged this disables Next while the authorization runs.
            this.Invoke(new AddLabel(AddLabelToUI));
            List<DriverValue> driverlist = new List<DriverValue>();
            driverlist = HostInfoManager.Instance.GetSelectedDrivers();
            for (int index = 0; index < driverlist.Count; index++)
            {
                // The new entry takes the same index as the driver it came from. The later write
                // at HostPropertyList[index] relies on this, so the list must be empty when the
                // routine starts.
                parameters.HostPropertyList.Add(new HostProperties(driverlist[index].HostName));
                try
                {                    
                    // A NullReferenceException from this check or from PrinterDriverList is
                    // reported as ErrorHostNotFound, and the routine ends at once.
                    if (!huc.IsHostAuthorized(driverlist[index].HostName))
                    {
                        authcount.Add(driverlist[index].HostName);
                        logger.Debug("HM printeruninstallation from driver view host not authorized" + driverlist[index].HostName);
                    }             
                }
                catch (NullReferenceException)
                {
                    progress.Result = StatusList.ErrorHostNotFound;
                    progress.CloseProgress();
                    return;
                }
                // This runs after each host. If every selected host is unauthorized, the result is
                // ListOfHostUnAuthorized. Otherwise, for example host 1 is fine and host 2 fails,
                // the result is ErrorHostIsNotAuthorised.
                if (authcount.Count != 0)
                {
                    if (authcount.Count == driverlist.Count)
                    {
                        progress.Result = StatusList.ListOfHostUnAuthorized;
                        progress.CloseProgress();
                        return;
                    }
                    else
                    {
                        progress.Result = StatusList.ErrorHostIsNotAuthorised;
                        progress.CloseProgress();
                        return;
                    }
                }                
                // Collects this driver's name together with the names of the printers on the host
                // that use it. It is attached to the matching host entry at the end of the
                // iteration.
                PrinterDriverParameters driverparameters = new PrinterDriverParameters();
                PrinterList printerList = new PrinterList();
                driverparameters.DriverName = driverlist[index].DriverName;
                try
                {
                    Cursor currentCursor = this.Cursor;

                    printerList = huc.PrinterDriverList(driverlist[index].HostName);

                    this.Cursor = currentCursor;
                }
                catch (NullReferenceException)
                {
                    progress.Result = StatusList.ErrorHostNotFound;
                    progress.CloseProgress();
                    return;
                }
                bool match_driver = false;
                DriverList driverlist_FromHost = new DriverList();
                // Picks which driver list to read from the host by its bitness. The selected
                // driver must appear in that list, matched by exact, case-sensitive name.
                if (huc.Ishost32bit(driverlist[index].HostName))
                {
                    driverlist_FromHost = huc.DriverList(driverlist[index].HostName, true);
                }
                else
                {
                    driverlist_FromHost = huc.DriverList(driverlist[index].HostName, false);
                }
                // The loop does not stop at the first match. Duplicates only log again; any single
                // match is enough to continue.
                for (int count = 0; count < driverlist_FromHost.Count; count++)
                {
                    if (driverlist_FromHost[count].DriverName == driverlist[index].DriverName)
                    {
                        logger.Debug("HM printeruninstallation from driver view driver list" + driverlist[index].DriverName + driverlist[index].HostName);
                        match_driver = true;
                    }
                }
                // A driver that is absent from the host ends the whole routine with
                // DriverNotFound. Earlier drivers that were already processed keep their entries,
                // but Load then closes the dialog.
                if (!match_driver)
                {
                    logger.Debug("HM printeruninstallation from driver view driver list" + driverlist[index].DriverName + driverlist[index].HostName);
                    progress.Result = StatusList.DriverNotFound;
                    progress.CloseProgress();
                    return;
                }
                // Keeps only printers whose DriverName equals the selected driver. Finding none is
                // not an error; the entry then carries an empty printer list.
                for (int printCount = 0; printCount < printerList.Count; printCount++)
                {

                    if (printerList[printCount].DriverName == driverlist[index].DriverName)
                    {
                        driverparameters.PrinterNames.Add(printerList[printCount].PrinterName);
                        logger.Debug("HM printeruninstallation from driver view printer for slected driver" + printerList[printCount].PrinterName);
                    }
                }
                parameters.HostPropertyList[index].PrinterDriverProperties.Add(driverparameters);
            }
            // Reached only when every selected driver passed all the checks. Hiding the label here
            // re-enables Next until Load shows it again for the tree-building thread.
            progress.Result = StatusList.NoError;
            progress.CloseProgress();
            lbMsg.Invoke(new AddLabel(HideLabelToUI));        
        }

        /// <summary>
        /// Delegates that let the worker thread add root and child nodes through the tree view's
        /// Invoke and BeginInvoke.
        /// </summary>
        private delegate void AddToDriverNode(TreeNode tnode);
        private delegate void AddToDriverSubNode(TreeNode tnode, string nc);

        private void DVUnInstallConfirmSetting_Load(object sender, EventArgs e)
        {
            // All of this runs later on the UI thread because of the BeginInvoke below. The parent
            // form is disabled while the modal LoadingWindow runs the authorization routine, then
            // enabled again.
            MethodInvoker work = delegate()
            {
                LoadingWindow loadingWindow = new LoadingWindow();
                {
                    try
                    {
                        loadingWindow.SetWindowCaption(LocalizeManager.GetLocalized("authorization"));
                        loadingWindow.SetHeaderText(StringResources.wait_while_host_authorizing);
                        loadingWindow.ProcessDelegate = new ProgressRoutineDelegate(HostAuthorizationProcess);
                        loadingWindow.SetProgressType(System.Windows.Forms.ProgressBarStyle.Marquee);
                        string columns = "MsProgressColumns";
                        // The string has no ';', so Split gives a single column name.
                        loadingWindow.SetColumns(columns.Split(';'));
                        // Turns off cancelling, so the window closes only when the routine calls
                        // CloseProgress.
                        loadingWindow.EnanleCancel = false;
                        BaseDVUnInstallationDlg p = (BaseDVUnInstallationDlg)this.ParentForm;
                        p.Enabled = false;
                        loadingWindow.ShowDialog();
                        p.Enabled = true;
                        // No status from the routine is treated as a failure: the parent dialog
                        // closes without a message.
                        if (loadingWindow.Result == null)
                        {
                            BaseDVUnInstallationDlg baseDvUnInstDlg = (BaseDVUnInstallationDlg)this.ParentForm;
                            baseDvUnInstDlg.Close();
                            return;
                        }
                        if (loadingWindow.Result != null && ((StatusList)loadingWindow.Result) == StatusList.DriverNotFound)
                        {
                            ShowErrorMessage();
                            BaseDVUnInstallationDlg  baseDvUnInstDlg = (BaseDVUnInstallationDlg)this.ParentForm;
                            baseDvUnInstDlg.Close();
                            return;
                        }
                        if (loadingWindow.Result != null && ((StatusList)loadingWindow.Result) == StatusList.ErrorHostIsNotAuthorised)
                        {
                            // The parent stays disabled while the access-denied box is shown, and
                            // then the dialog closes. In the all-hosts case below, the dialog
                            // closes first and the message comes afterwards.
                            p.Enabled = false;
                            MessageBox.Show(LocalizeManager.GetLocalized("acess_denied"), WorkbenchForm.Instance.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            BaseDVUnInstallationDlg  baseDvUnInstDlg = (BaseDVUnInstallationDlg)this.ParentForm;
                            baseDvUnInstDlg.Close();
                            return;
                        }
                        if (loadingWindow.Result != null && ((StatusList)loadingWindow.Result) == StatusList.ListOfHostUnAuthorized)
                        {
                            p.Enabled = false;
                            BaseDVUnInstallationDlg baseDvUnInstDlg = (BaseDVUnInstallationDlg)this.ParentForm;
                            baseDvUnInstDlg.Close();
                            MessageBox.Show(StringResources.access_denied_to_all, WorkbenchForm.Instance.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return;
                        }
                        // Host-not-found closes the dialog without its own message here.
                        if (loadingWindow.Result != null && ((StatusList)loadingWindow.Result) == StatusList.ErrorHostNotFound)
                        {
                            BaseDVUnInstallationDlg baseDvUnInstDlg = (BaseDVUnInstallationDlg)this.ParentForm;
                            baseDvUnInstDlg.Close();
                            return;
                        }
                        if (loadingWindow.Result != null && ((StatusList)loadingWindow.Result) == StatusList.NoError)
                        {
                            loadingWindow.CloseProgress();
                        }
                    }
                    catch (NullReferenceException)
                    {
                        loadingWindow.CloseProgress();
                        BaseDVUnInstallationDlg baseDvUnInstDlg = (BaseDVUnInstallationDlg)this.ParentForm;
                        baseDvUnInstDlg.Close();
                        return;
                    }
                }
                // Shows the label again before starting the tree thread, which keeps Next disabled
                // until that thread hides it.
                lbMsg.Visible = true;
                Thread backGroundWorker = new Thread(BackgroundThread);
                backGroundWorker.Start();
            };
            try
            {
                // Queues the work on the message loop, so the Load handler returns before the
                // modal window opens. Any exception from queuing is ignored, and the page then
                // stays without a tree.
                this.BeginInvoke(work);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs on its own thread after a successful authorization. It stores each host's bitness
        /// for the Next handler and builds the tree. For example, entries (A, X) and (B, X) give
        /// one root X with children A and B: the first pass creates X, and the second finds it by
        /// text.
        /// </summary>
        public void BackgroundThread()
        {
            try
            {
                this.Invoke(new AddLabel(AddLabelToUI));
                for (int hostcount = 0; hostcount < parameters.HostPropertyList.Count; hostcount++)
                {
                    // Host bitness is detected again here and written into the shared entry. The
                    // driver lists fetched on the next two lines are not read later in this
                    // method.
                    parameters.HostPropertyList[hostcount].Bit_Type = huc.Ishost32bit(parameters.HostPropertyList[hostcount].HostName);
                    DriverList dList = huc.DriverList(parameters.HostPropertyList[hostcount].HostName, parameters.HostPropertyList[hostcount].Bit_Type);
                    DriverList addHostDriverList = huc.AdditionalDriverList(parameters.HostPropertyList[hostcount].HostName, parameters.HostPropertyList[hostcount].Bit_Type);
                    for (int count = 0; count < parameters.HostPropertyList[hostcount].PrinterDriverProperties.Count; count++)
                    {
                        TreeNode driverNode = null;                        
                        // This only reads nodes that were already added on the UI thread, so a new
                        // driver node is added with Invoke, before the next host looks for it.
                        for (int tcount = 0; tcount < treeViewUnInstall.Nodes.Count; tcount++)
                        {
                            if (treeViewUnInstall.Nodes[tcount].Text == parameters.HostPropertyList[hostcount].PrinterDriverProperties[count].DriverName)
                            {
                                driverNode = treeViewUnInstall.Nodes[tcount];
                            }
                        }
                        if (driverNode == null)
                        {
                            driverNode = new TreeNode(parameters.HostPropertyList[hostcount].PrinterDriverProperties[count].DriverName);
                            if (treeViewUnInstall.InvokeRequired)
                            {
                                // Invoke waits until the node is added, so the BeginInvoke for the
                                // host child below finds its driver root by name.
                                treeViewUnInstall.Invoke(new AddToDriverNode(AddingToDriverNode), driverNode);
                            }
                        }
                        if (treeViewUnInstall.InvokeRequired)
                        {
                            TreeNode printerNode = new TreeNode(parameters.HostPropertyList[hostcount].HostName);
                            // The host child is added asynchronously. AddingToDriveSubNode finds
                            // the parent root by driver name text on the UI thread.
                            treeViewUnInstall.BeginInvoke(new AddToDriverSubNode(AddingToDriveSubNode), printerNode, parameters.HostPropertyList[hostcount].PrinterDriverProperties[count].DriverName);
                        }
                    }
                }
                lbMsg.Invoke(new AddLabel(HideLabelToUI));
            }
            catch (Exception e1)
            {
                // Exceptions are only logged. If one happens before the label is hidden, lbMsg
                // stays visible and Next stays disabled.
                logger.Debug("HM printeruninstallation from driver view exception from background thread" + e1.Message);
            }
        }
        /// <summary>
        /// Runs on the UI thread; it adds a driver root and expands the tree so all host children
        /// stay visible.
        /// </summary>
        private void AddingToDriverNode(TreeNode tnode)
        {
            treeViewUnInstall.Nodes.Add(tnode);
            treeViewUnInstall.ExpandAll();
        }
       
        /// <summary>
        /// Attaches the host node under the first root whose text equals the driver name. If no
        /// root matches, the node is not added.
        /// </summary>
        private void AddingToDriveSubNode(TreeNode tnode,string drivername)
        {
            for (int tcount1 = 0; tcount1 < treeViewUnInstall.Nodes.Count; tcount1++)
            {
                if (treeViewUnInstall.Nodes[tcount1].Text == drivername)
                {
                    treeViewUnInstall.Nodes[tcount1].Nodes.Add(tnode);
                    treeViewUnInstall.ExpandAll(); 
                    break;
                }
            }
        }            
        /// <summary>
        /// Disables the parent form's control keyed "buttonNext" while the label shows and enables
        /// it again when the label hides. The parent must hold a top-level control with that name,
        /// or the indexer lookup returns nothing.
        /// </summary>
        private void lbMsg_VisibleChanged(object sender, EventArgs e)
        {
            ControlCollection btncol = this.ParentForm.Controls;
            if (lbMsg.Visible)
            {
                btncol["buttonNext"].Enabled = false;
            }
            else
            {
                btncol["buttonNext"].Enabled = true;
            }
        }      
    }
}
