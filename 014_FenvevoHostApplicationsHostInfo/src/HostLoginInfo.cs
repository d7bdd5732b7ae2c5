/*
 * Holds the user name, password and domain used to poll one host, or all hosts through the domain
 * login.
 */
using System;

namespace Fenvevo.Host.Applications.HostInfo
{
    public class HostLoginInfo
    {
        /// <summary>
        /// Each field starts as an empty string, so unset properties read as empty rather than
        /// null.
        /// </summary>
        private string userName = String.Empty;
        private string password = String.Empty;
        private string domain = String.Empty;

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        } 

        public string Password
        {
            get { return password; } 
            set { password = value; }
        }        

        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }

        public HostLoginInfo()
        { }
    }
}
