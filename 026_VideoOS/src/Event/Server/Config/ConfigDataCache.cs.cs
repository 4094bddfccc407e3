using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using VideoOS.Event.Server.Config.Data;
using VideoOS.Event.Server.DB.CommonDbHandlers;
using VideoOS.Event.Server.Diagnostics;
using VideoOS.Event.Server.Utils.Loggers;

namespace VideoOS.Event.Server.Config
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Represents a cache of configuration data.
    /// </summary>
    public abstract class ConfigurationDataCache
    {
        /// <summary>
        /// Gets the requested configuration data.
        /// </summary>
        /// <param name="id">The identifier of the requested configuration data.</param>
        /// <returns>The requested configuration data; otherwise <c>null</c>.</returns>
        public abstract string? GetConfigurationData(Guid id);
    }

    /// <summary>
    /// Represents a manageable abstract configuration data cache.
    /// </summary>
    public abstract class ManagableConfigurableDataCache : ConfigurationDataCache, IDisposable
    {
        #region Constants

        /// <summary>
        /// Cache entries whose last access is older than this many milliseconds (10 * 60 * 1000 =
        /// 600000, ten minutes) are dropped by the cleanup timer.
        /// </summary>
        private const int MAXIMUM_CACHE_DATA_TIMEOUT = 10 * 60 * 1_000;
        /// <summary>
        /// The cleanup pass runs once a minute, 60 * 1000 = 60000 milliseconds.
        /// </summary>
        private const int CLEANUP_TIMER_INTERVAL = 60 * 1_000;
        private const int DEFAULT_MAXIMUM_ITEM_COUNT = 100_000;
        /// <summary>
        /// Data longer than this many characters is never cached, only returned to the caller.
        /// </summary>
        private const int DEFAULT_MAXIMUM_ITEM_SIZE = 3_072;
        /// <summary>
        /// Percentage of the maximum item count that is evicted when the cache is full; with the
        /// default 100000 items, 10000 entries are removed at once.
        /// </summary>
        private const int SOFT_LIMIT_PERCENTAGE = 10;

        #endregion Constants

        #region Private Fields

        /// <summary>
        /// The <see cref="System.Timers.Timer"/> for cleanup process.
        /// </summary>
        private System.Timers.Timer _cleanUpTimer;

        /// <summary>
        /// Flag indicating that the cleanup timer is running or not.
        /// </summary>
        /// <remarks>1=running;0=not running</remarks>
        private int _cleanupTimerRunning;

        /// <summary>
        /// The synchronization point for the cleanup timer.
        /// </summary>
        /// <remarks>1=locked;0=unlocked</remarks>
        private int _cleanupTimerSyncPoint;

        /// <summary>
        /// Flag indicating in a Dispose has been called.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Cache for temporary storage of persisted cached configuration data.
        /// </summary>
        private Dictionary<Guid, ConfigurationDataCacheData> _cache;

        /// <summary>
        /// Cache for temporary storage of live cached configuration data.
        /// </summary>
        private Dictionary<Guid, string?> _liveCache;

        /// <summary>
        /// Object level <see cref="ReaderWriterLockSlim"/>.
        /// </summary>
        private ReaderWriterLockSlim _lock;

        /// <summary>
        /// The maximum item count that the configuration data cache can hold.
        /// </summary>
        private readonly int _maximumItemCount;

        /// <summary>
        /// The maximum item size that the configuration data cache can hold.
        /// </summary>
        private readonly int _maximumItemSize;

        /// <summary>
        /// The maximum item count that the configuration data cache can hold during a soft limit.
        /// </summary>
        private readonly int _softLimit;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagableConfigurableDataCache"/> class.
        /// </summary>
        public ManagableConfigurableDataCache()
        {
            _cleanUpTimer = new System.Timers.Timer();

            _cache = new Dictionary<Guid, ConfigurationDataCacheData>();
            _liveCache = new Dictionary<Guid, string?>();
            // Recursion must be supported because Saved calls AddToCache while already holding the
            // write lock, and ExecuteWhileLocked may run an action that takes the lock again.
            _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

            // Get the maximum cache count from the configuration file.
            string? maximumCacheCountString = ConfigurationManager.AppSettings["MapCacheMaxCacheSize"];

            // A missing, non-numeric or negative setting falls back to the default; zero is
            // accepted and turns off the persisted cache, because AddToCache then returns at once.
            if (string.IsNullOrWhiteSpace(maximumCacheCountString) || !int.TryParse(maximumCacheCountString, out _maximumItemCount) || _maximumItemCount < 0)
            {
                _maximumItemCount = DEFAULT_MAXIMUM_ITEM_COUNT;
            }

            // Get the maximum configuration data item size from the configuration file.
            string? maximumConfigurationDataItemSizeString = ConfigurationManager.AppSettings["MapCacheMaxItemSize"];

            // Zero is accepted here and means any non-null data is too large to cache; only null
            // values can then be stored.
            if (string.IsNullOrWhiteSpace(maximumConfigurationDataItemSizeString) || !int.TryParse(maximumConfigurationDataItemSizeString, out _maximumItemSize) || _maximumItemSize < 0)
            {
                _maximumItemSize = DEFAULT_MAXIMUM_ITEM_SIZE;
            }

            // Calculate the soft limit.
            _softLimit = _maximumItemCount > 0 ? _maximumItemCount * SOFT_LIMIT_PERCENTAGE / 100 : 0;

            // The soft limit is kept at 1 or more, so a full cache always frees at least one slot.
            // With a maximum of 5 items, 5 * 10 / 100 = 0, which becomes 1.
            if (_softLimit <= 0)
            {
                _softLimit = 1;
            }
            else if (_softLimit > _maximumItemCount)
            {
                _softLimit = _maximumItemCount;
            }
        }

        #endregion Public Constructors

        #region Private methods

        /// <summary>
        /// Occurs when the <see cref="_cleanUpTimer"/> elapses.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="e">The event arguments.</param>
        private void OnCleanUpTimerElapsed(object? source, EventArgs e)
        {
            // Only one elapsed callback at a time may run the cleanup; an overlapping callback
            // sees the sync point already set and returns without doing anything. Close spins on
            // this flag.
            if (Interlocked.CompareExchange(ref _cleanupTimerSyncPoint, 1, 0) == 0)
            {
                try
                {
                    // Close clears this flag before it tears down the timer, so a callback that
                    // arrives late skips the cleanup.
                    if (_cleanupTimerRunning != 0)
                    {
                        // A write lock is needed since we are iterating through and modifying the contents of the cache.
                        _lock.EnterWriteLock();

                        try
                        {
                            // Copy all of the configuration data cache data that is not older then the maximum cache data timeout to a new dictionary.
                            _cache = _cache.Where(x => x.Value.LastAccess.AddMilliseconds((Double)MAXIMUM_CACHE_DATA_TIMEOUT) >= DateTime.UtcNow).ToDictionary(o => o.Key, o => o.Value);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error cleaning up cached configuration cache with message: {0}", ex.Message), ex);
                        }
                        finally
                        {
                            _lock.ExitWriteLock();
                        }
                    }
                }
                finally
                {
                    Interlocked.Exchange(ref _cleanupTimerSyncPoint, 0);
                }

                // Restart the cleanup timer that has been stopped.
                if (_cleanupTimerRunning != 0)
                {
                    // The timer is started again only while the cache is still running. The
                    // handler does not stop the timer itself, so this Start call only matters if
                    // something else has stopped it.
                    _cleanUpTimer.Start();
                }
            }
        }

        #endregion Private methods

        #region Protected Methods

        /// <summary>
        /// Adds the configuration data to the cache.
        /// </summary>
        /// <param name="id">The identifier of the configuration data.</param>
        /// <param name="data">The configuration data.</param>
        protected void AddToCache(Guid id, string? data)
        {
            // Oversized data and a zero item count skip caching silently; callers still return the
            // data they loaded.
            if ((data != null && data.Length > _maximumItemSize) || _maximumItemCount <= 0)
            {
                return;
            }

            _lock.EnterWriteLock();

            try
            {
                // Every add is counted as a miss, because adds happen after a lookup has failed,
                // and also when Saved moves live data into the cache.
                PerformanceCounters.MapCacheMissPerSec.Increment();

                // If the configuration data already exists in the cache, update it.
                if (_cache.TryGetValue(id, out ConfigurationDataCacheData? configurationDataCacheData))
                {
                    // Updating an existing entry keeps its LastAccess time, so an updated item is
                    // not treated as recently used.
                    configurationDataCacheData.Data = data;
                }
                else
                {
                    // If the cache is full.
                    if (_cache.Count == _maximumItemCount)
                    {
                        PerformanceCounters.MapCacheOverflowPerSec.Increment();

                        // Remove the least recently accessed configuration data cache data, keeping the most recently accessed.
                        _cache = _cache.OrderByDescending(x => x.Value.LastAccess).Take(_cache.Count - _softLimit).ToDictionary(o => o.Key, o => o.Value);
                    }

                    // After checking that we are within the limit, add the configuration data to the cache.
                    if (_cache.Count < _maximumItemCount)
                    {
                        _cache.Add(id, new ConfigurationDataCacheData(data));
                    }
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="ManagableConfigurableDataCache"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Close can set the timer and the lock to null, so both are checked before
                    // they are disposed.
                    if (_cleanUpTimer != null)
                    {
                        _cleanUpTimer.Dispose();
                    }

                    if (_lock != null)
                    {
                        _lock.Dispose();
                    }
                }

                _disposed = true;
            }
        }

        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Adds live configuration data to the live cache.
        /// </summary>
        /// <param name="configurationData">The <see cref="ConfigurationData"/>[] to add.</param>
        public void AddLiveConfigurationData(ConfigurationData[] configurationData)
        {
            if (configurationData == null)
            {
                throw new ArgumentNullException("configurationData");
            }

            _lock.EnterWriteLock();

            try
            {
                foreach (ConfigurationData item in configurationData)
                {
                    // Repeated ids overwrite earlier entries, so the last item in the array wins.
                    // Live entries are kept until Saved or ClearCache, and no size or count limit
                    // applies to them.
                    _liveCache[item.Id] = item.Data;
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Clears the configuration data cache.
        /// </summary>
        public void ClearCache()
        {
            _lock.EnterWriteLock();

            try
            {
                _cache.Clear();
                _liveCache.Clear();
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            // The running flag is cleared first so that a callback already in progress does not
            // restart the timer that is being disposed.
            Interlocked.Exchange(ref _cleanupTimerRunning, 0);

            _cleanUpTimer.Stop();
            _cleanUpTimer.Elapsed -= OnCleanUpTimerElapsed;
            _cleanUpTimer.Dispose();
            _cleanUpTimer = null;

            // Spin until we have exited the timer handler.
            while (_cleanupTimerSyncPoint != 0)
            {
                Thread.Sleep(10);
            }

            if (_lock != null)
            {
                _lock.Dispose();
                _lock = null;
            }
        }

        /// <summary>
        /// Executes the specified action while the configuration cache is locked.
        /// </summary>
        /// <param name="action">The <see cref="Action"/> to execute.</param>
        public void ExecuteWhileLocked(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // A write lock is taken, so the action runs while no reader or cache update can
            // proceed.
            _lock.EnterWriteLock();

            try
            {
                action();
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Gets the configuration data.
        /// </summary>
        /// <param name="id">The identifier of the configuration data to get.</param>
        /// <returns>Configuration data if it is in cache; otherwise <c>null</c>.</returns>
        public override string? GetConfigurationData(Guid id)
        {
            _lock.EnterReadLock();

            try
            {
                // Live data takes priority over persisted data and is returned even when it is
                // null. Reads from the live cache do not count as cache hits.
                if (_liveCache.TryGetValue(id, out string? data))
                {
                    return data;
                }

                if (_cache.TryGetValue(id, out ConfigurationDataCacheData? configurationDataCacheData))
                {
                    PerformanceCounters.MapCacheHitsPerSec.Increment();
                    // LastAccess is changed while only the read lock is held, so concurrent
                    // readers may write it at the same time; the value is used only for expiry and
                    // eviction order.
                    configurationDataCacheData.LastAccess = DateTime.UtcNow;
                    return configurationDataCacheData.Data;
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }

            return null;
        }

        /// <summary>
        /// Indicated that the live data has been saved.
        /// </summary>
        public void Saved()
        {
            _lock.EnterWriteLock();

            try
            {
                // Store all mapping data in cache.
                foreach (KeyValuePair<Guid, string?> item in _liveCache)
                {
                    // Each entry passes through the same size and count limits, so oversized live
                    // data is discarded once the live cache is cleared.
                    AddToCache(item.Key, item.Value);
                }

                _liveCache.Clear();
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Starts the maintenance of configuration data cache.
        /// </summary>
        public void Start()
        {
            // The check and the set are two separate steps. Calling Start again while running does
            // nothing, so the handler is not attached twice.
            if (_cleanupTimerRunning == 0)
            {
                Interlocked.Exchange(ref _cleanupTimerRunning, 1);

                _cleanUpTimer.Elapsed += OnCleanUpTimerElapsed;
                _cleanUpTimer.Interval = CLEANUP_TIMER_INTERVAL;
                _cleanUpTimer.Start();
            }
        }

        #endregion Public Methods

        #region IDisposable Members

        /// <summary>
        /// Disposes of this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members
    }

    /// <summary>
    /// Represents a database configuration cache.
    /// </summary>
    public class DatabaseConfigurableDataCache : ManagableConfigurableDataCache
    {
        #region Private Fields

        /// <summary>
        /// The configuration handler.
        /// </summary>
        private ConfigurationHandler _configurationHandler;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseConfigurableDataCache"/> class.
        /// </summary>
        public DatabaseConfigurableDataCache()
        {
            // Create an instance of the configuration handler.
            _configurationHandler = new ConfigurationHandler();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Gets the configuration data.
        /// </summary>
        /// <param name="id">The identifier of the configuration data to get.</param>
        /// <returns>Configuration data if it is in cache; otherwise <c>null</c>.</returns>
        public override string? GetConfigurationData(Guid id)
        {
            try
            {
                // Check the super first.
                string? data = base.GetConfigurationData(id);
                // If we got something, return it.
                if (data != null)
                {
                    return data;
                }

                // We haven't found a match in the cache, try to get a match from the database.
                ConfigurationData? configurationData = _configurationHandler.LoadConfigurationData(id);

                if (configurationData != null)
                {
                    data = configurationData.Data;
                    // Add it to the cache.
                    AddToCache(id, data);
                    return data;
                }
            }
            catch (Exception e)
            {
                // Database errors are logged and reported as null, the same result as a missing
                // id.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error loading configuration data with id: {0} from database with message: {1}", id, e.Message), e);
            }

            return null;
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Represents a file configuration cache.
    /// </summary>
    public class FileConfigurableDataCache : ManagableConfigurableDataCache
    {
        #region Private Fields

        /// <summary>
        /// Directories where the configuration data is stored.
        /// </summary>
        private string[] _dataDirectories;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FileConfigurableDataCache"/> class.
        /// </summary>
        /// <param name="dataDirectories">The data directories.</param>
        public FileConfigurableDataCache(string[]? dataDirectories)
        {
            // Null becomes an empty array, so lookups then consult only the in-memory caches.
            _dataDirectories = dataDirectories == null ? [] : dataDirectories;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Gets the configuration data.
        /// </summary>
        /// <param name="id">The identifier of the configuration data to get.</param>
        /// <returns>Configuration data if it is in cache; otherwise <c>null</c>.</returns>
        public override string? GetConfigurationData(Guid id)
        {
            try
            {
                // Check the super first.
                string? data = base.GetConfigurationData(id);
                // If we got something, return it.
                if (data != null)
                {
                    return data;
                }

                // Go through all data directories and try to find a file that matches the requested id.
                // If we find a match we use that and exit the loop.
                foreach (string directory in _dataDirectories)
                {
                    try
                    {
                        using StreamReader sr = new StreamReader(Path.Combine(directory, id.ToString()));
                        data = sr.ReadToEnd();
                        AddToCache(id, data);
                        return data;
                    }
                    catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
                    {
                        // This is not an error! We simply didn't find a matching file in that directory.
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error loading configuration data with filename: {0} with message: {1}", id, e.Message), e);
            }

            return null;
        }

        #endregion Public Methods
    }
}
