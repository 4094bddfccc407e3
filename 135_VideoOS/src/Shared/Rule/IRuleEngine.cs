/*
 * Takes action execution requests, trigger events and unregister events for the rule engine, and
 * exposes the group hierarchy lookup.
 */
namespace VideoOS.Shared.Rule
{
    public interface IRuleEngine
    {
        void AddRuleActionExecutionRequest(IRuleActionExecutionRequest ruleActionExecutionRequest);

        void AddTriggerEvent(TriggerEvent triggerEvent);
        void AddUnregisterTriggerEvent(UnregisterTriggerEvent unregisterTriggerEvent);

        IGroupConfiguration GroupConfiguration { get; } 
    }
}
