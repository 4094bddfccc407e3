/*
 * Options for still-image export (whether the format is included and whether a timestamp is
 * added), stored as two XML attributes. Setting either one raises the base size-change event.
 */
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    public class StillImageFormatData : FormatDataBase, IXmlSerializable
    {
        private bool _addTimeStamp;

        private const string IncludeFormatXmlName = "IncludeFormat";
        private const string AddTimeStampXmlName = "AddTimeStamp";

        public bool AddTimeStamp
        {
            get { return _addTimeStamp; }

            set
            {
                _addTimeStamp = value;
                FireExportSizePropertyChanged();
            }
        }

        /// <summary>
        /// Both start false; the setters already raise the size event here, but no handler can be
        /// attached yet.
        /// </summary>
        public StillImageFormatData()
        {
            IncludeFormat = false;
            AddTimeStamp = false;
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Unlike the player format, nothing is reset first, so an attribute missing from the XML
        /// leaves the current value. bool.Parse throws on anything but True or False.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            string elementName = reader.LocalName;
            reader.MoveToFirstAttribute();  // Need of attributes, set elements to null as default above.
            do
            {
                if (reader.LocalName == IncludeFormatXmlName)
                    IncludeFormat = (bool.Parse(reader.Value));
                else if (reader.LocalName == AddTimeStampXmlName)
                    AddTimeStamp = (bool.Parse(reader.Value));
            } while (reader.MoveToNextAttribute());
            reader.MoveToElement();     // Back from reading attributes

            // Child content is not read; the loop only advances the reader to this element's end
            // tag, or stops at once on a self-closing element.
            do
            {
                if ((reader.NodeType == XmlNodeType.Element && reader.LocalName == elementName && reader.IsEmptyElement) ||
                    (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == elementName))
                {
                    break; // we are done with this ExportFormatData part...
                }

                // Read next node in xml reader stream.
            } while (reader.Read());
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString(IncludeFormatXmlName, IncludeFormat.ToString());
            writer.WriteAttributeString(AddTimeStampXmlName, AddTimeStamp.ToString());
        }
    }
}
