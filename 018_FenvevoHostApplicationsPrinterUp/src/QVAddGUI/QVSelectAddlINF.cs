/*
 * Runs the wizard page where the user picks an INF file for each printer driver used by the queues
 * chosen in the queue view, then lets the wizard move on only when every driver has a path. On
 * load it groups the selected queues into the shared parameters object by host and driver. While a
 * modal LoadingWindow runs HostAuthorizationProcess, it checks that each host is authorized. A
 * worker thread then reads each host's 32-bit and 64-bit driver lists and marshals DisplayTree
 * onto the UI thread to build a Queue, Driver, Host, INF tree. Have Disk writes chosen INF paths
 * into both the parameters and that tree, and Next runs its check on another thread.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Fenvevo.Device.Applications;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Applications.Services.HostPolling;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;
using Fenvevo.Host.Controls;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.HostController;
using Fenvevo.Core.Workbench;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.QVAddGUI
{
    internal partial class QVSelectAddlINF : PrinterUpgradeControl
    {
        /// <summary>
        /// The page reacts to the wizard's Next and Back buttons through events the base class
        /// raises, rather than through its own buttons.
        /// </summary>
        public QVSelectAddlINF()
        {
            InitializeComponent();
            // buttonNext_Click only starts a worker thread; the real answer reaches the parent
            // dialog later through buttonNextClickExecuted.
            NextClick += new EventHandler<NextClickEventArgs>(buttonNext_Click);
            BackClick += new EventHandler<EventArgs>(buttonBack_Click);
        }

        /// <summary>
        /// Back is turned off through BackButtonEnable, so this handler has nothing to do.
        /// </summary>
        private void buttonBack_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Passes the Next verdict on to the parent dialog. ParentForm must be a BaseQVAddlDlg, or
        /// the cast throws an InvalidCastException.
        /// </summary>
        private void buttonNextClickExecuted(object sender, NextClickEventArgs e)
        {
            ((BaseQVAddlDlg)this.ParentForm).NextClickExecuted(this, e);
        }

        /// <summary>
        /// Called on the UI thread through the HideLabel delegate. Hiding lbMsg fires
        /// lbMsg_VisibleChanged, which turns Next and Have Disk back on.
        /// </summary>
        public void HideLabelToUI()
        {
            lbMsg.Visible = false;
        }

        /// <summary>
        /// Called on the UI thread through the AddLabel delegate. Showing lbMsg fires
        /// lbMsg_VisibleChanged, which turns Next and Have Disk off while the check runs.
        /// </summary>
        public void AddLabelToUI()
        {
            lbMsg.Visible = true;
        }

        /// <summary>
        /// 모든 Driver에 INF 파일이 선택되었는지 확인한 후 다음 단계로 넘어가도록 하는 함수.
        /// </summary>
        private void buttonNextExecute()
        {
            // Runs on the thread started by buttonNext_Click, so every control access goes through
            // Invoke or BeginInvoke. Each exit path hides the label and reports AllowProceed to
            // the parent.
            try
            {
                // Invoke blocks until the label is shown, so Next and Have Disk are disabled
                // before the scan begins.
                this.Invoke(new AddLabel(AddLabelToUI));
                // The scan stops at the first driver, in host order and then driver order, that
                // has a null or empty Inf_Filepath. Only that one driver is named to the user.
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                    {
                        // Bit_Type picks the text inserted into the message: true uses
                        // inffile_64bit and false uses inffile_32bit. The rest of the two branches
                        // is the same.
                        if (parameters.HostPropertyList[i].Bit_Type == true)
                        {
                            if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath == null || parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath.Length == 0)
                            {
                                // The label is hidden before the message box so the dialog buttons
                                // are enabled again once the user dismisses it.
                                lbMsg.Invoke(new HideLabel(HideLabelToUI));
                                Form frm = (QVAddGUI.BaseQVAddlDlg)this.ParentForm;
                                String str = String.Format(StringResources.select_inffile_fo_all_drivers, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, StringResources.inffile_64bit);
                                // The message box must run on the UI thread. The parent form is
                                // disabled around it, and Invoke blocks this thread until the user
                                // closes the box.
                                this.Invoke((MethodInvoker)delegate
                                {
                                    frm.Enabled = false;
                                    MessageBox.Show(frm, str, StringResources.add_driver_install_msg_title);
                                    frm.Enabled = true;
                                });
                                // Nothing is reported when the parent has no NextClickExecuted
                                // handler. BeginInvoke queues the AllowProceed=false result on the
                                // UI thread without waiting for it.
                                if (((BaseQVAddlDlg)this.ParentForm).NextClickExecuted != null)
                                {
                                    NextClickEventArgs ncArgs = new NextClickEventArgs();
                                    ncArgs.AllowProceed = false;
                                    NextClickExecutedDelegate function = new NextClickExecutedDelegate(buttonNextClickExecuted);
                                    this.BeginInvoke(function, this, ncArgs);
                                }
                                // Returning here ends the whole scan, so later drivers are not
                                // checked on this click.
                                return;
                            }
                        }
                        else
                        {
                            if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath == null || parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath.Length == 0)
                            {
                                lbMsg.Invoke(new HideLabel(HideLabelToUI));
                                Form frm = (QVAddGUI.BaseQVAddlDlg)this.ParentForm;
                                String str = String.Format(StringResources.select_inffile_fo_all_drivers, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, StringResources.inffile_32bit);
                                this.Invoke((MethodInvoker)delegate
                                {
                                    frm.Enabled = false;
                                    MessageBox.Show(frm, str, StringResources.add_driver_install_msg_title);
                                    frm.Enabled = true;
                                });
                                if (((BaseQVAddlDlg)this.ParentForm).NextClickExecuted != null)
                                {
                                    NextClickEventArgs ncArgs = new NextClickEventArgs();
                                    ncArgs.AllowProceed = false;
                                    NextClickExecutedDelegate function = new NextClickExecutedDelegate(buttonNextClickExecuted);
                                    this.BeginInvoke(function, this, ncArgs);
                                }
                                return;
                            }
                        }
                    }
                }
                // This point is reached only when every driver on every host has a non-empty INF
                // path, so the parent receives AllowProceed=true.
                lbMsg.Invoke(new HideLabel(HideLabelToUI));
                if (((BaseQVAddlDlg)this.ParentForm).NextClickExecuted != null)
                {
                    NextClickEventArgs ncArgs = new NextClickEventArgs();
                    ncArgs.AllowProceed = true;
                    NextClickExecutedDelegate function = new NextClickExecutedDelegate(buttonNextClickExecuted);
                    this.BeginInvoke(function, this, ncArgs);
                }
            }
            catch (Exception)
            {
                // Any exception during the scan is reported as AllowProceed=false. The inner try
                // discards errors raised while reporting, for example when the control's handle no
                // longer exists.
                try
                {
                    this.BeginInvoke(new HideLabel(HideLabelToUI));
                    if (((BaseQVAddlDlg)this.ParentForm).NextClickExecuted != null)
                    {
                        NextClickEventArgs ncArgs = new NextClickEventArgs();
                        ncArgs.AllowProceed = false;
                        NextClickExecutedDelegate function = new NextClickExecutedDelegate(buttonNextClickExecuted);
                        this.BeginInvoke(function, this, ncArgs);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The INF check runs on its own thread so the UI thread stays free to service the Invoke
        /// calls that buttonNextExecute makes. Waiting here would deadlock those calls.
        /// </summary>
        private void buttonNext_Click(object sender, NextClickEventArgs e)
        {
            ThreadStart StartDelegate = new ThreadStart(this.buttonNextExecute);

            System.Threading.Thread thread = new System.Threading.Thread(StartDelegate);

            // A new thread does not inherit the caller's cultures, so both are copied.
            // StringResources lookups and String.Format on the worker then match the UI language.
            thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            thread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            thread.Start();
        }

        /// <summary>
        /// The wizard goes on to the QVAddlConfirmSetting page after this one.
        /// </summary>
        public override Type NextStepType
        {
            get { return typeof(QVAddlConfirmSetting); }
        }

        /// <summary>
        /// Same effect as AddLabelToUI. It must be called on the UI thread, either through the
        /// ShowLabel delegate or directly from UI code.
        /// </summary>
        public void ShowLoading()
        {
            this.lbMsg.Visible = true;
        }

        public void HideLoading()
        {
            this.lbMsg.Visible = false;
        }
        /// <summary>
        /// A null previous step, together with BackButtonEnable returning false, makes this the
        /// first page of the wizard.
        /// </summary>
        public override Type PrevStepType
        {
            get { return null; }
        }

        public override bool BackButtonEnable
        {
            get { return false; }
        }
        #region :: Tree functions ::
        /// <summary>
        /// These delegates let the worker threads marshal calls back to the UI thread through
        /// Invoke and BeginInvoke. ShowLabel is also used to wrap HideLoading.
        /// </summary>
        public delegate void AddLabel();
        public delegate void HideLabel();
        public delegate void InvokeProgressDelegate();
        private delegate void NextClickExecutedDelegate(object sender, NextClickEventArgs args);
        public delegate void ShowLabel();
        /// <summary>
        /// 선택한 Host의 인덱스를 반환.
        /// </summary>
        /// <param name="HostName">Host의 이름</param>
        /// <returns>선택한 Host 의 인덱스</returns>
        private int FindHostPropertyIndex(string HostName)
        {
            // Linear search by culture-sensitive String.CompareTo; the first equal name wins. It
            // returns -1 when no entry matches, which the Load handler reads as a new host to
            // append.
            for (int i = 0; i < parameters.hostPropertyList.Count; i++)
            {
                if (HostName.CompareTo(parameters.hostPropertyList[i].HostName) == 0)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// 선택한 Driver의 인덱스를 구하는 함수
        /// </summary>
        /// <param name="DriverName">Driver Name</param>
        /// <param name="index">index of host in hostPropertyList</param>
        /// <returns>Driver Index</returns>
        private int FindHostProperties(string DriverName, int index)
        {
            // index must be a valid host position, or the list indexer throws. It returns the
            // first driver with an equal name, or -1.
            for (int i = 0; i < parameters.hostPropertyList[index].Printer_DriverParam.Count; i++)
            {
                if (DriverName.CompareTo(parameters.hostPropertyList[index].Printer_DriverParam[i].DriverName) == 0)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Queue name 에 해당하는 노드를 찾는 함수
        /// </summary>
        /// <param name="QueueName">Queue name</param>
        /// <returns>Queu Index</returns>
        private int GetQueueNode(string QueueName)
        {
            // Top-level tree nodes are queue names, so this finds the first queue node with
            // matching text, or -1.
            for (int i = 0; i < treeView_qv_addl.Nodes.Count; i++)
            {
                if (treeView_qv_addl.Nodes[i].Text.CompareTo(QueueName) == 0)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Driver가 가지고 있는 노드를 찾는 함수
        /// </summary>
        /// <param name="DriverName">Driver name</param>
        /// <param name="index">index of the queue in tree node</param>
        /// <returns>Driver index</returns>
        private int GetDriverNode(string DriverName, int index)
        {
            // An out-of-range queue index throws inside the loop. The catch turns that, and any
            // other error, into -1, the same result as no match.
            try
            {
                for (int i = 0; i < treeView_qv_addl.Nodes[index].Nodes.Count; i++)
                {
                    if (treeView_qv_addl.Nodes[index].Nodes[i].Text.CompareTo(DriverName) == 0)
                        return i;
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// Searches the host nodes under one driver node. Unlike GetDriverNode, it has no catch, so
        /// both indices must already be valid, as they are when taken from GetQueueNode and
        /// GetDriverNode.
        /// </summary>
        private int GetHostNode(string HostName, int index, int driverIndex)
        {
            for (int i = 0; i < treeView_qv_addl.Nodes[index].Nodes[driverIndex].Nodes.Count; i++)
            {
                if (treeView_qv_addl.Nodes[index].Nodes[driverIndex].Nodes[i].Text.CompareTo(HostName) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Runs as the LoadingWindow's ProcessDelegate and reports through progress.Result. 0 means
        /// every host is authorized, 1 means a NullReferenceException occurred, 2 means some hosts
        /// were refused and 3 means all were. For example, with 3 hosts and 1 refused, authcount
        /// holds 1 name and Result is 2. Each path closes the progress window.
        /// </summary>
        public void HostAuthorizationProcess(IProgressSender progress)
        {
            // Sets this thread's UI culture to its formatting culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            int rd = 0;
            for (int i = 0; i < parameters.HostPropertyList.Count; i++)
            {
                try
                {
                    // Each unauthorized host name is added to the authcount field, and its count
                    // is compared with the number of hosts below.
                    if (puc.IsHostAuthorized(parameters.HostPropertyList[i].HostName) == false)
                    {
                        authcount.Add(parameters.HostPropertyList[i].HostName);
                        logger.Debug("HM Addiotnal driver installation from queue view host not authorized" + parameters.HostPropertyList[i].HostName);
                    }
                }
                catch (NullReferenceException)
                {
                    // A NullReferenceException from any host stops the whole check at once with
                    // Result 1, and the Load handler then closes the wizard.
                    progress.Result = 1;
                    progress.CloseProgress();
                    return;
                }
            }

            if (authcount.Count != 0)
            {
                string host = "";
                for (int i = 0; i < authcount.Count; i++)
                {
                    host = host + " " + authcount[i];
                }
                // Equal counts mean no host passed, so the wizard cannot go on for any of them.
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
        /// The body is posted with BeginInvoke, so it runs on the UI thread after Load returns. The
        /// page's ParentForm is then used for the cast to BaseQVAddlDlg and for disabling and
        /// closing. Exceptions thrown inside the posted delegate are not caught by the try around
        /// it.
        /// </summary>
        private void QVSelectAddlINF_Load(object sender, EventArgs e)
        {
            try
            {
                this.BeginInvoke((MethodInvoker)delegate
                {
                    List<QueueValue> selectedList = new List<QueueValue>();
                    selectedList = HostInfoManager.Instance.GetSelectedQueues();

                    // The shared list is filled, and hosts are authorized, only when it is empty.
                    // A list that already holds entries is used as it stands.
                    if (parameters.HostPropertyList.Count == 0)
                    {
                        for (int i = 0; i < selectedList.Count; i++)
                        {
                            // Groups the selected queues by host, then by driver. For example,
                            // queues Q1 (H1, D1), Q2 (H1, D1) and Q3 (H2, D1) produce H1 with D1
                            // holding [Q1, Q2] and H2 with D1 holding [Q3].
                            int hostPropertyIndex = FindHostPropertyIndex(selectedList[i].HostName);
                            if (hostPropertyIndex < 0)
                            {
                                // The index of a new host is the list count before Add, which is
                                // where Add places it.
                                hostPropertyIndex = parameters.hostPropertyList.Count;
                                parameters.HostPropertyList.Add(new HostProperties(selectedList[i].HostName));
                            }

                            int hostproperty_driverIndex = FindHostProperties(selectedList[i].DriverName, hostPropertyIndex);
                            if (hostproperty_driverIndex == -1)
                            {
                                PrinterDriverParam newParam = new PrinterDriverParam();
                                newParam.DriverName = selectedList[i].DriverName;
                                newParam.QueueList.Add(selectedList[i].QueueName);
                                parameters.HostPropertyList[hostPropertyIndex].Printer_DriverParam.Add(newParam);
                            }
                            else
                            {
                                parameters.hostPropertyList[hostPropertyIndex].Printer_DriverParam[hostproperty_driverIndex].QueueList.Add(selectedList[i].QueueName);
                            }
                        }
                        // ShowDialog blocks while the LoadingWindow runs HostAuthorizationProcess,
                        // and the code below reads the number that process stored in Result.
                        LoadingWindow wnd = new LoadingWindow();
                        try
                        {
                            wnd.SetWindowCaption(LocalizeManager.GetLocalized("authorization"));
                            wnd.SetHeaderText(StringResources.wait_while_host_authorizing);
                            wnd.EnanleCancel = false;
                            wnd.ProcessDelegate = new ProgressRoutineDelegate(HostAuthorizationProcess);
                            wnd.SetProgressType(ProgressBarStyle.Marquee);
                            // The string contains no semicolon, so Split returns a one-element
                            // array that gives the window a single column.
                            string progresscolumns = "MsProgressColumns";
                            wnd.SetColumns(progresscolumns.Split(';'));
                            Form parent = (QVAddGUI.BaseQVAddlDlg)this.ParentForm;
                            parent.Enabled = false;
                            wnd.ShowDialog();
                            parent.Enabled = true;
                            // A null Result, which happens when the process never set one, is
                            // treated like a failure and the wizard closes.
                            if (wnd.Result == null)
                            {
                                Form qVUpgradeWizardForm = (QVAddGUI.BaseQVAddlDlg)this.ParentForm;
                                qVUpgradeWizardForm.Close();
                                return;
                            }
                            else if (wnd.Result != null && (int)wnd.Result == 2)
                            {
                                parent.Enabled = false;
                                MessageBox.Show(LocalizeManager.GetLocalized("acess_denied"), WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                Form qVUpgradeWizardForm = (QVAddGUI.BaseQVAddlDlg)this.ParentForm;
                                qVUpgradeWizardForm.Close();
                                return;
                            }
                            else if (wnd.Result != null && (int)wnd.Result == 3)
                            {
                                parent.Enabled = false;
                                Form qVUpgradeWizardForm = (QVAddGUI.BaseQVAddlDlg)this.ParentForm;
                                qVUpgradeWizardForm.Close();
                                MessageBox.Show(StringResources.access_denied_to_all, WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            else if (wnd.Result != null && (int)wnd.Result == 1)
                            {
                                Form qVUpgradeWizardForm = (QVAddGUI.BaseQVAddlDlg)this.ParentForm;
                                qVUpgradeWizardForm.Close();
                                return;
                            }
                            else if (wnd.Result != null && (int)wnd.Result == 0)
                            {
                                /* Will redirect to the next page now */
                                wnd.CloseProgress();
                            }
                        }
                        catch (System.NullReferenceException)
                        {
                            this.BeginInvoke(new ShowLabel(HideLoading));
                            wnd.CloseProgress();
                            Form qVUpgradeWizardForm = (QVAddGUI.BaseQVAddlDlg)this.ParentForm;
                            qVUpgradeWizardForm.Close();
                            return;
                        }
                    }
                    // Shows the loading label, which also disables Next and Have Disk until the
                    // tree is built.
                    lbMsg.Visible = true;
                    try
                    {
                        // The driver queries run off the UI thread in BackgroundThread. Only the
                        // UI culture is copied to the new thread. Any failure to start it is
                        // discarded.
                        System.Threading.Thread thread = new System.Threading.Thread(this.BackgroundThread);
                        thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                        thread.Start();
                    }
                    catch (Exception)
                    {
                    }
                    // NotSupported_Driver is set by DisplayTree when it meets a driver category
                    // outside the accepted four. When it is set, the wizard shows the
                    // not-supported message and closes.
                    if (parameters.NotSupported_Driver)
                    {
                        this.BeginInvoke(new ShowLabel(HideLoading));
                        ShowNotSupportedErrorMessage();
                        Form qVUpgradeWizardForm = (QVAddGUI.BaseQVAddlDlg)this.ParentForm;
                        qVUpgradeWizardForm.Close();
                    }
                    else
                    {
                        // This code is already on the UI thread, so Invoke here runs HideLoading
                        // right away.
                        lbMsg.Invoke(new ShowLabel(HideLoading));
                        lbMsg.Visible = false;
                    }
                });
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Tree를 구성하는 함수.
        /// </summary>
        public void DisplayTree()
        {
            // Builds the tree as Queue, Driver, Host nodes. Where a driver already has an INF
            // path, a path node is added under the host, sometimes under a bit-label node. The
            // same queue or driver met again is looked up and reused rather than added twice. Any
            // exception stops the build, but the tree is still expanded and the label hidden.
            try
            {
                for (int i = 0; i < parameters.hostPropertyList.Count; i++)
                {
                    for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                    {
                        for (int k = 0; k < parameters.HostPropertyList[i].Printer_DriverParam[j].QueueList.Count; k++)
                        {
                            // The first time a queue name is seen, its queue, driver and host
                            // nodes are all created together. Later hosts or drivers on the same
                            // queue are attached to the existing queue node.
                            int index = GetQueueNode(parameters.HostPropertyList[i].Printer_DriverParam[j].QueueList[k]);
                            if (index == -1)
                            {
                                TreeNode Qnode;
                                Qnode = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].QueueList[k]);
                                treeView_qv_addl.Nodes.Add(Qnode);
                                TreeNode Dnode;
                                Dnode = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName);
                                Qnode.Nodes.Add(Dnode);

                                // Only the Vendor, Other, Univ and Class categories are accepted.
                                // Any other category, including the default left when
                                // BackgroundThread found no match, shows the not-supported
                                // message, closes the wizard, sets NotSupported_Driver and stops
                                // building the tree. This check runs only on the new-queue branch.
                                if (parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory != Fenvevo.Host.HostController.HostController.EDriverCategory.Vendor &&
                                    parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory != Fenvevo.Host.HostController.HostController.EDriverCategory.Other &&
                                    parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory != Fenvevo.Host.HostController.HostController.EDriverCategory.Univ &&
                                    parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory != Fenvevo.Host.HostController.HostController.EDriverCategory.Class)
                                {
                                    lbMsg.Visible = false;
                                    ShowNotSupportedErrorMessage();
                                    Form qVUpgradeWizardForm = (QVAddGUI.BaseQVAddlDlg)this.ParentForm;
                                    qVUpgradeWizardForm.Close();
                                    parameters.NotSupported_Driver = true;
                                    return;
                                }
                                TreeNode Hnode;
                                Hnode = new TreeNode(parameters.hostPropertyList[i].HostName);
                                Dnode.Nodes.Add(Hnode);
                                // In this branch the INF path node sits directly under the host,
                                // with no bit-label node between them.
                                if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath != null)
                                {
                                    TreeNode TmpNode = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath);
                                    Hnode.Nodes.Add(TmpNode);
                                }
                            }
                            else
                            {
                                // The queue exists, so the driver is looked up under it. A missing
                                // driver gets new driver and host nodes, and an existing driver
                                // gets only a new host node.
                                int driverIndex = GetDriverNode(parameters.hostPropertyList[i].Printer_DriverParam[j].DriverName, index);
                                if (driverIndex == -1)
                                {
                                    TreeNode Dnode;
                                    Dnode = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName);
                                    treeView_qv_addl.Nodes[index].Nodes.Add(Dnode);
                                    TreeNode Hnode;
                                    Hnode = new TreeNode(parameters.hostPropertyList[i].HostName);
                                    Dnode.Nodes.Add(Hnode);
                                    if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath != null)
                                    {
                                        TreeNode bittype = new TreeNode(StringResources.x_thirtytwo_bit);
                                        Hnode.Nodes.Add(bittype);
                                        TreeNode TmpNode = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath);
                                        bittype.Nodes.Add(TmpNode);
                                    }
                                }
                                else
                                {
                                    TreeNode Hnode;
                                    Hnode = new TreeNode(parameters.hostPropertyList[i].HostName);
                                    treeView_qv_addl.Nodes[index].Nodes[driverIndex].Nodes.Add(Hnode);
                                    if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath != null)
                                    {
                                        TreeNode bittype = new TreeNode(StringResources.x_sixtyfour_bit);
                                        Hnode.Nodes.Add(bittype);
                                        TreeNode TmpNode = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath);
                                        bittype.Nodes.Add(TmpNode);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Runs even after an exception or an unsupported driver, so the user sees whatever
            // part of the tree was built and the controls are enabled again.
            treeView_qv_addl.ExpandAll();
            lbMsg.Visible = false;
        }

        /// <summary>
        /// Collects the 32bit and 64bit driver information of the selected hosts and then builds the tree.
        /// </summary>
        public void BackgroundThread()
        {
            // Runs on its own thread, so it touches controls only through Invoke and BeginInvoke.
            // It writes Bit_Type, the two presence flags and DriverCategory into the shared
            // parameters, which DisplayTree, Have Disk and the Next check all read later.
            try
            {
                // Invoke blocks until the label is shown, so Next and Have Disk are disabled
                // before the remote queries start.
                lbMsg.Invoke(new ShowLabel(ShowLoading));
                int noOfPrinters = 0;
                List<string> driverNameCollection = new List<string>();
                List<string> driverFamilyCollection = new List<string>();
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    // logic to check at least 32bit or 64 bit driver available for the selectd host

                    DriverList P_32bit = puc.DriverList(parameters.HostPropertyList[i].HostName, StringResources.x_thirtytwo_bit);
                    // Each host is queried once for each bit type, and both lists are compared
                    // with every driver of that host.
                    DriverList P_64bit = puc.DriverList(parameters.HostPropertyList[i].HostName, StringResources.x_sixtyfour_bit);
                    noOfPrinters += parameters.HostPropertyList[i].Printer_DriverParam.Count;

                    //check if host support 32bit or 64 bit
                    parameters.HostPropertyList[i].Bit_Type = puc.Ishost32bit(parameters.hostPropertyList[i].HostName);

                    // A driver found in both lists gets its category from the 64-bit entry,
                    // because that loop runs second and overwrites the value. A driver found in
                    // neither list keeps its default category.
                    for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                    {
                        for (int k = 0; k < P_32bit.Count; k++)
                        {
                            if (P_32bit[k].DriverName == parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName)
                            {
                                parameters.HostPropertyList[i].Printer_DriverParam[j].Is32BitDriverPresent = true;
                                parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory = (Fenvevo.Host.HostController.HostController.EDriverCategory)P_32bit[k].DriverCategory;
                            }
                        }
                        for (int k = 0; k < P_64bit.Count; k++)
                        {
                            if (P_64bit[k].DriverName == parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName)
                            {
                                parameters.HostPropertyList[i].Printer_DriverParam[j].Is64BitDriverPresent = true;
                                parameters.HostPropertyList[i].Printer_DriverParam[j].DriverCategory = (Fenvevo.Host.HostController.HostController.EDriverCategory)P_64bit[k].DriverCategory;
                            }
                        }

                        // A driver present in both the 32-bit and the 64-bit lists is collected.
                        // Any entry in that collection later ends the wizard with the addl_exists
                        // message.
                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Is32BitDriverPresent == true && parameters.HostPropertyList[i].Printer_DriverParam[j].Is64BitDriverPresent == true)
                        {
                            driverNameCollection.Add(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName);
                        }
                        // A driver found in neither list ends the page at once. The error is
                        // shown, the wizard closes, and the remaining drivers and hosts are not
                        // checked.
                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Is32BitDriverPresent == false && parameters.HostPropertyList[i].Printer_DriverParam[j].Is64BitDriverPresent==false)
                        {
                            String NotSupport = string.Format(StringResources.no_selected_drivers, parameters.hostPropertyList[i].HostName);
                            Form qVUpgradeWizardForm = (QVAddGUI.BaseQVAddlDlg)this.ParentForm;
                            this.Invoke((MethodInvoker)delegate
                            {
                                MessageBox.Show(qVUpgradeWizardForm, LocalizeManager.GetLocalized("error_case_check"), LocalizeManager.GetLocalized("add_driver_install_msg_title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                qVUpgradeWizardForm.Close();
                            });
                            return;
                        }
                    }
                }
                if (driverFamilyCollection.Count > 0)
                {
                    if (driverFamilyCollection.Count == noOfPrinters)
                    {
                        Form qVUpgradeWizardForm = (QVAddGUI.BaseQVAddlDlg)this.ParentForm;
                        this.Invoke((MethodInvoker)delegate
                        {
                            MessageBox.Show(qVUpgradeWizardForm, LocalizeManager.GetLocalized("error_case_check"), LocalizeManager.GetLocalized("add_driver_install_msg_title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            qVUpgradeWizardForm.Close();
                        });
                    }
                }

                // For example, if a driver on one host is listed in both the 32-bit and the 64-bit
                // driver lists, the collection holds one name and the addl_exists error is shown
                // before the form is closed.
                if (driverNameCollection.Count > 0)
                {
                    Form frm = (QVAddGUI.BaseQVAddlDlg)this.ParentForm;
                    this.Invoke((MethodInvoker)delegate
                    {
                        MessageBox.Show(frm, StringResources.addl_exists, StringResources.add_driver_install_msg_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        frm.Close();
                    });
                }
                else
                {
                    string driverNames = "";
                    for (int i = 0; i < driverNameCollection.Count; i++)
                    {
                        driverNames = driverNames + " " + driverNameCollection[i] + ",";
                    }
                }

                // DisplayTree creates TreeNodes and changes lbMsg, so it must run on the UI
                // thread. Invoke waits until the whole tree is built.
                this.Invoke(new InvokeProgressDelegate(DisplayTree));
            }
            catch (Exception)
            {
                // Any failure in the queries hides the loading label and shows a generic error.
                // BeginInvoke avoids blocking, and the inner catch discards errors from a form
                // that is already gone.
                try
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        HideLoading();
                        MessageBox.Show(this.ParentForm, LocalizeManager.GetLocalized("error_case_check"), LocalizeManager.GetLocalized("add_driver_install_msg_title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    });
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Applies one INF file chosen through HaveDiskDlg to every driver on every host whose name
        /// appears in that INF's model list. It then puts the path into the tree under the host
        /// node, below a bit-label node.
        /// </summary>
        private void button_havedisk_Click(object sender, EventArgs e)
        {
            bool isInfLowerVersion = false;
            HaveDiskDlg dlg = new HaveDiskDlg();
            dlg.DialogTitle = StringResources.add_driver_install_msg_title;
            System.Windows.Forms.DialogResult result = dlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                ArrayList driver_name = new ArrayList();
                // An empty path leaves driver_name as an empty list, and the host loop below then
                // stops at its first host.
                if (dlg.FilePath.Length > 0)
                    driver_name = puc.getPrinterModels(dlg.FilePath);

                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    logger.Debug("HM Addiotnal driver installation from queue view inf file selection   " + parameters.HostPropertyList[i].HostName + "  " + parameters.HostPropertyList[i].Bit_Type + "  " + dlg.FilePath);
                    Fenvevo.Host.HostController.HostController.EEnvironment retVal;
                    // The INF's reported environment, converted to text, must equal the host's
                    // expected bit string: x_sixtyfour_bit when Bit_Type is true, x_thirtytwo_bit
                    // otherwise. On a mismatch or an empty path, break leaves the host loop, so no
                    // later host is updated either. For example, with hosts [64-bit, 32-bit] and a
                    // 32-bit INF, neither host is updated.
                    if (parameters.HostPropertyList[i].Bit_Type == true)
                    {
                        if (dlg.FilePath.Length > 0)
                        {
                            retVal = puc.checkDriverType(dlg.FilePath);
                            if (retVal.ToString() != StringResources.x_sixtyfour_bit)
                            {
                                logger.Debug("HM Addiotnal driver installation from queue view inf file selection   " + retVal.ToString());
                                break;
                            }
                        }
                        else
                            break;
                    }
                    else
                    {
                        if (dlg.FilePath.Length > 0)
                        {
                            retVal = puc.checkDriverType(dlg.FilePath);
                            if (retVal.ToString() != StringResources.x_thirtytwo_bit)
                            {
                                logger.Debug("HM Addiotnal driver installation from queue view inf file selection   " + retVal.ToString());
                                break;
                            }
                        }
                        else
                        {
                            logger.Debug("HM Addiotnal driver installation from queue view inf file selection  stating that the Path is not valid");
                            break;
                        }
                    }
                    for (int j = 0; j < parameters.hostPropertyList[i].Printer_DriverParam.Count; j++)
                    {
                        string path = "";
                        if (parameters.HostPropertyList[i].Bit_Type == true)
                        {
                            path = dlg.FilePath;
                        }
                        else
                        {
                            path = dlg.FilePath;
                        }
                        // Only the first matching model name matters. The matched driver gets both
                        // the path and the bit type that the tree update below relies on.
                        for (int k = 0; k < driver_name.Count; k++)
                        {
                            if (driver_name[k].ToString() == parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName)
                            {
                                parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath = path;
                                parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Bit_Type = retVal.ToString();
                                logger.Debug("HM Addiotnal driver installation from queue view inf file selection   " + parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName);
                                break;
                            }
                        }
                        // A driver can appear under several queue nodes, so every queue is
                        // searched for this driver and host pair.
                        TreeNodeCollection qnodes = treeView_qv_addl.Nodes;
                        for (int sn = 0; sn < qnodes.Count; sn++)
                        {
                            int driverIndex = GetDriverNode(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, sn);
                            if (driverIndex != -1)
                            {
                                int hostIndex = GetHostNode(parameters.HostPropertyList[i].HostName, sn, driverIndex);
                                if (hostIndex != -1)
                                {
                                    // This tests the driver's stored path, which may come from an
                                    // earlier Have Disk selection, not only this one. Any matched
                                    // host node with a path sets the flag that suppresses the
                                    // message at the end.
                                    if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath != null)
                                    {
                                        isInfLowerVersion = true;
                                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Bit_Type == StringResources.x_thirtytwo_bit)
                                        {
                                            // A host node with no children gets a bit-label node
                                            // and the path beneath it. The new label is the only
                                            // child, so Nodes[0] is that label. Otherwise FindNode
                                            // updates an existing label of the same bit type.
                                            if(qnodes[sn].Nodes[driverIndex].Nodes[hostIndex].Nodes.Count==0)
                                            {
                                            // If prv inf file doesnot contains any nodes with the selected driver.
                                                qnodes[sn].Nodes[driverIndex].Nodes[hostIndex].Nodes.Add(StringResources.x_thirtytwo_bit);
                                                qnodes[sn].Nodes[driverIndex].Nodes[hostIndex].Nodes[0].Nodes.Add(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath); 
                                            }
                                            else
                                            {
                                            FindNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath, StringResources.x_thirtytwo_bit, qnodes, sn, driverIndex, hostIndex);
                                            }
                                        }
                                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Bit_Type == StringResources.x_sixtyfour_bit)
                                        {
                                            if (qnodes[sn].Nodes[driverIndex].Nodes[hostIndex].Nodes.Count == 0)
                                            {

                                                qnodes[sn].Nodes[driverIndex].Nodes[hostIndex].Nodes.Add(StringResources.x_sixtyfour_bit);
                                                qnodes[sn].Nodes[driverIndex].Nodes[hostIndex].Nodes[0].Nodes.Add(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath);
                                            }
                                            
                                            else
                                            {
                                            FindNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath, StringResources.x_sixtyfour_bit, qnodes, sn, driverIndex, hostIndex);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
                // The message appears when no driver, host and queue match had an INF path stored,
                // for example when none of the INF's model names matched a selected driver.
                if (!isInfLowerVersion)
                    MessageBox.Show(StringResources.inf_lowerversion_compared_prev_file, StringResources.add_driver_install_msg_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Under the given host node, each child whose text equals bittype has its first child's
        /// text replaced by path, or gets path added when it has no children. If no label with that
        /// text exists, the tree is left unchanged. For example, a host with a single 32-bit label
        /// holding an old path gets that path replaced when bittype is the 32-bit string.
        /// </summary>
        public void FindNode(string path, string bittype, TreeNodeCollection qnodes, int snc, int driverIndex, int hostIndex)
        {
            logger.Debug("HM Addiotnal driver installation from queue view inf file selection find node " + path + " " + bittype + " " + qnodes.Count.ToString() + " " + snc.ToString() + " " + driverIndex.ToString() + " " + hostIndex.ToString());
            for (int i = 0; i < qnodes[snc].Nodes[driverIndex].Nodes[hostIndex].Nodes.Count; i++)
            {
                if (qnodes[snc].Nodes[driverIndex].Nodes[hostIndex].Nodes[i].Text == bittype)
                {
                    if (qnodes[snc].Nodes[driverIndex].Nodes[hostIndex].Nodes[i].Nodes.Count != 0)
                    {
                        qnodes[snc].Nodes[driverIndex].Nodes[hostIndex].Nodes[i].Nodes[0].Text = path;
                    }

                    else
                    {
                        qnodes[snc].Nodes[driverIndex].Nodes[hostIndex].Nodes[i].Nodes.Add(path);
                    }
                }
            }
        }

        /// <summary>
        /// While lbMsg is visible, the parent form's Next button and Have Disk are disabled, so
        /// another Next click or INF choice cannot start mid-operation. The parent form must have a
        /// child control keyed buttonNext in its own Controls collection.
        /// </summary>
        private void lbMsg_VisibleChanged(object sender, EventArgs e)
        {
            Control.ControlCollection controlCollection = this.ParentForm.Controls;

            if (lbMsg.Visible == true)
            {
                controlCollection["buttonNext"].Enabled = false;
                button_havedisk.Enabled = false;
            }
            else
            {
                controlCollection["buttonNext"].Enabled = true;
                button_havedisk.Enabled = true;
            }
        }
        #endregion
    }
}
