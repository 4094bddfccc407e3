using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Defines the standard EventArgs that are passed to rule initialize/deinitialze calls as well 
    /// as rule status events.
    /// 
    /// Neither the ServerRuleEngine or the ClientRuleEngine are using this, but it is part of the externally
    /// exposed interface for consistency reasons exposing eventing information in the new server plugin architecture.
    /// </summary>
    public class RuleEventArgs : EventArgs
    {
        private Guid ruleId;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleId">Rule ID for event</param>
        public RuleEventArgs(Guid ruleId)
        {
            this.ruleId = ruleId;
        }

        /// <summary>
        /// The rule ID that the Event refers to.
        /// </summary>
        public Guid RuleId
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return ruleId; }
        }
    }
}
