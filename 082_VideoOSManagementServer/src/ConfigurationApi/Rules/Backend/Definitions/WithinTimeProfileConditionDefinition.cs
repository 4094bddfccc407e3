/*
 * Describes the within-time-profile rule condition. Its one Guid parameter, WithinTimeProfile, has
 * TimeProfile as its allowed item type and TimeProfileParameterValueValidator as its validator
 * type, matching the outside-time-profile definition apart from the name and condition type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    class WithinTimeProfileConditionDefinition : IConditionDefinition
    {
        public ConditionType ConditionType
        {
            get { return ConditionType.WithinTimeProfile; }
        }

        public IDictionary<string, RuleParameterDefinition> Parameters
        {
            // Each read rebuilds the dictionary, so results are not shared between callers.
            get { return CreateParameters(); }
        }

        private static IDictionary<string, RuleParameterDefinition> CreateParameters()
        {
            return new[] {
                new RuleParameterDefinition {
                    Name = "WithinTimeProfile",
                    ValueType = typeof(Guid),
                    AllowedItemTypes = new[] {"TimeProfile"},
                    ValidatorType = typeof (TimeProfileParameterValueValidator)
                },
            }.ToDictionary(s => s.Name);
        }
    }
}
