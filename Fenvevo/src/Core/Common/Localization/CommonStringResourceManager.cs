using System.Resources;

namespace Fenvevo.Core.Common.Localization
{
    /// <summary>
    /// The common string table that the add-ins share (CommonStrings.resx); the parts ask for some
    /// keys in more than one letter case.
    /// </summary>
    public static class CommonStringResourceManager
    {
        static readonly ResourceManager manager =
            new ResourceManager("Fenvevo.Core.Common.Localization.CommonStrings", typeof(CommonStringResourceManager).Assembly) { IgnoreCase = true };

        public static ResourceManager StringResourceManager
        {
            get { return manager; }
        }
    }
}
