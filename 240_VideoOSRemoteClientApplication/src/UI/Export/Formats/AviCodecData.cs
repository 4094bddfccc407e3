/*
 * Holds a codec name and its configuration bytes, and round-trips them through XML as two child
 * elements with the bytes stored as Base64 text. WriteXml emits Name and then ConfigurationData,
 * while ReadXml scans forward from the reader's current element until that element's end tag,
 * taking either child in any order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    /// <summary>
    /// Keeps track of average data throughout encoding.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class AviCodecData
    {
        private const string NameXmlName = "Name";
        private const string ConfigurationDataXmlName = "ConfigurationData";

        /// <summary>
        /// The name of the codec.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The additional codec configuration data - this is natively defined.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] ConfigurationData { get; set; }

        internal void ReadXml(XmlReader reader)
        {
            // The reader must be positioned on the enclosing element, whose name later marks where
            // reading stops.
            var parent = reader.LocalName;
            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element: // The node is an element
                        switch (reader.Name)
                        {
                            case NameXmlName:
                                Name = reader.ReadString();
                                break;
                            case ConfigurationDataXmlName:
                                // Decodes the Base64 text that WriteXml produced; malformed text
                                // throws FormatException.
                                ConfigurationData = Convert.FromBase64String(reader.ReadString());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        // Stopping here on the parent's end tag keeps the loop from consuming
                        // sibling elements.
                        if (reader.Name.Equals(parent)) return;
                        break;
                }
            } while (reader.Read());
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(NameXmlName);
            writer.WriteString(Name);
            writer.WriteEndElement();
            writer.WriteStartElement(ConfigurationDataXmlName);
            // ConfigurationData must be non-null, since Convert.ToBase64String throws on null.
            writer.WriteString(Convert.ToBase64String(ConfigurationData));
            writer.WriteEndElement();
        }
    }
}
