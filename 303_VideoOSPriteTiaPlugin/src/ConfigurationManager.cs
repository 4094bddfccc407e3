/*
 * Keeps the plugin's in-memory model of the configured access-control items, and builds a new
 * platform configuration by querying the remote system. A fetch starts five remote queries at
 * once, reports progress as each one returns, and then turns peers, controllers, doors, access
 * points and door settings into a flat element list linked by parent ids. Applying a configuration
 * goes the other way: WriteConfiguration rebuilds one dictionary of items keyed by id (server,
 * controllers, doors, access points, id points) under a write lock and passes the controllers to
 * the system. Readers take the read lock, and ApplyConfiguration drops an active connection while
 * the items are rewritten and restores it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.PriteTia.Communication.Clients;
using VideoOS.PriteTia.Communication.Pacs;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.AccessControl.TypeCategories;

namespace VideoOS.PriteTia.Plugin
{
    /// <summary>
    /// The platform calls the public overrides; the rest of the plugin uses the internal members to
    /// read the stored item tree.
    /// </summary>
    public class ConfigurationManager : ACConfigurationManager
    {
        /// <summary>
        /// Guards _configurationItems and _serverId: lookups take it shared, while
        /// WriteConfiguration and UnloadConfiguration take it exclusively.
        /// </summary>
        private ReaderWriterLockSlim _configRWLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Holds every item kind in one map, so ids must be distinct across servers, controllers,
        /// doors, access points and id points.
        /// </summary>
        private Dictionary<string, ConfigurationItem> _configurationItems = new Dictionary<string, ConfigurationItem>();
        /// <summary>
        /// Replaced on each StartFetchConfiguration, so CancelFetchConfiguration only reaches the
        /// most recent fetch; it is null until the first fetch.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Set by WriteConfiguration, either from the applied configuration or as a new GUID, and
        /// reused by CreateServerElement so a fetched configuration keeps the same server id.
        /// </summary>
        private string _serverId;
        private ISystem _system;
        /// <summary>
        /// Count of finished fetch queries, raised with Interlocked because the five query tasks
        /// can resume on different threads.
        /// </summary>
        private int _progress;
        /// <summary>
        /// Fixed at the number of fetch queries, so successive progress reports are 1/5, 2/5 and so
        /// on up to 1.0.
        /// </summary>
        private int _total;

        /// <summary>
        /// Builds the initial item tree from the stored configuration; a null configuration gives
        /// an empty map and a fresh server id.
        /// </summary>
        internal ConfigurationManager(ISystem system, ACConfiguration configuration)
        {
            _system = system;
            WriteConfiguration(configuration);
        }

        // Interface ACConfigurationManager
        public override void ApplyConfiguration(ACConfiguration configuration)
        {
            // The state is captured first so that a connection is only restored if one existed
            // before the rewrite.
            var connected = _system.ConnectionManager.Connected;
            if (connected)
            {
                // Disconnecting before the write keeps the connection from running while the item
                // map is cleared and rebuilt.
                _system.ConnectionManager.Disconnect();
            }

            WriteConfiguration(configuration);

            if (connected)
            {
                _system.ConnectionManager.Connect();
            }
        }

        // Helpers
       
        internal void UnloadConfiguration()
        {
            // Empties the map under the exclusive lock but leaves _serverId as it was.
            _configRWLock.EnterWriteLock();
            try
            {
                _configurationItems.Clear();
                ACUtil.Log(false, "AxisDoorController.ConfigurationManager", "Configuration unloaded.");
            }
            finally
            {
                _configRWLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns a new array built under the read lock, so callers can enumerate it after the
        /// lock is released, even while a write is running.
        /// </summary>
        internal AccessControllerItem[] AccessControllers
        {
            get
            {
                _configRWLock.EnterReadLock();
                try
                {
                    return _configurationItems.Values.OfType<AccessControllerItem>().ToArray();
                }
                finally
                {
                    _configRWLock.ExitReadLock();
                }
            }
        }
        /// <summary>
        /// Returns null when the id is unknown or when the stored item is of another type, for
        /// example LookupItem&lt;DoorItem&gt; with a controller's id. A null id makes TryGetValue
        /// throw ArgumentNullException.
        /// </summary>
        internal T LookupItem<T>(string id) where T : ConfigurationItem
        {
            _configRWLock.EnterReadLock();
            try
            {
                ConfigurationItem item;
                if (_configurationItems.TryGetValue(id, out item))
                {
                    return item as T;
                }

                return null;
            }
            finally
            {
                _configRWLock.ExitReadLock();
            }
        }

        // Helpers - Fetch configuration

        // Interface ACConfigurationManager
        public override async void StartFetchConfiguration()
        {
            ACUtil.Log(false, "AxisDoorController.ConfigurationManager", "Fetching configuration...");
            // Each fetch gets its own token source; the token is copied into a local so this fetch
            // keeps checking its own token.
            _cts = new CancellationTokenSource();
            var cancellationToken = _cts.Token;

            await TaskEx.Yield(); // Asynchronous, even if cancelation already requested

            // All four clients share the base URI and credentials. The using blocks enclose the
            // try, so the clients are disposed only after the success or failure event has been
            // raised.
            using (var connectionClient = new ConnectionClientWrapper(_system.Config.BaseUri, _system.Config.UserName, _system.Config.Password))
            using (var pacsClient = new PacsClientWrapper(_system.Config.BaseUri, _system.Config.UserName, _system.Config.Password))
            using (var doorClient = new DoorControlClientWrapper(_system.Config.BaseUri, _system.Config.UserName, _system.Config.Password))
            using (var doorConfigClient = new DoorConfigurationClientWrapper(_system.Config.BaseUri, _system.Config.UserName, _system.Config.Password))
            {
                try
                {
                    // Progress is reset before any task starts, because each task increments it as
                    // soon as its query returns.
                    _progress = 0;
                    _total = 5;
                    // The tasks are started without being awaited so the queries run concurrently;
                    // the controller and access point queries share one PACS client.
                    var peersTask = GetPeers(cancellationToken, connectionClient);
                    var accessControllersTask = GetAccessControllers(cancellationToken, pacsClient);
                    var doorsTask = GetDoors(cancellationToken, doorClient);
                    var accessPointsTask = GetAccessPoints(cancellationToken, pacsClient);
                    var doorConfigurationTask = GetDoorConfiguration(cancellationToken, doorConfigClient);
                    
                    // If any task faults or is canceled, awaiting WhenAll rethrows the first
                    // exception, which reaches the catch blocks below.
                    await TaskEx.WhenAll(new Task[]{ peersTask, accessControllersTask, doorsTask, accessPointsTask, doorConfigurationTask });
                    // Catches a cancel that arrives after every task has already passed its own
                    // token check.
                    cancellationToken.ThrowIfCancellationRequested();

                    // All tasks have completed by now, so these awaits only unwrap their results.
                    var configuration = BuildConfiguration(
                        await peersTask,
                        await accessControllersTask,
                        await doorsTask,
                        await accessPointsTask,
                        await doorConfigurationTask);

                    // A success event carries the configuration, progress events carry a fraction,
                    // and failure events carry a localized message.
                    FireFetchConfigurationStatusChanged(new ACFetchConfigurationStatusChangedEventArgs(configuration));
                    
                    ACUtil.Log(false, "AxisDoorController.ConfigurationManager", "Fetching configuration complete.");
                }
                catch (AxisCommunicationException ex)
                {
                    // The log line uses invariant culture, while the text shown to the user uses
                    // the current culture and a resource format.
                    var message = string.Format(CultureInfo.InvariantCulture, "Error fetching configuration: {0}", ex.Message);
                    ACUtil.Log(true, "AxisDoorController.ConfigurationManager", message);
                    FireFetchConfigurationStatusChanged(new ACFetchConfigurationStatusChangedEventArgs(string.Format(CultureInfo.CurrentCulture, StringResources.FetchConfigError, ex.Message)));
                }
                catch (ACConfigurationException ex)
                {
                    var message = string.Format(CultureInfo.InvariantCulture, "Error creating configuration: {0}", ex.Message);
                    ACUtil.Log(true, "AxisDoorController.ConfigurationManager", message);
                    FireFetchConfigurationStatusChanged(new ACFetchConfigurationStatusChangedEventArgs(string.Format(CultureInfo.CurrentCulture, StringResources.FetchConfigError, ex.Message)));
                }
                catch (OperationCanceledException)
                {
                    // Raised both by the check after WhenAll and by the checks inside each query
                    // task.
                    var message = string.Format(CultureInfo.InvariantCulture, "Fetching configuration canceled.");
                    ACUtil.Log(false, "AxisDoorController.ConfigurationManager", message);
                    FireFetchConfigurationStatusChanged(new ACFetchConfigurationStatusChangedEventArgs(StringResources.FetchConfigCanceled));
                }
            }
        }
        // Interface ACConfigurationManager
        public override void CancelFetchConfiguration()
        {
            // The null check covers a cancel request that arrives before any fetch has started.
            if (_cts != null)
            {
                _cts.Cancel();
            }
        }

        /// <summary>
        /// The query is not given the token, so a cancel only takes effect once the request
        /// returns; the progress step is reported only when the query was not canceled.
        /// </summary>
        private async Task<IEnumerable<Peer>> GetPeers(CancellationToken cancellationToken, ConnectionClientWrapper connectionClient)
        {
            var peers = await connectionClient.GetPeersAsync();
            cancellationToken.ThrowIfCancellationRequested();
            
            // The cast makes the division floating point: without it, 1/5 would give 0. The third
            // query to finish reports 3/5 = 0.6.
            FireFetchConfigurationStatusChanged(new ACFetchConfigurationStatusChangedEventArgs((double)Interlocked.Increment(ref _progress) / _total, string.Empty));
            return peers;
        }
        /// <summary>
        /// Follows the same query, check and report sequence as GetPeers.
        /// </summary>
        private async Task<IEnumerable<AccessController>> GetAccessControllers(CancellationToken cancellationToken, PacsClientWrapper pacsClient)
        {
            var accessControllers = await pacsClient.GetAccessControllersAsync();
            cancellationToken.ThrowIfCancellationRequested();
            
            FireFetchConfigurationStatusChanged(new ACFetchConfigurationStatusChangedEventArgs((double)Interlocked.Increment(ref _progress) / _total, string.Empty));
            return accessControllers;
        }
        private async Task<IEnumerable<Door>> GetDoors(CancellationToken cancellationToken, DoorControlClientWrapper doorClient)
        {
            var doors = await doorClient.GetDoorsAsync();
            cancellationToken.ThrowIfCancellationRequested();
            
            FireFetchConfigurationStatusChanged(new ACFetchConfigurationStatusChangedEventArgs((double)Interlocked.Increment(ref _progress) / _total, string.Empty));
            return doors;
        }
        /// <summary>
        /// Uses the same PACS client as GetAccessControllers, whose request may still be running.
        /// </summary>
        private async Task<IEnumerable<AccessPoint>> GetAccessPoints(CancellationToken cancellationToken, PacsClientWrapper pacsClient)
        {
            var accessPoints = await pacsClient.GetAccessPointsAsync();
            cancellationToken.ThrowIfCancellationRequested();
            
            FireFetchConfigurationStatusChanged(new ACFetchConfigurationStatusChangedEventArgs((double)Interlocked.Increment(ref _progress) / _total, string.Empty));
            return accessPoints;
        }
        /// <summary>
        /// The result is used only to decide isDoubleLock in BuildConfiguration.
        /// </summary>
        private async Task<IEnumerable<DoorConfiguration>> GetDoorConfiguration(CancellationToken cancellationToken, DoorConfigurationClientWrapper doorConfigClient)
        {
            var doorConfiguration = await doorConfigClient.GetDoorConfigurationAsync();
            cancellationToken.ThrowIfCancellationRequested();

            FireFetchConfigurationStatusChanged(new ACFetchConfigurationStatusChangedEventArgs((double)Interlocked.Increment(ref _progress) / _total, string.Empty));
            return doorConfiguration;
        }

        /// <summary>
        /// Adds command, state and event types first, then each unit type followed by its
        /// instances, since types refer to those ids and instances refer to their type id.
        /// </summary>
        private ACConfiguration BuildConfiguration(
            IEnumerable<Peer> peers,
            IEnumerable<AccessController> accessControllers,
            IEnumerable<Door> doors,
            IEnumerable<AccessPoint> accessPoints,
            IEnumerable<DoorConfiguration> doorConfiguration)
        {
            var elements = new List<ACElement>();

            // A single DoubleLock.Type entry with any value other than "None" on any door switches
            // the command set for every door.
            var isDoubleLock = doorConfiguration.Any(dc => dc.Configuration.Any(c => c.Name == "DoubleLock.Type" && c.Value != "None"));

            // Commands
            elements.AddRange(CommandManager.GetDoorCommands(isDoubleLock));
            // States
            elements.AddRange(StateManager.ServerStateTypes);
            elements.AddRange(StateManager.DoorStateTypes);
            elements.AddRange(StateManager.AccessControllerStateTypes);
            // Event
            elements.AddRange(EventManager.AccessControllerEventTypes);
            elements.AddRange(EventManager.DoorEventTypes);
            elements.AddRange(EventManager.AccessPointEventTypes);

            // Types
            elements.Add(new ACServerType("Server", StringResources.Type_Server, ACBuiltInIconKeys.Server, Properties.Empty,
                Categories.Empty, StateManager.ServerStateTypes.Select(s => (s as ACElement).Id).ToArray(),
                CommandTypeIds.Empty, EventTypeIds.Empty));
            // The server instance keeps _serverId, so applying this configuration later preserves
            // the server's identity.
            elements.Add(CreateServerElement());

            elements.Add(new ACUnitType(
                "AccessController",
                StringResources.Type_AccessController,
                ACBuiltInIconKeys.Controller,
                Properties.Empty,
                Categories.Empty,
                StateManager.AccessControllerStateTypes.Select(s => (s as ACElement).Id).ToArray(),
                CommandTypeIds.Empty,
                EventManager.AccessControllerEventTypes.Select(e => (e as ACElement).Id)));
            // Controllers whose address cannot be resolved come back null and are left out of the
            // configuration.
            elements.AddRange(from ac in accessControllers
                              select CreateAccessControllerElement(ac, peers, accessPoints) into ace
                              where ace != null
                              select ace);

            // Types
            elements.Add(new ACUnitType("Door", StringResources.Type_Door, ACBuiltInIconKeys.Door, Properties.Empty, new string[]{ ACBuiltInUnitTypeCategories.Door },
                StateManager.DoorStateTypes.Select(s =>(s as ACElement).Id).ToArray(),
                CommandManager.GetDoorCommands(isDoubleLock).Select(dc => (dc as ACElement).Id).ToArray(),
                EventManager.DoorEventTypes.Select(e => (e as ACElement).Id)));
            // Doors are never dropped here; a door with no matching controller gets an empty
            // parent id.
            elements.AddRange(from door in doors
                              select CreateDoorElement(door, accessControllers, accessPoints));

            // Types
            elements.Add(new ACUnitType("AccessPoint", StringResources.Type_AccessPoint, ACBuiltInIconKeys.AccessPoint, Properties.Empty, new string[]{ ACBuiltInUnitTypeCategories.AccessPoint },
                StateTypeIds.Empty, CommandTypeIds.Empty,
                EventManager.AccessPointEventTypes.Select(e => (e as ACElement).Id)));
            // Each access point is parented to its Entity, which is the token of the door it
            // belongs to.
            elements.AddRange(from ap in accessPoints
                              select CreateAccessPointElement(ap, doors));
           
            // The configuration is stamped with the current UTC time.
            return ACConfiguration.CreateACConfiguration(DateTime.UtcNow, elements);
        }

        private ACElement CreateServerElement()
        {
            // Uses the host of the base URI as the server name, or "?" when no base URI is set.
            var uri = (this._system.Config.BaseUri != null ? this._system.Config.BaseUri.Host : "?");
            return new ACServer(this._serverId, uri, ACBuiltInIconKeys.Server, Properties.Empty, "Server");
        }

        /// <summary>
        /// Resolves the controller's address through a chain: its first access point token, then
        /// that access point, its DoorDeviceUUID, the peer with the same DeviceUUID, and finally
        /// that peer's address. If any link is missing, the failure is logged and null is returned.
        /// </summary>
        private ACElement CreateAccessControllerElement(AccessController accessController, IEnumerable<Peer> peers, IEnumerable<AccessPoint> accessPoints)
        {
            var props = new List<ACProperty>();
            
            if (accessController.AccessPoint != null)
            {
                // Only the first access point listed for the controller is used for the lookup.
                var accessPointId = accessController.AccessPoint.FirstOrDefault();
                if (accessPointId != null)
                {
                    var accessPoint = accessPoints.FirstOrDefault(ap => ap.token == accessPointId);
                    
                    if (accessPoint != null && !string.IsNullOrEmpty(accessPoint.DoorDeviceUUID))
                    {
                        var peer = peers.FirstOrDefault(p => p.DeviceUUID == accessPoint.DoorDeviceUUID);
                        if (peer != null)
                        {
                            // Prefers ExpectedAddress and falls back to LastKnownAddress only when
                            // ExpectedAddress is null or empty.
                            var address = string.IsNullOrEmpty(peer.ExpectedAddress) ? peer.LastKnownAddress : peer.ExpectedAddress;
                            if (!string.IsNullOrEmpty(address))
                            {
                                try
                                {
                                    // The scheme is always http, and the port comes from the base
                                    // URI; a host that UriBuilder cannot accept raises
                                    // UriFormatException.
                                    var controllerIpAddress = new UriBuilder("http", address, this._system.Config.BaseUri.Port).Uri;
                                    // WriteConfiguration reads this Uri property back to build the
                                    // controller item.
                                    props.Add(new ACProperty("Uri", controllerIpAddress.ToString()));
                                    if (!string.IsNullOrEmpty(peer.ID))
                                    {
                                        // The peer ID is stored as MACAddress; WriteConfiguration
                                        // substitutes an empty string when the property is absent.
                                        props.Add(new ACProperty("MACAddress", peer.ID));
                                    }
                                    // Controllers are top-level units, so the parent unit id is
                                    // empty.
                                    return new ACUnit(accessController.token, accessController.Name, ACBuiltInIconKeys.Controller, props, "AccessController", "");
                                }
                                catch (UriFormatException)
                                {
                                    ACUtil.Log(true, "AxisDoorController.ConfigurationManager", string.Format(CultureInfo.InvariantCulture, "Invalid IP address for access controller: '{0}', '{1}'", accessController.Name, address));
                                    // Returning null lets BuildConfiguration filter this
                                    // controller out.
                                    return null;
                                }
                            }
                        }
                    }
                }
            }
            ACUtil.Log(true, "AxisDoorController.ConfigurationManager", string.Format(CultureInfo.InvariantCulture, "Failed to resolve IP address for access controller: '{0}'", accessController.Name));
            return null;
        }

        /// <summary>
        /// Finds the first access point whose Entity is this door, then the first controller whose
        /// list contains that access point, and uses that controller's token as the parent id.
        /// </summary>
        private ACElement CreateDoorElement(Door door, IEnumerable<AccessController> accessControllers, IEnumerable<AccessPoint> accessPoints)
        {
            var parentUnitId = string.Empty;
            var accessPoint = accessPoints.FirstOrDefault(ap => ap.Entity == door.token);
            if (accessPoint != null)
            {
                var accessController = accessControllers.FirstOrDefault(ac => ac.AccessPoint != null && ac.AccessPoint.Contains(accessPoint.token));
                if (accessController != null)
                {
                    parentUnitId = accessController.token;
                }
            }
            return new ACUnit(door.token, door.Name, ACBuiltInIconKeys.Door, Properties.Empty, "Door", parentUnitId);
        }
        
        /// <summary>
        /// The name is built from the door name and the "Direction" attribute: "in" uses the enter
        /// format and "out" uses the exit format. Any other value, a missing attribute or an
        /// unknown door leaves the name empty.
        /// </summary>
        private ACElement CreateAccessPointElement(AccessPoint accessPoint, IEnumerable<Door> doors)
        {
            var accessPointName = string.Empty;
            
            var door = doors.FirstOrDefault(d => accessPoint.Entity == d.token);
            if (door != null && accessPoint.Attribute != null)
            {
                var attributeDirection = accessPoint.Attribute.FirstOrDefault(a => a.Name == "Direction");
                if (attributeDirection != null)
                {
                    if (attributeDirection.Value == "in")
                    {
                        accessPointName = string.Format(CultureInfo.CurrentCulture, StringResources.AccessPointName_Enter, door.Name);
                    }
                    else if (attributeDirection.Value == "out")
                    {
                        accessPointName = string.Format(CultureInfo.CurrentCulture, StringResources.AccessPointName_Exit, door.Name);
                    }
                }
            }
            var props = new List<ACProperty>();
            if (accessPoint.IdPointDevice != null)
            {
                foreach (var idPointDevice in accessPoint.IdPointDevice)
                {
                    // Adds one IdPoint property per device, so the list can hold several entries
                    // with the same key.
                    props.Add(new ACProperty("IdPoint", idPointDevice.IdPoint));
                }
            }
            return new ACUnit(accessPoint.token, accessPointName, ACBuiltInIconKeys.AccessPoint, props, "AccessPoint", accessPoint.Entity);
        }
        // Helpers - Write configuration

        private void WriteConfiguration(ACConfiguration configuration)
        {
            _configRWLock.EnterWriteLock();
            try
            {
                // Clearing first means no item from an earlier configuration survives the rewrite.
                _configurationItems.Clear();
                
                if (configuration == null)
                {
                    // With no configuration the map stays empty, but a server id is still needed
                    // for the next fetch.
                    _serverId = Guid.NewGuid().ToString();
                }
                else
                {
                    _serverId = configuration.ACServer.Id;
                    var acUnits = configuration.ACElements.OfType<ACUnit>().ToArray();
                    var serverItem = new ServerItem(_serverId, configuration.ACServer.Name);
                    _configurationItems.Add(serverItem.Id, serverItem);

                    foreach (var acUnit in acUnits.Where(u => u.InstanceTypeId == "AccessController"))
                    {
                        var macAddressProperty = acUnit.Properties.FirstOrDefault(p => p.Key == "MACAddress");
                        var macAddress = macAddressProperty != null ? macAddressProperty.Value : string.Empty;
                        
                        var uriProperty = acUnit.Properties.FirstOrDefault(p => p.Key == "Uri");
                        // A controller without a usable Uri is skipped, and its doors and access
                        // points are then skipped too, because their parent lookups fail.
                        if (uriProperty != null && !string.IsNullOrEmpty(uriProperty.Value))
                        {
                            try
                            {
                                // Parses the stored string back into a Uri; a malformed value
                                // raises UriFormatException and is logged.
                                var uri = new UriBuilder(uriProperty.Value).Uri;
                                var accessControllerItem = new AccessControllerItem(acUnit.Id, acUnit.Name, uri, macAddress, serverItem);
                                _configurationItems.Add(accessControllerItem.Id, accessControllerItem);
                                serverItem.Children.Add(accessControllerItem);
                            }
                            catch (UriFormatException)
                            {
                                ACUtil.Log(true, "AxisDoorController.ConfigurationManager", string.Format(CultureInfo.InvariantCulture, "Invalid URI for access controller: '{0}', '{1}'", acUnit.Name, uriProperty.Value));
                            }
                        }
                        else
                        {
                            ACUtil.Log(true, "AxisDoorController.ConfigurationManager", string.Format(CultureInfo.InvariantCulture, "Missing URI for access controller: '{0}'", acUnit.Name));
                        }
                    }

                    foreach (var acUnit in acUnits.Where(u => u.InstanceTypeId == "Door"))
                    {
                        ConfigurationItem parentItem;
                        // The empty-string fallback avoids passing a null key to TryGetValue,
                        // which would throw.
                        _configurationItems.TryGetValue(acUnit.ParentUnitId ?? string.Empty, out parentItem);
                        var accessControllerItem = parentItem as AccessControllerItem;
                        // Doors whose parent is missing or is not a controller are left out.
                        if (accessControllerItem == null)
                        {
                            continue;
                        }
                        var doorItem = new DoorItem(acUnit.Id, acUnit.Name, accessControllerItem);
                        _configurationItems.Add(doorItem.Id, doorItem);

                        accessControllerItem.Children.Add(doorItem);
                    }

                    foreach (var acUnit in acUnits.Where(u => u.InstanceTypeId == "AccessPoint"))
                    {
                        ConfigurationItem parentItem;
                        _configurationItems.TryGetValue(acUnit.ParentUnitId ?? string.Empty, out parentItem);
                        var doorItem = parentItem as DoorItem;
                        if (doorItem == null)
                        {
                            continue;
                        }
                        var accessPointItem = new AccessPointItem(acUnit.Id, acUnit.Name, doorItem);
                        _configurationItems.Add(accessPointItem.Id, accessPointItem);
                        
                        doorItem.Children.Add(accessPointItem);
                        
                        // Each IdPoint property becomes an IdPointItem keyed by its value, so
                        // these values share the map's id space.
                        var idPoints = acUnit.Properties.Where(p => p.Key == "IdPoint");
                        foreach (var idPoint in idPoints)
                        {
                            var idPointItem = new IdPointItem(idPoint.Value, accessPointItem);
                            _configurationItems.Add(idPointItem.Id, idPointItem);
                            
                            accessPointItem.Children.Add(idPointItem);
                        }
                    }
                }
                // Runs inside the lock, so the system receives the controllers as they were just
                // written; a null configuration passes an empty array.
                _system.UpdateExternalCommands(_configurationItems.Values.OfType<AccessControllerItem>().ToArray());
            }
            finally
            {
                _configRWLock.ExitWriteLock();
            }

            // The log entry is written after the lock is released.
            ACUtil.Log(false, "AxisDoorController.ConfigurationManager", "Configuration applied.");
        }
    }
}
