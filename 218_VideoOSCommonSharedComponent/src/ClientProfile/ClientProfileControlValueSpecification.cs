using System.Xml;

namespace VideoOS.Common.SharedComponent.ClientProfile
{
    /// <summary>
    /// The client profile control value specification is used to specify the data populating the control elements, such as the items listed in dropdowns.
    /// </summary>
    public class ClientProfileControlValueSpecification
    {
        internal ClientProfileControlValueSpecification(XmlNode valueNode)
        {
            // Both ID and LocalizationID are required; either missing throws
            // NullReferenceException.
            this.ID = valueNode.SelectSingleNode("@ID").Value;
            string locId = valueNode.SelectSingleNode("@LocalizationID").Value;
            this.LocalizedName = ResourcesUtility.GetResourceString(locId);
        }

        /// <summary>
        /// The Id of the element
        /// </summary>
        public string ID { get; }

        /// <summary>
        /// The localized name of the value
        /// </summary>
        public string LocalizedName { get; }
    }
}
