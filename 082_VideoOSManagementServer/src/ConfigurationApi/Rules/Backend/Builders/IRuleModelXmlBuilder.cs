using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    /// <summary>
    /// Builds a XML representation of a rule.
    /// </summary>
    public interface IRuleModelXmlBuilder
    {
        /// <summary>
        /// Gets the XML.
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <returns></returns>
        string GetXml(RuleModel rule);
    }
}
