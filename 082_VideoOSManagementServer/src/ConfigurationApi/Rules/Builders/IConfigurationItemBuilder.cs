/*
 * Turns a RuleModel into a ConfigurationItem, the opposite direction to IRuleModelBuilder.
 */
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Builders
{
    interface IConfigurationItemBuilder
    {
        ConfigurationItem Build(IGeminiRequestContext requestContext, RuleModel rule);
    }
}
