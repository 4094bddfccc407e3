using System.Xml;

namespace VideoOS.IM.Plugin.Common
{
	public class UtilityHelper
	{
		/// <summary>
		/// Create key/value pair XML Element
		/// </summary>
		/// <param name="key">XML Element key - root node</param>
		/// <param name="value">XML Element value</param>
		internal static XmlElement ToXml(string key, string value)
		{
			XmlDocument xmlDocumentLMB = new XmlDocument();

			XmlElement rootNode = xmlDocumentLMB.CreateElement("root"); // Creates the root element in the XmlDocument
																  // to use the CreateElement method of our xmlDocument variable
			xmlDocumentLMB.AppendChild(rootNode);  // Add the root node to our new xmlDocumentLMB


			XmlElement keyValue = xmlDocumentLMB.CreateElement(key);
			keyValue.InnerText = value;
			rootNode.AppendChild(keyValue);

			// Returns the wrapper element, not the key element, so callers get
			// <root><key>value</key></root>, for example ToXml("id", "5").
			return rootNode;
		}

		internal static string GetInnerText(XmlNode xmlNode, string defaultValue)
		{
			// A missing node gives defaultValue, so callers can read optional XML elements without
			// null checks.
			if (xmlNode != null)
			{
				return xmlNode.InnerText;
			}
			return defaultValue;
		}
	}
}
