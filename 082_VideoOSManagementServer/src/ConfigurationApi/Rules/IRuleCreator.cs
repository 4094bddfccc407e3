/*
 * Declares what a rule creator must supply: a completeness check for a configuration item, its
 * property names, and event groups and events as string dictionaries.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi.Rules
{
    internal interface IRuleCreator
    {
        bool IsAllDataProvided(ConfigurationItem item);
        string[] GetPropertiesNames(ConfigurationItem item);
        IDictionary<string, string> GetEventGroups();
        IDictionary<string, string> GetEvents(ConfigurationItem item);
    }
}
