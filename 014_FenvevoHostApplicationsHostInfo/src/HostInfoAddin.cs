using System;
using System.Collections.Generic;
using System.Linq;
using Fenvevo.Core.Workbench;
using Fenvevo.Host.Data.HostInfoData;
using ICSharpCode.Core;
using Microsoft.Win32;

namespace Fenvevo.Host.Applications.HostInfo
{
    /// <summary>
    /// Menu items are removed outright when the Host feature is not installed, but only disabled
    /// when the workspace check fails.
    /// </summary>
    public sealed class HostInstalledConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // feature check: exclude the items if this feature is not installed
            if (!Fenvevo.Core.Services.Configuration.Configuration.FeaturesInstalled.Contains("Host"))
            {
                // Exclude takes priority over the workspace check: with the feature absent, the
                // item is never shown.
                condition.Action = ConditionFailedAction.Exclude;
                return false;
            }

            //  workspace check: It must also be in the Fenvevo workspace or the 
           // WorkspaceConditionEvaluator will display the items anyway
            WorkspaceConditionEvaluator workspaceConditionEvaluator = new WorkspaceConditionEvaluator();
            // The shared workspace evaluator writes condition.Action itself, so each branch here
            // sets it again afterwards.
            if (!workspaceConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            condition.Action = ConditionFailedAction.Nothing;
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Base check for host commands: the workspace check failing disables the item, while a missing
    /// or non host manager view removes it.
    /// </summary>
    public sealed class HostInfoConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            WorkspaceConditionEvaluator workspaceConditionEvaluator = new WorkspaceConditionEvaluator();
            // workspace check
            if (!workspaceConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            else if (WorkbenchForm.Instance.ActiveManagerView == null)
            {
                condition.Action = ConditionFailedAction.Exclude;
                return false;
            }

            else if (!(WorkbenchForm.Instance.ActiveManagerView is DefaultHostManagerView))
            {
                condition.Action = ConditionFailedAction.Exclude;
                return false;
            }

            condition.Action = ConditionFailedAction.Nothing;
            return true;
        }

        #endregion
    }

    // a little different from the HostInfoCondition, this 
    // condition excludes the items instead of disabling them 
    // when the workspace check fails
    public sealed class HostInfoExcludeConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            WorkspaceConditionEvaluator workspaceConditionEvaluator = new WorkspaceConditionEvaluator();
            // workspace check
            if (!workspaceConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Exclude;
                return false;
            }

            else if (WorkbenchForm.Instance.ActiveManagerView == null)
            {
                condition.Action = ConditionFailedAction.Exclude;
                return false;
            }

            else if (!(WorkbenchForm.Instance.ActiveManagerView is DefaultHostManagerView))
            {
                condition.Action = ConditionFailedAction.Exclude;
                return false;
            }

            condition.Action = ConditionFailedAction.Nothing;
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Builds on the host view checks but removes the item in every failing case except an empty
    /// selection, which only disables it.
    /// </summary>
    public sealed class HdqSelectedExcludeConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                // Overrides the Disable set by the inner evaluator for the workspace case, so any
                // failure in the view checks hides the item.
                condition.Action = ConditionFailedAction.Exclude;
                return false;
            }

            // continuing here only if there are selected items
            else if (WorkbenchForm.Instance.ActiveManagerView.SelectedItemCount > 0)
            {
                condition.Action = ConditionFailedAction.Nothing;
                return true;
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Enabled when at least one selected host is connected; an empty selection disables the item.
    /// </summary>
    public sealed class ConnectedHostSelectedConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // proceed only if this is the right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is HostManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // and there are hosts selected
            List<HostValue> hosts = HostInfoManager.Instance.GetSelectedHosts();

            // and it is at least one connected host
            foreach (HostValue host in hosts)
            {
                if (host.IsConnected)
                {
                    condition.Action = ConditionFailedAction.Nothing;
                    return true;
                }
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Enabled for any non empty host selection, whether the hosts are connected or not.
    /// </summary>
    public sealed class HostSelectedConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // proceed only if this is the right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is HostManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // and there are hosts selected
            List<HostValue> hosts = HostInfoManager.Instance.GetSelectedHosts();

            // and it is at least one host
            if (hosts.Count > 0)
            {
                condition.Action = ConditionFailedAction.Nothing;
                return true;
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Enabled only for exactly one selected host that is connected; two connected hosts disable
    /// it.
    /// </summary>
    public sealed class SingleConnectedHostSelectedConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }
            
            // we want to proceed only if this is the
            // right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is HostManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // and there are hosts selected
            List<HostValue> hosts = HostInfoManager.Instance.GetSelectedHosts();

            // and it is exactly one connected host
            if (hosts.Count == 1 && hosts[0].IsConnected)
            {
                condition.Action = ConditionFailedAction.Nothing;
                return true;
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Enabled for exactly one selected host, connected or not.
    /// </summary>
    public sealed class SingleHostSelectedConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // we want to proceed only if this is the
            // right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is HostManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // and there are hosts selected
            List<HostValue> hosts = HostInfoManager.Instance.GetSelectedHosts();

            // and it is exactly one host
            if (hosts.Count == 1)
            {
                condition.Action = ConditionFailedAction.Nothing;
                return true;
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// A selected driver counts only if its HostName resolves to a known host that is connected;
    /// null drivers and unknown hosts are skipped.
    /// </summary>
    public sealed class ConnectedDriverSelectedConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // we want to proceed only if this is the
            // right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is DriverManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // and there are drivers selected
            List<DriverValue> drivers = HostInfoManager.Instance.GetSelectedDrivers();

            HostValue host;
            // and at least one belongs to a connected host
            foreach (DriverValue driver in drivers)
            {
                if (driver != null)
                {
                    host = HostDataManager.Instance.GetHostById(driver.HostName);
                    if (host != null && host.IsConnected)
                    {
                        condition.Action = ConditionFailedAction.Nothing;
                        return true;
                    }
                }
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Enabled for any non empty driver selection; null entries are still counted.
    /// </summary>
    public sealed class DriverSelectedConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // we want to proceed only if this is the
            // right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is DriverManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // and there are drivers selected
            List<DriverValue> drivers = HostInfoManager.Instance.GetSelectedDrivers();

            // and it is at least one driver
            if (drivers.Count > 0)
            {
                condition.Action = ConditionFailedAction.Nothing;
                return true;
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Exactly one selected driver, not null, whose host is found and connected.
    /// </summary>
    public sealed class SingleConnectedDriverSelectedConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // we want to proceed only if this is the
            // right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is DriverManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // and there are drivers selected
            List<DriverValue> drivers = HostInfoManager.Instance.GetSelectedDrivers();

            HostValue host;
            // and it is exactly one driver of a connected host
            if (drivers.Count == 1 && drivers[0] != null)
            {
                host = HostDataManager.Instance.GetHostById(drivers[0].HostName);
                if (host != null && host.IsConnected)
                {
                    condition.Action = ConditionFailedAction.Nothing;
                    return true;
                }
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Exactly one driver selected; a single null entry still passes.
    /// </summary>
    public sealed class SingleDriverSelectedConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // we want to proceed only if this is the
            // right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is DriverManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // and there are drivers selected
            List<DriverValue> drivers = HostInfoManager.Instance.GetSelectedDrivers();

            // and it is exactly one driver
            if (drivers.Count == 1)
            {
                condition.Action = ConditionFailedAction.Nothing;
                return true;
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Same rule as for drivers: a queue counts only when its host is found and connected.
    /// </summary>
    public sealed class ConnectedQueueSelectedConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // we want to proceed only if this is the
            // right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is QueueManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // and there are queues selected
            List<QueueValue> queues = HostInfoManager.Instance.GetSelectedQueues();

            HostValue host;
            // and at least one belongs to a connected host
            foreach (QueueValue queue in queues)
            {
                if (queue != null)
                {
                    host = HostDataManager.Instance.GetHostById(queue.HostName);
                    if (host != null && host.IsConnected)
                    {
                        condition.Action = ConditionFailedAction.Nothing;
                        return true;
                    }
                }
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Enabled for any non empty queue selection.
    /// </summary>
    public sealed class QueueSelectedConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // we want to proceed only if this is the
            // right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is QueueManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // and there are queues selected
            List<QueueValue> queues = HostInfoManager.Instance.GetSelectedQueues();

            // and it is at least one queue
            if (queues.Count > 0)
            {
                condition.Action = ConditionFailedAction.Nothing;
                return true;
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Exactly one selected queue, not null, whose host is found and connected.
    /// </summary>
    public sealed class SingleConnectedQueueSelectedConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // we want to proceed only if this is the
            // right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is QueueManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // and there are queues selected
            List<QueueValue> queues = HostInfoManager.Instance.GetSelectedQueues();

            HostValue host;
            // and it is exactly one queue of a connected host
            if (queues.Count == 1 && queues[0] != null)
            {
                host = HostDataManager.Instance.GetHostById(queues[0].HostName);
                if (host != null && host.IsConnected)
                {
                    condition.Action = ConditionFailedAction.Nothing;
                    return true;
                }
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Exactly one queue selected; a single null entry still passes.
    /// </summary>
    public sealed class SingleQueueSelectedConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // we want to proceed only if this is the
            // right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is QueueManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // and there are queues selected
            List<QueueValue> queues = HostInfoManager.Instance.GetSelectedQueues();

            // and it is exactly one queue
            if (queues.Count == 1)
            {
                condition.Action = ConditionFailedAction.Nothing;
                return true;
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// The view checks run first so the generic remove check is reached only in the host list view.
    /// </summary>
    public sealed class HostRemoveFromViewConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // used to limit functionality and logic to only the host list view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is HostManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // The generic evaluator may set its own Action; the failing branch sets Disable again
            // so the item never gets removed.
            RemoveFromViewConditionEvaluator removeFromViewConditionEvaluator = new RemoveFromViewConditionEvaluator();
            if (!removeFromViewConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            condition.Action = ConditionFailedAction.Nothing;
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Same as the host version but limited to the driver view.
    /// </summary>
    public sealed class DriverRemoveFromViewConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // we want to proceed only if this is the
            // right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is DriverManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            RemoveFromViewConditionEvaluator removeFromViewConditionEvaluator = new RemoveFromViewConditionEvaluator();
            if (!removeFromViewConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            condition.Action = ConditionFailedAction.Nothing;
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Same as the host version but limited to the queue view.
    /// </summary>
    public sealed class QueueRemoveFromViewConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // cover all of the host.* view checks
            HostInfoConditionEvaluator hostInfoConditionEvaluator = new HostInfoConditionEvaluator();
            if (!hostInfoConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // we want to proceed only if this is the
            // right active manager view
            else if (!(WorkbenchForm.Instance.ActiveManagerView is QueueManagerView))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            RemoveFromViewConditionEvaluator removeFromViewConditionEvaluator = new RemoveFromViewConditionEvaluator();
            if (!removeFromViewConditionEvaluator.IsValid(caller, condition))
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            condition.Action = ConditionFailedAction.Nothing;
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Removes the item unless the active view id starts with "host", in any letter case; unlike
    /// the others it also copes with a null workbench.
    /// </summary>
    public sealed class HostManagerViewExcludeConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object caller, Condition condition)
        {
            // Short circuit order matters: each null test guards the member access that follows
            // it.
            if (WorkbenchForm.Instance == null || WorkbenchForm.Instance.ActiveManagerView == null
                || !WorkbenchForm.Instance.ActiveManagerView.ViewId.ToLower().StartsWith("host"))
            {
                condition.Action = ConditionFailedAction.Exclude;
                return false;
            }

            condition.Action = ConditionFailedAction.Nothing;
            return true;
        }

        #endregion
    }
}
