/*
 * Plays a stored audio message on devices when a rule fires. The factory requires a MessageId
 * parameter holding a Guid, reads the delay and priority, and takes the Recorder from the data
 * provider. Execute picks the message id, using the id carried in the event's AudioMessage
 * metadata instead when the configured id equals a fixed marker Guid. It then asks the recorder's
 * audio message manager to play the message once for each device target that has items.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    [RuleActionFactory("VideoOS.ActionPlaySound", "B8E40A14-5F8B-4999-AD29-021287F271B8", ActionTargetType.Device, "DeviceIds", "DeviceGroupIds")]
    internal sealed class PlaySoundRuleActionFactory : RuleActionFactoryBase
    {
        public PlaySoundRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }
        #region RuleActionFactoryBase implementation

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            TimeSpan delay = ParseDelay(actionNode);
            int priority = ParsePriority(actionNode);
            Guid messageId = Guid.Empty;
            XmlNode messageIdNode = GetActionParameterByName(actionNode, "MessageId");
            // The null check runs first, so a missing parameter and a text that is not a Guid both
            // end in the same RuleConfigurationException rather than a NullReferenceException or
            // FormatException.
            if (messageIdNode == null || !Guid.TryParse(messageIdNode.InnerText, out messageId))
            {
                throw new RuleConfigurationException("The value of the message id parameter for the action is not valid");
            }

            // The cast throws InvalidCastException if the provider given to the factory does not
            // implement ISecretRecorderRuleActionDataProvider.
            Recorder recorder = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).Recorder;
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new PlaySoundRuleAction(ruleEngine, recorder, messageId, priority, delay);
        }

        #endregion RuleActionFactoryBase implementation
    }

    internal sealed class PlaySoundRuleAction : RecorderRuleActionBase
    {
        private Recorder recorder;
        private int priority;
        private Guid messageId;
        /// <summary>
        /// Marker value: a configured MessageId equal to it means the real message id is read from
        /// the trigger event at run time.
        /// </summary>
        private static readonly Guid metadataMessageId = new Guid("11111111-1111-1111-1111-111111111111");

        public PlaySoundRuleAction(IRuleEngine ruleEngine, Recorder recorder, Guid messageId, int priority, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.recorder = recorder;
            this.messageId = messageId;
            this.priority = priority;
        }

        #region RuleActionBase implementation

        /// <summary>
        /// Execute the rule action.
        /// </summary>
        /// <param name="expandedActionTargets">
        /// The action targets that this rule action should be executed on, if relevant for the specific rule action.
        /// If <see cref="HandlesAllActionTargets"/> returns <see langword="true"/> then this parameter will be <see langword="null"/>.
        /// </param>
        /// <param name="triggerEvent">The event that triggered the rule action execution.</param>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            Guid actualMessageId = messageId;
            if (actualMessageId == metadataMessageId)
            {
                // Kept as the text "null" so the warning below still shows something when the
                // event carries no AudioMessage entry.
                string value = "null";
                EventMetaData metaDataItem = triggerEvent.MetaData["AudioMessage"];
                if (metaDataItem != null)
                {
                    value = metaDataItem.Value;
                    Guid guidValue;
                    // A value that does not parse leaves actualMessageId at the marker, which the
                    // check below treats as invalid.
                    if (Guid.TryParse(value, out guidValue))
                    {
                        actualMessageId = guidValue;
                    }
                }

                // This branch is also taken when the metadata itself holds the marker Guid; in
                // every such case nothing is played for any target.
                if (actualMessageId == metadataMessageId)
                {
                    // Message not valid.
                    RuleEngine.Logger.LogWarning("Message metadata not valid for play sound rule action. Metadata: {Metadata}", value);
                    return;
                }
            }

            // Send to all devices/device groups

            foreach (ActionTarget target in expandedActionTargets)
            {
                if (target.TargetType == ActionTargetType.Device)
                {
                    List<Guid> ids = new List<Guid>();
                    foreach(Guid id in target.TargetItems)
                    {
                        ids.Add(id);
                    }
                    // Device targets with no items are skipped; each non-empty target becomes its
                    // own play request carrying the same message id and priority.
                    if (ids.Count > 0)
                    {
                        PlayAudioMessageParameters parameters = new PlayAudioMessageParameters(actualMessageId, ids, priority);
                        recorder.AudioMessageManager.PlayAudioMessage(parameters);
                    }
                }
            }
        }

        #endregion RuleActionBase implementation
    }
}
