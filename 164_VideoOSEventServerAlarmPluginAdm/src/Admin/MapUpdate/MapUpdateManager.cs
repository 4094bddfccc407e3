using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.EventServer.Communication.Map;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.EventServer.Shared;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.MapUpdate
{
    using Configuration = VideoOS.Platform.Configuration;
    /// <summary>
    /// Manage updates to list of maps available on different servers
    /// </summary>
    public class MapUpdateManager
    {
        /// <summary>
        /// Incremented only on the thread that runs StartWorkerThreadOnItem and never reset, so
        /// each started communication thread gets a higher order than the one before it.
        /// </summary>
        private int _serverOrder;

        private readonly object _lock = new object();
        private List<MapUpdateData> _allMapUpdateData;
        /// <summary>
        /// Object type passed to GetAllObjectsContaining to select map objects on the event server.
        /// </summary>
        private readonly Guid MAP_TYPE = new Guid("da39f4ca-20fc-48ab-82cf-8508bbb7e67a");

        //To protect against deadlocks in Administrator upon close, we need to be able to say STOP immediately
        private Dictionary<int, Thread> _workerThreads;
        /// <summary>
        /// Used from worker threads to get the map client for each server.
        /// </summary>
        private MapClientManager _mapClientManager;
        /// <summary>
        /// Replaced on every Update; a communication thread publishes results only while its
        /// captured session id still matches this field.
        /// </summary>
        private Guid _sessionId;
        /// <summary>
        /// Event to indicate that the map information has been updated
        /// </summary>
        public event EventHandler<MapUpdateEventArgs> Updated;
        /// <summary>
        /// Constructor for Map Update Manager
        /// </summary>
        /// <param name="mapClientManager">MapClientManager</param>
        public MapUpdateManager(MapClientManager mapClientManager)
        {
            _mapClientManager = mapClientManager;
            _allMapUpdateData = new List<MapUpdateData>();
            _workerThreads = new Dictionary<int, Thread>();
        }

        private void FireUpdated(List<MapUpdateData> maps, Exception error)
        {
            if (Updated != null)
                Updated.Invoke(this, new MapUpdateEventArgs(maps, error));
        }

        /// <summary>
        /// A worker counts as closed once its own thread id is no longer registered, so Close or a
        /// new Update makes running workers stop at their next check.
        /// </summary>
        private bool IsClosed()
        {
            lock (_lock)
                return (!_workerThreads.ContainsKey(Thread.CurrentThread.ManagedThreadId));
        }

        /// <summary>
        /// Does nothing when the item, its FQID or its server id is null, or when the calling
        /// worker has already been closed.
        /// </summary>
        private void StartWorkerThreadOnItem(Guid sessionId, Item serverItem)
        {
            if (serverItem == null)
                return;
            
            if (serverItem.FQID == null || serverItem.FQID.ServerId == null)
                return;

            if (IsClosed())
                return;

            var serverId = serverItem.FQID.ServerId;

            try
            {
                //We want to know what the server wants to use
                var serviceUriList = Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceTypeEventServerService, serverId);

                // A thread is started only when the event server service is registered with at
                // least one URI for this server.
                if (serviceUriList.Count > 0 && serviceUriList[0].UriArray.Count > 0)
                {
                    _serverOrder++;

                    var thread = new Thread(WorkerThreadCommunicate);
                    thread.Name = $"MapUpdateManager_Communication_{serverItem.Name}";
                    thread.IsBackground = true;
                    var resetEvent = new ManualResetEvent(false);
                    // Carries session id, server id, order and the start gate, because the thread
                    // receives a single object.
                    var dataComm = new Tuple<Guid, ServerId, int, ManualResetEvent>(sessionId, serverId, _serverOrder, resetEvent);
                    thread.Start(dataComm);

                    // Registered after Start but before the gate opens, so the worker cannot reach
                    // its finally and remove itself before it is added.
                    lock (_lock)
                        _workerThreads.Add(thread.ManagedThreadId, thread);

                    //Important to start and add before connecting. Otherwise a background thread maybe removing itself
                    resetEvent.Set();
                }
            }
            catch (CommunicationDRARIVELException)
            {
                //this means something service did not connect the backside, but the proxy did not know that.
            }
        }

        /// <summary>
        /// Collects the maps of one server, skipping duplicates and maps owned by another server,
        /// then merges them into the shared list.
        /// </summary>
        private void WorkerThreadCommunicate(object data)
        {
            try
            {
                if (data is Tuple<Guid, ServerId, int, ManualResetEvent> dataWorker)
                {
                    var localMapUpdateData = new Dictionary<string, MapUpdateData>();
                    var sessionId = dataWorker.Item1;
                    var serverId = dataWorker.Item2;
                    var serverOrder = dataWorker.Item3;
                    var resetEvent = dataWorker.Item4;

                    // Blocks until the starting thread has registered this thread, otherwise
                    // IsClosed would report closed at once.
                    resetEvent.WaitOne();
                    var mapInfos = _mapClientManager.GetMapClient(serverId).GetAllObjectsContaining(MAP_TYPE, null);

                    if (IsClosed())
                        return;

                    foreach (var info in mapInfos)
                    {
                        // Entries without a usable id are skipped.
                        if (info == null || info.Id == null || string.IsNullOrWhiteSpace(info.Id.ID))
                            continue;

                        var id = info.Id.ID;

                        //B180366: Remote Map showing up on all servers
                        if (!info.Id.ServerID.Equals(Guid.Empty))
                            if (!info.Id.ServerID.Equals(serverId.Id))
                                continue; //not really part of this server

                        if (!localMapUpdateData.ContainsKey(id))
                        {
                            localMapUpdateData.Add(id, new MapUpdateData { Id = id, Name = info.Name, ServerId = serverId, ServerOrder =  serverOrder });
                        }

                        if (IsClosed())
                            return;
                    }

                    // Results from an older session are dropped, so maps of a stale Update never
                    // reach the new list.
                    if (_sessionId.Equals(sessionId))
                    {
                        //Populate the master list of maps
                        var result = new List<MapUpdateData>();
                        lock (_lock)
                        {
                            foreach (var map in localMapUpdateData.Values)
                                _allMapUpdateData.Add(map);

                            // Copied under the lock so that sorting and firing work on a snapshot
                            // while other workers keep adding.
                            result.AddRange(_allMapUpdateData);
                        }

                        result.Sort();

                        //And return that list
                        FireUpdated(result, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported through the same event with a null map list.
                FireUpdated(null, ex);
            }
            finally
            {
                // Always deregisters, even after an error or an early return, which keeps the
                // dictionary from growing.
                lock (_lock)
                    _workerThreads.Remove(Thread.CurrentThread.ManagedThreadId);
            }
        }

        private void WorkerThreadFindServers(object data)
        {
            try
            {
                if (data is Tuple<Guid, ManualResetEvent> dataWorker)
                {
                    var sessionId = dataWorker.Item1;
                    var resetEvent = dataWorker.Item2;

                    resetEvent.WaitOne();
                    var siteItem = EnvironmentManager.Instance.GetSiteItem(EnvironmentManager.Instance.CurrentSite);

                    StartWorkerThreadOnItem(sessionId, siteItem);
                }
            }
            catch (Exception ex)
            {
                FireUpdated(null, ex);
            }
            finally
            {
                lock (_lock)
                    _workerThreads.Remove(Thread.CurrentThread.ManagedThreadId);
            }
        }

        /// <summary>
        /// Close this object - note: this is basically the same as calling "Update" later, but at this point any updates are done
        /// </summary>
        public void Close()
        {
            // Clearing the registry makes every running worker see itself as closed; no thread is
            // aborted or joined.
            lock (_lock)
                _workerThreads.Clear();
        }

        /// <summary>
        /// This method will return immediately, but work will be done in a background thread/threads, and update through the "Updated" event
        /// </summary>
        public void Update()
        {
            // Resetting the list, the session and the registry in one lock means workers of the
            // previous session can neither add to the new list nor keep running as registered.
            lock (_lock)
            {
                _allMapUpdateData.Clear();
                _sessionId = Guid.NewGuid();
                Close();
            }

            var bgThread = new Thread(WorkerThreadFindServers);
            bgThread.Name = "MapUpdateManager_FindServers";
            bgThread.IsBackground = true;
            var resetEvent = new ManualResetEvent(false);
            var dataServer = new Tuple<Guid, ManualResetEvent>(_sessionId, resetEvent);
            bgThread.Start(dataServer);

            lock (_lock)
                _workerThreads.Add(bgThread.ManagedThreadId, bgThread);

            //Important to start and add before connecting. Otherwise a background thread maybe removing itself
            resetEvent.Set();
        }
    }
}
