using System;



namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Event fired for successful event rule processing.
    /// </summary>
    [Serializable]
    public sealed class RuleProcessingEventArgs : EventArgs
    {
        private Rule rule;
        private TriggerEventBase triggerEventBase;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="triggerEventBase"></param>
        public RuleProcessingEventArgs(Rule rule, TriggerEventBase triggerEventBase)
        {
            // Rule may be any object, and the shown code does not check it for null.
            this.rule = rule;
            this.triggerEventBase = triggerEventBase;
        }

        /// <summary>
        /// The rule being processed.
        /// </summary>
        public Rule Rule
        {
            get { return rule; }
        }
        /// <summary>
        /// The event that have triggered the processing.
        /// </summary>
        public TriggerEventBase TriggerEventBase
        {
            get { return triggerEventBase; }
        }
    }
}
