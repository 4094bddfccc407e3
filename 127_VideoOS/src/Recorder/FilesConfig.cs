/*
 * Resolves the recorder's file and directory locations. Per-instance data paths branch off
 * CommonApplicationDataFolder, which is computed on first read and puts non-zero instances under
 * an Instances\<id> subfolder; the cache files sit in its Offline and Secure subfolders.
 * Initialize reads four directories from the recorder XML element and roots any relative one
 * against BaseDirectory, so BaseDirectory must hold its final value before Initialize runs.
 * ConfigFilePath prefers a config file found inside a development build tree and otherwise returns
 * the OEM resource path.
 */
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
    /// Provides access to server configuration settings dealing with files and directories.
    /// </summary>
    internal sealed class FilesConfig : IFilesConfig
    {
        /// <summary>
        /// Static, so setting it affects every instance; when true, ConfigFilePath skips the
        /// build-tree lookup and returns the OEM path directly.
        /// </summary>
        public static bool OnlyUseProgramData;
        /// <summary>
        /// Filled lazily by CommonApplicationDataFolder under a lock; null or empty means not yet
        /// computed.
        /// </summary>
        private string _commonApplicationDataFolder;
        private const string _configurationDatasetCacheFile = "ConfigurationDataset.xml";
        private const string _securityDatasetCacheFile = "SecurityDataset.xml";
        private const string _logsCacheFile = "logs.dat";
        private const string _tablesInStoragesCacheFile = "TablesInStorages.xml";

        public string BaseDirectory { get; set; }

        public string ConfigFilePath
        {
            get
            {
                var path = OemResources.Instance.Recorder.ConfigFilePath;
                if (!OnlyUseProgramData)
                {
                    // Any exception thrown during the lookup is swallowed, and the OEM path is
                    // returned instead.
                    try
                    {
                        var filename = Path.GetFileName(path);
                        var folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                        // Example: assembly folder C:\src\Corporate\Build\bin\x64\Release gives
                        // deltaText bin\x64\Release, the last three segments, and the candidate
                        // becomes C:\src\Corporate\<service folder>\bin\x64\Release\<config file
                        // name>.
                        var deltaText = folder?.Remove(0, Path.GetFullPath(Path.Combine(folder, @"..\..\..")).Length + 1);
                        var indexCorporate = folder?.IndexOf(@"\Corporate\", StringComparison.OrdinalIgnoreCase);
                        // A null index, when there is no folder, compares false here, so the
                        // lookup is skipped; a match at index 0 is skipped too.
                        if (indexCorporate > 0)
                        {
                            var test = Path.Combine(folder.Substring(0, indexCorporate.Value + @"\Corporate".Length), "VideoOS.Recorder.Service", deltaText, filename);
                            if (File.Exists(test))
                                return test;
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }

                return path;
            }
        }

        public string OfflineDirectory => Path.Combine(CommonApplicationDataFolder, "Offline");

        public string SecureDirectory => Path.Combine(CommonApplicationDataFolder, "Secure");

        public string CommonApplicationDataFolder
        {
            get
            {
                if (string.IsNullOrEmpty(_commonApplicationDataFolder))
                {
                    // Double-checked locking: the inner test stops a second thread that also saw
                    // an empty field from assigning it again. For instance 0 with an empty OEM
                    // folder, the field stays empty and is recomputed on every read.
                    lock (this)
                    {
                        if (string.IsNullOrEmpty(_commonApplicationDataFolder))
                        {
                            // An in process server instance is designated with an instance Id and gets its own sub folder.
                            _commonApplicationDataFolder = RecorderProcessParameters.Instance.InstanceId == 0
                                ? OemResources.Instance.Recorder.CommonApplicationDataFolder
                                : Path.Combine(OemResources.Instance.Recorder.CommonApplicationDataFolder,  "Instances", RecorderProcessParameters.Instance.InstanceId.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }

                return _commonApplicationDataFolder;
            }
        }

        /// <summary>
        /// GetFullPath normalizes the combined path; these cache paths go through
        /// CommonApplicationDataFolder, so they follow the instance subfolder.
        /// </summary>
        public string ConfigurationDataSetCachePath => Path.GetFullPath(Path.Combine(OfflineDirectory, _configurationDatasetCacheFile));

        public string SecurityDataSetCachePath => Path.GetFullPath(Path.Combine(OfflineDirectory, _securityDatasetCacheFile));

        public string LogsCachePath => Path.GetFullPath(Path.Combine(OfflineDirectory, _logsCacheFile));

        public string TablesInStoragesCacheFile => Path.GetFullPath(Path.Combine(SecureDirectory, _tablesInStoragesCacheFile));

        public string DeviceDiscoveryCacheDirectory => Path.Combine(CommonApplicationDataFolder, "DiscoveryCache");

        public string DriverCacheDirectory => Path.Combine(CommonApplicationDataFolder, "DriverCache");
        
        public string DriversDirectory { get; private set; }

        public string DRARIVELDriversDirectory { get; private set; }

        public string PluginsDirectory { get; private set; }

        public string RuleActionsDirectory { get; private set; }

        public string FileStorageDirectory => Path.Combine(CommonApplicationDataFolder, "FileStorage");

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FilesConfig()
        {
            // Default root for relative paths in Initialize; the public setter lets a caller
            // replace it, but only before Initialize runs.
            BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// Initializes config from the Recorder child XmlElement.
        /// </summary>
        /// <param name="recorderNode"></param>
        public void Initialize(XmlElement recorderNode)
        {
            DriversDirectory = EnsureRootedPath(recorderNode.ReadChildElementValueAsString("driverspath"));
            DRARIVELDriversDirectory = EnsureRootedPath(recorderNode.ReadChildElementValueAsString("mipdriverspath"));
            PluginsDirectory = EnsureRootedPath(recorderNode.ReadChildElementValueAsString("pluginspath"));
            RuleActionsDirectory = EnsureRootedPath(recorderNode.ReadChildElementValueAsString("ruleactionspath"));
        }

        private string EnsureRootedPath(string path)
        {
            // Example: with BaseDirectory C:\App\, "Drivers" becomes C:\App\Drivers and
            // "..\Plugins" becomes C:\Plugins; a value that is already rooted, such as D:\Drivers,
            // is returned as is, without normalization.
            if (Path.IsPathRooted(path))
                return path;

            // Relative path. Make it rooted.
            return Path.GetFullPath(Path.Combine(BaseDirectory, path));
        }
    }
}
