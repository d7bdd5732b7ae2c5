// Stand-in for the scanning engine (the COM class behind CONDORCENTRALLib.ICondorAll): it keeps
// the settings in its store file (setting CONDORENGINE_STORE, default $HOME/.CondorEngine), read at
// start and written on each change, starts at the demo licence level (neither licence flag set),
// and on Apply processes its one test page again, deciding whether the page counts as blank, and
// tells the host through Rescanned.
using System;
using System.Collections.Generic;
using System.IO;
using KfxConfigIOcls;
using TRAPSETTINGSLib;

namespace CONDORCENTRALLib
{
    public class CondorAll : ICondorAll
    {
        // How much content the test page holds, on the engine's 0..255 sensitivity scale: the
        // page is blank for any sensitivity below it.
        private const int c_TestPageContent = 40;

        private readonly Dictionary<long, int> m_Settings = new Dictionary<long, int>();
        private readonly string m_Store = Environment.GetEnvironmentVariable("CONDORENGINE_STORE") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".CondorEngine");

        // Raised with the status of each rescan (the stand-in's always succeeds: 0).
        public event Action<int> Rescanned;

        public CondorAll()
        {
            Set(eCondor_SettingID.CC_BCGAccess, 9, 1);
            Set(eCondor_SettingID.CC_BCGInteractiveMode, 0, 1);
            Set(eCondor_SettingID.CC_ScannerCapabilities, 0, 4);
            Set(eCondor_SettingID.CC_Image_ColorMode_Input, 0, (int)eCondor_ColorSetting.CC_Color_Color);
            Set(eCondor_SettingID.CC_Image_ColorMode_Output, 0, (int)eCondor_ColorSetting.CC_Color_Bitonal);
            Set(eCondor_SettingID.CC_Image_ColorMode_Dialog, 0, (int)eCondor_ColorSetting.CC_Color_Bitonal);
            Set(eCondor_SettingID.CC_ClarityDetectedColorModeGray, 0, (int)eCondor_ColorSetting.CC_Color_Bitonal);
            Set(eCondor_SettingID.CC_CurrentImage_hID, 0, 1);
            Set(eCondor_SettingID.CSI_OUT_IMAGINGMODE_TYPESPEC, 0, 1);
            Set(eCondor_SettingID.CSI_INTERNAL_SERVICEMODEDETAIL, 0, 1);
            Set(eCondor_SettingID.CSI_SADVANCEDTHRESHON_IND, 9, 1);
            Set(eCondor_SettingID.CSI_SYSTEM_AUTOBRIGHTNESS, 9, 1);
            Set(eCondor_SettingID.CSI_IADVANCEDTHRESHPERFORM, 0, 3);
            Set(eCondor_SettingID.CSI_KLUT_AUTODETECTED_BRIGHTNESS, 0, 55);
            Set(eCondor_SettingID.CSI_KLUT_AUTODETECTED_CONTRAST, 0, 45);
            foreach (eCondor_SettingID id in new[] {
                eCondor_SettingID.CSI_KLUT_BRIGHTNESS_, eCondor_SettingID.CSI_KLUT_CONTRAST_,
                eCondor_SettingID.CSI_GLUT_BRIGHTNESS_, eCondor_SettingID.CSI_GLUT_CONTRAST_,
                eCondor_SettingID.CSI_xKLUT_BRIGHTNESS_, eCondor_SettingID.CSI_xKLUT_CONTRAST_ })
            {
                Set(id, 0, 50);
            }
            Set(eCondor_SettingID.CSI_OUT_AUTOBRIGHTNESS_TRAPACTION, 2, 15);
            Set(eCondor_SettingID.CSI_OUT_AUTOCONTRAST_TRAPACTION, 2, 15);
            Set((eCondor_SettingID)eCONDORSettingID.SID_CONDOR_DISCARD_BLANKS_SENSITIVITY, 0, 128);
            if (File.Exists(m_Store))
            {
                foreach (string line in File.ReadAllLines(m_Store))
                {
                    string[] pair = line.Split(' ');
                    m_Settings[long.Parse(pair[0])] = int.Parse(pair[1]);
                }
            }
            Apply();
        }

        public object GetSetting(eCondor_SettingID id, int type, int selector)
        {
            int value;
            return m_Settings.TryGetValue(Key(id, selector), out value) ? value : 0;
        }

        public object SetSetting(eCondor_SettingID id, ref object value, int type, int selector)
        {
            Set(id, selector, Convert.ToInt32(value));
            List<string> lines = new List<string>();
            foreach (KeyValuePair<long, int> setting in m_Settings)
                lines.Add(setting.Key + " " + setting.Value);
            File.WriteAllLines(m_Store, lines);
            return null;
        }

        public void Apply()
        {
            bool discard = (int)GetSetting((eCondor_SettingID)eCONDORSettingID.SID_CONDOR_DISCARD_BLANKS, 0, 0) == 1;
            int sensitivity = (int)GetSetting((eCondor_SettingID)eCONDORSettingID.SID_CONDOR_DISCARD_BLANKS_SENSITIVITY, 0, 0);
            Set((eCondor_SettingID)eTRAPSettingID.SID_RESULTS_DOC_BLANK, 0, (discard && sensitivity < c_TestPageContent) ? 1 : 0);
            if (Rescanned != null)
                Rescanned(0);
        }

        private void Set(eCondor_SettingID id, int selector, int value)
        {
            m_Settings[Key(id, selector)] = value;
        }

        private static long Key(eCondor_SettingID id, int selector)
        {
            return ((long)id << 8) | (uint)selector;
        }
    }
}
