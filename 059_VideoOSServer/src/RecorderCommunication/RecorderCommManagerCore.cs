/*
 * Sits between the transports, the attached-service registry and Server. The Web API and remoting
 * providers raise connection changes and hand in registrations, which become IRecorderEntry
 * objects in the registry. SetState is the only place where an entry's status, connection and
 * attach values change, and it raises CommunicationStateChanged only on a real change. Outgoing
 * calls are routed by service id or recorder id to each entry's Sender, and incoming ones to its
 * Reciever. One recorder id can have several entries, such as a recording server and a standby, so
 * queries differ in whether they take a recorder id or a service id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Rules.Interfaces;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Utilities.Telemetry;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// The server's side of the communication with the recorder services. The transports (the Web
    /// API and .NET remoting providers) hand registrations to it; it keeps the attached services in
    /// <see cref="AttachedRecorders"/>, tracks their connection and attach states, raises
    /// <see cref="CommunicationStateChanged"/>, and passes messages between the server and the
    /// entry of each service.
    /// </summary>
    internal sealed class RecorderCommManager : IRecorderCommManager
    {
        /// <summary>
        /// Keyed by service id and shared by every method. GetServices groups its entries by
        /// recorder id.
        /// </summary>
        private readonly IAttachedRecorders _attachedRecorders = new AttachedRecorders();
        /// <summary>
        /// Filled by Initialize and emptied by Close.
        /// </summary>
        private readonly List<ICommunicationProvider> _communicationProviders = new List<ICommunicationProvider>();
        /// <summary>
        /// False until UpdateServerRecorderIPv6Comm sets it.
        /// </summary>
        private bool _useIpV6;

        public RecorderCommManager(Server server)
        {
            Server = server ?? throw new ArgumentNullException(nameof(server));
            // Logger is static, so constructing a manager replaces the logger used by all code
            // that reads RecorderCommManager.Logger. Before any construction it is NullLogger, so
            // logging calls never fail.
            Logger = Server.DebugLoggerFactory.CreateLogger("RecorderCommunication");
        }

        /// <summary>
        /// The log of the recorder communication; the entries and the communication objects write to it.
        /// </summary>
        internal static ILogger Logger { get; private set; } = NullLogger.Instance;

        /// <summary>
        /// How many recorders may attach or fetch their complete configuration at the same time.
        /// </summary>
        internal static int MaxSimultaniousRecorderConfigRequests => ServerConfig.Instance.RecorderCommunicationConfiguration.MaxSimultaneousConfigRequests;

        public Server Server { get; private set; }

        public IAttachedRecorders AttachedRecorders => _attachedRecorders;

        public event EventHandler<RecorderCommunicationStateEventArgs> CommunicationStateChanged;

        #region Start and stop

        public void Initialize(ServerConfig config)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }
            // The Web API provider starts first. The remoting provider gets this manager so that
            // it can hand registrations to it.
            var providers = new ICommunicationProvider[]
            {
                new WebApiCommunicationProvider(),
                new RemotingCommunicationProvider(new LegacyILogAdapter(Logger), this)
            };
            foreach (ICommunicationProvider provider in providers)
            {
                // The handler is attached before Initialize, so a connection change raised while
                // the provider starts is not lost.
                provider.ConnectionChanged += CommunicationProvider_ConnectionChanged;
                _communicationProviders.Add(provider);
                provider.Initialize(config);
            }
        }

        public void Close(ServerConfig config)
        {
            foreach (ICommunicationProvider provider in _communicationProviders)
            {
                // The handler is detached before Close, so connection events raised while closing
                // do not change entries that are about to be removed.
                provider.ConnectionChanged -= CommunicationProvider_ConnectionChanged;
                provider.Close();
            }
            _communicationProviders.Clear();
            // Entries are removed without going through SetState, so closing raises no
            // CommunicationStateChanged.
            foreach (IRecorderEntry entry in _attachedRecorders)
            {
                _attachedRecorders.UnRegister(entry);
            }
        }

        internal bool IsIPv6Supported()
        {
            return _useIpV6;
        }

        internal void UpdateServerRecorderIPv6Comm(bool useIpV6)
        {
            _useIpV6 = useIpV6;
        }

        private void CommunicationProvider_ConnectionChanged(object sender, ConnectionChangedEventArgs e)
        {
            IRecorderEntry entry = null;
            // The lookup uses the service id when it is given, and the URI otherwise. A change for
            // a service the registry doesn't know is ignored.
            if (e.ServiceId != Guid.Empty)
            {
                _attachedRecorders.TryGetRecorderEntry(e.ServiceId, out entry);
            }
            else if (e.Uri != null)
            {
                entry = _attachedRecorders.GetRecorderEntryFromUri(e.Uri);
            }
            if (entry == null)
            {
                return;
            }
            Logger.LogInformation("Connection to recorder service {ServiceId} {ConnectionState} {Message}", entry.ServiceId, e.ConnectionState, e.ExceptionMessage);
            // Only Established maps to Connected; every other connection state counts as
            // ConnectionBroken. Status and attach status are kept as they are.
            SetState(entry, entry.Status, e.ConnectionState == ConnectionState.Established ? RecorderConnectionStatus.Connected : RecorderConnectionStatus.ConnectionBroken, entry.AttachStatus);
        }

        #endregion

        #region Registration

        public bool RegisterRecorder(IRecorderData recorderData, IRecorderEntryFactory factory, string displayName, string hostName, string webServiceUri, ushort failoverPort)
        {
            // The entry is registered before Server.HandleRecorder runs, so it can already be
            // found during that call.
            IRecorderEntry entry = CreateAndRegister(recorderData, factory);
            Logger.LogInformation("Recorder service {ServiceId} of recorder {RecorderId} ({DisplayName} on {HostName}, {WebServiceUri}) registers", recorderData.ServiceId, recorderData.RecorderId, displayName, hostName, webServiceUri);
            try
            {
                Server.HandleRecorder(recorderData.RecorderId, Server.CreateServerServiceCallContextUserInfo());
            }
            catch (Exception)
            {
                // A failed HandleRecorder removes the entry again and rethrows, so no entry stays
                // registered without being handled.
                _attachedRecorders.UnRegister(entry);
                throw;
            }
            // Only after a successful HandleRecorder does the entry become Connected and Attached,
            // which raises CommunicationStateChanged.
            SetState(entry, entry.Status, RecorderConnectionStatus.Connected, RecorderAttachStatus.Attached);
            return entry.IsConfigurationCompatible;
        }

        public void RegisterRecorderLegacy(IRecorderData recorderData, IRecorderEntryFactory factory)
        {
            // Only adds the entry. Its states stay as the factory set them until
            // AttachRecorderLegacy runs.
            CreateAndRegister(recorderData, factory);
        }

        public bool AttachRecorderLegacy(Guid serviceId)
        {
            if (!_attachedRecorders.TryGetRecorderEntry(serviceId, out IRecorderEntry entry))
            {
                // An unknown service id returns false with no state change.
                return false;
            }
            // AttachedPending is set first, so handlers see the attach in progress while
            // HandleRecorderConnectedLegacy runs. If that call throws, the entry stays
            // AttachedPending.
            SetState(entry, entry.Status, entry.ConnectionStatus, RecorderAttachStatus.AttachedPending);
            Server.HandleRecorderConnectedLegacy(entry.RecorderId, Server.CreateServerServiceCallContextUserInfo());
            SetState(entry, entry.Status, RecorderConnectionStatus.Connected, RecorderAttachStatus.Attached);
            return true;
        }

        public void UnregisterRecorder(Guid serviceId)
        {
            if (_attachedRecorders.TryGetRecorderEntry(serviceId, out IRecorderEntry entry))
            {
                // The state is set before removal, so CommunicationStateChanged reports
                // NotConnected and NotAttached while the entry is still registered. An unknown id
                // does nothing.
                SetState(entry, entry.Status, RecorderConnectionStatus.NotConnected, RecorderAttachStatus.NotAttached);
                _attachedRecorders.UnRegister(entry);
            }
        }

        public void SetRecorderInformation(Guid serviceId, string displayName, string hostName, Uri webServerUri, string scanRanges, string timeZone, string devicePackInfo, ushort failoverServerPort, int databasePort, Guid failoverId)
        {
            SetRecorderInformation(serviceId, displayName, hostName, webServerUri, scanRanges, timeZone, devicePackInfo, failoverServerPort, databasePort, failoverId, null);
        }

        public void SetRecorderInformation(Guid serviceId, string displayName, string hostName, Uri webServerUri, string scanRanges, string timeZone, string devicePackInfo, ushort failoverServerPort, int databasePort, Guid failoverId, string version)
        {
            IRecorderEntry entry = _attachedRecorders.GetRecorderEntry(serviceId);
            // A null or unparsable version leaves recorderVersion null, which becomes 0.0.
            // Example: "12.3" gives 12.3, and "abc" gives 0.0.
            Version.TryParse(version ?? string.Empty, out Version recorderVersion);
            // The recorder id and service type come from the registered entry. The Multicast
            // license is checked on every call.
            RecordingServer.CreateOrUpdateRecorder(entry.RecorderId, serviceId, entry.ServiceType, displayName, hostName, webServerUri, scanRanges, timeZone, devicePackInfo,
                failoverServerPort, databasePort, failoverId, recorderVersion ?? new Version(0, 0), Server.LicenseManager.IsFeatureLicensed("Multicast"));
        }

        public void SetRecorderStatus(Guid serviceId, RecorderStatuses status)
        {
            IRecorderEntry entry = _attachedRecorders.GetRecorderEntry(serviceId);
            // Changes only the status and keeps the connection and attach states.
            SetState(entry, status, entry.ConnectionStatus, entry.AttachStatus);
        }

        public bool RequestAttachRecorderWork() => Server.RequestAttachRecorderWork();

        public void ReleaseAttachRecorderWork() => Server.ReleaseAttachRecorderWork();

        public bool RequestGetCompleteConfigurationWork() => Server.RequestGetCompleteConfigurationWork();

        public void ReleaseGetCompleteConfigurationWork() => Server.ReleaseGetCompleteConfigurationWork();

        private IRecorderEntry CreateAndRegister(IRecorderData recorderData, IRecorderEntryFactory factory)
        {
            if (recorderData == null)
            {
                // recorderData is checked before the factory is called, so a null one never
                // reaches the factory or the registry.
                throw new ArgumentNullException(nameof(recorderData));
            }
            IRecorderEntry entry = factory.CreateRecorder(recorderData);
            _attachedRecorders.Register(entry);
            return entry;
        }

        private void SetState(IRecorderEntry entry, RecorderStatuses status, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus)
        {
            // Previous values are read before the assignments so the event can report both old and
            // new values.
            RecorderStatuses previousStatus = entry.Status;
            RecorderConnectionStatus previousConnectionStatus = entry.ConnectionStatus;
            RecorderAttachStatus previousAttachStatus = entry.AttachStatus;
            entry.Status = status;
            entry.ConnectionStatus = connectionStatus;
            entry.AttachStatus = attachStatus;
            // The event fires only if at least one value changed. Example: Connected and Attached
            // set again to Connected and Attached raises nothing. It runs after the assignments,
            // so handlers reading the entry already see the new state.
            if (previousStatus != status || previousConnectionStatus != connectionStatus || previousAttachStatus != attachStatus)
            {
                CommunicationStateChanged?.Invoke(this, new RecorderCommunicationStateEventArgs(entry.RecorderId, entry.ServiceId, status, connectionStatus, attachStatus,
                    previousStatus, previousConnectionStatus, previousAttachStatus));
            }
        }

        #endregion

        #region Queries

        public Guid GetRecorderId(Guid serviceId) => _attachedRecorders.GetRecorderEntry(serviceId).RecorderId;

        /// <summary>
        /// The service that serves the recorder now: a connected one first (the recording server
        /// itself, else its failover server), else any attached one; the recorder's own id when
        /// none is attached, which is the service id of its recording server.
        /// </summary>
        public Guid QueryRecorderServiceId(Guid recorderId)
        {
            // OrderBy is stable. Recording-server entries sort first (key 0), and the others keep
            // registry order.
            IRecorderEntry[] services = _attachedRecorders.GetServices(recorderId)
                .OrderBy(s => s.ServiceType == RecordingServerServiceType.RecordingServer ? 0 : 1).ToArray();
            // Example: with the recording server disconnected and a standby connected, the standby
            // is chosen. With both connected, the recording server is chosen. With neither
            // connected but both registered, the recording server is chosen.
            IRecorderEntry service = services.FirstOrDefault(IsAttachedAndConnected) ?? services.FirstOrDefault();
            return service?.ServiceId ?? recorderId;
        }

        public Guid[] QueryRecorderServiceIds(Guid recorderId) => _attachedRecorders.GetServices(recorderId).Select(s => s.ServiceId).ToArray();

        public Guid[] QueryRecorderServiceIds() => _attachedRecorders.Select(s => s.ServiceId).ToArray();

        /// <summary>
        /// Distinct removes duplicates when a recorder has several connected services.
        /// </summary>
        public Guid[] QueryConnectedRecorderIds() => _attachedRecorders.Where(IsAttachedAndConnected).Select(s => s.RecorderId).Distinct().ToArray();

        public Guid[] GetConnectedRecordingServerServiceIds() => _attachedRecorders
            .Where(s => IsAttachedAndConnected(s) && s.ServiceType == RecordingServerServiceType.RecordingServer).Select(s => s.ServiceId).ToArray();

        public RecorderCompatibilityInfo GetRecorderCompatibilityStatus(Guid serviceId) => _attachedRecorders.GetRecorderCompatibilityStatus(serviceId);

        /// <summary>
        /// Whether the recording server that a failover service stands in for is in the configuration.
        /// </summary>
        public bool RecorderServerServiceExists(Guid recorderId) => RecordingServer.QueryActiveRecordingServer(recorderId) != null;

        /// <summary>
        /// False for an unknown service as well as for a non-standby one.
        /// </summary>
        public bool IsRecorderHotStandByFailoverType(Guid serviceId) =>
            _attachedRecorders.TryGetRecorderEntry(serviceId, out IRecorderEntry entry) && entry.ServiceType == RecordingServerServiceType.Standby;

        /// <summary>
        /// True for any registered service, whatever its states.
        /// </summary>
        public bool IsRecorderServiceAvailable(Guid serviceId) => _attachedRecorders.TryGetRecorderEntry(serviceId, out _);

        public bool IsRecorderAvailable(Guid recorderId) => _attachedRecorders.GetServices(recorderId).Any(IsAttachedAndConnected);

        /// <summary>
        /// new Guid throws on a string that is not a Guid. A service counts when it reports
        /// IsOnline even if it is not attached and connected.
        /// </summary>
        public bool IsRecorderOnline(string recorderId) => _attachedRecorders.GetServices(new Guid(recorderId)).Any(s => s.IsOnline || IsAttachedAndConnected(s));

        public bool IsRecorderAttachedAndConnected(Guid serviceId) =>
            _attachedRecorders.TryGetRecorderEntry(serviceId, out IRecorderEntry entry) && IsAttachedAndConnected(entry);

        public bool IsRecorderAttachedAndConnectedNotInFailover(Guid serviceId) =>
            _attachedRecorders.TryGetRecorderEntry(serviceId, out IRecorderEntry entry) && IsAttachedAndConnected(entry) && (entry.Status & RecorderStatuses.Failover) == 0;

        public bool IsRecorderNotDisconnected(Guid serviceId) =>
            _attachedRecorders.TryGetRecorderEntry(serviceId, out IRecorderEntry entry) && entry.ConnectionStatus == RecorderConnectionStatus.Connected;

        public bool IsRecorderIncompatible(Guid serviceId) =>
            _attachedRecorders.TryGetRecorderEntry(serviceId, out IRecorderEntry entry) && !entry.IsConfigurationCompatible;

        public bool IsConfigurationCompatible(Guid serviceId) => _attachedRecorders.GetRecorderEntry(serviceId).IsConfigurationCompatible;

        private static bool IsAttachedAndConnected(IRecorderEntry entry) =>
            entry.AttachStatus == RecorderAttachStatus.Attached && entry.ConnectionStatus == RecorderConnectionStatus.Connected;

        #endregion

        #region To the recorders

        public void TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo, bool isUsedInRule)
        {
            // When isUsedInRule is true, every attached and connected service gets the event.
            // Otherwise only those whose SubscriptionOnGlobalEvents was set through
            // UpdateEventSubscriptionState get it.
            foreach (IRecorderEntry entry in _attachedRecorders.Where(e => IsAttachedAndConnected(e) && (isUsedInRule || e.SubscriptionOnGlobalEvents)))
            {
                entry.Sender.TriggerCustomEventAsync(triggerEvent, callContextInfo);
            }
        }

        public void TriggerCustomEventAsync(Guid serviceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo, bool isUsedInRule)
        {
            // A missing, unconnected or unsubscribed service is skipped without an error.
            if (_attachedRecorders.TryGetRecorderEntry(serviceId, out IRecorderEntry entry) && IsAttachedAndConnected(entry) && (isUsedInRule || entry.SubscriptionOnGlobalEvents))
            {
                entry.Sender.TriggerCustomEventAsync(triggerEvent, callContextInfo);
            }
        }

        public void TriggerEventAsGlobalAsync(Guid recorderId, Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo, bool isUserDefinedEvent)
        {
            foreach (IRecorderEntry entry in _attachedRecorders.GetServices(recorderId).Where(e => IsAttachedAndConnected(e) && (isUserDefinedEvent || e.SubscriptionOnGlobalEvents)))
            {
                entry.Sender.TriggerEventAsGlobalAsync(recorderSourceId, triggerEvent, callContextInfo);
            }
        }

        /// <summary>
        /// The rule actions go to the attached and connected services of the recorder; a recorder
        /// without one is not found.
        /// </summary>
        public void ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // The list is made first so an empty result can be detected. Every connected service
            // of the recorder, standby ones included, gets the same requests.
            IRecorderEntry[] entries = _attachedRecorders.GetServices(recorderId).Where(IsAttachedAndConnected).ToArray();
            if (entries.Length == 0)
            {
                throw new RecorderNotFoundException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "No connected recorder service of the recorder {0}.", recorderId));
            }
            foreach (IRecorderEntry entry in entries)
            {
                entry.Sender.ExecuteRuleActionsAsync(recorderId, ruleActionRequests, senderTimeUtc, callContextInfo);
            }
        }

        public void HardwareCancelScanAsync(Guid serviceId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            IRecorderEntry entry = _attachedRecorders.GetRecorderEntry(serviceId);
            // The entry's recorder id is sent, not the service id.
            entry.Sender.HardwareCancelScanAsync(entry.RecorderId, scanSessionId, callContextInfo);
        }

        public void UpdateSystemConfigurationAsync(Guid serviceId, SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // These configuration pushes go to exactly one service, looked up by service id.
            _attachedRecorders.GetRecorderEntry(serviceId).Sender.UpdateSystemConfigurationAsync(systemConfiguration, callContextInfo);
        }

        public void ReplaceHardwareUpdateSystemConfigurationAsync(Guid serviceId, SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            _attachedRecorders.GetRecorderEntry(serviceId).Sender.ReplaceHardwareUpdateSystemConfigurationAsync(systemConfiguration, callContextInfo);
        }

        public void UpdateSecurityConfigurationAsync(Guid serviceId, SecurityConfigurationDto securityConfiguration, ICallContextInfo callContextInfo)
        {
            _attachedRecorders.GetRecorderEntry(serviceId).Sender.UpdateSecurityConfigurationAsync(securityConfiguration, callContextInfo);
        }

        public void ProcessPendingTasks(Guid serviceId)
        {
            _attachedRecorders.GetRecorderEntry(serviceId).Sender.ProcessPendingTasks();
        }

        /// <summary>
        /// Has every connected service of the recorder process its pending tasks, in the background;
        /// a failure is logged.
        /// </summary>
        public Task TryProcessPendingTasksAsync(Guid recorderId)
        {
            // The services are picked on the calling thread before Task.Run. A service that
            // connects later is not included in this run.
            IRecorderEntry[] services = _attachedRecorders.GetServices(recorderId).Where(IsAttachedAndConnected).ToArray();
            return Task.Run(() =>
            {
                foreach (IRecorderEntry entry in services)
                {
                    try
                    {
                        entry.Sender.ProcessPendingTasks();
                    }
                    catch (Exception e) when (!(e is OutOfMemoryException))
                    {
                        Logger.LogError("Processing the pending tasks of recorder service {ServiceId} failed: {Exception}", entry.ServiceId, e);
                    }
                }
            });
        }

        #endregion

        #region From the recorders

        /// <summary>
        /// Every incoming call below is routed through this lookup to the entry's receiver,
        /// Reciever.
        /// </summary>
        private IRecorderReceive Receiver(Guid serviceId) => _attachedRecorders.GetRecorderEntry(serviceId).Reciever;

        /// <summary>
        /// Each received command gets a new server service call context.
        /// </summary>
        public void ProcessReceivedCommand(Guid serviceId, CommandBase command) => Receiver(serviceId).ProcessReceivedCommand(command, Server.CreateServerServiceCallContextUserInfo());

        /// <summary>
        /// The response goes to the entry that received it and to the message manager, which hands
        /// it to the command that waits for it.
        /// </summary>
        public void ProcessReceivedResponse(Guid serviceId, ResponseBase response)
        {
            // The entry sees the response before the message manager does. If Server has no
            // message manager, that step is skipped.
            Receiver(serviceId).ProcessReceivedResponse(response);
            Server.MessageManager?.ProcessResponse(response);
        }

        public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId) => Receiver(serviceId).GetCurrentConfigurationVersions();

        public CompleteConfigurationDto GetCompleteConfigurationDto(Guid serviceId, bool configDto, bool securityDto, bool tokensDto) => Receiver(serviceId).GetCompleteConfigurationDto(configDto, securityDto, tokensDto);

        public SecurityTokenWithServerTimeDto2 GetSecurityToken(Guid serviceId, string token) => Receiver(serviceId).GetSecurityToken(token);

        public ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid serviceId, Guid targetRecorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration, bool forceUpdate) =>
            Receiver(serviceId).SetRecorderSpecificConfiguration(targetRecorderId, recorderSpecificConfiguration, forceUpdate);

        public void Log(Guid serviceId, LogEntry[] logEntries) => Receiver(serviceId).Log(logEntries);

        /// <summary>
        /// Sets the flag that TriggerCustomEventAsync and TriggerEventAsGlobalAsync read for events
        /// not used in a rule.
        /// </summary>
        public void UpdateEventSubscriptionState(Guid serviceId, bool state) => _attachedRecorders.GetRecorderEntry(serviceId).SubscriptionOnGlobalEvents = state;

        public ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber) => Receiver(serviceId).GetRecorderTasks(previousSequenceNumber);

        public ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId) => Receiver(serviceId).GetRecorderTasksWithPendingStop();

        public void RemoveRecorderTask(Guid serviceId, long taskId) => Receiver(serviceId).RemoveRecorderTask(taskId);

        public void UpdateRecorderTaskProgress(Guid serviceId, long taskId, int percentComplete, string details, int status, DateTime endTime) =>
            Receiver(serviceId).UpdateRecorderTaskProgress(taskId, percentComplete, details, status, endTime, Server.CreateServerServiceCallContextUserInfo());

        public void StopRecorderTask(Guid serviceId, long taskId) => Receiver(serviceId).StopRecorderTask(taskId, Server.CreateServerServiceCallContextUserInfo());

        public void PromoteNewEncryptionPassword(Guid serviceId, Guid recordingStorageId) => Receiver(serviceId).PromoteNewEncryptionPassword(recordingStorageId);

        public void UpdateRecorderStatusData(Guid serviceId, string infoType, string data) => Receiver(serviceId).UpdateStatusData(infoType, data);

        public Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid serviceId, Guid targetRecorderId, Guid[] trackIds) =>
            Receiver(serviceId).FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(targetRecorderId, trackIds);

        /// <summary>
        /// The sending service's id is passed along with its driver numbers.
        /// </summary>
        public IDictionary<Guid, int> UpdateDrivers(Guid serviceId, IDictionary<Guid, int> drivers) => Receiver(serviceId).UpdateDriverNumbers(serviceId, drivers);

        #endregion
    }
}
