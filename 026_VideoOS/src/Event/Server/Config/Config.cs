/*
 * Keeps the event server's settings in two stores and in step between them: a database reached
 * through ConfigurationHandler, and a disk copy made of config.xml, a ".previous" backup, a
 * ".timestamp" file and a data directory of files named by Guid. Load must run first. It picks the
 * database copy or the disk copy and hands each XML child element to the IConfigurable registered
 * under that element's name. It then installs a data cache and may start a sync thread that copies
 * one store into the other. Start runs a background loop that gathers changed settings into one
 * XML document, saves it, retries failed saves and carries out reloads asked for through Reload.
 * _lock serialises loading, saving, reloading and cache swaps, general settings have their own
 * lock, and Stop and Close end both threads and the cache.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using VideoOS.Central.Util;
using VideoOS.Event.Server.Config.Data;
using VideoOS.Event.Server.DB.CommonDbHandlers;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService;
using VideoOS.Event.Server.WebService.Configuration;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.Utils;

namespace VideoOS.Event.Server.Config
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Owns the in-memory settings, both worker threads and the data cache; the volatile flags
    /// below are how the threads and outside callers signal each other.
    /// </summary>
    public class Config 
    {
        /// <summary>
        /// Registered as a configurable class in the constructor and also passed to every
        /// GeneralSettings instance this class creates.
        /// </summary>
        private readonly EventRetentionConfig _eventRetentionConfig;

        /// <summary>
        /// _saveThread runs ConfigThread; _syncThread is non-null only while SyncThread runs, and
        /// SyncThread sets it back to null in its finally block.
        /// </summary>
        private Thread _saveThread;
        private volatile Thread _syncThread;
        /// <summary>
        /// Set once by Stop; the loops in ConfigThread, SyncThread and
        /// SyncConfigurationDataToFileSystem check it and return early.
        /// </summary>
        private volatile bool _close;

        /// <summary>
        /// The config file path also acts as the prefix for the ".previous", ".temp" and
        /// ".timestamp" files next to it.
        /// </summary>
        private string _configFilename;
        private string _dataDirectory;
        /// <summary>
        /// Sibling "displaydata" directory; a sync to the database moves its Guid-named files into
        /// _dataDirectory, and the file caches created in Load read both directories.
        /// </summary>
        private string _legacyDataDirectory;

        private GeneralSettings _generalSettings;
        private ConfigurationHandler _configurationHandler;
        /// <summary>
        /// Keyed by ConfigurationName, which is also the XML element name that ParseConfig matches;
        /// a duplicate name makes the constructor throw from Dictionary.Add.
        /// </summary>
        private Dictionary<string, IConfigurable> _configurableClasses;
        /// <summary>
        /// Null until Load installs a cache; SetNewManagableConfigurableDataCache replaces it and
        /// Close disposes it, both under _lock.
        /// </summary>
        private ManagableConfigurableDataCache _managableConfigurableDataCache;
        /// <summary>
        /// True only when the app setting "LoadConfigurationFileSystem" is "true" in any letter
        /// case; the disk copy is then loaded and database reloads are ignored.
        /// </summary>
        private bool _loadConfigurationFileSystem;
        /// <summary>
        /// Only takes effect together with _loadConfigurationFileSystem; it decides whether
        /// disk-loaded settings are still written to the database.
        /// </summary>
        private bool _saveConfigurationDatabase;

        /// <summary>
        /// A prepared configuration whose save failed. While it is non-null, ConfigThread skips new
        /// live saves and retries this one every SAVE_RETRY_INTERVAL.
        /// </summary>
        private volatile Configuration _lastConfiguration;
        private object _lock = new object();
        private object _generalSettingsLock = new object();
        /// <summary>
        /// Timestamp of the stored version currently in use. It is passed to the database save as
        /// the expected previous version and replaced with the timestamp the save returns.
        /// </summary>
        private DateTime _configurationTimestamp = new DateTime(1753, 1, 1);
        /// <summary>
        /// Reload sets this flag; ConfigThread clears it after its reload pass, whether that pass
        /// succeeded, failed or was skipped.
        /// </summary>
        private volatile bool _forceReload;
        /// <summary>
        /// Set when a database reload throws, so the reload branch runs again each loop until a
        /// reload succeeds.
        /// </summary>
        private volatile bool _reloadFailed;
        /// <summary>
        /// Written by the worker threads and by Load, and read through LoadSaveProgress by status
        /// callers.
        /// </summary>
        private volatile int _loadSaveProgress;
        internal int LoadSaveProgress
        {
            get
            {
                return _loadSaveProgress;
            }
            private set
            {
                // Values above 100 are clamped, so running increments that overshoot still report
                // 100; nothing clamps values below 0.
                _loadSaveProgress = value > 100 ? 100 : value;
            }
        }
        /// <summary>
        /// Set to Loading, Saving or Reloading around each operation and always put back to None in
        /// a finally block.
        /// </summary>
        private volatile ConfigAction _configAction;
        internal ConfigAction ConfigAction
        {
            get 
            { 
                return _configAction; 
            }
        }
        /// <summary>
        /// Makes Load run only once; later calls return true at once.
        /// </summary>
        private volatile bool _configLoaded;
        /// <summary>
        /// False until the first sync between the stores ends. While it is false, ConfigThread
        /// waits and SaveConfiguration writes only to disk.
        /// </summary>
        private volatile bool _syncComplete;
        /// <summary>
        /// Readers that are feeding a database upgrade right now; Close sets their Close flag so a
        /// long upgrade can stop early.
        /// </summary>
        private List<IConfigurationDataReader> _currentConfigurationDataReaders;
        private object _currentConfigurationDataReaderLock = new object();

        /// <summary>
        /// Milliseconds between checks for changed settings.
        /// </summary>
        private const int SAVE_INTERVAL = 5000;
        /// <summary>
        /// Milliseconds between retries of a failed save held in _lastConfiguration.
        /// </summary>
        private const int SAVE_RETRY_INTERVAL = 10000;

        /// <summary>
        /// Only computes paths and registers configurables here; nothing is read from either store
        /// until Load.
        /// </summary>
        internal Config(string configDirectory, EventRetentionConfig eventRetentionConfig, IConfigurable[] configurableClasses)
        {
            // Example: a configDirectory of C:\cfg gives C:\cfg\<ConfigFileName>.xml, C:\cfg\data
            // and C:\cfg\..\displaydata.
            _configFilename = Path.Combine(configDirectory, ProductConstants.ConfigFileName + ".xml");
            _dataDirectory = Path.Combine(configDirectory, "data");
            _legacyDataDirectory = Path.Combine(configDirectory, "..", "displaydata");

            _configurationHandler = new ConfigurationHandler();

            string loadConfigurationFileSystem = ConfigurationManager.AppSettings["LoadConfigurationFileSystem"];
            // A missing, blank or non-"true" value such as "yes" gives false; "TRUE" gives true.
            _loadConfigurationFileSystem = !String.IsNullOrWhiteSpace(loadConfigurationFileSystem) && loadConfigurationFileSystem.Equals("true", StringComparison.OrdinalIgnoreCase);

            string saveConfigurationDatabase = ConfigurationManager.AppSettings["SaveConfigurationDatabase"];
            _saveConfigurationDatabase = !String.IsNullOrWhiteSpace(saveConfigurationDatabase) && saveConfigurationDatabase.Equals("true", StringComparison.OrdinalIgnoreCase);

            _eventRetentionConfig = eventRetentionConfig;
            _generalSettings = new GeneralSettings(eventRetentionConfig);
            // The retention and general settings objects are always registered first; the
            // configurables passed in are added after them, and a name clash with either one
            // throws.
            _configurableClasses = new Dictionary<string, IConfigurable>()
            {
                {eventRetentionConfig.ConfigurationName, eventRetentionConfig},
                {_generalSettings.ConfigurationName, _generalSettings}
            };
            foreach (IConfigurable configurable in configurableClasses)
            {
                _configurableClasses.Add(configurable.ConfigurationName, configurable);
            }
            _currentConfigurationDataReaders = new List<IConfigurationDataReader>();
        }

        /// <summary>
        /// Body of the save thread. Each pass sleeps about one second and does one of three things:
        /// it waits while a sync runs, it saves (live changes or a retry), or it reloads from the
        /// database. The loop runs until _close is set.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void ConfigThread()
        {
            try
            {
                // MinValue makes the first live check and the first retry due right away.
                DateTime lastLiveSaveTime = DateTime.MinValue;
                DateTime lastPreparedSaveTime = DateTime.MinValue;
                while (!_close)
                {
                    // Saving or reloading during a sync could overwrite files the sync is copying,
                    // so the loop does nothing until the sync thread has cleared itself and set
                    // _syncComplete.
                    if (_syncThread != null || !_syncComplete)
                    {
                        //Sync in progress, wait
                        Thread.Sleep(1000);
                        continue;
                    }
                    // A pending _forceReload or _reloadFailed takes priority over saving, so a
                    // reload is never mixed into a save pass.
                    if (!_forceReload && !_reloadFailed)
                    {
                        //Normal operation - Save configuration
                        //Live data save, when nothing is changed the list should be empty
                        if (_lastConfiguration == null && lastLiveSaveTime.AddMilliseconds(SAVE_INTERVAL).CompareTo(DateTime.UtcNow) < 0) //Time for a live check
                        {
                            // Saves only if at least one configurable reports ShouldSave.
                            bool shouldSave = _configurableClasses.Values.FirstOrDefault(x => x.ShouldSave) != null;
                            if (shouldSave)
                            {
                                lock (_lock)
                                {
                                    // Building the configuration, adding its data to the cache and
                                    // calling ConfigurationSaved all happen before the write. A
                                    // failed write is therefore kept in _lastConfiguration and
                                    // retried, instead of the changes being gathered again.
                                    Configuration configuration = PrepareConfig();
                                    _managableConfigurableDataCache.AddLiveConfigurationData(configuration.ConfigurationData);
                                    _configurableClasses.Values.ToList().ForEach(x => x.ConfigurationSaved());
                                    _configAction = ConfigAction.Saving;
                                    try
                                    {
                                        LoadSaveProgress = 0;
                                        // Progress runs the full 0 to 100 range because this is
                                        // the only work in this pass.
                                        bool success = SaveConfiguration(configuration, 0, 100);

                                        if (success)
                                        {
                                            _managableConfigurableDataCache.Saved();
                                        }
                                        //Save to database failed, will be resaved next save interval
                                        else
                                        {
                                            // Keeps the failed configuration for the retry branch
                                            // below and starts the retry clock now, so the first
                                            // retry comes about SAVE_RETRY_INTERVAL later.
                                            _lastConfiguration = configuration;
                                            lastPreparedSaveTime = DateTime.UtcNow;
                                        }
                                        LoadSaveProgress = 100;
                                    }
                                    finally
                                    {
                                        _configAction = ConfigAction.None;
                                    }
                                }
                            }
                            // Advances the live check time even when nothing needed saving, so
                            // ShouldSave is polled at most once per SAVE_INTERVAL.
                            lastLiveSaveTime = DateTime.UtcNow;
                        }
                        //Previous configuration failed to save, try again every retry interval
                        if (_lastConfiguration != null && lastPreparedSaveTime.AddMilliseconds(SAVE_RETRY_INTERVAL).CompareTo(DateTime.UtcNow) < 0) //Time for a prepared save retry
                        {
                            lastPreparedSaveTime = DateTime.UtcNow;
                            lock (_lock)
                            {
                                _configAction = ConfigAction.Saving;
                                try
                                {
                                    LoadSaveProgress = 0;
                                    // Progress starts at 1 here; the shares inside
                                    // SaveConfiguration are computed from that range.
                                    bool success = SaveConfiguration(_lastConfiguration, 1, 100);

                                    if (success)
                                    {
                                        // Only a successful retry clears the pending
                                        // configuration; a failed one stays for the next interval.
                                        _lastConfiguration = null;
                                    }
                                    LoadSaveProgress = 100;
                                }
                                finally
                                {
                                    _configAction = ConfigAction.None;
                                }
                            }
                        }
                    }
                    else //Reload config (somebody updated it remotely, or load failed last loop)
                    {
                        try
                        {
                            // In disk mode the request is only logged, yet the finally below still
                            // clears _forceReload, so ReloadDone reports true.
                            if (!_loadConfigurationFileSystem)
                            {
                                lock (_lock)
                                {
                                    if (_forceReload)
                                    {
                                        Log.Info(this, "Reloading configuration from database started.");
                                    }
                                    LoadSaveProgress = 0;
                                    _configAction = ConfigAction.Reloading;
                                    try
                                    {
                                        try
                                        {
                                            // Returns the stored XML and its timestamp, or null
                                            // when the database holds no configuration; in the
                                            // null case nothing is parsed but the reload is still
                                            // logged as succeeded.
                                            Tuple<string, DateTime> loadedConfig = _configurationHandler.LoadConfiguration();
                                            LoadSaveProgress = 10;
                                            if (loadedConfig != null)
                                            {
                                                _configurationTimestamp = loadedConfig.Item2;
                                                // Parsed before any files are touched, so a
                                                // malformed document throws here and leaves the disk
                                                // copy alone.
                                                XmlNode rootNode = ValidateConfig(loadedConfig.Item1);
                                                // The cache is held locked while it is cleared and
                                                // the disk copy is rebuilt from the database: first
                                                // the data files (21 to 80), then config.xml and the
                                                // timestamp (81 to 100).
                                                _managableConfigurableDataCache.ExecuteWhileLocked(() =>
                                                {
                                                    _managableConfigurableDataCache.ClearCache();

                                                    SyncConfigurationDataToFileSystem(21, 80);
                                                    SaveConfigurationToFileSystem(_configurationTimestamp, new Configuration(loadedConfig.Item1), 81, 100);
                                                });
                                                // Parses into the configurables after the disk copy
                                                // is rewritten; a parse failure here sets
                                                // _reloadFailed and the reload runs again.
                                                ParseConfig(rootNode, 11, 20); //10%
                                                // Drops any pending failed save, since the freshly
                                                // loaded settings replace it.
                                                _lastConfiguration = null;
                                            }
                                            LoadSaveProgress = 100;
                                            _reloadFailed = false;
                                            Log.Info(this, "Reloading configuration from database succeeded.");
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error reloading configuration with message: {0}\nWill retry until succeeded.", ex.Message), ex);
                                            // Keeps the reload branch active, so the next loop
                                            // pass tries again about a second later.
                                            _reloadFailed = true;
                                        }
                                    }
                                    finally
                                    {
                                        _configAction = ConfigAction.None;
                                    }
                                }
                            }
                            else
                            {
                                Log.Info(this, "Configuration is loaded from filesystem, ignoring request to reload.");
                            }
                        }
                        finally
                        {
                            // Runs on every outcome, including file-system mode and failures,
                            // which is why ReloadDone only says the pass finished.
                            _forceReload = false;
                        }
                    }
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                // Any exception that escapes the branches above ends the loop, and with it the
                // save thread, after logging.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in config save thread with message: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Writes one configuration and reports whether it reached its target store. The database
        /// is tried only after the initial sync; otherwise, or in pure disk mode, only the disk
        /// copy is written under a fresh UTC timestamp. Exceptions are logged and returned as
        /// false.
        /// </summary>
        private bool SaveConfiguration(Configuration configuration, int progressStart, int progressEnd)
        {
            bool success = false;
            try
            {
                LoadSaveProgress = progressStart;
                DateTime nextConfigurationTimestamp = DateTime.UtcNow;

                // The condition is true unless settings are loaded from disk without database
                // saving.
                if (!_loadConfigurationFileSystem || (_loadConfigurationFileSystem && _saveConfigurationDatabase))
                {
                    // Before the first sync ends, the database copy may be stale or missing, so
                    // this save goes to disk only.
                    if (_syncComplete) //Don't save until the initial sync has completed
                    {
                        DateTime timestamp;
                        // The handler gets the new timestamp and the expected current one, and on
                        // success returns the stored timestamp. A false return leaves both stores
                        // untouched and the caller keeps the configuration for a retry.
                        if (_configurationHandler.SaveConfiguration(configuration, nextConfigurationTimestamp, _configurationTimestamp, out timestamp))
                        {
                            // Example: with 0 to 100 progress rises by 50; with 1 to 100 it rises
                            // by 99*50/100 = 49.
                            LoadSaveProgress += (progressEnd - progressStart) * 50 / 100; //50%
                            _configurationTimestamp = timestamp;
                            // The disk copy is stamped with the timestamp the database returned,
                            // so Load later finds both stamps equal and skips a sync. The disk
                            // share starts at 1 + 99*51/100 = 51.
                            SaveConfigurationToFileSystem(timestamp, configuration, progressStart + (progressEnd - progressStart) * 51 / 100, progressEnd); //50%
                            success = true;
                        }
                        else
                        {
                            success = false;
                        }
                    }
                    else
                    {
                        // The disk copy gets the new local timestamp, which becomes the expected
                        // timestamp for later database saves.
                        _configurationTimestamp = nextConfigurationTimestamp;
                        SaveConfigurationToFileSystem(nextConfigurationTimestamp, configuration, progressStart + (progressEnd - progressStart) * 51 / 100, progressEnd); //100%
                        success = true;
                    }
                }
                else
                {
                    //Loading from filesystem, saving to filesystem
                    _configurationTimestamp = nextConfigurationTimestamp;
                    SaveConfigurationToFileSystem(nextConfigurationTimestamp, configuration, progressStart + (progressEnd - progressStart) * 51 / 100, progressEnd); //100%
                    success = true;
                }
                LoadSaveProgress = progressEnd;
            }
            catch (Exception ex)
            {
                // Covers failures from both the database and the disk writes; a disk failure after
                // a database success still returns false.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error saving configuration with message: {0}", ex.Message), ex);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Writes config.xml, the data files and the timestamp file. The old config.xml is first
        /// rotated to ".previous", so Load can fall back to it if the new file is unreadable.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SaveConfigurationToFileSystem(DateTime timestamp, Configuration configuration, int progressStart, int progressEnd)
        {
            LoadSaveProgress = progressStart;
            //Save config.xml
            if (File.Exists(_configFilename))
            {
                try
                {
                    // Only one ".previous" is kept; the rename fails if its target exists, so the
                    // old backup is deleted first.
                    if (File.Exists(_configFilename + ".previous"))
                        File.Delete(_configFilename + ".previous");
                    File.Move(_configFilename, _configFilename + ".previous");
                }
                catch (Exception ex)
                {
                    // If that rotation fails, the file is moved to a name ending in ".previous."
                    // and the local time to the minute. If this also fails, the exception goes to
                    // the caller and nothing new is written.
                    Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error moving old configuration file to backup with message: {0}", ex.Message), ex);
                    // If not possible - rename to something new - backup of backup

                    string ext = string.Format(CultureInfo.InvariantCulture, ".previous.{0}",
                        DateTime.Now.ToString("yyyy-MM-dd_HH-mm", CultureInfo.InvariantCulture));

                    if (File.Exists(_configFilename + ext))
                        File.Delete(_configFilename + ext);
                    File.Move(_configFilename, _configFilename + ext);
                }
            }
            // Progress shares are computed from the range. Example: with 51 to 100 the range is
            // 49, so this adds 4.
            LoadSaveProgress += (progressEnd - progressStart) * 10 / 100;
            // Writing to ".temp" and then moving it into place keeps a half-written file from ever
            // being named config.xml; the move works because config.xml was moved away above.
            using (StreamWriter sw = new StreamWriter(_configFilename + ".temp", false))
            {
                sw.Write(configuration.ConfigXml);
            }
            File.Move(_configFilename + ".temp", _configFilename);
            LoadSaveProgress += (progressEnd - progressStart) * 20 / 100;

            //Save Data
            foreach (ConfigurationData configurationData in configuration.ConfigurationData)
            {
                // Each data blob goes to a file named after its Guid, and an existing file is
                // overwritten.
                using (StreamWriter sw = new StreamWriter(Path.Combine(_dataDirectory, configurationData.Id.ToString())))
                {
                    sw.Write(configurationData.Data);
                }
            }
            LoadSaveProgress += (progressEnd - progressStart) * 90 / 100;

            //Remove unused Data
            foreach (Guid removed in configuration.RemovedConfigurationData)
            {
                string filename = Path.Combine(_dataDirectory, removed.ToString());
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
            }

            // Written last, as the text of DateTime.ToBinary, so a failure in an earlier step
            // leaves the old timestamp in place; ReadFileSystemTimestamp reads it back.
            using (StreamWriter sw = new StreamWriter(_configFilename + ".timestamp", false))
            {
                sw.Write(timestamp.ToBinary());
            }

            LoadSaveProgress = progressEnd;
        }

        /// <summary>
        /// Rebuilds the data directory from the database. It deletes every file there and then
        /// writes each data blob the handler lists. It returns early when _close is set and can
        /// leave the directory partly rebuilt.
        /// </summary>
        private void SyncConfigurationDataToFileSystem(int progressStart, int progressEnd)
        {
            LoadSaveProgress = progressStart;

            //Delete all current data files
            if (Directory.Exists(_dataDirectory))
            {
                DirectoryInfo dataDi = new DirectoryInfo(_dataDirectory);
                FileInfo[] dataFiles = dataDi.GetFiles();
                if (dataFiles.Length > 0)
                {
                    // Each file's share is whole-number division of 30. Example: 3 files give 10
                    // each, and a 21 to 80 range adds 59*10/100 = 5 per file; more than 30 files
                    // gives 0.
                    int progressDelta = 30 / dataFiles.Length; //30%
                    foreach (FileInfo file in dataFiles)
                    {
                        file.Delete();
                        LoadSaveProgress += (progressEnd - progressStart) * progressDelta / 100;
                        if (_close) { break; }
                    }
                    // Returning here leaves the directory partly emptied; the callers then skip
                    // writing config.xml.
                    if (_close) { return; }
                }
            }
            // Sets an absolute 30, not a value scaled to the caller's range.
            LoadSaveProgress = 30;

            // Every id is fetched one at a time; ids whose data comes back null get no file, but
            // progress still advances.
            Guid[] dataIds = _configurationHandler.LoadAllConfigurationDataIds();
            if (dataIds.Length > 0)
            {
                // Example: 7 ids give 70/7 = 10 per id before scaling to the range.
                int progressDelta = 70 / dataIds.Length; //70%
                foreach (Guid id in dataIds)
                {
                    ConfigurationData data = _configurationHandler.LoadConfigurationData(id);
                    if (data != null)
                    {
                        using (StreamWriter sw = new StreamWriter(Path.Combine(_dataDirectory, data.Id.ToString())))
                        {
                            sw.Write(data.Data);
                        }
                    }
                    LoadSaveProgress += (progressEnd - progressStart) * progressDelta / 100;
                    if (_close) { return; }
                }
            }
            LoadSaveProgress = progressEnd;
        }

        /// <summary>
        /// Hands each child element of the root to the configurable with the same name and gives
        /// default settings to every configurable that had no element. A configurable that throws
        /// aborts the parse through a wrapping exception.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        private void ParseConfig(XmlNode xmlData, int progressStart, int progressEnd)
        {
            LoadSaveProgress = progressStart;
            List<IConfigurable> remainingConfigurableClasses = new List<IConfigurable>();
            remainingConfigurableClasses.AddRange(_configurableClasses.Values); //All configurable classes, that in the next step returns nothing in the config, needs to be loaded with default values. We only want to load the same class type once, there could be multiple entries in the config

            // Never divides by zero, because the constructor always registers at least two
            // classes. Example: 4 classes give 25 per step.
            int progressDelta = 100 / remainingConfigurableClasses.Count;
            if (xmlData.ChildNodes.Count > 0)
            {
                foreach (XmlNode xmlNode in xmlData.ChildNodes)
                {
                    if (!string.IsNullOrEmpty(xmlNode.Name))
                    {
                        IConfigurable configurableInstance;
                        // Elements are matched to configurables by exact, case-sensitive name.
                        if (_configurableClasses.TryGetValue(xmlNode.Name, out configurableInstance))
                        {
                            try
                            {
                                configurableInstance.LoadConfiguration(xmlNode);
                                // A second element with the same name loads the class again;
                                // List.Remove then finds nothing and does nothing.
                                remainingConfigurableClasses.Remove(configurableInstance);
                            }
                            catch (Exception ex)
                            {
                                // Classes not yet reached, and not yet defaulted, are left as they
                                // were, since the exception goes to the caller.
                                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Configurable class '{0}' failed because: {1}", configurableInstance.ToString(), ex.Message), ex);
                            }
                        }
                        else
                        {
                            Log.Info(this, string.Format(CultureInfo.InvariantCulture, "No configurable class for obsolete config node: {0}, skipping.", xmlNode.Name));
                        }
                    }
                    LoadSaveProgress += (progressEnd - progressStart) * progressDelta / 100;
                }
            }
            // Classes with no element in the XML, for example ones newly added since the file was
            // written, start from defaults.
            foreach (IConfigurable configurableClass in remainingConfigurableClasses)
            {
                configurableClass.CreateDefaultConfiguration();
                LoadSaveProgress += (progressEnd - progressStart) * progressDelta / 100;
            }
            LoadSaveProgress = progressEnd;
        }

        /// <summary>
        /// Asks each configurable for its part, merges the data lists and removed ids, and wraps
        /// every non-empty XML fragment under one "eventServer" root in dictionary order.
        /// ValidateConfig accepts that root when the document is read back.
        /// </summary>
        private Configuration PrepareConfig()
        {
            List<Configuration> configList = new List<Configuration>();
            List<ConfigurationData> configurationData = new List<ConfigurationData>();
            List<Guid> removedConfigurationData = new List<Guid>();

            foreach (IConfigurable configurableClass in _configurableClasses.Values)
            {
                configList.Add(configurableClass.SaveConfiguration());
            }

            configList.ForEach(x => configurationData.AddRange(x.ConfigurationData));
            configList.ForEach(x => removedConfigurationData.AddRange(x.RemovedConfigurationData));

            StringBuilder sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb, new XmlWriterSettings {Encoding = Encoding.UTF8}))
            {
                writer.WriteStartElement("eventServer");
                foreach (var configuration in configList)
                {
                    if (!string.IsNullOrWhiteSpace(configuration.ConfigXml))
                    {
                        // Each fragment is parsed from its UTF-8 bytes and copied whole into the
                        // combined document, so a malformed fragment throws here.
                        writer.WriteNode(new XmlTextReader(new MemoryStream(Encoding.UTF8.GetBytes(configuration.ConfigXml))), true);
                    }
                }
                writer.WriteEndElement();
            }
            return new Configuration(sb.ToString(), configurationData.ToArray(), removedConfigurationData.ToArray());
        }

        /// <summary>
        /// A missing file, text that is not a long, or a value DateTime.FromBinary rejects all give
        /// MinValue. MinValue is unequal to any real database timestamp, which makes Load start a
        /// sync.
        /// </summary>
        private DateTime ReadFileSystemTimestamp()
        {
            //Empty timestamp is min value
            if (File.Exists(_configFilename + ".timestamp"))
            {
                string timestampData;
                using (StreamReader sr = new StreamReader(_configFilename + ".timestamp"))
                {
                    timestampData = sr.ReadToEnd();
                }
                long binaryTimestamp;
                if (long.TryParse(timestampData, out binaryTimestamp))
                {
                    try
                    {
                        return DateTime.FromBinary(binaryTimestamp);
                    }
                    catch (ArgumentException) {}
                }
            }
            return DateTime.MinValue;
        }
        
        /// <summary>
        /// Background sync started by Load. SyncToDatabase upgrades disk settings and data into the
        /// database and then switches to the database cache unless disk mode is on.
        /// SyncToFileSystem rewrites the disk copy from the database. Only a full success sets
        /// _syncComplete, which lets ConfigThread resume.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        private void SyncThread(object dataObject)
        {
            Tuple<ConfigSyncAction, string> syncData = dataObject as Tuple<ConfigSyncAction, string>;
            try
            {
                // These checks throw into the catch below. A failed sync leaves _syncComplete
                // false, so ConfigThread keeps waiting and does not save.
                if (syncData == null)
                {
                    throw new Exception("dataObject is null");
                }
                if (syncData.Item2 == null)
                {
                    throw new Exception("No configuration present in sync data");
                }
                
                if (syncData.Item1 == ConfigSyncAction.SyncToDatabase)
                {
                    Log.Info(this, "Upgrading configuration from file system to the database has started.");
                    List<FileInfo> failesFileInfoes;
                    DateTime upgradeTimestamp;

                    // Guid-named files from the legacy directory are copied into the data
                    // directory and then deleted, under the cache lock so the cache never sees a
                    // half-moved file; other names stay where they are.
                    if (Directory.Exists(_legacyDataDirectory))
                    {
                        DirectoryInfo dataDi = new DirectoryInfo(_legacyDataDirectory);
                        FileInfo[] dataFiles = dataDi.GetFiles();
                        foreach (FileInfo file in dataFiles)
                        {
                            Guid id = Guid.Empty;
                            if (Guid.TryParse(file.Name, out id))
                            {
                                Log.Debug("Config", string.Format("Moving displaydata file: {0}", id));
                                _managableConfigurableDataCache.ExecuteWhileLocked(() =>
                                {
                                    File.Copy(file.FullName, Path.Combine(_dataDirectory, id.ToString()), true);
                                    File.Delete(file.FullName);
                                });
                            }
                            // The abort is checked after each file, so files already moved stay in
                            // the data directory.
                            if (_close)
                            {
                                Log.Info(this, "Upgrading configuration from file system to the database was aborted, will try again next restart.");
                                return;
                            }
                        }
                    }

                    //Step 1.
                    failesFileInfoes = new List<FileInfo>();
                    // Step 1: lists the data directory and keeps only files whose whole name
                    // parses as a Guid.
                    if (Directory.Exists(_dataDirectory))
                    {
                        DirectoryInfo dataDi = new DirectoryInfo(_dataDirectory);
                        Guid id = Guid.Empty;
                        failesFileInfoes = new List<FileInfo>(dataDi.GetFiles()); //Only files with valid Guid as filename
                        failesFileInfoes.RemoveAll(x => !Guid.TryParse(x.Name, out id));
                    }

                    //Step 2.
                    upgradeTimestamp = DateTime.UtcNow;
                    IConfigurationDataReader fileSystemConfigurationDataReader = new FileSystemConfigurationDataReader(failesFileInfoes.ToArray());
                    lock (_currentConfigurationDataReaderLock)
                    {
                        _currentConfigurationDataReaders.Add(fileSystemConfigurationDataReader);
                    }
                    try
                    {
                        if (_close)
                        {
                            Log.Info(this, "Upgrading configuration from file system to the database was aborted, will try again next restart.");
                            return;
                        }

                        DateTime timestamp;
                        // Writes the XML and the file data to the database, passing the expected
                        // current timestamp. On success the returned timestamp is written to the
                        // timestamp file, so the two stores compare equal at the next Load.
                        if (_configurationHandler.SaveConfigurationFromFileSystem(new Configuration(syncData.Item2), upgradeTimestamp, _configurationTimestamp, fileSystemConfigurationDataReader, out timestamp))
                        {
                            _configurationTimestamp = timestamp;
                            using (StreamWriter sw = new StreamWriter(_configFilename + ".timestamp", false))
                            {
                                sw.Write(timestamp.ToBinary());
                            }
                            _syncComplete = true;
                        }
                        else
                        {
                            // A false result caused by Close counts as an abort. Any other false
                            // result is taken as a configuration already in the database and
                            // logged as an error.
                            if (_close)
                            {
                                //Migration was aborted, will will try again next time
                                Log.Info(this, "Upgrading configuration from file system to the database was aborted, will try again next restart.");
                                return;
                            }
                            throw new Exception("Unable to write configuration to the database during upgrade, the configuration allready exists.");
                        }
                    }
                    finally
                    {
                        // Unregistered on every path, including aborts and exceptions, so Close
                        // never flags a finished reader.
                        lock (_currentConfigurationDataReaderLock)
                        {
                            _currentConfigurationDataReaders.Remove(fileSystemConfigurationDataReader);
                        }
                    }
                    //Step 3.
                    if (!_loadConfigurationFileSystem)
                    {
                        SetNewManagableConfigurableDataCache(new DatabaseConfigurableDataCache());
                    }
                    Log.Info(this, "Upgrading configuration from file system to the database has completed successfully.");
                }
                else if (syncData.Item1 == ConfigSyncAction.SyncToFileSystem)
                {
                    Log.Info(this, "File system configuration is out-of-sync, synchronization from database has started.");
                    // The data files take progress 1 to 80, config.xml and the timestamp 81 to
                    // 100, written with the database timestamp held in _configurationTimestamp.
                    SyncConfigurationDataToFileSystem(1, 80);
                    if (_close)
                    {
                        Log.Info(this, "File system configuration is out-of-sync, synchronization from database was aborted, will try again next restart.");
                        return;
                    }
                    SaveConfigurationToFileSystem(_configurationTimestamp, new Configuration(syncData.Item2), 81, 100);
                    Log.Info(this, "File system configuration is out-of-sync, synchronization from database has completed successfully.");
                    _syncComplete = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in sync thread with message: {0}", ex.Message), ex);
            }
            finally
            {
                // Cleared on every path; ConfigThread treats a non-null _syncThread as a sync in
                // progress.
                _syncThread = null;
            }
        }

        /// <summary>
        /// Installs a new data cache under _lock. The new cache is started and handed to every
        /// configurable before the old cache is closed and disposed, so no configurable is left
        /// holding a closed cache.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        private void SetNewManagableConfigurableDataCache(ManagableConfigurableDataCache managableConfigurableDataCache)
        {
            lock (_lock)
            {
                ManagableConfigurableDataCache previousManagableConfigurableDataCache = _managableConfigurableDataCache;
                _managableConfigurableDataCache = managableConfigurableDataCache;
                _managableConfigurableDataCache.Start();
                _configurableClasses.Values.ToList().ForEach(x => x.SetConfigurationDataCache(_managableConfigurableDataCache));
                if (previousManagableConfigurableDataCache != null)
                {
                    previousManagableConfigurableDataCache.Close();
                    previousManagableConfigurableDataCache.Dispose();
                }
            }
        }

        /// <summary>
        /// LoadXml throws on malformed text. A document is accepted only with a "centralconfig"
        /// root or the older "eventServer" root that PrepareConfig writes.
        /// </summary>
        private XmlNode ValidateConfig(string data)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(data);
            XmlNode rootNode = xmlDoc["centralconfig"];
            if (rootNode != null)
                return rootNode;
            //NOTE: legacy
            rootNode = xmlDoc["eventServer"];
            if (rootNode != null)
                return rootNode;
            throw new Exception("Root node not found");
        }

        /// <summary>
        /// Runs once and picks the source. The database copy is used unless disk mode is on.
        /// Otherwise config.xml is tried, then ".previous", then defaults. A background sync starts
        /// when the two stores differ. Returns false only when the chosen path fails, with the
        /// error logged.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        internal bool Load()
        {
            // Set before the lock, so a caller waiting on _lock already reports Loading.
            _configAction = ConfigAction.Loading;
            try
            {
                LoadSaveProgress = 0;

                lock (_lock)
                {
                    if (_configLoaded)
                    {
                        return true;
                    }

                    // Null means the database holds no configuration, which sends loading to the
                    // disk path below.
                    Tuple<string, DateTime> loadedConfig = _configurationHandler.LoadConfiguration();
                    
                    if (loadedConfig != null)
                    {
                        //Use database configuration (if later then file system)
                        LoadSaveProgress = 10;
                        _configurationTimestamp = loadedConfig.Item2;
                        // The database copy wins outright. Its timestamp is compared with the disk
                        // timestamp, and any difference, such as a missing timestamp file giving
                        // MinValue, starts a SyncToFileSystem.
                        if (!_loadConfigurationFileSystem)
                        {
                            //NOTE: no file system locking here, final cleanup/sync will do the file system locking
                            try
                            {
                                XmlNode rootNode = ValidateConfig(loadedConfig.Item1);
                                ParseConfig(rootNode, 11, 100); //90%

                                SetNewManagableConfigurableDataCache(new DatabaseConfigurableDataCache());
                                Log.Info(this, "Configuration has been loaded from the database.");

                                DateTime fileSystemTimestamp = ReadFileSystemTimestamp();
                                if (!_configurationTimestamp.Equals(fileSystemTimestamp))
                                {
                                    _syncThread = new Thread(SyncThread, ThreadConstants.DefaultThreadStackSize) { Name = "ConfigSyncThread" };
                                    _syncThread.Priority = ThreadPriority.Lowest;
                                    _syncThread.Start(new Tuple<ConfigSyncAction, string>(ConfigSyncAction.SyncToFileSystem, loadedConfig.Item1));
                                }
                                else
                                {
                                    _syncComplete = true;
                                }
                                _configLoaded = true;
                                return true;
                            }
                            catch (Exception ex)
                            {
                                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error loading configuration from database with message: {0}", ex.Message), ex);
                                // A database parse failure returns false without falling back to
                                // the disk copy.
                                return false;
                            }
                        }
                    }
                    // Reached when the database is empty or disk mode is on; in disk mode the disk
                    // copy is used even if the database copy is newer.
                    string dataPrevious = _configFilename + ".previous";
                    try
                    {
                        //Config.xml
                        if (File.Exists(_configFilename))
                        {
                            try
                            {
                                string data;
                                using (StreamReader sr = new StreamReader(_configFilename))
                                {
                                    data = sr.ReadToEnd();
                                }
                                LoadSaveProgress = 10;
                                XmlNode rootNode = ValidateConfig(data);
                                LoadSaveProgress = 20;
                                ParseConfig(rootNode, 21, 100); //80%

                                Log.Info(this, "Configuration has been loaded from the file system.");
                                SetNewManagableConfigurableDataCache(new FileConfigurableDataCache(new string[]{_dataDirectory, _legacyDataDirectory}));

                                DateTime fileSystemTimestamp = ReadFileSystemTimestamp();
                                // Example: database stamp T1 older than disk stamp T2, or no
                                // database copy at all, means the disk copy is newer. It is pushed
                                // to the database unless disk mode is on without database saving.
                                if (loadedConfig == null || (loadedConfig != null && loadedConfig.Item2 < fileSystemTimestamp))
                                {
                                    // Sync to database
                                    if (!_loadConfigurationFileSystem || (_loadConfigurationFileSystem && _saveConfigurationDatabase))
                                    {
                                        _syncThread = new Thread(SyncThread, ThreadConstants.DefaultThreadStackSize) { Name = "ConfigSyncThread" };
                                        _syncThread.Priority = ThreadPriority.Lowest;
                                        _syncThread.Start(new Tuple<ConfigSyncAction, string>(ConfigSyncAction.SyncToDatabase, data));
                                    }
                                    else
                                    {
                                        _syncComplete = true;
                                    }
                                }
                                else
                                {
                                    // The database copy is as new as the disk copy or newer, so no
                                    // sync runs and saving can start at once.
                                    _syncComplete = true;
                                }
                                _configLoaded = true;
                                return true;
                            }
                            catch (Exception ex)
                            {
                                // Falls through to the ".previous" backup instead of failing.
                                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error loading configuration file: {0} with message: {1}; Attempting to load backup.", Path.GetFileName(_configFilename), ex.Message), ex);
                            }
                        }

                        //Try previous (.previous)
                        if (File.Exists(dataPrevious))
                        {
                            try
                            {
                                string data;
                                using (StreamReader sr = new StreamReader(dataPrevious))
                                {
                                    data = sr.ReadToEnd();
                                }
                                LoadSaveProgress = 10;
                                XmlNode rootNode = ValidateConfig(data);
                                LoadSaveProgress = 20;
                                ParseConfig(rootNode, 21, 100); //80%
                                Log.Info(this, "Configuration has been loaded from the file system backup. (Original was missing or is invalid)");
                                SetNewManagableConfigurableDataCache(new FileConfigurableDataCache(new string[]{_dataDirectory, _legacyDataDirectory}));
                                DateTime fileSystemTimestamp = ReadFileSystemTimestamp();
                                if (loadedConfig == null || (loadedConfig != null && loadedConfig.Item2 < fileSystemTimestamp))
                                {
                                    if (!_loadConfigurationFileSystem || (_loadConfigurationFileSystem && _saveConfigurationDatabase))
                                    {
                                        _syncThread = new Thread(SyncThread, ThreadConstants.DefaultThreadStackSize) { Name = "ConfigSyncThread" };
                                        _syncThread.Priority = ThreadPriority.Lowest;
                                        _syncThread.Start(new Tuple<ConfigSyncAction, string>(ConfigSyncAction.SyncToDatabase, data));
                                    }
                                    else
                                    {
                                        _syncComplete = true;
                                    }
                                }
                                else
                                {
                                    _syncComplete = true;
                                }
                                _configLoaded = true;
                                return true;
                            }
                            catch (Exception ex)
                            {
                                // Falls through to defaults, which replace both file copies at the
                                // next save.
                                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error loading backup configuration file: {0} with message: {1}; Resetting to default.", Path.GetFileName(dataPrevious), ex.Message), ex);
                            }
                        }

                        //Load defaults
                        try
                        {
                            foreach (IConfigurable configurableClass in _configurableClasses.Values)
                            {
                                try
                                {
                                    // Each call is wrapped, so the log names the configurable that
                                    // failed.
                                    configurableClass.CreateDefaultConfiguration();
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception(string.Format(CultureInfo.InvariantCulture, "Configurable class '{0}' failed because: {1}", configurableClass.ToString(), ex.Message), ex);
                                }
                            }
                            _configurableClasses.Values.ToList().ForEach(x => x.CreateDefaultConfiguration());

                            Log.Info(this, "Default configuration created.");
                            // A default start uses the file cache in disk mode and the database
                            // cache otherwise; there is nothing to sync.
                            if (_loadConfigurationFileSystem)
                            {
                                SetNewManagableConfigurableDataCache(new FileConfigurableDataCache(new string[]{_dataDirectory, _legacyDataDirectory}));
                            }
                            else
                            {
                                SetNewManagableConfigurableDataCache(new DatabaseConfigurableDataCache());
                            }
                            _syncComplete = true;
                            _configLoaded = true;
                            return true;
                        }
                        catch (Exception ex)
                        {
                            // Failing here lets Load return false below, with no cache installed
                            // if the failure came before the swap.
                            Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error using default configuration with message: {0}", ex.Message), ex);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error loading configuration with message: {0}", ex.Message), ex);
                    }
                } // Lock
            }
            finally
            {
                // Runs for every return, including the early true when already loaded.
                _configAction = ConfigAction.None;
            }
            return false;
        }

        /// <summary>
        /// Only raises a flag; ConfigThread acts on it on its next pass once no sync is running.
        /// Callers can poll ReloadDone.
        /// </summary>
        internal void Reload()
        {
            _forceReload = true;
        }

        /// <summary>
        /// True again once ConfigThread's reload pass ends, including a failed or skipped one, so
        /// it says nothing about success.
        /// </summary>
        internal bool ReloadDone
        {
            get
            {
                return !_forceReload;
            }
        }

        /// <summary>
        /// Starts the save thread once. Nothing in this class resets _close, so a thread started
        /// after Stop leaves its loop at once.
        /// </summary>
        internal void Start()
        {
            if (_saveThread == null)
            {
                _saveThread = new Thread(ConfigThread, ThreadConstants.DefaultThreadStackSize) { Name = "ConfigSaveThread" };
                _saveThread.Start();
            }
        }

        /// <summary>
        /// Sets _close first so both loops end, then waits for each thread. Workers return at their
        /// next check of _close.
        /// </summary>
        internal void Stop()
        {
            _close = true;
            if (_saveThread != null && _saveThread.IsAlive)
            {
                _saveThread.Join();
                _saveThread = null;
            }
            if (_syncThread != null && _syncThread.IsAlive)
            {
                _syncThread.Join();
                _syncThread = null;
            }
        }

        /// <summary>
        /// Readers are flagged before Stop so a database upgrade in progress can stop and let the
        /// join below finish; the cache is disposed last, under _lock.
        /// </summary>
        internal void Close()
        {
            lock (_currentConfigurationDataReaderLock)
            {
                _currentConfigurationDataReaders.ForEach(x => x.Close = true);
            }
            Stop();
            lock (_lock)
            {
                if (_managableConfigurableDataCache != null)
                {
                    _managableConfigurableDataCache.Close();
                    _managableConfigurableDataCache.Dispose();
                    _managableConfigurableDataCache = null;
                }
            }
        }

        /// <summary>
        /// Returns a copy made under the lock, so callers cannot change the shared instance.
        /// </summary>
        internal GeneralSettings GetGeneralSettings()
        {
            lock (_generalSettingsLock)
            {
                return new GeneralSettings(_eventRetentionConfig)
                {
                    DaysToKeepClosedAlarms = _generalSettings.DaysToKeepClosedAlarms,
                    DaysToKeepLog = _generalSettings.DaysToKeepLog,
                    DaysToKeepAllOtherAlarms = _generalSettings.DaysToKeepAllOtherAlarms,
                    Trace = _generalSettings.Trace
                };
            }
        }

        /// <summary>
        /// Copies only the fields that differ. Retention and log changes go to the audit log, a log
        /// change also trims old logs and a Trace change updates tracing at once. One summary line
        /// names the VMS user from userIds when anything changed.
        /// </summary>
        internal void SetGeneralSettings(GeneralSettings newGeneralSettings, UserId[] userIds)
        {
            lock (_generalSettingsLock)
            {
                bool updated = false;
                if (_generalSettings.DaysToKeepClosedAlarms != newGeneralSettings.DaysToKeepClosedAlarms)
                {
                    _generalSettings.DaysToKeepClosedAlarms = newGeneralSettings.DaysToKeepClosedAlarms;
                    updated = true;

                    Server.Instance.AuditLogger().LogChangeClosedAlarmsKeepTime(userIds, newGeneralSettings.DaysToKeepClosedAlarms);
                }
                if (_generalSettings.DaysToKeepAllOtherAlarms != newGeneralSettings.DaysToKeepAllOtherAlarms)
                {
                    _generalSettings.DaysToKeepAllOtherAlarms = newGeneralSettings.DaysToKeepAllOtherAlarms;
                    updated = true;
                    Server.Instance.AuditLogger().LogChangeOtherAlarmsKeepTime(userIds, newGeneralSettings.DaysToKeepAllOtherAlarms);
                }
                if (_generalSettings.DaysToKeepLog != newGeneralSettings.DaysToKeepLog)
                {
                    _generalSettings.DaysToKeepLog = newGeneralSettings.DaysToKeepLog;
                    // Log files are trimmed right away using the new number of days to keep.
                    Log.DeleteLog(_generalSettings.DaysToKeepLog);

                    updated = true;
                    Server.Instance.AuditLogger().LogChangeLogKeepTime(userIds, newGeneralSettings.DaysToKeepLog);
                }
                if (_generalSettings.Trace != newGeneralSettings.Trace)
                {
                    _generalSettings.Trace = newGeneralSettings.Trace;
                    Log.Instance().SetTraceFlag(newGeneralSettings.Trace);

                    updated = true;
                }

                if (updated)
                {
                    UserId vmsUser = UserIdUtilities.FindVMSUserId(userIds);
                    Log.Info(this, String.Format(CultureInfo.InvariantCulture, "General settings updated By: {0}", vmsUser.Name));
                }
            }
        }

        /// <summary>
        /// Same fields as GetGeneralSettings, in the web service's type, read under the lock.
        /// </summary>
        internal VideoOS.Event.Server.WebService.Configuration.GeneralSettings GetGeneralSettingsWeb()
        {
            lock (_generalSettingsLock)
            {
                return new VideoOS.Event.Server.WebService.Configuration.GeneralSettings(
                    _generalSettings.DaysToKeepClosedAlarms,
                    _generalSettings.DaysToKeepAllOtherAlarms,
                    _generalSettings.DaysToKeepLog,
                    _generalSettings.Trace);
            }
        }

        /// <summary>
        /// Maps the web DaysToKeepLogs field onto DaysToKeepLog and applies the result through
        /// SetGeneralSettings. The nested lock is the same monitor taken again on this thread, so
        /// it does not deadlock.
        /// </summary>
        internal void SetGeneralSettingsWeb(VideoOS.Event.Server.WebService.Configuration.GeneralSettings generalSettingsWeb, UserId[] userIds)
        {
            if (_generalSettings != null)
            {
                lock (_generalSettingsLock)
                {
                    GeneralSettings generalSettings = new GeneralSettings(_eventRetentionConfig)
                                                          {
                                                              DaysToKeepClosedAlarms = generalSettingsWeb.DaysToKeepClosedAlarms,
                                                              DaysToKeepLog = generalSettingsWeb.DaysToKeepLogs,
                                                              DaysToKeepAllOtherAlarms = generalSettingsWeb.DaysToKeepAllOtherAlarms,
                                                              Trace = generalSettingsWeb.Trace
                                                          };
                    SetGeneralSettings(generalSettings, userIds);
                }
            }
            else
            {
                throw new ConfigurationServiceFaultException("Invalid parameter", ConfigurationFaultType.InvalidParameter);
            }
        }

        /// <summary>
        /// Restores the shared settings object under the same lock the getters and setters use.
        /// </summary>
        internal void ResetGeneralSettings()
        {
            lock (_generalSettingsLock)
            {
                _generalSettings.Reset();
            }
        }

        /// <summary>
        /// Saves on the caller's thread. A pending failed save is retried first, and new changes
        /// are gathered and written only if that retry succeeded, so saves stay in order. The inner
        /// lock on _lock is re-entered on the same thread.
        /// </summary>
        internal void Save()
        {
            lock (_lock)
            {
                bool saveSuccessful = true;
                if (_lastConfiguration != null)
                {
                    _configAction = ConfigAction.Saving;
                    try
                    {
                        saveSuccessful = SaveConfiguration(_lastConfiguration, 0, 100);

                        if (saveSuccessful)
                        {
                            _managableConfigurableDataCache.Saved();
                            _lastConfiguration = null;
                        }
                    }
                    finally
                    {
                        _configAction = ConfigAction.None;
                    }
                }

                if (saveSuccessful)
                {
                    // Same steps as the live save in ConfigThread, except that a failure here is
                    // not kept in _lastConfiguration for a retry.
                    bool shouldSave = _configurableClasses.Values.FirstOrDefault(x => x.ShouldSave) != null;
                    if (shouldSave)
                    {
                        lock (_lock)
                        {
                            Configuration configuration = PrepareConfig();
                            _managableConfigurableDataCache.AddLiveConfigurationData(configuration.ConfigurationData);
                            _configurableClasses.Values.ToList().ForEach(x => x.ConfigurationSaved());

                            if (configuration != null)
                            {
                                _configAction = ConfigAction.Saving;
                                try
                                {
                                    bool success = SaveConfiguration(configuration, 0, 100);

                                    if (success)
                                    {
                                        _managableConfigurableDataCache.Saved();
                                    }
                                }
                                finally
                                {
                                    _configAction = ConfigAction.None;
                                }
                            }
                        }
                    }
                }
            }
        }        
    }
}
