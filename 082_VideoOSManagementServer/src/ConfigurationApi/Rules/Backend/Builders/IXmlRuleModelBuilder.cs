/*
 * Declares how a RuleModel is assembled from a rule's Guid id, name, description, XML text and
 * enabled flag, within one request context.
 */
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    internal interface IXmlRuleModelBuilder
    {
        RuleModel Build(
            System.Guid id, string name, string description, string ruleXml, bool enabled,
            IGeminiRequestContext requestContext);
    }
}
