namespace Fenvevo.Account.Controllers.AccountController.KMWSDL.Authentication
{
  /// <summary>The user token a device gives at login; every later call carries it.</summary>
  public partial class USERTOKEN_ENTRY {
    public string token;
  }
}
