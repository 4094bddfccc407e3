using System;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VideoOS.Installer.Configuration
{
    /// <summary>
    /// The product/installer configuration (InstallerConfig.xml), read by
    /// InstallerConfigManager.LoadInstallerConfigFromFile. InstallerPrerequisites is unqualified:
    /// the manager adds that container without a namespace when it merges the built-in
    /// prerequisites into the file.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    [XmlRoot(Namespace = "urn:calbevia-systems", IsNullable = false)]
    public partial class InstallerConfig
    {
        [XmlArrayItem("InstallerPackage", IsNullable = false)]
        public InstallerPackageType[] InstallerPackages { get; set; }

        [XmlArrayItem("Package", IsNullable = false)]
        public PackageRefType[] InstallExecuteSequence { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public InstallerPrerequisitesType InstallerPrerequisites { get; set; }
    }

    /// <summary>
    /// One package of the product: its ID and the manifest that describes it.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class InstallerPackageType
    {
        public ProductManifestType ProductManifest { get; set; }

        /// <summary>
        /// The manifest used instead of ProductManifest on a 64-bit OS, when its file exists.
        /// </summary>
        public ProductManifestType ProductManifest64 { get; set; }

        [XmlAttribute]
        public string ID { get; set; }
    }

    /// <summary>
    /// A manifest file and its format. The data read from the file is kept beside it.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class ProductManifestType
    {
        [XmlAttribute]
        public string Filename { get; set; }

        [XmlAttribute]
        public FormatType Format { get; set; }

        [XmlAttribute]
        public string Platform { get; set; }

        /// <summary>
        /// The loaded manifest: a Package.PackageType (Ms_Build) or a ProductConfig.Product
        /// (Microsoft).
        /// </summary>
        [XmlIgnore]
        public object ManifestData { get; set; }

        /// <summary>
        /// The loaded manifest of a prerequisite in the Microsoft format.
        /// </summary>
        [XmlIgnore]
        public Microsoft.Installer.ProductConfig.Product PrerequisitData { get; set; }
    }

    /// <summary>
    /// The format of a manifest file.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum FormatType
    {
        Ms_Build,
        Microsoft,
    }

    /// <summary>
    /// A reference to an InstallerPackage by its ID.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class PackageRefType
    {
        [XmlAttribute]
        public string ID { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class InstallerPrerequisitesType
    {
        [XmlElement("InstallerPrerequisite")]
        public InstallerPrerequisiteCollectionType[] InstallerPrerequisite { get; set; }
    }

    /// <summary>
    /// One prerequisite: where its manifest is, on disk or embedded in this assembly.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class InstallerPrerequisiteCollectionType
    {
        public PrerequisiteInfoType PrerequisiteInfo { get; set; }

        [XmlAttribute]
        public PrerequisiteType Type { get; set; }
    }

    /// <summary>
    /// Who installs a missing prerequisite: the installer, or the user from the manufacturer's
    /// site.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum PrerequisiteType
    {
        ByInstaller,
        ByUser,
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class PrerequisiteInfoType
    {
        public ProductManifestType ProductManifest { get; set; }

        /// <summary>
        /// A folder below the installer's folder that holds the manifest; empty when the manifest
        /// is embedded.
        /// </summary>
        [XmlAttribute]
        public string InstallationFolder { get; set; }

        /// <summary>
        /// The folder below GlobalPrerequisites that holds an embedded manifest.
        /// </summary>
        [XmlAttribute]
        public string ManifestResourceFolderName { get; set; }

        public Package.ProductInfoTypeDisplayName DisplayName { get; set; }

        [XmlAttribute]
        public string ProductCode { get; set; }

        /// <summary>
        /// Where the user gets the prerequisite when the installer cannot install it.
        /// </summary>
        [XmlAttribute]
        public string ManufactureLink { get; set; }
    }

    /// <summary>
    /// The parameters an installation ran with, kept in InstallInfo.xml.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class InstallEnvironment
    {
        public KeyValueParameters<string, string>[] Parameters { get; set; }
    }

    /// <summary>
    /// The license an installed product used: where LicenseHelper finds its location.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class LicenseInfoType
    {
        public LicenseLocationType LicenseLocation { get; set; }
    }

    /// <summary>
    /// A registry key (Path) and the name of its value that holds the license file's path.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class LicenseLocationType
    {
        [XmlAttribute]
        public string Path { get; set; }

        [XmlAttribute]
        public string Name { get; set; }
    }
}
