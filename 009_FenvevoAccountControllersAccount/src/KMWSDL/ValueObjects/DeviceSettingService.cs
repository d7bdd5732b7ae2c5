namespace Fenvevo.Account.Controllers.AccountController.KMWSDL.ValueObjects 
{
  using System.Xml.Serialization;
  using System.Diagnostics;
  using System.Web.Services;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Web.Services.Protocols;
  using System;
  using Fenvevo.Core.Adaptors.Soap;
  using Fenvevo.Account.Controllers.AccountController.KMWSDL.Authentication;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Web.Services.WebServiceBindingAttribute(Name="DeviceSettingSoapBinding", Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class DeviceSettingService : SoapClientService {
    
    public const string @namespace = "http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting";
    private const string prefix = "ns1";

    private USERTOKEN_ENTRY userToken = new USERTOKEN_ENTRY();

    public USERTOKEN_ENTRY UserToken
    {
        get { return userToken; }
        set { userToken = value; }
    }

    public DeviceSettingService() : base("http://127.0.0.1:9090/ws/km-wsdl/setting/device_setting") {
    }

    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting/get_system_setting", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
    [return: System.Xml.Serialization.XmlElementAttribute("get_system_settingResponse", Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
    public get_system_settingResponse get_system_setting([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")] get_system_settingRequest get_system_settingRequest) {

        SoapRequest request = new SoapRequest(prefix, "get_system_setting", @namespace, userToken.token);
        request.addParam(prefix, @namespace, "type", get_system_settingRequest.type);

        Object result = Invoke(request, typeof(get_system_settingResponse));
      return ((get_system_settingResponse)(result));
    }

    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting/set_system_setting", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
    [return: System.Xml.Serialization.XmlElementAttribute("set_system_settingResponse", Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
    public set_system_settingResponse set_system_setting([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")] set_system_settingRequest set_system_settingRequest) {

        SoapRequest request = new SoapRequest(prefix, "set_system_setting", @namespace, userToken.token);
        request.addParam(prefix, @namespace, "type", set_system_settingRequest.type);
        request.addParam(prefix, @namespace, "information", set_system_settingRequest.information);

        Object result = Invoke(request, typeof(set_system_settingResponse));
      return ((set_system_settingResponse)(result));
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class get_system_settingRequest {
    
    private SYSTEM_SETTING_ENTRY_TYPE typeField;

    public SYSTEM_SETTING_ENTRY_TYPE type
    {
        get { return this.typeField; }
        set { this.typeField = value; }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
  public partial class get_system_settingResponse {
    
    private RESULT_CODE_TYPE resultField;
    
    private SYSTEM_SETTING_ENTRY informationField;

    public RESULT_CODE_TYPE result {
      get {
        return this.resultField;
      }
      set {
        this.resultField = value;
      }
    }
    
    public SYSTEM_SETTING_ENTRY information {
      get {
        return this.informationField;
      }
      set {
        this.informationField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class set_system_settingRequest {
    
    private SYSTEM_SETTING_ENTRY_TYPE typeField;
    
    private SYSTEM_SETTING_ENTRY informationField;

    public SYSTEM_SETTING_ENTRY_TYPE type {
      get {
        return this.typeField;
      }
      set {
        this.typeField = value;
      }
    }
    
    public SYSTEM_SETTING_ENTRY information {
      get {
        return this.informationField;
      }
      set {
        this.informationField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
  public partial class set_system_settingResponse {
    
    private RESULT_CODE_TYPE resultField;

    private SYSTEM_SETTING_ENTRY informationField;

    public RESULT_CODE_TYPE result {
      get {
        return this.resultField;
      }
      set {
        this.resultField = value;
      }
    }

    public SYSTEM_SETTING_ENTRY information {
      get {
        return this.informationField;
      }
      set {
        this.informationField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class LOGICAL_INTERFACE_BLOCK_SETTING_ENTRY {
    private string usb_storageField;
    public string usb_storage
    {
        get { return this.usb_storageField; }
        set { this.usb_storageField = value; }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class JOB_DISPLAY_SETTING_ENTRY {
    private string pjl_job_name_displayField;
    private string pjl_user_name_displayField;

    public string pjl_job_name_display {
      get {
        return this.pjl_job_name_displayField;
      }
      set {
        this.pjl_job_name_displayField = value;
      }
    }

    public string pjl_user_name_display {
      get {
        return this.pjl_user_name_displayField;
      }
      set {
        this.pjl_user_name_displayField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class EXTERNAL_ADDRESS_BOOK_DETAIL_ENTRY {
    private string item_nameField;

    private string ldap_parameterField;

    public string item_name {
      get {
        return this.item_nameField;
      }
      set {
        this.item_nameField = value;
      }
    }

    public string ldap_parameter {
      get {
        return this.ldap_parameterField;
      }
      set {
        this.ldap_parameterField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class EXTERNAL_ADDRESS_BOOK_SEARCH_ENTRY {
    private string item_nameField;

    private string ldap_parameterField;

    private string search_resultField;

    private string send_typeField;

    public string item_name {
      get {
        return this.item_nameField;
      }
      set {
        this.item_nameField = value;
      }
    }

    public string ldap_parameter {
      get {
        return this.ldap_parameterField;
      }
      set {
        this.ldap_parameterField = value;
      }
    }

    public string search_result {
      get {
        return this.search_resultField;
      }
      set {
        this.search_resultField = value;
      }
    }

    public string send_type {
      get {
        return this.send_typeField;
      }
      set {
        this.send_typeField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class EXTERNAL_ADDRESS_BOOK_SETTING_ENTRY {
    
    private string display_modeField;
    
    private EXTERNAL_ADDRESS_BOOK_SEARCH_ENTRY[] search_information_settingField;
    
    private EXTERNAL_ADDRESS_BOOK_DETAIL_ENTRY[] detail_information_settingField;

    public string display_mode {
      get {
        return this.display_modeField;
      }
      set {
        this.display_modeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("search_information_setting")]
    public EXTERNAL_ADDRESS_BOOK_SEARCH_ENTRY[] search_information_setting {
      get {
        return this.search_information_settingField;
      }
      set {
        this.search_information_settingField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("detail_information_setting")]
    public EXTERNAL_ADDRESS_BOOK_DETAIL_ENTRY[] detail_information_setting {
      get {
        return this.detail_information_settingField;
      }
      set {
        this.detail_information_settingField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class FINISHER_SETTING_ENTRY {
    
    private string manual_staple_settingField;
    
    private int manual_staple_auto_clear_timerField;
    
    private bool manual_staple_auto_clear_timerFieldSpecified;
    
    private string staple_job_jam_recovery_settingField;

    public string manual_staple_setting {
      get {
        return this.manual_staple_settingField;
      }
      set {
        this.manual_staple_settingField = value;
      }
    }
    
    public int manual_staple_auto_clear_timer {
      get {
        return this.manual_staple_auto_clear_timerField;
      }
      set {
        this.manual_staple_auto_clear_timerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool manual_staple_auto_clear_timerSpecified {
      get {
        return this.manual_staple_auto_clear_timerFieldSpecified;
      }
      set {
        this.manual_staple_auto_clear_timerFieldSpecified = value;
      }
    }
    
    public string staple_job_jam_recovery_setting {
      get {
        return this.staple_job_jam_recovery_settingField;
      }
      set {
        this.staple_job_jam_recovery_settingField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class STAMP_ADDITIONAL_INFORMATION_SETTING_ENTRY {
    
    private string additional_information_modeField;
    
    private string[] additional_information_kindField;
    
    private string[] additional_information_charactersField;
    
    private string date_formatField;
    
    private int start_page_numberField;
    
    private bool start_page_numberFieldSpecified;
    
    private string stamp_positionField;
    
    private FONT_SETTING_ENTRY font_settingField;
    
    private string stamp_additional_modeField;

    public string additional_information_mode {
      get {
        return this.additional_information_modeField;
      }
      set {
        this.additional_information_modeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("additional_information_kind")]
    public string[] additional_information_kind {
      get {
        return this.additional_information_kindField;
      }
      set {
        this.additional_information_kindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("additional_information_characters")]
    public string[] additional_information_characters {
      get {
        return this.additional_information_charactersField;
      }
      set {
        this.additional_information_charactersField = value;
      }
    }
    
    public string date_format {
      get {
        return this.date_formatField;
      }
      set {
        this.date_formatField = value;
      }
    }
    
    public int start_page_number {
      get {
        return this.start_page_numberField;
      }
      set {
        this.start_page_numberField = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool start_page_numberSpecified {
      get {
        return this.start_page_numberFieldSpecified;
      }
      set {
        this.start_page_numberFieldSpecified = value;
      }
    }
    
    public string stamp_position {
      get {
        return this.stamp_positionField;
      }
      set {
        this.stamp_positionField = value;
      }
    }
    
    public FONT_SETTING_ENTRY font_setting {
      get {
        return this.font_settingField;
      }
      set {
        this.font_settingField = value;
      }
    }
    
    public string stamp_additional_mode {
      get {
        return this.stamp_additional_modeField;
      }
      set {
        this.stamp_additional_modeField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class FONT_SETTING_ENTRY {
    
    private string sizeField;
    
    private string[] styleField;
    
    private string typeField;
    
    private string colorField;
    
    private int densityField;
    
    private bool densityFieldSpecified;
    
    private string backgroundField;

    public string size {
      get {
        return this.sizeField;
      }
      set {
        this.sizeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("style")]
    public string[] style {
      get {
        return this.styleField;
      }
      set {
        this.styleField = value;
      }
    }
    
    public string type {
      get {
        return this.typeField;
      }
      set {
        this.typeField = value;
      }
    }
    
    public string color {
      get {
        return this.colorField;
      }
      set {
        this.colorField = value;
      }
    }
    
    public int density {
      get {
        return this.densityField;
      }
      set {
        this.densityField = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool densitySpecified {
      get {
        return this.densityFieldSpecified;
      }
      set {
        this.densityFieldSpecified = value;
      }
    }
    
    public string background {
      get {
        return this.backgroundField;
      }
      set {
        this.backgroundField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class STAMP_SETTING_ENTRY {
    
    private string modeField;
    
    private string stamp_charactersField;
    
    private string stamp_positionField;
    
    private FONT_SETTING_ENTRY font_settingField;
    
    private string stamp_additional_modeField;

    public string mode {
      get {
        return this.modeField;
      }
      set {
        this.modeField = value;
      }
    }
    
    public string stamp_characters {
      get {
        return this.stamp_charactersField;
      }
      set {
        this.stamp_charactersField = value;
      }
    }
    
    public string stamp_position {
      get {
        return this.stamp_positionField;
      }
      set {
        this.stamp_positionField = value;
      }
    }
    
    public FONT_SETTING_ENTRY font_setting {
      get {
        return this.font_settingField;
      }
      set {
        this.font_settingField = value;
      }
    }
    
    public string stamp_additional_mode {
      get {
        return this.stamp_additional_modeField;
      }
      set {
        this.stamp_additional_modeField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class BATES_STAMP_ENTRY {
    
    private STAMP_SETTING_ENTRY stamp_settingField;
    
    private STAMP_ADDITIONAL_INFORMATION_SETTING_ENTRY stamp_additional_information_settingField;

    public STAMP_SETTING_ENTRY stamp_setting {
      get {
        return this.stamp_settingField;
      }
      set {
        this.stamp_settingField = value;
      }
    }
    
    public STAMP_ADDITIONAL_INFORMATION_SETTING_ENTRY stamp_additional_information_setting {
      get {
        return this.stamp_additional_information_settingField;
      }
      set {
        this.stamp_additional_information_settingField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class STAMP_BASIC_FONT_SETTING_ENTRY {
    
    private string typeField;
    
    private int size1Field;
    
    private bool size1FieldSpecified;
    
    private int size2Field;
    
    private bool size2FieldSpecified;
    
    private int size3Field;
    
    private bool size3FieldSpecified;

    public string type {
      get {
        return this.typeField;
      }
      set {
        this.typeField = value;
      }
    }
    
    public int size1 {
      get {
        return this.size1Field;
      }
      set {
        this.size1Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool size1Specified {
      get {
        return this.size1FieldSpecified;
      }
      set {
        this.size1FieldSpecified = value;
      }
    }
    
    public int size2 {
      get {
        return this.size2Field;
      }
      set {
        this.size2Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool size2Specified {
      get {
        return this.size2FieldSpecified;
      }
      set {
        this.size2FieldSpecified = value;
      }
    }
    
    public int size3 {
      get {
        return this.size3Field;
      }
      set {
        this.size3Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool size3Specified {
      get {
        return this.size3FieldSpecified;
      }
      set {
        this.size3FieldSpecified = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class STAMP_BASIC_SETTING_ENTRY {
    
    private string[] stamp_charactersField;
    
    private STAMP_BASIC_FONT_SETTING_ENTRY page_font_settingField;
    
    private STAMP_BASIC_FONT_SETTING_ENTRY additional_information_font_settingField;
    
    private STAMP_BASIC_FONT_SETTING_ENTRY stamp_font_settingField;

    [System.Xml.Serialization.XmlElementAttribute("stamp_characters")]
    public string[] stamp_characters {
      get {
        return this.stamp_charactersField;
      }
      set {
        this.stamp_charactersField = value;
      }
    }
    
    public STAMP_BASIC_FONT_SETTING_ENTRY page_font_setting {
      get {
        return this.page_font_settingField;
      }
      set {
        this.page_font_settingField = value;
      }
    }
    
    public STAMP_BASIC_FONT_SETTING_ENTRY additional_information_font_setting {
      get {
        return this.additional_information_font_settingField;
      }
      set {
        this.additional_information_font_settingField = value;
      }
    }
    
    public STAMP_BASIC_FONT_SETTING_ENTRY stamp_font_setting {
      get {
        return this.stamp_font_settingField;
      }
      set {
        this.stamp_font_settingField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class BATES_STAMP_SETTING_ENTRY {
    
    private STAMP_BASIC_SETTING_ENTRY basic_settingField;
    
    private BATES_STAMP_ENTRY print_job_stamp_settingField;
    
    private BATES_STAMP_ENTRY send_job_stamp_settingField;
    
    private BATES_STAMP_ENTRY store_job_stamp_settingField;

    public STAMP_BASIC_SETTING_ENTRY basic_setting {
      get {
        return this.basic_settingField;
      }
      set {
        this.basic_settingField = value;
      }
    }
    
    public BATES_STAMP_ENTRY print_job_stamp_setting {
      get {
        return this.print_job_stamp_settingField;
      }
      set {
        this.print_job_stamp_settingField = value;
      }
    }
    
    public BATES_STAMP_ENTRY send_job_stamp_setting {
      get {
        return this.send_job_stamp_settingField;
      }
      set {
        this.send_job_stamp_settingField = value;
      }
    }
    
    public BATES_STAMP_ENTRY store_job_stamp_setting {
      get {
        return this.store_job_stamp_settingField;
      }
      set {
        this.store_job_stamp_settingField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class ENCRYPTION_PDF_ENTRY {
    
    private string open_password_modeField;
    
    private string print_password_modeField;
    
    private string encryption_levelField;
    
    private string document_passwordField;
    
    private string access_passwordField;
    
    private string print_permit_40bitField;
    
    private string print_permit_128bitField;
    
    private string edit_permit_40bitField;
    
    private string edit_permit_128bitField;
    
    private string copy_accessibility_40bitField;
    
    private string copy_accessibility_128bitField;

    public string open_password_mode {
      get {
        return this.open_password_modeField;
      }
      set {
        this.open_password_modeField = value;
      }
    }
    
    public string print_password_mode {
      get {
        return this.print_password_modeField;
      }
      set {
        this.print_password_modeField = value;
      }
    }
    
    public string encryption_level {
      get {
        return this.encryption_levelField;
      }
      set {
        this.encryption_levelField = value;
      }
    }
    
    public string document_password {
      get {
        return this.document_passwordField;
      }
      set {
        this.document_passwordField = value;
      }
    }
    
    public string access_password {
      get {
        return this.access_passwordField;
      }
      set {
        this.access_passwordField = value;
      }
    }
    
    public string print_permit_40bit {
      get {
        return this.print_permit_40bitField;
      }
      set {
        this.print_permit_40bitField = value;
      }
    }
    
    public string print_permit_128bit {
      get {
        return this.print_permit_128bitField;
      }
      set {
        this.print_permit_128bitField = value;
      }
    }
    
    public string edit_permit_40bit {
      get {
        return this.edit_permit_40bitField;
      }
      set {
        this.edit_permit_40bitField = value;
      }
    }
    
    public string edit_permit_128bit {
      get {
        return this.edit_permit_128bitField;
      }
      set {
        this.edit_permit_128bitField = value;
      }
    }
    
    public string copy_accessibility_40bit {
      get {
        return this.copy_accessibility_40bitField;
      }
      set {
        this.copy_accessibility_40bitField = value;
      }
    }
    
    public string copy_accessibility_128bit {
      get {
        return this.copy_accessibility_128bitField;
      }
      set {
        this.copy_accessibility_128bitField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class STORE_SENDING_ORIGINAL_IMAGE_STORE_IMAGE_ENTRY {
    
    private string resolutionField;
    
    private string colorField;
    
    private string file_formatField;
    
    private string pdf_typeField;
    
    private string jpeg_image_compression_qualityField;
    
    private string high_compression_pdf_qualityField;
    
    private ENCRYPTION_PDF_ENTRY encryption_pdfField;
    
    private string file_separationField;

    public string resolution {
      get {
        return this.resolutionField;
      }
      set {
        this.resolutionField = value;
      }
    }
    
    public string color {
      get {
        return this.colorField;
      }
      set {
        this.colorField = value;
      }
    }
    
    public string file_format {
      get {
        return this.file_formatField;
      }
      set {
        this.file_formatField = value;
      }
    }
    
    public string pdf_type {
      get {
        return this.pdf_typeField;
      }
      set {
        this.pdf_typeField = value;
      }
    }
    
    public string jpeg_image_compression_quality {
      get {
        return this.jpeg_image_compression_qualityField;
      }
      set {
        this.jpeg_image_compression_qualityField = value;
      }
    }
    
    public string high_compression_pdf_quality {
      get {
        return this.high_compression_pdf_qualityField;
      }
      set {
        this.high_compression_pdf_qualityField = value;
      }
    }
    
    public ENCRYPTION_PDF_ENTRY encryption_pdf {
      get {
        return this.encryption_pdfField;
      }
      set {
        this.encryption_pdfField = value;
      }
    }
    
    public string file_separation {
      get {
        return this.file_separationField;
      }
      set {
        this.file_separationField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
  [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]

  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.kyoceramita.com/ws/km-wsdl/setting/device_setting")]
  public partial class FTP_INFORMATION_ENTRY {
    
    private string server_nameField;
    
    private string file_pathField;
    
    private int port_numberField;
    
    private bool port_numberFieldSpecified;
    
    private string login_nameField;
    
    private string login_passwordField;
    
    private string secureField;

    public string server_name {
      get {
        return this.server_nameField;
      }
      set {
        this.server_nameField = value;
      }
    }
    
    public string file_path {
      get {
        return this.file_pathField;
      }
      set {
        this.file_pathField = value;
      }
    }
    
    public int port_number {
      get {
        return this.port_numberField;
      }
      set {
        this.port_numberField = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool port_numberSpecified {
      get {
        return this.port_numberFieldSpecified;
      }
      set {
        this.port_numberFieldSpecified = value;
      }
    }
    
    public string login_name {
      get {
        return this.login_nameField;
      }
      set {
        this.login_nameField = value;
      }
    }
    
    public string login_password {
      get {
        return this.login_passwordField;
      }
      set {
        this.login_passwordField = value;
      }
    }
    
    public string secure {
      get {
        return this.secureField;
      }
      set {
        this.secureField = value;
      }
    }
  }
}
