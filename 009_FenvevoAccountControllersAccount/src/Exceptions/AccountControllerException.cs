using System;

namespace Fenvevo.Account.Controllers.AccountController.Exceptions
{
    /// <summary>A device refused an account controller call, or did not answer it.</summary>
    public class AccountControllerException : Exception
    {
        public AccountControllerException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }
}
