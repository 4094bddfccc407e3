using System;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// Base DRARIVEL recorder rule action class.
    /// </summary>
    /// <remarks>
    /// The method, <see cref="Execute"/>, must be implemented by all the rule action classes and is used by the engine to signal the
    /// action. The specifics of how and what the specific action should do is up to the implementation.
    /// Normally the rule action will need an action specific configuration to have the required information.
    /// In this case the action objects are created by a separate class that implements the <see cref="IRuleActionFactory"/>
    /// interface.
    /// </remarks>
    internal abstract class RecorderRuleActionBase : RuleActionBase
    {
        /// <summary>
        /// Constructs an instance of <see cref="RecorderRuleActionBase"/> with the specified parameters
        /// </summary>
        /// <param name="ruleEngine">The rule engine that owns this rule action</param>
        public RecorderRuleActionBase(IRuleEngine ruleEngine) : base(ruleEngine)
        {
        }

        /// <summary>
        /// Constructs an instance of <see cref="RecorderRuleActionBase"/> with the specified parameters
        /// </summary>
        /// <param name="ruleEngine">The rule engine that owns this rule action</param>
        /// <param name="delay">Delay of the rule that is specific to this rule action</param>
        public RecorderRuleActionBase(IRuleEngine ruleEngine, TimeSpan delay) : base(ruleEngine, delay)
        {
        }
        /// <summary>
        /// Create a source specifier from the specified rule id and trigger event.
        /// </summary>
        /// <param name="ruleId">The rule, that triggered the event, that should be acknowledged</param>
        /// <param name="triggerEvent">Triggered event (or start event with timed system log generator)</param>
        /// <returns>A source specifier</returns>
        protected static SourceSpecifier CreateSourceSpecifier(Guid ruleId, TriggerEvent triggerEvent)
        {
            // The primary source is the source of the trigger event. Every metadata entry of type
            // SecondarySourceId becomes a secondary identifier, keyed by its name.
            SourceSpecifier result = new SourceSpecifier(ruleId);
            result.PrimarySourceId = triggerEvent.SourceId;
            foreach(EventMetaData metadata in triggerEvent.MetaData.Values)
            {
                if(metadata.MetaType == EventMetaData.MetaTypeEnum.SecondarySourceId)
                {
                    // Items.Add is called once for each metadata entry. Whether duplicate names
                    // are accepted depends on that collection.
                    result.SecondarySourceIdentifiers.Items.Add(metadata.Name, metadata.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Ensures that the specified transaction identifier is registered as transaction source.
        /// </summary>
        /// <param name="triggerEvent">The trigger event that triggered the rule action to execute.</param>
        /// <param name="metadataName">Name of the metadata field containing the transaction identifier.</param>
        /// <returns>The identifier of the transaction.</returns>
        protected static Guid EnsureTransactionIdRegistered(TriggerEvent triggerEvent, string metadataName)
        {
            Guid transactionId;
            EventMetaData valueItem;
            // The first action to ask creates the id and writes it into the event metadata. Later
            // actions that handle the same trigger event then read the same transaction id.
            if (triggerEvent.MetaData.TryGetValue(metadataName, out valueItem))
            {
                // An existing value is converted with GetValueAsGuid, so a value that is not a
                // Guid behaves however that method does.
                transactionId = valueItem.GetValueAsGuid();
            }
            else
            {
                transactionId = Guid.NewGuid();
                triggerEvent.MetaData.SetMetadataAsGuid(metadataName, transactionId);
            }
            return transactionId;
        }
    }
}
