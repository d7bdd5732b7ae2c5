namespace Fenvevo.Core.Workspace.ExtensionPoints
{
    /// <summary>
    /// Empties a feature's workspace data. Registered under /Fenvevo/Workspace/ClearOuts.
    /// </summary>
    public interface IWSClearOut : IWSFeature
    {
        void ClearOutWSData();
    }
}
