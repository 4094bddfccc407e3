/*
 * Reads ActionModel entries from a ConfigurationItem, given a string prefix and an isStartAction
 * flag, so start and stop actions come from separate calls.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Builders
{
    interface IRuleModelActionsBuilder
    {
        IEnumerable<ActionModel> Build(IGeminiRequestContext requestContext, ConfigurationItem item, string prefix,
            bool isStartAction);
    }
}
