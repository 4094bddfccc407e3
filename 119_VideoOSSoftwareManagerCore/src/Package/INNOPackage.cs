using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// This is an INNO Package, which make it possible to provide INNO packages where Software Manager corresponds to the INNO answer options.
    /// </summary>
    public class INNOPackage : Package
    {
        /// <summary>
        /// The /LOADINF path in the install string points to this name, so the two must stay the
        /// same.
        /// </summary>
        public const string INSTALLANSWERFILENAME = "InstallAnswerFile.txt";
        public const string UNINSTALLANSWERFILENAME = "UninstallAnswerFile.txt";

        /// <summary>
        /// Constructs an INNOPackage object.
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
        /// <param name="installAnswerFileData">Unique text for this Package, which correspond to the answer file for install.</param>
        /// <param name="uninstallAnswerFileData">Unique text for this Package, which correspond to the answer file for uninstall.</param>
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
        public INNOPackage(string displayName, string description, string publisher, string identificationName,
                            bool installRequiresReboot, bool uninstallRequiresReboot, VersionInfo versionInfo, ProductInfo productInfo,
                            string primaryFile, List<string> secondaryFiles, bool isInstallable, bool isUninstallable,
                            string installAnswerFileData, string uninstallAnswerFileData,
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
            // Create DynamicFile for the the InstallAnswerFile.txt (ex. identity.txt) content generated above.
            // Note the naming of the file is determined by the "Dynamic File". i.e we have to know the name and content of the file in order to set the "Dynamic File"
            if (!installAnswerFileData.Equals(string.Empty))
            {
                DynamicFile dynamicFile = new DynamicFile();
                dynamicFile.Name = INSTALLANSWERFILENAME;
                // Encoded as UTF-8 without a byte order mark, because the default UTF8Encoding
                // constructor writes none.
                UTF8Encoding encoding = new UTF8Encoding();
                dynamicFile.Data = encoding.GetBytes(installAnswerFileData);
                this._installDynamicFiles.Add(dynamicFile);
            }

            // Create DynamicFile for the the UninstallAnswerFile.txt (ex. identity.txt) content generated above.
            // Note the naming of the file is determined by the "Dynamic File". i.e we have to know the name and content of the file in order to set the "Dynamic File"
            if (!uninstallAnswerFileData.Equals(string.Empty))
            {
                DynamicFile dynamicFile = new DynamicFile();
                dynamicFile.Name = UNINSTALLANSWERFILENAME;
                UTF8Encoding encoding = new UTF8Encoding();
                dynamicFile.Data = encoding.GetBytes(uninstallAnswerFileData);
                this._uninstallDynamicFiles.Add(dynamicFile);
            }

            _framework = PackageType.InnoSetup;
            // /RESTARTEXITCODE=3010 makes the installer exit with 3010 when a reboot is needed
            // instead of restarting the host.
            _installString = "\"" + Path.Combine(PACKAGELOCATION, _primaryFile) + "\" /SP- /VERYSILENT /NORESTART /RESTARTEXITCODE=3010 /NOCANCEL /SUPPRESSMSGBOXES /LOG=\"" + LOGFILENAME + "\" /LOADINF=\"" + Path.Combine(PACKAGELOCATION, INSTALLANSWERFILENAME) + "\"";
            // No /LOADINF is added for uninstall, even when an uninstall answer file exists.
            _uninstallString = UNINSTALLCOMMAND + " /VERYSILENT /SUPPRESSMSGBOXES /NORESTART /LOG=\"" + LOGFILENAME + "\" ";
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
            // The log placeholder becomes a full file path.
            return _installString.Replace(PACKAGELOCATION, packageLocation).Replace(LOGFILENAME, Path.Combine(logPath, logFileName));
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
            return _uninstallString.Replace(UNINSTALLCOMMAND, registryString).Replace(LOGFILENAME, Path.Combine(logPath, logFileName));
        }

        /// <summary>
        /// Build the required DynamicFiles for install, this can be an empty list of Dynamic Files if none are needed.
        /// </summary>
        /// <param name="packageLocation">Location where the package resides at the target device.</param>
        /// <returns>Array of DynamicFile, which is the content and name of the dynamic files that is needed for the installation.</returns>
        public override DynamicFile[] InstallDynamicFiles(string packageLocation)
        {
            // Create a list of the "Dynamic Files" and return this collection (is applicable) which contains the answer file(s) for install.
            // At the time of writing this comment only one answer file is availible for install (ie. INSTALLANSWERFILENAME)
            List<DynamicFile> dynamicFiles = new List<DynamicFile>();

            DynamicFile dynamicFileToAdd;
            // The stored templates are copied, never changed, so each call substitutes into a
            // fresh copy with the current values.
            foreach (DynamicFile dynamicFile in _installDynamicFiles)
            {
                dynamicFileToAdd = new DynamicFile();
                dynamicFileToAdd.Name = dynamicFile.Name;

                using (StringReader sr = new StringReader(System.Text.Encoding.UTF8.GetString(dynamicFile.Data)))
                {
                    using (StringWriter sw = new StringWriter())
                    {
                        string line = sr.ReadLine();
                        while (line != null)
                        {
                            bool writeLine = true;

                            foreach (Parameter par in _installParameters)
                            {
                                // Only the first matching parameter per line is replaced, because
                                // of the break, so a line with two placeholders keeps the second
                                // one.
                                if (line.Contains("{" + par.Name + "}"))
                                {
                                    line = line.Replace("{" + par.Name + "}", par.Value);

                                    // A line whose placeholder resolves to an empty value is
                                    // dropped from the file entirely when OmitIfEmpty is set.
                                    if (par.OmitIfEmpty && string.IsNullOrEmpty(par.Value))
                                        writeLine = false;

                                    break;
                                }
                            }

                            if (writeLine)
                                sw.WriteLine(line);

                            line = sr.ReadLine();
                        }

                        sw.Flush();

                        UTF8Encoding encoding = new UTF8Encoding();
                        dynamicFileToAdd.Data = encoding.GetBytes(sw.GetStringBuilder().ToString());
                    }
                }

                dynamicFiles.Add(dynamicFileToAdd);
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
            // Create a list of the "Dynamic Files" and return this collection (is applicable) which contains the answer file(s) for uninstall.
            // At the time of writing this comment only one answer file is availible for uninstall (ie. UNINSTALLANSWERFILENAME)
            List<DynamicFile> dynamicFiles = new List<DynamicFile>();

            DynamicFile dynamicFileToAdd;
            foreach (DynamicFile dynamicFile in _uninstallDynamicFiles)
            {
                dynamicFileToAdd = new DynamicFile();
                dynamicFileToAdd.Name = dynamicFile.Name;

                using (StringReader sr = new StringReader(System.Text.Encoding.UTF8.GetString(dynamicFile.Data)))
                {
                    using (StringWriter sw = new StringWriter())
                    {
                        string line = sr.ReadLine();
                        while (line != null)
                        {
                            bool writeLine = true;

                            foreach (Parameter par in _uninstallParameters)
                            {
                                // The same one-placeholder-per-line rule applies to the uninstall
                                // template.
                                if (line.Contains("{" + par.Name + "}"))
                                {
                                    line = line.Replace("{" + par.Name + "}", par.Value);

                                    // Empty values set to be omitted drop the whole line.
                                    if (par.OmitIfEmpty && string.IsNullOrEmpty(par.Value))
                                        writeLine = false;

                                    break;
                                }
                            }

                            if (writeLine)
                                sw.WriteLine(line);

                            line = sr.ReadLine();
                        }

                        sw.Flush();

                        UTF8Encoding encoding = new UTF8Encoding();
                        dynamicFileToAdd.Data = encoding.GetBytes(sw.GetStringBuilder().ToString());
                    }
                }

                dynamicFiles.Add(dynamicFileToAdd);
            }

            return dynamicFiles.ToArray();
        }
    }
}
