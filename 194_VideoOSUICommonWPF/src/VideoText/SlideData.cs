/*
 * Carries one slide's text and display settings and serializes them to XML itself: font family,
 * size, colors and duration as attributes of the slide element, and display name and text as CDATA
 * child elements. ReadXml reads the attributes first and then scans forward to the end of the
 * slide element, so it must be called with the reader positioned on that element, as XmlSerializer
 * does for IXmlSerializable types.
 */
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VideoOS.UI.Common.WPF.VideoText
{
    /// <summary>
    /// Settings used by a slide in Mobile's Event Alarm Slide List
    /// </summary>
    public class SlideData : IXmlSerializable
    {
        /// <summary>
        /// Element and attribute names shared by ReadXml and WriteXml; changing one changes the
        /// stored format in both directions.
        /// </summary>
        private const string TextXmlName = "Text";
        private const string DisplayNameXmlName = "DisplayName";
        private const string FontFamilyNameXmlName = "FontFamilyName";
        private const string FontSizeXmlName = "FontSize";
        private const string BackgroundColorXmlName = "BackgroundColor";
        private const string ForegroundColorXmlName = "ForegroundColor";
        private const string DurationXmlName = "Duration";

        /// <summary>
        /// Text to show and read.
        /// </summary>
        public string Text { get; set; }


        /// <summary>
        /// Excpected to be full tabs.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// What font family to use.
        /// </summary>
        public string FontFamilyName { get; set; }

        /// <summary>
        /// What font size.
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// Background color to use.
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Foreground(Text) color to use.
        /// </summary>
        public string ForegroundColor { get; set; }

        /// <summary>
        /// For how many seconds should this slide be displayed before advancing the next slide.
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns>New (shallow-) cloned object.</returns>
        public object Clone()
        {
            // Every property is a string, double or int, so the shallow copy shares nothing that
            // can be changed in place.
            return MemberwiseClone();
        }

        /// <inheritdoc />
        public XmlSchema GetSchema()
        {
            // IXmlSerializable permits returning null here.
            return null;
        }


        /// <inheritdoc />
        public void ReadXml(XmlReader reader)
        {
            // The slide element's own name, used below to recognize where this slide ends.
            var outerNode = reader.LocalName;
            reader.MoveToFirstAttribute();
            // Attributes are matched by name in any order; unknown ones are skipped and missing
            // ones leave the property unchanged.
            do
            {
                if (reader.LocalName == FontFamilyNameXmlName)
                {
                    FontFamilyName = reader.Value;
                }
                else if (reader.LocalName == FontSizeXmlName)
                {
                    // Invariant culture matches WriteXml, so a value written as 12.5 reads back as
                    // 12.5 on any machine; malformed text throws FormatException.
                    FontSize = double.Parse(reader.Value, CultureInfo.InvariantCulture);
                }
                else if (reader.LocalName == BackgroundColorXmlName)
                {
                    BackgroundColor = reader.Value;
                }
                else if (reader.LocalName == ForegroundColorXmlName)
                {
                    ForegroundColor = reader.Value;
                }
                else if (reader.LocalName == DurationXmlName)
                {
                    Duration = int.Parse(reader.Value, CultureInfo.InvariantCulture);
                }
            } while (reader.MoveToNextAttribute());

            // Walks the following nodes, picking up DisplayName and Text elements, and stops at
            // the slide's closing tag or when the slide element is self-closing.
            do
            {
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == outerNode && reader.IsEmptyElement)
                {
                    break;
                }
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.LocalName == DisplayNameXmlName)
                    {
                        // ReadString returns the element's text or CDATA content.
                        DisplayName = reader.ReadString();
                    }
                    else if (reader.LocalName == TextXmlName)
                    {
                        Text = reader.ReadString();
                    }
                }

                if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == outerNode)
                {
                    break;
                }

            } while (reader.Read());
        }

        /// <inheritdoc />
        public void WriteXml(XmlWriter writer)
        {
            // Attributes are written before any child element, because XmlWriter accepts no
            // attributes once element content has started.
            writer.WriteAttributeString(FontFamilyNameXmlName, FontFamilyName);
            writer.WriteAttributeString(FontSizeXmlName, FontSize.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString(BackgroundColorXmlName, BackgroundColor);
            writer.WriteAttributeString(ForegroundColorXmlName, ForegroundColor);
            writer.WriteAttributeString(DurationXmlName, Duration.ToString(CultureInfo.InvariantCulture));

            writer.WriteStartElement(DisplayNameXmlName);
            // CDATA keeps markup characters in the text unescaped.
            writer.WriteCData(DisplayName);
            writer.WriteEndElement();

            writer.WriteStartElement(TextXmlName);
            writer.WriteCData(Text);
            writer.WriteEndElement();
        }
    }
}
