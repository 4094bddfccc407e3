using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    /// <summary>
    /// Builds a XML representation of a rule's conditions.
    /// </summary>
    public interface IConditionXmlBuilder
    {
        /// <summary>
        /// Gets the XML.
        /// </summary>
        /// <param name="conditions">The conditions.</param>
        /// <returns></returns>
        string GetXml(IDictionary<ConditionType, ConditionModel> conditions);
    }
}
