using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VideoOS.Installer.Configuration.TreckDescriptions
{
    /// <summary>
    /// The texts of the installation tracks (TrackDescriptions.xml), read by
    /// InstallerConfigManager.LoadTreckDescriptions.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    [XmlRoot(Namespace = "urn:calbevia-systems", IsNullable = false)]
    public partial class Descriptions
    {
        [XmlAttribute]
        public string Language { get; set; }

        [XmlElement("TreckDescription")]
        public TreckDescriptionType[] TreckDescriptions { get; set; }
    }

    /// <summary>
    /// The texts of one track: its button and the text beside it.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class TreckDescriptionType
    {
        [XmlAttribute]
        public string Id { get; set; }

        public string ButtonName { get; set; }

        public string SideText { get; set; }
    }
}
