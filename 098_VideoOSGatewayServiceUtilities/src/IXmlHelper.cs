/*
 * Loads and saves XmlDocument files; XmlHelper forwards to XmlDocument.Load and Save.
 */
using System.Xml;

namespace VideoOS.GatewayService.Utilities
{
    public interface IXmlHelper
    {
        XmlDocument Load(string path);

        void Save(XmlDocument document, string path);
    }
}
