namespace VideoOS.Recorder
{
    /// <summary>
    /// Paths configuration
    /// </summary>
    public interface IFilesConfig
    {
        /// <summary>
        /// Gets the service main configuration file path
        /// </summary>
        string ConfigFilePath { get; }

        /// <summary>
        /// Gets or sets the base directory path
        /// </summary>
        string BaseDirectory { get; set; }

        /// <summary>
        /// Gets the rooted path of the base directory for drivers
        /// </summary>
        string DriversDirectoryRootedPath { get; }

        /// <summary>
        /// Gets the rooted path of the base directory for DRARIVEL drivers
        /// </summary>
        string DRARIVELDriversDirectoryRootedPath { get; }

        /// <summary>
        /// Gets the driver directory
        /// </summary>
        string DriversDirectory { get; }

        /// <summary>
        /// Gets the DRARIVEL driver directory
        /// </summary>
        string DRARIVELDriversDirectory { get; }

        /// <summary>
        /// Gets the driver cache directory
        /// </summary>
        string DriverCacheDirectory { get; }

        /// <summary>
        /// Gets the device discovery cache directory
        /// </summary>
        string DeviceDiscoveryCacheDirectory { get; }

        /// <summary>
        /// Gets the common application data folder path
        /// </summary>
        string CommonApplicationDataFolder { get; }
        /// <summary>
        /// Gets the offline directory path
        /// </summary>
        string OfflineDirectory { get; }
        /// <summary>
        /// Gets the path to the persisted configuration cache
        /// </summary>
        string ConfigurationDataSetCachePath { get; }
        /// <summary>
        /// Gets the path to the persisted security configuration cache
        /// </summary>
        string SecurityDataSetCachePath { get; }
        /// <summary>
        /// Gets the path to the persisted log cache
        /// </summary>
        string LogsCachePath { get; }
        /// <summary>
        /// Gets the base plugin directory path
        /// </summary>
        string PluginsDirectory { get; }
        /// <summary>
        /// Gets the rule actions plugin directory path
        /// </summary>
        string RuleActionsDirectory { get; }
        /// <summary>
        /// Gets the rooted path of the base plugin directory
        /// </summary>
        string PluginsDirectoryRootedPath { get; }
        /// <summary>
        /// Gets the rooted path of the rule actions plugin directory
        /// </summary>
        string RuleActionsDirectoryRootedPath { get; }
        /// <summary>
        /// Gets the directory to the file storage cache
        /// </summary>
        string FileStorageDirectory { get; }
        /// <summary>
        /// Gets the file path to the persisted cache of tables in storages
        /// </summary>
        string TablesInStoragesCacheFile { get; }
    }
}
