using Fenvevo.Core.Workbench;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// Workspace menu command: empties the open workspace's data.
    /// </summary>
    public class ClearOutWorkspaceCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            WorkspaceManager.Instance.ClearOut();
        }
    }
}
