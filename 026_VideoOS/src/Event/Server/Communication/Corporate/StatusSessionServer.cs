/*
 * Keeps one status session with a management server alive on a background thread and mirrors that
 * server's configuration into the local item model. Connect builds a CommandService and starts
 * Run, which logs in, reports InConnected on the shared outbound queue and then polls until told
 * to stop or until a call fails. Each pass drains the inbound queue for disconnect and reload
 * requests. It reloads the full configuration on a rate-limited schedule, rescans master and slave
 * site addresses and fetches each site's registered services. It also follows recorder changes,
 * probes liveness and sends alive messages. Camera groups are guarded by a reader/writer lock, and
 * the finally block of Run always closes the service and reports InDisconnected.
 */
#define CODE_ANALYSIS
extern alias Integration;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Net;
using System.ServiceModel;
using System.Web.Services.Protocols;

using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy;
using VideoOS.Common.Proxy.Server;
using VideoOS.EventServer.Communication.Data;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.Utils;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.Corporate;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.Event;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.Utils;
using VideoOS.Management.VmoClient;
using VideoOS.Platform.Util;
using VideoOS.Shared.ServerAPI;
using Integration::VideoOS.Shared.ServerAPI;
using VideoOS.EventServer.Common.Infrastructure.Communication;

namespace VideoOS.Event.Server.Communication.Corporate
{
    /// <summary>
    /// One instance serves one management server connection, with one polling thread, one inbound
    /// queue and its own CommandService created in Connect.
    /// </summary>
    public class StatusSessionServer : IStatusSession
    {
        #region Class Members
        /// <summary>
        /// Worker thread running Run; created and started by Connect.
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// Created in Connect and exposed through Queue so other components can post OutDisconnect
        /// or OutReloadConfig to the polling loop.
        /// </summary>
        private XQueue _inQueue;
        /// <summary>
        /// Supplied by the caller of Connect; every status message sent from Run carries _inQueue
        /// and _serverId so the receiver can tell which session it came from.
        /// </summary>
        private XQueue _outQueue;

        /// <summary>
        /// Receives the login token, refreshed on token changes, and the parsed server options; the
        /// token is cleared when the session ends.
        /// </summary>
        private ServerSessionInfo _serverSessionInfo;

        private Guid _serverId;
        private ConfigHost _configHost;
        /// <summary>
        /// Created once in Connect; reused by GetRegisteredServices to look up Negotiate or Basic
        /// credentials for each site address.
        /// </summary>
        private ICredentials _credentials;

        /// <summary>
        /// Set only after Login succeeds and cleared in the finally block of Run; ActivateEvent and
        /// the custom setting calls check it through Connected.
        /// </summary>
        private bool _connected;
        private ItemStatus _itemStatus;

        private CommandService _commandService;
        /// <summary>
        /// Latest configuration snapshot, replaced on every reload; null until the first load
        /// completes.
        /// </summary>
        private ConfigurationInfo _configurationInfo;
        private DeviceDisabledInfo[] _disabledDeviceInfo;

        private IEventIdList _eventIds;

        /// <summary>
        /// Guards _cameraGroups against reads during a rebuild, and is also taken while EventIds
        /// copies the recorder event ids.
        /// </summary>
        private ReaderWriterLock _lock;
        /// <summary>
        /// Maps every camera group id, nested groups included, to that group's own camera list;
        /// cleared and rebuilt on each configuration load.
        /// </summary>
        private Dictionary<Guid, List<Camera>> _cameraGroups = new Dictionary<Guid, List<Camera>>();
        /// <summary>
        /// Last known address collection per site id: the master under _serverId plus every slave
        /// found by the scan; used only by the worker thread.
        /// </summary>
        private Dictionary<Guid, ReadOnlyAddressCollection> _masterSlaves;
        private ServerRegisteredServices _serverRegisteredServices;

        /// <summary>
        /// All intervals are milliseconds compared against UtcNow stamps in Run; a requested reload
        /// waits until one minute has passed since the last load, while a load happens anyway once
        /// 30 minutes have passed.
        /// </summary>
        private const int CHECK_CONFIG_MINIMUM_INTERVAL = 60 * 1000;
        private const int CHECK_CONFIG_MAXIMUM_INTERVAL = 30 * 60 * 1000;
        /// <summary>
        /// Master/slave site rescan every 10 minutes; registered services for pending sites are
        /// retried every minute.
        /// </summary>
        private const int MASTER_SLAVE_CHECK_INTERVAL = 10 * 60 * 1000;
        private const int REGISTERED_SERVICES_CHECK_INTERVAL = 60 * 1000;
        /// <summary>
        /// GetSmartClientVersion is called every 20 seconds as a liveness probe.
        /// </summary>
        private const int ALIVE_CHECK_INTERVAL = 20 * 1000;
        /// <summary>
        /// InAlive is sent every 2 minutes, and the same value in seconds (120) is given to
        /// SetAliveInterval.
        /// </summary>
        private const int UPDATE_ALIVE_INTERVAL = 2 * 60 * 1000;
        /// <summary>
        /// Recorder changes are queried every 20 seconds.
        /// </summary>
        private const int QUERY_CHANGES_INTERVAL = 20 * 1000;


        #endregion

        #region Constructors
        /// <summary>
        /// Only stores collaborators and creates the lock and site map; nothing connects until
        /// Connect is called, and _itemStatus is the shared ItemStatus instance.
        /// </summary>
        public StatusSessionServer(ServerRegisteredServices serverRegisteredServices, ServerSessionInfo serverSessionInfo, Guid serverId, IEventIdList eventIdList)
        {
            _serverRegisteredServices = serverRegisteredServices;
            _serverSessionInfo = serverSessionInfo;

            _serverId = serverId;
            _eventIds = eventIdList;

            _lock = new ReaderWriterLock();
            _masterSlaves = new Dictionary<Guid, ReadOnlyAddressCollection>();
            _itemStatus = ItemStatus.getInstance();
        }
        #endregion

        #region exposed attributes
        /// <summary>
        /// Delegates to the event id list, which updates its own timestamp when BuildEventIds runs.
        /// </summary>
        internal DateTime LastEventIDsUpdate
        {
            get { return _eventIds.LastEventIdsUpdate; }
        }

        /// <summary>
        /// Read without the lock; returns whatever snapshot the worker thread last stored, or null
        /// before the first load.
        /// </summary>
        internal ConfigurationInfo ConfigurationInfo
        {
            get { return _configurationInfo; }
        }

        internal DeviceDisabledInfo[] DisabledDeviceInfo
        {
            get
            {
                return _disabledDeviceInfo;
            }
        }
        #endregion

        #region internal properties for EventIds and CameraGroups

        /// <summary>
        /// Returns a new dictionary built from the recorder event ids while the reader lock is
        /// held, so callers can modify or iterate it freely.
        /// </summary>
        internal Dictionary<Guid, String> EventIds
        {
            get
            {
                _lock.AcquireReaderLock(Timeout.Infinite);
                try
                {
                    return new Dictionary<Guid, string>(_eventIds.RecorderEventIds);
                }
                finally
                {
                    _lock.ReleaseReaderLock();
                }
            }
        }

        /// <summary>
        /// Unknown group ids yield an empty read-only list rather than null; a known group returns
        /// the DeviceId of each camera directly in that group, not in its subgroups.
        /// </summary>
        internal IReadOnlyCollection<Guid> GetCameraIdsByGroupId(Guid groupId)
        {
            _lock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                List<Camera> cams;
                if (_cameraGroups.TryGetValue(groupId, out cams))
                    return cams.ConvertAll(x => x.DeviceId).AsReadOnly();
                return new List<Guid>().AsReadOnly();
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the event id list from the system event types of a freshly loaded
        /// configuration.
        /// </summary>
        private void BuildEventIds(ISystemEventTypesProvider config)
        {
            _eventIds.BuildEventIds(config);
        }

        #region IStateSession Members
        /// <summary>
        /// Starts the session and returns true as soon as the thread starts; login runs on that
        /// thread, so success is reported later by InConnected on the outbound queue. A new
        /// CommandService is built from the host address, invariant-formatted port and created
        /// credentials. If credential creation or thread start throws, the error is logged and
        /// false is returned.
        /// </summary>
        public bool Connect(ConfigHost configHost, XQueue outQueue, CommandService commandService, StatusSessionServer statusSessionServer)
        {
            _configHost = configHost;
            _outQueue = outQueue;
            _inQueue = new XQueue();

            try
            {
                _credentials = _configHost.CreateCredentials();
                _commandService = new CommandService(_configHost.Address, _configHost.Port.ToString(CultureInfo.InvariantCulture), _credentials);
                _thread = new Thread(Run, VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize);
                // The host address in the thread name identifies the session in thread lists and
                // dumps.
                _thread.Name = "StatusSessionServer: " + configHost.Address;
                _thread.Start();
                return true;
            }
            catch (Exception e)
            {
                Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Connect to: {0} failed with message: {1}", _configHost.URIs.Default.Authority, e.GetInnerMessage()));
            }

            return false;
        }
        /// <summary>
        /// Worker loop for one session. The token handler is attached before Login so every token
        /// change reaches the session info. Any exception escaping the loop ends the session, and
        /// the finally block always undoes the setup and reports InDisconnected.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        private void Run()
        {
            _commandService.LoginTokenChanged += _commandService_LoginTokenChanged;
            try
            {
                Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Attempt to establish connection to corporate management server: {0}", _configHost.URIs.Default.Authority));
                _commandService.Login(_serverId);
                Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Connection established to corporate management server: {0}", _configHost.URIs.Default.Authority));
                // The first token is copied here; later renewals arrive through
                // _commandService_LoginTokenChanged.
                _serverSessionInfo.Token = _commandService.LoginToken;
                _connected = true;
                // Connected is set true before InConnected is queued, so a receiver that reacts to
                // the message already sees the session as connected.
                _outQueue.Enqueue(_inQueue, _serverId, _configHost.Address, MessageType.InConnected, null, null);

                ServerController serverController = Server.Instance.getServerController();

                // UPDATE_ALIVE_INTERVAL / 1000 gives 120 seconds, matching how often InAlive is
                // sent below.
                serverController.SetAliveInterval(_serverId, UPDATE_ALIVE_INTERVAL / 1000);

                // Sites found by the latest scan that still need their registered services
                // fetched; an entry is removed once a fetch succeeds, so unreachable sites are
                // retried every minute.
                Dictionary<Guid, ReadOnlyAddressCollection> currentMasterSlaves = new Dictionary<Guid, ReadOnlyAddressCollection>();
                // Site ids dropped by the latest scan, waiting for their services and config hosts
                // to be removed.
                List<Guid> deletedSlaves = new List<Guid>();

                // High-water mark for QueryChanges; starts at a fixed early value and is raised to
                // the newest recorder LastModified during each configuration load.
                DateTime lastRecorderTime = new DateTime(1753, 1, 2);
                // Timers starting at MinValue are already expired, so each periodic check fires on
                // the first pass.
                DateTime checkAlive = DateTime.MinValue;
                DateTime checkSmartClientVersion = DateTime.MinValue;

                DateTime configurationLoadedTime = DateTime.MinValue;

                DateTime checkMasterSlaveTime = DateTime.MinValue;

                DateTime checkRegisteredServicesTime = DateTime.MinValue;
                DateTime checkChangesTime = DateTime.MinValue;

                bool checkConfig = true; // Always check config on startup
                while (true)
                {
                    #region Handle and set CheckConfig state
                    //CHECK HERE IF INQUEUE HAS PENDING MESSAGES
                    while (_inQueue.Count() > 0)
                    {
                        // The queue is drained completely each pass; OutDisconnect returns at once
                        // through the finally block, and message types other than OutReloadConfig
                        // are dropped.
                        Msg msg = _inQueue.Dequeue();
                        if (msg.MessageId == MessageType.OutDisconnect)
                        {
                            return;
                        }
                        else if (msg.MessageId == MessageType.OutReloadConfig)
                        {
                            checkConfig = true; // LPR management client request cameraGUID to universe settings updated
                        }
                    }


                    // && binds before ||, so a load runs when a reload was requested and one
                    // minute has passed, or when 30 minutes have passed regardless. With a load at
                    // time t and a request at t+30 s, the load waits until after t+60 s; with no
                    // request, it runs after t+30 min. On startup both timers are expired.
                    if (checkConfig && configurationLoadedTime.AddMilliseconds(CHECK_CONFIG_MINIMUM_INTERVAL).CompareTo(DateTime.UtcNow) < 0 ||
                        configurationLoadedTime.AddMilliseconds(CHECK_CONFIG_MAXIMUM_INTERVAL).CompareTo(DateTime.UtcNow) < 0)
                    {
                        // True when only the 30-minute timer triggered the load; it selects the
                        // log level of the completion message.
                        bool reloadConfig = !checkConfig;
                        Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Loading corporate configuration started by {0}", checkConfig ? "CheckConfig" : "Timer"));

                        checkConfig = false;

                        //ASK SERVERTASK FOR REGISTER LOADED CONFIG
                        _outQueue.Enqueue(_inQueue, _serverId, _configHost.Address, MessageType.InAlive, null, null);
                        checkAlive = DateTime.UtcNow;

                        // The configuration is passed to SetLookupConfiguration before it is
                        // wrapped, and the disabled device list is fetched in the same step, so
                        // later lookups see the new snapshot.
                        _configurationInfo = _commandService.GetConfiguration();
                        _disabledDeviceInfo = _commandService.GetDevicesDisabled();
                        _commandService.SetLookupConfiguration(_configurationInfo);
                        ServerConfiguration serverConfiguration = new ServerConfiguration(_configurationInfo);
                        // Each option value is parsed as a boolean, and unparsable values become
                        // false: "True" gives true, "yes" gives false. Entries with blank keys are
                        // then filtered out lazily by Where when ServerOptions is enumerated.
                        _serverSessionInfo.ServerOptions = serverConfiguration.ServerOptions.ToList().
                            ConvertAll(x =>
                                {
                                    bool b;
                                    if (!bool.TryParse(x.Value, out b))
                                        b = false;
                                    return new KeyValuePair<string, bool>(x.Key, b);
                                }).Where(x => !string.IsNullOrWhiteSpace(x.Key));

                        // Do update of SystemEventTypes in ItemsStatus

                        HashSet<string> corporateEvents = new HashSet<string>();
                        // Collects the ids of disabled devices only; enabled device ids go into
                        // corporateEvents through UpdateRecorderConfiguration.
                        HashSet<string> corporateDevices = new HashSet<string>();

                        //DEVICE TYPES NOT ALL INCLUDED IN THIS
                        foreach (ISystemEventType eventTypeInfo in serverConfiguration.SystemEventTypes)
                        {
                            // Convert corporate primitive event to event server eventid
                            string name = CorporateEventConverter.ConvertToInternalEvent(eventTypeInfo.EventTypeId);
                            // Falls back to the event type's own name when the converter returns
                            // no internal name.
                            if (string.IsNullOrWhiteSpace(name))
                                name = eventTypeInfo.Name;

                            // Input events are registered with subtype 1 and the other three
                            // sources with 0; event types from any other source are neither
                            // registered nor added to corporateEvents.
                            if (eventTypeInfo.EventSource == EventSource.Inputs)
                            {
                                serverController.UpdateItem(_serverId, eventTypeInfo.EventTypeId, ItemType.Input, 1, name);
                                corporateEvents.Add(eventTypeInfo.EventTypeId.ToString());
                            }
                            else if (eventTypeInfo.EventSource == EventSource.Devices)
                            {
                                serverController.UpdateItem(_serverId, eventTypeInfo.EventTypeId, ItemType.DeviceEvent, 0, name);
                                corporateEvents.Add(eventTypeInfo.EventTypeId.ToString());
                            }
                            else if (eventTypeInfo.EventSource == EventSource.HardwareDevices)
                            {
                                serverController.UpdateItem(_serverId, eventTypeInfo.EventTypeId, ItemType.HardwareEvent, 0, name);
                                corporateEvents.Add(eventTypeInfo.EventTypeId.ToString());
                            }
                            else if (eventTypeInfo.EventSource == EventSource.System)
                            {
                                serverController.UpdateItem(_serverId, eventTypeInfo.EventTypeId, ItemType.Server, 0, name);
                                corporateEvents.Add(eventTypeInfo.EventTypeId.ToString());
                            }
                        }


                        // Groups disabled devices by recorder id; when the list is null the
                        // dictionary stays empty and every recorder gets an empty list below.
                        Dictionary<Guid, List<DeviceDisabledInfo>> recorderDisabledDevices = new Dictionary<Guid, List<DeviceDisabledInfo>>();
                        if (_disabledDeviceInfo != null)
                        {
                            recorderDisabledDevices = _disabledDeviceInfo.GroupBy(d => d.RecorderId)
                                                                         .ToDictionary(g => g.Key, g => g.ToList());
                        }

                        HashSet<Guid> serverSet = new HashSet<Guid>();

                        foreach (IRecorder recorderIRecorderInfo in serverConfiguration.Recorders)
                        {
                            // The cast requires the concrete Recorder type; any other
                            // implementation throws InvalidCastException, which ends the session
                            // through the outer catch.
                            Recorder recorder = (Recorder)recorderIRecorderInfo;

                            if (lastRecorderTime < recorder.LastModified)
                                lastRecorderTime = recorder.LastModified;

                            // Only recorders with both a description and a time zone name are
                            // registered, added to serverSet and have their devices listed; their
                            // disabled devices are reported either way.
                            if (recorder.Description != null && recorder.TimeZoneName != null)
                            {
                                serverSet.Add(recorder.RecorderId);
                                corporateEvents.Add(recorder.RecorderId.ToString());
                                corporateEvents.UnionWith(UpdateRecorderConfiguration(recorder));
                            }

                            List<DeviceDisabledInfo> ddiList;
                            if (!recorderDisabledDevices.TryGetValue(recorder.RecorderId, out ddiList))
                            {
                                ddiList = new List<DeviceDisabledInfo>();
                            }
                            // Each disabled device becomes a disabled item under its recorder, and
                            // its id is collected for the availability update.
                            foreach (DeviceDisabledInfo ddi in ddiList)
                            {
                                serverController.UpdateDisabledItem(CreateDisabledItem(recorder.RecorderId, ddi));
                                corporateDevices.Add(ddi.DeviceId.ToString());
                            }
                        }

                        // Cleanup Recorder and Camera specific events
                        ServerController.PruneCorporateRecorders(_serverId, serverSet);

                        // _serverId comes first, followed by every registered recorder id; this
                        // list and the two id sets are passed together to UpdateItemAvailableList.
                        List<Guid> blockAllIds = new List<Guid> { _serverId };
                        blockAllIds.AddRange(serverSet.AsEnumerable());

                        _itemStatus.UpdateItemAvailableList(blockAllIds, corporateEvents, corporateDevices);

                        // Event ids and camera groups are rebuilt only after the items exist, so
                        // both reflect the same configuration.
                        BuildEventIds(serverConfiguration);

                        UpdateCameraGroups(serverConfiguration);

                        // The load interval is measured from the completion of the load, so a slow
                        // fetch does not shorten the gap to the next one.
                        configurationLoadedTime = DateTime.UtcNow;

                        // Require cache to be reloaded since new corporate server might be discovered
                        SecurityAccess.Flush();

                        //ASK SERVERTASK FOR REGISTER LOADED CONFIG (Inform server task about new config)
                        _outQueue.Enqueue(_inQueue, _serverId, _configHost.Address, MessageType.InConfigLoaded, null, null);
                        // Timer-driven reloads log at debug level; loads that were requested or
                        // ran at startup log at info level.
                        if (reloadConfig)
                        {
                            Log.Debug(this, "Finished reloading VMS configuration");
                        }
                        else
                        {
                            Log.Info(this, "Finished loading updated VMS configuration");
                        }
                    }
                    #endregion

                    // Up to three attempts are made; each clears both working collections first,
                    // so a failed attempt leaves no partial results behind.
                    if (checkMasterSlaveTime.AddMilliseconds(MASTER_SLAVE_CHECK_INTERVAL).CompareTo(DateTime.UtcNow) < 0)
                    {
                        checkMasterSlaveTime = DateTime.UtcNow;
                        try
                        {
                            List<ISite> slaveSites = new List<ISite>();
                            int retry;
                            for (retry = 0; retry < 3; retry++)
                            {
                                try
                                {
                                    currentMasterSlaves.Clear();
                                    deletedSlaves.Clear();
                                    // Each attempt opens its own VmoClient, which the using block
                                    // disposes even when the attempt throws.
                                    ServerConnection serverConnection = new ServerConnection(_configHost.Address) { ServerPort = _configHost.Port };
                                    using (VmoClient vmoClient = new VmoClient(serverConnection))
using VideoOS.EventServer.Common.Domain;
                                    {
                                        vmoClient.ServerConnection.Connect();
                                        ManagementServer managementServer = vmoClient.ManagementServer;

                                        ISite localSite = managementServer;
                                        // A master with no addresses counts as a failed attempt,
                                        // because nothing could be used to reach it later.
                                        if (localSite == null || localSite.Addresses.Count == 0)
                                        {
                                            throw new Exception("Error retrieving the master site address collection, unable to continue retrieving slave sites.");
                                        }
                                        // Addresses are sorted by AddressType descending, and this
                                        // order is kept in the collection that
                                        // GetRegisteredServices later works through address by
                                        // address.
                                        IOrderedEnumerable<ReadOnlyAddress> addressList =
                                            ((ISite)managementServer).Addresses.OrderByDescending(adr => adr.AddressType);

                                        ReadOnlyAddressCollection masterAddressEntries = new ReadOnlyAddressCollection();
                                        foreach (ReadOnlyAddress address in addressList)
                                        {
                                            masterAddressEntries.Add(address);
                                        }

                                        currentMasterSlaves.Add(_serverId, masterAddressEntries);
                                        // The config host is registered again with the master's
                                        // current name on every successful scan.
                                        _configHost.EngineName = managementServer.Name;
                                        ServerConfigManager.Instance.SetConfigHost(_configHost);
                                        ChildSiteCollection childSites = managementServer.ChildSites;
                                        // Child sites are flattened recursively; null entries are
                                        // skipped and only the first entry per site id is kept.
                                        foreach (ChildSite childSite in childSites)
                                        {
                                            slaveSites.AddRange(GetSlaveSites(childSite));
                                        }
                                        foreach (ISite slaveSite in slaveSites)
                                        {
                                            if (slaveSite != null)
                                            {
                                                if (!currentMasterSlaves.ContainsKey(slaveSite.Id))
                                                {
                                                    currentMasterSlaves.Add(slaveSite.Id, slaveSite.Addresses.Clone());
                                                }
                                            }
                                        }
                                        vmoClient.ServerConnection.Disconnect();
                                    }

                                    // Sites known from earlier scans but missing from this one are
                                    // removed from _masterSlaves and queued in deletedSlaves for
                                    // cleanup.
                                    List<Guid> removedSlaves = new List<Guid>();
                                    foreach (Guid key in _masterSlaves.Keys)
                                    {
                                        if (!currentMasterSlaves.ContainsKey(key))
                                        {
                                            removedSlaves.Add(key);
                                        }
                                    }

                                    foreach (Guid deletedSlave in removedSlaves)
                                    {
                                        _masterSlaves.Remove(deletedSlave);
                                        deletedSlaves.Add(deletedSlave);
                                    }

                                    // Sites found in this scan overwrite or add their address
                                    // collections in _masterSlaves.
                                    foreach (KeyValuePair<Guid, ReadOnlyAddressCollection> kv in currentMasterSlaves)
                                    {
                                        if (_masterSlaves.ContainsKey(kv.Key))
                                        {
                                            _masterSlaves[kv.Key] = kv.Value;
                                        }
                                        else
                                        {
                                            _masterSlaves.Add(kv.Key, kv.Value);
                                        }
                                    }
                                    // Expiring the registered services timer makes the services
                                    // fetch run later in this same pass for all sites just found.
                                    checkRegisteredServicesTime = DateTime.MinValue;
                                    break;
                                }
                                catch (Exception)
                                {
                                    // On the third failure the collections are cleared and the
                                    // exception is rethrown to the handlers below, which log it;
                                    // the session itself keeps running.
                                    if (retry == 2)
                                    {
                                        currentMasterSlaves.Clear();
                                        deletedSlaves.Clear();
                                        throw;
                                    }
                                }
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Error opening VMO connection to: {0} with communication error message: {1}", _configHost.URIs.Default.Authority, ce.GetInnerMessage()));
                        }
                        catch (Exception e)
                        {
                            Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Error opening VMO connection to: {0} with message: {1}", _configHost.URIs.Default.Authority, e.GetInnerMessage()));
                        }
                    }

                    // Runs only while sites are pending, so when every site has been fetched,
                    // deletedSlaves waits here until the next scan adds sites.
                    if (currentMasterSlaves.Count > 0)
                    {
                        if (checkRegisteredServicesTime.AddMilliseconds(REGISTERED_SERVICES_CHECK_INTERVAL).CompareTo(DateTime.UtcNow) < 0)
                        {
                            checkRegisteredServicesTime = DateTime.UtcNow;

                            List<Guid> updatedMasterSlave = new List<Guid>();
                            foreach (KeyValuePair<Guid, ReadOnlyAddressCollection> kv in currentMasterSlaves)
                            {
                                // Addresses are tried in order starting at Default, advancing with
                                // NextDefault until it returns false; the first address that
                                // returns a non-null service list is used.
                                List<Uri> serverUriList = kv.Value.ToList().ConvertAll(x => x.ServerUrl);
                                ConfigHostAddressCollection serverUris = new ConfigHostAddressCollection(serverUriList.ToArray());
                                do
                                {
                                    RegisteredServiceInfo[] serviceInfos = GetRegisteredServices(serverUris.Default);
                                    if (serviceInfos != null)
                                    {
                                        _serverRegisteredServices.UpdateServiceInfo(kv.Key, serviceInfos);
                                        updatedMasterSlave.Add(kv.Key);
                                        //Event server can also support centralized slave server info - like for legacy recording servers
                                        if (kv.Key.Equals(_serverId) ||
                                            !_serverRegisteredServices.ServiceInfoExists(kv.Key, ServiceTypes.ServiceTypeEventServerService))
                                        {
                                            break;
                                        }
                                        // Slaves that advertise an event server service get their
                                        // own config host of type XPEventServerSlave; the master
                                        // and other slaves stop after their services are stored.
                                        ConfigHost slaveConfigHost = new ConfigHost(kv.Key, serverUris, null, serverUris.Default.Host, ConfigHost.ServerType.XPEventServerSlave);
                                        ServerConfigManager.Instance.SetConfigHost(slaveConfigHost);
                                        break;
                                    }
                                } while (serverUris.NextDefault());
                            }
                            // Sites whose fetch succeeded are removed; those whose every address
                            // failed stay pending and are retried after another minute.
                            foreach (Guid id in updatedMasterSlave)
                            {
                                currentMasterSlaves.Remove(id);
                            }
                            //Residue is not responding
                            foreach (Guid id in deletedSlaves)
                            {
                                // Services and config hosts of sites dropped by the scan are
                                // removed, and the list is cleared afterwards so each removal
                                // happens once.
                                _serverRegisteredServices.RemoveServiceInfo(id);
                                ServerConfigManager.Instance.DeleteConfigHost(id);
                            }

                            deletedSlaves.Clear();
                        }
                    }


                    if (checkChangesTime.AddMilliseconds(QUERY_CHANGES_INTERVAL).CompareTo(DateTime.UtcNow) < 0)
                    {
                        checkChangesTime = DateTime.UtcNow;

                        // Potential Bug: When detecting new recording axis/driver then not all attributes are correctly updated in the config since the recording server does not yet know about that camera
                        // How often the above might occur: Corner case: This applies if the new recording server device pack contains new devices, in that case the re-configuration has to be restarted on the recording server.
                        DateTime dt = lastRecorderTime;

                        // Returns changes since the mark; only recorder changes are acted on
                        // below.
                        VideoOS.Common.Proxy.Server.Change[] changes = _commandService.QueryChanges(lastRecorderTime);
                        foreach (VideoOS.Common.Proxy.Server.Change change in changes)
                        {
                            if (change.ChangeType.Recorder)
                            {
                                Guid id;
                                // A recorder change whose id is not a GUID throws, which ends the
                                // session through the outer catch.
                                if (Guid.TryParse(change.Id, out id))
                                {
                                    // Wraps the last snapshot to check whether the changed
                                    // recorder was part of the loaded configuration.
                                    ServerConfiguration serverConfiguration = new ServerConfiguration(_configurationInfo);

                                    RecorderInfo recorderInfo = _commandService.QueryRecorderInfo(id);
                                    if (recorderInfo != null)
                                    {
                                        // Important to see if this is a new recorder, perform check above
                                        if (serverConfiguration.GetRecorder(id) != null)
                                        {
                                            // The mark advances only while no reload is pending,
                                            // so changes seen before a pending reload are queried
                                            // again after it.
                                            if (!checkConfig)
                                            {
                                                if (lastRecorderTime < recorderInfo.LastModified)
                                                    lastRecorderTime = recorderInfo.LastModified;
                                            }

                                            // Update name and url
                                            serverController.UpdateCorporateRecorder(_serverId, id, new Uri[] { new Uri(recorderInfo.WebServerUri) }, recorderInfo.Name);
                                        }
                                        else
                                        {
                                            // An unknown recorder forces a full reload and
                                            // restores the mark. If the mark was t and a change at
                                            // t+5 s names an unknown recorder, the mark returns to
                                            // t so that change is seen again once the reload has
                                            // registered the recorder.
                                            checkConfig = true;
                                            lastRecorderTime = dt; // reset the time, since recorder was unknown
                                            Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Configuration for Recording Server '{0}' is unknown. Preparing to reload entire VMS configuration.", recorderInfo.Name));
                                        }
                                    }
                                }
                                else
                                {
                                    throw new Exception(string.Format(CultureInfo.InvariantCulture, "Invalid recorderid '{0}' returned by QueryChanges: {1}", change.Id, _configHost.URIs.Default.Authority));
                                }
                            }
                        }
                        // With no reload pending, the mark moves to the newest change time of any
                        // type, so the next query starts after it.
                        if (!checkConfig)
                        {
                            // Find latest update
                            foreach (VideoOS.Common.Proxy.Server.Change change in changes)
                            {
                                if (change.Time > lastRecorderTime)
                                    lastRecorderTime = change.Time;
                            }
                        }
                    }

                    // Any exception from this probe ends the session through the finally block,
                    // which reports InDisconnected.
                    if (checkSmartClientVersion.AddMilliseconds(ALIVE_CHECK_INTERVAL).CompareTo(DateTime.UtcNow) < 0)
                    {
                        checkSmartClientVersion = DateTime.UtcNow;
                        try
                        {
                            _commandService.GetSmartClientVersion();
                        }
                        catch (Exception)
                        {
                            // Close connection if network was lost
                            return;
                        }
                    }

                    // Sent every two minutes even when nothing else changes; configuration loads
                    // also send InAlive and restart this timer.
                    if (checkAlive.AddMilliseconds(UPDATE_ALIVE_INTERVAL).CompareTo(DateTime.UtcNow) < 0)
                    {
                        //ASK SERVERTASK FOR REGISTER LOADED CONFIG
                        _outQueue.Enqueue(_inQueue, _serverId, _configHost.Address, MessageType.InAlive, null, null);
                        checkAlive = DateTime.UtcNow;
                    }

                    // The 50 ms pause sets how fast queued disconnect or reload requests are
                    // picked up between passes.
                    Thread.Sleep(50);
                } //while(true)
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                // Login failures and errors escaping the loop end up here; the handlers differ
                // only in the log wording, and all fall through to the finally block.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error communicating with: {0} with communication error message: {1}", _configHost.URIs.Default.Authority, ce.GetInnerMessage()), ce);
            }
            catch (CommandAPIException me)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error communicating with: {0} with command api error message: {1}", _configHost.URIs.Default.Authority, me.GetInnerMessage()), me);
            }
            catch (SoapException se)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error communicating with: {0} with soap error message: {1}", _configHost.URIs.Default.Authority, se.GetInnerMessage()), se);
            }
            // Catchall for all other exceptions on communications to allow propper closup of Event Server connectivity
            catch (Exception e)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error communicating with: {0} with message: {1}", _configHost.URIs.Default.Authority, e.GetInnerMessage()), e);
            }
            finally
            {
                // Cleanup order: the handler is detached and the service closed before Connected
                // goes false, and InDisconnected is sent before the token is cleared.
                _commandService.LoginTokenChanged -= _commandService_LoginTokenChanged;
                _commandService.Close();
                _connected = false;
                //ASK SERVERTASK FOR DEREGISTER LOADED CONFIG
                _outQueue.Enqueue(_inQueue, _serverId, _configHost.Address, MessageType.InDisconnected, null, null);
                _serverSessionInfo.Token = null;
            }
        }

        /// <summary>
        /// Keeps the session token equal to the service's current login token whenever the service
        /// renews it; does nothing if either object is missing.
        /// </summary>
        void _commandService_LoginTokenChanged(object sender, EventArgs e)
        {
            if (_serverSessionInfo != null && _commandService != null)
            {
                _serverSessionInfo.Token = _commandService.LoginToken;
            }
        }

        /// <summary>
        /// Returns the site followed by all its descendants, depth first: site A with child B,
        /// which has child C, gives [A, B, C].
        /// </summary>
        private ChildSite[] GetSlaveSites(ChildSite site)
        {
            List<ChildSite> retList = new List<ChildSite>();
            retList.Add(site);
            foreach (ChildSite child in site.ChildSites)
            {
                retList.AddRange(GetSlaveSites(child));
            }

            return retList.ToArray();
        }

        /// <summary>
        /// Returns the registered services of the server at the given address, or null on any
        /// failure, and the caller treats null as a reason to try the next address. Credentials are
        /// looked up for the ServerCommandService URL, first for Negotiate and then for Basic. The
        /// services are then read from the ServiceRegistrationService at the same host.
        /// </summary>
        private RegisteredServiceInfo[] GetRegisteredServices(Uri address)
        {
            RegisteredServiceInfo[] serviceInfo = null;
            try
            {
                // Credentials must not be null
                UriBuilder builder = new UriBuilder(address);
                builder.Path = "ServerAPI/ServerCommandService.asmx";
                NetworkCredential credential = _credentials.GetCredential(builder.Uri, "Negotiate");

                if (credential == null)
                {
                    credential = _credentials.GetCredential(builder.Uri, "Basic");
                    if (credential == null)
                    {
                        // With neither a Negotiate nor a Basic credential, null is returned
                        // without contacting the server.
                        return serviceInfo;
                    }
                }

                UriBuilder serviceRegistrationUrl = new UriBuilder(address);
                serviceRegistrationUrl.Path = "ServerAPI/ServiceRegistrationService.asmx";

                Common.Proxy.ServiceRegistrationService.ServiceRegistrationService service = new VideoOS.Common.Proxy.ServiceRegistrationService.ServiceRegistrationService();
                service.Url = serviceRegistrationUrl.Uri.ToString();
                service.Credentials = credential;

                if (service != null)
                {
                    Common.Proxy.ServiceRegistrationService.ServiceInfo[] services = service.GetServices();
                    List<RegisteredServiceInfo> ris = new List<RegisteredServiceInfo>();
                    // Each listed service costs one more GetServiceData call, keyed by its
                    // instance, to fetch its data.
                    foreach (Common.Proxy.ServiceRegistrationService.ServiceInfo information in services)
                    {
                        string data = service.GetServiceData(information.instance);
                        ris.Add(new RegisteredServiceInfo(information, data));
                    }

                    serviceInfo = ris.ToArray();
                }
            }
            catch (Exception e)
            {
                string message = e.GetInnerMessage();
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error getting registered services from: {0} with message: {1}", address.Authority, message), e);
            }
            return serviceInfo;
        }

        /// <summary>
        /// Updates the configuration concerned with the specified recorder.
        /// </summary>
        /// <param name="recorder">The recorder.</param>
        /// <returns>Returns the ids for added hardware, cameras, inputs, outputs, metadata devices, microphones and speakers.</returns>
        private HashSet<string> UpdateRecorderConfiguration(Recorder recorder)
        {
            HashSet<string> allItems = new HashSet<string>();
            // The recorder is registered under _serverId, and each of its devices is registered
            // under the recorder id, giving a two-level parent chain.
            ServerController serverController = Server.Instance.getServerController();

            serverController.UpdateCorporateRecorder(_serverId, recorder.RecorderId, new Uri[] { recorder.WebServerUri }, recorder.Name);
            _itemStatus.UpdateEnabledItem(_serverId, recorder.RecorderId, ItemType.Server, 0, recorder.Name);

            foreach (Camera camera in recorder.Cameras)
            {
                // The returned item receives the camera's related device ids, GIS point and
                // coverage values.
                BaseItem item = serverController.UpdateItem(recorder.RecorderId, camera.DeviceId, ItemType.Camera, 0, camera.Name);
                allItems.Add(camera.DeviceId.ToString());

                if (camera.RelatedDevices != null)
                {
                    foreach (Device related in camera.RelatedDevices)
                    {
                        item.AddRelatedItem(related.DeviceId.ToString());
                    }
                }

                item.GisPoint = camera.GisPoint;
                item.CoverageDepth = camera.CoverageDepth;
                item.CoverageDirection = camera.CoverageDirection;
                item.CoverageFieldOfView = camera.CoverageFieldOfView;
                // Presets are replaced only when the camera has PTZ settings with a preset list;
                // otherwise the item keeps the presets it already had.
                if (camera.PtzSettings != null && camera.PtzSettings.Presets != null)
                {
                    item.Presets.Clear();
                    item.Presets.UnionWith(camera.PtzSettings.Presets.Select(p => new PresetData(p)));
                }

            }

            foreach (Input input in recorder.Inputs)
            {
                serverController.UpdateItem(recorder.RecorderId, input.DeviceId, ItemType.Input, 0, input.Name);
                allItems.Add(input.DeviceId.ToString());
            }

            foreach (Output output in recorder.Outputs)
            {
                serverController.UpdateItem(recorder.RecorderId, output.DeviceId, ItemType.Output, 0, output.Name);
                allItems.Add(output.DeviceId.ToString());
            }

            foreach (Microphone microphone in recorder.Microphones)
            {
                serverController.UpdateItem(recorder.RecorderId, microphone.DeviceId, ItemType.Microphone, 0, microphone.Name);
                allItems.Add(microphone.DeviceId.ToString());
            }

            foreach (Speaker speaker in recorder.Speakers)
            {
                serverController.UpdateItem(recorder.RecorderId, speaker.DeviceId, ItemType.Speaker, 0, speaker.Name);
                allItems.Add(speaker.DeviceId.ToString());
            }

            foreach (MetadataDevice metadataDevice in recorder.MetadataDevices)
            {
                serverController.UpdateItem(recorder.RecorderId, metadataDevice.DeviceId, ItemType.MetadataDevice, 0, metadataDevice.Name);
                allItems.Add(metadataDevice.DeviceId.ToString());
            }

            foreach (Hardware hardware in recorder.Hardwares)
            {
                // Interconnected hardware gets the Interconnected subtype, and other hardware the
                // default hardware subtype, passed as its int value.
                VideoOS.Common.Integration.Definition.Subtypes subtype = hardware.Interconnected ? VideoOS.Common.Integration.Definition.Subtypes.Interconnected : VideoOS.Common.Integration.Definition.Subtypes.HardwareSubType;
                serverController.UpdateItem(recorder.RecorderId, hardware.HardwareId, ItemType.Hardware, (int)subtype, hardware.Name);
                allItems.Add(hardware.HardwareId.ToString());
            }

            // The returned ids are merged into corporateEvents by the caller, marking these
            // devices as available.
            return allItems;
        }

        /// <summary>
        /// Builds a disabled item under the given parent, using the device type mapped to an item
        /// type and the device id string as its key; inputs are forced to subtype 0.
        /// </summary>
        private static BaseItem CreateDisabledItem(Guid parentGuid, DeviceDisabledInfo info)
        {
            ItemType itemType = EventServerTypes.XpcoTypeToItemType(info.DeviceType);
            BaseItem di = new BaseItem(parentGuid, itemType, info.DeviceId.ToString(), info.DeviceName, info.DeviceId);

            if (itemType == ItemType.Input)
            {
                di.Subtype = 0;
            }
            di.Enabled = false;

            return di;
        }

        /// <summary>
        /// The map is cleared and rebuilt entirely under the writer lock, so GetCameraIdsByGroupId
        /// never sees a half-built map; ItemStatus is updated after the lock is released.
        /// </summary>
        private void UpdateCameraGroups(ServerConfiguration config)
        {
            _lock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                _cameraGroups.Clear();
                UpdateCameraGroup(config.CameraGroups);
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
            _itemStatus.UpdateCameraGroup(config);
        }

        /// <summary>
        /// Flattens the group tree recursively; a group id appearing twice makes Dictionary.Add
        /// throw, and that exception propagates out of the configuration load.
        /// </summary>
        private void UpdateCameraGroup(IEnumerable<Group> cameraGroups)
        {
            foreach (CameraGroup cg in cameraGroups)
            {
                _cameraGroups.Add(cg.GroupId, cg.Cameras.ToList());
                UpdateCameraGroup(cg.CameraGroups);
            }
        }

        /// <summary>
        /// Wraps the single device in a list, so this overload always takes the metadata path.
        /// </summary>
        public void ActivateEvent(Guid eventId, Guid deviceId)
        {
            ActivateEvent(eventId, new List<Guid> { deviceId });
        }

        /// <summary>
        /// With devices, one TargetDevices metadata entry is sent: ids a and b give
        /// "&lt;targetDevices&gt;&lt;deviceIds&gt;&lt;deviceId&gt;a&lt;/deviceId&gt;&lt;deviceId&gt;b&lt;/deviceId&gt;&lt;/deviceIds&gt;&lt;/targetDevices&gt;".
        /// A null or empty list sends a plain trigger. When not connected, the failure is only
        /// logged.
        /// </summary>
        public void ActivateEvent(Guid eventId, List<Guid> deviceIds)
        {
            if (Connected)
            {
                if (deviceIds != null && deviceIds.Count > 0)
                {
                    string deviceIdsXml = "";
                    foreach (Guid deviceId in deviceIds)
                    {
                        deviceIdsXml += "<deviceId>" + deviceId.ToString() + "</deviceId>";
                    }

                    _commandService.EventTriggerWithMetadata(eventId, new KeyValue[] {
                        new KeyValue() {
                            Key = "TargetDevices",
                            Value = string.Format(CultureInfo.InvariantCulture, "<targetDevices><deviceIds>{0}</deviceIds></targetDevices>", deviceIdsXml)
                        }
                    });
                }
                else
                {
                    _commandService.EventTrigger(eventId);
                }
            }
            else
            {
                Log.Error(this, "ActivateEvent failed. Not connected to server.");
            }
        }

        /// <summary>
        /// The output operations of the interface only log an error here; nothing is sent to the
        /// server.
        /// </summary>
        public void OutputTrigger(Guid eventId)
        {
            Log.Error(this, "OutputTrigger is not valid to execute on this class.");
        }

        public void OutputActivate(Guid outputId)
        {
            Log.Error(this, "OutputActivate is not valid to execute on this class.");
        }

        public void OutputDeactivate(Guid outputId)
        {
            Log.Error(this, "OutputDeactivate is not valid to execute on this class.");
        }


        /// <summary>
        /// Returns null when not connected, logging at info level rather than error level.
        /// </summary>
        public CustomSetting GetCustomSettingDataGlobal(Guid customSettingsId)
        {
            if (Connected)
            {
                return _commandService.GetCustomSettingDataGlobal(customSettingsId);
            }

            Log.Info("StatusSessionServer", "GetCustomSettingDataGlobal failed. Not connected to server.");
            return null;
        }

        /// <summary>
        /// Maps the server result: Success to Success, Modified to Modified, and UnspecifiedError
        /// or any unknown value to UnspecifiedError. When not connected, nothing is sent and
        /// NotConnected is returned.
        /// </summary>
        public SessionServerErrorType SetCustomSettingDataGlobal(Guid customSettingsId, CustomSettingData customSettingData)
        {
            if (Connected)
            {
                switch (_commandService.SetCustomSettingDataGlobal(customSettingsId, customSettingData, false))
                {
                    case SetCustomSettingResultType.UnspecifiedError:
                        Log.Error("StatusSessionServer", "SetCustomSettingDataGlobal failed. Unspecified error.");
                        return SessionServerErrorType.UnspecifiedError;
                    case SetCustomSettingResultType.Success:
                        return SessionServerErrorType.Success;
                    case SetCustomSettingResultType.Modified:
                        Log.Error("StatusSessionServer", "SetCustomSettingDataGlobal failed. Data was modified by other user.");
                        return SessionServerErrorType.Modified;
                    default:
                        Log.Error("StatusSessionServer", "SetCustomSettingDataGlobal failed. Unknown error.");
                        return SessionServerErrorType.UnspecifiedError;
                }
            }

            Log.Error("StatusSessionServer", "SetCustomSettingDataGlobal failed. Not connected to server.");
            return SessionServerErrorType.NotConnected;
        }

        /// <summary>
        /// True only between a successful login in Run and the cleanup in its finally block.
        /// </summary>
        public bool Connected
        {
            get { return _connected; }
        }

        /// <summary>
        /// Null until Connect has run.
        /// </summary>
        public XQueue Queue
        {
            get { return _inQueue; }
        }

        /// <summary>
        /// Null before Connect; after the session ends it returns the closed service.
        /// </summary>
        public CommandService GetCommandService()
        {
            return _commandService;
        }
        #endregion
    }

}
