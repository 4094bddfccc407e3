/*
 * Declares the recorder's PTZ contracts. IPtzProvider takes requests addressed by device id, with
 * a priority, the caller's identity and an IP address, and also handles configuration, patrol and
 * session calls. IPtzController offers much the same for a single device, without a device id, and
 * points back to its IPtzProvider. IPtzManagerDataHolder stores devices, patrolling schemas and
 * controllers by id and hands out controllers. IPtzExtensionProvider exposes the lock-based
 * extension session calls by device id.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Collections;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Interfaces.Scheduler;
using IScheduler = VideoOS.Common.Interfaces.Scheduler.IScheduler;
using ISchedulable = VideoOS.Common.Interfaces.Scheduler.ISchedulable;
using VideoOS.Common.Scheduler;
using VideoOS.Management.Common;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Extends IPtzProviderInfo, so every provider also reports whether the default preset serves
    /// as PTZ home.
    /// </summary>
    internal interface IPtzProvider : IPtzProviderInfo
    {
        /// <summary>
        /// The move calls share one parameter order: device id, priority, the move data where there
        /// is any, then the caller's identity and IP address.
        /// </summary>
        void MoveRelative(Guid deviceId, int priority, PtzArgs ptzArguments, Identity identity, string ipAddress);
        void Move(Guid deviceId, int priority, PtzArgs ptzArguments, Identity identity, string ipAddress);
        void MoveHome(Guid deviceId, int priority, Identity identity, string ipAddress);
        void MoveStop(Guid deviceId, int priority, Identity identity, string ipAddress);
        void MoveAbsolute(Guid deviceId, int priority, PtzArgs ptzArguments, Identity identity, string ipAddress);
        void MoveJoystick(Guid deviceId, int priority, string command, Identity identity, string ipAddress);
        /// <summary>
        /// The position comes with the image's width and height, and zoom is a separate value.
        /// </summary>
        void CenterOnPositionInView(Guid deviceId, int priority, double positionX, double positionY, double imageWidth, double imageHeight, double zoom, Identity identity, string ipAddress);
        void CenterAndZoomToRectangle(Guid deviceId, int priority, double positionLeft, double positionTop, double positionRight,
                                      double positionBottom, double imageWidth, double imageHeight, Identity identity, string ipAddress);
        void GotoPreset(Guid deviceId, int priority, string presetKey, Identity identity, string ipAddress);
        /// <summary>
        /// Unlike the move calls, stopping a session takes no priority and no IP address.
        /// </summary>
        void StopPtzSession(Guid deviceId, Identity identity);
        /// <summary>
        /// Here priority comes before identity; ActivatePatrollingSchema,
        /// DeactivatePatrollingSchema, MakeReservedPtzSession and PtzReserveSession put identity
        /// first.
        /// </summary>
        void MakeExtendedManualPtzSession(Guid deviceId, int priority, Identity identity);
        void ActivatePatrollingSchema(Guid deviceId, Guid patrollingSchemaId, Identity identity, int priority, string ipAddress);
        void DeactivatePatrollingSchema(Guid deviceId, Guid patrollingSchemaId, Identity identity, int priority);
        void MakeReservedPtzSession(Guid deviceId, Identity identity, int priority, string ipAddress);
        PtzArgs GetAbsolutePosition(Guid deviceId);
        PtzSessionState GetPtzSessionState(Guid deviceId);
        /// <summary>
        /// Exposes the shared scheduler, recorder environment and logger to code that holds only
        /// the provider, such as a controller through its PtzProvider property.
        /// </summary>
        IScheduler Scheduler { get; }
        IRecorderEnvironment RecorderEnvironment { get; }
        ILogger Logger { get; }

        /// <summary>
        /// Hooks for the manual-session lifecycle; the stopping hook carries the priority of the
        /// session that is ending.
        /// </summary>
        void OnManualSessionStopping(Guid deviceId, int sessionPriority);
        void OnManualSessionStart(Guid deviceId);
        /// <summary>
        /// SetConfiguration takes a whole configuration data set; UpdateConfigurationFromDiffGram
        /// takes a diffgram of changes.
        /// </summary>
        void SetConfiguration(ConfigurationDataSet configurationDataSet);
        void UpdateConfigurationFromDiffGram(ConfigurationDataSet configurationDataSetDiff);
        PtzSessionInfo PtzReserveSession(Guid deviceId, Identity identity, int priority);

        /// <summary>
        /// These patrol calls take no identity or IP address, unlike ActivatePatrollingSchema; only
        /// StartPatrolling takes a schema id and a priority.
        /// </summary>
        void StartPatrolling(Guid deviceId, Guid patrollingSchemaId, int priority);
        void StopPatrolling(Guid deviceId);
        void PausePatrolling(Guid deviceId);
        void ResumePatrolling(Guid deviceId);

        event EventHandler<PtzSessionEventArgs> ManualSessionStopping;

        /// <summary>
        /// A forced release authenticates with a security token and the calling user's context
        /// instead of an Identity, and returns the session info.
        /// </summary>
        PtzSessionInfo ForceReleasePtzSession(Guid deviceId, SecurityToken securityToken, ICallContextInfo callingUserInfo);
        void Start();
        void Stop();
    }

    /// <summary>
    /// DeviceId is read-only, while Device and IsDeviceStarted can be set, alongside the
    /// OnDeviceStarted and OnDeviceStopped callbacks.
    /// </summary>
    internal interface IPtzController
    {
        Guid DeviceId { get; }
        IDevice Device { get; set; }
        IPtzProvider PtzProvider { get; }
        bool IsDeviceStarted { get; set; }
        IScheduler Scheduler { get; }

        void OnDeviceStarted(IDevice device);
        void OnDeviceStopped();
        void OnSessionExpired(Guid taskId, PtzSessionBase session);
        void ExecuteSessionPtzRequest(PtzSessionBase session, PtzRequestBase request, TimeSpan timeout);
        void ExecutePtzRequest(PtzRequestBase request, Identity identity, string ipAddress);
        void ExecutePtzMoveStopRequestIfOwnSession(MoveStopPtzRequest request, Identity identity, string ipAddress);

        PtzPreset GetPresetFromDevice(string presetKey);

        void StartPatrolling(PatrollingSchema profile, int priority);
        void StartManualPatrolling(PatrollingSchema profile, Identity identity, int priority, string ipAddress);
        void StopManualPatrolling(PatrollingSchema profile, Identity identity, int priority);
        void StopPatrolling();
        void PausePatrolling();
        void ResumePatrolling();
        void Stop();

        /// <summary>
        /// Reserving a session returns PtzSessionInfo; the lock, release and extended-session calls
        /// return bool.
        /// </summary>
        PtzSessionInfo ReserveSession(int priority, Identity identity);
        bool CreateManualSessionWithLockFromExtension(int priority, Identity identity);
        bool ReleaseLockedSessionFromExtension(Identity identity);
        bool ForceReleaseLockedSessionFromExtension();
        bool ReleaseSession(Identity identity);
        bool ExtendedManualPtzSession(int priority, Identity identity);
        PtzSessionInfo ForceReleaseSession(SecurityToken securityToken, ICallContextInfo callingUserInfo);

        PtzSessionState RetrieveState();
        void GetLockAndDoReachedEndPositionTask(Guid taskId);
        void SignalUpdateSchema(PatrollingSchema schema);
        void SignalDeleteSchema(Guid schemaId);
    }

    /// <summary>
    /// GetControllersClone is a property despite its name, and it returns a non-generic
    /// ICollection.
    /// </summary>
    internal interface IPtzManagerDataHolder
	{
        IDevice GetPtzDevice(Guid deviceId);
        PatrollingSchema GetSchema(Guid patrollingSchemaId);
        void AddSchema(PatrollingSchema patrollingSchema);
        void UpdateSchema(PatrollingSchema patrollingSchema);
        void RemoveSchema(Guid patrollingSchemaId);
        ICollection GetControllersClone { get; }

        /// <summary>
        /// createIfNonExisting controls whether a missing controller may be created; the call takes
        /// the concrete PtzManager, not an IPtzProvider.
        /// </summary>
        IPtzController GetOrAddPtzController(Guid deviceId, bool createIfNonExisting, PtzManager ptzManager);
        void RemoveController(Guid deviceId);
    }

	/// <summary>
	/// Repeats IPtzController's three extension lock calls, each with a device id added first.
	/// </summary>
	internal interface IPtzExtensionProvider
	{
        bool CreateManualSessionWithLockFromExtension(Guid deviceId, int priority, Identity identity);
        bool ReleaseLockedSessionFromExtension(Guid deviceId, Identity identity);
        bool ForceReleaseLockedSessionFromExtension(Guid deviceId);
    }
}
