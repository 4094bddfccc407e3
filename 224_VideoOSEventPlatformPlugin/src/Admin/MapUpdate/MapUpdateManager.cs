/*
 * Collects the map and hot-zone objects from the current site's event server on background threads
 * and reports them, sorted, through the Updated event. Update starts a session: it clears the
 * results, makes a new session id, empties the registry of worker threads and starts a thread that
 * finds the site item and starts a communication thread on it if an event server is registered
 * there. Each worker asks IsClosed whether its own thread id is still in the shared registry, so
 * Close or a later Update stops it at its next check. Results from an old session are dropped by
 * comparing the session id the thread started with against the current one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VideoOS.Event.PlatformPlugin.MapClient;
using VideoOS.Event.PlatformPlugin.Shared.MapClient;
using VideoOS.Platform;


namespace VideoOS.Event.PlatformPlugin.Admin.MapUpdate
{
    public class MapUpdateManager
    {
        /// <summary>
        /// Type ids passed together to GetAllObjectsOfType to choose which configuration objects
        /// are fetched.
        /// </summary>
        private readonly Guid MAP_TYPE = new Guid("da39f4ca-20fc-48ab-82cf-8508bbb7e67a");
        private readonly Guid HOTZONE_TYPE = new Guid("fb908a91-c777-4b52-8ebc-b529b44093c4");

        /// <summary>
        /// Grows with each communication thread started and is never reset; each thread stamps it
        /// on its results so they sort by start order before name.
        /// </summary>
        private int _serverOrder;
        /// <summary>
        /// Results gathered for the current session from all its threads; guarded by _lock and
        /// cleared by Update.
        /// </summary>
        private List<MapUpdateData> _allMapUpdateData;
        /// <summary>
        /// Registry of live workers keyed by managed thread id; a thread whose id is not in it
        /// treats itself as closed.
        /// </summary>
        private Dictionary<int, Thread> _workerThreads;
        private object _lock = new object();

        private MapClientManager _mapClientManager;
        private Guid _sessionId;

        public MapUpdateManager(MapClientManager mapClientManager)
        {
            _mapClientManager = mapClientManager;
            _allMapUpdateData = new List<MapUpdateData>();
            _workerThreads = new Dictionary<int, Thread>();
        }

        public event EventHandler<MapUpdateEventArgs> Updated;

        /// <summary>
        /// Runs the handlers on the worker thread that finished; maps is null and error is set when
        /// finding the servers failed.
        /// </summary>
        private void  FireUpdated(List<MapUpdateData> maps, Exception error)
        {
            if (Updated != null)
            {
                Updated(this, new MapUpdateEventArgs(maps, error));
            }
        }

        /// <summary>
        /// True once Close or Update has cleared the calling thread's id from the registry, or when
        /// the thread was never added.
        /// </summary>
        private bool IsClosed()
        {
            lock (_lock)
            {
                return ((_workerThreads.ContainsKey(Thread.CurrentThread.ManagedThreadId) == false));
            }
        }

        private void StartWorkerThreadOnItem(Guid sessionId, Item serverItem)
        {
            if ((serverItem != null) && (serverItem.FQID != null) && (serverItem.FQID.ServerId != null) && (IsClosed() == false))
            {
                var serverId = serverItem.FQID.ServerId;

                try
                {
                    // Make sure we only start threads on servers with a registered event server
                    var info = Configuration.Instance.GetRegisteredServiceUriInfo(VideoOS.Common.Services.ServiceTypes.ServiceType_EventServerService, serverId);
                    // Proceeds only when at least one event server entry with at least one URI is
                    // registered for this server id.
                    if ((info.Count > 0) && (info[0].UriArray.Count > 0)) // X server
                    {
                        _serverOrder++;

                        var thread = new Thread(WorkerThreadCommunicate);
                        thread.Name = String.Format("MapUpdateManager_Communication_{0}", serverItem.Name);
                        thread.IsBackground = true;
                        // The new thread blocks on this event until its id is in the registry;
                        // without the wait it could call IsClosed first and quit at once.
                        var threadStartEvent = new ManualResetEvent(false);
                        var threadStartData = new Tuple<Guid, ServerId, int, ManualResetEvent>(sessionId, serverId, _serverOrder, threadStartEvent);
                        thread.Start(threadStartData);

                        lock (_lock)
                        {
                            _workerThreads.Add(thread.ManagedThreadId, thread);
                        }

                        threadStartEvent.Set();
                    }
                }
                catch (CommunicationDRARIVELException)
                {
                }
            }
        }

        private void WorkerThreadCommunicate(object data)
        {
            try
            {
                var tuple = data as Tuple<Guid, ServerId, int, ManualResetEvent>;
                if (tuple != null)
                {
                    var dataByID = new Dictionary<string, MapUpdateData>();

                    var sessionId = tuple.Item1;
                    var serverId = tuple.Item2;
                    var serverOrder = tuple.Item3;
                    var threadStartEvent = tuple.Item4;

                    // Wait until the starting thread has registered this thread's id.
                    threadStartEvent.WaitOne();
                    var client = _mapClientManager.GetConfigurationClient(serverId);
                    // The fetch can take long, so closure is checked right after it and again
                    // after each object.
                    var types = client.GetAllObjectsOfType(MAP_TYPE, HOTZONE_TYPE, null, -1, true);

                    if (IsClosed())
                    {
                        return;
                    }

                    foreach (var type in types)
                    {
                        if ((type != null) && (type.ID != null) && (String.IsNullOrWhiteSpace(type.ID.ID) == false))
                        {
                            // Keeps an object only when its server id is empty or matches this
                            // server; the first object seen with a given ID wins and later
                            // duplicates are skipped.
                            var id = type.ID.ID;
                            var location = type.ID.ServerID;
                            if (location.Equals(Guid.Empty) || type.ID.ServerID.Equals(serverId.Id)) // Ignore maps from other servers in case those servers are connected as children
                                if (dataByID.ContainsKey(id) == false)
                                {
                                    dataByID.Add(id, new MapUpdateData
                                                     {
                                                         Id = id,
                                                         Name = type.Name,
                                                         ServerId = serverId,
                                                         ServerOrder = serverOrder
                                                     });
                                }
                        }

                        if (IsClosed())
                        {
                            return;
                        }
                    }

                    if (_sessionId.Equals(sessionId)) // Do not update if new update arrived
                    {
                        // Adds this server's maps to the shared session results and copies the
                        // whole list under the lock, so sorting and raising the event happen
                        // outside it. Example: entries (order 2, "Alpha") and (order 1, "Zeta")
                        // sort as Zeta then Alpha, since ServerOrder is compared before Name.
                        var maps = new List<MapUpdateData>();
                        lock (_lock)
                        {
                            foreach (var mapUpdateData in dataByID.Values)
                            {
                                _allMapUpdateData.Add(mapUpdateData);
                            }
                            maps.AddRange(_allMapUpdateData);
                        }

                        maps.Sort();
                        FireUpdated(maps, null);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Unregisters on every exit path; Remove on an id already cleared by Close returns
                // false without throwing.
                lock (_lock)
                {
                    _workerThreads.Remove(Thread.CurrentThread.ManagedThreadId);
                }
            }
        }

        private void WorkerThreadFindServers(object data)
        {
            try
            {
                var tuple = data as Tuple<Guid, ManualResetEvent>;
                if (tuple != null)
                {
                    var sessionId = tuple.Item1;
                    var threadStartEvent = tuple.Item2;

                    threadStartEvent.WaitOne();

                    // Only the current site's item is handed on, so each Update starts at most one
                    // communication thread.
                    var siteItem = EnvironmentManager.Instance.GetSiteItem(EnvironmentManager.Instance.CurrentSite);
                    StartWorkerThreadOnItem(sessionId, siteItem);
                }
            }
            catch (Exception ex)
            {
                // Errors here reach listeners as an Updated call with no maps.
                FireUpdated(null, ex);
            }
            finally
            {
                lock (_lock)
                {
                    _workerThreads.Remove(Thread.CurrentThread.ManagedThreadId);
                }
            }
        }

        /// <summary>
        /// Emptying the registry makes IsClosed true for every running worker; they stop at their
        /// next check rather than being aborted.
        /// </summary>
        public void Close()
        {
            lock (_lock)
            {
                _workerThreads.Clear();
            }
        }

        public void Update()
        {
            lock (_lock)
            {
                _allMapUpdateData.Clear();
                // Set new session id for the new update
                // Currently running threads will then not update the results
                _sessionId = Guid.NewGuid();
                // Called while _lock is already held, which works because a C# lock can be
                // re-entered by the thread that holds it.
                Close();
            }

            var thread = new Thread(WorkerThreadFindServers);
            thread.Name = "MapUpdateManager_FindServers";
            thread.IsBackground = true;
            var threadStartEvent = new ManualResetEvent(false);
            // Hands the new session id to the thread so it and the thread it starts can later tell
            // whether another Update has replaced it.
            var threadStartData = new Tuple<Guid, ManualResetEvent>(_sessionId, threadStartEvent);
            thread.Start(threadStartData);

            lock (_lock)
            {
                _workerThreads.Add(thread.ManagedThreadId, thread);
            }

            // Set the event for the thread so it starts running
            threadStartEvent.Set();
        }
    }

    /// <summary>
    /// One fetched map entry; ordering puts lower ServerOrder first, then Name by string
    /// comparison.
    /// </summary>
    public class MapUpdateData : IEquatable<MapUpdateData>, IComparable<MapUpdateData>
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public ServerId ServerId { get; set; }
        public int ServerOrder { get; set; }

        public override string ToString()
        {
            return String.Format(CultureInfo.CurrentUICulture, "{0}", Name);
        }

        #region Membership functions

        /// <summary>
        /// Equal only when all four properties match; a null argument is never equal.
        /// </summary>
        public bool Equals(MapUpdateData other)
        {
            if (other != null)
            {
                return (Id.Equals(other.Id) &&
                        Name.Equals(other.Name) &&
                        ServerId.Equals(other.ServerId) &&
                        ServerOrder.Equals(other.ServerOrder));
            }
            return false;
        }

        /// <summary>
        /// Example: ServerOrder 1 against 2 returns -1 without looking at names; with equal orders,
        /// "A" against "B" gives a negative value from Name.CompareTo.
        /// </summary>
        public int CompareTo(MapUpdateData other)
        {
            if (ServerOrder < other.ServerOrder)
            {
                return -1;
            }
            if (ServerOrder > other.ServerOrder)
            {
                return 1;
            }
            return Name.CompareTo(other.Name);
        }

        #endregion
    }
}
