using System;

using VideoOS.Common.Interfaces.Scheduler;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// A RuleAction is for configuring an action in a sub rule. It handles configuration of rule action.
    /// </summary>
    public interface IRuleAction
    {
        /// <summary>
        /// The rule action instance id from DRARIVEL. Used to identify rule action
        /// </summary>
        Guid InstanceId { get; set; }

        /// <summary>
        /// Returns or sets the delay. Can be negative indicating to execute before event or positive to execute after the event
        /// </summary>
        TimeSpan Delay { get; set; }

        /// <summary>
        /// Returns true if the delay is not 0 (zero)
        /// </summary>
        bool HasDelay { get; }

        /// <summary>
        /// Returns true if the delay is smaller that 0 (zero)
        /// </summary>
        bool HasNegativeDelay { get; }

        /// <summary>
        /// Returns true if the delay is greater than 0 (zero)
        /// </summary>
        bool HasPositiveDelay { get; }

        /// <summary>
        /// Does this action handle all targets.
        /// False if it only works on certain targets.
        /// </summary>
        bool HandlesAllActionTargets { get; }

        /// <summary>
        /// Returns a collection of action targets for this instance.
        /// </summary>
        ActionTargetCollection ActionTargets { get; }

        /// <summary>
        /// Execute the action
        /// </summary>
        /// <param name="expandedActionTargets">Collection of expanded action targets that the RuleAction is to use</param>
        /// <param name="triggerEvent">The trigger event</param>
        void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent);

        /// <summary>
        /// Handle an UnregisterEvent. Usually executes a stop functionality for actions
        /// </summary>
        /// <param name="expandedActionTargets">Collection of expanded action targets that the RuleAction is to use</param>
        /// <param name="unregisterTriggerEvent">The unregister trigger event</param>
        void HandleUnregisterEvent(ActionTargetCollection expandedActionTargets, UnregisterTriggerEvent unregisterTriggerEvent);

        /// <summary>
        /// Schedule for executing the rule. This will be called in the rule processor thread.
        /// </summary>
        /// <param name="scheduler">The scheduler to use rather than a direct timer</param>
        /// <param name="expandedActionTargets">Collection of expanded action targets that the RuleAction is to use</param>
        /// <param name="triggerEvent">The trigger event that caused the rule to execute</param>
        void Schedule(IScheduler scheduler, ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent);
    }
}
