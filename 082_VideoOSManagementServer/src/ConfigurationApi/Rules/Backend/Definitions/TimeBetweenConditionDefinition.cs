/*
 * Describes the time-between rule condition, which has two TimeSpan parameters, StartTime and
 * EndTime, each naming TimeParameterValueValidator as its validator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    class TimeBetweenConditionDefinition : IConditionDefinition
    {
        public ConditionType ConditionType
        {
            get { return ConditionType.TimeBetween; }
        }

        public IDictionary<string, RuleParameterDefinition> Parameters
        {
            get { return CreateParameters(); }
        }

        /// <summary>
        /// Parameters are keyed by Name through ToDictionary, which throws on a duplicate key, so
        /// any parameter added here needs a distinct name; each call builds a new dictionary.
        /// </summary>
        private static IDictionary<string, RuleParameterDefinition> CreateParameters()
        {
            return new[] {
                new RuleParameterDefinition { Name = "StartTime", ValueType = typeof(TimeSpan), ValidatorType = typeof (TimeParameterValueValidator) },
                new RuleParameterDefinition { Name = "EndTime", ValueType = typeof(TimeSpan), ValidatorType = typeof (TimeParameterValueValidator) },
            }.ToDictionary(s => s.Name);
        }
    }
}
