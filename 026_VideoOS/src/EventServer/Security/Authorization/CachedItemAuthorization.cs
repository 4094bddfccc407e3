using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;

using VideoOS.Event.Server;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.Utils.Loggers;

using VideoOS.EventServer.Communication.Data;
using VideoOS.EventServer.Security.Data;
using VideoOS.EventServer.Utils;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure;

namespace VideoOS.EventServer.Security.Authorization
{
    using Server = VideoOS.Event.Server.Server;
    /// <summary>
    /// Provides methods to query configuration item authentication for a configuration item.
    /// </summary>
    /// <remarks>
    /// This version is for configuration items that needs to supply the item Ids as Guids.
    /// </remarks>
    public abstract class CachedItemAuthorization : ICachedItemAuthorization
    {
        /// <summary>
        /// The name of the service used in debug logging.
        /// </summary>
        protected abstract string Name { get; }
        /// <summary>
        /// Returns all items this class have authorization checks for.
        /// </summary>
        protected abstract ReadOnlyCollection<Tuple<string, Guid>> AllItems { get; }
        /// <summary>
        /// Returns true if the item <paramref name="id"/> exists.
        /// </summary>
        /// <param name="id">The id to lookup.</param>
        /// <returns>
        /// <c>true</c> if the item <paramref name="id"/> exists; otherwise, <c>false</c>.
        /// </returns>
        protected abstract bool ItemExists(string id);
        /// <summary>
        /// Gets the message types used in prefetch scheduler.
        /// </summary>
        /// <value>
        /// The message types used in prefetch scheduler.
        /// </value>
        protected virtual IEnumerable<MessageType> PacketHandlerMessageTypes
        {
            // Derived classes can add message types here; they are delivered to
            // HandlerPackageHandlerMessage. Keep InConfigLoaded in any override, because that
            // message is what schedules a refresh for every cached user after a configuration
            // reload.
            get
            {
                yield return MessageType.InConfigLoaded;
            }
        }

        private ICachedItemAuthorizationHelper Helper { get; }
        /// <summary>
        /// Keyed by user SID and guarded by _cacheLock. Each UserCacheItem also locks its own
        /// revision state, so a read lock is enough to walk the dictionary and bump revisions.
        /// </summary>
        private readonly Dictionary<string, UserCacheItem> _userDataCache = new Dictionary<string, UserCacheItem>(100);
        private readonly Thread[] _prefetchThreads;
        private readonly Thread _jobSchedulingThread;
        /// <summary>
        /// At most one pending task per SID. The scheduler updates a queued task in place instead
        /// of adding a second one. Lock this queue object for every access; it also serves as the
        /// Monitor that wakes the prefetch threads.
        /// </summary>
        private Queue<PrefetchTaskData> PrefetchRequestQueue { get; } = new Queue<PrefetchTaskData>(500);
        private volatile bool _exit;
        /// <summary>
        /// Milliseconds a user is left out of scheduling after a failed bulk prefetch, so that a
        /// server that does not answer is not polled every second.
        /// </summary>
        private readonly int PREFETCH_ERROR_INTERVAL = 60000;
        private readonly ReaderWriterLockSlim _cacheLock;
        private bool _disposed;
        private const int UserCacheItemInitialSize = 10000;

        /// <summary>
        /// Gets the <see cref="ConfigHost"/>.
        /// </summary>
        /// <value>The <see cref="ConfigHost"/>.</value>
        protected ConfigHost ConfigHost => Helper.ConfigHost;

        /// <summary>
        /// Initializes a new instance of the <see cref="CachedItemAuthorization"/> class.
        /// </summary>
        /// <param name="server">The server that this object is created in.</param>
        /// <param name="configHost">The configuration host data.</param>
        /// <param name="securityCommunication">The security communication object to use for this authorization instance.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected CachedItemAuthorization(Server server, ConfigHost configHost, SecurityCommunication securityCommunication)
            : this(new HelperImpl(server, configHost, securityCommunication))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CachedItemAuthorization"/> class.
        /// </summary>
        /// <param name="helper">The helper.</param>
        internal CachedItemAuthorization(ICachedItemAuthorizationHelper helper)
        {
            if (helper == null)
            {
                throw new ArgumentNullException(nameof(helper));
            }

            Helper = helper;
            // Recursion is allowed, so a thread that already holds this lock can take it again,
            // for example when a derived class calls SchedulePreFetchForUser from inside a locked
            // region.
            _cacheLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
            // The scheduler starts in the constructor, so it can call the abstract Name and
            // AllItems before a derived constructor has finished. The CA2214 suppression above
            // covers this. Overrides must not depend on fields that the derived constructor sets.
            _jobSchedulingThread = new Thread(PrefetchSchedulerThread) { IsBackground = true };
            _jobSchedulingThread.Start();
            // A fixed pool of four workers drains the shared queue. Because there is at most one
            // task per SID, a given user is normally handled by only one worker at a time.
            _prefetchThreads = new Thread[4];
            for (int i =0; i < _prefetchThreads.Length; i++)
            {
                // Background threads do not keep the process alive. Close still joins them, so a
                // clean shutdown waits for any CheckAccess call already in progress.
                _prefetchThreads[i] = new Thread(RunPrefetchThread, VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize)
                {
                    IsBackground = true
                };
                _prefetchThreads[i].Start(new PrefetchThreadContext(i));
            }
        }
        private class PrefetchTaskData
        {
            public PrefetchTaskData(int revisionScheduled, string userSid)
            {
                RevisionScheduled = revisionScheduled;
                UserSid = userSid;
            }

            public int RevisionScheduled { get; private set; }
            public string UserSid { get; }
            public Tuple<string, Guid>[] ScheduledItems { get; set; }

            /// <summary>
            /// Called under the queue lock when a newer revision arrives for a SID that is already
            /// queued. The pending task picks up the new revision and the current item list, and it
            /// keeps its place in the queue.
            /// </summary>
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

        private class HelperImpl : ICachedItemAuthorizationHelper, ITimeService, ISecurityService
        {
            private readonly Server _server;
            private readonly ConfigHost _configHost;
            private SecurityCommunication _securityCommunication;

            public HelperImpl(Server server, ConfigHost configHost, SecurityCommunication securityCommunication)
            {
                if (server == null)
                {
                    throw new ArgumentNullException(nameof(server));
                }
                if (configHost == null)
                {
                    throw new ArgumentNullException(nameof(configHost));
                }
                _server = server;
                _configHost = configHost;
                _securityCommunication = securityCommunication;
            }

            public IPacketHandler GetPacketHandler()
            {
                return _server.getPacketHandler(_configHost.Type);
            }

            public Guid GuidHost => _configHost.GuidHost;

            public string Authority => _configHost.URIs.Default.Authority;

            public ConfigHost ConfigHost => _configHost;

            public bool[] CheckAccess(Tuple<string, Guid>[] scheduledItems, UserId userId)
            {
                return _securityCommunication.CheckAccess(scheduledItems, userId);
            }

            public bool CheckAccess(Tuple<string, Guid> scheduledItems, UserId userId)
            {
                return _securityCommunication.CheckAccess(scheduledItems, userId);
            }

            public void CloseCommunication()
            {
                _securityCommunication?.Close();
            }

            /// <summary>
            /// The old channel is closed only after the field points to the new one, so calls made
            /// after the swap go to the new channel.
            /// </summary>
            public void UpdateSecurityCommunication(SecurityCommunication newSecurityCommunication)
            {
                SecurityCommunication old = _securityCommunication;
                _securityCommunication = newSecurityCommunication;
                old?.Close();
            }

            public void ThreadSleep(int milliseconds)
            {
                Thread.Sleep(milliseconds);
            }

            public IDataFetcher CreateDataFetcher(UserId userId)
            {
                return new DirectDataFetcher(userId, this, this);
            }

            public DateTime UtcNow => DateTime.UtcNow;
        }

        private void PrefetchSchedulerThread()
        {
            Thread current = Thread.CurrentThread;
            current.Name = string.Format(CultureInfo.InvariantCulture, "{0}_{1} (Security prefetch scheduler)", Name, Helper.Authority);

            IPacketHandler handler = Helper.GetPacketHandler();
            if (handler == null)
            {
                return;
            }
            XQueue msgQueue = handler.Queue;
            Guid guidSelf = Helper.GuidHost;
            // The recipient is registered for this thread's lifetime and removed in the finally
            // block below, so the queue does not keep buffering messages for a reader that has
            // stopped.
            int recipientId = msgQueue.RegisterRecipient(new List<MessageType>(PacketHandlerMessageTypes));
            var itemsToProcess = new List<PrefetchTaskData>(50);
            try
            {
                while (!_exit)
                {
                    while (msgQueue.Count(recipientId) > 0)
                    {
                        Msg message = msgQueue.Dequeue(recipientId);
                        if (message != null)
                        {
                            // The queue can carry messages for other servers; only messages
                            // stamped with this host's GUID are handled.
                            if (message.ServerId.Equals(guidSelf))
                            {
                                HandlerPackageHandlerMessage(message);
                            }
                        }
                    }
                    itemsToProcess.Clear();
                    using (new ScopedReadLock(_cacheLock))
                    {
                        foreach (KeyValuePair<string, UserCacheItem> pair in _userDataCache)
                        {
                            UserCacheItem item = pair.Value;
                            // This both tests and claims the work. A user whose requested revision
                            // is ahead of its scheduled revision, and who is not paused, is marked
                            // as scheduled here and returns true only once per revision.
                            if (item.CheckForScheduler(Helper.UtcNow))
                            {
                                itemsToProcess.Add(new PrefetchTaskData(item.LastRequestedRevision, pair.Key));
                            }
                        }
                    }

                    if (itemsToProcess.Count > 0)
                    {
                        // One snapshot of every item is shared by all users queued in this pass,
                        // so each worker sends the whole set in a single bulk CheckAccess call.
                        Tuple<string, Guid>[] items = AllItems.ToArray();

                        lock (PrefetchRequestQueue)
                        {
                            foreach (PrefetchTaskData itemToProcess in itemsToProcess)
                            {
                                PrefetchTaskData existing = PrefetchRequestQueue.FirstOrDefault(req => string.CompareOrdinal(req.UserSid, itemToProcess.UserSid) == 0);
                                if (existing != null)
                                {
                                    existing.UpdateTask(itemToProcess.RevisionScheduled, items);
                                }
                                else
                                {
                                    itemToProcess.ScheduledItems = items;
                                    PrefetchRequestQueue.Enqueue(itemToProcess);
                                }
                            }
                            // PulseAll wakes every idle worker, because several SIDs may have been
                            // queued in this pass.
                            Monitor.PulseAll(PrefetchRequestQueue);
                        }
                    }

                    // The scheduler polls once per second. A reload message or a revision bump
                    // therefore waits up to about a second before it is queued.
                    Helper.ThreadSleep(1000);
                }
            }
            finally
            {
                msgQueue.UnregisterRecipient(recipientId);
            }

        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RunPrefetchThread(object paramContext)
        {
            PrefetchThreadContext context = (PrefetchThreadContext)paramContext;
            Thread current = Thread.CurrentThread;
            current.Name = string.Format(CultureInfo.InvariantCulture, "{0}_{1} (Prefetch thread {2})", Name, Helper.Authority, context.Id);
            while (!_exit)
            {
                PrefetchTaskData prefetchItem;
                lock (PrefetchRequestQueue)
                {
                    while (!_exit && PrefetchRequestQueue.Count == 0)
                    {
                        // The 5-second timeout lets a worker see _exit even if no pulse comes.
                        // Close pulses as well, for a faster exit.
                        Monitor.Wait(PrefetchRequestQueue, 5000);
                    }

                    if (_exit)
                    {
                        break;
                    }

                    prefetchItem = PrefetchRequestQueue.Dequeue();
                }

                UserCacheItem cacheItem;
                using (new ScopedReadLock(_cacheLock))
                {
                    if (!_userDataCache.TryGetValue(prefetchItem.UserSid, out cacheItem))
                    {
                        // The user was cleared after the task was queued, so the task is dropped.
                        continue;
                    }
                }


                // Removed covers a ClearCache that runs after the lookup above, so a cleared user
                // gets no new permissions written.
                if (prefetchItem.ScheduledItems == null || prefetchItem.ScheduledItems.Length == 0 || cacheItem.Removed)
                {
                    continue;
                }


                try
                {
                    DateTime timestamp = Helper.UtcNow;
                    // The timestamp is taken before the call, so cached entries are dated from the
                    // start of the request. The result array is matched to ScheduledItems by
                    // index.
                    bool[] access = Helper.CheckAccess(prefetchItem.ScheduledItems, cacheItem.UserId);
                    for (int i = 0; i < prefetchItem.ScheduledItems.Length; i++)
                    {
                        cacheItem.Data.UpdatePermission(prefetchItem.ScheduledItems[i].Item1, access[i], timestamp);
                    }

                    // The revision is recorded only after every permission has been stored. A
                    // failure leaves it unchanged, so the retry below applies.
                    cacheItem.SetProcessedRevision(prefetchItem.RevisionScheduled);
                }
                catch (OperationCanceledException)
                {
                    //Just ignore, but dont break
                }
                catch (Exception e)
                {
                    Log.Debug(Name, string.Format(CultureInfo.InvariantCulture, "Error prefetch item authorization on server {0} for user SID: {1} with error: {2}", Helper.Authority, prefetchItem.UserSid, e.GetInnerMessage()));
                    // PauseUntil also bumps the requested revision, so the scheduler queues this
                    // user again once the 60-second pause ends.
                    cacheItem.PauseUntil(Helper.UtcNow.AddMilliseconds(PREFETCH_ERROR_INTERVAL));
                }
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        private static string ConvertGuidString(string guidString)
        {
            if (guidString == null)
            {
                return "";
            }

            if (Guid.TryParse(guidString, out Guid guid))
            {
                return guid.ToString();
            }
            else
            {
                return guidString;
            }
        }

        /// <summary>
        /// Handlers the package handler message.
        /// </summary>
        /// <param name="message">The message to be processed.</param>
        protected virtual void HandlerPackageHandlerMessage(Msg message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            MessageType messageId = message.MessageId;
            if (messageId == MessageType.InConfigLoaded)
            {
                SchedulePreFetchForAllUsers();
                return;
            }
        }

        /// <summary>
        /// Only the requested revisions are bumped. The scheduler thread then queues the work on
        /// its next pass, so this can be called from any thread without touching the queue.
        /// </summary>
        private void SchedulePreFetchForAllUsers()
        {
            using (new ScopedReadLock(_cacheLock))
            {
                foreach (KeyValuePair<string, UserCacheItem> pair in _userDataCache)
                {
                    pair.Value.IncrementRequestedRevision();
                }
            }
        }

        /// <summary>
        /// Schedules a prefetch for this SID, used by derived classes
        /// </summary>
        /// <param name="sid">The sid for which prefetch is scheduled.</param>
        protected void SchedulePreFetchForUser(string sid)
        {
            using (new ScopedReadLock(_cacheLock))
            {
                if (_userDataCache.TryGetValue(sid, out UserCacheItem item))
                {
                    item.IncrementRequestedRevision();
                }
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; 
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (!_exit)
                    {
                        Close();
                    }
                    _cacheLock.Dispose();
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// This uses double-checked creation. The fast path takes only a read lock, and the check
        /// is repeated under the write lock so two threads cannot both add an entry for the same
        /// SID. Unlike FetchCache, it does not request a prefetch, so a user first seen here is
        /// filled only on demand until a reload or a revision bump.
        /// </summary>
        private UserCacheItem GetOrCreateUserCachedItem(UserId userId)
        {
            UserCacheItem cacheItem;
            using (new ScopedReadLock(_cacheLock))
            {
                _userDataCache.TryGetValue(userId.Sid, out cacheItem);
            }

            if (cacheItem != null)
            {
                return cacheItem;
            }

            using (new ScopedWriteLock(_cacheLock))
            {
                _userDataCache.TryGetValue(userId.Sid, out cacheItem);
                if (cacheItem != null)
                {
                    return cacheItem;
                }

                cacheItem = new UserCacheItem(userId, UserCacheItemInitialSize, Helper.CreateDataFetcher(userId));
                _userDataCache.Add(userId.Sid, cacheItem);
            }
            return cacheItem;
        }

        /// <summary>
        /// There are three counters. Requested is bumped by callers, scheduled is claimed by the
        /// scheduler, and processed is set by the workers. Work is pending while requested and
        /// scheduled differ.
        /// </summary>
        internal class UserCacheItem
        {
            private object SynchronizationMonitor { get; } = new object();
            private int _lastProcessedRevision;
            private int _lastScheduledRevision;
            private int _lastRequestedRevision;
            private DateTime _pauseUntil;
            private bool _removed;

            public UserCacheItem(UserId userId, int initialCacheSize, IDataFetcher fetcher)
            {
                UserId = userId;
                Data = new UserAuthenticationCacheData(initialCacheSize);
                DataFetchingService = fetcher;
            }

            public void PauseUntil(DateTime untilTime)
            {
                lock (SynchronizationMonitor)
                {
                    _pauseUntil = untilTime;
                    _lastRequestedRevision++; //Ensure retry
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

            public void IncrementRequestedRevision()
            {
                lock (SynchronizationMonitor)
                {
                    _lastRequestedRevision++;
                }
            }



            public UserId UserId { get; }
            public UserAuthenticationCacheData Data { get; }
            public IDataFetcher DataFetchingService { get; }

            public void SetProcessedRevision(int revision)
            {
                lock (SynchronizationMonitor)
                {
                    // Max keeps the processed revision from moving backwards when tasks finish out
                    // of order.
                    _lastProcessedRevision = Math.Max(_lastProcessedRevision, revision);
                }
            }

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
            public bool CheckForScheduler(DateTime threshold)
            {
                lock (SynchronizationMonitor)
                {
                    // Comparing for equality rather than less-than means that any number of bumps
                    // since the last claim collapse into a single prefetch.
                    if (_lastScheduledRevision == _lastRequestedRevision)
                    {
                        return false;
                    }

                    if (_pauseUntil > threshold)
                    {
                        //We dont want to fill up the queue with stuff from this unresponsive item, so we schedule so we re-check
                        // at this time.
                        return false;
                    }
                    _lastScheduledRevision = _lastRequestedRevision;
                    return true;
                }
            }

            
        }
        #region Public methods

        /// <summary>
        /// Checks which authorization a given user has for a given item.
        /// </summary>
        /// <param name="userId">The userId for the user to check for.</param>
        /// <param name="type">The <see cref="Item.Kind"/> of the item. This should match the type of the item defined in its configuration.</param>
        /// <param name="id">The unique id of the item (for instance the GUID).</param>
        /// <param name="forceCheck">if set to <c>true</c> the cache will always be bypassed. Use with care to avoid system overload.</param>
        /// <returns>
        /// The authorization for this item.
        /// </returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public AuthorizationType CheckAuthorization(UserId userId, Guid type, string id, bool forceCheck)
        {
            // For a single item. The array overload validates the arguments, and its one-element
            // result is returned.
            return CheckAuthorization(userId, new[] { type }, new[] { id }, forceCheck)[0];
        }

        /// <summary>
        /// Checks which authorization a given user has for a given item.
        /// </summary>
        /// <param name="userId">The userId for the user to check for.</param>
        /// <param name="types">The types of the items to be checked. Each index's type must match types and ids will be defined as items.</param>
        /// <param name="ids">The unique ids of the item(s) (for instance the GUID). Each index's id must match types and ids will be defined as items.</param>
        /// <param name="forceCheck">if set to <c>true</c> the cache will always be bypassed. Use with care to avoid system overload.</param>
        /// <returns>
        /// An array of authentications for each item. Note <see cref="AuthorizationType.Unknown"/> will be returned as elements if you rquest configuration items for nonexisting item ids.
        /// </returns>
        /// <exception cref="System.OutOfMemoryException"></exception>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public AuthorizationType[] CheckAuthorization(UserId userId, Guid[] types, string[] ids, bool forceCheck)
        {
            if (userId == null)
            {
                throw new ArgumentNullException(nameof(userId));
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
                throw new ArgumentException("Nothing to check, types.Length == 0", nameof(types));
            }
            if (ids.Length == 0)
            {
                throw new ArgumentException("Nothing to check, ids.Length == 0", nameof(ids));
            }
            if (types.Length != ids.Length)
            {
                throw new ArgumentException("Mismatch in types and ids length, types.Length != ids.Length", nameof(types));
            }

            AuthorizationType[] results = new AuthorizationType[types.Length];
            // The cache entry is created even when every id turns out to be unknown, so any SID
            // that calls this stays in the dictionary until ClearCache or Close.
            UserCacheItem cacheItem = GetOrCreateUserCachedItem(userId);

            for (int i = 0; i < types.Length; i++)
            {
                // The id is normalised first, so that ItemExists and the cache always see the same
                // key form.
                string id = ConvertGuidString(ids[i]);
                if (!ItemExists(id))
                {
                    results[i] = AuthorizationType.Unknown;
                    continue;
                }

                // On a cache hit, results[i] is filled through the out parameter. On a miss, the
                // permission is fetched directly from the server.
                if (!cacheItem.Data.CheckAuthorization(id, forceCheck, out results[i]))
                {
#pragma warning disable CA1031
                    try
                    {
                        Tuple<AuthorizationType, DateTime> serverData = cacheItem.DataFetchingService.FetchPermissionCheckResult(id, TypeConverter.GetKind(types[i]));
                        results[i] = serverData.Item1;
                        // Only a definite Ok or NotOk is cached. Unknown and Error results are
                        // returned but never stored.
                        if ((results[i] == AuthorizationType.Ok) || (AuthorizationType.NotOk == results[i]))
                        {
                            cacheItem.Data.UpdatePermission(id, results[i] == AuthorizationType.Ok, serverData.Item2);
                        }
                    }
#pragma warning restore CA1031
                    catch (OutOfMemoryException)
                    {
                        // Out-of-memory is rethrown rather than being turned into an Error result.
                        throw;
                    }
                    catch (OperationCanceledException)
                    {
                        results[i] = AuthorizationType.Error;
                    }
                    catch (Exception ex)
                    {
                        Log.Debug(Name, string.Format(CultureInfo.InvariantCulture, "Error checking item authorization on server {0} for SID: {1} with error: {2}", Helper.Authority, userId.Sid, ex.GetInnerMessage()), ex);
                        //The error might be transient, so we dont want to cache this at all, we will just issue another error next time too.
                        results[i] = AuthorizationType.Error;
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Fetches the cache for the specified user id from the authorization communication service.
        /// </summary>
        /// <param name="userId">The user id.</param>
        public virtual void FetchCache(UserId userId)
        {
            if (userId == null)
            {
                throw new ArgumentNullException(nameof(userId));
            }
            using (new ScopedWriteLock(_cacheLock))
            {
                // Only the first FetchCache for a SID requests a prefetch. Repeat calls do
                // nothing, even if a later revision bump is still pending.
                if (_userDataCache.ContainsKey(userId.Sid))
                {
                    return;
                }

                UserCacheItem userItem = new UserCacheItem(userId, UserCacheItemInitialSize, Helper.CreateDataFetcher(userId));
                // The bump is made before the entry becomes visible, so the scheduler's first look
                // at this user already sees pending work.
                userItem.IncrementRequestedRevision();
                _userDataCache.Add(userId.Sid, userItem);
            }
        }

        /// <summary>
        /// Clears the cache for a specific user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        public void ClearCache(UserId userId)
        {
            if (userId == null)
            {
                throw new ArgumentNullException(nameof(userId));
            }

            using (new ScopedWriteLock(_cacheLock))
            {
                if (_userDataCache.TryGetValue(userId.Sid, out UserCacheItem removed))
                {
                    // Removed is set before the entry is removed from the dictionary, so a worker
                    // that already holds this item sees the flag and stops.
                    removed.Removed = true;
                    _userDataCache.Remove(userId.Sid);
                }
            }
        }



        /// <summary>
        /// Closes the communication stacks.
        /// </summary>
        public virtual void Close()
        {
            // The scheduler is stopped first, so nothing new is queued while the workers drain the
            // queue.
            _exit = true;
            if (_jobSchedulingThread.IsAlive)
            {
                _jobSchedulingThread.Join();
            }
            lock (PrefetchRequestQueue)
            {
                // Waiting workers are woken so they see _exit at once, without waiting for their
                // 5-second timeout.
                Monitor.PulseAll(PrefetchRequestQueue);
            }

            foreach (Thread thread in _prefetchThreads)
            {
                if (thread.IsAlive)
                {
                    thread.Join();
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

            // The channel is closed last, after every thread that could use it has been joined.
            Helper.CloseCommunication();
        }

        /// <summary>
        /// Replaces the security communication and schedules a new prefetch for all cached users.
        /// </summary>
        /// <param name="securityCommunication">The new security communication</param>
        public void ChangeSecurityCommunication(SecurityCommunication securityCommunication)
        {
            Helper.UpdateSecurityCommunication(securityCommunication);
            // All cached users are refreshed against the new channel, because permissions cached
            // through the old one may be stale.
            SchedulePreFetchForAllUsers();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
