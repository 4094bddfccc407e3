using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Newtonsoft.Json;
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.MetaChannel
{
    /// <summary>
    /// One name/value pair. Both are serialized as XML attributes. Optional carries the element
    /// text.
    /// </summary>
    public class Parameter
    {
        private const string ParamNameXmlNode = "Name";
        private const string ParamValueXmlNode = "Value";

        /// <summary>
        /// Tag name of the parameter
        /// </summary>
        [JsonProperty("Name")]
        [XmlAttribute(AttributeName = ParamNameXmlNode, DataType = "string")]
        public string ParamName { get; set; }

        /// <summary>
        /// Parameter value for this tag
        /// </summary>
        [JsonProperty("Value")]
        [XmlAttribute(AttributeName = ParamValueXmlNode, DataType = "string")]
        public string ParamValue { get; set; }

        /// <summary>
        ///  Help string for the first implementation.. May be extended to be fully specified
        /// </summary>
        [XmlText]
        public string Optional { get; set; }

        public Parameter()
        {
        }

        /// <summary>
        /// Used when a dictionary is turned back into a parameter list.
        /// </summary>
        public Parameter(string name, string value)
        {
            ParamName = name;
            ParamValue = value;
        }
    }
}
