/*
 * Keeps the event server's settings in step with the database. Load runs once at startup under
 * Lock. It reads the stored xml and timestamp, hands each child node of the root to the
 * configurable class whose ConfigurationName matches it, and then starts the data cache and gives
 * it to every class. Start launches a background thread that wakes every second. It reloads after
 * Reload or a failed reload; otherwise, when any class reports ShouldSave, it gathers every
 * class's xml into one document and saves it, keeping a failed document to retry. Each save passes
 * the last known timestamp, and a successful save replaces it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using VideoOS.Central.Util;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Config.Data;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Logging;

namespace VideoOS.EventServer.Common.Infrastructure.Configuration
{
    /// <summary>
    /// Loads the event server's configuration from the database into its configurable classes
    /// (each reads the child node of the root named by its ConfigurationName; a class without a
    /// node gets its default configuration), saves it back when one of them has changes (checked
    /// every 5 seconds; a failed save is retried every 10 seconds) and reloads it on request.
    /// </summary>
    public class ConfigurationSettingsService : IConfigurationSettingsService
    {
        /// <summary>
        /// Milliseconds between ShouldSave checks, and between retries of a failed save; the save
        /// thread measures both and wakes once a second, so the real gaps can be up to a second
        /// longer.
        /// </summary>
        private const int SAVE_INTERVAL = 5000;
        private const int SAVE_RETRY_INTERVAL = 10000;

        private readonly IConfigurationRepository _configurationRepository;
        private readonly DatabaseConfigurableDataCache _configurableDataCache;
        private Thread _saveThread;
        private volatile bool _close;
        private volatile bool _configLoaded;
        /// <summary>
        /// A prepared configuration whose save failed; while it is set, the thread retries it
        /// instead of preparing a new one, and Save writes it in place of the current settings.
        /// </summary>
        private volatile Domain.Configuration.Configuration _lastConfiguration;
        /// <summary>
        /// Timestamp of the configuration last read or written, passed with every save; Load,
        /// ReloadConfiguration and each successful save update it.
        /// </summary>
        private DateTime _configurationTimestamp = new DateTime(1753, 1, 1);
        private volatile bool _forceReload;
        private volatile bool _reloadFailed;
        /// <summary>
        /// These volatile fields are written by the save thread or a loading caller and read from
        /// other threads through LoadSaveProgress, ReloadDone and ConfigAction.
        /// </summary>
        private volatile int _loadSaveProgress;
        private volatile ConfigAction _configAction;

        /// <summary>
        /// Held while the configuration is loaded, saved or reloaded, and by subclasses while they
        /// change their settings.
        /// </summary>
        protected object Lock { get; } = new object();

        /// <summary>
        /// The configurable classes by their configuration names (unique).
        /// </summary>
        protected Dictionary<string, IConfigurable> ConfigurableClasses { get; }

        protected IAuditLogger AuditLogger { get; }

        public ConfigurationSettingsService(IConfigurationRepository configurationRepository, IConfigurable[] configurableClasses,
            IPerformanceCounter mapCacheMissPerSec, IPerformanceCounter mapCacheOverflowPerSec, IPerformanceCounter mapCacheHitsPerSec, IAuditLogger auditLogger)
        {
            _configurationRepository = configurationRepository;
            // ToDictionary throws ArgumentException when two classes share a ConfigurationName, so
            // duplicates fail construction; lookups by node name are case-sensitive.
            ConfigurableClasses = configurableClasses.ToDictionary(x => x.ConfigurationName);
            AuditLogger = auditLogger;
            _configurableDataCache = new DatabaseConfigurableDataCache(configurationRepository, mapCacheMissPerSec, mapCacheOverflowPerSec, mapCacheHitsPerSec);
        }

        /// <summary>
        /// Percent of the running load, save or reload; values above 100 are capped.
        /// </summary>
        public int LoadSaveProgress
        {
            get => _loadSaveProgress;
            // Example: setting 150 reads back as 100; lower values, including negatives, pass
            // through.
            private set => _loadSaveProgress = value > 100 ? 100 : value;
        }

        public ConfigAction ConfigAction => _configAction;

        /// <summary>
        /// Loads once: from the database, or the defaults when it holds no configuration yet.
        /// False when the stored configuration cannot be read or parsed (logged).
        /// </summary>
        public bool Load()
        {
            // Set before the try so that the finally resets it to None on the early return and on
            // failure too.
            _configAction = ConfigAction.Loading;
            try
            {
                LoadSaveProgress = 0;
                lock (Lock)
                {
                    // A second call returns true without touching the database or the classes.
                    if (_configLoaded)
                    {
                        return true;
                    }
                    Tuple<string, DateTime> loadedConfig = _configurationRepository.LoadConfiguration();
                    LoadSaveProgress = 10;
                    if (loadedConfig != null)
                    {
                        _configurationTimestamp = loadedConfig.Item2;
                        // Progress goes 0, then 10 after the database read, then 11 to 100 across
                        // parsing.
                        ParseConfig(ValidateConfig(loadedConfig.Item1), 11, 100);
                        Log.Info(this, "Configuration has been loaded from the database.");
                    }
                    else
                    {
                        foreach (IConfigurable configurableClass in ConfigurableClasses.Values)
                        {
                            configurableClass.CreateDefaultConfiguration();
                        }
                        Log.Info(this, "Default configuration created.");
                    }
                    // The cache is started and handed to the classes only after they hold their
                    // configuration, parsed or default.
                    _configurableDataCache.Start();
                    ConfigurableClasses.Values.ToList().ForEach(x => x.SetConfigurationDataCache(_configurableDataCache));
                    // Set only after every step succeeded; an exception leaves it false, so a
                    // later Load starts again from the database.
                    _configLoaded = true;
                    LoadSaveProgress = 100;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error loading configuration from database with message: {0}", ex.Message), ex);
                return false;
            }
            finally
            {
                _configAction = ConfigAction.None;
            }
        }

        /// <summary>
        /// Asks the save thread to load the configuration again (another server changed it).
        /// </summary>
        public void Reload()
        {
            // Only a flag: the save thread performs the reload on its next pass, and ReloadDone
            // stays false until that attempt ends, whether it succeeds or fails.
            _forceReload = true;
        }

        public bool ReloadDone => !_forceReload;

        public void Start()
        {
            // A second Start does nothing while a thread object exists.
            if (_saveThread == null)
            {
                _saveThread = new Thread(ConfigThread, ThreadConstants.DefaultThreadStackSize) { Name = "ConfigSaveThread" };
                _saveThread.Start();
            }
        }

        /// <summary>
        /// Stops the save thread (the event server's stop, before its last Save).
        /// </summary>
        public void Stop()
        {
            // The thread checks this once per pass, so Join can wait about a second plus any save
            // or reload that is running.
            _close = true;
            if (_saveThread != null && _saveThread.IsAlive)
            {
                _saveThread.Join();
                _saveThread = null;
            }
        }

        public void Close()
        {
            // The thread stops before the cache is disposed, so it cannot reach the cache
            // afterwards.
            Stop();
            _configurableDataCache.Dispose();
        }

        /// <summary>
        /// Saves the configuration now, as the save thread does (the event server's normal stop).
        /// </summary>
        public void Save()
        {
            lock (Lock)
            {
                Domain.Configuration.Configuration configuration = _lastConfiguration;
                if (configuration == null)
                {
                    // With nothing pending, the current settings are collected; their data goes to
                    // the live cache first, so reads see it before the database holds it.
                    configuration = PrepareConfig();
                    _configurableDataCache.AddLiveConfigurationData(configuration.ConfigurationData);
                    // Each class is marked as saved before the write is attempted.
                    ConfigurableClasses.Values.ToList().ForEach(x => x.ConfigurationSaved());
                }
                if (SaveConfiguration(configuration))
                {
                    _configurableDataCache.Saved();
                    // Clearing it after success ends the thread's retries of that configuration.
                    _lastConfiguration = null;
                }
            }
        }

        private void ConfigThread()
        {
            try
            {
                // Both start at MinValue, so the first pass checks ShouldSave at once, and a
                // failed save waits the full retry interval from the time it failed.
                DateTime lastLiveSaveTime = DateTime.MinValue;
                DateTime lastPreparedSaveTime = DateTime.MinValue;
                while (!_close)
                {
                    // Reloading takes priority over saving; after a failed reload this branch runs
                    // on every pass, about once a second, until a reload succeeds.
                    if (_forceReload || _reloadFailed)
                    {
                        ReloadConfiguration();
                    }
                    else if (_lastConfiguration == null && lastLiveSaveTime.AddMilliseconds(SAVE_INTERVAL) < DateTime.UtcNow)
                    {
                        // When no class reports ShouldSave nothing is written, but the 5-second
                        // check still restarts.
                        if (ConfigurableClasses.Values.Any(x => x.ShouldSave))
                        {
                            lock (Lock)
                            {
                                Domain.Configuration.Configuration configuration = PrepareConfig();
                                // Readers see the new items right away through the live cache;
                                // Saved moves them into the regular cache only after the
                                // repository accepts the save.
                                _configurableDataCache.AddLiveConfigurationData(configuration.ConfigurationData);
                                ConfigurableClasses.Values.ToList().ForEach(x => x.ConfigurationSaved());
                                if (SaveConfiguration(configuration))
                                {
                                    _configurableDataCache.Saved();
                                }
                                else
                                {
                                    // The same document is kept and no new one is prepared until
                                    // it is written, so changes made meanwhile wait for a later
                                    // pass after that retry succeeds.
                                    _lastConfiguration = configuration;
                                    lastPreparedSaveTime = DateTime.UtcNow;
                                }
                            }
                        }
                        lastLiveSaveTime = DateTime.UtcNow;
                    }
                    else if (_lastConfiguration != null && lastPreparedSaveTime.AddMilliseconds(SAVE_RETRY_INTERVAL) < DateTime.UtcNow)
                    {
                        // The retry time is taken before the attempt, so retries start at least 10
                        // seconds apart however long a save takes.
                        lastPreparedSaveTime = DateTime.UtcNow;
                        lock (Lock)
                        {
                            if (SaveConfiguration(_lastConfiguration))
                            {
                                _configurableDataCache.Saved();
                                _lastConfiguration = null;
                            }
                        }
                    }
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                // Any exception leaves the loop, so the thread ends after logging it.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in config save thread with message: {0}", ex.Message), ex);
            }
        }

        private void ReloadConfiguration()
        {
            // The whole reload runs under Lock, so Save and subclasses changing settings wait for
            // it.
            lock (Lock)
            {
                Log.Info(this, "Reloading configuration from database started.");
                LoadSaveProgress = 0;
                _configAction = ConfigAction.Reloading;
                try
                {
                    Tuple<string, DateTime> loadedConfig = _configurationRepository.LoadConfiguration();
                    LoadSaveProgress = 10;
                    // When the database holds no configuration, the classes keep their current
                    // settings and the reload still counts as successful.
                    if (loadedConfig != null)
                    {
                        _configurationTimestamp = loadedConfig.Item2;
                        XmlNode rootNode = ValidateConfig(loadedConfig.Item1);
                        // Emptied before parsing so classes that read data while loading get
                        // stored items rather than old cached ones; live data of an unconfirmed
                        // save is dropped with it.
                        _configurableDataCache.ClearCache();
                        ParseConfig(rootNode, 11, 100);
                        // A pending failed save is discarded, since the configuration just read
                        // replaces it.
                        _lastConfiguration = null;
                    }
                    LoadSaveProgress = 100;
                    _reloadFailed = false;
                    Log.Info(this, "Reloading configuration from database succeeded.");
                }
                catch (Exception ex)
                {
                    Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error reloading configuration with message: {0}\nWill retry until succeeded.", ex.Message), ex);
                    _reloadFailed = true;
                }
                finally
                {
                    _configAction = ConfigAction.None;
                    // Reset even on failure, so ReloadDone turns true after every attempt;
                    // _reloadFailed is what keeps the retries going.
                    _forceReload = false;
                }
            }
        }

        /// <summary>
        /// False when another server saved a newer configuration first, or on an error (logged).
        /// </summary>
        private bool SaveConfiguration(Domain.Configuration.Configuration configuration)
        {
            _configAction = ConfigAction.Saving;
            try
            {
                LoadSaveProgress = 0;
                // The repository gets the current time and the last known timestamp and returns a
                // saved flag and a timestamp, which is kept only when saved.
                var (saved, timestamp) = _configurationRepository.SaveConfiguration(configuration, DateTime.UtcNow, _configurationTimestamp);
                if (saved)
                {
                    _configurationTimestamp = timestamp;
                }
                // Progress jumps from 0 to 100 because the write is a single call.
                LoadSaveProgress = 100;
                return saved;
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error saving configuration with message: {0}", ex.Message), ex);
                return false;
            }
            finally
            {
                _configAction = ConfigAction.None;
            }
        }

        private void ParseConfig(XmlNode xmlData, int progressStart, int progressEnd)
        {
            LoadSaveProgress = progressStart;
            // Every class that finds no node of its own is loaded with its defaults.
            List<IConfigurable> remainingConfigurableClasses = ConfigurableClasses.Values.ToList();
            foreach (XmlNode xmlNode in xmlData.ChildNodes)
            {
                // Node names must match a ConfigurationName exactly; nodes that no class claims
                // are logged and ignored.
                if (ConfigurableClasses.TryGetValue(xmlNode.Name, out IConfigurable configurableInstance))
                {
                    try
                    {
                        configurableInstance.LoadConfiguration(xmlNode);
                        // If a class's node appears twice it is loaded twice, and the second
                        // Remove finds nothing.
                        remainingConfigurableClasses.Remove(configurableInstance);
                    }
                    catch (Exception ex)
                    {
                        // One failing class aborts the parse: later nodes are not read and no
                        // defaults are created, and Load or ReloadConfiguration logs the failure.
                        throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "Configurable class '{0}' failed because: {1}", configurableInstance, ex.Message), ex);
                    }
                }
                else
                {
                    Log.Info(this, string.Format(CultureInfo.InvariantCulture, "No configurable class for obsolete config node: {0}, skipping.", xmlNode.Name));
                }
            }
            // Example: with classes A, B and C and only nodes A and C in the xml, B gets
            // CreateDefaultConfiguration.
            remainingConfigurableClasses.ForEach(x => x.CreateDefaultConfiguration());
            LoadSaveProgress = progressEnd;
        }

        private Domain.Configuration.Configuration PrepareConfig()
        {
            // Every class serializes itself, not only those with changes, so the document covers
            // every class that returns xml.
            List<Domain.Configuration.Configuration> configList = ConfigurableClasses.Values.Select(x => x.SaveConfiguration()).ToList();
            StringBuilder sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { Encoding = Encoding.UTF8 }))
            {
                writer.WriteStartElement("eventServer");
                // A class that returns blank xml adds no node, so on the next load it finds none
                // and gets its defaults.
                foreach (var configuration in configList.Where(x => !string.IsNullOrWhiteSpace(x.ConfigXml)))
                {
                    // Each fragment is parsed from its UTF-8 bytes and copied under the
                    // eventServer root; a fragment that is not well-formed throws XmlException
                    // here.
                    writer.WriteNode(new XmlTextReader(new MemoryStream(Encoding.UTF8.GetBytes(configuration.ConfigXml))), true);
                }
                writer.WriteEndElement();
            }
            // Removed items from all classes are collected as well; only ConfigurationData goes
            // into the live cache.
            return new Domain.Configuration.Configuration(sb.ToString(), configList.SelectMany(x => x.ConfigurationData).ToArray(),
                configList.SelectMany(x => x.RemovedConfigurationData).ToArray());
        }

        /// <summary>
        /// The root is "eventServer", or "centralconfig" of older versions.
        /// </summary>
        private static XmlNode ValidateConfig(string data)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(data);
            // The older "centralconfig" root is checked first, and either root gives ParseConfig
            // the same kind of child nodes; any other root throws, and LoadXml throws on malformed
            // xml.
            return xmlDoc["centralconfig"] ?? xmlDoc["eventServer"] ?? throw new InvalidDataException("Root node not found");
        }
    }
}
