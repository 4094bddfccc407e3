/*
 * Builds a RuleModel from a ConfigurationItem under the request context; IConfigurationItemBuilder
 * goes the other way.
 */
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Builders
{
    interface IRuleModelBuilder
    {
        RuleModel Build(IGeminiRequestContext requestContext, ConfigurationItem item);
    }
}
