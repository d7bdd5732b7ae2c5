/*
 * Looks up the application's strings in the embedded StringResource resources through one shared
 * ResourceManager. The current UI culture picks the text at each read, and a missing key gives
 * null.
 */
using System.Resources;

namespace Fenvevo.Account.Applications.AccountInfo.Resources
{
    /// <summary>The account manager application's strings (StringResource.resx), also the labels of its add-in entries.</summary>
    internal class StringResource
    {
        internal static readonly ResourceManager ResourceManager =
            new ResourceManager("Fenvevo.Account.Applications.AccountInfo.Resources.StringResource", typeof(StringResource).Assembly);

        internal static string existing_value_is
        {
            get { return ResourceManager.GetString("existing_value_is"); }
        }

        internal static string information_not_unique
        {
            get { return ResourceManager.GetString("information_not_unique"); }
        }
    }
}
