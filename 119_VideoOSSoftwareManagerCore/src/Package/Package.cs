using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.ServiceProcess;

namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// Abstract super class - Package is the type of object stored within the Repository.  There may be one Package object for a given product, but 
    /// a product could include multiple languages.
    /// </summary>
    public abstract class Package
    {
        // Constant variable to identify the keyword used to identify the log file specified by the SoftwareManager in the List of install and uninstall parameters
        public const string LOGFILENAME = "[LOGFILENAME]";
        // Constant variable to identify the keyword used to identify the path to the package folder specified by the SoftwareManager in the List of install and uninstall parameters
        public const string PACKAGELOCATION = "[PACKAGELOCATION]";
        // Constant variable to identify the keyword used to identify the full path to the uninstaller used by the SoftwareManager in the List of install and uninstall parameters
        public const string UNINSTALLCOMMAND = "[UNINSTALLCOMMAND]";

        //protected member variables can be seen and used by classes who inherit this abstract class
        protected ProductInfo _productInfo;
        protected VersionInfo _versionInfo;
        protected bool _installRequiresReboot;
        protected bool _uninstallRequiresReboot;
        protected PackageSeverity _severity;
        protected PackageType _framework;
        protected PackageStatus _status;
        protected string _locationIdentifier;
        protected string _repositoryLocationIdentifier;
        protected string _publisher = "";
        // String list used to identify the relative URL to files in the package used during the install.
        // Also used to bundle the files when the generic installation package is created.
        protected List<string> _secondaryFiles = new List<string>();
        protected List<string> _languages = new List<string>();
        protected string _displayName = "";
        protected string _description = "";
        protected string _identificationName = "";
        // String to identify the relative URL within the package to the primary install or uninstall file
        protected string _primaryFile = "";
        /// <summary>
        /// Runtime data used to execute the install/uninstall commands.  Generally pulled from the environment xml and stored in the 
        /// package.xml
        /// </summary>
        // Package Level Install String
        protected string _installString;
        // Package Level Uninstall String
        protected string _uninstallString;
        // Flag to identify if the package is installable
        protected bool _isInstallable = true;
        // Flag to identify if the package is uninstallable
        protected bool _isUninstallable = true;
        // "Flat-file" dynamic files added for file parameters for install
        protected List<DynamicFile> _installDynamicFiles = new List<DynamicFile>();
        // "Flat-file" dynamic files added for file parameters for uninstall
        protected List<DynamicFile> _uninstallDynamicFiles = new List<DynamicFile>();
        // List of install parameters
        protected List<Parameter> _installParameters = new List<Parameter>();
        // List of uninstall parameters
        protected List<Parameter> _uninstallParameters = new List<Parameter>();
        // List of prerequisites required
        protected List<Prerequisite> _prerequisites = new List<Prerequisite>();

        // List of install/uninstall actions
        protected List<InstallerAction> _preInstall = new List<InstallerAction>();
        protected List<InstallerAction> _postInstall = new List<InstallerAction>();
        protected List<InstallerAction> _preUninstall = new List<InstallerAction>();
        protected List<InstallerAction> _postUninstall = new List<InstallerAction>();

        // List of process names to watch for when timing out an install.  (Any running process with one of these names will keep the timer alive.)
        private List<string> _installWatchedProcesses = new List<string>();
        private List<string> _uninstallWatchedProcesses = new List<string>();

        /// <summary>
        /// Constructor - Package information, parameters, etc.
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
        public Package(string displayName, string description, string publisher, string identificationName, bool installRequiresReboot, bool uninstallRequiresReboot,
            VersionInfo versionInfo, ProductInfo productInfo, string primaryFile, List<string> secondaryFiles, bool isInstallable, bool isUninstallable,
            List<Parameter> installParameters, List<Parameter> uninstallParameters, PackageSeverity severity, List<string> languages,
            List<Prerequisite> prerequisites, List<InstallerAction> preInstall, List<InstallerAction> postInstall, List<InstallerAction> preUninstall, 
            List<InstallerAction> postUninstall, PackageStatus status, string locationIdentifier, string repositoryLocationIdentifier,
            List<string> installWatchedProcesses, List<string> uninstallWatchedProcesses)
        {
            // The constructor stores every list by reference without copying, so a caller that
            // later changes a list it passed in also changes this package; the array properties
            // only copy on read.
            _displayName = displayName;
            _description = description;
            _publisher = publisher;
            _identificationName = identificationName;
            _installRequiresReboot = installRequiresReboot;
            _uninstallRequiresReboot = uninstallRequiresReboot;
            _versionInfo = versionInfo;
            _productInfo = productInfo;
            _primaryFile = primaryFile;
            // Field initializers run before this body, so passing null here replaces the empty
            // default list and the matching array property will then throw on read.
            _secondaryFiles = secondaryFiles;
            _isInstallable = isInstallable;
            _isUninstallable = isUninstallable;
            _installParameters = installParameters;
            _uninstallParameters = uninstallParameters;
            _severity = severity;
            _languages = languages;
            _prerequisites = prerequisites;
            _preInstall = preInstall;
            _postInstall = postInstall;
            _preUninstall = preUninstall;
            _postUninstall = postUninstall;
            _status = status;
            _locationIdentifier = locationIdentifier;
            _repositoryLocationIdentifier = repositoryLocationIdentifier;
            // Watched process lists are private, so subclasses can reach them only through
            // InstallWatchedProcesses and UninstallWatchedProcesses.
            _installWatchedProcesses = installWatchedProcesses;
            _uninstallWatchedProcesses = uninstallWatchedProcesses;
        }

        /// <summary>
        /// Property method to return the ProductInfo object
        /// </summary>
        public virtual ProductInfo ProductInfo
        {
            get { return _productInfo; }
        }

        /// <summary>
        /// Property method to return the _publisher
        /// </summary>
        public virtual string Publisher
        {
            get { return _publisher; }
        }

        /// <summary>
        /// Property method to return the _versionInfo object
        /// </summary>
        public virtual VersionInfo Version
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Property method to return a string array containing the _languages list
        /// </summary>
        public virtual string[] Languages
        {
            // ToArray returns a fresh copy on each call, so callers cannot change the package's
            // own list through the returned array.
            get { return _languages.ToArray(); }
        }

        /// <summary>
        /// Property method to return the _displayName string
        /// </summary>
        public virtual string DisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// Property method to return the _description string
        /// </summary>
        public virtual string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Property method to return the _identificationName string
        /// </summary>
        public virtual string IdentificationName
        {
            get { return _identificationName; }
        }

        /// <summary>
        /// Property method to return the _primaryFile string array
        /// </summary>
        public virtual string PrimaryFile
        {
            get { return _primaryFile; }
        }

        /// <summary>
        /// Property method to return the _secondaryFiles List as a string array
        /// </summary>
        public virtual string[] SecondaryFiles
        {
            get { return _secondaryFiles.ToArray(); }
        }

        /// <summary>
        /// Property method to return _isInstallable flag
        /// </summary>
        public virtual bool IsInstallable
        {
            get { return _isInstallable; }
        }

        /// <summary>
        /// Property method to return _isUninstallable flag
        /// </summary>
        public virtual bool IsUninstallable
        {
            get { return _isUninstallable; }
        }

        /// <summary>
        /// Method to retrieve install DynamicFile list
        /// </summary>
        /// <param name="packageLocation">location to the package</param>
        /// <returns>String array containing the install commands</returns>
        public virtual DynamicFile[] InstallDynamicFiles(string packageLocation)
        {
            // The result starts from the stored install dynamic files, then adds one entry per
            // file parameter, so both kinds go out together in a single array.
            List<DynamicFile> contents = new List<DynamicFile>(_installDynamicFiles);
            foreach (Parameter p in _installParameters)
            {
                // Check to see if it is a file parameter...add to the dynamic file list
                if (p is FileParameter)
                {
                    // A file parameter is skipped only when OmitIfEmpty is set and its value is
                    // empty; without OmitIfEmpty an empty value still reaches the FileStream below
                    // and fails there.
                    if (!p.OmitIfEmpty || (p.OmitIfEmpty && !string.IsNullOrEmpty(p.Value)))
                    {
                        DynamicFile fileCon = new DynamicFile();
                        // Bring in the filename
                        fileCon.Name = System.IO.Path.GetFileName(p.Value);
                        // Let's bring the file with full path...regardless package content needs full paths to get the flat file at export...
                        using (System.IO.FileStream originalFile = new System.IO.FileStream(p.Value, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                        {
                            // The cast to int limits a file to int.MaxValue bytes; a longer file
                            // gives a wrong length rather than an error here.
                            int length = (int)originalFile.Length;
                            byte[] data = new byte[length];

                            int count;
                            int sum = 0;
                            // Read may return fewer bytes than asked, so the loop keeps reading at
                            // offset sum until Read returns 0; a file of 0 bytes gives an empty
                            // Data array.
                            while ((count = originalFile.Read(data, sum, length - sum)) > 0)
                            {
                                sum += count;
                            }
                            fileCon.Data = data;
                        }
                        contents.Add(fileCon);
                    }
                }
            }
            return contents.ToArray();
        }

        /// <summary>
        /// Method to retrieve uninstall DynamicFile list
        /// </summary>
        /// <param name="packageLocation">location to the package</param>
        /// <returns>String array containing the uninstall commands</returns>
        public virtual DynamicFile[] UninstallDynamicFiles(string packageLocation)
        {
            // This mirrors InstallDynamicFiles for uninstall, with the same rules on OmitIfEmpty,
            // full paths and file size.
            List<DynamicFile> contents = new List<DynamicFile>(_uninstallDynamicFiles);
            foreach (Parameter p in _uninstallParameters)
            {
                // Check to see if it is a file parameter...add to the dynamic file list.
                if (p is FileParameter)
                {
                    if (!p.OmitIfEmpty || (p.OmitIfEmpty && !string.IsNullOrEmpty(p.Value)))
                    {
                        DynamicFile fileCon = new DynamicFile();
                        // Bring in the filename
                        fileCon.Name = System.IO.Path.GetFileName(p.Value);
                        // Let's bring the file with full path...regardless package content needs full paths to get the flat file at export...
                        using (System.IO.FileStream originalFile = new System.IO.FileStream(p.Value, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                        {
                            int length = (int)originalFile.Length;
                            byte[] data = new byte[length];

                            int count;
                            int sum = 0;
                            // The loop fills the buffer across partial reads, as in the install
                            // version.
                            while ((count = originalFile.Read(data, sum, length - sum)) > 0)
                            {
                                sum += count;
                            }
                            fileCon.Data = data;
                        }
                        contents.Add(fileCon);
                    }
                }
            }
            return contents.ToArray();
        }

        /// <summary>
        /// Property method to return install parameter list
        /// </summary>
        public virtual Parameter[] InstallParameters
        {
            get { return _installParameters.ToArray(); }
        }

        /// <summary>
        /// Property method to return uninstall parameter list
        /// </summary>
        public virtual Parameter[] UninstallParameters
        {
            get { return _uninstallParameters.ToArray(); }
        }

        /// <summary>
        /// Property method to return _installRequiresReboot completion flag
        /// </summary>
        public virtual bool InstallRequiresReboot
        {
            get
            {
                return _installRequiresReboot;
            }
        }

        /// <summary>
        /// Property method to return _uninstallRequiresReboot completion flag
        /// </summary>
        public virtual bool UninstallRequiresReboot
        {
            get
            {
                return _uninstallRequiresReboot;
            }
        }

        /// <summary>
        /// Property method to return prerequisite list
        /// </summary>
        public virtual Prerequisite[] Prerequisites
        {
            get { return _prerequisites.ToArray(); }
        }

        /// <summary>
        /// Property method to return list of pre install actions as an array
        /// </summary>
        public virtual InstallerAction[] PreInstall
        {
            get { return _preInstall.ToArray(); }
        }

        /// <summary>
        /// Property method to return list of post install actions as an array
        /// </summary>
        public virtual InstallerAction[] PostInstall
        {
            get { return _postInstall.ToArray(); }
        }
        /// <summary>
        /// Property method to return list of pre uninstall actions as an array
        /// </summary>
        public virtual InstallerAction[] PreUninstall
        {
            get { return _preUninstall.ToArray(); }
        }

        /// <summary>
        /// Property method to return lost of post uninstall actions as an array
        /// </summary>
        public virtual InstallerAction[] PostUninstall
        {
            get { return _postUninstall.ToArray(); }
        }

        /// <summary>
        /// Property method to return package severity
        /// </summary>
        public virtual PackageSeverity Severity
        {
            get { return _severity; }
        }

        /// <summary>
        /// Property method to return package type
        /// </summary>
        public virtual PackageType Framework
        {
            get { return _framework; }
        }

        /// <summary>
        /// Property method to return package status
        /// </summary>
        public virtual PackageStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Property method to return package identifier
        /// </summary>
        public virtual string LocationIdentifier
        {
            get { return _locationIdentifier; }
        }

        /// <summary>
        /// Property method to return package repository identifier
        /// </summary>
        public virtual string RepositoryLocationIdentifier
        {
            get { return _repositoryLocationIdentifier; }
        }

        /// <summary>
        /// Property method to return the install watched processes list as a string array
        /// </summary>
        public virtual string[] InstallWatchedProcesses
        {
            get { return _installWatchedProcesses.ToArray(); }
        }

        /// <summary>
        /// Property method to return the uninstall watched processes list as a string array
        /// </summary>
        public virtual string[] UninstallWatchedProcesses
        {
            get { return _uninstallWatchedProcesses.ToArray(); }
        }

        /// <summary>
        /// Method to retrieve install string
        /// </summary>
        /// <param name="packageLocation">location to the package</param>
        /// <param name="logPath">log path and file name</param>
        /// <returns>builds the install string commander</returns>
        public virtual string InstallString(string packageLocation, string logPath, string logFileName)
        {
            // The base class returns the raw template with its keyword placeholders still in it;
            // the subclasses override this to replace them.
            return _installString;
        }

        /// <summary>
        /// Method to retrieve uninstall string
        /// </summary>
        /// <param name="packageLocation">location to the package</param>
        /// <param name="registryString">registry string that invokes the uninstall command</param>
        /// <param name="logPath">log path and file name</param>
        /// <returns>builds the unstall string commander</returns>
        public virtual string UninstallString(string packageLocation, string registryString, string logPath, string logFileName)
        {
            // As with InstallString, the base returns the template unchanged and never uses
            // registryString.
            return _uninstallString;
        }

        /// <summary>
        /// Method to determine equality
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>true if objects have the same location identifier and repository location identifier</returns>
        public override bool Equals(object obj)
        {
            if (obj is Package)
            {
                Package p = obj as Package;
                // Equality rests only on the two location identifiers, so two packages with
                // different content but the same identifiers compare as equal. A null
                // _locationIdentifier throws here.
                if (_locationIdentifier.Equals(p.LocationIdentifier) && _repositoryLocationIdentifier.Equals(p.RepositoryLocationIdentifier))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Method to return HashCode
        /// </summary>
        /// <returns>HashCode</returns>
        public override int GetHashCode()
        {
            // This hash code is built from the two identifiers that Equals compares, so packages
            // that are equal hash the same in a Dictionary or HashSet.
            int hash = _locationIdentifier == null ? 0 : _locationIdentifier.GetHashCode();
            return unchecked(hash * 31 + (_repositoryLocationIdentifier == null ? 0 : _repositoryLocationIdentifier.GetHashCode()));
        }

     }
}
