using System;
using System.ComponentModel;
using System.Xml.Serialization;
using VideoOS.Installer.Configuration.Package;

namespace VideoOS.Installer.Configuration
{
    /// <summary>
    /// The parts of InstallerConfig.xml that the installer wizard and its manager read: the
    /// installer's name and version, the plug-ins, the page flow, the licence provider.
    /// </summary>
    public partial class InstallerConfig
    {
        /// <summary>
        /// The title of the installer window.
        /// </summary>
        public string InstallerCaption { get; set; }

        /// <summary>
        /// The assemblies that add wizard pages, with where their pages go in the flow.
        /// </summary>
        [XmlArrayItem("InstallerPlugin", IsNullable = false)]
        public InstallerPluginType[] InstallerPlugins { get; set; }

        /// <summary>
        /// The assemblies that subscribe to the installer's common pages.
        /// </summary>
        [XmlArrayItem("SubscriptionPlugin", IsNullable = false)]
        public SubscriptionPluginType[] InstallerSubscriptions { get; set; }

        public LicenseProviderType LicenseProvider { get; set; }
    }

    public partial class InstallerInfoType
    {
        public string DisplayName { get; set; }

        public string Publisher { get; set; }

        public VersionType Version { get; set; }

        /// <summary>
        /// The installer installs a group of products rather than one.
        /// </summary>
        [XmlAttribute]
        public bool GroupInstaller { get; set; }
    }

    /// <summary>
    /// The product version; Visible tells whether the version is shown in the product's name.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class VersionType
    {
        [XmlAttribute]
        public string Major { get; set; }

        [XmlAttribute]
        public string Minor { get; set; }

        [XmlAttribute]
        public string Build { get; set; }

        [XmlAttribute]
        public string Revision { get; set; }

        [XmlAttribute]
        public bool Visible { get; set; }
    }

    public partial class InstallerSettingsType
    {
        public WelcomePageSetupType WelcomePageSetup { get; set; }

        public FlowSettings20Type FlowSettings20 { get; set; }

        /// <summary>
        /// Assemblies with page setup actions for the wizard's pages.
        /// </summary>
        [XmlArrayItem("CustomPageSetup", IsNullable = false)]
        public PluginReferenceType[] CustomPagesSetup { get; set; }

        [XmlAttribute]
        public bool DisableInstallSqlServer { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class WelcomePageSetupType
    {
        /// <summary>
        /// The welcome page offers no trial installation.
        /// </summary>
        [XmlAttribute]
        public bool DisableTrialMode { get; set; }

        /// <summary>
        /// What the welcome page asks for: "LicenseFile" or "LicenseKey".
        /// </summary>
        [XmlAttribute]
        public string LicenseType { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class FlowSettings20Type
    {
        public AdvancePageSettingsType AdvancePageSettings { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class AdvancePageSettingsType
    {
        /// <summary>
        /// The wizard's tracks (typical, custom, ...), each a route through the pages.
        /// </summary>
        [XmlArrayItem("FlowTreck", IsNullable = false)]
        public TreckType[] FlowTrecks { get; set; }
    }

    /// <summary>
    /// One route (track) through the wizard's pages.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class TreckType
    {
        [XmlAttribute]
        public string Id { get; set; }

        /// <summary>
        /// The entry of TrackDescriptions.xml that describes the track.
        /// </summary>
        [XmlAttribute]
        public string DescriptionId { get; set; }

        /// <summary>
        /// The tracks of an earlier installation that this track may upgrade, separated by spaces;
        /// absent means any.
        /// </summary>
        [XmlAttribute]
        public string AllowUpgradeFrom { get; set; }

        [XmlElement("Step")]
        public FlowStepType[] Steps { get; set; }

        /// <summary>
        /// Whether an installation made with the track previousTreckId may be upgraded with this
        /// track.
        /// </summary>
        public bool DoesAllowUpgradeFrom(string previousTreckId)
        {
            return string.IsNullOrEmpty(AllowUpgradeFrom)
                || Array.IndexOf(AllowUpgradeFrom.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), previousTreckId) >= 0;
        }
    }

    /// <summary>
    /// One edge of a route: on Event (NextPage when absent) on page Name, go to page NextStep.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class FlowStepType
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string NextStep { get; set; }

        [XmlAttribute]
        public string Event { get; set; }

        [XmlAttribute]
        public string Control { get; set; }

        /// <summary>
        /// The page comes after the installation itself.
        /// </summary>
        [XmlAttribute]
        public bool PostInstall { get; set; }
    }

    /// <summary>
    /// An assembly file in the installer's folder.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class PluginAssemblyType
    {
        [XmlAttribute]
        public string Filename { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class PluginReferenceType
    {
        public PluginAssemblyType PluginAssembly { get; set; }
    }

    /// <summary>
    /// A wizard-page plug-in: its assembly, the flow edges that bring its pages into the wizard's
    /// tracks, and its pages.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class InstallerPluginType : PluginReferenceType
    {
        [XmlArrayItem("Step", IsNullable = false)]
        public FlowStepType[] PageFlow { get; set; }

        [XmlArrayItem("WizardPage", IsNullable = false)]
        public WizardPageRefType[] WizardPages { get; set; }
    }

    /// <summary>
    /// A page of a plug-in, by its page name; Uninstall marks a page of the uninstall flow.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class WizardPageRefType
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public bool Uninstall { get; set; }
    }

    /// <summary>
    /// A page-subscription plug-in and the conditions under which its subscriptions are bypassed.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class SubscriptionPluginType : PluginReferenceType
    {
        [XmlArrayItem("ByPassSubscriptionIf", IsNullable = false)]
        public SubscriptionPluginTypeByPassSubscriptionIf[] BypassConditions { get; set; }
    }

    /// <summary>
    /// Bypass the subscription SubscriptionID when package PackageID will (WhenExist) or will not
    /// (WhenNotExist) be installed.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    public partial class SubscriptionPluginTypeByPassSubscriptionIf
    {
        [XmlAttribute]
        public string SubscriptionID { get; set; }

        [XmlAttribute]
        public string PackageID { get; set; }

        [XmlAttribute]
        public ByPassConditionType Condition { get; set; }
    }

    /// <summary>
    /// The licence plug-in and what it customises per product key.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class LicenseProviderType : PluginReferenceType
    {
        public LicenseInfoType LicenseInfo { get; set; }

        public LicenseCustomisationsType LicenseCustomisations { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class LicenseCustomisationsType
    {
        [XmlElement("LicenseCustom")]
        public LicenseCustomisationsTypeLicenseCustom[] LicenseCustom { get; set; }
    }

    /// <summary>
    /// The name, version and window caption of the product that a product key installs.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    public partial class LicenseCustomisationsTypeLicenseCustom
    {
        [XmlAttribute]
        public string ProductKey { get; set; }

        [XmlAttribute]
        public string DisplayName { get; set; }

        [XmlAttribute]
        public string DisplayVersion { get; set; }

        [XmlAttribute]
        public string Caption { get; set; }
    }

    public partial class LicenseInfoType
    {
        public LicUpgradeType LicUpgrade { get; set; }
    }

    /// <summary>
    /// The upgrade code under which licences of an earlier product are upgraded.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class LicUpgradeType
    {
        [XmlAttribute]
        public string UpgradeCode { get; set; }
    }

    public partial class LicenseLocationType
    {
        [XmlAttribute]
        public LicenseLocationTypeType Type { get; set; }
    }

    /// <summary>
    /// Whether a licence location is a registry value or a file.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum LicenseLocationTypeType
    {
        Registry,
        File,
    }

    public partial class UninstallerInfoType
    {
        public ArpEntryType ARPEntry { get; set; }

        /// <summary>
        /// The survey page that opens after the product is removed.
        /// </summary>
        public string WhyUninstallUrl { get; set; }
    }

    /// <summary>
    /// The product's entry in Add/Remove Programs.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public partial class ArpEntryType
    {
        [XmlAttribute]
        public ArpEntryDeleteByType DeleteBy { get; set; }
    }

    /// <summary>
    /// Who removes the Add/Remove Programs entry on uninstall.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum ArpEntryDeleteByType
    {
        Installer,
        Package,
    }

    public partial class PackageRefType
    {
        /// <summary>
        /// Whether the package shows among the installed components.
        /// </summary>
        [XmlAttribute]
        public VisibilityType Visibility { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum VisibilityType
    {
        visible,
        hidden,
    }

    public partial class InstallerPrerequisitesType
    {
        /// <summary>
        /// Products already on the machine that the installer looks for before it starts.
        /// </summary>
        [XmlElement("SystemDetections")]
        public InstallerPrerequisitesTypeSystemDetections[] SystemDetections { get; set; }
    }

    /// <summary>
    /// A product that the installer detects by its product code.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    public partial class InstallerPrerequisitesTypeSystemDetections
    {
        [XmlAttribute]
        public string ProductCode { get; set; }

        /// <summary>
        /// The detection applies only to trial installations.
        /// </summary>
        [XmlAttribute]
        public bool CheckOnlyTrial { get; set; }

        /// <summary>
        /// Error stops the installation when the product is found; Warning asks the user.
        /// </summary>
        [XmlAttribute]
        public NotificationType Notification { get; set; }

        /// <summary>
        /// Which question a warning asks: Special is for the versions that DependentVersion lists.
        /// </summary>
        [XmlAttribute]
        public TextType Text { get; set; }

        /// <summary>
        /// The versions of the detected product, separated by ';', that get the Special question.
        /// </summary>
        [XmlAttribute]
        public string DependentVersion { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum NotificationType
    {
        Warning,
        Error,
    }

    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum TextType
    {
        Normal,
        Special,
    }
}
