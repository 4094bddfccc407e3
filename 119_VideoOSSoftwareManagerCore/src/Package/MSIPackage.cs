using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.ServiceProcess;

namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// This type of package is a concrete implementation of Package for the standard Microsoft Windows Installer (MSI)
    /// </summary>
    public class MSIPackage : Package
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="displayName">display name of the product this package is for</param>
        /// <param name="description">description of the product this package is for</param>
        /// <param name="publisher">organization who provided the software</param>
        /// <param name="identificationName">name of the identification file or folder used to identify an install for this product currently in the Registry</param>
        /// <param name="installRequiresReboot">flag to determine if a reboot is required after installation</param>
        /// <param name="uninstallRequiresReboot">flag to determine if a reboot is required after uninstallation</param>
        /// <param name="versionInfo">version information for this product package</param>
        /// <param name="productInfo">productInfo object that has details about the product this package is container</param>
        /// <param name="primaryFile">filename that includes the relative URL path from the package editor base folder</param>
        /// <param name="secondaryFiles">List of files to include within the package at export for the install that have relative URL paths from the package editor base folder</param>
        /// <param name="isInstallable">flag determining if this product can be installed</param>
        /// <param name="isUninstallable">flag determining if this product can be uninstalled</param>
        /// <param name="installParameters">list of parameters needed for installation</param>
        /// <param name="uninstallParameters">list of parameters needed for uninstallation</param>
        /// <param name="severity">level of importance of this product</param>
        /// <param name="languages">list of languages that this package is cotnained</param>
        /// <param name="prerequisites">list of pre-requisites that need to be installed before this package can be installed</param>
        /// <param name="preInstall">list of InstallerAction objects that should be executed prior to the installation of this product</param>
        /// <param name="postInstall">list of InstallerAction objects that should be executed after to the installation of this product</param>
        /// <param name="preUninstall">list of InstallerAction objects that should be executed prior to the uninstallation of this product</param>
        /// <param name="postUninstall">list of InstallerAction objects that should be executed after to the uninstallation of this product</param>
        /// <param name="status">in the current version, not yet utilized, would contain the status of this package</param>
        /// <param name="locationIdentifier">package identifier</param>
        /// <param name="repositoryLocationIdentifier">identification string of the repository this package is located within</param>
        /// <param name="installWatchedProcesses">List of possible process names which, if running while this installer is running, 
        /// force the Software Manager to continue to wait for this installer to finish until a certain number of hours have 
        /// passed without either the process changing or one of the watched process list running</param> 
        /// <param name="uninstallWatchedProcesses">List of possible process names which, if running while this uninstaller is running, 
        /// force the Software Manager to continue to wait for this uninstaller to finish until a certain number of hours have 
        /// passed without either the process changing or one of the watched process list running</param>
        public MSIPackage(string displayName, string description, string publisher, string identificationName, bool installRequiresReboot, bool uninstallRequiresReboot,
            VersionInfo versionInfo, ProductInfo productInfo, string primaryFile, List<string> secondaryFiles, bool isInstallable, bool isUninstallable,
            List<Parameter> installParameters, List<Parameter> uninstallParameters, PackageSeverity severity, List<string> languages,
            List<Prerequisite> prerequisites, List<InstallerAction> preInstall, List<InstallerAction> postInstall, List<InstallerAction> preUninstall,
            List<InstallerAction> postUninstall, PackageStatus status, string locationIdentifier, string repositoryLocationIdentifier,
            List<string> installWatchedProcesses, List<string> uninstallWatchedProcesses) :
            base(displayName, description, publisher, identificationName, installRequiresReboot, uninstallRequiresReboot, versionInfo, productInfo,
                primaryFile, secondaryFiles, isInstallable, isUninstallable, installParameters, uninstallParameters, severity, languages, prerequisites,
                preInstall, postInstall, preUninstall, postUninstall, status, locationIdentifier, repositoryLocationIdentifier, installWatchedProcesses,
                uninstallWatchedProcesses)
        {
            // The template keeps the PACKAGELOCATION and LOGFILENAME keywords; InstallString
            // replaces them when it runs. Path.Combine with the keyword yields
            // "[PACKAGELOCATION]\setup.msi" for a primary file of "setup.msi".
            _framework = PackageType.MSI;
            // Install string used with MeltaLio VMS
            _installString = "MSIEXEC /package \"" + System.IO.Path.Combine(PACKAGELOCATION, _primaryFile) + "\" /quiet /passive /norestart /log \"" + LOGFILENAME + "\" REBOOT=ReallySuppress";
            // Uninstall string used by MeltaLio VMS
            _uninstallString = UNINSTALLCOMMAND + " /quiet /passive /norestart /log \"" + LOGFILENAME + "\"";

            
        }

        /// <summary>
        /// Method to retrieve install string
        /// </summary>
        /// <param name="packageLocation">location to the package</param>
        /// <param name="logPath">log path and file name</param>
        /// <returns>install string needed to execute an MSI install</returns>
        public override string InstallString(string packageLocation, string logPath, string logFileName)
        {
            // Replacements run on a local copy, so the stored template stays reusable for later
            // calls with other locations.
            string installStr = _installString;
            installStr = installStr.Replace(PACKAGELOCATION, packageLocation);
            // With logPath "C:\Logs" and logFileName "a.log", the log placeholder becomes
            // "C:\Logs\a.log".
            installStr = installStr.Replace(LOGFILENAME, System.IO.Path.Combine(logPath, logFileName));

            foreach (Parameter p in _installParameters)
            {
                // A parameter is left out only when it is marked OmitIfEmpty and has an empty
                // value; otherwise it is added, even when empty, as NAME="".
                if (!p.OmitIfEmpty || (p.OmitIfEmpty && !string.IsNullOrEmpty(p.Value)))
                {
                    string pValue = p.Value;
                    if (p is FileParameter)
                    {
                        // File parameters point to the file's name under packageLocation, not the
                        // original path, because InstallDynamicFiles ships the file flat into the
                        // package. For example, "D:\src\cfg.xml" becomes
                        // "<packageLocation>\cfg.xml".
                        pValue = System.IO.Path.Combine(packageLocation, System.IO.Path.GetFileName(p.Value));
                    }
                    // Each parameter is added as a property after the fixed switches, e.g. '
                    // INSTALLDIR="C:\App"'. A value that has a double quote in it is not escaped.
                    installStr += " " + p.Name + "=\"" + pValue + "\"";
                }
            }

            return installStr;
        }

        /// <summary>
        /// Method to retrieve uninstallation string
        /// </summary>
        /// <param name="packageLocation">location to the package</param>
        /// <param name="registryString">registry string that invokes the uninstall command</param>
        /// <param name="logPath">log path and file name</param>
        /// <returns>uninstall string net to execute an MSI uninstall.</returns>
        public override string UninstallString(string packageLocation, string registryString, string logPath, string logFileName)
        {
            string unInstallStr = _uninstallString;
            // ensure the /X is used instead of the /I so that uninstallation is executed.
            registryString = registryString.Replace("/I", "/X");
            registryString = registryString.Replace("/i", "/X");
            // The registry command takes the place of UNINSTALLCOMMAND, so the fixed quiet and log
            // switches follow it.
            unInstallStr = unInstallStr.Replace(UNINSTALLCOMMAND, registryString);
            unInstallStr = unInstallStr.Replace(LOGFILENAME, System.IO.Path.Combine(logPath, logFileName));

            foreach (Parameter p in _uninstallParameters)
            {
                if (!p.OmitIfEmpty || (p.OmitIfEmpty && !string.IsNullOrEmpty(p.Value)))
                {
                    // Unlike install, file parameters get no path rewriting here; the raw value is
                    // used.
                    unInstallStr += " " + p.Name + "=\"" + p.Value + "\"";
                }

            }

            return unInstallStr;
        }

    }
}
