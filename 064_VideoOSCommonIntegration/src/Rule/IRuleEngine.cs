/*
 * Engine contract: it takes trigger events, unregister events and action execution requests, and
 * exposes its logger, group configuration and rule variable manager to callers such as plugins.
 */
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.Integration.Rule
{
    public interface IRuleEngine
    {
        ILog Logger { get; }

        void AddRuleActionExecutionRequest(IRuleActionExecutionRequest ruleActionExecutionRequest);

        void AddTriggerEvent(TriggerEvent triggerEvent);

        void AddUnregisterTriggerEvent(UnregisterTriggerEvent unregisterTriggerEvent);

        IGroupConfiguration GroupConfiguration { get; }

        RuleVariableManager RuleVariableManager { get; }

    }
}
