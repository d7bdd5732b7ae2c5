using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Fenvevo.Host.Services.HostPolling;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Device.Applications.DeviceInfo;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.Device;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;
using Fenvevo.Host.HostController;
using Fenvevo.Core.Workspace;
using Fenvevo.Core.Workbench;
using System.Runtime.InteropServices;
using System.Threading;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.HVGUI.FromDeviceView;
namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI.FromDeviceView
{
    /// <summary>
    /// host list page
    /// </summary>
    internal class HostList : PrinterUpgradeControl
    {
        // for head item sorting
        public const UInt32 LVM_GETHEADER = 0x1000 + 31;
        public const UInt32 LVM_GETCOLUMN = (0x1000 + 25);
        public const UInt32 HDM_SETIMAGELIST = 0x1200 + 8;
        public const UInt32 LVM_SETCOLUMN = (0x1000 + 26);
        public const UInt32 LVCF_FMT = 0x0001;
        public const UInt32 LVCF_IMAGE = 0x0010;
        public const int LVCFMT_IMAGE = 0x0800;
        public const int LVCFMT_BITMAP_ON_RIGHT = 0x1000;


        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, UInt32 wParam, UInt32 lParam);
        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, UInt32 msg, UInt32 wParam, ref LVCOLUMN lParam);

        [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Auto)]
        public struct LVCOLUMN
        {
            public uint mask;
            public int fmt;
            public int cx;
            public IntPtr pszText;
            public int cchTextMax;
            public int iSubItem;
            public int iImage;
            public int iOrder;
        }
        private System.Windows.Forms.ListView getList;        
        private System.Windows.Forms.Label lbMsg;
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components = null;        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }      
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HostList));
            this.getList = new System.Windows.Forms.ListView();            
            this.lbMsg = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelBaseTop.SuspendLayout();
            this.panelBaseCenter.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBaseTop
            // 
            resources.ApplyResources(this.panelBaseTop, "panelBaseTop");            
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
            this.panelBaseCenter.Controls.Add(this.getList);
            resources.ApplyResources(this.panelBaseCenter, "panelBaseCenter");
            this.panelBaseCenter.Controls.SetChildIndex(this.labelBasePanelDescription, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.getList, 0);
            this.panelBaseCenter.Controls.SetChildIndex(this.lbMsg, 0);          
            // 
            // labelBasePanelDescription
            // 
            resources.ApplyResources(this.labelBasePanelDescription, "labelBasePanelDescription");
            // 
            // getList
            // 
            resources.ApplyResources(this.getList, "getList");
            this.getList.Name = "getList";
            this.getList.UseCompatibleStateImageBehavior = false;            
            this.getList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.getList_ColumnClick);
            this.getList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.getList_ItemChecked);
            // 
            // lbMsg
            // 
            resources.ApplyResources(this.lbMsg, "lbMsg");
            this.lbMsg.BackColor = System.Drawing.SystemColors.Control;
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.VisibleChanged += new System.EventHandler(this.lbMsg_VisibleChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Column Sort Descending.png");
            this.imageList1.Images.SetKeyName(1, "Column Sort Ascending.png");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "HostList";
            this.Load += new System.EventHandler(this.HostList_Load);
            this.panelBaseTop.ResumeLayout(false);
            this.panelBaseCenter.ResumeLayout(false);
            this.panelBaseCenter.PerformLayout();
            this.ResumeLayout(false);

        }

        int sortColumn = -1;
        public delegate void InvokeProgressDelegate();
        List<string> authcount = new List<string>();        

        public HostList()
        {
            InitializeComponent();
            this.NextClick += new EventHandler<NextClickEventArgs>(this.buttonNext_Click);
            this.BackClick += new EventHandler<EventArgs>(this.buttonBack_Click);

        }
        
        private void buttonBack_Click(object sender, EventArgs e)
        {
         
        }
        public delegate void AddLabel();
        public void HideLabelToUI() 
        {
            lbMsg.Visible = false;        
        }
        public void AddLabelToUI() 
        {           
               lbMsg.Visible = true; 
               lbMsg.Show();           
        }        

        private void buttonNextExecute()
        {
            try
            {                

                this.Invoke(new AddLabel(this.AddLabelToUI));
                // The list view is read on the UI thread; only the host checks run on this worker.
                List<string> checkedHosts = new List<string>();
                this.Invoke((MethodInvoker)delegate
                {
                    foreach (ListViewItem li in this.getList.CheckedItems)
                        checkedHosts.Add(li.Text);
                });
                if (checkedHosts.Count == 0)
                {
                    this.Invoke((MethodInvoker)delegate
                    {
                        HideLabelToUI();
                        MessageBox.Show(this.ParentForm, Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.select_a_host, Fenvevo.Core.Workspace.WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    });
                    if (((BaseDeviceViewUpgrade)ParentForm).NextClickExecuted != null)
                    {
                        NextClickEventArgs args = new NextClickEventArgs();
                        args.AllowProceed = false;
                        NextClickExecutedDelegate nec = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                        this.BeginInvoke(nec, new object[] { this, args });
                    }
                    return;
                }
                foreach (string host in checkedHosts)
                {
                    try
                    {
                        if (puc.IsRPCsupported(host) == false)
                        {
                            Form fmform = ((BaseDeviceViewUpgrade)ParentForm);
                            this.Invoke((MethodInvoker)delegate
                            {
                                fmform.Enabled = false;
                                HideLabelToUI();
                            });
                            this.ShowErrorMessage();
                            if (((BaseDeviceViewUpgrade)ParentForm).NextClickExecuted != null)
                            {
                                NextClickEventArgs args = new NextClickEventArgs();
                                args.AllowProceed = false;
                                NextClickExecutedDelegate nec = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                                this.BeginInvoke(nec, new object[] { this, args });
                            }
                            fmform.BeginInvoke(new MethodInvoker(fmform.Close));
                            return;
                        }                       
                    }
                    catch (System.NullReferenceException)
                    {
                    }
                }

                // The host list is rebuilt from the checked items on the UI thread.
                this.Invoke((MethodInvoker)delegate
                {
                for (int i = 0; i < parameters.HostPropertyList.Count && parameters.HostPropertyList.Count > 0; i++)
                {
                    Boolean result = false;
                    foreach (ListViewItem li in this.getList.CheckedItems)
                    {

                        if (li.Text == parameters.HostPropertyList[i].HostName)
                        {
                            result = true;
                            break;
                        }
                    }
                    if (!result)
                    {
                        parameters.HostPropertyList.Remove(parameters.HostPropertyList[i]);
                        i--;
                    }
                }
                parameters.SourceType = SourceType.DeviceView;
                foreach (ListViewItem li in this.getList.CheckedItems)
                {
                    bool result = false;
                    for (int i = 0; i < parameters.HostPropertyList.Count; i++)
                    {
                        if (li.Text == parameters.HostPropertyList[i].HostName)
                        {
                            result = true;
                            break;
                        }
                    }
                    for (int i = 0; i < parameters.AvailableHosts.Count; i++)
                    {
                        if (parameters.AvailableHosts[i].HostName == li.Text)
                        {
                            if (!result)
                            {
                                parameters.HostPropertyList.Add(new HostProperties(li.Text));
                            }
                            for (int j = 0; j < parameters.HostPropertyList.Count; j++)
                            {
                                if (parameters.HostPropertyList[j].HostName == li.Text)
                                {
                                    if (li.SubItems[1].Text == DriverType.x86.ToString())
                                    {
                                        parameters.HostPropertyList[j].Bit_Type = true;
                                    }
                                    else
                                    {
                                        parameters.HostPropertyList[j].Bit_Type = false;
                                    }
                                    if (parameters.HostPropertyList[j].Printer_DriverParam.Count==0)
                                    {
                                        for (int k = 0; k < parameters.AvailableHosts[i].Printer_DriverParam.Count; k++)
                                        {
                                            PrinterDriverParam driverParam = new PrinterDriverParam();
                                            driverParam.DriverName = parameters.AvailableHosts[i].Printer_DriverParam[k].DriverName;
                                            driverParam.Driver_Version = parameters.AvailableHosts[i].Printer_DriverParam[k].Driver_Version;
                                            driverParam.DriverCategory = parameters.AvailableHosts[i].Printer_DriverParam[k].DriverCategory;
                                            if ((!parameters.HostPropertyList[j].Bit_Type) && ((driverParam.DriverCategory == HostController.HostController.EDriverCategory.PCL4) || (driverParam.DriverCategory == HostController.HostController.EDriverCategory.PCL5) || (driverParam.DriverCategory == HostController.HostController.EDriverCategory.PCLXL)))
                                            {
                                                driverParam.Is32BitDriverPresent = false;
                                            }
                                            else
                                            {
                                                driverParam.Is32BitDriverPresent = parameters.AvailableHosts[i].Printer_DriverParam[k].Is32BitDriverPresent;
                                            }
                                            if (parameters.HostPropertyList[j].Bit_Type && ((driverParam.DriverCategory== HostController.HostController.EDriverCategory.PCL5)|| (driverParam.DriverCategory == HostController.HostController.EDriverCategory.PCL4)|| (driverParam.DriverCategory == HostController.HostController.EDriverCategory.PCLXL)))
                                            {
                                                driverParam.Is64BitDriverPresent = false;
                                            }
                                            else
                                            {
                                                driverParam.Is64BitDriverPresent = parameters.AvailableHosts[i].Printer_DriverParam[k].Is64BitDriverPresent;
                                            }
                                            driverParam.Driver_Bit_Type = parameters.AvailableHosts[i].Printer_DriverParam[k].Driver_Bit_Type;
                                            parameters.HostPropertyList[j].Printer_DriverParam.Add(driverParam);
                                        }
                                    }
                                }
                            }
                        }
                    }  
                }
                });
                lbMsg.Invoke(new AddLabel(HideLabelToUI));
                if (((BaseDeviceViewUpgrade)ParentForm).NextClickExecuted != null)
                {
                    NextClickEventArgs args = new NextClickEventArgs();
                    args.AllowProceed = true;
                    NextClickExecutedDelegate nec = new NextClickExecutedDelegate(this.buttonNextClickExecuted);
                    this.BeginInvoke(nec, new object[] { this, args });
                }
            }
            catch (System.Exception )
            {
                try
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        BaseDeviceViewUpgrade wizard = ParentForm as BaseDeviceViewUpgrade;
                        if (wizard == null)
                            return;
                        HideLabelToUI();
                        if (wizard.NextClickExecuted != null)
                        {
                            NextClickEventArgs args = new NextClickEventArgs();
                            args.AllowProceed = false;
                            buttonNextClickExecuted(this, args);
                        }
                    });
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
        private void buttonNextClickExecuted(object sender, NextClickEventArgs args)
        {
            ((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted(this, args);
        }
        private delegate void NextClickExecutedDelegate(object sender, NextClickEventArgs args);
        private void buttonNext_Click(object sender, NextClickEventArgs e)
        {
            Thread myThead = new Thread(this.buttonNextExecute);
            myThead.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            myThead.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            myThead.Start();
        }
        public override bool BackButtonEnable
        {
            get
            {
                return false;
            }
        }
        public override Type NextStepType
        {
            get
            {
                return typeof(SelectRemotePrinterDriver);
            }
        }
        public override Type PrevStepType
        {
            get
            {
                return null;
            }
        }
        public void getdeviceList() { 
        List<String> deviceList=Fenvevo.Core.Workbench.WorkbenchForm.Instance.ActiveManagerView.SelectedItemIds; 
        System.Collections.Hashtable modelAndIp= new System.Collections.Hashtable();
        foreach (String deviceId in deviceList)
        {
            modelAndIp[DeviceInfo.Instance.GetDevicePropertyByDeviceId(deviceId, "MODEL_NAME")] = DeviceInfo.Instance.GetDevicePropertyByDeviceId(deviceId, "IP_ADDRESS");
        }
        System.Collections.ICollection hashKeys = modelAndIp.Keys;
        List<Fenvevo.Host.Data.HostInfoData.DriverValue> driver = new List<Fenvevo.Host.Data.HostInfoData.DriverValue>();
         driver = Fenvevo.Host.Applications.HostInfo.HostInfoManager.Instance.GetAllDrivers();
         System.Collections.Hashtable driverHash = new System.Collections.Hashtable();
        for (int r = 0; r < driver.Count; r++)
        {
           string y=puc.GetModelFromDriver(driver[r].DriverName);
           List<string> hList;
            if (!(driverHash != null && driverHash.ContainsKey(y)))
            {
                hList = new List<string>();
                hList.Add(driver[r].DriverName);
            }
            else
            {
                hList = (List<string>)driverHash[y];
            }
                driverHash[(y).Trim()] = hList;
              if (driverHash.ContainsKey(y) && !hList.Contains(driver[r].DriverName))
            {
                    hList.Add(driver[r].DriverName);
                    driverHash[(y).Trim()] = hList;
                }
            
        }
        foreach (String modelKey in hashKeys)
        {
            List<string> result;
            if (driverHash.ContainsKey(modelKey))
            {

                for (int i = 0; i < driver.Count; i++)
                {
                    result = (List<String>)driverHash[modelKey];

                    if (driverHash.ContainsValue(result) && result.Contains(driver[i].DriverName))
                    {
                        bool hostfound = false;
                        for (int j = 0; j < parameters.AvailableHosts.Count; j++)
                        {
                            if (parameters.AvailableHosts[j].HostName == driver[i].HostName)
                            {
                                hostfound = true;
                                PrinterDriverParam driverParam = new PrinterDriverParam();
                                driverParam.DriverName = driver[i].DriverName;
                                driverParam.Driver_Version = driver[i].DriverVersion;
                                driverParam.DriverCategory = (Fenvevo.Host.HostController.HostController.EDriverCategory)driver[i].Category;
                                parameters.AvailableHosts[j].Printer_DriverParam.Add(driverParam);
                            }                           
                        }
                        if (!hostfound)
                        {
                            parameters.AvailableHosts.Add(new HostProperties(driver[i].HostName));
                            for (int k = 0; k < parameters.AvailableHosts.Count; k++)
                            {
                                if (parameters.AvailableHosts[k].HostName == driver[i].HostName)
                                {
                                    PrinterDriverParam driverParam = new PrinterDriverParam();
                                    driverParam.DriverName = driver[i].DriverName;
                                    driverParam.Driver_Version = driver[i].DriverVersion;
                                    driverParam.DriverCategory = (Fenvevo.Host.HostController.HostController.EDriverCategory)driver[i].Category;
                                    parameters.AvailableHosts[k].Printer_DriverParam.Add(driverParam);                                   
                                } 
                            }
                        }                       

                    }

                }
            }
            
        }

    }
        public void HostAuthorizationProcess(IProgressSender progress)
        {            
            string vg = this.GetHostStatus();
            long currentWaitTimeMilliSec = 0;
            while (PollingManager.Instance.HasOngoingPolling(vg))
            {
                Thread.Sleep(1000);
                if ((currentWaitTimeMilliSec += 1000) > 10 * 60 * 1000)
                {
                    break;
                }
            }
            this.getdeviceList();
            if (parameters.AvailableHosts.Count == 0)
            {
                progress.Result = -1;
                progress.CloseProgress();
            }
            else
            {
                for (int i = 0; i < parameters.AvailableHosts.Count; i++)
                {
                    try
                    {
                        if (puc.IsHostAuthorized(parameters.AvailableHosts[i].HostName)==false)
                        {
                            authcount.Add(parameters.AvailableHosts[i].HostName);
                        }  
                    }
                    catch (System.NullReferenceException)
                    {
                        progress.Result = 1;
                        progress.CloseProgress();
                        return;
                    }
                }
                if (authcount.Count != 0)
                {
                    if (authcount.Count == parameters.AvailableHosts.Count)
                    {
                        progress.Result = 3;// all hosts have acess problem
                        progress.CloseProgress();
                    }
                    else
                    {
                        this.BeginInvoke(new AddLabel(HideLabelToUI));
                        progress.Result = 2;// some hosts have acess problem

                        progress.CloseProgress();
                    }
                }
                else
                {
                    progress.Result = 0;// all are authorised
                    progress.CloseProgress();
                }

            }
        }
    public void gethostList()
    {

        List<Fenvevo.Host.Data.HostInfoData.HostValue> preHost = new List<Fenvevo.Host.Data.HostInfoData.HostValue>();
        preHost = Fenvevo.Host.Applications.HostInfo.HostInfoManager.Instance.GetAllHosts();
        getList.View = View.Details;
        getList.CheckBoxes = true;
        getList.Sorting = System.Windows.Forms.SortOrder.Ascending;
        getList.Visible = true;
        getList.FullRowSelect = true;
        for (int i = 0; i < parameters.AvailableHosts.Count; i++)
        {
            ListViewItem newItem1 = new ListViewItem(parameters.AvailableHosts[i].HostName);
            parameters.AvailableHosts[i].Bit_Type = puc.Ishost32bit(parameters.AvailableHosts[i].HostName);
            for (int j = 0; j < parameters.AvailableHosts[i].Printer_DriverParam.Count; j++)
            {
                if (getList.Columns.Count == 0)
                {
                    getList.Columns.Add(Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.list_hostname, 150, HorizontalAlignment.Left);
                    getList.Columns.Add(Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.bittype, 100, HorizontalAlignment.Left);
                }
                if (parameters.AvailableHosts[i].Bit_Type)
                {
                    newItem1.SubItems.Add(DriverType.x86.ToString());
                    parameters.AvailableHosts[i].Printer_DriverParam[j].Driver_Bit_Type = DriverType.x86.ToString();
                    parameters.AvailableHosts[i].Printer_DriverParam[j].Is32BitDriverPresent = true;
                }
                else
                {
                    newItem1.SubItems.Add(DriverType.x64.ToString());
                    parameters.AvailableHosts[i].Printer_DriverParam[j].Is64BitDriverPresent = true;
                    parameters.AvailableHosts[i].Printer_DriverParam[j].Driver_Bit_Type = DriverType.x64.ToString();
                }
                DriverList otherHostDrivers = puc.AdditionalDriverList(parameters.AvailableHosts[i].HostName, parameters.AvailableHosts[i].Printer_DriverParam[j].Driver_Bit_Type);
                for (int k = 0; k < otherHostDrivers.Count; k++)
                {
                    if (parameters.AvailableHosts[i].Printer_DriverParam[j].DriverName == otherHostDrivers[k].DriverName)
                    {
                        if (parameters.AvailableHosts[i].Bit_Type)
                        {
                            parameters.AvailableHosts[i].Printer_DriverParam[j].Is64BitDriverPresent = true;
                        }
                        else
                        {
                            parameters.AvailableHosts[i].Printer_DriverParam[j].Is32BitDriverPresent = true;
                        }
                        break;
                    }
                }
            }
            getList.Items.Add(newItem1);
        }
       
    }
    public String GetHostStatus()
    {
        List<Fenvevo.Host.Data.HostInfoData.HostValue> preHost = Fenvevo.Host.Applications.HostInfo.HostInfoManager.Instance.GetAllHosts();
        List<string> toUpdate = new List<string>();
        foreach (Fenvevo.Host.Data.HostInfoData.HostValue host in preHost)
        {
            if (host.IsConnected)
            {
                toUpdate.Add(host.HostName);
            }
        }
        return Fenvevo.Host.Applications.HostInfo.HostInfoManager.Instance.RefreshHosts(toUpdate);
    }
    


    private void HostList_Load(object sender, EventArgs e)
    {
        lbMsg.Visible = true;
        parameters.SourceType = SourceType.DeviceView;
        if (parameters.AvailableHosts.Count != 0)
        {
                gethostList();               
            
            for (int i = 0; i < parameters.HostPropertyList.Count; i++)
            {
                    for (int j = 0; j < this.getList.Items.Count; j++)
                    {                     
                    if (this.getList.Items[j].Text == parameters.HostPropertyList[i].HostName)
                    {
                        this.getList.Items[j].Checked = true;
                    }
                }
                  

            }
        }
        else
        {
            if (this.getList.Items.Count == 0)
            {
                LoadingWindow ldwd = new LoadingWindow();
                try
                {                   
                    ldwd.SetWindowCaption(LocalizeManager.GetLocalized("authorization"));
                    ldwd.SetHeaderText(Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.wait_while_host_authorizing);
                    ldwd.EnanleCancel = false;
                    ldwd.ProcessDelegate = this.HostAuthorizationProcess;
                    ldwd.SetProgressType(ProgressBarStyle.Marquee);
                    string cols = "MsProgressColumns";
                    ldwd.SetColumns(cols.Split(';'));
                    Form form = (BaseDeviceViewUpgrade)ParentForm;
                    form.Enabled = false;
                    ldwd.ShowDialog();
                    form.Enabled = true;
                    if (ldwd.Result == null)
                    {
                        Form fm = (BaseDeviceViewUpgrade)this.ParentForm;
                        fm.Close();
                        return;
                    }
                    if ((int)ldwd.Result == -1)
                    {
                        lbMsg.Visible = false;
                        MessageBox.Show(Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.not_installed, Fenvevo.Core.Workspace.WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        Form fm = (BaseDeviceViewUpgrade)this.ParentForm;
                        fm.Close();
                        return;
                    }
                   
                    if ((int)ldwd.Result == 2)
                    {
                        form.Enabled = false;
                        MessageBox.Show(LocalizeManager.GetLocalized("acess_denied"), Fenvevo.Core.Workbench.WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        Form fm = (BaseDeviceViewUpgrade)this.ParentForm;
                        fm.Close();
                        return;
                    }
                    if ((int)ldwd.Result == 3)
                    {
                        form.Enabled = false;
                        Form fm = (BaseDeviceViewUpgrade)this.ParentForm;
                        fm.Close();
                        MessageBox.Show(Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.access_denied_to_all, Fenvevo.Core.Workbench.WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                    if ((int)ldwd.Result == 1)
                    {
                        Form fm = (BaseDeviceViewUpgrade)this.ParentForm;
                        fm.Close();
                        return;
                    }

                    if ((int)ldwd.Result == 0)
                    {
                        ldwd.CloseProgress();
                    }
                }
                catch (System.NullReferenceException)
                {
                    lbMsg.Visible = false;
                    Form fm = (BaseDeviceViewUpgrade)this.ParentForm;
                    fm.Close();
                    return;
                }

            }
            gethostList();
        }
        lbMsg.Visible = false;
    }

    private void lbMsg_VisibleChanged(object sender, EventArgs e)
    {
        Control.ControlCollection ctrl11 = this.ParentForm.Controls;
        if (lbMsg.Visible == true)
        {
            ctrl11["buttonNext"].Enabled = false;
        }
        else
        {
            ctrl11["buttonNext"].Enabled = true;
        }
    }

    private void getList_ColumnClick(object sender, ColumnClickEventArgs e)
    {
        if (e.Column != sortColumn)
        {
            sortColumn = e.Column;
                getList.Sorting = System.Windows.Forms.SortOrder.Ascending;
            
        }
        else
        {
            if (getList.Sorting == SortOrder.Ascending)
                getList.Sorting = System.Windows.Forms.SortOrder.Descending;
            else
                getList.Sorting = System.Windows.Forms.SortOrder.Ascending;
        }
        getList.Sort();
        LVCOLUMN lvcol = new LVCOLUMN();
        IntPtr hwndHeader = SendMessage(getList.Handle, LVM_GETHEADER, 0, 0);
        SendMessage(hwndHeader, HDM_SETIMAGELIST, 0, (uint)(int)imageList1.Handle);  // Assigns Handle of Image List to the header

        lvcol.mask = LVCF_FMT | LVCF_IMAGE;

        lvcol.fmt = LVCFMT_IMAGE | LVCFMT_BITMAP_ON_RIGHT;

        lvcol.iImage = -1;

        for (int i = 0; i < getList.Columns.Count; i++)
        {
            if (i != e.Column) SendMessage(getList.Handle, LVM_SETCOLUMN, (uint)i, ref lvcol);
        }
        if (getList.Sorting == System.Windows.Forms.SortOrder.Ascending)
        {
            lvcol.iImage = 1;
        }
        else
        {
            lvcol.iImage = 0;
        }

        lvcol.pszText = IntPtr.Zero;
        lvcol.cchTextMax = 0;
        lvcol.cx = 0;
        lvcol.iSubItem = 0;
        lvcol.iOrder = 0;
        SendMessage(getList.Handle, LVM_SETCOLUMN, (uint)e.Column, ref lvcol);

        getList.ListViewItemSorter = new ListViewItemComparerDV(e.Column, getList.Sorting);

    }
    Control.ControlCollection ctrl;
    private void getList_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
        if (this.ParentForm != null)
        {
            ctrl = this.ParentForm.Controls;
            if (getList.CheckedItems.Count == 0)
                ctrl["buttonNext"].Enabled = false;
            else
                ctrl["buttonNext"].Enabled = true;

        }
    }
}
}
