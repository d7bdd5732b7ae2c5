using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Fenvevo.Core.Services.Configuration
{
    /// <summary>
    /// The workbench's settings: the appSettings of its own configuration file (Fenvevo.exe.config),
    /// read wherever the workbench's assembly is loaded.
    /// </summary>
    public static class Configuration
    {
        private static readonly System.Configuration.KeyValueConfigurationCollection settings =
            System.Configuration.ConfigurationManager.OpenExeConfiguration(typeof(Configuration).Assembly.Location).AppSettings.Settings;

        /// <summary>
        /// Directory entries made without a server path (System.DirectoryServices' default, under
        /// Mono its DefaultLdapHost and DefaultLdapPort) go to the directory server of the settings.
        /// </summary>
        static Configuration()
        {
            string[] server = DirectoryServer.Split(':');
            AppDomain.CurrentDomain.SetData("System.DirectoryServices.DefaultLdapHost", server[0]);
            AppDomain.CurrentDomain.SetData("System.DirectoryServices.DefaultLdapPort", server.Length > 1 ? server[1] : "389");
        }

        /// <summary>
        /// Folder of the open workspace; holds its database and its version. A relative setting
        /// is taken from the workbench's folder.
        /// </summary>
        public static string WorkspaceDirectory { get; set; } =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["WorkspaceDirectory"].Value);

        /// <summary>The workbench's property file (PropertyService); a relative setting is taken from the workbench's folder.</summary>
        public static string PropertyFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["PropertyFile"].Value); }
        }

        /// <summary>The product's name, the caption of its message boxes.</summary>
        public static string ProductLabel
        {
            get { return settings["ProductLabel"].Value; }
        }

        /// <summary>The features installed (the setting lists them, ';'-separated).</summary>
        public static List<string> FeaturesInstalled
        {
            get { return new List<string>(settings["FeaturesInstalled"].Value.Split(';')); }
        }

        /// <summary>The directory server (host:port) holding the hosts' domain.</summary>
        public static string DirectoryServer
        {
            get { return settings["DirectoryServer"].Value; }
        }

        public static string DatabaseHost
        {
            get { return settings["DatabaseHost"].Value; }
        }

        public static int DatabasePort
        {
            get { return int.Parse(settings["DatabasePort"].Value); }
        }

        public static string DatabaseUser
        {
            get { return settings["DatabaseUser"].Value; }
        }

        /// <summary>
        /// The database user's password, taken from the machine: the ISC_PASSWORD environment
        /// variable, else the (quoted) ISC_PASSWORD line of the server's password file.
        /// </summary>
        public static string DatabasePassword
        {
            get
            {
                string password = Environment.GetEnvironmentVariable("ISC_PASSWORD");
                if (!string.IsNullOrEmpty(password))
                {
                    return password;
                }
                const string key = "ISC_PASSWORD=";
                return File.ReadAllLines(settings["DatabasePasswordFile"].Value)
                    .First(line => line.StartsWith(key)).Substring(key.Length).Trim().Trim('"');
            }
        }
    }
}
