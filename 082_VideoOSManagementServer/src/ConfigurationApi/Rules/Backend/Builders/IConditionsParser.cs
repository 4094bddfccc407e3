using System.Collections.Generic;
using System.Xml;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    /// <summary>
    /// Parser that can parse a conditions node of a rule XML
    /// </summary>
    internal interface IConditionsParser
    {
        /// <summary>
        /// Tries to parse a conditions node.
        /// </summary>
        /// <param name="conditionsNode">The conditions node.</param>
        /// <param name="conditions">The conditions.</param>
        /// <returns>True if successfully parsed.</returns>
        bool TryParseConditions(
            XmlNode conditionsNode,
            out List<ConditionModel> conditions);
    }
}
