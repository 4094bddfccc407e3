/*
 * Wraps a string as the text of a "data" element in a new XmlDocument, and reads it back through
 * InnerText.
 */
using System.Xml;

namespace VideoOS.ProcessingServer.Plugin.Admin.UI
{
    class Utilities
    {
        internal static System.Xml.XmlNode SerializeStringToXmlNode(string value)
        {
            var node = new XmlDocument();
            XmlElement element = node.CreateElement("data");
            element.InnerText = value;
            node.AppendChild(element);
            // Returns the element rather than the document. InnerText escapes XML characters in
            // the value.
            return element;
        }

        internal static string DeserializeStringFromXmlNode(System.Xml.XmlNode node)
        {
            return node.InnerText;
        }
    }
}
