using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    /// <summary>
    /// Builds a XML representation of a start or stop rule part.
    /// </summary>
    public interface IRuleTypeXmlBuilder
    {
        /// <summary>
        /// Gets the XML.
        /// </summary>
        /// <param name="rulePart">The rule part.</param>
        /// <returns></returns>
        string GetXml(RulePartModel rulePart);
    }
}
