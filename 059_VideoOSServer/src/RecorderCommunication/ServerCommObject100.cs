using System;
using System.Collections.Generic;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Server.RecorderCommunication
{
	/// <summary>
	/// This is the server-side endpoint for recorders speaking the older IServerComm100 contract.
	/// Supported calls are wrapped as commands or responses and forwarded through
	/// RecorderCommManager under this instance's ServiceId. Calls the older recorder cannot use
	/// throw NotSupportedException.
	/// </summary>
	internal class ServerCommObject100 : ServerCommObjectBase, IServerComm100
	{
		private ICommandContainer messageManager;

		/// <summary>
		/// The serviceId identifies the recorder this instance serves. Every forwarded call uses
		/// it, not any id passed in by the caller.
		/// </summary>
		public ServerCommObject100(RecorderCommManager commManager, ICommandContainer messageManager, Guid serviceId) :
			base(commManager, serviceId)
		{
			this.messageManager = messageManager;
		}

		#region IServerCommunication Members

		/// <summary>
		/// Sends a response from System on the recorder
		/// </summary>
		/// <param name="response">A response to the latest command sent on the same interface instance</param>
		public void SendResponse(VideoOS.Common.Integration.Command.ResponseBase response)
		{
			// The response is passed on with whatever token it already carries, unlike
			// ProcessResponse below, which sets the token itself.
			try
			{
				RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
			}
			catch (RecorderNotFoundException)
			{
				// Recorder has been removed
			}
		}

		#endregion

		#region IServerComm91 Members

		/// <summary>
		/// Determines whether the service is fully compatible with the current configuration
		/// </summary>
		/// <returns>True if the  service is fully compatible</returns>
		public bool IsConfigurationCompatible()
		{
			// This always returns false, so callers must never treat an older recorder as fully
			// compatible with the current configuration.
			return false;
		}

		/// <summary>
		/// Gets the current configuration versions.
		/// </summary>
		/// <param name="serviceId">The recorder service id.</param>
		/// <returns>The current configuration versions.</returns>
		public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
		{
			// Configuration version queries are not available for this contract version. The call
			// always fails, so callers have to check IsConfigurationCompatible or the version
			// first.
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		/// <summary>
		/// Gets the complete system configuration version number.
		/// NOTE: THIS METHOD HAS BEEN OBSOLETED, PLEASE USE THE GetCurrentConfigurationVersions INSTEAD, THAT RETURNS THE CONFIGURATION VERSION FOR ALL THE SYSTEM CONFIGURATION DATA WITH A MORE EFFICIENT DATA SERIALIZATION
		/// </summary>
		/// <param name="recorderServiceId">The recorder service id.</param>
		/// <param name="configDto">Indicate the caller needs configuration.</param>
		/// <param name="secutityDto">Indicate the caller needs security configuration.</param>
		/// <returns>Complete system configuration.</returns>
		public CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool secutityDto)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		/// <summary>
		/// Gets the information about a SecurityToken on a token.
		/// </summary>
		/// <param name="token">The string value of the security token.</param>
		/// <returns>SecurityTokenInfo record.</returns>
		public SecurityTokenWithServerTimeDto2 GetSecurityToken(string token)
		{
			// A removed recorder gives null to the caller instead of an exception. Callers must
			// therefore treat null as "no token info" as well as any other null the manager may
			// return.
			try
			{
				return RecorderCommManager.GetSecurityToken(ServiceId, token);
			}
			catch (RecorderNotFoundException)
			{
				// The null here means the recorder is unknown, not that the token is invalid.
				return null;
			}
		}

		/// <summary>
		/// Sets the recording server specific configuration.
		/// </summary>
		/// <param name="recorderId">The Id of the recorder.</param>
		/// <param name="recorderSpecificConfiguration">The recorder specific configuration.</param>
		/// <returns>The server response status.</returns>
		public ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		/// <summary>
		/// Logs the specified log entry on the Event Server
		/// </summary>
		/// <param name="logEntries">Log entries.</param>
		public void Log(LogEntry[] logEntries)
		{
			// Log entries from a recorder that has been removed are dropped. Nothing is retried,
			// so the entries are lost.
			try
			{
				RecorderCommManager.Log(ServiceId, logEntries);
			}
			catch (RecorderNotFoundException)
			{
				// Recorder has been removed
			}
		}

		/// <summary>
		/// All command entry points funnel through here. If the recorder is no longer known to the
		/// manager, the command is dropped silently rather than faulting the call back to the
		/// recorder. Other exceptions from the pipeline still propagate to the caller.
		/// </summary>
		void ProcessCommand(Guid token, CommandBase command)
		{
			try
			{
				// The token is stamped on the command just before it is handed over. This is what
				// ties later responses from the recorder back to this command, so it has to be set
				// before ProcessReceivedCommand runs.
				command.Token = token;
				RecorderCommManager.ProcessReceivedCommand(ServiceId, command);
			}
			catch (RecorderNotFoundException)
			{
				// Recorder has been removed
			}
		}

		/// <summary>
		/// Sends a notification containing all the source(s)
		/// </summary>
		/// <param name="token">A unique token corresponding to this command</param>
		/// <param name="notificationProfileId">The notification profile Id</param>
		/// <param name="ruleId">The id of the rule which triggered the notification</param>
		/// <param name="eventTypeId">The id of the event type which triggered the notification</param>
		/// <param name="triggerId">The id of the source that triggered the notification</param>
		/// <param name="recorderId">The id of the recorder on which the notification profile should be handled</param>
		/// <param name="sourceIds">An array of ids for the sources which should be contained in the notification</param>
		/// <param name="sourceGroupIds">An array of ids for the source groups which should be contained in the notification</param>
		/// <param name="time">the time at which the source were triggered</param>
		public void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId,
											  Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
		{
			// Source and group arrays are passed through unchanged. Null or empty handling is left
			// to the command and its consumers.
			ProcessCommand(token,new SendMultiNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceIds, sourceGroupIds, time));
		}

		/// <summary>
		/// Sends a notification containing the source and all source groups it belongs to
		/// </summary>
		/// <param name="token">A unique token corresponding to this command</param>
		/// <param name="notificationProfileId">The notification profile Id</param>
		/// <param name="ruleId">The id of the rule which triggered the notification</param>
		/// <param name="eventTypeId">The id of the event type which triggered the notification</param>
		/// <param name="triggerId">The id of the source that triggered the notification</param>
		/// <param name="recorderId">The id of the recorder on which the notification profile should be handled</param>
		/// <param name="sourceId">The id of the source that should be in the notification</param>
		/// <param name="time">the time at which the source were triggered</param>
		public void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId,
									 Guid recorderId, Guid sourceId, DateTime time)
		{
			// A single-source notification is sent with an empty group array rather than null, so
			// downstream code can enumerate it without a null check.
			ProcessCommand(token, new SendNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceId, new Guid[0], time));
		}

		/// <summary>
		/// Sets a matrix view
		/// </summary>
		/// <param name="token"></param>
		/// <param name="matrixId">The Id of the matrix to receive the images</param>
		/// <param name="deviceIds">The Ids of the cameras sending to the client</param>
		public void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds)
		{
			ProcessCommand(token, new SetMatrixViewCommand(matrixId, deviceIds));
		}

		/// <summary>
		/// Performs an operation on a VideoWall
		/// </summary>
		/// <param name="token">A unique token corresponding to this command</param>
		/// <param name="operationType">Kind of VideoWall operation</param>
		/// <param name="videoWallId">The Id of the VideoWall</param>
		/// <param name="monitorId">The Id of the monitor</param>
		/// <param name="presetId">The Id of the preset</param>
		/// <param name="viewId">The Id of the view</param>
		/// <param name="layoutId">The Id of the layout</param>
		/// <param name="viewPosition">The position in the view to use</param>
		/// <param name="deviceIds">The Ids of the cameras sending to the VideoWall</param>
		/// <param name="deviceGroupIds">The Id of deviceGroups of cameras sending to the VideoWall</param>
		/// <param name="monitorText">The Text too show on the VideoWall</param>		
		public void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText)
		{
			// The DTO operation type is converted to the internal VideoWall operation before the
			// command is built. An unmapped value fails in DtoConvert before anything is queued.
			ProcessCommand(token, new VideoWallCommand(DtoConvert.ToVideoWallOperation(operationType), videoWallId, monitorId, presetId, viewId, layoutId, viewPosition, deviceIds, deviceGroupIds, monitorText));
		}

		#region ActivateUserDefinedEventOnRemoteSite

		/// <summary>
		/// Activates a user defined event on a remote site.
		/// </summary>
		/// <param name="token">A unique token corresponding to this command</param>
		/// <param name="siteId">The site id.</param>
		/// <param name="userDefinedEventName">Name of the user defined event.</param>
		public void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName)
		{
			ProcessCommand(token, new ActivateUserDefinedEventOnRemoteSiteCommand(siteId, userDefinedEventName));
		}
		#endregion

		/// <summary>
		/// Reports the media status.
		/// </summary>
		/// <param name="token">A unique token corresponding to this command</param>
		/// <param name="status">The status.</param>
		public void ReportMediaStatus (Guid token, VideoOS.Management.Common.MediaStatusEntry[] status)
		{
			ProcessCommand(token, new ReportMediaStatusCommand(status));
		}

		/// <summary>
		/// Reports when a certain period has been committed to the database
		/// </summary>
		/// <param name="token">A unique token corresponding to this command</param>
		/// <param name="deviceId">The device id</param>
		/// <param name="startTime">Start time</param>
		/// <param name="endTime">End time</param>
		public void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		/// <summary>
		/// Reports the manual recording state of a device.
		/// </summary>
		/// <param name="token">A unique token corresponding to this command</param>
		/// <param name="deviceId">The device id.</param>
		/// <param name="isManualRecording">Specifies if the device is recoring manually</param>
		public void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording)
		{
			// The manual recording flag is forwarded unchanged. The token is the only link to the
			// recorder's later response.
			ProcessCommand(token, new ReportManualRecordingStateCommand(deviceId, isManualRecording));
		}

        /// <summary>
        /// Reports the edge job update
        /// </summary>
        /// <param name="token">A unique token corresponding to this command</param>
        /// <param name="deviceId">The device id</param>
        /// <param name="startTime">Start time</param>
        /// <param name="endTime">End time</param>
        public void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime)
        {
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

        /// <summary>
        /// Add a bookmark, bookmarks are set on each camera in the deviceIds param
        /// </summary>
        /// <param name="token">A unique token corresponding to this command</param>
        /// <param name="deviceIds">The ids of the device bookmark should be added to</param>        
        public void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            // A single bookmark command is built for all listed devices, and the time window is
            // taken as timeTrigged minus timeBefore to timeTrigged plus timeAfter. For example,
            // 10:00:00 with 5 s before and 10 s after covers 09:59:55 to 10:00:10, assuming the
            // command interprets the spans that way.
            ProcessCommand(token, new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter));
        }

        /// <summary>
        /// Updates the recorder status
        /// </summary>
        /// <param name="token">A unique token corresponding to this command</param>
        /// <param name="serviceId">The service id of the sender.</param>
        /// <param name="recorderStatus">The recorder status.</param>
        public void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatus recorderStatus)
        {
			// The serviceId comes from the argument, not from this instance's ServiceId, and the
			// status is converted to the internal form before queuing.
			ProcessCommand(token, new UpdateRecorderStatusCommand(serviceId, ConvertRecorderStatus(recorderStatus)));
		}

		/// <summary>
		/// Updates the hardware settings that are reported in the GET/hardware endpoint
		/// </summary>
		/// <param name="token">A unique token corresponding to this command</param>
		/// <param name="hardwareId">The id of the hardware</param>
		/// <param name="updatedSettingsXml">XML structure containing the updated settings</param>
		public void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		/// <summary>
		/// Executes rule actions received from a REST client
		/// </summary>
		/// <param name="token">A unique token corresponding to this command</param>
		/// <param name="recorderSourceId">The id of the source on which the rule action should be executed</param>
		/// <param name="ruleActionsRequests">The rule action requests to be executed</param>
		/// <param name="senderTimeUtc">The time the rest client send the command</param>
		public void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc)
		{
			// Without this check, a null array would fail at the Length read with a
			// NullReferenceException instead of naming the argument. An empty array is allowed and
			// still sends a command with no actions.
			if (ruleActionsRequests == null)
			{
				throw new ArgumentNullException("ruleActionsRequests");
			}

			// The DTOs are converted one by one into a new array of the same length and order, so
			// ruleActions[i] always comes from ruleActionsRequests[i]. If a conversion throws, no
			// command is built and nothing reaches the pipeline.
			RuleActionExecutionRequest[] ruleActions = new RuleActionExecutionRequest[ruleActionsRequests.Length];

			for (int i = 0; i < ruleActionsRequests.Length; i++)
			{
				RuleActionExecutionRequestDto ruleActionDto = ruleActionsRequests[i];
				ruleActions[i] = RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(ruleActionDto);
			}

			ExecuteRuleActionsCommand executeRuleActionsCommand = new ExecuteRuleActionsCommand(recorderSourceId, ruleActions);
			// The sender time is set on the command after construction and before it is queued, so
			// the command carries the client's UTC send time rather than the time it arrived here.
			executeRuleActionsCommand.SenderUtcTime = senderTimeUtc;

			ProcessCommand(token, executeRuleActionsCommand);
		}

        /// <summary>
        /// Updates hardware driver information
        /// </summary>
        /// <param name="token">A unique token corresponding to this command</param>
        /// <param name="systemConfiguration">Updated system configuration information</param>
        /// <exception cref="NotSupportedException">Thrown when this operation is not supported.</exception>
        public void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

	    /// <summary>
	    /// Triggers a userdefined as global on a recorder
	    /// </summary>
	    /// <param name="token">A unique token corresponding to this command</param>
	    /// <param name="recorderSourceId">The id of the source on the recorder to trigger</param>
	    /// <param name="triggerEvent">The trigger event object created in the REST Client</param>
	    public void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent)
	    {
		    // The DTO is converted before the command is created, so a conversion failure throws
		    // to the caller and nothing is queued.
		    ProcessCommand(token, new TriggerEventAsGlobalCommand(recorderSourceId,TriggerEventDto.CreateTriggerEvent(triggerEvent)));
	    }

	    /// <summary>
	    /// Triggeres the archving on a recorder
	    /// </summary>
	    /// <param name="token">A unique token corresponding to this command</param>
	    /// <param name="callContextInfo">The context in which the call is running</param>
	    /// <param name="archiveStorageId">The id of the archive storage to trigger</param>
	    public void ActivateArchiving(Guid token, VideoOS.Common.Integration.ICallContextInfo callContextInfo, Guid archiveStorageId)
	    {
		    // The call context is not used. Only the archive storage id is forwarded.
		    ProcessCommand(token, new ActivateArchivingCommand(archiveStorageId));
	    }

	    /// <summary>
	    /// Executes a rules action on a recorder
	    /// </summary>
	    /// <param name="token">A unique token corresponding to this command</param>
	    /// <param name="actionId">The action id</param>
	    /// <param name="actionName">The action name</param>
	    /// <param name="targets">The target devices or the device groups the action should be applied to</param>
	    /// <param name="triggerEvent">The trigger event object created in the REST Client</param>
	    public void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent)
	    {
		    // Targets may mix device and device group ids. They are forwarded as given, and the
		    // trigger event is converted first.
		    ProcessCommand(token, new DRARIVELActionExecuteCommand(actionId, actionName, targets, TriggerEventDto.CreateTriggerEvent(triggerEvent)));
	    }

		#endregion

		#region Responses

        /// <summary>
        /// This is the response counterpart of ProcessCommand. The token given by the recorder
        /// overwrites whatever token the response object was built with, and a removed recorder
        /// makes the response disappear silently.
        /// </summary>
        private void ProcessResponse(Guid token, ResponseBase response)
        {
            try
            {
                response.Token = token;
                RecorderCommManager.ProcessReceivedResponse(ServiceId, response);
            }
            catch (RecorderNotFoundException)
            {
                // Recorder has been removed
            }
        }
	    /// <summary>
        /// Processes a success response from the recorder
        /// </summary>
        /// <param name="token">A unique token corresponding to this response</param>
        public void ProcessSuccessResponse(Guid token)
        {
            ProcessResponse(token, new SuccessResponse());
        }

        /// <summary>
        /// Processes a fail response from the recorder
        /// </summary>
        /// <param name="token">A unique token corresponding to this response</param>
        public void ProcessFailResponse(Guid token)
        {
            ProcessResponse(token, new FailResponse());
        }

        /// <summary>
        /// Processes a bool response from the recorder
        /// </summary>
        /// <param name="token">A token correspondign to the request</param>
        /// <param name="value">The value returned by the recorder</param>
        public void ProcessBoolResponse(Guid token, bool value)
        {
            ProcessResponse(token, new BoolResponse(value));
        }

        /// <summary>
        /// Processes an error response from the recorder
        /// </summary>
        /// <param name="token">A unique token corresponding to this response</param>
        /// <param name="message">The message describing the error</param>
        public void ProcessErrorResponse(Guid token, string message)
        {
            // This overload has no code from the recorder, so -1 stands in as the error code.
            // Consumers should not confuse it with a real recorder code.
            ProcessResponse(token, new ErrorResponse(-1, message));
        }

        /// <summary>
        /// Processes an error response from the recorder
        /// </summary>
        /// <param name="token">A unique token corresponding to this response</param>
        /// <param name="errorCode">The error code</param>
        /// <param name="message">The message describing the error</param>
        public void ProcessErrorResponse(Guid token, int errorCode, string message)
        {
            ProcessResponse(token, new ErrorResponse(errorCode, message));
        }

        /// <summary>
        /// Processes a warning response from the recorder
        /// </summary>
        /// <param name="token">A unique token corresponding to this response</param>
        /// <param name="message">The message describing the error</param>
        public void ProcessWarningResponse(Guid token, string message)
        {
            ProcessResponse(token, new WarningResponse(message));
        }

        /// <summary>
        /// Processes an exception response from the recorder
        /// </summary>
        /// <param name="token">A unique token corresponding to this response</param>
        /// <param name="exception">The message describing the exception</param>
        public void ProcessExceptionResponse(Guid token, Exception exception)
        {
            ProcessResponse(token, new ExceptionResponse(exception));
        }

        /// <summary>
        /// Processes a timeout response from the recorder
        /// </summary>
        /// <param name="token">A unique token corresponding to this response</param>
        public void ProcessTimeoutResponse(Guid token)
        {
            ProcessResponse(token, new TimeoutResponse());
        }

        /// <summary>
        /// Processes a heartbeat response from the recorder
        /// </summary>
        /// <param name="token">A unique token corresponding to this response</param>
        public void ProcessHeartbeatResponse(Guid token)
        {
            ProcessResponse(token, new HeartBeatResponse());
        }

        /// <summary>
        /// Processes the hardware scan progress response
        /// </summary>
        /// <param name="token">A unique token corresponding to this response</param>
        /// <param name="scanResultXmlEncrypted">HW found and completed scan</param>
        /// <exception cref="NotSupportedException">Thrown when this operation is not supported.</exception>
        public void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

	    #region GetAbsolutePtzPosition

		public void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		#endregion

        #region ProcessPtzReserveSessionResponse

        public void ProcessPtzReserveSessionResponse(Guid token, VideoOS.Common.Integration.PtzSessionInfo ptzSessionInfo)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #endregion

        #region ProcessPtzReleaseSessionResponse

        public void ProcessPtzReleaseSessionResponse(Guid token, VideoOS.Common.Integration.PtzSessionInfo ptzSessionInfo)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #endregion

		#region ProcessInitializeDiscoveryComponentFailedResponse

		/// <summary>
		/// Called when discovery component fails during initializing
		/// </summary>
		/// <param name="token">A unique token corresponding to this response</param>
		public void ProcessInitializeDiscoveryComponentFailedResponse(Guid token)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		#endregion

        #region ProcessRegisterSessionFailedResponse

        public void ProcessRegisterSessionFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #endregion

        #region ProcessStartSessionFailedResponse

        public void ProcessStartSessionFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }

        #endregion

        #region ProcessDiscoveryComponentFailedResponse

        public void ProcessDiscoveryComponentFailedResponse(Guid token)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion

		#region ProcessHardwareSetupInformationResponse

		public void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation)
		{
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		#endregion

		#region ProcessHardwareAlreadyAddedResponse

		public void ProcessHardwareAlreadyAddedResponse(Guid token)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		#endregion

		#region ProcessHardwareUnsupportedResponse

		public void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode)
        {
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		#endregion

		#region ProcessHardwareSetupErrorResponse

		public void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, string errorMessage)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		#endregion

		#region ProcessSynchronizeDevicePresetsResponse

        public void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		#endregion


        #region ProcessDatabaseResponseArchiveInformation

        public void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation)
        {
            // Database responses are converted from DTO to internal form before routing, so the
            // pipeline only ever sees the internal types.
            VideoOS.Common.Integration.Command.DatabaseResponseArchiveInformation response = DatabaseResponseArchiveInformationDto.CreateDatabaseResponseArchiveInformation(databaseResponseArchiveInformation);
            ProcessResponse(token, response);
        }
        #endregion

        #region ProcessDatabaseResponseCreateArchive

        /// <summary>
        /// The response is accepted and discarded, so any request waiting on this token gets no
        /// reply through this path.
        /// </summary>
        public void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive)
        {
            // no response message exist for create archive yet
        }

        #endregion

        #region ProcessDatabaseResponseCreateStorage

        /// <summary>
        /// This is also discarded without routing, so nothing is sent for the token.
        /// </summary>
        public void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage)
        {
            // no response message exist for create storage yet
        }

        #endregion

        #region ProcessDatabaseResponseVerifyArchivePath

        /// <summary>
        /// This is also discarded without routing, so nothing is sent for the token.
        /// </summary>
        public void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath)
        {
            // no response message exist for create verify archive yet
        }

        #endregion

        #region ProcessDatabaseResponseVerifyStoragePath

        /// <summary>
        /// This is also discarded without routing, so nothing is sent for the token.
        /// </summary>
        public void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath)
        {
            // no response message exist for create verify storage yet
        }

        #endregion

        #region ProcessDatabaseResponseDiskUsage

        public void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage)
        {
            VideoOS.Common.Integration.Command.DatabaseResponseDiskUsage response = DatabaseResponseDiskUsageDto.CreateDatabaseResponseDiskUsage(databaseResponseDiskUsage);
            ProcessResponse(token, response);
        }


        #endregion

        #region ProcessDatabaseResponseDiskUsages

        public void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages)
        {
            VideoOS.Common.Integration.Command.DatabaseResponseDiskUsages response = DatabaseResponseDiskUsagesDto.CreateDatabaseResponseDiskUsages(databaseResponseDiskUsages);
            ProcessResponse(token, response);
        }


        #endregion

        #region ProcessDatabaseResponseDeviceIdsWithoutMediaOnRecorder

	    public void ProcessDatabaseResponseDeviceIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseDeviceIdsWithoutMediaOnRecorderDto databaseResponseDeviceIdsWithoutMediaOnRecorder)
	    {
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
	    }

		#endregion

        #region ProcessResponseEvidenceLock
        public void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operationDto, EvidenceLockResponseStatusDto statusDto, string message, Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto, long size)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion

        #region ProcessResponseRestoreEvidenceLock
        public void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreDataDto, RestoreEvidenceLockResponseStatusDto statusDto)
        {
            throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
        }
        #endregion

        #region ProcessServerFileSystemResponseQueryDrives

        public void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives)
        {
            // The status, message and drive list are combined into one internal response, which is
            // then routed by token.
            VideoOS.Common.Integration.Command.ServerFileSystemResponseQueryDrives response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDrives(serverFileSystemResponseStatusDto, message, drives);
            ProcessResponse(token, response);
        }
        #endregion

        #region ProcessServerFileSystemResponseQueryDirectories

        public void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories)
        {
            // The status, message and directory list are combined into one internal response,
            // which is then routed by token.
            VideoOS.Common.Integration.Command.ServerFileSystemResponseQueryDirectories response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDirectories(serverFileSystemResponseStatusDto, message, directories);
            ProcessResponse(token, response);

        }
        #endregion

        #region ProcessServerFileSystemResponseCreateDirectory

        public void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message)
        {
            // The status and message are combined into one internal response, which is then routed
            // by token.
            VideoOS.Common.Integration.Command.ServerFileSystemResponseCreateDirectory response = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseCreateDirectory(serverFileSystemResponseStatusDto, message);
            ProcessResponse(token, response);
        }
        #endregion
        /// <summary>
        /// Process response for Prepare Move Hardware.
        /// </summary>
        /// <param name="token">An unique token corresponding to this response</param>
        /// <param name="deviceIdsWithLiveTable">Ids for devices with live tables.</param>
        public void ProcessPrepareMoveHardwareResponse(Guid token, Guid[] deviceIdsWithLiveTable)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		#endregion

        #region Recorder Tasks

        /// <summary>
        /// Gets new tasks for a recorder.
        /// </summary>
        /// <param name="serviceId">The service Id of the recorder.</param>
        /// <param name="previousSequenceNumber">The sequence number from previous fetching.</param>
        /// <returns>Array of new tasks.</returns>
        public VideoOS.Common.Integration.Communication.ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber)
        {
			// The task API is not available for this contract version, so recorders using it must
			// not poll tasks.
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

        /// <summary>
        /// Gets all tasks with pending stop.
        /// </summary>
        /// <remarks>
        /// This method is called by the recorder at startup to find any stop tasks for the recorder.
        /// </remarks>
        /// <param name="serviceId">The service Id of the recorder.</param>
        /// <returns>Array of tasks.</returns>
        public VideoOS.Common.Integration.Communication.ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId)
        {
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

        /// <summary>
        /// Removes task from the event server.
        /// </summary>
        /// <remarks>
        /// This method should only be called after the recorder has reported back task results and should no longer process the task.
        /// </remarks>
        /// <param name="taskId">Task id</param>
        /// <exception cref="OperationFailedException">Operation failed on the event server, e.g. taken could not be removed.</exception>
        /// <exception cref="CommunicationException">Communication errors, e.g. database cannot be found.</exception>
        public void RemoveRecorderTask(long taskId)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

        /// <summary>
        /// Updates the task progress to the event server.
        /// </summary>
        /// <param name="taskId">Task id</param>
        /// <param name="percentComplete">Progress reported in percent, between 0 and 100.</param>
        /// <param name="details">Details to be shown to a client when the task state is polled.</param>
        /// <param name="status">Server task status to be reported.</param>
        /// <param name="endTime">The estimated end time for task.</param>
        /// <exception cref="OperationFailedException">Operation failed on the event server, e.g. taken could not be removed.</exception>
        /// <exception cref="CommunicationException">Communication errors, e.g. database cannot be found.</exception>
        public void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

        /// <summary>
        /// Notifies the event server that the server task failed.
        /// </summary>
        /// <remarks>
        /// This causes the task and all related task to get the state ServerTaskState.Failed.
        /// If at case a task has the isFatal parameter set, the event server should 
        /// take the entire recorder offline.
        /// </remarks>
        /// <param name="taskId">Task id</param>
        /// <param name="description">Task description</param>
        /// <param name="isFatal">Is the error fatal</param>
        /// <param name="exceptionMessage">Message stating that the cause of the exception</param>
        /// <exception cref="OperationFailedException">Operation failed on the event server, e.g. taken could not be reported as failed.</exception>
        /// <exception cref="CommunicationException">Communication errors, e.g. database cannot be found.</exception>
        public void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		/// <summary>
		/// Notifies the event server that the server task succeeded.
		/// </summary>
		/// <param name="taskId">Task id</param>
		/// <param name="result">Task result. Parse this string with XML deserializers to process result values.</param>
		/// <exception cref="OperationFailedException">Operation failed on the event server, e.g. taken could not be reported as failed.</exception>
		/// <exception cref="CommunicationException">Communication errors, e.g. database cannot be found.</exception>
        public void RecorderTaskSucceeded(long taskId, string result)
        {
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

        /// <summary>
        /// Notifies the event server that the server task is stopped successfully.
        /// </summary>
        /// <param name="taskId">Task id</param>
        /// <exception cref="OperationFailedException">Operation failed on the event server, e.g. taken could not be reported as failed.</exception>
        /// <exception cref="CommunicationException">Communication errors, e.g. database cannot be found.</exception>
        public void RecorderTaskStopped(long taskId)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

        /// <summary>
        /// Promote the new password to be the active password for a recording storage.
        /// </summary>
        /// <param name="recordingStorageId">The recording storage object id.</param>
        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

        /// <summary>
        /// Asynchronously update recording server status data
        /// </summary>
        /// <param name="serviceId">The service id of the sender.</param>
        /// <param name="infoType">The name or type of the string data.</param>
        /// <param name="data">The string data</param>
        public void UpdateRecorderStatusData(Guid serviceId, string infoType, string data)
        {
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

		/// <summary>
		/// This is not supported for this contract version and always throws.
		/// </summary>
		public Guid[] FilterDeviceIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] deviceIds)
		{
			throw new NotSupportedException("This operation is not supported for previous versions of the recording server");
		}

        #endregion

    }
}
