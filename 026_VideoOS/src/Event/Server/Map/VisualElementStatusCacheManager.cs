using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.UserValidation;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.InterCommunication.Client;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ServiceModel;
using VideoOS.Event.Server.Map.Data;
using VideoOS.EventServer.Communication;
using System.Security.Cryptography.X509Certificates;
using VideoOS.EventServer.Utils;
using VideoOS.EventServer.Common.Infrastructure.Communication;

namespace VideoOS.Event.Server.Map
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// This manager will calculate and cache the status for visual elements when requested through the GetStatus method.
    /// Please note that the concrete visual element manager need to implement the IVisualElementStatusProvider interface
    /// and call this managers GetStatus method from its own implementation of this method..
    /// </summary>
    public class VisualElementStatusCacheManager
    {
        private IVisualElementStorageDatabase _visualElementStorageDatabase = null;
        private ServerRegisteredServices _serverRegisteredServices = null;

        //This map keeps track of all the users and their status (OK/Warning/Error/Not Available/Unknown/Clientrelated)
        //rather than just the total color of the visual element.
        private Dictionary<string, Dictionary<string, StatusCacheData>> _statusCache = null;
        /// <summary>
        /// This lock guards both _statusCache and _userIDs. It is held in writer mode everywhere
        /// except in GetStatus.
        /// </summary>
        private ReaderWriterLock _statusCacheLock = null;
        /// <summary>
        /// Minimum time, in milliseconds, between two status checks of the same element.
        /// </summary>
        private readonly int TIME_BETWEEN_STATUS_CHECK = 3000;

        private Dictionary<string, UserId> _userIDs = null;

        //Thread settings for main thread loop.
        private Thread _mainThreadLoop = null;
        private object _mainThreadLoopLock = new object();
        private volatile bool _closeMainThread = false;

        //Check queue definition for deciding who to check status for and the associated lock.
        private Dictionary<Guid, Queue<RelationVisualElement>> _checkQueue = null;
        private object _checkQueueLock = new object();

        //Worker thread definition for the thread in charge of making out binding call to the slave server
        private Dictionary<Guid, Dictionary<int, Thread>> _workerThreads = null;
        private object _workerThreadsLock = new object();
        /// <summary>
        /// A worker with no queued work for this long, in milliseconds (10 minutes), ends itself.
        /// </summary>
        private readonly int WORKER_THREAD_TIMEOUT = 10 * 60000;
        //This number represent the time out in milliseconds for a mono directional communication connection.
        //This means the actual time out for a bi-directional connection will be twice this amount.
        private readonly int COMMUNICATION_BINDING_TIMEOUT = 5000; // millisecords
        //This number represent the time between status cache clean up attempts (removal of people and other elements no longer present in configuration or on server).
        private readonly int TIME_BETWEEN_STATUS_CACHE_CLEANUP = 10 * 60000; // millisecords
        //This number represent how many failed communication attempts a worker thread makes for an element before giving up.
        private readonly int COMMUNICATION_DEFAULT_TRY_COUNT = 3;

        /// <summary>
        /// Keyed by server id, this holds the address that last answered successfully.
        /// </summary>
        private Dictionary<Guid, string> _addressCache = null;
        private object _addressCacheLock = new object();

        private event RelationVisualElementHandler _nonExistingRelationElementEvent = null;

        /// <summary>
        /// Enitializes a new instance of the VisualElementStatusCacheManager class.
        /// </summary>
        /// <param name="visualElementStorageDatabase">The local visual elements database</param>
        /// <param name="serverRegisteredServices">The registered services instance used to find slave server.</param>
        public VisualElementStatusCacheManager(IVisualElementStorageDatabase visualElementStorageDatabase, ServerRegisteredServices serverRegisteredServices)
        {
            _visualElementStorageDatabase = visualElementStorageDatabase;
            _serverRegisteredServices = serverRegisteredServices;

            _statusCache = new Dictionary<string, Dictionary<string, StatusCacheData>>();
            _statusCacheLock = new ReaderWriterLock();
            _userIDs = new Dictionary<string, UserId>();
            _checkQueue = new Dictionary<Guid, Queue<RelationVisualElement>>();
            _workerThreads = new Dictionary<Guid, Dictionary<int, Thread>>();
            _addressCache = new Dictionary<Guid, string>();
        }

        /// <summary>
        /// Converts the type MapObjectState to VisualElementStatus.
        /// </summary>
        /// <param name="mapObjectState">The MapObjectState to convert.</param>
        /// <returns>The converted status object.</returns>
        private VisualElementStatus ConvertToVisualElementStatus(MapObjectState mapObjectState)
        {
            // A missing state object yields Unknown with zero counts. Missing alarm data yields
            // the reported state with zero counts.
            Guid state = Map.Data.VisualElementStateTypes.Unknown;
            int newAlarms = 0;
            int notResponding = 0;

            if (mapObjectState != null)
            {
                state = mapObjectState.State;
                if (mapObjectState.Alarms != null)
                {
                    newAlarms = mapObjectState.Alarms.NewAlarms;
                    notResponding = mapObjectState.Alarms.InProgressAlarms;
                }
            }
            // The in-progress alarm count is passed as the third constructor argument.
            return new VisualElementStatus(state, newAlarms, notResponding);
        }

        /// <summary>
        /// This is the main thread, assigns work to worker threads.
        /// </summary>
        protected void DispatcherThreadLoop()
        {
            try
            {
                List<RelationVisualElement> checkElements = new List<RelationVisualElement>();
                DateTime cacheCleanUpTimer = DateTime.Now;
                while (_closeMainThread == false)
                {
                    checkElements.Clear();
                    // The writer lock is held for the whole scan-and-queue pass, so the user set,
                    // the cache and the queue counts stay consistent with each other. GetStatus
                    // readers wait during this time. The lock is released before the sleep.
                    _statusCacheLock.AcquireWriterLock(Timeout.Infinite);
                    try
                    {
                        // The users are copied into an array. Every element queued in this pass
                        // carries that fixed snapshot, even if users log on or off while it waits
                        // in the queue.
                        UserId[] userIds = new UserId[_userIDs.Count];
                        _userIDs.Values.CopyTo(userIds, 0);

                        //Find list of elements that need a status update.
                        _visualElementStorageDatabase.EnterReadLock();
                        try
                        {
                            foreach (Dictionary<string, IVisualElementStorage> outGoingRelations in _visualElementStorageDatabase.ForeignRelationElements.Values)
                            {
                                foreach (IVisualElementStorage visualElement in outGoingRelations.Values)
                                {
                                    string Id = visualElement.ID.Id;
                                    string visualOwnerId = "";
                                    if (visualElement.VisualOwnerID != null && !String.IsNullOrEmpty(visualElement.VisualOwnerID.Id))
                                    {
                                        visualOwnerId = visualElement.VisualOwnerID.Id;
                                    }
                                    // Only elements with a relation id and a non-empty server id
                                    // are checked. Elements without a relation never get a cache
                                    // entry from this loop.
                                    if (visualElement.RelationID != null && !String.IsNullOrEmpty(visualElement.RelationID.Id))
                                    {
                                        if (visualElement.RelationID.ServerId.Equals(Guid.Empty) == false)
                                        {
                                            checkElements.Add(new RelationVisualElement(Id, visualOwnerId, visualElement.RelationID.Id, visualElement.RelationID.ServerId, userIds));
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            _visualElementStorageDatabase.ExitReadLock();
                        }

                        //Queue elements in the check queue.
                        //There are three reasons for queueing an element:
                        //Reason 1): We have never checked the status for the elements before.
                        //Reason 2): The elements do not have status for all users in the visible user list. This might happen since more users might have logged
                        //on compared to what we previously knew about. We will queue the element if this is the case for the number of users missing, users are
                        //removed elsewhere in the code.
                        //Reason 3): The given amount of time since we last updated the element has timed out.
                        //We do not need to check that the element is in the queue before adding. Because each element will first query for status using TryGetValue
                        //and only if that returns false will we queue the element. This means that the status for the element must have been removed by the last worker thread
                        //for the given slave server, and therefore the element as well must have been removed from the queue.
                        if (checkElements.Count > 0)
                        {
                            foreach (RelationVisualElement checkElement in checkElements)
                            {
                                Dictionary<string, StatusCacheData> statusCache;
                                if (_statusCache.TryGetValue(checkElement.Id, out statusCache))
                                {
                                    StatusCacheData statusData;
                                    if (statusCache.TryGetValue(checkElement.VisualOwnerId, out statusData))
                                    {
                                        // More current users than cached SIDs means someone logged
                                        // on since the last check. The element is queued again at
                                        // once, even if a check is already pending, so the new
                                        // users get a status.
                                        if (userIds.Length > statusData.SidData.Keys.Count)
                                        {
                                            CreateDefaultStatusCache(checkElement, userIds);
                                            EnqueueElement(checkElement);
                                        }
                                        else if (statusData.QueueCount == 0)
                                        {
                                            DateTime outDateTime = statusData.LastUpdated;
                                            outDateTime = outDateTime.AddMilliseconds(TIME_BETWEEN_STATUS_CHECK);
                                            // An element is due when LastUpdated + 3000 ms is at
                                            // or before now. For example, an element updated at
                                            // 10:00:00.000 is queued again on the first pass at or
                                            // after 10:00:03.000.
                                            if (outDateTime.CompareTo(DateTime.Now) <= 0)
                                            {
                                                CreateDefaultStatusCache(checkElement, userIds);
                                                EnqueueElement(checkElement);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        CreateDefaultStatusCache(checkElement, userIds);
                                        EnqueueElement(checkElement);
                                    }
                                }
                                else
                                {
                                    CreateDefaultStatusCache(checkElement, userIds);
                                    EnqueueElement(checkElement);
                                }
                            }
                        }

                        //Clean up cache
                        DateTime cleanupTime = cacheCleanUpTimer.AddMilliseconds(TIME_BETWEEN_STATUS_CACHE_CLEANUP);
                        // Cleanup runs at most once every 10 minutes and always under the same
                        // writer lock as the queueing pass.
                        if (cleanupTime.CompareTo(DateTime.Now) < 0)
                        {
                            //Cleanup cache
                            cacheCleanUpTimer = DateTime.Now;
                            _visualElementStorageDatabase.EnterReadLock();
                            try
                            {
                                List<string> removeOwnerIDs = new List<string>();
                                List<string> removeCacheS = new List<string>();
                                List<string> outGoingRemoveSIds = new List<string>();

                                // Items to remove are collected first and removed after each loop,
                                // because a Dictionary cannot be changed while it is being
                                // enumerated.
                                foreach (KeyValuePair<string, Dictionary<string, StatusCacheData>> elementCache in _statusCache)
                                {
                                    //remove whole entry for visual elements that no longer exists
                                    List<string> itemsToBeRemoved = new List<string>();
                                    foreach (KeyValuePair<string, StatusCacheData> statusCache in elementCache.Value)
                                    {
                                        Dictionary<string, IVisualElementStorage> outgoingRelations;
                                        // Cache entries whose keys are no longer found in
                                        // ForeignRelationElements are removed, so links deleted
                                        // from the configuration stop taking memory.
                                        if (_visualElementStorageDatabase.ForeignRelationElements.TryGetValue(elementCache.Key, out outgoingRelations))
                                        {
                                            if (outgoingRelations.ContainsKey(statusCache.Key))
                                            {
                                                //check for non-existing users for existing visual elements
                                                foreach (string sid in statusCache.Value.SidData.Keys)
                                                {
                                                    // SIDs of users who are no longer in _userIDs are
                                                    // dropped from entries that still exist.
                                                    if (_userIDs.ContainsKey(sid) == false)
                                                    {
                                                        outGoingRemoveSIds.Add(sid);
                                                    }
                                                }
                                                foreach (string removeSid in outGoingRemoveSIds)
                                                {
                                                    statusCache.Value.SidData.Remove(removeSid);
                                                }

                                                if (statusCache.Value.SidData.Count == 0)
                                                {
                                                    removeOwnerIDs.Add(elementCache.Key);
                                                }
                                            }
                                            else
                                            {
                                                itemsToBeRemoved.Add(statusCache.Key);
                                            }
                                        }
                                        else
                                        {
                                            itemsToBeRemoved.Add(statusCache.Key);
                                        }
                                    }

                                    //for all existing visual elements removed their status cache if relation does not exist between visual element and visual owner
                                    foreach (string removeOwnerID in removeOwnerIDs)
                                    {
                                        elementCache.Value.Remove(removeOwnerID);
                                    }

                                    //for all non-existing visual elements removed their entire status cache
                                    foreach (string removeVEID in itemsToBeRemoved)
                                    {
                                        elementCache.Value.Remove(removeVEID);
                                    }

                                    // An element whose inner dictionary ends up empty is removed
                                    // from the cache entirely.
                                    if (elementCache.Value.Count == 0)
                                    {
                                        removeCacheS.Add(elementCache.Key);
                                    }
                                }

                                foreach (string removeCache in removeCacheS)
                                {
                                    _statusCache.Remove(removeCache);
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
                        _statusCacheLock.ReleaseWriterLock();
                    }

                    // The pass repeats once a second. Because the lock is released before
                    // sleeping, GetStatus and the workers can get in between passes.
                    Thread.Sleep(1000);
                }
            }
            catch (Exception e)
            {
                string message = e.Message;
                if (e.InnerException != null)
                {
                    message = e.InnerException.Message;
                }
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Error in visual element cache manager main loop with message: {0}", message), e);
            }
        }

        /// <summary>
        /// This thread will be instansiated for a given slave server, and start at execute from the main thread loop.
        /// Before it will ask for relation status it will check the slave server address and wether or not a status check is required by
        /// querying its queue, and if the given worker thread is valid.
        /// When new inter-server communication has been made the thread will request the status and cache it for each user seperatly.
        /// </summary>
        /// <param name="objServerID">The slave server ID being checked, server ID must be of GUID type.</param>
        protected void WorkerThreadLoop(object objServerID)
        {
            try
            {
                // The argument comes from Thread.Start in EnqueueElement, and is always the server
                // id as a Guid.
                Guid serverID = (Guid)objServerID;
                String slaveAddress = null;
                int addessIndex = 0;
                bool logged = false;

                int timeOut = COMMUNICATION_BINDING_TIMEOUT;
                InterCommunicationCommandClient clientCommand = null;

                DateTime lastTaskTimer = DateTime.Now;
                try
                {
                    int attempCount;
                    while (true)
                    {
                        RelationVisualElement checkElement = null;
                        lock (_checkQueueLock)
                        {
                            Queue<RelationVisualElement> checkQueue;

                            if (_checkQueue.TryGetValue(serverID, out checkQueue)) //not likely to fail since it should always exists, but the check is there for safety
                            {
                                if (checkQueue.Count > 0)
                                {
                                    checkElement = checkQueue.Dequeue();
                                }
                            }
                        }

                        //Check element for pending status check, if virtual element in queue no further action such as updating last time a check was performed will be taken.
                        if (checkElement != null)
                        {
                            try
                            {
                                attempCount = 0;
                                // The user list is built from the snapshot stored in the element
                                // when it was queued. It keeps the order of checkElement.UserIds,
                                // which is the order UpdateStatusCache relies on to match each
                                // result to its user.
                                List<InterCommunicationUserID> users = new List<UserId>(checkElement.UserIds).ConvertAll(delegate(UserId userID)
                                {
                                    return new InterCommunicationUserID
                                    {
                                        Name = userID.Name,
                                        SID = userID.Sid,
                                        Location = userID.Location,
                                        Deleted = userID.Deleted,
                                        Description = userID.Description,
                                        DisplayName = userID.DisplayName,
                                        DistinguishedName = userID.DistinguishedName,
                                        MemberOf = userID.MemberOf,
                                        Members = userID.Members,
                                        Type = UserIdTypeConstants.ConvertToConstant(userID.Type),
                                    };
                                });

                                logged = false;
                                while (true)
                                {
                                    RegisteredServiceInfo[] registeredServices = _serverRegisteredServices.GetServiceInfo(serverID, VideoOS.EventServer.Shared.ServiceTypes.ServiceTypeEventServerService);
                                    // If the server has no registered event server or no URIs,
                                    // nothing is written to the cache and attempCount is not
                                    // raised. The loop keeps polling once a second until the
                                    // worker is told to stop, and the message is logged once per
                                    // element.
                                    if (registeredServices == null || registeredServices.Length == 0)
                                    {
                                        if (!logged)
                                        {
                                            Log.Info("VisualElementStatusCacheManager", string.Format(CultureInfo.InvariantCulture, "Unable to pre-fetch status for serverID: {0}, because no event server is registered on the slave server.", serverID));
                                            logged = true; //ensure that this error message is only logged once per attempt.
                                        }
                                        //Don't change the status cache in this case, since slave server that was registered is no longer registered.
                                    }
                                    else if (registeredServices[0].Uris.Count == 0)
                                    {
                                        if (!logged)
                                        {
                                            Log.Info("VisualElementStatusCacheManager", string.Format(CultureInfo.InvariantCulture, "Unable to pre-fetch status for serverID: {0}, because no slave server address exists.", serverID));
                                            logged = true; //ensure that this error message is only logged once per attempt.
                                        }
                                        //Don't change the status cache in this case, since slave server that was registered have no registered communication endpoints.
                                    }
                                    else
                                    {
                                        // slaveAddress and clientCommand outlive the current
                                        // element. Later elements for the same server reuse the
                                        // open client until a failure clears or replaces it.
                                        if (slaveAddress == null)
                                        {
                                            lock (_addressCacheLock)
                                            {
                                                String oldSlaveAddress = null;
                                                // The search starts from the address that last
                                                // answered for this server. If that address is no
                                                // longer among the registered URIs, addessIndex
                                                // keeps its current value.
                                                if (_addressCache.TryGetValue(serverID, out oldSlaveAddress))
                                                {
                                                    for (int i = 0; i < registeredServices[0].Uris.Count; i++)
                                                    {
                                                        if (oldSlaveAddress == registeredServices[0].Uris[i])
                                                        {
                                                            addessIndex = i;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            // When the index runs past the last address, the
                                            // worker wraps back to the first one and counts one
                                            // attempt. So one full pass over all addresses costs
                                            // one attempt. For example, with 2 addresses an index
                                            // of 2 becomes 0 and attempCount goes up by 1.
                                            if (addessIndex >= registeredServices[0].Uris.Count)
                                            {
                                                attempCount++;
                                                addessIndex = 0;
                                            }

                                            slaveAddress = registeredServices[0].Uris[addessIndex];
                                            timeOut = COMMUNICATION_BINDING_TIMEOUT;
                                            clientCommand = CreateIntercommunicationCommandClient(slaveAddress, timeOut);
                                        }

                                        try
                                        {
                                            // The attempt limit is checked only after an address
                                            // and client exist. Once attempCount reaches 3, the
                                            // loop gives up on this element without making another
                                            // call, and the cache keeps the Error status written
                                            // by the last failure.
                                            if (attempCount >= COMMUNICATION_DEFAULT_TRY_COUNT)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                //Do real work , contact slave server, else throw exception and try again.
                                                if (clientCommand.State == CommunicationState.Created)
                                                {
                                                    clientCommand.Open();
                                                }

                                                List<MapObjectState> status = new List<MapObjectState>(clientCommand.GetStatus(users.ToArray(), checkElement.RelationId));
                                                // UpdateStatusCache pairs results with users by
                                                // position, so a reply whose length differs from the
                                                // user list is treated as a failure. That failure
                                                // goes to the general catch, which counts one
                                                // attempt and rebuilds the client.
                                                if (status.Count != users.Count)
                                                {
                                                    throw new Exception("Status result count did not match user count.");
                                                }

                                                VisualElementStatus[] statusArray = status.ConvertAll<VisualElementStatus>(delegate(MapObjectState x)
                                                {
                                                    return ConvertToVisualElementStatus(x);
                                                }).ToArray();
                                                UpdateStatusCache(checkElement, checkElement.UserIds, statusArray);

                                                // The address that just succeeded is remembered per
                                                // server. The next worker for that server, or the
                                                // next address lookup, starts there.
                                                lock (_addressCacheLock)
                                                {
                                                    if (_addressCache.ContainsKey(serverID))
                                                    {
                                                        _addressCache[serverID] = slaveAddress;
                                                    }
                                                    else
                                                    {
                                                        _addressCache.Add(serverID, slaveAddress);
                                                    }
                                                }

                                                timeOut = COMMUNICATION_BINDING_TIMEOUT;
                                                break;
                                            }
                                        }
                                        catch (FaultException<MapServiceFault> e)
                                        {
                                            string message = e.Message;
                                            // InvalidID and MarkedForDeletion mean the related
                                            // element no longer exists on the other server. The
                                            // element is then shown as Ok with no alarms for every
                                            // user, and subscribers are told about the missing
                                            // link. Any other fault marks all users as Error. In
                                            // both cases the element is not retried.
                                            if (e.Detail.ErrorReason.Equals(FaultType.InvalidID) || e.Detail.ErrorReason.Equals(FaultType.MarkedForDeletion))
                                            {
                                                //relation does not exists on the slave server
                                                VisualElementStatus[] statusArray = new VisualElementStatus[users.Count];
                                                for (int i = 0; i < users.Count; i++)
                                                {
                                                    statusArray[i] = new VisualElementStatus(VisualElementStateTypes.Ok, 0, 0);
                                                }
                                                UpdateStatusCache(checkElement, checkElement.UserIds, statusArray);
                                                FireNonExistingRelationElementEvent(checkElement.Id, checkElement.VisualOwnerId, checkElement.RelationId);
                                            }
                                            else
                                            {
                                                if (e.InnerException != null)
                                                {
                                                    message = e.InnerException.Message;
                                                }
                                                Log.Debug("VisualElementStatusCacheManager", String.Format(CultureInfo.InvariantCulture, "Error pre-fetching status on slave event server: {0}, with error: {1}", slaveAddress, message));
                                                VisualElementStatus[] statusArray = new VisualElementStatus[users.Count];
                                                for (int i = 0; i < users.Count; i++)
                                                {
                                                    statusArray[i] = new VisualElementStatus(VisualElementStateTypes.Error, 0, 0);
                                                }
                                                UpdateStatusCache(checkElement, checkElement.UserIds, statusArray);
                                            }
                                            break;
                                        }
                                        catch (TimeoutException e)
                                        {
                                            String message = e.Message;
                                            if (e.InnerException != null)
                                            {
                                                message = e.InnerException.Message;
                                            }
                                            Log.Debug("VisualElementStatusCacheManager", String.Format(CultureInfo.InvariantCulture, "Error pre-fetching status on slave event server: {0}, with error: {1}", slaveAddress, message));
                                            VisualElementStatus[] statusArray = new VisualElementStatus[users.Count];
                                            for (int i = 0; i < users.Count; i++)
                                            {
                                                statusArray[i] = new VisualElementStatus(VisualElementStateTypes.Error, 0, 0);
                                            }
                                            UpdateStatusCache(checkElement, checkElement.UserIds, statusArray);

                                            // On a timeout the client is rebuilt with double the
                                            // binding timeout and the same address is tried again:
                                            // 5000, then 10000, then 20000, then 40000 ms. At
                                            // 40000 the value is no longer below 5000 * 8, so the
                                            // element is dropped after at most four timed-out
                                            // calls. A two-way call can take twice each of these
                                            // values.
                                            if (timeOut < (COMMUNICATION_BINDING_TIMEOUT * 8))
                                            {
                                                timeOut = timeOut * 2;
                                                clientCommand = CreateIntercommunicationCommandClient(slaveAddress, timeOut);
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                        catch (EndpointNotFoundException)
                                        {
                                            Log.Debug("VisualElementStatusCacheManager", String.Format(CultureInfo.InvariantCulture, "Error pre-fetching status on slave event server: {0}, endpoint does not exist", slaveAddress));
                                            VisualElementStatus[] statusArray = new VisualElementStatus[users.Count];
                                            for (int i = 0; i < users.Count; i++)
                                            {
                                                statusArray[i] = new VisualElementStatus(VisualElementStateTypes.Error, 0, 0);
                                            }
                                            UpdateStatusCache(checkElement, checkElement.UserIds, statusArray);

                                            //remove old address
                                            lock (_addressCacheLock)
                                            {
                                                // The remembered address is dropped so that the next
                                                // element on this server does not start from an
                                                // endpoint that was just not found.
                                                _addressCache.Remove(serverID);
                                            }

                                            //Try another IP address for the server if possible
                                            slaveAddress = null;
                                            // An unreachable endpoint does not raise attempCount
                                            // directly. Clearing slaveAddress makes the next pass
                                            // pick the next address, and only wrapping past the
                                            // end of the list counts as an attempt.
                                            addessIndex++;
                                        }
                                        catch (Exception e)
                                        {
                                            String message = e.Message;
                                            if (e.InnerException != null)
                                            {
                                                message = e.InnerException.Message;
                                            }
                                            Log.Debug("VisualElementStatusCacheManager", String.Format(CultureInfo.InvariantCulture, "Error pre-fetching status on slave event server: {0}, with error: {1}", slaveAddress, message));
                                            VisualElementStatus[] statusArray = new VisualElementStatus[users.Count];
                                            for (int i = 0; i < users.Count; i++)
                                            {
                                                statusArray[i] = new VisualElementStatus(VisualElementStateTypes.Error, 0, 0);
                                            }
                                            UpdateStatusCache(checkElement, checkElement.UserIds, statusArray);

                                            //reset connection
                                            clientCommand = CreateIntercommunicationCommandClient(slaveAddress, COMMUNICATION_BINDING_TIMEOUT);
                                            attempCount++;
                                        }
                                    }

                                    // Between retries the worker checks whether it has been
                                    // removed from the worker table. If it has, it stops
                                    // mid-element, and the finally block still decrements
                                    // QueueCount.
                                    if (CheckWorkerThreadTermination(serverID))
                                    {
                                        return;
                                    }
                                    Thread.Sleep(1000);
                                }
                            }
                            finally
                            {
                                // Every way out of the status check, including the early return
                                // when the thread is told to stop, passes through here. The
                                // decrement undoes the QueueCount increment made in
                                // EnqueueElement. The dispatcher re-queues an element on its timer
                                // only while QueueCount is zero, so a missed decrement would stop
                                // that element from ever being refreshed again by the timer.
                                _statusCacheLock.AcquireWriterLock(Timeout.Infinite);
                                try
                                {
                                    Dictionary<string, StatusCacheData> statusCache;
                                    StatusCacheData statusCacheData;

                                    if (_statusCache.TryGetValue(checkElement.Id, out statusCache))
                                    {
                                        if (statusCache.TryGetValue(checkElement.VisualOwnerId, out statusCacheData))
                                        {
                                            statusCacheData.QueueCount--;
                                        }
                                    }
                                }
                                finally
                                {
                                    _statusCacheLock.ReleaseWriterLock();
                                }
                            }

                            lastTaskTimer = DateTime.Now;
                        }

                        //Check if thread should shut down
                        if ((lastTaskTimer.AddMilliseconds(WORKER_THREAD_TIMEOUT)).CompareTo(DateTime.Now) <= 0)
                        {
                            return;
                        }

                        //Check if thread is terminated, if then terminate else sleep.
                        if (CheckWorkerThreadTermination(serverID))
                        {
                            return;
                        }
                        // An idle worker polls its queue every 100 ms.
                        Thread.Sleep(100);
                    }
                }
                finally
                {
                    // The thread removes itself by its managed thread id. When it was the last
                    // thread for the server, the server entry is removed too, so EnqueueElement
                    // sees no worker and starts a new one.
                    lock (_workerThreadsLock)
                    {
                        Dictionary<int, Thread> threads;
                        if (_workerThreads.TryGetValue(serverID, out threads))
                        {
                            threads.Remove(Thread.CurrentThread.ManagedThreadId);
                            if (threads.Count == 0)
                            {
                                _workerThreads.Remove(serverID);
                            }
                        }
                    }

                    try
                    {
                        if (clientCommand != null)
                        {
                            // A client that is Opened or Created is closed normally. One in any
                            // other state, such as Faulted, is aborted. Exceptions from either
                            // call are swallowed so that thread exit always completes.
                            if (((clientCommand.State == CommunicationState.Opened)) || (clientCommand.State == CommunicationState.Created))
                            {
                                clientCommand.Close();
                            }
                            else
                            {
                                clientCommand.Abort();
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception e)
            {
                string message = e.Message;
                if (e.InnerException != null)
                {
                    message = e.InnerException.Message;
                }
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Error in visual element cache manager worker thread loop with message: {0}", message), e);
            }
        }

        /// <summary>
        /// This function invokes the NonExistingRelationElementEvent.
        /// </summary>
        /// <param name="ID">Local visual element ID</param>
        /// <param name="visualOwnerID">Local visual owner ID</param>
        /// <param name="relationID">Slave visual element ID</param>
        protected void FireNonExistingRelationElementEvent(string ID, string visualOwnerID, string relationID)
        {
            if (this._nonExistingRelationElementEvent != null)
            {
                this._nonExistingRelationElementEvent.Invoke(this, ID, visualOwnerID, relationID);
            }
        }

        /// <summary>
        /// Checks the worker thread termination.
        /// </summary>
        /// <param name="serverID">The server ID.</param>
        /// <returns>returns if the given server thread has been shut down.</returns>
        protected bool CheckWorkerThreadTermination(Guid serverID)
        {
            //Check if thread is terminated, if then terminate else sleep.
            lock (_workerThreadsLock)
            {
                Dictionary<int, Thread> threads;
                if (_workerThreads.TryGetValue(serverID, out threads))
                {
                    // CloseAllThreads clears the worker table. A worker whose id, or whose whole
                    // server entry, is missing takes that as the signal to stop.
                    if (threads.ContainsKey(Thread.CurrentThread.ManagedThreadId) == false)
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
        /// Enqueues a new status check for the given element.
        /// </summary>
        /// <param name="relationVisualElement">The visual element which needs to update status.</param>
        protected void EnqueueElement(RelationVisualElement relationVisualElement)
        {
            lock (_checkQueueLock) //ensure that only one thread can enqueue at the same time.
            {
                Queue<RelationVisualElement> checkQueue;
                // The queue and the worker table entry are created on first use for a server id,
                // so a new server needs no setup elsewhere.
                if (_checkQueue.TryGetValue(relationVisualElement.ServerId, out checkQueue) == false)
                {
                    checkQueue = new Queue<RelationVisualElement>();
                    _checkQueue.Add(relationVisualElement.ServerId, checkQueue);
                }

                lock (_workerThreadsLock)
                {
                    Dictionary<int, Thread> threads;
                    if (_workerThreads.TryGetValue(relationVisualElement.ServerId, out threads) == false)
                    {
                        threads = new Dictionary<int, Thread>();
                        _workerThreads.Add(relationVisualElement.ServerId, threads);
                    }

                    if (threads.Count == 0) //no worker thread for given server, a new thread must be created
                    {
                        // The thread is keyed by its ManagedThreadId, which is the same id the
                        // worker looks up in CheckWorkerThreadTermination and removes on exit.
                        Thread workerThread = new Thread(WorkerThreadLoop, VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize);
                        workerThread.Start(relationVisualElement.ServerId);
                        workerThread.Name = string.Format(CultureInfo.InvariantCulture, "VisualElementStatusCacheManager_WorkerThread_{0}", workerThread.ManagedThreadId);
                        threads.Add(workerThread.ManagedThreadId, workerThread);
                    }
                }

                // The dispatcher calls this while already holding the status cache writer lock.
                // ReaderWriterLock lets the thread that owns the writer lock acquire it again, so
                // this does not block. The lock order used here is status cache lock, then check
                // queue lock, then worker threads lock.
                _statusCacheLock.AcquireWriterLock(Timeout.Infinite);
                try
                {
                    Dictionary<string, StatusCacheData> statusCache;
                    StatusCacheData statusData;

                    if (_statusCache.TryGetValue(relationVisualElement.Id, out statusCache))
                    {
                        if (statusCache.TryGetValue(relationVisualElement.VisualOwnerId, out statusData))
                        {
                            // QueueCount is raised before the element enters the queue, while the
                            // check queue lock is still held. A worker cannot dequeue the element
                            // and decrement its count before this increment happens, so the count
                            // never goes below the number of queued copies.
                            statusData.QueueCount++;
                        }
                    }
                }
                finally
                {
                    _statusCacheLock.ReleaseWriterLock();
                }

                checkQueue.Enqueue(relationVisualElement);
            }
        }

        /// <summary>
        /// Create a default status cache for the given element and userIDs.
        /// </summary>
        /// <param name="relationVisualElement">The visual element for which status cache is create for</param>
        /// <param name="userIDs">The users to create status cache for.</param>
        protected void CreateDefaultStatusCache(RelationVisualElement relationVisualElement, UserId[] userIDs)
        {
            _statusCacheLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                Dictionary<string, StatusCacheData> statusCache;
                StatusCacheData statusData;
                if (_statusCache.TryGetValue(relationVisualElement.Id, out statusCache))
                {
                    if (statusCache.TryGetValue(relationVisualElement.VisualOwnerId, out statusData) == false)
                    {
                        // Users not yet in the entry get a default status. Entries that already
                        // exist keep their last value until a worker overwrites them. Updated is
                        // called on every call, even when nothing was added.
                        statusData = new StatusCacheData();
                        statusCache.Add(relationVisualElement.VisualOwnerId, statusData);
                    }
                }
                else
                {
                    statusCache = new Dictionary<string, StatusCacheData>();
                    statusData = new StatusCacheData();
                    statusCache.Add(relationVisualElement.VisualOwnerId, statusData);
                    _statusCache.Add(relationVisualElement.Id, statusCache);
                }

                foreach (UserId userID in userIDs)
                {
                    if (statusData.SidData.ContainsKey(userID.Sid) == false)
                    {
                        statusData.SidData.Add(userID.Sid, new VisualElementStatus());
                    }
                }

                statusData.Updated();
            }
            finally
            {
                _statusCacheLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Updates the status cache for the given element.
        /// </summary>
        /// <param name="relationVisualElement">The visual element which has been status checked.</param>
        /// <param name="userIDs">The users for which the status have been retrieved for.</param>
        /// <param name="visualElementStatus">The status retrieved.</param>
        protected void UpdateStatusCache(RelationVisualElement relationVisualElement, UserId[] userIDs, VisualElementStatus[] visualElementStatus)
        {
            _statusCacheLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                Dictionary<string, StatusCacheData> statusCache;
                StatusCacheData statusData;

                if (_statusCache.TryGetValue(relationVisualElement.Id, out statusCache))
                {
                    if (statusCache.TryGetValue(relationVisualElement.VisualOwnerId, out statusData) == false)
                    {
                        statusData = new StatusCacheData();
                        statusCache.Add(relationVisualElement.VisualOwnerId, statusData);
                    }
                }
                else
                {
                    statusCache = new Dictionary<string, StatusCacheData>();
                    statusData = new StatusCacheData();
                    statusCache.Add(relationVisualElement.VisualOwnerId, statusData);
                    _statusCache.Add(relationVisualElement.Id, statusCache);
                }

                // visualElementStatus must have at least as many entries as userIDs, matched by
                // index. Statuses for SIDs not in userIDs are left unchanged.
                for (int i = 0; i < userIDs.Length; i++)
                {
                    string key = userIDs[i].Sid;
                    if (statusData.SidData.ContainsKey(key))
                    {
                        statusData.SidData[key] = visualElementStatus[i];
                    }
                    else
                    {
                        statusData.SidData.Add(key, visualElementStatus[i]);
                    }
                }
                statusData.Updated();
            }
            finally
            {
                _statusCacheLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Creates the intercommunication command client for inter-server calls.
        /// </summary>
        /// <param name="serverAddress">The server address.</param>
        /// <param name="timeout">The connection timeout (milliseconds).</param>
        /// <returns>A client ready for use.</returns>
        protected InterCommunicationCommandClient CreateIntercommunicationCommandClient(string serverAddress, int timeout)
        {
            // identity of the service (subject)
            EndpointIdentity clientIdentity = EndpointIdentity.CreateDnsIdentity("QuasaNex");

            // host url
            EndpointAddress serverAddressURI = new EndpointAddress(new Uri(string.Format(CultureInfo.InvariantCulture, "{0}/Central/InterCommunication", serverAddress.TrimEnd(new char[] { '/' }))), clientIdentity);

            // binding transport and security protocol
            WSHttpBinding wsHttpBinding = new WSHttpBinding(SecurityMode.Message);
            // Message security with client certificates: this server signs its calls with the
            // intercommunication client certificate.
            wsHttpBinding.Security.Message.ClientCredentialType = MessageCredentialType.Certificate;
            // All four binding timeouts use the same value, so a timeout raised in the retry logic
            // stretches open, send, receive and close alike.
            wsHttpBinding.CloseTimeout = TimeSpan.FromMilliseconds(timeout);
            wsHttpBinding.OpenTimeout = TimeSpan.FromMilliseconds(timeout);
            wsHttpBinding.ReceiveTimeout = TimeSpan.FromMilliseconds(timeout);
            wsHttpBinding.SendTimeout = TimeSpan.FromMilliseconds(timeout);

            InterCommunicationCommandClient client = new InterCommunicationCommandClient(wsHttpBinding, serverAddressURI);

            // authorization credentials
            client.ClientCredentials.ClientCertificate.Certificate = X509CertificatesTools.IntercommunicationPrivateClientCertificate;
            // With PeerTrust, the other server's certificate is accepted only if it is in the
            // CurrentUser trusted people store of the account this process runs under.
            client.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.PeerTrust;
            client.ClientCredentials.ServiceCertificate.Authentication.TrustedStoreLocation = StoreLocation.CurrentUser;

            return client;
        }

        /// <summary>
        /// Close the dispatcher and worker threads (used when subscribing to new visual elements can occurr)
        /// </summary>
        protected void CloseAllThreads()
        {
            lock (_mainThreadLoopLock)
            {
                if (_mainThreadLoop != null)
                {
                    if (_mainThreadLoop.IsAlive)
                    {
                        _closeMainThread = true;
                        // The dispatcher never takes _mainThreadLoopLock, so joining it while
                        // holding that lock cannot deadlock. It notices the flag after its current
                        // pass and its 1 second sleep.
                        _mainThreadLoop.Join();
                    }
                }
                _mainThreadLoop = null;
            }

            List<Thread> joinThreads = new List<Thread>();
            lock (_workerThreadsLock)
            {
                //close all worker threads
                foreach (Dictionary<int, Thread> threads in _workerThreads.Values)
                {
                    foreach (Thread thread in threads.Values)
                    {
                        joinThreads.Add(thread);
                    }
                }
                // The table is cleared under the lock, but the threads are joined after the lock
                // is released. Each worker takes _workerThreadsLock in its own finally block, so
                // joining while holding it would block both sides.
                _workerThreads.Clear();
            }

            foreach (Thread thread in joinThreads)
            {
                thread.Join();
            }
        }

        #region Public

        /// <summary>
        /// This function is returning the cached status for the given element.
        /// Calling this function will not trigger a new status check; the dispatcher thread queues elements for a new status check
        /// when more than TIME_BETWEEN_STATUS_CHECK milliseconds have passed since the status was last checked.
        /// </summary>
        /// <param name="userIds">The users asking for status.</param>
        /// <param name="Id">The visual element to get status for.</param>
        /// <param name="visualOwnerId">The visual owner of the visual element to get status for.</param>
        /// <returns>The status for the visual element.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Id")]
        public virtual VisualElementStatus GetStatus(UserId[] userIds, string Id, string visualOwnerId)
        {
            VisualElementStatus visualElementStatus = null;

            // The status is looked up for the single user chosen from the array. The result is
            // null when that user has no SID or the cache holds no entry yet. This call never
            // triggers a check.
            UserId userID = UserIdUtilities.FindVMSUserId(userIds);
            if (userID.Sid != null)
            {
                _statusCacheLock.AcquireReaderLock(Timeout.Infinite);
                try
                {
                    Dictionary<string, StatusCacheData> statusCache;
                    StatusCacheData statusData;

                    if (_statusCache.TryGetValue(Id, out statusCache))
                    {
                        if (statusCache.TryGetValue(visualOwnerId, out statusData))
                        {
                            statusData.SidData.TryGetValue(userID.Sid, out visualElementStatus);
                        }
                    }
                }
                finally
                {
                    _statusCacheLock.ReleaseReaderLock();
                }
            }
            return visualElementStatus;
        }

        /// <summary>
        /// Closes all connections and thread in this manager.
        /// </summary>
        public void Close()
        {
            // Users are cleared before the threads stop, so a dispatcher pass that is still
            // running sees an empty user list.
            lock (_mainThreadLoopLock)
            {
                _statusCacheLock.AcquireWriterLock(Timeout.Infinite);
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
        /// This function adds a user and starts the dispatcher thread when the first user is added.
        /// </summary>
        /// <param name="userId">The user to add</param>
        public void AddUser(UserId userId)
        {
            // Only Windows and basic users with a SID are tracked. Other user types are ignored by
            // both AddUser and RemoveUser.
            if (userId.Type == UserIdType.WindowsUser || userId.Type == UserIdType.BasicUser)
            {
                if (userId.Sid != null)
                {
                    lock (_mainThreadLoopLock)
                    {
                        int userCount = 0;
                        _statusCacheLock.AcquireWriterLock(Timeout.Infinite);
                        try
                        {
                            if (_userIDs.ContainsKey(userId.Sid) == false)
                            {
                                _userIDs.Add(userId.Sid, userId);
                            }
                            userCount = _userIDs.Count;
                        }
                        finally
                        {
                            _statusCacheLock.ReleaseWriterLock();
                        }

                        //If first user start threads.
                        if (userCount == 1 && _mainThreadLoop == null)
                        {
                            _closeMainThread = false;
                            _mainThreadLoop = new Thread(DispatcherThreadLoop, VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize);
                            _mainThreadLoop.Name = "VisualElementStatusCacheManager_DispatcherThread";
                            _mainThreadLoop.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This function removes the given user from the status cache manager and cleanup all threads in case no more users are logged on.
        /// </summary>
        /// <param name="userId">The user to remove</param>
        public void RemoveUser(UserId userId)
        {
            if (userId.Type == UserIdType.WindowsUser || userId.Type == UserIdType.BasicUser)
            {
                if (userId.Sid != null)
                {
                    lock (_mainThreadLoopLock)
                    {
                        int userCount = 0;
                        _statusCacheLock.AcquireWriterLock(Timeout.Infinite);
                        try
                        {
                            if (_userIDs.ContainsKey(userId.Sid))
                            {
                                _userIDs.Remove(userId.Sid);
                            }
                            userCount = _userIDs.Count;
                        }
                        finally
                        {
                            _statusCacheLock.ReleaseWriterLock();
                        }

                        //Close threads if no more active users are logged on.
                        if (userCount == 0)
                        {
                            // When the last user leaves, all threads stop but the cache content is
                            // kept. The next AddUser restarts the dispatcher.
                            CloseAllThreads();
                        }
                    }
                }
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// Registers event handlers from consumers.
        /// </summary>
        public virtual event RelationVisualElementHandler NonExistingRelationElementEvent
        {
            add
            {
                // Handlers are called on a worker thread when a linked element turns out not to
                // exist on the other server.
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
