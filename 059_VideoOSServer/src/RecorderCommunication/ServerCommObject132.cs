using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Rule;
using System.Diagnostics;
using VideoOS.Management.Common;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// This object represents a communication channel from a recorder (Using the communications interface IServerComm132).
    /// It handles the requests and provides error handling
    /// </summary>
    class ServerCommObject132 : ServerCommObjectBase, IServerComm132
    {
        /// <summary>
        /// Create new communication object
        /// </summary>
        /// <param name="commManager">The comm manager that creates this object</param>
        /// <param name="serviceId">service id of recorder communicating</param>
        public ServerCommObject132(RecorderCommManager commManager, Guid serviceId)
            : base(commManager, serviceId)
        {}

        #region IServerComm interface

        //------------------------------------------------------------------------
        //      IServerComm interface
        //------------------------------------------------------------------------
        /// <summary>
        /// Send a response to RecorderCommunication for processing.
        /// </summary>
        /// <param name="response">Response to send</param>
        public void SendResponse(ResponseBase response)
        {
            // A recorder the manager no longer knows is expected, for example after it was removed
            // while still connected. Its response is dropped without an error, while any other
            // exception still reaches the caller.
            try
            {
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {

            }
        }

        /// <summary>
        /// Returns true if the configuration version of the server is compatible with the configuration version of the recorder.
        /// </summary>
        public bool IsConfigurationCompatible()
        {
            // This always returns false, so an older recorder is never treated as having a
            // compatible configuration, whatever versions it reports.
            return false;
        }

        /// <summary>
        /// Get current configuration versions in the server.
        /// </summary>
        /// <param name="serviceId">service id of the queried recorder.</param>
        public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
        {
            // Throwing tells the older recorder that the call is rejected, rather than handing it
            // an empty or default result it could act on.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Gets the complete configuration for the specified recorder.
        /// Returns null if the configuration has changed.
        /// </summary>
        /// <param name="recorderServiceId">The id of the recorders service</param>
        /// <param name="configDto">specifies if the configuration Dto should be returned or null</param>
        /// <param name="secutityDto">specifies if the security Dto should be returned or null</param>
        public CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool secutityDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Request the configuration server verification of the provided security token.
        /// </summary>
        /// <param name="token">security token to verify</param>
        /// <returns>SecurityTokenWithServerTimeDto2 with server time and validity of token if the token is valid.
        ///  Returns null if recorder/service is unknown. Insufficient user rights is reported as false.</returns>
        public SecurityTokenWithServerTimeDto2 GetSecurityToken(string token)
        {
            try
            {
                // The manager checks the token in the context of this channel's recorder, not of a
                // caller-supplied id.
                return RecorderCommManager.GetSecurityToken(ServiceId, token);
            }
            catch (RecorderNotFoundException)
            {
                // A null result means the recorder is unknown. A token rejected for insufficient
                // rights comes back as a non-null result marked invalid, so callers must tell the
                // two apart.
                return null;
            }
        }

        /// <summary>
        /// Request configuration server to change recorder (hardware) specific properties in a server configuration database.
        /// </summary>
        /// <param name="recorderId">Id of recorder</param>
        /// <param name="recorderSpecificConfiguration">Configuration DTO with specified changes</param>
        /// <returns>Result of operation</returns>
        public ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Logs a message on the Server's behalf.
        /// </summary>
        /// <param name="logEntries">Log Entry to record in the Server's Log</param>
        public void Log(LogEntry[] logEntries)
        {
            // Log entries from a recorder that is no longer known are discarded without an error,
            // matching the other forwarding calls.
            try
            {
                RecorderCommManager.Log(ServiceId, logEntries);
            }
            catch (RecorderNotFoundException)
            {

            }
        }

        #endregion

        /// <summary>
        /// Processes a command sent from a recorder
        /// </summary>
        /// <param name="token">token value for the command, identifying a specific request.</param>
        /// <param name="command">the command</param>
        private void ProcessCommand(Guid token, CommandBase command)
        {
            try
            {
                // The token is written into the command before it is forwarded, so the manager can
                // match later responses to this request. Any token already on the command is
                // overwritten.
                command.Token = token;
                // Only RecorderNotFoundException is swallowed. Other failures from the manager,
                // including a null command reaching the token assignment, propagate to the
                // recorder.
                RecorderCommManager.ProcessReceivedCommand(ServiceId, command);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        /// <summary>
        /// Recorder event subscription changed.
        /// </summary>
        public void EventSubscriptionStateChanged(Guid serviceId, bool eventSubscriptionState)
        {
            // Unlike the other forwarding calls, this uses the serviceId passed by the caller, not
            // the ServiceId this channel was created with.
            try
            {
                RecorderCommManager.UpdateEventSubscriptionState(serviceId, eventSubscriptionState);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        #region interface ServerComm = commands from the recorder

        ////////////////////////////////
        //  NOTIFICATIONS
        ////////////////////////////////
        /// <summary>
        /// The recorder (or a plugin running on the recorder) sends a notification
        /// </summary>
        public void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
        {
            // The command is built before ProcessCommand runs, so any exception from its
            // constructor is outside the RecorderNotFoundException handling.
            ProcessCommand(token, new SendMultiNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceIds, sourceGroupIds, time));
        }

	    /// <summary>
	    /// The recorder (or a plugin running on the recorder) sends a notification
	    /// </summary>
	    public void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time)
        {
            // The single-source form has no source groups, so an empty array is passed instead of
            // null.
            ProcessCommand(token, new SendNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceId, new Guid[0], time));
        }

        /// <summary>
        /// Sets a new view to be displayed in a matrix recipient
        /// </summary>
        public void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds)
        {
            ProcessCommand(token, new SetMatrixViewCommand(matrixId, deviceIds));
        }

        /// <summary>
        /// Sends a request to a videowall to do a specific operation (e.g. show a view from a server, or close a monitor)
        /// </summary>
        public void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText)
        {
            // The operation DTO is converted before forwarding. A conversion failure reaches the
            // recorder even when the recorder is unknown, because the catch only covers the
            // forwarding step.
            ProcessCommand(token, new VideoWallCommand(DtoConvert.ToVideoWallOperation(operationType), videoWallId, monitorId, presetId, viewId, layoutId, viewPosition, deviceIds, deviceGroupIds, monitorText));
        }

        /// <summary>
        /// Raise user defined event on a remote site.
        /// </summary>
        public void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName)
        {
            ProcessCommand(token, new ActivateUserDefinedEventOnRemoteSiteCommand(siteId, userDefinedEventName));
        }

        ////////////////////////////////
        //  MEDIA STATUS FLAG
        ////////////////////////////////
        /// <summary>
        /// The recorder communicates a change in the media status for one or more of the tasks controlled by the media manager.
        /// </summary>
        /// <param name="status">An entry for each (of the controlled tasks) that has changed status.</param>
        public void ReportMediaStatus(Guid token, MediaStatusEntry[] status)
        {
            ProcessCommand(token, new ReportMediaStatusCommand(status));
        }

        ////////////////////////////////
        //  MEDIA COMMITTED TO DATABASE
        ////////////////////////////////
        /// <summary>
        /// The recorder communicates that a task status flag was unchanged for at least the period given by the replication interval configured (in the VideoOSServer.env file).
        /// </summary>
        public void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            // Rejected for older recorders. Callers on the recorder side receive
            // NotSupportedException, not a silent no-op.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        ////////////////////////////////
        //  Automatic control of hardware md devices
        ////////////////////////////////
        /// <summary>
        /// The recorder communicate to report that manual recording is occuring.
        /// </summary>
        public void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording)
        {
            ProcessCommand(token, new ReportManualRecordingStateCommand(deviceId, isManualRecording));
        }

        ////////////////////////////////
        //  Edge Storage Transfer Job updated
        ////////////////////////////////
        /// <summary>
        /// The recorder communicates to report that it updated a record in the StorageTransferJob table.
        /// </summary>
        public void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        ////////////////////////////////
        //  bookmarks
        ////////////////////////////////
        /// <summary>
        /// Adds a bookmark to the specified cameras, -timeTrigged- with time before and time after
        /// </summary>
        public void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            ProcessCommand(token, new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter));
        }

        ////////////////////////////////
        //  recording server status
        ////////////////////////////////
        /// <summary>
        /// Update status value for recorder
        /// </summary>
        public void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatusesDto recorderStatus)
        {
            // The status DTO is converted outside the not-found handling, so a bad DTO fails even
            // for an unknown recorder.
            ProcessCommand(token, new UpdateRecorderStatusCommand(serviceId, DtoConvert.ToRecorderStatuses(recorderStatus)));
        }

        ////////////////////////////////
        //  Hardware read only settings
        ////////////////////////////////
        /// <summary>
        /// Update current values for read only settings (not user configurable) of hardware
        /// </summary>
        public void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        ////////////////////////////////
        // Trigger rule actions
        ////////////////////////////////
        /// <summary>
        /// Trigger rule actions
        /// Action name pattern is: Device.Action.&lt;ActionDescription&gt; where device is camera, microphone, speaker, metadata, input or output
        /// Device name pattern is: &lt;ObjectType(DeviceSourceType)&gt;[&lt;Id&gt;] or &lt;ObjectType&gt;[$&lt;Name&gt;]
        /// </summary>
        /// <param name="ruleActionsRequests">Rule Action requests in RuleMessageIO format</param>
        public void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc)
        {
            // The null check must come before reading Length. An empty array is allowed and
            // produces a command with no actions.
            if (ruleActionsRequests == null)
                throw new ArgumentNullException("ruleActionsRequests");

            // The result array is index-aligned with the request array, so action i always comes
            // from request i and their order is kept.
            var ruleActions = new RuleActionExecutionRequest[ruleActionsRequests.Length];

            for (int i = 0; i < ruleActionsRequests.Length; i++)
            {
                RuleActionExecutionRequestDto ruleActionRequestDto = ruleActionsRequests[i];
                // Each DTO is converted on its own. A failure on one request aborts the whole call
                // before anything is forwarded.
                ruleActions[i] = RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(ruleActionRequestDto);
            }
            var cmd = new ExecuteRuleActionsCommand(recorderSourceId, ruleActions);

            // The sender's UTC time must be set before ProcessCommand, because the command is
            // handed to the manager there.
            cmd.SenderUtcTime = senderTimeUtc;

            ProcessCommand(token, cmd);
        }

        ////////////////////////////////
        // Driver hardware scan finished
        ////////////////////////////////
        /// <summary>
        /// A hardware driver reports that it has finished a hardware discovery.
        /// </summary>
        public void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        ////////////////////////////////
        // Trigger event as global
        ////////////////////////////////
        /// <summary>
        /// Triggers the event as a global event.
        /// </summary>
        public void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent)
        {
            // TriggerEventDto.CreateTriggerEvent runs before ProcessCommand. An exception from it
            // is not covered by the unknown-recorder handling.
            ProcessCommand(token, new TriggerEventAsGlobalCommand(recorderSourceId, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        ////////////////////////////////
        // Activate archiving
        ////////////////////////////////
        /// <summary>
        /// Command to activate archiving
        /// </summary>
        /// <param name="archiveStorageId">The id of the archive storage to activate archiving for.</param>
        public void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId)
        {
            ProcessCommand(token, new ActivateArchivingCommand(archiveStorageId));
        }

        ////////////////////////////////
        // DRARIVEL Action execute
        ////////////////////////////////

        /// <summary>
        /// DRARIVEL Action execute
        /// </summary>
        public void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent)
        {
            // The trigger event is converted here, outside the try in ProcessCommand, as in the
            // other trigger-event calls.
            ProcessCommand(token, new DRARIVELActionExecuteCommand(actionId, actionName, targets, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        ////////////////////////////////
        // DRARIVEL Action execute 2
        ////////////////////////////////

        /// <summary>
        /// DRARIVEL Action execute 2
        /// </summary>
        public void DRARIVELAction2Execute(Guid token, Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent)
        {
            // Both target arrays are passed through unchanged. Only the trigger event is
            // converted.
            ProcessCommand(token, new DRARIVELAction2ExecuteCommand(actionId, actionName, targets, targets2, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        #endregion

        #region  Interface ServerCommBase = responses from the recorder

        #region Generic responses (Success, Fail, Error, Exception, Heartbeat, Bool, Timeout)
        /// <summary>
        /// Process response command from a recorder
        /// </summary>
        /// <param name="token">token value for the command, identifying a specific request.</param>
        private void ProcessResponse(Guid token, ResponseBase response)
        {
            // Responses follow the same rule as commands: a response from an unknown recorder is
            // dropped, and everything else propagates.
            try
            {
                // The server-assigned token is stamped on the response so the manager can pair it
                // with the request that is waiting.
                response.Token = token;
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        /// <summary>
        /// Command successfully executed
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        public void ProcessSuccessResponse(Guid token)
        {
            ProcessResponse(token, new SuccessResponse());
        }

        /// <summary>
        /// Command unsuccessfully executed
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        public void ProcessFailResponse(Guid token)
        {
            ProcessResponse(token, new FailResponse());
        }

        /// <summary>
        /// Answer to a question
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="value">answer value</param>
        public void ProcessBoolResponse(Guid token, bool value)
        {
            ProcessResponse(token, new BoolResponse(value));
        }

        /// <summary>
        /// Command caused an error. Requesting command has no content. Recorder reporting.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="message">Error message</param>
        public void ProcessErrorResponse(Guid token, string message)
        {
            // A message-only error is forwarded with error code -1, so the receiving side can tell
            // it apart from coded errors sent through the overload below.
            ProcessResponse(token, new ErrorResponse(-1, message));
        }

        /// <summary>
        /// Command caused an error. Recorder reporting.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="errorCode">ErrorCode for error, can be used by some clients to get a detailed message.</param>
        /// <param name="message">Error message</param>
        public void ProcessErrorResponse(Guid token, int errorCode, string message)
        {
            ProcessResponse(token, new ErrorResponse(errorCode, message));
        }

        /// <summary>
        /// Warning returned
        /// </summary>
        /// <param name="token">token value assigned by server</param>
        /// <param name="message">Warning message</param>
        public void ProcessWarningResponse(Guid token, string message)
        {
            ProcessResponse(token, new WarningResponse(message));
        }

        /// <summary>
        /// Recorder exception. Requesting command has no content. Recorder reporting.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="exception">the exception</param>
        public void ProcessExceptionResponse(Guid token, Exception exception)
        {
            // The exception object is wrapped as-is and is not logged here.
            ProcessResponse(token, new ExceptionResponse(exception));
        }

        /// <summary>
        /// The recorder did not respond in time
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        public void ProcessTimeoutResponse(Guid token)
        {
            ProcessResponse(token, new TimeoutResponse());
        }

        /// <summary>
        /// The recorder is still working on the command.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        public void ProcessHeartbeatResponse(Guid token)
        {
            // A heartbeat tells the manager the recorder is still working on the request
            // identified by the token.
            ProcessResponse(token, new HeartBeatResponse());
        }
        #endregion

        /// <summary>
        /// The recorder returns the status of the ongoing hardware scan.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="scanResultXmlEncrypted">An encrypted data structures containing the scan status.</param>
        public void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted)
        {
            // Hardware scan progress from older recorders is rejected with NotSupportedException.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        ///  Pan/Tilt/Zoom position response.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="deviceId">Camera id</param>
        /// <param name="pan">Absolute Pan value.</param>
        /// <param name="tilt">Absolute Tilt value.</param>
        /// <param name="zoom">Absolute Zoom value.</param>
        public void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Ptz reserve session response.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        public void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Ptz release session response.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        public void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #region Hardware device discovery responses

        /// <summary>
        /// Response notifying that the hardware device discovery could not be initialized
        /// </summary>
        public void ProcessInitializeDiscoveryComponentFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response notifying that the recording server failed to register a new hardware device discovery session.
        /// </summary>
        public void ProcessRegisterSessionFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response notifying that services needed for maintaining hardware device discovery sessions were unable to start.
        /// </summary>
        public void ProcessStartSessionFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response notifying that comunication with the hardware device discovery component failed
        /// </summary>
        public void ProcessDiscoveryComponentFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #endregion

        /// <summary>
        ///  Response containing the hardware required information to finish hardware setup.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="hardwareSetupInformation">hardware setup information</param>
        public void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #region Finalize and cancel hardware response methods.

        /// <summary>
        /// Response notifying that the recorder already holds a hardware device with the same unique address as the device
        /// added by the plug-in during the setup phase.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        public void ProcessHardwareAlreadyAddedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response notifying that the plug-in does not support the product or product version the recorder needs
        /// to add for completeting it's configuration.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="productName">Product name.</param>
        /// <param name="productVersion">Product version.</param>
        /// <param name="errorCode">Error code: Unsupported product, HardwareDeviceSetupUnsupportedBecauseVersion, HardwareDeviceSetupUnsupportedBecauseProduct.</param>
        public void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response notifying that errors has occured when the hardware was about to be setup. E.g. some hardware device(s) could
        /// not be added.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="errorCode">Error code: HardwareDeviceSetupFailed, HardwareDeviceSetupError.</param>
        /// <param name="errorMessage">Error message.</param>
        public void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, string errorMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion

        /// <summary>
        ///  Camera device presets synchronization response
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="presetsXml">Device presets XML encrypted using Encryption.Encrypt2</param>
        public void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }


        /// <summary>
        /// DatabaseResponseArchiveInformation response.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="databaseResponseArchiveInformation">a collection of values used to identify a specific media sequence on all accessible databases.</param>
        public void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation)
        {
            // Conversion happens outside ProcessResponse's try, so a DTO that fails to convert
            // raises an exception even when the recorder is unknown.
            var cmdResponse = DatabaseResponseArchiveInformationDto.CreateDatabaseResponseArchiveInformation(databaseResponseArchiveInformation);
            ProcessResponse(token, cmdResponse);
        }

        /// <summary>
        /// DatabaseResponseDiskUsage response.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="databaseResponseDiskUsage">disk usage information.</param>
        public void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage)
        {
            var cmdResponse = DatabaseResponseDiskUsageDto.CreateDatabaseResponseDiskUsage(databaseResponseDiskUsage);
            ProcessResponse(token, cmdResponse);
        }
        /// <summary>
        /// DatabaseResponseDiskUsage response.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="databaseResponseDiskUsages">disk usage informations.</param>
        public void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages)
        {
            var cmdResponse = DatabaseResponseDiskUsagesDto.CreateDatabaseResponseDiskUsages(databaseResponseDiskUsages);
            ProcessResponse(token, cmdResponse);
        }

		/// <summary>
		/// Response for the DatabaseResponseTrackIdsWithoutMediaOnRecorder command.
		/// </summary>
		/// <param name="token">token value assigned by server, when asking for this info.</param>
		/// <param name="databaseResponseTrackIdsWithoutMediaOnRecorder">a collection of track ids that has no media data on the recording server.</param>
        public void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder)
        {
            var cmdResponse = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.CreateDatabaseResponseTrackIdsWithoutMediaOnRecorder(databaseResponseTrackIdsWithoutMediaOnRecorder);
            ProcessResponse(token, cmdResponse);
        }

        /// <summary>
        /// Response for the ResponseEvidenceLock command.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="operationDto">Operation the result is for.</param>
        /// <param name="statusDto">Status information.</param>
        /// <param name="message">Error message, if any.</param>
        /// <param name="failedDevicesDto">Contains the evidence lock task id needed to add the restore data to the evidence lock.  Null if no restore data exist.</param>
        public void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operationDto, EvidenceLockResponseStatusDto statusDto, string message, Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto, StickerSizeDto[] stickerSizesDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Response for the ResponseRestoreEvidenceLock command.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="restoreDataDto">Restore data.</param>
        /// <param name="statusDto">Status information.</param>
        public void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreDataDto, RestoreEvidenceLockResponseStatusDto statusDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #region Server file system management

        /// <summary>
        /// Response notifying that the query drives command has finished.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        public void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives)
        {
            // Status, message and drive list are combined into one response object before
            // forwarding.
            var serverFileSystemResponseQueryDrives = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDrives(serverFileSystemResponseStatusDto, message, drives);
            ProcessResponse(token, serverFileSystemResponseQueryDrives);
        }

        /// <summary>
        /// Response notifying that the query directories command has finished.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        public void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories)
        {
            var serverFileSystemResponseQueryDirectories = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDirectories(serverFileSystemResponseStatusDto, message, directories);
            ProcessResponse(token, serverFileSystemResponseQueryDirectories);
        }

        /// <summary>
        /// Response notifying that the create directory command has finished.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        public void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message)
        {
            var serverFileSystemResponseCreateDirectory = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseCreateDirectory(serverFileSystemResponseStatusDto, message);
            ProcessResponse(token, serverFileSystemResponseCreateDirectory);
        }

        #endregion

        /// <summary>
        /// A recorder returns a requested conflict free live table, in context of a move hardware preparation.
        /// </summary>
        /// <param name="token">token value assigned by server, when asking for this info.</param>
        /// <param name="deviceTracksWithLiveTable">DevicesTrackIds that has conflicting live media/indexes</param>
        public void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable)
        {
            // Select throws ArgumentNullException when the array is null, before anything is
            // forwarded. An empty array gives a response with no conflicting tracks. Each DTO maps
            // one-to-one to a DeviceTrackId with the same device and track ids.
            var prepareMoveHardwareResponse = new PrepareMoveHardwareResponse(deviceTracksWithLiveTable.Select(t => new DeviceTrackId(t.DeviceId, t.TrackId)));
            ProcessResponse(token, prepareMoveHardwareResponse);
        }

        /// <summary>
        /// Response notfiying that the results of a recorder-side hardware discovery is ready.
        /// </summary>
        public void ProcessAutomaticDiscoveryResponse(Guid token, IEnumerable<AutomaticScanResultDto> discoveries)
        {
            // Automatic discovery results from older recorders are rejected.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #region Management server tasks
        /// <summary>
        /// Returns current running or pending to execute tasks on the recording server.
        /// </summary>
        /// <param name="serviceId">Service id for recording server</param>
        /// <param name="previousSequenceNumber">Sequence number of last update</param>
        /// <returns>Current running or pending to execute tasks on the recording server.</returns>
        public ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber)
        {
            // Task management is not available to older recorders. Every task call in this region
            // throws NotSupportedException.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Returns current running or pending to stop tasks on the recording server.
        /// </summary>
        /// <param name="serviceId">Service id for recording server</param>
        /// <returns>Current running or pending to stop tasks on the recording server.</returns>
        public ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Remove recording server task.
        /// </summary>
        /// <param name="taskId">Task id</param>
        public void RemoveRecorderTask(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Update recording server task progress.
        /// </summary>
        /// <param name="taskId">Task id</param>
        /// <param name="percentComplete">Percent complete. Calculated by server if value is -1</param>
        /// <param name="details">Optional detailed progress description</param>
        /// <param name="status">Raw status, int conversion og a MobileServerTaskStatus value</param>
        public void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// The recording server failed to execute its assigned task.
        /// </summary>
        /// <param name="taskId">Task id</param>
        /// <param name="description">Details about what went wrong.</param>
        /// <param name="exceptionMessage">Exception generated by the failed task.</param>
        public void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// The recording server was able to execute its assigned task without encountering any problems.
        /// </summary>
        /// <param name="taskId">Task id</param>
        public void RecorderTaskSucceeded(long taskId, string result)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// The recording server has stopped working on the given task.
        /// </summary>
        /// <param name="taskId">Task id</param>
        public void RecorderTaskStopped(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion Management server tasks

        /// <summary>
        /// Promote encryption password on management server.
        /// </summary>
        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            // Encryption password promotion is rejected for older recorders.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Update the single status value for a server.
        /// </summary>
        /// <param name="serviceId">The recording server for which the status is updated</param>
        /// <param name="infoType">e.g. "Configuration", "CustomStatus" etc (use type (or const) name in your code)</param>
        /// <param name="data">actual value (as text) used by other component (use XML or similar format if the data is complex)</param>
        public void UpdateRecorderStatusData(Guid serviceId, string infoType, string data)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Gets track ids that shouldn't have media on the recorder.
        /// </summary>
        /// <param name="recorderId">Working recorder id.</param>
        /// <param name="trackIds">All track ids. Trackings ids with unique hardware id and media track number.</param>
        /// <returns>All track ids that shouldn't have media on the recorder.</returns>
        public Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds)
        {
           // This throws NotSupportedException for older recorders instead of returning a filtered
           // set.
           throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #endregion
    }
}
