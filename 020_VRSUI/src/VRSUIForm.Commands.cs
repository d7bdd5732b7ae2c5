namespace VRSUI
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using CONDORCENTRALLib;
	using KfxConfigIOcls;

	public partial class VRSUIForm
	{
		// The settings the tabs write, which Cancel and Reset set back to their values at show time.
		private static readonly eCondor_SettingID[] c_TabSettings = {
			eCondor_SettingID.CSI_SYSTEM_AUTOBRIGHTNESS, eCondor_SettingID.CSI_SYSTEM_AUTOCONTRAST,
			eCondor_SettingID.CSI_SADVANCEDTHRESHON_IND, eCondor_SettingID.CSI_IADVANCEDTHRESHPERFORM,
			eCondor_SettingID.CSI_KLUT_BRIGHTNESS_, eCondor_SettingID.CSI_KLUT_CONTRAST_, eCondor_SettingID.CSI_KLUT_GAMMA_,
			eCondor_SettingID.CSI_GLUT_BRIGHTNESS_, eCondor_SettingID.CSI_GLUT_CONTRAST_,
			eCondor_SettingID.CSI_xKLUT_BRIGHTNESS_, eCondor_SettingID.CSI_xKLUT_CONTRAST_, eCondor_SettingID.CSI_xKLUT_GAMMA_,
			eCondor_SettingID.CSI_XOUTCOLORCHANGERESCAN_REFRESHFACTOR,
			(eCondor_SettingID)eCONDORSettingID.SID_CONDOR_DISCARD_BLANKS,
			(eCondor_SettingID)eCONDORSettingID.SID_CONDOR_DISCARD_BLANKS_SENSITIVITY };

		private static readonly double[] c_ZoomScales = { 0, 0.25, 0.5, 1.0, 2.0 };

		#region Initialize helpers
		private void SetupAdminMenuItems()
		{
			// The Plus features item is shown by SetupControls only where the licence allows it.
			EnablePlusFeaturesMenu.Visible = false;
			mnuSep1.Visible = false;
		}

		private void InitializeKeyboardCommands()
		{
			// Enter clicks OK (the tabs switch this off while a number is typed), Esc clicks Cancel.
			Utility.SetAcceptButton(this, m_OK);
			CancelButton = m_Cancel;
		}

		private void SetupHelp()
		{
			m_HelpProvider.HelpNamespace = VRSHelp.HelpFile;
		}

		private void LaunchUpdateManager()
		{
			// Engine updates reach the window through Update(status), called by the host.
			EventLogger.log("Updates come from the host through Update");
		}
		#endregion

		#region Viewer and status
		private void UpdateViewer()
		{
			if (m_CondorSettings != null)
			{
				m_hID = (int)m_CondorSettings.GetSetting(eCondor_SettingID.CC_CurrentImage_hID, (int)eCondor_CCType.CC_CCT_INT, 0);
			}
			m_ViewerCtl.PrivateScanHID = m_hID;
			// Update hides the viewer after a failed processing; a good one shows it again.
			m_ViewerCtl.Visible = true;
			m_ViewerCtl.RefreshImage();
		}

		private void ZoomToLevel(int level)
		{
			m_ZoomLevel = (eZoomLevel)level;
			m_ViewerCtl.FitPage = (m_ZoomLevel == eZoomLevel.eFitPage);
			if (m_ZoomLevel != eZoomLevel.eFitPage)
			{
				m_ViewerCtl.ImageScale = c_ZoomScales[level];
			}
			foreach (MenuItem item in ViewMenu.MenuItems)
			{
				item.Checked = (item.Index == level);
			}
			m_ViewerCtl.PerformLayout();
		}

		private void GetStatusInformation()
		{
			m_StatusText = StringResourceManager.getString(m_PreviewMode ? "Info.VRSUI.PreviewMode" : "Info.VRSUI.DocumentMode");
		}

		private void UpdateStatusBarPanels()
		{
			m_StatusBar.Panels[1].Text = m_StatusText;
			m_StatusBar.Panels[2].Text = StringResourceManager.getString("Info.VRSUI.License." + m_LicenseLevel);
		}

		private void UpdateControls()
		{
			if (m_Clarity.Tag != null)
				m_Clarity.UpdateControls();
			if (m_BlankPage.Tag != null)
				m_BlankPage.UpdateControls();
		}
		#endregion

		#region Tabs
		private bool CheckStoppedOnFirstOrEveryPage(eCondorUIMode mode)
		{
			return (mode == eCondorUIMode.eStopOnFirstPage) || (mode == eCondorUIMode.eStopOnEveryPage);
		}

		private void GetBackgroundCapability()
		{
			// Background bleaching and saturation work on colour scans and need software VRS.
			m_BackgroundBleachCapable = m_ScannerColorCapable && m_SoftwareVRS;
			m_BackgroundSaturationCapable = m_BackgroundBleachCapable;
		}

		private void SetupPlusFeatures()
		{
			// Blank page deletion, colour and background are Plus features, which the Standard
			// licence level does not have.
			bool plus = (m_LicenseLevel != eLicenseLevel.eStandard);
			m_BlankPage.Tag = plus ? this : null;
			if (plus)
			{
				m_BlankPage.Initialize(m_CondorSettings);
			}
			m_Color.Tag = (plus && m_ScannerColorCapable) ? this : null;
			m_Background.Tag = (plus && (m_BackgroundBleachCapable || m_BackgroundSaturationCapable)) ? this : null;
		}

		private void HideNoiseIfNeeded()
		{
			m_Noise.Tag = m_SoftwareVRS ? this : null;
		}

		private void EnableMultifeedPanel(bool enable)
		{
			m_MultifeedPanel.Visible = enable;
			m_ControlsPanel.Visible = !enable;
		}

		private void LoadProfileCombo()
		{
			m_ProfileCombo.Items.Clear();
			m_ProfileCombo.Items.Add(m_Profiles.ActiveProfile);
			m_ProfileCombo.SelectedIndex = 0;
		}

		private void SetProfileComboWidth()
		{
			int width = 0;
			foreach (object item in m_ProfileCombo.Items)
			{
				width = Math.Max(width, TextRenderer.MeasureText(item.ToString(), m_ProfileCombo.Font).Width);
			}
			m_ProfileCombo.Width = width + c_ProfileComboArrow;
		}

		/// <summary>
		/// Shows a title button for each tab that is set up (its Tag holds the form) and keeps the
		/// current tab among them.
		/// </summary>
		private void BuildTitleSelectTab()
		{
			for (int i = 0; i < m_Tabs.Count; i++)
			{
				((Button)m_Buttons[i]).Visible = (((UserControl)m_Tabs[i]).Tag != null);
			}
			if (m_CurrentTab < 0 || m_CurrentTab >= m_Tabs.Count || ((UserControl)m_Tabs[m_CurrentTab]).Tag == null)
			{
				m_CurrentTab = 0;
				while (m_CurrentTab < m_Tabs.Count - 1 && ((UserControl)m_Tabs[m_CurrentTab]).Tag == null)
				{
					m_CurrentTab++;
				}
			}
		}

		/// <summary>
		/// Stacks the title buttons: those up to the current tab at the top, the rest at the bottom,
		/// and the current tab fills the space between. Docking lays out the last child first.
		/// </summary>
		private void LayoutTabs()
		{
			ArrayList order = new ArrayList();
			order.Add(m_Tabs[m_CurrentTab]);
			for (int i = m_CurrentTab + 1; i < m_Tabs.Count; i++)
			{
				((Button)m_Buttons[i]).Dock = DockStyle.Bottom;
				order.Add(m_Buttons[i]);
			}
			for (int i = m_CurrentTab; i >= 0; i--)
			{
				((Button)m_Buttons[i]).Dock = DockStyle.Top;
				order.Add(m_Buttons[i]);
			}
			m_ControlsPanel.SuspendLayout();
			for (int i = 0; i < m_Tabs.Count; i++)
			{
				((UserControl)m_Tabs[i]).Visible = (i == m_CurrentTab);
			}
			for (int i = 0; i < order.Count; i++)
			{
				m_ControlsPanel.Controls.SetChildIndex((Control)order[i], i);
			}
			m_ControlsPanel.ResumeLayout(true);
		}

		private void TitleButton_Click(object sender, EventArgs e)
		{
			m_CurrentTab = (int)((Button)sender).Tag;
			LayoutTabs();
		}

		private void ZoomMenu_Click(object sender, EventArgs e)
		{
			ZoomToLevel(((MenuItem)sender).Index);
		}
		#endregion

		#region OK, Cancel and Reset
		private void OK_Click(object sender, EventArgs e)
		{
			if (DelayButtonClick(eDelayedButtonClick.OK))
				return;
			m_OKCancelButtonClicked = true;
			EndSession();
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			if (DelayButtonClick(eDelayedButtonClick.Cancel))
				return;
			m_OKCancelButtonClicked = true;
			RestoreSessionSettings();
			EndSession();
		}

		private void Reset_Click(object sender, EventArgs e)
		{
			if (DelayButtonClick(eDelayedButtonClick.Reset))
				return;
			RestoreSessionSettings();
			Update(0);
		}

		/// <summary>
		/// A click while a change is still waiting for the settings delay is kept, and taken when
		/// the delay expires, after the change has been sent.
		/// </summary>
		private bool DelayButtonClick(eDelayedButtonClick button)
		{
			if (!VRSUIForm_SettingsDelayTimer.Enabled)
				return false;
			m_DelayedButton = button;
			return true;
		}

		private void SaveSessionSettings()
		{
			m_SessionSettings = new object[c_TabSettings.Length];
			for (int i = 0; i < c_TabSettings.Length; i++)
			{
				m_SessionSettings[i] = m_CondorSettings.GetSetting(c_TabSettings[i], (int)eCondor_CCType.CC_CCT_INT, 0);
			}
		}

		private void RestoreSessionSettings()
		{
			if (!Changed || m_SessionSettings == null || m_CondorSettings == null)
				return;
			for (int i = 0; i < c_TabSettings.Length; i++)
			{
				object value = m_SessionSettings[i];
				m_CondorSettings.SetSetting(c_TabSettings[i], ref value, 0, 0);
			}
			m_CondorSettings.Apply();
			Changed = false;
		}

		private void EndSession()
		{
			CloseForm();
			m_FormApplicationContext.ExitThread();
		}
		#endregion

		#region Form events
		private void VRSUIForm_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible && m_CondorSettings != null)
			{
				SaveSessionSettings();
			}
		}

		private void VRSUIForm_Closing(object sender, CancelEventArgs e)
		{
			// Closing the window is a Cancel; the window is hidden, not destroyed, until Terminate.
			e.Cancel = true;
			Cancel_Click(sender, e);
		}

		private void VRSUIForm_LocationOrSizeChanged(object sender, EventArgs e)
		{
			if (Visible && WindowState == FormWindowState.Normal)
			{
				m_Left = Left;
				m_Top = Top;
				m_Width = Width;
				m_Height = Height;
			}
		}
		#endregion
	}
}
