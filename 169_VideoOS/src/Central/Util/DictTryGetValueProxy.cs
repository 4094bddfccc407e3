/*
 * Wraps a lookup target so that a miss can trigger a refresh callback and one retry, while
 * rate-limiting refreshes. A global last-refresh timestamp, guarded by a reader-writer lock,
 * blocks any refresh within updateTimeout of the previous one. A per-key timestamp dictionary
 * blocks a second refresh for the same key within keyLifeSpan. Timestamps are recorded before the
 * callback runs, so a refresh whose callback throws still counts toward both limits.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace VideoOS.Central.Util
{
    public class DictTryGetValueProxy<TKey, TValue> : IDictTryGetValue<TKey, TValue>, IDisposable
    {
        readonly IDictTryGetValue<TKey, TValue> _target;
        readonly Action _updateTarget;
        readonly TimeSpan _updateTimeout;
        readonly TimeSpan _keyLifeSpan;
        readonly ILogger _logger;
        /// <summary>
        /// Starts at construction time, so the first refresh can only happen once updateTimeout has
        /// passed after the proxy is built.
        /// </summary>
        DateTime _lastUpdateAt = DateTime.UtcNow;
        readonly ReaderWriterLockSlim _locker = new ReaderWriterLockSlim();
        /// <summary>
        /// Per-key time of the last refresh attempt; entries older than keyLifeSpan are pruned
        /// after each refresh.
        /// </summary>
        readonly ConcurrentDictionary<TKey, DateTime> _keyLastCheckedAt = new ConcurrentDictionary<TKey, DateTime>();

        public static DictTryGetValueProxy<TKey, TValue> Create(
            IDictTryGetValue<TKey, TValue> target,
            Action updateTarget,
            TimeSpan updateTimeout,
            TimeSpan keyLifeSpan,
            ILogger logger)
        {
            return new DictTryGetValueProxy<TKey, TValue>(
                target,
                updateTarget,
                updateTimeout,
                keyLifeSpan,
                logger
                );
        }

        public DictTryGetValueProxy(
            IDictTryGetValue<TKey, TValue> target,
            Action updateTarget,
            TimeSpan updateTimeout,
            TimeSpan keyLifeSpan,
            ILogger logger)
        {
            _target = target ?? throw new ArgumentNullException(nameof(target));
            _updateTarget = updateTarget ?? throw new ArgumentNullException(nameof(updateTarget));
            _updateTimeout = updateTimeout;
            _keyLifeSpan = keyLifeSpan;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Example with updateTimeout 10s and keyLifeSpan 60s: a miss 20s after the last refresh
        /// passes the global check. If this key triggered a refresh 30s ago, false is returned
        /// without refreshing; otherwise the target is refreshed and the second lookup's result is
        /// returned.
        /// </summary>
        public bool TryGetValue(TKey key, out TValue value)
        {
            // Initial try to lookup a key
            if (TryGetValue(key, out value, "first try"))
                return true;

            var now = DateTime.UtcNow;

            // Check if last update has been performed recently
            if(UpdatePerfomedTooSoon(now))
                return false;

            // Check if last update of this key has been performed recently
            if (UpdatePerfomedForThisKeyTooSoon(key, now))
                return false;

            // Before checks have been passed:
            // Update new calling attempt timestamp in state for this key
            UpdateInternalState(key, now);

            // Trigger update of the target
            UpdateTarget();

            // Remove Keys that are out of LifeSpane
            RemoveExpiredKeys(now);

            // Second try to lookup a current key
            return TryGetValue(key, out value, "second try");
        }

        /// <summary>
        /// Lookups are not locked here; the number label only tags the miss in the log.
        /// </summary>
        bool TryGetValue(TKey key, out TValue value, string number)
        {
            var operationResult = (_target).TryGetValue(key, out value);
            if (!operationResult)
                _logger.LogInformation($"TryGetValue failed on {number}");

            return operationResult;
        }

        bool UpdatePerfomedTooSoon(DateTime now)
        {
            _locker.EnterReadLock();
            TimeSpan diff;
            bool updatePerfomedTooSoon;

            try
            {
                // Only the comparison runs under the read lock; logging happens after the lock is
                // released.
                diff = now - _lastUpdateAt;
                updatePerfomedTooSoon = diff < _updateTimeout;
            }
            finally
            {
                _locker.ExitReadLock();
            }

            if(updatePerfomedTooSoon)
                _logger.LogInformation($"UpdatePerfomedTooSoon. Passed only seconds of: {diff.TotalSeconds}");

            return updatePerfomedTooSoon;
        }

        bool UpdatePerfomedForThisKeyTooSoon(TKey key, DateTime now)
        {
            // A key never seen, or already pruned, yields false, so only the global timeout gates
            // it.
            var op = _keyLastCheckedAt.TryGetValue(key, out var timestamp) && now - timestamp < _keyLifeSpan;

            if(op)
                _logger.LogInformation($"UpdatePerfomedForThisKeyTooSoon. Key: {key}");

            return op;
        }

        void UpdateInternalState(TKey key, DateTime now)
        {
            // Inserts or overwrites with now, so the per-key window restarts on every refresh
            // attempt.
            _keyLastCheckedAt.AddOrUpdate(key, now, (k, v) => now);

            _locker.EnterWriteLock();
            try 
            { 
                _lastUpdateAt = now; 
            } 
            finally 
            { 
                _locker.ExitWriteLock(); 
            }
        }

        void UpdateTarget()
        {
            _updateTarget();
            _logger.LogInformation("Target Updated");
        }

        void RemoveExpiredKeys(DateTime now)
        {
            // Expired keys are gathered into a list before removal; an age exactly equal to
            // keyLifeSpan counts as expired, matching the strict less-than in the per-key check.
            _keyLastCheckedAt
                .Where(kvp => now - kvp.Value >= _keyLifeSpan)
                .Select(kvp => kvp.Key)
                .ToList()
                .ForEach(key => _keyLastCheckedAt.TryRemove(key, out _));
        }

        /// <summary>
        /// Lists keys that triggered a recent refresh attempt, not the keys held by the target.
        /// </summary>
        public ICollection<TKey> Keys => _keyLastCheckedAt.Keys;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the lock is disposed; a call with disposing false does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _locker?.Dispose();
            }
        }
    }
}
