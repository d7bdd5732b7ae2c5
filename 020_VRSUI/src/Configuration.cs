/*
 * Reads and writes integer settings under HKEY_CURRENT_USER\Software\Galtarix\<section>, one
 * registry value per key name.
 */
using Microsoft.Win32;

namespace Galtarix.ConfigIO
{
    /// <summary>
    /// Integer settings kept per section in the current user's registry.
    /// </summary>
    public static class Configuration
    {
        private const string c_Root = @"Software\Galtarix\";

        public static int GetSetting(string section, string key, int defaultValue)
        {
            using (RegistryKey sectionKey = Registry.CurrentUser.OpenSubKey(c_Root + section))
            {
                object value = (sectionKey == null) ? null : sectionKey.GetValue(key);
                // A missing section, a missing value, or a value of another registry type such as
                // a string all return defaultValue.
                return (value is int) ? (int)value : defaultValue;
            }
        }

        public static void SaveSetting(string section, string key, int value)
        {
            // CreateSubKey opens the section or creates it along with any missing parents; an int
            // value is stored as REG_DWORD.
            using (RegistryKey sectionKey = Registry.CurrentUser.CreateSubKey(c_Root + section))
            {
                sectionKey.SetValue(key, value);
            }
        }
    }
}
