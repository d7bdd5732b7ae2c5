/*
 * Returns the string for a key from the embedded VRSUI.Strings table in the current UI culture, or
 * null when the key is unknown.
 */
using System.Resources;

namespace VRSUI
{
    /// <summary>
    /// The window's string table (Strings.resx).
    /// </summary>
    public static class StringResourceManager
    {
        private static readonly ResourceManager s_Resources =
            new ResourceManager("VRSUI.Strings", typeof(StringResourceManager).Assembly);

        public static string getString(string key)
        {
            return s_Resources.GetString(key);
        }
    }
}
