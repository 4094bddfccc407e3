using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Entry for recorders speaking protocol 13.2. It queues the few commands this protocol carries
    /// and throws NotSupportedByLegacyRecorderException for the rest.
    /// </summary>
    internal class RecorderEntry132 : RemotingRecorderEntryBase
    {
        /// <summary>
        /// The same proxy is handed to the base as a MarshalByRefObject and also kept typed here,
        /// so the 13.2 calls can be made directly.
        /// </summary>
        public RecorderEntry132(VideoOS.Common.Integration.Communication.IRecorderComm132 proxy,
            System.Guid recorderId, System.Guid serviceId, RecordingServerServiceType serviceType, string channelUri,
            RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
            : base((System.MarshalByRefObject)proxy, recorderId, serviceId, serviceType, channelUri, connectionStatus, attachStatus, recorderStatus)
        {
            proxyObject = proxy;
        }

        internal override System.MarshalByRefObject CreateServerCommObject(RecorderCommManager recorderCommManager)
        {
            // The callback object for the recorder is built for the 13.2 protocol and bound to
            // this entry's ServiceId.
            return new ServerCommObject132(recorderCommManager, ServiceId);
        }

        /// <summary>
        /// subscription status (the subscription must be issued by external process)
        /// </summary>
        public override bool SubscriptionOnGlobalEvents
        {
            // Only a stored flag; setting it sends nothing to the recorder.
            get
            {
                return _eventSubscriptionState;
            }
            set
            {
                _eventSubscriptionState = value;
            }
        }

        public override string Version
        {
            get
            {
                // A fixed version string, reported regardless of what the recorder itself runs.
                return "13.2.0.1";
            }
        }

        public override System.Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            // Queued methods return the Guid from QueueCommand; the command reaches the recorder
            // later through SendCommandToRecorder.
            return QueueCommand(
                new CommandPackage(new RecorderAttachCommand(), callContextInfo)
                );
        }

        public override System.Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(
                new CommandPackage(new TriggerCustomEventCommand(triggerEvent), callContextInfo)
                );
        }

        public override System.Guid TriggerEventAsGlobalAsync(System.Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(
                new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, triggerEvent), callContextInfo)
                );
        }

        public override System.Guid HardwareCancelScanAsync(System.Guid recorderId, System.Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            // Cancelling a scan is allowed even though starting one through
            // SendHardwareScanCommand throws.
            HardwareScanCommand scanCommand = new HardwareScanCommand();
            scanCommand.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(
                new CommandPackage(scanCommand, callContextInfo)
                );
        }

        public override System.Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // Throws at the point of the request rather than queuing, so the caller learns
            // immediately and nothing gets queued.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override System.Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override System.Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override System.Guid ExecuteRuleActionsAsync(System.Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, System.DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            ExecuteRuleActionsCommand executeRuleActionsCommand = new ExecuteRuleActionsCommand(recorderId, ruleActionRequests);
            // The sender time is set on the command before queuing, so the recorder receives the
            // original request time rather than the time it was dequeued.
            executeRuleActionsCommand.SenderUtcTime = senderTimeUtc;
            return QueueCommand(
                new CommandPackage(executeRuleActionsCommand, callContextInfo)
                );
        }

        public override System.Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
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

        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            // One of the two Send methods this entry queues; nearly all the others throw.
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

        public override void ProcessPendingTasks()
        {
            // Forwarded directly to the proxy, not queued.
            proxyObject.ProcessPendingTasks();
        }

        public override void SendResponse(ResponseBase response)
        {
            // Responses are queued like commands and are sent later through
            // SendResponseToRecorder.
            QueueResponse(response);
        }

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

        protected override void SendCommandToRecorder(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // Always true here, so the translator's compatibility-gated commands are reported as
            // unsupported instead of being sent.
            bool incompatible = true;
            if (!CommandTranslator132.Translate(command, proxyObject,
                callContextInfo, incompatible))
            {
                // A failed translation is only logged; the queued command is not retried, and
                // nothing is thrown back to the caller.
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {0}; Type: {1}; Token: {2}", RecorderId, command.GetType().Name, command.Token);
            }
        }

        protected override void SendResponseToRecorder(ResponseBase response)
        {
            if (!ResponseTranslator132.Translate(response, proxyObject))
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {0}; Token: {1}", response.GetType().Name, response.Token);
            }
        }

        public override bool IsConnectionAlive()
        {
            // Answered by the remote proxy; a broken channel may surface as a remoting exception
            // rather than false.
            return proxyObject.IsConnectionAlive();
        }

        private VideoOS.Common.Integration.Communication.IRecorderComm132 proxyObject;
        /// <summary>
        /// Starts unsubscribed; only the setter changes it.
        /// </summary>
        private bool _eventSubscriptionState = false;
    }
}
