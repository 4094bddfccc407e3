using System;
using System.Collections.Generic;
using System.IO;

namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// Make a MSI Bootstrapper Package, this makes it possible to provide MSI packages without using VideoOS patch installer framework.
    /// </summary>
    public class MSIBootstrapperPackage : MSIPackage
    {
        /// <summary>
        /// Constructs a MSIBootstrapperPackage object.
        /// </summary>
        /// <param name="displayName">Nice name, mainly for display purposes.</param>
        /// <param name="description">Longer description of the Package, mainly for display purposes.</param>
        /// <param name="publisher">Vendor/publisher of the Package, mainly for display purposes.</param>
        /// <param name="identificationName">Identification name, for ex: VideoOS.RecordingServer.DatabaseInstaller, must be locale 'invariant'.</param>
        /// <param name="installRequiresReboot">Indicates if install of package requires a reboot.</param>
        /// <param name="uninstallRequiresReboot">Indicates if uninstall of package requires a reboot.</param>
        /// <param name="versionInfo">Version of the package.</param>
        /// <param name="productInfo">Version of the product contained in the package.</param>
        /// <param name="primaryFile">Primary file that starts the install/uninstall.</param>
        /// <param name="secondaryFiles">List of secondary files, that supports the install/uninstall and are part of the Package.</param>
        /// <param name="isInstallable">Indicator if the Package is Installable, this is so that e.g. Clients can be uploaded, but not directly Installable (must be installed using the product installer on each Client).</param>
        /// <param name="isUninstallable">Indicator if the Package is Uninstallable.</param>
        /// <param name="installParameters">List of available install parameters.</param>
        /// <param name="uninstallParameters">List of available uninstall parameters.</param>
        /// <param name="severity">Severity, describes if the package is critical or just something that has been updated.</param>
        /// <param name="languages">List of languages that the package is available in.</param>
        /// <param name="prerequisites">List of prerequisites for the Package.</param>
        /// <param name="preInstall">List of install steps that comes before the install process itself.</param>
        /// <param name="postInstall">List of install steps that comes after the install process itself.</param>
        /// <param name="preUninstall">List of uninstall steps that comes before the uninstall process itself.</param>
        /// <param name="postUninstall">List of uninstall steps that comes after the uninstall process itself.</param>
        /// <param name="status">Status of the Package.</param>
        /// <param name="locationIdentifier">A string that identifies the location of the Package at the client (Usually the location itself).</param>
        /// <param name="repositoryLocationIdentifier">A string that identifies the location of the Repository the Package resides on at the client (Usually the location itself).</param>
        /// <param name="installWatchedProcesses">List of processes that should be watched and killed during install if they are locking files in the way.</param>
        /// <param name="uninstallWatchedProcesses">List of processes that should be watched and killed during uninstall if they are locking files in the way.</param>
        public MSIBootstrapperPackage(string displayName, string description, string publisher, string identificationName,
                                        bool installRequiresReboot, bool uninstallRequiresReboot, VersionInfo versionInfo, ProductInfo productInfo,
                                        string primaryFile, List<string> secondaryFiles, bool isInstallable, bool isUninstallable,
                                        List<Parameter> installParameters, List<Parameter> uninstallParameters,
                                        PackageSeverity severity, List<string> languages, List<Prerequisite> prerequisites,
                                        List<InstallerAction> preInstall, List<InstallerAction> postInstall,
                                        List<InstallerAction> preUninstall, List<InstallerAction> postUninstall,
                                        PackageStatus status, string locationIdentifier, string repositoryLocationIdentifier,
                                        List<string> installWatchedProcesses, List<string> uninstallWatchedProcesses)
            : base(displayName,
                   description,
                   publisher,
                   identificationName,
                   installRequiresReboot,
                   uninstallRequiresReboot,
                   versionInfo,
                   productInfo,
                   primaryFile,
                   secondaryFiles,
                   isInstallable,
                   isUninstallable,
                   installParameters,
                   uninstallParameters,
                   severity,
                   languages,
                   prerequisites,
                   preInstall,
                   postInstall,
                   preUninstall,
                   postUninstall,
                   status,
                   locationIdentifier,
                   repositoryLocationIdentifier,
                   installWatchedProcesses,
                   uninstallWatchedProcesses)
        {
            _framework = PackageType.MSIBootstrapper;
            // MSI log placeholder becomes a full file path later, unlike the bootstrapper package,
            // which gets a folder.
            _installString = "\"" + Path.Combine(PACKAGELOCATION, _primaryFile) + "\" /quiet /log \"" + LOGFILENAME + "\"";
            _uninstallString = UNINSTALLCOMMAND + " /quiet /log \"" + LOGFILENAME + "\"";
        }

        /// <summary>
        /// Build the InstallString based on params.
        /// </summary>
        /// <param name="packageLocation">Package location on file system (on Ex: Target installer system).</param>
        /// <param name="logPath">Path where any log required the install.</param>
        /// <param name="logFileName">File name to log.</param>
        /// <returns>The resulting installation string.</returns>
        public override string InstallString(string packageLocation, string logPath, string logFileName)
        {
            string result = _installString;

            result = result.Replace(PACKAGELOCATION, packageLocation);
            result = result.Replace(LOGFILENAME, Path.Combine(logPath, logFileName));

            // /msicl is added whenever any parameters exist, even if all of them are omitted,
            // which then gives an empty quoted section.
            if (_installParameters.Count > 0)
            {
                // Add install parameters
                result += " /msicl \"";
                foreach (Parameter p in _installParameters)
                {
                    if (!p.OmitIfEmpty || (p.OmitIfEmpty && !string.IsNullOrEmpty(p.Value)))
                    {
                        string fileName = p.Value;

                        if (p is FileParameter)
                        {
                            fileName = Path.Combine(packageLocation, Path.GetFileName(p.Value));
                        }

                        //The Event Server install command line requires double escape chars, hence extra '\\' compared to other packages.
                        result += p.Name + "=\\\"" + fileName + "\\\" ";
                    }
                }
                // Closes the quote opened by /msicl.
                result += "\"";
            }

            return result;
        }
    }
}
