// Stand-in for SharpDevelop's core library (ICSharpCode.Core): conditions of the add-in tree.
using System.Collections.Generic;

namespace ICSharpCode.Core
{
    public enum ConditionFailedAction
    {
        Nothing,
        Exclude,
        Disable
    }

    public interface IConditionEvaluator
    {
        bool IsValid(object caller, Condition condition);
    }

    /// <summary>A named condition around items of the add-in tree, with its attributes.</summary>
    public class Condition
    {
        internal static readonly Dictionary<string, IConditionEvaluator> Evaluators = new Dictionary<string, IConditionEvaluator>();

        public Condition(string name, Properties properties)
        {
            Name = name;
            Properties = properties;
            Action = ConditionFailedAction.Exclude;
        }

        public string Name { get; private set; }

        public Properties Properties { get; private set; }

        /// <summary>What happens to the items when the condition fails; evaluators may set it.</summary>
        public ConditionFailedAction Action { get; set; }

        /// <summary>The strongest failed action of the conditions, Nothing when all hold.</summary>
        internal static ConditionFailedAction GetFailedAction(IEnumerable<Condition> conditions, object caller)
        {
            ConditionFailedAction result = ConditionFailedAction.Nothing;
            foreach (Condition condition in conditions)
            {
                IConditionEvaluator evaluator;
                if (!Evaluators.TryGetValue(condition.Name, out evaluator))
                    throw new CoreException("No condition evaluator named " + condition.Name);
                if (!evaluator.IsValid(caller, condition))
                {
                    if (condition.Action == ConditionFailedAction.Exclude)
                        return ConditionFailedAction.Exclude;
                    if (condition.Action == ConditionFailedAction.Disable)
                        result = ConditionFailedAction.Disable;
                }
            }
            return result;
        }
    }

    public class CoreException : System.Exception
    {
        public CoreException(string message) : base(message)
        {
        }
    }
}
