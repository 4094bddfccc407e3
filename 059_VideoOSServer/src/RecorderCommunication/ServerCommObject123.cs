/*
 * Adapts calls from recording servers that use the IServerComm123 contract onto the shared
 * communication manager held by the base class. Supported command calls are wrapped in command
 * objects and passed to ProcessCommand, which stamps the caller's token and forwards them under
 * this object's ServiceId. Supported response calls are built into response objects and passed to
 * ProcessResponse, which stamps the token the same way. The other operations throw
 * NotSupportedException straight away. Every path that reaches the manager catches
 * RecorderNotFoundException, so a call for a service the manager no longer knows does nothing and
 * returns nothing, except GetSecurityToken, which returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// This class incorporates all the operations that are exposed by the recording server for reverse call from previous versions of the recording server.
    /// </summary>
    internal class ServerCommObject123 : ServerCommObjectBase, VideoOS.Common.Integration.Communication.IServerComm123
    {
        #region ctor

        /// <summary>
        /// The manager becomes RecorderCommManager and serviceId becomes ServiceId. Both are fixed
        /// for the life of the object, and every forwarded command and response is attributed to
        /// that ServiceId.
        /// </summary>
        public ServerCommObject123(RecorderCommManager commManager, Guid serviceId)
            : base(commManager, serviceId)
        {
        }

        #endregion ctor

        #region IRecorderComm123 Members

        /// <summary>
        /// Forwards the response unchanged. Unlike ProcessResponse, it does not overwrite the token
        /// the response already carries.
        /// </summary>
        public void SendResponse(ResponseBase response)
        {
            try
            {
                // A RecorderNotFoundException is swallowed, so the sender receives no error and
                // the response is dropped.
                this.RecorderCommManager.ProcessReceivedResponse(this.ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
                // Server will be closed down, expect service will soon be stopped
            }
        }

        /// <summary>
        /// Always answers false, whatever the recorder sends, so callers of this contract are
        /// always told the configuration is not compatible.
        /// </summary>
        public bool IsConfigurationCompatible()
        {
            return false;
        }

        public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
        {
            // This contract has no configuration-version exchange, so the caller receives a
            // NotSupportedException fault instead of a value.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool secutityDto)
        {
            // Complete configuration transfer is likewise refused for this contract, whatever
            // flags are passed.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Returns the manager's token for this ServiceId. It returns null rather than throwing
        /// when the manager no longer knows the recorder, so remote callers must be able to handle
        /// a null result.
        /// </summary>
        public SecurityTokenWithServerTimeDto2 GetSecurityToken(string token)
        {
            try
            {
                // Looks up the token under this object's own ServiceId, not under any id supplied
                // by the caller.
                return this.RecorderCommManager.GetSecurityToken(ServiceId, token);
            }
            catch (RecorderNotFoundException)
            {
                // Server will be closed down, expect service will soon be stopped
                return null;
            }
        }


        public ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration)
        {
            // Recorder-specific configuration cannot be pushed through this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Forwards the log entries under ServiceId. If the recorder is not found, the entries are
        /// discarded without an error.
        /// </summary>
        public void Log(LogEntry[] logEntries)
        {
            try
            {
                this.RecorderCommManager.Log(this.ServiceId, logEntries);
            }
            catch (RecorderNotFoundException)
            {
                // Server will be closed down, expect service will soon be stopped
            }
        }

        #endregion IRecorderComm123 Members

        #region Process command helper

        /// <summary>
        /// Sends the command to the recorder service and sets the token as required for reverse call from recorder
        /// </summary>
        /// <param name="token"></param>
        /// <param name="command"></param>
        private void ProcessCommand(Guid token, CommandBase command)
        {
            // Only RecorderNotFoundException is caught here. Any other exception thrown by the
            // manager, or by setting the token, propagates to the remote caller.
            try
            {
                // The token has to be stamped before forwarding, because the manager receives only
                // the command and ServiceId and otherwise could not link a later reply to this
                // call.
                command.Token = token;
                // The command is attributed to this object's ServiceId.
                this.RecorderCommManager.ProcessReceivedCommand(this.ServiceId, command);
            }
            catch (RecorderNotFoundException)
            {
                // Server will be closed down, expect service will soon be stopped
            }
        }

        #endregion Process command helper

        #region Commands without response

        /// <summary>
        /// Unlike the other methods here, this passes the caller-supplied serviceId instead of
        /// this.ServiceId, so a recorder could update the subscription state of a different service
        /// id.
        /// </summary>
        public void EventSubscriptionStateChanged(Guid serviceId, bool eventSubscriptionState)
        {
            try
            {
                // Goes straight to the manager without building a command object, so no token is
                // involved.
                this.RecorderCommManager.UpdateEventSubscriptionState(serviceId, eventSubscriptionState);
            }
            catch (RecorderNotFoundException)
            {
                // Server will be closed down, expect service will soon be stopped
            }
        }


        public void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
        {
            // The source and source-group arrays are passed into the command as received.
            ProcessCommand(token, new SendMultiNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceIds,  sourceGroupIds, time));
        }

        public void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time)
        {
            // The single-source form reuses SendNotificationCommand with an empty source-group
            // array, so no source groups are included.
            ProcessCommand(token, new SendNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceId, new Guid[0], time));
        }

        public void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds)
        {
            // Wraps the matrix id and device list into a command; no conversion is applied.
            ProcessCommand(token, new SetMatrixViewCommand(matrixId, deviceIds));
        }

        public void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText)
        {
            // The wire-level operation DTO is converted to the internal video wall operation by
            // DtoConvert before the command is built. A conversion failure propagates, because it
            // happens before ProcessCommand's try block.
            ProcessCommand(token, new VideoWallCommand(DtoConvert.ToVideoWallOperation(operationType), videoWallId, monitorId, presetId, viewId, layoutId, viewPosition, deviceIds, deviceGroupIds, monitorText));
        }

        public void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName)
        {
            // Only the site id and event name travel in the command; the event is raised on the
            // remote site by whoever handles it.
            ProcessCommand(token, new ActivateUserDefinedEventOnRemoteSiteCommand(siteId, userDefinedEventName));
        }

        public void ReportMediaStatus(Guid token, MediaStatusEntry[] status)
        {
            // The status entries are forwarded without conversion.
            ProcessCommand(token, new ReportMediaStatusCommand(status));
        }

        public void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            // Reporting media committed to the database is not available through this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording)
        {
            // Forwards the device's manual recording flag, stamped with the token.
            ProcessCommand(token, new ReportManualRecordingStateCommand(deviceId, isManualRecording));
        }

        public void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            // Edge job updates are refused for this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            // The device list, texts, trigger time and the before and after spans go into the
            // bookmark command unchanged.
            ProcessCommand(token, new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter));
        }

        public void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatusesDto recorderStatus)
        {
            // The status DTO is converted to the internal recorder statuses before the command is
            // built.
            ProcessCommand(token, new UpdateRecorderStatusCommand(serviceId, DtoConvert.ToRecorderStatuses(recorderStatus)));
        }

        public void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml)
        {
            // Read-only hardware settings cannot be updated through this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// A null ruleActionsRequests array is rejected with ArgumentNullException before anything
        /// is forwarded. An empty array still produces and forwards a command with zero requests.
        /// </summary>
        public void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc)
        {
            if (ruleActionsRequests == null)
                throw new ArgumentNullException("ruleActionsRequests");

            //create array of Integration.Rule.RuleActionExecutionRequest that will contains all the ohter information of request, along with its sources if any
            RuleActionExecutionRequest[] requests = new RuleActionExecutionRequest[ruleActionsRequests.Length];
            // Converts each DTO into the output slot with the same index, so order is kept. For
            // example, three DTOs become requests[0], requests[1] and requests[2] in the same
            // order.
            for (int requestIndex = 0; requestIndex < ruleActionsRequests.Length; requestIndex++)
            {
                RuleActionExecutionRequestDto request = ruleActionsRequests[requestIndex];
                // If any conversion throws, the whole call fails and nothing is forwarded, because
                // the loop runs before ProcessCommand.
                requests[requestIndex] = RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(request);
            }

            //create command object
            ExecuteRuleActionsCommand command = new ExecuteRuleActionsCommand(recorderSourceId, requests);
            // The sender's UTC time is attached after construction. ProcessCommand later sets only
            // the token, so this value reaches the manager unchanged.
            command.SenderUtcTime = senderTimeUtc;
            //invoke server to do the job
            ProcessCommand(token, command);
        }

        public void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration)
        {
            // Hardware driver updates are refused for this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent)
        {
            // The trigger event DTO is converted before the global-event command is built.
            ProcessCommand(token, new TriggerEventAsGlobalCommand(recorderSourceId, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        /// <summary>
        /// callContextInfo is not used; only archiveStorageId is placed into the command.
        /// </summary>
        public void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId)
        {
            ProcessCommand(token, new ActivateArchivingCommand(archiveStorageId));
        }

        public void DRARIVELActionExecute(System.Guid token, System.Guid actionId, string actionName, System.Guid[] targets, VideoOS.Common.Integration.Communication.TriggerEventDto triggerEvent)
        {
            // Converts the trigger event DTO and forwards it together with the action id, action
            // name and targets.
            ProcessCommand(token, new DRARIVELActionExecuteCommand(actionId, actionName, targets, VideoOS.Common.Integration.Communication.TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        public void DRARIVELAction2Execute(System.Guid token, System.Guid actionId, string actionName, System.Guid[] targets, System.Guid[] targets2, VideoOS.Common.Integration.Communication.TriggerEventDto triggerEvent)
        {
            // Same as DRARIVELActionExecute, but it carries a second target array, targets2,
            // alongside the first.
            ProcessCommand(token, new DRARIVELAction2ExecuteCommand(actionId, actionName, targets, targets2, VideoOS.Common.Integration.Communication.TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        #endregion Commands without response

        #region Response helper

        /// <summary>
        /// Sends the response to the recorder service and sets the token as required for reverse call from recorder.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="response"></param>
        private void ProcessResponse(Guid token, ResponseBase response)
        {
            // Mirrors ProcessCommand for responses. Only RecorderNotFoundException is swallowed.
            try
            {
                // The token must be stamped here so the manager can pair this response with the
                // request that carried the same token.
                response.Token = token;
                this.RecorderCommManager.ProcessReceivedResponse(this.ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
                // Server will be closed down, expect service will soon be stopped
            }
        }

        #endregion Response helper

        #region Responses

        public void ProcessSuccessResponse(Guid token)
        {
            // A success reply carries no data beyond the token.
            ProcessResponse(token, new SuccessResponse());
        }

        public void ProcessFailResponse(Guid token)
        {
            // A fail reply carries no data beyond the token.
            ProcessResponse(token, new FailResponse());
        }

        public void ProcessBoolResponse(Guid token, bool value)
        {
            // Wraps the boolean result for the request identified by the token.
            ProcessResponse(token, new BoolResponse(value));
        }

        public void ProcessErrorResponse(Guid token, string message)
        {
            // Without an explicit code, the error is reported with code -1.
            ProcessResponse(token, new ErrorResponse(-1, message));
        }

        public void ProcessErrorResponse(Guid token, int errorCode, string message)
        {
            // This overload passes the recorder's own error code through unchanged.
            ProcessResponse(token, new ErrorResponse(errorCode, message));
        }

        public void ProcessWarningResponse(Guid token, string message)
        {
            // Carries only the warning message.
            ProcessResponse(token, new WarningResponse(message));
        }

        public void ProcessExceptionResponse(Guid token, Exception exception)
        {
            // The exception object is wrapped as received and forwarded.
            ProcessResponse(token, new ExceptionResponse(exception));
        }

        public void ProcessTimeoutResponse(Guid token)
        {
            // Signals a timeout for the request identified by the token.
            ProcessResponse(token, new TimeoutResponse());
        }

        public void ProcessHeartbeatResponse(Guid token)
        {
            // A heartbeat reply carries only the token.
            ProcessResponse(token, new HeartBeatResponse());
        }

        public void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted)
        {
            // Hardware scan progress cannot be reported through this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom)
        {
            // Absolute PTZ positions are not accepted from recorders using this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            // PTZ session reservation replies are refused.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            // PTZ session release replies are refused.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessInitializeDiscoveryComponentFailedResponse(Guid token)
        {
            // Discovery component failures are not accepted through this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessRegisterSessionFailedResponse(Guid token)
        {
            // Session registration failures are not accepted through this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessStartSessionFailedResponse(Guid token)
        {
            // Session start failures are not accepted through this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessDiscoveryComponentFailedResponse(Guid token)
        {
            // Discovery failures are not accepted through this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation)
        {
            // Hardware setup information cannot be delivered through this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessHardwareAlreadyAddedResponse(Guid token)
        {
            // The hardware-already-added reply is refused.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode)
        {
            // The unsupported-hardware reply is refused, even though product details are supplied.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, string errorMessage)
        {
            // Hardware setup errors are refused for this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml)
        {
            // Preset synchronization replies are refused.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }


        public void ProcessDatabaseResponseArchiveInformation(Guid token, VideoOS.Common.Integration.Communication.DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation)
        {
            // The DTO is converted before ProcessResponse, outside its try block, so a conversion
            // exception reaches the caller even when the recorder is still known.
            DatabaseResponseArchiveInformation response = DatabaseResponseArchiveInformationDto.CreateDatabaseResponseArchiveInformation(databaseResponseArchiveInformation);
            ProcessResponse(token, response);
        }

        public void ProcessDatabaseResponseDiskUsage(Guid token, VideoOS.Common.Integration.Communication.DatabaseResponseDiskUsageDto databaseResponseDiskUsage)
        {
            // Converts the single disk-usage DTO before stamping and forwarding it.
            DatabaseResponseDiskUsage response = DatabaseResponseDiskUsageDto.CreateDatabaseResponseDiskUsage(databaseResponseDiskUsage);
            ProcessResponse(token, response);
        }

        public void ProcessDatabaseResponseDiskUsages(Guid token, VideoOS.Common.Integration.Communication.DatabaseResponseDiskUsagesDto databaseResponseDiskUsages)
        {
            // Converts the DTO holding several disk usages before forwarding it.
            DatabaseResponseDiskUsages response = DatabaseResponseDiskUsagesDto.CreateDatabaseResponseDiskUsages(databaseResponseDiskUsages);
            ProcessResponse(token, response);
        }

        public void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, VideoOS.Common.Integration.Communication.DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder)
        {
            // Converts the list of track ids reported as having no media on the recorder, then
            // forwards it.
            DatabaseResponseTrackIdsWithoutMediaOnRecorder response = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.CreateDatabaseResponseTrackIdsWithoutMediaOnRecorder(databaseResponseTrackIdsWithoutMediaOnRecorder);
            ProcessResponse(token, response);
        }

        public void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operationDto, EvidenceLockResponseStatusDto statusDto, string message, Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto, StickerSizeDto[] stickerSizesDto)
        {
            // Evidence lock replies cannot be delivered through this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreDataDto, RestoreEvidenceLockResponseStatusDto statusDto)
        {
            // Evidence lock restore replies are refused as well.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives)
        {
            // The status, message and drive list are combined into one response by the converter,
            // then stamped and forwarded.
            ServerFileSystemResponseQueryDrives response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDrives(serverFileSystemResponseStatusDto, message, drives);
            ProcessResponse(token, response);
        }

        public void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories)
        {
            // Builds the directory-listing response from the status, message and directories.
            ServerFileSystemResponseQueryDirectories response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDirectories(serverFileSystemResponseStatusDto, message, directories);
            ProcessResponse(token, response);
        }
        /// <summary>
        /// Builds the directory-creation response from the status and message only.
        /// </summary>
        public void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message)
        {
            ServerFileSystemResponseCreateDirectory response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseCreateDirectory(serverFileSystemResponseStatusDto, message);
            ProcessResponse(token, response);
        }

        public void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable)
        {
            // Select throws ArgumentNullException if the array is null. Select is deferred, so
            // each DTO's DeviceId and TrackId are read only when the response enumerates the
            // sequence.
            PrepareMoveHardwareResponse response = new PrepareMoveHardwareResponse(deviceTracksWithLiveTable.Select(t => new DeviceTrackId(t.DeviceId, t.TrackId)));
            ProcessResponse(token, response);
        }

        public void ProcessAutomaticDiscoveryResponse(Guid token, IEnumerable<AutomaticScanResultDto> discoveries)
        {
            // Automatic discovery results are refused.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #endregion Responses

        #region Recorder tasks

        /// <summary>
        /// Task polling does not exist in this contract, so any call to it fails with
        /// NotSupportedException.
        /// </summary>
        public ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId)
        {
            // Tasks pending a stop cannot be queried.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void RemoveRecorderTask(long taskId)
        {
            // Task removal is refused.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            // Task progress reports are refused.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            // Task failure reports are refused.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void RecorderTaskSucceeded(long taskId, string result)
        {
            // Task success reports are refused.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void RecorderTaskStopped(long taskId)
        {
            // Task stop reports are refused.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            // Encryption password promotion is not available through this contract.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void UpdateRecorderStatusData(Guid serviceId, string infoType, string data)
        {
            // Status data updates by info type are refused.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds)
        {
            // Track id filtering is refused, so the caller receives no filtered list.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion Recorder tasks
    }
}
