/*
 * Builds a lookup from condition type to its condition definition and fills it once, in the
 * constructor, with seven fixed entries. Get reads from that lookup and returns null for a type
 * that has no entry.
 */
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    internal class ConditionDefinitionsProvider
    {
        public IDictionary<ConditionType, IConditionDefinition> Definitions { get; } = new Dictionary<ConditionType, IConditionDefinition>();

        public ConditionDefinitionsProvider()
        {
            AddDefinitions();
        }

        private void AddDefinitions()
        {
            // Indexer assignment replaces an existing entry, so listing a type twice keeps the
            // later definition instead of throwing as Add would.
            Definitions[ConditionType.WithinTimeProfile] = new WithinTimeProfileConditionDefinition();
            Definitions[ConditionType.OutsideTimeProfile] = new OutsideTimeProfileConditionDefinition();
            Definitions[ConditionType.TimeBetween] = new TimeBetweenConditionDefinition();
            Definitions[ConditionType.DaysOfWeek] = new DaysOfWeekConditionDefinition();
            Definitions[ConditionType.WithinWindow] = new WithinWindowConditionDefinition();
            Definitions[ConditionType.FailoverActive] = new FailoverActiveConditionDefinition();
            Definitions[ConditionType.FailoverInactive] = new FailoverInactiveConditionDefinition();
        }

        public IConditionDefinition Get(ConditionType key)
        {
            IConditionDefinition value;

            // An unregistered type yields null rather than an exception, so callers must check the
            // result.
            if (!(Definitions.TryGetValue(key, out value)))
            {
                return null;
            }

            return value;
        }
    }
}
