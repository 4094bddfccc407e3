/*
 * Receives calls from a recording server and turns each supported call into a command or response
 * object for RecorderCommManager. Command methods build a CommandBase subclass from their
 * arguments and pass it to ProcessCommand, which stamps the caller's token on it and forwards it
 * with this object's ServiceId. Response methods do the same through ProcessResponse. The
 * ServiceId given to the constructor is the only state, and every forwarding call shares it. A
 * RecorderNotFoundException from the manager is caught on each forwarding path, so such calls end
 * without error while other exceptions reach the caller; many members instead throw
 * NotSupportedException at once and forward nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Bound to one recorder service through the serviceId passed to the base constructor; it
    /// declares no fields of its own, so all routing goes through the inherited ServiceId and
    /// RecorderCommManager.
    /// </summary>
    internal class ServerCommObject131 : ServerCommObjectBase, IServerComm131
	{
		/// <summary>
		/// Does nothing beyond the base constructor, so every member below depends on what the base
		/// stores from commManager and serviceId.
		/// </summary>
		public ServerCommObject131(RecorderCommManager commManager, Guid serviceId) : base(commManager, serviceId)
		{ }

		#region Server Service to Recorder Protocol Version 131 implementation
		//----------------------------- Server Service to Recorder Protocol Version 131 implementation ------------------------------
		
		public void SendResponse(ResponseBase response)
		{
			// Unlike ProcessResponse, this path does not set response.Token, so the manager sees
			// whatever token the caller already put on the response; an unknown recorder makes the
			// call end silently.
			try
			{
				RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
			}
			catch (RecorderNotFoundException) {}
		}

		/// <summary>
		/// Returns false on every call without consulting the manager, so any compatibility check
		/// made through this object fails.
		/// </summary>
		public bool IsConfigurationCompatible()
		{
			// The recording server (version 3.3b) is not able to call this function as a reply to a TryRegister or RegisterLocation call
			return false;
		}

		public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
		{
			// Throws before touching the manager, so callers get no configuration versions and
			// nothing changes through this call.
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.1
		}

		public CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool secutityDto)
		{
			// Both flags are ignored; the call fails the same way whatever is requested.
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.1
		}

		public SecurityTokenWithServerTimeDto2 GetSecurityToken(String token)
		{
			try
			{
				// The token is passed through unchanged and the manager's result is returned as is
				// when the recorder is found.
				return RecorderCommManager.GetSecurityToken(ServiceId, token);
			}
			catch (RecorderNotFoundException)
			{
				// Returns null rather than throwing when the manager cannot find the recorder for
				// ServiceId, so callers must treat null as no token.
				return null;
			}
		}

		/// <summary>
		/// Method for setting specific recorder configuration - in this case for setting device fallback configuration
		/// </summary>
		/// <param name="recorderSpecificConfiguration"> New recorder specific configuration</param>
		public ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration)
		{
			// The recorder-specific configuration is never applied here; the exception is raised
			// before any argument is read.
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 13.1
		}

		public void Log(LogEntry[] logEntries)
		{ // This is an old style log call that will change for recorder/server version 12.3
            try
            {
                // Log entries are passed as one batch under this object's ServiceId; if the
                // recorder is unknown the whole batch is dropped without error.
                RecorderCommManager.Log(ServiceId, logEntries);
            }
            catch (RecorderNotFoundException) { }
		}


		//----------- Standard Events --------------

		private void ProcessCommand(Guid token, CommandBase command)
		{
			// Shared by every command method below; only RecorderNotFoundException is caught, so a
			// missing recorder drops the command silently while any other failure from the manager
			// propagates to the caller.
			try
            {
				// The token is written onto the command before forwarding so the manager receives
				// it already carrying the caller's token; setting it after the call would come too
				// late, because the manager gets the command during that call.
				command.Token = token;			
                RecorderCommManager.ProcessReceivedCommand(ServiceId, command);
            }
            catch (RecorderNotFoundException) { }
		}

		public void EventSubscriptionStateChanged(Guid serviceId, bool eventSubscriptionState)
		{
            try
            {
                // Forwards the serviceId argument rather than this object's ServiceId, so the
                // subscription state is recorded for whichever service the caller names.
                RecorderCommManager.UpdateEventSubscriptionState(serviceId, eventSubscriptionState);
            }
            catch (RecorderNotFoundException) { }
        }

		public void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
		{
			// Source and source-group arrays are passed into the command as given, with no null
			// check here.
			var command = new SendMultiNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceIds, sourceGroupIds, time);
			ProcessCommand(token, command);
		}

		public void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time)
		{
			// Fits the single sourceId into the same notification shape and supplies an empty
			// group-id array, so a single-source notification carries no source groups.
			var command = new SendNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceId, new Guid[0], time);
			ProcessCommand(token, command);
		}

		public void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds)
		{
			var command = new SetMatrixViewCommand(matrixId, deviceIds);
			ProcessCommand(token, command);
		}

		public void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, String monitorText)
		{
            // The DTO operation is mapped to the internal operation type with ToVideoWallOperation
            // before the command is built; the remaining arguments pass through unchanged.
            var command = new VideoWallCommand(operationType.ToVideoWallOperation(), videoWallId, monitorId, presetId, viewId, layoutId, viewPosition, deviceIds, deviceGroupIds, monitorText);
			ProcessCommand(token, command);
		}

        public void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, String userDefinedEventName)
        {
            // The site id and event name go into the command unchanged; no lookup of the event
            // happens here.
            var command = new ActivateUserDefinedEventOnRemoteSiteCommand(siteId, userDefinedEventName);
            ProcessCommand(token, command);
        }

		public void ReportMediaStatus(Guid token, MediaStatusEntry[] status)
		{
			// The status entries are wrapped as one command, so a single call reports all entries
			// together.
			var command = new ReportMediaStatusCommand(status);
			ProcessCommand(token, command);
		}

		public void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
		{
            // Media-committed reports are rejected with NotSupportedException, so none reach the
            // manager through this object.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 6.0
        }

        public void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording)
        {
            var command = new ReportManualRecordingStateCommand(deviceId, isManualRecording);
            ProcessCommand(token, command);
        }

		public void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
		{
            // Edge job updates fail the same way, before any argument is used.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 6.0
        }

		public void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
		{
            // Device ids, texts, trigger time and the two spans go into the command unchanged;
            // nothing is validated here.
            var command = new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter);
			ProcessCommand(token, command);
		}

        public void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatusesDto recorderStatus)
        {
            // Converts the status DTO with ToRecorderStatuses before building the command; the
            // serviceId argument is stored in the command while routing still uses this object's
            // ServiceId.
            var command = new UpdateRecorderStatusCommand(serviceId, recorderStatus.ToRecorderStatuses());
            ProcessCommand(token, command);
        }

        public void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, String updatedSettingsXml)
        {
            // Read-only hardware settings updates throw, so the XML is never parsed or forwarded.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.1
        }

        public void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc)
        {
            // The null check runs before any work so a null array fails with ArgumentNullException
            // instead of a NullReferenceException on Length; an empty array passes and yields a
            // command with no requests.
            if (ruleActionsRequests == null)
                throw new ArgumentNullException("ruleActionsRequests");
            // The result array has the input's length and is filled by index, so order is kept:
            // for three DTOs, element 0 becomes requests[0] up to element 2 becoming requests[2].
            RuleActionExecutionRequest[] requests = new RuleActionExecutionRequest[ruleActionsRequests.Length];
            for (int i = 0; i < ruleActionsRequests.Length; ++i)
            {
                RuleActionExecutionRequestDto request = ruleActionsRequests[i];
                requests[i] = RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(request);
            }
            ExecuteRuleActionsCommand command = new ExecuteRuleActionsCommand(recorderSourceId, requests);
            // Set after construction and before ProcessCommand, so the command already carries the
            // sender time when it is forwarded.
            command.SenderUtcTime = senderTimeUtc;
            ProcessCommand(token, command);
        }

        public void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration)
        {
            // Driver updates throw, so the system configuration is never forwarded.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.3
        }

        public void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent)
        {
            // Converts the trigger event DTO with TriggerEventDto.CreateTriggerEvent;
            // recorderSourceId is stored in the command alongside it.
            TriggerEventAsGlobalCommand command = new TriggerEventAsGlobalCommand(recorderSourceId,
                                                                                      TriggerEventDto.CreateTriggerEvent(
                                                                                          triggerEvent));
            ProcessCommand(token, command);
        }

        public void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId)
        {
            // Only archiveStorageId goes into the command; token handling and routing follow the
            // same ProcessCommand path as the other commands.
            ActivateArchivingCommand command = new ActivateArchivingCommand(archiveStorageId);
            ProcessCommand(token, command);
        }

        /// <summary>
        /// Executes DRARIVEL action in Recording Server. 
        /// Called from PRIBEZO to execute a DRARIVEL action that belongs to a plugin that is processed in Recording Server process.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="actionId">Id of executing action</param>
        /// <param name="actionName">Name of executing action</param>
        /// <param name="targets">List of targets for specified action</param>
        /// <param name="triggerEvent">Event that handling this action (if any, maybe null)</param>
        public void DRARIVELActionExecute(Guid token, Guid actionId, String actionName, Guid[] targets, TriggerEventDto triggerEvent)
        {
            // Builds the command from the action id, name and targets plus the converted trigger
            // event, then forwards it like any other command.
            DRARIVELActionExecuteCommand command = new DRARIVELActionExecuteCommand(actionId, actionName, targets,
                                                                          TriggerEventDto.CreateTriggerEvent(triggerEvent));
            ProcessCommand(token, command);
        }

        /// <summary>
        /// Executes DRARIVEL action in Recording Server. 
        /// Called from PRIBEZO to execute a DRARIVEL action that belongs to a plugin that is processed in Recording Server process.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="actionId">Id of executing action</param>
        /// <param name="actionName">Name of executing action</param>
        /// <param name="targets">List of targets for specified action</param>
        /// <param name="targets2">Additional List of targets for specified action</param>
        /// <param name="triggerEvent">Event that handling this action (if any, maybe null)</param>
        public void DRARIVELAction2Execute(Guid token, Guid actionId, String actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent)
        {
            // Same as DRARIVELActionExecute except that the second target list is carried
            // alongside the first in the command.
            DRARIVELAction2ExecuteCommand command = new DRARIVELAction2ExecuteCommand(actionId, actionName, targets, targets2,
                                                                          TriggerEventDto.CreateTriggerEvent(triggerEvent));
            ProcessCommand(token, command);
        }

        //----------- Responses --------------

        private void ProcessResponse(Guid token, ResponseBase response)
		{
			// Shared by every response method below; only RecorderNotFoundException is caught, so
			// a missing recorder drops the response while other failures reach the caller.
			try
			{
				// The token is set before forwarding, so every response built below reaches the
				// manager tagged with the caller's token.
				response.Token = token;
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
			}
			catch (RecorderNotFoundException) { }
		}

        public void ProcessSuccessResponse(Guid token)
        {
            // Success and fail responses carry no data beyond the token that ProcessResponse adds.
            ProcessResponse(token, new SuccessResponse());
        }

        public void ProcessFailResponse(Guid token)
        {
            ProcessResponse(token, new FailResponse());
        }

        public void ProcessBoolResponse(Guid token, bool value)
        {
            ProcessResponse(token, new BoolResponse(value));
        }

		public void ProcessErrorResponse(Guid token, string message)
		{
            // This overload supplies -1 as the error code, so a message-only error arrives as
            // ErrorResponse(-1, message); the other overload passes the caller's code through.
            ProcessResponse(token, new ErrorResponse(-1, message));
		}

		public void ProcessErrorResponse(Guid token, int errorCode, string message)
		{
            ProcessResponse(token, new ErrorResponse(errorCode, message));
		}

		public void ProcessWarningResponse(Guid token, string message)
		{
            ProcessResponse(token, new WarningResponse(message));
		}

		public void ProcessExceptionResponse(Guid token, Exception exception)
		{
            // The exception object itself is wrapped in the response and forwarded, not just its
            // message text.
            ProcessResponse(token, new ExceptionResponse(exception));
		}

		public void ProcessTimeoutResponse(Guid token)
		{
            ProcessResponse(token, new TimeoutResponse());
		}

		public void ProcessHeartbeatResponse(Guid token)
		{
            ProcessResponse(token, new HeartBeatResponse());
		}

		public void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted)
		{
			// Scan progress is not accepted; the encrypted result string is never read.
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.3
		}

		public void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, Double pan, Double tilt, Double zoom)
		{
            // This and the two PTZ session responses below throw at once, so no PTZ position or
            // session data reaches the manager.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 6.0
        }

		public void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
		{
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 6.0
        }

		public void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
		{
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 6.0
        }

		public void ProcessInitializeDiscoveryComponentFailedResponse(Guid token)
		{
			// This and each discovery and hardware-setup response down to the hardware setup error
			// throw immediately, so none of them produce a response for the manager.
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.3
		}

		public void ProcessRegisterSessionFailedResponse(Guid token)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.3
		}

		public void ProcessStartSessionFailedResponse(Guid token)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.3
		}

		public void ProcessDiscoveryComponentFailedResponse(Guid token)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.3
		}

		public void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.3
		}

		public void ProcessHardwareAlreadyAddedResponse(Guid token)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.3
		}

		public void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.3
		}

		public void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, string errorMessage)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.3
		}

        public void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml)
        {
            // Preset synchronization results throw, and the presets XML is never read.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 14.2
        }
        public void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation)
        {
            // Each database response DTO is converted by its own static factory and then forwarded
            // through ProcessResponse, which sets the token; the three methods below follow the
            // same pattern.
            var response = DatabaseResponseArchiveInformationDto.CreateDatabaseResponseArchiveInformation(databaseResponseArchiveInformation);
            ProcessResponse(token, response);
        }
        
        public void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage)
        {
            var response = DatabaseResponseDiskUsageDto.CreateDatabaseResponseDiskUsage(databaseResponseDiskUsage);
            ProcessResponse(token, response);
        }
        
        public void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages)
        {
            var response = DatabaseResponseDiskUsagesDto.CreateDatabaseResponseDiskUsages(databaseResponseDiskUsages);
            ProcessResponse(token, response);
        }

        public void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder)
        {
            // The track-id DTO is converted the same way; whatever the factory returns is
            // forwarded without further checks.
            var response = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.CreateDatabaseResponseTrackIdsWithoutMediaOnRecorder(databaseResponseTrackIdsWithoutMediaOnRecorder);
            ProcessResponse(token, response);
        }

        public void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operationDto, EvidenceLockResponseStatusDto statusDto, String message,
                                                Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto, StickerSizeDto[] stickerSizesDto)
        {
            // Evidence-lock results cannot be delivered through this object; the call throws and
            // the manager never sees them.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 3.1a
        }

        public void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreDataDto, RestoreEvidenceLockResponseStatusDto statusDto)
        {
            // Restore results for evidence locks fail the same way.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 3.1a
        }

        public void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, String message, String[] drives)
        {
            // File-system responses are built by ServerFileSystemResponseDtoConvert from the
            // status, message and drive list, then forwarded with the caller's token.
            var status = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDrives(serverFileSystemResponseStatusDto, message, drives);
            ProcessResponse(token, status);
        }

        public void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, String message, String[] directories)
        {
            // Same conversion path as the drive query, with the directory list in place of drives.
            var status = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDirectories(serverFileSystemResponseStatusDto, message, directories);
            ProcessResponse(token, status);
        }

        public void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto,
                                                                                string message)
        {
            // This conversion takes no list, only status and message.
            var status = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseCreateDirectory(serverFileSystemResponseStatusDto, message);
            ProcessResponse(token, status);
        }

        public void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable)
        {
            // Each DTO becomes a DeviceTrackId from its DeviceId and TrackId. A null array makes
            // Enumerable.Select throw ArgumentNullException here, before the response is built or
            // forwarded, and an empty array yields an empty sequence.
            PrepareMoveHardwareResponse response = new PrepareMoveHardwareResponse((from t in deviceTracksWithLiveTable select new DeviceTrackId(t.DeviceId, t.TrackId)));
            ProcessResponse(token, response);
        }

		public void ProcessAutomaticDiscoveryResponse(Guid token, IEnumerable<AutomaticScanResultDto> discoveries)
		{
			// Automatic discovery results throw, so the enumerable is never iterated.
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.3
		}
        #endregion

        #region Server Service to Recorder Protocol Version 10.0 implementation
        //----------------------------- Server Service to Recorder Protocol Version 10.0 implementation ------------------------------

        public ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber)
        {
            // Every task method in this region throws NotSupportedException, so recorder tasks
            // cannot be listed, updated or completed through this object.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 10.0
        }

        public ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 10.0
        }
        public void RemoveRecorderTask(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 10.0
        }

        public void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 10.0
        }

        public void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 10.0
        }

        public void RecorderTaskSucceeded(long taskId, string result)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 10.0
        }

        public void RecorderTaskStopped(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 10.0
        }

        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            // Promotion of a new encryption password throws without reading the storage id.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 10.0
        }

        public void UpdateRecorderStatusData(Guid serviceId, String infoType, String data)
        {
            // Status data updates throw, so neither infoType nor data is forwarded.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 11.1a
        }

        #endregion
        #region Server Service to Recorder Protocol Version 12.1 implementation

        public Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds)
        {
            // Throws instead of filtering, so no subset of trackIds is ever returned through this
            // object.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server"); // was not supported before 12.1
        }
        #endregion
    }
}
