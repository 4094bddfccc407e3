/*
 * Rule action contract: an instance id, a Delay with sign flags, its own ActionTargets, and the
 * calls that run, schedule or unregister it for a trigger event.
 */
using System;

namespace VideoOS.Common.Integration.Rule
{
    public interface IRuleAction
    {
        Guid InstanceId { get; set; }

        TimeSpan Delay { get; set; }

        bool HasDelay { get; }

        bool HasNegativeDelay { get; }

        bool HasPositiveDelay { get; }

        bool HandlesAllActionTargets { get; }

        ActionTargetCollection ActionTargets { get; }

        /// <summary>
        /// The bool answer is decided per trigger event, before Execute or Schedule is called.
        /// </summary>
        bool DeferExecution(TriggerEvent triggerEvent);

        /// <summary>
        /// Execute, Schedule and HandleUnregisterEvent take an expanded target collection, separate
        /// from ActionTargets.
        /// </summary>
        void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent);

        void HandleUnregisterEvent(ActionTargetCollection expandedActionTargets, UnregisterTriggerEvent unregisterTriggerEvent);

        void Schedule(Scheduler scheduler, ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent);
    }
}
