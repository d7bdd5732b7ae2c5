/*
 * A wizard step lets the user pick which printer drivers, printers and additional drivers to
 * uninstall on one or more remote hosts, shown as a checkbox tree of host, then driver or
 * additional-driver group, then printer or additional driver. On load it fills the host list from
 * the selected hosts when it is empty outside the device view, runs an authorization pass inside a
 * progress window outside the device view, and then starts a thread. That thread marshals tree
 * building and the restoring of earlier selections back onto the UI thread. Check events keep the
 * shared static drivercount and the Next button in step with the user's choices. On Next, every
 * host is validated and its current checks are written back into parameters.HostPropertyList for
 * the confirmation step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using System.Threading;
using Fenvevo.Host.Controller;
using Fenvevo.Device.Controller;
using Fenvevo.Host.Controller.HostInformation;
using Fenvevo.Device.Controller.DeviceInformation;
using Fenvevo.Core.Applications.CoreServices;
using Fenvevo.Core.Workbench;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Device.Diagnostics;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.HVGUI.FromDeviceView;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;
using log4net;
using Fenvevo.Host.Applications.SnmpGet;
using Fenvevo.Host.Services.HostPolling;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    /// <summary>
    /// parameters, huc and the base panels and labels are not declared here, so they come from
    /// BaseHostUnInstallControl.
    /// </summary>
    internal class SelectRemotePrinter : BaseHostUnInstallControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TreeView treeViewPrinterDriver;
        private System.Windows.Forms.Label lbMsg;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex(…, 0) moves a control to the front, so lbMsg, set last, ends on top
        /// of the tree and covers it while loading. The AfterCheck and VisibleChanged handlers
        /// wired here drive all enabling of the Next button.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectRemotePrinter));
            this.treeViewPrinterDriver = new System.Windows.Forms.TreeView();
            this.lbMsg = new System.Windows.Forms.Label();
            this.panelBaseTop.SuspendLayout();
            this.panelBaseCenter.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.labelBaseTopCaption, "labelBaseTopCaption");
            this.panelBaseCenter.Controls.Add(this.lbMsg);
            this.panelBaseCenter.Controls.Add(this.treeViewPrinterDriver);
            this.panelBaseCenter.Controls.SetChildIndex(this.treeViewPrinterDriver, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.labelBasePanelDescription, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.lbMsg, 0);
            resources.ApplyResources(this.labelBasePanelDescription, "labelBasePanelDescription");
            resources.ApplyResources(this.treeViewPrinterDriver, "treeViewPrinterDriver");
            this.treeViewPrinterDriver.Name = "treeViewPrinterDriver";
            this.treeViewPrinterDriver.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewPrinterDriver_AfterCheck);
            resources.ApplyResources(this.lbMsg, "lbMsg");
            this.lbMsg.BackColor = System.Drawing.SystemColors.Control;
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.VisibleChanged += new System.EventHandler(this.lbMsg_VisibleChanged);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SelectRemotePrinter";
            this.Load += new System.EventHandler(this.SelectRemotePrinter_Load);
            this.panelBaseTop.ResumeLayout(false);
            this.panelBaseCenter.ResumeLayout(false);
            this.panelBaseCenter.PerformLayout();
            this.ResumeLayout(false);
        }

        List<String> authcount=new List<String>();
        /// <summary>
        /// Static, so the count is shared by every instance of this step; each new step starts it
        /// at 0.
        /// </summary>
        public static int drivercount = 0;
        ILog logger = LogManager.GetLogger("fenvevo.log");
        /// <summary>
        /// NextClick and BackClick are events from the base wizard control, so navigation reaches
        /// this step only through these subscriptions.
        /// </summary>
        public SelectRemotePrinter()
        {
            InitializeComponent();
            drivercount = 0;
            NextClick += new EventHandler<NextClickEventArgs>(buttonNext_Click);
            BackClick += new EventHandler<EventArgs>(buttonBack_Click);
        }
        /// <summary>
        /// Back needs no work here, because PrevStepType alone chooses the earlier step.
        /// </summary>
        void buttonBack_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Next runs three gates in order: every host node needs a selection, every host must
        /// support RPC, and only then are the checks copied into the parameters by getCheckedList.
        /// </summary>
        void buttonNext_Click(object sender, NextClickEventArgs e)
        {
         
            // A host passes if any driver node or any node under a driver is checked; for example,
            // host A with driver D unchecked but printer P under D checked still passes.
            for (int j = 0; j < treeViewPrinterDriver.Nodes.Count; j++)
            {
                bool selectedBoxes = false;
                for (int k = 0; k < treeViewPrinterDriver.Nodes[j].Nodes.Count; k++)
                {
                    if (treeViewPrinterDriver.Nodes[j].Nodes[k].Checked == true)
                    {
                        selectedBoxes = true;
                        break;
                    }
                    // This break leaves only the printer loop, so the test just below is what ends
                    // the driver loop for this host.
                    for (int l = 0; l < treeViewPrinterDriver.Nodes[j].Nodes[k].Nodes.Count; l++)
                        if (treeViewPrinterDriver.Nodes[j].Nodes[k].Nodes[l].Checked == true)
                        {
                            selectedBoxes = true;
                            break;
                        }
                    if (selectedBoxes == true)
                        break;
                }
                // The first host without a selection stops the check, and its node text, which is
                // the host name, goes into the message.
                if (selectedBoxes == false)
                {
                    String strmsg = String.Format(StringResources.select_printerdriver, treeViewPrinterDriver.Nodes[j].Text);
                    MessageBox.Show(strmsg, WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    e.AllowProceed = false;
                    // The Next button is looked up by the name "buttonNext" among the parent
                    // form's controls.
                    Control.ControlCollection cc = this.ParentForm.Controls;
                    cc["buttonNext"].Enabled = false;
                    return;
                }
            }
            // The first host without RPC support ends the whole wizard, not just that host; the
            // parent form is cast to the dialog type that matches SourceType before it is closed.
            for (int i = 0; i < parameters.HostPropertyList.Count; i++)
            {
               if (huc.IsRPCsupported(parameters.HostPropertyList[i].HostName) == false)
                { logger.Debug("HM Printeruninstallation host view prinetr seletion" + parameters.HostPropertyList[i].HostName); 
                    this.ShowErrorMessage();
                    e.AllowProceed = false;
                    if (parameters.SourceType == SourceType.DeviceView)
                    {
                        BaseDeviceUnInstallDlg dlg = (BaseDeviceUnInstallDlg)this.ParentForm;
                        dlg.Close();
                    }
                    if (parameters.SourceType == SourceType.HostView)
                    {
                        BaseHostUnInstallDlg dlg = (BaseHostUnInstallDlg)this.ParentForm;
                        dlg.Close();
                    }
                    return;
                }
            }
            // The walk starts at the first host node and recurses through the rest; the selection
            // lists it appends to were cleared by BackgroundThread, so they hold only this pass's
            // choices.
            getCheckedList(treeViewPrinterDriver.Nodes[0], 0);
        }
        /// <summary>
        /// Back is offered only when the wizard started from the device view, which matches
        /// PrevStepType returning a step only in that case.
        /// </summary>
        public override bool BackButton
        {
            get
            {
                if (parameters.SourceType != SourceType.DeviceView)
                    return false;
                else
                    return true;
            }
        }
        public override Type NextStepType
        {
            get
            {
                return typeof(UnInstallConfirmSettings);
            }
        }
        public override Type PrevStepType
        {
            get
            {
                if (parameters.SourceType == SourceType.DeviceView)
                {
                    return typeof(HVGUI.FromDeviceView.HostList);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Records one host node's checks, then recurses to the next top-level node, so hostindex
        /// must be the position of hostnodes in treeViewPrinterDriver.Nodes and the recursion depth
        /// equals the host count. A driver "D" that is unchecked but has printer P1 checked and P2
        /// unchecked yields an entry with DriverName "D", PrinterNames [P1] and DriverChecked left
        /// unset. A checked D with no printers checked yields DriverName "D" and DriverChecked
        /// true.
        /// </summary>
        public void getCheckedList(TreeNode hostnodes, int hostindex)
        {
            if (hostnodes != null)
            { 
                for (int drivercheck = 0; drivercheck < hostnodes.Nodes.Count; drivercheck++)
                {
                    List<string> additional1 = new List<string>();
                    PrinterDriverParameters froparameter = new PrinterDriverParameters();
                    // Finds the HostProperties whose HostName equals the node text; DisplayTree
                    // names the host nodes from these same names.
                    int hostidentity = 0;
                    for (hostidentity = 0; hostidentity < parameters.HostPropertyList.Count; hostidentity++)
                    {
                        if (parameters.HostPropertyList[hostidentity].HostName == hostnodes.Text)
                            break;
                    }

                    // The additional-driver group node is never recorded as a driver itself; only
                    // its checked children are collected.
                    if (hostnodes.Nodes[drivercheck].Text != StringResources.addl_driver)
                    {
                        if (hostnodes.Nodes[drivercheck].Checked == true)
                        {
                            froparameter.DriverName = hostnodes.Nodes[drivercheck].Text;
                            froparameter.DriverChecked = true;
                        }

                    }
                    TreeNodeCollection tnc = hostnodes.Nodes[drivercheck].Nodes;
                    foreach (TreeNode tnode in tnc)
                    {
                        if (tnode.Checked == true)
                        {
                            if (hostnodes.Nodes[drivercheck].Text != StringResources.addl_driver)
                            {
                                froparameter.DriverName = hostnodes.Nodes[drivercheck].Text;
                                froparameter.PrinterNames.Add(tnode.Text);
                            }
                            else
                            {
                                additional1.Add(tnode.Text);
                            }
                              logger.Debug("HM Printeruninstallation host view selected printers" + froparameter.DriverName+"  "+tnode.Text);
                        }
                            }
                  
                    // An entry is added only when the driver was checked or had a checked printer,
                    // because DriverName stays unset otherwise.
                    if (froparameter.DriverName != "" && froparameter.DriverName != null)
                    { 
                        parameters.HostPropertyList[hostidentity].PrinterDriverProperties.Add(froparameter);

                    }
                    // The group's list replaces AdditionalDriverNames even when nothing under it
                    // is checked, leaving an empty list in that case.
                    if (hostnodes.Nodes[drivercheck].Text == StringResources.addl_driver)
                    {
                        parameters.HostPropertyList[hostidentity].AdditionalDriverNames = additional1;
                    }
                }
            }

            // The next host comes from the tree, not from hostnodes, so every top-level node gets
            // visited.
            hostindex++;
            if (hostindex < treeViewPrinterDriver.Nodes.Count)
            {
                getCheckedList(treeViewPrinterDriver.Nodes[hostindex], hostindex);
            }
        }
        /// <summary>
        /// Serves as the LoadingWindow's process routine and reports through progress.Result: 0
        /// when every host is authorized, 1 when a NullReferenceException occurs during the check,
        /// 2 when some hosts are unauthorized, and 3 when none are. The Load handler acts on each
        /// of these codes.
        /// </summary>
        public void HostAuthorizationProcess(IProgressSender progress)
        {
            // Copies the thread's regional culture into its UI culture, so resources read on this
            // thread follow that setting.
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // This local list is separate from the field of the same name.
            List<String> authcount = new List<String>();
            for (int i = 0; i < parameters.HostPropertyList.Count; i++)
            {
                try
                {
                    if (huc.IsHostAuthorized(parameters.HostPropertyList[i].HostName) == false)
                    {
                    authcount.Add(parameters.HostPropertyList[i].HostName);
                    logger.Debug("HM printeruninstallation from host view host not authorized" + parameters.HostPropertyList[i].HostName);    
                    }
                }
                catch (NullReferenceException e)
                {
                    progress.Result = 1;
                    progress.CloseProgress();
                    return;
                }
            }
            if (authcount.Count != 0)
            {

                string authhost = "";
                for (int i = 0; i < authcount.Count; i++)
                    authhost = authhost + " " + authcount[i];
                {
                    // When every host is unauthorized, the list is emptied. RemoveAt(i--) always
                    // removes index 0, so with 3 hosts i goes 0, -1, back to 0 three times until
                    // Count is 0.
                    if (authcount.Count == parameters.HostPropertyList.Count)
                    {
                        HideLabel hLabel = new HideLabel(this.HideLoading);
                        this.BeginInvoke(hLabel);
                        for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                        {

                            parameters.HostPropertyList.RemoveAt(i--);
                        }
                        progress.Result = 3;
                        progress.CloseProgress();
                        return;
                    }
                    else
                    {
                        this.BeginInvoke(new HideLabel(this.HideLoading));
                        progress.Result = 2;
                        progress.CloseProgress();
                        return;
                    }
                }
            }
            progress.Result = 0;
            progress.CloseProgress();
        }
      
        /// <summary>
        /// Runs on the UI thread through Invoke from BackgroundThread. For each host it queries
        /// bitness, installed printers, additional drivers and drivers, and stores the bitness in
        /// Bit_Type. It drops any host where all three lists are empty and adds one tree branch for
        /// each remaining host.
        /// </summary>
        public void DisplayTree()
        {
            bool b = true;
            try
            {
                 bool flag = false;
                for (int count = 0; count < parameters.HostPropertyList.Count; count++)
                {
                    bool bit = huc.Ishost32bit(parameters.HostPropertyList[count].HostName);
                    parameters.HostPropertyList[count].Bit_Type = bit;
                    HostController.PrinterList printerlist = huc.PrinterDriverList(parameters.HostPropertyList[count].HostName);
                    HostController.DriverList additional = huc.AdditionalDriverList(parameters.HostPropertyList[count].HostName, bit);
                    HostController.DriverList printerdriverlist = huc.DriverList(parameters.HostPropertyList[count].HostName, bit);
                    if (printerlist.Count == 0 && additional.Count == 0 && printerdriverlist.Count == 0)
                    {
                        // count-- makes up for the removal, so the host that shifted into this
                        // index is not skipped; with hosts [A,B] and A empty, B moves to index 0
                        // and is processed next.
                        parameters.HostPropertyList.Remove(parameters.HostPropertyList[count]);
                        count--;
                        flag = true;
                        continue;
                    }
                    TreeNode t1 = new TreeNode(parameters.HostPropertyList[count].HostName);
                    treeViewPrinterDriver.Nodes.Add(t1);
                    for (int counter = 0; counter < printerlist.Count; counter++)
                    {
                        // node search
                        TreeNode t = null;
                        // Looks for an existing driver node under this host so printers sharing a
                        // driver are grouped; printers P1 and P2 on driver D give one D node with
                        // two children. If the name repeats, the last match wins.
                        for (int i = 0; i < treeViewPrinterDriver.Nodes.Count; i++)
                        {
                            if (treeViewPrinterDriver.Nodes[i].Text == parameters.HostPropertyList[count].HostName)
                            {
                                for (int j = 0; j < treeViewPrinterDriver.Nodes[i].Nodes.Count; j++)
                                {
                                    if (treeViewPrinterDriver.Nodes[i].Nodes[j].Text == printerlist[counter].DriverName)
                                    {
                                        t = treeViewPrinterDriver.Nodes[i].Nodes[j];
                                    }
                                }
                            }
                        }
                        // node search end
                        if (t == null)
                        {
                            t = new TreeNode(printerlist[counter].DriverName);
                            t1.Nodes.Add(t);
                        }
                        TreeNode t2 = new TreeNode(printerlist[counter].PrinterName);
                        t.Nodes.Add(t2);
                    }
                    // Drivers with no printer in printerlist are added as childless nodes, so they
                    // can still be chosen for removal.
                    for (int index = 0; index < printerdriverlist.Count; index++)
                    {
                        bool avail = false;
                        for (int counter = 0; counter < printerlist.Count; counter++)
                        {
                            if (printerdriverlist[index].DriverName == printerlist[counter].DriverName)
                            {
                                avail = true;
                                break;
                            }
                        }
                        if (avail == false)
                        {
                            TreeNode t = new TreeNode(printerdriverlist[index].DriverName);
                            t1.Nodes.Add(t);
                        }
                    }
                    TreeNode addl = null;
                    // The group node is created only for a non-empty list, and the loop below then
                    // runs zero times when it is null.
                    if (additional.Count > 0)
                    {
                        addl = new TreeNode(StringResources.addl_driver);
                        t1.Nodes.Add(addl);
                    }
                    for (int index = 0; index < additional.Count; index++)
                    {
                        TreeNode t = new TreeNode(additional[index].DriverName);
                        addl.Nodes.Add(t);
                    }
                    if ((count + 1) == parameters.HostPropertyList.Count)
                    {
                        b = false;
                    }
                }

                // When every host was dropped, the wizard shows a message and closes; the parent
                // form is cast to the dialog type that matches SourceType.
                if (parameters.HostPropertyList.Count == 0)
                {
                    if (parameters.SourceType == SourceType.DeviceView)
                    {
                        BaseDeviceUnInstallDlg dlgdvc = (BaseDeviceUnInstallDlg)this.ParentForm;
                        MessageBox.Show(dlgdvc, LocalizeManager.GetLocalized("no_printers_for_some_host1"), WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        dlgdvc.Close();
                    }

                    if (parameters.SourceType == SourceType.HostView)
                    {
                        BaseHostUnInstallDlg dlg = (BaseHostUnInstallDlg)this.ParentForm;
                        MessageBox.Show(dlg, LocalizeManager.GetLocalized("no_printers_for_some_host1"), WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        dlg.Close();
                    }
                    return;
                }
                // When only some hosts were dropped, the user is told and the tree stays for the
                // others.
                if (flag == true)
                {
                    MessageBox.Show(LocalizeManager.GetLocalized("no_printers_for_some_host"), WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                logger.Debug("HM Printeruninstallation host view tree exception" + ex.Message);
                MessageBox.Show(ex.Message, WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// ShowLoading and HideLoading are posted from other threads through these delegates;
        /// changing lbMsg.Visible also toggles Next through lbMsg_VisibleChanged.
        /// </summary>
        public delegate void ShowLabel();
        public void ShowLoading()
        {
            lbMsg.Visible = true;
        }
        public delegate void HideLabel();
        public void HideLoading()
        {
            lbMsg.Visible = false;
        }
        
        /// <summary>
        /// The body is queued with BeginInvoke, so it runs on the UI thread after the Load handler
        /// returns.
        /// </summary>
        private void SelectRemotePrinter_Load(object sender, EventArgs e)
        {
          try
            {
                this.BeginInvoke(new MethodInvoker(() =>
                                        {
                                            lbMsg.Visible = true;
                              
                                            treeViewPrinterDriver.CheckBoxes = true;
                                    // An empty host list outside the device view means the wizard
                                    // started from the host view, so the list is filled from the
                                    // hosts selected there.
                                    if (parameters.HostPropertyList.Count == 0 && parameters.SourceType != SourceType.DeviceView)
                                    {
                                        parameters.SourceType = SourceType.HostView;
                                        List<Fenvevo.Host.Data.HostInfoData.HostValue> hostlist = new List<Fenvevo.Host.Data.HostInfoData.HostValue>();
                                        hostlist = HostInfoManager.Instance.GetSelectedHosts();
                                        List<string> additional = new List<string>();
                                        for (int val = 0; val < hostlist.Count; val++)
                                        {
                                            parameters.HostPropertyList.Add(new HostProperties(hostlist[val].HostName));
                                        }
                                    }
                                  

                                    // The device view skips authorization and goes straight to the
                                    // thread below. Otherwise the parent dialog is disabled while
                                    // the modal progress window runs HostAuthorizationProcess.
                                    if (parameters.SourceType != SourceType.DeviceView)
                             {
                                 
                                 LoadingWindow dlg0 = new LoadingWindow();
                               
                                 try
                                 {
                                     dlg0.SetWindowCaption(LocalizeManager.GetLocalized("authorization"));
                                     dlg0.SetHeaderText(StringResources.wait_while_host_authorizing);
                                     dlg0.EnanleCancel = false;
                                     dlg0.ProcessDelegate = new ProgressRoutineDelegate(HostAuthorizationProcess);
                                     dlg0.SetProgressType(ProgressBarStyle.Marquee);
                                     String dataString = "MsProgressColumns";
                                     // The string has no ';', so splitting it gives a single
                                     // column name.
                                     dlg0.SetColumns(dataString.Split(new char[] { ';' }));
                                     BaseHostUnInstallDlg dlg = (BaseHostUnInstallDlg)this.ParentForm;
                                     dlg.Enabled = false;
                                     dlg0.ShowDialog();
                                     dlg.Enabled = true;
                                     // A null Result closes the wizard without a message.
                                     if(dlg0.Result==null)
                                     {
                                         BaseHostUnInstallDlg dlg3 = (BaseHostUnInstallDlg)this.ParentForm;
                                         dlg3.Close();
                                         return;
                                     }
                                     
                                     // Code 2, some hosts unauthorized: the wizard shows access
                                     // denied and closes.
                                     if (dlg0.Result != null && (int)dlg0.Result == 2)
                                     {
                                         dlg.Enabled = false;
                                         MessageBox.Show(LocalizeManager.GetLocalized("acess_denied"), WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                         BaseHostUnInstallDlg dlg3 = (BaseHostUnInstallDlg)this.ParentForm;
                                         dlg3.Close();
                                         return;
                                     }

                                     // Code 3, no host authorized: the dialog closes first and the
                                     // message follows.
                                     if (dlg0.Result != null && (int)dlg0.Result == 3)
                                     {
                                        dlg.Enabled = false;
                                        BaseHostUnInstallDlg dlg3 = (BaseHostUnInstallDlg)this.ParentForm;
                                        dlg3.Close();
                                        MessageBox.Show(StringResources.access_denied_to_all, WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                         return;
                                             
                                     }
                                     // Code 1, an exception during authorization: the wizard
                                     // closes silently.
                                     if (dlg0.Result != null && (int)dlg0.Result == 1)
                                     {
                                         BaseHostUnInstallDlg dlg3 = (BaseHostUnInstallDlg)this.ParentForm;
                                         dlg3.Close();
                                         dlg0.CloseProgress();
                                         return;
                                     }
                                     if (parameters.HostPropertyList.Count == 0)
                                     {
                                         dlg0.CloseProgress();
                                         BaseHostUnInstallDlg dlg1 = (BaseHostUnInstallDlg)this.ParentForm;
                                         dlg1.Close();
                                         return;
                                     }
                                 }
                                 catch (NullReferenceException ex1)
                                 {
                                     lbMsg.Visible = false;
                                 BaseHostUnInstallDlg dlg1 = (BaseHostUnInstallDlg)this.ParentForm;
                                  dlg1.Close();
                                  return;
                                 }
                             }


                             try
                             {
                               // Exceptions from creating or starting the thread are caught and
                               // ignored.
                               Thread thrcpqu1 = new Thread(new ThreadStart(BackgroundThread));
                               thrcpqu1.Start();
                             }
                             catch (Exception ex1)
                            {
                            }

                        }));


            }
            catch (Exception ex1)
            {
                logger.Debug("HM Printeruninstallation host view load method excpetion thrown" + ex1.Message);
            }
        }
        
        /// <summary>
        /// Works as a worker that posts its UI work back. It shows the label asynchronously, builds
        /// the tree synchronously through Invoke, restores earlier selections on the UI thread,
        /// then clears those stored selections and hides the label.
        /// </summary>
        public void BackgroundThread()
        {
            ShowLabel sLabel = new ShowLabel(this.ShowLoading);
            this.BeginInvoke(sLabel);
            try
            {   

                this.Invoke(new InvokeProgressDelegate(DisplayTree));
                
                this.Invoke(new MethodInvoker(delegate
                {
                // Re-applies the selections still held in parameters. These programmatic checks
                // raise AfterCheck with an action other than mouse or keyboard, which the handler
                // ignores, so drivercount is raised by hand here.
                for (int j = 0; j < parameters.HostPropertyList.Count; j++)
                {
                    int tnindex = 0;
                    for (tnindex = 0; tnindex < treeViewPrinterDriver.Nodes.Count; tnindex++)
                    {
                        if (treeViewPrinterDriver.Nodes[tnindex].Text == parameters.HostPropertyList[j].HostName)
                            break;
                    }

                    // Finds the host node by name, then checks each additional driver listed in
                    // AdditionalDriverNames.
                    TreeNodeCollection tnc = treeViewPrinterDriver.Nodes[tnindex].Nodes;
                    foreach (TreeNode tn in tnc)
                    {
                        if (tn.Text == StringResources.addl_driver)
                        {
                            for (int w = 0; w < parameters.HostPropertyList[j].AdditionalDriverNames.Count; w++)
                            {
                                TreeNodeCollection tnc1 = tn.Nodes;
                                foreach (TreeNode tn1 in tnc1)
                                {
                                    if (tn1.Text == parameters.HostPropertyList[j].AdditionalDriverNames[w])
                                        tn1.Checked = true;
                                }
                            }
                        }
                    }
                 
                    int nodeleft = 0, q = 0;
                    for (q = 0; q < parameters.HostPropertyList[j].PrinterDriverProperties.Count; q++)
                    {
                        // Finds the driver node whose text equals the stored DriverName.
                        for (nodeleft = 0; nodeleft < treeViewPrinterDriver.Nodes[tnindex].Nodes.Count; nodeleft++)
                        {
                            if (parameters.HostPropertyList[j].PrinterDriverProperties[q].DriverName == treeViewPrinterDriver.Nodes[tnindex].Nodes[nodeleft].Text)
                                break;
                        }
                        TreeNodeCollection tnc1 = treeViewPrinterDriver.Nodes[tnindex].Nodes[nodeleft].Nodes;
                        // A checked driver is re-checked; in the device view all of its printers
                        // are checked too. Each printer checked here adds one to drivercount, but
                        // the driver node itself adds nothing.
                        if (parameters.HostPropertyList[j].PrinterDriverProperties[q].DriverChecked == true)
                        {
                            treeViewPrinterDriver.Nodes[tnindex].Nodes[nodeleft].Checked = true;
                            if (parameters.SourceType == SourceType.DeviceView)
                            {
                                foreach (TreeNode tn in tnc1)
                                {


                                    tn.Checked = true;
                                    drivercount++;
                                }
                            }
                        }
                        // Checks each printer named in PrinterNames; with PrinterNames [P1] and
                        // children P1 and P2, only P1 is checked and drivercount rises by 1.
                        foreach (TreeNode tn1 in tnc1)
                        {
                            for (int counts = 0; counts < parameters.HostPropertyList[j].PrinterDriverProperties[q].PrinterNames.Count; counts++)
                            {
                                if (parameters.HostPropertyList[j].PrinterDriverProperties[q].PrinterNames[counts] == tn1.Text)
                                {
                                    tn1.Checked = true;
                                    drivercount++;
                                }
                            }
                        }
                    }

                    // Propagates upward. The additional group is checked when all its children
                    // are. A host is checked only when every driver node and every node under it
                    // is checked; for example, D with P1 and P2 checked plus a fully checked group
                    // gives a checked host.
                    bool flag;
                    for (int k = 0; k < treeViewPrinterDriver.Nodes.Count; k++)
                    {
                        flag = true;
                        for (int i = 0; i < treeViewPrinterDriver.Nodes[k].Nodes.Count; i++)
                        {
                            if (treeViewPrinterDriver.Nodes[k].Nodes[i].Text == StringResources.addl_driver)
                            {
                                bool flag1 = true;
                                for (int n = 0; n < treeViewPrinterDriver.Nodes[k].Nodes[i].Nodes.Count; n++)
                                {
                                    if (!treeViewPrinterDriver.Nodes[k].Nodes[i].Nodes[n].Checked)
                                    {
                                        flag1 = false;
                                        break;
                                    }
                                }
                                if (flag1)
                                {
                                    treeViewPrinterDriver.Nodes[k].Nodes[i].Checked = true;
                                }
                            }
                            if (treeViewPrinterDriver.Nodes[k].Nodes[i].Checked == false)
                            {
                                flag = false;
                                break;
                            }
                            for (int m = 0; m < treeViewPrinterDriver.Nodes[k].Nodes[i].Nodes.Count; m++)
                            {
                                if (treeViewPrinterDriver.Nodes[k].Nodes[i].Nodes[m].Checked == false)
                                {
                                    flag = false;
                                    break;
                                }
                            }
                        }
                        if (flag)
                        {
                            treeViewPrinterDriver.Nodes[k].Checked = true;
                        }
                    }

                    // Expands every node after each host is processed, so restored checks are
                    // visible.
                    treeViewPrinterDriver.ExpandAll();
                }
                }));
            }
            catch (Exception ex)
            {
                logger.Debug("HM Printeruninstallation host view exception"+ex.Message);
            }
            // Runs even after an exception above. Emptying these lists lets getCheckedList rebuild
            // them from the current checks on Next without duplicating entries.
            for (int count = 0; count < parameters.HostPropertyList.Count; count++)
            {
                if (parameters.HostPropertyList[count].PrinterDriverProperties.Count > 0)
                {
                    parameters.HostPropertyList[count].PrinterDriverProperties.Clear();
                }
                if (parameters.HostPropertyList[count].AdditionalDriverNames.Count > 0)
                {
                    parameters.HostPropertyList[count].AdditionalDriverNames.Clear();
                }
            }
            // On this worker thread InvokeRequired is true, so the label is hidden, and through
            // lbMsg_VisibleChanged Next is re-enabled.
            if (this.InvokeRequired)
            {
                HideLabel hLabel = new HideLabel(this.HideLoading);
                this.BeginInvoke(hLabel);
            }
        }
        public delegate void InvokeProgressDelegate();
       
        /// <summary>
        /// Acts only on user clicks or keys; the Checked changes made inside raise this event again
        /// with another action and are ignored, so there is no recursion. Level 0 is a host, level
        /// 1 a driver or the additional group, and level 2 a printer or additional driver.
        /// drivercount counts checked level-1 and level-2 nodes, and Next is disabled once it is 0
        /// or less.
        /// </summary>
        private void treeViewPrinterDriver_AfterCheck(object sender, TreeViewEventArgs e)
        {
            Control.ControlCollection cc = this.ParentForm.Controls;
            if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
            {
                // Unchecking an item unchecks its parent, and takes one more off the count if that
                // parent was checked. Example: driver and one printer checked give 2, unchecking
                // the printer brings it to 0 and Next is disabled. Checking an item also checks
                // its parent and host.
                if (e.Node.Level == 2)
                {
                    if (e.Node.Checked == false)
                    {
                        if (e.Node.Parent.Checked == true)
                            drivercount--;
                        e.Node.Parent.Checked = false;
                        drivercount--;
                        if (drivercount <= 0)
                            cc["buttonNext"].Enabled = false;
                        return;
                    }
                    else if (e.Node.Checked == true)
                    {
                        if (e.Node.Parent.Checked == false)
                            drivercount++;
                        e.Node.Parent.Checked = true;
                        drivercount++;
                        cc["buttonNext"].Enabled = true;
                        e.Node.Parent.Parent.Checked = true;
                        return;
                    }
                }
                // Checking a driver adds 1 for itself and 1 for each child that was unchecked, and
                // checks the host. Unchecking reverses this but leaves the host checked.
                if (e.Node.Level == 1)
                {
                    if (e.Node.Checked == true)
                    {
                        drivercount++;
                        e.Node.Parent.Checked = true;
                        for (int index = 0; index < e.Node.Nodes.Count; index++)
                        {
                            if (e.Node.Nodes[index].Checked == false)
                                drivercount++;
                            e.Node.Nodes[index].Checked = true;
                        }
                        cc["buttonNext"].Enabled = true;
                        return;
                    }
                    else if (e.Node.Checked == false)
                    {
                        drivercount--;
                        for (int index = 0; index < e.Node.Nodes.Count; index++)
                        {
                            if (e.Node.Nodes[index].Checked == true)
                                drivercount--;
                            e.Node.Nodes[index].Checked = false;
                        }
                        if (drivercount <= 0)
                            cc["buttonNext"].Enabled = false;
                        return;
                    }
                }
                // A host click cascades to every driver and item below it and counts each node
                // whose state changes; the host itself is not counted.
                if (e.Node.Checked == true)
                {
                    for (int index = 0; index < e.Node.Nodes.Count; index++)
                    {
                        if (e.Node.Nodes[index].Checked == false)
                            drivercount++;
                        e.Node.Nodes[index].Checked = true;
                        for (int p = 0; p < e.Node.Nodes[index].Nodes.Count; p++)
                        {
                            if (e.Node.Nodes[index].Nodes[p].Checked == false)
                                drivercount++;
                            e.Node.Nodes[index].Nodes[p].Checked = true;
                        }
                    }
                    cc["buttonNext"].Enabled = true;
                }
                else
                {
                    for (int index = 0; index < e.Node.Nodes.Count; index++)
                    {
                        if (e.Node.Nodes[index].Checked == true)
                            drivercount--;
                        e.Node.Nodes[index].Checked = false;
                        for (int p = 0; p < e.Node.Nodes[index].Nodes.Count; p++)
                        {
                            if (e.Node.Nodes[index].Nodes[p].Checked == true)
                                drivercount--;
                            e.Node.Nodes[index].Nodes[p].Checked = false;
                        }
                    }
                    if (drivercount <= 0)
                        cc["buttonNext"].Enabled = false;
                }
            }
        }
           
        /// <summary>
        /// Keeps Next disabled while the loading label is visible and enables it when the label
        /// hides, whatever the selection; buttonNext_Click then validates the choices. With no
        /// parent form or no control named buttonNext, the NullReferenceException is logged.
        /// </summary>
        private void lbMsg_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                Control.ControlCollection cc = this.ParentForm.Controls;
                if (lbMsg.Visible == true)
                {
                    
                    cc["buttonNext"].Enabled = false;
                }
                else
                {
                    
                    cc["buttonNext"].Enabled = true;
                }
            }
            catch (NullReferenceException ex)
            {
                logger.Debug("HM Printeruninstallation host view NullReferenceException"+ex.Message);
            }
        }
       
       
    }
}
