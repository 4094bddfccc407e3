/*
 * Holds the installation state that InstallerConfigManager.LoadInstallInfo reads back through
 * XmlSerializer: three lists of package references sorted by outcome (installed, not installed,
 * not uninstalled), the install environment, the product and installer languages, and a trial
 * flag. Every property is a plain get/set pass-through to its backing field, with no validation or
 * change tracking.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace VideoOS.Installer.Configuration
{
    /// <summary>
    /// This is the XML root in the urn:calbevia-systems namespace. The three package lists store
    /// their items under element names equal to the list names.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlRoot(Namespace = "urn:calbevia-systems", IsNullable = false)]
    [XmlType(AnonymousType = true, Namespace = "urn:calbevia-systems")]
    public class InstallInfo
    {
        /// <summary>
        /// Nothing in this class creates these lists, so each one is null until the deserializer or
        /// a caller assigns it; code that reads them should check for null first.
        /// </summary>
        private List<PackageRefType> _installedPackages;
        private List<PackageRefType> _notInstalledPackages;
        private List<PackageRefType> _notUninstalledPackages;
        private InstallEnvironment _installEnvironment;
        private string _productLanguage;
        private string _installerLanguage;
        private bool _isTrialVersion;

        [XmlArrayItem("InstalledPackages")]
        public List<PackageRefType> InstalledPackages { get => _installedPackages; set => _installedPackages = value; }
        [XmlArrayItem("NotInstalledPackages")]
        public List<PackageRefType> NotInstalledPackages { get => _notInstalledPackages; set => _notInstalledPackages = value; }
        [XmlArrayItem("NotUninstalledPackages")]
        public List<PackageRefType> NotUninstalledPackages { get => _notUninstalledPackages; set => _notUninstalledPackages = value; }
        public InstallEnvironment InstallEnvironment { get => _installEnvironment; set => _installEnvironment = value; }
        public string ProductLanguage { get => _productLanguage; set => _productLanguage = value; }
        public string InstallerLanguage { get => _installerLanguage; set => _installerLanguage = value; }
        public bool IsTrialVersion { get => _isTrialVersion; set => _isTrialVersion = value; }
    }
}
