using System;



namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Arguments for events informing about error during rule engine evaluation of rules.
    /// </summary>
    [Serializable]
    public sealed class RuleProcessingErrorEventArgs : EventArgs
    {
        private Rule rule;
        private TriggerEventBase triggerEventBase;
        private Exception exception;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="triggerEventBase"></param>
        /// <param name="exception"></param>
        public RuleProcessingErrorEventArgs(Rule rule, TriggerEventBase triggerEventBase, Exception exception)
        {
            // triggerEventBase may be null when the error is not tied to a specific event.
            this.rule = rule;
            this.triggerEventBase = triggerEventBase;
            // The exception is serialized together with these args, so it must be serializable
            // too.
            this.exception = exception;
        }

        /// <summary>
        /// The rule with the error.
        /// </summary>
        public Rule Rule
        {
            get { return rule; }
        }

        /// <summary>
        /// The event that was being evaluated - if available.
        /// </summary>
        public TriggerEventBase TriggerEventBase
        {
            get { return triggerEventBase; }
        }

        /// <summary>
        /// The exception being thrown.
        /// </summary>
        public Exception Exception
        {
            get { return exception; }
        }
    }
}
