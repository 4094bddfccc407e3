/*
 * Carries what one action run needs: the ids of the request, the rule and the action instance, the
 * expanded targets and the trigger event.
 */
using System;

namespace VideoOS.Shared.Rule
{
	public interface IRuleActionExecutionRequest
	{
		Guid ID { get; set; }
		Guid RuleId { get; set; }
		Guid RuleActionInstanceId { get; set; }
		ActionTargetCollection ExpandedTargets { get; set; }
		TriggerEvent TriggerEvent { get; set; }
	}
}
