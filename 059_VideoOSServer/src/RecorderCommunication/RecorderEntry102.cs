/*
 * Adapts the recording-server command interface to a peer reached through an IRecorderComm102
 * remoting proxy. Asynchronous operations wrap a command with its call context in a CommandPackage
 * and hand it to the base class queue via QueueCommand, and responses go through QueueResponse.
 * The base class later calls SendCommandToRecorder or SendResponseToRecorder, which pass each item
 * to the 102 translators together with the proxy. Only a small set of operations is accepted;
 * configuration, security, PTZ, most hardware and task-query calls throw
 * NotSupportedByLegacyRecorderException at once, before anything is queued.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Server.RecorderCommunication
{
    internal class RecorderEntry102 : RemotingRecorderEntryBase
    {
        /// <summary>
        /// Typed reference to the same remote object the base class receives as a
        /// MarshalByRefObject; translators and direct calls such as ProcessPendingTasks and
        /// IsConnectionAlive use this one.
        /// </summary>
        private IRecorderComm102 proxyObject;

        /// <summary>
        /// The explicit cast to MarshalByRefObject throws InvalidCastException here if the proxy
        /// does not derive from it. A null proxy passes the cast, and later calls through
        /// proxyObject would throw NullReferenceException. The base also receives a thread-pool
        /// message processor factory typed to CommandPackage, the item type every queuing method
        /// below builds.
        /// </summary>
        public RecorderEntry102(
            IRecorderComm102 proxy,
            Guid recorderId,
            Guid serviceId,
            RecordingServerServiceType serviceType,
            string channelUri,
            RecorderConnectionStatus connectionStatus,
            RecorderAttachStatus attachStatus,
            RecorderStatuses recorderStatus)
            : base((MarshalByRefObject)proxy, recorderId, serviceId, serviceType, channelUri, connectionStatus, attachStatus, recorderStatus, new ThreadPoolMessageProcessorFactory<CommandPackage>())
        {
            this.proxyObject = proxy;
        }

        /// <summary>
        /// Returns the 102-specific server-side object, bound to this entry's ServiceId, which the
        /// base remoting layer exposes to the peer; the manager is handed through so that object
        /// can reach it.
        /// </summary>
        internal override MarshalByRefObject CreateServerCommObject(RecorderCommManager recorderCommManager)
        {
            return new ServerCommObject102(recorderCommManager, this.ServiceId);
        }

        /// <summary>
        /// Fixed version string for this entry type; it does not come from the connected peer.
        /// </summary>
        public override string Version
        {
            get { return "10.2.0.1"; }
        }

        /// <summary>
        /// Like the other Guid-returning queuing methods, this returns whatever QueueCommand
        /// returns for the package; the command itself is only sent later, when the base class
        /// reaches SendCommandToRecorder.
        /// </summary>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }

        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new TriggerCustomEventCommand(triggerEvent), callContextInfo));
        }

        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, triggerEvent), callContextInfo));
        }

        /// <summary>
        /// Builds an empty HardwareScanCommand and sets it to cancel the given scan session before
        /// queuing it. SendHardwareScanCommand below throws for this entry type, so this method is
        /// the only path in this class by which a HardwareScanCommand is queued.
        /// </summary>
        public override Guid HardwareCancelScanAsync(System.Guid recorderId, System.Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            var command = new HardwareScanCommand();
            command.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Throws before queuing anything, so the caller gets an exception instead of a Guid, and
        /// the queue is left unchanged.
        /// </summary>
        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// SenderUtcTime is set after construction and before queuing, so the translated command
        /// carries the caller's send time and not the time it is dequeued.
        /// </summary>
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            var command = new ExecuteRuleActionsCommand(recorderId, ruleActionRequests);
            command.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid UpdateUserSecurityTokensAsync(VideoOS.Common.Integration.Security.SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Unlike most Send methods here, this one is accepted and queued; the Guid from
        /// QueueCommand is discarded because the method returns void.
        /// </summary>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Calls the proxy directly on the caller's thread, bypassing the command queue, so it does
        /// not wait behind queued commands.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            proxyObject.ProcessPendingTasks();
        }

        /// <summary>
        /// Responses get their own queue path; the base class later passes each one to
        /// SendResponseToRecorder.
        /// </summary>
        public override void SendResponse(ResponseBase response)
        {
            QueueResponse(response);
        }

        /// <summary>
        /// Task queries are not available for this entry type; any sequence number, including zero,
        /// leads to the exception.
        /// </summary>
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void UpdateStatusData(string infoType, string data)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Called from the base class with the call context already converted to a
        /// CommunicationCallContextDto. When CommandTranslator102 returns false, the failure is
        /// only logged with recorder id, command type name and token; no exception reaches the
        /// queue and the command is not retried.
        /// </summary>
        protected override void SendCommandToRecorder(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            bool translated = true;

            if(!CommandTranslator102.Translate(command, proxyObject, callContextInfo, translated))
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {0}; Type: {1}; Token: {2}", RecorderId, command.GetType().Name, command.Token);
        }

        /// <summary>
        /// Mirrors SendCommandToRecorder for responses: a false result from ResponseTranslator102
        /// is logged with type name and token only, without the recorder id.
        /// </summary>
        protected override void SendResponseToRecorder(ResponseBase response)
        {
            if (!ResponseTranslator102.Translate(response, proxyObject))
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {0}; Token: {1}", response.GetType().Name, response.Token);
        }

        /// <summary>
        /// Asks the remote peer directly through the proxy each time; nothing is cached in this
        /// entry.
        /// </summary>
        public override bool IsConnectionAlive()
        {
            return this.proxyObject.IsConnectionAlive();
        }
    }
}
