using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Internal implementation of <see cref="IFilesConfig"/>.
    /// </summary>
    internal sealed class FilesConfig : IFilesConfig
    {
        private string _commonApplicationDataFolder;
        private const string _configurationDatasetCacheFile = "ConfigurationDataset.xml";
        private const string _securityDatasetCacheFile = "SecurityDataset.xml";
        private const string _logsCacheFile = "logs.dat";
        private const string _tablesInStoragesCacheFile = "TablesInStorages.xml";

        /// <summary>
        /// Set to true to always use the program data folder to find config data.
        /// </summary>
        public static bool OnlyUseProgramData;

        /// <summary>
        /// Construct an empty FilesConfig class
        /// </summary>
        public FilesConfig()
        {
            //Place default here
            BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// Gets the BaseDirectory
        /// </summary>
        public string BaseDirectory { get; set; }

        /// <summary>
        /// Full path to the config file
        /// </summary>
        public string ConfigFilePath
        {
            get
            {
                // The OEM-defined config path is the default and is always used when
                // OnlyUseProgramData is set.
                var path = OemResources.Instance.Recorder.ConfigFilePath;
                if (OnlyUseProgramData)
                {
                    return path;
                }

                // Normal config is next to the executable
                try
                {
                    // Only a deployment whose executable folder contains \Corporate\ looks next to
                    // the executable, and only if the file really exists there.
                    var binPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                    // Is it a corporate deployment (C:\Program Files\...\Corporate\...)?
                    var isCorporateDeployment = binPath.IndexOf("\\Corporate\\", StringComparison.OrdinalIgnoreCase);
                    // IndexOf returns -1 when the folder name is absent; a match at index 0 is
                    // also ignored.
                    if (isCorporateDeployment > 0)
                    {
                        // special case for corporate deployment (some legacy reasons for why normal behavior
                        // does not apply to corporate deployment)
                        var fileName = Path.GetFileName(path);
                        var binLocation = Path.Combine(binPath, fileName);
                        if (File.Exists(binLocation))
                            return binLocation;
                    }
                }
                catch{}
                return path;
            }
        }

        /// <summary>
        /// The path to the root folder for cached configuration (used at disconnects from the Management Server)
        /// </summary>
        public string OfflineDirectory => Path.Combine(CommonApplicationDataFolder, "Offline");

        /// <summary>
        /// The path to the root folder for encrypted data
        /// </summary>
        public string SecureDirectory => Path.Combine(CommonApplicationDataFolder, "Secure");

        /// <summary>
        /// Path to the common application data folder of the recorder;
        /// for a non zero instance the common application data folder will be a per instance subfolder
        /// </summary>
        public string CommonApplicationDataFolder
        {
            get
            {
                // Double-checked lazy initialization: the value is computed once under the lock
                // and cached; an empty result would be recomputed on each call.
                if (!string.IsNullOrEmpty(_commonApplicationDataFolder))
                {
                    return _commonApplicationDataFolder;
                }
                lock (this)
                {
                    if (!string.IsNullOrEmpty(_commonApplicationDataFolder))
                    {
                        return _commonApplicationDataFolder;
                    }

                    // Instance 0 uses the OEM folder directly, while instance 3, for example, uses
                    // the Instances\3 subfolder below it, so the caches of each instance stay
                    // apart.
                    if (RecorderProcessParameters.Instance.InstanceId == 0)
                        _commonApplicationDataFolder = OemResources.Instance.Recorder.CommonApplicationDataFolder;
                    else
                        _commonApplicationDataFolder = Path.Combine(OemResources.Instance.Recorder.CommonApplicationDataFolder, "Instances", RecorderProcessParameters.Instance.InstanceId.ToString(CultureInfo.InvariantCulture));
                    return _commonApplicationDataFolder;
                }
            }
        }

        /// <summary>
        /// Path for the configuration dataset cache file
        /// </summary>
        public string ConfigurationDataSetCachePath => Path.GetFullPath(Path.Combine(OfflineDirectory, _configurationDatasetCacheFile));

        /// <summary>
        /// Path for the security dataset cache file
        /// </summary>
        public string SecurityDataSetCachePath => Path.GetFullPath(Path.Combine(OfflineDirectory, _securityDatasetCacheFile));

        /// <summary>
        /// Path for the Logs Cache dataset cache file
        /// </summary>
        public string LogsCachePath => Path.GetFullPath(Path.Combine(OfflineDirectory, _logsCacheFile));

        /// <summary>
        /// Path for the tables in storages cache file
        /// </summary>
        public string TablesInStoragesCacheFile => Path.GetFullPath(Path.Combine(SecureDirectory, _tablesInStoragesCacheFile));

        /// <summary>
        /// The folder where device discovery caches results
        /// </summary>
        public string DeviceDiscoveryCacheDirectory => Path.Combine(CommonApplicationDataFolder, "DiscoveryCache"); // For lack of a better name

        /// <summary>
        /// The folder where driver related caches exists
        /// </summary>
        public string DriverCacheDirectory => Path.Combine(CommonApplicationDataFolder, "DriverCache"); // For lack of a better name

        /// <summary>
        /// Driver Dll folder, relative or exact path
        /// </summary>
        public string DriversDirectory { get; private set; }

        /// <summary>
        /// DRARIVEL Driver Dll folder, relative or exact path
        /// </summary>
        public string DRARIVELDriversDirectory { get; private set; }

        /// <summary>
        /// Plugins Dll folder, relative or exact path
        /// </summary>
        public string PluginsDirectory { get; private set; }

        /// <summary>
        /// Rule Action Dll folder, relative or exact path
        /// </summary>
        public string RuleActionsDirectory { get; private set; }

        /// <summary>
        /// Driver Dll folder, exact path
        /// </summary>
        public string DriversDirectoryRootedPath { get; private set; }

        /// <summary>
        /// DRARIVEL Driver Dll folder, exact path
        /// </summary>
        public string DRARIVELDriversDirectoryRootedPath { get; private set; }

        /// <summary>
        /// Plugins Dll folder, exact path
        /// </summary>
        public string PluginsDirectoryRootedPath { get; private set; }

        /// <summary>
        /// Rule Action Dll folder, exact path
        /// </summary>
        public string RuleActionsDirectoryRootedPath { get; private set; }

        /// <summary>
        /// File storage folder
        /// </summary>
        public string FileStorageDirectory => Path.Combine(CommonApplicationDataFolder, "FileStorage");


        /// <summary>
        /// Parse the partial config xml string
        /// </summary>
        /// <param name="recorderNode">The xml element specifying the configuration values related to the general recorder functionality.</param>
        public void Initialize(XmlElement recorderNode)
        {
            // The relative or exact form is kept as read, and the rooted form is stored beside it.
            DriversDirectory = recorderNode.ReadChildElementValueAsString("driverspath");
            DRARIVELDriversDirectory = recorderNode.ReadChildElementValueAsString("mipdriverspath");
            PluginsDirectory = recorderNode.ReadChildElementValueAsString("pluginspath");
            RuleActionsDirectory = recorderNode.ReadChildElementValueAsString("ruleactionspath");

            DriversDirectoryRootedPath = EnsureRootedPath(DriversDirectory);
            DRARIVELDriversDirectoryRootedPath = EnsureRootedPath(DRARIVELDriversDirectory);
            PluginsDirectoryRootedPath = EnsureRootedPath(PluginsDirectory);
            RuleActionsDirectoryRootedPath = EnsureRootedPath(RuleActionsDirectory);
        }

        /// <summary>
        /// Relative paths are resolved against BaseDirectory, by default the app domain base
        /// directory, not the current working directory.
        /// </summary>
        private string EnsureRootedPath(string path)
        {
            return Path.IsPathRooted(path) ? path : Path.GetFullPath(Path.Combine(BaseDirectory, path));
        }
    }
}
