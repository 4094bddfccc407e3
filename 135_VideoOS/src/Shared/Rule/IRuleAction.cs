/*
 * Declares the enums for action targets and the contract for a rule action. An action has an
 * instance id, a delay that can be negative or positive, and its targets. It can be executed at
 * once, scheduled on a Scheduler, or given an unregister event, each time against an expanded
 * target collection.
 */
using System;
using VideoOS.Shared.Configuration;
using VideoOS.Shared.Security;
using VideoOS.Shared.Scheduling;

namespace VideoOS.Shared.Rule
{
	[Serializable]
	public enum TargetChangeTargetTypes
	{
		Device = 1,
	}

	[Serializable]
	public enum TargetChangeActionTypes
	{
		Activated = 1,
	}

	public enum ActionTargetType
	{
		Unspecified = 0,
		Device = 1,
	}

	public interface IRuleAction
	{
		Guid InstanceId { get; set; }
		TimeSpan Delay { get; set; }
		bool HasDelay { get; }
		bool HasNegativeDelay { get; }
		bool HasPositiveDelay { get; }

		ActionTargetCollection ActionTargets { get; }

		void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent);

		void HandleUnregisterEvent(ActionTargetCollection expandedActionTargets, UnregisterTriggerEvent unregisterTriggerEvent);

		void Schedule(Scheduler scheduler, ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent);
	}
}
