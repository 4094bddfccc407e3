using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Domain.Security.Action;
using VideoOS.EventServer.Security.Data;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.Platform;
using static VideoOS.EventServer.Utils.TaskExtensions;

namespace VideoOS.EventServer.Security
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// A cache that serves a stale result while a single background recheck runs. At most one query
    /// per key is in flight at a time, tracked in _activeQueries.
    /// </summary>
    public abstract class AuthorizationTimeoutCache<T> :
        IAuthorizationTimeoutCache<T>
    {
        private Dictionary<T, AuthorizationTimeoutCacheData> _cache;
        private Dictionary<T, System.Threading.ManualResetEvent> _activeQueries;
        private System.Threading.ReaderWriterLockSlim _lock;
        private bool _disposed;
        private CancellationTokenSource _cancellationToken;

        /// <summary>
        /// The obsolete sweep re-arms itself 5000 ms after each pass until the cancellation token
        /// is cancelled.
        /// </summary>
        private const int OBSOLETE_LOOP_SLEEP_TIMER = 5000; // ms

        private readonly TimeSpan _timeoutObsoleteItem;
        private readonly TimeSpan _timeoutRecheckOkItem;
        private readonly TimeSpan _timeoutRecheckNotOkItem;
        private readonly TimeSpan _timeoutRecheckErrorItem;

        protected abstract AuthorizationType DoAuthorizationCheck(T key);

        protected abstract string Name { get; }

        protected AuthorizationTimeoutCache(TimeSpan timeoutObsoleteItem, TimeSpan timeoutRecheckOkItem, TimeSpan timeoutRecheckNotOkItem, TimeSpan timeoutRecheckErrorItem)
        {
            _cache = new Dictionary<T, AuthorizationTimeoutCacheData>();
            _activeQueries = new Dictionary<T, System.Threading.ManualResetEvent>();
            // Recursion is allowed because the sweep and the checks can re-enter the lock on the
            // same thread. RecheckCachedItem is called both under the read lock and under the
            // write lock.
            _lock = new System.Threading.ReaderWriterLockSlim(System.Threading.LockRecursionPolicy.SupportsRecursion);

            _timeoutObsoleteItem = timeoutObsoleteItem;
            _timeoutRecheckOkItem = timeoutRecheckOkItem;
            _timeoutRecheckNotOkItem = timeoutRecheckNotOkItem;
            _timeoutRecheckErrorItem = timeoutRecheckErrorItem;
        }

        /// <summary>
        /// Check whether an item requires the authorization to be rechecked
        /// </summary>
        /// <param name="key">the key to find in the cache</param>
        /// <param name="cachedData">cached data to check</param>
        /// <returns>true if the item requires an authorization recheck</returns>
        private bool RecheckCachedItem(T key, AuthorizationTimeoutCacheData cachedData)
        {
            DateTime now = DateTime.UtcNow;

            // Already someone is checking - do nothing
            if (_activeQueries.ContainsKey(key))
            {
                return false;
            }

            // OK, time to live has expired
            if (cachedData.Authorization == AuthorizationType.Ok && cachedData.LastChecked + _timeoutRecheckOkItem < now)
            {
                return true;
            }

            // Not Authorized, time to live has expired
            if (cachedData.Authorization == AuthorizationType.NotAuthorized && cachedData.LastChecked + _timeoutRecheckNotOkItem < now)
            {
                return true;
            }

            // Error with checking, time to live has expired
            if (cachedData.Authorization == AuthorizationType.Error && cachedData.LastChecked + _timeoutRecheckErrorItem < now)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Always removes the key from _activeQueries and signals its waiters, even when
        /// DoAuthorizationCheck's result is not stored, so that waiters never block forever.
        /// </summary>
        private AuthorizationType PerformAuthorizationCheck(T key)
        {
            // This is a slow call, so it is done without holding the lock
            AuthorizationType authorization = DoAuthorizationCheck(key);
            System.Threading.ManualResetEvent tmpAction = null;
            try
            {
                _lock.EnterWriteLock();
                try
                {
                    // Always refresh on OK and NotAuthorized
                    if (authorization == AuthorizationType.Ok || authorization == AuthorizationType.NotAuthorized)
                    {
                        _cache[key] = new AuthorizationTimeoutCacheData(authorization, DateTime.UtcNow);
                    }
                    else
                    {
                        // An Error result never overwrites a cached OK or NotAuthorized entry.
                        // That older answer keeps being served, but its timestamp is not
                        // refreshed, so it becomes due for a recheck again and ages toward removal
                        // by the sweep.
                        AuthorizationTimeoutCacheData existing;
                        if (_cache.TryGetValue(key, out existing))
                        {
                            // Only refresh if no old OK or NotAuthorized is present
                            if (existing.Authorization != AuthorizationType.Ok && existing.Authorization != AuthorizationType.NotAuthorized)
                            {
                                _cache[key] = new AuthorizationTimeoutCacheData(authorization, DateTime.UtcNow);
                            }
                        }
                        else
                        {
                            _cache[key] = new AuthorizationTimeoutCacheData(authorization, DateTime.UtcNow);
                        }
                    }
                    // Clear the object in the work-queue
                    if (_activeQueries.TryGetValue(key, out tmpAction))
                    {
                        _activeQueries.Remove(key);
                    }
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
            }
            finally
            {
                // Communicate the result back to the pending queries
                if (tmpAction != null)
                {
                    tmpAction.Set();
                }
            }

            return authorization;
        }

        /// <summary>
        /// Remove items from the cache that aren't rechecked for OBSOLETE_ITEM minutes - they are to be considered stale objects
        /// </summary>
        private void CheckForObsoleteCachedItems(CancellationToken cancellationToken)
        {
            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                try
                {
                    // Keys are collected first and removed afterwards because removing from a
                    // Dictionary while enumerating it throws.
                    List<T> obsoleteItemIds = new List<T>();
                    _lock.EnterWriteLock();
                    try
                    {
                        // Find all obsolete items in the collection and produce a list of them
                        foreach (KeyValuePair<T, AuthorizationTimeoutCacheData> item in _cache)
                        {
                            if ((item.Value.LastChecked + _timeoutObsoleteItem) < DateTime.UtcNow)
                            {
                                obsoleteItemIds.Add(item.Key);
                            }
                        }
                        // Clear all obsolete items from the collection
                        foreach (T current in obsoleteItemIds)
                        {
                            _cache.Remove(current);
                        }
                    }
                    finally
                    {
                        _lock.ExitWriteLock();
                    }
                }
                catch (System.OutOfMemoryException) { throw; }
                catch (Exception ex)
                {
                    Log.Error(
                        this,
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Error in {0} main inner loop with message: {1}",
                            Name,
                            ex.Message),
                        ex);
                }
                cancellationToken.ThrowIfCancellationRequested();
                // Check again after a delay
                Task.Factory.StartNew(() => { }, cancellationToken).ContinueAfterDelay(OBSOLETE_LOOP_SLEEP_TIMER, (x) => CheckForObsoleteCachedItems(cancellationToken));
            }
            catch (OperationCanceledException) { }
            catch (System.OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                Log.Error(
                    this,
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Error in {0} main loop with message: {1}",
                        Name,
                        ex.Message),
                    ex);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {                                        
                    if (_cancellationToken != null)
                    {
                        _cancellationToken.Cancel();
                        _cancellationToken.Dispose();
                    }

                    // Dispose all own resources
                    _lock.Dispose();
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Check whether a user has a specific permission (with asynchronous support for updating the value in the cache).
        /// </summary>
        /// <param name="key">the key to search for in the cache</param>
        /// <returns>The result of the authorization check</returns>
        public AuthorizationType CheckAuthorization(T key)
        {
            _lock.EnterReadLock();
            AuthorizationTimeoutCacheData cachedData;
            try
            {
                // Fast path under the read lock. A cache miss or an entry that is due for a
                // recheck falls through to the write-locked section.
                if (
                    _cache.TryGetValue(key, out cachedData) 
                    && !RecheckCachedItem(key, cachedData))
                {
                    // Fast exit - no cache problems or no recheck needed
                    return cachedData.Authorization;
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }

            ManualResetEvent action = null;
            bool startAction = false;
            _lock.EnterWriteLock();
            try
            {
                // The entry is checked again because another thread may have changed it between
                // releasing the read lock and taking the write lock.
                if (_cache.TryGetValue(key, out cachedData))
                {
                    #region Timeout object or do nothing - DRARIVEL is already working
                    // Current threaded work, timeout result
                    if (RecheckCachedItem(key, cachedData))
                    {
#pragma warning disable 4014
                        // Intentionally don't wait for the result of the task
                        _activeQueries[key] = new ManualResetEvent(false);
                        Task.Factory.StartNew(() => PerformAuthorizationCheck(key));
#pragma warning restore 4014
                    }
                    // Return the result (timeout or not)
                    return cachedData.Authorization;
                    #endregion
                }

                // Look for waiting tasks and if found - wait for their result
                if (!_activeQueries.TryGetValue(key, out action))
                {
                    // No result, create object and begin work (resume this thread to start DRARIVEL Update action)
                    startAction = true;
                    action = new ManualResetEvent(false);
                    _activeQueries[key] = action;
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }

            // Assign it to do the work on the current thread
            if (startAction)
            {
                return PerformAuthorizationCheck(key);
            }

            // Wait for the result of the non-current thread
            action.WaitOne();
            _lock.EnterReadLock();
            try
            {
                if (_cache.TryGetValue(key, out cachedData))
                {
                    return cachedData.Authorization;
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }

            // Something is wrong to get here
            return AuthorizationType.Error;
        }

        public IEnumerable<T> ActiveQueries
        {
            get
            {
                _lock.EnterReadLock();
                try
                {
                    return _activeQueries.Keys.ToList();
                }
                finally
                {
                    _lock.ExitReadLock();
                }
            }
        }

        public void Start()
        {
            // Calling Start again is ignored while the sweep is running. Close allows it to be
            // started again.
            if (_cancellationToken == null)
            {
                _cancellationToken = new CancellationTokenSource();
                Task.Factory.StartNew(() => CheckForObsoleteCachedItems(_cancellationToken.Token));                
            }
        }

        public void Close()
        {
            if (_cancellationToken != null)
            {
                _cancellationToken.Cancel();
                _cancellationToken.Dispose();
                _cancellationToken = null;
            }
        }
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
