namespace Fenvevo.Host.Applications.HostDiscoveryApp.Resources
{
    /// <summary>The add-in's string table (StringResource.resx), registered with the ResourceService.</summary>
    internal class StringResource
    {
    }
}
