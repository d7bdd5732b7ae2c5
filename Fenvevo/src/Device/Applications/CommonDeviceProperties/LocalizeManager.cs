using Fenvevo.Core.Common.Localization;

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    /// <summary>The texts of the common string table; a key it doesn't hold is its own text.</summary>
    public class LocalizeManager
    {
        static readonly LocalizeManager instance = new LocalizeManager();

        public static LocalizeManager Instance
        {
            get { return instance; }
        }

        public static string GetLocalized(string key)
        {
            return CommonStringResourceManager.StringResourceManager.GetString(key) ?? key;
        }

        public string getLocalized(string key)
        {
            return GetLocalized(key);
        }
    }

    public static class ConvertHelper
    {
        /// <summary>Escapes a value for a DataView LIKE filter: quotes doubled, wildcards bracketed.</summary>
        public static string EscapeLikeValue(string value)
        {
            System.Text.StringBuilder escaped = new System.Text.StringBuilder();
            foreach (char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    escaped.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    escaped.Append("''");
                else
                    escaped.Append(c);
            }
            return escaped.ToString();
        }
    }
}
