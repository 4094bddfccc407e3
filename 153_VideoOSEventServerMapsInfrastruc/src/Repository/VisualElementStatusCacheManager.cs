/*
 * Keeps a cache of the status of map elements that point at other event servers, so that reads
 * never wait on a remote call. A dispatcher thread runs while at least one user is registered.
 * About once a second it scans the storage database's foreign relation elements and seeds default
 * cache entries for any that are missing. It queues elements that are stale or that lack newly
 * added users. Each queue belongs to one server and is drained by a worker thread that fetches the
 * statuses for all users in one remote call and writes them back into the cache. Readers call
 * GetStatus under a reader lock, and AddUser, RemoveUser and Close start or stop the threads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using VideoOS.Central.Util;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.EventServer.Maps.Domain.Status;
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication;
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client;
using MapObjectState = VideoOS.EventServer.Maps.Domain.Dto.MapObjectState;

namespace VideoOS.EventServer.Maps.Infrastructure.Repository
{
    /// <summary>
    /// The cache is nested three levels deep: element id, then visual owner id, then user Sid,
    /// which maps to that user's VisualElementStatus. The StatusCacheData entry at the owner level
    /// also holds QueueCount and LastUpdated for that element and owner pair.
    /// </summary>
    public class VisualElementStatusCacheManager : IVisualElementStatusProvider, IVisualElementRelationNotifier
    {
        #region Private variables

        /// <summary>
        /// Guards starting and stopping the dispatcher thread, and so serializes AddUser,
        /// RemoveUser and Close against one another.
        /// </summary>
        private readonly object _mainThreadLoopLock = new object();
        /// <summary>
        /// Guards _checkQueue. EnqueueElement holds it while it takes _workerThreadsLock and the
        /// status cache writer lock, so the queue, the worker registry and QueueCount change
        /// together.
        /// </summary>
        private readonly object _checkQueueLock = new object();
        /// <summary>
        /// Guards _workerThreads. A worker checks it to learn whether it has been dismissed, and
        /// removes itself under it when it ends.
        /// </summary>
        private readonly object _workerThreadsLock = new object();
        private readonly object _addressCacheLock = new object();
        private IVisualElementStorageDatabase _visualElementStorageDatabase;
        private readonly IRemoteStatusRetrieverFactory _remoteStatusRetrieverFactory;
        private Dictionary<string, Dictionary<string, StatusCacheData>> _statusCache;
        /// <summary>
        /// Protects both _statusCache and _userIDs. ReaderWriterLock lets the thread that holds the
        /// writer lock acquire it again, which the dispatcher relies on when it calls helpers that
        /// lock it themselves.
        /// </summary>
        private ReaderWriterLock _statusCacheLock;
        /// <summary>
        /// Registered users keyed by Sid. Each dispatcher pass snapshots them into one array, and
        /// every status request built in that pass carries that array.
        /// </summary>
        private Dictionary<string, IUser> _userIDs;

        private Thread _mainThreadLoop;
        /// <summary>
        /// Volatile so that the dispatcher thread sees the stop request written by CloseAllThreads
        /// on another thread.
        /// </summary>
        private volatile bool _closeMainThread;
        /// <summary>
        /// One FIFO queue per remote server id, holding elements waiting for a status fetch by that
        /// server's worker.
        /// </summary>
        private Dictionary<Guid, Queue<RelationVisualElement>> _checkQueue;
        /// <summary>
        /// Worker threads per server id, keyed by managed thread id. A worker that finds itself
        /// missing from this map ends, so clearing the map dismisses all workers.
        /// </summary>
        private Dictionary<Guid, Dictionary<int, Thread>> _workerThreads;
        private Dictionary<Guid, string> _addressCache;

        /// <summary>
        /// Minimum gap, in milliseconds, between two routine refreshes of the same element and
        /// owner pair.
        /// </summary>
        private readonly int TIME_BETWEEN_STATUS_CHECK = 3000;
        /// <summary>
        /// A worker that has processed nothing for this many milliseconds (10 minutes) ends. A
        /// later EnqueueElement for that server starts a new one.
        /// </summary>
        private readonly int WORKER_THREAD_TIMEOUT = 600000;
        /// <summary>
        /// Milliseconds (10 minutes) between passes that prune cache entries no longer backed by
        /// the storage database or by a registered user.
        /// </summary>
        private readonly int TIME_BETWEEN_STATUS_CACHE_CLEANUP = 600000;

        #endregion Private variables

        #region Public methods

        /// <summary>
        /// Only builds empty structures. No thread runs until the first qualifying user is added
        /// through AddUser.
        /// </summary>
        public VisualElementStatusCacheManager(IVisualElementStorageDatabase visualElementStorageDatabase, IRemoteStatusRetrieverFactory remoteStatusRetrieverFactory)
        {
            _visualElementStorageDatabase = visualElementStorageDatabase;
            // Only the factory is checked for null. The storage database is used first by the
            // dispatcher thread.
            if (remoteStatusRetrieverFactory == null)
            {
                throw new ArgumentNullException("remoteStatusRetrieverFactory");
            }

            _remoteStatusRetrieverFactory = remoteStatusRetrieverFactory;

            _statusCache = new Dictionary<string, Dictionary<string, StatusCacheData>>();
            _statusCacheLock = new ReaderWriterLock();
            _userIDs = new Dictionary<string, IUser>();

            _checkQueue = new Dictionary<Guid, Queue<RelationVisualElement>>();
            _workerThreads = new Dictionary<Guid, Dictionary<int, Thread>>();
            _addressCache = new Dictionary<Guid, string>();
        }

        /// <summary>
        /// Maps a remote MapObjectState to a cache value. A null state yields Unknown with zero
        /// alarms, and a state whose Alarms is null keeps its State but reports 0 new and 0
        /// in-progress alarms.
        /// </summary>
        private static VisualElementStatus ConvertToVisualElementStatus(MapObjectState mapObjectState)
        {
            Guid state = VisualElementStateTypes.Unknown;
            int newAlarms = 0;
            int inProgressAlarms = 0;
            if (mapObjectState != null)
            {
                state = mapObjectState.State;
                if (mapObjectState.Alarms != null)
                {
                    newAlarms = mapObjectState.Alarms.NewAlarms;
                    inProgressAlarms = mapObjectState.Alarms.InProgressAlarms;
                }
            }

            return new VisualElementStatus(state, newAlarms, inProgressAlarms);
        }

        #endregion Public methods

        #region Protected methods

        /// <summary>
        /// Body of the dispatcher thread. It runs until _closeMainThread is set or an exception
        /// escapes, in which case the error is logged and the thread ends. Each pass holds the
        /// status cache writer lock for its whole length, so GetStatus readers wait while a pass
        /// runs.
        /// </summary>
        protected void DispatcherThreadLoop()
        {
            try
            {
                List<RelationVisualElement> relationVisualElements = new List<RelationVisualElement>();
                // Set to now, so the first cleanup happens about 10 minutes after the thread
                // starts, not on the first pass.
                DateTime nextCleanup = DateTime.Now;
                // The flag is checked only here, so a stop request takes effect at most one pass
                // plus the one-second sleep later.
                while (!_closeMainThread)
                {
                    relationVisualElements.Clear();
                    _statusCacheLock.AcquireWriterLock(-1);
                    try
                    {
                        // Snapshot of the current users. Every request queued in this pass shares
                        // this array, so the user order matches the order the worker later pairs
                        // with the returned statuses.
                        IUser[] userIds = new IUser[_userIDs.Count];
                        _userIDs.Values.CopyTo(userIds, 0);
                        // Lock order is the status cache writer lock first, then the storage read
                        // lock. The cleanup block below takes them in the same order.
                        _visualElementStorageDatabase.EnterReadLock();
                        try
                        {
                            foreach (Dictionary<string, IVisualElementStorage> map in _visualElementStorageDatabase.ForeignRelationElements.Values)
                            {
                                foreach (IVisualElementStorage foreignVisualElementStorage in map.Values)
                                {
                                    string id = foreignVisualElementStorage.ID.Id;
                                    // An element with no visual owner is cached under the empty
                                    // string as its owner key.
                                    string visualOwnerId = "";
                                    if (foreignVisualElementStorage.VisualOwnerID != null && !String.IsNullOrEmpty(foreignVisualElementStorage.VisualOwnerID.Id))
                                    {
                                        visualOwnerId = foreignVisualElementStorage.VisualOwnerID.Id;
                                    }

                                    // Elements without a relation id, or whose relation has an
                                    // empty server id, are never polled. GetStatus then returns
                                    // null for them.
                                    if (foreignVisualElementStorage.RelationID != null && !String.IsNullOrEmpty(foreignVisualElementStorage.RelationID.Id))
                                    {
                                        if (!foreignVisualElementStorage.RelationID.ServerId.Equals(Guid.Empty))
                                        {
                                            relationVisualElements.Add(new RelationVisualElement(id, visualOwnerId, foreignVisualElementStorage.RelationID.Id, foreignVisualElementStorage.RelationID.ServerId, userIds));
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            _visualElementStorageDatabase.ExitReadLock();
                        }

                        if (relationVisualElements.Count > 0)
                        {
                            foreach (RelationVisualElement relationVisualElement in relationVisualElements)
                            {
                                // An element is queued immediately when its element entry or owner
                                // entry is missing. It is also queued when the user snapshot
                                // outgrew its cached Sids, or when it is idle and stale. Otherwise
                                // it waits for a later pass.
                                if (_statusCache.TryGetValue(relationVisualElement.Id, out Dictionary<string, StatusCacheData> visualOwnerStatus))
                                {
                                    if (visualOwnerStatus.TryGetValue(relationVisualElement.VisualOwnerId, out StatusCacheData statusCacheData))
                                    {
                                        // Compares counts only. For example, 3 users in the
                                        // snapshot against 2 cached Sids triggers a refresh now,
                                        // even if a request for this pair is already queued.
                                        if (userIds.Length > statusCacheData.SidData.Keys.Count)
                                        {
                                            // User count is increasing, don't wait for next call
                                            CreateDefaultStatusCache(relationVisualElement, userIds);

                                            EnqueueElement(relationVisualElement);
                                        }
                                        else
                                        {
                                            // A pair already waiting in a queue or being fetched
                                            // has QueueCount above zero, which keeps routine
                                            // passes from stacking duplicate requests for it.
                                            if (statusCacheData.QueueCount == 0)
                                            {
                                                // No items in the queue
                                                DateTime updated = statusCacheData.LastUpdated;
                                                // If LastUpdated is at second 10.0, the pair is
                                                // first eligible again at second 13.0. The pass that
                                                // runs then, or shortly after because of the
                                                // one-second sleep, re-queues it.
                                                updated = updated.AddMilliseconds(TIME_BETWEEN_STATUS_CHECK);
                                                if (updated.CompareTo(DateTime.Now) <= 0)
                                                {
                                                    CreateDefaultStatusCache(relationVisualElement, userIds);

                                                    EnqueueElement(relationVisualElement);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The element is known but this owner is not, so an owner
                                        // entry is created with default statuses for every user
                                        // before the fetch is queued.
                                        CreateDefaultStatusCache(relationVisualElement, userIds);

                                        EnqueueElement(relationVisualElement);
                                    }
                                }
                                else
                                {
                                    // A first sighting of the element. CreateDefaultStatusCache
                                    // adds both levels, so the QueueCount increment in
                                    // EnqueueElement finds an entry to update.
                                    CreateDefaultStatusCache(relationVisualElement, userIds);

                                    EnqueueElement(relationVisualElement);
                                }
                            }
                        }

                        // Check if sync problems between relation visual element database and status cache database
                        DateTime temp = nextCleanup.AddMilliseconds(TIME_BETWEEN_STATUS_CACHE_CLEANUP);
                        // A strict comparison, so cleanup runs on the first pass after the full 10
                        // minutes have elapsed. The next interval is then measured from that
                        // moment.
                        if (temp.CompareTo(DateTime.Now) < 0)
                        {
                            nextCleanup = DateTime.Now;

                            _visualElementStorageDatabase.EnterReadLock();
                            try
                            {
                                List<string> visualElementsToRemove = new List<string>();
                                List<string> sidToRemove = new List<string>();
                                List<string> sidCacheToRemove = new List<string>();
                                List<string> visualOwnersToRemove;
                                Dictionary<string, IVisualElementStorage> ownerVisualElement;
                                // Removals are collected into lists and applied after each loop,
                                // because a Dictionary cannot be changed while it is being
                                // enumerated.
                                foreach (KeyValuePair<string, Dictionary<string, StatusCacheData>> visualElementCache in _statusCache)
                                {
                                    visualOwnersToRemove = new List<string>();

                                    foreach (KeyValuePair<string, StatusCacheData> visualOwnerCache in visualElementCache.Value)
                                    {
                                        // An owner entry survives only while the storage database
                                        // still lists the same element id with the same visual
                                        // owner id among its foreign relation elements.
                                        if (_visualElementStorageDatabase.ForeignRelationElements.TryGetValue(visualElementCache.Key, out ownerVisualElement))
                                        {
                                            if (ownerVisualElement.ContainsKey(visualOwnerCache.Key))
                                            {
                                                // Sids whose user is no longer registered are
                                                // dropped from this owner's per-user statuses.
                                                foreach (string sid in visualOwnerCache.Value.SidData.Keys)
                                                {
                                                    if (!_userIDs.ContainsKey(sid))
                                                    {
                                                        sidToRemove.Add(sid);
                                                    }
                                                }

                                                foreach (string sidToRemoveItem in sidToRemove)
                                                {
                                                    visualOwnerCache.Value.SidData.Remove(sidToRemoveItem);
                                                }

                                                if (visualOwnerCache.Value.SidData.Count == 0)
                                                {
                                                    sidCacheToRemove.Add(visualElementCache.Key);
                                                }
                                            }
                                            else
                                            {
                                                visualOwnersToRemove.Add(visualOwnerCache.Key);
                                            }
                                        }
                                        else
                                        {
                                            visualOwnersToRemove.Add(visualOwnerCache.Key);
                                        }
                                    }

                                    foreach (string sidAtCachetoRemoveItem in sidCacheToRemove)
                                    {
                                        visualElementCache.Value.Remove(sidAtCachetoRemoveItem);
                                    }

                                    // Owners no longer present in the storage database are
                                    // removed. If that leaves the element with no owners, the
                                    // element itself is removed below.
                                    foreach (string visualOwnerToRemove in visualOwnersToRemove)
                                    {
                                        visualElementCache.Value.Remove(visualOwnerToRemove);
                                    }

                                    if (visualElementCache.Value.Count == 0)
                                    {
                                        visualElementsToRemove.Add(visualElementCache.Key);
                                    }
                                }

                                foreach (string visualElementToRemove in visualElementsToRemove)
                                {
                                    _statusCache.Remove(visualElementToRemove);
                                }
                            }
                            finally
                            {
                                _visualElementStorageDatabase.ExitReadLock();
                            }
                        }
                    }
                    finally
                    {
                        // Released before sleeping, so readers and worker threads can use the
                        // cache between passes.
                        _statusCacheLock.ReleaseWriterLock();
                    }
                    // The one-second pause sets the pass rate and bounds how long CloseAllThreads
                    // waits in Join.
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                // Only the first inner exception's message is logged, with the outer exception
                // passed along in full.
                string errorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    errorMessage = ex.InnerException.Message;
                }

                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in visual element cache manager main loop with message: {0}", errorMessage), ex);
            }
        }

        /// <summary>
        /// Body of one server's worker thread. It dequeues one element at a time, fetches its
        /// statuses and decrements the pair's QueueCount, whether or not the fetch threw. It ends
        /// when idle for WORKER_THREAD_TIMEOUT or when removed from _workerThreads, and on the way
        /// out it unregisters itself and disposes its client.
        /// </summary>
        protected void WorkerThreadLoop(object objServerID)
        {
            try
            {
                Guid serverId = (Guid)objServerID;
                RelationVisualElement relationVisualElement;
                // Created lazily on the first queued item and reused across items. GetStatus sets
                // it to null after a failed call, so the next item gets a fresh client from the
                // factory.
                IRemoteStatusRetriever client = null;

                // The idle timer starts at thread start, so a worker with an empty queue still
                // ends after 10 minutes.
                DateTime lastFetchStatus = DateTime.Now;

                try
                {
                    while (true)
                    {
                        relationVisualElement = null;
                        // EnqueueElement starts this thread while it holds this same lock, so the
                        // worker's first dequeue waits until the enqueue that started it has
                        // finished.
                        lock (_checkQueueLock)
                        {
                            if (_checkQueue.TryGetValue(serverId, out Queue<RelationVisualElement> elements))
                            {
                                if (elements.Count > 0)
                                {
                                    relationVisualElement = elements.Dequeue();
                                }
                            }
                        }

                        if (relationVisualElement != null)
                        {
                            try
                            {
                                if (client == null)
                                {
                                    client = _remoteStatusRetrieverFactory.Create(serverId);
                                }
                                // Passed by ref so that a client destroyed inside GetStatus is
                                // also cleared here.
                                GetStatus(ref client, relationVisualElement, serverId);
                            }
                            finally
                            {
                                // Runs even when the fetch throws, so QueueCount returns to its
                                // earlier value and the dispatcher can queue the pair again.
                                _statusCacheLock.AcquireWriterLock(-1);
                                try
                                {
                                    if (_statusCache.TryGetValue(relationVisualElement.Id, out Dictionary<string, StatusCacheData> visualOwnerStatus))
                                    {
                                        if (visualOwnerStatus.TryGetValue(relationVisualElement.VisualOwnerId, out StatusCacheData statusCacheData))
                                        {
                                            statusCacheData.QueueCount -= 1;
                                        }
                                    }
                                }
                                finally
                                {
                                    _statusCacheLock.ReleaseWriterLock();
                                }
                            }

                            // Only processed items reset the idle timer. Polling an empty queue
                            // does not.
                            lastFetchStatus = DateTime.Now;
                        }

                        DateTime temp = lastFetchStatus.AddMilliseconds(WORKER_THREAD_TIMEOUT);
                        if (temp.CompareTo(DateTime.Now) <= 0)
                        {
                            // If we haven't had a get status in some time, then we start the death procedure so we don't overload off line servers.
                            return;
                        }

                        // True once CloseAllThreads has cleared the registry, or once this thread
                        // id is otherwise missing from its server's entry.
                        if (CheckWorkerThreadTermination(serverId))
                        {
                            return;
                        }

                        // The empty-queue poll interval, which also adds up to 100 ms of delay
                        // before a new item is picked up.
                        Thread.Sleep(100);
                    }
                }
                finally
                {
                    lock (_workerThreadsLock)
                    {
                        if (_workerThreads.TryGetValue(serverId, out Dictionary<int, Thread> threads))
                        {
                            // Removing the server entry when it becomes empty makes EnqueueElement
                            // find zero threads and start a new worker on the next enqueue.
                            threads.Remove(Environment.CurrentManagedThreadId);
                            if (threads.Count == 0)
                            {
                                _workerThreads.Remove(serverId);
                            }
                        }
                    }

                    try
                    {
                        // Disposal errors are swallowed so the cleanup above has already happened
                        // and the outer handler does not log them.
                        DestroyClient(ref client);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    errorMessage = ex.InnerException.Message;
                }

                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in visual element cache manager worker thread loop with message: {0}", errorMessage), ex);
            }
        }
        #endregion Protected methods

        #region Private methods
        /// <summary>
        /// One remote round trip for every user of the request. A null client makes it return at
        /// once, with no cache change. A missing or retired relation marks every user Ok and raises
        /// NonExistingRelationElementEvent while keeping the client. Any other failure destroys the
        /// client, logs at debug level and marks every user Error.
        /// </summary>
        private void GetStatus(ref IRemoteStatusRetriever client, RelationVisualElement relationVisualElement, Guid serverId)
        {
            if (client == null)
            {
                return;
            }

            try
            {
                MapObjectState[] statusList = client.GetStatus(relationVisualElement.UserIds, relationVisualElement.RelationId);
                // UpdateStatusCache pairs users and statuses by index, so a reply of a different
                // length is treated as a failure and marks all users Error.
                if (statusList.Length != relationVisualElement.UserIds.Length)
                {
                    throw new InvalidOperationException("Status result count did not match user count.");
                }

                VisualElementStatus[] visualElementStatusList = statusList.Select(x =>
                {
                    return ConvertToVisualElementStatus(x);
                }).ToArray();

                UpdateStatusCache(relationVisualElement, relationVisualElement.UserIds, visualElementStatusList);
            }
            catch (FaultException<MapServiceFault> mfe)
            {
                // InvalidID and MarkedForDeletion mean the remote server answered but no longer
                // has the element. The connection is still usable, so it is not destroyed here.
                if (mfe.Detail.ErrorReason.Equals(FaultType.InvalidID)
                    || mfe.Detail.ErrorReason.Equals(FaultType.MarkedForDeletion))
                {
                    // Ok with zero alarms is written for each user before the event fires, so
                    // readers do not see stale alarm counts for the element.
                    UpdateRelationalVisualElementStatus(relationVisualElement, VisualElementStateTypes.Ok);
                    FireNonExistingRelationElementEvent(relationVisualElement.Id, relationVisualElement.VisualOwnerId, relationVisualElement.RelationId);
                }
                else
                {
                    // Any other service fault is handled like a transport error. The client is
                    // discarded and a new one is built for the next item.
                    DestroyClient(ref client);
                    PrintException(mfe, serverId);
                    UpdateRelationalVisualElementStatus(relationVisualElement, VisualElementStateTypes.Error);
                }
            }
            catch (Exception ex)
            {
                DestroyClient(ref client);
                PrintException(ex, serverId);
                UpdateRelationalVisualElementStatus(relationVisualElement, VisualElementStateTypes.Error);
            }
        }

        /// <summary>
        /// Disposes the client when it implements IDisposable, then clears the caller's variable
        /// through ref.
        /// </summary>
        private static void DestroyClient(ref IRemoteStatusRetriever client)
        {
            (client as IDisposable)?.Dispose();
            client = null;
        }

        /// <summary>
        /// Writes the same state with zero new and zero in-progress alarms for every user of the
        /// request, in the order of the request's user array.
        /// </summary>
        private void UpdateRelationalVisualElementStatus(RelationVisualElement relationVisualElement, Guid state)
        {
            VisualElementStatus[] visualElementStatus = new VisualElementStatus[relationVisualElement.UserIds.Length];
            for (int i = 0; i < relationVisualElement.UserIds.Length; i++)
            {
                visualElementStatus[i] = new VisualElementStatus(state, 0, 0);
            }

            UpdateStatusCache(relationVisualElement, relationVisualElement.UserIds, visualElementStatus);
        }

        /// <summary>
        /// Logs at debug level with the server id. When there is an inner exception, only its
        /// message is used.
        /// </summary>
        private static void PrintException(Exception exception, Guid serverId)
        {
            string errorMessage = exception.Message;
            if (exception.InnerException != null)
            {
                errorMessage = exception.InnerException.Message;
            }

            Log.Debug("VisualElementStatusCacheManager", string.Format(CultureInfo.InvariantCulture, "Error pre-fetching status on slave event server: {0}, with error: {1}", serverId, errorMessage));
        }

        /// <summary>
        /// Raised on a worker thread, so handlers run there. With no subscribers the
        /// null-conditional call does nothing.
        /// </summary>
        protected void FireNonExistingRelationElementEvent(string id, string visualOwnerId, string relationId)
        {
            _nonExistingRelationElementEvent?.Invoke(this, id, visualOwnerId, relationId);
        }

        /// <summary>
        /// Lets a worker learn that it has been dismissed. It returns true when its server has no
        /// registry entry or the calling thread is not listed in it.
        /// </summary>
        protected bool CheckWorkerThreadTermination(Guid serverId)
        {
            lock (_workerThreadsLock)
            {
                if (_workerThreads.TryGetValue(serverId, out Dictionary<int, Thread> threads))
                {
                    if (!threads.ContainsKey(Environment.CurrentManagedThreadId))
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Adds an element to its server's queue, starts the server's worker if none is registered,
        /// and increments the pair's QueueCount. The queue lock is held throughout, so a worker
        /// cannot dequeue the item before the count has been raised.
        /// </summary>
        protected void EnqueueElement(RelationVisualElement relationVisualElement)
        {
            lock (_checkQueueLock)
            {
                // Queues are created on first use and are never removed, only emptied.
                if (!_checkQueue.TryGetValue(relationVisualElement.ServerId, out Queue<RelationVisualElement> elements))
                {
                    elements = new Queue<RelationVisualElement>();
                    _checkQueue.Add(relationVisualElement.ServerId, elements);
                }

                lock (_workerThreadsLock)
                {
                    if (!_workerThreads.TryGetValue(relationVisualElement.ServerId, out Dictionary<int, Thread> threads))
                    {
                        threads = new Dictionary<int, Thread>();
                        _workerThreads.Add(relationVisualElement.ServerId, threads);
                    }

                    // Currently only one worker thread per event server
                    if (threads.Count == 0)
                    {
                        // The worker is started before it is added to the registry, but both
                        // happen under _workerThreadsLock. The worker's termination check
                        // therefore cannot run until it is listed.
                        Thread workerThread = new Thread(WorkerThreadLoop, ThreadConstants.DefaultThreadStackSize);
                        workerThread.Start(relationVisualElement.ServerId);
                        workerThread.Name = string.Format(CultureInfo.InvariantCulture, "VisualElementStatusCacheManager_WorkerThread_{0}", workerThread.ManagedThreadId);
                        threads.Add(workerThread.ManagedThreadId, workerThread);
                    }
                }

                // Taken inside the queue lock, while the dispatcher takes it before the queue
                // lock. Callers that already hold the writer lock on this thread re-enter it.
                _statusCacheLock.AcquireWriterLock(-1);
                try
                {
                    if (_statusCache.TryGetValue(relationVisualElement.Id, out Dictionary<string, StatusCacheData> visualOwnerStatus))
                    {
                        if (visualOwnerStatus.TryGetValue(relationVisualElement.VisualOwnerId, out StatusCacheData statusCacheData))
                        {
                            statusCacheData.QueueCount += 1;
                        }
                    }
                }
                finally
                {
                    _statusCacheLock.ReleaseWriterLock();
                }

                // The element is enqueued last, after the count and the worker are in place.
                elements.Enqueue(relationVisualElement);
            }
        }

        /// <summary>
        /// Makes sure an entry for the element and its owner exists and holds a status for every
        /// Sid in userIDs. Sids already present keep their cached status. New Sids get a default
        /// VisualElementStatus, and Updated is called on the entry each time.
        /// </summary>
        protected void CreateDefaultStatusCache(RelationVisualElement relationVisualElement, IUser[] userIDs)
        {
            _statusCacheLock.AcquireWriterLock(-1);
            try
            {
                StatusCacheData visualOwnerStatusData;
                if (_statusCache.TryGetValue(relationVisualElement.Id, out Dictionary<string, StatusCacheData> visualOwnerStatusCached))
                {
                    if (!visualOwnerStatusCached.TryGetValue(relationVisualElement.VisualOwnerId, out visualOwnerStatusData))
                    {
                        visualOwnerStatusData = new StatusCacheData();
                        visualOwnerStatusCached.Add(relationVisualElement.VisualOwnerId, visualOwnerStatusData);
                    }
                }
                else
                {
                    visualOwnerStatusCached = new Dictionary<string, StatusCacheData>();
                    visualOwnerStatusData = new StatusCacheData();
                    visualOwnerStatusCached.Add(relationVisualElement.VisualOwnerId, visualOwnerStatusData);
                    _statusCache.Add(relationVisualElement.Id, visualOwnerStatusCached);
                }

                foreach (IUser userId in userIDs)
                {
                    if (!visualOwnerStatusData.SidData.ContainsKey(userId.Sid))
                    {
                        visualOwnerStatusData.SidData.Add(userId.Sid, new VisualElementStatus());
                    }
                }

                // Runs even when no Sid was added, so it touches the entry on every call.
                visualOwnerStatusData.Updated();
            }
            finally
            {
                _statusCacheLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Writes visualElementStatus[i] for userIDs[i] and creates the element and owner entries
        /// when they are missing. The status array must be at least as long as the user array. Sids
        /// not listed in userIDs keep their current values.
        /// </summary>
        protected void UpdateStatusCache(RelationVisualElement relationVisualElement, IUser[] userIDs, VisualElementStatus[] visualElementStatus)
        {
            _statusCacheLock.AcquireWriterLock(-1);
            try
            {
                StatusCacheData visualOwnerStatusData;
                if (_statusCache.TryGetValue(relationVisualElement.Id, out Dictionary<string, StatusCacheData> visualOwnerStatusCached))
                {
                    if (!visualOwnerStatusCached.TryGetValue(relationVisualElement.VisualOwnerId, out visualOwnerStatusData))
                    {
                        visualOwnerStatusData = new StatusCacheData();
                        visualOwnerStatusCached.Add(relationVisualElement.VisualOwnerId, visualOwnerStatusData);
                    }
                }
                else
                {
                    visualOwnerStatusCached = new Dictionary<string, StatusCacheData>();
                    visualOwnerStatusData = new StatusCacheData();
                    visualOwnerStatusCached.Add(relationVisualElement.VisualOwnerId, visualOwnerStatusData);
                    _statusCache.Add(relationVisualElement.Id, visualOwnerStatusCached);
                }

                for (int i = 0; i < userIDs.Length; i++)
                {
                    string sid = userIDs[i].Sid;
                    if (visualOwnerStatusData.SidData.ContainsKey(sid))
                    {
                        // Overwrites in place, so a fetched status replaces both the default entry
                        // and any earlier result.
                        visualOwnerStatusData.SidData[sid] = visualElementStatus[i];
                    }
                    else
                    {
                        visualOwnerStatusData.SidData.Add(sid, visualElementStatus[i]);
                    }
                }

                visualOwnerStatusData.Updated();
            }
            finally
            {
                _statusCacheLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Stops the dispatcher, dismisses and joins every worker, then empties all queues. The
        /// status cache and the queue dictionaries themselves are kept, so polling can resume when
        /// a user is added again.
        /// </summary>
        protected void CloseAllThreads()
        {
            List<Thread> childThreads = new List<Thread>();
            lock (_mainThreadLoopLock)
            {
                // The dispatcher reference is cleared even when the thread has already ended, so
                // AddUser can start a fresh one.
                if (_mainThreadLoop != null)
                {
                    if (_mainThreadLoop.IsAlive)
                    {
                        _closeMainThread = true;
                        // Join waits for the dispatcher to finish its current pass. It does not
                        // take _mainThreadLoopLock, so holding that lock here cannot block it.
                        _mainThreadLoop.Join();
                    }
                }

                _mainThreadLoop = null;
            }

            lock (_workerThreadsLock)
            {
                foreach (Dictionary<int, Thread> threads in _workerThreads.Values)
                {
                    foreach (Thread thread in threads.Values)
                    {
                        childThreads.Add(thread);
                    }
                }

                // Clearing the registry makes every worker's CheckWorkerThreadTermination return
                // true on its next loop.
                _workerThreads.Clear();
            }

            // Joined outside _workerThreadsLock, because each worker needs that lock in its
            // finally block before it can end.
            foreach (Thread thread in childThreads)
            {
                thread.Join();
            }

            // Elements left in the queues lower their count again, so the dispatcher queues them
            // afresh and starts workers once polling resumes.
            lock (_checkQueueLock)
            {
                // Every item still queued had raised its pair's QueueCount, so undoing the
                // increments lets the pair pass the QueueCount == 0 check again.
                _statusCacheLock.AcquireWriterLock(-1);
                try
                {
                    foreach (Queue<RelationVisualElement> elements in _checkQueue.Values)
                    {
                        foreach (RelationVisualElement element in elements)
                        {
                            if (_statusCache.TryGetValue(element.Id, out Dictionary<string, StatusCacheData> visualOwnerStatus)
                                && visualOwnerStatus.TryGetValue(element.VisualOwnerId, out StatusCacheData statusCacheData))
                            {
                                statusCacheData.QueueCount -= 1;
                            }
                        }

                        elements.Clear();
                    }
                }
                finally
                {
                    _statusCacheLock.ReleaseWriterLock();
                }
            }

        }

        #endregion Private methods

        #region IVisualElementStatusProvider

        /// <summary>
        /// Returns the cached status of the user picked by UserIdUtilities.FindVMSUserId, or null
        /// when that user's Sid is null or no entry exists for the element, owner or Sid. It never
        /// triggers a fetch, so a pair seen for the first time reads null until the dispatcher has
        /// seeded it.
        /// </summary>
        public virtual VisualElementStatus GetStatus(IUser[] userIds, string Id, string visualOwnerId)
        {
            VisualElementStatus result = null;
            IUser userId = UserIdUtilities.FindVMSUserId(userIds);
            if (userId.Sid != null)
            {
                // A reader lock lets many GetStatus calls run at once, but they wait while a
                // dispatcher pass or cache update holds the writer lock.
                _statusCacheLock.AcquireReaderLock(-1);
                try
                {
                    if (_statusCache.TryGetValue(Id, out Dictionary<string, StatusCacheData> visualOwnerStatus))
                    {
                        if (visualOwnerStatus.TryGetValue(visualOwnerId, out StatusCacheData statusCacheData))
                        {
                            statusCacheData.SidData.TryGetValue(userId.Sid, out result);
                        }
                    }
                }
                finally
                {
                    _statusCacheLock.ReleaseReaderLock();
                }
            }
            return result;
        }

        // Stops internal thread
        public void Close()
        {
            // Clears the users before stopping, so a later AddUser sees a count of one and starts
            // a new dispatcher.
            lock (_mainThreadLoopLock)
            {
                _statusCacheLock.AcquireWriterLock(-1);
                try
                {
                    _userIDs.Clear();
                }
                finally
                {
                    _statusCacheLock.ReleaseWriterLock();
                }

                CloseAllThreads();
            }
        }

        /// <summary>
        /// Only basic and administrator users with a Sid are tracked. Adding a Sid already
        /// registered changes nothing.
        /// </summary>
        public void AddUser(IUser user)
        {
            if (user.Type == UserType.BasicUser || user.Type == UserType.AdministratorUser)
            {
                if (user.Sid != null)
                {
                    lock (_mainThreadLoopLock)
                    {
                        int noItems = 0;
                        _statusCacheLock.AcquireWriterLock(-1);
                        try
                        {
                            if (!_userIDs.ContainsKey(user.Sid))
                            {
                                _userIDs.Add(user.Sid, user);
                            }

                            noItems = _userIDs.Count;
                        }
                        finally
                        {
                            _statusCacheLock.ReleaseWriterLock();
                        }

                        // The dispatcher starts only when this is the first user and no dispatcher
                        // reference exists. Later users are picked up by the next pass's snapshot.
                        if (noItems == 1 && _mainThreadLoop == null)
                        {
                            // Reset before the new thread starts, because a previous
                            // CloseAllThreads left the flag set.
                            _closeMainThread = false;
                            _mainThreadLoop = new Thread(DispatcherThreadLoop, ThreadConstants.DefaultThreadStackSize);
                            _mainThreadLoop.Name = "VisualElementStatusCacheManager_DispatcherThread";
                            _mainThreadLoop.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepts the same user types as AddUser. Removing the last tracked user stops every
        /// thread, but the cache keeps its entries until a later cleanup removes them.
        /// </summary>
        public void RemoveUser(IUser user)
        {
            if (user.Type == UserType.BasicUser || user.Type == UserType.AdministratorUser)
            {
                if (user.Sid != null)
                {
                    lock (_mainThreadLoopLock)
                    {
                        int noItems = 0;
                        _statusCacheLock.AcquireWriterLock(-1);
                        try
                        {
                            // Removing an unknown Sid is harmless, but the count check below still
                            // runs.
                            _userIDs.Remove(user.Sid);
                            noItems = _userIDs.Count;
                        }
                        finally
                        {
                            _statusCacheLock.ReleaseWriterLock();
                        }

                        // A count of zero also stops the workers, so no remote polling continues
                        // without users.
                        if (noItems == 0)
                        {
                            CloseAllThreads();
                        }
                    }
                }
            }
        }

        #endregion IVisualElementStatusProvider

        #region IVisualElementRelationNotifier

        private event RelationVisualElementHandler _nonExistingRelationElementEvent;
        /// <summary>
        /// Public add and remove forward to the private delegate, which
        /// FireNonExistingRelationElementEvent invokes from the worker threads.
        /// </summary>
        public virtual event RelationVisualElementHandler NonExistingRelationElementEvent
        {
            add
            {
                _nonExistingRelationElementEvent += value;
            }
            remove
            {
                _nonExistingRelationElementEvent -= value;
            }
        }

        #endregion


    }
}
