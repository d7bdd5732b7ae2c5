// Stand-in for the scanning engine's COM interop type libraries: the setting ids of
// CONDORCENTRALLib, TRAPSETTINGSLib and KfxConfigIOcls and the engine's ICondorAll interface,
// with only the members the settings window (part 020) uses.
namespace CONDORCENTRALLib
{
    public enum eCondor_SettingID
    {
        CC_BCGAccess = 1, CC_BCGInteractiveMode, CC_ClarityDetectedColorMode, CC_ClarityDetectedColorModeGray,
        CC_ClientAPI_ClientInterface, CC_Image_ColorMode_Dialog, CC_Image_ColorMode_Input, CC_Image_ColorMode_Output,
        CC_IsBBHScanner, CC_Licensing_Level_Demo, CC_Licensing_Level_Standard, CC_ScannerCapabilities, CC_CurrentImage_hID,
        CSI_GLO_SYSTEM_AUTOLEVELIZE = 100, CSI_GLUT_BRIGHTNESS_, CSI_GLUT_CONTRAST_, CSI_IADVANCEDTHRESHPERFORM,
        CSI_INTERNALCURRENTIMAGECOLOR, CSI_INTERNAL_SERVICEMODEDETAIL, CSI_KLUT_AUTODETECTED_BRIGHTNESS,
        CSI_KLUT_AUTODETECTED_CONTRAST, CSI_KLUT_BRIGHTNESS_, CSI_KLUT_CONTRAST_, CSI_KLUT_GAMMA_,
        CSI_KV_COLORSWITCHING_ENABLE, CSI_KV_COLOR_DECISION_METHOD, CSI_KV_COLOR_TYPESPEC,
        CSI_OUT_AUTOBRIGHTNESS_TRAPACTION, CSI_OUT_AUTOCONTRAST_TRAPACTION, CSI_OUT_IMAGINGMODE_TYPESPEC,
        CSI_SADVANCEDTHRESHON_IND, CSI_STANDALONE_TWAIN_FORCE_NOLEVELIZE, CSI_SYSTEM_AUTOBRIGHTNESS,
        CSI_SYSTEM_AUTOCONTRAST, CSI_XOUTCOLORCHANGERESCAN_REFRESHFACTOR, CSI_xKLUT_BRIGHTNESS_,
        CSI_xKLUT_CONTRAST_, CSI_xKLUT_GAMMA_, CSI_xKV_COLORDETECT_COLORTYPESPEC,
        CSI_xKV_COLORDETECT_DECISIONMETH, CSI_xKV_HYBCOLORSWITCH_ENABLE
    }

    public enum eCondor_CCType { CC_CCT_INT = 0 }

    public enum eCondor_ColorSetting { CC_Color_Color = 0, CC_Color_Grayscale = 1, CC_Color_Bitonal = 2 }

    public interface ICondorAll
    {
        // Reads a setting; selector 0 is the current value, other selectors read an attribute
        // of it (9 the capability, 1 the trap action, 2 the allowed deviation).
        object GetSetting(eCondor_SettingID id, int type, int selector);
        object SetSetting(eCondor_SettingID id, ref object value, int type, int selector);
        // Processes the current image again with the settings written so far.
        void Apply();
    }
}

namespace TRAPSETTINGSLib
{
    public enum eTRAPSettingID { SID_RESULTS_DOC_BLANK = 2001 }
}

namespace KfxConfigIOcls
{
    public enum eCONDORSettingID { SID_CONDOR_DISCARD_BLANKS = 1001, SID_CONDOR_DISCARD_BLANKS_SENSITIVITY }
}
