/*
 * Shows and edits the blank-page deletion settings held by an ICondorAll object: an enable
 * checkbox plus a content sensitivity that a slider and a numeric counter keep in step on a 0–100
 * scale. Initialize stores the settings object and GetSettings copies the stored values into the
 * controls, converting the stored sensitivity by the 2.55 factor and turning off both change flags
 * while it writes. User edits update the cached fields and ask the parent VRSUIForm to start an
 * update delay. TimerExpired, the Tick handler of DelayedUpdateTimer, then reaches SetSettings
 * through OnSetSettings, which writes both values back and calls Apply.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;
using CONDORCENTRALLib;
using TRAPSETTINGSLib;
using KfxConfigIOcls;

namespace VRSUI
{
    public class BlankPage : VRSUserControl
    {
        /// <summary>
        /// GetSettings divides by this factor and SetSettings multiplies by it, each adding 0.5
        /// before truncating: a stored 128 gives 128 / 2.55 + 0.5 = 50.69, shown as 50, and 50 *
        /// 2.55 + 0.5 = 128 is written back.
        /// </summary>
        private const double c_ContentSensitivityAdjustmentFactor = 2.55;
        /// <summary>
        /// Width in pixels of the dead zone at each end of the slider track.
        /// ContentSensitivitySlider_MouseUp subtracts 28, twice this, from the width to get the
        /// usable track length.
        /// </summary>
        private const int c_TrackerOffset = 14;
        private System.Windows.Forms.GroupBox grpBlankPage;
        private System.Windows.Forms.TrackBar ContentSensitivitySlider;
        private System.Windows.Forms.CheckBox chkEnableDeletion;
        private System.Windows.Forms.Label lblContentSensitivity;
        private System.Windows.Forms.Label lblHigh;
        private System.Windows.Forms.NumericUpDown ContentSensitivityCounter;
        private System.Windows.Forms.Label lblLow;
        /// <summary>
        /// Interval 300 ms, and its Tick runs TimerExpired. The constructor and StopTimer leave it
        /// disabled.
        /// </summary>
        private System.Windows.Forms.Timer DelayedUpdateTimer;
        private System.Windows.Forms.Timer ForcedUpdateTimer;
        private System.Windows.Forms.Label lblBlankPageDetermination;
        /// <summary>
        /// Null before Initialize and after Terminate. GetSettings, SetSettings and IsBlank all
        /// check for null before using it.
        /// </summary>
        private ICondorAll m_CondorSettings = null;
        /// <summary>
        /// Cached checkbox state, written by GetSettings and the checkbox handler. SetSettings and
        /// EnableControlsPerRules read it.
        /// </summary>
        private bool m_EnableBlankPageDeletion = false;
        /// <summary>
        /// While false, the checkbox and value-changed handlers ignore control changes. GetSettings
        /// clears it during its own writes to the controls.
        /// </summary>
        private VRSUIBoolean m_RespondToUIChanges = new VRSUIBoolean();
        /// <summary>
        /// While false, SetSettings and TimerExpired send nothing to the settings object.
        /// </summary>
        private VRSUIBoolean m_SendChangesToServer = new VRSUIBoolean();
        /// <summary>
        /// Sensitivity on the 0–100 UI scale. It stays at 50 until GetSettings reads the stored
        /// value.
        /// </summary>
        private int m_ContentSensitivity = 50;
        /// <summary>
        /// OnSetSettings passes this to Invoke so that SetSettings runs on the control's own
        /// thread.
        /// </summary>
        public SetSettingsDelegate m_SetSettingsDelegate = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public BlankPage()
		{
			// Creates both timers and wires every event handler, so it must run before the timer
			// is touched on the next line.
			InitializeComponent();

            DelayedUpdateTimer.Enabled = false;
            // OnSetSettings needs this delegate set before it can marshal a call from another
            // thread.
            m_SetSettingsDelegate = new SetSettingsDelegate(OnSetSettings);
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // components owns the two timers, so disposing it also disposes them.
                if(components != null)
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BlankPage));
            this.grpBlankPage = new System.Windows.Forms.GroupBox();
            this.ContentSensitivitySlider = new System.Windows.Forms.TrackBar();
            this.chkEnableDeletion = new System.Windows.Forms.CheckBox();
            this.lblContentSensitivity = new System.Windows.Forms.Label();
            this.lblHigh = new System.Windows.Forms.Label();
            this.ContentSensitivityCounter = new System.Windows.Forms.NumericUpDown();
            this.lblLow = new System.Windows.Forms.Label();
            this.lblBlankPageDetermination = new System.Windows.Forms.Label();
            this.DelayedUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.ForcedUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.grpBlankPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ContentSensitivitySlider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContentSensitivityCounter)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBlankPage
            // 
            this.grpBlankPage.AccessibleDescription = resources.GetString("grpBlankPage.AccessibleDescription");
            this.grpBlankPage.AccessibleName = resources.GetString("grpBlankPage.AccessibleName");
            this.grpBlankPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grpBlankPage.Anchor")));
            this.grpBlankPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grpBlankPage.BackgroundImage")));
            this.grpBlankPage.Controls.Add(this.ContentSensitivitySlider);
            this.grpBlankPage.Controls.Add(this.chkEnableDeletion);
            this.grpBlankPage.Controls.Add(this.lblContentSensitivity);
            this.grpBlankPage.Controls.Add(this.lblHigh);
            this.grpBlankPage.Controls.Add(this.ContentSensitivityCounter);
            this.grpBlankPage.Controls.Add(this.lblLow);
            this.grpBlankPage.Controls.Add(this.lblBlankPageDetermination);
            this.grpBlankPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grpBlankPage.Dock")));
            this.grpBlankPage.Enabled = ((bool)(resources.GetObject("grpBlankPage.Enabled")));
            this.grpBlankPage.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpBlankPage.Font = ((System.Drawing.Font)(resources.GetObject("grpBlankPage.Font")));
            this.grpBlankPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grpBlankPage.ImeMode")));
            this.grpBlankPage.Location = ((System.Drawing.Point)(resources.GetObject("grpBlankPage.Location")));
            this.grpBlankPage.Name = "grpBlankPage";
            this.grpBlankPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grpBlankPage.RightToLeft")));
            this.grpBlankPage.Size = ((System.Drawing.Size)(resources.GetObject("grpBlankPage.Size")));
            this.grpBlankPage.TabIndex = ((int)(resources.GetObject("grpBlankPage.TabIndex")));
            this.grpBlankPage.TabStop = false;
            this.grpBlankPage.Text = resources.GetString("grpBlankPage.Text");
            this.grpBlankPage.Visible = ((bool)(resources.GetObject("grpBlankPage.Visible")));
            // 
            // ContentSensitivitySlider
            // 
            this.ContentSensitivitySlider.AccessibleDescription = resources.GetString("ContentSensitivitySlider.AccessibleDescription");
            this.ContentSensitivitySlider.AccessibleName = resources.GetString("ContentSensitivitySlider.AccessibleName");
            this.ContentSensitivitySlider.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ContentSensitivitySlider.Anchor")));
            this.ContentSensitivitySlider.AutoSize = false;
            this.ContentSensitivitySlider.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ContentSensitivitySlider.BackgroundImage")));
            this.ContentSensitivitySlider.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ContentSensitivitySlider.Dock")));
            this.ContentSensitivitySlider.Enabled = ((bool)(resources.GetObject("ContentSensitivitySlider.Enabled")));
            this.ContentSensitivitySlider.Font = ((System.Drawing.Font)(resources.GetObject("ContentSensitivitySlider.Font")));
            this.ContentSensitivitySlider.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ContentSensitivitySlider.ImeMode")));
            this.ContentSensitivitySlider.LargeChange = 0;
            this.ContentSensitivitySlider.Location = ((System.Drawing.Point)(resources.GetObject("ContentSensitivitySlider.Location")));
            this.ContentSensitivitySlider.Maximum = 100;
            this.ContentSensitivitySlider.Name = "ContentSensitivitySlider";
            this.ContentSensitivitySlider.Orientation = ((System.Windows.Forms.Orientation)(resources.GetObject("ContentSensitivitySlider.Orientation")));
            this.ContentSensitivitySlider.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ContentSensitivitySlider.RightToLeft")));
            this.ContentSensitivitySlider.Size = ((System.Drawing.Size)(resources.GetObject("ContentSensitivitySlider.Size")));
            this.ContentSensitivitySlider.TabIndex = ((int)(resources.GetObject("ContentSensitivitySlider.TabIndex")));
            this.ContentSensitivitySlider.Text = resources.GetString("ContentSensitivitySlider.Text");
            this.ContentSensitivitySlider.TickFrequency = 10;
            this.ContentSensitivitySlider.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.ContentSensitivitySlider.Visible = ((bool)(resources.GetObject("ContentSensitivitySlider.Visible")));
            this.ContentSensitivitySlider.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ContentSensitivitySlider_MouseUp);
            this.ContentSensitivitySlider.ValueChanged += new System.EventHandler(this.ContentSensitivitySlider_ValueChanged);
            // 
            // chkEnableDeletion
            // 
            this.chkEnableDeletion.AccessibleDescription = resources.GetString("chkEnableDeletion.AccessibleDescription");
            this.chkEnableDeletion.AccessibleName = resources.GetString("chkEnableDeletion.AccessibleName");
            this.chkEnableDeletion.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkEnableDeletion.Anchor")));
            this.chkEnableDeletion.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkEnableDeletion.Appearance")));
            this.chkEnableDeletion.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkEnableDeletion.BackgroundImage")));
            this.chkEnableDeletion.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkEnableDeletion.CheckAlign")));
            this.chkEnableDeletion.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkEnableDeletion.Dock")));
            this.chkEnableDeletion.Enabled = ((bool)(resources.GetObject("chkEnableDeletion.Enabled")));
            this.chkEnableDeletion.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkEnableDeletion.FlatStyle")));
            this.chkEnableDeletion.Font = ((System.Drawing.Font)(resources.GetObject("chkEnableDeletion.Font")));
            this.chkEnableDeletion.Image = ((System.Drawing.Image)(resources.GetObject("chkEnableDeletion.Image")));
            this.chkEnableDeletion.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkEnableDeletion.ImageAlign")));
            this.chkEnableDeletion.ImageIndex = ((int)(resources.GetObject("chkEnableDeletion.ImageIndex")));
            this.chkEnableDeletion.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkEnableDeletion.ImeMode")));
            this.chkEnableDeletion.Location = ((System.Drawing.Point)(resources.GetObject("chkEnableDeletion.Location")));
            this.chkEnableDeletion.Name = "chkEnableDeletion";
            this.chkEnableDeletion.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkEnableDeletion.RightToLeft")));
            this.chkEnableDeletion.Size = ((System.Drawing.Size)(resources.GetObject("chkEnableDeletion.Size")));
            this.chkEnableDeletion.TabIndex = ((int)(resources.GetObject("chkEnableDeletion.TabIndex")));
            this.chkEnableDeletion.Text = resources.GetString("chkEnableDeletion.Text");
            this.chkEnableDeletion.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkEnableDeletion.TextAlign")));
            this.chkEnableDeletion.Visible = ((bool)(resources.GetObject("chkEnableDeletion.Visible")));
            this.chkEnableDeletion.CheckedChanged += new System.EventHandler(this.chkEnableDeletion_CheckedChanged);
            // 
            // lblContentSensitivity
            // 
            this.lblContentSensitivity.AccessibleDescription = resources.GetString("lblContentSensitivity.AccessibleDescription");
            this.lblContentSensitivity.AccessibleName = resources.GetString("lblContentSensitivity.AccessibleName");
            this.lblContentSensitivity.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblContentSensitivity.Anchor")));
            this.lblContentSensitivity.AutoSize = ((bool)(resources.GetObject("lblContentSensitivity.AutoSize")));
            this.lblContentSensitivity.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblContentSensitivity.Dock")));
            this.lblContentSensitivity.Enabled = ((bool)(resources.GetObject("lblContentSensitivity.Enabled")));
            this.lblContentSensitivity.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblContentSensitivity.Font = ((System.Drawing.Font)(resources.GetObject("lblContentSensitivity.Font")));
            this.lblContentSensitivity.Image = ((System.Drawing.Image)(resources.GetObject("lblContentSensitivity.Image")));
            this.lblContentSensitivity.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblContentSensitivity.ImageAlign")));
            this.lblContentSensitivity.ImageIndex = ((int)(resources.GetObject("lblContentSensitivity.ImageIndex")));
            this.lblContentSensitivity.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblContentSensitivity.ImeMode")));
            this.lblContentSensitivity.Location = ((System.Drawing.Point)(resources.GetObject("lblContentSensitivity.Location")));
            this.lblContentSensitivity.Name = "lblContentSensitivity";
            this.lblContentSensitivity.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblContentSensitivity.RightToLeft")));
            this.lblContentSensitivity.Size = ((System.Drawing.Size)(resources.GetObject("lblContentSensitivity.Size")));
            this.lblContentSensitivity.TabIndex = ((int)(resources.GetObject("lblContentSensitivity.TabIndex")));
            this.lblContentSensitivity.Text = resources.GetString("lblContentSensitivity.Text");
            this.lblContentSensitivity.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblContentSensitivity.TextAlign")));
            this.lblContentSensitivity.Visible = ((bool)(resources.GetObject("lblContentSensitivity.Visible")));
            // 
            // lblHigh
            // 
            this.lblHigh.AccessibleDescription = resources.GetString("lblHigh.AccessibleDescription");
            this.lblHigh.AccessibleName = resources.GetString("lblHigh.AccessibleName");
            this.lblHigh.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblHigh.Anchor")));
            this.lblHigh.AutoSize = ((bool)(resources.GetObject("lblHigh.AutoSize")));
            this.lblHigh.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblHigh.Dock")));
            this.lblHigh.Enabled = ((bool)(resources.GetObject("lblHigh.Enabled")));
            this.lblHigh.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblHigh.Font = ((System.Drawing.Font)(resources.GetObject("lblHigh.Font")));
            this.lblHigh.Image = ((System.Drawing.Image)(resources.GetObject("lblHigh.Image")));
            this.lblHigh.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHigh.ImageAlign")));
            this.lblHigh.ImageIndex = ((int)(resources.GetObject("lblHigh.ImageIndex")));
            this.lblHigh.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblHigh.ImeMode")));
            this.lblHigh.Location = ((System.Drawing.Point)(resources.GetObject("lblHigh.Location")));
            this.lblHigh.Name = "lblHigh";
            this.lblHigh.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblHigh.RightToLeft")));
            this.lblHigh.Size = ((System.Drawing.Size)(resources.GetObject("lblHigh.Size")));
            this.lblHigh.TabIndex = ((int)(resources.GetObject("lblHigh.TabIndex")));
            this.lblHigh.Text = resources.GetString("lblHigh.Text");
            this.lblHigh.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHigh.TextAlign")));
            this.lblHigh.Visible = ((bool)(resources.GetObject("lblHigh.Visible")));
            // 
            // ContentSensitivityCounter
            // 
            this.ContentSensitivityCounter.AccessibleDescription = resources.GetString("ContentSensitivityCounter.AccessibleDescription");
            this.ContentSensitivityCounter.AccessibleName = resources.GetString("ContentSensitivityCounter.AccessibleName");
            this.ContentSensitivityCounter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ContentSensitivityCounter.Anchor")));
            this.ContentSensitivityCounter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ContentSensitivityCounter.Dock")));
            this.ContentSensitivityCounter.Enabled = ((bool)(resources.GetObject("ContentSensitivityCounter.Enabled")));
            this.ContentSensitivityCounter.Font = ((System.Drawing.Font)(resources.GetObject("ContentSensitivityCounter.Font")));
            this.ContentSensitivityCounter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ContentSensitivityCounter.ImeMode")));
            this.ContentSensitivityCounter.Location = ((System.Drawing.Point)(resources.GetObject("ContentSensitivityCounter.Location")));
            this.ContentSensitivityCounter.Name = "ContentSensitivityCounter";
            this.ContentSensitivityCounter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ContentSensitivityCounter.RightToLeft")));
            this.ContentSensitivityCounter.Size = ((System.Drawing.Size)(resources.GetObject("ContentSensitivityCounter.Size")));
            this.ContentSensitivityCounter.TabIndex = ((int)(resources.GetObject("ContentSensitivityCounter.TabIndex")));
            this.ContentSensitivityCounter.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("ContentSensitivityCounter.TextAlign")));
            this.ContentSensitivityCounter.ThousandsSeparator = ((bool)(resources.GetObject("ContentSensitivityCounter.ThousandsSeparator")));
            this.ContentSensitivityCounter.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("ContentSensitivityCounter.UpDownAlign")));
            this.ContentSensitivityCounter.Visible = ((bool)(resources.GetObject("ContentSensitivityCounter.Visible")));
            this.ContentSensitivityCounter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ContentSensitivityCounter_KeyPress);
            this.ContentSensitivityCounter.LostFocus += new System.EventHandler(this.ContentSensitivityCounter_ValueChanged);
            this.ContentSensitivityCounter.ValueChanged += new System.EventHandler(this.ContentSensitivityCounter_ValueChanged);
            // 
            // lblLow
            // 
            this.lblLow.AccessibleDescription = resources.GetString("lblLow.AccessibleDescription");
            this.lblLow.AccessibleName = resources.GetString("lblLow.AccessibleName");
            this.lblLow.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblLow.Anchor")));
            this.lblLow.AutoSize = ((bool)(resources.GetObject("lblLow.AutoSize")));
            this.lblLow.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblLow.Dock")));
            this.lblLow.Enabled = ((bool)(resources.GetObject("lblLow.Enabled")));
            this.lblLow.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblLow.Font = ((System.Drawing.Font)(resources.GetObject("lblLow.Font")));
            this.lblLow.Image = ((System.Drawing.Image)(resources.GetObject("lblLow.Image")));
            this.lblLow.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLow.ImageAlign")));
            this.lblLow.ImageIndex = ((int)(resources.GetObject("lblLow.ImageIndex")));
            this.lblLow.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblLow.ImeMode")));
            this.lblLow.Location = ((System.Drawing.Point)(resources.GetObject("lblLow.Location")));
            this.lblLow.Name = "lblLow";
            this.lblLow.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblLow.RightToLeft")));
            this.lblLow.Size = ((System.Drawing.Size)(resources.GetObject("lblLow.Size")));
            this.lblLow.TabIndex = ((int)(resources.GetObject("lblLow.TabIndex")));
            this.lblLow.Text = resources.GetString("lblLow.Text");
            this.lblLow.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLow.TextAlign")));
            this.lblLow.Visible = ((bool)(resources.GetObject("lblLow.Visible")));
            // 
            // lblBlankPageDetermination
            // 
            this.lblBlankPageDetermination.AccessibleDescription = resources.GetString("lblBlankPageDetermination.AccessibleDescription");
            this.lblBlankPageDetermination.AccessibleName = resources.GetString("lblBlankPageDetermination.AccessibleName");
            this.lblBlankPageDetermination.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblBlankPageDetermination.Anchor")));
            this.lblBlankPageDetermination.AutoSize = ((bool)(resources.GetObject("lblBlankPageDetermination.AutoSize")));
            this.lblBlankPageDetermination.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblBlankPageDetermination.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblBlankPageDetermination.Dock")));
            this.lblBlankPageDetermination.Enabled = ((bool)(resources.GetObject("lblBlankPageDetermination.Enabled")));
            this.lblBlankPageDetermination.Font = ((System.Drawing.Font)(resources.GetObject("lblBlankPageDetermination.Font")));
            this.lblBlankPageDetermination.Image = ((System.Drawing.Image)(resources.GetObject("lblBlankPageDetermination.Image")));
            this.lblBlankPageDetermination.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBlankPageDetermination.ImageAlign")));
            this.lblBlankPageDetermination.ImageIndex = ((int)(resources.GetObject("lblBlankPageDetermination.ImageIndex")));
            this.lblBlankPageDetermination.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblBlankPageDetermination.ImeMode")));
            this.lblBlankPageDetermination.Location = ((System.Drawing.Point)(resources.GetObject("lblBlankPageDetermination.Location")));
            this.lblBlankPageDetermination.Name = "lblBlankPageDetermination";
            this.lblBlankPageDetermination.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblBlankPageDetermination.RightToLeft")));
            this.lblBlankPageDetermination.Size = ((System.Drawing.Size)(resources.GetObject("lblBlankPageDetermination.Size")));
            this.lblBlankPageDetermination.TabIndex = ((int)(resources.GetObject("lblBlankPageDetermination.TabIndex")));
            this.lblBlankPageDetermination.Text = resources.GetString("lblBlankPageDetermination.Text");
            this.lblBlankPageDetermination.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBlankPageDetermination.TextAlign")));
            this.lblBlankPageDetermination.Visible = ((bool)(resources.GetObject("lblBlankPageDetermination.Visible")));
            // 
            // DelayedUpdateTimer
            // 
            this.DelayedUpdateTimer.Interval = 300;
            this.DelayedUpdateTimer.Tick += new System.EventHandler(this.TimerExpired);
            // 
            // ForcedUpdateTimer
            // 
            this.ForcedUpdateTimer.Interval = 900;
            // 
            // BlankPage
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.grpBlankPage);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "BlankPage";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.EnabledChanged += new System.EventHandler(this.BlankPage_EnabledChanged);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BlankPage_HelpRequested);
            this.grpBlankPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ContentSensitivitySlider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContentSensitivityCounter)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Public Delegates
        /// <summary>
        /// Matches the signature of OnSetSettings so that method can be invoked through it.
        /// </summary>
        public delegate void SetSettingsDelegate();
        #endregion // Public Delegates

        #region public properties

        /// <summary>
        /// Gets and sets whether or not the data will respond to user changes
        /// </summary>
        public bool RespondToUIChanges
        {
            get
            {
                return m_RespondToUIChanges.Value;
            }
            set
            {
                // The setter locks on the wrapper instance, which the field initializer creates
                // once and which is not reassigned afterwards.
                System.Object obj = m_RespondToUIChanges;
                System.Threading.Monitor.Enter(obj);
                m_RespondToUIChanges.Value = value;
                System.Threading.Monitor.Exit(obj);
            }
        }

        /// <summary>
        /// Gets and sets whether or not the Blank Page values will be sent to the server when changed.
        /// </summary>
        public bool SendChangesToServer
        {
            get
            {
                return m_SendChangesToServer.Value;
            }
            set
            {
                System.Object obj = m_SendChangesToServer;
                System.Threading.Monitor.Enter(obj);
                m_SendChangesToServer.Value = value;
                System.Threading.Monitor.Exit(obj);
            }
        }
        #endregion // public properties

        #region public functions
        /// <summary>
        /// Called to tell the Blank Page to update itself with changes made elsewhere.
        /// </summary>
        public void UpdateControls()
        {
            try
            {
                EventLogger.log("BlankPage UpdateControls Entry");
                // Does nothing to the controls until Initialize has supplied a settings object.
                // GetSettings still sets both change flags back to true.
                GetSettings();
            }
            finally
            {
                EventLogger.log("BlankPage UpdateControls Exit");
            }
        }

        /// <summary>
        /// This function initializes the BlankPage.  It must be called before any other
        /// calls are made to this object.
        /// </summary>
        /// <param name="CondorSettings">The object that controls settings like the Blank Page</param>
        public void Initialize(ICondorAll CondorSettings)
        {
            try
            {
                EventLogger.log("BlankPage Initialize Entry");
                // Must be stored before GetSettings runs, because GetSettings skips all work while
                // the field is null.
                m_CondorSettings = CondorSettings;
                GetSettings();
            }
            finally
            {
                EventLogger.log("BlankPage Initialize Exit");
            }
        }

        public void Terminate()
        {
            try
            {
                EventLogger.log("BlankPage Terminate Entry");
                // From here on, IsBlank returns false and GetSettings and SetSettings do nothing.
                m_CondorSettings = null;
            }
            finally
            {
                EventLogger.log("BlankPage Terminate Exit");
            }
        }

        public System.Drawing.Size MinSize
        {
            get
            {
                // Returns the designed size stored in the resources, not the control's current
                // Size.
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BlankPage));
                return (System.Drawing.Size)(resources.GetObject("$this.Size"));
            }
        }

        public bool IsBlank()
        {
            int isBlank = 0;
            if (m_CondorSettings != null)
            {
                // Reads a result setting through the trap-settings ID cast to the condor ID type.
                // Any nonzero value counts as blank.
                isBlank = (int)m_CondorSettings.GetSetting((eCondor_SettingID)eTRAPSettingID.SID_RESULTS_DOC_BLANK, 0, 0);
            }
            return (isBlank != 0);
        }

        public bool EnableControls
        {
            set
            {
                // Only toggles the group box. Whether the sensitivity controls inside it are
                // enabled is set separately by EnableControlsPerRules.
                grpBlankPage.Enabled = value;
            }
        }
        #endregion // public functions

        #region private functions
        /// <summary>
        /// This function gets the settings from the server and updates the UI with the values
        /// </summary>
        private void GetSettings()
        {
            try
            {
                EventLogger.log("BlankPage GetSettings Entry");
                if (m_CondorSettings != null)
                {
                    // Both flags go false first so that setting Checked and Value below does not
                    // run the handlers, which would write the same values back and start a timer.
                    RespondToUIChanges = false;
                    SendChangesToServer = false;

                    int EnableBlankPageDeletion = (int)m_CondorSettings.GetSetting((eCondor_SettingID)eCONDORSettingID.SID_CONDOR_DISCARD_BLANKS, 0, 0);
                    // Only a stored value of exactly 1 turns deletion on. Any other value turns it
                    // off.
                    m_EnableBlankPageDeletion = (EnableBlankPageDeletion == 1);
                    chkEnableDeletion.Checked = m_EnableBlankPageDeletion;
                    EventLogger.log("Blank page deletion enable = " + m_EnableBlankPageDeletion.ToString());

                    int currentSetting = (int)m_CondorSettings.GetSetting((eCondor_SettingID)eCONDORSettingID.SID_CONDOR_DISCARD_BLANKS_SENSITIVITY, 0, 0);
                    // Converts the stored value to the 0–100 scale. For example, 255 gives 255 /
                    // 2.55 + 0.5 = 100.5, which truncates to 100.
                    m_ContentSensitivity = (int)((double)currentSetting / c_ContentSensitivityAdjustmentFactor + 0.5);

                    // Both controls accept only 0 to 100, so a stored value that converts outside
                    // that range throws here. The finally block still restores the flags.
                    ContentSensitivityCounter.Value = m_ContentSensitivity;
                    ContentSensitivitySlider.Value = m_ContentSensitivity;
                    EventLogger.log("Page Content Sensitivity = " + m_ContentSensitivity.ToString());

                    // Updates the result label and the viewer warning. The cast assumes the parent
                    // form is a VRSUIForm.
                    if (IsBlank())
                    {
                        lblBlankPageDetermination.Text = StringResourceManager.getString("Info.BlankPage.PageIsBlank");
                        ((VRSUIForm)(ParentForm)).ShowBlankPageWarningInViewer(true);
                    }
                    else
                    {
                        lblBlankPageDetermination.Text = StringResourceManager.getString("Info.BlankPage.PageIsNotBlank");
                        ((VRSUIForm)(ParentForm)).ShowBlankPageWarningInViewer(false);
                    }
                    // Runs last, so control enabling follows the deletion flag just read.
                    EnableControlsPerRules();
                }
            }
            finally
            {
                // Runs even when there is no settings object or an exception was thrown, so the UI
                // never stays stuck ignoring user changes.
                RespondToUIChanges = true;
                SendChangesToServer = true;
                EventLogger.log("BlankPage GetSettings Exit");
            }
        }

        /// <summary>
        /// This function enables/disables controls per business rules
        /// </summary>
        private void EnableControlsPerRules()
        {
            try
            {
                EventLogger.log("BlankPage EnableControlsPerRules Entry");
                // The checkbox itself stays enabled. The slider, the counter and the result label
                // follow the deletion flag.
                if (m_EnableBlankPageDeletion)
                {
                    ContentSensitivitySlider.Enabled = true;
                    ContentSensitivityCounter.Enabled = true;
                    lblBlankPageDetermination.Enabled = true;
                    EventLogger.log("Content Sensitivity Slider and Counter enabled");
                }
                else
                {
                    ContentSensitivitySlider.Enabled = false;
                    ContentSensitivityCounter.Enabled = false;
                    lblBlankPageDetermination.Enabled = false;
                    EventLogger.log("Content Sensitivity Slider and Counter disabled");
                }
            }
            finally
            {
                EventLogger.log("BlankPage EnableControlsPerRules Exit");
            }
        }

        /// <summary>
        /// This function does the actual sending of the Blank Page settings to the server.
        /// </summary>
        private void SetSettings()
        {
            // The current cursor is saved here so the finally block can restore it after the wait
            // cursor is shown.
            System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
            try
            {
                EventLogger.log("BlankPage SetSettings Entry");
                // A write needs both an open settings object and the send flag. Otherwise it only
                // logs.
                if ((SendChangesToServer) && (m_CondorSettings != null))
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    // Sets the form-wide changed flag before anything is written.
                    VRSUIForm.Changed = true;
                    object enabled = Utility.ConvertToObject(m_EnableBlankPageDeletion);
                    EventLogger.log("Blank page deletion enable = " + m_EnableBlankPageDeletion.ToString());
                    m_CondorSettings.SetSetting((eCondor_SettingID)eCONDORSettingID.SID_CONDOR_DISCARD_BLANKS, ref enabled, 0, 0);

                    EventLogger.log("Page Content Sensitivity = " + m_ContentSensitivity.ToString());
                    // Converts back to the stored scale. For example, 100 gives 100 * 2.55 + 0.5 =
                    // 255.5, which truncates to 255.
                    int newSetting = (int)(m_ContentSensitivity * c_ContentSensitivityAdjustmentFactor + 0.5);
                    object sensitivity = Utility.ConvertToObject(newSetting);
                    m_CondorSettings.SetSetting((eCondor_SettingID)eCONDORSettingID.SID_CONDOR_DISCARD_BLANKS_SENSITIVITY, ref sensitivity, 0, 0);

                    EventLogger.log("Performing a rescan");
                    // Called once, after both settings are written, so the two changes are applied
                    // together.
                    m_CondorSettings.Apply();
                }
                else
                {
                    EventLogger.log("Blank Page SetSettings not executed. SendChangesToServer = " + m_SendChangesToServer.Value.ToString());
                }
            }
            finally
            {
                EventLogger.log("BlankPage SetSettings Exit");
                System.Windows.Forms.Cursor.Current = oldCursor;
            }
        }
        #endregion // private functions

        #region Event Handlers
        /// <summary>
        /// After user input, a checkbox change starts a 10 ms delay, shorter than the 300 ms used
        /// for counter typing.
        /// </summary>
        private void chkEnableDeletion_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RespondToUIChanges)
            {
                m_EnableBlankPageDeletion = chkEnableDeletion.Checked;
                if (SendChangesToServer)
                {
                    StartTimer(10);
                }
            }
        }

        /// <summary>
        /// Only pushes the slider value into the counter. The counter's ValueChanged handler then
        /// updates the field and starts the timer.
        /// </summary>
        private void ContentSensitivitySlider_ValueChanged(object sender, System.EventArgs e)
        {
            if (RespondToUIChanges)
            {
                if (ContentSensitivityCounter.Value != ContentSensitivitySlider.Value)
                {
                    ContentSensitivityCounter.Value = ContentSensitivitySlider.Value;
                }
            }
        }

        /// <summary>
        /// Also wired to the counter's LostFocus and called directly on Enter, so it can run
        /// several times for one edit.
        /// </summary>
        private void ContentSensitivityCounter_ValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (RespondToUIChanges)
                {
                    // Comparing against the cached value means repeat calls with no real change do
                    // not restart the timer.
                    if (m_ContentSensitivity != (int)ContentSensitivityCounter.Value)
                    {
                        m_ContentSensitivity = (int)ContentSensitivityCounter.Value;

                        // The slider is set only when it differs, which stops the slider and
                        // counter handlers from calling each other in a loop.
                        if (ContentSensitivitySlider.Value != m_ContentSensitivity)
                        {
                            ContentSensitivitySlider.Value = m_ContentSensitivity;
                        }

                        if (Utility.AcceptButtonEnabled)
                        {
                            // Called by NumericUpDown control.  delay a short time to see if the value changes again.
                            StartTimer(300);
                        }
                        else
                        {
                            // Called after nulling ProfileButton.AcceptButton.  Must not delay or the right value will not be used.
                            StartTimer(10);
                        }
                    }
                }
            }
            finally
            {
                // This is here in case an exception was thrown out of this function
                Utility.EnableAcceptButton(true);
            }
        }
        #endregion // Event Handlers

        #region Private Delegates
        private void OnSetSettings()
        {
            // When called from another thread, Invoke runs this same method on the control's
            // thread. There InvokeRequired is false, so the else branch calls SetSettings.
            if (InvokeRequired && (m_SetSettingsDelegate != null))
            {
                Invoke(m_SetSettingsDelegate);
            }
            else
            {
                SetSettings();
            }
        }
        #endregion // Private Delegates

        #region Timer Functions
        /// <summary>
        /// Exceptions from the parent form call are logged and not rethrown, and the lock on
        /// DelayedUpdateTimer is always released.
        /// </summary>
        private void StartTimer(int DelayTime)
        {
            try
            {
                System.Threading.Monitor.Enter(DelayedUpdateTimer);
                ((VRSUIForm)(ParentForm)).StartUpdateDelayTimer(DelayTime, this);
            }
            catch (System.Exception Ex)
            {
                EventLogger.logException(Ex);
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
                DelayedUpdateTimer.Enabled = false;
            }
            catch (System.Exception Ex)
            {
                EventLogger.logException(Ex);
            }
            finally
            {
                System.Threading.Monitor.Exit(DelayedUpdateTimer);
            }
        }

        /// <summary>
        /// The amount of time after data entry that the UI waits before updating the 
        /// server has expired.  Stop the timer and then update the server.
        /// </summary>
        public void TimerExpired(object sender, System.EventArgs e)
        {
            // The timer is stopped first so that one tick leads to exactly one write.
            StopTimer();

            if (SendChangesToServer)
            {
                OnSetSettings();
            }
        }
        #endregion // Timer Functions

        /// <summary>
        /// Maps the release point to a value so the thumb lands where the mouse was let go. With a
        /// width of 228, the usable track is 200 pixels, and x = 114 gives 0 + (100 * 100 / 200 +
        /// 0.5) = 50.5, which truncates to 50.
        /// </summary>
        private void ContentSensitivitySlider_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int x = e.X;
            // Any release within the 14-pixel dead zone at either end snaps to the minimum or the
            // maximum.
            if (x < c_TrackerOffset)
            {
                ContentSensitivitySlider.Value = ContentSensitivitySlider.Minimum;
            }
            else if (x >= ContentSensitivitySlider.Width - c_TrackerOffset)
            {
                ContentSensitivitySlider.Value = ContentSensitivitySlider.Maximum;
            }
            else
            {
                ContentSensitivitySlider.Value = ContentSensitivitySlider.Minimum + (int)((double)(x - c_TrackerOffset)
                                                   * (double)(ContentSensitivitySlider.Maximum - ContentSensitivitySlider.Minimum)
                                                   / (ContentSensitivitySlider.Width - 28) + 0.5);
            }
        }

        /// <summary>
        /// Every key press turns off the form's accept button. The counter's ValueChanged handler
        /// turns it back on in its finally block.
        /// </summary>
        private void ContentSensitivityCounter_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            try
            {
                // Disable the accept button while the user is typing in the content sensitivity
                Utility.EnableAcceptButton(false);

                // If the key pressed was the Enter key, then force the rest of the business rules
                // and then allow the Enter key to be pressed.
                if (e.KeyChar == (char)13)
                {
                    // All controls pass this event to their parent.  Since this control is a child
                    // of the panel control, and the panel passes this event to its parent, if the form's
                    // AcceptButton was used as the Enter key it WOULD fire.  To prevent this from happening
                    // the c_ProfileButton.AcceptButton had to be disabled.
                    ContentSensitivityCounter_ValueChanged(sender, e);
                }
            }
            catch (Exception ex)
            {
                // Exception was thrown so reenable the accept button before rethrowing the exception.
                Utility.EnableAcceptButton(true);
                // The accept button was turned back on just above, so a failure here does not
                // leave it off.
                throw ex;
            }
        }

        private void BlankPage_EnabledChanged(object sender, System.EventArgs e)
        {
            // Passes the control's own enabled state on to the group box.
            EnableControls = base.Enabled;
        }

        private void BlankPage_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            VRSHelp.ShowHelp(this, "Blank_Page.htm");
            // Marking the request handled keeps the parent from also showing help.
            hlpevent.Handled = true;
        }
    }
}
