/*
 * Gathers the settings for an export job (a temp directory, a codec flag, media sources, JPEG and
 * AVI parameters) and converts them to and from XML. FromXml walks the root's children with a
 * forward-only XmlReader and hands each known element to the matching nested FromXml, which
 * consumes that element and leaves the reader on the next sibling. Unknown nodes are stepped over
 * with a single Read. ToXml writes an AviGen root whose children come in a fixed order.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Integration.AviConfig
{
    public sealed class AviConfigData
    {
        public MediaSources MediaSources { get; set; }
        public JpgData Jpg { get; set; }
        public AviData Avi { get; set; }
        public string TempDirectory { get; set; }
        public bool GetCodec { get; set; }
        /// <summary>
        /// The nested objects are created here so that ToXml can call them without null checks, and
        /// so that XML lacking an element leaves that part at its defaults.
        /// </summary>
        public AviConfigData()
        {
            MediaSources = new MediaSources();
            Jpg = new JpgData();
            Avi = new AviData();
            GetCodec = false; // Reasonable default
        }

        public static AviConfigData FromXml(string configuration)
        {
            AviConfigData result = new AviConfigData();
            XmlReaderSettings settings = new XmlReaderSettings();
            //if more than one root element, use ConformanceLevel.Fragment else use Document
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            //ignore newlines between xml tags
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            //set xml data source here
            using (XmlReader reader = XmlReader.Create(new StringReader(configuration), settings))
            {
                // The first Read moves onto the first node; an XML declaration is skipped so the
                // reader sits on the root element.
                reader.Read();
                if (reader.NodeType == XmlNodeType.XmlDeclaration)
                {
                    reader.Read();
                }
                // Read on the root, so an empty root gives the defaults.
                bool empty = reader.IsEmptyElement;

                if (!empty)
                {
                    // On the first pass the reader is still on the root itself. Its name is not
                    // checked, so an AviGen root matches no known child name and the else branch's
                    // Read steps into its first child. Child names are matched case-insensitively.
                    while (reader.NodeType == XmlNodeType.Element)
                    {
                        string name = reader.Name;
                        if (string.Equals(name, "TempDir", StringComparison.OrdinalIgnoreCase))
                            result.TempDirectory = Helper.StringFromXml(reader);
                        else if (string.Equals(name, "GetCodec", StringComparison.OrdinalIgnoreCase))
                            result.GetCodec = Boolean.Parse(Helper.StringFromXml(reader));
                        else if (string.Equals(name, "MediaSources", StringComparison.OrdinalIgnoreCase))
                            result.MediaSources = AviConfig.MediaSources.FromXml(reader);
                        else if (string.Equals(name, "Jpg", StringComparison.OrdinalIgnoreCase))
                            result.Jpg = JpgData.FromXml(reader);
                        else if (string.Equals(name, "Avi", StringComparison.OrdinalIgnoreCase))
                            result.Avi = AviData.FromXml(reader);
                        else
                            reader.Read();
                    }
                    // Consumes the root's closing tag. It throws if the loop stopped on anything
                    // other than an end element, for example text directly inside the root.
                    reader.ReadEndElement();
                }


            }
            return result;
        }


        /// <summary>
        /// Both the writer and the three nested objects must be non-null, because their ToXml
        /// methods are called directly.
        /// </summary>
        public void ToXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            writer.WriteStartElement("AviGen");
            writer.WriteElementString("TempDir", TempDirectory);
            // bool.ToString writes "True" or "False", which Boolean.Parse in FromXml accepts.
            writer.WriteElementString("GetCodec", GetCodec.ToString(CultureInfo.InvariantCulture));

            MediaSources.ToXml(writer);
            Jpg.ToXml(writer);
            Avi.ToXml(writer);

            writer.WriteEndElement();
        }


        /// <summary>
        /// ToXml
        /// </summary>
        public string ToXml()
        {
            // The XML is built in memory and returned without a declaration, so the string starts
            // at the AviGen element and can be passed straight back to FromXml.
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Encoding = Encoding.Unicode; // This documents the encoding used
            XmlWriter xmlWriter = XmlWriter.Create(sb, settings);
            ToXml(xmlWriter);
            // Close flushes the writer's buffered output; without it sb could be missing the end
            // of the XML.
            xmlWriter.Close();

            return sb.ToString();
        }

    }
}
