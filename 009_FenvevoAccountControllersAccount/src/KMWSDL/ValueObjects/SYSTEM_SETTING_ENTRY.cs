namespace Fenvevo.Account.Controllers.AccountController.KMWSDL.ValueObjects
{
  using System.Xml.Serialization;

  /// <summary>Result of every KM-WSDL operation.</summary>
  public enum RESULT_CODE_TYPE {
    SUCCESS,
    AUTHENTICATION_ERROR,
    SECURITY_LOCKED,
    ALREADY_EXISTS,
    NOT_FOUND,
    PARAMETER_ERROR,
  }

  /// <summary>Which group of system settings get_system_setting/set_system_setting handle.</summary>
  public enum SYSTEM_SETTING_ENTRY_TYPE {
    LOGICAL_INTERFACE_BLOCK,
    JOB_DISPLAY,
    EXTERNAL_ADDRESS_BOOK,
    FINISHER,
    BATES_STAMP,
    STORE_SENDING_ORIGINAL_IMAGE,
    FTP_INFORMATION,
  }

  /// <summary>The system settings of a device; a call carries the group its type names.</summary>
  [System.Xml.Serialization.XmlTypeAttribute(Namespace=DeviceSettingService.@namespace)]
  public partial class SYSTEM_SETTING_ENTRY {
    public LOGICAL_INTERFACE_BLOCK_SETTING_ENTRY logical_interface_block_setting;
    public JOB_DISPLAY_SETTING_ENTRY job_display_setting;
    public EXTERNAL_ADDRESS_BOOK_SETTING_ENTRY external_address_book_setting;
    public FINISHER_SETTING_ENTRY finisher_setting;
    public BATES_STAMP_SETTING_ENTRY bates_stamp_setting;
    public STORE_SENDING_ORIGINAL_IMAGE_STORE_IMAGE_ENTRY store_sending_original_image_setting;
    public FTP_INFORMATION_ENTRY ftp_information;
  }
}
