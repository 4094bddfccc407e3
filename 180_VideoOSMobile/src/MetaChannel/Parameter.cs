/*
 * Holds one named value in a command's InputParams or OutputParams list. It is written as a Param
 * element with Name and Value attributes, and any element text goes into Optional. XmlSerializer
 * builds it through the parameterless constructor.
 */
using System.Xml.Serialization;

namespace VideoOS.Mobile.MetaChannel
{
    /// <summary>
    /// This is one input/output parameter used in communication channel
    /// </summary>
    public class Parameter
    {
        private const string ParamNameXmlNode = "Name";
        private const string ParamValueXmlNode = "Value";

        [XmlAttribute(AttributeName = ParamNameXmlNode, DataType="string")]
        public string ParamName { get; set; }
        [XmlAttribute(AttributeName = ParamValueXmlNode, DataType = "string")]
        public string ParamValue { get; set; }

        [XmlText]
        public string Optional { get; set; }

        public Parameter()
        {}

        public Parameter(string name, string value)
        {
            ParamName = name;
            ParamValue = value;
        }
    }
}
