using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Describes a subrule
    /// </summary>
    [DebuggerDisplay("SubRule. Type: {DebugSubRuleType} Parent: {parent.Name}")]
    public abstract class SubRule
    {
        /// <summary>
        /// The parent rule
        /// </summary>
        protected Rule parent;

        /// <summary>
        /// The rule type
        /// </summary>
        protected RuleType type;

        /// <summary>
        /// The subrule trigger
        /// </summary>
        protected RuleTrigger ruleTrigger;

        /// <summary>
        /// The subrule condition
        /// </summary>
        protected RuleCondition ruleCondition;

        /// <summary>
        /// The subrule actions
        /// </summary>
        protected IRuleAction[] ruleActions;

        /// <summary>
        /// Indicates if this is a start subrule
        /// </summary>
        protected bool isStartSubRule;

        /// <summary>
        /// Initializes a new instance of the SubRule class
        /// </summary>
        /// <param name="ruleType">rule type</param>
        protected SubRule(RuleType ruleType)
        {
            type = ruleType;
            isStartSubRule = false;
        }

        /// <summary>
        /// Gets the rule type
        /// </summary>
        public RuleType RuleType
        {
            get { return type; }
        }

        /// <summary>
        /// Gets/Sets the parent rule
        /// </summary>
        public Rule ParentRule
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// Gets/Sets the subrule trigger
        /// </summary>
        public RuleTrigger Trigger
        {
            get { return ruleTrigger; }
            set { ruleTrigger = value; }
        }

        /// <summary>
        /// Gets/Sets the subrule condition
        /// </summary>
        public RuleCondition Condition
        {
            get { return ruleCondition; }
            set { ruleCondition = value; }
        }

        /// <summary>
        /// Gets/Sets the subrule actions
        /// </summary>
        public IRuleAction[] Actions
        {
            get { return ruleActions; }
            set { ruleActions = value; }
        }

        /// <summary>
        /// Gets/Sets a value indicating if this is a subrule start
        /// </summary>
        public bool IsStartRule
        {
            get { return isStartSubRule; }
            set { isStartSubRule = value; }
        }

        /// <summary>
        /// Gets/Sets a value indicating if this is a subrule stop
        /// </summary>
        public bool IsStopRule
        {
            // Start and stop share one flag, so setting either role always clears the other. A new
            // sub-rule reports IsStopRule as true until it is assigned.
            get { return !isStartSubRule; }
            set { isStartSubRule = !value; }
        }

        /// <summary>
        /// Gets a value indicating if this subrule can be a start rule
        /// </summary>
        public virtual bool CanBeStartRule
        {
            get { return true; }
        }

        string DebugSubRuleType
        {
            get 
            {
                if (isStartSubRule)
                    return "Start sub-rule";
                return "Stop sub-rule";
            }
        }
    }
}
