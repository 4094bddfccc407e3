/*
 * Declares the two contracts of the server's recorder communication. IRecorderComm holds the
 * messages the server sends outward: events, rule actions, scan cancel, configuration pushes and
 * pending-task runs. IRecorderCommManager adds lifecycle, registration, state and queries.
 * Initialize must run before registrations arrive, and Close stops the transports and empties the
 * registry. A recorder id can map to several service ids, such as a recording server and a
 * standby, so members take one or the other.
 */
using System;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// What the server sends to the attached recorder services: events, configuration changes and
    /// the order to process their pending tasks.
    /// </summary>
    internal interface IRecorderComm
    {
        /// <summary>
        /// In RecorderCommManager this overload goes to every attached and connected service. When
        /// isUsedInRule is false, only services subscribed to global events receive it.
        /// </summary>
        void TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo, bool isUsedInRule);
        /// <summary>
        /// Same as the overload above, but for one service. It does nothing when the service is
        /// missing, not attached, not connected or not subscribed.
        /// </summary>
        void TriggerCustomEventAsync(Guid serviceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo, bool isUsedInRule);
        /// <summary>
        /// Goes to the services of recorderId; recorderSourceId is passed on to each one.
        /// isUserDefinedEvent plays the role that isUsedInRule plays above.
        /// </summary>
        void TriggerEventAsGlobalAsync(Guid recorderId, Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo, bool isUserDefinedEvent);
        void ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo);
        void HardwareCancelScanAsync(Guid serviceId, Guid scanSessionId, ICallContextInfo callContextInfo);
        void UpdateSystemConfigurationAsync(Guid serviceId, SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo);
        void ReplaceHardwareUpdateSystemConfigurationAsync(Guid serviceId, SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo);
        void UpdateSecurityConfigurationAsync(Guid serviceId, SecurityConfigurationDto securityConfiguration, ICallContextInfo callContextInfo);
        /// <summary>
        /// Targets one service by service id. TryProcessPendingTasksAsync instead targets all
        /// connected services of a recorder id in the background.
        /// </summary>
        void ProcessPendingTasks(Guid serviceId);
        Task TryProcessPendingTasksAsync(Guid recorderId);
    }

    /// <summary>
    /// The server's side of the communication with the recorder services over every transport:
    /// registration, the registry of attached services and their states, and the messages both ways.
    /// </summary>
    internal interface IRecorderCommManager : IServerComm, IRecorderComm
    {
        /// <summary>
        /// Raised only when a service's status, connection status or attach status actually
        /// changes.
        /// </summary>
        event EventHandler<RecorderCommunicationStateEventArgs> CommunicationStateChanged;

        IAttachedRecorders AttachedRecorders { get; }
        Server Server { get; }

        void Initialize(ServerConfig config);
        void Close(ServerConfig config);

        /// <summary>
        /// Returns whether the service's configuration is compatible. The legacy path splits the
        /// same work into RegisterRecorderLegacy followed by AttachRecorderLegacy.
        /// </summary>
        bool RegisterRecorder(IRecorderData recorderData, IRecorderEntryFactory factory, string displayName, string hostName, string webServiceUri, ushort failoverPort);
        void RegisterRecorderLegacy(IRecorderData recorderData, IRecorderEntryFactory factory);
        bool AttachRecorderLegacy(Guid serviceId);
        void UnregisterRecorder(Guid serviceId);
        void SetRecorderInformation(Guid serviceId, string displayName, string hostName, Uri webServerUri, string scanRanges, string timeZone, string devicePackInfo, ushort failoverServerPort, int databasePort, Guid failoverId);
        /// <summary>
        /// The other overload calls this one with a null version, which RecorderCommManager stores
        /// as 0.0.
        /// </summary>
        void SetRecorderInformation(Guid serviceId, string displayName, string hostName, Uri webServerUri, string scanRanges, string timeZone, string devicePackInfo, ushort failoverServerPort, int databasePort, Guid failoverId, string version);
        void SetRecorderStatus(Guid serviceId, RecorderStatuses status);
        /// <summary>
        /// These four members go straight to Server, which decides how many attach and
        /// configuration fetches run at once.
        /// </summary>
        bool RequestAttachRecorderWork();
        void ReleaseAttachRecorderWork();
        bool RequestGetCompleteConfigurationWork();
        void ReleaseGetCompleteConfigurationWork();

        Guid GetRecorderId(Guid serviceId);
        Guid QueryRecorderServiceId(Guid recorderId);
        Guid[] QueryRecorderServiceIds(Guid recorderId);
        Guid[] QueryRecorderServiceIds();
        /// <summary>
        /// Each recorder id appears once, even when several of its services are connected.
        /// </summary>
        Guid[] QueryConnectedRecorderIds();
        Guid[] GetConnectedRecordingServerServiceIds();
        RecorderCompatibilityInfo GetRecorderCompatibilityStatus(Guid serviceId);
        bool RecorderServerServiceExists(Guid recorderId);
        bool IsRecorderHotStandByFailoverType(Guid serviceId);
        bool IsRecorderServiceAvailable(Guid serviceId);
        bool IsRecorderAvailable(Guid recorderId);
        /// <summary>
        /// Takes the recorder id as a string; it is parsed as a Guid.
        /// </summary>
        bool IsRecorderOnline(string recorderId);
        bool IsRecorderAttachedAndConnected(Guid serviceId);
        bool IsRecorderAttachedAndConnectedNotInFailover(Guid serviceId);
        /// <summary>
        /// Checks only the connection status; the attach state is ignored.
        /// </summary>
        bool IsRecorderNotDisconnected(Guid serviceId);
        bool IsRecorderIncompatible(Guid serviceId);
    }
}
