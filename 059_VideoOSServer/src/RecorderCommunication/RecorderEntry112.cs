/*
 * Adapts the recording-server command interface to a peer reached through an IRecorderComm112
 * remoting proxy, with the same set of accepted and rejected operations as the 102 entry. Accepted
 * calls are wrapped with their call context in a CommandPackage and queued through the base class,
 * which later feeds each command or response to the 112 translators together with the proxy. Calls
 * this entry type does not handle throw NotSupportedByLegacyRecorderException straight away. It
 * differs from the 102 entry only in the proxy interface, the server comm object, the version
 * string and the translators used.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Server.RecorderCommunication
{
    internal class RecorderEntry112 : RemotingRecorderEntryBase
    {
        /// <summary>
        /// Same object the base class holds as a MarshalByRefObject, kept here with the 112
        /// interface type so the translators and the direct calls can use its members.
        /// </summary>
        private IRecorderComm112 proxyObject;

        /// <summary>
        /// Casting the proxy to MarshalByRefObject throws InvalidCastException if the object does
        /// not derive from it; a null proxy passes the cast and only fails once a member is called
        /// through proxyObject. The message processor factory is typed to CommandPackage, matching
        /// what every queuing method here builds.
        /// </summary>
        public RecorderEntry112(
            IRecorderComm112 proxy,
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
        /// Supplies the 112-specific server comm object bound to this entry's ServiceId for the
        /// base remoting layer to expose.
        /// </summary>
        internal override MarshalByRefObject CreateServerCommObject(RecorderCommManager recorderCommManager)
        {
            return new ServerCommObject112(recorderCommManager, this.ServiceId);
        }

        /// <summary>
        /// Constant returned for every instance, independent of the connected peer.
        /// </summary>
        public override string Version
        {
            get { return "11.2.0.1"; }
        }

        /// <summary>
        /// Returns the Guid produced by QueueCommand; the attach command reaches the proxy only
        /// when the base class later dequeues it and calls SendCommandToRecorder.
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
        /// Configures a new HardwareScanCommand to cancel the given session, then queues it; this
        /// is the one way this class queues a HardwareScanCommand, since SendHardwareScanCommand
        /// throws.
        /// </summary>
        public override Guid HardwareCancelScanAsync(System.Guid recorderId, System.Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            var command = new HardwareScanCommand();
            command.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Throws without touching the queue, so no Guid is produced.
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
        /// Copies the caller's UTC send time onto the command before queuing, so delay in the queue
        /// does not change the time the command carries.
        /// </summary>
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            var command = new ExecuteRuleActionsCommand(recorderId, ruleActionRequests);
            command.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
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
        /// Queued like the async commands, but the Guid from QueueCommand is dropped since the
        /// method is void.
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
        /// Direct proxy call on the calling thread; it does not go through the command queue.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            proxyObject.ProcessPendingTasks();
        }

        /// <summary>
        /// Puts the response on the base class response queue; it is translated later in
        /// SendResponseToRecorder.
        /// </summary>
        public override void SendResponse(ResponseBase response)
        {
            QueueResponse(response);
        }

        /// <summary>
        /// Always throws, whatever previous sequence number is passed.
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
        /// Base-class hook for a dequeued command. If CommandTranslator112 returns false, the
        /// command is dropped after an error log naming recorder id, command type and token; the
        /// caller that queued it sees no exception.
        /// </summary>
        protected override void SendCommandToRecorder(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            bool translated = true;

            if (!CommandTranslator112.Translate(command, proxyObject, callContextInfo, translated))
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {0}; Type: {1}; Token: {2}", RecorderId, command.GetType().Name, command.Token);
        }

        /// <summary>
        /// Same handling as for commands: an untranslatable response is logged by type name and
        /// token, without the recorder id, and then dropped.
        /// </summary>
        protected override void SendResponseToRecorder(ResponseBase response)
        {
            if (!ResponseTranslator112.Translate(response, proxyObject))
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {0}; Token: {1}", response.GetType().Name, response.Token);
        }

        /// <summary>
        /// Queries the remote peer through the proxy on every call instead of reading a stored
        /// status.
        /// </summary>
        public override bool IsConnectionAlive()
        {
            return this.proxyObject.IsConnectionAlive();
        }
    }
}
