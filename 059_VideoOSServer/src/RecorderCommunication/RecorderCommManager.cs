/*
 * Turns calls from recording servers into internal command and response objects and hosts the
 * remoting channel those calls arrive on. ServerCommObject133 wraps each call's arguments in a
 * command or response. Where a token is given, it stamps that token on the object. It then hands
 * the object to RecorderCommManager under its own ServiceId. Calls it cannot map throw
 * NotSupportedException. RemotingCommunicationProvider registers a connection object when it is
 * constructed, and Initialize must then run to build, register and publish the TCP channel before
 * any remote call can arrive. Channel connect and disconnect events pass through one shared lock
 * and are re-raised as ConnectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Serialization.Formatters;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Rule;
using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Communication object for recording servers that use interface version 133.
    /// </summary>
    internal class ServerCommObject133 : ServerCommObjectBase, IServerComm133
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerCommObject133"/> class.
        /// </summary>
        public ServerCommObject133(RecorderCommManager commManager, Guid serviceId) : base(commManager, serviceId)
        {
        }
        #region IServerComm53 Members

        /// <summary>
        /// Processes a response sent by the recorder.
        /// </summary>
        /// <param name="response">The response to the request.</param>
        public void SendResponse(ResponseBase response)
        {
            // The response is forwarded as received, without setting its Token as ProcessResponse
            // does, so it must already carry any token it needs. A RecorderNotFoundException from
            // the manager is swallowed, so the remote caller gets a normal return.
            try
            {
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        /// <summary>
        /// Every call returns false, whatever the recorder's configuration, so callers always see
        /// an incompatible configuration.
        /// </summary>
        public bool IsConfigurationCompatible()
        {
            return false;
        }

        /// <summary>
        /// Throws NotSupportedException on every call; over remoting the exception travels back to
        /// the recorder that made the call.
        /// </summary>
        public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Neither flag is read; the exception is thrown before any argument is used.
        /// </summary>
        public CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool secutityDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Gets the security token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public SecurityTokenWithServerTimeDto2 GetSecurityToken(string token)
        {
            // Because this method must return a value, a RecorderNotFoundException from the
            // manager becomes a null result, and callers must check for null before using the
            // token.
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
        /// Log an array of log entries.
        /// </summary>
        public void Log(LogEntry[] logEntries)
        {
            // Entries are logged under this object's ServiceId; if the manager throws
            // RecorderNotFoundException they are dropped silently.
            try
            {
                RecorderCommManager.Log(ServiceId, logEntries);
            }
            catch (RecorderNotFoundException)
            {
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Processes the command.
        /// </summary>
        /// <param name="token">Unique calling token</param>
        /// <param name="command">The command.</param>
        private void ProcessCommand(Guid token, CommandBase command)
        {
            // Every command method funnels through here, so the caller's token is always written
            // onto the command before the manager sees it. A null command throws
            // NullReferenceException, which is not the caught type and reaches the caller.
            try
            {
                command.Token = token;
                RecorderCommManager.ProcessReceivedCommand(ServiceId, command);
            }
            catch (RecorderNotFoundException)
            {
            }
        }
        #endregion

        #region IServerComm14 Members
        /// <summary>
        /// Event subscription state changed
        /// </summary>
        public void EventSubscriptionStateChanged(Guid serviceId, bool eventSubscriptionState)
        {
            // This uses the serviceId argument, not this object's ServiceId, so the state is
            // recorded against whichever service the caller names.
            try
            {
                RecorderCommManager.UpdateEventSubscriptionState(serviceId, eventSubscriptionState);
            }
            catch (RecorderNotFoundException)
            {
            }
        }
        #endregion


        #region IServerComm12 Members
        /// <summary>
        /// Send a (multi source) notification.
        /// </summary>
        public void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId,
                                          Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
        {
            // The source and group arrays are handed to the command as received, with no copying
            // or null check in this method.
            ProcessCommand(token,
                           new SendMultiNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceIds, sourceGroupIds, time));
        }
        #endregion

        #region IServerComm4 Members

        /// <summary>
        /// Send a notification.
        /// </summary>
        public void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time)
        {
            // A single-source notification reuses SendNotificationCommand with a zero-length group
            // array, so consumers see an empty list rather than null. Example: source S at time T
            // becomes a command with source S, no groups and time T.
            ProcessCommand(token, new SendNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId,
                                                              sourceId, new Guid[0], time));
        }

        #endregion

        #region IServerComm7 Members
        /// <summary>
        /// Set a new matrix view
        /// </summary>
        public void SetMatrixView(System.Guid token, System.Guid matrixId, System.Guid[] deviceIds)
        {
            ProcessCommand(token, new SetMatrixViewCommand(matrixId, deviceIds));
        }
        #endregion

        #region IServerComm15 Members

        public void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId,
                                       Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText)
        {
            // The wire-level VideoWallOperationDto is converted by DtoConvert.ToVideoWallOperation
            // first, so the command holds the internal operation type and never the DTO value.
            ProcessCommand(token, new VideoWallCommand(VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToVideoWallOperation(operationType), videoWallId, monitorId, presetId, viewId, layoutId, viewPosition, deviceIds, deviceGroupIds, monitorText));
        }

        public void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName)
        {
            ProcessCommand(token, new ActivateUserDefinedEventOnRemoteSiteCommand(siteId, userDefinedEventName));
        }
        #endregion

        #region IServerComm17 Members

        public void ReportMediaStatus(Guid token, MediaStatusEntry[] status)
        {
            // The whole status array goes into one command, so the manager receives every entry of
            // a report together.
            ProcessCommand(token, new ReportMediaStatusCommand(status));
        }

        public void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            // Unlike the neighbouring report methods, this one is never routed to the manager; it
            // always throws.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording)
        {
            ProcessCommand(token, new ReportManualRecordingStateCommand(deviceId, isManualRecording));
        }

        public void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion

        #region IServerComm18 Members

        public void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            ProcessCommand(token, new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter));
        }

        public void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatusesDto recorderStatus)
        {
            // The DTO statuses are converted before wrapping, and the serviceId argument, not
            // ServiceId, names whose status this is.
            ProcessCommand(token, new UpdateRecorderStatusCommand(serviceId, VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToRecorderStatuses(recorderStatus)));
        }
        #endregion

        public void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #region IServerComm23 Members

        public void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc)
        {
            // A null array is rejected with ArgumentNullException before anything is dispatched.
            // An empty array is allowed and yields a command with zero actions.
            if (ruleActionsRequests == null)
            {
                throw new ArgumentNullException("ruleActionsRequests");
            }

            // The internal array is sized to match and filled by index, so actions[i] always comes
            // from ruleActionsRequests[i]. Example: three DTOs give a three-element array in the
            // same order.
            var actions = new RuleActionExecutionRequest[ruleActionsRequests.Length];
            for (var i = 0; i < ruleActionsRequests.Length; i++)
            {
                var ruleActionsRequest = ruleActionsRequests[i];
                actions[i] = RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(ruleActionsRequest);
            }
            // The recorder's send time is attached through the initializer, so the command keeps
            // when the recorder issued it apart from when this server handles it.
            var execCommand = new ExecuteRuleActionsCommand(recorderSourceId, actions)
                              {
                                  SenderUtcTime = senderTimeUtc
                              };

            ProcessCommand(token, execCommand);
        }
        #endregion

        public void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent)
        {
            // TriggerEventDto.CreateTriggerEvent converts the trigger DTO before the command is
            // built; the two action-execute methods below use the same conversion.
            ProcessCommand(token, new TriggerEventAsGlobalCommand(recorderSourceId, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }
        
        public void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId)
        {
            // callContextInfo is not passed on; only the storage id reaches the command.
            ProcessCommand(token, new ActivateArchivingCommand(archiveStorageId));
        }
        
        #region IServerComm32

        public void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent)
        {
            // The action name and target ids are passed to the command exactly as received.
            ProcessCommand(token, new DRARIVELActionExecuteCommand(actionId, actionName, targets, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        #endregion
        #region IServerComm42

        public void DRARIVELAction2Execute(Guid token, Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent)
        {
            // This follows the same pattern as DRARIVELActionExecute, with a second target array
            // passed alongside the first.
            ProcessCommand(token, new DRARIVELAction2ExecuteCommand(actionId, actionName, targets, targets2, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        #endregion

        #region Responses from recordings servers

        /// <summary>
        /// Processes the response.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="response">The response.</param>
        private void ProcessResponse(Guid token, ResponseBase response)
        {
            try
            {
                // Every response method comes through here, and the caller's token overwrites
                // whatever Token the response object held. As on the command path,
                // RecorderNotFoundException is swallowed.
                response.Token = token;
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
            }
        }

        public void ProcessSuccessResponse(Guid token)
        {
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
            // This overload takes no code, so it supplies -1. Example: message "x" yields
            // ErrorResponse(-1, "x"); use the three-argument overload to pass a real code.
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
            // This response kind has no mapping to an internal response, so it throws instead of
            // being ignored, and the recorder learns that the call was rejected.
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
            // Each database response DTO becomes an internal response through its own static
            // factory and then follows the common token-stamping path.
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
            var response = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.CreateDatabaseResponseTrackIdsWithoutMediaOnRecorder(databaseResponseTrackIdsWithoutMediaOnRecorder);
            ProcessResponse(token, response);
        }

        public void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operationDto, EvidenceLockResponseStatusDto statusDto, string message, Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto, StickerSizeDto[] stickerSizesDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreDataDto, RestoreEvidenceLockResponseStatusDto statusDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives)
        {
            // All three file-system responses are built by ServerFileSystemResponseDtoConvert from
            // a status, a message and, for the queries, a string list.
            var response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDrives(serverFileSystemResponseStatusDto, message, drives);
            ProcessResponse(token, response);
        }

        public void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories)
        {
            var response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDirectories(serverFileSystemResponseStatusDto, message, directories);
            ProcessResponse(token, response);
        }

        public void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message)
        {
            var response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseCreateDirectory(serverFileSystemResponseStatusDto, message);
            ProcessResponse(token, response);
        }

        public void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable)
        {
            // Select is lazy, so the DeviceTrackId sequence is produced only when the response
            // enumerates it, and the DTO array is read then. A null array makes Select throw
            // ArgumentNullException before ProcessResponse runs, and that exception is not caught.
            var response = new PrepareMoveHardwareResponse(deviceTracksWithLiveTable.Select(t => new DeviceTrackId(t.DeviceId, t.TrackId)));
            ProcessResponse(token, response);
        }

        public void ProcessAutomaticDiscoveryResponse(Guid token, IEnumerable<AutomaticScanResultDto> discoveries)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber)
        {
            // None of the task methods touches the manager; each one always throws.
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

        /// <summary>
        /// Updates the drivers.
        /// </summary>
        /// <param name="drivers">The driver dictionary.</param>
        public IDictionary<Guid, int> UpdateDriverNumbers(Dictionary<Guid, int> drivers)
        {
            // There is no try block here, so unlike the other forwarding methods, a
            // RecorderNotFoundException from the manager propagates to the recorder. The returned
            // dictionary is whatever UpdateDrivers produces for this ServiceId.
            return RecorderCommManager.UpdateDrivers(ServiceId, drivers);
        }
        #endregion
    }

    #region IServerCommunicationProvider members

    #region RemotingCommunicationProvider

    /// <summary>
    /// Handles communication with connected recording servers using Remoting.
    /// </summary>
    internal class RemotingCommunicationProvider : ICommunicationProvider
    {
        /// <summary>
        /// Port and ChannelSettings are set only by Initialize and hold the values from the most
        /// recent call.
        /// </summary>
        private int Port { get; set; }
        private Dictionary<string, string> ChannelSettings { get; set; }

        /// <summary>
        /// This provider has at most one channel registered at a time, because Initialize
        /// unregisters the old channel before creating the new one.
        /// </summary>
        private Belikov.GenuineChannels.GenuineTcp.GenuineTcpChannel _genuineTcpChannel;

        /// <summary>
        /// It is created once in the constructor and published by each call to Initialize.
        /// </summary>
        private RemotingObjectProvider _remotingObjectProvider;
        private ILog _logger;
        private RecorderCommManager _manager;

        internal RemotingCommunicationProvider(ILog logger, RecorderCommManager manager)
        {
            // Create and register remoting object provider
            _remotingObjectProvider = new RemotingObjectProvider();
            // The connection object is registered under this fixed name before any channel exists,
            // so it is available as soon as Initialize publishes the provider. It is bound to the
            // manager and the server's message manager.
            _remotingObjectProvider.RegisterObject("IServerRecorderConnection100", new ServerConnectionObject100(manager, manager.Server.MessageManager));
            _logger = logger;
            _manager = manager;
        }

        private EventHandler<ConnectionChangedEventArgs> _connectionChanged;
        /// <summary>
        /// Because the event is implemented explicitly, subscribers must attach through an
        /// ICommunicationProvider reference. The accessors only combine or remove delegates on the
        /// private field.
        /// </summary>
        event EventHandler<ConnectionChangedEventArgs> ICommunicationProvider.ConnectionChanged
        {
            add { _connectionChanged += value; }
            remove { _connectionChanged -= value; }
        }

        /// <summary>
        /// Initializes the communication.
        /// </summary>
        public void Initialize(ServerConfig serverConfig)
        {
            if (serverConfig == null)
            {
                throw new ArgumentNullException("serverConfig");
            }

            // The channel properties start with fixed defaults, and ChannelSettings is applied
            // afterwards, overwriting any default with the same key. Example: a setting port =
            // 9000 replaces the configured port in props, while Port keeps the configured value. A
            // null ChannelSettings makes the loop throw NullReferenceException.
            var props = new System.Collections.Hashtable();
            Port = serverConfig.RecorderCommunicationConfiguration.Port;
            ChannelSettings = serverConfig.RecorderCommunicationConfiguration.ChannelSettings;
            props["port"] = Port;
            props["name"] = "Server_GTCP_1";
            props["suppressChannelData"] = "true";
            props["priority"] = "100";
            foreach (var setting in ChannelSettings)
            {
                // Each setting is written to the trace listeners, so the effective channel
                // parameters can be checked at run time.
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture,"Param: {0} = {1}", setting.Key, setting.Value));
                props[setting.Key] = setting.Value;
            }
            var serverProvider = new BinaryServerFormatterSinkProvider();
            // TypeFilterLevel.Low limits which types the binary formatter deserializes from
            // incoming calls. The client-side provider keeps its default settings.
            serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
            var clientProvider = new BinaryClientFormatterSinkProvider();
            // On a repeat call the previous channel is unregistered first. Registering a second
            // channel under the same name would make ChannelServices.RegisterChannel throw.
            if (_genuineTcpChannel != null)
            {
                ChannelServices.UnregisterChannel(_genuineTcpChannel);
                _genuineTcpChannel = null;
            }

            // Test to see if we should use IPv6 support
            var useIpV6 = _manager.IsIPv6Supported();

            // The protocol choice is checked in two steps against what the OS supports, and each
            // change is written back through UpdateServerRecorderIPv6Comm. Example: IPv4 chosen on
            // a host without IPv4 becomes IPv6; if that host also lacks IPv6, the next check
            // switches back to IPv4, so two updates are made and IPv4 is used.
            if (!useIpV6 && !Socket.OSSupportsIPv4)
            {
                useIpV6 = true;
                _manager.UpdateServerRecorderIPv6Comm(useIpV6);
                _logger.LogInfo("InitializeRemoting: overriding protocol version using IPv6");
            }

            // This check runs second, so its choice stands when neither protocol is available.
            if (useIpV6 && !Socket.OSSupportsIPv6)
            {
                useIpV6 = false;
                _manager.UpdateServerRecorderIPv6Comm(useIpV6);
                _logger.LogInfo("InitializeRemoting: overriding protocol version using IPv4");

            }

            // This uses Add rather than the indexer. If ChannelSettings already supplied a
            // TcpBytePatternFilters key, Hashtable.Add throws ArgumentException and no channel is
            // created.
            props.Add("TcpBytePatternFilters", serverConfig.RecorderCommunicationConfiguration.Filters);
            _genuineTcpChannel = new Belikov.GenuineChannels.GenuineTcp.GenuineTcpChannel(props, useIpV6,
                                                                         clientProvider, serverProvider);
            // The handler is attached before the channel is registered, so it is in place before
            // the channel starts accepting connections.
            _genuineTcpChannel.GenuineChannelsEvent += new Belikov.GenuineChannels.DotNetRemotingLayer.GenuineChannelsGlobalEventHandler(this.RecorderChannel_GenuineChannelsEvent);
            ChannelServices.RegisterChannel(_genuineTcpChannel, false);
            // Publishing the provider is the last step; recorders can reach the registered
            // connection object only after the channel is registered and this call has run.
            RemotingServices.Marshal(_remotingObjectProvider, "RemotingObjectProvider.rem");
        }

        /// <summary>
        /// Raises the ConnectionChanged event.
        /// </summary>
        /// <param name="e">The <see cref="ConnectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnConnectionChanged(ConnectionChangedEventArgs e)
        {
            // The event is raised with this provider as the sender, and nothing happens when there
            // are no subscribers.
            if (_connectionChanged != null)
            {
                _connectionChanged(this, e);
            }
        }


        #region Private callbacks for .GenuineChannels connection events


        // Used to avoid multi threaded connection events
        private static object GenuineChannelEventLock = new object();

        //connection events are handeled here
        private void RecorderChannel_GenuineChannelsEvent(object sender, Belikov.GenuineChannels.DotNetRemotingLayer.GenuineEventArgs e)
        {
            // The lock is static, so events from every provider instance are handled one at a
            // time. Subscribers run while the lock is held, so a slow ConnectionChanged handler
            // delays all later connection events.
            lock (GenuineChannelEventLock)
            {
                // Only connection and disconnect events are handled; every other event type falls
                // through the switch and is ignored.
                switch (e.EventType)
                {
                    case Belikov.GenuineChannels.DotNetRemotingLayer.GenuineEventType.ChannelConnection:
                        // When the event carries an exception, its message is passed along, but
                        // the state is still reported as Established.
                        if (e.SourceException != null)
                        {
                            OnConnectionChanged(new ConnectionChangedEventArgs(e.HostInformation.Uri, ConnectionState.Established, e.SourceException.Message));
                        }
                        else
                        {
                            OnConnectionChanged(new ConnectionChangedEventArgs(e.HostInformation.Uri, ConnectionState.Established));
                        }
                        break;
                    // A disconnect is reported as Lost, with the exception message when there is
                    // one. Only after subscribers are notified are the host's resources released
                    // with a connection-closed exception.
                    case Belikov.GenuineChannels.DotNetRemotingLayer.GenuineEventType.ChannelDisconnect:
                        if (e.SourceException != null)
                        {
                            OnConnectionChanged(new ConnectionChangedEventArgs(e.HostInformation.Uri, ConnectionState.Lost, e.SourceException.Message));
                        }
                        else
                        {
                            OnConnectionChanged(new ConnectionChangedEventArgs(e.HostInformation.Uri, ConnectionState.Lost));
                        }

                        // You must call it in order to achieve good performance. In the other case, a huge amount
                        // of memory could be consumed if exceptions must be returned..
                        e.HostInformation.ITransportContext.KnownHosts.ReleaseHostResources(e.HostInformation,
                            Belikov.GenuineChannels.GenuineExceptions.Get_Receive_ConnectionClosed());
                        break;
                }
            }
        }
        #endregion

        public void Close()
        {

        }
    }
    #endregion

    #endregion
}
