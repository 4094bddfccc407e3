using System.Xml;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    /// <summary>
    /// Parser that can parse a start or stop part nodes.
    /// </summary>
    internal interface IRuleTypeParser
    {
        /// <summary>
        /// Tries to parse a RuleType node.
        /// </summary>
        /// <param name="rulePartNode">The rule part node.</param>
        /// <param name="isStart"></param>
        /// <param name="rulePartModel">The rule part model.</param>
        /// <param name="requestContext">The request context.</param>
        /// <returns>True if successfully parsed.</returns>
        bool TryParseRuleType(
            XmlNode rulePartNode,
            bool isStart,
            RulePartModel rulePartModel,
            IGeminiRequestContext requestContext);
    }
}
