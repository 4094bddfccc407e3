using System;
using System.Collections.Generic;
using System.IO;

using VideoOS.SoftwareManager.Core.Arguments;
using VideoOS.SoftwareManager.Core.Arguments.Interfaces;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// Make a Package following the guidelines for the internal custom software installers (packages wrapped with the communication layer for Software Manager).
    /// </summary>
    public class CalbeviaInstallerFrameworkPackage : Package
    {
        /// <summary>
        /// Constant for the name of the file that is utilized by the installer framework to determine the optional install arguments.
        /// </summary>
        private const string INSTALL_ARGUMENTS_FILENAME = "Arguments.xml";

        /// <summary>
        /// Installer framework bootstrapper executable.
        /// </summary>
        private const string BOOTSTRAPPER_EXE_NAME = "VideoOS.Installer.Bootstrapper.exe";

        /// <summary>
        /// Constructs a CalbeviaInstallerFrameworkPackage object.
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
        public CalbeviaInstallerFrameworkPackage(string displayName, string description, string publisher, string identificationName,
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
            // PACKAGELOCATION and LOGFILENAME are placeholders that InstallString and
            // UninstallString replace later.
            _framework = PackageType.CalbeviaInstallerFramework;
            // The arguments file name here has to match the DynamicFile name that
            // CreateDynamicArgument produces.
            _installString = "\"" + Path.Combine(PACKAGELOCATION, _primaryFile) + "\" --quiet --msilog --arguments=\"" + Path.Combine(PACKAGELOCATION, INSTALL_ARGUMENTS_FILENAME) + "\" --logpath=\"" + LOGFILENAME + "\"";
            _uninstallString = "\"" + UNINSTALLCOMMAND + "\" --uninstall --quiet --msilog --arguments=\"" + Path.Combine(PACKAGELOCATION, INSTALL_ARGUMENTS_FILENAME) + "\" --logpath=\"" + LOGFILENAME + "\"";
        }

        /// <summary>
        /// Build the InstallString based on params
        /// </summary>
        /// <param name="packageLocation">Package location on file system (on Ex: Target installer system).</param>
        /// <param name="logPath">Path where any log required the install.</param>
        /// <param name="logFileName">File name to use when logging.</param>
        /// <returns>The resulting installation string.</returns>
        public override string InstallString(string packageLocation, string logPath, string logFileName)
        {
            // Here the log placeholder becomes logPath alone, with logFileName left out, so the
            // bootstrapper is given a folder for --logpath.
            return _installString.Replace(PACKAGELOCATION, packageLocation).Replace(LOGFILENAME, logPath);
        }

        /// <summary>
        /// Build the UninstallString based on params
        /// </summary>
        /// <param name="packageLocation">Package location on file system (on Ex: Target installer system).</param>
        /// <param name="registryString">The command fetched from the Registry at the device.</param>
        /// <param name="logPath">Path where any log required the uninstall.</param>
        /// <param name="logFileName">File name to use when logging.</param>
        /// <returns>The resulting uninstall string.</returns>
        public override string UninstallString(string packageLocation, string registryString, string logPath, string logFileName)
        {
            string uninstallString = _uninstallString;

            //Remove the uninstall switch from registry string, since we are always adding it.
            //If registryString contains VideoOS.Installer.Bootstrapper.exe remove " --uninstall" otherwise not.
            //Ex: 75e471e6-e751-409b-aaee-a53fc1db7523 "C:\Windows\VmsInstallerCache\45f3f975-2dcd-4b4f-b7d0-ae80f174d392\VideoOS.Installer.Bootstrapper.exe" --uninstall
            int bootstrapperIndex = registryString.ToUpperInvariant().IndexOf(BOOTSTRAPPER_EXE_NAME.ToUpperInvariant());
            if (bootstrapperIndex >= 0)
            {
                // Removes the " --uninstall" switch found after the exe name, because the template
                // already adds that switch.
                int switchIndex = registryString.IndexOf(" --uninstall", bootstrapperIndex + BOOTSTRAPPER_EXE_NAME.Length, StringComparison.OrdinalIgnoreCase);
                if (switchIndex >= 0)
                {
                    registryString = registryString.Remove(switchIndex, " --uninstall".Length);
                }
                // The template puts its own quotes around the command, so quotes around the exe
                // path are taken off.
                registryString = registryString.Trim().Trim('"');
            }

            // The registry command is substituted first, so the placeholders still left over are
            // filled in afterwards.
            return uninstallString.Replace(UNINSTALLCOMMAND, registryString).Replace(PACKAGELOCATION, packageLocation).Replace(LOGFILENAME, logPath);
        }

        /// <summary>
        /// Build the required DynamicFiles for install, this can be an empty list of Dynamic Files if none are needed.
        /// </summary>
        /// <param name="packageLocation">Location where the package resides at the target device.</param>
        /// <returns>Array of DynamicFile, which is the content and name of the dynamic files that is needed for the installation.</returns>
        public override DynamicFile[] InstallDynamicFiles(string packageLocation)
        {
            List<DynamicFile> dynamicFiles = new List<DynamicFile>();

            // CreateDynamicArgument always returns a file, so Arguments.xml is always included,
            // even when it has no arguments.
            DynamicFile dynamicFileToAdd = CreateDynamicArgument(_installParameters, packageLocation);
            if (dynamicFileToAdd != null)
            {
                dynamicFiles.Add(dynamicFileToAdd);
            }

            // Get the files provided by Software manager via the FileParameter
            // Note; most limitations for this option are due to the disposable nature of
            // the InstallAnswerFile.xml, Note; it is automatically deleted after parsing.
            // For FileParameters stored in the InstallAnswerFile.xml (where the file is privided by Software Manager)
            // it will need to be moved to a safe location when InstallAnswerFile is parsed.
            foreach (Parameter par in this._installParameters)
            {
                FileParameter filePar = par as FileParameter;
                if (filePar != null)
                {
                    // Same as "not OmitIfEmpty, or the value is set"; a value left empty without
                    // OmitIfEmpty still tries to open a file and throws.
                    if (!filePar.OmitIfEmpty || (filePar.OmitIfEmpty && !string.IsNullOrEmpty(filePar.Value)))
                    {
                        // If user has selected a valid FileParameter then add file to DynamicFile
                        dynamicFileToAdd = new DynamicFile();
                        // Only the file name is kept, so two chosen files with the same name in
                        // different folders end up as the same target name.
                        dynamicFileToAdd.Name = Path.GetFileName(filePar.Value);

                        byte[] fileData;
                        using (FileStream fileStream = new FileStream(filePar.Value, FileMode.Open, FileAccess.Read))
                        {
                            // The length is cast to int, so the file has to be under 2 GB; the
                            // read loop handles Read returning fewer bytes than asked for.
                            int fileLength = (int)fileStream.Length;
                            fileData = new byte[fileLength];
                            int bytesRead;
                            int offset = 0;
                            while ((bytesRead = fileStream.Read(fileData, offset, fileLength - offset)) > 0)
                            {
                                offset += bytesRead;
                            }
                        }
                        dynamicFileToAdd.Data = fileData;

                        dynamicFiles.Add(dynamicFileToAdd);
                    }
                }
            }

            return dynamicFiles.ToArray();
        }

        /// <summary>
        /// Build the required DynamicFiles for uninstall, this can be an empty list of DynamicFiles if none are needed.
        /// </summary>
        /// <param name="packageLocation">Location where the package resides at the target device.</param>
        /// <returns>Array of DynamicFile, which is the content and name of the dynamic files that is needed for the installation.</returns>
        public override DynamicFile[] UninstallDynamicFiles(string packageLocation)
        {
            List<DynamicFile> dynamicFiles = new List<DynamicFile>();

            // As with install, the uninstall arguments use the same Arguments.xml file name.
            DynamicFile dynamicFileToAdd = CreateDynamicArgument(_uninstallParameters, packageLocation);
            if (dynamicFileToAdd != null)
            {
                dynamicFiles.Add(dynamicFileToAdd);
            }

            // Get the files provided by Software manager via the FileParameter
            // Note; most limitations for this option are due to the disposable nature of
            // the UninstallAnswerFile.xml, Note; it is automatically deleted after parsing.
            // For FileParameters stored in the UninstallAnswerFile.xml (where the file is privided by Software Manager)
            // it will need to be moved to a safe location when UninstallAnswerFile is parsed.
            foreach (Parameter par in this._uninstallParameters)
            {
                FileParameter filePar = par as FileParameter;
                if (filePar != null)
                {
                    // Same rule as for install: files are collected for FileParameters that are
                    // not omitted.
                    if (!filePar.OmitIfEmpty || (filePar.OmitIfEmpty && !string.IsNullOrEmpty(filePar.Value)))
                    {
                        // If user has selected a valid FileParameter then add file to DynamicFile
                        dynamicFileToAdd = new DynamicFile();
                        dynamicFileToAdd.Name = Path.GetFileName(filePar.Value);

                        byte[] fileData;
                        using (FileStream fileStream = new FileStream(filePar.Value, FileMode.Open, FileAccess.Read))
                        {
                            int fileLength = (int)fileStream.Length;
                            fileData = new byte[fileLength];
                            int bytesRead;
                            int offset = 0;
                            while ((bytesRead = fileStream.Read(fileData, offset, fileLength - offset)) > 0)
                            {
                                offset += bytesRead;
                            }
                        }
                        dynamicFileToAdd.Data = fileData;

                        dynamicFiles.Add(dynamicFileToAdd);
                    }
                }
            }

            return dynamicFiles.ToArray();
        }

        /// <summary>
        /// Create a DynamicFile containing XML (with argument values)
        /// </summary>
        /// <param name="parameters">Parameters retrive the argument values from.</param>
        /// <param name="packageLocation">Location where the package resides at the target device.</param>
        /// <returns>DynamicFile with name and XML content</returns>
        private DynamicFile CreateDynamicArgument(List<Parameter> parameters, string packageLocation)
        {
            // Arguments are keyed by parameter name, so a repeated name keeps only the last value.
            ArgumentCollection arguments = new ArgumentCollection(Arguments.Interfaces.LicenseType.Trial);

            foreach (Parameter parameter in parameters)
            {
                if (!parameter.OmitIfEmpty || (parameter.OmitIfEmpty && !string.IsNullOrEmpty(parameter.Value)))
                {
                    string fileName = parameter.Value;
                    
                    if (parameter is FileParameter)
                    {
                        // A file parameter points to where the uploaded copy lands, which is
                        // packageLocation plus the bare file name.
                        fileName = Path.Combine(packageLocation, Path.GetFileName(parameter.Value));
                    }

                    arguments[parameter.Name] = new Argument(parameter.Name, fileName, null);
                }
            }

            // Packages at version 13.4 or later get the Version2 XML format; older ones get
            // Version1.
            ArgumentsXmlVersion xmlVersion = (_versionInfo >= new VersionInfo(13, 4, string.Empty, 0)) ? ArgumentsXmlVersion.V2 : ArgumentsXmlVersion.V1;

            DynamicFile xmlFile = new DynamicFile();            
            using (MemoryStream xmlContent = new MemoryStream())
            {
                ArgumentsInterpreter.CreateXmlStreamFromArguments(arguments, xmlVersion, xmlContent);

                xmlFile.Name = INSTALL_ARGUMENTS_FILENAME;
                xmlFile.Data = xmlContent.ToArray();
            }
            return xmlFile;
        }
    }
}
