using System.Collections.Generic;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// An interface that represents a subRule: <see cref="IRuleEngine"/>
    /// </summary>
    public interface ISubRule
    {
        /// <summary>Returns or sets the rule to which the sub calss belongs.</summary>
        IRule ParentRule { get; set; }

        /// <summary>Gets the rule type.</summary>
        RuleType RuleType { get; }

        /// <summary>Returns or sets the rule trigger.</summary>
        IRuleTrigger Trigger { get; set; }

        /// <summary>Returns or sets true if this is the start rule and false if this is the stop rule.</summary>
        bool IsStartRule { get; set; }

        /// <summary>Returns or sets true if this is the stop rule and false if this is the start rule.</summary>
        bool IsStopRule
        {
            // This flag mirrors IsStartRule; implementations are expected to keep the two opposite
            // so a sub-rule is never both or neither start and stop.
            get;
            // Setting one flag without the other can leave the sub-rule in both or neither role,
            // so both setters should be updated together.
            set;
        }

        /// <summary>Indicates whether the sub rule can be start.</summary>
        bool CanBeStartRule { get; }

        /// <summary>The condition that needs to be fulfilled to call the rule actions.</summary>
        IRuleCondition Condition { get; set; }
        /// <summary>
        /// A list of all actions in this subRule.
        /// </summary>
        List<IRuleAction> Actions { get; set; }
    }
}
