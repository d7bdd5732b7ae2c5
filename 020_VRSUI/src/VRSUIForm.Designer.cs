namespace VRSUI
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;

	public partial class VRSUIForm
	{
		#region Types
		public enum eColorMode { eNone, eColor, eGrayscale, eBitonal }
		public enum eLicenseLevel { eDemo, eStandard, eStandardDemo, ePlus }
		public enum eCondorUIMode { eContinuous, eStopOnFirstPage, eStopOnEveryPage }
		public enum eMultifeedMode { MULTIFEED_MODE_IMAGE_NO_AUTORESOLVE }
		public enum eDelayedButtonClick { None, OK, Cancel, Reset }
		public enum eZoomLevel { eFitPage, e25Percent, e50Percent, e100Percent, e200Percent }
		#endregion

		#region Fields
		private const string c_VRSUISection = "VRSUI";
		private const string c_LastTab = "LastTab";
		private const int c_ProfileComboArrow = 20;

		private static VRSUIForm c_Form = null;
		private static VRSUIBoolean s_Changed = new VRSUIBoolean();
		private static bool m_BackgroundBleachCapable = false;
		private static bool m_BackgroundSaturationCapable = false;

		private CONDORCENTRALLib.ICondorAll m_CondorSettings = null;
		private ApplicationContext m_FormApplicationContext = new ApplicationContext();
		private bool m_FormShowing = false;
		private bool m_ViewerOnly = false;
		// The hint starts at zero, which means preview mode.
		private bool m_PreviewMode = true;
		private bool m_StoppedOnFirstOrEveryPage = false;
		private int m_Hint = 0;
		private int m_hID = 0;
		private object m_TimingTab = null;

		private int m_RequiredControlPanelWidth = 0;
		private int m_MinimumWidth = 0;
		private int m_MinimumHeight = 0;
		private int m_Width = 0;
		private int m_Height = 0;
		private int m_Left = 0;
		private int m_Top = 0;
		private int m_CurrentTab = 0;
		private FormWindowState m_WindowState = FormWindowState.Normal;
		private eZoomLevel m_ZoomLevel = eZoomLevel.eFitPage;

		private bool m_ScannerSettingsCapable = false;
		private bool m_InteractiveBCG = false;
		private bool m_SoftwareVRS = false;
		private bool m_ScannerColorCapable = false;
		private bool m_BBHScanner = false;
		private bool m_ScanningInColor = false;
		private bool m_TrapWithMultifeed = false;
		private bool m_OKCancelButtonClicked = false;
		private object m_CurrentTooltipItem = null;
		private string m_CurrentTooltip = null;
		private string m_StatusText = null;
		private eColorMode m_InputColor = eColorMode.eNone;
		private eColorMode m_OutputColor = eColorMode.eNone;
		private eColorMode m_DialogColor = eColorMode.eNone;
		private eColorMode m_DetectedColor = eColorMode.eNone;
		private eLicenseLevel m_LicenseLevel = eLicenseLevel.eDemo;
		private eMultifeedMode m_MultifeedMode = eMultifeedMode.MULTIFEED_MODE_IMAGE_NO_AUTORESOLVE;
		private eDelayedButtonClick m_DelayedButton = eDelayedButtonClick.None;

		// The title buttons, the tabs under them and the tabs' minimum sizes, in the same order.
		private ArrayList m_Buttons = new ArrayList();
		private ArrayList m_Tabs = new ArrayList();
		private ArrayList m_TabSizes = new ArrayList();
		private Size m_MultifeedPanelSize;
		// The values of the tabs' settings when the window was shown, for Cancel and Reset.
		private object[] m_SessionSettings = null;
		#endregion

		#region Controls
		private System.ComponentModel.IContainer components;
		private MainMenu m_MainMenu;
		private MenuItem ViewMenu;
		private MenuItem ToolsMenu;
		private MenuItem ScannerDriverSettingsMenu;
		private MenuItem SaveProfileMenu;
		private MenuItem mnuSep1;
		private MenuItem EnablePlusFeaturesMenu;
		private Panel ToolbarPanel;
		private Panel MainToolbarPanel;
		private ToolBar m_ToolBar;
		private ToolBarButton tbrSettings;
		private ComboBox m_ProfileCombo;
		private StatusBar m_StatusBar;
		private Panel m_MainPanel;
		private Panel m_ViewerPanel;
		private ViewerControl m_ViewerCtl;
		private Panel m_VRSAdjustmentsPanel;
		private Label m_VRSAdjustmentsLabel;
		private Panel m_ControlsPanel;
		private Panel m_MultifeedPanel;
		private Panel m_CommandsPanel;
		private Button m_OK;
		private Button m_Cancel;
		private Button m_Reset;
		private Button m_BtnClarity;
		private Clarity m_Clarity;
		private BlankPage m_BlankPage;
		private SkewTab m_Skew;
		private NoiseTab m_Noise;
		private ColorTab m_Color;
		private BackgroundTab m_Background;
		private ProfilesTab m_Profiles;
		private HelpProvider m_HelpProvider;
		private Timer VRSUIForm_SettingsDelayTimer;
		#endregion

		public VRSUIForm()
		{
			InitializeComponent();

			m_Tabs.AddRange(new UserControl[] { m_Clarity, m_BlankPage, m_Skew, m_Noise, m_Color, m_Background, m_Profiles });
			string[] titles = { "Clarity", "Blank Page", "Skew", "Noise", "Color", "Background", "Profiles" };
			for (int i = 0; i < m_Tabs.Count; i++)
			{
				UserControl tab = (UserControl)m_Tabs[i];
				Button button = new Button();
				button.Text = titles[i];
				button.Height = 24;
				button.Tag = i;
				button.Click += new EventHandler(this.TitleButton_Click);
				m_Buttons.Add(button);
				m_ControlsPanel.Controls.Add(button);
				m_ControlsPanel.Controls.Add(tab);
			}
			m_BtnClarity = (Button)m_Buttons[0];
			m_TabSizes.AddRange(new Size[] { m_Clarity.MinSize, m_BlankPage.MinSize,
				m_Skew.Size, m_Noise.Size, m_Color.Size, m_Background.Size, m_Profiles.Size });
			m_MultifeedPanelSize = m_MultifeedPanel.Size;
			m_ViewerCtl.ParentUI = this;
		}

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
			this.components = new System.ComponentModel.Container();
			this.m_MainMenu = new MainMenu();
			this.ViewMenu = new MenuItem("&View");
			this.ToolsMenu = new MenuItem("&Tools");
			this.ScannerDriverSettingsMenu = new MenuItem("&Scanner Driver Settings...");
			this.SaveProfileMenu = new MenuItem("Save &Profile");
			this.mnuSep1 = new MenuItem("-");
			this.EnablePlusFeaturesMenu = new MenuItem("Enable P&lus Features");
			this.ToolbarPanel = new Panel();
			this.MainToolbarPanel = new Panel();
			this.m_ToolBar = new ToolBar();
			this.tbrSettings = new ToolBarButton("Scanner Settings");
			this.m_ProfileCombo = new ComboBox();
			this.m_StatusBar = new StatusBar();
			this.m_MainPanel = new Panel();
			this.m_ViewerPanel = new Panel();
			this.m_ViewerCtl = new ViewerControl();
			this.m_VRSAdjustmentsPanel = new Panel();
			this.m_VRSAdjustmentsLabel = new Label();
			this.m_ControlsPanel = new Panel();
			this.m_MultifeedPanel = new Panel();
			this.m_CommandsPanel = new Panel();
			this.m_OK = new Button();
			this.m_Cancel = new Button();
			this.m_Reset = new Button();
			this.m_Clarity = new Clarity();
			this.m_BlankPage = new BlankPage();
			this.m_Skew = new SkewTab();
			this.m_Noise = new NoiseTab();
			this.m_Color = new ColorTab();
			this.m_Background = new BackgroundTab();
			this.m_Profiles = new ProfilesTab();
			this.m_HelpProvider = new HelpProvider();
			this.VRSUIForm_SettingsDelayTimer = new Timer(this.components);
			this.SuspendLayout();
			// 
			// menus
			// 
			string[] zoomTitles = { "&Fit Page", "&25%", "&50%", "&100%", "&200%" };
			for (int i = 0; i < zoomTitles.Length; i++)
			{
				this.ViewMenu.MenuItems.Add(new MenuItem(zoomTitles[i], new EventHandler(this.ZoomMenu_Click)));
			}
			this.ToolsMenu.MenuItems.AddRange(new MenuItem[] {
				this.ScannerDriverSettingsMenu, this.SaveProfileMenu, this.mnuSep1, this.EnablePlusFeaturesMenu });
			this.m_MainMenu.MenuItems.AddRange(new MenuItem[] { this.ViewMenu, this.ToolsMenu });
			// 
			// tool bar and profile combo
			// 
			this.m_ToolBar.Buttons.Add(this.tbrSettings);
			this.m_ToolBar.Appearance = ToolBarAppearance.Flat;
			this.m_ToolBar.TextAlign = ToolBarTextAlign.Right;
			this.m_ToolBar.Dock = DockStyle.Fill;
			this.m_ToolBar.Divider = false;
			this.m_ProfileCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.m_ProfileCombo.Dock = DockStyle.Right;
			this.MainToolbarPanel.Dock = DockStyle.Fill;
			this.MainToolbarPanel.Controls.Add(this.m_ToolBar);
			this.MainToolbarPanel.Controls.Add(this.m_ProfileCombo);
			this.ToolbarPanel.Dock = DockStyle.Top;
			this.ToolbarPanel.Height = 28;
			this.ToolbarPanel.Controls.Add(this.MainToolbarPanel);
			// 
			// status bar: message, mode, licence
			// 
			this.m_StatusBar.ShowPanels = true;
			this.m_StatusBar.Panels.Add(new StatusBarPanel());
			this.m_StatusBar.Panels.Add(new StatusBarPanel());
			this.m_StatusBar.Panels.Add(new StatusBarPanel());
			this.m_StatusBar.Panels[0].AutoSize = StatusBarPanelAutoSize.Spring;
			this.m_StatusBar.Panels[1].Width = 120;
			this.m_StatusBar.Panels[2].Width = 160;
			// 
			// viewer
			// 
			this.m_ViewerCtl.Dock = DockStyle.Fill;
			this.m_ViewerPanel.Dock = DockStyle.Fill;
			this.m_ViewerPanel.Controls.Add(this.m_ViewerCtl);
			// 
			// VRS adjustments: title, tabs (or the multifeed panel) and the command buttons
			// 
			this.m_VRSAdjustmentsLabel.Text = "VRS Adjustments";
			this.m_VRSAdjustmentsLabel.Font = new Font(this.m_VRSAdjustmentsLabel.Font, FontStyle.Bold);
			this.m_VRSAdjustmentsLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.m_VRSAdjustmentsLabel.Dock = DockStyle.Top;
			this.m_VRSAdjustmentsLabel.Height = 20;
			this.m_ControlsPanel.Dock = DockStyle.Fill;
			this.m_MultifeedPanel.Size = new Size(260, 80);
			this.m_MultifeedPanel.Visible = false;
			this.m_MultifeedPanel.Controls.Add(new Label());
			this.m_MultifeedPanel.Controls[0].Text = "A multifeed was detected on this page.";
			this.m_MultifeedPanel.Controls[0].SetBounds(8, 8, 244, 40);
			this.m_OK.Text = "OK";
			this.m_OK.SetBounds(8, 8, 75, 24);
			this.m_OK.Click += new EventHandler(this.OK_Click);
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.SetBounds(91, 8, 75, 24);
			this.m_Cancel.Click += new EventHandler(this.Cancel_Click);
			this.m_Reset.Text = "Reset";
			this.m_Reset.SetBounds(174, 8, 75, 24);
			this.m_Reset.Click += new EventHandler(this.Reset_Click);
			this.m_CommandsPanel.Dock = DockStyle.Bottom;
			this.m_CommandsPanel.Height = 40;
			this.m_CommandsPanel.Controls.AddRange(new Control[] { this.m_OK, this.m_Cancel, this.m_Reset });
			this.m_VRSAdjustmentsPanel.Dock = DockStyle.Right;
			this.m_VRSAdjustmentsPanel.Width = 284;
			this.m_VRSAdjustmentsPanel.Controls.Add(this.m_ControlsPanel);
			this.m_VRSAdjustmentsPanel.Controls.Add(this.m_MultifeedPanel);
			this.m_VRSAdjustmentsPanel.Controls.Add(this.m_CommandsPanel);
			this.m_VRSAdjustmentsPanel.Controls.Add(this.m_VRSAdjustmentsLabel);
			this.m_MainPanel.Dock = DockStyle.Fill;
			this.m_MainPanel.Controls.Add(this.m_ViewerPanel);
			this.m_MainPanel.Controls.Add(this.m_VRSAdjustmentsPanel);
			// 
			// settings delay timer
			// 
			this.VRSUIForm_SettingsDelayTimer.Tick += new EventHandler(this.VRSUIForm_SettingsDelayTimer_Expired);
			// 
			// VRSUIForm
			// 
			this.Text = "VRS Viewer";
			this.ClientSize = new Size(800, 600);
			this.Menu = this.m_MainMenu;
			this.StartPosition = FormStartPosition.Manual;
			this.Controls.Add(this.m_MainPanel);
			this.Controls.Add(this.ToolbarPanel);
			this.Controls.Add(this.m_StatusBar);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.VRSUIForm_Closing);
			this.LocationChanged += new EventHandler(this.VRSUIForm_LocationOrSizeChanged);
			this.SizeChanged += new EventHandler(this.VRSUIForm_LocationOrSizeChanged);
			this.VisibleChanged += new EventHandler(this.VRSUIForm_VisibleChanged);
			this.ResumeLayout(false);
		}
	}
}
