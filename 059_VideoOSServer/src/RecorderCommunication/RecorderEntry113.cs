using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Integration.Security;
using VideoOS.Server.RecorderCommunication;


namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Caches data about a recorder service (which is about to connect/connected to management server via communication) on management server
    /// </summary>
    class RecorderEntry113 : RemotingRecorderEntryBase
    {
        /// <summary>
        /// Kept as the version-specific interface so the translators and direct calls can reach
        /// members the base class does not expose.
        /// </summary>
        private Common.Integration.Communication.IRecorderComm113 proxyObject;

        /// <summary>
        /// Creates a RecorderEntry113 instance
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="recorderId"></param>
        /// <param name="serviceId"></param>
        /// <param name="serviceType"></param>
        /// <param name="channelUri"></param>
        /// <param name="connectionStatus"></param>
        /// <param name="attachStatus"></param>
        /// <param name="recorderStatus"></param>
        public RecorderEntry113(Common.Integration.Communication.IRecorderComm113 proxy, Guid recorderId, Guid serviceId, RecordingServerServiceType serviceType, string channelUri, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
            : base((MarshalByRefObject)proxy, recorderId, serviceId, serviceType, channelUri, connectionStatus, attachStatus, recorderStatus, new ThreadPoolMessageProcessorFactory<CommandPackage>())
        {
            // The base already holds this proxy; the typed copy is what ProcessPendingTasks,
            // IsConnectionAlive and the translators use.
            proxyObject = proxy;
        }

        /// <summary>
        /// Each entry supplies the comm object its recorder version talks back to, bound to this
        /// entry's ServiceId.
        /// </summary>
        internal override MarshalByRefObject CreateServerCommObject(RecorderCommManager recorderCommManager)
        {
            // Must stay paired with IRecorderComm113; a comm object of another version would not
            // match what the recorder expects.
            return new ServerCommObject113(recorderCommManager, ServiceId);
        }


        /// <summary>
        /// Gets a string that represent the version of recording/mobile server prevision that this class supports 
        /// </summary>
        public override string Version
        {
            // Fixed for this class, so every recorder served through this entry reports the same
            // version regardless of what it runs.
            get { return "11.3.0.1"; }
        }

        /// <summary>
        /// Requests the recording server to attach when it next connects to <see cref="VideoOS.Server.RecorderCommunication.RecorderCommManager"/> and report back on <see cref="IRecorderServerCommEvent"/>.
        /// </summary>
        /// <returns></returns>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            // Queued rather than called directly; the returned Guid identifies the command so a
            // later response can be matched to it.
            return QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }

        /// <summary>
        /// Calls IRecorderServerComm.TriggerCustomEventAsync on the recording server side.
        /// </summary>
        /// <param name="triggerEvent"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // Queued like the other async calls, so the recorder sees the event only when the
            // queue reaches it, not when this returns.
            return QueueCommand(new CommandPackage(new TriggerCustomEventCommand(triggerEvent), callContextInfo));
        }

        /// <summary>
        /// Calls IRecorderServerComm.TriggerEventAsGlobalAsync on the recording server side.
        /// </summary>
        /// <param name="recorderSourceId">The source id of the event.  The source id must be a hardware Guid from the recording server.</param>
        /// <param name="triggerEvent"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // The source id is passed through as given; this method does not check that it belongs
            // to this recorder.
            return QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, triggerEvent), callContextInfo));
        }

        /// <summary>
        /// Calls IRecorderServerComm.HardwareCancelScanAsync on the recording server side.
        /// </summary>
        /// <param name="recorderId"></param>
        /// <param name="scanSessionId"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            // Cancel goes out as a scan command, yet SendHardwareScanCommand throws here, so this
            // is the only scan path this entry sends.
            HardwareScanCommand command = new HardwareScanCommand();
            // The command must be set to cancel before queueing, because the queue may hand it to
            // another thread at once.
            command.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="systemConfiguration"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // Throws before anything is queued, so a caller that catches this leaves the queue
            // unchanged.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="systemConfiguration"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        
        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="securityConfigurationDto"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends a command to recording server to execute rule actions specified in the ruleActionRequests parameter.
        /// </summary>
        /// <param name="recorderId"></param>
        /// <param name="ruleActionRequests"></param>
        /// <param name="senderTimeUtc">The time when the command was sent from management server</param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // SenderUtcTime is set before queueing, so it records the management server's send
            // time rather than the dequeue time.
            ExecuteRuleActionsCommand command = new ExecuteRuleActionsCommand(recorderId, ruleActionRequests);
            command.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="securityTokens"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            // Like the other unsupported calls, this fails at once instead of queueing a command
            // the recorder could not handle.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        #region Messaging

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Translates the command to a method call on the recording server side
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            // The Guid from QueueCommand is dropped; callers of this method get no id to match a
            // response against.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Translates the command to a method call on the recording server side
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            // Queued the same way as file-system operations; the id is not returned to the caller.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Calls ProcessPendingTasks on the recording server side.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // Called on the proxy directly, not queued, so it runs on the caller's thread and any
            // remoting failure reaches the caller.
            proxyObject.ProcessPendingTasks();
        }

        /// <summary>
        /// Queues a response for processing in the queue for this recorder entry.
        /// </summary>
        /// <param name="response"></param>
        public override void SendResponse(ResponseBase response)
        {
            // Responses go through this entry's own queue and leave later via
            // SendResponseToRecorder.
            QueueResponse(response);
        }
        #endregion Messaging

        #region Tasks

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="previousSequenceNumber"></param>
        /// <returns></returns>
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // Task lists are not available from this recorder version; callers must handle the
            // exception rather than an empty array.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <returns></returns>
        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        #endregion Tasks

        #region sendTo/Recorder

        /// <summary>
        /// Throws NotSupportedByLegacyRecorderException
        /// </summary>
        /// <param name="infoType"></param>
        /// <param name="data"></param>
        public override void UpdateStatusData(string infoType, string data)
        {
            // Throws for any arguments, including null or empty strings.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Called from base class to send a command to recording server.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        protected override void SendCommandToRecorder(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // Always true here, so the translator is never asked to deserialize the command
            // payload.
            bool disablePayloadDeserialization = true;
            // A false result only logs; no exception is raised and the command is not retried, so
            // its caller never hears back.
            if (!CommandTranslator113.Translate(command, proxyObject, callContextInfo, disablePayloadDeserialization))
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {0}; Type: {1}; Token: {2}", new object[] { RecorderId, command.GetType().Name, command.Token });
        }

        /// <summary>
        /// Called from base class to send a response to recording server.
        /// </summary>
        /// <param name="response"></param>
        protected override void SendResponseToRecorder(ResponseBase response)
        {
            // An untranslatable response is logged and dropped without an exception.
            if (!ResponseTranslator113.Translate(response, proxyObject))
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {0}; Token: {1}", new object[] { response.GetType().Name, response.Token });
        }

        #endregion sendTo/Recorder

        /// <summary>
        /// returns the "connection status" com interface object remote method - if it doesn't throw, the recorder accepted the connection.
        /// </summary>
        /// <returns></returns>
        public override bool IsConnectionAlive()
        {
            // A remote call on the proxy; a broken channel surfaces as an exception from remoting,
            // not as a false result.
            return proxyObject.IsConnectionAlive();
        }
    }
}
