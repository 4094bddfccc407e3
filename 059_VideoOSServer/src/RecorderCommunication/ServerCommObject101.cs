using System;
using System.Linq;
using System.Collections.Generic;

using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Handles communication with a remote server.
    /// </summary>
    internal class ServerCommObject101 : ServerCommObjectBase, IServerComm101
    {
        /// <summary>
        /// The service id is handed to the base class and is used as ServiceId. Every call
        /// forwarded to RecorderCommManager from this object is attributed to that recording
        /// server.
        /// </summary>
        public ServerCommObject101(RecorderCommManager commManager, Guid serviceId)
           : base(commManager, serviceId)
        { }

        /// <summary>
        /// Send response back from the server
        /// </summary>
        /// <param name="response"></param>
        public void SendResponse(ResponseBase response)
        {
            // If the manager does not know this ServiceId, it throws RecorderNotFoundException.
            // The response is then dropped without any signal to the caller. All other exceptions
            // still reach the caller.
            try
            {
                // Unlike ProcessResponse, this does not stamp a token on the response. It is
                // forwarded exactly as the recording server built it, so any correlation data must
                // already be set.
                this.RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        /// <summary>
        /// Queries the recording server if the current configuration has its local configuration
        /// in sync with the one on the management server.
        /// </summary>
        /// <returns>Success, true => yes. false => no (not in sync and the next operation will be a "get complete config") or say fail</returns>
        public bool IsConfigurationCompatible()
        {
            //We cannot allow this call to run on the old protocol 101.
            //From protocol 102 version is needed to indicate to the recording server that the version of the external protocol is not the same as the active protocol
            return false;
        }

        /// <summary>
        /// The recording server is requesting the configuration of the management server.
        /// This is done when the recording server starts or when it has been made offline, and is back online.
        /// (In the last case it will be a major event that the configuration changed while he recording server was not listening to messages)
        /// </summary>
        /// <param name="serviceId"></param>
        /// <returns>The complete configuration</returns>
        public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
        {
            // Protocol 101 recording servers cannot use configuration versioning. The exception is
            // thrown back to the caller, so the caller sees a failure rather than an empty
            // configuration version.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// The recording server is requesting the configuration of the management server.
        /// This is done when the recording server starts or when the configuration is outdated.
        /// </summary>
        /// <param name="recorderServiceId">Only for recording server</param>
        /// <param name="configDto">Indicating if the configuration part for recorders should be returned</param>
        /// <param name="secutityDto">Indicating if the security part for an recorder should be returned</param>
        /// <returns>The complete configuration</returns>
        public CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool secutityDto)
        {
            // Complete configuration transfer is refused on this protocol, whatever the two flags
            // are.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Get security token giving authentication for 1 hour
        /// </summary>
        /// <param name="token"></param>
        /// <returns>Security token from management server or "null" if it could not be received</returns>
        public SecurityTokenWithServerTimeDto2 GetSecurityToken(string token)
        {
            try
            {
                // The token request is attributed to ServiceId and not to any id supplied by the
                // caller.
                return this.RecorderCommManager.GetSecurityToken(ServiceId, token);
            }
            catch (RecorderNotFoundException)
            {
                // An unknown recording server gets null instead of an exception. Callers must
                // treat null as "no token". Exceptions other than RecorderNotFoundException are
                // not caught here.
                return null;
            }
        }
        /// <summary>
        /// Update configuration on recording server
        /// </summary>
        /// <param name="recorderSpecificConfiguration"></param>
        /// <returns></returns>
        public ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration)
        {
            // Recorder-specific configuration updates are refused on this protocol, and nothing is
            // changed.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Log entries are forwarded as a batch under ServiceId. If the recording server is unknown
        /// to the manager, they are silently discarded.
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


        /// <summary>
        /// This is the shared path for every command on this protocol. It stamps the token,
        /// forwards the command under ServiceId, and drops the command without error when the
        /// recorder is unknown.
        /// </summary>
        private void ProcessCommand(Guid token, CommandBase command)
        {
            try
            {
                // The token is written onto the command before forwarding, so the manager receives
                // the command already carrying the caller's token. This changes the command
                // instance that was passed in.
                command.Token = token;
                // Only RecorderNotFoundException is swallowed. Failures from the manager's own
                // processing still reach the recording server.
                this.RecorderCommManager.ProcessReceivedCommand(ServiceId, command);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        /// <summary>
        /// Send notification
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="notificationProfileId"></param>
        /// <param name="ruleId"></param>
        /// <param name="eventTypeId"></param>
        /// <param name="triggerId"></param>
        /// <param name="recorderId"></param>
        /// <param name="sourceIds">Source for notification, New for X61</param>
        /// <param name="sourceGroupIds">Source group for notification, New for X61</param>
        /// <param name="time"></param>
        public void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
        {
            // The source and source group arrays are passed to the command exactly as received,
            // including null or empty arrays.
            ProcessCommand(token,
                new SendMultiNotificationCommand(
                notificationProfileId,
                ruleId,
                eventTypeId,
                triggerId,
                recorderId,
                sourceIds,
                sourceGroupIds,
                time)
                );
        }

        /// <summary>
        /// This is the single-source form of the notification. It is mapped onto the same
        /// multi-source shape by pairing one source id with an empty group list.
        /// </summary>
        public void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time)
        {
            // An empty group array, not null, is sent here. Per the existing remark, the client is
            // left to resolve the right object from the single source id.
            ProcessCommand(token,
                new SendNotificationCommand(
                notificationProfileId,
                ruleId,
                eventTypeId,
                triggerId,
                recorderId,
                sourceId,
                new Guid[0], // empty SourceGroupIds trye client to resolve the right object
                time));
        }

        /// <summary>
        /// Set new matrix view
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="matrixId"></param>
        /// <param name="deviceIds"></param>
        public void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds)
        {
            // The device ids are passed through unchanged, so their order and any duplicates reach
            // the command as sent.
            ProcessCommand(token,
                new SetMatrixViewCommand(
                matrixId,
                deviceIds));
        }

        /// <summary>
        /// Perform an operation on a video wall
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="operationType"></param>
        /// <param name="videoWallId"></param>
        /// <param name="monitorId"></param>
        /// <param name="presetId"></param>
        /// <param name="viewId"></param>
        /// <param name="layoutId"></param>
        /// <param name="viewPosition"></param>
        /// <param name="deviceIds"></param>
        /// <param name="deviceGroupIds"></param>
        /// <param name="monitorText"></param>
        public void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText)
        {
            // The operation type is converted before ProcessCommand is reached. A conversion
            // failure therefore propagates to the caller and is not covered by the
            // RecorderNotFoundException handling.
            ProcessCommand(token,
                new VideoWallCommand(
                DtoConvert.ToVideoWallOperation(operationType),
                videoWallId,
                monitorId,
                presetId,
                viewId,
                layoutId,
                viewPosition,
                deviceIds,
                deviceGroupIds,
                monitorText));
        }

        /// <summary>
        /// Activate user-defined event on remote MeltaLio Central site
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="siteId">Id of the remote site</param>
        /// <param name="userDefinedEventName"></param>
        public void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName)
        {
            // The event name is forwarded as given. No check for a null or empty name is made
            // here.
            ProcessCommand(token,
                new ActivateUserDefinedEventOnRemoteSiteCommand(
                siteId,
                userDefinedEventName));
        }

        /// <summary>
        /// Report Media Status to interested parties
        /// </summary>
        /// <param name="token"></param>
        /// <param name="status"></param>
        public void ReportMediaStatus(Guid token, VideoOS.Management.Common.MediaStatusEntry[] status)
        {
            // The status entries are wrapped as one command, so the whole array is forwarded under
            // a single token.
            ProcessCommand(token, new ReportMediaStatusCommand(status));
        }

        public void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            // Reports of media committed to the database are refused on this protocol.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording)
        {
            // Only the device id and flag are forwarded. The token is attached in ProcessCommand.
            ProcessCommand(token, new ReportManualRecordingStateCommand(deviceId, isManualRecording));
        }

        public void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            // Edge job updates are refused on this protocol.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// The bookmark fields are passed through unchanged. The time window around timeTrigged is
        /// taken from timeBefore and timeAfter as sent.
        /// </summary>
        public void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            ProcessCommand(token, new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter));
        }

        /// <summary>
        /// The serviceId parameter is what the command carries, and it may differ from this
        /// object's own ServiceId. ServiceId is still used to route the command.
        /// </summary>
        public void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatus recorderStatus)
        {
            // The status is converted before ProcessCommand runs, so a conversion failure reaches
            // the caller.
            ProcessCommand(token, new UpdateRecorderStatusCommand(serviceId, ConvertRecorderStatus(recorderStatus)));
        }

        /// <summary>
        /// Update read only hardware settings
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="hardwareId">Id of hardware to update</param>
        /// <param name="updatedSettingsXml">Updated settings for hardware</param>

        public void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml)
        {
            // Only relevant to support for 102 feature
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Execute rule actions
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="recorderSourceId"></param>
        /// <param name="ruleActionsRequests"></param>
        /// <param name="senderTimeUtc"></param>
        public void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc)
        {
            // A null array is rejected explicitly before any command is built. An empty array is
            // accepted and produces a command with zero rule actions.
            if (ruleActionsRequests == null)
            {
                throw new ArgumentNullException("ruleActionsRequests");
            }
            // The result array has the same length and order as the request array. For example,
            // three DTOs produce ruleActions[0..2], one to one.
            RuleActionExecutionRequest[] ruleActions = new RuleActionExecutionRequest[ruleActionsRequests.Length];
            for (int index = 0; index < ruleActionsRequests.Length; ++index)
            {
                RuleActionExecutionRequestDto requestDto = ruleActionsRequests[index];
                // Each DTO is converted individually. If a conversion throws, no command is
                // forwarded for the whole batch.
                ruleActions[index] = RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(requestDto);
            }

            var cmd = new ExecuteRuleActionsCommand(recorderSourceId, ruleActions);
            // The sender's UTC time is set after construction but before ProcessCommand. This
            // makes the timestamp part of the command when the manager receives it.
            cmd.SenderUtcTime = senderTimeUtc;
            ProcessCommand(token, cmd);
        }

        /// <summary>
        /// Hardware driver updates are refused on this protocol.
        /// </summary>
        public void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration)
        {
            // in the protocol 101, could only happen outside the login session (not possible to setup the name for the data)
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Trigger user-defined event as global
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="recorderSourceId"></param>
        /// <param name="triggerEvent"></param>
        public void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent)
        {
            // The trigger event DTO is converted before forwarding. A conversion failure escapes
            // to the caller instead of being swallowed.
            ProcessCommand(token, new TriggerEventAsGlobalCommand(recorderSourceId, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        /// <summary>
        /// Activate archiving
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="callContextInfo">Contact information</param>
        /// <param name="archiveStorageId"></param>
        public void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId)
        {
            // Only the archive storage id goes into the command.
            ProcessCommand(token, new ActivateArchivingCommand(archiveStorageId));
        }

        /// <summary>
        /// DRARIVEL action execution on RS to give update before/after settings
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="actionId"></param>
        /// <param name="actionName"></param>
        /// <param name="targets"></param>
        /// <param name="triggerEvent"></param>
        public void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent)
        {
            // The trigger event is converted while the command is being built, so a conversion
            // failure prevents the command from being forwarded.
            ProcessCommand(token,
                new DRARIVELActionExecuteCommand(
                    actionId,
                    actionName,
                    targets,
                    TriggerEventDto.CreateTriggerEvent(triggerEvent)
                )
            );
        }




        #region Process Responses

        /// <summary>
        /// This is the shared path for every response that needs a token. It stamps the token and
        /// forwards the response under ServiceId. If the recorder is unknown, the response is
        /// dropped silently.
        /// </summary>
        private void ProcessResponse(Guid token, ResponseBase response)
        {
            try
            {
                // The token must be set before forwarding, because the manager receives the
                // response instance with whatever token it carries at that moment.
                response.Token = token;
                this.RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        public void ProcessSuccessResponse(Guid token)
        {
            ProcessResponse(token,
                            new SuccessResponse());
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
            // When the recording server supplies no error code, -1 is used. This keeps the
            // overload distinguishable from one that passes a real code.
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

        /// <summary>
        /// The exception object itself is wrapped, not just its message.
        /// </summary>
        public void ProcessExceptionResponse(Guid token, Exception exception)
        {
            ProcessResponse(token, new ExceptionResponse(exception));
        }

        public void ProcessTimeoutResponse(Guid token)
        {
            ProcessResponse(token, new TimeoutResponse());
        }

        public void ProcessHeartbeatResponse(Guid token)
        {
            // Heartbeats travel the same response path as real replies and are correlated by
            // token.
            ProcessResponse(token, new HeartBeatResponse());
        }

        public void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted)
        {
            // Hardware scan progress is refused on this protocol.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            // PTZ session reservation is refused on this protocol. The matching release handler
            // below is refused as well.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// This handler and the next several discovery and hardware setup replies are all refused
        /// on protocol 101.
        /// </summary>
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

        /// <summary>
        /// Database reply: Get archive information
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="databaseResponseArchiveInformation">Information regarding archives in the database</param>
        public void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation)
        {
            // The DTO is converted outside ProcessResponse's try block. Conversion exceptions
            // therefore reach the recording server, while an unknown recorder is still ignored.
            var archiveInformation = DatabaseResponseArchiveInformationDto.CreateDatabaseResponseArchiveInformation(databaseResponseArchiveInformation);
            ProcessResponse(token, archiveInformation);
        }

        /// <summary>
        /// Database reply: Create new archive
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="databaseResponseCreateArchive">Operation status on new archive creation (FailedNoStorage only defined in protocol 101)</param>
        public void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive)
        {
            // Response is not being waited on, so not used in protocol 100 and 101.
            // Only used in multi threaded protocol 102.
        }

        /// <summary>
        /// Database reply: Create new storage
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="databaseResponseCreateStorage">Operation status on creation of new storage</param>
        public void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage)
        {
            // Response is not being waited on, so not used in protocol 100 and 101.
            // Only used in multi threaded protocol 102.
        }

        /// <summary>
        /// Database reply: Verify archive path
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="databaseResponseVerifyArchivePath">Information regarding archive path</param>
        public void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath)
        {
            // Response is not being waited on, so not used in protocol 100 and 101.
            // Only used in multi threaded protocol 102.
        }

        /// <summary>
        /// Database reply: Verify storage path
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="databaseResponseVerifyStoragePath">Information regarding storage path</param>
        public void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath)
        {
            // Response is not being waited on, so not used in protocol 100 and 101.
            // Only used in multi threaded protocol 102.
        }

        /// <summary>
        /// Database reply: Get disk usage for a device
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="databaseResponseDiskUsage">Disk usage for a device</param>
        public void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage)
        {
            // The same rule applies here: a conversion failure propagates, and only
            // RecorderNotFoundException is swallowed downstream.
            var diskUsage = DatabaseResponseDiskUsageDto.CreateDatabaseResponseDiskUsage(databaseResponseDiskUsage);
            ProcessResponse(token, diskUsage);
        }

        /// <summary>
        /// Database reply: Get disk usage for devices
        /// </summary>
        /// <param name="token">Unique Guid for token</param>
        /// <param name="databaseResponseDiskUsages">Disk usage for devices</param>
        public void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages)
        {
            // The multi-device disk usage reply is converted as one unit and forwarded under a
            // single token.
            var diskUsages = DatabaseResponseDiskUsagesDto.CreateDatabaseResponseDiskUsages(databaseResponseDiskUsages);
            ProcessResponse(token, diskUsages);
        }

        /// <summary>
        /// Database reply: Track ids from the given ones, which does not have a media line on the recording server
        /// </summary>
        /// <param name="token"></param>
        /// <param name="databaseResponseTrackIdsWithoutMediaOnRecorder"></param>
        public void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder)
        {
            // The reply is converted before forwarding, so a conversion failure reaches the
            // caller.
            var response = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.CreateDatabaseResponseTrackIdsWithoutMediaOnRecorder(databaseResponseTrackIdsWithoutMediaOnRecorder);
            ProcessResponse(token, response);
        }

        public void ProcessResponseEvidenceLock(
            Guid token,
            EvidenceLockActionDto operationDto,
            EvidenceLockResponseStatusDto statusDto,
            string message,
            Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto,
            StickerSizeDto[] stickerSizesDto)
        {
            // Evidence lock replies are refused on this protocol.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessResponseRestoreEvidenceLock(
            Guid token,
            EvidenceLockRestoreDataDto[] restoreDataDto,
            RestoreEvidenceLockResponseStatusDto statusDto)
        {
            // Evidence lock restore replies are refused on this protocol.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives)
        {
            // The status, message and drive list are combined into one response object before the
            // token is applied.
            ServerFileSystemResponseQueryDrives serverFileSystemResponse = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDrives(
                serverFileSystemResponseStatusDto, message, drives);
            ProcessResponse(token, serverFileSystemResponse);
        }

        public void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories)
        {
            // This follows the same pattern as the drive query, with the directory list passed
            // through unchanged.
            ServerFileSystemResponseQueryDirectories serverFileSystemResponse = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDirectories(
                serverFileSystemResponseStatusDto, message, directories);
            ProcessResponse(token, serverFileSystemResponse);
        }

        public void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message)
        {
            // This reply carries no payload beyond its status and message.
            ServerFileSystemResponseCreateDirectory serverFileSystemResponse = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseCreateDirectory(
                serverFileSystemResponseStatusDto, message);
            ProcessResponse(token, serverFileSystemResponse);
        }

        public void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable)
        {
            // Enumerable.Select throws at once when deviceTracksWithLiveTable is null. The mapping
            // to DeviceTrackId itself is lazy and runs only when the sequence is enumerated.
            var prepareMoveHardwareResponse = new PrepareMoveHardwareResponse(deviceTracksWithLiveTable.Select(t => new DeviceTrackId(t.DeviceId, t.TrackId)));
            this.ProcessResponse(token, prepareMoveHardwareResponse);
        }

        #endregion Process Responses


        #region Recorder tasks

        /// <summary>
        /// Query if the recording server has any outstanding tasks.
        /// </summary>
        /// <param name="serviceId">The service that is querying for tasks (identifies which recording server asks)</param>
        /// <param name="previousSequenceNumber">The sequence number of the most current received task</param>
        /// <returns>The array of tasks. If no tasks are available an empty array will be returned.</returns>
        public ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber)
        {
            // Task polling is refused on this protocol. This holds even though the documented
            // contract describes an empty array for "no tasks".
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Tasks with a pending stop are refused on this protocol.
        /// </summary>
        public ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId)
        {
            // Only used in single thread model for protocol 103 and beyond
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Remove the recording task (assuming it was received and handled on the recording server).
        /// </summary>
        /// <param name="taskId">The task id.</param>
        public void RemoveRecorderTask(long taskId)
        {
            // Task removal is refused on this protocol. No task state is touched.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Update the progress about a long running recorder task.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <param name="percentComplete">The task percent complete, this is estimated progress of the task work.</param>
        /// <param name="details">Additional details about the task progress (if needed).</param>
        /// <param name="status">The current success status of the task (normally would be: in progress or unknown (not applicable to be set)).</param>
        /// <param name="endTime">The estimated endtime for when this task to completed (only important for unknown time estimates when operation status is "in progress", otherwise the default value is "DateTime.MinValue" or "01-01-0001 00:00:00")</param>
        public void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            // Progress updates are refused on this protocol, whatever values the arguments hold.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Mark a recorder task as failed.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <param name="description">A short description of the error.</param>
        /// <param name="isFatal">Set this to true for an unpredicted error that MIGHT indicate a bug or partial completion.</param>
        /// <param name="exceptionMessage">The full exception message (if any available).</param>
        public void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            // Failure reports are refused on this protocol.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Mark a recorder task as succeeded.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <param name="result">Additional information about the task result (XML formatted). The result of a SystemInfo task is written to LogServer and thus with a size up to 128k.  </param>
        public void RecorderTaskSucceeded(long taskId, string result)
        {
            // Success reports are refused on this protocol, so the result text is never read.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Mark a recorder task as stopped.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        public void RecorderTaskStopped(long taskId)
        {
            // Stop reports are refused on this protocol.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Recorder task to transfer new encryption password promotions
        /// </summary>
        /// <param name="recordingStorageId"></param>
        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            // Encryption password promotion is refused on this protocol.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion Recorder tasks

        public void UpdateRecorderStatusData(Guid serviceId, string infoType, string data)
        {
            // Status data updates are refused on this protocol, whatever the info type is.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Sends a list of trackIds to a given recorderId and asks for those of these trackIds,
        /// which does not have a media line in the live cache for that recording server
        /// </summary>
        /// <returns>The trackIds, which does not have a media line in the live cache for the given recorderId. Empty set if all track Ids has media OR if they belongs to recorders, which are not running</returns>
        public Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds)
        {
            // The call throws rather than returning the empty set described in the contract.
            // Callers cannot treat this protocol as "all tracks have media".
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
    }
}
