/*
 * Converts between System.Xml nodes and LINQ to XML elements. Each direction works by streaming
 * the node through a writer or reader into a new document.
 */
using System.Xml;
using System.Xml.Linq;

namespace VideoOS.Mobile.Server.Service.ViewGroups
{
    public static class MyExtensions
    {
        public static XElement GetXElement(this XmlNode node)
        {
            XDocument xDoc = new XDocument();
            using(XmlWriter xmlWriter = xDoc.CreateWriter())
                node.WriteTo(xmlWriter);
            // The element is the root of the temporary XDocument, so it comes back already
            // attached to a parent document.
            return xDoc.Root;
        }

        public static XmlNode GetXmlNode(this XElement element)
        {
            using (XmlReader xmlReader = element.CreateReader())
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(xmlReader);
                // The whole XmlDocument is returned, not its document element.
                return xmlDoc;
            }
        }
    }
}
