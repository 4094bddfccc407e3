using System;

namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Base class for all rule related event args
    /// </summary>
    public class RuleEventArgs : System.EventArgs
    {
        /// <summary>
        /// Set only in the constructor, so the id stays fixed for the life of the event arguments.
        /// </summary>
        private Guid ruleId;
        /// <summary>
        /// May be null, as the summary of RuleRow notes for deleted rules; handlers should check
        /// before reading row columns.
        /// </summary>
        private VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RulesRow ruleRow;

        /// <exclude />
        public RuleEventArgs(Guid ruleId, VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RulesRow ruleRow)
        {
            // The id is kept apart from the row, so it stays available when no row is passed.
            this.ruleId = ruleId;
            this.ruleRow = ruleRow;
        }

        /// <summary>
        /// The ID of the rule.
        /// </summary>
        public Guid RuleId
        {
            get
            {
                return ruleId;
            }
        }

        /// <summary>
        /// The rule configuration data.
        /// Might be null for RulesDeleted.
        /// </summary>
        public VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RulesRow RuleRow
        {
            get
            {
                return ruleRow;
            }
        }
    }

    /// <summary>
    /// Event arguments for the SourceEvent triggered by the event server.
    /// </summary>
    /// <seealso cref="SourceEvent"/>
    public class TriggerEventEventArgs : System.EventArgs
    {
        /// <summary>
        /// Which event has been triggered.
        /// </summary>
        public TriggerEvent TriggerEvent;

        /// <exclude />
        public TriggerEventEventArgs(TriggerEvent triggerEvent)
        {
            // Public field, not a read-only property, so any handler can replace the triggered
            // event seen by later handlers.
            this.TriggerEvent = triggerEvent;
        }
    }

    /// <summary>
    /// Event arguments for the UnregisterSourceEvent triggered by the event server.
    /// </summary>
    /// <seealso cref="SourceEvent"/>
    public class UnregisterTriggerEventEventArgs : System.EventArgs
    {
        /// <summary>
        /// Which event has been triggered.
        /// </summary>
        public UnregisterTriggerEvent UnregisterTriggerEvent;

        /// <exclude />
        public UnregisterTriggerEventEventArgs(UnregisterTriggerEvent unregisterTriggerEvent)
        {
            // Public field as well; handlers share and can overwrite the same value.
            this.UnregisterTriggerEvent = unregisterTriggerEvent;
        }
    }
}
