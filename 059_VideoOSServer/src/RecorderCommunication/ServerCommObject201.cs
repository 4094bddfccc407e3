using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Access object for calls from version 2.0.1 recording servers
    /// </summary>
    internal class ServerCommObject201 : ServerCommObjectBase, IServerComm201
    {
        /// <summary>
        /// Inject dependencies
        /// </summary>
        public ServerCommObject201(RecorderCommManager commManager, Guid serviceId) : base(commManager, serviceId)
        {
        }

        /// <summary>
        /// Recorder sends response to manager (Synchronous)
        /// </summary>
        /// <param name="response">Response to send</param>
        /// <remarks>Recorders call this to send response to previously requested commands. Management Server sends this to Recording Servers responding to previous command.
        /// The thread calling this function is kept to execute the command and send back the response.</remarks>
        public void SendResponse(ResponseBase response)
        {
            try
            {
                // The response goes through unchanged, so its Token must already be set by the
                // caller. ProcessResponse below sets the token itself instead.
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
                // ignore this response, no Server to send it to anymore
            }
        }

        /// <summary>
        /// Check if the recorders configuration is comaptibale with the serevr version
        /// </summary>
        /// <returns></returns>
        public bool IsConfigurationCompatible()
        {
            // This always returns false, so a 2.0.1 recorder is always told its configuration does
            // not match this server.
            return false;
        }

        /// <summary>
        /// Get the current version of the configuration
        /// </summary>
        /// <param name="serviceId"></param>
        /// <returns></returns>
        public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
        {
            // Configuration version tracking is refused for 2.0.1 recorders with
            // NotSupportedException, like every other newer operation in this class.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Get the complete configuration
        /// </summary>
        /// <param name="recorderServiceId">The recorder service to get the configuration for</param>
        /// <param name="configDto">Is the client interested in the central managed configuration data</param>
        /// <param name="secutityDto">Is the client interested in the locally managed seecurity data</param>
        /// <returns>On the recording server, the configuration and security part are determined by the parameters</returns>
        public CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool secutityDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Ask manager if token is valid
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        /// <remarks>Recording Servers ask Management Server if a client's token is valid.</remarks>
        public SecurityTokenWithServerTimeDto2 GetSecurityToken(string token)
        {
            try
            {
                return RecorderCommManager.GetSecurityToken(ServiceId, token);
            }
            catch (RecorderNotFoundException)
            {
                // ignore this command, no Server to execute it anymore
            }
            // This is reached only when the recorder is no longer registered. Callers get null
            // instead of a token and must treat it as "no valid token".
            return null;
        }

        /// <summary>
        /// Dynamicly update recorder with specific configuration
        /// </summary>
        /// <param name="recorderId">The recorder service to get the configuration for</param>
        /// <param name="recorderSpecificConfiguration">recorder specific configuration</param>
        public ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Log entries to Management Server logging
        /// </summary>
        /// <param name="logEntries">Messages to log</param>
        public void Log(LogEntry[] logEntries)
        {
            try
            {
                RecorderCommManager.Log(ServiceId, logEntries);
            }
            catch (RecorderNotFoundException)
            {
                // ignore this command, no Server to execute it anymore
            }
        }

        /// <summary>
        /// Processes the command.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="command">The command.</param>
        private void ProcessCommand(Guid token, CommandBase command)
        {
            try
            {
                // The token must be set before the command is handed on, because the manager
                // receives only the command and the service id.
                command.Token = token;
                // RecorderNotFoundException is swallowed because a recorder removed meanwhile has
                // nowhere to run the command. Any other exception goes back to the calling
                // recorder.
                RecorderCommManager.ProcessReceivedCommand(ServiceId, command);
            }
            catch (RecorderNotFoundException)
            {
                // ignore this command, no Server to execute it anymore
            }
        }

        /// <summary>
        /// Inform manager of a change in event subscription state
        /// </summary>
        /// <param name="serviceId">ID of server with change</param>
        /// <param name="eventSubscriptionState">Has anyone subscribed to one or more events</param>
        /// <remarks>Recording Servers tell Management Server that SOAP event subscription state has changed.</remarks>
        public void EventSubscriptionStateChanged(Guid serviceId, bool eventSubscriptionState)
        {
            try
            {
                // This uses the serviceId passed by the caller, not this object's own ServiceId,
                // so the state change is recorded against whichever server the recorder names.
                RecorderCommManager.UpdateEventSubscriptionState(serviceId, eventSubscriptionState);
            }
            catch (RecorderNotFoundException)
            {
                // ignore this command, no Server to execute it anymore
            }
        }

        /// <summary>
        /// The recorder sends a multi notification to be performed.
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="notificationProfileId">The notification profile id.</param>
        /// <param name="ruleId">The rule id.</param>
        /// <param name="eventTypeId">The event type id.</param>
        /// <param name="triggerId">The trigger id.</param>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="sourceIds">The source ids.</param>
        /// <param name="sourceGroupIds">The source group ids.</param>
        /// <param name="time">The time it was trigged.</param>
        public void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId,
                                    Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
        {
            ProcessCommand(token, new SendMultiNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceIds, sourceGroupIds, time));
        }

        /// <summary>
        /// The recorder sends a notification to be performed.
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="notificationProfileId">The notification profile id.</param>
        /// <param name="ruleId">The rule id.</param>
        /// <param name="eventTypeId">The event type id.</param>
        /// <param name="triggerId">The trigger id.</param>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="sourceId">The source id.</param>
        /// <param name="time">The time trigger.</param>
        public void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId,
                                     Guid sourceId, DateTime time)
        {
            // A single-source notification becomes a notification command with one source id and
            // an empty source-group array. The array is never null here.
            ProcessCommand(token, new SendNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceId, new Guid[0], time));
        }

        /// <summary>
        /// Set matrix devices and simulate that the users 'send' push video calls.
        /// To set all cameras use deviceIds set to null.
        /// To clear all cameras use an empty lsit.
        /// To improve performance the recorders that uses the matrix should be set.
        /// This is done using SetLiveSource with the LiveSourceContent.MatrixLive live content using
        /// any combination of DeviceGroupId, IncludeSubGroups, DeviceIds or RecorderIds.
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="matrixId">Identifier of the matrix</param>
        /// <param name="deviceIds">List of device id's</param>
        public void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds)
        {
            // deviceIds is passed through unchanged, so null and empty keep their separate
            // meanings: null sets all cameras, an empty array clears them.
            ProcessCommand(token, new SetMatrixViewCommand(matrixId, deviceIds));
        }

        /// <summary>
        /// Videowall operation.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="operationType"></param>
        /// <param name="videoWallId">Video wall id</param>
        /// <param name="monitorId">Monitor id</param>
        /// <param name="presetId">Preset id</param>
        /// <param name="viewId">View id</param>
        /// <param name="layoutId">The layout id</param>
        /// <param name="viewPosition">The view postion</param>
        /// <param name="deviceIds">Device id's</param>
        /// <param name="deviceGroupIds">Device group id's</param>
        /// <param name="monitorText">The monitor text</param>
        public void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText)
        {
            // The wire DTO operation type is converted to the internal video wall operation before
            // the command is built. All other arguments pass through unchanged.
            CommonCommandBase command = new VideoWallCommand(VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToVideoWallOperation(operationType), videoWallId, monitorId, presetId, viewId, layoutId, viewPosition, deviceIds, deviceGroupIds, monitorText);

            ProcessCommand(token, command);
        }

        /// <summary>
        /// Activates a user defined event on a remote site
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="siteId">The site id.</param>
        /// <param name="userDefinedEventName">Name of the User definied event.</param>
        public void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName)
        {
            // The user-defined event is identified by name only, so the name must match on the
            // remote site.
            ProcessCommand(token, new ActivateUserDefinedEventOnRemoteSiteCommand(siteId, userDefinedEventName));

        }

        /// <summary>
        /// Reports the media status.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="status">The status.</param>
        public void ReportMediaStatus(Guid token, MediaStatusEntry[] status)
        {
            ProcessCommand(token, new ReportMediaStatusCommand(status));
        }

        /// <summary>
        /// Reports the media committed to database.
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
        /// Reports the manual recording state.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="isManualRecording">is manual recording.</param>
        public void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording)
        {
            ProcessCommand(token, new ReportManualRecordingStateCommand(deviceId, isManualRecording));
        }

        /// <summary>
        /// Updates the Edge job (if it exists) for the specified device.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        public void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Adds a bookmark from an external integration
        /// </summary>
        public void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            // The bookmark window is passed as offsets around timeTrigged. For example, a trigger
            // at 12:00:00 with 10 s before and 20 s after covers 11:59:50 to 12:00:20, assuming
            // the command applies the offsets this way.
            ProcessCommand(token, new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter));
        }

        /// <summary>
        /// updates the recorder status.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="serviceId">ID of server with change</param>
        /// <param name="recorderStatus">New status of the recorder.</param>
        public void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatusesDto recorderStatus)
        {
            // The status DTO is converted to the internal statuses type. The serviceId argument,
            // not this object's ServiceId, names the recorder in the command.
            ProcessCommand(token, new UpdateRecorderStatusCommand(serviceId, VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToRecorderStatuses(recorderStatus)));
        }

        /// <summary>
        /// Updates the readonly hardware settings.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="updatedSettingsXml">The updated settings XML.</param>
        public void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Execute RuleActions on rule in rule-engine - forwarded from rule-check go later via rule engine
        /// </summary>
        public void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests,
                                       DateTime senderTimeUtc)
        {
            // This check must come before .Length is read below. Without it, a null array would
            // surface as a NullReferenceException instead of a named argument error.
            if (ruleActionsRequests == null)
                throw new ArgumentNullException("ruleActionsRequests");

            // The result array has the same length and order as the input, so request i matches
            // DTO i. An empty input gives an empty command, which is still forwarded.
            var requests = new RuleActionExecutionRequest[ruleActionsRequests.Length];
            for (var i = 0; i < ruleActionsRequests.Length; i++)
            {
                RuleActionExecutionRequestDto ruleActionExecutionRequestDto = ruleActionsRequests[i];

                // Each DTO is converted on its own. If one conversion throws, the whole batch is
                // abandoned before anything is forwarded.
                requests[i] = RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(ruleActionExecutionRequestDto);
            }

            // The sender's UTC time is kept on the command so the rule engine can use the
            // recorder's timestamp rather than the time of arrival.
            var command = new ExecuteRuleActionsCommand(recorderSourceId, requests) { SenderUtcTime = senderTimeUtc };
            ProcessCommand(token, command);
        }

        /// <summary>
        /// Sends information about drivers to management component 
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="systemConfiguration">Contains information about the hardware drivers.</param>
        public void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Triggers an event in the event pipeline using the event trigger rule
        /// </summary>
        public void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent)
        {
            // The trigger DTO is converted to the internal trigger event before the command is
            // built.
            ProcessCommand(token, new TriggerEventAsGlobalCommand(recorderSourceId, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        /// <summary>
        /// ProcessCommand to activate archiving of old recordings.
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="callContextInfo">Call context information</param>
        /// <param name="archiveStorageId">Identifier of the archive storage</param>
        public void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId)
        {
            ProcessCommand(token, new ActivateArchivingCommand(archiveStorageId));
        }

        /// <summary>
        /// PRIBEZO Action executed from one of the Recording Servers in a Site or Federated site.
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="actionId">A string containing ActionID that will be executed.</param>
        /// <param name="actionName">A string when Action is shown on UI. null is also allowed - then action is shown with ActionID on UI.</param>
        /// <param name="targets">An array of Guids representing DeviceIDs of targets of the action.</param>
        /// <param name="triggerEvent">A TriggerEventDto containing information regarding the event, time and rule triggering the ProcessCommand.</param>
        public void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent)
        {
            // actionName may be null; the target ids are forwarded as given.
            ProcessCommand(token, new DRARIVELActionExecuteCommand(actionId, actionName, targets, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        /// <summary>
        /// Execute Action with two type of Targets on the Recording Server where target devices reside.
        /// </summary>
        public void DRARIVELAction2Execute(Guid token, Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent)
        {
            // The two target arrays are kept separate, so the command can tell the two kinds of
            // target apart.
            ProcessCommand(token, new DRARIVELAction2ExecuteCommand(actionId, actionName, targets, targets2, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        #region ProcessResponse methods

        /// <summary>
        /// Send response
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="response">The response to send</param>
        private void ProcessResponse(Guid token, ResponseBase response)
        {
            try
            {
                // The token is written onto the response before forwarding so the manager can
                // match it to the command that asked for it. The response object is changed in
                // place.
                response.Token = token;
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
                // ignore this response, no Server to send it to anymore
            }
        }
        /// <summary>
        /// Process a success response
        /// </summary>
        /// <param name="token">The response token</param>
        public void ProcessSuccessResponse(Guid token)
        {
            // Success, fail, timeout and heartbeat responses carry no data beyond the token.
            ProcessResponse(token, new SuccessResponse());
        }

        /// <summary>
        /// Process a fail response
        /// </summary>
        /// <param name="token">The response token</param>
        public void ProcessFailResponse(Guid token)
        {
            ProcessResponse(token, new FailResponse());
        }

        /// <summary>
        /// Process a bool response
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="value">Bool value</param>
        public void ProcessBoolResponse(Guid token, bool value)
        {
            ProcessResponse(token, new BoolResponse(value));
        }

        /// <summary>
        /// Process an error response
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="message">Error message</param>
        public void ProcessErrorResponse(Guid token, string message)
        {
            // This overload always sends error code -1 with the message.
            ProcessResponse(token, new ErrorResponse(-1, message));  // -1 is a code not in use (yet)
        }

        /// <summary>
        /// Process an error response
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="errorCode">Error code</param>
        /// <param name="message">Thre message to go with the response</param>
        public void ProcessErrorResponse(Guid token, int errorCode, string message)
        {
            ProcessResponse(token, new ErrorResponse(errorCode, message));
        }

        /// <summary>
        /// Process a warning response
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="message">Warning message</param>
        public void ProcessWarningResponse(Guid token, string message)
        {
            ProcessResponse(token, new WarningResponse(message));
        }

        /// <summary>
        /// Process an exception response
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="exception">Exception</param>
        public void ProcessExceptionResponse(Guid token, Exception exception)
        {
            // The exception object itself is wrapped and forwarded.
            ProcessResponse(token, new ExceptionResponse(exception));
        }

        /// <summary>
        /// Process an timeout response
        /// </summary>
        /// <param name="token">The response token</param>
        public void ProcessTimeoutResponse(Guid token)
        {
            ProcessResponse(token, new TimeoutResponse());
        }

        /// <summary>
        /// Process a heartbeat response
        /// </summary>
        /// <param name="token">The response token</param>
        public void ProcessHeartbeatResponse(Guid token)
        {
            ProcessResponse(token, new HeartBeatResponse());
        }

        /// <summary>
        /// Process a device scan progress response
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="scanResultXmlEncrypted">Represents all devices the client has scanned for so far</param>
        public void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted)
        {
            // Scan progress, PTZ, discovery and hardware setup responses are refused for 2.0.1
            // recorders.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Process a position ptz response
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="deviceId">The device id</param>
        /// <param name="pan">Ptz pan</param>
        /// <param name="tilt">Ptz tilt</param>
        /// <param name="zoom">Ptz zoom</param>
        public void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Process a ptz reserve session command
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="ptzSessionInfo">Ptz info</param>
        public void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Process a ptz release session
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="ptzSessionInfo">Ptz info</param>
        public void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response to InitializeDiscoveryComponent command
        /// </summary>
        /// <param name="token">The response token</param>
        public void ProcessInitializeDiscoveryComponentFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response to RegisterSession command
        /// </summary>
        /// <param name="token">The response token</param>
        public void ProcessRegisterSessionFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response to StartSession command
        /// </summary>
        /// <param name="token">The response token</param>
        public void ProcessStartSessionFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response to DiscoveryComponent
        /// </summary>
        /// <param name="token">The response token</param>
        public void ProcessDiscoveryComponentFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response to AddHardware, ReplaceHardware and ValidateHardware
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="hardwareSetupInformation">Information to processing the hardware setup</param>
        public void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response to AddHardware, ReplaceHardware and ValidateHardware
        /// </summary>
        /// <param name="token">The response token</param>
        public void ProcessHardwareAlreadyAddedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response to AddHardware, ReplaceHardware and ValidateHardware
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="productName">The name of the unsupported product found</param>
        /// <param name="productVersion">The version of the unsupported product found</param>
        /// <param name="errorCode">The errorcode from the recorder command</param>
        public void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response to AddHardware, ReplaceHardware and ValidateHardware
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="errorCode">The errorcode from the recorder command</param>
        /// <param name="errorMessage">More information about hardware setup error</param>
        public void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, string errorMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }


        /// <summary>
        /// Response to SynchronizeDevicePresetsResponse
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="presetsXml">Hardware presets</param>
        public void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response to GetHardwareNetworkSettings
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="hardwareId">Identifier of the hardware for which these settings applies</param>
        /// <param name="hardwareAddress">Network settings for the hardware (ip address or web address)</param>
        /// <param name="hardwarePort">Network settings for the hardware (port number)</param>
        /// <param name="defaultGateway">Network settings for the hardware (gateway address). For future use.</param>
        /// <param name="subnetMask">Network settings for the hardware (subnet mask). For future use.</param>
        public void ProcessGetHardwareNetworkSettingsResponse(Guid token, Guid hardwareId, string hardwareAddress, Int32? hardwarePort, string defaultGateway, string subnetMask)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response to GetHardwareUsersResponse
        /// </summary>
        /// <param name="token">The response token</param>
        /// <param name="responseDto">user information</param>
        public void ProcessGetHardwareUsersResponse(Guid token, GetHardwareUsersResponseDto responseDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response to GetDatabaseResponseArchiveInformation
        /// </summary>
        public void ProcessDatabaseResponseArchiveInformation(Guid token,
                                                              DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation)
        {
            // The wire DTO is converted to the internal response type before the token is
            // attached.
            var response = DatabaseResponseArchiveInformationDto.CreateDatabaseResponseArchiveInformation(databaseResponseArchiveInformation);
            ProcessResponse(token, response);
        }
        /// <summary>
        /// Response to GetDatabaseResponseDiskUsage
        /// </summary>
        public void ProcessDatabaseResponseDiskUsage(Guid token,
                                                     DatabaseResponseDiskUsageDto databaseResponseDiskUsage)
        {
            var response = DatabaseResponseDiskUsageDto.CreateDatabaseResponseDiskUsage(databaseResponseDiskUsage);
            ProcessResponse(token, response);
        }

        /// <summary>
        /// Response to GetDatabaseResponseDiskUsages
        /// </summary>
        public void ProcessDatabaseResponseDiskUsages(Guid token,
                                                      DatabaseResponseDiskUsagesDto databaseResponseDiskUsages)
        {
            var response = DatabaseResponseDiskUsagesDto.CreateDatabaseResponseDiskUsages(databaseResponseDiskUsages);
            ProcessResponse(token, response);
        }

        /// <summary>
        /// Response to queryTrackIdsWithoutMediaOnRecorder
        /// </summary>
        public void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token,
                                                      DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder)
        {
            var response = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.CreateDatabaseResponseTrackIdsWithoutMediaOnRecorder(databaseResponseTrackIdsWithoutMediaOnRecorder);
            ProcessResponse(token, response);
        }

        /// <summary>
        /// Response to GetResponseEvidenceLock
        /// </summary>
        public void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operationDto,
                                                EvidenceLockResponseStatusDto statusDto, string message,
                                                System.Collections.Generic.Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto, StickerSizeDto[] stickerSizesDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response to GetResponseRestoreEvidenceLock
        /// </summary>
        public void ProcessResponseRestoreEvidenceLock(Guid token,
                                                       EvidenceLockRestoreDataDto[] restoreDataDto,
                                                       RestoreEvidenceLockResponseStatusDto statusDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Processes the ServerFileSystemResponseQueryDrives command.
        /// </summary>
        public void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives)
        {
            // Status, message and drive list are combined into one internal response. The
            // directory and create-directory methods below follow the same pattern.
            var response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDrives(serverFileSystemResponseStatusDto, message, drives);

            ProcessResponse(token, response);
        }

        /// <summary>
        /// Processes the ServerFileSystemResponseQueryDirectories command.
        /// </summary>
        public void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories)
        {
            var response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDirectories(serverFileSystemResponseStatusDto, message, directories);

            ProcessResponse(token, response);
        }

        /// <summary>
        /// Processes the ServerFileSystemResponseCreateDirectory command.
        /// </summary>
        public void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message)
        {
            var response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseCreateDirectory(serverFileSystemResponseStatusDto, message);

            ProcessResponse(token, response);
        }

        /// <summary>
        /// Processes the PrepareMoveHardwareResponse
        /// </summary>
        public void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable)
        {
            // Select is lazy, so each DeviceTrackId is built only when the response is enumerated,
            // and again on every enumeration. A null array throws ArgumentNullException at this
            // point.
            var response = new PrepareMoveHardwareResponse(
                                            System.Linq.Enumerable.Select(deviceTracksWithLiveTable, t => new DeviceTrackId(t.DeviceId, t.TrackId)));

            ProcessResponse(token, response);
        }

        /// <summary>
        /// Processes the AutomaticDiscoveryResponse
        /// </summary>
        public void ProcessAutomaticDiscoveryResponse(Guid token, System.Collections.Generic.IEnumerable<AutomaticScanResultDto> discoveries)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Gets the recorder task.
        /// </summary>
        public ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber)
        {
            // Server task handling is refused for 2.0.1 recorders.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Gets the recorder tasks that has a pending stop task.
        /// </summary>
        public ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        /// <summary>
        /// Removes the recorder task.
        /// </summary>
        public void RemoveRecorderTask(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        /// <summary>
        /// Updates the recorder task progress.
        /// </summary>
        public void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        /// <summary>
        /// Tells the server the task failed.
        /// </summary>
        public void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        /// <summary>
        /// Tells the server the task succeeded.
        /// </summary>
        public void RecorderTaskSucceeded(long taskId, string result)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        /// <summary>
        /// Tells the server the task stopped.
        /// </summary>
        public void RecorderTaskStopped(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        /// <summary>
        /// Promotes the new encryption password.
        /// </summary>
        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Updates the recorder status data.
        /// </summary>
        public void UpdateRecorderStatusData(Guid serviceId, string infoType, string data)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Filters the track ids to those that should not have media on the recorder.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="trackIds">The track ids.</param>
        /// <returns></returns>
        public Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Updates the drivers uses on the server.
        /// </summary>
        /// <param name="drivers">The drivers.</param>
        /// <returns></returns> 
        public System.Collections.Generic.IDictionary<Guid, int> UpdateDriverNumbers(System.Collections.Generic.Dictionary<Guid, int> drivers)
        {
            // Unlike the other forwarding methods, this call is not wrapped. A
            // RecorderNotFoundException reaches the calling recorder instead of being ignored.
            return RecorderCommManager.UpdateDrivers(ServiceId, drivers);
        }
        #endregion
    }
}
