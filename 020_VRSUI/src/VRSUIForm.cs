namespace VRSUI
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Xml.Serialization;
    using Galtarix.ConfigIO;
    using VRSUIBasic;

	public partial class VRSUIForm : System.Windows.Forms.Form
	{
		//Application starting point. Get an instance of VRSUIForm and call its member
		//ShowForm to actually initialize, setup the form and show it
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		///////////////////////////////////////////////////////////////////////////
		[STAThread]
		///////////////////////////////////////////////////////////////////////////
		static void Main() 
		{
			//Create an instance of the form
			c_Form = new VRSUIForm();
			VRSUIForm form = c_Form;
			CONDORCENTRALLib.CondorAll engine = new CONDORCENTRALLib.CondorAll();
			// As the hosting application does: after each rescan, Update on the form's UI thread.
			engine.Rescanned += delegate(int status) { form.BeginInvoke(new MethodInvoker(delegate { if (form.FormShowing) form.Update(status); })); };
			c_Form.Initialize(engine);
			//Show the form
			c_Form.ShowForm();
		}


		#region Methods

        /////////////////////////////////////////////////////////////////////////
        public void Initialize(CONDORCENTRALLib.ICondorAll CondorSettings)
        /////////////////////////////////////////////////////////////////////////
        {
            try
            {


                EventLogger.log("VRSUIForm Initialize Entry");
                m_CondorSettings = CondorSettings;

                // The minimum size must be worked out first, because it also sets the default
                // width and height that the saved configuration overrides later.
                DetermineMinimumSizeRequirements();
                // Global settings are read only when CondorSettings is not null, so a null
                // argument leaves the capability flags at their defaults.
                GetGlobalSettings();
                SetupAdminMenuItems();
                InitializeKeyboardCommands();

                SetupHelp();
                LaunchUpdateManager();
            }
            finally
            {
                EventLogger.log("VRSUIForm Initialize Exit");
            }
        }

        /////////////////////////////////////////////////////////////////////////
        public void ShowForm()
        /////////////////////////////////////////////////////////////////////////
        {
            // SetupForm shows the form and reads the saved configuration, so it must run before
            // the viewer is updated and before the message loop starts.
            SetupForm();

            UpdateViewer();

            m_FormShowing = true;
            // Blocks until the application context exits. FormShowing is true only while this loop
            // is running.
            Application.Run(m_FormApplicationContext);
            m_FormShowing = false;
        }

        /////////////////////////////////////////////////////////////////////////
        new public System.Windows.Forms.DialogResult ShowDialog()
        /////////////////////////////////////////////////////////////////////////
        {
            System.Windows.Forms.MessageBox.Show(this, "You really should call ShowForm.");
            // The dialog still opens, but without SetupForm, so the saved size, tabs and controls
            // are not set up.
            return base.ShowDialog();
        }

        /////////////////////////////////////////////////////////////////////////
        public void ShowBlankPageWarningInViewer(bool bShowIt)
        /////////////////////////////////////////////////////////////////////////
        {
            m_ViewerCtl.ShowBlankPageWarning(bShowIt);
        }

        /////////////////////////////////////////////////////////////////////////
        public void StartUpdateDelayTimer(int DelayTime, object WhoCalled)
        {

            // The lock is held while the timer is stopped, retimed and restarted, so a concurrent
            // StopUpdateDelayTimer cannot interleave between these steps. Exit in finally assumes
            // Enter succeeded.
            try
            {
                // The goal of this section is to ensure that all controls are updated
                // to the current setting values in CondorSettings. We will use a one-shot
                // timer to create a delay. During this time, if the user makes any changes
                // to the controls, the delay timer is restarted. If the user does not make
                // a change in the expiration period, the timer event will occur. When the 
                // timer event occurs, it means there have been no changes in the delay period,
                // and all the VRSUI controls and the viewer should match the current
                // CondorSettings.
                System.Threading.Monitor.Enter(VRSUIForm_SettingsDelayTimer);
                // The latest caller wins. Only the tab that last restarted the timer gets
                // TimerExpired when it fires.
                m_TimingTab = WhoCalled;
                // Disabling before setting Interval and enabling again restarts the countdown from
                // zero, which is what makes each new change push the expiry back.
                VRSUIForm_SettingsDelayTimer.Enabled = false;
                VRSUIForm_SettingsDelayTimer.Interval = DelayTime;
                VRSUIForm_SettingsDelayTimer.Enabled = true;
            }
            catch (Exception exception)
            {
                EventLogger.logException(exception);
            }
            finally
            {
                System.Threading.Monitor.Exit(VRSUIForm_SettingsDelayTimer);
            }
        }

        /////////////////////////////////////////////////////////////////////////
        public void Update(int status)
        /////////////////////////////////////////////////////////////////////////
        {
            // Force the mouse cursor to be an hour glass while the form is being
            // updated.
            Cursor OriginalCursor = Cursor.Current;

            try
            {

                Cursor.Current = Cursors.WaitCursor;

                EventLogger.log("VRSUIForm Update Entry");

                SuspendFormLayout();

                // A nonzero status is only treated as an error when a hint is present. In preview
                // mode, where the hint is zero, the viewer is still refreshed whatever the status.
                if ((status != 0) && (m_Hint != 0))
                {
                    // The demo license has expired or is otherwise invalid.
                    // Display appropriate message. Application or DocMgrUsingFlatbed BCG has a hint, but 
                    // PreviewMode BCG has no hint. 
                    EventLogger.log("Nonzero status in update. Status = " + status.ToString() );
                    m_StatusBar.Panels[0].Text = 
                        string.Format(StringResourceManager.getString("Error.Viewer.NoImageWithError"), status); 
                    m_ViewerCtl.Visible = false;
                    
                }
                else
                {
                    EventLogger.log("Successful update. Updating viewer and controls");
                    // Licensing is read again before the viewer and controls are refreshed,
                    // because UpdateControls and the status bar depend on the current license
                    // level.
                    GetLicensingInformation();

                    UpdateViewer();

                    GetStatusInformation();

                    UpdateControls();
                    UpdateStatusBarPanels();
                }


            }
            catch (Exception exception)

            {
                EventLogger.logException(exception);


                string sMsg =
                    StringResourceManager.getString("Info.VRSUI.ErrorCaption") + " " +
                    StringResourceManager.getString("Info.VRSUI.WhileUpdatingVRSUI");
                System.Windows.Forms.MessageBox.Show(exception.Message, sMsg);

            }
            finally
            {

                // Layout is resumed in the finally block so a failed update never leaves the
                // panels suspended. PerformLayout and LayoutTabs then run a single layout pass
                // after all the changes.
                ResumeFormLayout(false);
                this.PerformLayout();

                LayoutTabs();

                EventLogger.log("VRSUIForm Update Exit");

                // The cursor saved on entry is restored here even when the update throws.
                Cursor.Current = OriginalCursor;
            }
        }

        /////////////////////////////////////////////////////////////////////////
        public void Terminate()
        /////////////////////////////////////////////////////////////////////////
        {
            try
            {
                EventLogger.log("VRSUIForm Terminate Entry");
                m_FormShowing = false;
                // The settings reference is dropped before the tabs are terminated, so nothing in
                // this method reads settings after this point.
                m_CondorSettings = null;
                EventLogger.log("Terminating viewer");
                m_hID = 0;
                EventLogger.log("Terminating controls");
                if (m_ViewerCtl != null)
                {
                    m_ViewerCtl.Terminate();
                }

                if (m_Color != null)
                    m_Color.Terminate();

                if (m_Clarity != null)
                    m_Clarity.Terminate();

                if (m_Noise != null)
                    m_Noise.Terminate();

                if (m_Skew != null)
                    m_Skew.Terminate();

                if (m_BlankPage != null)
                    m_BlankPage.Terminate();

                if (m_Background != null)
                    m_Background.Terminate();

                EventLogger.log("Terminating profiles");
                if (m_Profiles != null)
                {
                    m_Profiles.Terminate();
                }

                if (m_HelpProvider != null)
                    m_HelpProvider.Dispose();

                VRSHelp.CloseHelp();
                // Disposes this form. Every path that uses the form after Terminate must check
                // FormShowing or recreate it.
                this.Dispose();


            }
            catch (Exception exception)
            {
                EventLogger.logException(exception);

                string sMsg =
                    StringResourceManager.getString("Info.VRSUI.ErrorCaption") + " " +
                    StringResourceManager.getString("Info.VRSUI.WhileTerminatingVRSUI");
                VRSMessageBox.Show(sMsg, exception);                

            }
            finally
            {
                EventLogger.log("VRSUIForm Terminate Exit");
            }
        }

        public void SetStatus(string msg)
        {
            m_StatusBar.Panels[0].Text = msg;
        }
        #endregion

        #region Properties
        /////////////////////////////////////////////////////////////////////////
        public bool ShowViewerOnly
        /////////////////////////////////////////////////////////////////////////
        {
            get
            {
                return m_ViewerOnly;
            }

            set
            {
                m_ViewerOnly = value;
            }
        }

        /////////////////////////////////////////////////////////////////////////
        public static bool Changed
        /////////////////////////////////////////////////////////////////////////
        {
            get
            {
                return (s_Changed.Value);
            }
            set
            {

                // The lock is taken on the s_Changed object itself, so that object must never be
                // replaced, or readers and writers would lock different objects.
                System.Threading.Monitor.Enter(s_Changed);
                s_Changed.Value = value;
                System.Threading.Monitor.Exit(s_Changed);
            }
        }

        /////////////////////////////////////////////////////////////////////////
        public int Hint
        /////////////////////////////////////////////////////////////////////////
        {
            get
            {
                return m_Hint;
            }
            set
            {
                // The top byte of the value carries a UI mode and the low 24 bits the hint; for
                // example 0x02000005 gives mode 2 and hint 5. A hint of zero puts the form in
                // preview mode.
                int mode = value >> 24;
                m_Hint = value & 0x00FFFFFF;
                if (m_Hint == 0)
                {
                    m_PreviewMode = true;
                }
                else
                {
                    m_PreviewMode = false;
                }

                // The mode is taken from the raw value with an arithmetic shift, so a value with
                // the top bit set yields a negative mode before the enum cast.
                m_StoppedOnFirstOrEveryPage = CheckStoppedOnFirstOrEveryPage((eCondorUIMode)mode);
            }
        }

        /////////////////////////////////////////////////////////////////////////
        public bool PreviewMode
        /////////////////////////////////////////////////////////////////////////
        {
            get
            {
                return m_PreviewMode;
            }
        }

        /////////////////////////////////////////////////////////////////////////
        public eLicenseLevel LicenseLevel
        /////////////////////////////////////////////////////////////////////////
        {
            get
            {
                return m_LicenseLevel;
            }
        }

        /////////////////////////////////////////////////////////////////////////
        public bool BBHScanner
        /////////////////////////////////////////////////////////////////////////
        {
            get
            {
                return m_BBHScanner;
            }
        }
        
        /////////////////////////////////////////////////////////////////////////
        public bool ScanningInColor
        /////////////////////////////////////////////////////////////////////////
        {
            get
            {
                return m_ScanningInColor;
            }
        }

        /////////////////////////////////////////////////////////////////////////
        public bool FormShowing
        /////////////////////////////////////////////////////////////////////////
        {
            get
            {
                return m_FormShowing;
            }
            set
            {
                m_FormShowing = value;
            }
        }

        /////////////////////////////////////////////////////////////////////////
        public static bool BackgroundBleachCapable
        /////////////////////////////////////////////////////////////////////////
        {
            get
            {
                return m_BackgroundBleachCapable;
            }
        }
        
        /////////////////////////////////////////////////////////////////////////
        public static bool BackgroundSaturationCapable
        /////////////////////////////////////////////////////////////////////////
        {
            get
            {
                return m_BackgroundSaturationCapable;
            }
        }
        #endregion

        #region Local Methods
        /////////////////////////////////////////////////////////////////////////
        private void SetupForm()
        /////////////////////////////////////////////////////////////////////////
        {

            EventLogger.log("VRSUIForm SetupForm Entry");
            // Temporarily suspend the layout functions of the controls to speed
            // up the initial setup process.
            SuspendFormLayout();

            try
            {

                GetConfigurationInformation();

                m_VRSAdjustmentsPanel.Visible = true; // For 3.7, always show VRS Adjustments, since VRS is always licensed.
                m_VRSAdjustmentsLabel.Visible = true; // For 3.7, always show VRS Adjustments, since VRS is always licensed.

                // Show the controls panel.
                m_ControlsPanel.Visible = true;

                // Show the commands panel.
                m_CommandsPanel.Visible = true;

                // Change the tab windows to fit the sub-windows
                foreach (UserControl tab in m_Tabs)
                {
                    ((UserControl)tab).Dock = DockStyle.Fill;
                }

                SetupControls();

                // The adjustments panel was made visible above; viewer-only mode hides it again
                // after the controls are set up.
                if (m_ViewerOnly)
                {
                    m_VRSAdjustmentsPanel.Visible = false;
                    // We don't need to call PerformLayout here because it's called in ResumeFormLayout
                }
                else
                {
                    m_VRSAdjustmentsPanel.Visible = true;
                }

                // Update the tab controls so that the proper tabs are showing and tab positions are
                // correct, based on what "m_LicenseLevel", "m_PreviewMode" and "m_MultifeedMode" are set to.
                BuildTitleSelectTab();

                m_MultifeedPanel.Dock = DockStyle.Fill;

                // The multifeed panel is enabled only when trapping on multifeed in image mode
                // without auto-resolve.
                if (m_TrapWithMultifeed && (m_MultifeedMode == eMultifeedMode.MULTIFEED_MODE_IMAGE_NO_AUTORESOLVE))
                {
                    EnableMultifeedPanel(true);
                }
                else
                {
                    EnableMultifeedPanel(false);
                }


                // The Changed flag and any pending button are reset before showing the form, so
                // that setup itself never counts as a user change.
                Changed = false;
                this.m_DelayedButton = eDelayedButtonClick.None;
                // Show must come before the window state is applied and before the viewer is
                // initialized, because both need the window to exist.
                Show();
                this.WindowState = m_WindowState;

                SetProfileComboWidth();
                m_ViewerCtl.Initialize();

            }
            finally
            {

                // Resume the layout functions of the controls now that
                // we are done adding controls and initializing the
                // form to operate.
                ResumeFormLayout(false);
                this.PerformLayout();

                LayoutTabs();
                EventLogger.log("VRSUIForm SetupForm Exit");
            }
        }

        /////////////////////////////////////////////////////////////////////////
        private void CloseForm()
        /////////////////////////////////////////////////////////////////////////
        {
            // Temporarily suspend the layout functions of the controls to speed
            // up the initial setup process.
            SuspendFormLayout();

            try
            {

                // The configuration is saved before Hide, while the window still has the size and
                // state the user left it in.
                SaveConfigurationInformation();

                m_ViewerCtl.Terminate();
                Hide();
            }
            finally
            {

                // Resume the layout functions of the controls now that
                // we are done adding controls
                ResumeFormLayout(false);
            }
        }

        /////////////////////////////////////////////////////////////////////////
        private void SetupControls()
        /////////////////////////////////////////////////////////////////////////
        {
            try
            {
                EventLogger.log("VRSUIForm SetupControls Entry");


                m_OKCancelButtonClicked = false;
                m_CurrentTooltipItem = null;
                m_CurrentTooltip = null;

                GetLicensingInformation();

                // Set the global VRS Control Panel Width to the required width
                if (m_VRSAdjustmentsPanel.Width < m_RequiredControlPanelWidth + 4)
                {
                    m_VRSAdjustmentsPanel.Width = m_RequiredControlPanelWidth + 4;
                }

                // if we are not in preview mode, the tools menu is hidden.
                if (!m_PreviewMode)
                {
                    ToolsMenu.Visible = false;
                }
                else
                {
                    ToolsMenu.Visible = true;
                }

                // Initialize Profiles    
                m_Profiles.Initialize(m_CondorSettings, this);
                // The default profile cannot be overwritten, so Save is disabled while it is
                // active.
                SaveProfileMenu.Enabled = !m_Profiles.IsDefaultProfile(m_Profiles.ActiveProfile);
                LoadProfileCombo();

                // Setup Standard Controls
                if (m_ScannerSettingsCapable && m_PreviewMode)
                {
                    Utility.EnableCommandButton(tbrSettings, true); 
                    ScannerDriverSettingsMenu.Enabled = true;
                    EventLogger.log("Scanner Settings menu and toolbar enabled");
                }
                else
                {
                    Utility.EnableCommandButton(tbrSettings, false); 
                    ScannerDriverSettingsMenu.Enabled = false;
                    EventLogger.log("Scanner Settings menu and toolbar disabled");
                }

                ZoomToLevel((int)m_ZoomLevel);

                // Setup All Other Controls

                GetColorModeSettings();

                if (m_InteractiveBCG || (m_Hint != 0))
                {
                    EventLogger.log("Clarity tab is enabled");
                    // Enable the tab and call the clarity tab initialization.
                    m_Clarity.Tag = this;
                    m_Clarity.Enabled = true;

                    m_Clarity.InputColorMode = m_InputColor;
                    m_Clarity.OutputColorMode = m_OutputColor;
                    // set the selectable color state. At the Standard licensing level,
                    // this must always be false.
                    m_Clarity.Initialize(m_CondorSettings,
                        m_ScanningInColor && (m_LicenseLevel != eLicenseLevel.eStandard),
                        m_DetectedColor,
                        m_BBHScanner);
                }
                else
                {
                    EventLogger.log("Clarity tab is disabled");
                    // Disable the tab
                    m_Clarity.Tag = null;
                }





                // All license levels have access to Skew.
                EventLogger.log("Initializing Skew tab");
                m_Skew.Tag = this;
                m_Skew.Enabled = true;
                m_Skew.Initialize(m_CondorSettings, m_LicenseLevel != eLicenseLevel.eStandard, m_BBHScanner);
                
                // The color modes must be read before Plus setup and before the grayscale viewer
                // flag below. They are also read before the Clarity setup above.
                GetColorModeSettings();
                SetupPlusFeatures();
                EventLogger.log("Initializing Noise tab");
                m_Noise.Initialize(m_CondorSettings, m_SoftwareVRS);
                HideNoiseIfNeeded();

                // Licensing and Preview Mode - Only available if there is a license and we are in Preview mode
                if (m_PreviewMode && (m_LicenseLevel == eLicenseLevel.eStandard || m_LicenseLevel == eLicenseLevel.eStandardDemo))
                {
                    // Show the Enable Plus Menu Item
                    EnablePlusFeaturesMenu.Visible = true;
                    EnablePlusFeaturesMenu.Enabled = true;
                    mnuSep1.Visible = true;

                    if (m_LicenseLevel == eLicenseLevel.eStandardDemo)
                    {
                        EnablePlusFeaturesMenu.Checked = true;
                    }
                    else
                    {
                        EnablePlusFeaturesMenu.Checked = false;
                    }
                }
                else
                {
                    // Hide the Enable Plus Menu Item
                    EnablePlusFeaturesMenu.Enabled = false;
                    EnablePlusFeaturesMenu.Visible = false;
                    EnablePlusFeaturesMenu.Checked = false;
                    mnuSep1.Visible = false;
                    EventLogger.log("Enable Plus Features menu is not visible");
                }


                if (m_OutputColor == eColorMode.eGrayscale)
                {
                    m_ViewerCtl.Gray = true;
                }
                else
                {
                    m_ViewerCtl.Gray = false;
                }


                // Get status information, which indicates if VRS is suspended or not.
                GetStatusInformation();
                UpdateStatusBarPanels();
            }
            finally
            {
                EventLogger.log("VRSUIForm SetupControls Exit");
            }
        }

        /////////////////////////////////////////////////////////////////////////
        private void VRSUIForm_SettingsDelayTimer_Expired(object sender, System.EventArgs e)
        /////////////////////////////////////////////////////////////////////////
        {

            EventLogger.log("Timer Initiated by " + sender.ToString());

            // The timer is stopped first so this handler runs once per quiet period rather than
            // repeating.
            StopUpdateDelayTimer();

            // Force the mouse cursor to be an hour glass while changes to the viewer
            // are being made.
            this.Cursor = Cursors.WaitCursor;
            m_ViewerCtl.Cursor = Cursor.Current;


            // Find out which component called the timer and
            // update the viewer based upon the component's settings.
            if (m_TimingTab.Equals(m_Clarity))
            {
                m_Clarity.TimerExpired(sender, e);
            }
            else if (m_TimingTab.Equals(m_Noise))
            {
                m_Noise.TimerExpired(sender, e);
            }
            else if (m_TimingTab.Equals(m_Skew))
            {
                m_Skew.TimerExpired(sender, e);
            }
            else if (m_TimingTab.Equals(m_Color))
            {
                m_Color.TimerExpired(sender, e);
            }
            else if (m_TimingTab.Equals(m_Background))
            {
                m_Background.TimerExpired(sender, e);
            }
            else if (m_TimingTab.Equals(m_BlankPage))
            {
                m_BlankPage.TimerExpired(sender, e);
            }

            // Restore the mouse cursor
            this.Cursor = Cursors.Default;
            m_ViewerCtl.Cursor = Cursors.Default;


            // Take any pressed command buttons
            switch (m_DelayedButton)
            {
                case eDelayedButtonClick.OK:
                    OK_Click(sender, e);
                    break;
                case eDelayedButtonClick.Cancel:
                    Cancel_Click(sender, e);
                    break;
                case eDelayedButtonClick.Reset:
                    Reset_Click(sender, e);
                    break;
            }
            // Cleared after the replay so the same click is never applied twice.
            m_DelayedButton = eDelayedButtonClick.None;

        }
        
        /////////////////////////////////////////////////////////////////////////
        private void SuspendFormLayout()
        /////////////////////////////////////////////////////////////////////////
        {

            // Temporarily suspend the layout functions of the controls to speed
            // up the initial setup process.
            this.ToolbarPanel.SuspendLayout();
            this.MainToolbarPanel.SuspendLayout();
            this.m_MainPanel.SuspendLayout();
            this.m_ViewerPanel.SuspendLayout();
            this.m_VRSAdjustmentsPanel.SuspendLayout();
            this.m_ControlsPanel.SuspendLayout();
            this.m_CommandsPanel.SuspendLayout();
            this.m_MultifeedPanel.SuspendLayout();
            this.SuspendLayout();
        }

        /////////////////////////////////////////////////////////////////////////
        private void ResumeFormLayout(bool layoutNow)
        /////////////////////////////////////////////////////////////////////////
        {

            // Resume the layout functions of the controls now that
            // we are done adding controls
            this.ToolbarPanel.ResumeLayout(layoutNow);
            this.MainToolbarPanel.ResumeLayout(layoutNow);
            this.m_MainPanel.ResumeLayout(layoutNow);
            this.m_ViewerPanel.ResumeLayout(layoutNow);
            this.m_VRSAdjustmentsPanel.ResumeLayout(layoutNow);
            this.m_ControlsPanel.ResumeLayout(layoutNow);
            this.m_CommandsPanel.ResumeLayout(layoutNow);
            this.m_MultifeedPanel.ResumeLayout(layoutNow);
            this.ResumeLayout(layoutNow);

        }

        /////////////////////////////////////////////////////////////////////////
        private void StopUpdateDelayTimer()
        {
            try
            {
                System.Threading.Monitor.Enter(VRSUIForm_SettingsDelayTimer);
                VRSUIForm_SettingsDelayTimer.Enabled = false;

            }
            catch (Exception exception)
            {
                EventLogger.logException(exception);
            }
            finally
            {
                System.Threading.Monitor.Exit(VRSUIForm_SettingsDelayTimer);
            }
        }
        #region Configuration
        /////////////////////////////////////////////////////////////////////////
        private void DetermineMinimumSizeRequirements()
        /////////////////////////////////////////////////////////////////////////
        {

            try
            {
                EventLogger.log("VRSUIForm DetermineMinimumSizeRequirements Entry");
                // Set the size of the columns in the tab control.
                m_RequiredControlPanelWidth = 100;
			
                Size tempSize;

                // The size stored by this function is the size of the VRS Adjustments panel.
                // The VRS Adjustments panel cannot be sized less than these values.

                // Check the size that each of the tabs requires
                for (int i=0; i < m_TabSizes.Count; i++)
                {
                    tempSize = (Size)m_TabSizes[i];
                    if (tempSize.Width > m_RequiredControlPanelWidth)
                    {
                        m_RequiredControlPanelWidth = tempSize.Width;
                    }
                }
            
                // Check to see if the Multifeed option requires more width
                if (m_MultifeedPanelSize.Width > m_RequiredControlPanelWidth)
                {
                    m_RequiredControlPanelWidth = m_MultifeedPanelSize.Width;
                }

                m_RequiredControlPanelWidth += c_ProfileComboArrow;
			

                // Check to see if the command button area requires more width
                int commandButtonRequiredWidth = m_OK.Width + m_Cancel.Width + m_Reset.Width + 24; // Space horizontally
                if (m_RequiredControlPanelWidth < commandButtonRequiredWidth)
                {
                    m_RequiredControlPanelWidth = commandButtonRequiredWidth;
                }

                // Need to make sure that the requiredControlPanelWidth is an
                // even number for the Graphics.FillRectangle function.
                if (m_RequiredControlPanelWidth % 2 == 1)
                {
                    m_RequiredControlPanelWidth++;
                }


                // MinimumWidth is the width of the viewer area plus the required control panel width.
                m_MinimumWidth = m_RequiredControlPanelWidth + 150 + 4;


                // Minimum Height is sum of the following:
                //     title buttons - m_BtnClarity.Height for each button
                //     commandsPanel height - m_CommandsPanel.Height
                //     VRS Adjustments label and the viewer area (top and bottom separator lines)
                m_MinimumHeight = m_BtnClarity.Height * m_Buttons.Count    // Titles
                    + m_CommandsPanel.Height    // Commands  panel
                    + 4 + m_VRSAdjustmentsLabel.Height + 100 + 4; // VRS Adjustment panel

                int newMinWidth = m_MinimumWidth;
                // The non-client height, meaning the title bar and borders, is added so that the
                // minimum applies to the client area.
                int newMinHeight = m_MinimumHeight + this.Height - this.ClientRectangle.Height;
                this.MinimumSize = new System.Drawing.Size(newMinWidth, newMinHeight);


                // These become the default size when no saved size exists, because
                // GetConfigurationInformation passes them as the fallback values.
                m_Width = m_MinimumWidth;
                m_Height = m_MinimumHeight;
                EventLogger.log("VRSUIForm Minimum Width = " + m_MinimumWidth + ", Minimum Height = " + m_MinimumHeight);
            }
            finally
            {
                EventLogger.log("VRSUIForm DetermineMinimumSizeRequirements Exit");
            }
        }

        /////////////////////////////////////////////////////////////////////////
        private void GetConfigurationInformation()
        /////////////////////////////////////////////////////////////////////////
        {

            try
            {

                EventLogger.log("VRSUIForm GetConfigurationInformation Entry");
                int displayState = 2; // Default is maximized 

                // Get the view size and location
                EventLogger.log("Getting form information from configuration file");

                // Get values from configuration i.e. registry
                m_Left = Configuration.GetSetting(c_VRSUISection, "X", m_Left);
                m_Top = Configuration.GetSetting(c_VRSUISection, "Y", m_Top);
                m_Width = Configuration.GetSetting(c_VRSUISection, "W", m_Width);
                m_Height = Configuration.GetSetting(c_VRSUISection, "H", m_Height);
                displayState = Configuration.GetSetting(c_VRSUISection, "S", displayState);

                // Verify values, coerce as needed
                if ((m_Left < 0) || (m_Left > Screen.PrimaryScreen.Bounds.Width))
                {
                    m_Left = 0;
                }

                if ((m_Top < 0) || (m_Top > Screen.PrimaryScreen.Bounds.Height))
                {
                    m_Top = 0;
                }

                if ((m_Width <= 0) || (m_Width > Screen.PrimaryScreen.Bounds.Width))
                {
                    m_Width = Screen.PrimaryScreen.Bounds.Width * 3/4;
                }

                if ((m_Height <= 0) || (m_Height > Screen.PrimaryScreen.Bounds.Height))
                {
                    m_Height = Screen.PrimaryScreen.Bounds.Height * 3/4;
                }

                // Set Values
                this.Left = m_Left;
                this.Top = m_Top;
                this.Width = m_Width;
                this.Height = m_Height;
                EventLogger.log("Form location information: (" + m_Left + ", " + m_Top + ", " + m_Width + ", " + m_Height + ")");


                // A stored 0 is treated as normal (1), so only 2 maximizes the window.
                if (displayState == 0)
                    displayState = 1;

                if (displayState == 2)
                {
                    EventLogger.log("Form size maximized");
                }
                else
                {
                    EventLogger.log("Form size is normal");
                }
            
                // Whats odd about the next comparison is that its reversed.
                // In windows, the value of normal window is 1, not 0.
                // I set it to this so that I would have
                // default behavior upon an initial configuration.
                // Theoretically 0 will never be the value, since
                // we don't let the user determine if the window
                // is minimized or not.
                if (displayState == 2)
                {
                    m_WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
                else
                {
                    m_WindowState = System.Windows.Forms.FormWindowState.Normal;
                }

                // The last tab defaults to 0 when nothing is saved.
                m_CurrentTab = Configuration.GetSetting( c_VRSUISection, c_LastTab, 0);
            }
            finally
            {
                EventLogger.log("VRSUIForm GetConfigurationInformation Exit");
            }
        }

        /////////////////////////////////////////////////////////////////////////
        private void SaveConfigurationInformation()
        /////////////////////////////////////////////////////////////////////////
        {
            // The size configuration settings are stored here rather than
            // in the WM_DestroyHandler because changing the size of the window to
            // full screen causes a change in the size and display mode of the
            // window, and when the window is closed, the settings are always the
            // set to the last stored size, instead of the size when the window
            // was closed.

            Configuration.SaveSetting(c_VRSUISection, c_LastTab, m_CurrentTab);
            // Left, Top, Width and Height are saved from the m_ fields, not read from the window,
            // so they must be kept current elsewhere for the last size to persist.
            Configuration.SaveSetting(c_VRSUISection, "X", m_Left);
            Configuration.SaveSetting(c_VRSUISection, "Y", m_Top);
            Configuration.SaveSetting(c_VRSUISection, "W", m_Width);
            Configuration.SaveSetting(c_VRSUISection, "H", m_Height);
            // Minimized is saved as normal, so the window never reopens minimized.
            if (WindowState == System.Windows.Forms.FormWindowState.Maximized)
            {
                Configuration.SaveSetting(c_VRSUISection, "S", 2); // maximized
            }
            else
            {
                Configuration.SaveSetting(c_VRSUISection, "S", 1); // normal
            }
        }

        /////////////////////////////////////////////////////////////////////////
        private void GetGlobalSettings()
        /////////////////////////////////////////////////////////////////////////
        {

            try
            {
                EventLogger.log("VRSUIForm GetGlobalSettings Entry");

                if (m_CondorSettings != null)
                {
                    int value;
                    // The scanner settings command is enabled only when the client interface
                    // setting is exactly 0.
                    value = (int)(m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CC_ClientAPI_ClientInterface,
                        (int)CONDORCENTRALLib.eCondor_CCType.CC_CCT_INT,
                        0));

                    // Original PictureControl checked ClientIF for 0 (ClientInterfaceImage) to determine
                    // if the scanner settings were capable.
                    // Other old MFC code checked for <= 9 which is eClientInterface_Image .
                    // Some new MFC code removed the check of ClientInterface since its not likely
                    // that the post processor would be doing anything to proundce tye abbreviated 
                    // dialog.
                    m_ScannerSettingsCapable = (value == 0);


                    EventLogger.log("Scanner Settings Capable = " + m_ScannerSettingsCapable);

                    int iNewBcg = (int)(m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CC_BCGInteractiveMode,
                        (int)CONDORCENTRALLib.eCondor_CCType.CC_CCT_INT,
                        0));

                    if (iNewBcg == 1)
                        m_InteractiveBCG = true;
                    else
                        m_InteractiveBCG = false;

                    EventLogger.log("Interactive BCG = " + m_InteractiveBCG);

                    // The BCG access setting defaults to 9, so when it is missing, software VRS
                    // stays off; only the value 1 turns it on.
                    value = (int)(m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CC_BCGAccess,
                        (int)CONDORCENTRALLib.eCondor_CCType.CC_CCT_INT,
                        9));

                    if (value == 1)
                        m_SoftwareVRS = true;
                    else
                        m_SoftwareVRS = false;

                    EventLogger.log("Software VRS = " + m_SoftwareVRS);

                    int scannerCaps;
                    scannerCaps = (int)(m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CC_ScannerCapabilities,
                        (int)CONDORCENTRALLib.eCondor_CCType.CC_CCT_INT,
                        0));

                    // Bit 2 (mask 4) of the scanner capabilities marks color support.
                    if ((scannerCaps & 4) != 0)
                        m_ScannerColorCapable = true;
                    else
                        m_ScannerColorCapable = false;
                    
                    EventLogger.log("Scanner color capable = " + m_ScannerColorCapable);

                    value = (int)(m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CC_IsBBHScanner,
                                                              (int)CONDORCENTRALLib.eCondor_CCType.CC_CCT_INT,
                                                              0));
                    m_BBHScanner = (value == 1)?true:false;
                    EventLogger.log("BBH Scanner = " + m_BBHScanner);
                    
                    this.GetBackgroundCapability();
                }
            }
            finally
            {
                EventLogger.log("VRSUIForm GetGlobalSettings Exit");
            }
        }

        /////////////////////////////////////////////////////////////////////////
        private void GetColorModeSettings()
        /////////////////////////////////////////////////////////////////////////
        {
            try
            {
                EventLogger.log("VRSUIForm GetColorModeSettings Entry");
                // A value outside the three known modes leaves the previous mode in place. The
                // fallbacks below apply only while a mode is still eNone.
                int value = (int)(m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CC_Image_ColorMode_Input,
                    (int)CONDORCENTRALLib.eCondor_CCType.CC_CCT_INT,
                    0));
                switch (value)
                {
                    case (int)CONDORCENTRALLib.eCondor_ColorSetting.CC_Color_Color:
                        m_InputColor = eColorMode.eColor;
                        break;
                    case (int)CONDORCENTRALLib.eCondor_ColorSetting.CC_Color_Grayscale:
                        m_InputColor = eColorMode.eGrayscale;
                        break;
                    case (int)CONDORCENTRALLib.eCondor_ColorSetting.CC_Color_Bitonal:
                        m_InputColor = eColorMode.eBitonal;
                        break;
                }

                value = (int)(m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CC_Image_ColorMode_Output,
                    (int)CONDORCENTRALLib.eCondor_CCType.CC_CCT_INT,
                    0));
                switch (value)
                {
                    case (int)CONDORCENTRALLib.eCondor_ColorSetting.CC_Color_Color:
                        m_OutputColor = eColorMode.eColor;
                        break;
                    case (int)CONDORCENTRALLib.eCondor_ColorSetting.CC_Color_Grayscale:
                        m_OutputColor = eColorMode.eGrayscale;
                        break;
                    case (int)CONDORCENTRALLib.eCondor_ColorSetting.CC_Color_Bitonal:
                        m_OutputColor = eColorMode.eBitonal;
                        break;
                }

                value = (int)(m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CC_Image_ColorMode_Dialog,
                    (int)CONDORCENTRALLib.eCondor_CCType.CC_CCT_INT,
                    0));
                switch (value)
                {
                    case (int)CONDORCENTRALLib.eCondor_ColorSetting.CC_Color_Color:
                        m_DialogColor = eColorMode.eColor;
                        break;
                    case (int)CONDORCENTRALLib.eCondor_ColorSetting.CC_Color_Grayscale:
                        m_DialogColor = eColorMode.eGrayscale;
                        break;
                    case (int)CONDORCENTRALLib.eCondor_ColorSetting.CC_Color_Bitonal:
                        m_DialogColor = eColorMode.eBitonal;
                        break;
                }

                // We should never have a non-color mode for any of the color modes, including
                // dialog color. If this happens, Condor properties may be manipulated outside
                // of Condor. Condor should report the problem and suggest the user reinstall.
                // To avoid any potential crash in code that runs through here, fall back to
                // bitonality.
                if (m_InputColor == eColorMode.eNone)
                {
                    m_InputColor = eColorMode.eBitonal;
                }

                if (m_OutputColor == eColorMode.eNone)
                {
                    m_OutputColor = eColorMode.eBitonal;
                }

                if (m_DialogColor == eColorMode.eNone)
                {
                    // Dialog color falls back to the output color, not to bitonal, so it must be
                    // set after the output fallback.
                    m_DialogColor = m_OutputColor;
                }

                m_ScanningInColor = (m_OutputColor == eColorMode.eColor);

                int sings;
                // The detected color is read from a different setting for color output than for
                // gray or bitonal output. An unknown value leaves m_DetectedColor unchanged.
                if (m_ScanningInColor)
                {
                    sings = (int)(m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CC_ClarityDetectedColorMode,
                        (int)CONDORCENTRALLib.eCondor_CCType.CC_CCT_INT,
                        0));
                }
                else
                {
                    sings = (int)(m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CC_ClarityDetectedColorModeGray,
                        (int)CONDORCENTRALLib.eCondor_CCType.CC_CCT_INT,
                        0));
                }

                if (sings == (int)CONDORCENTRALLib.eCondor_ColorSetting.CC_Color_Color)
                {
                    m_DetectedColor = eColorMode.eColor;
                }
                else if (sings == (int)CONDORCENTRALLib.eCondor_ColorSetting.CC_Color_Grayscale)
                {
                    m_DetectedColor = eColorMode.eGrayscale;
                }
                else if (sings == (int)CONDORCENTRALLib.eCondor_ColorSetting.CC_Color_Bitonal)
                {
                    m_DetectedColor = eColorMode.eBitonal;
                }
                EventLogger.log(" Input color is " + m_InputColor.ToString() + " Output color is " + m_OutputColor.ToString() + " Dialog color is " + m_DialogColor.ToString() + " Detected color is " + m_DetectedColor.ToString());
                
            }
            finally
            {
                EventLogger.log("VRSUIForm GetColorModeSettings Exit");
            }
        }
        #endregion Configuration

        #region Licensing
        /////////////////////////////////////////////////////////////////////////
        private void GetLicensingInformation()
        /////////////////////////////////////////////////////////////////////////
        {

            try
            {
                EventLogger.log("VRSUIForm GetLicensingLevel Entry");

                // Starts from demo and only steps up when a licensing flag reads 1. Standard set
                // gives Standard, or StandardDemo when the demo flag is also set. Standard clear
                // with the demo flag set gives Plus, and neither flag leaves Demo.
                m_LicenseLevel = eLicenseLevel.eDemo;

                int value = (int)(m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CC_Licensing_Level_Standard,
                    (int)CONDORCENTRALLib.eCondor_CCType.CC_CCT_INT,
                    0));
                if (value == 1)
                {
                    m_LicenseLevel = eLicenseLevel.eStandard;

                    // The demo flag means a different level depending on the standard flag, so
                    // both reads are needed and their order matters.
                    value = (int)(m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CC_Licensing_Level_Demo,
                        (int)CONDORCENTRALLib.eCondor_CCType.CC_CCT_INT,
                        0));
                    if (value == 1)
                    {
                        m_LicenseLevel = eLicenseLevel.eStandardDemo;
                    }
                }
                else
                {
                    value = (int)(m_CondorSettings.GetSetting(CONDORCENTRALLib.eCondor_SettingID.CC_Licensing_Level_Demo,
                        (int)CONDORCENTRALLib.eCondor_CCType.CC_CCT_INT,
                        0));
                    if (value == 1)
                    {
                        m_LicenseLevel = eLicenseLevel.ePlus;
                    }
                }
                EventLogger.log("License level = " + m_LicenseLevel);

            }
            finally
            {
                EventLogger.log("VRSUIForm GetLicensingLevel Exit");
            }
        }
        #endregion Licensing

        #endregion Local Methods
    }
}
