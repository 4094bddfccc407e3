using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Linq;
using System.ServiceModel;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.AdditionalConfigurationGroups;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Integration.ServerInformation;
using VideoOS.LogServer.Communication;
using VideoOS.Management.Common;
using VideoOS.Server.Recorder;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Interface to interact with MeltaLio Recording Server (version 1.2)
    /// </summary>
    class ServerCommObject112 : ServerCommObjectBase, IServerComm112
    {
        /// <summary>
        /// Interface with Recorder specific to a version
        /// </summary>
        /// <param name="commManager">Recorder Communication Manager Instance</param>
        public ServerCommObject112(RecorderCommManager commManager, Guid serviceId)
            : base(commManager, serviceId)
        {
        }

        #region IServerComm112 Implementation

        /// <summary>
        /// Receive response of commands sent to Recorder.
        /// 
        /// This response contains the information about the response of a previously
        /// sent command. The token is used to identify which command the response is 
        /// a response to.
        /// 
        /// When a response is sent from the recording server, all the features of
        /// this communication object should be tried to execute/transfer, since this
        /// is expected to be the last response from the recorder.
        /// </summary>
        /// <param name="response">Response from the recording server.</param>
        public void SendResponse(ResponseBase response)
        {
            // A recorder that the manager no longer knows is ignored, so its response is dropped
            // without any error going back to the caller. Every other exception from the manager
            // still reaches the caller.
            try
            {
                // The response goes out with the token it already carries. Unlike ProcessResponse,
                // this method does not overwrite that token.
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        /// <summary>
        /// Verify that the configuration of the recorder is compatible with this server.
        /// </summary>
        /// <returns>True if compatible.</returns>
        public bool IsConfigurationCompatible()
        {
            // Recorders using this interface version are always reported as incompatible, whatever
            // their configuration holds.
            return false;
        }

        /// <summary>
        /// Get the current configuration versions.
        /// </summary>
        /// <param name="serviceId">The recorder service id.</param>
        /// <returns>Configuration versions.</returns>
        public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
        {
            // This and every other NotSupportedException here marks an operation this interface
            // version does not offer. The exception reaches the caller instead of being swallowed,
            // so the recorder learns that the call had no effect.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Gets the complete configuration for the recording server. Returns it without backup 
        /// of local recording databases (empty databases with same current version will be created).
        /// </summary>
        /// <param name="recorderServiceId">The recorder service id.</param>
        /// <param name="configDto">if set to <c>true</c> get configuration data end an output parameter.</param>
        /// <param name="secutityDto">if set to <c>true</c> get security data as an output parameter.</param>
        /// <returns>The complete configuration, including both static configuration and the dynamic configuration items overridden.</returns>
        /// <exception cref="VersionNotSupportedException"> The version of the server/recorder is not supported </exception>
        /// <exception cref="FaultException{CommunicationFaultException}">Communication error</exception>
        /// <exception cref="FaultException{ArgumentException}">Sent argument invalid</exception>
        public CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool secutityDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Gets the security token for the specified token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public SecurityTokenWithServerTimeDto2 GetSecurityToken(string token)
        {
            // Only RecorderNotFoundException is caught, so any other failure while getting the
            // token reaches the caller.
            try
            {
                return RecorderCommManager.GetSecurityToken(ServiceId, token);
            }
            catch (RecorderNotFoundException)
            {
                // Callers must handle a null token, which means the recorder is no longer known to
                // the manager. It does not mean the token was refused.
                return null;
            }
        }

        /// <summary>
        /// Sets the recorder specific configuration overriding exsting configuration
        /// </summary>
        /// <param name="recorderId">The recorder service identifier.</param>
        /// <param name="recorderSpecificConfiguration">The recorder specific settings.</param>
        /// <returns>Result</returns>
        public ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Log one or more message entries from a recording server.
        /// </summary>
        /// <param name="logEntries">Log entries.</param>
        public void Log(LogEntry[] logEntries)
        {
            // Log entries from a recorder the manager no longer knows are discarded without any
            // notice.
            try
            {
                RecorderCommManager.Log(ServiceId, logEntries);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        #endregion //IServerComm112 Implementation

        #region IServerComm104 implementation specific private methods

        /// <summary>
        /// This is the common path for every command forwarded from this endpoint. The caller's
        /// token is stamped on the command so that a later response carrying the same token can be
        /// matched to it.
        /// </summary>
        void ProcessCommand(Guid token, CommandBase command)
        {
            // The try covers the token assignment as well as the forwarding. Only an unknown
            // recorder is silenced here; any other exception still reaches the caller.
            try
            {
                // The token must be set before forwarding, because the manager receives the
                // command object with whatever token it holds at that moment.
                command.Token = token;
                RecorderCommManager.ProcessReceivedCommand(ServiceId, command);
            }
            catch (RecorderNotFoundException)
            {
            }
        }
        #endregion //IServerComm104 implementation specific private methods

        #region IServerComm104 Implementation

        /// <summary>
        /// Send a multi source notification from the recording server.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="notificationProfileId">The notification id.</param>
        /// <param name="ruleId">The rule id.</param>
        /// <param name="eventTypeId">The event id.</param>
        /// <param name="triggerId">The trigger id.</param>
        /// <param name="recorderId">The recorder service id.</param>
        /// <param name="sourceIds">List of source ids. (cameras etc)</param>
        /// <param name="sourceGroupIds">List of source group ids.</param>
        /// <param name="time">The time.</param>
        public void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
        {
            ProcessCommand(token, new SendMultiNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceIds, sourceGroupIds, time));
        }

        /// <summary>
        /// Send a notification from the recording server.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="notificationProfileId">The notification id.</param>
        /// <param name="ruleId">The rule id.</param>
        /// <param name="eventTypeId">The event id.</param>
        /// <param name="triggerId">The trigger id.</param>
        /// <param name="recorderId">The recorder service id.</param>
        /// <param name="sourceId">The source id. (camera etc)</param>
        /// <param name="time">The time.</param>
        public void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time)
        {
            // The single-source form carries an empty source-group array rather than null, so the
            // command always has a group list to work with.
            ProcessCommand(token, new SendNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceId, new Guid[0], time));
        }

        /// <summary>
        /// Matrix set a camera view
        /// </summary>
        /// <param name="token">Token used to identify the command message</param>
        /// <param name="matrixId">The ID of the matrix to which a camera must be sent.</param>
        /// <param name="deviceIds">The camera or microphone to set in the view. The view is determined by the previously selected (matrix select command), and each new matrix set command will set the next free view item. If more cameras can no longer fit in the view, the first one will be replaced.</param>
        public void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds)
        {
            ProcessCommand(token, new SetMatrixViewCommand(matrixId, deviceIds));
        }

        /// <summary>
        /// VideoWall operation
        /// </summary>
        /// <param name="token">Token used to identify the command message</param>
        /// <param name="operationType">Type of operation</param>
        /// <param name="videoWallId">VideoWall ID</param>
        /// <param name="monitorId">Monitor ID</param>
        /// <param name="presetId">Preset ID</param>
        /// <param name="viewId">Used in combination with SetViewInViewItem or ReviewCamera</param>
        /// <param name="layoutId">Used in combination with SetLayout</param>
        /// <param name="viewPosition">Used in combination with SetViewInViewItem or ReviewCamera</param>
        /// <param name="deviceIds">List of Device identifiers (cameras etc.) Used in combination with ShowDevice command</param>
        /// <param name="deviceGroupIds">List og device group identifiers (cameras groups etc) used in combination with ShowDevice command</param>
        /// <param name="monitorText">Supply text to the command</param>
        public void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId,
                                       int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText)
        {
            // The operation type arrives as a wire DTO and is converted to the internal operation
            // value before the command is built.
            ProcessCommand(token, new VideoWallCommand(operationType.ToVideoWallOperation(), videoWallId, monitorId, presetId, viewId, layoutId, viewPosition, deviceIds, deviceGroupIds, monitorText));
        }

        /// <summary>
        /// Activate a user defined event specified by name on the remote site specified.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="siteId">The site.</param>
        /// <param name="userDefinedEventName">Name of the user defined event.</param>
        public void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName)
        {
            ProcessCommand(token, new ActivateUserDefinedEventOnRemoteSiteCommand(siteId, userDefinedEventName));
        }

        /// <summary>
        /// Report media status every now and then.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="status">The status.</param>
        public void ReportMediaStatus(Guid token, MediaStatusEntry[] status)
        {
            ProcessCommand(token, new ReportMediaStatusCommand(status));
        }

        /// <summary>
        /// Report media committed to database.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        public void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Report recording state live/not live
        /// </summary>
        /// <param name="token">The token</param>
        /// <param name="deviceId">The device id</param>
        /// <param name="isManualRecording">Manual recording is true, external recording is false</param>
        public void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording)
        {
            ProcessCommand(token, new ReportManualRecordingStateCommand(deviceId, isManualRecording));
        }

        /// <summary>
        /// Edge Storage Job Update sent to the Management Server
        /// </summary>
        /// <param name="token">The token</param>
        /// <param name="deviceId">The device id</param>
        /// <param name="startTime">Start Time Of Job</param>
        /// <param name="endTime">End Time Of Job</param>
        public void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Command received to add bookmark into the system
        /// </summary>
        /// <param name="token">Token value to identify the action</param>
        /// <param name="deviceIds">The list of devices (cameras..) for whom bookmark references</param>
        /// <param name="header">Bookmark header field</param>
        /// <param name="description">Description of the bookmark</param>
        /// <param name="timeTrigged">The time the bookmark request was made</param>
        /// <param name="timeBefore">The timespan before (negative timespan value) time triggered. That has to be included in the bookmark</param>
        /// <param name="timeAfter">The timespan before (positive timespan value) the time triggered. That has to be included in the bookmark </param>
        public void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            ProcessCommand(token, new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter));
        }

        /// <summary>
        /// Command received to update recorder status details into the system
        /// </summary>
        /// <param name="token">Token value to identify the action</param>
        /// <param name="serviceId">The Id of service for which the status update has been made.</param>
        /// <param name="recorderStatus">Status Info</param>
        public void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatus recorderStatus)
        {
            // The recorder status is converted to the internal form before it is forwarded. The
            // serviceId passed in is the one the command carries, while ServiceId is still used
            // for routing.
            ProcessCommand(token, new UpdateRecorderStatusCommand(serviceId, ConvertRecorderStatus(recorderStatus)));
        }

        /// <summary>
        /// Command to update readonly hardware settings.
        /// </summary>
        /// <param name="token">Token value to identify the action.</param>
        /// <param name="hardwareId">Caller id.</param>
        /// <param name="updatedSettingsXml">Updated readonly report in xml.</param>
        public void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Command received to execute given rule actions. This are action which are executed for given recording server
        /// (i.e. start/stop recording)
        /// </summary>
        /// <param name="token">Token value to identify the action</param>
        /// <param name="recorderSourceId">The Id of recorder for which the action must be performed</param>
        /// <param name="ruleActionsRequests">List of requests with the details of action to be performed</param>
        /// <param name="senderTimeUtc">The time at which this command was sent</param>
        public void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc)
        {
            // A null array is rejected here rather than being forwarded. An empty array passes
            // this check and produces a command with no actions.
            if (ruleActionsRequests == null)
                throw new ArgumentNullException(nameof(ruleActionsRequests));
            // The converted array has the same length and order as the input, so request i always
            // maps to entry i.
            var ruleActionExecutionRequeststs = new RuleActionExecutionRequest[ruleActionsRequests.Length];
            for (int i = 0; i < ruleActionsRequests.Length; i++)
            {
                var dto = ruleActionsRequests[i];
                ruleActionExecutionRequeststs[i] = RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(dto);
            }
            // SenderUtcTime is set through the initializer rather than the constructor, so it is
            // already on the command before ProcessCommand stamps the token and forwards it.
            ProcessCommand(token, new ExecuteRuleActionsCommand(recorderSourceId, ruleActionExecutionRequeststs) { SenderUtcTime = senderTimeUtc });
        }

        /// <summary>
        /// Command to update the Hardware Driver version for the specified Hardware Unit/s
        /// </summary>
        /// <param name="token">Token value to identify the action/s</param>
        /// <param name="systemConfiguration">Updated System Configuration containing the updated Hardware/s driver version information</param>
        public void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Command received to trigger an event as a global action (effective throughout the system MeltaLio system)
        /// </summary>
        /// <param name="token">Token value to identify the action</param>
        /// <param name="recorderSourceId">The Id of recorder for which the action must be performed</param>
        /// <param name="triggerEvent">Details about the trigger</param>
        public void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent)
        {
            // The trigger DTO is converted to the internal trigger event before the global command
            // is built.
            ProcessCommand(token, new TriggerEventAsGlobalCommand(recorderSourceId, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        /// <summary>
        /// Command received to activate Archive Storage for recorder.
        /// </summary>
        /// <param name="token">Token value to identify the action/s</param>
        /// <param name="callContextInfo">Context of RS which initiated archiving.</param>
        /// <param name="archiveStorageId">Identifier of Archive Storage for which archiving should be activated.</param>
        public void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId)
        {
            ProcessCommand(token, new ActivateArchivingCommand(archiveStorageId));
        }

        /// <summary>
        /// Command received to trigger given DRARIVEL action on to the given targets
        /// </summary>
        /// <param name="token">Token value to identify the action</param>
        /// <param name="actionId">The Id of action to be performed</param>
        /// <param name="actionName">Name of the action to perform</param>
        /// <param name="targets">Targets list on which the action must be performed</param>
        /// <param name="triggerEvent">Details about the trigger</param>
        public void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent)
        {
            // The trigger DTO is converted in the same way as in TriggerEventAsGlobal, so both
            // command kinds carry an internal trigger event.
            ProcessCommand(token, new DRARIVELActionExecuteCommand(actionId, actionName, targets, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        /// <summary>
        /// Command received to trigger given DRARIVEL action on to the given targets and targets2
        /// </summary>
        /// <param name="token">Token value to identify the action</param>
        /// <param name="actionId">The Id of action to be performed</param>
        /// <param name="actionName">Name of the action to perform</param>
        /// <param name="targets">Targets list on which the action must be performed</param>
        /// <param name="targets2">Second list of Targets on which the action must be performed</param>
        /// <param name="triggerEvent">Details about the trigger</param>
        public void DRARIVELAction2Execute(Guid token, Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent)
        {
            ProcessCommand(token, new DRARIVELAction2ExecuteCommand(actionId, actionName, targets, targets2, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        /// <summary>
        /// This is the common path for responses built from separate arguments. The token passed in
        /// overwrites whatever token the response object held before it is forwarded.
        /// </summary>
        void ProcessResponse(Guid token, ResponseBase response)
        {
            try
            {
                // The token must be assigned before forwarding, because the manager uses it to
                // find the command this response answers.
                response.Token = token;
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        /// <summary>
        /// Request succeeded response. 
        /// </summary>
        /// <param name="token">Token used to identify the command message</param>
        public void ProcessSuccessResponse(Guid token)
        {
            // The success and failure responses carry no payload; only the token ties them to a
            // command.
            ProcessResponse(token, new SuccessResponse());
        }

        /// <summary>
        /// Request failed response. 
        /// </summary>
        /// <param name="token">Token used to identify the command message</param>
        public void ProcessFailResponse(Guid token)
        {
            ProcessResponse(token, new FailResponse());
        }

        /// <summary>
        /// Bool response
        /// </summary>
        /// <param name="token">Token used to identify the command message</param>
        public void ProcessBoolResponse(Guid token, bool value)
        {
            ProcessResponse(token, new BoolResponse(value));
        }
        /// <summary>
        /// Send an error to the Management Server client that did originate the request.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="message">Message.</param>
        public void ProcessErrorResponse(Guid token, string message)
        {
            // When the recorder supplies only a message, the error response is given the code -1.
            // The overload below passes through the recorder's own code instead.
            ProcessResponse(token, new ErrorResponse(-1, message));
        }
        /// <summary>
        /// Send an error to the Management Server client that did originate the request.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="errorCode">Error code.</param>
        /// <param name="message">Message.</param>
        public void ProcessErrorResponse(Guid token, int errorCode, string message)
        {
            ProcessResponse(token, new ErrorResponse(errorCode, message));
        }

        /// <summary>
        /// Send an warning to the Management Server client that did originate the request.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="message">Message.</param>
        public void ProcessWarningResponse(Guid token, string message)
        {
            ProcessResponse(token, new WarningResponse(message));
        }

        /// <summary>
        /// Send an Exception to the Management Server client that did originate the request.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="exception">Exception.</param>
        public void ProcessExceptionResponse(Guid token, Exception exception)
        {
            ProcessResponse(token, new ExceptionResponse(exception));
        }
        /// <summary>
        /// Timeout response
        /// </summary>
        /// <param name="token">Token used to identify the command message</param>
        public void ProcessTimeoutResponse(Guid token)
        {
            ProcessResponse(token, new TimeoutResponse());
        }
        /// <summary>
        /// Hear beat response
        /// </summary>
        /// <param name="token">Token used to identify the command message</param>
        public void ProcessHeartbeatResponse(Guid token)
        {
            // A heartbeat is forwarded like any other response and is matched by its token.
            ProcessResponse(token, new HeartBeatResponse());
        }

        /// <summary>
        /// Send Hardware Discovery progress to client.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="scanResultXmlEncrypted">The polled stream data encrypted with CBC mode encryption.</param>
        public void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Process response from GetAbsolutePtzPosition command.
        /// A ptz position is either received from a camera or 0,0,0 is returned if no position can be obtained.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="deviceId">Inquired device ID</param>
        /// <param name="pan">Absolute pan position</param>
        /// <param name="tilt">Absolute tilt position</param>
        /// <param name="zoom">Absolute zoom position</param>
        public void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Requests a PTZ session (Reserve) for a camera.
        /// Requester (management server) needs to hold the session token to be able to use any PTZ permissions later. 
        /// There will be a response message when the operation is completed
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="ptzSessionInfo">The ptz reserve session information.</param>
        public void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Release a PTZ (Release) session for a back control.
        /// There will be a response message when the operation is completed
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="ptzSessionInfo">The ptz release session information.</param>
        public void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// A client supported response to indicate initialize of discovery component failed.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        public void ProcessInitializeDiscoveryComponentFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// A client supported response to indicate registration of a session failed.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        public void ProcessRegisterSessionFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// A client supported response to indicate start of a session failed.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        public void ProcessStartSessionFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// A client supported response to indicate use of discovery component failed.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        public void ProcessDiscoveryComponentFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Process the result of a HardwareSetupInformationRequestCommand in the Recording Server.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="hardwareSetupInformation">A complete description of the parameters required for setting up and configuring the hardware.</param>
        public void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// A client supported response to indicate hardware is already added.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        public void ProcessHardwareAlreadyAddedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// A client supported response to indicate that a hardware query resulted in a driver unsupported error.
        /// The Management Server will notify the client that added the hardware through an 'OnHardwareInitializedFailed callback'.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="productName">The product name reported from the external system.</param>
        /// <param name="productVersion">The product version reported from the external system.</param>
        /// <param name="errorCode">Contains an responseCode flag indicating the error.
        /// The error (see <see cref="HardwareStatus"/> values) will be embedded in the 'OnHardwareInitializedFailed callback' to allow for end user error suggestions via DRARIVEL.</param>
        public void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// A client supported response to indicate that a hardware query resulted in an error.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="errorCode">Hardware status error code.</param>
        /// <param name="errorMessage">Hardware error message.</param>
        public void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, string errorMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// A client supported response with the result of a synchronization of device presets with the controller.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="presetsXml">Device presets xml.</param>
        public void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Get archive information for a specific archive.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="databaseResponseArchiveInformation">Archive information</param>
        public void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation)
        {
            // The DTO is converted to the internal response type first, and then the token is
            // stamped by ProcessResponse.
            DatabaseResponseArchiveInformation response = DatabaseResponseArchiveInformationDto.CreateDatabaseResponseArchiveInformation(databaseResponseArchiveInformation);
            ProcessResponse(token, response);
        }
        /// <summary>
        /// Create an archive
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="databaseResponseCreateArchive">Create archive response</param>
        public void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive)
        {
        }

        /// <summary>
        /// Create a storage with archives
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="databaseResponseCreateStorage">Create storage response</param>
        public void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage)
        {
        }

        /// <summary>
        /// Verify archive path does not conflict in recording server
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="databaseResponseVerifyArchivePath">Verify archive path response</param>
        public void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath)
        {
        }

        /// <summary>
        /// Verify storage path does not conflict in recording server
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="databaseResponseVerifyStoragePath">Verify storage path response</param>
        public void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath)
        {
        }

        /// <summary>
        /// Get disk usage for an archive
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="databaseResponseDiskUsage">Disk usage response</param>
        public void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage)
        {
            // The DTO is converted before the token is attached and the response is forwarded.
            DatabaseResponseDiskUsage response = DatabaseResponseDiskUsageDto.CreateDatabaseResponseDiskUsage(databaseResponseDiskUsage);
            ProcessResponse(token, response);
        }

        /// <summary>
        /// Get total disk usage for all archives.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="databaseResponseDiskUsages">Disk usages response</param>
        public void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages)
        {
            // The DTO is converted before the token is attached and the response is forwarded.
            DatabaseResponseDiskUsages response = DatabaseResponseDiskUsagesDto.CreateDatabaseResponseDiskUsages(databaseResponseDiskUsages);
            ProcessResponse(token, response);
        }

        /// <summary>
        /// Get Live databas track ids with server identifiers where track identifier are not available in media database
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="databaseResponseTrackIdsWithoutMediaOnRecorder">Response with track ids without media.</param>
        public void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder)
        {
            // The DTO is converted before the token is attached and the response is forwarded.
            DatabaseResponseTrackIdsWithoutMediaOnRecorder response = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.CreateDatabaseResponseTrackIdsWithoutMediaOnRecorder(databaseResponseTrackIdsWithoutMediaOnRecorder);
            ProcessResponse(token, response);
        }

        /// <summary>
        /// A Management Server client response with the result of an evidence lock action
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param> 
        /// <param name="operationDto">The evidence lock action specified.</param>
        /// <param name="statusDto">The evidence lock response status code.</param>
        /// <param name="message">The evidence lock response message.</param>
        /// <param name="failedDevicesDto">Devices (camera's/microphone's) failing evidence lock related action completion and the reason for failure.</param>
        /// <param name="stickerSizesDto">The locked track size for each device.</param>
        public void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operationDto, EvidenceLockResponseStatusDto statusDto, string message,
            Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto, StickerSizeDto[] stickerSizesDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Management Server client, report the result of device database backup (DBB) of an evidence lock action
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="restoreDataDto">The restore data for each device where action were successful.</param>
        /// <param name="statusDto">The evidence lock response status code.</param>
        public void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreDataDto, RestoreEvidenceLockResponseStatusDto statusDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Management Server client, receives response with the result of queries drives command sent to the Recording Server.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="serverFileSystemResponseStatusDto">The status code.</param>
        /// <param name="message">The status message.</param>
        /// <param name="drives">The drives.</param>
        public void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives)
        {
            // The status, message and drive list are combined into one internal response before it
            // is forwarded.
            ServerFileSystemResponseQueryDrives response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDrives(serverFileSystemResponseStatusDto, message, drives);
            ProcessResponse(token, response);
        }

        /// <summary>
        /// Management Server client, receives response with the result of query directories command sent to the Recording Server.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="serverFileSystemResponseStatusDto">The status code.</param>
        /// <param name="message">The status message.</param>
        /// <param name="directories">The directories.</param>
        public void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories)
        {
            // The status, message and directory list are combined into one internal response
            // before it is forwarded.
            ServerFileSystemResponseQueryDirectories response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDirectories(serverFileSystemResponseStatusDto, message, directories);
            ProcessResponse(token, response);
        }

        /// <summary>
        /// Management Server client,receives response with the result of create directory command sent to the Recording Server.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="serverFileSystemResponseStatusDto">The status code.</param>
        /// <param name="message">The status message.</param>
        public void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message)
        {
            // The status and message are combined into one internal response before it is
            // forwarded.
            ServerFileSystemResponseCreateDirectory response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseCreateDirectory(serverFileSystemResponseStatusDto, message);
            ProcessResponse(token, response);
        }

        /// <summary>
        /// Process a prepare move hardware response from the recording server.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="deviceTracksWithLiveTable">Devices that have live tables.</param>
        public void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable)
        {
            // Each DTO is mapped to a DeviceTrackId with its device and track ids. A null array
            // throws from Select, and that exception is not caught by ProcessResponse.
            PrepareMoveHardwareResponse r = new PrepareMoveHardwareResponse(deviceTracksWithLiveTable.Select(t => new DeviceTrackId(t.DeviceId, t.TrackId)));
            ProcessResponse(token, r);
        }

        /// <summary>
        /// A client supported response containing all automatic discovered cameras for one or more selected RS.
        /// </summary>
        /// <param name="token">Token used to identify the command message.</param>
        /// <param name="discoveries">List of discoveries from one or more discovery components.</param>
        public void ProcessAutomaticDiscoveryResponse(Guid token, IEnumerable<AutomaticScanResultDto> discoveries)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Gets a list of available tasks registered in the system for the requested recorder. (Uses SQL server polling mechanism)
        /// </summary>
        /// <param name="serviceId">The recorder service Guid</param>
        /// <param name="previousSequenceNumber">The previous sequence number</param>
        /// <returns>Returns a list of server tasks</returns>
        public ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Gets a list of available tasks registered in the system for the requested recorder and which have been requested to stop. (Uses SMTP polling mechanism)
        /// </summary>
        /// <remarks>Tasks are still being maintained on the management server via GetRecorderTasks until they are removed from a recording server by calling RemoveRecorderTask  or cancelled /terminated.</remarks>
        /// <param name="serviceId">The recorder service Guid</param>
        /// <returns>Returns a list of server tasks</returns>
        public ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Removes a task from the management server list of tasks for the recording server. The supplied task id must be one previously received from the management server via the call to GetRecorderTasks or GetRecorderTasksWithPendingStop
        /// </summary>
        /// <param name="taskId">The task ID.</param>
        public void RemoveRecorderTask(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Updates the task progress for a remote task.
        /// </summary>
        /// <param name="taskId">The task Id.</param>
        /// <param name="percentComplete">The percent complete.</param>
        /// <param name="details">The details.</param>
        /// <param name="status">The status.</param>
        /// <param name="endTime">The end time.</param>
        public void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Sets a Failed return code on the task with the supplied taskid
        /// </summary>
        /// <param name="taskId">The task ID.</param>
        /// <param name="description">The description.</param>
        /// <param name="isFatal">Is it a fatal error.</param>
        /// <param name="exceptionMessage">The exception message.</param>
        public void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Sets a Succeeded return code on the task with the supplied taskid
        /// </summary>
        /// <param name="taskId">The task Id.</param>
        /// <param name="result">The result.</param>
        public void RecorderTaskSucceeded(long taskId, string result)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Sets a Stopped return code on the task with the supplied taskid
        /// </summary>
        /// <param name="taskId">The task Id.</param>
        public void RecorderTaskStopped(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Promote password that is on waiting for encryption to the encryption read password.
        /// </summary>
        /// <param name="recordingStorageId">The recording storage id.</param>
        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Receive data related to recorder status information provided by recorder
        /// </summary>
        /// <param name="serviceId">The recorder id of the recorder sending information.</param>
        /// <param name="infoType">Type of data being passed.</param>
        /// <param name="data">The actual data.</param>
        public void UpdateRecorderStatusData(Guid serviceId, string infoType, string data)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Filters the tracks to those that should not have media on the recorder. Addition dependencies are taken into account, i.e recordings from motion.
        /// </summary>
        /// <param name="recorderId">The recorder service Guid.</param>
        /// <param name="trackIds">The track ids to check if media has been deleted.</param>
        /// <returns></returns>
        public Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #endregion //IServerComm104 Implementation

    }
}
