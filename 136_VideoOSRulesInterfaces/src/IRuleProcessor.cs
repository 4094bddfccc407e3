using System;

using VideoOS.Common;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Interface for a rule processor. A rule processor can match events with rules and execute actions.
    /// </summary>
    public interface IRuleProcessor
    {
        /// <summary>
        /// Start the rule processor.
        /// </summary>
        void Start();

        /// <summary>
        /// Stop the rule processor
        /// </summary>
        void Stop();

        /// <summary>
        /// Enable event queueing.
        /// </summary>
        void EnableEventQueueing();

        /// <summary>
        /// Update the groups that can be targets for the rules.
        /// </summary>
        /// <param name="groupHelper">The helper interface used to load groups.</param>
        void UpdateGroupConfiguration(IGroupConfigurationHelper groupHelper);

        /// <summary>
        /// Gets a list of all rules configured in a certain group
        /// </summary>
        /// <param name="groupId">Identifikation of group</param>
        /// <returns>List of all rules</returns>
        IRule[] GetRulesByGroupId(Guid groupId);

        /// <summary>
        /// Gets a list of all subrules that use an event target.
        /// </summary>
        /// <param name="triggerEventBase">The TriggerEvent or UnregisterTriggerEvent to obtain subrules for.</param>
        /// <returns>A list of all subrules</returns>
        ISubRule[] GetSubRules(TriggerEventBase triggerEventBase);

        /// <summary>
        /// Add a rule to be processed
        /// </summary>
        /// <param name="rule">The rule to add</param>
        void AddRule(IRule rule);

        /// <summary>
        /// Removes a rule from the rule processor using its ID.
        /// </summary>
        /// <param name="ruleId">ID of rule to be removed</param>
        /// <returns>The removed rule or null if not removed</returns>
        IRule RemoveRule(Guid ruleId);

        /// <summary>
        /// Modify a rule.
        /// Note that the rule must have the same ID and be from the same source as when the original rule was passed to AddRule.
        /// </summary>
        /// <param name="rule">The modified rule</param>
        void ModifyRule(IRule rule);

        /// <summary>
        /// Add an UnregisterTriggerEvents to the processor.
        /// </summary>
        /// <param name="unregisterTriggerEvent">The UnregisterTriggerEvent to add</param>
        void AddUnregisterTriggerEvent(UnregisterTriggerEvent unregisterTriggerEvent);

        /// <summary>
        /// Add a TriggerEvents to the processor.
        /// </summary>
        /// <param name="triggerEvent">The TriggerEvent to add</param>
        void AddTriggerEvent(TriggerEvent triggerEvent);

        /// <summary>
        /// Add a rule action execution request to the processor.
        /// </summary>
        /// <param name="ruleActionExecutionRequest">The RuleActionExeceutionRequest to add</param>
        void AddRuleActionExecutionRequest(IRuleActionExecutionRequest ruleActionExecutionRequest);

        /// <summary>
        /// Add a target change event
        /// </summary>
        /// <param name="targetChangeEvent">The TargetChangeEvent to add</param>
        void AddTargetChangeEvent(TargetChangeEvent targetChangeEvent);

        /// <summary>
        /// Add a clear state external event
        /// </summary>
        /// <param name="ruleId">The id to add</param>
        void AddClearStateExternalEvent(Guid ruleId);

        /// <summary>
        /// Fired before event is processed. Provides an EventProcessingEventArgs.
        /// </summary>
        event EventHandler<EventProcessingEventArgs> EventProcessing;

        /// <summary>
        /// Fired before the TriggerEvent is processed as being globally. Provides an EventProcessingEventArgs.
        /// </summary>
        event EventHandler<EventProcessingEventArgs> TriggerEventAsGlobal;

        /// <summary>
        /// Fired after the TriggerEvent is completed. Provides an EventProcessingEventArgs.
        /// </summary>
        event EventHandler<EventProcessingEventArgs> EventProcessed;

        /// <summary>
        /// Fired when rule is processing. Provides an RuleProcessingEventArgs.
        /// Fired if event is part of a rule condition or an unregister event of a rule event.
        /// </summary>
        event EventHandler<RuleProcessingEventArgs> RuleProcessing;

        /// <summary>
        /// Fired when processing a rule caused an exception. Provides an RuleProcessingErrorEventArgs.
        /// </summary>
        event EventHandler<RuleProcessingErrorEventArgs> RuleProcessingError;

        /// <summary>
        /// Fired when rule processing has completed. Provides an RuleProcessingEventArgs.
        /// </summary>
        event EventHandler<RuleProcessingEventArgs> RuleProcessed;

        /// <summary>
        /// Fired before rule action processing. Provides an RuleActionProcessingEventArgs.
        /// </summary>
        event EventHandler<RuleActionProcessingEventArgs> RuleActionProcessing;

        /// <summary>
        /// Fired after rule action processing has completed. Provides an RuleActionProcessingEventArgs.
        /// </summary>
        event EventHandler<RuleActionProcessingEventArgs> RuleActionProcessed;

        /// <summary>
        /// Fired when a rule is cleared external. Provide a RuleEventArgs.
        /// </summary>
        event EventHandler<RuleEventArgs> RuleClearStateExternal;
    }
}
