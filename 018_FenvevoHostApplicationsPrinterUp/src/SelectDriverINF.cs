/*
 * Builds and checks one wizard page that pairs each selected printer driver on each host with
 * chosen INF files. The Load handler posts work to the UI thread. That work groups the selected
 * drivers by host into parameters.HostPropertyList, runs HostAuthorizationProcess inside a
 * LoadingWindow, and then starts BackgroundThread. BackgroundThread asks puc which 32-bit and
 * 64-bit drivers each host has, sets the presence flags, and calls DisplayTree to fill the tree.
 * The Have Disk button checks one chosen file against every host and driver pair, stores the
 * accepted paths and updates the tree. Next starts a worker running buttonNextExecute, which
 * reports AllowProceed to the wizard's NextClickExecuted. While lbMsg is visible,
 * lbMsg_VisibleChanged keeps Next and Have Disk disabled.
 */
using System;
using System.Windows.Forms;
using Core.CoreServices;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Host.HostController;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;
namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    using HostController = Fenvevo.Host.HostController.HostController;

    /*
    * Class Name  : SelectDriverINF
    * Description : Class to display the selected driver and hosts and selecting the inf file 
    *               for the drivers of all the hosts
    */
    internal partial class SelectDriverINF : PrinterUpgradeControl
    {
        /// <summary>
        /// The designer's Dispose disposes this container only when it is not null; nothing in this
        /// class assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// A parameterless delegate. Worker threads pass it to Invoke or BeginInvoke so that
        /// AddLabelToUI and HideLabelToUI run on the UI thread.
        /// </summary>
        public delegate void AddLabel();
        ListView temp_drvlst = new ListView();
        /// <summary>
        /// Collects the names of hosts that fail the authorization check in
        /// HostAuthorizationProcess. Its count, compared with the host count, chooses result code 2
        /// or 3.
        /// </summary>
        List<string> authcount = new List<string>();
        private log4net.ILog logger = log4net.LogManager.GetLogger("fenvevo.log");

       
       
        /// <summary>
        /// InitializeComponent must run first so that the controls exist before the wizard's
        /// NextClick and BackClick events can reach the handlers.
        /// </summary>
        public SelectDriverINF()
        {
            InitializeComponent();
            NextClick += new EventHandler<NextClickEventArgs>(buttonNext_Click);
            BackClick += new EventHandler<EventArgs>(buttonBack_Click);

            

            
        }
        private void buttonBack_Click(object sender, EventArgs e)
        {
           
        }
        /// <summary>
        /// Setting Visible to false raises lbMsg_VisibleChanged, which enables Next and Have Disk
        /// again. This touches a control, so worker threads must reach it through Invoke.
        /// </summary>
        public void HideLabelToUI()
        {
            lbMsg.Visible = false;
        }
        /// <summary>
        /// Showing the label raises lbMsg_VisibleChanged, which disables Next and Have Disk while a
        /// long check runs.
        /// </summary>
        public void AddLabelToUI()
        {
            lbMsg.Visible = true;
            lbMsg.Show();
        }
      
        /// <summary>
        /// Used by BackgroundThread to marshal DisplayTree onto the UI thread, because DisplayTree
        /// changes the TreeView.
        /// </summary>
        public delegate void InvokeProgressDelegate();
        
        

        /// <summary>
        /// Runs on the worker thread started by buttonNext_Click. Hosts are checked in list order:
        /// first RPC support, then each driver's INF paths for every bitness marked present. The
        /// first failure reports AllowProceed false and returns. If every check passes, the label
        /// is hidden and AllowProceed true is reported. Reports go through BeginInvoke, so this
        /// thread does not wait for the wizard to handle them.
        /// </summary>
        private void buttonNextExecute()
        {
            try
            {
                // Invoke is synchronous, so the label is visible and both buttons are disabled
                // before any check starts. This stops a second Next or Have Disk click while the
                // checks run.
                this.Invoke(new AddLabel(AddLabelToUI));
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    // If any host lacks RPC support, the whole wizard ends: an error is shown, the
                    // form is disabled, failure is reported and the form is closed.
                    if (!puc.IsRPCsupported(parameters.HostPropertyList[i].HostName))
                    {
                        BaseDVUpgradeDlg form1 = (BaseDVUpgradeDlg)this.ParentForm;
                        // The failure paths below run ShowErrorMessage, MessageBox and the form
                        // calls on the UI thread through Invoke or BeginInvoke.
                        this.Invoke((MethodInvoker)delegate { ShowErrorMessage(); form1.Enabled = false; });

                        // If no handler is attached to NextClickExecuted, no result is reported,
                        // but the form is still closed.
                        if (((BaseDVUpgradeDlg)(this.ParentForm)).NextClickExecuted != null)
                        {
                            NextClickEventArgs eventArgs = new NextClickEventArgs();
                            eventArgs.AllowProceed = false;

                            NextClickExecutedDelegate CNDelegate = new NextClickExecutedDelegate(buttonNextClickExecuted);
                            this.BeginInvoke(CNDelegate, this, eventArgs); //Begin Invoke your function

                        }
                        // Both delegates are queued on the same control with BeginInvoke, so the
                        // failure report runs before Close.
                        this.BeginInvoke((MethodInvoker)delegate { form1.Close(); });
                        return;


                    }
                    // For each driver, the 32-bit check runs before the 64-bit one. A driver
                    // marked present in both bitnesses needs both Inf_Filepath and Inf_Filepath64.
                    for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                    {
                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Is32BitDriverPresent)
                        {
                            // A null path and an empty path both count as no INF file chosen.
                            if ((parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath == null) || (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath == ""))
                            {
                                BaseDVUpgradeDlg form1 = (BaseDVUpgradeDlg)this.ParentForm;

                                // The message box runs inside a synchronous Invoke, so the worker
                                // waits until the user dismisses it. Because of that wait, the
                                // captured i and j still hold the current driver. The form stays
                                // disabled while the box is shown.
                                this.Invoke((MethodInvoker)delegate { form1.Enabled = false;

                                // The format arguments are the driver's name and the 32-bit label
                                // text.
                                string message4 = string.Format(StringResources.select_inffile_fo_all_drivers,
                                    parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, StringResources.inffile_32bit);

                                MessageBox.Show(form1,
                                                                message4,
                                                                WorkbenchForm.Instance.ApplicationName,
                                                                MessageBoxButtons.OK,
                                                                MessageBoxIcon.Asterisk);

                                form1.Enabled = true; });

                                // Reports that the wizard may not proceed. The label is then
                                // hidden so the buttons come back and the user can pick the
                                // missing file with Have Disk.
                                if (((BaseDVUpgradeDlg)(this.ParentForm)).NextClickExecuted != null)
                                {
                                    NextClickEventArgs eventArgs = new NextClickEventArgs();
                                    eventArgs.AllowProceed = false;

                                    NextClickExecutedDelegate CNDelegate = new NextClickExecutedDelegate(buttonNextClickExecuted);
                                    this.BeginInvoke(CNDelegate, this, eventArgs); //Begin Invoke your function

                                }
                                // lbMsg is a child of this control, so this Invoke runs on the
                                // same UI thread as this.Invoke.
                                lbMsg.Invoke(new AddLabel(HideLabelToUI));
                                return;
                            }
                        }
                        // Same check as the 32-bit block above, using Inf_Filepath64 and the
                        // 64-bit label in the message.
                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Is64BitDriverPresent)
                        {
                            if ((parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64 == null) || (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64 == ""))
                            {
                                BaseDVUpgradeDlg form1 = (BaseDVUpgradeDlg)this.ParentForm;
                                this.Invoke((MethodInvoker)delegate { form1.Enabled = false;

                                string message4 = string.Format(StringResources.select_inffile_fo_all_drivers,
                                    parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, StringResources.inffile_64bit);

                                MessageBox.Show(form1,
                                                                message4,
                                                                WorkbenchForm.Instance.ApplicationName,
                                                                MessageBoxButtons.OK,
                                                                MessageBoxIcon.Asterisk);

                                form1.Enabled = true; });
                                if (((BaseDVUpgradeDlg)(this.ParentForm)).NextClickExecuted != null)
                                {
                                    NextClickEventArgs eventArgs = new NextClickEventArgs();
                                    eventArgs.AllowProceed = false;

                                    NextClickExecutedDelegate CNDelegate = new NextClickExecutedDelegate(buttonNextClickExecuted);
                                    this.BeginInvoke(CNDelegate, this, eventArgs); //Begin Invoke your function

                                }
                                lbMsg.Invoke(new AddLabel(HideLabelToUI));
                              
                                
                                return;
                            }
                        }
                    }
                }
                // All hosts and drivers passed. The label is hidden before the success report so
                // the buttons are enabled again whatever the wizard does next.
                lbMsg.Invoke(new AddLabel(HideLabelToUI));
                if (((BaseDVUpgradeDlg)(this.ParentForm)).NextClickExecuted != null)
                {
                    NextClickEventArgs eventArgs = new NextClickEventArgs();
                    eventArgs.AllowProceed = true;

                    NextClickExecutedDelegate CNDelegate = new NextClickExecutedDelegate(buttonNextClickExecuted);
                    this.BeginInvoke(CNDelegate, this, eventArgs); //Begin Invoke your function

                }
            }
            catch (Exception e)
            {
                // Any exception from the checks is logged. Failure is then posted to the UI thread
                // only if the window handle exists, since BeginInvoke needs a created handle.
                logger.Debug("HM printerupgrade from host view inf file selection exception" + e.Message);
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        // A page already left through Back has no wizard to report to.
                        if (this.ParentForm == null)
                            return;
                        // This code already runs on the UI thread, so it hides the label and calls
                        // buttonNextClickExecuted directly instead of posting it again.
                        HideLabelToUI();

                        if (((BaseDVUpgradeDlg)(this.ParentForm)).NextClickExecuted != null)
                        {
                            NextClickEventArgs nceargs = new NextClickEventArgs();
                            nceargs.AllowProceed = false;
                            buttonNextClickExecuted(this, nceargs);
                        }
                    });
                }
            }
        }
        /// <summary>
        /// Its signature matches buttonNextClickExecuted, so BeginInvoke can pass the sender and
        /// the arguments through.
        /// </summary>
        private delegate void NextClickExecutedDelegate(object sender, NextClickEventArgs args);

        /// <summary>
        /// Forwards the result to the parent wizard. It must run on the UI thread, and it needs
        /// ParentForm to be a BaseDVUpgradeDlg.
        /// </summary>
        private void buttonNextClickExecuted(object sender, NextClickEventArgs e)
        {
            ((BaseDVUpgradeDlg)(this.ParentForm)).NextClickExecuted(this, e);
        }
        /// <summary>
        /// The RPC and INF checks run on a new thread so the UI stays responsive. The current
        /// cultures are copied to it so that StringResources text built on the worker uses the same
        /// language as the UI.
        /// </summary>
        private void buttonNext_Click(object sender, NextClickEventArgs e)
        {
            System.Threading.Thread thr1 = new Thread(new ThreadStart(buttonNextExecute));
            thr1.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            thr1.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            thr1.Start();
        }
        /// <summary>
        /// The page cannot go back; PrevStepType is null as well.
        /// </summary>
        public override bool BackButtonEnable
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// After a successful Next, the wizard moves to the confirmation page.
        /// </summary>
        public override Type NextStepType
        {
            get
            {
                return (typeof(DVUpgradeConfirmSetting));
            }
        }
        public override Type PrevStepType
        {
            get
            {
                return null;
            }
        }
        
        
        /// <summary>
        /// Finds a top-level driver node whose text equals the name and version in the form
        /// DisplayTree uses. For example, DriverName "DrvA" and version "1.2" match the node text
        /// "DrvA(1.2)". CompareTo is a culture-sensitive comparison, and a result of 0 means a
        /// match. Returns -1 when nothing matches or when an exception is thrown.
        /// </summary>
        private int GetDriverNodeIndex(string DriverName,string version)
        {
            try
            {
                for (int i = 0; i < treeView_dv_upgrade.Nodes.Count; i++)
                {
                    string temp = DriverName + "(" + version + ")";
                    if (temp.CompareTo(treeView_dv_upgrade.Nodes[i].Text) == 0)
                    {
                        return i;
                    }
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }
        /// <summary>
        /// Looks for a host node under the driver node at index. If a child's text contains the
        /// inf_selected suffix, the expected text gets a space and that suffix added. For example,
        /// host "H1" matches both "H1" and "H1 " followed by the suffix. An index out of range is
        /// caught and gives -1.
        /// </summary>
        private int GetHostNodeIndex(string HostName, int index)
        {
            try
            {
                for (int i = 0; i < treeView_dv_upgrade.Nodes[index].Nodes.Count; i++)
                {
                    string temp = HostName;
                    if (treeView_dv_upgrade.Nodes[index].Nodes[i].Text.Contains(StringResources.inf_selected))
                        temp = temp + " " + StringResources.inf_selected;
                    if (temp.CompareTo(treeView_dv_upgrade.Nodes[index].Nodes[i].Text) == 0)
                        return i;
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// Returns the position of the first host entry whose name matches exactly, or -1 if there
        /// is none.
        /// </summary>
        private int FindHostPropertyIndex(string HostName)
        {
            for (int i = 0; i < parameters.hostPropertyList.Count; i++)
            {
                if (HostName.CompareTo(parameters.hostPropertyList[i].HostName) == 0)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns the position of the named driver within the host entry at index, or -1 if there
        /// is none. The index must be a valid host position.
        /// </summary>
        private int FindHostProperties(string DriverName, int index)
        {
            for (int i = 0; i < parameters.hostPropertyList[index].Printer_DriverParam.Count; i++)
            {
                if (DriverName.CompareTo(parameters.hostPropertyList[index].Printer_DriverParam[i].DriverName) == 0)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Assigned to LoadingWindow.ProcessDelegate during Load. The code left in Result tells
        /// Load what to do: 0 means every host is authorized, 2 means some hosts were refused, 3
        /// means all hosts were refused, and 1 means a NullReferenceException occurred during the
        /// check. Every path sets Result before it calls CloseProgress. For example, with 3 hosts
        /// and 1 refused, authcount holds 1 name, which is not 3, so the result is 2.
        /// </summary>
        public void HostAuthorizationProcess(Fenvevo.Device.Applications.CommonDeviceProperties.IProgressSender progress)
        {

            for (int j = 0; j < parameters.HostPropertyList.Count; j++)
            {
                try
                {
                    if (!puc.IsHostAuthorized(parameters.HostPropertyList[j].HostName))
                        authcount.Add(parameters.HostPropertyList[j].HostName);
                }
                catch (NullReferenceException)
                {
                    // A NullReferenceException from any host stops the loop at once. Hosts after
                    // it are not checked.
                    progress.Result = 1;
                    progress.CloseProgress();
                    return;
                }
            }



            if (authcount.Count != 0)
            {
                string s = "";
                for (int i = 0; i < authcount.Count; i++)
                {
                    s = s + " " + authcount[i];
                }
                // Equal counts mean that every host in the list was refused.
                if (authcount.Count == parameters.HostPropertyList.Count)
                {
                    progress.Result = 3;
                    progress.CloseProgress();
                }
                else
                {
                    progress.Result = 2;
                    progress.CloseProgress();
                }
            }
            else
            {
                progress.Result = 0;
                progress.CloseProgress();
            }
        }

        
        /// <summary>
        /// The work is posted with BeginInvoke, so it runs after this handler returns. If posting
        /// throws, the error is swallowed and the page stays empty.
        /// </summary>
        private void SelectDriverINF_Load(object sender, EventArgs e)
        {
            try
            {
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    List<Fenvevo.Host.Data.HostInfoData.DriverValue> list = new List<Fenvevo.Host.Data.HostInfoData.DriverValue>();
                    list = HostInfoManager.Instance.GetSelectedDrivers();
                    // The list is built only when it is empty, so existing entries are not added
                    // again.
                    if (parameters.HostPropertyList.Count == 0)
                    {
                        try
                        {
                            // Groups the flat list of selected drivers by host. For example,
                            // (H1,A), (H1,B), (H2,A) becomes H1 with [A,B] and H2 with [A]. A
                            // repeated host and driver pair adds nothing.
                            for (int i = 0; i < list.Count; i++)
                            {
                                int index = FindHostPropertyIndex(list[i].HostName);
                                if (index < 0)
                                {
                                    // Count is read before Add, so index points at the entry that
                                    // is about to be added.
                                    index = parameters.hostPropertyList.Count;
                                    parameters.HostPropertyList.Add(new Fenvevo.Host.Applications.PrinterUpgradeWizard.HostProperties(list[i].HostName));
                                }
                                int index1 = FindHostProperties(list[i].DriverName, index);
                                if (index1 == -1)
                                {
                                    PrinterDriverParam param = new PrinterDriverParam();
                                    param.DriverName = list[i].DriverName;
                                    param.DriverCategory = (HostController.EDriverCategory)list[i].Category;
                                    param.Driver_Version = list[i].DriverVersion;
                                    index1 = parameters.HostPropertyList[index].Printer_DriverParam.Count;
                                    logger.Debug("HM printerupgrade from host view orinter driver values" + param.DriverName + " " + param.DriverCategory + param.Driver_Version);
                                    parameters.HostPropertyList[index].Printer_DriverParam.Add(param);
                                    // The return leaves the rest of the list unprocessed. It also
                                    // skips authorization and the background thread.
                                    if (list[i].Category == 10)  //cpca drivers cannot be upgraded simply block UI
                                    {
                                        lbMsg.Visible = false;
                                        ShowNotSupportedErrorMessage();
                                        BaseDVUpgradeDlg form1 = (BaseDVUpgradeDlg)this.ParentForm;
                                        form1.Close();
                                        return;
                                    }
                                }
                            }

                            // The window runs HostAuthorizationProcess with a marquee bar and no
                            // cancel button. The wizard form is disabled only while the modal
                            // dialog is open.
                            LoadingWindow loading = new LoadingWindow();
                            
                            try
                            {
                                
                                loading.SetWindowCaption(Fenvevo.Device.Applications.CommonDeviceProperties.LocalizeManager.GetLocalized("authorization"));
                                loading.SetHeaderText(StringResources.wait_while_host_authorizing);
                                loading.EnanleCancel = false;
                                loading.ProcessDelegate = HostAuthorizationProcess;
                                loading.SetProgressType(ProgressBarStyle.Marquee);
                                string colsString = "MsProgressColumns";
                                // Splitting this literal on ';' gives a one-element array.
                                loading.SetColumns(colsString.Split(';'));
                                Form form1 = (BaseDVUpgradeDlg)this.ParentForm;
                                form1.Enabled = false;
                                loading.ShowDialog();
                                form1.Enabled = true;

                                // A null Result closes the wizard without a message.
                                if (loading.Result == null)
                                {
                                    BaseDVUpgradeDlg form = (BaseDVUpgradeDlg)this.ParentForm;
                                    form.Close();
                                    return;
                                }

                                // Result 2 means some hosts were refused: a message is shown, then
                                // the wizard closes.
                                if (loading.Result != null && (int)loading.Result == 2)
                                {
                                    form1.Enabled = false;
                                    MessageBox.Show(Fenvevo.Device.Applications.CommonDeviceProperties.LocalizeManager.GetLocalized("acess_denied"), WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        
                                    
                                    BaseDVUpgradeDlg form = (BaseDVUpgradeDlg)this.ParentForm;
                                    form.Close();
                                    return;
                                }
                                // Result 3 means every host was refused: the wizard closes first
                                // and the message comes after.
                                if (loading.Result != null && (int)loading.Result == 3)
                                {

                                    form1.Enabled = false;
                                    BaseDVUpgradeDlg form = (BaseDVUpgradeDlg)this.ParentForm;
                                    form.Close();
                                    MessageBox.Show(StringResources.access_denied_to_all, WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    
                                    return;
                                }
                                // Result 1 comes from the NullReferenceException path in
                                // HostAuthorizationProcess; the wizard closes without a message.
                                if (loading.Result != null && (int)loading.Result == 1)
                                {
                                    BaseDVUpgradeDlg form = (BaseDVUpgradeDlg)this.ParentForm;
                                    form.Close();
                                    return;
                                }
                                // Only Result 0 falls through to show the label and start
                                // BackgroundThread.
                                if (loading.Result != null && (int)loading.Result == 0)
                                {
                                    loading.CloseProgress();
                                }


                            }
                            catch (NullReferenceException)
                            {
                                // A NullReferenceException while setting up or reading the loading
                                // window also closes the wizard.
                                BaseDVUpgradeDlg form = (BaseDVUpgradeDlg)this.ParentForm;
                                form.Close();
                                return;

                            }
                        }
                        catch (NullReferenceException e1)
                        {
                            // Other NullReferenceExceptions from the grouping loop are only
                            // logged. Execution then goes on to the background thread with
                            // whatever entries were built.
                            logger.Debug("HM printerupgrade from host view inf file selection exception" + e1.Message);
                            
                            
                        }

                    }
                    // Shown while BackgroundThread queries the hosts. DisplayTree or the exception
                    // path hides it again.
                    lbMsg.Visible = true;
                    try
                    {
                        System.Threading.Thread thr1 = new Thread(new ThreadStart(BackgroundThread));
                        thr1.Start();
                    }
                    catch (Exception)
                    {
                    }
                });
                // This runs before the posted delegate, so the label is hidden first and shown
                // again later at the marked step.
                lbMsg.Visible = false;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs off the UI thread. For each host it fetches the 32-bit and 64-bit driver lists and
        /// the host's bitness, where Ishost32bit sets Bit_Type true for a 32-bit host. A host whose
        /// own bitness list is empty is removed and the removal is remembered. For each driver
        /// entry it sets the presence flags by name match. A driver missing its host's own bitness
        /// ends the wizard at once. Finally, an empty host list or any removal also ends the
        /// wizard; otherwise DisplayTree fills the tree.
        /// </summary>
        public void BackgroundThread()
        {
            try
            {
                bool flag = false;
                DriverList drvlstbit = new DriverList();
                DriverList drvlstbit1 = new DriverList();
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    drvlstbit = puc.DriverList(parameters.HostPropertyList[i].HostName, StringResources.x_thirtytwo_bit);
                    drvlstbit1 = puc.DriverList(parameters.HostPropertyList[i].HostName, StringResources.x_sixtyfour_bit);
                    parameters.HostPropertyList[i].Bit_Type = puc.Ishost32bit(parameters.hostPropertyList[i].HostName);
                    // After a removal, i-- keeps the next host from being skipped. For example,
                    // with [H1,H2,H3], removing H1 makes i -1; the loop raises it to 0, which is
                    // now H2.
                    if ((parameters.HostPropertyList[i].Bit_Type) && (drvlstbit.Count == 0))
                    {
                        flag = true;
                        parameters.hostPropertyList.Remove(parameters.hostPropertyList[i]);
                        i--;
                        continue;
                    }
                    if ((!parameters.hostPropertyList[i].Bit_Type) && (drvlstbit1.Count == 0))
                    {
                        flag = true;
                        parameters.hostPropertyList.Remove(parameters.hostPropertyList[i]);
                        i--;
                        continue;
                    }
                    // Each entry is matched by exact driver name. The break stops at the first
                    // match in each list. An entry with no match keeps the flag value it already
                    // had.
                    for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                    {
                        for (int k = 0; k < drvlstbit.Count; k++)
                        {
                            if (drvlstbit[k].DriverName == parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName)
                            {
                                // On a 64-bit host, a 32-bit match for DirectPrintPortrait,
                                // UniversalPrintPortrait or FullDriver is recorded as not present.
                                // Every other category, or any match on a 32-bit host, is recorded
                                // as present together with the list's version.
                                if (((parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.DirectPrintPortrait)
                                    || (parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.UniversalPrintPortrait)
                                    || (parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.FullDriver)) && (!parameters.HostPropertyList[i].Bit_Type))
                                {
                                    parameters.HostPropertyList[i].Printer_DriverParam[j].Is32BitDriverPresent = false;
                                    break;
                                }
                                else
                                {
                                    parameters.HostPropertyList[i].Printer_DriverParam[j].Is32BitDriverPresent = true;
                                    parameters.HostPropertyList[i].Printer_DriverParam[j].INF_Driver_Version32bit = drvlstbit[k].Version; //added to Store the INF Driver Version of the Driver Retrieved From  32 bit driver list in the Robust side
                                    break;
                                }
                            }
                        }

                        for (int k = 0; k < drvlstbit1.Count; k++)
                        {
                            if (drvlstbit1[k].DriverName == parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName)
                            {
                                // The mirror rule: on a 32-bit host, those three categories are
                                // not counted as present in 64-bit.
                                if (((parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.DirectPrintPortrait)
                                    || (parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.UniversalPrintPortrait)
                                    || (parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.FullDriver)) && (parameters.HostPropertyList[i].Bit_Type))
                                {
                                    parameters.HostPropertyList[i].Printer_DriverParam[j].Is64BitDriverPresent = false;
                                    break;

                                }
                                else
                                {
                                    parameters.HostPropertyList[i].Printer_DriverParam[j].Is64BitDriverPresent = true;
                                    parameters.HostPropertyList[i].Printer_DriverParam[j].INF_Driver_Version32bit = drvlstbit1[k].Version;
                                    break;
                                }
                            }
                        }
                        // A 32-bit host needs the 32-bit driver. If it is missing, the error is
                        // shown and the form closed through a synchronous Invoke before this
                        // thread returns.
                        if ((parameters.HostPropertyList[i].Bit_Type) && (!parameters.HostPropertyList[i].Printer_DriverParam[j].Is32BitDriverPresent))
                        {
                            BaseDVUpgradeDlg form1 = (BaseDVUpgradeDlg)this.ParentForm;
                            this.Invoke((MethodInvoker)delegate { form1.Enabled = false; ShowErrorMessage(); form1.Close(); });
                            return;

                        }
                        // A 64-bit host needs the 64-bit driver, with the same shutdown steps.
                        if ((!parameters.hostPropertyList[i].Bit_Type) && (!parameters.HostPropertyList[i].Printer_DriverParam[j].Is64BitDriverPresent))
                        {
                            BaseDVUpgradeDlg form1 = (BaseDVUpgradeDlg)this.ParentForm;
                            this.Invoke((MethodInvoker)delegate { form1.Enabled = false; ShowErrorMessage(); form1.Close(); });
                            return;
                        }
                    }
                }
                // Every host was removed for lacking drivers, so nothing is left to show.
                if (parameters.hostPropertyList.Count == 0)
                {
                    BaseDVUpgradeDlg form1 = (BaseDVUpgradeDlg)this.ParentForm;
                    this.Invoke((MethodInvoker)delegate { form1.Enabled = false; ShowErrorMessage(); form1.Close(); });
                    return;
                }
                // Even when some hosts remain, removing any host ends the wizard.
                if (flag)
                {
                    BaseDVUpgradeDlg form1 = (BaseDVUpgradeDlg)this.ParentForm;
                    this.Invoke((MethodInvoker)delegate { form1.Enabled = false; ShowErrorMessage(); form1.Close(); });
                    return;
                }
                // DisplayTree changes the TreeView and lbMsg, so it must run on the UI thread.
                this.Invoke(new InvokeProgressDelegate(DisplayTree));
            }
            catch (Exception ex)
            {
                logger.Debug("HM printerupgrade from host view inf file selection exception" + ex.Message);
                // Hiding the label enables the buttons again. The handle check guards BeginInvoke,
                // which needs a created window handle.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new AddLabel(HideLabelToUI));
                }
            }

        }
        /// <summary>
        /// Under the given driver and host node, each child whose text equals bittype gets path as
        /// its first child's text. If that child has no children yet, path is added as a new child.
        /// For example, with host children [32, 64] and bittype 64, an empty 64 node gains one path
        /// node, and a filled one has its first child's text replaced. The indexes must be valid,
        /// because nothing here catches an out-of-range index.
        /// </summary>
        public void FindNode(string path,string bittype,int driverindex,int hostindex)
        {
            logger.Debug("HM printerupgrade from host view inf file find node" + path + bittype.ToString()
              + driverindex.ToString() + hostindex.ToString());
            for (int i = 0; i < treeView_dv_upgrade.Nodes[driverindex].Nodes[hostindex].Nodes.Count; i++)
            {
                    if (treeView_dv_upgrade.Nodes[driverindex].Nodes[hostindex].Nodes[i].Text == bittype)
                    {
                        if (treeView_dv_upgrade.Nodes[driverindex].Nodes[hostindex].Nodes[i].Nodes.Count != 0)
                        {
                            treeView_dv_upgrade.Nodes[driverindex].Nodes[hostindex].Nodes[i].Nodes[0].Text = path;
                        }
                        else
                        {
                            treeView_dv_upgrade.Nodes[driverindex].Nodes[hostindex].Nodes[i].Nodes.Add(path);
                        }
                    }
            }
        }
        /// <summary>
        /// Builds a tree with driver "Name(version)" nodes at the top, host nodes below them,
        /// bitness label nodes below those, and INF paths at the bottom. The first host seen for a
        /// driver and version gets bitness nodes for whichever paths are set. Later hosts under the
        /// same driver and version get only the branch for their own bitness, where Bit_Type true
        /// means 32-bit. A host already present under that driver adds nothing. Expanding all nodes
        /// and hiding the label come last, and hiding the label enables the buttons again.
        /// </summary>
        public void DisplayTree()
        {
            for (int i = 0; i < parameters.HostPropertyList.Count; i++)
            {
                for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                {
                    int index = GetDriverNodeIndex(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Version);
                    if (index == -1)
                    {
                        TreeNode driver_node = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName
                            + "(" + parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Version + ")");
                        treeView_dv_upgrade.Nodes.Add(driver_node);
                        TreeNode host_node = new TreeNode(parameters.HostPropertyList[i].HostName);
                        driver_node.Nodes.Add(host_node);
                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath != null)
                        {
                            TreeNode bittype32 = new TreeNode(StringResources.x_thirtytwo_bit);
                            host_node.Nodes.Add(bittype32);
                            TreeNode path32 = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath);
                            bittype32.Nodes.Add(path32);
                        }
                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64 != null)
                        {
                            TreeNode bittype64 = new TreeNode(StringResources.x_sixtyfour_bit);
                            host_node.Nodes.Add(bittype64);
                            TreeNode path64 = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64);
                            bittype64.Nodes.Add(path64);
                        }
                    }
                    else
                    {
                        int hostindex = GetHostNodeIndex(parameters.HostPropertyList[i].HostName, index);
                        if (hostindex == -1)
                        {
                            TreeNode host_node = new TreeNode(parameters.HostPropertyList[i].HostName);
                            treeView_dv_upgrade.Nodes[index].Nodes.Add(host_node);
                            if (parameters.HostPropertyList[i].Bit_Type)
                            {
                                if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath != null)
                                {
                                    TreeNode bittype32 = new TreeNode(StringResources.x_thirtytwo_bit);
                                    host_node.Nodes.Add(bittype32);
                                    TreeNode path32 = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath);
                                    bittype32.Nodes.Add(path32);
                                }
                            }
                            else
                            {
                                if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64 != null)
                                {
                                    TreeNode bittype32 = new TreeNode(StringResources.x_sixtyfour_bit);
                                    host_node.Nodes.Add(bittype32);
                                    TreeNode path32 = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64);
                                    bittype32.Nodes.Add(path32);
                                }
                            }
                        }
                    }
                }
            }
            treeView_dv_upgrade.ExpandAll();
            lbMsg.Visible = false;
        }
        /// <summary>
        /// Unless the dialog returns OK, nothing changes. Otherwise, every host and driver pair
        /// tests the same file for each bitness marked present. puc reports the file's environment
        /// and the version on that host. The version is parsed to an int array and passed to
        /// checkForDriver, and a true result accepts the file as that bitness's path. Accepted
        /// paths are then written into the tree. Any exception is swallowed, so a failure partway
        /// leaves earlier pairs updated.
        /// </summary>
        private void button_havedisk_Click(object sender, EventArgs e)
        {
            try
            {
                HaveDiskDlg havediskForm = new HaveDiskDlg();
                bool set_flag = false;
                DialogResult result = havediskForm.ShowDialog();
                if (result != DialogResult.OK)
                    return;
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                    {
                        bool flag = false;
                        bool flag64 = false;
                        string ver = "";
                        string ver64 = "";
                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Is32BitDriverPresent)
                        {
                            HostController.EEnvironment env = puc.checkDriverType(havediskForm.FilePath);
                            ver = puc.checkVersion(havediskForm.FilePath, parameters.HostPropertyList[i].HostName);

                            // The three listed categories get Driver_Bit_Type "none"; every other
                            // category gets the 32-bit label.
                            if ((parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.UniversalPrintPortrait)
                                || (parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.DirectPrintPortrait)
                                    || (parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.FullDriver))
                            {
                                parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Bit_Type = "none";

                            }
                            else
                            {
                                parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Bit_Type = StringResources.x_thirtytwo_bit;
                            }
                            int[] checkerVersion = puc.parseAndconvert(ver);
                            // checkForDriver gets the host index i, not the driver index, together
                            // with the whole parameters object.
                            flag = puc.checkForDriver(i, env, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, checkerVersion,parameters, havediskForm.FilePath);
                            logger.Debug("HM printerupgrade from host view inf file selection  ---- 32 check driver called " +
                                i.ToString() + j.ToString() + "  " + env + "  " + parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName + "  " +
                                checkerVersion + "  " + parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory.ToString() + "  " + havediskForm.FilePath);
                        }
                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Is64BitDriverPresent)
                        {
                            HostController.EEnvironment env = puc.checkDriverType(havediskForm.FilePath);
                            ver64 = puc.checkVersion(havediskForm.FilePath, parameters.HostPropertyList[i].HostName);

                            // Same category rule as the 32-bit block, but other categories get the
                            // 64-bit label.
                            if ((parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.UniversalPrintPortrait)
                                || (parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.DirectPrintPortrait)
                                    || (parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.FullDriver))
                            {
                                parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Bit_Type = "none";


                            }
                            else
                            {
                                parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Bit_Type = StringResources.x_sixtyfour_bit;

                            }
                            int[] checkerVersion = puc.parseAndconvert(ver64);

                            flag64 = puc.checkForDriver(i, env, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, checkerVersion, parameters, havediskForm.FilePath);

                            logger.Debug("HM printerupgrade from host view inf file selection   ---- 64 check driver called " +
                                i.ToString() + j.ToString() + "  " + env + "  " + parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName + "  " +
                                checkerVersion + "  " + parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory.ToString() + "  " + havediskForm.FilePath);
                        }
                        else//on purpose for debug
                        {
                            // This branch only writes a debug trace; it changes no state.
                            if ((parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.UniversalPrintPortrait)
                                || (parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.DirectPrintPortrait)
                                    || (parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory == HostController.EDriverCategory.FullDriver))
                            {

                                Debug.WriteLine("FENVEVO1 ---- mini driver " + i.ToString() + j.ToString());
                            }


                        }
                        // A path is stored only when the check accepted it, so a rejected file
                        // leaves any earlier choice in place.
                        if (flag)
                        {
                            parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath = havediskForm.FilePath;

                        }
                        if (flag64)
                        {
                            parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64 = havediskForm.FilePath;

                        }
                        // In the tree updates below, a missing driver or host node skips the
                        // update silently, but set_flag is still set.
                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Is32BitDriverPresent)
                        {
                            if (parameters.HostPropertyList[i].Printer_DriverParam[j].Is64BitDriverPresent)
                            {

                                if (flag)
                                {
                                    set_flag = true;
                                    int driver_index = GetDriverNodeIndex(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Version);
                                    if (driver_index != -1)
                                    {
                                        int host_index = GetHostNodeIndex(parameters.HostPropertyList[i].HostName, driver_index);
                                        if (host_index != -1)
                                        {
                                            // With both bitnesses present and an empty host node,
                                            // the 32-bit and 64-bit nodes are created and the path
                                            // goes under index 0, the 32-bit node. If the 64-bit
                                            // file is also accepted, the next block finds children
                                            // and uses FindNode.
                                            if (treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes.Count == 0)
                                            {
                                                treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes.Add(StringResources.x_thirtytwo_bit);
                                                treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes.Add(StringResources.x_sixtyfour_bit);
                                                treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes[0].Nodes.Add(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath);

                                            }
                                            else
                                            {
                                                FindNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath,
                                                    StringResources.x_thirtytwo_bit,
                                                    driver_index, host_index);
                                            }
                                            treeView_dv_upgrade.ExpandAll();
                                        }
                                    }
                                }
                                if (flag64)
                                {
                                    set_flag = true;
                                    int driver_index = GetDriverNodeIndex(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Version);
                                    if (driver_index != -1)
                                    {
                                        int host_index = GetHostNodeIndex(parameters.HostPropertyList[i].HostName, driver_index);
                                        if (host_index != -1)
                                        {
                                            // The nodes are added in reverse order so that index 0
                                            // is the 64-bit node that receives the path.
                                            if (treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes.Count == 0)
                                            {
                                                treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes.Add(StringResources.x_sixtyfour_bit);
                                                treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes.Add(StringResources.x_thirtytwo_bit);
                                                treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes[0].Nodes.Add(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64);

                                            }
                                            else
                                            {
                                                FindNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64,
                                                    StringResources.x_sixtyfour_bit,
                                                    driver_index, host_index);
                                            }
                                            treeView_dv_upgrade.ExpandAll();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Only 32-bit is present, so a single 32-bit branch is created or
                                // updated.
                                if (flag)
                                {
                                    set_flag = true;
                                    int driver_index = GetDriverNodeIndex(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Version);
                                    if (driver_index != -1)
                                    {
                                        int host_index = GetHostNodeIndex(parameters.HostPropertyList[i].HostName, driver_index);
                                        if (host_index != -1)
                                        {
                                            if (treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes.Count == 0)
                                            {
                                                treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes.Add(StringResources.x_thirtytwo_bit);
                                                treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes[0].Nodes.Add(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath);
                                            }
                                            else
                                            {
                                                FindNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath,
                                                    StringResources.x_thirtytwo_bit,
                                                    driver_index, host_index);
                                            }
                                            treeView_dv_upgrade.ExpandAll();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // 32-bit is not present here, so flag is false and only a 64-bit
                            // acceptance matters.
                            if (flag64)
                            {
                                set_flag = true;
                                int driver_index = GetDriverNodeIndex(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Version);
                                if (driver_index != -1)
                                {
                                    int host_index = GetHostNodeIndex(parameters.HostPropertyList[i].HostName, driver_index);
                                    if (host_index != -1)
                                    {
                                        if (treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes.Count == 0)
                                        {
                                            treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes.Add(StringResources.x_sixtyfour_bit);
                                            treeView_dv_upgrade.Nodes[driver_index].Nodes[host_index].Nodes[0].Nodes.Add(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64);
                                        }
                                        else
                                        {
                                            FindNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64,
                                                    StringResources.x_sixtyfour_bit,
                                                    driver_index, host_index);
                                        }
                                        treeView_dv_upgrade.ExpandAll();
                                    }
                                }
                            }
                        }

                    }
                }
                // No pair accepted the file, so the user is told and no tree change was made.
                if (!set_flag)
                    MessageBox.Show(StringResources.inf_lowerversion_compared_prev_file,
                        StringResources.driver_upgrade_msg_title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ties the buttons to the label: while lbMsg is visible, the parent form's buttonNext and
        /// Have Disk are disabled; when it is hidden, both are enabled. It needs a ParentForm that
        /// directly holds a control named buttonNext.
        /// </summary>
        private void lbMsg_VisibleChanged(object sender, EventArgs e)
        {
            Control.ControlCollection control = this.ParentForm.Controls;
            if (lbMsg.Visible == true)
            {
                control["buttonNext"].Enabled = false;
                button_havedisk.Enabled = false;
            }
            else
            {
                control["buttonNext"].Enabled = true;
                button_havedisk.Enabled = true;
            }
            

        }
    }
}
