using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Contains information on the event that is
    /// subject to processing by the ServerRuleEngine.
    /// </summary>
    public sealed class EventProcessingEventArgs: EventArgs
    {
        private TriggerEventBase triggerEventBase;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="triggerEventBase">Event that is being processed</param>
        public EventProcessingEventArgs(TriggerEventBase triggerEventBase)
        {
            // The argument is stored without a null check.
            this.triggerEventBase = triggerEventBase;
        }

        /// <summary>
        /// The event that is being processed.
        /// </summary>
        public TriggerEventBase TriggerEventBase
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return triggerEventBase; }
        }
    }
}
