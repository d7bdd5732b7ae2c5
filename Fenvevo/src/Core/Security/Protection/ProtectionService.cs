using System.Security.Cryptography;

namespace Fenvevo.Core.Security.Protection
{
    /// <summary>Protects stored secrets (the mail server's password) for the current user.</summary>
    public interface IDataProtector
    {
        byte[] Unprotect(byte[] data);
    }

    public class ProtectionService
    {
        static readonly ProtectionService instance = new ProtectionService();

        public static ProtectionService Instance
        {
            get { return instance; }
        }

        public IDataProtector DataProtector { get; } = new UserDataProtector();

        /// <summary>The system's data protection (DPAPI; under Mono its key store in the user's folder).</summary>
        class UserDataProtector : IDataProtector
        {
            public byte[] Unprotect(byte[] data)
            {
                return ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser);
            }
        }
    }
}
