/*
 * Turns calls from a recording server on the IServerComm113 contract into commands and responses
 * for RecorderCommManager, each tagged with the ServiceId this object was built with. Command
 * methods wrap their arguments in a CommandBase subclass, and response methods wrap theirs in a
 * ResponseBase subclass, converting DTOs to internal types first where needed. Both then go
 * through ProcessCommand or ProcessResponse, which stamp the caller's token on the object before
 * forwarding. A RecorderNotFoundException from the manager is swallowed on these paths, except in
 * GetSecurityToken, which returns null instead. Many contract members are not served here and
 * throw NotSupportedException, and a few database responses are accepted and dropped.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Database;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Keeps no fields of its own; RecorderCommManager and ServiceId come from
    /// ServerCommObjectBase, and every forwarding call passes ServiceId so the manager knows which
    /// recorder service sent the message.
    /// </summary>
    internal class ServerCommObject113 : ServerCommObjectBase, IServerComm113
    {
        #region Constructor
        /// <summary>
        /// Only hands the manager and service id to the base class, which supplies the
        /// RecorderCommManager and ServiceId members used throughout.
        /// </summary>
        public ServerCommObject113(RecorderCommManager commManager, Guid serviceId) : base(commManager, serviceId)
        {
        }
        #endregion

        /// <summary>
        /// Forwards the response as given, with whatever Token it already carries, because this
        /// path does not assign a token the way ProcessResponse does.
        /// </summary>
        public void SendResponse(ResponseBase response)
        {
            try
            {
                // Only RecorderNotFoundException is caught, so any other exception from the
                // manager reaches the recording server.
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
                // If recorder does not exist or is disabled then this exception is throwen
                // We just ignore the result and return
            }
        }

        #region IServerComm
        /// <summary>
        /// Returns false in every case and makes no comparison, so this protocol level never
        /// reports a compatible configuration.
        /// </summary>
        public bool IsConfigurationCompatible()
        {
            return false;
        }

        /// <summary>
        /// The configuration queries here, and SetRecorderSpecificConfiguration below, are not
        /// served by this adapter and throw NotSupportedException rather than returning an empty or
        /// default result.
        /// </summary>
        public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool secutityDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// The Recording Server should call this method to verify that a user/client sends a valid security token.
        /// </summary>
        /// <remarks>
        /// When clients send messages to the recording server and provide a security token, the recording server should only
        /// process the message if the security token is valid. This is verified by forwarding the security token to the Management
        /// Server. If the recording server does not exist or is disabled, null is returned.
        /// </remarks>
        /// <returns></returns>
        public SecurityTokenWithServerTimeDto2 GetSecurityToken(string token)
        {
            // Only RecorderNotFoundException is turned into a null result; any other failure from
            // the manager propagates to the caller.
            try
            {
                // The instance's ServiceId, not any id sent by the caller, tells the manager which
                // recorder is asking to validate the token.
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
        /// Log
        /// </summary>
        /// <param name="logEntries"></param>
        public void Log(LogEntry[] logEntries)
        {
            try
            {
                // The whole array is forwarded in one call, keyed by ServiceId, under the same
                // rule that a missing or disabled recorder is silently ignored.
                RecorderCommManager.Log(ServiceId, logEntries);
            }
            catch (RecorderNotFoundException)
            {
                // If recorder does not exist or is disabled then this exception is throwen
                // We just ignore the result and return
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Shared path for every command method. It stamps the token, forwards the command, and
        /// absorbs a missing or disabled recorder, so the public command methods only have to build
        /// the command object.
        /// </summary>
        private void ProcessCommand(Guid token, CommandBase command)
        {
            try
            {
                // The token is set before forwarding so the command reaches the manager together
                // with the caller's token. Each caller builds a new command, so this assignment
                // never changes an object another call is using.
                command.Token = token;
                RecorderCommManager.ProcessReceivedCommand(ServiceId, command);
            }
            catch (RecorderNotFoundException)
            {
                // If recorder does not exist or is disabled then this exception is throwen
                // We just ignore the result and return
            }
        }

        /// <summary>
        /// Source and group arrays are passed into the command unchanged; no copying or null check
        /// happens here.
        /// </summary>
        public void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
        {
            ProcessCommand(token, new SendMultiNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceIds, sourceGroupIds, time));
        }

        public void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time)
        {
            // The single-source form passes an empty array for the group ids, so the command gets
            // an empty list and never null. For example, a call with sourceId S gives a command
            // with source S and zero groups.
            ProcessCommand(token, new SendNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceId, new Guid[0], time));
        }

        public void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds)
        {
            ProcessCommand(token, new SetMatrixViewCommand(matrixId, deviceIds));
        }

        public void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText)
        {
            // Only the operation type needs converting, from VideoWallOperationDto through
            // DtoConvert; every id, the position and the monitor text go into the command
            // unchanged.
            ProcessCommand(token, new VideoWallCommand(DtoConvert.ToVideoWallOperation(operationType), videoWallId, monitorId, presetId, viewId, layoutId, viewPosition, deviceIds, deviceGroupIds, monitorText));
        }

        public void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName)
        {
            ProcessCommand(token, new ActivateUserDefinedEventOnRemoteSiteCommand(siteId, userDefinedEventName));
        }

        public void ReportMediaStatus(Guid token, MediaStatusEntry[] status)
        {
            ProcessCommand(token, new ReportMediaStatusCommand(status));
        }

        public void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            // Reporting committed media is not served at this protocol level and throws
            // NotSupportedException.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording)
        {
            ProcessCommand(token, new ReportManualRecordingStateCommand(deviceId, isManualRecording));
        }

        public void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            // Edge job updates are not served at this protocol level and throw
            // NotSupportedException.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Fixed order: bookmark devices, header, description, trigger time, then the time spans
        /// before and after the trigger.
        /// </summary>
        public void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            ProcessCommand(token, new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter));
        }

        public void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatus recorderStatus)
        {
            // The serviceId argument goes into the command as the service whose status changes,
            // while the instance's ServiceId still identifies the sender to the manager. The
            // status is first converted with ConvertRecorderStatus.
            ProcessCommand(token, new UpdateRecorderStatusCommand(serviceId, ConvertRecorderStatus(recorderStatus)));
        }

        public void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml)
        {
            // Hardware read-only setting updates are not served here and throw
            // NotSupportedException.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc)
        {
            // The null check comes before any conversion. An empty array is allowed and yields a
            // command with no requests.
            if (ruleActionsRequests == null)
                throw new ArgumentNullException(nameof(ruleActionsRequests));
            // The target array has the same length as the input, so request i comes from DTO i.
            // For example, three DTOs give three requests in the same order.
            RuleActionExecutionRequest[] ruleActionExecutionRequests = new RuleActionExecutionRequest[ruleActionsRequests.Length];
            for (int i = 0; i < ruleActionsRequests.Length; i++)
            {
                RuleActionExecutionRequestDto ruleActionsRequest = ruleActionsRequests[i];
                // Each DTO is converted on its own. If any conversion throws, the method exits
                // before ProcessCommand runs and nothing is forwarded, since no try block covers
                // this loop.
                ruleActionExecutionRequests[i] = RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(ruleActionsRequest);
            }
            ExecuteRuleActionsCommand command = new ExecuteRuleActionsCommand(recorderSourceId, ruleActionExecutionRequests);
            // The sender's UTC time is set as a property after construction, because the
            // constructor takes only the source id and the requests.
            command.SenderUtcTime = senderTimeUtc;
            ProcessCommand(token, command);
        }

        public void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration)
        {
            // Hardware driver updates are not served here and throw NotSupportedException.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent)
        {
            // The trigger event DTO is converted to the internal trigger event before the command
            // is built; the source id is passed through unchanged.
            ProcessCommand(token, new TriggerEventAsGlobalCommand(recorderSourceId, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        public void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId)
        {
            ProcessCommand(token, new ActivateArchivingCommand(archiveStorageId));
        }

        public void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent)
        {
            // Action id, name and target array are passed through unchanged, with the trigger
            // event converted from its DTO.
            ProcessCommand(token, new DRARIVELActionExecuteCommand(actionId, actionName, targets, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        // V2 of DRARIVELActionExecute to support multiple targets.
        public void DRARIVELAction2Execute(Guid token, Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent)
        {
            // Both target arrays are passed separately, targets first and then targets2, together
            // with the converted trigger event.
            ProcessCommand(token, new DRARIVELAction2ExecuteCommand(actionId, actionName, targets, targets2, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        #endregion

        #region Responses

        /// <summary>
        /// Shared path for response methods, mirroring ProcessCommand: it assigns the token,
        /// forwards the response keyed by ServiceId, and ignores a missing or disabled recorder.
        /// </summary>
        private void ProcessResponse(Guid token, ResponseBase response)
        {
            try
            {
                // The token has to be set here because the documented contract is that it
                // identifies the pending call the response answers. None of the response
                // constructors used in this class receive it.
                response.Token = token;
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
                // If recorder does not exist or is disabled then this exception is throwen
                // We just ignore the result and return
            }
        }

        /// <summary>
        /// Call this if there is a success
        /// </summary>
        /// <param name="token">Indetifies the pending call. Must be copied from the recording message</param>
        /// <returns></returns>
        public void ProcessSuccessResponse(Guid token)
        {
            ProcessResponse(token, new SuccessResponse());
        }

        /// <summary>
        /// Call this if there is a failure
        /// </summary>
        /// <param name="token">Indetifies the pending call. Must be copied from the recording message</param>
        /// <returns></returns>
        public void ProcessFailResponse(Guid token)
        {
            ProcessResponse(token, new FailResponse());
        }

        /// <summary>
        /// Call this if the is to return a boolean value
        /// </summary>
        /// <param name="token">Indetifies the pending call. Must be copied from the recording message</param>
        /// <param name="value">Boolean value that the caller is waiting for</param>
        /// <returns></returns>
        public void ProcessBoolResponse(Guid token, bool value)
        {
            ProcessResponse(token, new BoolResponse(value));
        }

        /// <summary>
        /// Call this if the is to return an error message
        /// </summary>
        /// <param name="token">Indetifies the pending call. Must be copied from the recording message</param>
        /// <param name="message">Message to return</param>
        /// <returns></returns>
        public void ProcessErrorResponse(Guid token, string message)
        {
            // The message-only overload uses -1 as the error code. For example, a message of "disk
            // full" yields ErrorResponse(-1, "disk full"), the same as calling the three-argument
            // overload with -1.
            ProcessResponse(token, new ErrorResponse(-1, message));
        }

        public void ProcessErrorResponse(Guid token, int errorCode, string message)
        {
            // The caller's error code and message are passed through unchanged.
            ProcessResponse(token, new ErrorResponse(errorCode, message));
        }

        public void ProcessWarningResponse(Guid token, string message)
        {
            // A warning carries only a message, with no code.
            ProcessResponse(token, new WarningResponse(message));
        }

        /// <summary>
        /// Call this if the is to return an exception
        /// </summary>
        /// <param name="token">Indetifies the pending call. Must be copied from the recording message</param>
        /// <param name="exception">Exception to return</param>
        /// <returns></returns>
        public void ProcessExceptionResponse(Guid token, Exception exception)
        {
            ProcessResponse(token, new ExceptionResponse(exception));
        }

        public void ProcessTimeoutResponse(Guid token)
        {
            // Forwards a TimeoutResponse for the pending call named by the token, through the same
            // token-stamping path.
            ProcessResponse(token, new TimeoutResponse());
        }

        /// <summary>
        /// Call this as a keep alive. If send 2 times the maximum resettable timeout then it will not be reset.
        /// </summary>
        /// <param name="token"></param>
        public void ProcessHeartbeatResponse(Guid token)
        {
            // A heartbeat is sent through the same token-stamping path as any other response, so
            // it is tied to the pending call named by the token.
            ProcessResponse(token, new HeartBeatResponse());
        }

        public void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted)
        {
            // From here through the hardware setup and preset responses, every method throws
            // NotSupportedException. These responses are not accepted at this protocol level.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom)
        {
            // PTZ position and session responses below are not served at this protocol level and
            // throw NotSupportedException.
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
            // Discovery and session failure responses are not served at this protocol level and
            // throw NotSupportedException.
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
            // Hardware setup responses, including already-added, unsupported and setup errors,
            // throw NotSupportedException here.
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
            // Preset synchronization responses are not served at this protocol level and throw
            // NotSupportedException.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation)
        {
            // The DTO is converted to the internal archive-information response first. A failure
            // during conversion escapes to the caller, because only the later forwarding step is
            // guarded.
            DatabaseResponseArchiveInformation r = DatabaseResponseArchiveInformationDto.CreateDatabaseResponseArchiveInformation(databaseResponseArchiveInformation);
            ProcessResponse(token, r);
        }

        /// <summary>
        /// The response is discarded and nothing reaches the manager, so a pending call with this
        /// token gets no answer through this method.
        /// </summary>
        public void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive)
        {
            // Not relevant for recordings server - ignoring
        }

        /// <summary>
        /// Discarded like the archive creation response; nothing is forwarded for this token.
        /// </summary>
        public void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage)
        {
            // Not relevant for recordings server - ignoring
        }

        /// <summary>
        /// Discarded; no verify-archive-path response is forwarded to the manager.
        /// </summary>
        public void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath)
        {
            // Not relevant for recordings server - ignoring
        }

        /// <summary>
        /// Discarded; no verify-storage-path response is forwarded to the manager.
        /// </summary>
        public void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath)
        {
            // Not relevant for recordings server - ignoring
        }

        public void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage)
        {
            // Converts the disk usage DTO to its internal response, then forwards it with the
            // token.
            DatabaseResponseDiskUsage d = DatabaseResponseDiskUsageDto.CreateDatabaseResponseDiskUsage(databaseResponseDiskUsage);
            ProcessResponse(token, d);
        }

        public void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages)
        {
            // Same pattern for the plural disk usages DTO, converted as one response rather than
            // per entry.
            DatabaseResponseDiskUsages d = DatabaseResponseDiskUsagesDto.CreateDatabaseResponseDiskUsages(databaseResponseDiskUsages);
            ProcessResponse(token, d);
        }

        public void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder)
        {
            // Converts the track-id DTO to the internal response before forwarding it under the
            // given token.
            DatabaseResponseTrackIdsWithoutMediaOnRecorder d = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.CreateDatabaseResponseTrackIdsWithoutMediaOnRecorder(databaseResponseTrackIdsWithoutMediaOnRecorder);
            ProcessResponse(token, d);
        }

        public void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operationDto, EvidenceLockResponseStatusDto statusDto, string message, Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto, StickerSizeDto[] stickerSizesDto)
        {
            // Evidence lock responses, including restore, are not served at this protocol level
            // and throw NotSupportedException.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreDataDto, RestoreEvidenceLockResponseStatusDto statusDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, String message, String[] drives)
        {
            // Status, message and drive list are combined into one internal response by
            // ServerFileSystemResponseDtoConvert, then forwarded.
            ServerFileSystemResponseQueryDrives d = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDrives(serverFileSystemResponseStatusDto, message, drives);
            ProcessResponse(token, d);
        }

        public void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, String message, String[] directories)
        {
            // Same conversion pattern as the drive query, using the directory list instead of
            // drives.
            ServerFileSystemResponseQueryDirectories d = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDirectories(serverFileSystemResponseStatusDto, message, directories);
            ProcessResponse(token, d);
        }

        public void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, String message)
        {
            // This file-system response carries only status and message, with no list.
            ServerFileSystemResponseCreateDirectory d = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseCreateDirectory(serverFileSystemResponseStatusDto, message);
            ProcessResponse(token, d);
        }

        public void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable)
        {
            // Each DTO is mapped to a DeviceTrackId holding its device and track id. A null array
            // makes Select throw ArgumentNullException before anything is forwarded. Select is
            // deferred, so the DTOs are read when the response enumerates the sequence, not at
            // this line.
            PrepareMoveHardwareResponse d = new PrepareMoveHardwareResponse(deviceTracksWithLiveTable.Select(t => new DeviceTrackId(t.DeviceId, t.TrackId)));
            ProcessResponse(token, d);
        }

        public void ProcessAutomaticDiscoveryResponse(Guid token, IEnumerable<AutomaticScanResultDto> discoveries)
        {
            // Automatic discovery results are not served at this protocol level and throw
            // NotSupportedException.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber)
        {
            // The recorder task methods below take no token, being keyed by service id or task id,
            // and each throws NotSupportedException here.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void RemoveRecorderTask(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void RecorderTaskSucceeded(long taskId, string result)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void RecorderTaskStopped(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            // Encryption password promotion, recorder status data and the track-id filter are not
            // served at this protocol level and throw NotSupportedException.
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
        #endregion
    }
}
