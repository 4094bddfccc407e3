using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Contains information on the action that is
    /// subject to processing by the ServerRuleEngine.
    /// </summary>
    public sealed class RuleActionProcessingEventArgs: EventArgs
    {
        private IRule rule;
        private IRuleAction ruleAction;
        private ActionTargetCollection expandedTargets;
        private TriggerEvent triggerEvent;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rule">Rule containing rule action being processed</param>
        /// <param name="ruleAction">Rule action being processed</param>
        /// <param name="expandedTargets">Expanded targets used in when processing the rule action</param>
        /// <param name="triggerEvent">The event that triggered the rule action</param>
        public RuleActionProcessingEventArgs(IRule rule, IRuleAction ruleAction, ActionTargetCollection expandedTargets, TriggerEvent triggerEvent)
        {
            // Targets are passed already expanded; this type does no expansion itself.
            this.rule = rule;
            this.ruleAction = ruleAction;
            this.expandedTargets = expandedTargets;
            this.triggerEvent = triggerEvent;
        }

        /// <summary>
        /// The containing rule defining the action
        /// </summary>
        public IRule Rule
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return rule; }
        }

        /// <summary>
        /// The action that is being processed.
        /// </summary>
        public IRuleAction RuleAction
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return ruleAction; }
        }

        /// <summary>
        /// The expanded targets used when processing the action.
        /// </summary>
        public ActionTargetCollection ExpandedTargets
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return expandedTargets; }
        }

        /// <summary>
        /// The event that triggered the rule action
        /// </summary>
        public TriggerEvent TriggerEvent
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return triggerEvent; }
        }
    }
}
