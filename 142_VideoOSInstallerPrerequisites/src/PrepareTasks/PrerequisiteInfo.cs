using System.Collections.Generic;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Configuration.Package;
using VideoOS.Installer.Sequencer.Prerequisite;

namespace VideoOS.Installer.Prerequisites.PrepareTasks
{
    /// <summary>
    /// PrepareTask InstallerTaskDownload prepare data to download prerequisites via this object. After running the task data is extracted to this object.
    /// </summary>
    public class PrerequisiteInfo
    {
        /// <summary>
        /// Property to hold all prerequisites with data.
        /// </summary>
        public Dictionary<string, PackageCollectionType> Prerequisites { get; set; }

        /// <summary>
        /// Property to hold all products that should be installed by POE.
        /// </summary>
        public Dictionary<string, InstallerTaskPluginProperties> InstallationTaskAdapter { get; set; }

        /// <summary>
        /// Property to hold all non downloaded prerequisites.
        /// </summary>
        public Dictionary<string, ProductInstallInfo> PackagesToInstall { get; set; }

        /// <summary>
        /// Property to hold all packages that cannot be installed with an error message.
        /// </summary>
        public Dictionary<string, string> PackagesCannotInstall { get; set; }

        /// <summary>
        /// Property to hold all antecedents in plugin order.
        /// </summary>
        public Dictionary<string, InstallerPrerequisiteCollectionType> InstallerPrerequisites { get; set; }

        /// <summary>
        /// Property to hold identifier of all non downloadable or not installed prerequisites.
        /// </summary>
        public List<string> NotInstalledPrerequisites { get; set; }

        /// <summary>
        /// Constructor set up all propeties so data can be written.
        /// </summary>
        public PrerequisiteInfo()
        {
            // Every collection starts empty rather than null, so callers can add entries straight
            // away without checks.
            Prerequisites = new Dictionary<string, PackageCollectionType>();
            InstallationTaskAdapter = new Dictionary<string, InstallerTaskPluginProperties>();
            PackagesToInstall = new Dictionary<string, ProductInstallInfo>();
            // Maps a package key to the error text that explains why it cannot be installed.
            PackagesCannotInstall = new Dictionary<string, string>();
            InstallerPrerequisites = new Dictionary<string, InstallerPrerequisiteCollectionType>();
            // A list, not a dictionary, so the same identifier can be added more than once.
            NotInstalledPrerequisites = new List<string>();
        }
    }
}
