using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// The data collector service text lables.
    /// </summary>
    public class DataCollectorResources : ApplicationResources
    {
        internal DataCollectorResources(OemResourcePackage resourcePackage) : base(resourcePackage)
        {
        }

        /// <summary>
        /// Gets the name of the service.
        /// </summary>
        public string ServiceName
        {
            get { return GetResourceString("DataCollectorServiceName"); }
        }

        /// <summary>
        /// Gets the configuration filename.
        /// </summary>
        public string ConfigFileName
        {
            // The name is fixed here instead of being read from the resource package, so
            // rebranding never changes it.
            get { return "VideoOS.DataCollector.Service.exe.config"; }
        }

        /// <summary>
        /// Gets the full path to the configuration file.
        /// </summary>
        public string ConfigFilePath
        {
            get
            {
                // GetFullPath normalizes the combined path into an absolute one, so callers get a
                // fixed location rather than one relative to the working directory.
                return Path.GetFullPath(Path.Combine(CommonApplicationDataFolder, ConfigFileName));
            }
        }

        /// <summary>
        /// Gets the common application data folder.
        /// </summary>
        public string CommonApplicationDataFolder
        {
            get
            {
                // The folder is built from the singleton's brand values, not from this instance's
                // package, so two instances built on different packages still share one folder.
                // The shape is CommonApplicationData\CompanyName\DefaultInstallDirectory.
                return Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), OemResources.Instance.App.CompanyName), OemResources.Instance.DataCollector.DefaultInstallDirectory);
            }
        }

        /// <summary>
        /// Gets the local application data folder.
        /// </summary>
        public string LocalApplicationDataFolder
        {
            get
            {
                // Same shape as the common folder but under the per-user LocalApplicationData, so
                // each user gets a separate copy.
                return Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), OemResources.Instance.App.CompanyName), OemResources.Instance.DataCollector.DefaultInstallDirectory);
            }
        }

        /// <summary>
        /// Gets the service comment for 'Add or Remove Programs' listing.
        /// </summary>
        public string AddRemoveProgramComment
        {
            get { return GetResourceString("DataCollectorServiceAddRemoveProgramComment"); }
        }

        /// <summary>
        /// Gets the name of the default installation directory.
        /// </summary>
        public string DefaultInstallDirectory
        {
            get { return GetResourceString("DataCollectorServiceInstallDir"); }
        }

        /// <summary>
        /// Gets the full name of the service that the installer will install.
        /// </summary>
        public string FullName
        {
            // Every "VERSION" token in the branded text is replaced, and the match is
            // case-sensitive. If the text has no token, it comes back unchanged.
            get { return GetResourceString("DataCollectorServiceFullName").Replace("VERSION", Version); }
        }

        /// <summary>
        /// Gets the full name of the service that the installer will install.
        /// </summary>
        public string FullNameInstaller
        {
            get { return GetResourceString("DataCollectorInstallerFullName").Replace("VERSION", Version); }
        }

        /// <summary>
        /// Gets the simple name of the service
        /// </summary>
        public string ApplicationNameSimple
        {
            get { return GetResourceString("DataCollectorServiceNameSimple"); }
        }

        /// <summary>
        /// Registry key for storing the Current User application settings
        /// </summary>
        /// <returns>The registry key where any Current User application settings should be stored.</returns>
        public string GetCurrentUserApplicationRegistryKeyName()
        {
            // Invariant culture keeps the key name the same whatever the machine's locale. Both
            // parts come from the singleton's branding, so the key follows the active brand.
            return string.Format(CultureInfo.InvariantCulture, @"HKEY_CURRENT_USER\Software\{0}\{1}", OemResources.Instance.App.CompanyName, OemResources.Instance.DataCollector.ApplicationNameSimple);
        }
    }
}
