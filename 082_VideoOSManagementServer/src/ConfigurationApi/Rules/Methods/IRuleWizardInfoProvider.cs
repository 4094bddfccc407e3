/*
 * Reports, for a ConfigurationItem, whether it is complete and which Property array goes with it,
 * each call within a request context.
 */
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Methods
{
    interface IRuleWizardInfoProvider
    {
        bool IsComplete(IGeminiRequestContext requestContext, ConfigurationItem item);
        Property[] GetProperties(IGeminiRequestContext requestContext, ConfigurationItem item);
    }
}
