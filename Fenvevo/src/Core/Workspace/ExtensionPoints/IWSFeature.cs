namespace Fenvevo.Core.Workspace.ExtensionPoints
{
    /// <summary>
    /// A feature's part of the workspace.
    /// </summary>
    public interface IWSFeature
    {
        string FeatureName { get; set; }
    }
}
