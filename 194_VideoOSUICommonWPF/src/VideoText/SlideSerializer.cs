/*
 * Converts lists of pre- and post-slides to and from an XML string. The string has a Slides root
 * holding PreSlides and PostSlides elements, with one Slide element per item, and each slide's own
 * content is written and read by SlideData. Reading only appends to the lists the caller passes,
 * so their existing items stay. WriteXml and ReadXml also work on a caller's writer or reader,
 * letting the lists sit inside a larger document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.UI.Common.WPF.VideoText
{
    /// <summary>
    /// Helper class to serialize pre- and post-slides
    /// </summary>
    public static class SlideSerializer
    {
        public const string PreSlidesXmlName = "PreSlides";
        public const string PostSlidesXmlName = "PostSlides";

        private const string SlidesXmlName = "Slides";
        private const string SlideXmlName = "Slide";

        public static string SerializeSlides(IList<SlideData> preSlides, IList<SlideData> postSlides)
        {
            StringBuilder stringBuilder = new StringBuilder();

            // Default writer settings over a StringBuilder emit an XML declaration naming utf-16
            // before the root. Flush is needed before ToString, otherwise buffered output would be
            // missing from the string.
            XmlWriter xmlWriter = XmlWriter.Create(stringBuilder);
            xmlWriter.WriteStartElement(SlidesXmlName);
            WriteXml(xmlWriter, preSlides, postSlides);
            xmlWriter.WriteEndElement();
            xmlWriter.Flush();

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Writes both wrapper elements even when a list is empty, giving e.g. &lt;PreSlides /&gt;,
        /// which ReadSlideListXml treats as an empty list.
        /// </summary>
        public static void WriteXml(XmlWriter writer, IList<SlideData> preSlides, IList<SlideData> postSlides)
        {
            writer.WriteStartElement(PreSlidesXmlName);
            foreach (SlideData slideData in preSlides)
            {
                writer.WriteStartElement(SlideXmlName);
                slideData.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement(PostSlidesXmlName);
            foreach (SlideData postSlide in postSlides)
            {
                writer.WriteStartElement(SlideXmlName);
                postSlide.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public static void DeserializeSlides(string serialized, IList<SlideData> preSlides, IList<SlideData> postSlides)
        {
            // Null, empty or whitespace input leaves both lists untouched.
            if (string.IsNullOrWhiteSpace(serialized))
            {
                return;
            }

            // The new reader sits before its first node, so ReadXml sees an empty LocalName as its
            // parent name and scans to the end of the input.
            XmlReader xmlReader = XmlReader.Create(new StringReader(serialized));
            ReadXml(xmlReader, preSlides, postSlides);
        }

        public static void ReadXml(XmlReader reader, IList<SlideData> preSlides, IList<SlideData> postSlides)
        {
            // The element the reader is on when called marks the end: its end tag stops the scan,
            // or the element itself if it is self-closing. PreSlides and PostSlides are recognised
            // by name in any order, and other elements are skipped.
            String sParentNodeName = reader.LocalName;
            do
            {
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == sParentNodeName && reader.IsEmptyElement)
                {
                    break;
                }
                else if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.LocalName == PreSlidesXmlName)
                    {
                        ReadSlideListXml(reader, preSlides);
                    }
                    else if (reader.LocalName == PostSlidesXmlName)
                    {
                        ReadSlideListXml(reader, postSlides);
                    }
                }

                if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == sParentNodeName)
                {
                    break;
                }
            } while (reader.Read());
        }

        /// <summary>
        /// Appends one SlideData per Slide child until the end tag of the element the reader
        /// started on; a self-closing list element adds nothing. The reader is left on that end
        /// tag, which ReadXml then reads past.
        /// </summary>
        public static void ReadSlideListXml(XmlReader reader, ICollection<SlideData> slides)
        {
            String sParentNodeName = reader.LocalName;
            do
            {
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == sParentNodeName && reader.IsEmptyElement)
                {
                    break;
                }
                else if (reader.NodeType == XmlNodeType.Element && reader.LocalName == SlideXmlName)
                {
                    SlideData slideData = new SlideData();
                    slideData.ReadXml(reader);
                    slides.Add(slideData);
                }

                if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == sParentNodeName)
                {
                    break;
                }
            } while (reader.Read());
        }
    }
}
