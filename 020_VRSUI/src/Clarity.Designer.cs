namespace VRSUI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    ///		Summary description for Clarity.
    /// </summary>
    public class Clarity : VRSUserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpBrightnessContrast;
        private System.Windows.Forms.CheckBox chkAutoBrightness;
        private System.Windows.Forms.GroupBox grpGamma;
        private System.Windows.Forms.Label lblGammaCorrect;
        private System.Windows.Forms.Label lblNormal;
        private System.Windows.Forms.Label lblLight;
        private System.Windows.Forms.Label lblDark;
        private System.Windows.Forms.Label lblPlus100;
        private System.Windows.Forms.Label lblMinus100;
        private System.Windows.Forms.TrackBar GammaSlider;
        private System.Windows.Forms.NumericUpDown GammaCounter;
        private System.Windows.Forms.Timer DelayedUpdateTimer;
        private System.Windows.Forms.Timer ForcedUpdateTimer;
        private ClarityGraph grfClarity;
        private System.Windows.Forms.GroupBox grpAdvThresh;
        private System.Windows.Forms.NumericUpDown AdvThreshCounter;
        private System.Windows.Forms.Label lblAdvThreshPerformance;
        private System.Windows.Forms.Label lblBetter;
        private System.Windows.Forms.Label lblBest;
        private System.Windows.Forms.Label lblGood;
        private System.Windows.Forms.Label lblAdvThreshMax;
        private System.Windows.Forms.Label lblAdvThreshMin;
        private System.Windows.Forms.TrackBar AdvThreshSlider;
        private System.Windows.Forms.CheckBox chkAdvThresh;

        #region Constructor/Dispose
        private VRSUIForm.eColorMode m_InputColorMode = VRSUIForm.eColorMode.eBitonal;
        private VRSUIForm.eColorMode m_OutputColorMode = VRSUIForm.eColorMode.eBitonal;

        private bool m_BBHScanner = false;
        private bool m_AutoBrightnessCapable = false;
        private bool m_AdvancedThresholdCapable = false;
        
        private bool m_AdvancedThreshold = false;
        private bool m_AdvancedThreshold_SendValues = true;
        private bool m_AutoBrightness = false;

        private VRSUIBoolean m_RespondToUIChanges = new VRSUIBoolean();
        private VRSUIBoolean m_SendChangesToServer = new VRSUIBoolean();

        private bool m_PerformRescan = true;
        
        private bool m_ColorSwitchingCapable = false;
        private VRSUIForm.eColorMode m_DetectedColorMode = VRSUIForm.eColorMode.eBitonal;
        
        private int m_DetectedBrightness = 50;
        private int m_DetectedContrast = 50;
        private int m_Brightness = 50;
        private int m_Contrast = 50;
        private int m_AdvThreshPerf = 3;
        private int m_Gamma = 0;

        private CONDORCENTRALLib.ICondorAll m_CondorSettings = null;

        public Clarity()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_ClarityChartChangedHandler = new ClarityGraph.ClarityEventHandler(ClarityGraphChanged);
            ClarityGraph.ClarityEvent += m_ClarityChartChangedHandler;

            DelayedUpdateTimer.Enabled = false;

            m_SetSettingsDelegate = new SetSettingsDelegate(OnSetSettings);
            m_ClarityChartChangedDelegate = new ClarityChartChangedDelegate(OnClarityGraphChanged);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Clarity));
            this.grpBrightnessContrast = new System.Windows.Forms.GroupBox();
            this.grfClarity = new ClarityGraph();
            this.chkAutoBrightness = new System.Windows.Forms.CheckBox();
            this.grpGamma = new System.Windows.Forms.GroupBox();
            this.GammaCounter = new System.Windows.Forms.NumericUpDown();
            this.lblGammaCorrect = new System.Windows.Forms.Label();
            this.lblNormal = new System.Windows.Forms.Label();
            this.lblLight = new System.Windows.Forms.Label();
            this.lblDark = new System.Windows.Forms.Label();
            this.lblPlus100 = new System.Windows.Forms.Label();
            this.lblMinus100 = new System.Windows.Forms.Label();
            this.GammaSlider = new System.Windows.Forms.TrackBar();
            this.DelayedUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.ForcedUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.grpAdvThresh = new System.Windows.Forms.GroupBox();
            this.chkAdvThresh = new System.Windows.Forms.CheckBox();
            this.AdvThreshCounter = new System.Windows.Forms.NumericUpDown();
            this.lblAdvThreshPerformance = new System.Windows.Forms.Label();
            this.lblBetter = new System.Windows.Forms.Label();
            this.lblBest = new System.Windows.Forms.Label();
            this.lblGood = new System.Windows.Forms.Label();
            this.lblAdvThreshMax = new System.Windows.Forms.Label();
            this.lblAdvThreshMin = new System.Windows.Forms.Label();
            this.AdvThreshSlider = new System.Windows.Forms.TrackBar();
            this.grpBrightnessContrast.SuspendLayout();
            this.grpGamma.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GammaCounter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GammaSlider)).BeginInit();
            this.grpAdvThresh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AdvThreshCounter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AdvThreshSlider)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBrightnessContrast
            // 
            this.grpBrightnessContrast.AccessibleDescription = resources.GetString("grpBrightnessContrast.AccessibleDescription");
            this.grpBrightnessContrast.AccessibleName = resources.GetString("grpBrightnessContrast.AccessibleName");
            this.grpBrightnessContrast.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grpBrightnessContrast.Anchor")));
            this.grpBrightnessContrast.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grpBrightnessContrast.BackgroundImage")));
            this.grpBrightnessContrast.Controls.Add(this.grfClarity);
            this.grpBrightnessContrast.Controls.Add(this.chkAutoBrightness);
            this.grpBrightnessContrast.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grpBrightnessContrast.Dock")));
            this.grpBrightnessContrast.Enabled = ((bool)(resources.GetObject("grpBrightnessContrast.Enabled")));
            this.grpBrightnessContrast.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpBrightnessContrast.Font = ((System.Drawing.Font)(resources.GetObject("grpBrightnessContrast.Font")));
            this.grpBrightnessContrast.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grpBrightnessContrast.ImeMode")));
            this.grpBrightnessContrast.Location = ((System.Drawing.Point)(resources.GetObject("grpBrightnessContrast.Location")));
            this.grpBrightnessContrast.Name = "grpBrightnessContrast";
            this.grpBrightnessContrast.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grpBrightnessContrast.RightToLeft")));
            this.grpBrightnessContrast.Size = ((System.Drawing.Size)(resources.GetObject("grpBrightnessContrast.Size")));
            this.grpBrightnessContrast.TabIndex = ((int)(resources.GetObject("grpBrightnessContrast.TabIndex")));
            this.grpBrightnessContrast.TabStop = false;
            this.grpBrightnessContrast.Text = resources.GetString("grpBrightnessContrast.Text");
            this.grpBrightnessContrast.Visible = ((bool)(resources.GetObject("grpBrightnessContrast.Visible")));
            // 
            // grfClarity
            // 
            this.grfClarity.AccessibleDescription = resources.GetString("grfClarity.AccessibleDescription");
            this.grfClarity.AccessibleName = resources.GetString("grfClarity.AccessibleName");
            this.grfClarity.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grfClarity.Anchor")));
            this.grfClarity.AutoScroll = ((bool)(resources.GetObject("grfClarity.AutoScroll")));
            this.grfClarity.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("grfClarity.AutoScrollMargin")));
            this.grfClarity.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("grfClarity.AutoScrollMinSize")));
            this.grfClarity.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grfClarity.BackgroundImage")));
            this.grfClarity.BoorIgnored = false;
            this.grfClarity.Brightness = 50;
            this.grfClarity.BrightnessBaseline = 50;
            this.grfClarity.BrightnessDeviation = 15;
            this.grfClarity.Contrast = 50;
            this.grfClarity.ContrastBaseline = 50;
            this.grfClarity.ContrastDeviation = 15;
            this.grfClarity.CoorIgnored = false;
            this.grfClarity.DisplayBox = true;
            this.grfClarity.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grfClarity.Dock")));
            this.grfClarity.Enabled = ((bool)(resources.GetObject("grfClarity.Enabled")));
            this.grfClarity.Font = ((System.Drawing.Font)(resources.GetObject("grfClarity.Font")));
            this.grfClarity.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grfClarity.ImeMode")));
            this.grfClarity.Location = ((System.Drawing.Point)(resources.GetObject("grfClarity.Location")));
            this.grfClarity.Name = "grfClarity";
            this.grfClarity.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grfClarity.RightToLeft")));
            this.grfClarity.Size = ((System.Drawing.Size)(resources.GetObject("grfClarity.Size")));
            this.grfClarity.TabIndex = ((int)(resources.GetObject("grfClarity.TabIndex")));
            this.grfClarity.Visible = ((bool)(resources.GetObject("grfClarity.Visible")));
            // 
            // chkAutoBrightness
            // 
            this.chkAutoBrightness.AccessibleDescription = resources.GetString("chkAutoBrightness.AccessibleDescription");
            this.chkAutoBrightness.AccessibleName = resources.GetString("chkAutoBrightness.AccessibleName");
            this.chkAutoBrightness.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkAutoBrightness.Anchor")));
            this.chkAutoBrightness.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkAutoBrightness.Appearance")));
            this.chkAutoBrightness.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkAutoBrightness.BackgroundImage")));
            this.chkAutoBrightness.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAutoBrightness.CheckAlign")));
            this.chkAutoBrightness.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkAutoBrightness.Dock")));
            this.chkAutoBrightness.Enabled = ((bool)(resources.GetObject("chkAutoBrightness.Enabled")));
            this.chkAutoBrightness.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkAutoBrightness.FlatStyle")));
            this.chkAutoBrightness.Font = ((System.Drawing.Font)(resources.GetObject("chkAutoBrightness.Font")));
            this.chkAutoBrightness.Image = ((System.Drawing.Image)(resources.GetObject("chkAutoBrightness.Image")));
            this.chkAutoBrightness.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAutoBrightness.ImageAlign")));
            this.chkAutoBrightness.ImageIndex = ((int)(resources.GetObject("chkAutoBrightness.ImageIndex")));
            this.chkAutoBrightness.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkAutoBrightness.ImeMode")));
            this.chkAutoBrightness.Location = ((System.Drawing.Point)(resources.GetObject("chkAutoBrightness.Location")));
            this.chkAutoBrightness.Name = "chkAutoBrightness";
            this.chkAutoBrightness.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkAutoBrightness.RightToLeft")));
            this.chkAutoBrightness.Size = ((System.Drawing.Size)(resources.GetObject("chkAutoBrightness.Size")));
            this.chkAutoBrightness.TabIndex = ((int)(resources.GetObject("chkAutoBrightness.TabIndex")));
            this.chkAutoBrightness.Text = resources.GetString("chkAutoBrightness.Text");
            this.chkAutoBrightness.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAutoBrightness.TextAlign")));
            this.chkAutoBrightness.Visible = ((bool)(resources.GetObject("chkAutoBrightness.Visible")));
            this.chkAutoBrightness.CheckedChanged += new System.EventHandler(this.chkAutoBrightness_CheckedChanged);
            // 
            // grpGamma
            // 
            this.grpGamma.AccessibleDescription = resources.GetString("grpGamma.AccessibleDescription");
            this.grpGamma.AccessibleName = resources.GetString("grpGamma.AccessibleName");
            this.grpGamma.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grpGamma.Anchor")));
            this.grpGamma.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grpGamma.BackgroundImage")));
            this.grpGamma.Controls.Add(this.GammaCounter);
            this.grpGamma.Controls.Add(this.lblGammaCorrect);
            this.grpGamma.Controls.Add(this.lblNormal);
            this.grpGamma.Controls.Add(this.lblLight);
            this.grpGamma.Controls.Add(this.lblDark);
            this.grpGamma.Controls.Add(this.lblPlus100);
            this.grpGamma.Controls.Add(this.lblMinus100);
            this.grpGamma.Controls.Add(this.GammaSlider);
            this.grpGamma.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grpGamma.Dock")));
            this.grpGamma.Enabled = ((bool)(resources.GetObject("grpGamma.Enabled")));
            this.grpGamma.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpGamma.Font = ((System.Drawing.Font)(resources.GetObject("grpGamma.Font")));
            this.grpGamma.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grpGamma.ImeMode")));
            this.grpGamma.Location = ((System.Drawing.Point)(resources.GetObject("grpGamma.Location")));
            this.grpGamma.Name = "grpGamma";
            this.grpGamma.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grpGamma.RightToLeft")));
            this.grpGamma.Size = ((System.Drawing.Size)(resources.GetObject("grpGamma.Size")));
            this.grpGamma.TabIndex = ((int)(resources.GetObject("grpGamma.TabIndex")));
            this.grpGamma.TabStop = false;
            this.grpGamma.Text = resources.GetString("grpGamma.Text");
            this.grpGamma.Visible = ((bool)(resources.GetObject("grpGamma.Visible")));
            // 
            // GammaCounter
            // 
            this.GammaCounter.AccessibleDescription = resources.GetString("GammaCounter.AccessibleDescription");
            this.GammaCounter.AccessibleName = resources.GetString("GammaCounter.AccessibleName");
            this.GammaCounter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("GammaCounter.Anchor")));
            this.GammaCounter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("GammaCounter.Dock")));
            this.GammaCounter.Enabled = ((bool)(resources.GetObject("GammaCounter.Enabled")));
            this.GammaCounter.Font = ((System.Drawing.Font)(resources.GetObject("GammaCounter.Font")));
            this.GammaCounter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("GammaCounter.ImeMode")));
            this.GammaCounter.Location = ((System.Drawing.Point)(resources.GetObject("GammaCounter.Location")));
            this.GammaCounter.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.GammaCounter.Name = "GammaCounter";
            this.GammaCounter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("GammaCounter.RightToLeft")));
            this.GammaCounter.Size = ((System.Drawing.Size)(resources.GetObject("GammaCounter.Size")));
            this.GammaCounter.TabIndex = ((int)(resources.GetObject("GammaCounter.TabIndex")));
            this.GammaCounter.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("GammaCounter.TextAlign")));
            this.GammaCounter.ThousandsSeparator = ((bool)(resources.GetObject("GammaCounter.ThousandsSeparator")));
            this.GammaCounter.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("GammaCounter.UpDownAlign")));
            this.GammaCounter.Visible = ((bool)(resources.GetObject("GammaCounter.Visible")));
            this.GammaCounter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.GammaCounter_KeyPress);
            this.GammaCounter.LostFocus += new System.EventHandler(this.GammaCounter_LostFocus);
            this.GammaCounter.ValueChanged += new System.EventHandler(this.GammaCounter_ValueChanged);
            // 
            // lblGammaCorrect
            // 
            this.lblGammaCorrect.AccessibleDescription = resources.GetString("lblGammaCorrect.AccessibleDescription");
            this.lblGammaCorrect.AccessibleName = resources.GetString("lblGammaCorrect.AccessibleName");
            this.lblGammaCorrect.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblGammaCorrect.Anchor")));
            this.lblGammaCorrect.AutoSize = ((bool)(resources.GetObject("lblGammaCorrect.AutoSize")));
            this.lblGammaCorrect.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblGammaCorrect.Dock")));
            this.lblGammaCorrect.Enabled = ((bool)(resources.GetObject("lblGammaCorrect.Enabled")));
            this.lblGammaCorrect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblGammaCorrect.Font = ((System.Drawing.Font)(resources.GetObject("lblGammaCorrect.Font")));
            this.lblGammaCorrect.Image = ((System.Drawing.Image)(resources.GetObject("lblGammaCorrect.Image")));
            this.lblGammaCorrect.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGammaCorrect.ImageAlign")));
            this.lblGammaCorrect.ImageIndex = ((int)(resources.GetObject("lblGammaCorrect.ImageIndex")));
            this.lblGammaCorrect.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblGammaCorrect.ImeMode")));
            this.lblGammaCorrect.Location = ((System.Drawing.Point)(resources.GetObject("lblGammaCorrect.Location")));
            this.lblGammaCorrect.Name = "lblGammaCorrect";
            this.lblGammaCorrect.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblGammaCorrect.RightToLeft")));
            this.lblGammaCorrect.Size = ((System.Drawing.Size)(resources.GetObject("lblGammaCorrect.Size")));
            this.lblGammaCorrect.TabIndex = ((int)(resources.GetObject("lblGammaCorrect.TabIndex")));
            this.lblGammaCorrect.Text = resources.GetString("lblGammaCorrect.Text");
            this.lblGammaCorrect.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGammaCorrect.TextAlign")));
            this.lblGammaCorrect.Visible = ((bool)(resources.GetObject("lblGammaCorrect.Visible")));
            // 
            // lblNormal
            // 
            this.lblNormal.AccessibleDescription = resources.GetString("lblNormal.AccessibleDescription");
            this.lblNormal.AccessibleName = resources.GetString("lblNormal.AccessibleName");
            this.lblNormal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblNormal.Anchor")));
            this.lblNormal.AutoSize = ((bool)(resources.GetObject("lblNormal.AutoSize")));
            this.lblNormal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblNormal.Dock")));
            this.lblNormal.Enabled = ((bool)(resources.GetObject("lblNormal.Enabled")));
            this.lblNormal.Font = ((System.Drawing.Font)(resources.GetObject("lblNormal.Font")));
            this.lblNormal.Image = ((System.Drawing.Image)(resources.GetObject("lblNormal.Image")));
            this.lblNormal.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblNormal.ImageAlign")));
            this.lblNormal.ImageIndex = ((int)(resources.GetObject("lblNormal.ImageIndex")));
            this.lblNormal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblNormal.ImeMode")));
            this.lblNormal.Location = ((System.Drawing.Point)(resources.GetObject("lblNormal.Location")));
            this.lblNormal.Name = "lblNormal";
            this.lblNormal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblNormal.RightToLeft")));
            this.lblNormal.Size = ((System.Drawing.Size)(resources.GetObject("lblNormal.Size")));
            this.lblNormal.TabIndex = ((int)(resources.GetObject("lblNormal.TabIndex")));
            this.lblNormal.Text = resources.GetString("lblNormal.Text");
            this.lblNormal.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblNormal.TextAlign")));
            this.lblNormal.Visible = ((bool)(resources.GetObject("lblNormal.Visible")));
            // 
            // lblLight
            // 
            this.lblLight.AccessibleDescription = resources.GetString("lblLight.AccessibleDescription");
            this.lblLight.AccessibleName = resources.GetString("lblLight.AccessibleName");
            this.lblLight.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblLight.Anchor")));
            this.lblLight.AutoSize = ((bool)(resources.GetObject("lblLight.AutoSize")));
            this.lblLight.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblLight.Dock")));
            this.lblLight.Enabled = ((bool)(resources.GetObject("lblLight.Enabled")));
            this.lblLight.Font = ((System.Drawing.Font)(resources.GetObject("lblLight.Font")));
            this.lblLight.Image = ((System.Drawing.Image)(resources.GetObject("lblLight.Image")));
            this.lblLight.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLight.ImageAlign")));
            this.lblLight.ImageIndex = ((int)(resources.GetObject("lblLight.ImageIndex")));
            this.lblLight.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblLight.ImeMode")));
            this.lblLight.Location = ((System.Drawing.Point)(resources.GetObject("lblLight.Location")));
            this.lblLight.Name = "lblLight";
            this.lblLight.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblLight.RightToLeft")));
            this.lblLight.Size = ((System.Drawing.Size)(resources.GetObject("lblLight.Size")));
            this.lblLight.TabIndex = ((int)(resources.GetObject("lblLight.TabIndex")));
            this.lblLight.Text = resources.GetString("lblLight.Text");
            this.lblLight.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLight.TextAlign")));
            this.lblLight.Visible = ((bool)(resources.GetObject("lblLight.Visible")));
            // 
            // lblDark
            // 
            this.lblDark.AccessibleDescription = resources.GetString("lblDark.AccessibleDescription");
            this.lblDark.AccessibleName = resources.GetString("lblDark.AccessibleName");
            this.lblDark.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblDark.Anchor")));
            this.lblDark.AutoSize = ((bool)(resources.GetObject("lblDark.AutoSize")));
            this.lblDark.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblDark.Dock")));
            this.lblDark.Enabled = ((bool)(resources.GetObject("lblDark.Enabled")));
            this.lblDark.Font = ((System.Drawing.Font)(resources.GetObject("lblDark.Font")));
            this.lblDark.Image = ((System.Drawing.Image)(resources.GetObject("lblDark.Image")));
            this.lblDark.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDark.ImageAlign")));
            this.lblDark.ImageIndex = ((int)(resources.GetObject("lblDark.ImageIndex")));
            this.lblDark.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblDark.ImeMode")));
            this.lblDark.Location = ((System.Drawing.Point)(resources.GetObject("lblDark.Location")));
            this.lblDark.Name = "lblDark";
            this.lblDark.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblDark.RightToLeft")));
            this.lblDark.Size = ((System.Drawing.Size)(resources.GetObject("lblDark.Size")));
            this.lblDark.TabIndex = ((int)(resources.GetObject("lblDark.TabIndex")));
            this.lblDark.Text = resources.GetString("lblDark.Text");
            this.lblDark.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDark.TextAlign")));
            this.lblDark.Visible = ((bool)(resources.GetObject("lblDark.Visible")));
            // 
            // lblPlus100
            // 
            this.lblPlus100.AccessibleDescription = resources.GetString("lblPlus100.AccessibleDescription");
            this.lblPlus100.AccessibleName = resources.GetString("lblPlus100.AccessibleName");
            this.lblPlus100.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblPlus100.Anchor")));
            this.lblPlus100.AutoSize = ((bool)(resources.GetObject("lblPlus100.AutoSize")));
            this.lblPlus100.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblPlus100.Dock")));
            this.lblPlus100.Enabled = ((bool)(resources.GetObject("lblPlus100.Enabled")));
            this.lblPlus100.Font = ((System.Drawing.Font)(resources.GetObject("lblPlus100.Font")));
            this.lblPlus100.Image = ((System.Drawing.Image)(resources.GetObject("lblPlus100.Image")));
            this.lblPlus100.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPlus100.ImageAlign")));
            this.lblPlus100.ImageIndex = ((int)(resources.GetObject("lblPlus100.ImageIndex")));
            this.lblPlus100.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblPlus100.ImeMode")));
            this.lblPlus100.Location = ((System.Drawing.Point)(resources.GetObject("lblPlus100.Location")));
            this.lblPlus100.Name = "lblPlus100";
            this.lblPlus100.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblPlus100.RightToLeft")));
            this.lblPlus100.Size = ((System.Drawing.Size)(resources.GetObject("lblPlus100.Size")));
            this.lblPlus100.TabIndex = ((int)(resources.GetObject("lblPlus100.TabIndex")));
            this.lblPlus100.Text = resources.GetString("lblPlus100.Text");
            this.lblPlus100.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPlus100.TextAlign")));
            this.lblPlus100.Visible = ((bool)(resources.GetObject("lblPlus100.Visible")));
            // 
            // lblMinus100
            // 
            this.lblMinus100.AccessibleDescription = resources.GetString("lblMinus100.AccessibleDescription");
            this.lblMinus100.AccessibleName = resources.GetString("lblMinus100.AccessibleName");
            this.lblMinus100.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblMinus100.Anchor")));
            this.lblMinus100.AutoSize = ((bool)(resources.GetObject("lblMinus100.AutoSize")));
            this.lblMinus100.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblMinus100.Dock")));
            this.lblMinus100.Enabled = ((bool)(resources.GetObject("lblMinus100.Enabled")));
            this.lblMinus100.Font = ((System.Drawing.Font)(resources.GetObject("lblMinus100.Font")));
            this.lblMinus100.Image = ((System.Drawing.Image)(resources.GetObject("lblMinus100.Image")));
            this.lblMinus100.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMinus100.ImageAlign")));
            this.lblMinus100.ImageIndex = ((int)(resources.GetObject("lblMinus100.ImageIndex")));
            this.lblMinus100.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblMinus100.ImeMode")));
            this.lblMinus100.Location = ((System.Drawing.Point)(resources.GetObject("lblMinus100.Location")));
            this.lblMinus100.Name = "lblMinus100";
            this.lblMinus100.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblMinus100.RightToLeft")));
            this.lblMinus100.Size = ((System.Drawing.Size)(resources.GetObject("lblMinus100.Size")));
            this.lblMinus100.TabIndex = ((int)(resources.GetObject("lblMinus100.TabIndex")));
            this.lblMinus100.Text = resources.GetString("lblMinus100.Text");
            this.lblMinus100.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMinus100.TextAlign")));
            this.lblMinus100.Visible = ((bool)(resources.GetObject("lblMinus100.Visible")));
            // 
            // GammaSlider
            // 
            this.GammaSlider.AccessibleDescription = resources.GetString("GammaSlider.AccessibleDescription");
            this.GammaSlider.AccessibleName = resources.GetString("GammaSlider.AccessibleName");
            this.GammaSlider.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("GammaSlider.Anchor")));
            this.GammaSlider.AutoSize = false;
            this.GammaSlider.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("GammaSlider.BackgroundImage")));
            this.GammaSlider.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("GammaSlider.Dock")));
            this.GammaSlider.Enabled = ((bool)(resources.GetObject("GammaSlider.Enabled")));
            this.GammaSlider.Font = ((System.Drawing.Font)(resources.GetObject("GammaSlider.Font")));
            this.GammaSlider.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("GammaSlider.ImeMode")));
            this.GammaSlider.LargeChange = 0;
            this.GammaSlider.Location = ((System.Drawing.Point)(resources.GetObject("GammaSlider.Location")));
            this.GammaSlider.Maximum = 100;
            this.GammaSlider.Minimum = -100;
            this.GammaSlider.Name = "GammaSlider";
            this.GammaSlider.Orientation = ((System.Windows.Forms.Orientation)(resources.GetObject("GammaSlider.Orientation")));
            this.GammaSlider.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("GammaSlider.RightToLeft")));
            this.GammaSlider.Size = ((System.Drawing.Size)(resources.GetObject("GammaSlider.Size")));
            this.GammaSlider.TabIndex = ((int)(resources.GetObject("GammaSlider.TabIndex")));
            this.GammaSlider.Text = resources.GetString("GammaSlider.Text");
            this.GammaSlider.TickFrequency = 10;
            this.GammaSlider.TickStyle = TickStyle.TopLeft;
            this.GammaSlider.Visible = ((bool)(resources.GetObject("GammaSlider.Visible")));
            this.GammaSlider.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GammaSlider_MouseUp);
            this.GammaSlider.ValueChanged += new System.EventHandler(this.GammaSlider_ValueChanged);
            // 
            // Timer
            // 
            this.DelayedUpdateTimer.Interval = 300;
            this.DelayedUpdateTimer.Tick += new System.EventHandler(this.TimerExpired);
            // 
            // ForcedUpdateTimer
            // 
            this.ForcedUpdateTimer.Interval = 900;
            // 
            // grpAdvThresh
            // 
            this.grpAdvThresh.AccessibleDescription = resources.GetString("grpAdvThresh.AccessibleDescription");
            this.grpAdvThresh.AccessibleName = resources.GetString("grpAdvThresh.AccessibleName");
            this.grpAdvThresh.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grpAdvThresh.Anchor")));
            this.grpAdvThresh.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grpAdvThresh.BackgroundImage")));
            this.grpAdvThresh.Controls.Add(this.chkAdvThresh);
            this.grpAdvThresh.Controls.Add(this.AdvThreshCounter);
            this.grpAdvThresh.Controls.Add(this.lblAdvThreshPerformance);
            this.grpAdvThresh.Controls.Add(this.lblBetter);
            this.grpAdvThresh.Controls.Add(this.lblBest);
            this.grpAdvThresh.Controls.Add(this.lblGood);
            this.grpAdvThresh.Controls.Add(this.lblAdvThreshMax);
            this.grpAdvThresh.Controls.Add(this.lblAdvThreshMin);
            this.grpAdvThresh.Controls.Add(this.AdvThreshSlider);
            this.grpAdvThresh.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grpAdvThresh.Dock")));
            this.grpAdvThresh.Enabled = ((bool)(resources.GetObject("grpAdvThresh.Enabled")));
            this.grpAdvThresh.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpAdvThresh.Font = ((System.Drawing.Font)(resources.GetObject("grpAdvThresh.Font")));
            this.grpAdvThresh.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grpAdvThresh.ImeMode")));
            this.grpAdvThresh.Location = ((System.Drawing.Point)(resources.GetObject("grpAdvThresh.Location")));
            this.grpAdvThresh.Name = "grpAdvThresh";
            this.grpAdvThresh.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grpAdvThresh.RightToLeft")));
            this.grpAdvThresh.Size = ((System.Drawing.Size)(resources.GetObject("grpAdvThresh.Size")));
            this.grpAdvThresh.TabIndex = ((int)(resources.GetObject("grpAdvThresh.TabIndex")));
            this.grpAdvThresh.TabStop = false;
            this.grpAdvThresh.Text = resources.GetString("grpAdvThresh.Text");
            this.grpAdvThresh.Visible = ((bool)(resources.GetObject("grpAdvThresh.Visible")));
            // 
            // chkAdvThresh
            // 
            this.chkAdvThresh.AccessibleDescription = resources.GetString("chkAdvThresh.AccessibleDescription");
            this.chkAdvThresh.AccessibleName = resources.GetString("chkAdvThresh.AccessibleName");
            this.chkAdvThresh.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkAdvThresh.Anchor")));
            this.chkAdvThresh.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkAdvThresh.Appearance")));
            this.chkAdvThresh.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkAdvThresh.BackgroundImage")));
            this.chkAdvThresh.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAdvThresh.CheckAlign")));
            this.chkAdvThresh.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkAdvThresh.Dock")));
            this.chkAdvThresh.Enabled = ((bool)(resources.GetObject("chkAdvThresh.Enabled")));
            this.chkAdvThresh.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkAdvThresh.FlatStyle")));
            this.chkAdvThresh.Font = ((System.Drawing.Font)(resources.GetObject("chkAdvThresh.Font")));
            this.chkAdvThresh.Image = ((System.Drawing.Image)(resources.GetObject("chkAdvThresh.Image")));
            this.chkAdvThresh.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAdvThresh.ImageAlign")));
            this.chkAdvThresh.ImageIndex = ((int)(resources.GetObject("chkAdvThresh.ImageIndex")));
            this.chkAdvThresh.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkAdvThresh.ImeMode")));
            this.chkAdvThresh.Location = ((System.Drawing.Point)(resources.GetObject("chkAdvThresh.Location")));
            this.chkAdvThresh.Name = "chkAdvThresh";
            this.chkAdvThresh.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkAdvThresh.RightToLeft")));
            this.chkAdvThresh.Size = ((System.Drawing.Size)(resources.GetObject("chkAdvThresh.Size")));
            this.chkAdvThresh.TabIndex = ((int)(resources.GetObject("chkAdvThresh.TabIndex")));
            this.chkAdvThresh.Text = resources.GetString("chkAdvThresh.Text");
            this.chkAdvThresh.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAdvThresh.TextAlign")));
            this.chkAdvThresh.Visible = ((bool)(resources.GetObject("chkAdvThresh.Visible")));
            this.chkAdvThresh.CheckedChanged += new System.EventHandler(this.chkAdvThresh_CheckedChanged);
            // 
            // AdvThreshCounter
            // 
            this.AdvThreshCounter.AccessibleDescription = resources.GetString("AdvThreshCounter.AccessibleDescription");
            this.AdvThreshCounter.AccessibleName = resources.GetString("AdvThreshCounter.AccessibleName");
            this.AdvThreshCounter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("AdvThreshCounter.Anchor")));
            this.AdvThreshCounter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("AdvThreshCounter.Dock")));
            this.AdvThreshCounter.Enabled = ((bool)(resources.GetObject("AdvThreshCounter.Enabled")));
            this.AdvThreshCounter.Font = ((System.Drawing.Font)(resources.GetObject("AdvThreshCounter.Font")));
            this.AdvThreshCounter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("AdvThreshCounter.ImeMode")));
            this.AdvThreshCounter.Location = ((System.Drawing.Point)(resources.GetObject("AdvThreshCounter.Location")));
            this.AdvThreshCounter.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.AdvThreshCounter.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.AdvThreshCounter.Name = "AdvThreshCounter";
            this.AdvThreshCounter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("AdvThreshCounter.RightToLeft")));
            this.AdvThreshCounter.Size = ((System.Drawing.Size)(resources.GetObject("AdvThreshCounter.Size")));
            this.AdvThreshCounter.TabIndex = ((int)(resources.GetObject("AdvThreshCounter.TabIndex")));
            this.AdvThreshCounter.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("AdvThreshCounter.TextAlign")));
            this.AdvThreshCounter.ThousandsSeparator = ((bool)(resources.GetObject("AdvThreshCounter.ThousandsSeparator")));
            this.AdvThreshCounter.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("AdvThreshCounter.UpDownAlign")));
            this.AdvThreshCounter.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.AdvThreshCounter.Visible = ((bool)(resources.GetObject("AdvThreshCounter.Visible")));
            this.AdvThreshCounter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AdvThreshCounter_KeyPress);
            this.AdvThreshCounter.LostFocus += new System.EventHandler(this.AdvThreshCounter_LostFocus);
            this.AdvThreshCounter.ValueChanged += new System.EventHandler(this.AdvThreshCounter_ValueChanged);
            // 
            // lblAdvThreshPerformance
            // 
            this.lblAdvThreshPerformance.AccessibleDescription = resources.GetString("lblAdvThreshPerformance.AccessibleDescription");
            this.lblAdvThreshPerformance.AccessibleName = resources.GetString("lblAdvThreshPerformance.AccessibleName");
            this.lblAdvThreshPerformance.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblAdvThreshPerformance.Anchor")));
            this.lblAdvThreshPerformance.AutoSize = ((bool)(resources.GetObject("lblAdvThreshPerformance.AutoSize")));
            this.lblAdvThreshPerformance.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblAdvThreshPerformance.Dock")));
            this.lblAdvThreshPerformance.Enabled = ((bool)(resources.GetObject("lblAdvThreshPerformance.Enabled")));
            this.lblAdvThreshPerformance.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblAdvThreshPerformance.Font = ((System.Drawing.Font)(resources.GetObject("lblAdvThreshPerformance.Font")));
            this.lblAdvThreshPerformance.Image = ((System.Drawing.Image)(resources.GetObject("lblAdvThreshPerformance.Image")));
            this.lblAdvThreshPerformance.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblAdvThreshPerformance.ImageAlign")));
            this.lblAdvThreshPerformance.ImageIndex = ((int)(resources.GetObject("lblAdvThreshPerformance.ImageIndex")));
            this.lblAdvThreshPerformance.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblAdvThreshPerformance.ImeMode")));
            this.lblAdvThreshPerformance.Location = ((System.Drawing.Point)(resources.GetObject("lblAdvThreshPerformance.Location")));
            this.lblAdvThreshPerformance.Name = "lblAdvThreshPerformance";
            this.lblAdvThreshPerformance.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblAdvThreshPerformance.RightToLeft")));
            this.lblAdvThreshPerformance.Size = ((System.Drawing.Size)(resources.GetObject("lblAdvThreshPerformance.Size")));
            this.lblAdvThreshPerformance.TabIndex = ((int)(resources.GetObject("lblAdvThreshPerformance.TabIndex")));
            this.lblAdvThreshPerformance.Text = resources.GetString("lblAdvThreshPerformance.Text");
            this.lblAdvThreshPerformance.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblAdvThreshPerformance.TextAlign")));
            this.lblAdvThreshPerformance.Visible = ((bool)(resources.GetObject("lblAdvThreshPerformance.Visible")));
            // 
            // lblBetter
            // 
            this.lblBetter.AccessibleDescription = resources.GetString("lblBetter.AccessibleDescription");
            this.lblBetter.AccessibleName = resources.GetString("lblBetter.AccessibleName");
            this.lblBetter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblBetter.Anchor")));
            this.lblBetter.AutoSize = ((bool)(resources.GetObject("lblBetter.AutoSize")));
            this.lblBetter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblBetter.Dock")));
            this.lblBetter.Enabled = ((bool)(resources.GetObject("lblBetter.Enabled")));
            this.lblBetter.Font = ((System.Drawing.Font)(resources.GetObject("lblBetter.Font")));
            this.lblBetter.Image = ((System.Drawing.Image)(resources.GetObject("lblBetter.Image")));
            this.lblBetter.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBetter.ImageAlign")));
            this.lblBetter.ImageIndex = ((int)(resources.GetObject("lblBetter.ImageIndex")));
            this.lblBetter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblBetter.ImeMode")));
            this.lblBetter.Location = ((System.Drawing.Point)(resources.GetObject("lblBetter.Location")));
            this.lblBetter.Name = "lblBetter";
            this.lblBetter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblBetter.RightToLeft")));
            this.lblBetter.Size = ((System.Drawing.Size)(resources.GetObject("lblBetter.Size")));
            this.lblBetter.TabIndex = ((int)(resources.GetObject("lblBetter.TabIndex")));
            this.lblBetter.Text = resources.GetString("lblBetter.Text");
            this.lblBetter.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBetter.TextAlign")));
            this.lblBetter.Visible = ((bool)(resources.GetObject("lblBetter.Visible")));
            // 
            // lblBest
            // 
            this.lblBest.AccessibleDescription = resources.GetString("lblBest.AccessibleDescription");
            this.lblBest.AccessibleName = resources.GetString("lblBest.AccessibleName");
            this.lblBest.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblBest.Anchor")));
            this.lblBest.AutoSize = ((bool)(resources.GetObject("lblBest.AutoSize")));
            this.lblBest.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblBest.Dock")));
            this.lblBest.Enabled = ((bool)(resources.GetObject("lblBest.Enabled")));
            this.lblBest.Font = ((System.Drawing.Font)(resources.GetObject("lblBest.Font")));
            this.lblBest.Image = ((System.Drawing.Image)(resources.GetObject("lblBest.Image")));
            this.lblBest.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBest.ImageAlign")));
            this.lblBest.ImageIndex = ((int)(resources.GetObject("lblBest.ImageIndex")));
            this.lblBest.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblBest.ImeMode")));
            this.lblBest.Location = ((System.Drawing.Point)(resources.GetObject("lblBest.Location")));
            this.lblBest.Name = "lblBest";
            this.lblBest.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblBest.RightToLeft")));
            this.lblBest.Size = ((System.Drawing.Size)(resources.GetObject("lblBest.Size")));
            this.lblBest.TabIndex = ((int)(resources.GetObject("lblBest.TabIndex")));
            this.lblBest.Text = resources.GetString("lblBest.Text");
            this.lblBest.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBest.TextAlign")));
            this.lblBest.Visible = ((bool)(resources.GetObject("lblBest.Visible")));
            // 
            // lblGood
            // 
            this.lblGood.AccessibleDescription = resources.GetString("lblGood.AccessibleDescription");
            this.lblGood.AccessibleName = resources.GetString("lblGood.AccessibleName");
            this.lblGood.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblGood.Anchor")));
            this.lblGood.AutoSize = ((bool)(resources.GetObject("lblGood.AutoSize")));
            this.lblGood.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblGood.Dock")));
            this.lblGood.Enabled = ((bool)(resources.GetObject("lblGood.Enabled")));
            this.lblGood.Font = ((System.Drawing.Font)(resources.GetObject("lblGood.Font")));
            this.lblGood.Image = ((System.Drawing.Image)(resources.GetObject("lblGood.Image")));
            this.lblGood.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGood.ImageAlign")));
            this.lblGood.ImageIndex = ((int)(resources.GetObject("lblGood.ImageIndex")));
            this.lblGood.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblGood.ImeMode")));
            this.lblGood.Location = ((System.Drawing.Point)(resources.GetObject("lblGood.Location")));
            this.lblGood.Name = "lblGood";
            this.lblGood.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblGood.RightToLeft")));
            this.lblGood.Size = ((System.Drawing.Size)(resources.GetObject("lblGood.Size")));
            this.lblGood.TabIndex = ((int)(resources.GetObject("lblGood.TabIndex")));
            this.lblGood.Text = resources.GetString("lblGood.Text");
            this.lblGood.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGood.TextAlign")));
            this.lblGood.Visible = ((bool)(resources.GetObject("lblGood.Visible")));
            // 
            // lblAdvThreshMax
            // 
            this.lblAdvThreshMax.AccessibleDescription = resources.GetString("lblAdvThreshMax.AccessibleDescription");
            this.lblAdvThreshMax.AccessibleName = resources.GetString("lblAdvThreshMax.AccessibleName");
            this.lblAdvThreshMax.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblAdvThreshMax.Anchor")));
            this.lblAdvThreshMax.AutoSize = ((bool)(resources.GetObject("lblAdvThreshMax.AutoSize")));
            this.lblAdvThreshMax.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblAdvThreshMax.Dock")));
            this.lblAdvThreshMax.Enabled = ((bool)(resources.GetObject("lblAdvThreshMax.Enabled")));
            this.lblAdvThreshMax.Font = ((System.Drawing.Font)(resources.GetObject("lblAdvThreshMax.Font")));
            this.lblAdvThreshMax.Image = ((System.Drawing.Image)(resources.GetObject("lblAdvThreshMax.Image")));
            this.lblAdvThreshMax.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblAdvThreshMax.ImageAlign")));
            this.lblAdvThreshMax.ImageIndex = ((int)(resources.GetObject("lblAdvThreshMax.ImageIndex")));
            this.lblAdvThreshMax.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblAdvThreshMax.ImeMode")));
            this.lblAdvThreshMax.Location = ((System.Drawing.Point)(resources.GetObject("lblAdvThreshMax.Location")));
            this.lblAdvThreshMax.Name = "lblAdvThreshMax";
            this.lblAdvThreshMax.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblAdvThreshMax.RightToLeft")));
            this.lblAdvThreshMax.Size = ((System.Drawing.Size)(resources.GetObject("lblAdvThreshMax.Size")));
            this.lblAdvThreshMax.TabIndex = ((int)(resources.GetObject("lblAdvThreshMax.TabIndex")));
            this.lblAdvThreshMax.Text = resources.GetString("lblAdvThreshMax.Text");
            this.lblAdvThreshMax.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblAdvThreshMax.TextAlign")));
            this.lblAdvThreshMax.Visible = ((bool)(resources.GetObject("lblAdvThreshMax.Visible")));
            // 
            // lblAdvThreshMin
            // 
            this.lblAdvThreshMin.AccessibleDescription = resources.GetString("lblAdvThreshMin.AccessibleDescription");
            this.lblAdvThreshMin.AccessibleName = resources.GetString("lblAdvThreshMin.AccessibleName");
            this.lblAdvThreshMin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblAdvThreshMin.Anchor")));
            this.lblAdvThreshMin.AutoSize = ((bool)(resources.GetObject("lblAdvThreshMin.AutoSize")));
            this.lblAdvThreshMin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblAdvThreshMin.Dock")));
            this.lblAdvThreshMin.Enabled = ((bool)(resources.GetObject("lblAdvThreshMin.Enabled")));
            this.lblAdvThreshMin.Font = ((System.Drawing.Font)(resources.GetObject("lblAdvThreshMin.Font")));
            this.lblAdvThreshMin.Image = ((System.Drawing.Image)(resources.GetObject("lblAdvThreshMin.Image")));
            this.lblAdvThreshMin.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblAdvThreshMin.ImageAlign")));
            this.lblAdvThreshMin.ImageIndex = ((int)(resources.GetObject("lblAdvThreshMin.ImageIndex")));
            this.lblAdvThreshMin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblAdvThreshMin.ImeMode")));
            this.lblAdvThreshMin.Location = ((System.Drawing.Point)(resources.GetObject("lblAdvThreshMin.Location")));
            this.lblAdvThreshMin.Name = "lblAdvThreshMin";
            this.lblAdvThreshMin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblAdvThreshMin.RightToLeft")));
            this.lblAdvThreshMin.Size = ((System.Drawing.Size)(resources.GetObject("lblAdvThreshMin.Size")));
            this.lblAdvThreshMin.TabIndex = ((int)(resources.GetObject("lblAdvThreshMin.TabIndex")));
            this.lblAdvThreshMin.Text = resources.GetString("lblAdvThreshMin.Text");
            this.lblAdvThreshMin.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblAdvThreshMin.TextAlign")));
            this.lblAdvThreshMin.Visible = ((bool)(resources.GetObject("lblAdvThreshMin.Visible")));
            // 
            // AdvThreshSlider
            // 
            this.AdvThreshSlider.AccessibleDescription = resources.GetString("AdvThreshSlider.AccessibleDescription");
            this.AdvThreshSlider.AccessibleName = resources.GetString("AdvThreshSlider.AccessibleName");
            this.AdvThreshSlider.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("AdvThreshSlider.Anchor")));
            this.AdvThreshSlider.AutoSize = false;
            this.AdvThreshSlider.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("AdvThreshSlider.BackgroundImage")));
            this.AdvThreshSlider.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("AdvThreshSlider.Dock")));
            this.AdvThreshSlider.Enabled = ((bool)(resources.GetObject("AdvThreshSlider.Enabled")));
            this.AdvThreshSlider.Font = ((System.Drawing.Font)(resources.GetObject("AdvThreshSlider.Font")));
            this.AdvThreshSlider.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("AdvThreshSlider.ImeMode")));
            this.AdvThreshSlider.LargeChange = 0;
            this.AdvThreshSlider.Location = ((System.Drawing.Point)(resources.GetObject("AdvThreshSlider.Location")));
            this.AdvThreshSlider.Maximum = 5;
            this.AdvThreshSlider.Minimum = 1;
            this.AdvThreshSlider.Name = "AdvThreshSlider";
            this.AdvThreshSlider.Orientation = ((System.Windows.Forms.Orientation)(resources.GetObject("AdvThreshSlider.Orientation")));
            this.AdvThreshSlider.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("AdvThreshSlider.RightToLeft")));
            this.AdvThreshSlider.Size = ((System.Drawing.Size)(resources.GetObject("AdvThreshSlider.Size")));
            this.AdvThreshSlider.TabIndex = ((int)(resources.GetObject("AdvThreshSlider.TabIndex")));
            this.AdvThreshSlider.Text = resources.GetString("AdvThreshSlider.Text");
            this.AdvThreshSlider.TickStyle = TickStyle.TopLeft;
            this.AdvThreshSlider.Value = 3;
            this.AdvThreshSlider.Visible = ((bool)(resources.GetObject("AdvThreshSlider.Visible")));
            this.AdvThreshSlider.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AdvThreshSlider_MouseUp);
            this.AdvThreshSlider.ValueChanged += new System.EventHandler(this.AdvThreshSlider_ValueChanged);
            // 
            // Clarity
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.grpAdvThresh);
            this.Controls.Add(this.grpGamma);
            this.Controls.Add(this.grpBrightnessContrast);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "Clarity";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Clarity_HelpRequested);
            this.grpBrightnessContrast.ResumeLayout(false);
            this.grpGamma.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GammaCounter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GammaSlider)).EndInit();
            this.grpAdvThresh.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AdvThreshCounter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AdvThreshSlider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region Services

        #region IsLevelizable

        #region IsLevelizable Constants
        private const int c_TrackerOffset = 14;
        #endregion

        #region IsLevelizable Methods
        public void Initialize(
            CONDORCENTRALLib.ICondorAll CondorSettings, bool ColorSwitchingCapable, VRSUIForm.eColorMode DetectedColor, bool BBHScanner)
        {
            try
            {
                EventLogger.log("Clarity Initialize Entry");

                m_CondorSettings = CondorSettings;
                m_ColorSwitchingCapable = ColorSwitchingCapable;
                m_DetectedColorMode = DetectedColor;
                m_BBHScanner = BBHScanner;

                if (m_CondorSettings != null)
                {
                    SendChangesToServer = false;
                    GetSettings();
                }
            }
            finally
            {
                SendChangesToServer = true;
                EventLogger.log("Clarity Initialize Exit");
            }

        }

        public void Terminate()
        {
            try
            {
                EventLogger.log("Clarity Terminate Entry");

                m_CondorSettings = null;
                ClarityGraph.ClarityEvent -= m_ClarityChartChangedHandler;
            }
            finally
            {
                EventLogger.log("Clarity Terminate Exit");
            }
        }

        // Public accessor methods
        public bool GetColorSwitchingEnable()
        {
            int globalFlag;

            if (m_BBHScanner)
            {
                globalFlag = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_KV_COLORSWITCHING_ENABLE,
                    0,
                    0
                );
            }
            else
            {
                globalFlag = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_xKV_HYBCOLORSWITCH_ENABLE,
                    0,
                    0
                );
            }

            if (globalFlag == 1)
            {
                return true;
            }

            return (false);
        }

        public VRSUIForm.eColorMode GetDisplayedImageColor(bool bColorSwitchingEnable, bool bCurrentImageColor)
        {
            if (bColorSwitchingEnable == false)
            {
                return m_OutputColorMode;
            }

            int typeSpec;

            if (m_BBHScanner)
            {
                typeSpec = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_KV_COLOR_TYPESPEC,
                    0,
                    0
                );
            }
            else
            {
                typeSpec = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_xKV_COLORDETECT_COLORTYPESPEC,
                    0,
                    0
                );
            }

            Int32 COLORSWITCH_TYPESPEC_PIXEL = 1;
            Int32 COLORSWITCH_TYPESPEC_DOCU  = 3;

            if (typeSpec == COLORSWITCH_TYPESPEC_PIXEL)
            {
                int decisionMethod;

                if (m_BBHScanner)
                {
                    decisionMethod = (int)m_CondorSettings.GetSetting(
                        CONDORCENTRALLib.eCondor_SettingID.CSI_KV_COLOR_DECISION_METHOD,
                        0,
                        0
                    );
                }
                else
                {
                    decisionMethod = (int)m_CondorSettings.GetSetting(
                         CONDORCENTRALLib.eCondor_SettingID.CSI_xKV_COLORDETECT_DECISIONMETH,
                        0,
                        0
                    );
                }

                Int32 COLORSWITCH_DECISIONMETHOD_BINARY = 1;

                if (decisionMethod == COLORSWITCH_DECISIONMETHOD_BINARY)
                {
                    if (bCurrentImageColor)
                    {
                        int scanColor = (int)m_CondorSettings.GetSetting(
                            CONDORCENTRALLib.eCondor_SettingID.CSI_INTERNALCURRENTIMAGECOLOR,
                            0,
                            0
                        );

                        if (scanColor == 3)
                        {
                            return VRSUIForm.eColorMode.eBitonal;
                        }
                    }
                 
                    return VRSUIForm.eColorMode.eColor;
                }
                else
                {
                    return VRSUIForm.eColorMode.eBitonal;
                }
            }
            else if (typeSpec == COLORSWITCH_TYPESPEC_DOCU)
            {
                return VRSUIForm.eColorMode.eBitonal;
            }
            else
            {
                return VRSUIForm.eColorMode.eColor;
            }
        }

        // Public mutator methods
        public void UpdateControls()
        {
            try
            {
                EventLogger.log("Clarity Update Controls Entry");
                GetSettings();
            }
            finally
            {
                EventLogger.log("Clarity Update Controls Exit");
            }
        }

        #region IsLevelizable Properties

        public int DetectedBrightness
        {
            get
            {
                return m_DetectedBrightness ;
            }
        }

        public int DetectedContrast
        {
            get
            {
                return m_DetectedContrast ;
            }
        }

        public VRSUIForm.eColorMode InputColorMode
        {
            set
            {
                m_InputColorMode = value;
            }
        }

        public VRSUIForm.eColorMode OutputColorMode
        {
            set
            {
                m_OutputColorMode = value;

                if (m_OutputColorMode == VRSUIForm.eColorMode.eGrayscale)
                {
                    grfClarity.DisplayBox = false ;
                }
            }
        }

        public bool RespondToUIChanges
        {
            get
            {
                return m_RespondToUIChanges.Value ;
            }

            set
            {
                System.Threading.Monitor.Enter(m_RespondToUIChanges);
                m_RespondToUIChanges.Value = value ;
                System.Threading.Monitor.Exit(m_RespondToUIChanges);
            }
        }

        public bool SendChangesToServer
        {
            get
            {
                return m_SendChangesToServer.Value;
            }
            set
            {
                System.Threading.Monitor.Enter(m_SendChangesToServer);
                m_SendChangesToServer.Value = value;
                System.Threading.Monitor.Exit(m_SendChangesToServer);
            }
        }

        public System.Drawing.Size MinSize
        {
            get
            {
                System.Resources.ResourceManager  resources = new System.Resources.ResourceManager(typeof(Clarity));
                return (System.Drawing.Size)(resources.GetObject("$this.Size")) ;
            }
        }
        #endregion

        #region IsLevelizable Private Methods

        private void EnableControlsPerRules()
        {
            try
            {
                EventLogger.log("Clarity EnableControlsPerRules Entry");

                int standAloneTwaineMode = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_INTERNAL_SERVICEMODEDETAIL,
                    0,
                    0
                );
                
                int autoLevelize    = (int)m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_GLO_SYSTEM_AUTOLEVELIZE,0,0);
                int forcedNoLevelize = (int)m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_STANDALONE_TWAIN_FORCE_NOLEVELIZE,0,0);


                if (standAloneTwaineMode == 1)
                {
                    if ((autoLevelize == 1) && (forcedNoLevelize == 0)) 
                    {
                        grpAdvThresh.Enabled = false;
                        EventLogger.log("Advanced Threshold Settings Group disabled");
                    }
                }
                else
                {
                    grpAdvThresh.Enabled = false;
                    EventLogger.log("Advanced Threshold Settings Group disabled");
                }

                // Interface Logic
                AdvThreshSlider.Enabled     = chkAdvThresh.Checked ;
                AdvThreshCounter.Enabled    = chkAdvThresh.Checked ;
                lblAdvThreshMax.Enabled     = chkAdvThresh.Checked ;
                lblAdvThreshMin.Enabled     = chkAdvThresh.Checked ;
                lblAdvThreshPerformance.Enabled     = chkAdvThresh.Checked ;
                lblBest.Enabled             = chkAdvThresh.Checked ;
                lblBetter.Enabled           = chkAdvThresh.Checked ;
                lblGood.Enabled             = chkAdvThresh.Checked ;
            }
            finally
            {
                EventLogger.log("Clarity EnableControlsPerRules Exit");
            }

        }

        public delegate void SetSettingsDelegate();
        public SetSettingsDelegate m_SetSettingsDelegate = null;

        private void SetSettings()
        {
            System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current ;
            grfClarity.CursorSet(System.Windows.Forms.Cursor.Current);

            try
            {
                // Set the visible settings to the drivers
                EventLogger.log("Clarity SetSettings Entry");

                if ((m_CondorSettings != null) && ( m_SendChangesToServer.Value ) )
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    VRSUIForm.Changed = true ;

                    object tempObject = System.Type.Missing;

                    // Turn on or off autobrightness
                    EventLogger.log("Autobrightness = " + m_AutoBrightness.ToString());
                    tempObject = Utility.ConvertToObject(m_AutoBrightness);
                    m_CondorSettings.SetSetting(
                                                CONDORCENTRALLib.eCondor_SettingID.CSI_SYSTEM_AUTOBRIGHTNESS,
                                                ref tempObject,
                                                0,
                                                0
                                               );

                    // Always turn off AutoContrast since it's no longer supported
                    EventLogger.log("Turning off AutoContrast");
                    tempObject = Utility.ConvertToObject(false);
                    m_CondorSettings.SetSetting(
                                                CONDORCENTRALLib.eCondor_SettingID.CSI_SYSTEM_AUTOCONTRAST,
                                                ref tempObject,
                                                0,
                                                0
                                               );


                    // Turn on or Off Advanced Thresholding in Bitonal
                    if (chkAdvThresh.Enabled)
                    {
                        EventLogger.log("AdvancedThreshold = " + m_AdvancedThreshold.ToString());
                        tempObject = Utility.ConvertToObject(m_AdvancedThreshold);
                        m_CondorSettings.SetSetting(
                            CONDORCENTRALLib.eCondor_SettingID.CSI_SADVANCEDTHRESHON_IND,
                            ref tempObject,
                            0,
                            0
                            );
                    }

                    // Always send advanced threshold performance settings
                    tempObject = Utility.ConvertToObject(m_AdvThreshPerf);
                    m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_IADVANCEDTHRESHPERFORM, ref tempObject, 0, 0);

                    if (m_OutputColorMode == VRSUIForm.eColorMode.eBitonal)
                    {
                        // Bitonal image color
                        if (m_AdvancedThreshold_SendValues)
                        {
                            // Brightness setting is dependent on whether autobrightness is on or off
                            // Contrast is always sent
                            if (m_AutoBrightness)
                            {
                                m_Brightness = m_DetectedBrightness;
                            }
                            tempObject = Utility.ConvertToObject(m_Brightness);
                            m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_KLUT_BRIGHTNESS_, ref tempObject, 0, 0);

                            tempObject = Utility.ConvertToObject(m_Contrast);
                            m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_KLUT_CONTRAST_, ref tempObject, 0, 0);
                        }

                        m_AdvancedThreshold_SendValues =
                            (((chkAdvThresh.Enabled == true) && (m_AdvancedThreshold == true)) == false);

                        // Gamma
                        tempObject = Utility.ConvertToObject(m_Gamma);
                        m_CondorSettings.SetSetting(
                            CONDORCENTRALLib.eCondor_SettingID.CSI_KLUT_GAMMA_,
                            ref tempObject, 
                            0,
                            0
                        );
                    }
                    else if (m_OutputColorMode == VRSUIForm.eColorMode.eGrayscale)
                    {
                        tempObject = Utility.ConvertToObject(m_Brightness);
                        m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_GLUT_BRIGHTNESS_, ref tempObject, 0, 0);

                        tempObject = Utility.ConvertToObject(m_Contrast);
                        m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_GLUT_CONTRAST_, ref tempObject, 0, 0);
            
                        tempObject = Utility.ConvertToObject(m_Gamma);
                        m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_KLUT_GAMMA_, ref tempObject, 0, 0);
                    }
                    // This is just a color
                    else if (GetColorSwitchingEnable())
                    {
                        VRSUIForm.eColorMode displayedColor = GetDisplayedImageColor(true, false);

                        if (displayedColor == VRSUIForm.eColorMode.eBitonal)
                        {
                            // Brightness, Contrast and Gamma
                            if (m_AdvancedThreshold_SendValues)
                            {
                                // Brightness setting is dependent on whether
                                // autobrightness is on or off
                                // Contrast is always sent
                                if (m_AutoBrightness)
                                {
                                    m_Brightness = m_DetectedBrightness;
                                }
                                tempObject = Utility.ConvertToObject(m_Brightness);
                                m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_KLUT_BRIGHTNESS_, ref tempObject, 0, 0);

                                tempObject = Utility.ConvertToObject(m_Contrast);
                                m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_KLUT_CONTRAST_, ref tempObject, 0, 0);
                            }

                            m_AdvancedThreshold_SendValues =
                                (((chkAdvThresh.Enabled == true) && (m_AdvancedThreshold == true)) == false);

                            // Gamma
                            tempObject = Utility.ConvertToObject(m_Gamma);
                            m_CondorSettings.SetSetting(
                                m_BBHScanner ? CONDORCENTRALLib.eCondor_SettingID.CSI_KLUT_GAMMA_ 
                                    : CONDORCENTRALLib.eCondor_SettingID.CSI_xKLUT_GAMMA_,
                                ref tempObject, 
                                0,
                                0
                            );
                        }
                        else
                        {
                            // Brightness, Contrast and Gamma
                            tempObject = Utility.ConvertToObject(m_Brightness);
                            m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_xKLUT_BRIGHTNESS_, ref tempObject, 0, 0);

                            tempObject = Utility.ConvertToObject(m_Contrast);
                            m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_xKLUT_CONTRAST_, ref tempObject, 0, 0);

                            tempObject = Utility.ConvertToObject(m_Gamma);
                            m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_xKLUT_GAMMA_, ref tempObject, 0, 0);
                        }
                    }
                    // This is a color with no output color switching
                    else
                    {
                        // Brightness, Contrast and Gamma
                        tempObject = Utility.ConvertToObject(m_Brightness);
                        m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_xKLUT_BRIGHTNESS_, ref tempObject, 0, 0);
                    
                        tempObject = Utility.ConvertToObject(m_Contrast);
                        m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_xKLUT_CONTRAST_, ref tempObject, 0, 0);

                        tempObject = Utility.ConvertToObject(m_Gamma);
                        m_CondorSettings.SetSetting(CONDORCENTRALLib.eCondor_SettingID.CSI_xKLUT_GAMMA_, ref tempObject, 0, 0);
                    }

                    // Always want to do a rescan
                    // Set the rescan refresh factor to 100%
                    EventLogger.log("Rescan Refresh factor = 100");
                    tempObject = Utility.ConvertToObject(100);
                    m_CondorSettings.SetSetting(
                            CONDORCENTRALLib.eCondor_SettingID.CSI_XOUTCOLORCHANGERESCAN_REFRESHFACTOR, 
                            ref tempObject,
                            0,
                            0
                        );

                    // Preform a rescan
                    if (m_PerformRescan)
                    {
                        EventLogger.log("Performing rescan");
                        m_CondorSettings.Apply();
                    }
                }
                else
                {
                    EventLogger.log("Clarity SetSettings not executed. SendChangesToServer = " + m_SendChangesToServer.Value.ToString());
                }
            }
            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Exception : " + e.Message);
            }
            finally
            {
                EventLogger.log("Clarity SetSettings Exit");
                System.Windows.Forms.Cursor.Current = oldCursor;
                grfClarity.CursorReset();
            }
        }

        private void GetSettings()
        {
            try
            {
                EventLogger.log("Clarity GetSettings Entry");

                SendChangesToServer  = false;
                RespondToUIChanges   = false;

                int threshValue; 
                int cEdgeThreshValue;
                int glutBrightValue;
                int glutContrValue;
                int clutBrightValue;
                int clutContrValue;
                int glutGamValue;
                int clutGamValue;
                int GlobalTypeSpec;

                // Get the advanced thresholding capability
                int globalFlag = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_SADVANCEDTHRESHON_IND,
                    0,
                    9
                );
                m_AdvancedThresholdCapable = (globalFlag == 1);

                EventLogger.log(" AdvancedThreshold capability = " + m_AdvancedThresholdCapable.ToString());

                // Advanced thresholding checkbox for bitonal
                if (m_AdvancedThresholdCapable)
                {
                    chkAdvThresh.Enabled = true ;
                    globalFlag = (int)m_CondorSettings.GetSetting(
                         CONDORCENTRALLib.eCondor_SettingID.CSI_SADVANCEDTHRESHON_IND,
                        0,
                        0
                    );
                    m_AdvancedThreshold = (globalFlag == 1);
                    chkAdvThresh.Checked = m_AdvancedThreshold;

                    globalFlag = (int)m_CondorSettings.GetSetting(
                        CONDORCENTRALLib.eCondor_SettingID.CSI_IADVANCEDTHRESHPERFORM,
                        0,
                        0
                    );
                    m_AdvThreshPerf = globalFlag;
                    if (RespondToUIChanges == false)
                    {
                        AdvThreshSlider.Value = m_AdvThreshPerf;
                        AdvThreshCounter.Value = m_AdvThreshPerf;
                    }
                }
                else
                {
                    m_AdvancedThreshold = false;
                    chkAdvThresh.Enabled = false ;
                }

                EventLogger.log(" AdvancedThreshold = " + m_AdvancedThreshold.ToString());

                // First check if  Autobrightness is enabled.
                globalFlag = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_SYSTEM_AUTOBRIGHTNESS,
                    0,
                    9
                );

                m_AutoBrightnessCapable = (globalFlag == 1);

                EventLogger.log(" Autobrightness capability = " + m_AutoBrightnessCapable.ToString());
                
                // Now ge tthe auto brightness checkbox
                if (m_AutoBrightnessCapable)
                {
                    chkAutoBrightness.Visible = true;

                    globalFlag = (int)m_CondorSettings.GetSetting(
                        CONDORCENTRALLib.eCondor_SettingID.CSI_SYSTEM_AUTOBRIGHTNESS,
                        0,
                        0
                    );

                    m_AutoBrightness = (globalFlag == 1);

                    chkAutoBrightness.Checked = m_AutoBrightness;
                }
                else  
                {
                    UncheckAutoBrightness();
                    chkAutoBrightness.Visible = false;
                }

                EventLogger.log(" Autobrightness = " + m_AutoBrightness.ToString());

                // Fill the brightness, contrast and inversion individually
                m_DetectedBrightness = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_KLUT_AUTODETECTED_BRIGHTNESS,
                    0,
                    0
                );

                threshValue = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_KLUT_BRIGHTNESS_,
                    0,
                    0
                );

                glutBrightValue = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_GLUT_BRIGHTNESS_,
                    0,
                    0
                );

                clutBrightValue = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_xKLUT_BRIGHTNESS_,
                    0,
                    0
                );

                EventLogger.log(" Brightness values:  Detected brightness = " + m_DetectedBrightness.ToString()+
                    " Global Threshold = " + threshValue.ToString() + 
                    " GLUT Brightness = " + glutBrightValue.ToString() +
                    " CLUT Brightness = " + clutBrightValue.ToString());

                m_DetectedContrast = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_KLUT_AUTODETECTED_CONTRAST,
                    0,
                    0
                );

                cEdgeThreshValue = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_KLUT_CONTRAST_,
                    0,
                    0
                );

                glutContrValue = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_GLUT_CONTRAST_,
                    0,
                    0
                );

                clutContrValue = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_xKLUT_CONTRAST_,
                    0,
                    0
                );

                EventLogger.log("Contrast values:  Detected contrast = " + m_DetectedContrast.ToString() +
                    " Edge Threshold = " + cEdgeThreshValue.ToString() +
                    " GLUT Contrast = " + glutContrValue.ToString() + 
                    " CLUT Contrast = " + clutContrValue.ToString());

                glutGamValue =  (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_KLUT_GAMMA_,
                    0,
                    0
                );

                clutGamValue =  (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_xKLUT_GAMMA_,
                    0,
                    0
                );

                EventLogger.log("Gamma values:  GLUT Gamma = " + glutGamValue.ToString() + " CLUT Gamma = " + clutGamValue.ToString());

                // Get the Imaging Mode setting for the output color
                GlobalTypeSpec = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_OUT_IMAGINGMODE_TYPESPEC,
                    0,
                    0
                );
    
                if (GlobalTypeSpec == 1)
                {
                    m_OutputColorMode = VRSUIForm.eColorMode.eBitonal;
                }
                else if (GlobalTypeSpec == 2)
                {
                    m_OutputColorMode = VRSUIForm.eColorMode.eGrayscale;
                }
                else
                {
                    m_OutputColorMode = VRSUIForm.eColorMode.eColor;
                }

                EventLogger.log(" Output color mode = " + m_OutputColorMode.ToString());

                if (m_OutputColorMode == VRSUIForm.eColorMode.eBitonal)
                {
                    // This is the brightness, contrast
                    chkAutoBrightness.Enabled = true ;
                    grpAdvThresh.Enabled = true ;

                    EnableControlsPerRules();

                    if ((m_AdvancedThreshold) && (chkAdvThresh.Enabled))
                    {
                        m_Brightness = m_DetectedBrightness;
                        m_Contrast = m_DetectedContrast;
                    }
                    else
                    {
                        if (m_AutoBrightness)
                        {
                            m_Brightness = m_DetectedBrightness;
                        }
                        else
                        {
                            m_Brightness = threshValue;
                        }
                    
                        m_Contrast = cEdgeThreshValue;
                    }

                    // Always use the glut gamma for bitonal
                    m_Gamma = glutGamValue;
                }
                else if (m_OutputColorMode == VRSUIForm.eColorMode.eGrayscale)
                {
                    chkAutoBrightness.Enabled = true;
                    grpAdvThresh.Enabled = false ;
                    
                    if (m_AutoBrightness)
                    {
                        m_Brightness = m_DetectedBrightness;
                        m_Contrast = m_DetectedContrast;
                    }
                    else
                    {
                        m_Brightness = glutBrightValue;
                        m_Contrast = glutContrValue;
                    }

                    m_Gamma = glutGamValue;
                }
                else if (m_OutputColorMode == VRSUIForm.eColorMode.eColor)
                {
                    if (GetColorSwitchingEnable())
                    {
                        VRSUIForm.eColorMode displayedColor = GetDisplayedImageColor(true , false) ;

                        if (displayedColor == VRSUIForm.eColorMode.eBitonal)
                        {
                            chkAutoBrightness.Enabled = true ;
                            grpAdvThresh.Enabled = true ;

                            EnableControlsPerRules();

                            if ((m_AdvancedThreshold) && (chkAdvThresh.Enabled))
                            {
                                m_Brightness = m_DetectedBrightness;
                                m_Contrast = m_DetectedContrast;
                            }
                            else
                            {
                                if (m_AutoBrightness)
                                {
                                    m_Brightness = m_DetectedBrightness;
                                }
                                else
                                {
                                    m_Brightness = threshValue;
                                }

                                m_Contrast = cEdgeThreshValue;
                            }

                            if (m_BBHScanner)
                            {
                                m_Gamma = glutGamValue;
                            }
                            else
                            {
                                m_Gamma = clutGamValue;
                            }
                        }
                        else
                        {
                            chkAutoBrightness.Enabled = false ;
                            grpAdvThresh.Enabled = false ;

                            m_Brightness = clutBrightValue;
                            m_Contrast = clutContrValue;
                            m_Gamma = clutGamValue;
                        }
                    }
                    else
                    {
                        chkAutoBrightness.Enabled = false ;
                        grpAdvThresh.Enabled = false ;

                        m_Brightness = clutBrightValue;
                        m_Contrast = clutContrValue;
                        m_Gamma = clutGamValue;
                    }
                }

                EventLogger.log(" Brightness = " + m_Brightness.ToString() +
                    " Contrast = " + m_Contrast + " Gamma = " + m_Gamma);

                grfClarity.DisableDrawing = true;
                grfClarity.Brightness = m_Brightness; 
                grfClarity.Contrast = m_Contrast;

                GammaCounter.Value = m_Gamma;

                if (RespondToUIChanges == false)
                {
                    GammaSlider.Value = m_Gamma;
                }

                int brightnessTrapAction = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_OUT_AUTOBRIGHTNESS_TRAPACTION,
                    0,
                    1
                );

                int contrastTrapAction = (int)m_CondorSettings.GetSetting(
                    CONDORCENTRALLib.eCondor_SettingID.CSI_OUT_AUTOCONTRAST_TRAPACTION,
                    0,
                    1
                );

                EventLogger.log("Brightness Trap Action = " + brightnessTrapAction.ToString() + " Contrast Trap Action = " + contrastTrapAction.ToString());
                
                grfClarity.BoorIgnored = (brightnessTrapAction == 1);
                grfClarity.CoorIgnored = (contrastTrapAction == 1);
                
                // autobrightness is ignore - hide the graph attributes
                if ((brightnessTrapAction == 1) && (contrastTrapAction == 1))
                {
                    grfClarity.ContrastDeviation = 0;
                    grfClarity.BrightnessDeviation = 0;
                    grfClarity.DisplayBox = false;
                }
                else
                {
                    grfClarity.ContrastDeviation = (int)m_CondorSettings.GetSetting(
                        CONDORCENTRALLib.eCondor_SettingID.CSI_OUT_AUTOCONTRAST_TRAPACTION,
                        0,
                        2
                    );                  
                
                    grfClarity.BrightnessDeviation = (int)m_CondorSettings.GetSetting(
                        CONDORCENTRALLib.eCondor_SettingID.CSI_OUT_AUTOBRIGHTNESS_TRAPACTION,
                         0,
                         2
                     );
                    
                    grfClarity.DisplayBox = true;
                }
                
                EventLogger.log(" Brightness deviation = " + grfClarity.BrightnessDeviation + " Contrast deviation = " + grfClarity.ContrastDeviation);
                
                // Finally enable/disable remaining controls on the Clarity tab per local rules
                EnableControlsPerRules();
            }
            finally
            {
                SendChangesToServer = true;
                RespondToUIChanges  = true;

                grfClarity.DisableDrawing = false;
                grfClarity.UpdateGraph(null);
                EventLogger.log("Clarity GetSettings exit");
            }
        }

        private void UncheckAutoBrightness()
        {
            m_AutoBrightness = false ;
            chkAutoBrightness.Checked = false ;
        }

        private void OnSetSettings()
        {
            if (InvokeRequired && m_SetSettingsDelegate != null)
            {
                Invoke(m_SetSettingsDelegate);
            }
            else
            {
                SetSettings();
            }
        }

        private void StartTimer(int DelayTime)
        {
            try
            {
                System.Threading.Monitor.Enter(DelayedUpdateTimer);
                ((VRSUIForm)ParentForm).StartUpdateDelayTimer(DelayTime, this);
            }
            catch (System.Exception ex)
            {
                EventLogger.logException(ex);
            }
            finally
            {
                System.Threading.Monitor.Exit(DelayedUpdateTimer);
            }
        }

        private void StopTimer()
        {
            try
            {
                System.Threading.Monitor.Enter(DelayedUpdateTimer);
                // Disable the timer
                DelayedUpdateTimer.Enabled = false;
            }
            catch (System.Exception ex)
            {
                EventLogger.logException(ex);
            }
            finally
            {
                System.Threading.Monitor.Exit(DelayedUpdateTimer);
            }
        }
        #endregion

        #region IsLevelizable Private Events
        #region Checkbox Events

        private void chkAutoBrightness_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RespondToUIChanges)
            {
                m_AutoBrightness = chkAutoBrightness.Checked;
                if (SendChangesToServer)
                {
                    StartTimer(10);
                }
            }
        }
        #endregion

        #region LUT Event
        public delegate void ClarityChartChangedDelegate(ClarityGraph.ClarityEventArgs args);

        // Must occur on the UI thread since it's for updating UI elements
        public ClarityChartChangedDelegate m_ClarityChartChangedDelegate = null;
        public ClarityGraph.ClarityEventHandler m_ClarityChartChangedHandler = null;

        private void ClarityGraphChanged(object sender, ClarityGraph.ClarityEventArgs e)
        {
            if (InvokeRequired && m_ClarityChartChangedDelegate != null)
            {
                EventLogger.log("Clarity:: Invoking OnClarityGraphChanged");
                Invoke(m_ClarityChartChangedDelegate, new object[] { e });
            }
            else
            {
                OnClarityGraphChanged(e);
            }
        }

        private void OnClarityGraphChanged(ClarityGraph.ClarityEventArgs e)
        {
            if (RespondToUIChanges)
            {
                try
                {
                    bool disableautobrightness = false;
                    bool disableadvancethreshold = false;

                    // Autobrightness will need to be turned off if the brightness value changes
                    if (m_Brightness != e.Brightness)
                    {
                        disableautobrightness = true;
                    }

                    // Autobrightness will need to be turned off if the contrast value changes
                    // for grayscale color only
                    if ((m_Contrast != e.Contrast) && (m_OutputColorMode == VRSUIForm.eColorMode.eGrayscale))
                    {
                        disableautobrightness = true;
                    }

                    // advanced thresholding will need to be turned off if the brightness/contrast value changes
                    // and this advanced thresholding is for bitonal
                    if ((m_Contrast != e.Contrast) || (m_Brightness != e.Brightness))
                    {
                        if (m_OutputColorMode == VRSUIForm.eColorMode.eBitonal)
                        {
                            disableadvancethreshold = true;
                        }
                        else if (m_OutputColorMode == VRSUIForm.eColorMode.eColor)
                        {
                            bool colorSwitchingEnable = GetColorSwitchingEnable();
                            if (colorSwitchingEnable)
                            {
                                VRSUIForm.eColorMode dispColor = GetDisplayedImageColor(true, false);

                                if (dispColor == VRSUIForm.eColorMode.eBitonal)
                                {
                                    disableadvancethreshold = true;
                                }
                            }
                        }
                    }

                    // Save the new values
                    m_Brightness = e.Brightness;
                    m_Contrast = e.Contrast;

                    if ((disableautobrightness) && (chkAutoBrightness.Enabled))
                    {
                        UncheckAutoBrightness();
                    }

                    // Disable advanced thresholding
                    if ((disableadvancethreshold) && (chkAdvThresh.Enabled))
                    {
                        m_AdvancedThreshold = false ;
                        m_AdvancedThreshold_SendValues = true ;
                    }

                    EventLogger.log("Brightness/Contrast changed to (" + m_Brightness + ", " + m_Contrast + ")");

                    // Start the scanner's slider delay timer. If the delay exits, the new values
                    // will be sent to the server. Set the timer to expire at 1/3 of a second
                    if (Utility.AcceptButtonEnabled)
                    {
                        StartTimer(300);
                    }
                    else
                    {
                        StartTimer(10);
                    }
                }
                finally
                {
                    Utility.EnableAcceptButton(true);
                }
            }
        }
        #endregion

        #region Gamma Events

        private void GammaSlider_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int iXPos = e.X;

            if (iXPos < c_TrackerOffset)
            {
                GammaSlider.Value = GammaSlider.Minimum;
            }
            else if (iXPos >= GammaSlider.Width - c_TrackerOffset)
            {
                GammaSlider.Value = GammaSlider.Maximum;
            }
            else
            {
                GammaSlider.Value = GammaSlider.Minimum + (int)((double)(iXPos - c_TrackerOffset)
                    * (GammaSlider.Maximum - GammaSlider.Minimum) / (GammaSlider.Width - 28) + 0.5);
            }
        }

        private void GammaSlider_ValueChanged(object sender, System.EventArgs e)
        {
            if (RespondToUIChanges)
            {
                if (GammaSlider.Value != m_Gamma)
                {
                    m_Gamma = GammaSlider.Value;
                    GammaCounter.Value = m_Gamma;

                    if (m_OutputColorMode == VRSUIForm.eColorMode.eGrayscale)
                    {
                        UncheckAutoBrightness();
                    }

                    // Start the scanner's slider delay timer. If the delay exits, the new values
                    // will be sent to the server. Set the timer to expire at 1/3 of a second
                    StartTimer(300);
                }
            }
        }

        private void GammaCounter_LostFocus(object sender, System.EventArgs e)
        {
            GammaCounter_ValueChanged(sender, e);
        }

        private void GammaCounter_ValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (RespondToUIChanges)
                {
                    if (GammaCounter.Value != m_Gamma)
                    {
                        m_Gamma = (int)GammaCounter.Value;
                        GammaSlider.Value = m_Gamma;

                        if (m_OutputColorMode == VRSUIForm.eColorMode.eGrayscale)
                        {
                            UncheckAutoBrightness();
                        }

                        // Start the scanner's slider delay timer. If the delay exits, the new values will be sent to the server
                        if (Utility.AcceptButtonEnabled)
                        {
                            StartTimer(300);
                        }
                        else
                        {
                            StartTimer(10);
                        }
                    }
                }
            }
            finally
            {
                Utility.EnableAcceptButton(true);
            }
        }

        private void GammaCounter_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            try
            {
                Utility.EnableAcceptButton(false);

                if (e.KeyChar == (char)Keys.Enter)
                {
                    GammaCounter_ValueChanged(sender, e);
                }
            }
            catch (System.Exception ex)
            {
                Utility.EnableAcceptButton(true);
                throw (ex);
            }
        }

        #endregion

        #region Advanced Thresholding Events

        private void AdvThreshSlider_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int iXPos = e.X;

            if (iXPos < c_TrackerOffset)
            {
                AdvThreshSlider.Value = AdvThreshSlider.Minimum;
            }
            else if (iXPos >= AdvThreshSlider.Width - c_TrackerOffset)
            {
                AdvThreshSlider.Value = AdvThreshSlider.Maximum;
            }
            else
            {
                AdvThreshSlider.Value = AdvThreshSlider.Minimum + (int)((double)(iXPos - c_TrackerOffset)
                    * (AdvThreshSlider.Maximum - AdvThreshSlider.Minimum) / (AdvThreshSlider.Width - 28) + 0.5);
            }
        }

        private void AdvThreshSlider_ValueChanged(object sender, System.EventArgs e)
        {
            if (RespondToUIChanges)
            {
                if (AdvThreshSlider.Value != m_AdvThreshPerf)
                {
                    m_AdvThreshPerf = AdvThreshSlider.Value;
                    AdvThreshCounter.Value = m_AdvThreshPerf;

                    // Start the scanner's slider delay timer. If the delay exits, the new values
                    // will be sent to the server. Set the timer to expire at 1/3 of a second
                    StartTimer(300);
                }
            }
        }

        private void AdvThreshCounter_LostFocus(object sender, System.EventArgs e)
        {
            AdvThreshCounter_ValueChanged(sender, e);
        }

        private void AdvThreshCounter_ValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (RespondToUIChanges)
                {
                    if (AdvThreshCounter.Value != m_AdvThreshPerf)
                    {
                        m_AdvThreshPerf = (int)AdvThreshCounter.Value;
                        AdvThreshSlider.Value = m_AdvThreshPerf;

                        // Start the scanner's slider delay timer. If the delay exits, the new values will be sent to the server
                        if (Utility.AcceptButtonEnabled)
                        {
                            StartTimer(300);
                        }
                        else
                        {
                            StartTimer(10);
                        }
                    }
                }
            }
            finally
            {
                Utility.EnableAcceptButton(true);
            }
        }

        private void AdvThreshCounter_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            try
            {
                Utility.EnableAcceptButton(false);

                if (e.KeyChar == (char)Keys.Enter)
                {
                    AdvThreshCounter_ValueChanged(sender, e);
                }
            }
            catch (System.Exception ex)
            {
                Utility.EnableAcceptButton(true);
                throw (ex);
            }
        }

        private void chkAdvThresh_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RespondToUIChanges)
            {
                m_AdvancedThreshold = chkAdvThresh.Checked;
                if (SendChangesToServer)
                {
                    StartTimer(10);
                }
            }
        }

        #endregion

        #region Timer Event
        public void TimerExpired(object sender, System.EventArgs e)
        {
            StopTimer();

            if (SendChangesToServer)
            {
                OnSetSettings();

                // For the timer scenario, want to always do a rescan ... ignore the setting
                m_PerformRescan = true;
            }
        }
        #endregion

        #region Help Event

        private void Clarity_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            VRSHelp.ShowHelp(this, "Clarity_Tab.htm");
            hlpevent.Handled = true;
        }
        #endregion
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
