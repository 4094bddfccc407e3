using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;
using VideoOS.Common.Integration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Server-side communication object for recorders that speak the 1.2.2 protocol. Calls the
    /// recorder can make are either forwarded to the recorder comm manager under this object's
    /// ServiceId, or refused with NotSupportedException where the recorder predates the operation.
    /// </summary>
    internal class ServerCommObject122 : ServerCommObjectBase, VideoOS.Common.Integration.Communication.IServerComm122
    {
        /// <summary>
        /// Implementation for IServerComm122. Exposes instance of the ServerCommObject<MarshalByRefObject> to the recorder.
        /// Also provides with some convenient methods for server object allowing easier sending of commands and responses
        /// to the recorder.
        /// </summary>
        /// <param name="commManager">Server communication manager object.</param>
        /// <param name="serviceId">Service Id of the attached recorder.</param>
        public ServerCommObject122(IServerComm commManager, System.Guid serviceId)
            : base(commManager, serviceId)
        {
        }

        #region IServerComm122 Members
        /// <summary>
        /// Defines if the version of <seealso cref="IServerComm"/> object is compatible with the version of <seealso cref="IServerComm_IServerRecorderConnection_DeviceConfig"/> object.
        /// </summary>
        /// <returns><c>True</c> - if the version are compatible, indicating that device configuration can be processed; <c>false</c> - if not.</returns>
        public bool IsConfigurationCompatible()
        {
            // Always false, so a recorder on this protocol is told that device configuration
            // cannot be processed through this object.
            return false;
        }

        /// <summary>
        /// Refused, because the configuration version query belongs to a later protocol than this
        /// recorder's.
        /// </summary>
        public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Refused, like the other calls from later protocols; the caller receives a
        /// NotSupportedException.
        /// </summary>
        public CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool secutityDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion

        #region IServerComm80 Members
        /// <summary>
        /// Sends the response object to the recorder. This object should be derived from the <seealso cref="ResponseBase"/> which has serializable attribute.
        /// </summary>
        /// <param name="response">Response to the command, sent by the recorder.</param>
        public void SendResponse(ResponseBase response)
        {
            // A RecorderNotFoundException is swallowed here and in the other forwarding methods,
            // because the exception cannot be sent back over .NET Remoting. A response from a
            // recorder that has already detached is dropped without notice.
            try
            {
                // The response is forwarded as it arrives, and its existing Token is kept.
                // ProcessResponse instead stamps a token onto the response first.
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
                //the recorder is not attached any longer.
                //cannot propagate exception here over .Net Remoting
            }
        }
        #endregion

        #region IServerComm84 Members

        /// <summary>
        /// Get security token for secruricated logon using SDK
        /// </summary>
        /// <param name="token">The token for logging in Management Appliacation</param>
        /// <returns></returns>
        public SecurityTokenWithServerTimeDto2 GetSecurityToken(String token)
        {
            // The recorder may have detached between the remote call and this lookup.
            try
            {
                return this.RecorderCommManager.GetSecurityToken(this.ServiceId, token);
            }
            catch (RecorderNotFoundException)
            {
                //the recorder is not attached any longer.
                //cannot propagate exception here over .Net Remoting
            }

            // Null is returned only when the recorder is no longer attached. A caller cannot tell
            // this apart from a manager that itself returned null.
            return null;
        }

        /// <summary>
        /// Sets the recorder specific configuration context to the recorder specified< />
        /// </summary>
        /// <param name="recorderId">The recorder Id.</param>
        /// <param name="recorderSpecificConfiguration">The recorder specific configuration.</param>
        /// <returns>Indication of success or failure of the operation.</returns>
        public ServerResponseStatusDto SetRecorderSpecificConfiguration(
            Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration)
        {
            // Refused for this protocol version.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion

        #region IServerComm_Logging_ConfigConfirmation Members

        /// <summary>
        /// A null or empty logEntries array is passed through unchecked; handling it is left to the
        /// manager.
        /// </summary>
        public void Log(LogEntry[] logEntries)
        {
            try
            {
                RecorderCommManager.Log(ServiceId, logEntries);
            }
            catch (RecorderNotFoundException)
            {
                //the recorder is not attached any longer.
                //cannot propagate exception here over .Net Remoting
            }
        }
        #endregion

        #region IServerComm80 Command methods

        /// <summary>
        /// Processes the command.
        /// </summary>
        /// <param name="token">The special token, used to wait from response.</param>
        /// <param name="command">The command to process.</param>
        private void ProcessCommand(Guid token, CommandBase command)
        {
            // Every command method funnels through here so that token stamping and detach handling
            // live in one place.
            try
            {
                // The token must be set before the command is handed on, because it is what pairs
                // the recorder's later response with this command.
                command.Token = token;
                // ServiceId is the id this object was created with, not any service id carried in
                // the command's arguments.
                RecorderCommManager.ProcessReceivedCommand(ServiceId, command);
            }
            catch (RecorderNotFoundException)
            {
                //the recorder is not attached any longer.
                //cannot propagate exception here over .Net Remoting
            }
        }

        /// <summary>
        /// Sends the notification whether or not the recorder should send events.
        /// </summary>
        /// <param name="serviceId">The service id. This parameter is used during side switches. The proxy object
        /// can be inherited from previous communication objects when side switches are performed. 
        /// Therefore, we need to provide this parameter to indicate which recorder the proxy object was originally
        /// registered for.</param>
        /// <param name="eventSubscriptionState">true, if recorder should send events; false - otherwise.</param>
        public void EventSubscriptionStateChanged(Guid serviceId, bool eventSubscriptionState)
        {
            // This uses the serviceId argument rather than ServiceId, because after a side switch
            // the proxy may belong to a different recorder than the one it was created for.
            try
            {
                // The state change is not sent as a command, so no token is involved and no
                // response is expected.
                RecorderCommManager.UpdateEventSubscriptionState(serviceId, eventSubscriptionState);
            }
            catch (RecorderNotFoundException)
            {
                //the recorder is not attached any longer.
                //cannot propagate exception here over .Net Remoting
            }
        }
        #endregion

        #region IServerComm84 Command methods

        /// <summary>
        /// Sends the send notification command.
        /// </summary>
        /// <param name="token">The token to wait on.</param>
        /// <param name="notificationProfileId">The notification profile id.</param>
        /// <param name="ruleId">The rule id.</param>
        /// <param name="eventTypeId">The event type id.</param>
        /// <param name="triggerId">The trigger id.</param>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="sourceIds">The source ids.</param>
        /// <param name="sourceGroupIds">The source group ids.</param>
        /// <param name="time">The time.</param>
        public void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
        {
            // sourceIds and sourceGroupIds are passed through as given; this method does not check
            // them for null.
            ProcessCommand(token, new SendMultiNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceIds, sourceGroupIds, time));
        }

        /// <summary>
        /// Sends the send notification command.
        /// </summary>
        /// <param name="token">The token to wait on.</param>
        /// <param name="notificationProfileId">The notification profile id.</param>
        /// <param name="ruleId">The rule id.</param>
        /// <param name="eventTypeId">The event type id.</param>
        /// <param name="triggerId">The trigger id.</param>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="sourceId">The source id.</param>
        /// <param name="time">The time.</param>
        public void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time)
        {
            // The single source goes into SendNotificationCommand together with an empty group
            // array, so source groups are never used on this path.
            ProcessCommand(token, new SendNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceId, new Guid[0], time));
        }

        /// <summary>
        /// Sets the matrix view.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="matrixId">The matrix id.</param>
        /// <param name="deviceIds">The device ids.</param>
        public void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds)
        {
            ProcessCommand(token, new SetMatrixViewCommand(matrixId, deviceIds));
        }

        /// <summary>
        /// VideoWall operations.
        /// </summary>
        /// <param name="token">The token to wait on.</param>
        /// <param name="operationType">Operation type to be done on VideoWall.</param>
        /// <param name="videoWallId">The VideoWall id to perform the operation on.</param>
        /// <param name="monitorId">The monitor id.</param>
        /// <param name="presetId">The preset id.</param>
        /// <param name="viewId">The view id.</param>
        /// <param name="layoutId">The layout id.</param>
        /// <param name="viewPosition">The view position.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="deviceGroupIds">The device group ids.</param>
        /// <param name="monitorText">The monitor text.</param>
        public void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText)
        {
            // The DTO is converted to the internal operation enum before the command is built.
            // Every other argument is passed through unchanged.
            ProcessCommand(token, new VideoWallCommand(operationType.ToVideoWallOperation(), videoWallId, monitorId, presetId,viewId, layoutId, viewPosition, deviceIds, deviceGroupIds, monitorText));
        }
        /// <summary>
        /// Reserve remote site put into recording mode
        /// </summary>
        /// <param name="token">The token to wait on.</param>
        /// <param name="siteId">Site the event should go to</param>
        /// <param name="userDefinedEventName"> the event name that should reserve the remote site</param>
        public void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName)
        {
            ProcessCommand(token, new ActivateUserDefinedEventOnRemoteSiteCommand(siteId, userDefinedEventName));
        }

        /// <summary>
        /// Reports that media status on the recorder has changed.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="status">The status entry.</param>
        public void ReportMediaStatus(Guid token, MediaStatusEntry[] status)
        {
            // A null status array is passed to the command as it is.
            ProcessCommand(token, new ReportMediaStatusCommand(status));
        }

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            // This throws instead of returning quietly, so the recorder sees the refusal as a
            // remoting exception.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        public void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording)
        {
            // The only device-level report that this protocol version accepts.
            ProcessCommand(token, new ReportManualRecordingStateCommand(deviceId, isManualRecording));
        }

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Report a user triggered bookmark on the recording server. The Management Server is always informed.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="deviceIds">The device id</param>
        /// <param name="header">The header.</param>
        /// <param name="description">The description.</param>
        /// <param name="timeTrigged">The time the bookmark was originally invoked.</param>
        /// <param name="timeBefore">The time before.</param>
        /// <param name="timeAfter">The time after.</param>
        public void AddBookmark(Guid token, Guid[] deviceIds, String header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            // Bookmark times are passed through without validation: timeTrigged, timeBefore and
            // timeAfter go to the command unchanged.
            ProcessCommand(token, new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter));;
        }

        /// <summary>
        /// Updates the account model with the recorder status information.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="serviceId">The id of the recorder service that is sending the status.</param>
        /// <param name="recorderStatus">The recorder status.</param>
        public void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatusesDto recorderStatus)
        {
            // The recorder's own serviceId argument is used here, not ServiceId, and the status
            // DTO is converted before the command is queued. A null recorderStatus would fail in
            // that conversion, before any command is sent.
            ProcessCommand(token, new UpdateRecorderStatusCommand(serviceId, recorderStatus.ToRecorderStatuses()));
        }

        /// <summary>
        /// Notifies the server of hardware changes not done by the server's administrator
        /// </summary>
        /// <param name="token">The token to wait on.</param>
        /// <param name="hardwareId">The id of the hardware with new settings</param>
        /// <param name="updatedSettingsXml">The new settings</param>
        public void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml)
        {
            // Refused for this protocol version.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Executes the rule actions on server.
        /// </summary>
        /// <param name="token">The token to wait on.</param>
        /// <param name="recorderSourceId">The recorder source id.</param>
        /// <param name="ruleActionsRequests">The rule actions requests.</param>
        /// <param name="senderTimeUtc">Sender time UTC. Sends the final timestamp the sender was operating in</param>
        /// <exception cref="System.ArgumentNullException">ruleActionsRequests</exception>
        public void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc)
        {
            // A null array is rejected up front. An empty array is allowed and yields a command
            // with no requests.
            if (ruleActionsRequests == null)
                throw new ArgumentNullException("ruleActionsRequests");

            // The output array has the same length and order as the input, so request i maps to
            // requests[i].
            VideoOS.Common.Integration.Rule.RuleActionExecutionRequest[] requests = new RuleActionExecutionRequest[ruleActionsRequests.Length];

            for (int i = 0; i < ruleActionsRequests.Length; i++)
            {
                RuleActionExecutionRequestDto request = ruleActionsRequests[i];
                // Each DTO is converted on its own; a null element is handed to the factory
                // unchecked.
                requests[i] = RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(request);
            }

            ExecuteRuleActionsCommand cmd = new ExecuteRuleActionsCommand(recorderSourceId, requests);
            // The sender's UTC time is set after construction because the constructor does not
            // take it.
            cmd.SenderUtcTime = senderTimeUtc;

            // Dispatch comes last, so the command goes out only after every request has been
            // converted.
            ProcessCommand(token, cmd);
        }

        /// <summary>
        /// Re-initialize device driver settings during driver production
        /// </summary>
        /// <param name="token">The token to wait on.</param>
        /// <param name="systemConfiguration">Configuration includes change in hardware drivers</param>
        public void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration)
        {
            // Refused for this protocol version.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        
        /// <summary>
        /// Trigger an event on server level for use in rare situations,
        /// Rules relying on the event will be triggered
        /// </summary>
        /// <param name="token">The token to wait on.</param>
        /// <param name="recorderSourceId">The recorder where it was triggered</param>
        /// <param name="triggerEvent">The event that was triggered</param>
        public void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent)
        {
            // The trigger DTO is converted to the internal event before the command is built.
            ProcessCommand(token, new TriggerEventAsGlobalCommand(recorderSourceId, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        /// <summary>
        /// callContextInfo is accepted to satisfy the interface but is not passed on; only the
        /// archive storage id reaches the command.
        /// </summary>
        public void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId)
        {
            ProcessCommand(token, new ActivateArchivingCommand(archiveStorageId));
        }

        #region Rule Events Actions
        /// <summary>
        /// Execute a DRARIVEL action
        /// </summary>
        /// <param name="token">The token to wait on.</param>
        /// <param name="actionId">The action Id.</param>
        /// <param name="actionName">The action name or null</param>
        /// <param name="targets">Guid for all devices in actions devices tab or an empty field.</param>
        /// <param name="triggerEvent">Information, including time specified, of the action requested. (1.0.8 and later).</param>
        public void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent)
        {
            // actionName may be null, as the parameter notes say; it is passed through unchanged.
            ProcessCommand(token,
                           new DRARIVELActionExecuteCommand(actionId, actionName, targets,
                                                       TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }

        /// <summary>
        /// Execute a DRARIVEL action with 2 lists of devices
        /// </summary>
        /// <param name="token">The token to wait on.</param>
        /// <param name="actionId">The action Id.</param>
        /// <param name="actionName">The action name or null</param>
        /// <param name="targets">An array of device Guids used to provide input from property selection in the action.</param>
        /// <param name="targets2">An array of device Guids used to provide input from property selection in the action.</param>
        /// <param name="triggerEvent">Information, including time specified, of the action requested. (1.0.8 and later).</param>
        public void DRARIVELAction2Execute(Guid token, Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent)
        {
            // Same as DRARIVELActionExecute, except that two target lists are passed.
            ProcessCommand(token,
                           new DRARIVELAction2ExecuteCommand(actionId, actionName, targets, targets2,
                                                       TriggerEventDto.CreateTriggerEvent(triggerEvent)));
        }
        #endregion

        #endregion

        #region IServerComm80 Response methods

        /// <summary>
        /// Processes the response to a command sent to the recorder.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="response">The response.</param>
        private void ProcessResponse(Guid token, ResponseBase response)
        {
            // This mirrors ProcessCommand: stamp the token first, then forward. A detached
            // recorder's response is dropped.
            try
            {
                // This overwrites any token already present on the response object.
                response.Token = token;
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
                //the recorder is not attached any longer.
                //cannot propagate exception here over .Net Remoting
            }
        }

        /// <summary>
        /// Processes the success response.
        /// </summary>
        /// <param name="token">The token.</param>
        public void ProcessSuccessResponse(Guid token)
        {
            ProcessResponse(token, new SuccessResponse());
        }

        /// <summary>
        /// Processes the fail response.
        /// </summary>
        /// <param name="token">The token.</param>
        public void ProcessFailResponse(Guid token)
        {
            ProcessResponse(token, new FailResponse());
        }

        /// <summary>
        /// Processes the bool response.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void ProcessBoolResponse(Guid token, bool value)
        {
            ProcessResponse(token, new BoolResponse(value));
        }

        /// <summary>
        /// Processes the error response.
        /// </summary>
        /// <param name="token">The token.</param>
        public void ProcessErrorResponse(Guid token, string message)
        {
            // Without an explicit code, the error is reported with -1, the same code the
            // translator uses when it downgrades an exception.
            ProcessResponse(token, new ErrorResponse(-1, message));
        }

        /// <summary>
        /// Processes the error response.
        /// </summary>
        /// <param name="token">The token.</param>
        public void ProcessErrorResponse(Guid token, int errorCode, string message)
        {
            ProcessResponse(token, new ErrorResponse(errorCode, message));
        }

        /// <summary>
        /// Processes the warning response.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="message">The message.</param>
        public void ProcessWarningResponse(Guid token, string message)
        {
            ProcessResponse(token, new WarningResponse(message));
        }

        /// <summary>
        /// Processes the exception response.
        /// </summary>
        /// <param name="token">The token to tag the response with.</param>
        /// <param name="exception">The exception.</param>
        public void ProcessExceptionResponse(Guid token, Exception exception)
        {
            // The exception travels inside the response, so it has to survive serialization
            // further along. ResponseTranslator123 falls back to an error response when it does
            // not.
            ProcessResponse(token, new ExceptionResponse(exception));
        }

        /// <summary>
        /// Processes the timeout response.
        /// </summary>
        /// <param name="token">The token.</param>
        public void ProcessTimeoutResponse(Guid token)
        {
            ProcessResponse(token, new TimeoutResponse());
        }

        /// <summary>
        /// Pings the recorder to make sure it is still available.
        /// </summary>
        /// <param name="token">The token.</param>
        public void ProcessHeartbeatResponse(Guid token)
        {
            ProcessResponse(token, new HeartBeatResponse());
        }

        /// <summary>
        /// Processes the message that tells the user how far the hardware scan has gotten, during a full detection scan.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="scanResultXmlEncrypted">The scan result (partial or final).</param>
        public void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted)
        {
            // Refused; the hardware scan progress responses came with a later protocol.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Processes the reporting of an absolute ptz position.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="cameraId">Id of the camera.</param>
        /// <param name="pan">Pan value.</param>
        /// <param name="tilt">Tilt value.</param>
        /// <param name="zoom">Zoom value.</param>
        public void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom)
        {
            // Refused for this protocol version.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        
        /// <summary>
        /// Processes the response of reserving ptz session
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="ptzSessionInfo">The PtzSessionInfo of reserved Ptz session.</param>
        public void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            // Refused; PTZ sessions cannot be handled on this protocol.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Processes the response of releasing ptz session
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="ptzSessionInfo">The PtzSessionInfo of released ptz session.</param>
        public void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo)
        {
            // Refused for this protocol version.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Reports to management server that initialization of embedded discovery component failed, 
        /// management server can inform client applications, so they may ask for discovery component on client side.
        /// </summary>
        /// <param name="token">Token object with information about the request and view/client type.</param>
        public void ProcessInitializeDiscoveryComponentFailedResponse(Guid token)
        {
            // Refused; the discovery component failure reports belong to a later protocol.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Reports that server was unable to register session with camthentication server.
        /// </summary>
        /// <param name="token">Token.</param>
        public void ProcessRegisterSessionFailedResponse(Guid token)
        {
            // Refused for this protocol version.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Reports that server was unable to start session with hardware.
        /// </summary>
        /// <param name="token">Token.</param>
        public void ProcessStartSessionFailedResponse(Guid token)
        {
            // Refused for this protocol version.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Reports that server failed to obtain result of discovery from discovery component.
        /// </summary>
        /// <param name="token">Token.</param>
        public void ProcessDiscoveryComponentFailedResponse(Guid token)
        {
            // Refused for this protocol version.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Sends the hardware setup information response.
        /// </summary>
        /// <param name="token">The token to wait on.</param>
        /// <param name="hardwareSetupInformation">The hardware setup information.</param>
        public void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation)
        {
            // Refused; hardware setup responses are not available to these recorders.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void ProcessHardwareAlreadyAddedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, string errorMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Sends the database information response.
        /// </summary>
        /// <param name="token">The Token.</param>
        /// <param name="databaseResponseArchiveInformation">The archive information on the systems databases.</param>
        public void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation)
        {
            // The DTO is converted back into the internal response type before it is queued,
            // because ProcessResponse takes a ResponseBase.
            var databaseResponseArchiveInformationRestored = DatabaseResponseArchiveInformationDto.CreateDatabaseResponseArchiveInformation(databaseResponseArchiveInformation);
            // The converted object is what receives the token, not the incoming DTO.
            ProcessResponse(token, databaseResponseArchiveInformationRestored);
        }

        /// <summary>
        /// Sends the database information response.
        /// </summary>
        /// <param name="token">The Token.</param>
        /// <param name="databaseResponseDiskUsage">The disk usage information on the systems database.</param>
        public void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage)
        {
            // Same conversion pattern as the archive information response.
            var databaseResponseDiskUsageRestored = DatabaseResponseDiskUsageDto.CreateDatabaseResponseDiskUsage(databaseResponseDiskUsage);
            // The converted disk usage response is what gets tagged and forwarded.
            ProcessResponse(token, databaseResponseDiskUsageRestored);
        }

        /// <summary>
        /// Sends the database information response.
        /// </summary>
        /// <param name="token">The Token.</param>
        /// <param name="databaseResponseDiskUsages">The disk usages information on the systems databases and temporary database.</param>
        public void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages)
        {
            // Same conversion pattern, for the plural disk usages DTO.
            var databaseResponseDiskUsagesRestored = DatabaseResponseDiskUsagesDto.CreateDatabaseResponseDiskUsages(databaseResponseDiskUsages);
            // The converted disk usages response is what gets tagged and forwarded.
            ProcessResponse(token, databaseResponseDiskUsagesRestored);
        }

        /// <summary>
        /// Sends the database information response.
        /// </summary>
        /// <param name="token">The Token.</param>
        /// <param name="databaseResponseTrackIdsWithoutMediaOnRecorder">The trackIds of cameras without files on disc.</param>
        public void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder)
        {
            // Same conversion pattern, for the track id list.
            var databaseResponseTrackIdsWithoutMediaOnRecorderRestored = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.CreateDatabaseResponseTrackIdsWithoutMediaOnRecorder(databaseResponseTrackIdsWithoutMediaOnRecorder);
            // The converted track id response is what gets tagged and forwarded.
            ProcessResponse(token, databaseResponseTrackIdsWithoutMediaOnRecorderRestored);
        }

        /// <summary>
        /// Processes the response evidence lock.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="operationDto">The operation dto.</param>
        /// <param name="statusDto">The status dto.</param>
        /// <param name="message">The message.</param>
        /// <param name="failedDevicesDto">The failed devices dto.</param>
        /// <param name="stickerSizesDto">The sticker sizes dto.</param>
        /// <exception cref="System.NotSupportedException">This operation is not supported for previous versions of the recording server</exception>
        public void ProcessResponseEvidenceLock(Guid token,
                EvidenceLockActionDto operationDto,
                EvidenceLockResponseStatusDto statusDto,
                string message,
                Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto,
                StickerSizeDto[] stickerSizesDto)
        {
            // Refused; evidence lock responses cannot be handled on this protocol.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }


        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void ProcessResponseRestoreEvidenceLock(Guid token,
                EvidenceLockRestoreDataDto[] restoreDataDto,
                RestoreEvidenceLockResponseStatusDto statusDto)
        {
            // Throws NotSupportedException like the other refused calls.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Sends the server file system response query drives.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="serverFileSystemResponseStatusDto">The server file system response status dto.</param>
        /// <param name="message">The message.</param>
        /// <param name="drives">The drives.</param>
        public void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives)
        {
            // The status, message and list are combined into one internal response by the
            // converter.
            VideoOS.Common.Integration.Command.ServerFileSystemResponseQueryDrives serverFileSystemResponseQueryDrives =
                ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDrives(serverFileSystemResponseStatusDto,
                                                                           message, drives);
            ProcessResponse(token, serverFileSystemResponseQueryDrives);
        }

        /// <summary>
        /// Sends the server file system response query directories.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="serverFileSystemResponseStatusDto">The server file system response status dto.</param>
        /// <param name="message">The message.</param>
        /// <param name="directories">The directories.</param>
        public void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories)
        {
            // Same pattern as the drive query, but with a list of directories.
            VideoOS.Common.Integration.Command.ServerFileSystemResponseQueryDirectories serverFileSystemResponseQueryDirectories =
                ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDirectories(serverFileSystemResponseStatusDto,
                                                                                       message, directories);
            ProcessResponse(token, serverFileSystemResponseQueryDirectories);
        }

        /// <summary>
        /// Sends the server file system response create directory.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="serverFileSystemResponseStatusDto">The server file system response status dto.</param>
        /// <param name="message">The message.</param>
        public void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message)
        {
            // There is no payload beyond status and message.
            VideoOS.Common.Integration.Command.ServerFileSystemResponseCreateDirectory serverFileSystemResponseCreateDirectory =
                ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseCreateDirectory(serverFileSystemResponseStatusDto,
                                                                                      message);
            ProcessResponse(token, serverFileSystemResponseCreateDirectory);
        }

        /// <summary>
        /// Sends the prepare move hardware response
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="deviceTracksWithLiveTable">The devices that will have its track in the live table after moving hardware.</param>
        public void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable)
        {
            // A null array throws ArgumentNullException from Select before anything is sent.
            // Select is lazy, so the pairs are read only when PrepareMoveHardwareResponse
            // enumerates them.
            var prepareMoveHardwareResponse = new PrepareMoveHardwareResponse(deviceTracksWithLiveTable.Select(t => new DeviceTrackId(t.DeviceId, t.TrackId)));
            ProcessResponse(token, prepareMoveHardwareResponse);
        }

        /// <summary>
        /// Processes the automatic discovery response.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="discoveries">Result of Automatic Discovery</param>
        public void ProcessAutomaticDiscoveryResponse(Guid token, IEnumerable<AutomaticScanResultDto> discoveries)
        {
            // Refused for this protocol version.
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion

        #region IServerComm_RecorderMasterex Members

        /// <summary>
        /// Refused; the server task API is not available to these recorders.
        /// </summary>
        public ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void RemoveRecorderTask(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void RecorderTaskSucceeded(long taskId, string result)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void RecorderTaskStopped(long taskId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion

        #region IServerComm180 implementation

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public void UpdateRecorderStatusData(Guid serviceId, string infoType, string data)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #endregion

        #region IServerComm181 implementation

        /// <summary>
        /// Refused for this protocol version.
        /// </summary>
        public Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion
    }
}
