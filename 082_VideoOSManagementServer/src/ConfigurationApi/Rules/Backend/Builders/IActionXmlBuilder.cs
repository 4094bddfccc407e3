using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    /// <summary>
    /// Builds a XML representation of an action.
    /// </summary>
    public interface IActionXmlBuilder
    {
        /// <summary>
        /// Gets the XML.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns>The XML string.</returns>
        string GetXml(ActionModel action);
    }
}
