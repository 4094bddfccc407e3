/*
 * Describes one kind of rule condition by pairing its ConditionType with the parameter definitions
 * it accepts, held in a dictionary keyed by string.
 */
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    public interface IConditionDefinition
    {
        ConditionType ConditionType { get; }
        IDictionary<string, RuleParameterDefinition> Parameters { get; }
    }
}
