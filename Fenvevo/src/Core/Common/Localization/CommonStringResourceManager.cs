using System.Resources;

namespace Fenvevo.Core.Common.Localization
{
    /// <summary>The common string table that the add-ins share (CommonStrings.resx).</summary>
    public static class CommonStringResourceManager
    {
        static readonly ResourceManager manager =
            new ResourceManager("Fenvevo.Core.Common.Localization.CommonStrings", typeof(CommonStringResourceManager).Assembly);

        public static ResourceManager StringResourceManager
        {
            get { return manager; }
        }
    }
}
