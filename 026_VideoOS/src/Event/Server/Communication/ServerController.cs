/*
 * Keeps one session record per configured server host and reconciles it with ServerConfigManager
 * on a background thread that Start launches and that polls once a second. New hosts get a session
 * and an AddItem packet, unless their alarm setting reads -1. Closed sessions wait for NextConnect
 * before retrying, Up or Init sessions whose alive check expires are reset with RemoveItem, and
 * sessions for hosts that left the configuration are dropped along with their cached image server
 * client. Other threads report connection state, alive packets and alarm counts through SetState,
 * SetAlive, SetAliveInterval and SetAlarmStates. SetState turns Down and Up changes into item
 * states and server events. Start must run before the loop or GetImageServerClient can use the
 * packet handler provider and the client factory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.Domain.RuleEngine;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using static VideoOS.EventServer.Common.Domain.ConfigHost;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Management.VmoClient;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Communication
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Implements several provider interfaces over one shared session table, so activators, session
    /// tokens and alarm-count updates all resolve through the same host ids.
    /// </summary>
    public class ServerController: IEventActivatorClientProvider,
                                    IServerSessionTokenProvider,
                                    IDisposable, 
                                    IServerController, 
                                    IServersAlarmStatesUpdater
    {        
        /// <summary>
        /// Polling thread running Run; Close clears it after joining.
        /// </summary>
        private Thread _thread;

        /// <summary>
        /// Session per host id; entries are added and removed only under the write lock, while
        /// lookups and changes to a session's fields use the read lock.
        /// </summary>
        private readonly Dictionary<Guid, ServerSessionInfo> _serverSessionInfos;
        /// <summary>
        /// Lazily built clients per host id, filled by GetImageServerClient and emptied when a host
        /// is removed or reconfigured.
        /// </summary>
        private readonly Dictionary<Guid, IImageServerClient> _imageServerClients;
        /// <summary>
        /// Checked once per loop pass, so after Close sets it the thread exits after finishing its
        /// current pass and sleep.
        /// </summary>
        private bool _shutDown;
        /// <summary>
        /// Only these server types raise "Server Responding" and "Server Not Responding" events
        /// from SetState.
        /// </summary>
        private readonly HashSet<ServerType> _serverAlarmPositiveList;

        private bool _disposed;
        private readonly IStatusRepository _statusRepository;
        private IPacketHandlerProvider _packetHandlerProvider;
        /// <summary>
        /// Write lock for adding or removing dictionary entries; read lock for lookups, including
        /// callers that then change fields on the session object found.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
        private ImageServerClientFactory _imageServerClientFactory;
        private readonly SystemEventFactory _systemEventFactory;
        private IFullyQualifiedIdentifierProvider _fqidProvider;

        /// <summary>
        /// May be null; SetState then skips raising server events.
        /// </summary>
        public IEventProcessor EventProcessor { get; set; }

        internal void SetFQIDProvider(IFullyQualifiedIdentifierProvider fqidProvider)
        {
            _fqidProvider = fqidProvider;
        }

        /// <summary>
        /// Starts with a no-op handler, so raising it needs no subscriber.
        /// </summary>
        public event EventHandler<IEnumerable<Guid>> ClearStatesForItems = (a, c) => {};
        public ServerController(
            IStatusRepository statusRepository,
            ITypeConverter typeConverter)
        {
            // Only statusRepository is null-checked; typeConverter goes straight into the
            // converter used for system events.
            _statusRepository = statusRepository ?? throw new ArgumentNullException("statusRepository");
            _serverSessionInfos = new Dictionary<Guid, ServerSessionInfo>();
            _imageServerClients = new Dictionary<Guid, IImageServerClient>();
            _serverAlarmPositiveList = new HashSet<ServerType> { ServerType.Recorder, ServerType.ManagementServer };
            _systemEventFactory = new SystemEventFactory(new RestResourceConverter(typeConverter));

        }      

        /// <summary>
        /// Each pass holds the write lock for the whole reconciliation, so state reporters wait
        /// until the pass finishes. An exception in one pass is logged and the loop continues after
        /// the usual sleep.
        /// </summary>
        private void Run()
        {
            try
            {
                while (!_shutDown)
                {
                    try
                    {
                        _lock.EnterWriteLock();
                        try
                        {
                            // Get hosts from ServerConfigManager
                            var hosts = ServerConfigManager.Instance.GetAllConfigHost().ToDictionary(o => o.GuidHost);

                            // Handle existing parts
                            foreach (ConfigHost configHost in hosts.Values)
                            {                               
                                Guid id = configHost.GuidHost;
                                if (_serverSessionInfos.TryGetValue(id, out ServerSessionInfo serverSessionInfo))
                                {
                                    // Closed moves to Wait within the same pass, so the Wait check
                                    // below can start a reconnect immediately if NextConnect has
                                    // already passed.
                                    if (serverSessionInfo.State == ServerSessionInfo.SessionState.Closed)
                                    {
                                        serverSessionInfo.SetState(ServerSessionInfo.SessionState.Wait);
                                    } 

                                    if (serverSessionInfo.State == ServerSessionInfo.SessionState.Wait)
                                    {
                                        // Retries only once NextConnect is in the past;
                                        // UpdateCorporateRecorder sets it to now to force the next
                                        // pass to retry.
                                        if (DateTime.UtcNow.CompareTo(serverSessionInfo.NextConnect) > 0)
                                        {     
                                            serverSessionInfo.SetState(ServerSessionInfo.SessionState.Init);
                                            _packetHandlerProvider.GetPacketHandler(configHost.Type).Queue.Enqueue(null, id, configHost.Address, MessageType.AddItem, configHost.Address, configHost);
                                            // Skips the alive check for a session that has only
                                            // just been put back into Init.
                                            continue;
                                        }
                                    }

                                    // Check if alive timeout detected
                                    if (serverSessionInfo.State == ServerSessionInfo.SessionState.Up || serverSessionInfo.State == ServerSessionInfo.SessionState.Init)
                                    {
                                        // On timeout the connection is torn down with RemoveItem
                                        // and the session marked TimedOut, which is one of the
                                        // states SetState treats as previously connected when a
                                        // later Down raises "Server Not Responding".
                                        if (serverSessionInfo.aliveTimeOut())
                                        {
                                            // Force Connection reset 
                                            _packetHandlerProvider.GetPacketHandler(configHost.Type).Queue.Enqueue(null, id, null, MessageType.RemoveItem, null, null);
                                            serverSessionInfo.SetState(ServerSessionInfo.SessionState.TimedOut);
                                            Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Session timed out to server: {0}:{1} no alive packets received.", serverSessionInfo.Address, serverSessionInfo.Port));
                                        }
                                    }
                                }
                                else
                                {                                                                        
                                    // Host seen for the first time: address, port and type are
                                    // copied from the configuration.
                                    var serverSessiin = new ServerSessionInfo(id);
                                    serverSessiin.Address = configHost.Address;
                                    serverSessiin.Port = configHost.Port;
                                    serverSessiin.Type = configHost.Type;

                                    // Skip attempts to connect until needed
                                    var setting = _statusRepository.ReadStatus(id.ToString(), AlarmStatusType.AlarmEnable);                                    
                                    // A stored alarm-enable value of -1 leaves the host Disabled.
                                    // The loop has no branch for Disabled, so it queues nothing
                                    // for that host on later passes, and GetImageServerClient
                                    // refuses to build a client for it.
                                    if (setting == -1)
                                    {
                                        serverSessiin.SetState(ServerSessionInfo.SessionState.Disabled);
                                    }
                                    else
                                    {
                                        serverSessiin.SetState(ServerSessionInfo.SessionState.Init);
                                        _packetHandlerProvider.GetPacketHandler(configHost.Type).Queue.Enqueue(null, id, configHost.Address, MessageType.AddItem, configHost.Address, configHost);
                                    }
                                
                                    // Added in either branch, so a disabled host still occupies
                                    // its id and is not treated as new next pass.
                                    _serverSessionInfos.Add(id, serverSessiin);
                                }
                            }   

                            // Remove non existing parts.
                            var removeIds = new List<Guid>();
                            // Ids are collected first because removing from a Dictionary while
                            // enumerating it throws InvalidOperationException.
                            foreach (KeyValuePair<Guid, ServerSessionInfo> key in _serverSessionInfos)
                            {
                                if (!hosts.ContainsKey(key.Key))
                                {
                                    // Network part has been removed from hierarchy
                                    // Force Connection reset
                                    _packetHandlerProvider.GetPacketHandler(key.Value.Type).Queue.Enqueue(null, key.Key, null, MessageType.RemoveItem, null, null);
                                    removeIds.Add(key.Key);                                 
                                }
                            }
                            foreach (Guid id in removeIds)
                            {
                                _serverSessionInfos.Remove(id);
                                // Dropping the cached client as well means a host that returns
                                // under the same id gets a fresh client.
                                _imageServerClients.Remove(id);                                
                            }
                        }
                        finally
                        {
                            _lock.ExitWriteLock();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Exception in ServerController with message: {0}", ex.Message), ex);
                    }

                    // Sleeps outside the lock, giving other threads a window between passes.
                    Thread.Sleep(1000);                    
                }
            }
            catch (Exception ex)
            {
                // Reached only if something escapes the inner handler; the polling thread then
                // ends.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Exception in ServerController with message: {0} and stacktrace:\n{1}", ex.Message, ex.StackTrace), ex);
            }
        }

        /// <summary>
        /// Only the lock is released here. Call Close first, since Run keeps taking _lock until it
        /// sees _shutDown.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                     _lock.Dispose();
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// The provider and factory are stored before the thread starts, because Run's first pass
        /// already queues packets through the provider.
        /// </summary>
        public void Start(IPacketHandlerProvider packetHandlerProvider)
        {
            _packetHandlerProvider = packetHandlerProvider ?? throw new ArgumentNullException("packetHandlerProvider");
            _imageServerClientFactory = new ImageServerClientFactory(packetHandlerProvider);
            _thread = new Thread(Run, VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize);
            _thread.Name = "ServerController";
            _thread.Start();
        }     
        
        /// <summary>
        /// The old state is captured and the new one applied under the read lock. Repository
        /// updates and event processing run after the lock is released, so they never block the
        /// polling loop. An unknown id does nothing.
        /// </summary>
        public void SetState(Guid id, ServerSessionInfo.SessionState sessionState) 
        {
            ServerSessionInfo serverSessionInfo = null;
            ServerSessionInfo.SessionState oldState = default(ServerSessionInfo.SessionState);
            bool stateWasSet = false;
            _lock.EnterReadLock();
            try 
            {
                if (_serverSessionInfos.TryGetValue(id, out serverSessionInfo)) 
                {
                    oldState = serverSessionInfo.State;
                    stateWasSet = serverSessionInfo.SetState(sessionState);
                }
            } 
            finally 
            {
                _lock.ExitReadLock();
            }

            if (serverSessionInfo != null) 
            {
                ConfigHost configHost = ServerConfigManager.Instance.GetConfigHost(id);
                // If the host has left the configuration, the session state has still changed but
                // no item or event side effects follow.
                if (configHost != null) 
                {
                    if (sessionState == ServerSessionInfo.SessionState.Down) 
                    {
                        var itemRepository = ItemRepository.getInstance();
                        if (itemRepository != null)
                        {
                            // Marks the host's items unknown and passes the changed ids to
                            // ClearStatesForItems subscribers.
                            var changedIds = itemRepository.SetUnknownStateOnAllItems(id);
                            ClearStatesForItems?.Invoke(this, changedIds);

                            var item = itemRepository.Item(id);
                            item?.SetState("ErrorNoConnection", true);
                        }

                        // Fires only on a real change from a previously connected state. For
                        // example, Init to Down after a failed connect attempt, or a repeated
                        // Down, raises no event.
                        if (stateWasSet && (oldState == ServerSessionInfo.SessionState.TimedOut || oldState == ServerSessionInfo.SessionState.Up) && _serverAlarmPositiveList.Contains(serverSessionInfo.Type))
                        {
                            var baseEvent = CreateServerEvent(
                                "Server Not Responding",
                                EventMessageIds.ServerNotResponding,
                                configHost);
                            EventProcessor?.ProcessBaseEvent(baseEvent, false);
                        }
                    }
                    else if (sessionState == ServerSessionInfo.SessionState.Up)
                    {
                        var itemRepository = ItemRepository.getInstance();
                        if (itemRepository != null)
                        {
                            var item = itemRepository.Item(id);
                            item?.SetState("ErrorNoConnection", false);
                        }

                        // The address and port are refreshed from the current configuration once
                        // the connection is up.
                        serverSessionInfo.Address = configHost.Address;
                        serverSessionInfo.Port = configHost.Port;

                        // No prior-state check here, so each call with Up for a recorder or
                        // management server raises a "Server Responding" event.
                        if (_serverAlarmPositiveList.Contains(serverSessionInfo.Type))
                        {
                            var baseEvent = CreateServerEvent(
                                "Server Responding",
                                EventMessageIds.ServerResponding,
                                configHost);
                            EventProcessor?.ProcessBaseEvent(baseEvent, false);
                        }
                    }
                }
            }
        }

        public BaseEvent CreateServerEvent(string message, Guid messageId, ConfigHost configHost)
        {
            if (configHost == null)
            {
                throw new ArgumentNullException("configHost");
            }

            string source = !string.IsNullOrEmpty(configHost.EngineName) ? configHost.EngineName : configHost.Address;

            return _systemEventFactory.CreateSystemEvent(
                Utils.TypeConverter.GetServerFQID(configHost), 
                source,
                message,
                messageId,
                DateTime.UtcNow);
        }
        
        /// <summary>
        /// Adds or replaces a recorder's configuration under the given management server. The Run
        /// loop picks up a new recorder on its next pass.
        /// </summary>
        public void UpdateCorporateRecorder(Guid serverId, Guid recorderId, Uri[] uris, string name)
        {
            ConfigHost managementServer = ServerConfigManager.Instance.GetConfigHost(serverId);
            if (ServerConfigManager.Instance.GetConfigHost(recorderId) == null)
            {
                // The management server's config host is passed in even if serverId was not found.
                var recorder = new ConfigHost(recorderId, ServerType.Recorder, managementServer);
                recorder.GuidParent = serverId;
                recorder.EngineName = name;
                recorder.URIs = new ConfigHostAddressCollection(uris);
                ServerConfigManager.Instance.SetConfigHost(recorder);
            }
            else
            {
                var recorder = ServerConfigManager.Instance.GetConfigHost(recorderId);
                // A new ConfigHost is built from the existing one and stored, rather than editing
                // the existing object.
                var newRecorder = new ConfigHost(recorderId, recorder.Type, recorder);
                newRecorder.GuidParent = serverId;
                newRecorder.EngineName = name;
                newRecorder.URIs = new ConfigHostAddressCollection(uris);
                ServerConfigManager.Instance.SetConfigHost(newRecorder);
                // After the configuration change the session is pushed to reconnect. This only
                // matters if the session is in Wait, where Run compares NextConnect with the
                // current time.
                _lock.EnterReadLock();
                try
                {
                    if (_serverSessionInfos.TryGetValue(recorderId, out ServerSessionInfo ssi))
                    {
                        ssi.NextConnect = DateTime.UtcNow;  // Force a direct connect retry for this Recorder
                    }
                }
                finally
                {
                    _lock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Records when the last alive packet arrived for this session; unknown ids are ignored.
        /// </summary>
        public void SetAlive(Guid id)
        {
            _lock.EnterReadLock();
            try
            {
                if (_serverSessionInfos.TryGetValue(id, out ServerSessionInfo ssi))
                {
                    ssi.LastAlive = DateTime.UtcNow;
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        public void SetAliveInterval(Guid id, long aliveInterval)
        {
            _lock.EnterReadLock();
            try
            {
                if (_serverSessionInfos.TryGetValue(id, out ServerSessionInfo ssi))
                {
                    // The interval arrives in seconds, for example 30 becomes a 30-second
                    // TimeSpan.
                    ssi.AliveInterval = TimeSpan.FromSeconds((double)aliveInterval);
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
 
    /// <summary>
    /// The returned list is a snapshot taken under the lock, but its elements are the same session
    /// objects the polling thread keeps changing.
    /// </summary>
    public virtual IReadOnlyCollection<ServerSessionInfo> AllServerSessionInfo
    {
        get
        {
            var ssiList = new List<ServerSessionInfo>();
            _lock.EnterReadLock();
            try 
            {
                ssiList.AddRange(_serverSessionInfos.Values);
            }
            finally 
            {
                _lock.ExitReadLock();
            }
            return ssiList.AsReadOnly();
        }
    }

    /// <summary>
    /// Returns null for an id with no session.
    /// </summary>
    public virtual ServerSessionInfo GetServerSessionInfo(Guid id)
    {
        ServerSessionInfo serverSessionInfo = null;
        _lock.EnterReadLock();
        try
        {
            _serverSessionInfos.TryGetValue(id, out serverSessionInfo);
        }
        finally
        {
            _lock.ExitReadLock();
        }
        return serverSessionInfo;
    }
        /// <summary>
        /// The configuration is read before taking the lock. If a client was cached, it is rebuilt
        /// after the write lock is released, because ReaderWriterLockSlim by default rejects
        /// re-entering a lock the thread already holds, and GetImageServerClient takes its own
        /// locks.
        /// </summary>
        public void NewHostConfigEvent(Guid id)
    {
        bool reflisteredImageServer = false;
        var configHost = ServerConfigManager.Instance.GetConfigHost(id);
        _lock.EnterWriteLock();
        try
        {
            // Remove client from collection for client recreation
            reflisteredImageServer= _imageServerClients.Remove(id);
            if (_serverSessionInfos.TryGetValue(id, out ServerSessionInfo serverSessionInfo))
            {
                // The session keeps its old address and port when the host is no longer
                // configured.
                if (configHost != null)
                {
                    serverSessionInfo.Address = configHost.Address;
                    serverSessionInfo.Port = configHost.Port;
                }
            }
        }
        finally
        {
            _lock.ExitWriteLock();
        }        
        if (reflisteredImageServer)
        {
            GetImageServerClient(id);
        }
    }
          
    /// <summary>
    /// Checks the cache first under the read lock, then builds the client under the write lock. A
    /// read lock cannot be turned into a write lock directly, so it is released first and the cache
    /// is checked again, since another thread may have added the client in between.
    /// </summary>
    public IImageServerClient GetImageServerClient(Guid id) 
    {
        IImageServerClient imageServerClient = null;
        _lock.EnterReadLock();
        try 
        {
            if (_imageServerClients.TryGetValue(id, out imageServerClient)) 
            {
                return imageServerClient;
            }
        } 
        finally 
        {
            _lock.ExitReadLock();
        }

        _lock.EnterWriteLock();
        try 
        {
            if (!_imageServerClients.TryGetValue(id, out imageServerClient)) 
            {
                if (_serverSessionInfos.TryGetValue(id, out ServerSessionInfo serverSessionInfo)) 
                {
                    // Disabled hosts never get a client; the caller receives null.
                    if (serverSessionInfo.State == ServerSessionInfo.SessionState.Disabled)
                    {
                        Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Error getting ImageServerClient '{0}', server is disabled", id));
                        return null;
                    }
                    
                    var configHost = ServerConfigManager.Instance.GetConfigHost(id);
                    if (configHost == null)
                    {
                        Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Error getting ImageServerClient '{0}', unknown config host", id));
                        return null;
                    }
                    // The factory may return null; such a result is not cached, so the next call
                    // tries again.
                    imageServerClient = _imageServerClientFactory.Create(id, configHost.Type);
                    if (imageServerClient == null)
                    {
                        Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Error getting ImageServerClient '{0}', unknown server session info or state is disabled", id));
                        return null;
                    }
                    _imageServerClients.Add(id, imageServerClient);
                }
                else
                {
                    // Falls through and returns null when no session exists for the id.
                    Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Error getting ImageServerClient '{0}', unknown server session info", id));
                }
            }
        }
        finally 
        {
            _lock.ExitWriteLock();
        }

        return imageServerClient;
    }

    /// <summary>
    /// Does nothing if the thread was never started or has already ended. Otherwise it blocks until
    /// the current pass and its one-second sleep have finished.
    /// </summary>
    public void Close()
    {
        if (_thread != null && _thread.IsAlive)
        {
            _shutDown = true;
            _thread.Join();
            _thread = null;
        }
    }

    /// <summary>
    /// Copies new and in-progress alarm counts onto the matching sessions; entries for unknown ids
    /// are skipped.
    /// </summary>
    public void SetAlarmStates(List<DeviceAlarmState> states)
    {
        _lock.EnterReadLock();
        try
        {
            foreach (var state in states)
            {
                if (_serverSessionInfos.TryGetValue(state.Id, out ServerSessionInfo serverSessionInfo))
                {
                    serverSessionInfo.NewAlarms = state.New;
                    serverSessionInfo.InProgressAlarms = state.InProgress;
                }
            }
        }
        finally
        {
            _lock.ExitReadLock();
        }
    }

        #region IDisposable Members
    /// <summary>
    /// Standard dispose pattern; this class declares no finalizer of its own.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion
        #region IEventActivatorClientProvider members

        /// <summary>
        /// The image server client serves as the event activator, so this returns null in the same
        /// cases GetImageServerClient does.
        /// </summary>
        public IEventActivator GetEventActivator(Guid serverId)
    {
        return GetImageServerClient(serverId);
    }
    #endregion
    #region IServerSessionTokenProvider members

        /// <summary>
        /// Throws for an id with no session; otherwise returns the session's current token as
        /// stored.
        /// </summary>
        public string GetServerSessionToken(Guid serverId)
    {
        ServerSessionInfo serverSessionInfo = GetServerSessionInfo(serverId);
        if (serverSessionInfo == null)
        {
            throw new InvalidArgumentException("Invalid serverId");
        }
        return serverSessionInfo.Token;
    }
    #endregion
}
}
