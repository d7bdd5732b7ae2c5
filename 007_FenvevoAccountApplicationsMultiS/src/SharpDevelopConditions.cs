#region usings

using System;

using ICSharpCode.Core;

using Fenvevo.Core.Managers;
using Fenvevo.Core.Workbench;

using Fenvevo.Account.Applications.AccountInfo;

#endregion

namespace Fenvevo.Account.Applications.MultiSet
{
	/// <summary>
	/// Conditions used for Account buttons disable exclude device module conditions.
	/// </summary>	
	public sealed class IsDeviceModuleDisableExcludeConditionEvaluator : IConditionEvaluator
	{
		#region IConditionEvaluator interface implementation

		/// <summary>
		/// Conditions used for Account menu buttons disable exclude device module condition.
		/// </summary>
		/// <returns>Whether the condition is valid or not.</returns>
		public bool IsValid(object caller, Condition condition)
		{
			IsDeviceModuleInstaled d = new IsDeviceModuleInstaled();
			if (d.IsValid(caller, condition))
			{
				// An installed device module hides the command entirely. Without the module the
				// result is true, so the Disable action set below only applies once a later
				// evaluation fails.
				condition.Action = ConditionFailedAction.Exclude;
				return false;
			}
			else
			{
				condition.Action = ConditionFailedAction.Disable;
				return true;
			}
		}

		#endregion
	}
}

namespace Fenvevo.Account.Applications.MultiSet
{
	/// <summary>
	/// Conditions used for Account multi set buttons depending on the connected selected devices.
	/// </summary>	
	public sealed class AccountMultiSetConditionEvaluator : IConditionEvaluator
	{
		#region IConditionEvaluator interface implementation

		/// <summary>
		/// Conditions used for Account multi set menu buttons.
		/// </summary>
		/// <returns>Whether the condition is valid or not.</returns>
		public bool IsValid(object caller, Condition condition)
		{
			ActiveMVConditionEvaluator d = new ActiveMVConditionEvaluator();
			if (!d.IsValid(caller, condition))
			{
				condition.Action = ConditionFailedAction.Exclude;
				return false;
			}

			if (WorkbenchForm.Instance.ActiveManagerView.SelectedItemCount > 0)
			{
				foreach (string selectedItemId in WorkbenchForm.Instance.ActiveManagerView.SelectedItemIds)
				{
                    try
                    {
                        // The first connected selected device enables the command. Items are
                        // checked in selection order, and later ones are not examined.
                        if (ConnectedDeviceConditionEvaluator.IsConnected(selectedItemId))
                        {
                            // Action persists on the shared Condition, so it is reset here to
                            // clear an Exclude or Disable left by an earlier evaluation.
                            condition.Action = ConditionFailedAction.Nothing;
                            return true;
                        }
                    }
                    catch (Exception)
                    {
                        // An exception for any item hides the command, even if a later selected
                        // item might be connected.
                        condition.Action = ConditionFailedAction.Exclude;
                        return false;
                    }
				}
			}

			// This is reached with no selection or no connected item: the command stays visible
			// but disabled.
			condition.Action = ConditionFailedAction.Disable;
			return false;
		}

		#endregion
	}
}
