/*
 * Defines the log-entry rule action: a start-position action with no counteraction or required
 * features, valid for event, time-interval and recurring-time rules, taking one string parameter
 * named Text.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    public class CreateLogEntryActionDefinition : IActionDefinition
    {
        #region Interface IActionDefinition

        public string ActionType { get { return Domain.ActionType.CreateLogEntry.ToString(); } }

        /// <summary>
        /// Builds a new dictionary on each read, so callers never share parameter definitions.
        /// </summary>
        public IDictionary<string, RuleParameterDefinition> Parameters { get { return CreateParameters(); } }

        public string CounteractionActionType { get { return Domain.ActionType.None.ToString(); } }

        public string DisplayName { get { return ConfigurationApiResources.RuleActionLogEntry; } }

        public ActionPosition Position { get { return ActionPosition.Start; } }

        public IEnumerable<string> RequiredFeatures
        {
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
                    // Text has no validator or allowed item types, unlike the archive parameter,
                    // so any string value is accepted here.
                    Name = "Text",
                    ValueType = typeof (string)
                }
            };
            // Keyed by parameter name; ToDictionary would throw on a duplicate name.
            return parameters.ToDictionary(s => s.Name, s => s);
        }
    }
}
