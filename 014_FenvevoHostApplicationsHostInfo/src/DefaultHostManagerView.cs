using Fenvevo.Core.Workbench;

namespace Fenvevo.Host.Applications.HostInfo
{
    /// <summary>Base of the host module's manager views (hosts, drivers, queues).</summary>
    public abstract class DefaultHostManagerView : ManagerView
    {
    }
}
