using System;
using System.Collections.Generic;

namespace Fenvevo.Core.Security.Protection
{
    /// <summary>
    /// Masks secrets (passwords, user tokens) in values before they are logged: every secret
    /// made known through AddSecret is replaced by asterisks wherever it appears in a value.
    /// </summary>
    public static class LogProtector
    {
        public const string Mask = "*****";
        private static readonly List<string> secrets = new List<string>();

        public static void AddSecret(string secret)
        {
            lock (secrets)
                if (!string.IsNullOrEmpty(secret) && !secrets.Contains(secret))
                    secrets.Add(secret);
        }

        public static string Protect(object value)
        {
            string text = value == null ? "null" : Convert.ToString(value);
            lock (secrets)
                foreach (string secret in secrets)
                    text = text.Replace(secret, Mask);
            return text;
        }
    }
}
