using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VideoOS.Installer.Configuration.Description
{
    /// <summary>
    /// A package description file, read by InstallerConfigManager.LoadDescription.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    [XmlRoot(Namespace = "urn:calbevia-systems", IsNullable = false)]
    public partial class PackageConfig
    {
    }
}
