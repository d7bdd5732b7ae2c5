using Fenvevo.Core.Workbench;

namespace Fenvevo.Host.Applications.HostInfo.Gui
{
    /// <summary>Base of the host module's list views (the workbench's list control).</summary>
    internal class BaseViewControl : ManagerViewControl
    {
    }
}
