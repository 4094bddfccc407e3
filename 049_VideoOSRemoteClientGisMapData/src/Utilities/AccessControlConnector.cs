/*
 * Links the map to the access control systems that event servers report. Initialize checks read
 * permission, gathers event servers, asks them for their systems, loads each system's
 * configuration into an AccessControlSystemManager and registers a state-change handler on each
 * server. The server-to-systems map built there is later used to send position, command and state
 * requests to the server that reported a system. State-change indications from servers are passed
 * to the shared AccessControlStateChangeManager, which calls the receivers subscribed to each
 * unit. A system can be routed only after Initialize has filled both the managers and that map,
 * and UnregisterMessageObject removes the filters Initialize registered.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.EventServer.Shared.Aggregation;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Data.State;
using VideoOS.Platform.AccessControl.Internal.Providers.Strategies;
using static VideoOS.Platform.AccessControl.Message;
using VideoOS.Platform.Messaging;
using Message = VideoOS.Platform.Messaging.Message;
using VideoOS.RemoteClient.GisMapData.resources;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    public class AccessControlConnector : IAccessControlConnector
    {
        /// <summary>
        /// The system GUID in "D" format is appended to this prefix, so every notice for the same
        /// system carries the same message id.
        /// </summary>
        private const string AccessControlUnitsNotShownMessageIdPrefix = "GisMap.AccessControlUnitsNotShown.";

        /// <summary>
        /// Filled by Initialize and keyed by event server; a server gets an entry only when it
        /// reports at least one system.
        /// </summary>
        private Dictionary<ServerId, List<AccessControlSystem>> _serverConfiguredAccessControlSystems;
        private readonly AccessControlAggregator _aggregator;
        private readonly IGuidProviderStrategy _fipsGuidProviderStrategy;
        private readonly IAccessControlStateChangeManager _accessControlStateChangeManager;

        /// <summary>
        /// Set before the permission check, so a failed check or a lack of event servers still
        /// counts as initialized and Initialize does not try again.
        /// </summary>
        private bool _initialized;
        private readonly ILogger _log;

        private static Guid AccessControlAdminPluginId = new Guid("BB529DE8-608E-4EBB-B796-889504E54670");

        public List<AccessControlSystemManager> AccessControlSystemManagers { get; private set; }
        public IAccessControlStateChangeManager AccessControlStateChangeManager => _accessControlStateChangeManager;

        /// <summary>
        /// Event servers found by Initialize; they are the targets of the aggregated request for
        /// systems.
        /// </summary>
        private readonly List<ServerId> _eventServers = new List<ServerId>();
        /// <summary>
        /// Each server is stored with the object returned by RegisterCommunicationFilter, so
        /// UnregisterMessageObject can remove the filter from that same server's communication.
        /// </summary>
        private List<(ServerId serverId, object regObject)> _acStateCommObjects = new List<(ServerId serverId, object regObject)>();


        /// <summary>
        /// Starts uninitialized with an empty managers list and an aggregator built on a new client
        /// manager; Initialize fills the rest.
        /// </summary>
        public AccessControlConnector(ILogger logger)
        {
            _log = logger;
            _initialized = false;
            _fipsGuidProviderStrategy = new Sha1ProviderStrategy();
            _accessControlStateChangeManager = new AccessControlStateChangeManager();

            AccessControlSystemManagers = new List<AccessControlSystemManager>();

            var clientManager = new AccessControlClientManager();
            _aggregator = new AccessControlAggregator(clientManager);
        }

        /// <summary>
        /// Takes prebuilt managers and marks itself initialized, so Initialize returns at once; it
        /// creates no aggregator and no server map.
        /// </summary>
        public AccessControlConnector(ILogger logger, List<AccessControlSystemManager> managers)
        {
            _log = logger;
            _fipsGuidProviderStrategy = new Sha1ProviderStrategy();
            _accessControlStateChangeManager = new AccessControlStateChangeManager();

            AccessControlSystemManagers = managers;
            _initialized = true;
        }

        public async Task Initialize()
        {
            if (_initialized)
            {
                return; // already initialized
            }

            // Set before the first await, so a second call made while the first is still running
            // also returns early.
            _initialized = true; // should only be called one time
            try
            {
                // Any exception from the check ends initialization with only a debug log, leaving
                // the managers empty and no filters registered.
                Platform.Util.SecurityAccess.CheckPermission(AccessControlAdminPluginId, "GENERIC_READ", EnvironmentManager.Instance.CurrentSite.ServerId);
            }
            catch (Exception)
            {
                _log.LogDebug("The user does not have Access Control Read rights.");
                return;
            }

            var serverReceiver = new ServerReceiver();
            var eventServerItems = serverReceiver.ServersWithEventServer(new Version(25, 2, 0, 0));
            foreach (var serverItem in eventServerItems)
            {
                _eventServers.Add(serverItem.FQID.ServerId);
            }

            // With no event servers the method returns before the server map is created.
            if (_eventServers.Count == 0)
            {
                return;
            }

            _serverConfiguredAccessControlSystems = new Dictionary<ServerId, List<AccessControlSystem>>();
            // One aggregated request goes to every event server; only the entries in ProperResults
            // are read below, so servers without a proper result add no systems.
            AggregationResult<ServerId, GetAccessControlSystemsResp> getAccessControlSystemsResp = await _aggregator.AggregateGetAccessControlSystemsAsync(_eventServers,
                             new GetAccessControlSystemsParams
                             {
                                 AccessControlPluginId = Guid.Empty, // System.Guid.Empty => Get all access control systems
                                 IncludeDisabledSystems = false
                             }
                         );

            foreach (KeyValuePair<ServerId, GetAccessControlSystemsResp> serverResponse in getAccessControlSystemsResp.ProperResults)
            {
                var serverId = serverResponse.Key;
                var response = serverResponse.Value;

                foreach (var accessControlSystem in response.AccessControlSystems)
                {
                    // Groups systems by server, creating the list when a server's first system is
                    // seen.
                    if (!_serverConfiguredAccessControlSystems.TryGetValue(serverId, out var accessControlSystemsPerServer))
                    {
                        accessControlSystemsPerServer = new List<AccessControlSystem>();
                        _serverConfiguredAccessControlSystems.Add(serverId, accessControlSystemsPerServer);
                    }
                    accessControlSystemsPerServer.Add(accessControlSystem);
                }
            }

            // No systems on any server means no managers are built and no state-change filters are
            // registered.
            if (_serverConfiguredAccessControlSystems.Count == 0)
            {
                return;
            }

            foreach (var serverIdAndAccessControlSystems in _serverConfiguredAccessControlSystems)
            {
                var serverId = serverIdAndAccessControlSystems.Key;
                foreach (var currentAccessControlSystem in serverIdAndAccessControlSystems.Value)
                {
                    // Configurations are fetched one system at a time, each awaited in turn and
                    // sent only to the server that reported that system.
                    AggregationResult<ServerId, GetAccessControlSystemConfigurationResp> getAccessControlSystemConfigurationRespAggregation = await _aggregator.AggregateGetAccessControlSystemConfigurationAsync(
                        new[] { serverId },
                        new GetAccessControlSystemConfigurationParams
                        {
                            AccessControlSystemId = currentAccessControlSystem.Id,
                        });

                    // A result leads to a manager attempt and an exception to a warning; when the
                    // aggregation has neither for this server, the system is skipped without a
                    // log.
                    if (getAccessControlSystemConfigurationRespAggregation.HasResult(serverId))
                    {
                        var response = getAccessControlSystemConfigurationRespAggregation.GetResult(serverId);
                        TryAddAccessControlSystemManager(currentAccessControlSystem, response);
                    }
                    else if (getAccessControlSystemConfigurationRespAggregation.HasException(serverId))
                    {
                        _log.LogWarning("Failed to get the configuration of access control system {AccessControlSystemName} ({AccessControlSystemId}). Its access control units are not shown. Exception: {Exception}.",
                            currentAccessControlSystem.Name, currentAccessControlSystem.Id, getAccessControlSystemConfigurationRespAggregation.GetException(serverId));
                    }
                }

                // Communication is started and the StatesChangedIndication filter registered for
                // each server in the map, even when none of its configurations loaded.
                MessageCommunicationManager.Start(serverId);

                var comm = MessageCommunicationManager.Get(serverId);
                var regObj = comm.RegisterCommunicationFilter(
                    AccessControlStatesChangedIndicationHandler,
                    new CommunicationIdFilter(VideoOS.Platform.AccessControl.Internal.Message.AccessControl.StatesChangedIndication));
                _acStateCommObjects.Add((serverId, regObj));
            }
        }

        /// <summary>
        /// Try to add an access control system manager to the managers list based on the information
        /// in <see cref="AccessControlSystem"/> and <see cref="GetAccessControlSystemConfigurationResp"/>
        /// </summary>
        /// <param name="accessControlSystem">Report from <see cref="VideoOS.Platform.AccessControl.Internal.AccessControlServiceClient.GetAccessControlSystemsAsync(System.Guid, bool)"/></param>
        /// <param name="response">Report from <see cref="VideoOS.EventServer.Shared.Aggregation.AggregationResult{TKey, TValue}"/></param>
        internal void TryAddAccessControlSystemManager(AccessControlSystem accessControlSystem, GetAccessControlSystemConfigurationResp response)
        {
            // A system the server no longer knows is skipped with a warning and never reaches the
            // managers list.
            if (response.AccessControlSystem == null)
            {
                _log.LogWarning("The event server does not know access control system {AccessControlSystemName} ({AccessControlSystemId}) anymore. Its access control units are not shown.",
                    accessControlSystem.Name, accessControlSystem.Id);
                return;
            }

            // An empty configuration skips the system, logs whether operator login is enabled and
            // may post a notice to the operator.
            if (string.IsNullOrEmpty(response.SerializedConfiguration))
            {
                _log.LogInformation("No access control configuration available for system {AccessControlSystemName} ({AccessControlSystemId}). Its access control units are not shown. Operator login enabled: {PersonalizedLoginEnabled}.",
                    accessControlSystem.Name, accessControlSystem.Id, accessControlSystem.PersonalizedLoginEnabled);
                NotifyAccessControlUnitsNotShown(accessControlSystem);
                return;
            }

            // Parsing happens in the manager's constructor; if it throws, only this system is left
            // out and the others still load.
            try
            {
                AccessControlSystemManagers.Add(new AccessControlSystemManager(response.AccessControlSystem.Id, response.SerializedConfiguration, _fipsGuidProviderStrategy));
            }
            catch (Exception e)
            {
                _log.LogError("Failed to read the configuration of access control system {AccessControlSystemName} ({AccessControlSystemId}). Its access control units are not shown. Exception: {Exception}.",
                    accessControlSystem.Name, accessControlSystem.Id, e);
            }
        }

        /// <summary>
        /// Posts a warning to the operator only when personalized login is both supported and
        /// enabled for the system; otherwise the method returns silently.
        /// </summary>
        private void NotifyAccessControlUnitsNotShown(AccessControlSystem accessControlSystem)
        {
            if (!accessControlSystem.PersonalizedLoginSupported ||
                !accessControlSystem.PersonalizedLoginEnabled)
            {
                // The operator has always permission due to not supported or not enabled
                return;
            }

            try
            {
                var smartClientViewMessage =
                    new Message(MessageId.SmartClient.SmartClientMessageCommand)
                    {
                        Data =
                            new SmartClientMessageData
                            {
                                MessageId = AccessControlUnitsNotShownMessageIdPrefix +
                                            accessControlSystem.Id.ToString("D", CultureInfo.InvariantCulture),
                                MessageType = SmartClientMessageDataType.Warning,
                                Priority = SmartClientMessageDataPriority.Medium,
                                Message = string.Format(CultureInfo.CurrentCulture,
                                    Strings.AccessControlUnitsNotShownNotLoggedIn,
                                    accessControlSystem.Name),
                                IsClosable = true,
                            }
                    };

                // Any failure while building or posting the message is logged, not thrown, so
                // loading of the remaining systems goes on.
                EnvironmentManager.Instance.PostMessage(smartClientViewMessage);
            }
            catch (Exception e)
            {
                _log.LogError("Failed to notify the operator that the access control units of system {AccessControlSystemName} ({AccessControlSystemId}) are not shown. Exception: {Exception}.",
                    accessControlSystem.Name, accessControlSystem.Id, e);
            }
        }

        #region AC_Contribution
        /// <summary>
        /// Sends the new latitude and longitude to the event server that reported acSystemId, found
        /// through GetAccessControlSystemEventServer.
        /// </summary>
        public void SetAccessUnitPosition(Guid acSystemId, Guid acUnitId, double latitude, double longitude)
        {
            ServerId eventServerId = GetAccessControlSystemEventServer(acSystemId);

            _aggregator.AggregateSetAccessControlUnitPositionAsync(
                new[] { eventServerId },
                new SetAccessControlUnitPositionParams
                {
                    AccessControlSystemId = acSystemId,
                    AccessControlUnitId = acUnitId,
                    Latitude = latitude,
                    Longitude = longitude
                }
            ).ConfigureAwait(false);
        }

        /// <summary>
        /// Flattens the units of all given managers, keeps only those whose Position has a defined
        /// point, and returns them as a list built at call time.
        /// </summary>
        public IEnumerable<AccessControlUnit> GetAccessUnitsWithPosition(System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Platform.AccessControl.Internal.AccessControlSystem.AccessControlSystemManager> acSystemManagers)
        {
            var operationableInstances = acSystemManagers
                .SelectMany(acSystemManager =>
                            acSystemManager.GetAccessControlElements().OfType<AccessControlUnit>()
                            .Where(acu => acu.Position.IsPointDefined)).ToList();
            return operationableInstances;
        }

        /// <summary>
        /// The command goes to the event server that reported the system, with the current UI
        /// culture name attached.
        /// </summary>
        public void ExecuteCommand(Guid acSystemId, Guid acUnitId, Guid commandTypeId)
        {
            ServerId eventServerId = GetAccessControlSystemEventServer(acSystemId);

            _aggregator.AggregateExecuteCommandAsync(
                new[] { eventServerId },
                new ExecuteCommandParams
                {
                    AccessControlSystemId = acSystemId,
                    AccessControlOperationableInstanceId = acUnitId,
                    AccessControlCommandTypeId = commandTypeId,
                    Culture = CultureInfo.CurrentUICulture.Name
                }
            ).ConfigureAwait(false);
        }

        /// <summary>
        /// Asks the system's event server for one unit's state and returns the first state whose
        /// system id and unit id both match.
        /// </summary>
        public async Task<AccessControlState> GetAccessUnitStateAsync(Guid acSystemId, Guid acUnitId)
        {
            ServerId eventServerId = GetAccessControlSystemEventServer(acSystemId);

            var getAccessControlStateResp = await _aggregator.AggregateGetStatesAsync(
                new[] { eventServerId },
                new GetStatesParams
                {
                    AccessControlSystemId = acSystemId,
                    AccessControlOperationableInstanceIds = new[] { acUnitId },
                }
            );

            foreach (var serverIdAndResponse in getAccessControlStateResp.ProperResults)
            {
                if (serverIdAndResponse.Value.AccessControlSystemId == acSystemId)
                {
                    foreach (var acState in serverIdAndResponse.Value.AccessControlStates)
                    {
                        if (acState.AccessControlOperationableInstanceId == acUnitId)
                        {
                            return acState;
                        }
                    }
                }
            }

            // Reached when no proper result holds a matching state, for example when the request
            // failed or the unit was not reported.
            return null;
        }

        /// <summary>
        /// Needs a loaded manager with this id first, then returns the first server whose system
        /// list contains it; an unknown or unloaded system gives null.
        /// </summary>
        private ServerId GetAccessControlSystemEventServer(Guid systemId)
        {
            var acSystemManager = AccessControlSystemManagers.FirstOrDefault(ac => ac.Id == systemId);
            if (acSystemManager != null)
            {
                foreach (var serverIdAndAccessControlSystems in _serverConfiguredAccessControlSystems)
                {
                    var controlSystems = serverIdAndAccessControlSystems.Value;
                    if (controlSystems.Any(accessControlSystem => accessControlSystem.Id == acSystemManager.Id))
                    {
                        return serverIdAndAccessControlSystems.Key;
                    }
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Handler registered on each event server's communication; it turns every changed state
        /// into an AccessControlStateChange, with null as the first argument and the new state as
        /// the second, and notifies receivers by unit id. Messages whose data is not
        /// StatesChangedData are ignored.
        /// </summary>
        private object AccessControlStatesChangedIndicationHandler(
               Message message,
               FQID destination,
               FQID sender)
        {
            if (message.Data is StatesChangedData indication)
            {
                foreach (var changeInfo in indication.StateChangedInfos)
                {
                    AccessControlState newState = changeInfo.NewAccessControlState;

                    var instanceId = newState.AccessControlOperationableInstanceId;
                    var stateChange = new AccessControlStateChange(null, newState);
                    AccessControlStateChangeManager.Notify(instanceId, stateChange);
                }
            }
            return null;
        }

        /// <summary>
        /// Removes every filter registered by Initialize, looking up each server's communication by
        /// the stored server id.
        /// </summary>
        public void UnregisterMessageObject()
        {
            foreach (var (serverId, regObject) in _acStateCommObjects)
            {
                var comm = MessageCommunicationManager.Get(serverId);
                comm.UnRegisterCommunicationFilter(regObject);
            }
        }
    }
}
