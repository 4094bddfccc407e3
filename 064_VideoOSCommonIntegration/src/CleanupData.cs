/*
 * Holds two database cleanup limits and moves them to and from XML. ToXml writes a container
 * element with max_mb and max_minutes children, and FromXml reads that shape back. FromXml reads
 * each child's text through Helper.StringFromXml and leaves the reader just after the container's
 * end tag.
 */
using System;
using System.Xml;

namespace VideoOS.Common.Integration
{
    [Serializable]
    public sealed class CleanupData
    {
        /// <summary>
        /// Gets or sets the maximum size of the database in MB.
        /// </summary>
        public long MaxSize
        { 
            get; 
            set; }

        /// <summary>
        /// Gets or sets the maximum depth of the database preserved in minutes.
        /// </summary>
        public int MaxMinutes 
        { 
            get; 
            set; }

        internal CleanupData() { }

        internal void ToXml(XmlWriter writer, string element)
        {
            writer.WriteStartElement(element);
            writer.WriteElementString("max_mb", XmlConvert.ToString(MaxSize));
            writer.WriteElementString("max_minutes", XmlConvert.ToString(MaxMinutes));
            writer.WriteEndElement();
        }

        internal static CleanupData FromXml(XmlReader reader)
        {
            CleanupData cleanupData = new CleanupData();

            // Captured before Read, because after Read the property describes the next node. An
            // empty container yields an object with both limits at zero.
            bool isEmptyElement = reader.IsEmptyElement;

            reader.Read();

            if (!isEmptyElement)
            {
                // Each matched child is fully consumed by StringFromXml, so continue re-tests the
                // next sibling. The loop stops at the container's end tag, which ReadEndElement
                // then consumes.
                while(reader.NodeType == XmlNodeType.Element)
                {
                    // max_mb
                    if (reader.Name.Equals("max_mb", StringComparison.OrdinalIgnoreCase))
                    {
                        cleanupData.MaxSize = XmlConvert.ToInt32(Helper.StringFromXml(reader));
                        continue;
                    }
                    // max_minutes
                    if (reader.Name.Equals("max_minutes", StringComparison.OrdinalIgnoreCase))
                    {
                        cleanupData.MaxMinutes = XmlConvert.ToInt32(Helper.StringFromXml(reader));
                        continue;
                    }

                    reader.Read();
                }

                reader.ReadEndElement();
            }

            return cleanupData;
        }
    }
}
