using System;
using System.Collections.Generic;
using VideoOS.Common;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder
{
	/// <summary>
	/// ManagedWrapper.Drivers uses this as interface to communications
	/// </summary>
	internal interface ICommManager : RecorderTokenHandler.ITokenRequestCallback
	{
		Microsoft.Extensions.Logging.ILogger Logger { get; }

		#region Communication methods
		VideoOS.Common.Integration.IServerFileStorage RecorderFileStorage { get; }

		AttachState Start(bool retry);
		AttachState Start(bool retry, bool force);
		void Stop();
		void Initialize();
		void Reinitialize();
		void Disconnect();

		/// <summary>
		/// To check if recorder is disconnected from server.
		/// </summary>
		bool Disconnected { get; }

		/// <summary>
		/// To check if recorder attach state is ok.
		/// </summary>
		bool AttachStateOk { get; }

		/// <summary>
		/// Returns the current attach state.
		/// </summary>
		AttachState GetAttachState { get; }

		/// <summary>
		/// Returns the last (current) connection state.
		/// </summary>
		ServerConnectionState GetConnectionState { get; }

		bool IsConfigurationCompatible();

		void SetRecorderInformation();

		/// <summary>
		/// Promote the potential new encryption password to the actual password.
		/// </summary>
		void PromoteNewEncryptionPassword(Guid recordingStorageId);

		#endregion

		#region Communication: Status
		Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid[] trackIds);

		Guid ReportMediaStatusAsync(MediaStatusEntry2[] mediaStatus, TrackStatusEntry[] mediaTrackStatus);

		Guid ReportMediaCommittedToDatabaseAsync(Guid deviceId, DateTime startTime, DateTime endTime);

		Guid UpdateRecorderStatusAsync(Guid serviceId, RecorderStatuses recorderStatus);

		void ProcessCommand(CommandBase command, CommunicationCallContextDto callContext);

		void ProcessResponse(VideoOS.Common.Integration.Command.ResponseBase response);

		// Eventhandler are async events.

		/// <summary>
		/// The communcication with server had been broken.
		/// </summary>
		event EventHandler<ServerCommunicationBrokenEventArgs> ServerCommunicationBroken;

		/// <summary>
		/// Communication changed, event will be fired when communication state changes and in init state of communication.
		/// Used for initial display to client when recorder starts.
		/// </summary>
		event EventHandler<CommunicationStateEventArgs> CommunicationStateChanged;

		/// <summary>
		/// Response received from server.
		/// </summary>
		event EventHandler<ResponseEventArgs> ResponseReceived;

		#endregion

		#region Communcation: Configuration
		VideoOS.Common.Integration.Communication.ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId);

		VideoOS.Common.Integration.Communication.CompleteConfigurationDto GetCompleteConfigurationDto(Guid serviceId, bool configDto, bool securityDto);

		VideoOS.Common.Integration.Communication.ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, VideoOS.Common.Integration.Communication.RecorderSpecificConfigurationDto recorderSpecificConfiguration);
		#endregion

		#region Communication: Driver events
		/// <summary>
		/// Set new driver numbers and the actual hardware id for those hardwares with a pending update.
		/// </summary>
		/// <param name="drivers">A list of driver numbers and driver ids for this recorder</param>
		/// <returns>Whether or not each driver succeeded in updating its driver number</returns>
		IDictionary<Guid, int> UpdateDriverNumbers(DriverListModel drivers);

		void SendUpdateHardwareDriverCommandAsync(UpdateHardwareDriverCommand command);
		Guid UpdateEventSubscriptionStateAsync(Guid serviceId, bool subscriptionState);

		#endregion

		#region Communcation: Rule service - related
		Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests);
		Guid TriggerEventAsGlobal(Guid recorderId, TriggerEvent triggerEvent);
		#endregion

		#region Communcation: Archive related
		Guid ActivateArchivingAsync(Guid archiveStorageId, ICallContextInfo callContextInfo);
		#endregion

		#region Communcation: VideoOS.Common.Integration.RecorderSdkSupport

		Guid ActivateUserDefinedEventOnRemoteSiteAsync(Guid siteId, string userDefinedEventName, Guid sourceId);

		Guid UpdateHardwareReadOnlySettingsAsync(Guid hardwareId, string updatedSettingsXml);

		Guid AddBookmarkAsync(Guid[] deviceIds, string header, string description, DateTime timeTrigged,
			TimeSpan timeBefore, TimeSpan timeAfter);

		Guid SendMultiNotificationAsync(Guid notificationProfileId, Guid ruleId,
			Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time);

		#endregion

		#region Communcation: VideoOS.Common.Integration.Communication.MeltaLioCommandsImpl

		Guid SetVideoWallPresetAsync(Guid videoWallId, Guid presetId);

		Guid SetMatrixViewAsync(Guid matrixId, Guid[] deviceIds);

		Guid EdgeJobUpdatedAsync(Guid deviceId, DateTime startTime, DateTime endTime);

		/// <summary>
		/// Report change in IsManualRecording state for a Device.
		/// </summary>
		/// <param name="deviceId">DeviceId for which the state is changed.</param>
		/// <param name="isManualRecording">New manual recording state bool.</param>
		/// <returns>The background Guid.</returns>
		Guid ReportManualRecordingStateAsync(Guid deviceId, bool isManualRecording);

		Guid DRARIVELActionExecuteAsync(Guid actionId, string actionName, Guid[] targets, TriggerEvent triggerEvent);

		Guid DRARIVELAction2ExecuteAsync(Guid actionId, string actionName, Guid[] targets, Guid[] targets2,
			TriggerEvent triggerEvent);

		void RecorderTaskStoppedAsync(long taskId);

		void RemoveRecorderTaskAsync(long taskId);

		void RecorderTaskStopped(long taskId);

		void RecorderTaskSucceededAsync(long taskId, string result);

		void RecorderTaskSucceeded(long taskId, string result);

		void RecorderTaskFailedAsync(long taskId, string description, bool isFatal, string exceptionMessage);

		void UpdateRecorderTaskProgressAsync(long taskId, int percentComplete, string details, int status,
			DateTime endTime);

		#endregion

		#region Communcation: VideoWall interaction

		Guid SetMonitorViewAsync(Guid videoWallId, Guid monitorId, Guid viewId);

		Guid SetMonitorTextAsync(Guid videoWallId, Guid monitorId, string textToDisplay, Guid layoutId,
			int viewPosition);

		Guid RemoveMonitorCamerasAsync(Guid videoWallId, Guid monitorId, Guid[] deviceIds, Guid[] deviceGroupIds);

		Guid SetMonitorCamerasAsync(Guid videoWallId, Guid monitorId, Guid layoutId, int viewPosition,
			Guid[] deviceIds, Guid[] deviceGroupIds);

		#endregion


		void UpdateRecorderStatusData(string infoType, string data);

		void KeepAlive();
		void Log(LogEntry logEntry);

		void Log(LogEntry[] logEntries);

		VideoOS.Common.Integration.Communication.ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber);

		VideoOS.Common.Integration.Communication.ServerTaskDto[] GetRecorderTasksWithPendingStop();

		void RemoveRecorderTask(long taskId);

		void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);

		void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);

	}

	/// <summary>
	/// The order runs from disconnected to fully attached.
	/// </summary>
	public enum AttachState
	{
		NotConnected,
		AttachedPending,
		Attached
	}

	internal enum DatabaseEncryptionMethod
	{
		/// <summary>
		/// Not encrypted.
		/// </summary>
		None,
		/// <summary>
		/// Light encryption.
		/// </summary>
		Light,
		/// <summary>
		/// Strong encryption.
		/// </summary>
		Strong
	}

	/// <summary>
	/// DbSeveralTasks command Details for the status update DB table.
	/// </summary> Don't change numbers
	internal enum DatabaseTaskCommandBaseErrorCode
	{
		UnknownTask = 0,
	}

	/// <summary>
	/// Used to request information on the certificate configuration.
	/// </summary>
	public interface ICertificateConfig
	{
		/// <summary>
		/// Indicates if certificate support is turned on.
		/// </summary>
		bool Enabled { get; }

		/// <summary>
		/// A Base 64 String that can be used to match with downloaded certificate.
		/// </summary>
		string HashString { get; }
	}

	internal enum DeviceTrackOrigin
	{
		Unknown,
		/// <summary>
		/// By creation of a local device that was configured enabled
		/// </summary>
		LocalDeviceEnabled,
		/// <summary>
		/// Under creation of a local device with edge streaming that was configured enabled
		/// </summary>
		LocalDeviceEnabledEdge,
		/// <summary>
		/// By rebooting server with a disabled device
		/// </summary>
		LocalDeviceDisabled,
		/// <summary>
		/// By rebooting server with a disabled device with edge streaming
		/// </summary>
		LocalDeviceDisabledEdge,
		/// <summary>
		/// By run time state change that enabled a local device
		/// </summary>
		MovedDevice,
		/// <summary>
		/// By run time state change that enabled a local device with edge streaming
		/// </summary>
		MovedDeviceEdge,
		/// <summary>
		/// The track of a configured device, enabled or disabled, of its own or of its edge storage;
		/// or a synthetic track (the device's single one, or one of a choice), as the configuration names them
		/// </summary>
		EnabledDeviceTrack,
		EnabledEdgeStorageDeviceTrack,
		DisabledDeviceTrack,
		DisabledEdgeStorageDeviceTrack,
		SingleSyntheticTrack,
		ChoiceSyntheticTrack
	}
	#region INHERIT

	/// <summary>
	/// Values are stored, so members may only be added at the end, never reordered.
	/// </summary>
	internal enum DatabaseArchiveOperationMonitorStatus //don't change numbers
	{
		/// <summary>
		/// Unknown status
		/// </summary>
		Unknown,
		/// <summary>
		/// Operation in progress.
		/// </summary>
		Started,
		/// <summary>
		/// Operation is finished, and should be removed.
		/// </summary>
		Finished,
		/// <summary>
		/// Operation is abandoned, and should be removed.
		/// </summary>
		Abandoned,
		/// <summary>
		/// Operation has failed and should be removed.
		/// </summary>
		Failed
	}

	/// <summary>
	/// Values are explicit and out of declaration order: StorageOffline is 1 and Failure is 2. Keep
	/// the numbers when editing.
	/// </summary>
	internal enum FailoverMediaMoveStatus
	{   //don't change numbers
		/// <summary>
		/// No error, command was carried out successfully.
		/// </summary>
		Ok = 0,
		/// <summary>
		/// Something bad happened when carrying out the command.
		/// </summary>
		Failure = 2,
		/// <summary>
		/// All or some storages are offline.
		/// </summary>
		StorageOffline = 1

	}

	/// <summary>
	/// For high-speed performance logging avoiding string operations.
	/// Value of this setting is only used for Performance Counters.
	/// MOST IMPORTANT: THEY ARE THE ORDINAL POINTERS ! DONT CHANGE NUMBERS !
	/// </summary>
	internal enum CameraStatePerformanceCounter
	{
		/// <summary>
		/// Values index performance counters directly, so each number must stay fixed and new
		/// states must follow the last one.
		/// </summary>
		Unknown = 0,
		Started = 1,
		Stopped = 2,
		DbRepair = 3,
		Overflow = 4,
		WriteDbError = 5,
		// Observe: don't add numbers other places, it has impact on status lists and performance counters versions
		LicenseError = 6,
		ConnectionError = 7
	}

	internal interface IAudioSourceFactory
    {
		void LoadSource(Guid id, string fileName, byte[] fileContent);
		void RemoveSource(Guid id);
		AudioSource GetAudioSource(Guid id);
	}

	internal interface IAudioPlayerFactory
	{
		IAudioPlayerOnSpeaker CreateNewPlayer(IRecorderEnvironment recorderEnvironment, PlayAudioMessageParameters playAudioMessageParameters, AudioSource audioSource);
	}

	internal interface IAudioPlayerOnSpeaker
    {
		void PlayUsingCurrentThread();
		void Stop();
	}

	#endregion

}
