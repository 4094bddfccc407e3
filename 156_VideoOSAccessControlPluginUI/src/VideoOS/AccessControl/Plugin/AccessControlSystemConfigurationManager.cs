/*
 * Keeps the management client's in-memory copy of the event server's access control setup: the
 * plug-in list, each system's AccessControlSystem record and AccessControlSystemManager, and
 * caches of element states and credential holders. Start fills the copy through the
 * AccessControlClient, then registers message filters whose handlers refresh it from server
 * indications and raise the matching events. Stop unregisters the filters and clears everything.
 * Caller threads and message handlers share the dictionaries, which are touched only under _lock.
 * Server requests and event raising always run outside that lock. A cached state or holder is
 * replaced only by one with an equal or higher SeqNo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using AccessControlMessage = VideoOS.Platform.AccessControl.Message;
using AccessControlInternalMessage = VideoOS.Platform.AccessControl.Internal.Message;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.AccessControl.Plugin
{
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// The management client's view of the access control systems that the event server holds:
    /// the integration plug-ins, each system's configuration (an AccessControlSystemManager), its
    /// states and credential holders, kept current from the event server's indications.
    /// Start loads everything through the access control client; Stop lets it go.
    /// </summary>
    public class AccessControlSystemConfigurationManager
    {
        /// <summary>
        /// The shared instance is created eagerly with the type. The internal constructor still
        /// lets code in the same assembly build separate instances.
        /// </summary>
        private static readonly AccessControlSystemConfigurationManager _instance = new AccessControlSystemConfigurationManager();

        /// <summary>
        /// Guards every dictionary and the plug-in list. It is never held across a server request
        /// or an event invocation, so handlers of the events raised here can call back into this
        /// class.
        /// </summary>
        private readonly object _lock = new object();
        private AccessControlClient _accessControlClient;
        /// <summary>
        /// This list is replaced wholesale (in Reload and Stop) and never mutated. A read-only
        /// wrapper already handed out by AccessControlPlugins therefore keeps showing the list it
        /// was taken from.
        /// </summary>
        private List<AccessControlPlugin> _accessControlPlugins = new List<AccessControlPlugin>();
        /// <summary>
        /// Keyed by system id. It always holds the same keys as _accessControlSystems, because
        /// AddAccessControlSystem, RemoveAccessControlSystem and Stop change both together.
        /// </summary>
        private readonly Dictionary<Guid, AccessControlSystemManager> _accessControlSystemManagers = new Dictionary<Guid, AccessControlSystemManager>();
        private readonly Dictionary<Guid, AccessControlSystem> _accessControlSystems = new Dictionary<Guid, AccessControlSystem>();
        /// <summary>
        /// Last known state per operationable instance id, not per system. Each entry carries its
        /// AccessControlSystemId, which RemoveAccessControlSystem uses to sweep a system's states.
        /// </summary>
        private readonly Dictionary<Guid, AccessControlState> _states = new Dictionary<Guid, AccessControlState>();
        /// <summary>
        /// Grouped by system id and then by holder id string. UpdateCredentialHolder creates an
        /// inner dictionary on first insert for a system.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<string, AccessControlCredentialHolder>> _credentialHolders = new Dictionary<Guid, Dictionary<string, AccessControlCredentialHolder>>();
        private MessageCommunication _messageCommunication;
        private ServerId _serverId;
        /// <summary>
        /// Tokens returned by RegisterCommunicationFilter. Stop needs them to unregister each
        /// filter.
        /// </summary>
        private readonly List<object> _messageCommunicationFilters = new List<object>();

        public static AccessControlSystemConfigurationManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The license manager is created once here and outlives Stop, which only unregisters the
        /// systems from it.
        /// </summary>
        internal AccessControlSystemConfigurationManager()
        {
            AccessControlLicenseManager = new AccessControlLicenseManager();
        }

        public AccessControlLicenseManager AccessControlLicenseManager { get; private set; }

        public event EventHandler AvailableAccessControlSystemsChanged;
        public event EventHandler<AccessControlSystemEventArgs> AccessControlSystemConfigurationChanged;
        public event EventHandler<ConfigurationUpdateStatusChangedEventArgs> ConfigurationUpdateStatusChanged;
        public event EventHandler<EventOccurredEventArgs> EventOccurred;
        public event EventHandler<StatesChangedEventArgs> StatesChanged;
        public event EventHandler<StatesInvalidatedEventArgs> StatesInvalidated;
        public event EventHandler<CredentialHoldersChangedEventArgs> CredentialHoldersChanged;
        public event EventHandler<CredentialHoldersInvalidatedEventArgs> CredentialHoldersInvalidated;

        public ReadOnlyCollection<AccessControlPlugin> AccessControlPlugins
        {
            // A read-only view over the current list, not a copy. It stays stable because the list
            // is swapped rather than changed.
            get { lock (_lock) { return _accessControlPlugins.AsReadOnly(); } }
        }

        public ReadOnlyCollection<AccessControlSystemManager> AccessControlSystems
        {
            // ToList takes a snapshot under the lock, so callers can enumerate the result while
            // indications add or remove systems.
            get { lock (_lock) { return _accessControlSystemManagers.Values.ToList().AsReadOnly(); } }
        }

        /// <summary>
        /// Whether the indications of the event server (states, events, configuration progress)
        /// can reach this client.
        /// </summary>
        public bool IsDrarivelMessagingConnected
        {
            // Only the connection obtained in Start counts. After Stop the field is null, so this
            // returns false.
            get { return _messageCommunication != null && _messageCommunication.IsConnected; }
        }

        /// <summary>
        /// Loads the plug-ins and the systems through the client and subscribes to the event
        /// server's access control indications.
        /// </summary>
        public void Start(AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            // The client is stored before Reload because loading and every later request go
            // through it.
            _accessControlClient = accessControlClient;
            try
            {
                Reload();
            }
            catch (Exception ex)
            {
                // An event server that cannot be reached leaves the lists empty; a configuration
                // change indication loads a system later.
                if (!AccessControlClientExceptionHandler.HandleException(ex, nameof(AccessControlSystemConfigurationManager), "Loading the access control plug-ins and systems failed."))
                {
                    // Exceptions the handler does not accept propagate, and Start then exits
                    // before any message filter is registered.
                    throw;
                }
            }

            // The server id is kept so that Stop stops the same message communication that this
            // call starts.
            _serverId = Configuration.Instance.ServerFQID.ServerId;
            ServerId serverId = _serverId;
            // The communication is started before it is fetched. All the filters below are
            // registered on the fetched instance.
            MessageCommunicationManager.Start(serverId);
            _messageCommunication = MessageCommunicationManager.Get(serverId);
            // Register stores each returned token. The handler runs for every message carrying
            // that message id.
            Register(ConfigurationChangedIndicationHandler, MessageId.Server.ConfigurationChangedIndication);
            Register(FetchConfigurationStatusChangedIndicationHandler, AccessControlInternalMessage.AccessControl.FetchConfigurationStatusChangedIndication);
            Register(StatesChangedIndicationHandler, AccessControlInternalMessage.AccessControl.StatesChangedIndication);
            Register(StatesInvalidatedIndicationHandler, AccessControlInternalMessage.AccessControl.StatesInvalidatedIndication);
            Register(CredentialHoldersChangedIndicationHandler, AccessControlInternalMessage.AccessControl.CredentialHoldersChangedIndication);
            Register(CredentialHoldersInvalidatedIndicationHandler, AccessControlInternalMessage.AccessControl.CredentialHoldersInvalidatedIndication);
            // Unlike the filters that Register creates, this one passes a second argument to
            // CommunicationIdFilter besides the message id. Its token is stored the same way.
            _messageCommunicationFilters.Add(_messageCommunication.RegisterCommunicationFilter(NewEventsIndicationHandler,
                new CommunicationIdFilter(MessageId.Server.NewEventsIndication, "Access Control System Event")));
        }

        public void Stop()
        {
            // Null when Start stopped during loading or when Stop already ran. A second Stop
            // therefore skips the messaging teardown.
            if (_messageCommunication != null)
            {
                foreach (object filter in _messageCommunicationFilters)
                {
                    _messageCommunication.UnRegisterCommunicationFilter(filter);
                }
                _messageCommunicationFilters.Clear();
                _messageCommunication = null;
                // Stops the communication for the server id captured in Start.
                MessageCommunicationManager.Stop(_serverId);
            }

            lock (_lock)
            {
                // Each held system is unregistered from the license manager before the
                // dictionaries are cleared. Enumerating Keys is allowed because the loop removes
                // nothing.
                foreach (Guid id in _accessControlSystemManagers.Keys)
                {
                    AccessControlLicenseManager.UnregisterSystemManager(id);
                }
                _accessControlSystemManagers.Clear();
                _accessControlSystems.Clear();
                // A new list rather than Clear, so wrappers already handed out by
                // AccessControlPlugins keep their old contents.
                _accessControlPlugins = new List<AccessControlPlugin>();
                _states.Clear();
                _credentialHolders.Clear();
            }
            // From here on ConfigurationChangedIndicationHandler ignores every indication, because
            // it checks for a null client.
            _accessControlClient = null;
        }

        /// <summary>
        /// Deletes the system on the event server; only then is it dropped here.
        /// </summary>
        public bool DeleteAccessControlSystemItem(AccessControlSystemManager accessControlSystemManager)
        {
            try
            {
                // Result blocks until the server answers. A fault inside the task arrives at the
                // catch as an AggregateException.
                DeleteAccessControlSystemResp response = _accessControlClient.DeleteAccessControlSystemAsync(
                    new DeleteAccessControlSystemParams { AccessControlSystemId = accessControlSystemManager.Id }).Result;
                // A null response counts as failure, leaves the local copy untouched and raises no
                // event.
                if (response == null)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                if (!AccessControlClientExceptionHandler.HandleException(ex, nameof(AccessControlSystemConfigurationManager),
                    "AccessControlClient.DeleteAccessControlSystem() exception. System id: " + accessControlSystemManager.Id))
                {
                    throw;
                }
                return false;
            }

            // The system is dropped locally, and the event raised, only after the server accepted
            // the delete. The removal also discards the system's cached states and credential
            // holders.
            RemoveAccessControlSystem(accessControlSystemManager.Id);
            AvailableAccessControlSystemsChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public AccessControlPlugin GetAccessControlPlugin(Guid accessControlPluginId)
        {
            lock (_lock)
            {
                // Null when no plug-in has that id, which is always the case before Start or after
                // Stop.
                return _accessControlPlugins.FirstOrDefault(plugin => plugin.Id == accessControlPluginId);
            }
        }

        public bool GetCredentialHolderSearchSupported(Guid accessControlSystemId)
        {
            AccessControlSystem system = GetAccessControlSystem(accessControlSystemId);
            // An unknown system id gives false rather than an exception, as in the two getters
            // below.
            return system != null && system.CredentialHolderSearchSupported;
        }

        public bool GetCredentialHolderImageOverrideEnabled(Guid accessControlSystemId)
        {
            AccessControlSystem system = GetAccessControlSystem(accessControlSystemId);
            return system != null && system.CredentialHolderImageOverrideEnabled;
        }

        public bool GetPersonalizedLoginSupported(Guid accessControlSystemId)
        {
            AccessControlSystem system = GetAccessControlSystem(accessControlSystemId);
            return system != null && system.PersonalizedLoginSupported;
        }

        public List<AccessControlExternalCommand> GetExternalCommands(Guid accessControlSystemId)
        {
            AccessControlSystem system = GetAccessControlSystem(accessControlSystemId);
            // Always returns a new list, empty for an unknown system or a null command collection,
            // so callers may change it freely.
            return system?.AccessControlExternalCommands == null ? new List<AccessControlExternalCommand>() : system.AccessControlExternalCommands.ToList();
        }

        /// <summary>
        /// The element's state: the last one the event server reported, else asked for now. Null
        /// when the event server cannot be reached.
        /// </summary>
        public AccessControlState GetState(AccessControlOperationableInstance accessControlOperationableInstance)
        {
            // A cache hit returns without any server request. The lock is released before the
            // request below.
            lock (_lock)
            {
                if (_states.TryGetValue(accessControlOperationableInstance.Id, out AccessControlState cached))
                {
                    return cached;
                }
            }

            // Guid.Empty when no held system knows the element. The request is still sent with
            // that id.
            Guid systemId = GetSystemIdOfElement(accessControlOperationableInstance.Id);
            try
            {
                GetStatesResp response = _accessControlClient.GetStatesAsync(new GetStatesParams
                {
                    AccessControlSystemId = systemId,
                    AccessControlOperationableInstanceIds = new[] { accessControlOperationableInstance.Id }
                }).Result;
                AccessControlState state = response?.AccessControlStates?.FirstOrDefault();
                // Going through UpdateState caches the answer, but a state cached meanwhile with a
                // higher SeqNo wins. For example, a cached SeqNo 8 beats a fetched SeqNo 5 and is
                // returned.
                return state == null ? null : UpdateState(state);
            }
            catch (Exception ex)
            {
                if (!AccessControlClientExceptionHandler.HandleException(ex, nameof(AccessControlSystemConfigurationManager),
                    "AccessControlClient.GetStates() exception. System id: " + systemId))
                {
                    throw;
                }
                // A handled failure yields null, the same result as a response without a state.
                return null;
            }
        }

        /// <summary>
        /// The credential holder: the last one the event server reported, else asked for now.
        /// </summary>
        public AccessControlCredentialHolder GetCredentialHolder(Guid accessControlSystemId, string credentialHolderId)
        {
            lock (_lock)
            {
                // A hit needs both the per-system dictionary and the holder inside it. If either
                // is missing, the holder is fetched.
                if (_credentialHolders.TryGetValue(accessControlSystemId, out Dictionary<string, AccessControlCredentialHolder> holders)
                    && holders.TryGetValue(credentialHolderId, out AccessControlCredentialHolder cached))
                {
                    return cached;
                }
            }

            try
            {
                GetCredentialHoldersResp response = _accessControlClient.GetCredentialHoldersAsync(new GetCredentialHoldersParams
                {
                    AccessControlSystemId = accessControlSystemId,
                    AccessControlCredentialHolderIds = new[] { credentialHolderId }
                }).Result;
                AccessControlCredentialHolder credentialHolder = response?.CredentialHolders?.FirstOrDefault();
                // The fetched holder goes through UpdateCredentialHolder, so a cached holder with
                // a higher SeqNo is returned instead. Otherwise the fetched holder is cached.
                return credentialHolder == null ? null : UpdateCredentialHolder(credentialHolder);
            }
            catch (Exception ex)
            {
                if (!AccessControlClientExceptionHandler.HandleException(ex, nameof(AccessControlSystemConfigurationManager),
                    "AccessControlClient.GetCredentialHolders() exception. System id: " + accessControlSystemId))
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Stores (or, with null data, removes) the credential holder's picture on the event
        /// server; the cached holder is dropped so the next read fetches the new one.
        /// </summary>
        public bool SetCredentialHolderImage(Guid accessControlSystemId, string credentialHolderId, byte[] pictureData)
        {
            try
            {
                SetCredentialHolderImageResp response = _accessControlClient.SetCredentialHolderImageAsync(
                    new SetCredentialHolderImageParams(accessControlSystemId, credentialHolderId) { PictureData = pictureData }).Result;
                if (response == null)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                if (!AccessControlClientExceptionHandler.HandleException(ex, nameof(AccessControlSystemConfigurationManager),
                    "AccessControlClient.SetCredentialHolderImage() exception. System id: " + accessControlSystemId))
                {
                    throw;
                }
                return false;
            }

            lock (_lock)
            {
                // Only this holder's entry is dropped. The system's other holders stay cached, and
                // no CredentialHoldersChanged event is raised here.
                if (_credentialHolders.TryGetValue(accessControlSystemId, out Dictionary<string, AccessControlCredentialHolder> holders))
                {
                    holders.Remove(credentialHolderId);
                }
            }
            return true;
        }

        #region Loading

        private void Reload()
        {
            // A null response or a null plug-in list gives an empty list rather than an exception.
            GetAccessControlPluginsResp pluginsResponse = _accessControlClient.GetAccessControlPluginsAsync(new GetAccessControlPluginsParams()).Result;
            List<AccessControlPlugin> plugins = pluginsResponse?.AccessControlPlugins?.ToList() ?? new List<AccessControlPlugin>();
            lock (_lock)
            {
                // The plug-ins are swapped in before the systems load, so readers see them even if
                // a later system request throws.
                _accessControlPlugins = plugins;
            }

            foreach (AccessControlPlugin plugin in plugins)
            {
                // One request per plug-in. IncludeDisabledSystems puts disabled systems into the
                // local copy as well.
                GetAccessControlSystemsResp systemsResponse = _accessControlClient.GetAccessControlSystemsAsync(new GetAccessControlSystemsParams
                {
                    AccessControlPluginId = plugin.Id,
                    IncludeDisabledSystems = true
                }).Result;
                foreach (AccessControlSystem system in systemsResponse?.AccessControlSystems ?? new AccessControlSystem[0])
                {
                    // Each system's configuration needs its own request. A system returned without
                    // configuration is skipped, while a thrown exception aborts the rest of the
                    // load and reaches Start.
                    LoadAccessControlSystem(system.Id);
                }
            }
        }

        /// <summary>
        /// Reads the system's configuration from the event server and puts it in place of the one
        /// held; false when the event server has none.
        /// </summary>
        internal bool LoadAccessControlSystem(Guid accessControlSystemId)
        {
            GetAccessControlSystemConfigurationResp response = _accessControlClient.GetAccessControlSystemConfigurationAsync(
                new GetAccessControlSystemConfigurationParams { AccessControlSystemId = accessControlSystemId, BypassFilteringBasedOnRole = true }).Result;
            // All three parts must be present, and an empty serialized configuration counts as
            // none. On false the held copy is left unchanged;
            // ConfigurationChangedIndicationHandler is the caller that then removes it.
            if (response == null || response.AccessControlSystem == null || string.IsNullOrEmpty(response.SerializedConfiguration))
            {
                return false;
            }

            // The manager is built from the serialized configuration before AddAccessControlSystem
            // takes the lock.
            AddAccessControlSystem(response.AccessControlSystem,
                new AccessControlSystemManager(accessControlSystemId, response.SerializedConfiguration, AccessControlLicenseManager));
            return true;
        }

        internal void AddAccessControlSystem(AccessControlSystem accessControlSystem, AccessControlSystemManager accessControlSystemManager)
        {
            lock (_lock)
            {
                // When a manager with this id is already held, its license registration is removed
                // before the replacement is stored and registered.
                if (_accessControlSystemManagers.ContainsKey(accessControlSystemManager.Id))
                {
                    AccessControlLicenseManager.UnregisterSystemManager(accessControlSystemManager.Id);
                }
                _accessControlSystemManagers[accessControlSystemManager.Id] = accessControlSystemManager;
                _accessControlSystems[accessControlSystemManager.Id] = accessControlSystem;
            }
            // Registration runs outside the lock, after the dictionaries already hold the new
            // manager and record.
            AccessControlLicenseManager.RegisterSystemManager(accessControlSystemManager);
        }

        private void RemoveAccessControlSystem(Guid accessControlSystemId)
        {
            lock (_lock)
            {
                // Unknown id: nothing is removed, and the license manager is not touched.
                if (!_accessControlSystemManagers.Remove(accessControlSystemId))
                {
                    return;
                }
                _accessControlSystems.Remove(accessControlSystemId);
                _credentialHolders.Remove(accessControlSystemId);
                // States are keyed by instance id, so the system's entries are found through their
                // AccessControlSystemId. ToList is needed because removing keys while enumerating
                // the dictionary would throw.
                foreach (Guid stateId in _states.Where(state => state.Value.AccessControlSystemId == accessControlSystemId).Select(state => state.Key).ToList())
                {
                    _states.Remove(stateId);
                }
            }
            AccessControlLicenseManager.UnregisterSystemManager(accessControlSystemId);
        }

        private AccessControlSystem GetAccessControlSystem(Guid accessControlSystemId)
        {
            lock (_lock)
            {
                _accessControlSystems.TryGetValue(accessControlSystemId, out AccessControlSystem system);
                return system;
            }
        }

        private AccessControlSystemManager GetAccessControlSystemManager(Guid accessControlSystemId)
        {
            lock (_lock)
            {
                _accessControlSystemManagers.TryGetValue(accessControlSystemId, out AccessControlSystemManager manager);
                return manager;
            }
        }

        private Guid GetSystemIdOfElement(Guid elementId)
        {
            // Uses the AccessControlSystems snapshot and asks each manager for the element. The
            // first system that knows the element wins.
            AccessControlSystemManager manager = AccessControlSystems.FirstOrDefault(system => system.GetAccessControlElement(elementId) != null);
            return manager == null ? Guid.Empty : manager.Id;
        }

        /// <summary>
        /// Keeps whichever state is newer by SeqNo and returns it.
        /// </summary>
        private AccessControlState UpdateState(AccessControlState newState)
        {
            lock (_lock)
            {
                // Only a strictly greater cached SeqNo survives. With cached 5 and new 5, the new
                // state is stored. With cached 6 and new 5, state 6 is kept and returned.
                if (_states.TryGetValue(newState.AccessControlOperationableInstanceId, out AccessControlState cached) && cached.SeqNo > newState.SeqNo)
                {
                    return cached;
                }
                _states[newState.AccessControlOperationableInstanceId] = newState;
                return newState;
            }
        }

        /// <summary>
        /// Keeps whichever credential holder is newer by SeqNo and returns it.
        /// </summary>
        private AccessControlCredentialHolder UpdateCredentialHolder(AccessControlCredentialHolder newCredentialHolder)
        {
            lock (_lock)
            {
                // The per-system dictionary is created on first use, and later GetCredentialHolder
                // lookups for that system depend on it.
                if (!_credentialHolders.TryGetValue(newCredentialHolder.AccessControlSystemId, out Dictionary<string, AccessControlCredentialHolder> holders))
                {
                    holders = new Dictionary<string, AccessControlCredentialHolder>();
                    _credentialHolders[newCredentialHolder.AccessControlSystemId] = holders;
                }
                // Same rule as UpdateState: with cached 7 and incoming 7 the incoming holder is
                // stored, and with cached 7 and incoming 6 the cached holder is returned.
                if (holders.TryGetValue(newCredentialHolder.AccessControlCredentialHolderId, out AccessControlCredentialHolder cached) && cached.SeqNo > newCredentialHolder.SeqNo)
                {
                    return cached;
                }
                holders[newCredentialHolder.AccessControlCredentialHolderId] = newCredentialHolder;
                return newCredentialHolder;
            }
        }

        #endregion

        #region Indications

        private void Register(MessageReceiver handler, string messageId)
        {
            // Every filter token goes into the list so that Stop can unregister it.
            _messageCommunicationFilters.Add(_messageCommunication.RegisterCommunicationFilter(handler, new CommunicationIdFilter(messageId)));
        }

        /// <summary>
        /// A changed access control system item: its configuration is read again (or dropped when
        /// the event server no longer has it); a system not held before is added.
        /// </summary>
        internal object ConfigurationChangedIndicationHandler(Message message, FQID dest, FQID source)
        {
            // Only items of the access control server kind are handled, and nothing is done once
            // Stop has cleared the client.
            if (message.RelatedFQID == null || message.RelatedFQID.Kind != AccessControlKind.AccessControlServerKind || _accessControlClient == null)
            {
                return null;
            }

            Guid systemId = message.RelatedFQID.ObjectId;
            // Checked before loading, because loading replaces the entry. Together with the load
            // result, this decides which event is raised below.
            bool known = GetAccessControlSystemManager(systemId) != null;
            bool loaded;
            try
            {
                loaded = LoadAccessControlSystem(systemId);
            }
            catch (Exception ex)
            {
                if (!AccessControlClientExceptionHandler.HandleException(ex, nameof(AccessControlSystemConfigurationManager),
                    "AccessControlClient.GetAccessControlSystemConfiguration() exception. System id: " + systemId))
                {
                    throw;
                }
                // A handled failure leaves the held copy as it was and raises no event.
                return null;
            }

            if (!loaded)
            {
                // A system for which the server returns no configuration is dropped.
                // RemoveAccessControlSystem does nothing if the system was never held.
                RemoveAccessControlSystem(systemId);
            }

            // Outcomes: a held system that reloads raises AccessControlSystemConfigurationChanged
            // with the new manager. A held system that is now gone, or a new system that loaded,
            // raises AvailableAccessControlSystemsChanged. An unknown system that did not load
            // raises nothing.
            if (known && loaded)
            {
                AccessControlSystemConfigurationChanged?.Invoke(this, new AccessControlSystemEventArgs(GetAccessControlSystemManager(systemId)));
            }
            else if (known || loaded)
            {
                AvailableAccessControlSystemsChanged?.Invoke(this, EventArgs.Empty);
            }
            return null;
        }

        internal object FetchConfigurationStatusChangedIndicationHandler(Message message, FQID dest, FQID source)
        {
            // Any other payload is ignored. The data is passed to subscribers as received.
            if (message.Data is AccessControlMessage.FetchConfigurationStatusChangedData data)
            {
                ConfigurationUpdateStatusChanged?.Invoke(this, new ConfigurationUpdateStatusChangedEventArgs(data));
            }
            return null;
        }

        /// <summary>
        /// Events of held systems only, whose type and source the system's configuration knows.
        /// </summary>
        internal object NewEventsIndicationHandler(Message message, FQID dest, FQID source)
        {
            // Payloads that are not event sequences are ignored, and only the AccessControlEvent
            // items in a sequence are considered.
            IEnumerable<BaseEvent> events = message.Data as IEnumerable<BaseEvent>;
            if (events == null)
            {
                return null;
            }

            foreach (AccessControlEvent accessControlEvent in events.OfType<AccessControlEvent>())
            {
                AccessControlSystemManager manager = GetAccessControlSystemManager(accessControlEvent.AccessControlSystemId);
                // Both the event type id and the event source id must resolve to elements of that
                // system's configuration; otherwise the event is dropped without notice.
                if (manager != null && manager.GetAccessControlElement(accessControlEvent.AccessControlEventTypeId) != null
                    && manager.GetAccessControlElement(accessControlEvent.AccessControlEventSourceId) != null)
                {
                    EventOccurred?.Invoke(this, new EventOccurredEventArgs(manager, accessControlEvent));
                }
            }
            return null;
        }

        internal object StatesChangedIndicationHandler(Message message, FQID dest, FQID source)
        {
            AccessControlMessage.StatesChangedData data = message.Data as AccessControlMessage.StatesChangedData;
            if (data?.StateChangedInfos == null)
            {
                return null;
            }

            List<AccessControlState> changedStates = new List<AccessControlState>();
            foreach (AccessControlMessage.StateChangedInfo stateChangedInfo in data.StateChangedInfos)
            {
                // States of systems that are not held are skipped. Because of UpdateState, the
                // list holds whichever state won the SeqNo comparison, which may be an older
                // cached one.
                AccessControlState newState = stateChangedInfo.NewAccessControlState;
                if (newState != null && GetAccessControlSystemManager(newState.AccessControlSystemId) != null)
                {
                    changedStates.Add(UpdateState(newState));
                }
            }

            // Raised once per message, after all states are stored, and not at all when none were
            // accepted.
            if (changedStates.Any())
            {
                StatesChanged?.Invoke(this, new StatesChangedEventArgs(changedStates));
            }
            return null;
        }

        /// <summary>
        /// Invalidated states are dropped from the cache, so the next GetState asks the event
        /// server. An empty id list invalidates every state of the system.
        /// </summary>
        internal object StatesInvalidatedIndicationHandler(Message message, FQID dest, FQID source)
        {
            AccessControlInternalMessage.StatesInvalidatedData data = message.Data as AccessControlInternalMessage.StatesInvalidatedData;
            if (data?.StatesInvalidatedInfos == null)
            {
                return null;
            }

            foreach (AccessControlInternalMessage.StatesInvalidatedInfo info in data.StatesInvalidatedInfos)
            {
                AccessControlSystemManager manager = GetAccessControlSystemManager(info.AccessControlSystemId);
                if (manager == null)
                {
                    continue;
                }

                // With ids, each id is resolved in the system's configuration, and ids that are
                // not operationable instances are dropped. With a null or empty list, every
                // operationable instance of the system is taken.
                List<AccessControlOperationableInstance> invalidated = (info.AccessControlOperationableInstanceIds != null && info.AccessControlOperationableInstanceIds.Any()
                    ? info.AccessControlOperationableInstanceIds.Select(id => manager.GetAccessControlElement(id)).OfType<AccessControlOperationableInstance>()
                    : manager.GetAccessControlElements(typeof(AccessControlOperationableInstance)).OfType<AccessControlOperationableInstance>()).ToList();
                lock (_lock)
                {
                    // Dictionary.Remove just returns false for an instance that was never cached.
                    invalidated.ForEach(instance => _states.Remove(instance.Id));
                }

                // No event when nothing resolved, for example when every given id is unknown to
                // the configuration.
                if (invalidated.Any())
                {
                    StatesInvalidated?.Invoke(this, new StatesInvalidatedEventArgs(manager, invalidated));
                }
            }
            return null;
        }

        internal object CredentialHoldersChangedIndicationHandler(Message message, FQID dest, FQID source)
        {
            AccessControlMessage.CredentialHoldersChangedData data = message.Data as AccessControlMessage.CredentialHoldersChangedData;
            if (data?.AccessControlCredentialHolders == null)
            {
                return null;
            }

            // Keyed by holder id alone, so a holder appearing twice in one message is reported
            // once, with the later result.
            Dictionary<string, AccessControlCredentialHolder> changed = new Dictionary<string, AccessControlCredentialHolder>();
            foreach (AccessControlCredentialHolder credentialHolder in data.AccessControlCredentialHolders)
            {
                if (GetAccessControlSystemManager(credentialHolder.AccessControlSystemId) != null)
                {
                    // May return a cached holder with a higher SeqNo instead of the one in the
                    // message, and that cached holder is what gets reported.
                    AccessControlCredentialHolder updated = UpdateCredentialHolder(credentialHolder);
                    changed[updated.AccessControlCredentialHolderId] = updated;
                }
            }

            if (changed.Any())
            {
                CredentialHoldersChanged?.Invoke(this, new CredentialHoldersChangedEventArgs(changed));
            }
            return null;
        }

        /// <summary>
        /// Invalidated holders are dropped from the cache. An empty id list stands for every
        /// holder of the system, and the event then carries no ids.
        /// </summary>
        internal object CredentialHoldersInvalidatedIndicationHandler(Message message, FQID dest, FQID source)
        {
            AccessControlInternalMessage.CredentialHoldersInvalidatedData data = message.Data as AccessControlInternalMessage.CredentialHoldersInvalidatedData;
            if (data?.CredentialHoldersInvalidatedInfos == null)
            {
                return null;
            }

            foreach (AccessControlInternalMessage.CredentialHoldersInvalidatedInfo info in data.CredentialHoldersInvalidatedInfos)
            {
                AccessControlSystemManager manager = GetAccessControlSystemManager(info.AccessControlSystemId);
                if (manager == null)
                {
                    continue;
                }

                // A null id list becomes empty, which stands for every holder of the system.
                List<string> ids = info.AccessControlCredentialHolderIds?.ToList() ?? new List<string>();
                lock (_lock)
                {
                    // If nothing of the system is cached, there is nothing to drop, but the event
                    // below is still raised.
                    if (_credentialHolders.TryGetValue(info.AccessControlSystemId, out Dictionary<string, AccessControlCredentialHolder> holders))
                    {
                        if (ids.Any())
                        {
                            ids.ForEach(id => holders.Remove(id));
                        }
                        else
                        {
                            holders.Clear();
                        }
                    }
                }
                // Raised for every held system in the message, even when nothing was cached. The
                // id list goes out as built above, and empty means all holders.
                CredentialHoldersInvalidated?.Invoke(this, new CredentialHoldersInvalidatedEventArgs(manager, ids));
            }
            return null;
        }

        #endregion

        #region Event args

        /// <summary>
        /// Carries the manager of the system an event concerns. Three of the argument classes below
        /// derive from it.
        /// </summary>
        public class AccessControlSystemEventArgs : EventArgs
        {
            public AccessControlSystemEventArgs(AccessControlSystemManager accessControlSystem)
            {
                AccessControlSystem = accessControlSystem;
            }

            public AccessControlSystemManager AccessControlSystem { get; private set; }
        }

        public class ConfigurationUpdateStatusChangedEventArgs : EventArgs
        {
            public ConfigurationUpdateStatusChangedEventArgs(AccessControlMessage.FetchConfigurationStatusChangedData fetchConfigurationStatusChangedData)
            {
                FetchConfigurationStatusChangedData = fetchConfigurationStatusChangedData;
            }

            public AccessControlMessage.FetchConfigurationStatusChangedData FetchConfigurationStatusChangedData { get; private set; }
        }

        public class EventOccurredEventArgs : AccessControlSystemEventArgs
        {
            public EventOccurredEventArgs(AccessControlSystemManager accessControlSystem, AccessControlEvent accessControlEvent)
                : base(accessControlSystem)
            {
                AccessControlEvent = accessControlEvent;
            }

            public AccessControlEvent AccessControlEvent { get; private set; }
        }

        public class StatesChangedEventArgs : EventArgs
        {
            public StatesChangedEventArgs(IEnumerable<AccessControlState> changedStates)
            {
                // The states as stored after the SeqNo comparison, so they can be cached entries
                // rather than the incoming ones.
                ChangedStates = changedStates;
            }

            public IEnumerable<AccessControlState> ChangedStates { get; private set; }
        }

        public class StatesInvalidatedEventArgs : AccessControlSystemEventArgs
        {
            public StatesInvalidatedEventArgs(AccessControlSystemManager accessControlSystem, IEnumerable<AccessControlOperationableInstance> invalidatedOperationableInstances)
                : base(accessControlSystem)
            {
                InvalidatedOperationableInstances = invalidatedOperationableInstances;
            }

            public IEnumerable<AccessControlOperationableInstance> InvalidatedOperationableInstances { get; private set; }
        }

        public class CredentialHoldersChangedEventArgs : EventArgs
        {
            public CredentialHoldersChangedEventArgs(Dictionary<string, AccessControlCredentialHolder> changedCredentialHolders)
            {
                ChangedCredentialHolders = changedCredentialHolders;
            }

            /// <summary>
            /// Keyed by holder id. Each value is the holder that won the SeqNo comparison.
            /// </summary>
            public Dictionary<string, AccessControlCredentialHolder> ChangedCredentialHolders { get; private set; }
        }

        public class CredentialHoldersInvalidatedEventArgs : AccessControlSystemEventArgs
        {
            public CredentialHoldersInvalidatedEventArgs(AccessControlSystemManager accessControlSystem, IEnumerable<string> invalidatedCredentialHolderIds)
                : base(accessControlSystem)
            {
                InvalidatedCredentialHolderIds = invalidatedCredentialHolderIds;
            }

            /// <summary>
            /// Empty when every credential holder of the system is invalidated.
            /// </summary>
            public IEnumerable<string> InvalidatedCredentialHolderIds { get; private set; }
        }

        #endregion
    }
}
