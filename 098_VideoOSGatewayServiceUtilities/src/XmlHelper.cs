/*
 * Loads a file into a fresh XmlDocument and saves a document to a path. XmlDocument throws on a
 * missing file or malformed XML.
 */
using System.Xml;

namespace VideoOS.GatewayService.Utilities
{
    public class XmlHelper : IXmlHelper
    {
        public XmlDocument Load(string path)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(path);
            return xmldoc;
        }

        public void Save(XmlDocument document, string path)
        {
            document.Save(path);
        }
    }
}
