using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Common.SharedComponent.ClientProfile
{
    /// <summary>
    /// The client specification warning is used to specify a "how to fix problem" message to appear when the settings a changed from default
    /// </summary>
    public class ClientProfileWarningSpecification
    {
        internal ClientProfileWarningSpecification(XmlNode warningNode)
        {
            // The title comes from ClientProfileResources with its Culture, not from
            // ResourcesUtility.
            this.ID = warningNode.SelectSingleNode("@ID").Value;
            var locId = warningNode.SelectSingleNode("@LocalizationID").Value;
            this.LocalizedName = ClientProfileResources.ResourceManager.GetString(locId, ClientProfileResources.Culture);
            this.Parameters = new List<ClientProfileWarningParameterSpecification>();
            // Parameters are kept in document order; Index records the intended order for
            // assembly.
            foreach (XmlNode parameterNode in warningNode.SelectNodes("Parameter"))
            {
                var element = new ClientProfileWarningParameterSpecification(parameterNode);
                this.Parameters.Add(element);
            }
        }
        
        /// <summary>
        /// The Id of the warning
        /// </summary>
        public string ID { get; }

        /// <summary>
        /// The title of the warning
        /// </summary>
        public string LocalizedName { get; }

        /// <summary>
        /// The parameters part of the warning message
        /// </summary>
        public List<ClientProfileWarningParameterSpecification> Parameters { get; }
    }
}
