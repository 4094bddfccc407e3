/*
 * Holds the selected AVI codec's name and its configuration bytes, and moves them to and from XML
 * child elements, with the bytes stored as Base64. ReadXml expects the reader to be positioned on
 * the enclosing element and reads until that element's end tag. WriteXml writes only the child
 * elements and leaves the enclosing element to the caller.
 */
namespace VideoOS.RemoteClient.Application.Data.Export.Formats {
    using System;
    using System.Xml;

    public class AviCodecData {
        private const string NameXmlName = "Name";
        private const string ConfigurationDataXmlName = "ConfigurationData";

        /// <summary>
        /// Gets or sets the name of the AVI codec.
        /// Null means no codec is selected.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Compressor options passed through unchanged. When this is null, WriteXml writes no
        /// element for it.
        /// </summary>
        public byte[] ConfigurationData { get; set; }

        internal void ReadXml(XmlReader reader) {
            // The name of the element the reader starts on. An end tag with this name ends the
            // read, so unknown elements in between are skipped.
            var endElement = reader.LocalName;
            do {
                switch (reader.NodeType) {
                    case XmlNodeType.Element:
                        switch (reader.Name) {
                            case NameXmlName:
                                Name = reader.ReadString();
                                break;

                            case ConfigurationDataXmlName:
                                // Text that is not valid Base64 throws a FormatException out of
                                // ReadXml.
                                ConfigurationData = Convert.FromBase64String(reader.ReadString());
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals(endElement)) {
                            return;
                        }
                        break;
                }
            } while (reader.Read());
        }

        internal void WriteXml(XmlWriter writer) {
            // Name
            writer.WriteStartElement(NameXmlName);
            // Name is written even when it is null, which produces an empty element. Reading that
            // element back gives an empty string, not null.
            writer.WriteString(Name);
            writer.WriteEndElement();

            // Configuration
            if (ConfigurationData != null) {
                writer.WriteStartElement(ConfigurationDataXmlName);
                writer.WriteString(Convert.ToBase64String(ConfigurationData));
                writer.WriteEndElement();
            }
        }
    }
}
