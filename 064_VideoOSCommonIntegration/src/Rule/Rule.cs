using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Defines an event or time based action rule
    /// </summary>
    [DebuggerDisplay("Rule. Name: {Name}; Enabled: {Enabled}; Id: {ID}")]
    public sealed class Rule
    {
        /// <summary>
        /// Initializes a new instance of the Rule class
        /// </summary>
        /// <param name="ruleId">The id for the rule</param>
        /// <param name="name">The name of the rule</param>
        public Rule(Guid ruleId, string name)
        {
            ID = ruleId;
            Name = name;
            // New rules start disabled and with no sub-rules.
            Enabled = false;
            startRule = null;
            stopRule = null;
        }

        /// <summary>
        /// Gets the id of the Rule
        /// </summary>
        public Guid ID { get; private set; }

        /// <summary>
        /// Gets the name of the Rule
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets/Sets a value indicating whether the rule is enabled
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets/Sets a value indicating the start rule connected to the event
        /// </summary>
        public SubRule StartRule 
        {
            [DebuggerStepThrough]
            get { return startRule; }
            set 
            {
                startRule = value;
                // Assigning a sub-rule also sets its parent and its role. The same instance given
                // to both slots ends up marked as the stop rule, whichever is assigned last.
                if (startRule!=null)
                {
                    startRule.ParentRule = this;
                    startRule.IsStartRule = true;
                }
            }
        }

        /// <summary>
        /// Gets/Sets a value indicating the stop rule connected to the event
        /// </summary>
        public SubRule StopRule 
        { 
            [DebuggerStepThrough]
            get { return stopRule; }
            set
            {
                stopRule = value;
                if (stopRule != null)
                {
                    stopRule.ParentRule = this;
                    stopRule.IsStopRule = true;
                }
            }
        }

        private SubRule startRule;
        private SubRule stopRule;
    }
}
