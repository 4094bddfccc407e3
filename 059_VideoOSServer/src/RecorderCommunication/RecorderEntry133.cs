using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Recorder representation and relevant functionality for internal use.
    /// Communication protocol version 1.3.3.
    /// </summary>
    internal class RecorderEntry133 : RemotingRecorderEntryBase
    {
        /// <summary>
        /// Typed view of the same remote object handed to the base class, kept so protocol 1.3.3
        /// calls can be made without casting the MarshalByRefObject back each time.
        /// </summary>
        private IRecorderComm133 proxyObject;
        /// <summary>
        /// Only records the flag; nothing in this class reads it when sending, so pushing global
        /// events depends on whoever checks SubscriptionOnGlobalEvents.
        /// </summary>
        private bool _eventSubscriptionState = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="proxy">MarshalByRef proxy object.</param>
        /// <param name="recorderId">Recorder id.</param>
        /// <param name="serviceId">Service id.</param>
        /// <param name="serviceType">Service type.</param>
        /// <param name="channelUri">Remoting channel URI</param>
        /// <param name="connectionStatus">Connection status.</param>
        /// <param name="attachStatus">Attach staus.</param>
        /// <param name="recorderStatus">Recorder status.</param>
        public RecorderEntry133(IRecorderComm133 proxy, Guid recorderId, Guid serviceId, RecordingServerServiceType serviceType, string channelUri, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
            : base((MarshalByRefObject)proxy, recorderId, serviceId, serviceType, channelUri, connectionStatus, attachStatus, recorderStatus)
        {
            // The proxy must implement IRecorderComm133 and also derive from MarshalByRefObject,
            // otherwise the cast in the base call throws before this line runs.
            proxyObject = proxy;
        }


        /// <summary>
        /// Instantiates server call back object.
        /// </summary>
        /// <param name="recorderCommManager">Recorder comm manager component.</param>
        /// <returns>Server callback communication object.</returns>
        internal override MarshalByRefObject CreateServerCommObject(RecorderCommManager recorderCommManager)
        {
            // The callback object is bound to ServiceId, so replies coming back through it are
            // routed by service rather than by recorder id.
            return new ServerCommObject133(recorderCommManager, ServiceId);
        }
        
        #region IRecorderEntry implementation

        /// <summary>
        /// Gets and sets event subscription - this will define whether or not global events are pushed to this recorder.
        /// </summary>
        public override bool SubscriptionOnGlobalEvents
        {
            // Starts false, so a new entry gets no global events until something sets it.
            get { return _eventSubscriptionState; }
            set { _eventSubscriptionState = value; }
        }

        /// <summary>
        /// Gets attached recorder version.
        /// </summary>
        /// <value>The version.</value>
        public override string Version
        {
            // A fixed string tied to this protocol class, not a value read from the connected
            // recorder.
            get { return "13.3.0.1"; }
        }

        /// <summary>
        /// Attach to recorder.
        /// </summary>
        /// <param name="callContextInfo">Call context info.</param>
        /// <returns>Returns token that identifies command.</returns>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            // Queued rather than sent at once; the returned Guid is the token later carried by the
            // matching response.
            return QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }

        /// <summary>
        /// Trigger custom event.
        /// </summary>
        /// <param name="triggerEvent">Trigger custom event.</param>
        /// <param name="callContextInfo">Call context info.</param>
        /// <returns>Returns token that identifies command.</returns>
        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new TriggerCustomEventCommand(triggerEvent), callContextInfo));
        }
        
        /// <summary>
        /// Executes trigger event as global on recording server.
        /// </summary>
        /// <param name="triggerEvent">Trigger event.</param>
        /// <param name="recorderSourceId">Source id.</param>
        /// <param name="callContextInfo">Call context info.</param>
        /// <returns>Returns token that identifies command.</returns>
        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, triggerEvent), callContextInfo));
        }

        /// <summary>
        /// Sends a command to recorder to cancel a hardware scan asynchronously. Command is queued and sent by CommandScheduler.
        /// </summary>
        /// <param name="recorderId">Recording server id.</param>
        /// <param name="scanSessionId">Scan session to cancel.</param>
        /// <param name="callContextInfo">Call context info.</param>
        /// <returns></returns>
        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            // The scan command is set up with the cancel details before it is queued, so the
            // queued package never holds an empty scan command.
            HardwareScanCommand hardwareScan = new HardwareScanCommand();
            hardwareScan.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(hardwareScan, callContextInfo));
        }

        /// <summary>
        /// Sends a command to the recorder to update system configuration asynchronously. Command is queued and sent by CommandScheduler.
        /// </summary>
        /// <param name="systemConfiguration">new/updated configuration</param>
        /// <param name="callContextInfo">Call context/security token.</param>
        /// <returns>Command token identifier, also present in the response</returns>
        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // Legacy recorders cannot take system configuration updates; callers must catch
            // NotSupportedByLegacyRecorderException instead of waiting for a token.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends a command to the recorder to update system configuration asynchronously. Command is queued and sent by CommandScheduler.
        /// This call is meant to replace all hardware and all users etc. 
        /// </summary>
        /// <param name="systemConfiguration">new/updated configuration</param>
        /// <param name="callContextInfo">Call context/security token.</param>
        /// <returns>Command token identifier, also present in the response</returns>
        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends a command to the recorder to update security configuration asynchronously. Command is queued and sent by CommandScheduler.
        /// </summary>
        /// <param name="securityConfigurationDto">new/updated configuration</param>
        /// <param name="callContextInfo">Call context/security token.</param>
        /// <returns>Command token identifier, also present in the response</returns>
        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Executes rule actions on the recorder.
        /// </summary>
        /// <param name="recorderId">Recording server id.</param>
        /// <param name="ruleActionRequests">Rule action requests.</param>
        /// <param name="senderTimeUtc">UTC time for command.</param>
        /// <param name="callContextInfo">Call context info.</param>
        /// <returns>Returns token that identifies command.</returns>
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, VideoOS.Common.Integration.Rule.RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            var command = new ExecuteRuleActionsCommand(recorderId, ruleActionRequests);
            // The sender time is set before queueing so it travels with the command even if
            // sending is delayed.
            command.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Update user security tokens.
        /// </summary>
        /// <param name="securityTokens">Security tokens.</param>
        /// <param name="callContextInfo">Call context info.</param>
        /// <returns>Returns token that identifies command.</returns>
        public override Guid UpdateUserSecurityTokensAsync(VideoOS.Common.Integration.Security.SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            // Security token updates are refused for this protocol, the same way configuration
            // updates are.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends update system configuration command synchronously. Returns once command has been sent.
        /// </summary>
        /// <param name="command">Update analytics events command.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            // Every synchronous Send method that throws here fails at once and never reaches the
            // queue.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends HardwareSetupInformation command synchronously.
        /// </summary>
        /// <param name="command">HardwareSetupInformation command.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends GetAbsolutePtzPositionCommand async, returns once command has been sent.
        /// </summary>
        /// <param name="command">GetAbsolutePtzPositionCommand command.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends PtzReserveSessionCommand command synchronously.
        /// </summary>
        /// <param name="command">Start PTZ session command.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends PtzReleaseSessionCommand command synchronously.
        /// </summary>
        /// <param name="command">End PTZ session command.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends PtzStopSessionCommand synchronously.
        /// </summary>
        /// <param name="command">Stop PTZ session command.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends HardwareScanCommand command synchronously.
        /// </summary>
        /// <param name="command">Hardware scan command name.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends command synchronously on recorder.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        /// <summary>
        /// Sends a DatabaseOperationCommand command sync.
        /// </summary>
        /// <param name="command">Archive command request.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends a ServerFileSystemOperationCommand command async.
        /// </summary>
        /// <param name="command">Server file system operation command request.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            // Unlike most Send methods this one is supported; the token from QueueCommand is
            // discarded, so the caller cannot match a response to it.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Sends a ActivateArchivingCommand command async.
        /// </summary>
        /// <param name="command">Activate archiving command request.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            // Queued like the file system command, and its token is also discarded.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        #endregion

        #region Hardware related commands
        /// <summary>
        /// Sends a PrepareMoveHardwareCommand command sync.
        /// </summary>
        /// <param name="command">Archive command request.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            // All hardware management commands in this region are refused for protocol 1.3.3.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends a ChangeHardwarePasswordCommand command sync.
        /// </summary>
        /// <param name="command">Change hardware password command request.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends a SetHardwareNetworkSettingsCommand command sync.
        /// </summary>
        /// <param name="command">Change hardware network config command request.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends a GetHardwareNetworkSettingsCommand command sync.
        /// </summary>
        /// <param name="command">Get hardware network settings command request.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends a GetHardwareUsersCommand command sync.
        /// </summary>
        /// <param name="command">Get hardware users command request.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends a PingDeviceCommand command sync.
        /// </summary>
        /// <param name="command">Ping device command request.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends a AddHardwareUserCommand command sync.
        /// </summary>
        /// <param name="command">Add Hardware user command request.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends a DeleteHardwareUserCommand command sync.
        /// </summary>
        /// <param name="command">Add Hardware user command request.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Sends a SetupInitialHardwareUserCommand command sync.
        /// </summary>
        /// <param name="command">SetupInitialHardwareUserCommand command request.</param>
        /// <param name="callContextInfo">Call context info.</param>
        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }
        #endregion

        /// <summary>
        /// Processes pending tasks.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // A direct remote call, not queued; a dropped connection surfaces here as a remoting
            // exception.
            proxyObject.ProcessPendingTasks();
        }

        /// <summary>
        /// Sends the response.
        /// </summary>
        /// <param name="response">The response.</param>
        public override void SendResponse(ResponseBase response)
        {
            // Responses go through the same queue as commands and reach the recorder later through
            // SendResponseToRecorder.
            QueueResponse(response);
        }

        /// <summary>
        /// Gets recorder tasks.
        /// </summary>
        /// <param name="previousSequenceNumber">Previous sequence number.</param>
        /// <returns></returns>
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // Task polling is refused, so callers relying on sequence numbers must handle this
            // exception for legacy recorders.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Get all recorder tasks with status pending or stop requested.
        /// </summary>
        /// <returns>List of server tasks.</returns>
        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Update status data.
        /// </summary>
        /// <param name="infoType">Information type.</param>
        /// <param name="data">Data.</param>
        public override void UpdateStatusData(string infoType, string data)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }


        /// <summary>
        /// Sends the command to the recording server.
        /// Note worthy, unless an exception is thrown by the recording server,
        /// the command is considered sent as the call to the recording server is synchronous.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="callContextInfo">Call context info.</param>
        protected override void SendCommandToRecorder(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // Always true for this entry; the translator is told every command sent here is
            // internal.
            bool isInternal = true;
            // A false result means the translator has no mapping for this command type; the
            // command is logged and dropped, not retried or answered.
            if (!CommandTranslator133.Translate(command, proxyObject, callContextInfo, isInternal))
            {
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {0}; Type: {1}; Token: {2}", RecorderId, command.GetType().Name, command.Token);
            }
        }

        /// <summary>
        /// Sends the response to the recording server.
        /// Note worthy, unless an exception is thrown by the recording server,
        /// the response is considered sent as the call to the recording server is synchronous.
        /// </summary>
        /// <param name="response">The response.</param>
        protected override void SendResponseToRecorder(ResponseBase response)
        {
            // A response with no 1.3.3 mapping is logged and dropped, so the recorder never hears
            // of that token.
            if (!ResponseTranslator133.Translate(response, proxyObject))
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {0}; Token: {1}", response.GetType().Name, response.Token);
            }
        }

        /// <summary>
        /// Determines whether the connection to the recording server is alive.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the connection to the recording server is alive; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsConnectionAlive()
        {
            // A remote call itself, so a dead link can throw instead of returning false.
            return proxyObject.IsConnectionAlive();
        }

    }
}
