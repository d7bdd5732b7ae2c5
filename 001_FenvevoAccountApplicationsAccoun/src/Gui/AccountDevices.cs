/*
 * Shows one account's devices in a sortable, filterable grid with a totals row, and lets the user
 * add or remove devices, reset their counters and export accounting data. UpdateDisplay is the
 * central path: it reads the account's rows from AccountInfoMemoryDB, applies the quick-search
 * filter, copies them into CurrentTable, appends a SORT_TOTAL_ROW column and a totals row, binds
 * the table and sorts it. The grid itself is bound only once the form is visible, when
 * RefreshDetailView sets up its columns a single time. Global events registered in the constructor
 * re-run UpdateDisplay on the UI thread, and FormClosed removes those same handlers.
 * Selection-based actions turn grid rows back into device IDs through the binding source's sorted
 * list.
 */
namespace Fenvevo.Account.Applications.AccountDevices.Gui
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;
	using System.Globalization;
	using System.Text;

	using log4net;

	using Fenvevo.Device.Applications.CommonDeviceProperties;
	using Fenvevo.Account.Data.AccountInfoData;
	using Fenvevo.Account.Applications.AccountInfo;
	using Fenvevo.Account.Applications.AccountInfo.AddRemove;
	using Fenvevo.Account.Applications.AccountInfoExport;
	using Fenvevo.Core.Services.Messaging;
	using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
	using Fenvevo.Account.Services.AccountInfoPolling;
	using Fenvevo.Device.Data.DeviceInfoData;
	using Fenvevo.Core.Workbench;

	/// <summary>
	/// Form listing the devices of the account in AccountId; it must be built with a non-null
	/// UIController, and the grid is bound once the form is shown.
	/// </summary>
	public class AccountDevices : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Previous header clicked; it starts as a single space, so the first header click never
		/// matches a column name and always sorts ascending.
		/// </summary>
		private String sPrevColumn = " ";
		/// <summary>
		/// Grid column name used by Sort; the constructor sets it to DISPLAY_NAME and header clicks
		/// replace it.
		/// </summary>
		private string sSortColumn = null;
		private ILog logger = LogManager.GetLogger("fenvevo.log");
		/// <summary>
		/// True until ResetListViewColumn has run once; header localization and the initial sort
		/// arrow happen only on that first pass.
		/// </summary>
		private bool firstReset = true;

		private const string displayNameCol = "DisplayName";
		private const string iPAddrCol = "IPAddress";
		private const string hostNameCol = "HostName";
		private const string modelNameCol = "ModelName";

		private System.Windows.Forms.Panel panelInfo;
		private System.Windows.Forms.Panel panelData;
		private System.Windows.Forms.Panel panelControl;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.DataGridView dataGridViewDevices;
		private System.Windows.Forms.BindingSource accountDevicesBindingSource;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.Panel panel1;
		private Fenvevo.Device.Applications.CommonDeviceProperties.SimpleProgress progress;
		private System.Windows.Forms.Label lblAccountID;
		private System.Windows.Forms.Label lblAccountsAllowed;
		private System.Windows.Forms.ToolStripMenuItem tSMIResCoun;
		private System.Windows.Forms.DataGridViewTextBoxColumn accountIDDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn accountNameDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn accountSubNameDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn copyAndPrintTotalDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn copyTotalDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn printTotalDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn copyFullColorDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn printFullColorDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn fAXSendDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn fAXReceiveDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn scanTotalDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn scanCopyDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn scanOtherDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn copyMonoColorDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn fAXSendTimeDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn printDuplexDataGridViewTextBoxColumn;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton tSBAddDev;
		private System.Windows.Forms.ToolStripButton tSBRemDev;
		private System.Windows.Forms.ToolStripSeparator tSSep1;
		private System.Windows.Forms.ToolStripDropDownButton tSDDBExport;
		private System.Windows.Forms.ToolStripMenuItem tSMIAccInf;
		private System.Windows.Forms.ToolStripMenuItem tSMICountInf;
		private System.Windows.Forms.ToolStripMenuItem tSMIAccList;
		private System.Windows.Forms.ToolStripSeparator tSSep2;
		private System.Windows.Forms.ToolStripButton tSBHelp;
		private System.Windows.Forms.ToolStripButton tSBApplyFilter;
        private ToolStripTextBoxCtrlA tSTBFilterValue;
		private System.Windows.Forms.ToolStripComboBox tSCBFilter;
		private System.Windows.Forms.Panel panelToolbox;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.ToolStripMenuItem tSMIRemoveDevice;

		/// <summary>
		/// Formats hours, minutes and seconds with three, two and two digits, e.g. 1, 2 and 5 give
		/// 001h02m05s.
		/// </summary>
		private static string FAXTRANSMISSIONTIME_column_value_format_string =
"{0:D3}h{1:D2}m{2:D2}s";

		/// <summary>
		/// Account whose devices are listed; UpdateDisplay does nothing while it is null or empty.
		/// </summary>
		private string accountId;
		private Fenvevo.Account.Applications.AccountInfo.AddRemove.UIController uIcontroller;
		private Fenvevo.Account.Controllers.AccountController.IAccountController controller;
		/// <summary>
		/// Row filter for the DataView in UpdateDisplay; null at first, which keeps every row, and
		/// replaced by ApplyFilter.
		/// </summary>
		private String searchCriteria;
		/// <summary>
		/// Filtered copy of the account's rows plus the totals row; the binding source and the row
		/// lookups by ID read this table.
		/// </summary>
		private DataTable currentTable;
		/// <summary>
		/// Sort direction used by Sort; false until the first header click sets it.
		/// </summary>
		private bool bAscending;
		/// <summary>
		/// Status icons shared by all instances, in the order the static constructor adds them,
		/// indexed by a StatusGroup value cast to int.
		/// </summary>
		private static List<Image> imglstStatusImages = new List<Image>();

		/// <summary>
		/// Disposes the designer container, and with it the components created on it, only when
		/// disposing is true.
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
		/// Builds the controls: a read-only grid with full-row selection bound to the binding
		/// source, the toolbar with add, remove, export, help and filter items, the context menu,
		/// and the handlers wired to each of them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountDevices));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			this.panelData = new System.Windows.Forms.Panel();
			this.dataGridViewDevices = new System.Windows.Forms.DataGridView();
			this.accountDevicesBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tSMIResCoun = new System.Windows.Forms.ToolStripMenuItem();
			this.tSMIRemoveDevice = new System.Windows.Forms.ToolStripMenuItem();
			this.panelControl = new System.Windows.Forms.Panel();
			this.lblAccountsAllowed = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.tSBAddDev = new System.Windows.Forms.ToolStripButton();
			this.tSBRemDev = new System.Windows.Forms.ToolStripButton();
			this.tSSep1 = new System.Windows.Forms.ToolStripSeparator();
			this.tSDDBExport = new System.Windows.Forms.ToolStripDropDownButton();
			this.tSMIAccList = new System.Windows.Forms.ToolStripMenuItem();
			this.tSMICountInf = new System.Windows.Forms.ToolStripMenuItem();
			this.tSMIAccInf = new System.Windows.Forms.ToolStripMenuItem();
			this.tSSep2 = new System.Windows.Forms.ToolStripSeparator();
			this.tSBHelp = new System.Windows.Forms.ToolStripButton();
			this.tSBApplyFilter = new System.Windows.Forms.ToolStripButton();
			this.tSTBFilterValue = new ToolStripTextBoxCtrlA();
			this.tSCBFilter = new System.Windows.Forms.ToolStripComboBox();
			this.panelToolbox = new System.Windows.Forms.Panel();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.panelInfo = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblAccountID = new System.Windows.Forms.Label();
			this.progress = new SimpleProgress();
			this.panelData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewDevices)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.accountDevicesBindingSource)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.panelControl.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.panelToolbox.SuspendLayout();
			this.panelInfo.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelData
			// 
			resources.ApplyResources(this.panelData, "panelData");
			this.panelData.Controls.Add(this.dataGridViewDevices);
			this.panelData.Name = "panelData";
			// 
			// dataGridViewDevices
			// 
			this.dataGridViewDevices.AllowUserToAddRows = false;
			this.dataGridViewDevices.AllowUserToDeleteRows = false;
			this.dataGridViewDevices.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(2);
			this.dataGridViewDevices.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			resources.ApplyResources(this.dataGridViewDevices, "dataGridViewDevices");
			this.dataGridViewDevices.AutoGenerateColumns = false;
			this.dataGridViewDevices.BackgroundColor = System.Drawing.Color.White;
			this.dataGridViewDevices.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.Gainsboro;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewDevices.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridViewDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewDevices.DataSource = this.accountDevicesBindingSource;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewDevices.DefaultCellStyle = dataGridViewCellStyle3;
			this.dataGridViewDevices.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dataGridViewDevices.GridColor = System.Drawing.Color.LightGray;
			this.dataGridViewDevices.MinimumSize = new System.Drawing.Size(160, 20);
			this.dataGridViewDevices.Name = "dataGridViewDevices";
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewDevices.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
			this.dataGridViewDevices.RowHeadersVisible = false;
			this.dataGridViewDevices.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
			dataGridViewCellStyle5.BackColor = System.Drawing.Color.AliceBlue;
			dataGridViewCellStyle5.Padding = new System.Windows.Forms.Padding(2);
			this.dataGridViewDevices.RowsDefaultCellStyle = dataGridViewCellStyle5;
			this.dataGridViewDevices.RowTemplate.Height = 21;
			this.dataGridViewDevices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewDevices.ShowCellErrors = false;
			this.dataGridViewDevices.ShowEditingIcon = false;
			this.dataGridViewDevices.ShowRowErrors = false;
			this.dataGridViewDevices.StandardTab = true;
			this.dataGridViewDevices.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewDevices_CellMouseClick);
			this.dataGridViewDevices.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewDevices_ColumnHeaderMouseClick);
			this.dataGridViewDevices.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dataGridViewDevices_MouseClick);
			this.dataGridViewDevices.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewDevices_CellFormatting);
			this.dataGridViewDevices.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridViewDevices_DataBindingComplete);
			this.dataGridViewDevices.SelectionChanged += new System.EventHandler(this.dataGridViewDevices_SelectionChanged);
			// 
			// accountDevicesBindingSource
			// 
			this.accountDevicesBindingSource.DataMember = "Accounts";
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMIResCoun,
            this.tSMIRemoveDevice});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// tSMIResCoun
			// 
			this.tSMIResCoun.Name = "tSMIResCoun";
			resources.ApplyResources(this.tSMIResCoun, "tSMIResCoun");
			this.tSMIResCoun.Click += new System.EventHandler(this.tSMIResCoun_Click);
			// 
			// tSMIRemoveDevice
			// 
			this.tSMIRemoveDevice.Name = "tSMIRemoveDevice";
			resources.ApplyResources(this.tSMIRemoveDevice, "tSMIRemoveDevice");
			this.tSMIRemoveDevice.Click += new System.EventHandler(this.tSMIRemoveDevice_Click);
			// 
			// panelControl
			// 
			resources.ApplyResources(this.panelControl, "panelControl");
			this.panelControl.Controls.Add(this.lblAccountsAllowed);
			this.panelControl.Controls.Add(this.buttonCancel);
			this.panelControl.Name = "panelControl";
			// 
			// lblAccountsAllowed
			// 
			resources.ApplyResources(this.lblAccountsAllowed, "lblAccountsAllowed");
			this.lblAccountsAllowed.Name = "lblAccountsAllowed";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "device_status_ready.png");
			this.imageList.Images.SetKeyName(1, "device_status_warning.png");
			this.imageList.Images.SetKeyName(2, "device_status_error.png");
			this.imageList.Images.SetKeyName(3, "device_status_disconnected.png");
			this.imageList.Images.SetKeyName(4, "device_status_busy.png");
			this.imageList.Images.SetKeyName(5, "device_status_unmanaged.png");
			// 
			// toolStrip
			// 
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSBAddDev,
            this.tSBRemDev,
            this.tSSep1,
            this.tSDDBExport,
            this.tSSep2,
            this.tSBHelp,
            this.tSBApplyFilter,
            this.tSTBFilterValue,
            this.tSCBFilter});
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.toolStrip.TabStop = true;
			// 
			// tSBAddDev
			// 
			this.tSBAddDev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tSBAddDev.Image = global::Fenvevo.Account.Applications.AccountDevices.Properties.Resources.Add_Acctg_Device;
			resources.ApplyResources(this.tSBAddDev, "tSBAddDev");
			this.tSBAddDev.Name = "tSBAddDev";
			this.tSBAddDev.Click += new System.EventHandler(this.tSBAddDev_Click);
			// 
			// tSBRemDev
			// 
			this.tSBRemDev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tSBRemDev.Image = global::Fenvevo.Account.Applications.AccountDevices.Properties.Resources.Remove_Acctg_Device;
			resources.ApplyResources(this.tSBRemDev, "tSBRemDev");
			this.tSBRemDev.Name = "tSBRemDev";
			this.tSBRemDev.Click += new System.EventHandler(this.tSBRemDev_Click);
			// 
			// tSSep1
			// 
			this.tSSep1.Name = "tSSep1";
			resources.ApplyResources(this.tSSep1, "tSSep1");
			// 
			// tSDDBExport
			// 
			this.tSDDBExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tSDDBExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMIAccList,
            this.tSMICountInf,
            this.tSMIAccInf});
			this.tSDDBExport.Image = global::Fenvevo.Account.Applications.AccountDevices.Properties.Resources.Edit;
			resources.ApplyResources(this.tSDDBExport, "tSDDBExport");
			this.tSDDBExport.Name = "tSDDBExport";
			// 
			// tSMIAccList
			// 
			this.tSMIAccList.Name = "tSMIAccList";
			resources.ApplyResources(this.tSMIAccList, "tSMIAccList");
			this.tSMIAccList.Click += new System.EventHandler(this.tSMIAccList_Click);
			// 
			// tSMICountInf
			// 
			this.tSMICountInf.Name = "tSMICountInf";
			resources.ApplyResources(this.tSMICountInf, "tSMICountInf");
			this.tSMICountInf.Click += new System.EventHandler(this.tSMICountInf_Click);
			// 
			// tSMIAccInf
			// 
			this.tSMIAccInf.Name = "tSMIAccInf";
			resources.ApplyResources(this.tSMIAccInf, "tSMIAccInf");
			this.tSMIAccInf.Click += new System.EventHandler(this.tSMIAccInf_Click);
			// 
			// tSSep2
			// 
			this.tSSep2.Name = "tSSep2";
			resources.ApplyResources(this.tSSep2, "tSSep2");
			// 
			// tSBHelp
			// 
			this.tSBHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tSBHelp.Image = global::Fenvevo.Account.Applications.AccountDevices.Properties.Resources.help;
			resources.ApplyResources(this.tSBHelp, "tSBHelp");
			this.tSBHelp.Name = "tSBHelp";
			this.tSBHelp.Click += new System.EventHandler(this.tSBHelp_Click);
			// 
			// tSBApplyFilter
			// 
			this.tSBApplyFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tSBApplyFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tSBApplyFilter.Image = global::Fenvevo.Account.Applications.AccountDevices.Properties.Resources.quick_search_clear;
			resources.ApplyResources(this.tSBApplyFilter, "tSBApplyFilter");
			this.tSBApplyFilter.Name = "tSBApplyFilter";
			this.tSBApplyFilter.Click += new System.EventHandler(this.tSBApplyFilter_Click);
			// 
			// tSTBFilterValue
			// 
			this.tSTBFilterValue.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tSTBFilterValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tSTBFilterValue.Name = "tSTBFilterValue";
			resources.ApplyResources(this.tSTBFilterValue, "tSTBFilterValue");
			this.tSTBFilterValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tSBApplyFilter_KeyPress);
			this.tSTBFilterValue.TextChanged += new System.EventHandler(this.tSBApplyFilter_Changed);
			// 
			// tSCBFilter
			// 
			this.tSCBFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tSCBFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tSCBFilter.Name = "tSCBFilter";
			resources.ApplyResources(this.tSCBFilter, "tSCBFilter");
			this.tSCBFilter.SelectedIndexChanged += new System.EventHandler(this.tSCBFilter_SelectedIndexChanged);
			// 
			// panelToolbox
			// 
			resources.ApplyResources(this.panelToolbox, "panelToolbox");
			this.panelToolbox.Controls.Add(this.toolStrip);
			this.panelToolbox.Name = "panelToolbox";
			// 
			// saveFileDialog1
			// 
			resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
			// 
			// panelInfo
			// 
			resources.ApplyResources(this.panelInfo, "panelInfo");
			this.panelInfo.BackColor = System.Drawing.Color.Transparent;
			this.panelInfo.BackgroundImage = global::Fenvevo.Account.Applications.AccountDevices.Properties.Resources.Banner;
			this.panelInfo.Controls.Add(this.panel1);
			this.panelInfo.Controls.Add(this.progress);
			this.panelInfo.Name = "panelInfo";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Transparent;
			this.panel1.Controls.Add(this.lblAccountID);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// lblAccountID
			// 
			resources.ApplyResources(this.lblAccountID, "lblAccountID");
			this.lblAccountID.BackColor = System.Drawing.Color.Transparent;
			this.lblAccountID.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblAccountID.Name = "lblAccountID";
			// 
			// progress
			// 
			this.progress.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.progress, "progress");
			this.progress.Name = "progress";
			// 
			// AccountDevices
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelToolbox);
			this.Controls.Add(this.panelControl);
			this.Controls.Add(this.panelInfo);
			this.Controls.Add(this.panelData);
			this.Name = "AccountDevices";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AccountDevices_FormClosed);
			this.panelData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewDevices)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.accountDevicesBindingSource)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.panelControl.ResumeLayout(false);
			this.panelControl.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.panelToolbox.ResumeLayout(false);
			this.panelToolbox.PerformLayout();
			this.panelInfo.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		internal int SelectedDevicesCount
		{
			get { return this.dataGridViewDevices.SelectedRows.Count; }
		}

		internal int DevicesCount
		{
			// Counts the bound rows less one, leaving out the single row AddingTotalRow appends
			// when the table has data.
			get { return this.accountDevicesBindingSource.Count - 1; }
		}

		public Fenvevo.Account.Applications.AccountInfo.AddRemove.UIController UIController
		{
			get { return this.uIcontroller; }
			set { this.uIcontroller = value; }
		}

		public string AccountId
		{
			get { return this.accountId; }
			set { this.accountId = value; }
		}

		public Fenvevo.Account.Controllers.AccountController.IAccountController Controller
		{
			get { return this.controller; }
			set { this.controller = value; }
		}

		/// <summary>
		/// Loads the status images once per process; their order must match the StatusGroup values,
		/// since CellFormatting uses those values as indices and falls back to index 0.
		/// </summary>
		static AccountDevices()
		{
			imglstStatusImages.Add(Fenvevo.Account.Applications.AccountDevices.Resources.ImageResource.device_status_ready);
			imglstStatusImages.Add(Fenvevo.Account.Applications.AccountDevices.Resources.ImageResource.device_status_warning);
			imglstStatusImages.Add(Fenvevo.Account.Applications.AccountDevices.Resources.ImageResource.device_status_error);
			imglstStatusImages.Add(Fenvevo.Account.Applications.AccountDevices.Resources.ImageResource.device_status_disconnected);
			imglstStatusImages.Add(Fenvevo.Account.Applications.AccountDevices.Resources.ImageResource.device_status_busy);
			imglstStatusImages.Add(Fenvevo.Account.Applications.AccountDevices.Resources.ImageResource.device_status_unmanaged);
		}

		/// <summary>
		/// Sets up the form; DataSource is cleared so the grid stays unbound until
		/// RefreshDetailView sees the form visible. The null check comes after InitializeComponent,
		/// so a null controller throws only after the controls have been created.
		/// </summary>
		public AccountDevices(Fenvevo.Account.Applications.AccountInfo.AddRemove.UIController controller, string accountId)
		{
			InitializeComponent();
			WindowManager.SetFormIcon(this);
			Cursor.Current = Cursors.WaitCursor;

			dataGridViewDevices.AutoGenerateColumns = true;

			if (controller == null)
			{
				throw new System.ArgumentNullException("AccountDevices.AccountDevices: UIController can't be null");
			}

			// The filter items go in at fixed indices 0 to 4, the same values
			// GenerateQuickSearchCriteria switches on: all columns, display name, IP address, host
			// name and model name.
			tSCBFilter.Items.Insert(0, LocalizeManager.GetLocalized("devices_filter_all"));
			tSCBFilter.Items.Insert(1, LocalizeManager.GetLocalized("devices_filter_display_Name"));
			tSCBFilter.Items.Insert(2, LocalizeManager.GetLocalized("devices_filter_ip_address"));
			tSCBFilter.Items.Insert(3, LocalizeManager.GetLocalized("devices_filter_host_name"));
			tSCBFilter.Items.Insert(4, LocalizeManager.GetLocalized("devices_filter_model_name"));

			this.AccountId = accountId;
			this.UIController = controller;
			// Sort reads this column together with bAscending, which is still false here.
			this.SortColumn = "DISPLAY_NAME";
			this.dataGridViewDevices.DataSource = null;
			// The clear button is usable only while the filter box holds text.
			this.tSBApplyFilter.Enabled = this.tSTBFilterValue.Text.Length > 0;
			// Moving from no selection to index 0 raises SelectedIndexChanged, so ApplyFilter and
			// UpdateDisplay already run here and fill the binding source; the grid stays unbound
			// because the form is not yet visible.
			this.tSCBFilter.SelectedIndex = 0;

			progress.Canceled += new EventHandler(progress_Canceled);
			// The first grid binding happens in this call, because RefreshDetailView binds only
			// once the form is visible.
			this.Shown += delegate { UpdateDisplay(); };

			this.HelpRequested += new HelpEventHandler(this.tSBHelp_Click);

			// Each of these events re-runs UpdateDisplay through OnAccountDevicesDataChagned; the
			// same six are removed in AccountDevices_FormClosed, so one added here must be removed
			// there too.
			IEventManager manager = EventManagerFactory.GetEventManager();
			manager.AddHandler("EVENT_ACCOUNTING_DATA_ALL_OPERATIONS", new GlobalEventHandler(OnAccountDevicesDataChagned));
			manager.AddHandler("EVENT_DEVICE_INFO_DATA_UPDATE_DEVICE", new GlobalEventHandler(OnAccountDevicesDataChagned));
			manager.AddHandler("EVENT_DEVICE_MANAGE", new GlobalEventHandler(OnAccountDevicesDataChagned));
			manager.AddHandler("EVENT_ACCOUNTING_SETTINGS_DATA_NEW_ACCOUNT", new GlobalEventHandler(OnAccountDevicesDataChagned));
			manager.AddHandler("EVENT_ACCOUNTING_SETTINGS_DATA_DELETE_ACCOUNT", new GlobalEventHandler(OnAccountDevicesDataChagned));
			manager.AddHandler("EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_ACCOUNT", new GlobalEventHandler(OnAccountDevicesDataChagned));

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Receives global events, possibly off the UI thread, and refreshes the grid through
		/// Invoke, which runs UpdateDisplay on the form's thread and waits for it. Device updates
		/// are filtered first: one is dropped when it carries no device, its device is not in
		/// CurrentTable, or it changes none of the listed properties that the grid shows or sorts
		/// on. Any exception is logged at debug level and swallowed.
		/// </summary>
		private void OnAccountDevicesDataChagned(object sender, GlobalEventArgs e)
		{
			try
			{
				if (logger.IsDebugEnabled) logger.Debug("AccountDevices.OnAccountDevicesDataChagned() " + e.EventType);

				// Events can still arrive after the form is disposed; they are skipped then.
				if (!this.IsDisposed)
				{
					if (e.EventType == "EVENT_DEVICE_INFO_DATA_UPDATE_DEVICE")
					{
						Hashtable eventData = (Hashtable)e.GetProperties();
						// The new device state is expected under DeviceInfoDataNewValue; a missing
						// key or another type yields null and ends the handler.
						ObjectEntry updatedDevice = eventData.ContainsKey("DeviceInfoDataNewValue") ? (eventData["DeviceInfoDataNewValue"] as ObjectEntry) : null;

						if (updatedDevice == null || GetCompleteDataRow(updatedDevice.ID) == null) return;

						// A null property list is treated as nothing relevant having changed.
						if (updatedDevice.Properties == null || (
							   !updatedDevice.Properties.Contains("SCANNED_PAGE_TOTAL") &&
							   !updatedDevice.Properties.Contains("PRINTED_PAGE_TOTAL") &&
							   !updatedDevice.Properties.Contains("COLOR_MONO") &&
							   !updatedDevice.Properties.Contains("DEVICE_STATUS") &&
							   !updatedDevice.Properties.Contains("DISPLAY_NAME") &&
							   !updatedDevice.Properties.Contains("IP_ADDRESS") &&
							   !updatedDevice.Properties.Contains("IP_ADDRESS_FOR_SORTING") &&
							   !updatedDevice.Properties.Contains("HOST_NAME") &&
							   !updatedDevice.Properties.Contains("MODEL_NAME") &&
							   !updatedDevice.Properties.Contains("BASE_MODEL_NAME")))
						{
							logger.InfoFormat("AccountInfo.OnAccountInfoDataChagned(): Skipping updating device {0}.", updatedDevice.ID);
							return;
						}
					}

					GlobalEventHandler eventHandler = new GlobalEventHandler(this.UpdateDisplay);
					this.Invoke(eventHandler, new object[] { sender, e });
				}
			}
			catch (Exception ex)
			{
				logger.Debug("AccountInfo.OnAccountInfoDataChagned()", ex);
			}
		}

		private void UpdateDisplay(object sender, GlobalEventArgs e)
		{
			UpdateDisplay();
		}

		/// <summary>
		/// Rebuilds CurrentTable from scratch on every call, so the totals row and SORT_TOTAL_ROW
		/// column are recreated each time rather than patched. Order matters: the sort column must
		/// exist before the totals row sets it to 1, the table must be bound before Sort sets the
		/// binding source's Sort string, and UpdateControls reads the rows the binding produced.
		/// </summary>
		private void UpdateDisplay()
		{
			if (string.IsNullOrEmpty(AccountId)) return;

			this.lblAccountID.Text = string.Format("{0}", AccountId);
			DataTable dataTable = AccountInfoMemoryDB.GetDataByAccountID(AccountId);
			// searchCriteria is a DataColumn expression built by GenerateQuickSearchCriteria; an
			// empty or null filter keeps every current row.
			DataView dataView = new DataView(dataTable, searchCriteria, null, DataViewRowState.CurrentRows);
			// ToTable copies the filtered rows, so the edits made to build the totals row leave
			// the memory database's table untouched.
			this.CurrentTable = dataView.ToTable(dataTable.TableName);
			AddingSortingColumn(CurrentTable);
			// An empty result gets no totals row, so an account without matching devices shows an
			// empty grid.
			if (this.CurrentTable.Rows.Count > 0)
				AddingTotalRow(CurrentTable);

			this.accountDevicesBindingSource.DataSource = this.CurrentTable;

			Sort();

			RefreshDetailView();

			UpdateControls();
		}

		/// <summary>
		/// Adds the integer column that keeps the totals row first in every sort: existing rows
		/// receive the default 0, and AddingTotalRow sets 1 on its own row. Sort orders on it
		/// descending before the chosen column. Adding it twice to one table would fail on the
		/// duplicate name; UpdateDisplay always passes a fresh copy.
		/// </summary>
		private void AddingSortingColumn(DataTable table)
		{
			if (table == null) return;

			DataColumn column = new DataColumn("SORT_TOTAL_ROW");
			column.DataType = typeof(int);
			column.AllowDBNull = true;
			column.ColumnName = "SORT_TOTAL_ROW";
			column.DefaultValue = 0;
			table.Columns.Add(column);
		}

		/// <summary>
		/// Appends one row aggregating the device rows: DISPLAY_NAME gets the marker text Total,
		/// SORT_TOTAL_ROW gets 1, ACCOUNT_STATUS_INT takes the maximum and every other decimal
		/// column takes the sum. Columns of other types stay empty, or get an empty string when
		/// they refuse nulls. The row is added last, so Compute never counts it; for two devices
		/// holding 10 and 5 in a decimal column, the totals cell holds 15.
		/// </summary>
		private void AddingTotalRow(DataTable table)
		{
			if (table == null) return ;

			DataRow row = table.NewRow();
			string strExpr = null;
			DataColumn dc = null;
			for (int i = 0; i < table.Columns.Count; i++)
			{
				dc = table.Columns[i];

				if (dc.ColumnName == "SORT_TOTAL_ROW")
				{
					row[dc.ColumnName] = 1;
					continue;
				}

				// Fills columns that refuse DBNull so that Rows.Add accepts the row.
				if (!dc.AllowDBNull)
					row[dc.ColumnName] = string.Empty;

				// CellFormatting, SelectionChanged and the device lists all recognise the totals
				// row by this exact text, so it stays unlocalized in the data;
				// GetFormatedDataString localizes it only for display.
				if (dc.ColumnName == "DISPLAY_NAME")
				{
					row[dc.ColumnName] = "Total";
					continue;
				}

				if (dc.DataType.Equals(typeof(decimal)))
				{
					// Before summing SCAN_FAX, rows of devices without fax support have that cell
					// set to DBNull: support is read per device from DeviceInfoMemoryDB and counts
					// only when it is non-null and not no in any letter case. Sum skips the nulls,
					// and those device cells then display empty.
					if (dc.ColumnName == "SCAN_FAX")
					{
						object objSupportFax = null;
						foreach (DataRow dr in table.Rows)
						{
							objSupportFax = DeviceInfoMemoryDB.GetPropertyByColumnName(Convert.ToString(dr["DEVICE_ID"]), "SUPPORT_FAX");
							if (!(objSupportFax != null && !objSupportFax.ToString().ToLower().Equals("no")))
								dr[dc] = DBNull.Value;
						}
					}

					if (dc.ColumnName == "ACCOUNT_STATUS_INT")
						strExpr = string.Format("Max({0})", dc.ColumnName);
					else
						strExpr = string.Format("Sum({0})", dc.ColumnName);

					// An empty filter string makes Compute aggregate over every row already in the
					// table.
					row[dc.ColumnName] = table.Compute(strExpr, string.Empty);
				}
			}

			table.Rows.Add(row);
		}

		private void ResetListViewColumn()
		{
			Cursor.Current = Cursors.WaitCursor;
			this.dataGridViewDevices.SuspendLayout();

			// Hide the internal object ID column
			if (dataGridViewDevices.Columns.Count > 0)
			{
				dataGridViewDevices.Columns[0].Frozen = true;
				dataGridViewDevices.Columns[0].Visible = false;
				dataGridViewDevices.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
			}

			// The icon column is added only once and only when the data carries DEVICE_STATUS,
			// which it is bound to; CellFormatting replaces its value with an image.
			if (!dataGridViewDevices.Columns.Contains("DEVICE_STATUS_ICON") &&
				dataGridViewDevices.Columns.Contains("DEVICE_STATUS"))
			{
				DataGridViewImageColumn iconCol = new DataGridViewImageColumn();
				iconCol.DisplayIndex = 1;
				iconCol.Name = "DEVICE_STATUS_ICON";
				iconCol.HeaderText = "";
				iconCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
				iconCol.Frozen = true;
				iconCol.SortMode = DataGridViewColumnSortMode.NotSortable;
				iconCol.DataPropertyName = "DEVICE_STATUS";
				iconCol.ReadOnly = true;
				iconCol.Resizable = DataGridViewTriState.False;
				iconCol.Width = 24;
				iconCol.DefaultCellStyle.Padding = new Padding(10, 0, 0, 0);
				iconCol.DefaultCellStyle.Alignment  = DataGridViewContentAlignment.MiddleCenter;
				if (dataGridViewDevices.Columns.Count > 0)
					dataGridViewDevices.Columns.Insert(1, iconCol);
			}

			// Starts at 1 to leave the hidden first column as it is.
			for (int i = 1; i < dataGridViewDevices.Columns.Count; i++)
			{
				DataGridViewColumn col = dataGridViewDevices.Columns[i];

				if (col.Name.Equals("DEVICE_STATUS_ICON")) continue;

				// Headers are looked up in the shared resources by the lower-case column name,
				// lower-cased under a fixed en-US culture so the key does not depend on the user's
				// locale; when no text is found the column name stays.
				if (firstReset)
				{
					string strID = Fenvevo.Account.Applications.AccountInfo.AccountInfo.Instance.CommonResources.GetString(col.HeaderText.ToLower(new CultureInfo("en-US", false)));
					if (!string.IsNullOrEmpty(strID))
						col.HeaderText = strID;
				}

				col.MinimumWidth = 100;
				col.SortMode = DataGridViewColumnSortMode.Programmatic;

				string strName = col.Name;
				// Columns named here are hidden and cannot be resized; all other columns keep the
				// visibility the grid gave them.
				if (!(strName.Equals("DEVICE_ID") ||
					  strName.Equals("MANAGE") ||
					  strName.Equals("DEVICE_STATUS") ||
					  strName.Equals("IP_ADDRESS") ||
					  strName.Equals("BASE_MODEL_NAME") ||
					  strName.Equals("DUPLEX_1_SIDED") ||
					  strName.Equals("DUPLEX_2_SIDED") ||
					  strName.Equals("COMBINE_NONE") ||
					  strName.Equals("COMBINE_2_IN_1") ||
					  strName.Equals("COMBINE_4_IN_1") ||
					  strName.Equals("PS_1") ||
					  strName.Equals("PS_2") ||
					  strName.Equals("PS_3") ||
					  strName.Equals("PS_4") ||
					  strName.Equals("PS_5") ||
					  strName.Equals("PS_OTHER") ||
					  strName.Equals("SORT_TOTAL_ROW")))
				{
				}
				else
				{
					col.Visible = false;
					col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
					col.Resizable = DataGridViewTriState.False;
				}
			}

			// Shows an initial ascending arrow on the display name column; Sort sets the arrow
			// again from bAscending.
			if (firstReset && dataGridViewDevices.Columns.Contains("DISPLAY_NAME"))
				dataGridViewDevices.Columns["DISPLAY_NAME"].HeaderCell.SortGlyphDirection = SortOrder.Ascending;

			firstReset = false;
			this.dataGridViewDevices.ResumeLayout(false);
			Cursor.Current = Cursors.Default;
		}

		private void progress_Canceled(object sender, EventArgs e)
		{
		}

		private void tSBHelp_Click(object sender, System.EventArgs e)
		{
			Help();
		}

		/// <summary>
		/// Sets the binding source's Sort string so the totals row comes first and the device rows
		/// follow in SortColumn order, e.g. SORT_TOTAL_ROW DESC, DISPLAY_NAME ASC, and sets that
		/// column's header arrow. An empty SortColumn leaves the order unchanged. Errors, such as a
		/// name the table lacks, are logged at debug level and ignored.
		/// </summary>
		internal void Sort()
		{
			try
			{
				if (!string.IsNullOrEmpty(SortColumn))
				{
					// Anything after the last space is cut off, so a value such as MODEL_NAME DESC
					// becomes MODEL_NAME; a space at index 0 is not treated as a separator.
					int tmp = this.SortColumn.LastIndexOf(' ');
					if (tmp > 0)
						this.SortColumn = this.SortColumn.Substring(0, tmp);
					// The grid may have no column under that name; then only the data order
					// changes and no arrow is drawn.
					DataGridViewColumn column = this.dataGridViewDevices.Columns[this.SortColumn];

					if (this.bAscending)
					{
						this.accountDevicesBindingSource.Sort = "SORT_TOTAL_ROW DESC, " + this.SortColumn + " ASC";
						if (column != null)
							column.HeaderCell.SortGlyphDirection = SortOrder.Ascending;
					}
					else
					{
						this.accountDevicesBindingSource.Sort = "SORT_TOTAL_ROW DESC, " + this.SortColumn + " DESC";
						if (column != null)
							column.HeaderCell.SortGlyphDirection = SortOrder.Descending;
					}
				}
			}
			catch (Exception e)
			{
				if (logger.IsDebugEnabled) logger.Debug("AccountDevices.Sort(" + SortColumn + "," + this.bAscending + ")", e);
			}
		}

		/// <summary>
		/// Formats each cell for display without changing the data. Cells of the totals row get the
		/// total back color; the status icon cell shows an image chosen by whether the device is
		/// managed; other cells show empty text for DBNull and otherwise the text from
		/// GetFormatedDataString when that is not empty. Any error leaves the cell's default
		/// formatting and is logged at debug level.
		/// </summary>
		private void dataGridViewDevices_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
		{
			try
			{
				string sColumnId = this.dataGridViewDevices.Columns[e.ColumnIndex].Name;
				// Column 0 is the hidden first column and is left unformatted.
				if (e.ColumnIndex <= 0) return;

				// The row's device ID drives the status lookup and the formatting of derived
				// columns below.
				string sDeviceID = this.dataGridViewDevices.Rows[e.RowIndex].Cells["DEVICE_ID"].Value.ToString();
				if (this.dataGridViewDevices.Rows[e.RowIndex].Cells["DISPLAY_NAME"].Value.ToString() == "Total")
					e.CellStyle.BackColor = AccountInfo.TotalRowBackColor;

				if ((this.dataGridViewDevices.Columns[e.ColumnIndex] is DataGridViewImageColumn)
					&& sColumnId.Equals("DEVICE_STATUS_ICON"))
				{
					if (e.Value is System.DBNull)
					{
						e.CellStyle.NullValue = e.Value = null;	// Mono converts a DBNull to the column's Image type and throws
						logger.Error("AccountDevices dataGridViewDevices_CellFormatting() DeviceInfoDBConstant.DEV_STATUS is null in dataset");
					}
					else
					{
						try
						{
							// The icon shows only managed or unmanaged; the stored DEVICE_STATUS
							// is used just to detect a null value. The status text is mapped to a
							// StatusGroup whose int value indexes imglstStatusImages, and any
							// failure shows the first image.
							String sDevStatus = AccountInfoMemoryDB.IsDeviceManaged(sDeviceID) ? "Ready" : "Unmanage";
							Fenvevo.Account.Applications.AccountInfo.StatusGroup statusGrp = AccountInfo.GetStatusGroup(sDevStatus);
							e.Value = imglstStatusImages[(int)statusGrp];
						}
						catch (System.Exception ee)
						{
							e.Value = imglstStatusImages[0];
							logger.Error("AccountDevices dataGridViewDevices_CellFormatting()", ee);
						}
					}
				}
				else
				{
					if (e.Value is DBNull)
					{
						e.Value = string.Empty;
					}
					else
					{
						// Only a non-empty formatted result replaces the value, so a lookup that
						// yields nothing keeps the raw text.
						string sFormatedValue = GetFormatedDataString(sColumnId, sDeviceID, e.Value.ToString());
						if (sFormatedValue != null && sFormatedValue.Length > 0)
							e.Value = sFormatedValue;
					}
				}
			}
			catch (Exception ex)
			{
				if (logger.IsDebugEnabled) logger.Debug("AccountDevices dataGridViewDevices_CellFormatting()", ex);
			}
		}

		/// <summary>
		/// Turns a stored cell value into display text. IP_ADDRESS_FOR_SORTING shows the row's
		/// IP_ADDRESS; FAX_TRANSMISSION_TIME turns whole seconds into hours, minutes and seconds,
		/// or looks up a resource string when the value is not a number; the totals marker in
		/// DISPLAY_NAME is localized. Empty input gives an empty string, and any other input, or an
		/// exception, returns the value unchanged.
		/// </summary>
		internal string GetFormatedDataString(string sColumnId, string sDeviceId,
		   string sValue)
		{
			try
			{
				if (!string.IsNullOrEmpty(sValue))
				{
					if (sColumnId.Equals("IP_ADDRESS_FOR_SORTING"))
						return GetPropertyById(sDeviceId, "IP_ADDRESS");

					if (sColumnId.Equals("FAX_TRANSMISSION_TIME"))
					{
						long lTime = 0;
						// Hours come from TotalHours, so they keep counting past a day: 3725
						// seconds give 001h02m05s and 90000 seconds give 025h00m00s.
						if (long.TryParse(sValue, out lTime))
						{
							TimeSpan timeSpan = TimeSpan.FromSeconds(lTime);
							return string.Format(
							  FAXTRANSMISSIONTIME_column_value_format_string,
							  (long)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
						}
						else
						{
							// Non-numeric text becomes a resource key by lower-casing it and
							// replacing spaces with underscores, e.g. Not Supported becomes
							// not_supported; with no resource found the raw value is returned.
							string sStatus = Fenvevo.Account.Applications.AccountInfo.AccountInfo.Instance.CommonResources.GetString(sValue.ToLower().Replace(' ', '_'));
							if (sStatus != null && sStatus.Length > 0)
								return sStatus;
						}
					}
					else if (sColumnId.Equals("DISPLAY_NAME"))
					{
						if (sValue == "Total")
							return LocalizeManager.GetLocalized(sValue);
					}
				}
				else
					return string.Empty;
			}
			catch (Exception ex)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("AccountDevices.GetFormatedDataString sColumnId = " + sColumnId + "sValue" + sValue);
					logger.Debug("AccountDevices.GetFormatedDataString Exception catch", ex);
				}
			}
			return sValue;
		}

		/// <summary>
		/// Finds a device's row in CurrentTable by DEVICE_ID, doubling single quotes so the ID
		/// stays one string literal: a'b becomes DEVICE_ID='a''b'. Returns the first match, or null
		/// when there is no table, no match or the select fails. Because it searches CurrentTable,
		/// devices hidden by the filter are not found.
		/// </summary>
		internal DataRow GetCompleteDataRow(string sID)
		{
			string sExpr;
			DataRow[] rows;

			try
			{
				if (CurrentTable != null)
				{
					sExpr = "DEVICE_ID" + "='" + (sID == null ? null : sID.Replace("'", "''")) + "'";
					rows = CurrentTable.Select(sExpr);
					if (rows.Length < 1 || rows[0] == null)
						return null;

					return rows[0];
				}
			}
			catch (System.Exception e)
			{
				if (logger.IsDebugEnabled) logger.Debug("AccountDevices.GetDeviceCompleteDataRow(" + sID + ")", e);
			}

			return null;
		}

		/// <summary>
		/// Reads one column of a device's row as text; an unknown device or column gives null,
		/// while a DBNull cell comes back as an empty string.
		/// </summary>
		internal string GetPropertyById(string sID, string sPropName)
		{
			try
			{
				DataRow dr = GetCompleteDataRow(sID);
				if (dr != null)
				{
					object value = dr[sPropName];
					return value != null ? value.ToString() : null;
				}
			}
			catch (Exception ex)
			{
				if (logger.IsDebugEnabled) logger.Debug("AccountDevices.GetPropertyById(" + sID + ", " + sPropName + " )", ex);
			}
			return null;
		}

		/// <summary>
		/// Lists the device IDs of all grid rows in display order, leaving out the totals row and
		/// rows without an ID. Each grid index is mapped through the binding source's list, which
		/// follows the current sort, so grid rows and data rows line up. A row that cannot be read
		/// is logged and skipped.
		/// </summary>
		public List<string> AllDevices
		{
			get
			{
				List<string> lstID = new List<string>();
				string sDevID;
				string sDispName;

				foreach (DataGridViewRow row in this.dataGridViewDevices.Rows)
				{
					try
					{
						DataRow dr = GetCompleteDataRowByIndex(row.Index);
						sDevID = dr["DEVICE_ID"] == System.DBNull.Value ? null : (string)dr["DEVICE_ID"];
						sDispName = dr["DISPLAY_NAME"] == System.DBNull.Value ? null : (string)dr["DISPLAY_NAME"];

						if (sDevID != null && sDispName != "Total")
						{
							lstID.Add(sDevID);
						}
					}
					catch (System.Exception e)
					{
						if (logger.IsDebugEnabled) logger.Debug("DeviceAccounts.AllAccounts() " + e.Message);
					}
				}

				return lstID;
			}
		}

		/// <summary>
		/// Works like AllDevices but over the selected grid rows only, in the order of the grid's
		/// SelectedRows collection.
		/// </summary>
		private List<string> SelectedDevices
		{
			get
			{
				List<string> lstID = new List<string>();
				string sDevID;
				string sDispName;

				foreach (DataGridViewRow row in this.dataGridViewDevices.SelectedRows)
				{
					try
					{
						DataRow dr = GetCompleteDataRowByIndex(row.Index);
						sDevID = dr["DEVICE_ID"] == System.DBNull.Value ? null : (string)dr["DEVICE_ID"];
						sDispName = dr["DISPLAY_NAME"] == System.DBNull.Value ? null : (string)dr["DISPLAY_NAME"];

						if (sDevID != null && sDispName != "Total")
							lstID.Add(sDevID);
					}
					catch (System.Exception e)
					{
						if (logger.IsDebugEnabled) logger.Debug("DeviceAccounts.SelectedIds() " + e.Message);
					}
				}

				return lstID;
			}
		}

		/// <summary>
		/// Set by UpdateDisplay on each refresh; null until the first one.
		/// </summary>
		public DataTable CurrentTable
		{
			get { return this.currentTable; }
			set { this.currentTable = value; }
		}

		/// <summary>
		/// Maps a grid row index to its DataRow through the binding source's list, which holds
		/// DataRowViews in the current sort and filter order. An out-of-range index is logged and
		/// gives null, and the callers' catch blocks absorb the error that follows.
		/// </summary>
		internal DataRow GetCompleteDataRowByIndex(int nIdx)
		{
			if ((nIdx < 0) || (nIdx >= this.accountDevicesBindingSource.List.Count))
			{
				if (logger.IsDebugEnabled) logger.Debug("DeviceAccounts.GetDeviceCompleteDataRowByIndex(" + nIdx + ") index out of range. deviceAccountsBS.List.Count = " + this.accountDevicesBindingSource.List.Count);
				return null;
			}

			return ((DataRowView)this.accountDevicesBindingSource.List[nIdx]).Row;
		}

		private void RefreshDetailView()
		{
			// The grid is bound only once, on the first refresh; the constructor clears the
			// DataSource to make this happen. Later refreshes swap the binding source's table, and
			// ResetListViewColumn therefore runs only at the first bind.
			// Bound once shown: Mono regenerates a grid's columns, dropping their set-up, when its handle is created.
			if (this.dataGridViewDevices.DataSource == null && this.Visible)
			{
				//Reset selection to avoid invalid selected row indexes from messing sync with data source
				this.dataGridViewDevices.ClearSelection();
				this.dataGridViewDevices.DataSource = this.accountDevicesBindingSource;
				if (this.CurrentTable.Columns != null && this.CurrentTable.Columns.Count > 0)
				{
					ResetListViewColumn();
				}
			}

			// Runs on every refresh, whether or not the grid was bound this time.
			this.dataGridViewDevices.Dock = DockStyle.Fill;
			this.dataGridViewDevices.Show();
		}

		/// <summary>
		/// Each rebind rebuilds the view, so the current sort string and header arrow are applied
		/// again.
		/// </summary>
		private void dataGridViewDevices_DataBindingComplete(object sender, System.Windows.Forms.DataGridViewBindingCompleteEventArgs e)
		{
			Sort();
		}

		/// <summary>
		/// True when any selected row is the totals row, recognised by the Total text in
		/// DISPLAY_NAME.
		/// </summary>
		private bool IsTotalRowSelected
		{
			get
			{
				foreach (DataGridViewRow row in this.dataGridViewDevices.SelectedRows)
				{
					try
					{
						DataRow dr = GetCompleteDataRowByIndex(row.Index);
						string sDispName = dr["DISPLAY_NAME"] == System.DBNull.Value ? null : (string)dr["DISPLAY_NAME"];

						if (sDispName != null && sDispName == "Total")
							return true;
					}
					catch (System.Exception e)
					{
						logger.Debug("CounterSummary.IsTotalRowSelect " + e.Message);
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Keeps the totals row out of the selection so actions receive only real devices. As the
		/// totals row sorts first it normally sits at index 0; deselecting it also moves the
		/// binding source's current position one row down, to index 1. The toolbar and counts are
		/// refreshed afterwards.
		/// </summary>
		private void dataGridViewDevices_SelectionChanged(object sender, System.EventArgs e)
		{
			if (IsTotalRowSelected)
			{
				foreach (DataGridViewRow row in this.dataGridViewDevices.SelectedRows)
				{
					DataRow dr = GetCompleteDataRowByIndex(row.Index);
					if (dr != null && Convert.ToString(dr["DISPLAY_NAME"]) == "Total")
					{
						accountDevicesBindingSource.Position = row.Index + 1;
						row.Selected = false;
					}
				}
			}

			UpdateControls();
		}

		private void Help()
		{
			// Opens a fixed topic of the help file whose path the workbench form supplies; F1 on
			// the form also reaches here through HelpRequested.
			System.Windows.Forms.Help.ShowHelp(this, WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic, "66614.html");
		}

		/// <summary>
		/// True for the account ID other in any letter case; adding and removing devices is
		/// disabled for it.
		/// </summary>
		private bool IsOtherAccount
		{
			get
			{
				bool bReturn = false;

				if (AccountId != null)
					bReturn = AccountId.ToLower().Equals("other");

				return bReturn;
			}
		}

		/// <summary>
		/// Last header clicked, compared by the header click handler to decide whether to flip the
		/// direction.
		/// </summary>
		public string PrevColumn
		{
			get { return this.sPrevColumn; }
			set { this.sPrevColumn = value; }
		}

		public string SortColumn
		{
			get { return this.sSortColumn; }
			set { this.sSortColumn = value; }
		}

		/// <summary>
		/// Enables actions from the current selection: adding needs an account other than other,
		/// removing needs a selection as well, and export and counter reset need only a selection.
		/// The label shows selected and total device counts with the UI culture's group separators,
		/// e.g. 1234 becomes 1,234 in English. The filter controls stay enabled while the box has
		/// text even when no device matches, so the filter can still be cleared.
		/// </summary>
		private void UpdateControls()
		{
			this.tSBAddDev.Enabled = !IsOtherAccount;
			this.tSBRemDev.Enabled = this.tSMIRemoveDevice.Enabled = SelectedDevices.Count > 0 && !IsOtherAccount;
			this.tSDDBExport.Enabled = this.tSMIResCoun.Enabled = SelectedDevices.Count > 0;
			this.lblAccountsAllowed.Text = string.Format(LocalizeManager.GetLocalized("devices_allowed"),
																				 SelectedDevices.Count.ToString("N0", Thread.CurrentThread.CurrentUICulture),
																				 AllDevices.Count.ToString("N0", Thread.CurrentThread.CurrentUICulture));
			this.tSCBFilter.Enabled = this.tSTBFilterValue.Enabled = !string.IsNullOrEmpty(this.tSTBFilterValue.Text) || AllDevices.Count > 0;

		}

		/// <summary>
		/// Clearing the text raises TextChanged, which reapplies the now empty filter.
		/// </summary>
		private void tSBApplyFilter_Click(object sender, System.EventArgs e)
		{
			this.tSTBFilterValue.Text = string.Empty;
		}

		/// <summary>
		/// Exports the selected devices' data for this account to the chosen file with the
		/// ExportMergedAccountingData type; errors are logged, not shown.
		/// </summary>
		private void tSMIAccInf_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					Export.ExportAccountingInformationWithProgressBar(this.SelectedDevices, accountId, true, this.saveFileDialog1.FileName, Export.AccountingDataExportType.ExportMergedAccountingData);
				}
			}
			catch (Exception ex)
			{
				logger.Error("AccountDevices.tSMIAccInf_Click", ex);
			}
		}

		/// <summary>
		/// Like tSMIAccInf_Click but with the ExportAllAccoutningDatas type.
		/// </summary>
		private void tSMICountInf_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					Export.ExportAccountingInformationWithProgressBar(this.SelectedDevices, accountId, true, this.saveFileDialog1.FileName, Export.AccountingDataExportType.ExportAllAccoutningDatas);
				}
			}
			catch (Exception ex)
			{
				logger.Error("AccountDevices.tSMICountInf_Click", ex);
			}
		}

		/// <summary>
		/// Exports this account's ID and name as a CSV list. The dialog filter is switched to the
		/// CSV filter and restored afterwards, also after an error, since the catch does not
		/// rethrow. The account name is read through the first selected device, so a selection is
		/// needed; with none, indexing the empty list throws and the error is only logged.
		/// </summary>
		private void tSMIAccList_Click(object sender, EventArgs e)
		{
			String oldFilter = this.saveFileDialog1.Filter;
			try
			{
				this.saveFileDialog1.Filter = Export.GetCsvFilter();
				if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					List<String> DeviceIdList = SelectedDevices;
					Dictionary<String, String> selection = new Dictionary<String, String>();
					String accountName = AccountInfoMemoryDB.GetAccountObject(DeviceIdList[0], AccountId).AccountName;
					selection.Add(AccountId, accountName);
					Export.ExportAccountIDListInKXDriverFormatWithProgressBar(selection, this.saveFileDialog1.FileName);
				}
			}
			catch (Exception ex)
			{
				logger.Error("AccountDevices.tSMIAccList_Click", ex);
			}
			this.saveFileDialog1.Filter = oldFilter;
		}

		/// <summary>
		/// Opens the add-devices dialog for the first entry in UIController.AccountContentL and, on
		/// OK, hands the chosen devices to the controller and runs the add operation. The name and
		/// subname checks decide the isSupportSF flag passed to the dialog. Nothing happens when
		/// the controller holds no account, and the dialog is closed in both outcomes.
		/// </summary>
		private void tSBAddDev_Click(object sender, EventArgs e)
		{
			try
			{
				Fenvevo.Account.Applications.AccountInfo.AddRemove.AccountContent account = null;
				foreach (Fenvevo.Account.Applications.AccountInfo.AddRemove.AccountContent ac in this.UIController.AccountContentL)
				{
					account = ac;
					break;
				}

				if (account == null) return;
				SubnameCheker subnamechecker = new SubnameCheker();
				B1Cheker b1checker = new B1Cheker(32, true, null);

				bool isSupportSF = b1checker.CheckValue(account.AccountName)
					&& subnamechecker.CheckValue(account.AccountSubName);

				logger.Debug("AccountDevices.tSBAddDev_Click account.AccountId = " + account.AccountId);
				logger.Debug("AccountDevices.tSBAddDev_Click account.AccountName = " + account.AccountName);
				logger.Debug("AccountDevices.tSBAddDev_Click account.AccountSubName = " + account.AccountSubName);
				logger.Debug("AccountDevices.tSBAddDev_Click isSupportSF = " + isSupportSF);
				logger.Debug("AccountDevices.tSBAddDev_Click System.Text.Encoding.Default = " + System.Text.Encoding.Default.CodePage);

				Fenvevo.Account.Applications.AccountInfo.AddRemove.AddDevices adDlg = new Fenvevo.Account.Applications.AccountInfo.AddRemove.AddDevices(accountId, account.AccountName, account.AccountSubName, isSupportSF);
				// Display the Add Devices Dialog

				if (adDlg.ShowDialog() == DialogResult.OK)
				{
					UIController.DeviceContentL = adDlg.DeviceContentL;
					UIController.DoOperation(Fenvevo.Account.Applications.AccountInfo.AddRemove.UIController.AccountOperations.AccountDevicesAdd);
				}

				adDlg.Close();

			}
			catch (Exception ex)
			{
				if (logger.IsErrorEnabled) logger.Error("AccountDevices.tSBAddRem_Click", ex);
			}
		}

		private void tSBRemDev_Click(object sender, EventArgs e)
		{
			// Right-to-left cultures get the same confirmation with right alignment and RTL
			// reading order; anything but Yes cancels.
			if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
			{
				if (MessageBox.Show(this, LocalizeManager.GetLocalized("devices_sure_to_remove"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) != DialogResult.Yes) return;
				RemoveSelectedDevices();
			}
			else
			{
				if (MessageBox.Show(this, LocalizeManager.GetLocalized("devices_sure_to_remove"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
				RemoveSelectedDevices();
			}
		}

		/// <summary>
		/// Builds a DeviceContent for each selected device from its CurrentTable row and hands the
		/// list to the controller's remove operation. The address comes from IP_ADDRESS_FOR_SORTING
		/// rather than IP_ADDRESS. A device whose row cannot be read is logged and left out, and
		/// the operation runs even when the list ends up empty.
		/// </summary>
		private void RemoveSelectedDevices()
		{
			try
			{
				List<DeviceContent> devices = new List<DeviceContent>();
				DeviceContent device;
				foreach (string sDeviceID in this.SelectedDevices)
				{
					try
					{
						if (string.IsNullOrEmpty(sDeviceID)) continue;

						DataRow dr = GetCompleteDataRow(sDeviceID);
						string sDeviceName = dr["DISPLAY_NAME"] == System.DBNull.Value ? null : (string)dr["DISPLAY_NAME"];
						string sIpAddress = dr["IP_ADDRESS_FOR_SORTING"] == System.DBNull.Value ? null : (string)dr["IP_ADDRESS_FOR_SORTING"];
						string sHostName = dr["HOST_NAME"] == System.DBNull.Value ? null : (string)dr["HOST_NAME"];

						device = new DeviceContent(false, sDeviceID, sDeviceName, sIpAddress, sHostName);
						devices.Add(device);
					}
					catch (System.Exception e)
					{
						if (logger.IsDebugEnabled) logger.Debug("AccountDevices.RemoveSelectedDevices() " + e.Message);
					}
				}

				UIController.DeviceContentL = devices;
				UIController.DoOperation(Fenvevo.Account.Applications.AccountInfo.AddRemove.UIController.AccountOperations.AccountDevicesRemove);
			}
			catch (Exception ee)
			{
				logger.Error("DeviceAccounts.RemoveSelectedAccounts", ee);
			}
		}

		/// <summary>
		/// After confirmation, resets the counters of the selected devices for this account. A new
		/// UIController is built for this one call, with a single account entry and one entry per
		/// device whose name, host and address come from the shared AccountInfo instance; the
		/// form's own UIController is not used.
		/// </summary>
		private void tSMIResCoun_Click(object sender, EventArgs e)
		{
			if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
			{
				if (MessageBox.Show(this, LocalizeManager.GetLocalized("mes_reset_selected_account_devices_counters"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) != DialogResult.Yes) return;
			}
			else
				if (MessageBox.Show(this, LocalizeManager.GetLocalized("mes_reset_selected_account_devices_counters"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

			try
			{
				string DeviceName = null;
				string HostName = null;
				string IpAddress = null;
				List<AccountContent> accountContentL = new List<AccountContent>();
				AccountContent ac = new AccountContent(true, AccountId, null, null);
				accountContentL.Add(ac);

				List<DeviceContent> deviceContentL = new List<DeviceContent>();
				DeviceContent dc = null;
				foreach (string DeviceId in SelectedDevices)
				{
					DeviceName = Fenvevo.Account.Applications.AccountInfo.AccountInfo.Instance.GetPropertyById(DeviceId, "DISPLAY_NAME");
					HostName = Fenvevo.Account.Applications.AccountInfo.AccountInfo.Instance.GetPropertyById(DeviceId, "HOST_NAME");
					IpAddress = Fenvevo.Account.Applications.AccountInfo.AccountInfo.Instance.GetPropertyById(DeviceId, "IP_ADDRESS");
					dc = new DeviceContent(true, DeviceId, DeviceName, IpAddress, HostName);
					deviceContentL.Add(dc);
				}

				Fenvevo.Account.Applications.AccountInfo.AddRemove.UIController uc = new Fenvevo.Account.Applications.AccountInfo.AddRemove.UIController(accountContentL, deviceContentL);
				uc.DoOperation(Fenvevo.Account.Applications.AccountInfo.AddRemove.UIController.AccountOperations.AccountDevicesReset);
			}
			catch (Exception ex)
			{
				logger.Debug("AccountDevices.tSMIResCoun_Click():  Exception catch", ex);
			}
		}

		/// <summary>
		/// Shows a modal loading window that runs entryPoint with the given parameters. A list
		/// parameter sets a continuous bar with its count as maximum; any other parameter sets a
		/// marquee, and the last parameter decides the final style. The call blocks until the
		/// window closes.
		/// </summary>
		private void CreateProgressWindow(ProgressRoutineDelegateParams entryPoint,
			string caption, params object[] parameters)
		{
			LoadingWindow waitTray = new LoadingWindow();
			waitTray.SetWindowCaption(caption);
			waitTray.IsCloseOnCancel(true);
			waitTray.SetHeaderText(LocalizeManager.GetLocalized("Loading"));
			waitTray.ProcessParamsDelegate = entryPoint;

			foreach (object param in parameters)
			{
				if (param is System.Collections.IList)
				{
					waitTray.SetProgressMaximum(((System.Collections.IList)param).Count);
					waitTray.SetProgressType(ProgressBarStyle.Continuous);
				}
				else
					waitTray.SetProgressType(ProgressBarStyle.Marquee);

				waitTray.AddParameter(param);
			}

			waitTray.ShowDialog();
		}

		/// <summary>
		/// This is used to be called in CreateProcessWindow as a delegate
		/// which is executed in another thread. Because the device
		/// information is dynamicly changed, we can not use foreach
		/// or while to iterate the dataset.
		/// </summary>
		private void RefreshDevices(Fenvevo.Device.Applications.CommonDeviceProperties.IProgressSender sender, object[] arrIds)
		{
			// The first parameter must be a List of device IDs; otherwise the window is closed and
			// nothing is refreshed.
			List<string> accountIds = null;
			if (arrIds != null && arrIds.Length > 0 && arrIds[0] is List<string>)
				accountIds = (List<string>)arrIds[0];
			else
			{
				sender.CloseProgress();
				return;
			}

			bool error = false;
			int row = 0;
			string sDeviceName = string.Empty;
			foreach (string sDeviceID in accountIds)
			{

				try
				{
					AccountPolling.RefreshDevice(sDeviceID);
					// The display name comes from the selected grid row at the same position as
					// the ID, so the list must follow the order of SelectedRows.
					DataRow dr = GetCompleteDataRowByIndex(this.dataGridViewDevices.SelectedRows[row].Index);
					sDeviceName = dr["DISPLAY_NAME"] == System.DBNull.Value ? null : (string)dr["DISPLAY_NAME"];
					row++;

					sender.SendMessage(String.Format(LocalizeManager.GetLocalized("refresh"), sDeviceName), ProgressSenderIconList.Done);
					sender.IncrementProgress();
				}
				catch
				{
					DataRow dr = GetCompleteDataRowByIndex(this.dataGridViewDevices.SelectedRows[row].Index);
					sDeviceName = dr["DISPLAY_NAME"] == System.DBNull.Value ? null : (string)dr["DISPLAY_NAME"];

					row++;
					sender.SendMessage(String.Format(LocalizeManager.GetLocalized("errorRefresh"), sDeviceName),
						ProgressSenderIconList.Cancel);
					error = true;
				}
			}

			// The window closes itself only when every refresh succeeded; after any failure it
			// stays open with its error messages.
			sender.ThreadFinished(true);
			if (!error)
				sender.CloseProgress();
		}

		/// <summary>
		/// Filters live as the user types, so each keystroke rebuilds the table.
		/// </summary>
		private void tSBApplyFilter_Changed(object sender, EventArgs e)
		{
			this.tSBApplyFilter.Enabled = this.tSTBFilterValue.Text.Length > 0;
			ApplyFilter();
		}

		/// <summary>
		/// Enter clears the filter text when there is any, which in turn removes the filter.
		/// </summary>
		private void tSBApplyFilter_KeyPress(object sender, KeyPressEventArgs e)
		{
			if ((e.KeyChar == ((char)13)) && this.tSBApplyFilter.Enabled)
				this.tSTBFilterValue.Text = string.Empty;
		}

		/// <summary>
		/// Context menu counterpart of the remove button, with the same confirmation.
		/// </summary>
		private void tSMIRemoveDevice_Click(object sender, EventArgs e)
		{
			if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
			{
				if (MessageBox.Show(this, LocalizeManager.GetLocalized("devices_sure_to_remove"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) != DialogResult.Yes) return;
				RemoveSelectedDevices();
				return;
			}

			if (MessageBox.Show(this, LocalizeManager.GetLocalized("devices_sure_to_remove"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
			RemoveSelectedDevices();
		}

		/// <summary>
		/// Changing the filter column reapplies the current text to it.
		/// </summary>
		private void tSCBFilter_SelectedIndexChanged(object sender, EventArgs e)
		{
			ApplyFilter();
		}

		/// <summary>
		/// Rebuilds the view from the current text and filter column. The selected IDs are captured
		/// before UpdateDisplay replaces the table and reselected afterwards, so devices that still
		/// match stay selected.
		/// </summary>
		private void ApplyFilter()
		{
			Cursor.Current = Cursors.WaitCursor;
			ClearSearchCriteria();
			searchCriteria = GenerateQuickSearchCriteria(this.tSTBFilterValue.Text);
			List<string> lstDevices = this.SelectedDevices;
			UpdateDisplay();
			SelectDetailview(lstDevices);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Selects every grid row whose device ID is in the list and deselects the rest, then
		/// repaints at once.
		/// </summary>
		private void SelectDetailview(List<string> lstSelDevices)
		{
			if (lstSelDevices == null) return;

			// Index i counts the grid's rows, the totals row among them; its empty id is never selected.
			for (int i = 0; i < this.dataGridViewDevices.Rows.Count; ++i)
			{
				try
				{
					DataRow dr = GetCompleteDataRowByIndex(i);
					string deviceId = dr["DEVICE_ID"].ToString();
					this.dataGridViewDevices.Rows[i].Selected = lstSelDevices.Contains(deviceId);
				}
				catch (Exception ex)
				{
					if (logger.IsDebugEnabled) logger.Debug("DeviceAccounts.SelectDetailview()", ex);
				}
			}

			this.dataGridViewDevices.Invalidate();
			this.dataGridViewDevices.Update();
		}

		/// <summary>
		/// Builds a DataColumn LIKE expression with * wildcards on both sides of the input, after
		/// passing it through ConvertHelper.EscapeLikeValue. Index 0 ORs the match over four
		/// columns and indices 1 to 4 test one column each; for example ab with index 1 gives
		/// DISPLAY_NAME like '*ab*'. Empty input, or no filter column selected, gives an empty
		/// criteria that shows all rows.
		/// </summary>
		private string GenerateQuickSearchCriteria(string sInput)
		{
			if (string.IsNullOrEmpty(sInput))
				return string.Empty;

			// Convert Search String
			sInput = ConvertHelper.EscapeLikeValue(sInput);

			switch (this.tSCBFilter.SelectedIndex)
			{
				case 0:
					StringBuilder sb = new StringBuilder();
					sb.Append("DISPLAY_NAME").Append(" like ").Append("'*").Append(sInput).Append("*'");
					sb.Append(" OR ").Append("IP_ADDRESS").Append(" like ").Append("'*").Append(sInput).Append("*'");
					sb.Append(" OR ").Append("HOST_NAME").Append(" like ").Append("'*").Append(sInput).Append("*'");
					sb.Append(" OR ").Append("MODEL_NAME").Append(" like ").Append("'*").Append(sInput).Append("*'");
					return sb.ToString();

				case 1:
					return new StringBuilder().Append("DISPLAY_NAME").Append(" like ").Append("'*").Append(sInput).Append("*'").ToString();
				case 2:
					return new StringBuilder().Append("IP_ADDRESS").Append(" like ").Append("'*").Append(sInput).Append("*'").ToString();
				case 3:
					return new StringBuilder().Append("HOST_NAME").Append(" like ").Append("'*").Append(sInput).Append("*'").ToString();
				case 4:
					return new StringBuilder().Append("MODEL_NAME").Append(" like ").Append("'*").Append(sInput).Append("*'").ToString();
			}

			return string.Empty;
		}

		private void ClearSearchCriteria()
		{
			searchCriteria = string.Empty;
		}

		/// <summary>
		/// A right-click on a row outside the selection selects only that row, so the context menu
		/// acts on it; right-clicking a row already selected keeps a multi-row selection. Header
		/// clicks and other buttons are ignored.
		/// </summary>
		private void dataGridViewDevices_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex == -1 || e.Button != System.Windows.Forms.MouseButtons.Right) return;

			foreach (DataGridViewRow row in this.dataGridViewDevices.SelectedRows)
			{
				if (row.Index == e.RowIndex) return;
			}
			foreach (DataGridViewRow row in this.dataGridViewDevices.SelectedRows)
			{
				row.Selected = false;
			}
			this.accountDevicesBindingSource.Position = e.RowIndex;
		}

		private void dataGridViewDevices_MouseClick(object sender, MouseEventArgs e)
		{
			// The menu appears only for right-clicks below the header row.
			if (e.Button != System.Windows.Forms.MouseButtons.Right || e.Location.Y <= this.dataGridViewDevices.ColumnHeadersHeight) return;
			this.contextMenuStrip.Show(Cursor.Position);
		}

		/// <summary>
		/// Detaches the six event handlers added in the constructor. Delegates for the same method
		/// on the same form compare equal, so these new instances remove the originals; without
		/// this, events would keep reaching a closed form.
		/// </summary>
		private void AccountDevices_FormClosed(object sender, FormClosedEventArgs e)
		{
			IEventManager manager = EventManagerFactory.GetEventManager();
			manager.RemoveHandler("EVENT_ACCOUNTING_DATA_ALL_OPERATIONS", new GlobalEventHandler(OnAccountDevicesDataChagned));
			manager.RemoveHandler("EVENT_DEVICE_INFO_DATA_UPDATE_DEVICE", new GlobalEventHandler(OnAccountDevicesDataChagned));
			manager.RemoveHandler("EVENT_DEVICE_MANAGE", new GlobalEventHandler(OnAccountDevicesDataChagned));
			manager.RemoveHandler("EVENT_ACCOUNTING_SETTINGS_DATA_NEW_ACCOUNT", new GlobalEventHandler(OnAccountDevicesDataChagned));
			manager.RemoveHandler("EVENT_ACCOUNTING_SETTINGS_DATA_DELETE_ACCOUNT", new GlobalEventHandler(OnAccountDevicesDataChagned));
			manager.RemoveHandler("EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_ACCOUNT", new GlobalEventHandler(OnAccountDevicesDataChagned));
		}

		/// <summary>
		/// A left-click on a sortable header picks the sort column: clicking the same column again
		/// flips the direction, and a different column starts ascending. E.g. clicking MODEL_NAME,
		/// MODEL_NAME, then HOST_NAME gives ascending, descending, then ascending on host name. The
		/// DEVICE_ID and icon columns are ignored.
		/// </summary>
		private void dataGridViewDevices_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			try
			{
				if (e.ColumnIndex < 0) return;

				DataGridViewColumn column = dataGridViewDevices.Columns[e.ColumnIndex];
				if (column.Name == "DEVICE_ID" || column.Name == "DEVICE_STATUS_ICON") return;
				if (e.Button != MouseButtons.Left) return;

				this.SortColumn = column.Name;

				if (column.Name.Equals(this.PrevColumn))
				{
					if (bAscending)
						bAscending = false;
					else
						bAscending = true;
				}
				else
					bAscending = true;

				this.PrevColumn = column.Name;
				Sort();
			}
			catch (Exception ex)
			{
				if (logger.IsDebugEnabled) logger.Debug("DeviceAccounts.dataGridViewAccounts_ColumnHeaderMouseClick()", ex);
			}
		}
	}
}
