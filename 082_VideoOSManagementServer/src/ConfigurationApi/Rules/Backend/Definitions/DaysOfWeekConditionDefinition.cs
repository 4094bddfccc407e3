/*
 * Describes the days-of-week rule condition, which takes a single parameter, DayOfWeekIsOneOf,
 * holding an array of DayOfWeek values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    class DaysOfWeekConditionDefinition : IConditionDefinition
    {
        public ConditionType ConditionType
        {
            get { return ConditionType.DaysOfWeek; }
        }

        /// <summary>
        /// Each read builds a fresh dictionary keyed by parameter name, so a caller changing the
        /// result does not affect later reads.
        /// </summary>
        public IDictionary<string, RuleParameterDefinition> Parameters
        {
            get { return CreateParameters(); }
        }

        private static IDictionary<string, RuleParameterDefinition> CreateParameters()
        {
            return new[] {
                new RuleParameterDefinition { Name = "DayOfWeekIsOneOf", ValueType = typeof(DayOfWeek[]) },
            }.ToDictionary(s => s.Name);
        }
    }
}
