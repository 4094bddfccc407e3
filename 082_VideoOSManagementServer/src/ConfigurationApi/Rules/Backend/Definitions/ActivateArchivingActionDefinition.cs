/*
 * Defines the archiving rule action: a start-position action with no counteraction and no required
 * licensed features, offered for event, time-interval and recurring-time rules. Its single
 * parameter, ArchiveIds, is a Guid array of path items limited to archive storage and checked by
 * ArchiveParameterValueValidator.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Common;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    public class ActivateArchivingActionDefinition : IActionDefinition
    {
        #region Interface IActionDefinition

        public string ActionType { get { return Domain.ActionType.ActivateArchiving.ToString(); } }

        /// <summary>
        /// Each read calls CreateParameters, so every caller gets a new dictionary and changes to
        /// it never reach other callers.
        /// </summary>
        public IDictionary<string, RuleParameterDefinition> Parameters { get { return CreateParameters(); } }

        public string CounteractionActionType { get { return Domain.ActionType.None.ToString(); } }

        public string DisplayName { get { return ConfigurationApiResources.RuleActionActivateArchiving; } }

        /// <summary>
        /// GetActionsForRuleType compares this Position with its isStart flag when building the
        /// display list.
        /// </summary>
        public ActionPosition Position { get { return ActionPosition.Start; } }

        public IEnumerable<string> RequiredFeatures
        {
            // An empty list makes AreRequiredFeaturesLicensed return true for this action.
            get { return new string[] { }; }
        }

        public IEnumerable<TriggerType> ValidForTriggerTypes
        {
            get { return new[] { TriggerType.Event, TriggerType.TimeInterval, TriggerType.RecurringTime }; }
        }

        #endregion

        private static IDictionary<string, RuleParameterDefinition> CreateParameters()
        {
            var parameters = new List<RuleParameterDefinition>
            {
                new RuleParameterDefinition
                {
                    Name = ConfigurationItemPropertyNames.ArchiveIds,
                    ValueType = typeof (System.Guid[]),
                    SpecialPropertyType = SpecialPropertyType.PathList,
                    AllowedItemTypes = new[]
                        {
                            ConfigurationItemType.ArchiveStorage
                        },
                    ValidatorType = typeof (ArchiveParameterValueValidator)
                }
            };
            // Keyed by parameter name; ToDictionary would throw on a duplicate name.
            return parameters.ToDictionary(s => s.Name, s => s);
        }
    }
}
