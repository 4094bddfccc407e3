/*
 * Maps a userEnum XML element and its nested enum children onto objects, so the parser can read
 * each child's uname and value attributes as Id and Value.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace VideoOS.LogServer.Communication.Legacy.Registration.Data.Serialization
{
    [XmlRoot(ElementName="enum")]
    public class LegacyLogMessageEnumEntry
    {
        [XmlAttribute(AttributeName = "uname")]
        public string Id { get; set; }
        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }
    }

    [XmlRoot(ElementName = "userEnum")]
    public class LegacyLogMessageUserEnumEntry
    {
        [XmlAttribute(AttributeName = "uname")]
        public string Id { get; set; }

        /// <summary>
        /// XmlSerializer fills this getter-only collection in place, adding one item per enum child
        /// element.
        /// </summary>
        [XmlElement(ElementName = "enum")]
        public Collection<LegacyLogMessageEnumEntry> LegacyLogMessageEnumEntries { get; } = new Collection<LegacyLogMessageEnumEntry>();
    }
}
