namespace Fenvevo.Core.Adaptors
{
    /// <summary>
    /// How to reach one device: its address and web-service port, and the login that its
    /// controllers use.
    /// </summary>
    public class AdaptorParams
    {
        public string Address { get; set; }

        public int Port { get; set; }

        public string UserName { get; set; }

        /// <summary>The login password; it is masked wherever it is logged.</summary>
        public string Password
        {
            get { return password; }
            set { password = value; Security.Protection.LogProtector.AddSecret(value); }
        }
        private string password;

        /// <summary>Milliseconds a call waits for the device.</summary>
        public int Timeout { get; set; } = 10000;

        public string GetUrl(string path)
        {
            return "http://" + Address + ":" + Port + path;
        }
    }
}
