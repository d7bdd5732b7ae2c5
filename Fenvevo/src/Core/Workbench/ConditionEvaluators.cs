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
}
