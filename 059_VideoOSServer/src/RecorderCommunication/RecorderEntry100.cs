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
    /// Recorder entry supporting the 10.0.0.1 communication interface
    /// </summary>
    internal class RecorderEntry100 : RemotingRecorderEntryBase
    {
        #region Private Members

        private IRecorderComm100 proxyObject;
        /// <summary>
        /// Read only by CreateServerCommObject, which passes it into every ServerCommObject100 it
        /// builds; no other member of this class uses it.
        /// </summary>
        private ICommandContainer messageManager;

        #endregion

        #region Public Constructor
        /// <summary>
        /// Constructing a RecorderEntry100
        /// </summary>
        /// <param name="proxy">Magic object for accessing the recorder</param>
        /// <param name="recorderId">RecorderID stored in the SQL Server</param>
        /// <param name="serviceId">ServiceID assigned by the RecorderCommManager</param>
        /// <param name="serviceType">Recording server service type</param>
        /// <param name="channelUri">URI for a channel set up for bidirectional communication</param>
        /// <param name="connectionStatus">Connection status of the recorder</param>
        /// <param name="attachStatus">Attach status of the recorder</param>
        /// <param name="recorderStatus">Current status of the recorder</param>
        /// <param name="messageManager">Interface used for managing the messages in the RecorderCommManager</param>
        public RecorderEntry100(IRecorderComm100 proxy, 
                                Guid recorderId, 
                                Guid serviceId,
                                RecordingServerServiceType serviceType, 
                                string channelUri, 
                                RecorderConnectionStatus connectionStatus, 
                                RecorderAttachStatus attachStatus,
                                RecorderStatuses recorderStatus,
                                ICommandContainer messageManager) : base((MarshalByRefObject)proxy, recorderId, serviceId, serviceType, channelUri, connectionStatus, attachStatus, recorderStatus, new ThreadPoolMessageProcessorFactory<CommandPackage>())
        {
            // The explicit cast in the base call throws InvalidCastException during construction
            // if proxy is not a MarshalByRefObject. So once execution gets here, this field and
            // the base reference point to the same object, or both are null when proxy was null,
            // because a null reference casts without error.
            proxyObject = proxy;
            // Not checked for null here; a null value is passed on unchanged to each
            // ServerCommObject100 created later.
            this.messageManager = messageManager;
        }
        #endregion

        #region IRecorderEntry Members
        internal override MarshalByRefObject CreateServerCommObject(RecorderCommManager recorderCommManager)
        {
            // A new object is created on every call, wired to the given manager, the stored
            // message manager and the ServiceId held by the base class. It is returned as
            // MarshalByRefObject, so callers never see the concrete type.
            return new ServerCommObject100(recorderCommManager, messageManager, ServiceId);
        }

        /// <summary>
        /// Version of the recorder
        /// </summary>
        public override string Version
        {
            get
            {
                // A constant that names the interface this entry speaks. It is returned without
                // asking the proxy, so it is available even when the recorder cannot be reached.
                return("10.0.0.1");
            }
        }
        /// <summary>
        /// Confirm the attach of the recorder
        /// </summary>
        /// <param name="callContextInfo">Information about the calling context</param>
        /// <returns>Command token</returns>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            // The attach command takes no arguments. The returned Guid is whatever QueueCommand
            // gives for this package, and it is the token the caller uses to match the later
            // result.
            return QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }
        /// <summary>
        /// Trigger a custom event
        /// </summary>
        /// <param name="triggerEvent">Trigger event object</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        /// <returns>Command token</returns>
        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // The event object goes into the command unchanged. Nothing is checked here, so any
            // rejection of a bad event has to come from the command type or from the translator.
            return QueueCommand(new CommandPackage(new TriggerCustomEventCommand(triggerEvent), callContextInfo));
        }
        /// <summary>
        /// Trigger a custom event as a global event
        /// </summary>
        /// <param name="recorderSourceId">ID of the recorder or availrecorder, which triggered the event</param>
        /// <param name="triggerEvent">Trigger event object</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        /// <returns>Command token</returns>
        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // The source recorder id travels inside the command next to the event. The global
            // event therefore names the recorder given by the caller rather than this entry's
            // RecorderId.
            return QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, triggerEvent), callContextInfo));
        }
        /// <summary>
        /// Cancels an already started scan session.
        /// </summary>
        /// <param name="recorderId">Recorder id</param>
        /// <param name="scanSessionId">Session id for the scan session</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        /// <returns>Command token</returns>
        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            // Thrown synchronously before anything is queued, and without looking at the
            // arguments, so the caller receives no token and must handle the exception itself. The
            // same applies to every other method in this class that throws
            // NotSupportedByLegacyRecorderException.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Update the system configuration
        /// </summary>
        /// <param name="systemConfiguration">The system configuration</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        /// <returns>Command token</returns>
        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // System configuration updates are refused outright; the DTO is never read.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Update the system configuration
        /// </summary>
        /// <param name="systemConfiguration">The system configuration</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        /// <returns>Command token</returns>
        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // The replace-hardware variant is refused in the same way as the plain update, so
            // neither route can deliver a configuration to this recorder.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Update the security configuration
        /// </summary>
        /// <param name="securityConfigurationDto">Security configuration information</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        /// <returns>Command token</returns>
        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            // Security configuration is refused as well; the only security data this entry accepts
            // is the user tokens handled further down.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Execute requested rule actions.
        /// </summary>
        /// <param name="recorderId">ID of recorder to execute action. May differ from routing recorder.</param>
        /// <param name="ruleActionRequests">Requests to execute</param>
        /// <param name="senderTimeUtc">UTC time when calling recorder sent execute request.</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        /// <returns>Command token</returns>
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // The requests array is placed in the command as given and its length is not checked.
            // An empty array is still wrapped and queued, and it still yields a token.
            ExecuteRuleActionsCommand commandData = new ExecuteRuleActionsCommand(recorderId, ruleActionRequests);
            // Set after construction because the constructor takes only the id and the requests.
            // It has to happen before the CommandPackage is built below, so that the queued
            // command already carries the sender's time.
            commandData.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(commandData, callContextInfo));
        }
        /// <summary>
        /// Update user security tokens
        /// </summary>
        /// <param name="securityTokens">List of security tokens</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        /// <returns>Command token</returns>
        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            // The raw token array is converted by SecurityTokenCollectionDto2.Create first. The
            // command is built from that DTO, not from the array.
            SecurityTokenCollectionDto2 dto = SecurityTokenCollectionDto2.Create(securityTokens);
            // Queued and returned like the other Async operations; the this qualifier does not
            // change which QueueCommand is called.
            return this.QueueCommand(new CommandPackage(new UpdateUserSecurityTokensCommand(dto), callContextInfo));
        }
        /// <summary>
        /// Send update system configuration command to a recording server
        /// </summary>
        /// <param name="command">Update system configuration command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            // Send methods return void, so unlike the Async methods they have no token to hand
            // back. Here the already-built command is refused before it is wrapped.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Send hardware setup information command to a recording server
        /// </summary>
        /// <param name="command">Hardware setup information command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            // Hardware setup information cannot be delivered through this entry.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Send getAbsolutePtzSpace command to a recording server
        /// </summary>
        /// <param name="command">GetAbsolutePtzPosition command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            // PTZ position queries are refused; the same holds for the PTZ session methods that
            // follow.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");            
        }
        /// <summary>
        /// Send request a PTZ reserve session command to a recording server
        /// </summary>
        /// <param name="command">Request a PTZ reserve session command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Send release PTZ session command to a recording server
        /// </summary>
        /// <param name="command">Release PTZ session command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Send stop PTZ session command to a recording server
        /// </summary>
        /// <param name="command">Stop PTZ session command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Send hardware scan command to a recording server
        /// </summary>
        /// <param name="command">Hardware scan command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            // Full hardware scans are refused here, and HardwareCancelScanAsync above refuses
            // cancellation too, so this entry supports no scan handling at all.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Send synchronize device presets command to a recording server
        /// </summary>
        /// <param name="command">Synchronize presets command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Send database operation command to a recording server
        /// </summary>
        /// <param name="command">Database operation command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            // Database operations are refused, whereas the server file-system operation below is
            // accepted.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Send server file system command to a recording server
        /// </summary>
        /// <param name="command">Server file sytem operation command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            // Queued exactly like the Async commands, but the token that QueueCommand returns is
            // discarded, so callers of this method get no token back.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Accepted on this interface and queued in the same way as the file-system operation, and
        /// its token is dropped as well.
        /// </summary>
        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Send an command to recording server, the recording server should get ready for recording server move to a new machine
        /// </summary>
        /// <param name="command">The prepare move command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            // Preparing a move is refused, as are all the hardware credential and network
            // operations that follow.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Send change hardware password command to a recording server
        /// </summary>
        /// <param name="command">Change hardware password command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Send set hardware network settings command to a recording server
        /// </summary>
        /// <param name="command">Set hardware network settings command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Reading network settings is refused just like writing them above.
        /// </summary>
        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Send get hardware users command to a recording server
        /// </summary>
        /// <param name="command">Get hardware users command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            // Hardware user management is unavailable on this interface: listing, adding, deleting
            // and initial setup all throw.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Send ping device command to a recording server
        /// </summary>
        /// <param name="command">Ping device command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Send Add hardware user command to a recording server
        /// </summary>
        /// <param name="command">Add hardware user command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Send delete hardware user command to a recording server
        /// </summary>
        /// <param name="command">Delete hardware user command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Send setup of initial hardware user command to a recording server
        /// </summary>
        /// <param name="command">Setup of initial user command</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Trigger command processing server-side
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // Forwarded directly on the calling thread, without going through the command queue.
            // Exceptions from the proxy call are not caught and reach the caller.
            proxyObject.ProcessPendingTasks();
        }
        #endregion

        #region IExternalRecorderEntry
        /// <summary>
        /// Called by the RecorderCommManager when it has a response messages for recorder
        /// </summary>
        /// <param name="response">Response message</param>
        public override void SendResponse(ResponseBase response)
        {
            // Responses are queued through the base class instead of going straight to the proxy.
            // Within this class the proxy receives responses only in SendResponseToRecorder,
            // through ResponseTranslator100.
            QueueResponse(response);
        }

        /// <summary>
        /// Check if the recorder is connected to the service machine
        /// </summary>
        /// <returns>True if connection is ok</returns>
        public override bool IsConnectionAlive()
        {
            // A synchronous call through the proxy. There is no exception handling here, so a
            // failing remote call propagates to the caller instead of returning false.
            return proxyObject.IsConnectionAlive();
        }

        /// <summary>
        /// Get all tasks on recorder, optionally filtered based on fetching tasks with sequence numbers newer than the parameter.
        /// </summary>
        /// <param name="previousSequenceNumber">All tasks with this sequence number or newer are returned. If set to -1, all tasks are returned.</param>
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // Refused for every sequence number, including -1.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Get all tasks with pending stop requests on recorder
        /// </summary>
        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            // Tasks with pending stops cannot be listed either, so no task information at all can
            // be read through this entry.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Update status data in the Recording Server
        /// </summary>
        public override void UpdateStatusData(string infoType, string data)
        {
            // Status data updates are refused without reading infoType or data.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        #endregion

        #region Protected Methods (RecorderEntry method implementation)
        /// <summary>
        /// The internal version of the SendCommandToRecorder method - taking messageID reference as argument
        /// </summary>
        /// <param name="command">Command message</param>
        /// <param name="callContextInfo">Information about the calling context</param>
        protected override void SendCommandToRecorder(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // The translator receives the typed proxy and the call context, and the last argument
            // is always the constant true. Only its bool result is checked to detect failure.
            bool success = CommandTranslator100.Translate(command, proxyObject, callContextInfo, true);
            // A false result neither throws nor retries. The failure shows up only in the log,
            // which records the recorder id, the command type name and the token, so it can be
            // matched to the token returned when the command was queued.
            if (!success)
            {
                RecorderCommManager.Logger.LogError(
                    "An unsupported command was attempted sent to a recorder. Recorder: {0}; Type: {1}; Token: {2}",
                    RecorderId, command.GetType().Name, command.Token);
            }
        }

        /// <summary>
        /// Sends the response to the recording server.
        /// </summary>
        /// <param name="response">The response.</param>
        protected override void SendResponseToRecorder(ResponseBase response)
        {
            // Responses follow the same pattern as commands, except that the log entry leaves out
            // RecorderId and identifies the response only by its type name and token.
            if (!ResponseTranslator100.Translate(response, proxyObject))
            {
                RecorderCommManager.Logger.LogError(
                    "An unsupported response was attempted sent to the recorder. Type: {0}; Token: {1}",
                    response.GetType().Name, response.Token);
            }
        }
        #endregion
    }
}
