using System.IO;
using System.Xml;

namespace VideoOS.Platform.Util.Xml
{
    /// <summary>
    /// Static utility to create <see cref="XmlReader"/>.
    /// </summary>
    public static class SafeXmlReader
    {
        /// <summary> 
        /// Interact with the given <paramref name="xml"/>  in a safe way. 
        ///  See: https://learn.microsoft.com/en-us/dotnet/standard/security/xml-security 
        /// </summary> 
        /// <param name="xml">The XML</param> 
        /// <returns>An <see cref="XmlReader"/></returns>
        public static XmlReader Create(string xml)
        {
            // DTDs are skipped rather than rejected, so a document with a DOCTYPE still loads, but
            // its entities are never expanded; a null resolver means no external resource is ever
            // fetched.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            return XmlReader.Create(new StringReader(xml), settings);
        }
    }
}
