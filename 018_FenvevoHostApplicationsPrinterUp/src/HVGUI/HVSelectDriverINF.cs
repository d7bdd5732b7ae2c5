/*
 * Wizard page that lists, for each host that has drivers, a tree of driver name and version, bit
 * type and INF path, and lets the user pick an INF file to fill in any missing paths before moving
 * on. On load the tree is built from parameters.HostPropertyList. The Have Disk button tests the
 * chosen file against every driver, stores the path for each driver that accepts it, and updates
 * the tree to match. Next starts a worker thread that checks every present 32-bit or 64-bit driver
 * has a path, then sends allow or deny to the parent form's NextClickExecuted on the UI thread.
 * While lbMsg is visible, Next and Have Disk are disabled.
 */
#pragma warning restore


using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;
using static Fenvevo.Host.HostController.HostController;
using  Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;
using log4net;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI.FromDeviceView;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI
{
    #region HVSelectDriverINF

    /// <summary>
    /// This class will help user to finds the inf file  
    /// </summary>
    internal class HVSelectDriverINF : PrinterUpgradeControl
    {
        /// <summary>
        /// Delegate to add the label in gui
        /// </summary>
        public delegate void AddLabel();

        /// <summary>
        /// It will hide the label
        /// </summary>
        public delegate void HideLabel();

        /// <summary>
        /// Signature used to run DisplayTree through Invoke during Load.
        /// </summary>
        public delegate void InvokeProgressDelegate();

        /// <summary>
        /// It will help to display the tree
        /// </summary>
        public void DisplayTree()
        {
            // Builds a four-level tree: host name, then "DriverName[Driver_Version]" (for example
            // "Alpha[3.1]"), then a 32-bit or 64-bit label, then the INF path under that label.
            // Hosts and drivers keep their list order, which is what the index-based lookups in
            // button_havedisk_Click rely on.
            for (int i = 0; i < parameters.HostPropertyList.Count; i++)
            {
                // Hosts with no drivers get no tree node, so a tree index can be smaller than the
                // list index; HostNodeIndex corrects for this.
                if (parameters.HostPropertyList[i].Printer_DriverParam == null || parameters.HostPropertyList[i].Printer_DriverParam.Count == 0)
                {
                    continue;
                }

                TreeNode hostnode = new TreeNode(parameters.HostPropertyList[i].HostName);
                treeView_driverlist.Nodes.Add(hostnode);
                // Driver nodes are added in the same order as Printer_DriverParam, so driver j of
                // a host is always child j of that host's node.
                for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                {
                    // FindNode later splits this text on "[" and trims the first part to get the
                    // driver name back.
                    TreeNode driverNode = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName + "[" + parameters.HostPropertyList[i].Printer_DriverParam[j].Driver_Version + "]");
                    hostnode.Nodes.Add(driverNode);

                    // A bit-type node is created only when that path is known, so a driver with
                    // neither path has no children. button_havedisk_Click treats that empty case
                    // separately.
                    if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath != null)
                    {
                        TreeNode bittype = new TreeNode(StringResources.x_thirtytwo_bit);
                        driverNode.Nodes.Add(bittype);
                        TreeNode infpath = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath);
                        bittype.Nodes.Add(infpath);
                    }
                    if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64 != null)
                    {
                        TreeNode bittype = new TreeNode(StringResources.x_sixtyfour_bit);
                        driverNode.Nodes.Add(bittype);
                        TreeNode infpath = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64);
                        bittype.Nodes.Add(infpath);

                    }

                }

            }

        }

        /// <summary>
        /// It will define the next form
        /// </summary>
        public override Type NextStepType
        {
            // The wizard moves to UpgradeConfirmSetting after this page and to
            // SelectRemotePrinterDriver on Back.
            get { return typeof(UpgradeConfirmSetting); }
        }

        /// <summary>
        /// It will help to hide the label to wait
        /// </summary>
        public void HideLabelToUI()
        {
            // Hiding the label fires lbMsg_VisibleChanged, which turns Next and Have Disk back on.
            lbMsg.Visible = false;
        }

        /// <summary>
        /// It will add the label to wait
        /// </summary>
        public void AddLabelToUI()
        {
            // Showing the label fires lbMsg_VisibleChanged, which disables Next and Have Disk
            // while work is in progress.
            lbMsg.Visible = true;
            lbMsg.Show();

        }

        /// <summary>
        /// Checks that an INF file is selected for every 32 bit and 64 bit driver and lets the wizard proceed accordingly
        /// </summary>
        private void buttonNextExecute()
        {


            // Runs on the worker thread started by buttonNext_Click, so every UI access goes
            // through Invoke or BeginInvoke.
            try
            {
                // Invoke blocks the worker until the label is shown, so the buttons are disabled
                // before the check starts.
                this.Invoke(new AddLabel(AddLabelToUI));


                // Hosts, then drivers, are scanned in list order. For each driver the 32-bit path
                // is checked before the 64-bit one, and only the first gap found is reported.
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {
                    for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                    {


                        // A path is required only for a bit type the driver actually has. A driver
                        // with neither flag set never blocks Next.
                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Is32BitDriverPresent)
                        {
                            // Null and the empty string both count as "no INF selected".
                            if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath == null || parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath == "")
                            {
                                // The label is hidden before the message box, so Next and Have
                                // Disk are enabled again when the user returns to the page.
                                lbMsg.Invoke(new AddLabel(HideLabelToUI));
                                // The parent form is cast to a different type depending on
                                // SourceType; any other source type shows no message and sends no
                                // result.
                                if (parameters.SourceType == SourceType.DeviceView)
                                {
                                    // The message is filled with the driver name and the 32-bit
                                    // text, so the user sees which driver and which bit type still
                                    // need a file.
                                    string Message = string.Format(StringResources.select_inffile_fo_all_drivers, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, StringResources.inffile_32bit);
                                    // The message box must run on the UI thread and is owned by
                                    // the parent form. The parent is disabled while the box is
                                    // open and enabled again afterwards.
                                    this.Invoke((MethodInvoker)delegate
                                    {
                                        ((BaseDeviceViewUpgrade)this.ParentForm).Enabled = false;
                                        MessageBox.Show(this.ParentForm, Message, WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        ((BaseDeviceViewUpgrade)this.ParentForm).Enabled = true;
                                    });
                                    // The denial is sent only when the parent has a handler.
                                    // BeginInvoke posts it, so the worker does not wait for the
                                    // handler to finish.
                                    if (((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted != null)
                                    {
                                        NextClickEventArgs args = new NextClickEventArgs();
                                        // AllowProceed false tells the parent form to stay on this
                                        // page.
                                        args.AllowProceed = false;
                                        NextClickExecutedDelegate startCount = new NextClickExecutedDelegate(buttonNextClickExecuted);
                                        this.BeginInvoke(startCount, this, args);
                                    }
                                }
                                // Host-view branch. It does the same as the device-view branch but
                                // casts to BaseHostUpgradeDlg and then gives focus back to the
                                // parent form.
                                if (parameters.SourceType == SourceType.HostView)
                                {
                                    string Message = string.Format(StringResources.select_inffile_fo_all_drivers, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, StringResources.inffile_32bit);
                                    this.Invoke((MethodInvoker)delegate
                                    {
                                        ((BaseHostUpgradeDlg)this.ParentForm).Enabled = false;
                                        MessageBox.Show(this.ParentForm, Message, WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        (this.ParentForm).Enabled = true;
                                    });
                                    if (((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                                    {
                                        NextClickEventArgs args = new NextClickEventArgs();
                                        args.AllowProceed = false;
                                        NextClickExecutedDelegate startCount = new NextClickExecutedDelegate(buttonNextClickExecuted);
                                        this.BeginInvoke(startCount, this, args);

                                    }
                                    // Puts focus back on the parent form after the message box
                                    // closes.
                                    this.Invoke((MethodInvoker)delegate { (this.ParentForm).Focus(); });
                                }

                                // Stops at the first missing path, so one click sends exactly one
                                // denial.
                                return;

                            }

                        }
                        // Same check for the 64-bit path, reached only if the 32-bit check for
                        // this driver passed.
                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Is64BitDriverPresent)
                        {
                            if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64 == null || parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64 == "")
                            {
                                // Hides the wait label, which enables the buttons again before the
                                // message is shown.
                                lbMsg.Invoke(new AddLabel(HideLabelToUI));
                                if (parameters.SourceType == SourceType.DeviceView)
                                {
                                    // Same message text, filled with the 64-bit text instead.
                                    string Message = string.Format(StringResources.select_inffile_fo_all_drivers, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, StringResources.inffile_64bit);
                                    this.Invoke((MethodInvoker)delegate
                                    {
                                        ((BaseDeviceViewUpgrade)this.ParentForm).Enabled = false;
                                        MessageBox.Show(this.ParentForm, Message, WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        ((BaseDeviceViewUpgrade)this.ParentForm).Enabled = true;
                                    });
                                    // Sends the denial to the device-view parent if it has a
                                    // handler.
                                    if (((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted != null)
                                    {
                                        NextClickEventArgs args = new NextClickEventArgs();
                                        args.AllowProceed = false;
                                        NextClickExecutedDelegate startCount = new NextClickExecutedDelegate(buttonNextClickExecuted);
                                        this.BeginInvoke(startCount, this, args);

                                    }

                                }
                                if (parameters.SourceType == SourceType.HostView)
                                {
                                    // Host-view form of the 64-bit message. Unlike the 32-bit
                                    // case, no focus call follows it.
                                    string Message = string.Format(StringResources.select_inffile_fo_all_drivers, parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, StringResources.inffile_64bit);
                                    this.Invoke((MethodInvoker)delegate
                                    {
                                        ((BaseHostUpgradeDlg)this.ParentForm).Enabled = false;
                                        MessageBox.Show(this.ParentForm, Message, WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        (this.ParentForm).Enabled = true;
                                    });
                                    if (((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                                    {
                                        NextClickEventArgs args = new NextClickEventArgs();
                                        args.AllowProceed = false;
                                        NextClickExecutedDelegate startCount = new NextClickExecutedDelegate(buttonNextClickExecuted);
                                        this.BeginInvoke(startCount, this, args);
                                    }

                                }

                                // Ends the check after reporting this one missing 64-bit path.
                                return;
                            }
                        }


                    }
                }
                // Reached only when every present bit type of every driver has a path.
                lbMsg.Invoke(new AddLabel(HideLabelToUI));
                if (parameters.SourceType == SourceType.DeviceView)
                {
                    if (((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted != null)
                    {
                        NextClickEventArgs args = new NextClickEventArgs();
                        // AllowProceed true lets the parent form move on to NextStepType.
                        args.AllowProceed = true;
                        NextClickExecutedDelegate startCount = new NextClickExecutedDelegate(buttonNextClickExecuted);
                        this.BeginInvoke(startCount, this, args);
                    }

                }
                // The same approval for a host-view parent.
                if (parameters.SourceType == SourceType.HostView)
                {
                    if (((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted != null)
                    {
                        NextClickEventArgs args = new NextClickEventArgs();
                        args.AllowProceed = true;
                        NextClickExecutedDelegate startCount = new NextClickExecutedDelegate(buttonNextClickExecuted);
                        this.BeginInvoke(startCount, this, args);
                    }

                }
            }
            catch (NullReferenceException ex)
            {
                // Exceptions are logged and the wait label is hidden. NextClickExecuted is then not
                // called, so the wizard receives no allow or deny result for this click.
                logger.Debug("HM priterupgrade from host view inf file selection exception" + ex.Message);
                // No NextClickExecuted call is made here, so the wizard receives neither allow nor
                // deny for this click.
                HideLabelAfterFailure();
            }
            catch (Exception ex)
            {
                // Any other exception is logged and handled the same way, with only the label
                // hidden.
                logger.Debug("HM priterupgrade from host view inf file selection exception2" + ex.Message);
                HideLabelAfterFailure();
            }
        }

        /// <summary>
        /// Hides the wait label after a failed check, unless the page was left (Back) or closed
        /// meanwhile.
        /// </summary>
        private void HideLabelAfterFailure()
        {
            // BeginInvoke posts the hide and does not wait, so the worker thread cannot block on a
            // form that is closing.
            try
            {
                // The null ParentForm check at run time skips the hide if the page has been
                // removed from its form before the posted call runs.
                lbMsg.BeginInvoke((MethodInvoker)delegate { if (this.ParentForm != null) HideLabelToUI(); });
            }
            catch (InvalidOperationException)
            {
            }
        }


        /// <summary>
        /// Called where next button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonNext_Click(object sender, NextClickEventArgs e)
        {
            // The check runs on a new thread so the UI stays responsive while the wait label is
            // shown. Each Next click starts its own thread.
            Thread bckjob = new Thread(buttonNextExecute);
            // The UI culture and culture are copied so StringResources lookups and string.Format
            // on the worker use the same language and formats as the UI thread.
            bckjob.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            bckjob.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            bckjob.Start();
        }

        /// <summary>
        /// Called where back button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonBack_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// It will help to navigate to next form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonNextClickExecuted(object sender, NextClickEventArgs e)
        {
            // Runs on the UI thread because it is always reached through BeginInvoke. It passes
            // the event args on unchanged to the parent form's NextClickExecuted delegate.
            if (parameters.SourceType == SourceType.DeviceView)
            {
                ((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted(this, e);
            }
            // Both checks are plain ifs. A SourceType that is neither view forwards nothing.
            if (parameters.SourceType == SourceType.HostView)
            {
                ((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted(this, e);
            }
        }

        /// <summary>
        /// Defines the back form
        /// </summary>
        public override Type PrevStepType
        {
            // Page shown when the wizard goes back.
            get { return typeof(SelectRemotePrinterDriver); }
        }


        /// <summary>
        /// Signature matching buttonNextClickExecuted, so it can be posted with
        /// BeginInvoke(delegate, this, args).
        /// </summary>
        private delegate void NextClickExecutedDelegate(object sender, NextClickEventArgs args);
        #region Data Members

        /// <summary>
        /// Container for designer components; it is disposed in Dispose when not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TreeView treeView_driverlist;
        private Button button_havedisk;
        /// <summary>
        /// Wait label. Its Visible changes drive the enabled state of Next and Have Disk through
        /// lbMsg_VisibleChanged.
        /// </summary>
        private Label lbMsg;
        /// <summary>
        /// Cached reference to the parent form's controls, refreshed on every mouse move over the
        /// center panel.
        /// </summary>
        private Control.ControlCollection ctrl;
        #endregion

        #region Overrides


        /// <summary>
        /// Releases resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose and not from a
            // finalizer, as the disposing flag indicates.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base class then releases its own resources.
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// log4net logger taken by the name "fenvevo.log". It is shared by the Next check, FindNode
        /// and the Have Disk handler.
        /// </summary>
        private ILog logger = LogManager.GetLogger("fenvevo.log");
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HVSelectDriverINF));
            this.treeView_driverlist = new System.Windows.Forms.TreeView();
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
            this.panelBaseCenter.Controls.Add(this.treeView_driverlist);

            this.panelBaseCenter.MouseMove += new MouseEventHandler(panelBaseCenter_MouseMove);

            this.panelBaseCenter.Controls.SetChildIndex(this.treeView_driverlist, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.button_havedisk, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.labelBasePanelDescription, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.lbMsg, 0);
            // 
            // labelBasePanelDescription
            // 
            resources.ApplyResources(this.labelBasePanelDescription, "labelBasePanelDescription");
            // 
            // treeView_driverlist
            // 
            resources.ApplyResources(this.treeView_driverlist, "treeView_driverlist");
            this.treeView_driverlist.Name = "treeView_driverlist";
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
            // SelectDriverINF
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "HVSelectDriverINF";
            this.Load += new System.EventHandler(this.SelectDriverINF_Load);
            this.panelBaseTop.ResumeLayout(false);
            this.panelBaseCenter.ResumeLayout(false);
            this.panelBaseCenter.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public HVSelectDriverINF()
        {
            // Controls must exist before the handlers below can use lbMsg or the tree.
            InitializeComponent();
            // NextClick and BackClick are events from PrinterUpgradeControl. Next starts the
            // worker check; the Back handler does nothing.
            this.NextClick += new EventHandler<NextClickEventArgs>(buttonNext_Click);
            this.BackClick += new EventHandler<EventArgs>(buttonBack_Click);
        }


        /// <summary>
        /// Form Load even of HVSelectDriverINF
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectDriverINF_Load(object sender, EventArgs e)
        {
            // The label is shown while the tree is built so the buttons stay disabled until it is
            // complete.
            try
            {
                lbMsg.Visible = true;
                // Invoke is called from the UI thread here, so DisplayTree runs at once.
                this.Invoke(new InvokeProgressDelegate(DisplayTree));
                // Expands every level so INF paths are visible without clicking.
                treeView_driverlist.ExpandAll();
            }
            catch (Exception )
            {
                // A failure while building leaves a partial tree. The label is still hidden so the
                // buttons are enabled.
                lbMsg.Visible = false;
            }

            // Also runs after a successful build, so the page always ends Load with the label
            // hidden.
            lbMsg.Visible = false;
        }

        /// <summary>
        /// It will help to find the node in tree view
        /// </summary>
        /// <param name="path"></param>
        /// <param name="bittype"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void FindNode(string path, string bittype, int x, int y)
        {
            // Finds the node for host x, driver y and the given bit type, and makes its single
            // child show the path. Missing bit-type or path nodes are created.
            logger.Debug("PrinterUpgrade HV INF file selecteion findnode  " + path + " " + bittype + "  " + x.ToString() + "  " + y.ToString());

            for (int zero = 0; zero < treeView_driverlist.Nodes.Count; zero++)
            {

                // The host is matched by name, not by index, so hosts skipped by DisplayTree cause
                // no problem here.
                if (this.treeView_driverlist.Nodes[zero].Text == parameters.HostPropertyList[x].HostName)
                {
                    for (int itr1 = 0; itr1 < this.treeView_driverlist.Nodes[zero].Nodes.Count; itr1++)
                    {
                        // "Alpha[3.1]" splits into "Alpha" and "3.1]", and the trimmed first part
                        // is compared with DriverName.
                        string[] tempstr = this.treeView_driverlist.Nodes[zero].Nodes[itr1].Text.Split(new string[] { "[" }, System.StringSplitOptions.None);
                        tempstr[0] = tempstr[0].Trim();
                        if (tempstr[0] == parameters.HostPropertyList[x].Printer_DriverParam[y].DriverName)
                        {
                            // A driver node with no children gets the requested bit-type node
                            // first, so the loop below finds it and adds the path under it.
                            if (this.treeView_driverlist.Nodes[zero].Nodes[itr1].Nodes.Count == 0)
                            {
                                this.treeView_driverlist.Nodes[zero].Nodes[itr1].Nodes.Add(bittype);
                            }
                            // Walks the bit-type children; only a child whose text equals bittype
                            // receives the path.
                            for (int itr = 0; itr < this.treeView_driverlist.Nodes[zero].Nodes[itr1].Nodes.Count; itr++)
                            {
                                if (this.treeView_driverlist.Nodes[zero].Nodes[itr1].Nodes[itr].Text == bittype)
                                {
                                    // An existing path child is overwritten in place, so each bit
                                    // type keeps one path node.
                                    if (this.treeView_driverlist.Nodes[zero].Nodes[itr1].Nodes[itr].Nodes.Count != 0)
                                    {
                                        this.treeView_driverlist.Nodes[zero].Nodes[itr1].Nodes[itr].Nodes[0].Text = path;
                                    }
                                    else
                                    {
                                        this.treeView_driverlist.Nodes[zero].Nodes[itr1].Nodes[itr].Nodes.Add(path);
                                    }

                                }
                                else
                                {
                                    // Example: the driver node holds only a 32-bit node and the
                                    // 64-bit label is requested. At index 0 there is no match and
                                    // the count is 1, so a 64-bit node with the path is added. At
                                    // index 1 that node matches and its path is set again to the
                                    // same value.
                                    if (this.treeView_driverlist.Nodes[zero].Nodes[itr1].Nodes.Count == 1)
                                    {
                                        this.treeView_driverlist.Nodes[zero].Nodes[itr1].Nodes.Add(bittype);
                                        this.treeView_driverlist.Nodes[zero].Nodes[itr1].Nodes[1].Nodes.Add(path);
                                    }
                                }

                            }
                        }
                    }

                }

            }
        }


        /// <summary>
        /// Turns a HostPropertyList index into the matching tree node index by counting earlier
        /// hosts that DisplayTree gave a node. Example: hosts A (2 drivers), B (none), C (1
        /// driver); for C, index 2, A counts and B does not, so it returns 1.
        /// </summary>
        private int HostNodeIndex(int hostIndex)
        {
            int index = 0;
            for (int i = 0; i < hostIndex; i++)
            {
                if (parameters.HostPropertyList[i].Printer_DriverParam != null && parameters.HostPropertyList[i].Printer_DriverParam.Count != 0)
                {
                    index++;
                }
            }
            return index;
        }

        /// <summary>
        /// It will help to Know the file type like 64bit or 32 bit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_havedisk_Click(object sender, EventArgs e)
        {


            // Becomes true once the selected file is accepted for at least one driver; otherwise
            // an error message is shown at the end.
            bool catched = false;
            try
            {
                // Modal dialog that returns the chosen file in FilePath. Anything other than OK
                // leaves every path and the tree unchanged.
                HaveDiskDlg dlg = new HaveDiskDlg();
                DialogResult result = dlg.ShowDialog();
                if (result != DialogResult.OK)
                {
                    lbMsg.Visible = false;
                    return;
                }





                // Every driver of every host is tested against the same file, so one file can fill
                // paths for several drivers.
                for (int itrh = 0; itrh < parameters.HostPropertyList.Count; itrh++)
                {
                    // The tree node index is worked out once per host, because hosts without
                    // drivers have no node.
                    int itrn = HostNodeIndex(itrh);

                    for (int itrhd = 0; itrhd < parameters.HostPropertyList[itrh].Printer_DriverParam.Count; itrhd++)
                    {

                        // Both accept flags start false, so a bit type the driver lacks never
                        // counts as accepted.
                        string version = "";
                        string version64 = "";
                        bool flag = false;
                        bool flag64 = false;
                        if (parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Is32BitDriverPresent)
                        {
                            // Driver type and version are read from the selected file and checked
                            // against this host and driver name. The result decides whether the
                            // file is taken as this driver's 32-bit INF.
                            EEnvironment wDriverish = puc.checkDriverType(dlg.FilePath);

                            version = puc.checkVersion(dlg.FilePath, parameters.HostPropertyList[itrh].HostName);

                            // FAX, PRINTER and JOB_ACCOUNTING drivers get the bit type "none";
                            // other categories get the 32-bit label. For a driver with both bit
                            // types, the 64-bit block below runs afterwards and overwrites this
                            // value.
                            if (parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].DriverCategory == EDriverCategory.FAX ||
                                parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].DriverCategory == EDriverCategory.PRINTER ||
                                parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].DriverCategory == EDriverCategory.JOB_ACCOUNTING)
                                parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Driver_Bit_Type = "none";
                            else
                                parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Driver_Bit_Type = StringResources.x_thirtytwo_bit;
                            // The version string is turned into an int array before it is passed
                            // to checkForDriver.
                            int[] VersionToolkit = puc.parseAndconvert(version);

                            flag = puc.checkForDriver(itrh, wDriverish, parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].DriverName, VersionToolkit, parameters, dlg.FilePath);

                            logger.Debug("HM priterupgrade from host view inf file selection ---- 32 check driver called " + itrh + itrhd);
                                

                        }
                        // Repeats the same read and check for the 64-bit side, using the same
                        // file.
                        if (parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Is64BitDriverPresent)
                        {
                            EEnvironment wDriverish = puc.checkDriverType(dlg.FilePath);

                            version64 = puc.checkVersion(dlg.FilePath, parameters.HostPropertyList[itrh].HostName);
                            // "none" again for the three listed categories; other categories get
                            // the 64-bit label here.
                            if (parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].DriverCategory == EDriverCategory.FAX ||
                                parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].DriverCategory == EDriverCategory.PRINTER ||
                                parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].DriverCategory == EDriverCategory.JOB_ACCOUNTING)
                                parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Driver_Bit_Type = "none";
                            else
                                parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Driver_Bit_Type = StringResources.x_sixtyfour_bit;


                            int[] VersionToolkit = puc.parseAndconvert(version64);
                            flag64 = puc.checkForDriver(itrh, wDriverish, parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].DriverName, VersionToolkit, parameters, dlg.FilePath);

                            logger.Debug("HM priterupgrade from host view inf file selection---- 64 check driver called " + itrh + itrhd);


                        }


                        // A path is stored only for the bit type whose check passed; a rejected
                        // file leaves any earlier path in place.
                        if (flag == true)
                        {
                            parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Inf_Filepath = dlg.FilePath;
                        }
                        if (flag64 == true)
                        {
                            parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Inf_Filepath64 = dlg.FilePath;
                        }
                        // cond1 becomes true when the file was accepted for at least one of the
                        // bit types this driver has.
                        bool cond1 = false;



                        if (parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Is32BitDriverPresent == true)
                        {
                            if (parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Is64BitDriverPresent == true)
                            {
                                if (flag == true || flag64 == true)
                                {

                                    cond1 = true;
                                }
                                else
                                {
                                    cond1 = false;
                                }

                            }
                            else
                            {
                                if (flag == true)
                                {

                                    cond1 = true;
                                }
                                else
                                {
                                    cond1 = false;
                                }
                            }
                        }
                        else
                        {

                            if (flag64 == true)
                            {

                                cond1 = true;

                            }
                            else
                            {
                                cond1 = false;
                            }
                        }
                        // Updates the tree for the accepted bit types. The cases for both bit
                        // types, only 32-bit, and only 64-bit differ in how many label nodes they
                        // create.
                        if (parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Is32BitDriverPresent == true)
                        {
                            if (parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Is64BitDriverPresent == true)
                            {

                                logger.Debug("PrinterUpgrade HV INF file selecteion place 1 both are prsent");
                                // When the driver node is empty, both labels are added with the
                                // 32-bit one first, and the path goes under Nodes[0]. Otherwise
                                // FindNode places or replaces the path.
                                if (flag == true)
                                {
                                    if (treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes.Count == 0)
                                    {
                                        logger.Debug("PrinterUpgrade HV INF file selecteion place 4 32 present=--count 0");
                                        treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes.Add(StringResources.x_thirtytwo_bit);
                                        treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes.Add(StringResources.x_sixtyfour_bit);
                                        treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes[0].Nodes.Add(parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Inf_Filepath);
                                    }
                                    else
                                    {
                                        logger.Debug("PrinterUpgrade HV INF file selecteion place 3 32 present");
                                        FindNode(parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Inf_Filepath, StringResources.x_thirtytwo_bit, itrh, itrhd);
                                    }

                                    // Expands the tree so the new path is visible, and records
                                    // that the file was accepted.
                                    treeView_driverlist.ExpandAll();
                                    catched = true;
                                    cond1 = true;
                                }
                                // If both flags are true on an empty node, the 32-bit block has
                                // already added two labels, so this block finds a count of 2 and
                                // uses FindNode to put the 64-bit path under its label.
                                if (flag64 == true)
                                {
                                    // An empty node here means the 32-bit block did nothing. The
                                    // 64-bit label is added first so that Nodes[0] is the one that
                                    // gets the path.
                                    if (treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes.Count == 0)
                                    {
                                        logger.Debug("PrinterUpgrade HV INF file selecteion place 2 64 present--c0unt 0");
                                        treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes.Add(StringResources.x_sixtyfour_bit);
                                        treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes.Add(StringResources.x_thirtytwo_bit);
                                        treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes[0].Nodes.Add(parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Inf_Filepath64);
                                    }
                                    else
                                    {
                                        logger.Debug("PrinterUpgrade HV INF file selecteion place 5 64 present");
                                        FindNode(parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Inf_Filepath64, StringResources.x_sixtyfour_bit, itrh, itrhd);
                                    }
                                    treeView_driverlist.ExpandAll();
                                    catched = true;
                                    cond1 = true;
                                }

                            }
                            else
                            {
                                // Only 32-bit: one label node is enough, and the path goes under
                                // it.
                                if (flag == true)
                                {
                                    if (treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes.Count == 0)
                                    {
                                        treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes.Add(StringResources.x_thirtytwo_bit);
                                        treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes[0].Nodes.Add(parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Inf_Filepath);
                                    }
                                    else
                                    {

                                        FindNode(parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Inf_Filepath, StringResources.x_thirtytwo_bit, itrh, itrhd);
                                    }
                                    treeView_driverlist.ExpandAll();
                                    catched = true;
                                    cond1 = true;
                                }
                            }
                        }
                        else
                        {
                            // Only 64-bit, or neither bit type: the tree changes only if the
                            // 64-bit check passed.
                            if (flag64 == true)
                            {
                                if (treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes.Count == 0)
                                {
                                    treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes.Add(StringResources.x_sixtyfour_bit);
                                    treeView_driverlist.Nodes[itrn].Nodes[itrhd].Nodes[0].Nodes.Add(parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Inf_Filepath64);
                                }
                                else
                                {
                                    FindNode(parameters.HostPropertyList[itrh].Printer_DriverParam[itrhd].Inf_Filepath64, StringResources.x_sixtyfour_bit, itrh, itrhd);
                                }
                                treeView_driverlist.ExpandAll();
                                cond1 = true;
                                catched = true;
                            }
                        }

                        // A file rejected for this driver changes neither the tree nor the stored
                        // paths.
                        if (cond1 == false)
                        {
                            if (treeView_driverlist.Nodes[itrn].Nodes[itrhd].Text.Contains(StringResources.inf_selected))
                            {
                            }
                        }
                    }
                }
                // Shown once, and only if no driver on any host accepted the file.
                if (!(catched))
                {
                    MessageBox.Show(StringResources.inf_lowerversion_compared_prev_file, StringResources.driver_upgrade_msg_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception )
            {
            }

            // Hides the label on every path that reaches here, including after a caught exception.
            lbMsg.Visible = false;
            return;
        }


        /// <summary>
        /// It will help to hide the which button is not allowed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbMsg_VisibleChanged(object sender, EventArgs e)
        {
            // Next belongs to the parent form and is looked up by the name "buttonNext" in that
            // form's controls.
            Control.ControlCollection ctrl = this.ParentForm.Controls;
            if (lbMsg.Visible)
            {
                // While the label is shown, both navigation and file selection are blocked so no
                // second operation can start.
                ctrl["buttonNext"].Enabled = false;
                button_havedisk.Enabled = false;
            }
            else
            {
                // Hiding the label enables Next without checking the paths; the next mouse move
                // over the panel disables it again if a path is missing.
                ctrl["buttonNext"].Enabled = true;
                button_havedisk.Enabled = true;
            }

        }
        /// <summary>
        /// Enables the next button only when an INF file is selected for every driver
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelBaseCenter_MouseMove(object sender, MouseEventArgs e)
        {
            // Runs on every mouse move over the center panel. It is skipped while the page has no
            // parent form, since Next lives on that form.
            if (this.ParentForm != null)
            {
                ctrl = this.ParentForm.Controls;
                // Uses the same rule as buttonNextExecute: every present 32-bit or 64-bit driver
                // needs a non-empty path.
                for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                {

                    for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
                    {

                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Is32BitDriverPresent)
                        {
                            if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath == null || parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath == "")
                            {
                                // Only DeviceView and HostView disable the button; for any other
                                // source type a missing path does not block Next.
                                if (parameters.SourceType == SourceType.DeviceView || parameters.SourceType == SourceType.HostView)
                                {
                                    // Returns at the first gap, so one missing path is enough to
                                    // keep Next disabled.
                                    ctrl["buttonNext"].Enabled = false;
                                    return;
                                }
                            }

                        }
                        if (parameters.HostPropertyList[i].Printer_DriverParam[j].Is64BitDriverPresent)
                        {
                            if (parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64 == null || parameters.HostPropertyList[i].Printer_DriverParam[j].Inf_Filepath64 == "")
                            {

                                if (parameters.SourceType == SourceType.DeviceView || parameters.SourceType == SourceType.HostView)
                                {
                                    ctrl["buttonNext"].Enabled = false;
                                    return;
                                }
                            }
                        }


                    }
                }
                // Reached only when no required path is missing.
                ctrl["buttonNext"].Enabled = true;
            }
        }
    }
    #endregion
}
#pragma warning restore
