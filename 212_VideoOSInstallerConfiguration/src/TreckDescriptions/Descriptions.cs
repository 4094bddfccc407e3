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
    }
}
