/*
 * Request record with its own ID, the rule id, the rule action instance id, the expanded targets
 * and the trigger event.
 */
using System;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Common.Integration.Rule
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
