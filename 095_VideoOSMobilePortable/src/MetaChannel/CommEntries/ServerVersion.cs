/*
 * Holds a server version as five strings for JSON and XML. Nothing parses or checks them, and
 * VersionString is stored apart from the four parts, so nothing keeps it consistent with them.
 */
#region

using System.Xml.Serialization;
using Newtonsoft.Json;

#endregion

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    public class ServerVersion
    {
        #region XmlElementName constants

        public const string MajorXmlName = "Major";
        public const string MinorXmlName = "Minor";
        public const string BuildXmlName = "Build";
        public const string RevisionXmlName = "Revision";
        public const string VersionStringXmlName = "VersionString";

        #endregion

        [JsonProperty("Major")]
        [XmlElement(ElementName = MajorXmlName)]
        public string Major { get; set; }

        [JsonProperty("Minor")]
        [XmlElement(ElementName = MinorXmlName)]
        public string Minor { get; set; }

        [JsonProperty("Build")]
        [XmlElement(ElementName = BuildXmlName)]
        public string Build { get; set; }

        [JsonProperty("Revision")]
        [XmlElement(ElementName = RevisionXmlName)]
        public string Revision { get; set; }

        [JsonProperty("VersionString")]
        [XmlElement(ElementName = VersionStringXmlName)]
        public string VersionString { get; set; }

        /// <summary>
        /// XmlSerializer needs a parameterless constructor to create instances when reading.
        /// </summary>
        public ServerVersion()
        {
        }

        /// <summary>
        /// Assigns the arguments in order; null or empty strings are kept as given.
        /// </summary>
        public ServerVersion(string major, string minor, string build, string revision, string versionString)
        {
            this.Major = major;
            this.Minor = minor;
            this.Build = build;
            this.Revision = revision;
            this.VersionString = versionString;
        }
    }
}
