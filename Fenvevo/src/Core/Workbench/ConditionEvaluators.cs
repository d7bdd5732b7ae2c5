using Fenvevo.Core.Workspace;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench
{
    /// <summary>Holds while a workspace is open; the items are disabled otherwise.</summary>
    public class WorkspaceConditionEvaluator : IConditionEvaluator
    {
        public bool IsValid(object caller, Condition condition)
        {
            condition.Action = ConditionFailedAction.Disable;
            return WorkspaceManager.Instance.IsOpen;
        }
    }

    /// <summary>Holds when items are selected in a manual quick view of the shown view.</summary>
    public class RemoveFromViewConditionEvaluator : IConditionEvaluator
    {
        public bool IsValid(object caller, Condition condition)
        {
            QuickView quickView = WorkbenchForm.Instance.SelectedQuickView;
            return quickView != null && quickView.Type == QuickView.Manual
                && WorkbenchForm.Instance.ActiveManagerView.SelectedItemCount > 0;
        }
    }

    /// <summary>
    /// Holds while a manager view is shown, and when the condition names views (activeView,
    /// comma-separated ids) one of them.
    /// </summary>
    public class ActiveMVConditionEvaluator : IConditionEvaluator
    {
        public bool IsValid(object caller, Condition condition)
        {
            IManagerView view = WorkbenchForm.Instance == null ? null : WorkbenchForm.Instance.ActiveManagerView;
            string views = condition.Properties["activeView"];
            return view != null && (views.Length == 0 || System.Array.IndexOf(views.Split(','), view.ViewId) >= 0);
        }
    }
}
