/*
 * Client of the device's account settings service. Each public method sends the operation of the
 * same name through Call and returns the shared account_settingResponse. Call builds a SoapRequest
 * under the service namespace and prefix with the current user token, adds the arguments as named
 * parameters, and has Invoke deserialize the answer. UserToken starts with no token, so
 * create_user_token goes out without one; AccountController then sets UserToken to the token the
 * login returns. The entry classes map the XML of arguments and answers onto fields.
 */
namespace Fenvevo.Account.Controllers.AccountController.KMWSDL.ValueObjects
{
  using System;
  using System.Xml.Serialization;
  using Fenvevo.Core.Adaptors.Soap;
  using Fenvevo.Account.Controllers.AccountController.KMWSDL.Authentication;

  /// <summary>
  /// The device's account web service: login, accounts with their counters and limits, the
  /// accounting settings, the model, and the security lock that guards changes.
  /// </summary>
  public partial class AccountSettingService : SoapClientService {

    /// <summary>
    /// Namespace of the request elements and of every XmlType below.
    /// </summary>
    public const string @namespace = "urn:km-wsdl:setting:account_setting";
    /// <summary>
    /// Path on the device; AccountController passes it to AdaptorParams.GetUrl to build the service
    /// URL.
    /// </summary>
    public const string Path = "/ws/km-wsdl/setting/account_setting";
    private const string prefix = "ns1";

    private USERTOKEN_ENTRY userToken = new USERTOKEN_ENTRY();

    public USERTOKEN_ENTRY UserToken
    {
        get { return userToken; }
        set { userToken = value; }
    }

    /// <summary>
    /// The base class gets a default URL built on Path, and AccountController replaces Url right
    /// after construction.
    /// </summary>
    public AccountSettingService() : base("http://127.0.0.1:9090" + Path) {
    }

    public account_settingResponse create_user_token(string user_name, string password) {
      return Call("create_user_token", "user_name", user_name, "password", password);
    }

    public account_settingResponse get_account_number() {
      return Call("get_account_number");
    }

    public account_settingResponse get_account_list() {
      return Call("get_account_list");
    }

    public account_settingResponse add_account(ACCOUNT_ENTRY account) {
      return Call("add_account", "account", account);
    }

    public account_settingResponse delete_account(string account_id) {
      return Call("delete_account", "account_id", account_id);
    }

    public account_settingResponse reset_counter(string account_id) {
      return Call("reset_counter", "account_id", account_id);
    }

    public account_settingResponse get_accounting_setting() {
      return Call("get_accounting_setting");
    }

    public account_settingResponse set_accounting_setting(ACCOUNTING_SETTING_ENTRY setting) {
      return Call("set_accounting_setting", "setting", setting);
    }

    public account_settingResponse get_model_info() {
      return Call("get_model_info");
    }

    /// <summary>
    /// The password goes as its own parameter, in addition to the token the request already
    /// carries.
    /// </summary>
    public account_settingResponse unlock_security(string password) {
      return Call("unlock_security", "password", password);
    }

    public account_settingResponse lock_security() {
      return Call("lock_security");
    }

    // Params: name, value, name, value ...
    private account_settingResponse Call(string method, params object[] namesAndValues) {
      // Arguments come in name/value pairs: an even index holds a name and the next index its
      // value, so ("account_id", id) adds one parameter.
      SoapRequest request = new SoapRequest(prefix, method, @namespace, userToken.token);
      for (int i = 0; i < namesAndValues.Length; i += 2)
        request.addParam(prefix, @namespace, (string)namesAndValues[i], namesAndValues[i + 1]);
      // Invoke deserializes the answer into account_settingResponse.
      return (account_settingResponse)Invoke(request, typeof(account_settingResponse));
    }
  }

  /// <summary>The answer of each operation: its result and what the operation returns.</summary>
  [XmlType(Namespace=AccountSettingService.@namespace)]
  public partial class account_settingResponse {
    /// <summary>
    /// One response type serves every operation; fields the answer does not carry keep their
    /// defaults.
    /// </summary>
    public RESULT_CODE_TYPE result;
    public USERTOKEN_ENTRY user_token;
    public int number;
    /// <summary>
    /// Each repeated account element becomes one array entry, with no wrapping element.
    /// </summary>
    [XmlElement("account")]
    public ACCOUNT_ENTRY[] account;
    public ACCOUNTING_SETTING_ENTRY setting;
    public string model_name;
    public string generation;
  }

  /// <summary>An account, its counters and its limits (each with its mode).</summary>
  [XmlType(Namespace=AccountSettingService.@namespace)]
  public partial class ACCOUNT_ENTRY {
    public string account_id;
    public string name;
    public string sub_name;
    [XmlElement("counter")]
    public ITEM_ENTRY[] counter;
    [XmlElement("limit")]
    public ITEM_ENTRY[] limit;
  }

  [XmlType(Namespace=AccountSettingService.@namespace)]
  public partial class ITEM_ENTRY {
    /// <summary>
    /// Item name and mode are attributes and the value is the element text. For example, a limit
    /// element with item CopyTotal, mode 1 and text 500 gives item CopyTotal, mode 1 and value 500.
    /// </summary>
    [XmlAttribute]
    public string item;
    [XmlAttribute]
    public int mode;
    [XmlText]
    public long value;
  }

  [XmlType(Namespace=AccountSettingService.@namespace)]
  public partial class ACCOUNTING_SETTING_ENTRY {
    public int account_mode_main;
    public int management_type;
    public int account_mode;
    public int error_report;
    public int error_cancel;
    public int print_permission;
    public int balance_pattern;
    [XmlElement("media_type")]
    public string[] media_type;
    [XmlElement("media_size")]
    public string[] media_size;
  }
}
