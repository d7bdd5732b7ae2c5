namespace Fenvevo.Account.Applications.KMACImport.Resources
{
    /// <summary>The KMAC import's strings (StringResource.resx), registered by its activator.</summary>
    internal class StringResource
    {
    }
}
