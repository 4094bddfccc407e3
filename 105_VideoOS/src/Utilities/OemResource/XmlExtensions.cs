using System.Xml;
using System.Xml.Linq;

namespace VideoOS.Utilities.OemResource
{
    using Xml = VideoOS.Utilities.Xml;

    /// <summary>
    /// Additional conversion methods for XML documents.
    /// </summary>
    public static class XmlExtensions
    {
        /// <summary>
        /// Returns an XML document representation of the current <paramref name="xDocument"/> instance.
        /// </summary>
        /// <returns>An XML document representation of the current <paramref name="xDocument"/> instance.</returns>
        public static XmlDocument ToXmlDocument(this XDocument xDocument)
        {
            var xmlDocument = new XmlDocument();
            using (var xmlReader = xDocument.CreateReader())
            {
                // The XDocument content is copied into a separate XmlDocument, so later changes to
                // one are not seen in the other.
                xmlDocument.Load(xmlReader);
            }
            return xmlDocument;
        }
    }
}
