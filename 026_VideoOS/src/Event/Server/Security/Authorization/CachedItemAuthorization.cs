/*
 * Caches per-user item authorization results and keeps them refreshed in the background. A
 * scheduler thread drains packet handler messages, bumps every cached user's requested revision on
 * a PackageHandlerMessage, and once per second turns users with a pending revision into
 * PrefetchTaskData entries on a shared queue, merging with any entry already queued for the same
 * SID. Four prefetch threads take these entries, ask the backend about all items in one
 * CheckAccess call and write the answers into that user's cache data. CheckAuthorization reads the
 * cache and falls back to a per-item fetch on a miss. _cacheLock guards the user dictionary, the
 * queue object's monitor guards the queue, and Close sets the exit flag, joins every thread and
 * empties both collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using VideoOS.Central.Util;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Security;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Security.Authorization;
using System.Linq;
using VideoOS.EventServer.Common.Domain;
using System.Globalization;

namespace VideoOS.Event.Server.Security.Authorization
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Caches the authorization results of items per user.
    /// A scheduler thread listens for package handler messages and schedules prefetch jobs for the cached users.
    /// Four prefetch threads check access to all items with the backend and update the cache of each user.
    /// Items that are not in the cache are checked directly when authorization is requested.
    /// </summary>
    public abstract class CachedItemAuthorization : ICachedItemAuthorization
    {
        /// <summary>
        /// Process-internal cache of security results
        /// </summary>
        private readonly Dictionary<string, UserCacheItem> _userDataCache = new Dictionary<string, UserCacheItem>(100);

        /// <summary>
        /// Processor threads which run the prefetch jobs
        /// </summary>
        private readonly Thread[] _prefetchThreads;

        /// <summary>
        /// Thread which schedules the prefetch jobs
        /// </summary>
        private readonly Thread _jobSchedulingThread;

        /// <summary>
        /// Request queue of prefetch jobs for the processing threads
        /// </summary>
        private Queue<PrefetchTaskData> PrefetchRequestQueue { get; } = new Queue<PrefetchTaskData>(500);

        /// <summary>
        /// Wait time in case of error in prefetch work item.
        /// </summary>
        private readonly int PREFETCH_ERROR_INTERVAL = 60000;

        /// <summary>
        /// Thread stop sentinel, should /only/ be set from within Close only
        /// </summary>
        private volatile bool _exit;

        /// <summary>
        /// Locking mechanism for the user cache data
        /// </summary>
        private readonly ReaderWriterLockSlim _cacheLock;

        /// <summary>
        /// Initial capacity of data containers per user.
        /// </summary>
        private const int UserCacheItemInitialSize = 10000;

        /// <summary>
        /// Prefixes every thread name and is the log category passed to Log.Debug.
        /// </summary>
        protected abstract string Name { get; }

        /// <summary>
        /// Read once per scheduling pass and copied to an array, so every task queued in that pass
        /// shares one snapshot; each tuple's first element is the id that the prefetch writes into
        /// the cache.
        /// </summary>
        protected abstract ReadOnlyCollection<Tuple<string, Guid>> AllItems { get; }

        /// <summary>
        /// Called by CheckAuthorization with the id after ConvertGuidString; false yields
        /// NonExisting without touching the cache or the backend.
        /// </summary>
        protected abstract bool ItemExists(string id);

        /// <summary>
        /// The scheduler registers for exactly these types; an override that adds types should also
        /// override HandlerPackageHandlerMessage, because the default handler acts only on
        /// PackageHandlerMessage.
        /// </summary>
        protected virtual IEnumerable<VideoOS.EventServer.Common.Infrastructure.MessageType> PacketHandlerMessageTypes
        {
            get
            {
                yield return VideoOS.EventServer.Common.Infrastructure.MessageType.PackageHandlerMessage;
            }
        }

        /// <summary>
        /// Backend calls, the clock, sleeping and packet handler access all go through this helper,
        /// so the internal constructor can supply another implementation.
        /// </summary>
        private ICachedItemAuthorizationHelper Helper { get; }

        protected ConfigHost ConfigHost => Helper.ConfigHost;

        /// <summary>
        /// Wraps the dependencies in HelperImpl, whose constructor throws ArgumentNullException if
        /// any of the three is null.
        /// </summary>
        protected CachedItemAuthorization(IPacketHandlerProvider packetHandlerProvider, ConfigHost configHost, ISecurityCommunication securityCommunication)
            : this(new HelperImpl(packetHandlerProvider, configHost, securityCommunication))
        {
        }

        /// <summary>
        /// The scheduler and prefetch threads start inside this base constructor, so they can call
        /// the abstract Name and AllItems before a derived constructor body has finished.
        /// </summary>
        internal CachedItemAuthorization(ICachedItemAuthorizationHelper helper)
        {
            Helper = helper ?? throw new ArgumentNullException(nameof(helper));
            // Recursive acquisition is allowed, so a thread that already holds the lock may take
            // it again without deadlocking.
            _cacheLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

            // Background threads do not keep the process alive if Close is never called.
            _jobSchedulingThread = new Thread(PrefetchSchedulerThread) { IsBackground = true };
            _jobSchedulingThread.Start();

            _prefetchThreads = new Thread[4];
            for (var i = 0; i < _prefetchThreads.Length; i++)
            {
                _prefetchThreads[i] = new Thread(RunPrefetchThread, ThreadConstants.DefaultThreadStackSize) { IsBackground = true };
                // The index 0 to 3 in the context is used only to make each worker's thread name
                // distinct.
                _prefetchThreads[i].Start(new PrefetchThreadContext(i));
            }
        }

        /// <summary>
        /// Runs one pass per second: drain messages, find users whose requested revision has moved,
        /// then queue or merge one task per such user. If GetPacketHandler returns null, the thread
        /// returns before its loop and this instance never queues a prefetch.
        /// </summary>
        private void PrefetchSchedulerThread()
        {
            Thread.CurrentThread.Name = string.Format(CultureInfo.InvariantCulture, "{0}_{1} (Security prefetch scheduler)", Name, Helper.Authority);
            var server = Helper.GetPacketHandler();
            if (server == null)
            {
                return;
            }
            var queue = server.Queue;
            var guidHost = Helper.GuidHost;
            // The handle returned here is needed for Count and Dequeue and is unregistered in the
            // finally block.
            var me = queue.RegisterRecipient(new List<VideoOS.EventServer.Common.Infrastructure.MessageType>(PacketHandlerMessageTypes));
            // reusable array of things to schedule for refresh
            var itemsToScheduleCopy = new List<PrefetchTaskData>(50);
            try
            {
                while (!_exit)
                {
                    // package handler messages
                    while (queue.Count(me) > 0)
                    {
                        var msg = queue.Dequeue(me);
                        if (msg != null)
                        {
                            // Only messages whose ServerId equals this host's GuidHost reach the
                            // handler; every other message is dequeued and dropped.
                            if (msg.ServerId.Equals(guidHost)) //ignore messages that are global
                            {
                                HandlerPackageHandlerMessage(msg);
                            }
                        }
                    }

                    // scheduling prefetch
                    itemsToScheduleCopy.Clear();
                    // A read lock is enough because CheckForScheduler changes only the item's own
                    // counters under the item's monitor, never the dictionary.
                    using (new ScopedReadLock(_cacheLock))
                    {
                        foreach (var item in _userDataCache)
                        {
                            var userCacheItem = item.Value;

                            // schedule if there's a revision to be fetched
                            if (userCacheItem.CheckForScheduler(Helper.UtcNow))
                            {
                                itemsToScheduleCopy.Add(new PrefetchTaskData(
                                        userCacheItem.LastRequestedRevision, item.Key));
                            }
                        }
                    }

                    if (itemsToScheduleCopy.Count > 0)
                    {
                        // Taken outside the queue lock so the AllItems getter does not run while
                        // workers are blocked on the queue.
                        var itemsToFetchCopy = AllItems.ToArray();

                        lock (PrefetchRequestQueue)
                        {
                            foreach (var itemToProcess in itemsToScheduleCopy)
                            {
                                // iterate, if user already scheduled, then update, else add to queue
                                var existingPrefetchRequest = PrefetchRequestQueue
                                        .FirstOrDefault(req => string.Equals(req.UserSid, itemToProcess.UserSid, StringComparison.Ordinal));

                                if (existingPrefetchRequest != null)
                                {
                                    existingPrefetchRequest.UpdateTask(itemToProcess.RevisionScheduled, itemsToFetchCopy);
                                }
                                else
                                {
                                    itemToProcess.ScheduledItems = itemsToFetchCopy;
                                    PrefetchRequestQueue.Enqueue(itemToProcess);
                                }
                            }

                            // Wakes every waiting worker; workers that find the queue already
                            // empty go back to waiting.
                            Monitor.PulseAll(PrefetchRequestQueue);
                        }
                    }

                    // Sets the scheduling cadence and also bounds how long Close waits for this
                    // thread to notice _exit before joining it.
                    Helper.ThreadSleep(1000);

                }
            }
            finally
            {
                // Unregistering in finally releases the recipient even if handling a message
                // throws.
                queue.UnregisterRecipient(me);
            }
        }

        /// <summary>
        /// Worker loop: take one task, resolve the user's cache item, query the backend for all
        /// scheduled items and store the answers with a single check time.
        /// </summary>
        private void RunPrefetchThread(object paramContext)
        {
            var context = (PrefetchThreadContext)paramContext;

            Thread.CurrentThread.Name = string.Format(CultureInfo.InvariantCulture, "{0}_{1} (Prefetch thread {2})", Name, Helper.Authority, context.Id);

            while (!_exit)
            {
                PrefetchTaskData request;
                lock (PrefetchRequestQueue)
                {
                    // The five-second timeout makes the worker recheck _exit even when no pulse
                    // arrives.
                    while (!_exit && PrefetchRequestQueue.Count == 0)
                    {
                        Monitor.Wait(PrefetchRequestQueue, 5000);
                    }

                    // Tasks still queued at exit are not run; Close discards them after all
                    // workers have been joined.
                    if (_exit)
                    {
                        break;
                    }

                    request = PrefetchRequestQueue.Dequeue();
                }

                UserCacheItem item;
                // The lock covers only the lookup; the item is used afterwards without _cacheLock,
                // which is why the Removed flag is checked below.
                using (new ScopedReadLock(_cacheLock))
                {
                    if (!_userDataCache.TryGetValue(request.UserSid, out item))
                    {
                        // The user left the cache after the task was queued, so the task is
                        // dropped.
                        continue;
                    }
                }

                // Could this possibly happen? Ignore this request in that case.
                if (request.ScheduledItems == null || request.ScheduledItems.Length == 0)
                {
                    continue;
                }

                // ClearCache sets this flag before removing the entry, so a worker that still
                // found the item skips it.
                if (item.Removed)
                {
                    continue;
                }

                try
                {
                    // Bypass cache because this is a background operation
                    var utcNow = Helper.UtcNow;  // Consider this the time which is valid for authorization result
                    // The returned bool array is parallel to ScheduledItems: element i answers the
                    // item at index i.
                    var permissionsList = Helper.CheckAccess(request.ScheduledItems, item.User);

                    // Use cache update method to keep queried check time correct
                    for (var i = 0; i < request.ScheduledItems.Length; i++)
                    {
                        item.Data.UpdatePermission(request.ScheduledItems[i].Item1, permissionsList[i], utcNow);
                    }

                    // Math.Max in SetProcessedRevision means a slower task for an older revision
                    // cannot lower the value: processed 5 followed by a finished task for revision
                    // 4 stays 5.
                    item.SetProcessedRevision(request.RevisionScheduled);
                }
                catch (OperationCanceledException)
                {
                    // just ignore, this is expected
                }
                catch (Exception ex)
                {
                    // Perhaps the server is refusing us for some reason?
                    Log.Debug(Name, string.Format(CultureInfo.InvariantCulture, "Error prefetch item authorization on server {0} for user SID: {1} with error: {2}",
                        Helper.Authority,
                        request.UserSid,
                        ExceptionTools.GetInnerMessage(ex)));

                    // This is a bad place to be: We might either be checking too much with the backend
                    // or the backend might be unavailable:
                    // Pause the prefetching for this user and retry when the pause has expired.
                    // This error interval is not a magic constant but a trade-off between eventual consistency and load issues.
                    item.PauseUntil(Helper.UtcNow.AddMilliseconds(PREFETCH_ERROR_INTERVAL));
                }
            }
        }

        /// <summary>
        /// Returns an empty string for null; any id that Guid.TryParse accepts is rewritten in the
        /// default lowercase, hyphenated 36-character form, so braces or uppercase letters do not
        /// create separate cache keys; other ids pass through unchanged.
        /// </summary>
        private static string ConvertGuidString(string guidString)
        {
            if (guidString == null)
            {
                return "";
            }

            // Normalize guid id's into the same format, other id's are kept as they are
            if (Guid.TryParse(guidString, out var g))
            {
                return g.ToString();
            }

            return guidString;
        }

        /// <summary>
        /// Reached only from the scheduler thread, for messages of this host; the default reacts to
        /// PackageHandlerMessage by requesting a refresh for every cached user.
        /// </summary>
        protected virtual void HandlerPackageHandlerMessage(Msg message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            if (message.MessageId == VideoOS.EventServer.Common.Infrastructure.MessageType.PackageHandlerMessage)
            {
                SchedulePreFetchForAllUsers();
            }
        }

        /// <summary>
        /// Only the per-user counters change here, so a read lock on the dictionary suffices; each
        /// increment is turned into a prefetch by the next scheduler pass.
        /// </summary>
        private void SchedulePreFetchForAllUsers()
        {
            using (new ScopedReadLock(_cacheLock))
            {
                foreach (var item in _userDataCache)
                {
                    item.Value.IncrementRequestedRevision();
                }
            }
        }

        /// <summary>
        /// An unknown SID is ignored, so the user must already be in the cache through FetchCache
        /// or CheckAuthorization.
        /// </summary>
        protected void SchedulePreFetchForUser(string sid)
        {
            using (new ScopedReadLock(_cacheLock))
            {
                if (_userDataCache.TryGetValue(sid, out var value))
                {
                    value.IncrementRequestedRevision();
                }
            }
        }

        /// <summary>
        /// Makes repeated Dispose calls no-ops.
        /// </summary>
        bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Close stops the threads and clears the cache, if it has not run yet, before
                    // the lock is released.
                    if (!_exit)
                    {
                        Close();
                    }

                    // The lock is disposed only after Close, which itself takes the write lock to
                    // clear the cache.
                    _cacheLock.Dispose();
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Tracks refresh state with three counters: requested grows with every refresh request,
        /// scheduled catches up when the scheduler queues a task, and processed keeps the highest
        /// revision a worker completed. Requested different from scheduled means a refresh is due.
        /// </summary>
        internal class UserCacheItem
        {
            private int _lastProcessedRevision;
            private int _lastScheduledRevision;
            private int _lastRequestedRevision;

            /// <summary>
            /// Time until the prefetching for this user is paused, used after an error in a prefetch
            /// </summary>
            private DateTime _pauseUntil = DateTime.MinValue;

            /// <summary>
            /// Flags that this user has been removed from the cache, pending prefetch requests for the user are skipped.
            /// </summary>
            private bool _removed;

            /// <summary>
            /// Each item has its own monitor, so counter updates from the scheduler, the workers
            /// and callers never need the write lock on the dictionary.
            /// </summary>
            private object SynchronizationMonitor { get; } = new object();

            public UserCacheItem(IUser user, int initialCacheSize, IDataFetcher fetcher)
            {
                User = user;
                Data = new UserAuthenticationCacheData(initialCacheSize);
                DataFetchingService = fetcher;
            }

            /// <summary>
            /// Example: with scheduled and requested both 4, a failure sets requested to 5;
            /// scheduler passes before the pause ends return false, and the first later pass
            /// schedules revision 5.
            /// </summary>
            public void PauseUntil(DateTime untilTime)
            {
                lock (SynchronizationMonitor)
                {
                    _pauseUntil = untilTime;  // Pause until
                    _lastRequestedRevision++; // Must trigger new fetch when timer has expired
                }
            }

            public int LastRequestedRevision
            {
                get
                {
                    lock (SynchronizationMonitor)
                    {
                        return _lastRequestedRevision;
                    }
                }
            }

            /// <summary>
            /// Several increments between two scheduler passes collapse into one task, because the
            /// scheduler copies only the latest requested value.
            /// </summary>
            public void IncrementRequestedRevision()
            {
                lock (SynchronizationMonitor)
                {
                    _lastRequestedRevision++;
                }
            }

            public void SetProcessedRevision(int revision)
            {
                lock (SynchronizationMonitor)
                {
                    _lastProcessedRevision = Math.Max(_lastProcessedRevision, revision);
                }
            }

            public IUser User { get; }

            public UserAuthenticationCacheData Data { get; }

            public IDataFetcher DataFetchingService { get; }

            /// <summary>
            /// Set to true by ClearCache while it holds the write lock; read by workers without
            /// that lock, hence the monitor.
            /// </summary>
            public bool Removed
            {
                get
                {
                    lock (SynchronizationMonitor)
                    {
                        return _removed;
                    }
                }
                set
                {
                    lock (SynchronizationMonitor)
                    {
                        _removed = value;
                    }
                }
            }

            /// <summary>
            /// Test and set under one monitor, so each requested revision is handed to the
            /// scheduler at most once.
            /// </summary>
            public bool CheckForScheduler(DateTime threshold)
            {
                lock (SynchronizationMonitor)
                {
                    if (_lastScheduledRevision == _lastRequestedRevision)
                    {
                        return false; // No need to check
                    }

                    // A pause ending exactly at the threshold no longer blocks scheduling, because
                    // the comparison is strictly greater.
                    if (_pauseUntil > threshold)
                    {
                        return false; // No need to check now, due to caching pause
                    }

                    _lastScheduledRevision = _lastRequestedRevision;
                    return true;
                }
            }
        }

        /// <summary>
        /// One pending refresh for one SID; revision and item array are mutable so the scheduler
        /// can merge a newer request into a task that is still queued, under the queue lock.
        /// </summary>
        private class PrefetchTaskData
        {
            public PrefetchTaskData(int revisionScheduled, string userSid)
            {
                RevisionScheduled = revisionScheduled;
                UserSid = userSid;
            }

            public int RevisionScheduled { get; private set; }

            public string UserSid { get; }

            /// <summary>
            /// Assigned by the scheduler just before enqueueing or through UpdateTask.
            /// </summary>
            public Tuple<string, Guid>[] ScheduledItems { get; set; }

            public void UpdateTask(int newRevision, Tuple<string, Guid>[] items)
            {
                RevisionScheduled = newRevision;
                ScheduledItems = items;
            }
        }

        private class PrefetchThreadContext
        {
            public PrefetchThreadContext(int id)
            {
                Id = id;
            }

            public int Id { get; }
        }

        /// <summary>
        /// Default helper; it also implements ITimeService and ISecurityService, so it hands itself
        /// twice to each DirectDataFetcher it creates.
        /// </summary>
        private class HelperImpl : ICachedItemAuthorizationHelper, ITimeService, ISecurityService
        {
            private readonly IPacketHandlerProvider _server;
            private readonly ConfigHost _configHost;
            /// <summary>
            /// Not readonly because UpdateSecurityCommunication replaces it at run time.
            /// </summary>
            private ISecurityCommunication _securityCommunication;

            public HelperImpl(IPacketHandlerProvider packetHandlerProvider, ConfigHost configHost, ISecurityCommunication securityCommunication)
            {
                _server = packetHandlerProvider ?? throw new ArgumentNullException(nameof(packetHandlerProvider));
                _configHost = configHost ?? throw new ArgumentNullException(nameof(configHost));
                _securityCommunication = securityCommunication ?? throw new ArgumentNullException(nameof(securityCommunication));
            }

            public IPacketHandler GetPacketHandler()
            {
                // The packet handler is chosen by the host configuration's Type.
                return _server.GetPacketHandler(_configHost.Type);
            }

            public Guid GuidHost => _configHost.GuidHost;

            /// <summary>
            /// Authority of the host's default URI, used only in thread names and log messages.
            /// </summary>
            public string Authority => _configHost.URIs.Default.Authority;

            public ConfigHost ConfigHost => _configHost;

            public bool[] CheckAccess(Tuple<string, Guid>[] scheduledItems, IUser user)
            {
                return _securityCommunication.CheckAccess(scheduledItems, user);
            }

            public bool CheckAccess(Tuple<string, Guid> scheduledItems, IUser user)
            {
                return _securityCommunication.CheckAccess(scheduledItems, user);
            }

            public void CloseCommunication()
            {
                _securityCommunication?.Close();
            }

            /// <summary>
            /// The new instance is stored before the old one is closed, so calls after the swap
            /// reach the new one.
            /// </summary>
            public void UpdateSecurityCommunication(ISecurityCommunication newSecurityCommunication)
            {
                var old = _securityCommunication;
                _securityCommunication = newSecurityCommunication;
                old.Close();
            }

            /// <summary>
            /// Sleeping through the helper lets another helper implementation change the
            /// scheduler's one-second wait.
            /// </summary>
            public void ThreadSleep(int milliseconds)
            {
                Thread.Sleep(milliseconds);
            }

            public IDataFetcher CreateDataFetcher(IUser user)
            {
                return new DirectDataFetcher(user, this, this);
            }

            public DateTime UtcNow => DateTime.UtcNow;
        }

        /// <summary>
        /// Close this instance
        /// </summary>
        public virtual void Close()
        {
            // Order matters: the scheduler is joined first so it cannot queue more work, then
            // waiting workers are woken and joined, and only then are the queue and cache cleared.
            _exit = true;

            if (_jobSchedulingThread.IsAlive)
            {
                _jobSchedulingThread.Join();
            }

            // Without this pulse, idle workers would notice _exit only when their five-second wait
            // times out.
            lock (PrefetchRequestQueue)
            {
                Monitor.PulseAll(PrefetchRequestQueue);
            }

            foreach (var thr in _prefetchThreads)
            {
                if (thr.IsAlive)
                {
                    thr.Join();
                }
            }

            lock (PrefetchRequestQueue)
            {
                PrefetchRequestQueue.Clear();
            }

            using (new ScopedWriteLock(_cacheLock))
            {
                _userDataCache.Clear();
            }

            // Closed last because workers may use the communication in CheckAccess until they have
            // been joined.
            Helper.CloseCommunication();
        }

        /// <summary>
        /// Single-item form of the array overload; its argument checks apply, and element 0 is
        /// returned.
        /// </summary>
        public AuthorizationType CheckAuthorization(IUser user, Guid type, string id, bool forceCheck)
        {
            return CheckAuthorization(user, new[] { type }, new[] { id }, forceCheck)[0];
        }

        /// <summary>
        /// Returns one result per index, parallel to types and ids. Every argument is checked
        /// first, so null, empty or unequal arrays throw before any lookup.
        /// </summary>
        public AuthorizationType[] CheckAuthorization(IUser user, Guid[] types, string[] ids, bool forceCheck)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            if (types == null)
            {
                throw new ArgumentNullException(nameof(types));
            }

            if (ids == null)
            {
                throw new ArgumentNullException(nameof(ids));
            }

            if (types.Length == 0)
            {
                throw new ArgumentException(@"Nothing to check, types.Length == 0", nameof(types));
            }

            if (ids.Length == 0)
            {
                throw new ArgumentException(@"Nothing to check, ids.Length == 0", nameof(ids));
            }

            if (types.Length != ids.Length)
            {
                throw new ArgumentException(@"Mismatch in types and ids length, types.Length != ids.Length", nameof(types));
            }

            var results = new AuthorizationType[types.Length];

            // Retrieve required objects from cache or create new if not existing yet
            // Make sure their "live time" exceeds this function
            var userCacheItem = GetOrCreateUserCachedItem(user);

            // Check cache for results
            for (var i = 0; i < types.Length; i++)
            {
                // Normalizing first makes GUIDs written in different formats share one cache entry
                // and one ItemExists check.
                var id = ConvertGuidString(ids[i]);
                // Special key for requests querying the existence of a device; these should not query backend server at all
                // Expect non-existing cameras (because of synchronizing issues) to be unauthorized
                if (!ItemExists(id))
                {
                    // The NonExisting result is not stored in the cache.
                    results[i] = AuthorizationType.NonExisting;
                }
                else if (!userCacheItem.Data.CheckAuthorization(id, forceCheck, out results[i]))
                {
                    try
                    {
                        // The cache gave no answer, so the user's fetcher is asked about this
                        // single id; the tuple holds the result and the check time stored with it.
                        var result = userCacheItem.DataFetchingService.FetchPermissionCheckResult(id, TypeConverter.GetKind(types[i]));

                        // update permissions only for non transient results, to give allow a verification in the future
                        results[i] = result.Item1;
                        // Results other than Authorized and Unauthorized are returned but not
                        // stored, so the next call for this id asks the backend again.
                        if (results[i] == AuthorizationType.Unauthorized || results[i] == AuthorizationType.Authorized)
                        {
                            userCacheItem.Data.UpdatePermission(id, result.Item1 == AuthorizationType.Authorized, result.Item2);
                        }
                    }
                    catch (System.OutOfMemoryException)
                    {
                        // OutOfMemoryException is rethrown instead of being reported as a Timeout.
                        throw;
                    }
                    catch (OperationCanceledException)
                    {
                        // A cancelled check is reported as Timeout and nothing is cached.
                        results[i] = AuthorizationType.Timeout;
                    }
                    catch (Exception ex)
                    {
                        // Unknown error
                        Log.Debug(Name, string.Format(CultureInfo.InvariantCulture, "Error checking item authorization on server {0} for SID: {1} with error: {2}",
                            Helper.Authority,
                            user.Sid,
                            ExceptionTools.GetInnerMessage(ex)),
                            ex);

                        // Other failures also become Timeout for this index only; the loop
                        // continues with the remaining ids.
                        results[i] = AuthorizationType.Timeout;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// A new user gets requested revision 1 against scheduled 0, so the next scheduler pass
        /// queues a full prefetch of AllItems. A user already cached is left untouched and gets no
        /// refresh from this call.
        /// </summary>
        public virtual void FetchCache(IUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            using (new ScopedWriteLock(_cacheLock))
            {
                if (_userDataCache.ContainsKey(user.Sid))
                {
                    return;
                }

                var newItem = new UserCacheItem(user, UserCacheItemInitialSize, Helper.CreateDataFetcher(user));
                newItem.IncrementRequestedRevision();
                _userDataCache.Add(user.Sid, newItem);
            }
        }

        /// <summary>
        /// The Removed flag lets queued tasks and workers that still hold this item skip it after
        /// it leaves the dictionary.
        /// </summary>
        public void ClearCache(IUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            using (new ScopedWriteLock(_cacheLock))
            {
                if (_userDataCache.TryGetValue(user.Sid, out var cache))
                {
                    cache.Removed = true;
                    _userDataCache.Remove(user.Sid);
                }
            }
        }

        /// <summary>
        /// After the swap, every cached user is marked for refresh, so the next scheduler pass
        /// rechecks all items through the new communication.
        /// </summary>
        public void ChangeSecurityCommunication(ISecurityCommunication securityCommunication)
        {
            Helper.UpdateSecurityCommunication(securityCommunication);
            SchedulePreFetchForAllUsers();
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released the resources, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Looks up the SID under the read lock, then checks again under the write lock, so two
        /// callers creating the same user do not both call Add, which would throw on a duplicate
        /// key. A user created here starts with all revisions at 0, so no prefetch is queued for it
        /// until a refresh is requested.
        /// </summary>
        private UserCacheItem GetOrCreateUserCachedItem(IUser user)
        {
            UserCacheItem userCacheItem;
            using (new ScopedReadLock(_cacheLock))
            {
                _userDataCache.TryGetValue(user.Sid, out userCacheItem);
            }

            if (userCacheItem != null)
            {
                return userCacheItem;
            }

            using (new ScopedWriteLock(_cacheLock))
            {
                _userDataCache.TryGetValue(user.Sid, out userCacheItem);

                if (userCacheItem != null)
                {
                    return userCacheItem;
                }

                userCacheItem = new UserCacheItem(user, UserCacheItemInitialSize, Helper.CreateDataFetcher(user));
                _userDataCache.Add(user.Sid, userCacheItem);
            }

            return userCacheItem;
        }
    }
}
