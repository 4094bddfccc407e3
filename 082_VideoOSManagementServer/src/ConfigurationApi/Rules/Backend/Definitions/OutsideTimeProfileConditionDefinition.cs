/*
 * Describes the outside-time-profile rule condition. Its one parameter, OutsideTimeProfile, is a
 * Guid that lists TimeProfile as its allowed item type and names
 * TimeProfileParameterValueValidator as its validator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    class OutsideTimeProfileConditionDefinition : IConditionDefinition
    {
        public ConditionType ConditionType
        {
            get { return ConditionType.OutsideTimeProfile; }
        }

        public IDictionary<string, RuleParameterDefinition> Parameters
        {
            // Each read returns a new dictionary keyed by parameter name, so callers can change it
            // without affecting other reads.
            get { return CreateParameters(); }
        }

        private static IDictionary<string, RuleParameterDefinition> CreateParameters()
        {
            return new[] {
                new RuleParameterDefinition {
                    Name = "OutsideTimeProfile",
                    ValueType = typeof(Guid),
                    AllowedItemTypes = new[] {"TimeProfile"},
                    ValidatorType = typeof (TimeProfileParameterValueValidator)
                },
            }.ToDictionary(s => s.Name);
        }
    }
}
