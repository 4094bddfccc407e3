/*
 * Adapts one remote recording server, reached through an IRecorderComm201 proxy, to the
 * RemotingRecorderEntryBase contract. Accepted operations become command objects that are packaged
 * with the caller's context and passed to the base QueueCommand; responses go to QueueResponse.
 * The protected SendCommandToRecorder and SendResponseToRecorder overrides rely on
 * CommandTranslator201 and ResponseTranslator201 to turn these objects into calls on the proxy.
 * Any other operation throws NotSupportedByLegacyRecorderException before anything is queued.
 * ProcessPendingTasks and IsConnectionAlive bypass the queue and call the proxy directly.
 */
namespace VideoOS.Server.RecorderCommunication
{
    internal class RecorderEntry201 : RemotingRecorderEntryBase
    {
        /// <summary>
        /// Same object the base receives as a MarshalByRefObject, kept under its IRecorderComm201
        /// type. The translators and the direct proxy calls below need that interface's members.
        /// </summary>
        VideoOS.Common.Integration.Communication.IRecorderComm201 proxyObject;

        /// <summary>
        /// The cast to MarshalByRefObject throws InvalidCastException for a proxy that does not
        /// derive from it, before proxyObject is assigned. A null proxy passes the cast and is kept
        /// as null. The remaining arguments are forwarded to the base unchanged.
        /// </summary>
        public RecorderEntry201(VideoOS.Common.Integration.Communication.IRecorderComm201 proxy, System.Guid recorderId, System.Guid serviceId, VideoOS.Common.Integration.Configuration.RecordingServerServiceType serviceType, 
            string channelUri, VideoOS.Common.Integration.Command.RecorderConnectionStatus connectionStatus, VideoOS.Common.Integration.Command.RecorderAttachStatus attachStatus, VideoOS.Common.Integration.Command.RecorderStatuses recorderStatus)
            : base((System.MarshalByRefObject)proxy, recorderId, serviceId, serviceType, channelUri, connectionStatus, attachStatus, recorderStatus)
        {
            proxyObject = proxy;
        }

        /// <summary>
        /// Creates a fresh ServerCommObject201 on each call, tied to the given manager and this
        /// entry's ServiceId, and returns it as MarshalByRefObject to match the base signature.
        /// </summary>
        internal override System.MarshalByRefObject CreateServerCommObject(RecorderCommManager recorderCommManager)
        {
            return new ServerCommObject201(recorderCommManager, ServiceId);
        }

        /// <summary>
        /// Local flag only. Assigning it sends nothing to the proxy, and it stays false until set.
        /// </summary>
        private bool _eventSubscriptionState;
        public override bool SubscriptionOnGlobalEvents
        {
            get
            {
                return _eventSubscriptionState;
            }
            set
            {
                _eventSubscriptionState = value;
            }
        }

        /// <summary>
        /// Constant version string for this entry type; it is not obtained from the proxy.
        /// </summary>
        public override string Version
        {
            get { return "20.1.0.1"; }
        }

        /// <summary>
        /// Packages a RecorderAttachCommand without arguments and returns the Guid from
        /// QueueCommand. The caller receives that Guid, not the outcome of the attach.
        /// </summary>
        public override System.Guid RecorderAttachAsync(VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            return QueueCommand(new VideoOS.Common.Integration.Command.CommandPackage(new VideoOS.Common.Integration.Command.RecorderAttachCommand(), callContextInfo));
        }

        /// <summary>
        /// The event is wrapped in a TriggerCustomEventCommand; this method packages it and returns
        /// the queue Guid.
        /// </summary>
        public override System.Guid TriggerCustomEventAsync(VideoOS.Common.Integration.Rule.TriggerEvent triggerEvent, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            return QueueCommand(new VideoOS.Common.Integration.Command.CommandPackage(new VideoOS.Common.Integration.Command.TriggerCustomEventCommand(triggerEvent), callContextInfo));
        }

        /// <summary>
        /// recorderSourceId is stored in the command as passed; nothing compares it with this
        /// entry's RecorderId.
        /// </summary>
        public override System.Guid TriggerEventAsGlobalAsync(System.Guid recorderSourceId, VideoOS.Common.Integration.Rule.TriggerEvent triggerEvent, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            return QueueCommand(new VideoOS.Common.Integration.Command.CommandPackage(new VideoOS.Common.Integration.Command.TriggerEventAsGlobalCommand(recorderSourceId, triggerEvent), callContextInfo));
        }

        /// <summary>
        /// The command starts empty, so CancelScanSession has to run before packaging to set the
        /// recorder and session to cancel. The recorderId argument is used as given, not this
        /// entry's RecorderId. SendHardwareScanCommand throws, so this cancellation is the only
        /// scan operation this entry queues.
        /// </summary>
        public override System.Guid HardwareCancelScanAsync(System.Guid recorderId, System.Guid scanSessionId, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            VideoOS.Common.Integration.Command.HardwareScanCommand command = new VideoOS.Common.Integration.Command.HardwareScanCommand();
            command.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new VideoOS.Common.Integration.Command.CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Throws without creating a command, so callers must catch
        /// NotSupportedByLegacyRecorderException. The same holds for every later member that throws
        /// it.
        /// </summary>
        public override System.Guid UpdateSystemConfigurationAsync(VideoOS.Common.Integration.Communication.SystemConfigurationDto systemConfiguration, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override System.Guid ReplaceHardwareUpdateSystemConfigurationAsync(VideoOS.Common.Integration.Communication.SystemConfigurationDto systemConfiguration, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override System.Guid UpdateSecurityConfigurationAsync(VideoOS.Common.Integration.Communication.SecurityConfigurationDto securityConfigurationDto, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// SenderUtcTime is assigned between construction and queuing, so the queued command
        /// carries the caller's timestamp unconverted.
        /// </summary>
        public override System.Guid ExecuteRuleActionsAsync(System.Guid recorderId, VideoOS.Common.Integration.Rule.RuleActionExecutionRequest[] ruleActionRequests, System.DateTime senderTimeUtc, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            VideoOS.Common.Integration.Command.ExecuteRuleActionsCommand command = new VideoOS.Common.Integration.Command.ExecuteRuleActionsCommand(recorderId, ruleActionRequests);
            command.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new VideoOS.Common.Integration.Command.CommandPackage(command, callContextInfo));
        }

        public override System.Guid UpdateUserSecurityTokensAsync(VideoOS.Common.Integration.Security.SecurityToken[] securityTokens, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Among the void Send...Command members, only the file system and archiving commands are
        /// queued; every other one throws.
        /// </summary>
        public override void SendUpdateSystemConfigurationCommand(VideoOS.Common.Integration.Command.UpdateSystemConfigurationCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendHardwareSetupInformationCommand(VideoOS.Common.Integration.Command.HardwareSetupInformationCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendGetAbsolutePtzPositionCommand(VideoOS.Common.Integration.Command.GetAbsolutePtzPositionCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendGetPtzReserveSessionCommand(VideoOS.Common.Integration.Command.PtzReserveSessionCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendPtzReleaseSessionCommand(VideoOS.Common.Integration.Command.PtzReleaseSessionCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendPtzStopSessionCommand(VideoOS.Common.Integration.Command.PtzStopSessionCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendHardwareScanCommand(VideoOS.Common.Integration.Command.HardwareScanCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendSynchronizeDevicePresetsCommand(VideoOS.Common.Integration.Command.SynchronizeDevicePresetsCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendDatabaseOperationCommand(VideoOS.Common.Integration.Command.DatabaseOperationCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Queued with its context; the Guid from QueueCommand is dropped, so the caller has no
        /// identifier for this command.
        /// </summary>
        public override void SendServerFileSystemOperationCommand(VideoOS.Common.Integration.Command.ServerFileSystemOperationCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            QueueCommand(new VideoOS.Common.Integration.Command.CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Handled like the file system command, with the Guid discarded.
        /// </summary>
        public override void SendActivateArchivingCommand(VideoOS.Common.Integration.Command.ActivateArchivingCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            QueueCommand(new VideoOS.Common.Integration.Command.CommandPackage(command, callContextInfo));
        }

        public override void SendPrepareMoveHardwareCommand(VideoOS.Common.Integration.Command.PrepareMoveHardwareCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendChangeHardwarePasswordCommand(VideoOS.Common.Integration.Command.ChangeHardwarePasswordCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendSetHardwareNetworkSettingsCommand(VideoOS.Common.Integration.Command.SetHardwareNetworkSettingsCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendGetHardwareNetworkSettingsCommand(VideoOS.Common.Integration.Command.GetHardwareNetworkSettingsCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendGetHardwareUsersCommand(VideoOS.Common.Integration.Command.GetHardwareUsersCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendPingDeviceCommand(VideoOS.Common.Integration.Command.PingDeviceCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendAddHardwareUserCommand(VideoOS.Common.Integration.Command.AddHardwareUserCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendDeleteHardwareUserCommand(VideoOS.Common.Integration.Command.DeleteHardwareUserCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendSetupInitialHardwareUserCommand(VideoOS.Common.Integration.Command.SetupInitialHardwareUserCommand command, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Calls the proxy directly instead of queuing, so an exception from the proxy propagates
        /// to the caller of this method.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            proxyObject.ProcessPendingTasks();
        }

        /// <summary>
        /// Only puts the response on the base queue; no proxy call is made here.
        /// </summary>
        public override void SendResponse(VideoOS.Common.Integration.Command.ResponseBase response)
        {
            QueueResponse(response);
        }
        /// <summary>
        /// Both task queries throw instead of returning an empty array, so an empty result can
        /// never mean "no tasks" for this entry.
        /// </summary>
        public override VideoOS.Common.Integration.Communication.ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override VideoOS.Common.Integration.Communication.ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Rejected the same way; neither argument is examined.
        /// </summary>
        public override void UpdateStatusData(string infoType, string data)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Passes one command to CommandTranslator201 along with the typed proxy, the call context
        /// and a marshal-by-value flag. When the translator returns false, the command type was not
        /// handled. The recorder id, type name and token are logged, and then the command is
        /// dropped without an exception, so this method reports no failure to its caller.
        /// </summary>
        protected override void SendCommandToRecorder(VideoOS.Common.Integration.Command.CommandBase command, VideoOS.Common.Integration.CommunicationCallContextDto callContextInfo)
        {
            // Always true here; this entry never passes false.
            const bool sendCommandMarshalByValue = true;
            if (!CommandTranslator201.Translate(command, proxyObject, callContextInfo, sendCommandMarshalByValue))
            {
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {0}; Type: {1}; Token: {2}", RecorderId, command.GetType().Name, command.Token);
            }
        }

        /// <summary>
        /// Responses go through ResponseTranslator201 the same way: an unhandled response type is
        /// logged and dropped. The message records type and token but not RecorderId, so the token
        /// is the only link back to the recorder.
        /// </summary>
        protected override void SendResponseToRecorder(VideoOS.Common.Integration.Command.ResponseBase response)
        {
            if (!ResponseTranslator201.Translate(response, proxyObject))
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {0}; Token: {1}", response.GetType().Name, response.Token);
            }
        }

        /// <summary>
        /// Asks the proxy on every call; the connection status given to the constructor plays no
        /// part.
        /// </summary>
        public override bool IsConnectionAlive()
        {
            return proxyObject.IsConnectionAlive();
        }
    }
}
