/*
 * Extracts a ConfigurationItem's conditions into a map keyed by ConditionType, so each condition
 * type can carry at most one ConditionModel.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Builders
{
    interface IRuleModelConditionsBuilder
    {
        IDictionary<ConditionType, ConditionModel> Build(ConfigurationItem item);
    }
}
