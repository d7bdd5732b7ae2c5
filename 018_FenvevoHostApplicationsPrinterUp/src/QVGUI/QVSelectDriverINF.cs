/*
 * Drives one page of a printer-driver upgrade wizard, where the user picks an INF file for each
 * printer driver behind the selected print queues. When the page loads, the selected queues are
 * grouped into per-host and per-driver records in the shared parameters.HostPropertyList. Host
 * authorization then runs in a modal progress window, and a background thread queries each host's
 * 32-bit and 64-bit driver lists to mark which bitness each driver needs. Once that check passes,
 * the data is drawn on the UI thread as a tree of queue, driver, host, bitness and INF path. The
 * Have Disk button checks a chosen file against every driver and records the path where it is
 * accepted. Next validates on a worker thread that every needed path is set and posts the result
 * to the parent dialog's NextClickExecuted. While work runs, lbMsg is visible, and its
 * VisibleChanged handler keeps the Next and Have Disk buttons disabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fenvevo.Core.Services;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Host.HostController;
using Fenvevo.Host.RemoteInstallSetting;


using Fenvevo.Core.Workbench;
using System.Threading;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;
using Fenvevo.Host.Data.HostInfoData;
using log4net;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.QVGUI
{
    /// <summary>
    /// This form enabled you to select a .inf file of a printer driver.
    /// </summary>
    internal class QVSelectDriverINF : PrinterUpgradeControl
    {

        /// <summary>
        /// Used to marshal parameterless UI actions, such as showing or hiding lbMsg, from worker
        /// threads onto the UI thread through Invoke or BeginInvoke.
        /// </summary>
        public delegate void AddLabel();
        /// <summary>
        /// BackgroundThread invokes DisplayTree through this type so the tree is built on the UI
        /// thread that owns the TreeView.
        /// </summary>
        public delegate void InvokeProgressDelegate();
        /// <summary>
        /// Matches the signature of buttonNextClickExecuted so a validation result can be posted
        /// from the worker thread with BeginInvoke and an object array of arguments.
        /// </summary>
        private delegate void NextClickExecutedDelegate(object sender, NextClickEventArgs args);
        ListView temp_drvlst = new ListView();
        /// <summary>
        /// HostAuthorizationProcess adds a host name here for each host that fails authorization.
        /// Its count, compared with the host count, picks the result code.
        /// </summary>
        List<string> authcount = new List<string>();
        /// <summary>
        /// Every diagnostic in this page is written at Debug level through this named logger.
        /// </summary>
        ILog logger = LogManager.GetLogger("fenvevo.log");
        /// <summary>
        /// Hooks the base page's NextClick and BackClick events. Next work is therefore started
        /// only through buttonNext_Click, which moves it to a worker thread.
        /// </summary>
        public QVSelectDriverINF()
        {
            InitializeComponent();
            this.NextClick += new EventHandler<NextClickEventArgs>(buttonNext_Click);
            this.BackClick += new EventHandler<EventArgs>(buttonBack_Click);
        }

        /// <summary>
        /// BackButtonEnable returns false for this page, and this handler takes no action.
        /// </summary>
        private void buttonBack_Click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Hands the validation result to the parent dialog. ParentForm is cast to
        /// BaseQueueViewUpgradeDlg, so hosting the page in any other form throws
        /// InvalidCastException. It is always reached through BeginInvoke, so it runs on the UI
        /// thread.
        /// </summary>
        private void buttonNextClickExecuted(object sender, NextClickEventArgs e)
        {
           ((BaseQueueViewUpgradeDlg)this.ParentForm).NextClickExecuted(this, e);
        }
        /// <summary>
        /// Hiding the label fires lbMsg_VisibleChanged, which enables Next and Have Disk again. For
        /// that reason it must run on the UI thread, which is why worker code calls it through
        /// Invoke.
        /// </summary>
        public void HideLabelToUI()
        {
            lbMsg.Visible = false;
        }
        /// <summary>
        /// Showing the label fires lbMsg_VisibleChanged, which disables Next and Have Disk so that
        /// no second click can start overlapping work.
        /// </summary>
        public void AddLabelToUI()
        {
            lbMsg.Visible = true;
        }
        /// <summary>
        /// This validates that an INF file has been chosen for every driver before the wizard may
        /// move on. It runs off the UI thread, and every exit path reports its result through
        /// NextClickExecuted; when an exception is thrown it is logged and proceeding is refused.
        /// </summary>
        private void buttonNextExecute()
        {

            try
            {
                // Invoke blocks until the label is shown, so the buttons are already disabled
                // before the scan starts.
                this.Invoke(new AddLabel(AddLabelToUI));
                // Hosts are scanned in list order and then each host's drivers. The first driver
                // that lacks a needed path produces the message and ends the method, so at most
                // one problem is reported per click.
                for (int k = 0; k < parameters.HostPropertyList.Count; k++)
                {
                    for (int count = 0; count < parameters.HostPropertyList[k].Printer_DriverParam.Count; count++)
                    {
                        // A driver needs a 32-bit INF only when BackgroundThread marked
                        // Is32BitDriverPresent. Null and empty paths are both treated as missing.
                        // For example, a driver with the flag set and an Inf_Filepath of "" stops
                        // here.
                        if ((parameters.HostPropertyList[k].Printer_DriverParam[count].Is32BitDriverPresent == true) && ((parameters.HostPropertyList[k].Printer_DriverParam[count].Inf_Filepath == null) || (parameters.HostPropertyList[k].Printer_DriverParam[count].Inf_Filepath == "")))
                        {
                            // The label is hidden before the message box appears, so the buttons
                            // are re-enabled when the user returns to the page after dismissing
                            // it.
                            lbMsg.Invoke(new AddLabel(HideLabelToUI));
                            BaseQueueViewUpgradeDlg dlg = (BaseQueueViewUpgradeDlg)this.ParentForm;
                            string msg = string.Format(StringResources.select_inffile_fo_all_drivers, parameters.HostPropertyList[k].Printer_DriverParam[count].DriverName, StringResources.inffile_32bit);
                            // Invoke blocks the worker until the user closes the message box. The
                            // parent is disabled only while the box is open, and the refusal is
                            // posted only after it closes.
                            this.Invoke((MethodInvoker)delegate
                            {
                                dlg.Enabled = false;
                                MessageBox.Show(dlg, msg, StringResources.driver_upgrade_msg_title);
                                dlg.Enabled = true;
                            });

                            // Nothing is reported when the parent has no NextClickExecuted handler
                            // assigned, and the wizard then simply stays on this page.
                            if (((BaseQueueViewUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                            {
                                NextClickEventArgs nceargs = new NextClickEventArgs();
                                nceargs.AllowProceed = false;
                                NextClickExecutedDelegate newdel = new NextClickExecutedDelegate(buttonNextClickExecuted);

                                // BeginInvoke queues the refusal on the UI thread without waiting,
                                // so the worker can return at once.
                                this.BeginInvoke(newdel, new object[] { this, nceargs });
                            }
                            return;
                        }
                        // The same rule is applied to the 64-bit path. A driver marked present in
                        // both bitnesses needs both Inf_Filepath and Inf_Filepath64, and a missing
                        // 32-bit path is reported first.
                        if ((parameters.HostPropertyList[k].Printer_DriverParam[count].Is64BitDriverPresent == true) && ((parameters.HostPropertyList[k].Printer_DriverParam[count].Inf_Filepath64 == null) || (parameters.HostPropertyList[k].Printer_DriverParam[count].Inf_Filepath64 == "")))
                        {
                            lbMsg.Invoke(new AddLabel(HideLabelToUI));
                            BaseQueueViewUpgradeDlg dlg = (BaseQueueViewUpgradeDlg)this.ParentForm;
                            string msg = string.Format(StringResources.select_inffile_fo_all_drivers, parameters.HostPropertyList[k].Printer_DriverParam[count].DriverName, StringResources.inffile_64bit);
                            this.Invoke((MethodInvoker)delegate
                            {
                                dlg.Enabled = false;
                                MessageBox.Show(dlg, msg, StringResources.driver_upgrade_msg_title);
                                dlg.Enabled = true;
                            });

                            if (((BaseQueueViewUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                            {
                                NextClickEventArgs nceargs = new NextClickEventArgs();
                                nceargs.AllowProceed = false;
                                NextClickExecutedDelegate newdel = new NextClickExecutedDelegate(buttonNextClickExecuted);
                                this.BeginInvoke(newdel, new object[] { this, nceargs });
                            }
                            return;

                        }
                    }
                }
                // This point is reached only when no driver lacks a needed path, including when
                // the host list or every driver list is empty, so proceeding is allowed.
                lbMsg.Invoke(new AddLabel(HideLabelToUI));
                if (((BaseQueueViewUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                {
                    NextClickEventArgs nceargs = new NextClickEventArgs();
                    nceargs.AllowProceed = true;
                    NextClickExecutedDelegate newdel = new NextClickExecutedDelegate(buttonNextClickExecuted);

                    this.BeginInvoke(newdel, new object[] { this, nceargs });
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, without the stack trace.
                logger.Debug("HM printerupgrade from queueviewthrow excpetion from button execute method" + ex.Message);
                // BeginInvoke needs a window handle. If the page has none, no result is posted at
                // all, and the label stays as it was.
                if (this.IsHandleCreated)
                {
                    // Hiding the label and reporting the refusal are done in one queued UI call,
                    // so they happen in that order on the UI thread.
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        lbMsg.Visible = false;
                        if (((BaseQueueViewUpgradeDlg)this.ParentForm).NextClickExecuted != null)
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
        /// Validation runs on a new thread so that its blocking Invoke calls and message boxes do
        /// not block the event that raised NextClick.
        /// </summary>
        private void buttonNext_Click(object sender, NextClickEventArgs e)
        {
            Thread n_thread = new Thread(new ThreadStart(buttonNextExecute));
            // Both cultures are copied from the UI thread so the StringResources lookups made by
            // the worker return text in the same language as the rest of the page.
            n_thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            n_thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            n_thread.Start();
        }
        #region HI BaseSelectDriverINF


        /// <summary>
        /// The Back button will be shown or not.
        /// </summary>
        public override bool BackButtonEnable { get { return false; } }

        /// <summary>
        /// status of next
        /// </summary>
        public override Type NextStepType { get { return typeof(QVUpgradeConfirmSetting); } }

        /// <summary>
        /// No previous step type is given for this page.
        /// </summary>
        public override Type PrevStepType { get { return null; } }
        /// <summary>
        /// Returns the index of the first host entry whose HostName equals the given name under
        /// string.CompareTo, a case-sensitive, culture-aware comparison, or -1 when none matches. A
        /// null argument throws NullReferenceException.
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
        /// Returns the index of the first driver entry under host index whose DriverName equals the
        /// given name, or -1 when none matches. The caller must pass a valid host index. The Load
        /// handler guarantees this by adding the host before calling.
        /// </summary>
        private int FindHostProperties(string DriverName,int index)
        {
            for(int i=0;i<parameters.hostPropertyList[index].Printer_DriverParam.Count;i++)
            {
                if (DriverName.CompareTo(parameters.hostPropertyList[index].Printer_DriverParam[i].DriverName)==0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Queue names are the top-level nodes of the tree. Returns the index of the first node
        /// whose text equals QueueName, or -1 when there is none.
        /// </summary>
        private int GetQueueNode(string QueueName)
        {
            for (int i = 0; i < treeView_qv_upgrade.Nodes.Count; i++)
            {
                if ((treeView_qv_upgrade.Nodes[i].Text.CompareTo(QueueName) == 0))
                {
                    return i;
                }

            }
            return -1;
        }
        /// <summary>
        /// Driver nodes are labelled name plus version in parentheses. For example, driver "D" with
        /// version "2.1" matches a node titled "D(2.1)", and a null version becomes "D()". Any
        /// exception, such as an index outside the top-level nodes, is caught, and -1 is returned.
        /// </summary>
        private int GetDriverNode(string DriverName, int index, string version)
        {
            try
            {
                for (int i = 0; i < treeView_qv_upgrade.Nodes[index].Nodes.Count; i++)
                {
                    // The expected label depends only on the arguments, so it is the same on every
                    // loop pass.
                    string str = DriverName + "(" + version+")";
                    if ((str.CompareTo(treeView_qv_upgrade.Nodes[index].Nodes[i].Text) == 0))
                    {
                        return i;
                    }

                }
            }
            catch(Exception)
            {
            }
            return -1;
        }
        /// <summary>
        /// A host node may carry the inf_selected text after its name. The expected label is built
        /// per child, so host "H" matches both a node titled "H" and one titled "H" followed by a
        /// space and that text. Unlike GetDriverNode, invalid indexes throw here.
        /// </summary>
        private int GetHostNode(string HostName, int index,int driverIndex)
        {
            for (int i = 0; i < treeView_qv_upgrade.Nodes[index].Nodes[driverIndex].Nodes.Count; i++)
            {
                string msg = HostName;
                if (treeView_qv_upgrade.Nodes[index].Nodes[driverIndex].Nodes[i].Text.Contains(StringResources.inf_selected))
                {
                    msg = msg + " " + StringResources.inf_selected;

                }
                if ((treeView_qv_upgrade.Nodes[index].Nodes[driverIndex].Nodes[i].Text.CompareTo(msg) == 0))
                {
                    return i;
                }

            }
            return -1;
        }

        #endregion HI BaseSelectDriverINF
        /// <summary>
        /// Runs as the progress window's process routine and reports through progress.Result. The
        /// code is 0 when every host is authorized, 1 when a NullReferenceException stops the
        /// check, 2 when only some hosts fail, and 3 when all fail. CloseProgress is called on each
        /// of these paths, which lets the modal window in the Load handler return.
        /// </summary>
        public void HostAuthorizationProcess(IProgressSender progress)
        {

            // The thread running the check gets a UI culture equal to its own formatting culture,
            // so localized text follows that culture.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
          
            for (int hostPropIndex = 0; hostPropIndex < parameters.HostPropertyList.Count; hostPropIndex++)
            {
                try
                {
                    // Only NullReferenceException is caught. It ends the whole check at once with
                    // code 1, while any other exception leaves this method uncaught.
                    if (!puc.IsHostAuthorized(parameters.HostPropertyList[hostPropIndex].HostName))
                    {
                        authcount.Add(parameters.HostPropertyList[hostPropIndex].HostName);
                        logger.Debug("HM printerupgrade from queueview host not authorized" + parameters.HostPropertyList[hostPropIndex].HostName);
                    }
                }
                catch (NullReferenceException)
                {
                    progress.Result = 1;
                     progress.CloseProgress();
                    return;
                }
            }
            if (authcount.Count !=0)
            {
                string slist = "";
                for (int i = 0; i < authcount.Count; i++)
                {

                    slist = slist + " " + authcount[i];
                }
                // This compares failed hosts with all hosts. For example, with three hosts where
                // all three fail the result is 3, and with one failing it is 2.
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

        #region foms event
        /// <summary>
        /// The body is queued with BeginInvoke, so it runs after Load returns, once the page has a
        /// handle and a parent form. The surrounding try only catches a failure to queue it, not
        /// exceptions thrown while the queued body runs.
        /// </summary>
        private void QVSelectDriverINF_Load(object sender, EventArgs e)
        {
            try
            {
                MethodInvoker invokeMethodDelegate = delegate
                {
                    List<QueueValue> ql = new List<QueueValue>();
                    ql = HostInfoManager.Instance.GetSelectedQueues();
                    // The host records are built and authorized only when the list is empty. If
                    // the page loads again with records already present, it goes straight to the
                    // driver check and the tree.
                    if (parameters.HostPropertyList.Count == 0)
                    {
                        try
                        {
                            for (int select_index = 0; select_index < ql.Count; select_index++)
                            {

                                // Each selected queue is merged into its host's record and then
                                // into a driver record under that host. For example, queues Q1 and
                                // Q2 on host H that both use driver D give one host with one
                                // driver whose QueueList is Q1, Q2.
                                int hostPropIndex = FindHostPropertyIndex(ql[select_index].HostName);
                                if (hostPropIndex < 0)
                                {
                                    // The new entry's index equals the count before Add, so later
                                    // lookups can use it without searching again.
                                    hostPropIndex = parameters.HostPropertyList.Count;
                                    parameters.HostPropertyList.Add(new HostProperties(ql[select_index].HostName));
                                    logger.Debug("HM printerupgrade from queueview selection part" + ql[select_index].HostName);
                                }
                                int indexOfdriver = FindHostProperties(ql[select_index].DriverName, hostPropIndex);
                                if (indexOfdriver == -1)
                                {
                                    PrinterDriverParam pdp = new PrinterDriverParam();
                                    pdp.DriverName = ql[select_index].DriverName;
                                    pdp.QueueList.Add(ql[select_index].QueueName);
                                    // As with hosts, the count is read before Add to get the index
                                    // of the new driver entry.
                                    indexOfdriver = parameters.HostPropertyList[hostPropIndex].Printer_DriverParam.Count;
                                    parameters.HostPropertyList[hostPropIndex].Printer_DriverParam.Add(pdp);
                                    logger.Debug("HM printerupgrade from queueview selection part" + ql[select_index].QueueName + "  " + pdp.DriverName);
                                }
                                else
                                {
                                    logger.Debug("HM printerupgrade from queueview else selection part" + ql[select_index].QueueName);
                                    // A queue whose driver is already listed for this host is just
                                    // appended to that driver's QueueList.
                                    parameters.hostPropertyList[hostPropIndex].Printer_DriverParam[indexOfdriver].QueueList.Add(ql[select_index].QueueName);
                                }

                            }

                            // The window shows a marquee with cancel turned off and runs
                            // HostAuthorizationProcess as its routine. ShowDialog blocks until
                            // that routine calls CloseProgress.
                            LoadingWindow progressWindow = new LoadingWindow();
                            try
                            {
                                progressWindow.SetWindowCaption(LocalizeManager.GetLocalized("authorization"));

                                progressWindow.SetHeaderText(StringResources.wait_while_host_authorizing);
                                progressWindow.EnanleCancel = false;
                                progressWindow.ProcessDelegate = new ProgressRoutineDelegate(HostAuthorizationProcess);
                                progressWindow.SetProgressType(ProgressBarStyle.Marquee);
                                string[] strArray = ("MsProgressColumns").Split(new char[] { ';' });
                                progressWindow.SetColumns(strArray);

                                // The parent dialog is disabled while the modal progress window is
                                // up and enabled again when it closes.
                                BaseQueueViewUpgradeDlg dlg = (BaseQueueViewUpgradeDlg)this.ParentForm;
                                dlg.Enabled = false;
                                progressWindow.ShowDialog();
                                dlg.Enabled = true;
                                // When no result code was set, the wizard closes without a
                                // message.
                                if (progressWindow.Result == null)
                                {
                                    BaseQueueViewUpgradeDlg dlg1 = (BaseQueueViewUpgradeDlg)this.ParentForm;
                                    dlg1.Close();
                                    return;
                                }
                                // With code 2, where some hosts failed authorization, an
                                // access-denied error is shown, and then the wizard closes.
                                if (progressWindow.Result != null && (int)progressWindow.Result == 2)
                                {

                                    dlg.Enabled = false;
                                    MessageBox.Show(LocalizeManager.GetLocalized("acess_denied"), WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    BaseQueueViewUpgradeDlg dlg1 = (BaseQueueViewUpgradeDlg)this.ParentForm;
                                    dlg1.Close();

                                    return;
                                }
                                // With code 3, where every host failed, the wizard closes first,
                                // and the error is shown after it.
                                if ((progressWindow.Result != null) && (int)progressWindow.Result == 3)
                                {
                                    dlg.Enabled = false;
                                    BaseQueueViewUpgradeDlg dlg1 = (BaseQueueViewUpgradeDlg)this.ParentForm;
                                    dlg1.Close();
                                    MessageBox.Show(StringResources.access_denied_to_all, WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                                // With code 1, where the authorization check hit a
                                // NullReferenceException, the wizard closes without a message.
                                if ((progressWindow.Result != null) && (int)progressWindow.Result == 1)
                                {

                                    BaseQueueViewUpgradeDlg dlg1 = (BaseQueueViewUpgradeDlg)this.ParentForm;
                                    dlg1.Close();
                                    return;
                                }
                            }
                            catch (NullReferenceException)
                            {
                                // A NullReferenceException while handling the progress window
                                // hides the label, closes the progress window and the wizard, and
                                // skips the driver check.
                                this.lbMsg.Visible = false;
                                progressWindow.CloseProgress();
                                BaseQueueViewUpgradeDlg dlg1 = (BaseQueueViewUpgradeDlg)this.ParentForm;
                                dlg1.Close();
                                return;
                            }
                        }
                        catch (NullReferenceException excpt)
                        {
                            // A NullReferenceException while grouping the queues is only logged.
                            // Execution then falls through to start the driver check with whatever
                            // records were built.
                            logger.Debug("HM printerupgrade from queueviewthrow excpetion from ddisplaytree " + excpt.Message);
                        }
                    }

                    // The label stays visible, keeping the buttons disabled, until DisplayTree
                    // finishes or BackgroundThread hides it after an exception.
                    lbMsg.Visible = true;
                    try
                    {
                        // The driver check runs on a plain thread. Its failures are handled inside
                        // BackgroundThread, so this catch only covers creating or starting the
                        // thread.
                        Thread obj_thread = new Thread(new ThreadStart(this.BackgroundThread));
                        obj_thread.Start();
                    }
                    catch (Exception)
                    {
                    }


                    // DisplayTree sets NotSupported_Driver when a queue's driver is NOT_A_PRINTER.
                    // It is read here right after the thread starts, so it reflects a value set
                    // before this point.
                    if (parameters.NotSupported_Driver)
                    {
                        lbMsg.Visible = false;
                        ShowNotSupportedErrorMessage();
                        BaseQueueViewUpgradeDlg dlg = (BaseQueueViewUpgradeDlg)this.ParentForm;
                        dlg.Close();
                    }
                };
                this.BeginInvoke(invokeMethodDelegate);
            }
            catch (Exception ex)
            {
                logger.Debug("HM printerupgrade from queueviewthrow excpetion from ddisplaytree " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// For each host, this fetches the 32-bit and 64-bit driver lists and the host's bitness.
        /// It drops hosts that have no driver of their own bitness, then marks per driver which
        /// bitness is present and fills in version and category. Any failed requirement shows an
        /// error and closes the wizard. Otherwise the tree is drawn on the UI thread.
        /// </summary>
        public void BackgroundThread()
        {
            try
            {
                bool flag = false;
                for (int k = 0; k < parameters.HostPropertyList.Count; k++)
                {
                    // Both bitness lists are fetched for every host, because a driver can need an
                    // INF for each bitness depending on its category.
                    DriverList list = puc.DriverList(parameters.HostPropertyList[k].HostName, StringResources.x_thirtytwo_bit);
                    DriverList list1 = puc.DriverList(parameters.HostPropertyList[k].HostName, StringResources.x_sixtyfour_bit);
                    parameters.HostPropertyList[k].Bit_Type = puc.Ishost32bit(parameters.hostPropertyList[k].HostName);
                    // host is 32bit but there is no 32bit driver at all
                    if (parameters.hostPropertyList[k].Bit_Type == true)
                    {
                        if (list.Count == 0)
                        {
                            flag = true;
                            // Removing the current entry shifts the later hosts down. Decrementing
                            // k makes the loop look at the same index next. For example, removing
                            // index 1 of 3 hosts leaves k at 0, and the increment moves it to the
                            // host that was at index 2.
                            parameters.hostPropertyList.Remove(parameters.hostPropertyList[k]);
                            k--;
                            continue;
                        }

                    }
                    // host is 64bit but there is no 64bit driver at all
                    if (parameters.hostPropertyList[k].Bit_Type == false)
                    {
                        if (list1.Count == 0)
                        {
                            // As for a 32-bit host, flag records that at least one host was
                            // dropped, which later ends the wizard with an error.
                            flag = true;

                            parameters.hostPropertyList.Remove(parameters.hostPropertyList[k]);
                            k--;
                            continue;
                        }

                    }
                    // Drivers are matched to list entries by exact, case-sensitive name equality.
                    for (int count = 0; count < parameters.HostPropertyList[k].Printer_DriverParam.Count; count++)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i].DriverName == parameters.HostPropertyList[k].Printer_DriverParam[count].DriverName)
                            {
                                // Version and category are taken only from the first matching
                                // entry while the version is empty. The 32-bit list is searched
                                // first, so its values win when a driver appears in both lists.
                                if (parameters.HostPropertyList[k].Printer_DriverParam[count].Driver_Version == "" || parameters.HostPropertyList[k].Printer_DriverParam[count].Driver_Version == null)
                                {
                                   
                                    parameters.HostPropertyList[k].Printer_DriverParam[count].Driver_Version = list[i].DisplayVersion;
                                    parameters.HostPropertyList[k].Printer_DriverParam[count].DriverCategory = (Fenvevo.Host.HostController.HostController.EDriverCategory)list[i].DriverCategory;
                                }
                                // On a 64-bit host, a match in the 32-bit list of category
                                // KMNETV2_UNIVERSAL, KMNET_UNIVERSAL or WE_DRIVER_32 does not
                                // count as a 32-bit driver, and the search goes on. Any other
                                // match sets the flag and ends the search.
                                if ((!parameters.hostPropertyList[k].Bit_Type) && (parameters.HostPropertyList[k].Printer_DriverParam[count].DriverCategory==HostController.HostController.EDriverCategory.KMNETV2_UNIVERSAL || parameters.HostPropertyList[k].Printer_DriverParam[count].DriverCategory == HostController.HostController.EDriverCategory.KMNET_UNIVERSAL || parameters.HostPropertyList[k].Printer_DriverParam[count].DriverCategory == HostController.HostController.EDriverCategory.WE_DRIVER_32))
                                {
                                    parameters.HostPropertyList[k].Printer_DriverParam[count].Is32BitDriverPresent = false;
                                }
                                else
                                {
                                    parameters.HostPropertyList[k].Printer_DriverParam[count].Is32BitDriverPresent = true;
                                    parameters.HostPropertyList[k].Printer_DriverParam[count].INF_Driver_Version32bit = list[i].Version;

                                    break;
                                }


                            }
                           
                        }
                        for (int i = 0; i < list1.Count; i++)
                        {
                           
                            if (list1[i].DriverName == parameters.HostPropertyList[k].Printer_DriverParam[count].DriverName)
                            {
                                if (parameters.HostPropertyList[k].Printer_DriverParam[count].Driver_Version == "" || parameters.HostPropertyList[k].Printer_DriverParam[count].Driver_Version == null)
                                {
                                    parameters.HostPropertyList[k].Printer_DriverParam[count].Driver_Version = list1[i].DisplayVersion;
                                    parameters.HostPropertyList[k].Printer_DriverParam[count].DriverCategory = (Fenvevo.Host.HostController.HostController.EDriverCategory)list1[i].DriverCategory;
                                }
                                // On a 32-bit host, a match in the 64-bit list counts only for
                                // KMNET_UNIVERSAL, WE_DRIVER_64 or KMNETV2_UNIVERSAL. On a 64-bit
                                // host, any match counts. For example, a 32-bit host whose driver
                                // has another category is left with Is64BitDriverPresent false.
                                if ((parameters.hostPropertyList[k].Bit_Type) && !(parameters.HostPropertyList[k].Printer_DriverParam[count].DriverCategory == HostController.HostController.EDriverCategory.KMNET_UNIVERSAL || parameters.HostPropertyList[k].Printer_DriverParam[count].DriverCategory == HostController.HostController.EDriverCategory.WE_DRIVER_64 || parameters.HostPropertyList[k].Printer_DriverParam[count].DriverCategory==HostController.HostController.EDriverCategory.KMNETV2_UNIVERSAL))
                                {
                                    parameters.HostPropertyList[k].Printer_DriverParam[count].Is64BitDriverPresent = false;
                                }
                                else
                                {
                                    parameters.HostPropertyList[k].Printer_DriverParam[count].Is64BitDriverPresent = true;
                                    parameters.HostPropertyList[k].Printer_DriverParam[count].INF_Driver_Version32bit = list1[i].Version;

                                    break;
                                }

                            }
                           
                        }
                        // On a 32-bit host, every driver must have a 32-bit match. The first
                        // driver without one shows an error and closes the wizard, and the
                        // remaining drivers and hosts are not processed.
                        if ((parameters.hostPropertyList[k].Bit_Type) && !(parameters.HostPropertyList[k].Printer_DriverParam[count].Is32BitDriverPresent))
                        {
                            BaseQueueViewUpgradeDlg dlg5 = (BaseQueueViewUpgradeDlg)this.ParentForm;
                            // Invoke blocks this thread until the message has been shown and the
                            // dialog closed, and only then does the method return.
                            this.Invoke((MethodInvoker)delegate
                            {
                                dlg5.Enabled = false;
                                ShowErrorMessage();
                                dlg5.Close();
                            });
                            
                            return;
                            
                        }
                        // if the host is 64 bit but no 64 bit driver is present
                        if (!(parameters.hostPropertyList[k].Bit_Type) && (!parameters.HostPropertyList[k].Printer_DriverParam[count].Is64BitDriverPresent))
                        {
                            BaseQueueViewUpgradeDlg dlg5 = (BaseQueueViewUpgradeDlg)this.ParentForm;
                            this.Invoke((MethodInvoker)delegate
                            {
                                dlg5.Enabled = false;
                                ShowErrorMessage();
                                dlg5.Close();
                            });
                            return;
                        }
                    }
                }


                // When every host was dropped for lacking a driver of its bitness, the error is
                // shown and the wizard closes before any tree is drawn.
                if (parameters.hostPropertyList.Count == 0)
                {
                    BaseQueueViewUpgradeDlg dlg5 = (BaseQueueViewUpgradeDlg)this.ParentForm;
                    this.Invoke((MethodInvoker)delegate
                    {
                        dlg5.Enabled = false;
                        ShowErrorMessage();
                        dlg5.Close();
                    });
                   return;
                }
                // Dropping even one host ends the wizard with the same error, so every selected
                // host must have at least one driver of its own bitness.
                if (flag)
                {


                    BaseQueueViewUpgradeDlg dlg5 = (BaseQueueViewUpgradeDlg)this.ParentForm;
                    this.Invoke((MethodInvoker)delegate
                    {
                        dlg5.Enabled = false;
                        ShowErrorMessage();
                        dlg5.Close();
                    });
                   return;
                }

                // processed data is arranged in a treview

                this.Invoke(new InvokeProgressDelegate(DisplayTree));
            }
            catch (Exception)
            {
                // Any failure in the check only hides the label and re-enables the buttons. No
                // message is shown, and the tree is not drawn. Without a window handle, nothing is
                // done.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new AddLabel(HideLabelToUI));
                }
            }
        }
        /// <summary>
        /// Builds the tree on the UI thread with levels for queue, "driver(version)", host, bitness
        /// label and INF path. A queue shared by several records reuses its queue node, and its
        /// driver node too when name and version match. Finally, the tree is expanded, and the
        /// label is hidden to re-enable the buttons.
        /// </summary>
        public void DisplayTree()

        {
            for (int h = 0; h < parameters.HostPropertyList.Count; h++)
            {
                try
                {

                    for (int d = 0; d < parameters.HostPropertyList[h].Printer_DriverParam.Count; d++)
                    {
                        for (int q = 0; q < parameters.HostPropertyList[h].Printer_DriverParam[d].QueueList.Count; q++)
                        {
                            // There are three cases: a new queue node, an existing queue with a
                            // new driver node, or an existing queue and driver node that only gets
                            // a host node added.
                            int qnode = GetQueueNode(parameters.hostPropertyList[h].Printer_DriverParam[d].QueueList[q]);
                            
                            if (qnode == -1)
                            {
                                TreeNode tn = new TreeNode(parameters.HostPropertyList[h].Printer_DriverParam[d].QueueList[q]);
                                treeView_qv_upgrade.Nodes.Add(tn);
                                TreeNode childtn = new TreeNode(parameters.HostPropertyList[h].Printer_DriverParam[d].DriverName + "(" + parameters.HostPropertyList[h].Printer_DriverParam[d].Driver_Version + ")");
                                tn.Nodes.Add(childtn);
                                // The queue and driver nodes are already in the tree when this
                                // check runs. A NOT_A_PRINTER driver closes the wizard, sets
                                // NotSupported_Driver for later loads, and leaves the rest of the
                                // tree unbuilt.
                                if (parameters.HostPropertyList[h].Printer_DriverParam[d].DriverCategory == HostController.HostController.EDriverCategory.NOT_A_PRINTER)
                                {
                                    lbMsg.Visible = false;
                                    ShowNotSupportedErrorMessage();
                                    BaseQueueViewUpgradeDlg dlg = (BaseQueueViewUpgradeDlg)this.ParentForm;
                                    dlg.Close();
                                    parameters.NotSupported_Driver = true;
                                    
                                    return;
                                    
                                }

                                TreeNode childtn1 = new TreeNode(parameters.hostPropertyList[h].HostName);

                                childtn.Nodes.Add(childtn1);
                                // For a new queue, a bitness node and its path are added for each
                                // path that is non-null, whatever the host's bitness, so a record
                                // with both paths shows both branches.
                                if(parameters.HostPropertyList[h].Printer_DriverParam[d].Inf_Filepath!=null)
                                {

                                TreeNode ctn=new TreeNode(StringResources.x_thirtytwo_bit);
                                childtn1.Nodes.Add(ctn);
                                TreeNode ctnsub = new TreeNode(parameters.HostPropertyList[h].Printer_DriverParam[d].Inf_Filepath);
                                ctn.Nodes.Add(ctnsub);
                                }
                                if (parameters.HostPropertyList[h].Printer_DriverParam[d].Inf_Filepath64 != null)
                                {
                                    TreeNode ctn = new TreeNode(StringResources.x_sixtyfour_bit);
                                    childtn1.Nodes.Add(ctn);
                                    TreeNode ctnsub = new TreeNode(parameters.HostPropertyList[h].Printer_DriverParam[d].Inf_Filepath64);
                                    ctn.Nodes.Add(ctnsub);
                                }

                            
                            }
                            else
                            {

                                int drivernode = GetDriverNode(parameters.hostPropertyList[h].Printer_DriverParam[d].DriverName, qnode,parameters.HostPropertyList[h].Printer_DriverParam[d].Driver_Version);
                                if (drivernode == -1)
                                {
                                    TreeNode tn = new TreeNode(parameters.HostPropertyList[h].Printer_DriverParam[d].DriverName + "(" + parameters.HostPropertyList[h].Printer_DriverParam[d].Driver_Version + ")");
                                    treeView_qv_upgrade.Nodes[qnode].Nodes.Add(tn);
                                    TreeNode childtn = new TreeNode(parameters.hostPropertyList[h].HostName);

                                    tn.Nodes.Add(childtn);
                                    // A new driver node under an existing queue follows the same
                                    // rule, showing each non-null path.
                                    if (parameters.HostPropertyList[h].Printer_DriverParam[d].Inf_Filepath != null)
                                    {

                                        TreeNode ctn = new TreeNode(StringResources.x_thirtytwo_bit);
                                        childtn.Nodes.Add(ctn);
                                        TreeNode ctnsub = new TreeNode(parameters.HostPropertyList[h].Printer_DriverParam[d].Inf_Filepath);
                                        ctn.Nodes.Add(ctnsub);
                                    }
                                    if (parameters.HostPropertyList[h].Printer_DriverParam[d].Inf_Filepath64 != null)
                                    {
                                        TreeNode ctn = new TreeNode(StringResources.x_sixtyfour_bit);
                                        childtn.Nodes.Add(ctn);
                                        TreeNode ctnsub = new TreeNode(parameters.HostPropertyList[h].Printer_DriverParam[d].Inf_Filepath64);
                                        ctn.Nodes.Add(ctnsub);
                                    }
                                }
                                else
                                {
                                    // When both queue and driver nodes exist, only the branch for
                                    // the host's own bitness is added: the 32-bit path when
                                    // Bit_Type is true, and the 64-bit path otherwise.
                                    TreeNode hostNode = new TreeNode(parameters.hostPropertyList[h].HostName);

                                    treeView_qv_upgrade.Nodes[qnode].Nodes[drivernode].Nodes.Add(hostNode);

                                    if (parameters.HostPropertyList[h].Bit_Type)
                                    {
                                        if (parameters.HostPropertyList[h].Printer_DriverParam[d].Inf_Filepath != null)
                                        {
                                            TreeNode childtn = new TreeNode(StringResources.x_thirtytwo_bit);
                                            hostNode.Nodes.Add(childtn);
                                            TreeNode childtn1 = new TreeNode(parameters.HostPropertyList[h].Printer_DriverParam[d].Inf_Filepath);
                                            childtn.Nodes.Add(childtn1);
                                        }
                                    }
                                    else
                                    {
                                        if (parameters.HostPropertyList[h].Printer_DriverParam[d].Inf_Filepath64 != null)
                                        {

                                            TreeNode childtn1 = new TreeNode(StringResources.x_sixtyfour_bit);
                                            hostNode.Nodes.Add(childtn1);
                                            TreeNode childtn2 = new TreeNode(parameters.HostPropertyList[h].Printer_DriverParam[d].Inf_Filepath64);
                                            childtn1.Nodes.Add(childtn2);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (NullReferenceException ex)
                {
                    // A NullReferenceException for one host shows its message, and the loop
                    // continues with the next host, so the tree can end up partial.
                    MessageBox.Show(ex.Message);
                }
            }
            // This runs even after per-host errors, so the label is hidden and the buttons are
            // enabled again once drawing finishes.
            this.treeView_qv_upgrade.ExpandAll();
            this.lbMsg.Visible = false;
        }

        /// <summary>
        /// Under the host node given by queue, driver and host indexes, finds each child whose text
        /// equals bittype. It replaces the text of that child's first child with path, or adds path
        /// as a child when there is none. All indexes must be valid, or an
        /// ArgumentOutOfRangeException is thrown.
        /// </summary>
        public void FindNode(string path, string bittype, TreeNodeCollection qnodes, int snc,int driverindex,int hostindex)
        {
            for (int p = 0; p < qnodes[snc].Nodes[driverindex].Nodes[hostindex].Nodes.Count; p++)
            {
                if (qnodes[snc].Nodes[driverindex].Nodes[hostindex].Nodes[p].Text == bittype)
                {
                    if (qnodes[snc].Nodes[driverindex].Nodes[hostindex].Nodes[p].Nodes.Count != 0)
                    {
                        qnodes[snc].Nodes[driverindex].Nodes[hostindex].Nodes[p].Nodes[0].Text = path;
                    }
                    else
                    {
                        qnodes[snc].Nodes[driverindex].Nodes[hostindex].Nodes[p].Nodes.Add(path);
                    }
                }
            }
        }

        

        
        /// <summary>
        /// Lets the user pick an INF file and tests it against every driver of every host for each
        /// bitness that driver needs. The path is stored wherever checkForDriver accepts it, and
        /// the tree is updated to match. The error message appears only when no driver accepted the
        /// file.
        /// </summary>
        private void button_havedisk_Click(object sender, EventArgs e)
        {
            bool duplicate = false;
            try
            {
                HaveDiskDlg hd = new HaveDiskDlg();
                DialogResult result = hd.ShowDialog();
                // Cancelling the dialog returns before any check, so no error message is shown.
                if (result != DialogResult.OK)
                {
                    return;
                }
                else
                {
                    for (int hostIndex = 0; hostIndex < parameters.HostPropertyList.Count; hostIndex++)
                    {
                        for (int driverIndex = 0; driverIndex < parameters.HostPropertyList[hostIndex].Printer_DriverParam.Count; driverIndex++)
                        {
                            string infdriver = "";
                            string infdriver1 = "";
                            bool _32bitdriver = false;
                            bool _64bitdriver = false;
                            // if host selected driver is 32 bit then only we can add it 
                            if (parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Is32BitDriverPresent)
                            {
                                // The file's driver type and a version string for this host come
                                // from puc. The version is turned into an int array by
                                // parseAndconvert, and checkForDriver alone decides whether the
                                // file is accepted for this driver.
                                HostController.HostController.EEnvironment etype = puc.checkDriverType(hd.FilePath);
                                infdriver = puc.checkVersion(hd.FilePath, parameters.HostPropertyList[hostIndex].HostName);
                                // Driver_Bit_Type becomes "none" for the three universal-type
                                // categories and the 32-bit label otherwise. When the driver also
                                // needs 64-bit, the 64-bit block below overwrites it.
                                if (parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverCategory == HostController.HostController.EDriverCategory.KMNETV2_UNIVERSAL || parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverCategory == HostController.HostController.EDriverCategory.KMNET_UNIVERSAL || parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverCategory == HostController.HostController.EDriverCategory.WE_DRIVER_32)
                                {
                                    parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Driver_Bit_Type = "none";
                                }
                                else
                                {

                                    parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Driver_Bit_Type = StringResources.x_thirtytwo_bit;
                                }

                                int[] temp_getVersion = puc.parseAndconvert(infdriver);
                                    _32bitdriver = puc.checkForDriver(hostIndex, etype, parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverName, temp_getVersion, parameters, hd.FilePath);
                                logger.Debug("HM printerupgrade from queueviewthrow excpetion from ddisplaytree  ---- 32 check driver called " + hostIndex.ToString() + "  " + driverIndex.ToString() + "  " + etype.ToString() + "  " + parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverName + "  " + temp_getVersion.ToString() + "  " + hd.FilePath + "  " + parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverCategory);
                            }
                            // The file is checked a second time with the same calls for the 64-bit
                            // need. The result is kept separately, so one file can be accepted for
                            // either bitness, both, or neither.
                            if (parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Is64BitDriverPresent)
                            {
                                HostController.HostController.EEnvironment etype = puc.checkDriverType(hd.FilePath);
                                infdriver1 = puc.checkVersion(hd.FilePath, parameters.HostPropertyList[hostIndex].HostName);
                                if (parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverCategory == HostController.HostController.EDriverCategory.KMNETV2_UNIVERSAL || parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverCategory == HostController.HostController.EDriverCategory.KMNET_UNIVERSAL || parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverCategory == HostController.HostController.EDriverCategory.WE_DRIVER_32)
                                {
                                    parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Driver_Bit_Type = "none";
                                }
                                else
                                {

                                    parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Driver_Bit_Type = StringResources.x_sixtyfour_bit;
                                }

                                int[] temp_getVersion = puc.parseAndconvert(infdriver1);
                                    _64bitdriver = puc.checkForDriver(hostIndex, etype, parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverName, temp_getVersion, parameters, hd.FilePath);
                                logger.Debug("HM printerupgrade from queueviewthrow excpetion from ddisplaytree  ---- ---- 64 check driver called   " + hostIndex.ToString() + "  " + driverIndex.ToString() + "  " + etype.ToString() + "  " + parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverName + "  " + temp_getVersion.ToString() + "  " + hd.FilePath + "  " + parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverCategory);
                            }
                            // A path is stored only for a bitness that was accepted, so a rejected
                            // file leaves any earlier path in place.
                            if (_32bitdriver == true)
                            {
                                parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Inf_Filepath = hd.FilePath;
                            }
                            if (_64bitdriver == true)
                            {
                                parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Inf_Filepath64 = hd.FilePath;
                            }
                            // The tree update follows which bitnesses the driver needs: both, only
                            // 32-bit, or only 64-bit. A driver needing neither gets no tree
                            // change.
                            if (parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Is32BitDriverPresent)
                            {
                                if (parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Is64BitDriverPresent)
                                {
                                    if (_32bitdriver == true)
                                    {
                                        var nodes = treeView_qv_upgrade.Nodes;
                                        // Every queue node is searched, because the same driver
                                        // and host can appear under several queues, and each copy
                                        // is updated.
                                        for (int i = 0; i < nodes.Count; i++)
                                        {
                                            int drivernode = GetDriverNode(parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverName, i, parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Driver_Version);
                                            if (drivernode != -1)
                                            {
                                                int hostnode = GetHostNode(parameters.HostPropertyList[hostIndex].HostName, i, drivernode);
                                                if (hostnode != -1)
                                                {
                                                    // A host node with no bitness children gets both
                                                    // labels with the path under the first, which here
                                                    // is 32-bit. Otherwise FindNode replaces or adds the
                                                    // path under the existing 32-bit label.
                                                    if (nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes.Count == 0)
                                                    {

                                                        nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes.Add(StringResources.x_thirtytwo_bit);
                                                        nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes.Add(StringResources.x_sixtyfour_bit);
                                                        nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes[0].Nodes.Add(parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Inf_Filepath);
                                                    }
                                                    else
                                                    {
                                                        FindNode(parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Inf_Filepath, StringResources.x_thirtytwo_bit, nodes, i, drivernode, hostnode);
                                                    }
                                                    treeView_qv_upgrade.ExpandAll();
                                                }
                                            }

                                        }
                                        // duplicate is set once any driver accepts the file. A
                                        // single acceptance anywhere is enough to suppress the
                                        // error message.
                                        duplicate = true;
                                    }
                                    if (_64bitdriver == true)
                                    {
                                        var nodes = treeView_qv_upgrade.Nodes;
                                        for (int i = 0; i < nodes.Count; i++)
                                        {
                                            int drivernode = GetDriverNode(parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverName, i, parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Driver_Version);
                                            if (drivernode != -1)
                                            {
                                                int hostnode = GetHostNode(parameters.HostPropertyList[hostIndex].HostName, i, drivernode);
                                                if (hostnode != -1)
                                                {
                                                    if (nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes.Count == 0)
                                                    {

                                                        // Here the 64-bit label is added first, so Nodes[0]
                                                        // is the 64-bit node that receives Inf_Filepath64.
                                                        nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes.Add(StringResources.x_sixtyfour_bit);
                                                        nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes.Add(StringResources.x_thirtytwo_bit);
                                                        nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes[0].Nodes.Add(parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Inf_Filepath64);
                                                    }
                                                    else
                                                    {
                                                        FindNode(parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Inf_Filepath64, StringResources.x_sixtyfour_bit, nodes, i, drivernode, hostnode);
                                                    }
                                                    treeView_qv_upgrade.ExpandAll();
                                                }
                                            }

                                        }
                                        duplicate = true;
                                    }
                                }
                                else
                                {
                                    // The driver needs only 32-bit, so just the 32-bit label and
                                    // path are added or updated.
                                    if (_32bitdriver == true)
                                    {
                                        var nodes = treeView_qv_upgrade.Nodes;
                                        for (int i = 0; i < nodes.Count; i++)
                                        {
                                            int drivernode = GetDriverNode(parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverName, i, parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Driver_Version);
                                            if (drivernode != -1)
                                            {
                                                int hostnode = GetHostNode(parameters.HostPropertyList[hostIndex].HostName, i, drivernode);
                                                if (hostnode != -1)
                                                {
                                                    if (nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes.Count == 0)
                                                    {

                                                        nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes.Add(StringResources.x_thirtytwo_bit);
                                                        nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes[0].Nodes.Add(parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Inf_Filepath);
                                                    }
                                                    else
                                                    {
                                                        FindNode(parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Inf_Filepath, StringResources.x_thirtytwo_bit, nodes, i, drivernode, hostnode);
                                                    }
                                                    treeView_qv_upgrade.ExpandAll();
                                                }
                                            }

                                        }
                                        duplicate = true;
                                    }
                                }
                            }
                            else
                            {
                                // The driver needs only 64-bit, so just the 64-bit label and path
                                // are added or updated.
                                if (_64bitdriver == true)
                                {
                                    var nodes = treeView_qv_upgrade.Nodes;
                                    for (int i = 0; i < nodes.Count; i++)
                                    {
                                        int drivernode = GetDriverNode(parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].DriverName, i, parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Driver_Version);
                                        if (drivernode != -1)
                                        {
                                            int hostnode = GetHostNode(parameters.HostPropertyList[hostIndex].HostName, i, drivernode);
                                            if (hostnode != -1)
                                            {
                                                if (nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes.Count == 0)
                                                {

                                                    nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes.Add(StringResources.x_sixtyfour_bit);
                                                    nodes[i].Nodes[drivernode].Nodes[hostnode].Nodes[0].Nodes.Add(parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Inf_Filepath64);
                                                }
                                                else
                                                {
                                                    FindNode(parameters.HostPropertyList[hostIndex].Printer_DriverParam[driverIndex].Inf_Filepath64, StringResources.x_sixtyfour_bit, nodes, i, drivernode, hostnode);
                                                }
                                                treeView_qv_upgrade.ExpandAll();
                                            }
                                        }

                                    }
                                    duplicate = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // The message is shown when no driver accepted the file. This includes when an
            // exception was caught before any acceptance, because duplicate is still false then.
            if (!duplicate)
            {
                MessageBox.Show(StringResources.inf_lowerversion_compared_prev_file, StringResources.driver_upgrade_msg_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The label's visibility stands for work in progress. While it is visible, the parent's
        /// Next button and Have Disk are disabled. The parent must contain a control keyed
        /// "buttonNext", or the lookup returns null and a NullReferenceException follows.
        /// </summary>
        private void lbMsg_VisibleChanged(object sender, EventArgs e)
        {
            ControlCollection ctlcollection = this.ParentForm.Controls;
            if (lbMsg.Visible == true)
            { 
                
                ctlcollection["buttonNext"].Enabled = false;
                button_havedisk.Enabled = false;
            }
            else
            {
                ctlcollection["buttonNext"].Enabled = true;
                button_havedisk.Enabled = true;
            }
        }

        /// <summary>
        /// Holds designer components. It stays null unless something is added, and Dispose checks
        /// for null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The components are disposed only when disposing is true, and base.Dispose always runs
        /// afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the tree, the Have Disk button and the message label from resources. It wires
        /// the Have Disk click, the label's VisibleChanged and the page's Load handler. Setting
        /// each child index to 0 in turn brings the last one set, lbMsg, to the front.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QVSelectDriverINF));
            this.treeView_qv_upgrade = new System.Windows.Forms.TreeView();
            this.button_havedisk = new System.Windows.Forms.Button();
            this.lbMsg = new System.Windows.Forms.Label();
            this.panelBaseTop.SuspendLayout();
            this.panelBaseCenter.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelBaseTopDescription
            // 
            resources.ApplyResources(this.labelBaseTopDescription, "labelBaseTopDescription");
            // 
            // labelBaseTopCaption
            // 
            resources.ApplyResources(this.labelBaseTopCaption, "labelBaseTopCaption");
            // 
            // panelBaseCenter
            // 
            this.panelBaseCenter.Controls.Add(this.lbMsg);
            this.panelBaseCenter.Controls.Add(this.button_havedisk);
            this.panelBaseCenter.Controls.Add(this.treeView_qv_upgrade);
            this.panelBaseCenter.Controls.SetChildIndex(this.labelBasePanelDescription, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.treeView_qv_upgrade, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.button_havedisk, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.lbMsg, 0);
            // 
            // labelBasePanelDescription
            // 
            resources.ApplyResources(this.labelBasePanelDescription, "labelBasePanelDescription");
            // 
            // treeView_qv_upgrade
            // 
            resources.ApplyResources(this.treeView_qv_upgrade, "treeView_qv_upgrade");
            this.treeView_qv_upgrade.Name = "treeView_qv_upgrade";
            // 
            // button_havedisk
            // 
            resources.ApplyResources(this.button_havedisk, "button_havedisk");
            this.button_havedisk.Name = "button_havedisk";
            this.button_havedisk.UseVisualStyleBackColor = true;
            this.button_havedisk.Click += new System.EventHandler(this.button_havedisk_Click);
            // 
            // lbMsg
            // 
            resources.ApplyResources(this.lbMsg, "lbMsg");
            this.lbMsg.BackColor = System.Drawing.SystemColors.Control;
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.VisibleChanged += new System.EventHandler(this.lbMsg_VisibleChanged);
            // 
            // QVSelectDriverINF
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "QVSelectDriverINF";
            this.Load += new System.EventHandler(this.QVSelectDriverINF_Load);
            this.panelBaseTop.ResumeLayout(false);
            this.panelBaseCenter.ResumeLayout(false);
            this.panelBaseCenter.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the queue, driver, host, bitness and INF path hierarchy drawn by DisplayTree and
        /// updated by the Have Disk handler.
        /// </summary>
        private System.Windows.Forms.TreeView treeView_qv_upgrade;
        /// <summary>
        /// Opens the INF file selection dialog. It is disabled while lbMsg is visible.
        /// </summary>
        private System.Windows.Forms.Button button_havedisk;
        /// <summary>
        /// Its visibility marks ongoing work, and changing it toggles the Next and Have Disk
        /// buttons.
        /// </summary>
        private System.Windows.Forms.Label lbMsg;
    }
}
