using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.Installer.ProductConfig;
using VideoOS.Installer.Configuration.Package;

namespace VideoOS.Installer.Configuration
{
    public partial class InstallerConfig
    {
        public InstallerInfoType InstallerInfo { get; set; }

        public InstallerSettingsType InstallerSettings { get; set; }

        /// <summary>
        /// The packages that an installation or a modification may uninstall, in that order.
        /// </summary>
        public UninstallerInfoType UninstallerInfo { get; set; }
    }

    /// <summary>
    /// The installer itself: its ID names the folder its files are unpacked to.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class InstallerInfoType
    {
        [XmlAttribute]
        public string ID { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class InstallerSettingsType
    {
        /// <summary>
        /// Every MSI writes a verbose log of its own, not only a log of a failed run.
        /// </summary>
        [XmlAttribute]
        public bool EnableExtendedMSILogging { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class UninstallerInfoType
    {
        [XmlArrayItem("Package", IsNullable = false)]
        public PackageRefType[] UninstallerSequencer { get; set; }
    }

    public partial class PackageRefType
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public ConditionType Condition { get; set; }

        /// <summary>
        /// Run the package's installation plug-in even when the package is installed already.
        /// </summary>
        [XmlAttribute]
        public bool RunOnlyPlugin { get; set; }

        /// <summary>
        /// The server-side registration of the installed packages runs at this package's place.
        /// </summary>
        [XmlAttribute]
        public bool SSRegistration { get; set; }

        [XmlAttribute]
        public bool AllowUnInstall { get; set; }
    }

    /// <summary>
    /// When a package of the sequence is installed.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum ConditionType
    {
        Mandatory,
        Skip,
        NeverInstall,
        SpecialMaintenance,
        ModeFinalizeOnly,
        Fail,
        SkipIfAlreadyInstalled,
    }

    public partial class InstallerPackageType
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public PackageTypeType PackageType { get; set; }

        public PreInstallActionsType PreInstallActions { get; set; }

        public PostInstallActionsType PostInstallActions { get; set; }

        public PostUninstallActionsType PostUninstallActions { get; set; }

        public PostCommandsType PostCommands { get; set; }

        [XmlArrayItem("RegistryCount", IsNullable = false)]
        public RegistryCountType[] ReferenceCounts { get; set; }

        public UninstallConditionType UninstallConditions { get; set; }

        public InstallerPackageTypeInstallationTaskPlugin InstallationTaskPlugin { get; set; }

        /// <summary>
        /// The package's prerequisites are checked when one of the packages named here is to be
        /// installed (Installed) or skipped (Uninstalled); without conditions they always are.
        /// </summary>
        [XmlArrayItem("InstallCondition", IsNullable = false)]
        public PackageInstallConditionType[] InstallConditions { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class PackageInstallConditionType
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public InstallStateType Condition { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum PackageTypeType
    {
        Product,
        Prerequisite,
    }

    /// <summary>
    /// What is done before the package is installed: a downgrade may be allowed, and an earlier
    /// installation of it uninstalled.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class PreInstallActionsType
    {
        [XmlAttribute]
        public bool AllowDowngrade { get; set; }

        [XmlAttribute]
        public bool Uninstall { get; set; }

        [XmlAttribute]
        public UninstallTypeType UninstallType { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum UninstallTypeType
    {
        Msi,
        InstallShield,
        MsiAndInstallShield,
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class PostInstallActionsType
    {
        [XmlAttribute]
        public bool PerformSSRegistration { get; set; }

        [XmlAttribute]
        public bool PendingFileRenameOperations { get; set; }
    }

    /// <summary>
    /// What is done after the package is uninstalled: products of its upgrade code are
    /// uninstalled too.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class PostUninstallActionsType
    {
        [XmlAttribute]
        public string UpgradeCode { get; set; }

        [XmlAttribute]
        public string ProductCode { get; set; }

        [XmlAttribute]
        public bool PendingFileRenameOperations { get; set; }
    }

    /// <summary>
    /// The programs run and the services handled once the packages are installed or uninstalled.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class PostCommandsType
    {
        [XmlArrayItem("Command", IsNullable = false)]
        public CommandType[] Commands { get; set; }

        [XmlElement("ServiceActionOn")]
        public ServiceActionOnType[] ServiceActionsOn { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class CommandType
    {
        [XmlAttribute]
        public string Executable { get; set; }

        [XmlAttribute]
        public string Arguments { get; set; }

        [XmlAttribute]
        public CommandCondition Condition { get; set; }
    }

    /// <summary>
    /// The outcome of the package that a command or service action waits for.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum CommandCondition
    {
        Installed,
        Uninstalled,
        InstalledOrUninstalled,
        InstallFailed,
        UninstallFailed,
    }

    /// <summary>
    /// A service action: Immediate ones run with the package's own task, Post ones after all
    /// packages.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class ServiceActionOnType
    {
        [XmlElement("OnParameter")]
        public ServiceActionOnTypeOnParameter[] OnParameters { get; set; }

        public ServiceActionOnTypeOnPackage OnPackage { get; set; }

        [XmlAttribute]
        public string ServiceName { get; set; }

        [XmlAttribute]
        public ServiceActionType Action { get; set; }

        [XmlAttribute]
        public bool SetErrorMessage { get; set; }

        [XmlAttribute]
        public SearchType SearchOn { get; set; }

        [XmlAttribute]
        public StartuptypeType Startuptype { get; set; }

        [XmlAttribute]
        public CommandCondition Condition { get; set; }

        [XmlAttribute]
        public Timing ExecuteOn { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum Timing
    {
        Immediate,
        Post,
    }

    /// <summary>
    /// A package parameter that must be given (with this value, when one is given).
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    public partial class ServiceActionOnTypeOnParameter
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    /// <summary>
    /// Another package whose installed state the service action depends on.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    public partial class ServiceActionOnTypeOnPackage
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public InstallStateType InstallState { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum InstallStateType
    {
        Installed,
        Uninstalled,
    }

    /// <summary>
    /// A registry value that counts the users of a shared package.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class RegistryCountType
    {
        [XmlAttribute]
        public string KeyName { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlAttribute]
        public bool OnlyRegistryActions { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class UninstallConditionType
    {
        [XmlElement("ByPassIf")]
        public UninstallConditionTypeByPassIf[] ByPassIf { get; set; }
    }

    /// <summary>
    /// The package is not uninstalled when the package parameter Name is set (to ConditionValue,
    /// when one is given), or not set.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    public partial class UninstallConditionTypeByPassIf
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public ByPassConditionType Condition { get; set; }

        [XmlAttribute]
        public string ConditionValue { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum ByPassConditionType
    {
        Set,
        NotSet,
        Contains,
        NotContain,
        WhenExist,
        WhenNotExist,
    }

    /// <summary>
    /// The plug-in tasks that install and uninstall the package instead of a plain MSI task: the
    /// plug-in's assembly and the full names of its task types; the installer sets the tasks when it
    /// loads the plug-in.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    public partial class InstallerPackageTypeInstallationTaskPlugin : PluginReferenceType
    {
        [XmlAttribute("InstallationTask")]
        public string InstallationTaskType { get; set; }

        [XmlAttribute("UninstallationTask")]
        public string UninstallationTaskType { get; set; }

        [XmlIgnore]
        public object InstallationTask { get; set; }

        [XmlIgnore]
        public object UninstallationTask { get; set; }

        /// <summary>
        /// The plug-in found the package installed already.
        /// </summary>
        [XmlIgnore]
        public bool IsInstalled { get; set; }
    }

    public partial class ProductManifestType
    {
        /// <summary>
        /// The installer's own product, which is installed before the other packages.
        /// </summary>
        [XmlAttribute]
        public bool MainPackage { get; set; }

        /// <summary>
        /// The loaded manifest in the Ms_Build format; null for any other.
        /// </summary>
        [XmlIgnore]
        public PackageType PackageData => ManifestData as PackageType;

        /// <summary>
        /// The loaded manifest in the Microsoft format; null for any other.
        /// </summary>
        [XmlIgnore]
        public Product ProductData => ManifestData as Product;
    }
}
