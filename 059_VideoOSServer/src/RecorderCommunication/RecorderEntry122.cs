/*
 * Adapts the server's recorder-entry operations to a recording server reached through an
 * IRecorderComm122 remoting proxy. The base factory builds this entry when the recorder reports
 * that interface name. Each supported request is wrapped with its call context in a CommandPackage
 * and handed to QueueCommand, and the method returns QueueCommand's Guid. The base class's
 * ProcessMessage sends a package by calling SendCommandToRecorder, which has CommandTranslator122
 * make the proxy call. Responses go through QueueResponse, and the base's response processor
 * passes them to SendResponseToRecorder. Operations with no 12.2 support throw
 * NotSupportedByLegacyRecorderException at once, before anything is queued.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// One instance wraps one proxy. The base constructor creates the command and response
    /// processors and starts both, so an entry is active as soon as it is constructed.
    /// </summary>
    internal class RecorderEntry122 : RemotingRecorderEntryBase
    {
        /// <summary>
        /// This is the same object the base stores as RemotingProxyObject, kept under its typed
        /// interface. The translators, ProcessPendingTasks and IsConnectionAlive can then call the
        /// 12.2 members without casting.
        /// </summary>
        private IRecorderComm122 proxyObject;
        /// <summary>
        /// This class only stores and returns this flag. Nothing here reads it, so setting it does
        /// not by itself make any call to the recorder.
        /// </summary>
        private bool _eventSubscriptionState;

        public RecorderEntry122(IRecorderComm122 proxy, Guid recorderId, Guid serviceId, RecordingServerServiceType serviceType, string channelUri,
            RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus) 
            : base((MarshalByRefObject)proxy, recorderId, serviceId, serviceType, channelUri, connectionStatus, attachStatus, recorderStatus)
        {
            proxyObject = proxy;
        }

        /// <summary>
        /// Builds the server-side communication object for this protocol version, bound to the
        /// manager and to this entry's ServiceId.
        /// </summary>
        internal override MarshalByRefObject CreateServerCommObject(RecorderCommManager recorderCommManager)
        {
            return new ServerCommObject122(recorderCommManager, ServiceId);
        }

        public override bool SubscriptionOnGlobalEvents
        {
            get { return _eventSubscriptionState; }
            set { _eventSubscriptionState = value; }
        }

        /// <summary>
        /// A constant string, the same for every entry of this type, whatever the connected
        /// recorder reports.
        /// </summary>
        public override string Version { get { return "12.2.0.1"; } }
        
        #region API Calls

        /// <summary>
        /// No proxy call is made here; the package is only handed to QueueCommand, and the returned
        /// Guid is QueueCommand's.
        /// </summary>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)		
        {
            return QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }

        /// <summary>
        /// Takes the older VideoOS.Common.Integration.Rule event type. Callers holding the
        /// VideoOS.Rules.Interfaces type reach this method through the base's sealed override,
        /// which first converts with Boundary.ToOld.
        /// </summary>
        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new TriggerCustomEventCommand(triggerEvent), callContextInfo));
        }

        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, triggerEvent), callContextInfo));
        }

        /// <summary>
        /// Cancellation is queued as a HardwareScanCommand prepared by CancelScanSession. It does
        /// not go through SendHardwareScanCommand, which throws for this version.
        /// </summary>
        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)		
        {
            HardwareScanCommand hardwareScanCommand = new HardwareScanCommand();
            hardwareScanCommand.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(hardwareScanCommand, callContextInfo));
        }

        /// <summary>
        /// Configuration, security and token updates fail synchronously on this version. Callers
        /// get the exception immediately instead of a Guid for a queued command.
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

        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            ExecuteRuleActionsCommand executeRuleActionsCommand = new ExecuteRuleActionsCommand(recorderId, ruleActionRequests);
            // The sender's UTC time is set on the command before queuing, so it travels with the
            // rule action requests rather than in the call context.
            executeRuleActionsCommand.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(executeRuleActionsCommand, callContextInfo));
        }
                
        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        #endregion

        #region Send Commands
        /// <summary>
        /// Of the Send methods, only file-system operations and archiving activation are forwarded;
        /// every other one throws before queuing.
        /// </summary>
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
        /// Queued the same way as the API calls, but the Guid from QueueCommand is discarded
        /// because this method returns nothing.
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
        #endregion

        #region Send Request and Response
        /// <summary>
        /// Calls the proxy directly on the caller's thread rather than queuing, so any remoting
        /// exception reaches the caller.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            proxyObject.ProcessPendingTasks();
        }

        /// <summary>
        /// Only queues the response. The base's response processor later calls
        /// SendResponseToRecorder and logs and swallows any exception except OutOfMemoryException.
        /// </summary>
        public override void SendResponse(ResponseBase response)
        {
            QueueResponse(response);
        }

        /// <summary>
        /// Task polling, including tasks with a pending stop, is not available for this version and
        /// throws immediately.
        /// </summary>
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }


        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        #endregion

        #region Unsupported communication methods
        public override void UpdateStatusData(string infoType, string data)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        #endregion

        #region Send commands to service

        /// <summary>
        /// The base ProcessMessage calls this after reducing the call context to a serializable
        /// CommunicationCallContextDto. A false result from the translator means it had no 12.2
        /// mapping for the command type. That case is only logged, so the command is dropped and no
        /// exception reaches the processor. Exceptions thrown during translation propagate to
        /// ProcessMessage, which logs them.
        /// </summary>
        protected override void SendCommandToRecorder(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // Passed to the translator as true; what it changes is decided inside
            // CommandTranslator122.
            bool addTranslatedType = true;
            if (CommandTranslator122.Translate(command, proxyObject, callContextInfo, addTranslatedType) == false)
            {
                RecorderCommManager.Logger.LogError(
                    "An unsupported command was attempted sent to a recorder. Recorder: {0}; Type: {1}; Token: {2}",
                    RecorderId, command.GetType().Name, command.Token);
            }
        }

        protected override void SendResponseToRecorder(ResponseBase response)
        {
            // As with commands, a response type the translator cannot map is logged and dropped.
            // Exceptions from the proxy call propagate to the base's response handler, which logs
            // them.
            if (ResponseTranslator122.Translate(response, proxyObject) == false)
            {
                RecorderCommManager.Logger.LogError(
                    "An unsupported response was attempted sent to the recorder. Type: {0}; Token: {1}",
                     response.GetType().Name, response.Token);
            }
        }

        #endregion

        /// <summary>
        /// A synchronous call through the proxy on the caller's thread; the result is not cached.
        /// </summary>
        public override bool IsConnectionAlive()
        {
            return proxyObject.IsConnectionAlive();
        }
    }
}
