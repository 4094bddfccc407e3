using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VideoOS.Installer.Configuration.Package
{
    public partial class PackageType
    {
        public ProductInfoType ProductInfo { get; set; }

        /// <summary>
        /// The files that install the package; the first one is the MSI that is run.
        /// </summary>
        [XmlElement("PrimaryFile")]
        public string[] PrimaryFile { get; set; }

        [XmlAttribute]
        public string DisplayName { get; set; }

        /// <summary>
        /// The name that tells the package apart in the log when no other name is found.
        /// </summary>
        [XmlAttribute]
        public string IdentificationName { get; set; }

        public InstallType Install { get; set; }

        /// <summary>
        /// The files the package is extracted from; the first file of the first set is the
        /// product installer that holds them.
        /// </summary>
        [XmlArrayItem("Files", IsNullable = false)]
        [XmlArrayItem("File", IsNullable = false, NestingLevel = 1)]
        public string[][] SecondaryFiles { get; set; }

        [XmlArrayItem("Prerequisite", IsNullable = false)]
        public PackageCollectionType[] Prerequisites { get; set; }
    }

    /// <summary>
    /// A prerequisite of the package: where its manifest is, and who installs it.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class PackageCollectionType
    {
        public PrerequisiteInfoType ProductInfo { get; set; }

        [XmlAttribute]
        public PrerequisiteType Type { get; set; }
    }

    /// <summary>
    /// The product that the package installs.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class ProductInfoType
    {
        public ProductInfoTypeDisplayName DisplayName { get; set; }

        [XmlAttribute]
        public string ProductCode { get; set; }

        /// <summary>
        /// The architecture the product is built for (x86, x64, IA64) or ANY.
        /// </summary>
        [XmlAttribute]
        public string TargetPlatform { get; set; }

        [XmlAttribute]
        public string Manufacture { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    public partial class ProductInfoTypeDisplayName
    {
        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>
    /// What the package sets up on the machine: its services.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class InstallType
    {
        [XmlElement("ServiceDefinition")]
        public ServiceDefinitionType[] ServiceDefinition { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class ServiceDefinitionType
    {
        /// <summary>
        /// The package parameter that must be given for the service to be installed.
        /// </summary>
        public ServiceDefinitionTypeOnParameter OnParameter { get; set; }

        [XmlAttribute]
        public string ServiceName { get; set; }

        [XmlAttribute]
        public string ServiceType { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    public partial class ServiceDefinitionTypeOnParameter
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
