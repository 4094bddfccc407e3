using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// A specific type of package (InnoSetupPackage, MSIPackage, etc.) are specific implementations of the Package abstract class.  This implementation is for the InstallShield Package.
    /// </summary>
    public class InstallShieldPackage : Package
    {
        // Static member for the install answer file name used when an InstallShield package is created via the package editor, so we're able to use a standard filename when 
        // we create the package content for the flat-files.
        public const string INSTALLANSWERFILENAME = "InstallAnswerFile.txt";

        // Static member for the uninstall answer file name used when an InstallShield package is created via the package editor, so we're able to use a standard filename when 
        // we create the package content for the flat-files.
        public const string UNINSTALLANSWERFILENAME = "UninstallAnswerFile.txt";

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
        /// <param name="installAnswerFileData">the data of the installshield answer file...not the package name, but the data in the answer file</param>
        /// <param name="uninstallAnswerFileData">the data of the installshield uninstall answer file...not the package name, but the data in the answer file</param>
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
        public InstallShieldPackage(string displayName, string description, string publisher, string identificationName, bool installRequiresReboot, bool uninstallRequiresReboot,
            VersionInfo versionInfo, ProductInfo productInfo, string primaryFile, List<string> secondaryFiles, bool isInstallable, bool isUninstallable, string installAnswerFileData,
            string uninstallAnswerFileData, List<Parameter> installParameters, List<Parameter> uninstallParameters, PackageSeverity severity, List<string> languages,
            List<Prerequisite> prerequisites, List<InstallerAction> preInstall, List<InstallerAction> postInstall, List<InstallerAction> preUninstall, 
            List<InstallerAction> postUninstall, PackageStatus status, string locationIdentifier, string repositoryLocationIdentifier,
            List<string> installWatchedProcesses, List<string> uninstallWatchedProcesses) : 
            base(displayName, description, publisher, identificationName, installRequiresReboot, uninstallRequiresReboot, versionInfo, productInfo,
                primaryFile, secondaryFiles, isInstallable, isUninstallable, installParameters, uninstallParameters, severity, languages, prerequisites,
                preInstall, postInstall, preUninstall, postUninstall, status, locationIdentifier, repositoryLocationIdentifier, installWatchedProcesses,
                uninstallWatchedProcesses)
        {
            // Equals on a null answer string throws, so callers must pass string.Empty, not null,
            // when there is no answer file.
            if (!installAnswerFileData.Equals(string.Empty))
            {
                DynamicFile file = new DynamicFile();
                file.Name = INSTALLANSWERFILENAME;
                System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                // The answer file data is held as UTF-8 bytes under a fixed name, so the /F1 paths
                // below can refer to it by that name in the package folder.
                file.Data = encoding.GetBytes(installAnswerFileData);
                _installDynamicFiles.Add(file);
            }

            if (!uninstallAnswerFileData.Equals(string.Empty))
            {
                DynamicFile file = new DynamicFile();
                file.Name = UNINSTALLANSWERFILENAME;
                System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                file.Data = encoding.GetBytes(uninstallAnswerFileData);
                _uninstallDynamicFiles.Add(file);
            }

            // This package type is tagged InnoSetup, not a separate InstallShield value, so code
            // that branches on Framework treats it as InnoSetup.
            _framework = PackageType.InnoSetup;
            // Install string used regardless of whether MeltaLio VMS is installed or not
            _installString = "\"" + System.IO.Path.Combine(PACKAGELOCATION, _primaryFile) + "\" /s /SMS /verbose /F2\"" + LOGFILENAME + 
                "\" /F1\"" + System.IO.Path.Combine(PACKAGELOCATION, INSTALLANSWERFILENAME) + "\"";
            // Uninstall string used regardless of whether MeltaLio VMS is installed or not
            _uninstallString = UNINSTALLCOMMAND + " /x /s /SMS /verbose /F2\"" + LOGFILENAME + "\" /F1\"" + System.IO.Path.Combine(PACKAGELOCATION, UNINSTALLANSWERFILENAME) + 
                "\" /V\"MSIRESTARTMANAGERCONTROL=Disable\"";
        }

        /// <summary>
        /// Method to retrieve install command string
        /// </summary>
        /// <param name="packageLocation">location to the package</param>
        /// <param name="logPath">location of the log file</param>
        /// <param name="logFileName">name of the log file</param>
        /// <returns>install command string</returns>
        public override string InstallString(string packageLocation, string logPath, string logFileName)
        {
            // The chained Replace calls replace every copy of each keyword, so a keyword used in
            // both the executable path and the answer file path is filled in both places.
            return _installString.Replace(PACKAGELOCATION, packageLocation).Replace(LOGFILENAME, System.IO.Path.Combine(logPath, logFileName));
        }

        /// <summary>
        /// Method to retrieve uninstall command string
        /// </summary>
        /// <param name="packageLocation">location of the package</param>
        /// <param name="registryString">string used in the registry to invoke the uninstall (UninstallString in registry typically)</param>
        /// <param name="logPath">location of the log file</param>
        /// <param name="logFileName">name of the log file</param>
        /// <returns>uninstall command string</returns>
        public override string UninstallString(string packageLocation, string registryString, string logPath, string logFileName)
        {
            // UNINSTALLCOMMAND is replaced after PACKAGELOCATION, so any placeholder text inside
            // registryString stays as it is.
            return _uninstallString.Replace(PACKAGELOCATION, packageLocation).Replace(UNINSTALLCOMMAND, registryString).Replace(LOGFILENAME, System.IO.Path.Combine(logPath, logFileName));
        }

        /// <summary>
        /// Method to retrieve install command DynamicFile list
        /// </summary>
        /// <param name="packageLocation">location of the package</param>
        /// <returns>DynamicFile array containing the install dynamic file data</returns>
        public override DynamicFile[] InstallDynamicFiles(string packageLocation)
        {
            // Let's begin by copying the raw content, then update the raw content with the parameter values
            List<DynamicFile> dynamicFileList = new List<DynamicFile>();
            DynamicFile df;
            foreach (DynamicFile rawFile in _installDynamicFiles)
            {
                df = new DynamicFile();
                df.Name = rawFile.Name;
                // now we need to walk the original and update the parameters.
                using (System.IO.StringReader origFile = new System.IO.StringReader(System.Text.Encoding.UTF8.GetString(rawFile.Data)))
                {
                    using (System.IO.StringWriter updatedFile = new System.IO.StringWriter())
                    {
                        string line = origFile.ReadLine();
                        while (line != null)
                        {
                            // The break means only the first parameter found on a line is
                            // replaced; a second {Name} on the same line keeps its placeholder.
                            foreach (Parameter p in _installParameters)
                            {
                                if (line.Contains("{" + p.Name + "}"))
                                {
                                    // Rather than modify the input strings, we're just going to change empty values to NULL values
                                    if (p.OmitIfEmpty && string.IsNullOrEmpty(p.Value))
                                    {
                                        line = line.Replace("{" + p.Name + "}", "NULL");
                                        break;
                                    }
                                    else
                                    {
                                        // Other parameters write their value as it is, so an empty
                                        // value without OmitIfEmpty leaves an empty field. A null
                                        // value here is passed to Replace, which then removes the
                                        // placeholder.
                                        line = line.Replace("{" + p.Name + "}", p.Value);
                                        break;
                                    }
                                    
                                }
                            }
                            updatedFile.WriteLine(line);
                            line = origFile.ReadLine();
                        }
                        updatedFile.Flush();
                        System.Text.UTF8Encoding utf8Encoding = new System.Text.UTF8Encoding();
                        // The output is encoded with a UTF8Encoding that writes no byte order
                        // mark, so GetBytes adds none.
                        df.Data = utf8Encoding.GetBytes(updatedFile.GetStringBuilder().ToString());

                    }
                }
                dynamicFileList.Add(df);
            }
            return dynamicFileList.ToArray();
        }

        /// <summary>
        /// Method to retrieve uninstall command DynamicFile list
        /// </summary>
        /// <param name="packageLocation">location of the package</param>
        /// <returns>DynamicFile array containing the uninstall dynamic file data</returns>
        public override DynamicFile[] UninstallDynamicFiles(string packageLocation)
        {
            // Let's begin by copying the raw content, then update the raw content with the parameter values
            List<DynamicFile> dynamicFileList = new List<DynamicFile>();
            DynamicFile df;
            foreach (DynamicFile rawFile in _uninstallDynamicFiles)
            {
                df = new DynamicFile();
                df.Name = rawFile.Name;
                // now we need to walk the original and update the parameters.
                using (System.IO.StringReader origFile = new System.IO.StringReader(System.Text.Encoding.UTF8.GetString(rawFile.Data)))
                {
                    using (System.IO.StringWriter updatedFile = new System.IO.StringWriter())
                    {
                        string line = origFile.ReadLine();
                        while (line != null)
                        {
                            // As on install, only the first parameter found on a line is replaced,
                            // and an empty OmitIfEmpty value becomes NULL.
                            foreach (Parameter p in _uninstallParameters)
                            {
                                if (line.Contains("{" + p.Name + "}"))
                                {
                                    // Rather than modify the input strings, we're just going to change empty values to NULL values
                                    if (p.OmitIfEmpty && string.IsNullOrEmpty(p.Value))
                                    {
                                        line = line.Replace("{" + p.Name + "}", "NULL");
                                        break;
                                    }
                                    else
                                    {
                                        line = line.Replace("{" + p.Name + "}", p.Value);
                                        break;
                                    }
                                }
                            }
                            updatedFile.WriteLine(line);
                            line = origFile.ReadLine();
                        }
                        updatedFile.Flush();
                        System.Text.UTF8Encoding utf8Encoding = new System.Text.UTF8Encoding();
                        df.Data = utf8Encoding.GetBytes(updatedFile.GetStringBuilder().ToString());

                    }
                }
                dynamicFileList.Add(df);
            }
            return dynamicFileList.ToArray();
        }
    }
}
