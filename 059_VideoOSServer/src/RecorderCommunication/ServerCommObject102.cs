/*
 * Turns calls arriving through the IServerComm102 interface into the command and response objects
 * that RecorderCommManager consumes, tagging each with the ServiceId held by the base class.
 * Command-style calls build a CommandBase subclass and go through ProcessCommand. Response-style
 * calls build a ResponseBase subclass and go through ProcessResponse. Both helpers stamp the
 * caller's token on the object and silently drop the call when the manager raises
 * RecorderNotFoundException. Contract DTOs are converted to internal types before dispatch. Many
 * operations throw NotSupportedException without contacting the manager, and a few accept their
 * arguments and do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Communication object for 10.2 and earlier versions
    /// </summary>
    internal class ServerCommObject102 : ServerCommObjectBase, IServerComm102
    {
        /// <summary>
        /// The base class receives both arguments. The RecorderCommManager and ServiceId members
        /// used by every forwarding method below come from that base, so this class holds no state
        /// of its own.
        /// </summary>
        public ServerCommObject102(RecorderCommManager commManager, Guid serviceId) : base (commManager, serviceId)
        {
        }

        #region IServerComm102 Members

        /// <summary>
        /// Forwards the response object unchanged. Unlike ProcessResponse, no token is stamped
        /// here, so the response must already carry whatever token the manager needs to match it.
        /// An unknown recorder makes the call a no-op, and any other exception from the manager
        /// reaches the caller.
        /// </summary>
        public void SendResponse(ResponseBase response)
        {
            try
            {
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        /// <summary>
        /// Always answers false, so a caller that checks compatibility before syncing configuration
        /// will never treat this connection as compatible.
        /// </summary>
        public bool IsConfigurationCompatible()
        {
            return false;
        }

        public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
        {
            // This is one of many members that throw NotSupportedException instead of forwarding.
            // The manager is never contacted, so a caller must expect the exception rather than a
            // null or empty result.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        
        public CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool secutityDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        
        /// <summary>
        /// Unlike the void forwarders, this one must produce a value. When the manager reports the
        /// recorder as unknown, the caller receives null instead of an exception, so callers must
        /// check the result for null.
        /// </summary>
        public SecurityTokenWithServerTimeDto2 GetSecurityToken(string token)
        {
            try
            {
                return RecorderCommManager.GetSecurityToken(ServiceId, token);
            }
            catch (RecorderNotFoundException)
            {
                return null;
            }
        }

        public ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Hands the whole batch of entries to the manager under this connection's ServiceId. An
        /// unknown recorder discards the batch without any error.
        /// </summary>
        public void Log(LogEntry[] logEntries)
        {
            try
            {
                RecorderCommManager.Log(ServiceId, logEntries);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        #endregion

        #region Command methods

        /// <summary>
        /// Common exit for every command-style call. It stamps the token and hands the command to
        /// the manager under ServiceId. Only RecorderNotFoundException is swallowed, so other
        /// failures from the manager reach the caller. A null command fails on the token assignment
        /// with an exception that is not caught.
        /// </summary>
        private void ProcessCommand(Guid token, CommandBase command)
        {
            try
            {
                // The token has to be set before the handoff, because the manager receives only
                // the command object and this is the only place the caller's token is attached to
                // it.
                command.Token = token;
                RecorderCommManager.ProcessReceivedCommand(ServiceId, command);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        /// <summary>
        /// Passes the source and source-group arrays exactly as received, so their null or empty
        /// handling is decided by SendMultiNotificationCommand and the manager.
        /// </summary>
        public void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
        {
            ProcessCommand(token, new SendMultiNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceIds, sourceGroupIds, time));
        }
        
        public void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time)
        {
            // The single-source variant has no group argument, so it fills the group slot with an
            // empty, non-null Guid array.
            ProcessCommand(token, new SendNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceId, new Guid[0], time));
        }

        public void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds)
        {
            ProcessCommand(token, new SetMatrixViewCommand(matrixId, deviceIds));
        }

        public void VideoWallOperation(Guid token, VideoWallOperationDto operationType,
             Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText)
        {
            // The contract-level operation type is converted with DtoConvert.ToVideoWallOperation
            // before the command is built. All other arguments, including viewPosition and
            // monitorText, pass through unchanged.
            ProcessCommand(token, new VideoWallCommand(DtoConvert.ToVideoWallOperation(operationType), videoWallId, monitorId, presetId, viewId, layoutId, viewPosition, deviceIds, deviceGroupIds, monitorText));
        }

        public void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName)
        {
            // Only the site id and the event name are placed in the command. No lookup or
            // validation of the name happens here.
            ProcessCommand(token, new ActivateUserDefinedEventOnRemoteSiteCommand(siteId, userDefinedEventName));
        }

        public void ReportMediaStatus(Guid token, MediaStatusEntry[] status)
        {
            // The status entries are passed straight into the command without any per-entry
            // conversion.
            ProcessCommand(token, new ReportMediaStatusCommand(status));
        }

        public void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            // This unsupported member and the others of its kind throw before any token is
            // recorded, so no response will ever be matched to such a call.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording)
        {
            // The device id and the manual-recording flag are passed into the command as received.
            ProcessCommand(token, new ReportManualRecordingStateCommand(deviceId, isManualRecording));
        }

        public void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            // The bookmark arguments, including both time spans, are passed through as received.
            // Any limits on their values are left to AddBookmarkCommand.
            ProcessCommand(token, new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter));
        }

        public void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatus recorderStatus)
        {
            // The command is built with the serviceId argument, while ProcessCommand routes it
            // under this object's own ServiceId. The two values are separate inputs. The status
            // value is first converted by ConvertRecorderStatus from the base class.
            ProcessCommand(token, new UpdateRecorderStatusCommand(serviceId, ConvertRecorderStatus(recorderStatus)));
        }

        public void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Converts each contract request to an internal RuleActionExecutionRequest, then
        /// dispatches one command that holds all of them.
        /// </summary>
        public void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc)
        {
            // Only a null array is rejected, and it is thrown to the caller because this check
            // sits outside ProcessCommand's catch. An empty array still produces and dispatches a
            // command with zero requests.
            if (ruleActionsRequests == null)
                throw new ArgumentNullException("ruleActionsRequests");

            // The converted array has the same length and order as the input. For example, three
            // DTOs give three requests at indexes 0, 1 and 2.
            var rule = new RuleActionExecutionRequest[ruleActionsRequests.Length];
            for (int index = 0; index < ruleActionsRequests.Length; index++)
            {
                var ruleActionsRequest = ruleActionsRequests[index];
                // Individual null elements are not checked here. Their handling depends on
                // CreateRuleActionExecutionRequest.
                rule[index] = RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(ruleActionsRequest);
            }

            ExecuteRuleActionsCommand executeRuleActionsCommand = new ExecuteRuleActionsCommand(recorderSourceId, rule);
            // The sender's UTC time is set on the command before dispatch, because after
            // ProcessCommand the command belongs to the manager.
            executeRuleActionsCommand.SenderUtcTime = senderTimeUtc;

            ProcessCommand(token, executeRuleActionsCommand);
        }

        public void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent)
        {
            // The trigger event is converted from its contract form before the command is built,
            // the same as in DRARIVELActionExecute.
            ProcessCommand(token, new TriggerEventAsGlobalCommand(recorderSourceId, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        public void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId)
        {
            ProcessCommand(token, new ActivateArchivingCommand(archiveStorageId));
        }

        public void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent)
        {
            // The trigger event is converted with TriggerEventDto.CreateTriggerEvent. The action
            // id, the action name and the targets array are passed through as received.
            ProcessCommand(token, new DRARIVELActionExecuteCommand(actionId, actionName, targets, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        #endregion

        #region Response methods

        /// <summary>
        /// Common exit for response-style calls, mirroring ProcessCommand. It stamps the token so
        /// the manager can pair the response with its request, forwards the response under
        /// ServiceId, and ignores an unknown recorder.
        /// </summary>
        private void ProcessResponse(Guid token, ResponseBase response)
        {
            try
            {
                // Stamping must come before the handoff, because the response objects built below
                // are created without a token.
                response.Token = token;
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);

            }
            catch (RecorderNotFoundException)
            {
            }
        }

        public void ProcessSuccessResponse(Guid token)
        {
            // The success, fail, timeout and heartbeat responses carry no payload. Only their type
            // and the stamped token tell them apart.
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
            // This overload has no error code from the caller, so it supplies -1. Both overloads
            // therefore produce the same ErrorResponse type.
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
            // The exception object itself is wrapped in the response instead of being thrown here,
            // so the manager receives it as data tied to the token.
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
            // The PTZ, discovery, hardware-setup and preset responses that follow are not
            // supported and throw in the same way.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessInitializeDiscoveryComponentFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessRegisterSessionFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessStartSessionFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessDiscoveryComponentFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessHardwareAlreadyAddedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, string errorMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        
        public void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation)
        {
            // The archive-information DTO is converted to its internal response type before being
            // stamped and forwarded. The disk-usage and track-id handlers below follow the same
            // convert-then-forward pattern.
            DatabaseResponseArchiveInformation databaseResponse = DatabaseResponseArchiveInformationDto.CreateDatabaseResponseArchiveInformation(databaseResponseArchiveInformation);
            ProcessResponse(token, databaseResponse);
        }

        public void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive)
        {
        }

        public void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage)
        {
        }

        public void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath)
        {
        }

        public void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath)
        {
        }

        public void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage)
        {
            // A single disk-usage result is converted by its own factory. The plural variant below
            // has a separate factory and response type.
            DatabaseResponseDiskUsage databaseResponse = DatabaseResponseDiskUsageDto.CreateDatabaseResponseDiskUsage(databaseResponseDiskUsage);
            ProcessResponse(token, databaseResponse);
        }
        
        public void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages)
        {
            DatabaseResponseDiskUsages databaseResponse = DatabaseResponseDiskUsagesDto.CreateDatabaseResponseDiskUsages(databaseResponseDiskUsages);
            ProcessResponse(token, databaseResponse);
        }
        
        public void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder)
        {
            DatabaseResponseTrackIdsWithoutMediaOnRecorder databaseResponse = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.CreateDatabaseResponseTrackIdsWithoutMediaOnRecorder(databaseResponseTrackIdsWithoutMediaOnRecorder);
            ProcessResponse(token, databaseResponse);
        }

        public void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operationDto, EvidenceLockResponseStatusDto statusDto, string message, Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto, StickerSizeDto[] stickerSizesDto)
        {
            // The evidence-lock responses, both lock and restore, are not supported and throw
            // instead of being forwarded.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        
        public void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreDataDto, RestoreEvidenceLockResponseStatusDto statusDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        
        public void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives)
        {
            // The status, message and drive list are combined into one internal response by
            // ServerFileSystemResponseDtoConvert. The directory queries and directory creation
            // below are handled the same way.
            ServerFileSystemResponseQueryDrives serverFileSystemResponse = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDrives(serverFileSystemResponseStatusDto, message, drives);
            ProcessResponse(token, serverFileSystemResponse);
        }        

        public void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories)
        {
            ServerFileSystemResponseQueryDirectories serverFileSystemResponse = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDirectories(serverFileSystemResponseStatusDto, message, directories);
            ProcessResponse(token, serverFileSystemResponse);
        }        

        public void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message)
        {
            ServerFileSystemResponseCreateDirectory serverFileSystemResponse = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseCreateDirectory(serverFileSystemResponseStatusDto, message);
            ProcessResponse(token, serverFileSystemResponse);
        }

        public void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable)
        {
            // Each DTO is projected to a DeviceTrackId holding the same device id and track id. A
            // null array makes Select throw ArgumentNullException before ProcessResponse runs, so
            // that error reaches the caller uncaught.
            PrepareMoveHardwareResponse response = new PrepareMoveHardwareResponse(
                deviceTracksWithLiveTable.Select(
                    t => 
                        new DeviceTrackId(t.DeviceId, t.TrackId)
                ));
            ProcessResponse(token, response);
        }

        public void ProcessAutomaticDiscoveryResponse(Guid token, IEnumerable<AutomaticScanResultDto> discoveries)
        {
            // Automatic discovery results are not supported and throw like the other discovery
            // responses.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #endregion
        /// <summary>
        /// The recorder-task queries and task-progress reports below are all unsupported. Each
        /// throws NotSupportedException without touching the manager.
        /// </summary>
        public ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void RemoveRecorderTask(Int64 taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void UpdateRecorderTaskProgress(Int64 taskId, Int32 percentComplete, string details, Int32 status, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void RecorderTaskFailed(Int64 taskId, string description, bool isFatal, String exceptionMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void RecorderTaskSucceeded(long taskId, string result)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void RecorderTaskStopped(Int64 taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        
        /// <summary>
        /// The encryption-password call, the status-data update and the track-id filter that follow
        /// throw the same exception, so none of them returns data or causes a side effect.
        /// </summary>
        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void UpdateRecorderStatusData(Guid serviceId, string infoType, string data)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        
        public Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
    }
}
