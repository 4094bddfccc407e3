using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// An interface that represents a rule action to execute.
    /// Can be subclassed if functionality like a delay needs to be added.
    /// </summary>
    public interface IRuleActionExecutionRequest
    {
        /// <summary>
        /// Get/Set the unique id of this instance.
        /// </summary>
        Guid ID { get; set; }

        /// <summary>
        /// Get/set the ID of the rule that created this instance.
        /// </summary>
        Guid RuleId { get; set; }

        /// <summary>
        /// Get/set the ID of the rule action to execute.
        /// </summary>
        Guid RuleActionInstanceId { get; set; }

        /// <summary>
        /// Get/Set the expanded targets that the RuleAction is to be executed on.
        /// </summary>
        ActionTargetCollection ExpandedTargets { get; set; }

        /// <summary>
        /// Get/Set the TriggerEvent information
        /// </summary>
        TriggerEvent TriggerEvent { get; set; }
    }
}
