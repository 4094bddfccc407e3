using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Contains information on the rule and event subject to processing and
    /// exception that has occured by the ServerRuleEngine.
    /// </summary>
    public sealed class RuleProcessingErrorEventArgs: EventArgs
    {
        private IRule rule;
        private TriggerEventBase triggerEventBase;
        private Exception exception;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rule">Rule being processed</param>
        /// <param name="triggerEventBase">Event being processed</param>
        /// <param name="exception">The exception that has occured</param>
        public RuleProcessingErrorEventArgs(IRule rule, TriggerEventBase triggerEventBase, Exception exception)
        {
            // All three values are stored as given, without null checks.
            this.rule = rule;
            this.triggerEventBase = triggerEventBase;
            this.exception = exception;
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
        /// The event that is being procesessed.
        /// </summary>
        public TriggerEventBase TriggerEventBase
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return triggerEventBase; }
        }

        /// <summary>
        /// The exception that has occured.
        /// </summary>
        public Exception Exception
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return exception; }
        }
    }
}
