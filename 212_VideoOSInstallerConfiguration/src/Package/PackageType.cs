using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VideoOS.Installer.Configuration.Package
{
    /// <summary>
    /// A package manifest in the Ms_Build format, read by InstallerConfigManager.LoadPackageFromFile.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    [XmlRoot("Package", Namespace = "urn:calbevia-systems", IsNullable = false)]
    public partial class PackageType
    {
    }
}
