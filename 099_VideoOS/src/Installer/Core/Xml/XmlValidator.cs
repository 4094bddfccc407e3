using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace VideoOS.Installer.Core.Xml
{
    /// <summary>
    /// Checks an XML stream against an XSD stream.
    /// </summary>
    public static class XmlValidator
    {
        /// <summary>
        /// Returns false when the XML breaks the schema; malformed XML still throws. Both streams
        /// are rewound afterwards, so the caller can read the XML again.
        /// </summary>
        public static bool TryValidate(Stream xmlStream, Stream xsdStream)
        {
            if (xmlStream == null)
            {
                throw new ArgumentNullException(nameof(xmlStream));
            }
            if (xsdStream == null)
            {
                throw new ArgumentNullException(nameof(xsdStream));
            }

            var result = true;
            xmlStream.Seek(0, SeekOrigin.Begin);
            var readerSettings = new XmlReaderSettings
            {
                ValidationType = ValidationType.Schema
            };
            readerSettings.Schemas.Add(XmlSchema.Read(xsdStream, null));
            readerSettings.ValidationEventHandler += (sender, args) =>
            {
                if (args.Severity == XmlSeverityType.Error)
                {
                    result = false;
                }
            };

            using (var xmlReader = XmlReader.Create(xmlStream, readerSettings))
            {
                while (xmlReader.Read())
                {
                }
            }

            xmlStream.Position = 0;
            xsdStream.Position = 0;
            return result;
        }
    }
}
