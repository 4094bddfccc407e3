using System.IO;
using System.Xml;

namespace VideoOS.Platform.Util.Xml
{
    /// <summary>
    /// Static helpers to load <see cref="XmlDocument"/> in a way complying with OWASP.
    /// </summary>
    public static class SafeXmlDocument
    {
        /// <summary>
        /// Load XML.
        /// </summary>
        /// <param name="xml">The XML</param>
        /// <returns>An <see cref="XmlDocument"/></returns>
        public static XmlDocument LoadXml(string xml)
        {
            // The reader is disposed when the block ends, even when Load throws on malformed XML.
            using (var reader = SafeXmlReader.Create(xml))
            {
                // The document gets its own null resolver as well, so nothing outside the string
                // is resolved while it loads.
                var xmlDocument = new XmlDocument { XmlResolver = null };
                xmlDocument.Load(reader);
                return xmlDocument;
            }
        }

        /// <summary>
        /// Load memory stream.
        /// </summary>
        /// <param name="memoryStream">The memory stream</param>
        /// <returns>An <see cref="XmlDocument"/></returns>
        public static XmlDocument LoadMemoryStream(MemoryStream memoryStream)
        {
            // These settings repeat SafeXmlReader.Create; keep all of them in step. Reading starts
            // at the stream's current position, not at its start.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var reader = XmlReader.Create(memoryStream, settings))
            {
                var xmlDocument = new XmlDocument { XmlResolver = null };
                xmlDocument.Load(reader);
                return xmlDocument;
            }
        }

        /// <summary>
        /// Load file.
        /// </summary>
        /// <param name="fileName">The name of the file</param>
        /// <returns>An <see cref="XmlDocument"/></returns>
        public static XmlDocument Load(string fileName)
        {
            // A relative file name is resolved against the current working directory.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            
            using (var reader = XmlReader.Create(fileName, settings))
            {
                var xmlDocument = new XmlDocument { XmlResolver = null };
                xmlDocument.Load(reader);
                return xmlDocument;
            }
        }

        /// <summary>
        /// Get XML.
        /// </summary>
        /// <param name="xml">The XML</param>
        /// <returns>The XML as serialized <see cref="XmlDocument"/></returns>
        public static string GetXml(string xml)
        {
            // Round-tripping through a document normalizes the text; a DOCTYPE in the input is not
            // expanded into the result.
            var xmlDocument = LoadXml(xml);
            return xmlDocument.OuterXml;
        }
    }
}
