/*
 * Serves configuration data items by id from three layers in turn: items of a save not yet
 * confirmed, a bounded cache of stored items, and the repository, whose result is then cached. A
 * ReaderWriterLockSlim guards both dictionaries; reads take the read lock and every change takes
 * the write lock. The owner starts the one-shot cleanup timer once. It hands over live data with
 * AddLiveConfigurationData before writing, calls Saved after a successful write, and calls
 * ClearCache before a reload. Dispose stops the timer and waits for a running cleanup pass to
 * finish.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.EventServer.Common.Domain.Config.Data;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Logging;

namespace VideoOS.EventServer.Common.Infrastructure.Configuration
{
    /// <summary>
    /// The configuration data (large items kept beside the configuration xml, such as map
    /// definitions) that the configurable classes read: the data of a live save not yet stored,
    /// then a cache of the stored data, then the database. Cached items unread for ten minutes
    /// are dropped; a full cache drops its least recently read items down to the soft limit.
    /// </summary>
    public class DatabaseConfigurableDataCache : ConfigurationDataCache, IDisposable
    {
        /// <summary>
        /// Items unread for ten minutes expire; cleanup runs once a minute, so an item can stay for
        /// about eleven minutes.
        /// </summary>
        private const int MAXIMUM_CACHE_DATA_TIMEOUT = 10 * 60 * 1_000;
        private const int CLEANUP_TIMER_INTERVAL = 60 * 1_000;
        private const int DEFAULT_MAXIMUM_ITEM_COUNT = 100_000;
        /// <summary>
        /// Longest data, in characters, that is cached; longer items are fetched from the
        /// repository on every read.
        /// </summary>
        private const int DEFAULT_MAXIMUM_ITEM_SIZE = 3_072;
        private const int SOFT_LIMIT_PERCENTAGE = 10;

        private readonly IConfigurationRepository _configurationRepository;
        private readonly IPerformanceCounter _mapCacheMissPerSec;
        private readonly IPerformanceCounter _mapCacheOverflowPerSec;
        private readonly IPerformanceCounter _mapCacheHitsPerSec;
        private System.Timers.Timer _cleanUpTimer = new System.Timers.Timer();
        /// <summary>
        /// 1 while the timer should keep running; Start sets it and Dispose clears it.
        /// </summary>
        private int _cleanupTimerRunning;
        /// <summary>
        /// 1 while a cleanup pass runs; it keeps passes from overlapping and lets Dispose wait for
        /// one to end.
        /// </summary>
        private int _cleanupTimerSyncPoint;
        private Dictionary<Guid, ConfigurationDataCacheData> _cache = new Dictionary<Guid, ConfigurationDataCacheData>();
        private readonly Dictionary<Guid, string> _liveCache = new Dictionary<Guid, string>();
        /// <summary>
        /// Recursion is needed because Saved holds the write lock while AddToCache takes it again.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private readonly int _maximumItemCount;
        private readonly int _maximumItemSize;
        private readonly int _softLimit;

        public DatabaseConfigurableDataCache(IConfigurationRepository configurationRepository, IPerformanceCounter mapCacheMissPerSec, IPerformanceCounter mapCacheOverflowPerSec, IPerformanceCounter mapCacheHitsPerSec)
        {
            _configurationRepository = configurationRepository;
            _mapCacheMissPerSec = mapCacheMissPerSec;
            _mapCacheOverflowPerSec = mapCacheOverflowPerSec;
            _mapCacheHitsPerSec = mapCacheHitsPerSec;
            // A missing, unparsable or negative setting gives the default; 0 turns the cache off.
            if (!int.TryParse(ConfigurationManager.AppSettings["MapCacheMaxCacheSize"], out _maximumItemCount) || _maximumItemCount < 0)
            {
                _maximumItemCount = DEFAULT_MAXIMUM_ITEM_COUNT;
            }
            if (!int.TryParse(ConfigurationManager.AppSettings["MapCacheMaxItemSize"], out _maximumItemSize) || _maximumItemSize < 0)
            {
                _maximumItemSize = DEFAULT_MAXIMUM_ITEM_SIZE;
            }
            // The soft limit is 10% of the maximum, at least 1 and at most the maximum: 100000
            // gives 10000; 5 gives 0, raised to 1; 0 gives 1.
            _softLimit = Math.Min(Math.Max(_maximumItemCount * SOFT_LIMIT_PERCENTAGE / 100, 1), Math.Max(_maximumItemCount, 1));
        }

        /// <summary>
        /// Null when the data is neither cached nor stored, or when the database fails (logged).
        /// </summary>
        public override string GetConfigurationData(Guid id)
        {
            _lock.EnterReadLock();
            try
            {
                // Live data wins over the cache, so readers get the newest unconfirmed items, and
                // such reads do not count as hits.
                if (_liveCache.TryGetValue(id, out string data))
                {
                    return data;
                }
                if (_cache.TryGetValue(id, out ConfigurationDataCacheData configurationDataCacheData))
                {
                    _mapCacheHitsPerSec.Increment();
                    // A hit refreshes LastAccess, which decides expiry and which items survive
                    // eviction.
                    configurationDataCacheData.LastAccess = DateTime.UtcNow;
                    return configurationDataCacheData.Data;
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }

            // The repository is called outside the lock, so two readers missing the same id may
            // both load it; AddToCache then updates the existing entry.
            try
            {
                ConfigurationData configurationData = _configurationRepository.LoadConfigurationData(id);
                if (configurationData != null)
                {
                    AddToCache(id, configurationData.Data);
                    return configurationData.Data;
                }
            }
            catch (Exception e)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error loading configuration data with id: {0} from database with message: {1}", id, e.Message), e);
            }
            return null;
        }

        private void AddToCache(Guid id, string data)
        {
            // Nothing is cached when the item is too long or the maximum count is 0; null data
            // skips the size check.
            if ((data != null && data.Length > _maximumItemSize) || _maximumItemCount <= 0)
            {
                return;
            }
            _lock.EnterWriteLock();
            try
            {
                _mapCacheMissPerSec.Increment();
                if (_cache.TryGetValue(id, out ConfigurationDataCacheData configurationDataCacheData))
                {
                    // An existing id gets the new data but keeps its LastAccess.
                    configurationDataCacheData.Data = data;
                    return;
                }
                if (_cache.Count >= _maximumItemCount)
                {
                    _mapCacheOverflowPerSec.Increment();
                    // Keeps the Count minus softLimit most recently read items. Example: maximum
                    // 100000 and soft limit 10000, so a full cache keeps 90000 and then adds the
                    // new item.
                    _cache = _cache.OrderByDescending(x => x.Value.LastAccess).Take(_cache.Count - _softLimit).ToDictionary(o => o.Key, o => o.Value);
                }
                _cache.Add(id, new ConfigurationDataCacheData(data));
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// The data of a save in progress; it is read from here until <see cref="Saved"/>.
        /// </summary>
        public void AddLiveConfigurationData(ConfigurationData[] configurationData)
        {
            _lock.EnterWriteLock();
            try
            {
                foreach (ConfigurationData item in configurationData)
                {
                    // The indexer overwrites an id that is already pending, so the latest save's
                    // data wins.
                    _liveCache[item.Id] = item.Data;
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// The live data is stored: it moves into the cache.
        /// </summary>
        public void Saved()
        {
            _lock.EnterWriteLock();
            try
            {
                // Items longer than the size limit are not cached, so after Clear they are read
                // from the repository.
                foreach (KeyValuePair<Guid, string> item in _liveCache)
                {
                    AddToCache(item.Key, item.Value);
                }
                _liveCache.Clear();
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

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

        public void Start()
        {
            if (Interlocked.Exchange(ref _cleanupTimerRunning, 1) == 0)
            {
                _cleanUpTimer.Elapsed += OnCleanUpTimerElapsed;
                _cleanUpTimer.Interval = CLEANUP_TIMER_INTERVAL;
                // One-shot: each pass restarts the timer when it ends, so the next pass starts a
                // full minute after the last one finished.
                _cleanUpTimer.AutoReset = false;
                _cleanUpTimer.Start();
            }
        }

        private void OnCleanUpTimerElapsed(object source, EventArgs e)
        {
            // Returns at once if a pass is already running.
            if (Interlocked.CompareExchange(ref _cleanupTimerSyncPoint, 1, 0) != 0)
            {
                return;
            }
            try
            {
                _lock.EnterWriteLock();
                try
                {
                    // Builds a new dictionary holding only items read within the last ten minutes.
                    _cache = _cache.Where(x => x.Value.LastAccess.AddMilliseconds(MAXIMUM_CACHE_DATA_TIMEOUT) >= DateTime.UtcNow).ToDictionary(o => o.Key, o => o.Value);
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
            }
            finally
            {
                Interlocked.Exchange(ref _cleanupTimerSyncPoint, 0);
            }
            // Restarts only while not disposed; once Dispose has nulled the field, the conditional
            // call does nothing.
            if (_cleanupTimerRunning != 0)
            {
                _cleanUpTimer?.Start();
            }
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref _cleanupTimerRunning, 0);
            _cleanUpTimer?.Dispose();
            _cleanUpTimer = null;
            // The running pass clears the sync point in its finally, so this loop returns only
            // after cleanup has left the cache.
            while (_cleanupTimerSyncPoint != 0)
            {
                Thread.Sleep(10);
            }
            GC.SuppressFinalize(this);
        }
    }
}
