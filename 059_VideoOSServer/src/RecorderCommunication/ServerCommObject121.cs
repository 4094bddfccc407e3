using System;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Management.Common;
using DtoConvert=VideoOS.Common.Integration.Communication.Internal.DtoConvert;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// This class is the client side interface to communicate with another process (recorders or event servers for example)
    /// on the same computer as this instance of the Management Server.
    /// Hard coded here for LocalHost communication.
    /// </summary>
    internal class ServerCommObject121 : ServerCommObjectBase,IServerComm121
    {
        /// <summary>
        /// Both arguments go unchanged to the base class. ServiceId, which every forwarding call
        /// below uses to say which recorder it speaks for, comes from the serviceId given here.
        /// </summary>
        public ServerCommObject121(RecorderCommManager commManager, Guid serviceId) : base(commManager, serviceId)
        {
        }

        #region MethodsCalledFromServer

        /// <summary>
        /// Will be called from Recorder to send a response to a previous command that is not done yet.
        /// </summary>
        /// <param name="response"></param>
        public void SendResponse(ResponseBase response)
        {
            // Unlike ProcessResponse below, this path does not set the token. The response goes on
            // with whatever token the recorder already put in it.
            try
            {
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
                // A recorder the communication manager no longer knows is not an error for the
                // caller. The response is dropped and the call returns normally. Any other
                // exception from the manager is not caught and reaches the caller.
                return;
            }
        }

        /// <summary>
        /// Asks if the server configuration is compatible with the recorder.
        /// </summary>
        /// <returns></returns>
        public bool IsConfigurationCompatible()
        {
            //recorder in old version will not connect to new management server version, it should be checked immediately after connect and disconnect 
            //if configuration is not compatible
            return false;
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="serviceId"></param>
        /// <returns></returns>
        [Obsolete("Not supported", true)]
        public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
        {
            // The Obsolete attribute with error set to true stops compiled code from calling this
            // member directly. A caller reaching it through the interface still gets this
            // exception at run time.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="recorderServiceId"></param>
        /// <param name="configDto"></param>
        /// <param name="secutityDto"></param>
        /// <returns></returns>
        [Obsolete("Not supported", true)]
        public CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool secutityDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Stores security information that are restricted to the caller.
        /// </summary>
        /// <para>The security information is used when the caller uses the token on this or any other machine to gain access to this server</para>
        /// <param name="token">The token retrieved from the PRIBEZO LoginMethod.</param>
        /// <returns>SecurityTokenWithServerTimeDto2</returns>
        public SecurityTokenWithServerTimeDto2 GetSecurityToken(string token)
        {
            try
            {
                // The recorder is not passed in by the caller. It is always this object's
                // ServiceId, so the token is tied to the recorder this object was created for.
                return RecorderCommManager.GetSecurityToken(ServiceId, token);
            }
            catch (RecorderNotFoundException)
            {
                // If the recorder is no longer known, the caller gets null instead of an
                // exception. Callers must handle a null result.
                return null;
            }
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="recorderId"></param>
        /// <param name="recorderSpecificConfiguration"></param>
        /// <returns></returns>
        [Obsolete("Not supported", true)]
        public ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration)
        {
            // Configuration pushed from a recorder of this version is refused, not ignored. The
            // caller gets this exception.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Generate a log entry.
        /// </summary>
        public void Log(LogEntry[] logEntries)
        {
            try
            {
                // Log entries from a recorder the manager has dropped are discarded without a
                // trace, following the same rule as SendResponse.
                RecorderCommManager.Log(ServiceId, logEntries);
            }
            catch (RecorderNotFoundException)
            {
                return;
            }
        }
        #endregion

        #region MethodsCalledFromExtensions
        /// <summary>
        /// This is the single funnel for every command an old recorder sends. A
        /// RecorderNotFoundException from the manager turns the command into a no-op. Exceptions
        /// thrown while building the command, before this method is entered, are not caught here.
        /// </summary>
        private void ProcessCommand(Guid token, CommandBase command)
        {
            try
            {
                // The token must be put on the command before it is handed over. The manager gets
                // the command with the caller's token in it, and this overwrites any token the
                // command already held. The try block also covers a null command, whose
                // NullReferenceException is not caught.
                command.Token = token;
                RecorderCommManager.ProcessReceivedCommand(ServiceId, command);
            }
            catch (RecorderNotFoundException)
            {
                // The command is dropped without notice. The recorder gets no sign that nothing
                // was done.
                return;
            }
        }

        /// <summary>
        /// Send a multi notification to the idle pop up.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="notificationProfileId"></param>
        /// <param name="ruleId"></param>
        /// <param name="eventTypeId"></param>
        /// <param name="triggerId"></param>
        /// <param name="recorderId"></param>
        /// <param name="sourceIds"></param>
        /// <param name="sourceGroupIds"></param>
        /// <param name="time"></param>
        public void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
        {
            // Source ids and source group ids are both passed on as given. Null arrays are not
            // checked here.
            ProcessCommand(token, new SendMultiNotificationCommand
                (notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceIds, sourceGroupIds, time));
        }

        /// <summary>
        /// Send a notification to the idle pop up.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="notificationProfileId"></param>
        /// <param name="ruleId"></param>
        /// <param name="eventTypeId"></param>
        /// <param name="triggerId"></param>
        /// <param name="recorderId"></param>
        /// <param name="sourceId"></param>
        /// <param name="time"></param>
        public void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time)
        {
            // The old single-source call has no group ids, so an empty array is passed in place of
            // the source group list.
            ProcessCommand(token, new SendNotificationCommand
                (notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceId, new Guid[0], time));
        }
        /// <summary>
        /// Tells the recorder to tell the smart clients to display a specific matrix view and also apply a specific device list to the matrix view
        /// </summary>
        /// <param name="token"></param>
        /// <param name="matrixId">The Id of the matrix view in the smart client that should be updated.</param>
        /// <param name="deviceIds">The Id of all devices that should be in the matrix view. The devices will be sorted in reverse ID order</param>
        public void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds)
        {
            ProcessCommand(token, new SetMatrixViewCommand(matrixId, deviceIds));
        }

        /// <summary>
        /// Process Video Wall updates
        /// </summary>
        /// <param name="token"></param>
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
        public void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId,
            Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds,
            string monitorText)
        {
            // The operation type is converted to the internal enumeration before the command is
            // built. A value the converter cannot map fails here, outside ProcessCommand's try,
            // and nothing is forwarded.
            ProcessCommand(token, new VideoWallCommand(DtoConvert.ToVideoWallOperation(operationType), videoWallId, monitorId,
                presetId, viewId, layoutId, viewPosition, deviceIds, deviceGroupIds, monitorText));
        }

        /// <summary>
        /// Tells the recorder to tell the smart clients to trigger a user defined event on a remote site
        /// </summary>
        /// <param name="token"></param>
        /// <param name="siteId">The Id of the remote site to forward the event to (the smart clients always trigger the user defined events on their current site according to the Federated Architecture)</param>
        /// <param name="userDefinedEventName">The name of the user defined event to trigger on the remote site</param>
        public void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName)
        {
            ProcessCommand(token, new ActivateUserDefinedEventOnRemoteSiteCommand(siteId, userDefinedEventName));
        }

        /// <summary>
        /// Report recorder status
        /// </summary>
        /// <param name="token"></param>
        /// <param name="status"></param>
        public void ReportMediaStatus(Guid token, MediaStatusEntry[] status)
        {
            ProcessCommand(token, new ReportMediaStatusCommand(status));
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="deviceId"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        [Obsolete("Not supported", true)]
        public void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            // Committed-media reports throw instead of being dropped, unlike reports for an
            // unknown recorder.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Report device data
        /// </summary>
        /// <param name="token"></param>
        /// <param name="deviceId"></param>
        /// <param name="isManualRecording"></param>
        public void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording)
        {
            ProcessCommand(token, new ReportManualRecordingStateCommand(deviceId, isManualRecording));
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="deviceId"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        [Obsolete("Not supported", true)]
        public void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        
        /// <summary>
        /// Report a bookmark created by rule to the recorder.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="deviceIds"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="timeTrigged"></param>
        /// <param name="timeBefore"></param>
        /// <param name="timeAfter"></param>
        public void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            ProcessCommand(token, new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter));
        }

        /// <summary>
        /// Report recorder status. Takes RecorderStatus from DTO as argument
        /// </summary>
        /// <param name="token"></param>
        /// <param name="serviceId"></param>
        /// <param name="recorderStatus"></param>
        public void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatus recorderStatus)
        {
            // The serviceId argument goes into the command as the recorder whose status is
            // reported. The manager is still told the command comes from this object's ServiceId,
            // and the two are not compared. The status is converted by the base class's
            // ConvertRecorderStatus before the command is built.
            ProcessCommand(token, new UpdateRecorderStatusCommand(serviceId, ConvertRecorderStatus(recorderStatus)));
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="hardwareId"></param>
        /// <param name="updatedSettingsXml"></param>
        [Obsolete("Not supported", true)]
        public void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Request to execute rule actions
        /// </summary>
        /// <param name="token"></param>
        /// <param name="recorderSourceId"></param>
        /// <param name="ruleActionsRequests"></param>
        /// <param name="senderTimeUtc"></param>
        public void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc)
        {
            // This check comes first so that a null array fails before any command exists. The
            // ArgumentNullException reaches the caller, because it is thrown before ProcessCommand
            // and its catch.
            if (ruleActionsRequests == null)
                throw new ArgumentNullException(nameof(ruleActionsRequests));

            // The result array has the same length and order as the requests, so entry i always
            // matches request i. An empty input gives an empty command that is still forwarded.
            var requests = new VideoOS.Common.Integration.Rule.RuleActionExecutionRequest[ruleActionsRequests.Length];
            for (int i = 0; i < ruleActionsRequests.Length; i++)
            {
                var item = ruleActionsRequests[i];
                // Each item is converted on its own. An exception from the converter stops the
                // loop, and nothing is forwarded.
                requests[i] = RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(item);
            }
            var command = new ExecuteRuleActionsCommand(recorderSourceId, requests);
            // The sender's UTC time is set on the command before forwarding. ProcessCommand sets
            // only the token, so without this line the command would go on without the sender
            // time.
            command.SenderUtcTime = senderTimeUtc;
            ProcessCommand(token, command);
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="systemConfiguration"></param>
        [Obsolete("Not supported", true)]
        public void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Report that an event has been triggered as a global event
        /// </summary>
        /// <param name="token">Registration of extension from Recorder or Event Server</param>
        /// <param name="recorderSourceId">The id of the recorder (hardware + device or recorder) that generated the event</param>
        /// <param name="triggerEvent">Event to be reported</param>
        public void TriggerEventAsGlobal(Guid token, Guid recorderSourceId,TriggerEventDto triggerEvent)
        {
            // The event is converted before ProcessCommand is entered. A conversion failure
            // reaches the caller and is not treated like an unknown recorder.
            ProcessCommand(token, new TriggerEventAsGlobalCommand(recorderSourceId, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        /// <summary>
        /// Can be called from an event server extension to trigger that a storage should be regularly archived.
        /// The regular archiving process will ignore the schedules and force archive data.
        /// The return false, if archiving already was activated by this way
        /// This activated archive process work in the same way as the regular archive schedule like
        /// • Archive data no older than specified by the RetainMinTime
        /// • a minimum archived size of RetainMinSize
        /// • It will archive until no data in hours older than specified by RetainMinTime but limited by the retain min.archive size defined by RetainMinSize
        /// • It will also archive all data that is within a group of video in gaps defined by the ConcatenateWhenGapsSmallerThan field for that definition
        /// • Original data can be removed
        /// </summary>
        /// <param name="token">Registration of extension from Recorder or Event Server</param>
        /// <param name="callContextInfo">Context information</param>
        /// <param name="archiveStorageId"></param>
        public void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId)
        {
            // Only the storage id goes into the command. callContextInfo is accepted to match the
            // interface but is not used here.
            ProcessCommand(token, new ActivateArchivingCommand(archiveStorageId));
        }

        /// <summary>
        /// Use this method to execute the DRARIVEL plug-in predefined action defined via DRARIVELActionPlugin
        /// </summary>
        /// <param name="token">Registration of extension from Recorder or Event Server</param>
        /// <param name="actionId">The unique action id defined by the plug-in</param>
        /// <param name="actionName">A displayable name of the action to look for is displayed</param>
        /// <param name="targets">A list containing the targets or actions, null if not applicable</param>
        /// <param name="triggerEvent">The event that started the action.</param>
        public void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent)
        {
            // Targets are forwarded as given, including null, which the parameter description
            // allows when there are none.
            ProcessCommand(token, new DRARIVELActionExecuteCommand(actionId, actionName, targets, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        /// <summary>
        /// Use this method to execute the DRARIVEL plug-in predefined action defined via DRARIVELActionPlugin
        /// </summary>
        /// <param name="token">Registration of extension from Recorder or Event Server</param>
        /// <param name="actionId">The unique action id defined by the plug-in</param>
        /// <param name="actionName">A displayable name of the action to look for is displayed</param>
        /// <param name="targets">A list of cameras or metadata targets for the Action, null if not applicable</param>
        /// <param name="targets2">A list of cameras or metadata targets for the Action, null if not applicable</param>
        /// <param name="triggerEvent">The event that started the action.</param>
        public void DRARIVELAction2Execute(Guid token, Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent)
        {
            // The same as DRARIVELActionExecute, with a second target list passed through unchanged.
            // Null is allowed for either list.
            ProcessCommand(token, new DRARIVELAction2ExecuteCommand(actionId, actionName, targets, targets2, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        #endregion

        #region Responses 2 commands in recorder
        /// <summary>
        /// This is the single funnel for responses to earlier commands. The token links the
        /// response to the command it answers, so it must be set before the manager sees the
        /// response.
        /// </summary>
        private void ProcessResponse(Guid token, ResponseBase response)
        {
            try
            {
                // This overwrites any token the response was built with. The caller's token always
                // wins.
                response.Token = token;
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
                // A response for a recorder that is no longer known is dropped, following the same
                // rule as SendResponse.
                return;
            }
        }

        /// <summary>
        /// This method is used to send success response to an asynchronous command e.g. if a command response
        /// needs to be sent at a later point in time.
        /// </summary>
        /// <param name="token">Registration of extension from Recorder or Event Server</param>
        public void ProcessSuccessResponse(Guid token)
        {
            ProcessResponse(token,new SuccessResponse());
        }

        /// <summary>
        /// This method is used to send a fail response to an asynchronous command e.g. if a command response
        /// needs to be sent at a later point in time.
        /// </summary>
        /// <param name="token">Registration of extension from Recorder or Event Server</param>
        public void ProcessFailResponse(Guid token)
        {
            ProcessResponse(token, new FailResponse());
        }

        /// <summary>
        /// This method is used to send a bool response to an asynchronous command e.g. if a command response
        /// needs to be sent at a later point in time.
        /// </summary>
        /// <param name="token">Registration of extension from Recorder or Event Server</param>
        /// <param name="value">Bool value</param>
        public void ProcessBoolResponse(Guid token, bool value)
        {
            ProcessResponse(token, new BoolResponse(value));
        }

        /// <summary>
        /// This method is used to send an error response to an asynchronous command e.g. if a command response
        /// needs to be sent at a later point in time.
        /// </summary>
        /// <param name="token">Registration of extension from Recorder or Event Server</param>
        /// <param name="message">Error message to return</param>
        public void ProcessErrorResponse(Guid token, string message)
        {
            // This overload has no error code, so -1 is used to mark that none was given. The
            // overload below passes the caller's code through unchanged.
            ProcessResponse(token, new ErrorResponse(-1,message));
        }

        /// <summary>
        /// This method is used to send an error response to an asynchronous command e.g. if a command response
        /// needs to be sent at a later point in time.
        /// </summary>
        /// <param name="token">Registration of extension from Recorder or Event Server</param>
        /// <param name="errorCode">Additional error code</param>
        /// <param name="message">Error message to return</param>
        public void ProcessErrorResponse(Guid token, int errorCode, string message)
        {
            ProcessResponse(token, new ErrorResponse(errorCode, message));
        }

        /// <summary>
        /// This method is used to send a warning response to an asynchronous command e.g. if a command response
        /// needs to be sent at a later point in time.
        /// </summary>
        /// <param name="token">Registration of extension from Recorder or Event Server</param>
        /// <param name="message">Warning message</param>
        public void ProcessWarningResponse(Guid token, string message)
        {
            ProcessResponse(token, new WarningResponse(message));
        }

        /// <summary>
        /// This method is used to send a exception response to an asynchronous command e.g. if a command response
        /// needs to be sent at a later point in time.
        /// </summary>
        /// <param name="token">Registration of extension from Recorder or Event Server</param>
        /// <param name="exception">The exception to be returned</param>
        public void ProcessExceptionResponse(Guid token, Exception exception)
        {
            // The exception object is wrapped as it is and forwarded. Nothing is thrown here.
            ProcessResponse(token, new ExceptionResponse(exception));
        }

        /// <summary>
        /// This method is used to send a timeout response to an asynchronous command e.g. if a command response
        /// needs to be sent at a later point in time.
        /// </summary>
        /// <param name="token">Registration of extension from Recorder or Event Server</param>
        public void ProcessTimeoutResponse(Guid token)
        {
            ProcessResponse(token, new TimeoutResponse());
        }

        /// <summary>
        /// This method is used to send a heartbeat response to an asynchronous command e.g. if a command response
        /// needs to be sent at a later point in time.
        /// </summary>
        /// <param name="token">Registration of extension from Recorder or Event Server</param>
        public void ProcessHeartbeatResponse(Guid token)
        {
            // A heartbeat tells the manager that a pending asynchronous command is still being
            // worked on. It is routed by token like any other response.
            ProcessResponse(token, new HeartBeatResponse());
        }


        #region Hardware Scanner Responses
        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="scanResultXmlEncrypted"></param>
        [Obsolete("Not supported", true)]
        public void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted)
        {
            // Every hardware scanner response in this region throws. Nothing is forwarded to the
            // manager.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="deviceId"></param>
        /// <param name="pan"></param>
        /// <param name="tilt"></param>
        /// <param name="zoom"></param>
        [Obsolete("Not supported", true)]
        public void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="ptzSessionInfo"></param>
        [Obsolete("Not supported", true)]
        public void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="ptzSessionInfo"></param>
        [Obsolete("Not supported", true)]
        public void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        [Obsolete("Not supported", true)]
        public void ProcessInitializeDiscoveryComponentFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        [Obsolete("Not supported", true)]
        public void ProcessRegisterSessionFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        [Obsolete("Not supported", true)]
        public void ProcessStartSessionFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        [Obsolete("Not supported", true)]
        public void ProcessDiscoveryComponentFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion

        #region Hardware Setup Responses
        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="hardwareSetupInformation"></param>
        [Obsolete("Not supported", true)]
        public void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation)
        {
            // Every hardware setup response in this region throws the same way.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        [Obsolete("Not supported", true)]
        public void ProcessHardwareAlreadyAddedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="productName"></param>
        /// <param name="productVersion"></param>
        /// <param name="errorCode"></param>
        [Obsolete("Not supported", true)]
        public void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="errorCode"></param>
        /// <param name="errorMessage"></param>
        [Obsolete("Not supported", true)]
        public void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, string errorMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="presetsXml"></param>
        [Obsolete("Not supported", true)]
        public void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion

        #region Database Responses
        /// <summary>
        /// Handle database response CreateArchiveInformation
        /// </summary>
        /// <param name="token"></param>
        /// <param name="databaseResponseArchiveInformation"></param>
        public void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation)
        {
            // The DTO is turned into the internal response before forwarding. A conversion failure
            // happens outside ProcessResponse's try, so it reaches the caller.
            var ai = DatabaseResponseArchiveInformationDto.CreateDatabaseResponseArchiveInformation(databaseResponseArchiveInformation);
            ProcessResponse(token, ai);
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="databaseResponseCreateArchive"></param>
        [Obsolete("Not supported", true)]
        public void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive)
        {
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="databaseResponseCreateStorage"></param>
        [Obsolete("Not supported", true)]
        public void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage)
        {
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="databaseResponseVerifyArchivePath"></param>
        [Obsolete("Not supported", true)]
        public void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath)
        {
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="databaseResponseVerifyStoragePath"></param>
        [Obsolete("Not supported", true)]
        public void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath)
        {
        }


        /// <summary>
        /// Handle database response DiskUsage
        /// </summary>
        /// <param name="token"></param>
        /// <param name="databaseResponseDiskUsage"></param>
        public void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage)
        {
            // The same pattern holds for every database response: convert first, then forward with
            // the caller's token.
            var du = DatabaseResponseDiskUsageDto.CreateDatabaseResponseDiskUsage(databaseResponseDiskUsage);
            ProcessResponse(token, du);
        }

        /// <summary>
        /// Handle database response DiskUsages
        /// </summary>
        /// <param name="token"></param>
        /// <param name="databaseResponseDiskUsages"></param>
        public void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages)
        {
            // The plural form has its own converter and must not be sent through the single
            // disk-usage path.
            var dus = DatabaseResponseDiskUsagesDto.CreateDatabaseResponseDiskUsages(databaseResponseDiskUsages);
            ProcessResponse(token, dus);
        }




        /// <summary>
        /// Handle response data containing track ids (the result from FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder).
        /// </summary>
        /// <param name="token"></param>
        /// <param name="databaseResponseTrackIdsWithoutMediaOnRecorder"></param>
        public void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder)
        {
            // This carries the answer to the track-id filtering. The direct synchronous call
            // FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder is refused for this version,
            // so this response is the only way that answer arrives.
            var resp = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.CreateDatabaseResponseTrackIdsWithoutMediaOnRecorder(databaseResponseTrackIdsWithoutMediaOnRecorder);
            ProcessResponse(token, resp);
        }
        #endregion

        #region Evidence lock responses

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="operationDto"></param>
        /// <param name="statusDto"></param>
        /// <param name="message"></param>
        /// <param name="failedDevicesDto"></param>
        /// <param name="stickerSizesDto"></param>
        [Obsolete("Not supported", true)]
        public void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operationDto, EvidenceLockResponseStatusDto statusDto, string message, System.Collections.Generic.Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto, StickerSizeDto[] stickerSizesDto)
        {
            // Evidence lock responses throw. They are never forwarded as a plain failure response.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="token"></param>
        /// <param name="restoreDataDto"></param>
        /// <param name="statusDto"></param>
        [Obsolete("Not supported", true)]
        public void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreDataDto, RestoreEvidenceLockResponseStatusDto statusDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #endregion

        #region Directory access responses

        /// <summary>
        /// This method is used to send the result for QueryDrives command
        /// </summary>
        /// <param name="token">Corresponds to the Token in the CommandBase subclass</param>
        /// <param name="serverFileSystemResponseStatusDto">Status of the command</param>
        /// <param name="message">Message</param>
        /// <param name="drives">List of drives</param>
        public void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives)
        {
            // Status, message and drive list are packed into one response by the shared converter.
            // A null drive list is passed on unchanged.
            var rsp = Common.Integration.Communication.ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDrives(serverFileSystemResponseStatusDto, message, drives);
            ProcessResponse(token, rsp);
        }

        /// <summary>
        /// This method is used to send the result for QueryDirectories command
        /// </summary>
        /// <param name="token">Corresponds to the Token in the CommandBase subclass</param>
        /// <param name="serverFileSystemResponseStatusDto">Status of the command</param>
        /// <param name="message">Message</param>
        /// <param name="directories">List of subdirectories</param>
        public void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories)
        {
            // The directory list is passed to the converter as given, with the same status and
            // message handling as the drive query.
            var rsp = Common.Integration.Communication.ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDirectories(serverFileSystemResponseStatusDto, message, directories);
            ProcessResponse(token, rsp);
        }

        /// <summary>
        /// This method is used to send the result for CreateDirectory command
        /// </summary>
        /// <param name="token">Corresponds to the Token in the CommandBase subclass</param>
        /// <param name="serverFileSystemResponseStatusDto">Status of the command</param>
        /// <param name="message">Message</param>
        public void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message)
        {
            // Creating a directory returns only a status and a message, with no list.
            var rsp = Common.Integration.Communication.ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseCreateDirectory(serverFileSystemResponseStatusDto, message);
            ProcessResponse(token, rsp);
        }

        #endregion

        /// <summary>
        /// This method is used to send the result for PrepareMoveHardware command
        /// </summary>
        /// <param name="token">Corresponds to the Token in the CommandBase subclass</param>
        /// <param name="deviceTracksWithLiveTable">List of device ID/Track ID combinations to tables of media that should be validated</param>
        public void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable)
        {
            // A null array makes Select throw ArgumentNullException. That happens outside
            // ProcessResponse's try, so it reaches the caller. Each DTO pair becomes an internal
            // DeviceTrackId with the device id first and the track id second.
            var rsp = new PrepareMoveHardwareResponse(deviceTracksWithLiveTable.Select(t => new DeviceTrackId(t.DeviceId, t.TrackId)));
            ProcessResponse(token, rsp);
        }

        /// <summary>
        /// This method is used to return result of automatic discovery
        /// </summary>
        /// <param name="token">Corresponds to the Token in the CommandBase subclass</param>
        /// <param name="discoveries">Collection of scan discoveries. Each of them has subnet's IP along with collection of cameras job</param>
        [Obsolete("Not supported", true)]
        public void ProcessAutomaticDiscoveryResponse(Guid token, System.Collections.Generic.IEnumerable<AutomaticScanResultDto> discoveries)
        {
            // Automatic discovery results are refused like the other operations this version does
            // not support.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion

        #region Backup&Restore

        /// <summary>
        /// None of the Backup&amp;Restore task operations exist for recorders of this version.
        /// Every one throws rather than returning an empty result.
        /// </summary>
        [Obsolete("Not supported", true)]
        public ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Callers cannot use an empty array to mean "no pending stops" here, because the call
        /// always throws.
        /// </summary>
        [Obsolete("Not supported", true)]
        public ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Task ids from this version are never accepted. The call always throws before taking any
        /// action.
        /// </summary>
        [Obsolete("Not supported", true)]
        public void RemoveRecorderTask(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Progress reports throw like the other task calls. No part of the report is recorded.
        /// </summary>
        [Obsolete("Not supported", true)]
        public void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Failure reports are refused too, so a task failure from this version is never recorded
        /// through this path.
        /// </summary>
        [Obsolete("Not supported", true)]
        public void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Success reports are refused the same way.
        /// </summary>
        [Obsolete("Not supported", true)]
        public void RecorderTaskSucceeded(long taskId, string result)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Stop reports are refused the same way.
        /// </summary>
        [Obsolete("Not supported", true)]
        public void RecorderTaskStopped(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Password promotion for a storage is not possible through this adapter. The call always
        /// throws.
        /// </summary>
        [Obsolete("Not supported", true)]
        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #endregion

        #region method for recorder status
        /// <summary>
        /// Report recorder hardware status 
        /// </summary>
        /// <param name="serviceId"></param>
        /// <param name="infoType"></param>
        /// <param name="data"></param>
        [Obsolete("Not supported", true)]
        public void UpdateRecorderStatusData(Guid serviceId, string infoType, string data)
        {
            // Hardware status data from this version is refused. Status reaches the server only
            // through UpdateRecorderStatus.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Obsolete Not supported
        /// </summary>
        /// <param name="recorderId"></param>
        /// <param name="trackIds"></param>
        /// <returns></returns>
        [Obsolete("Not supported", true)]
        public Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds)
        {
            // The synchronous filter always throws. The only supported path is the asynchronous
            // response ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion
    }
}
