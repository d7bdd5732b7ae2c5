// Stand-in for SharpDevelop's core library (ICSharpCode.Core): the global string and image
// tables that add-ins register their resources with, and the ${res:key} label parser.
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Text.RegularExpressions;

namespace ICSharpCode.Core
{
    public static class ResourceService
    {
        static readonly List<ResourceManager> strings = new List<ResourceManager>();
        static readonly List<ResourceManager> images = new List<ResourceManager>();

        public static void RegisterNeutralStrings(ResourceManager manager)
        {
            strings.Add(manager);
        }

        public static void RegisterNeutralImages(ResourceManager manager)
        {
            images.Add(manager);
        }

        /// <summary>The string registered under key by any add-in; the key itself where none is.</summary>
        public static string GetString(string key)
        {
            foreach (ResourceManager manager in strings)
            {
                string value = manager.GetString(key);
                if (value != null)
                    return value;
            }
            return key;
        }

        public static Bitmap GetBitmap(string name)
        {
            foreach (ResourceManager manager in images)
            {
                Bitmap bitmap = manager.GetObject(name) as Bitmap;
                if (bitmap != null)
                    return bitmap;
            }
            return null;
        }
    }

    public static class StringParser
    {
        /// <summary>Replaces each ${res:key} in text by the registered string.</summary>
        public static string Parse(string text)
        {
            if (text == null)
                return null;
            return Regex.Replace(text, @"\$\{res:([^}]+)\}", m => ResourceService.GetString(m.Groups[1].Value));
        }
    }
}
