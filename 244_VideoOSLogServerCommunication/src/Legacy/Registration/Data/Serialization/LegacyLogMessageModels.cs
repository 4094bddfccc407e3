/*
 * Maps group elements and their entry children from the legacy XML. The parser deserializes each
 * group with these types. It then sets LogType, Category and SourceType on the entries itself, so
 * whatever deserialization put in those properties is overwritten. SourceType is set on every
 * entry of every group, while LogType and Category are set only for entries of groups with a
 * supported name.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using VideoOS.LogServer.Communication.LogWriterServiceReference;

namespace VideoOS.LogServer.Communication.Legacy.Registration.Data.Serialization
{
    [XmlRoot(ElementName="entry")]
    public class Entry
    {
        [XmlAttribute(AttributeName="object_type")]
        public string ObjectType { get; set; }
        [XmlAttribute(AttributeName="severity")]
        public string Severity { get; set; }
        [XmlAttribute(AttributeName="status")]
        public string Status { get; set; }
        [XmlAttribute(AttributeName="uname")]
        public string UName { get; set; }
        /// <summary>
        /// The entry element's inner text becomes the message text.
        /// </summary>
        [XmlText]
        public string Text { get; set; }
        
        /// <summary>
        /// This is added manually
        /// </summary>
        public LogType LogType { get; set; }
        
        /// <summary>
        /// This is added manually
        /// </summary>        
        public string Category { get; set; }

        /// <summary>
        /// This is added manually
        /// </summary>        
        public string SourceType { get; set; }
    }

    [XmlRoot(ElementName = "group")]
    public class Group
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
        
        [XmlAttribute(AttributeName = "category")]
        public string Category { get; set; }

        /// <summary>
        /// Every entry child of the group is added to this getter-only collection during
        /// deserialization.
        /// </summary>
        [XmlElement(ElementName = "entry")]
        public Collection<Entry> Entries { get; } = new Collection<Entry>();
    }
}
