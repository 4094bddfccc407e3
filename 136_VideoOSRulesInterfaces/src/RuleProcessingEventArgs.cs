using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Contains information on the rule and event subject to processing by the ServerRuleEngine.
    /// </summary>
    public sealed class RuleProcessingEventArgs: EventArgs
    {
        private IRule rule;
        private TriggerEventBase triggerEventBase;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rule">Rule being processed</param>
        /// <param name="triggerEventBase">Event being processed</param>
        public RuleProcessingEventArgs(IRule rule, TriggerEventBase triggerEventBase)
        {
            this.rule = rule;
            this.triggerEventBase = triggerEventBase;
        }

        /// <summary>
        /// The rule that is being processed.
        /// </summary>
        public IRule Rule
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return rule; }
        }

        /// <summary>
        /// The event that is being processed by a rule.
        /// </summary>
        public TriggerEventBase TriggerEventBase
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return triggerEventBase; }
        }
    }
}
