/*
 * Describes the rule action that saves image attachments: it reports its action type name, display
 * text and start position, takes no parameters, needs no features, pairs with the None
 * counteraction and lists only the Event trigger type.
 */
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    public class SaveImageAttachmentsActionDefinition : IActionDefinition
    {
        public string ActionType
        {
            get { return Domain.ActionType.SaveImageAttachments.ToString(); }
        }

        public IDictionary<string, RuleParameterDefinition> Parameters
        {
            // Each read builds a new empty dictionary, so entries a caller adds are not kept by
            // this definition.
            get { return new Dictionary<string, RuleParameterDefinition>(); }
        }

        public string CounteractionActionType
        {
            get { return Domain.ActionType.None.ToString(); }
        }

        public string DisplayName
        {
            get { return ConfigurationApiResources.RuleActionSaveImageAttachments; }
        }

        public ActionPosition Position
        {
            get { return ActionPosition.Start; }
        }

        public IEnumerable<string> RequiredFeatures
        {
            get
            {
                return new string[0];
            }
        }

        public IEnumerable<TriggerType> ValidForTriggerTypes
        {
            get
            {
                return new[] { TriggerType.Event };
            }
        }
    }
}
