using System.Globalization;
using System.Xml;

namespace VideoOS.Common.SharedComponent.ClientProfile
{
    /// <summary>
    /// The client specification warning parameter is used to specify a "parts of" the message about how to fix the problem.
    /// </summary>
    public class ClientProfileWarningParameterSpecification
    {
        internal ClientProfileWarningParameterSpecification(XmlNode parameterNode)
        {
            var oemID = parameterNode.SelectSingleNode("@OEMID").Value;
            Value = ResourcesUtility.GetOemResource(oemID);
            // Index is parsed with the invariant culture and throws if missing or not an integer.
            this.Index = int.Parse(parameterNode.SelectSingleNode("@Index").Value, CultureInfo.InvariantCulture);
            if (parameterNode.SelectSingleNode("@Type") != null)
            {
                // Type is parsed case-sensitively and throws on an unknown name; when absent it
                // stays Text, the zero value.
                this.Type = (ClientProfileWarningParameterTypes)System.Enum.Parse(typeof(ClientProfileWarningParameterTypes), parameterNode.SelectSingleNode("@Type").Value);
            }
        }

        /// <summary>
        /// The value of the specification
        /// </summary>
        public string Value { get;}

        /// <summary>
        /// The index of the part (what order put together)
        /// </summary>
        public int Index { get; }
        
        /// <summary>
        /// The type of part of the warning, if "Hyperlink" part of the message will show as a hyperlink
        /// </summary>
        public ClientProfileWarningParameterTypes Type { get; }
    }
}
