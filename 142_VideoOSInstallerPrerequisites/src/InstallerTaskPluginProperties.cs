using System.Collections.Generic;

using VideoOS.Installer.Configuration;
using VideoOS.Installer.Interfaces;

namespace VideoOS.Installer.Prerequisites
{
    /// <summary>
    /// This class using to serializable package task options with plugins options to string
    /// </summary>
    public class InstallerTaskPluginProperties
    {
        /// <summary>
        /// For use decryption sence filename string array in InstallerTaskPlugin xml and List of IPackageParameter.
        /// </summary>
        public List<IPackageParameter> PackageParameters { get; set; }
        /// <summary>
        /// Full path to plugin task assembly
        /// </summary>
        public string Filename { get; set; }
        /// <summary>
        /// Xml element InstallerTaskPlugin options
        /// </summary>
        public InstallerPackageTypeInstallationTaskPlugin InstallationTaskPlugin { get; set; }
    }
}
