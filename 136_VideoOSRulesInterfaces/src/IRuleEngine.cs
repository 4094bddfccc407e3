using Microsoft.Extensions.Logging;

using VideoOS.Management.Common;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// This interface is exposed for custom extensions of the rule framework such as rule conditions or rule actions.
    /// <see cref="IRuleCondition"/>
    /// <see cref="IRule"/>
    /// </summary>
    public interface IRuleEngine
    {
        /// <summary>
        /// Logging of rule events and errors.
        /// </summary>
        ILogger Logger { get; }

        /// <summary>
        /// An interface for enqueuing rule action execution requests
        /// </summary>
        void AddRuleActionExecutionRequest(IRuleActionExecutionRequest ruleActionExecutionRequest);

        /// <summary>
        /// An interface for enqueuing trigger event execution requests
        /// </summary>
        /// <param name="triggerEvent">A <see cref="TriggerEvent"/></param>
        void AddTriggerEvent(TriggerEvent triggerEvent);

        /// <summary>
        /// An interface for enqueuing unregister event execution requests
        /// </summary>
        /// <param name="unregisterTriggerEvent">A <see cref="UnregisterTriggerEvent"/></param>
        void AddUnregisterTriggerEvent(UnregisterTriggerEvent unregisterTriggerEvent);

        /// <summary>
        /// Tests if an event triggers a rule
        /// </summary>
        /// <param name="triggerEvent">Event to evaluate</param>
        /// <returns>true if uncompleted rules match the event.</returns>
        bool IsUsedInRule(TriggerEventBase triggerEvent);

        /// <summary>
        /// Gets information about an EventType for use in rule expressions
        /// </summary>
        /// <param name="eventId">Event identifier of the EventType</param>
        /// <returns>Definition, null if not found</returns>
        EventDefinition GetEventTypeDefinition(System.Guid eventId);

        /// <summary>
        /// Used for configuration of event sources in UI and rule engine.
        /// </summary>
        IGroupConfiguration GroupConfiguration { get; }

        /// <summary>
        /// Configuration of rules in RuleEngine. Can be used to set or update rules, variables, source groups etc. used in rule processor.
        /// </summary>
        /// <param name="ruleConfiguration">The rule configuration changes.</param>
        void ConfigureRules(IRuleConfiguration ruleConfiguration);

        /// <summary>
        /// This interface is exposed for accessing rule variables in rule scope.
        /// </summary>
        IRuleVariableManager RuleVariableManager { get; }

        /// <summary>
        /// Indicates wether the system is in failover mode.
        /// </summary>
        bool IsFailover { get; }

        /// <summary>
        /// Configuration of time profiles in RuleEngine. Used in rule processor to recurring time rules.
        /// This interface can also be used to get access to the time provider used by the rule engine.
        /// </summary>
        ITimeProfileConfiguration TimeProfileConfiguration { get; }

    }
}
