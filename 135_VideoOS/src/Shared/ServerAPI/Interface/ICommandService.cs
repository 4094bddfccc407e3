using System;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.RemoteClient.Common.Interfaces;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.AuditLog;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Data.ViewLayout;
using VideoOS.Shared.ServerAPI.CommandService.Legacy;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Telemetry;
using VideoOS.Platform;
using VideoOS.RemoteClient.Common;
using VideoOS.RemoteClient.Data.EventArgs;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.Interface
{
    using Monitor = VideoOS.RemoteClient.Data.VideoWall.Monitor;

    /// <summary>
    /// One client-side connection to a single management server. It brings in the custom-settings
    /// contract and is IDisposable, so whoever creates an instance owns it and must dispose it once
    /// it is no longer needed.
    /// </summary>
    public interface ICommandService : ICommandServiceCustomSettings, IDisposable
    {
        /// <summary>
        /// Get or Sets the Servers Version.
        /// </summary>
        Version ServerVersion { get; set; }

        /// <summary>
        /// Asynchronous setup step that takes a cancellation token. Callers that cancel it should
        /// not assume the service is usable afterwards.
        /// </summary>
        Task InitializeAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Create an IConfigurationHelper connected to the same server as this ICommandService
        /// </summary>
        /// <returns>IConfigurationHelper</returns>
        IConfigurationHelper CreateConfigurationHelper();

        /// <summary>
        /// Update gis coordinates for a Microphone.
        /// </summary>
        /// <param name="microphoneId">The Microphone Id</param>
        /// <param name="gisPoint">The new gis coordinates [Optional]: i.e "POINT (10.5 20.3)".</param>
        /// <param name="cancellationToken"></param>
        Task UpdateMicrophonePositionAsync(Guid microphoneId, string gisPoint, CancellationToken cancellationToken);

        /// <summary>
        /// Update map icon for a Microphone.
        /// </summary>
        /// <param name="microphoneId">The Microphone Id</param>
        /// <param name="icon">The new icon number.</param>
        /// <param name="cancellationToken"></param>
        Task UpdateMicrophoneIconAsync(Guid microphoneId, int icon, CancellationToken cancellationToken);

        /// <summary>
        /// Update gis coordinates for a Input.
        /// </summary>
        /// <param name="inputId">The Input Id</param>
        /// <param name="gisPoint">The new gis coordinates [Optional]: i.e "POINT (10.5 20.3)".</param>
        /// <param name="cancellationToken"></param>
        Task UpdateInputPositionAsync(Guid inputId, string gisPoint, CancellationToken cancellationToken);

        /// <summary>
        /// Update map icon for a Input.
        /// </summary>
        /// <param name="inputId">The Input Id</param>
        /// <param name="icon">The new icon number.</param>
        /// <param name="cancellationToken"></param>
        Task UpdateInputIconAsync(Guid inputId, int icon, CancellationToken cancellationToken);

        /// <summary>
        /// Update gis coordinates for a Output.
        /// </summary>
        /// <param name="outputId">The Output Id</param>
        /// <param name="gisPoint">The new gis coordinates [Optional]: i.e "POINT (10.5 20.3)".</param>
        /// <param name="cancellationToken"></param>
        Task UpdateOutputPositionAsync(Guid outputId, string gisPoint, CancellationToken cancellationToken);

        /// <summary>
        /// Update map icon for a Output.
        /// </summary>
        /// <param name="outputId">The Output Id</param>
        /// <param name="icon">The new icon number.</param>
        /// <param name="cancellationToken"></param>
        Task UpdateOutputIconAsync(Guid outputId, int icon, CancellationToken cancellationToken);

        /// <summary>
        /// Update gis coordinates for a Camera.
        /// </summary>
        /// <param name="cameraId">The Camera Id</param>
        /// <param name="gisPoint">The new gis coordinates [Optional]: i.e "POINT (10.5 20.3)".</param>
        /// <param name="cancellationToken"></param>
        Task UpdateCameraPositionAsync(Guid cameraId, string gisPoint, CancellationToken cancellationToken);

        /// <summary>
        /// Update short name for a Camera.
        /// </summary>
        /// <param name="cameraId">The Camera Id</param>
        /// <param name="shortName">The new short name [Optional]/</param>
        /// <param name="cancellationToken"></param>
        Task UpdateCameraShortNameAsync(Guid cameraId, string shortName, CancellationToken cancellationToken);

        /// <summary>
        /// Update map icon for a Camera.
        /// </summary>
        /// <param name="cameraId">The Camera Id</param>
        /// <param name="icon">The new icon number.</param>
        /// <param name="cancellationToken"></param>
        Task UpdateCameraIconAsync(Guid cameraId, int icon, CancellationToken cancellationToken);

        /// <summary>
        /// Update Map Camera Coverage Direction.
        /// </summary>
        /// <param name="cameraId">The Camera Id</param>
        /// <param name="coverageDirection">The Direction.</param>
        void UpdateCameraCoverageDirection(Guid cameraId, double coverageDirection);

        /// <summary>
        /// Update Map Camera Coverage Depth.
        /// </summary>
        /// <param name="cameraId">The Camera Id</param>
        /// <param name="coverageDepth">The Depth.</param>
        void UpdateCameraCoverageDepth(Guid cameraId, double coverageDepth);

        /// <summary>
        /// Update Map Camera Coverage Field of View.
        /// </summary>
        /// <param name="cameraId">The Camera Id</param>
        /// <param name="coverageFieldOfView">The Field of View.</param>
        void UpdateCameraCoverageFieldOfView(Guid cameraId, double coverageFieldOfView);
        /// <summary>
        /// Update Map Camera Coverage.
        /// </summary>
        /// <param name="cameraId">The Camera Id</param>
        /// <param name="direction">The Direction.</param>
        /// <param name="depth">The Depth.</param>
        /// <param name="fieldOfView">The Field of View.</param>
        void UpdateCameraCoverage(Guid cameraId, double direction, double depth, double fieldOfView);

        /// <summary>
        /// Check for support of privacy mask
        /// </summary>
        /// <returns></returns>
        bool HasLiftPrivacyMaskPermission();

        /// <summary>
        /// Tries to read LiftPrivacyMaskPermission started from the server version 9.3
        /// If failed, it re-check the version, to check if the server is upgraded starting at version 9.3 then retry reading the LiftPrivacyMaskPermission permission. 
        /// When recheck the server version also checks whether a switch has been made between entering to an on-premisses (primary) or entering a Remote Connect (secondary) system.
        /// </summary>
        /// <param name="useHttps"></param>
        /// <param name="tokenCache"></param>
        /// <returns></returns>
        bool HasLiftPrivacyMaskPermission(bool useHttps, ITokenCache tokenCache);

        /// <summary>
        /// Activates a video wall preset. Both ids are needed because the preset is looked up under
        /// the given video wall.
        /// </summary>
        Task ActivatePresetAsync(Guid videoWallId, Guid presetId, CancellationToken cancellationToken);

        /// <summary>
        /// Returns a read-only snapshot of the patrolling profiles for one device. Changes go
        /// through the create, update and delete members below, never through this collection.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<IPatrollingProfile> GetPatrollingProfiles(Guid deviceId);
        /// <summary>
        /// Returns a profile rather than void. Callers should keep the returned instance instead of
        /// the one they passed in.
        /// </summary>
        IPatrollingProfile CreatePatrollingProfile(IPatrollingProfile patrollingProfile);
        void DeletePatrollingProfile(Guid patrollingProfileId);
        /// <summary>
        /// Also returns the profile, so the caller can replace its copy with what the update hands
        /// back.
        /// </summary>
        IPatrollingProfile UpdatePatrollingProfile(IPatrollingProfile patrollingProfile);

        /// <summary>
        /// Adapt (copy/set) values of current service from commandService
        /// </summary>
        /// <param name="commandService"></param>
        /// <param name="cancellationToken"></param>
        Task AdaptAsync([NotNull]ICommandService commandService, CancellationToken cancellationToken);

        /// <summary> 
        /// BookmarkCreate
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="timeBegin"></param>
        /// <param name="timeTrigged"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="asyncState"></param>
        void AsyncBookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, object asyncState);

        /// <summary> 
        /// BookmarkDelete
        /// </summary>
        /// <param name="bookmarkId"></param>
        /// <param name="asyncState"></param>
        void AsyncBookmarkDelete(Guid bookmarkId, object asyncState);

        /// <summary> 
        /// BookmarkGet
        /// </summary>
        /// <param name="bookmarkId"></param>
        /// <param name="asyncState"></param>
        void AsyncBookmarkGet(Guid bookmarkId, object asyncState);

        /// <summary> 
        /// BookmarkGetNewReference
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="live"></param>
        /// <param name="asyncState"></param>
        void AsyncBookmarkGetNewReference(Guid deviceId, bool live, object asyncState);

        /// <summary> 
        /// BookmarkSearchFromBookmark
        /// </summary>
        /// <param name="fromBookmarkId"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <param name="asyncState"></param>
        void AsyncBookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object asyncState);

        /// <summary> 
        /// BookmarkSearchFromBookmark
        /// </summary>
        /// <param name="fromBookmarkId"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <param name="searchHeader"></param>
        /// <param name="searchDescription"></param>
        /// <param name="searchReference"></param>
        /// <param name="searchUser"></param>
        /// <param name="headerFilter"></param>
        /// <param name="descriptionFilter"></param>
        /// <param name="asyncState"></param>
        void AsyncBookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object asyncState);

        /// <summary> 
        /// BookmarkSearchTime
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <param name="asyncState"></param>
        void AsyncBookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object asyncState);

        /// <summary> 
        /// BookmarkSearchTime
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <param name="searchHeader"></param>
        /// <param name="searchDescription"></param>
        /// <param name="searchReference"></param>
        /// <param name="searchUser"></param>
        /// <param name="headerFilter"></param>
        /// <param name="descriptionFilter"></param>
        /// <param name="asyncState"></param>
        void AsyncBookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object asyncState);

        /// <summary> 
        /// BookmarkUpdate
        /// </summary>
        /// <param name="bookmarkId"></param>
        /// <param name="deviceId"></param>
        /// <param name="timeBegin"></param>
        /// <param name="timeTrigged"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="asyncState"></param>
        void AsyncBookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, object asyncState);
        /// <summary> 
        /// EventTrigger
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="asyncState"></param>
        void AsyncEventTrigger(Guid eventId, object asyncState);

        /// <summary> 
        /// EventTriggerWithMetadata
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="metadata"></param>
        /// <param name="asyncState"></param>
        void AsyncEventTriggerWithMetadata(Guid eventId, KeyValue[] metadata, object asyncState);


        /// <summary> 
        /// InputGetState
        /// </summary>
        /// <param name="outputDeviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncInputGetState(Guid outputDeviceId, object asyncState);

        /// <summary> 
        /// JPEGGetAt
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="time"></param>
        /// <param name="asyncState"></param>
        void AsyncJPEGGetAt(Guid deviceId, DateTime time, object asyncState);

        /// <summary> 
        /// JPEGGetAtOrAfter
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="time"></param>
        /// <param name="asyncState"></param>
        void AsyncJPEGGetAtOrAfter(Guid deviceId, DateTime time, object asyncState);

        /// <summary> 
        /// JPEGGetAtOrBefore
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="time"></param>
        /// <param name="asyncState"></param>
        void AsyncJPEGGetAtOrBefore(Guid deviceId, DateTime time, object asyncState);

        /// <summary> 
        /// MatrixMonitorActivateCamera
        /// </summary>
        /// <param name="matrixMonitorId"></param>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncMatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId, object asyncState);

        /// <summary> 
        /// MulticastContinue
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="sessionIds"></param>
        /// <param name="asyncState"></param>
        void AsyncMulticastContinue(Guid[] deviceIds, Guid[] sessionIds, object asyncState);

        /// <summary> 
        /// MulticastStart
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="asyncState"></param>
        void AsyncMulticastStart(Guid[] deviceIds, object asyncState);

        /// <summary> 
        /// MulticastStop
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="sessionIds"></param>
        /// <param name="asyncState"></param>
        void AsyncMulticastStop(Guid[] deviceIds, Guid[] sessionIds, object asyncState);

        /// <summary> 
        /// OutputActivate
        /// </summary>
        /// <param name="outputDeviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncOutputActivate(Guid outputDeviceId, object asyncState);

        /// <summary> 
        /// OutputDeactivate
        /// </summary>
        /// <param name="outputDeviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncOutputDeactivate(Guid outputDeviceId, object asyncState);

        /// <summary> 
        /// OutputGetState
        /// </summary>
        /// <param name="outputDeviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncOutputGetState(Guid outputDeviceId, object asyncState);

        /// <summary> 
        /// OutputTrigger
        /// </summary>
        /// <param name="outputDeviceId"></param>
        /// <param name="duration"></param>
        /// <param name="asyncState"></param>
        void AsyncOutputTrigger(Guid outputDeviceId, TimeSpan duration, object asyncState);

        /// <summary> 
        /// PresetGetList
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncPresetGetList(Guid deviceId, object asyncState);

        /// <summary> 
        /// PresetMoveTo
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="presetName"></param>
        /// <param name="asyncState"></param>
        void AsyncPresetMoveTo(Guid deviceId, string presetName, object asyncState);

        /// <summary> 
        /// PresetSet
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="presetName"></param>
        /// <param name="asyncState"></param>
        void AsyncPresetSet(Guid deviceId, string presetName, object asyncState);

        /// <summary> 
        /// PresetsGet
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncPresetsGet(Guid deviceId, object asyncState);

        /// <summary> 
        /// PresetCreate
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="presetName"></param>
        /// <param name="asyncState"></param>
        void AsyncPresetCreate(Guid deviceId, string presetName, object asyncState);

        /// <summary> 
        /// PresetUpdateName
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="presetId"></param>
        /// <param name="newPresetName"></param>
        /// <param name="asyncState"></param>
        void AsyncPresetUpdateName(Guid deviceId, Guid presetId, string newPresetName, object asyncState);

        /// <summary> 
        /// PresetUpdatePosition
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="presetId"></param>
        /// <param name="asyncState"></param>
        void AsyncPresetUpdatePosition(Guid deviceId, Guid presetId, object asyncState);

        /// <summary> 
        /// PresetDelete
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="presetId"></param>
        /// <param name="asyncState"></param>
        void AsyncPresetDelete(Guid deviceId, Guid presetId, object asyncState);

        /// <summary> 
        /// PresetsOrder
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="presetIds"></param>
        /// <param name="asyncState"></param>
        void AsyncPresetsOrder(Guid deviceId, Guid[] presetIds, object asyncState);

        /// <summary> 
        /// PTZCenter
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="refWidth"></param>
        /// <param name="refHeight"></param>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="zoom"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom, object asyncState);

        /// <summary> 
        /// PTZGetAbsolutePosition
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZGetAbsolutePosition(Guid deviceId, object asyncState);

        /// <summary> 
        /// PTZMoveAbsolute
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="ptzArgs"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZMoveAbsolute(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs, object asyncState);

        /// <summary> 
        /// PTZMoveHome
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZMoveHome(Guid deviceId, object asyncState);

        /// <summary> 
        /// PTZMoveRelative
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="ptzArgs"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZMoveRelative(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs, object asyncState);

        /// <summary> 
        /// PTZMoveStart
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="ptzArgs"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZMoveStart(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs, object asyncState);

        /// <summary> 
        /// PTZMoveStop
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZMoveStop(Guid deviceId, object asyncState);

        /// <summary> 
        /// PTZRectangle
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="refWidth"></param>
        /// <param name="refHeight"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="bottom"></param>
        /// <param name="right"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right, object asyncState);

        /// <summary> 
        /// PTZSendDriverCommand
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="ptzArgs"></param>
        /// <param name="command"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZSendDriverCommand(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs, string command, object asyncState);

        /// <summary> 
        /// RestrictedMediaCreate
        /// </summary>
        /// <param name="restrictedMediaId"></param>
        /// <param name="deviceIds"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeEnd"></param>
        /// <param name="asyncState"></param>
        void AsyncRestrictedMediaCreate(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd, object asyncState);

        /// <summary> 
        /// RestrictedMediaQueryAll
        /// </summary>
        /// <param name="asyncState"></param>
        void AsyncRestrictedMediaQueryAll(object asyncState);

        /// <summary> 
        /// RestrictedMediaUpdate
        /// </summary>
        /// <param name="restrictedMediaId"></param>
        /// <param name="devicesToAdd"></param>
        /// <param name="devicesToRemove"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeEnd"></param>
        /// <param name="asyncState"></param>
        void AsyncRestrictedMediaUpdate(Guid restrictedMediaId, Guid[] devicesToAdd, Guid[] devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd, object asyncState);

        /// <summary> 
        /// RestrictedMediaDelete
        /// </summary>
        /// <param name="restrictedMediaId"></param>
        /// <param name="asyncState"></param>
        void AsyncRestrictedMediaDelete(Guid restrictedMediaId, object asyncState);

        /// <summary> 
        /// RestrictedMediaLiveModeEnter
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="timeStart"></param>
        /// <param name="asyncState"></param>
        void AsyncRestrictedMediaLiveModeEnter(Guid[] devices, DateTime timeStart, object asyncState);

        /// <summary> 
        /// RestrictedMediaLiveModeExit
        /// </summary>
        /// <param name="restrictedMediaId"></param>
        /// <param name="devices"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeEnd"></param>
        /// <param name="asyncState"></param>
        void AsyncRestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd, object asyncState);

        /// <summary> 
        /// RestrictedMediaLiveQueryAll
        /// </summary>
        /// <param name="asyncState"></param>
        void AsyncRestrictedMediaLiveQueryAll(object asyncState);

        /// <summary> 
        /// RestrictedMediaLiveUpdate
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="timeStart"></param>
        /// <param name="asyncState"></param>
        void AsyncRestrictedMediaLiveUpdate(Guid[] devices, DateTime timeStart, object asyncState);

        /// <summary> 
        /// RestrictedMediaLiveDelete
        /// </summary>
        /// <param name="guids"></param>
        /// <param name="asyncState"></param>
        void AsyncRestrictedMediaLiveDelete(Guid[] guids, object asyncState);
        /// <summary>
        /// Unlike the other void Async members, the result comes back through responseAction as a
        /// string together with the supplied userState, not as an AsyncResult.
        /// </summary>
        void AsyncSendDriverCommandWithResponse(Guid cameraGuid, string command, string parameter, Action<string, object> responseAction, object userState);
        /// <summary>
        /// The void Async members return nothing and only take an asyncState object. This is the
        /// only general result event the interface declares, so handlers can use the state they
        /// passed in to tell which request a result belongs to.
        /// </summary>
        event AsyncResultEventHandler AsyncResult;

        /// <summary> 
        /// SequencesGet
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        /// <param name="sequenceType"></param>
        /// <param name="minTime"></param>
        /// <param name="maxTime"></param>
        /// <param name="maxCount"></param>
        void AsyncSequencesGet(Guid deviceId, object asyncState, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount);

        /// <summary> 
        /// SequencesGetAround
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        /// <param name="sequenceType"></param>
        /// <param name="centerTime"></param>
        /// <param name="maxCountBefore"></param>
        /// <param name="maxCountAfter"></param>
        void AsyncSequencesGetAround(Guid deviceId, object asyncState, Guid sequenceType, DateTime centerTime, int maxCountBefore, int maxCountAfter);

        /// <summary> 
        /// SequencesGetAroundWithSpan
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        /// <param name="sequenceType"></param>
        /// <param name="centerTime"></param>
        /// <param name="maxTimeBefore"></param>
        /// <param name="maxCountBefore"></param>
        /// <param name="maxTimeAfter"></param>
        /// <param name="maxCountAfter"></param>
        void AsyncSequencesGetAroundWithSpan(Guid deviceId, object asyncState, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter);

        /// <summary> 
        /// SequencesGetTypes
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncSequencesGetTypes(Guid deviceId, object asyncState);

        /// <summary> 
        /// SmartSearchCancel
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="smartSearchId"></param>
        /// <param name="asyncState"></param>
        void AsyncSmartSearchCancel(Guid deviceId, Guid smartSearchId, object asyncState);

        /// <summary> 
        /// SmartSearchGetResult
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="smartSearchId"></param>
        /// <param name="continueSearch"></param>
        /// <param name="asyncState"></param>
        void AsyncSmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch, object asyncState);

        /// <summary> 
        /// SmartSearchGetStatus
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="smartSearchId"></param>
        /// <param name="asyncState"></param>
        void AsyncSmartSearchGetStatus(Guid deviceId, Guid smartSearchId, object asyncState);

        /// <summary> 
        /// SmartSearchStart
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="searchBeginTime"></param>
        /// <param name="searchEndTime"></param>
        /// <param name="sensitivity"></param>
        /// <param name="searchInterval"></param>
        /// <param name="searchMask"></param>
        /// <param name="ignoreInitialMotion"></param>
        /// <param name="resultMotionMaskSize"></param>
        /// <param name="asyncState"></param>
        void AsyncSmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, ITimeDuration searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize, object asyncState);

        /// <summary> 
        /// StartRecording
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="recordingTimeMicroSeconds"></param>
        /// <param name="asyncState"></param>
        void AsyncStartRecording(Guid deviceId, long recordingTimeMicroSeconds, object asyncState);

        /// <summary> 
        /// TimeLineInformationGet
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="timeLineInformationTypes"></param>
        /// <param name="timeLineInformationBeginTime"></param>
        /// <param name="timeLineInformationInterval"></param>
        /// <param name="timeLineInformationCount"></param>
        /// <param name="asyncState"></param>
        void AsyncTimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval, int timeLineInformationCount, object asyncState);

        /// <summary>
        /// MarkedDataGetNewReference
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="live"></param>
        /// <param name="asyncState"></param>
        void AsyncMarkedDataGetNewReference(Guid[] deviceId, bool live, object asyncState);

        /// <summary>
        /// MarkedDataCreate
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <param name="deviceIds"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeTag"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="markedDataType"></param>
        /// <param name="useRetention"></param>
        /// <param name="retentionExpire"></param>
        /// <param name="retentionOption"></param>
        /// <param name="asyncState"></param>
        void AsyncMarkedDataCreate(
            Guid markedDataId,
            Guid[] deviceIds,
            DateTime timeStart, DateTime timeTag, DateTime timeEnd,
            string reference,
            string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption,
            object asyncState);

        /// <summary>
        /// MarkedDataUpdate
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <param name="deviceIds"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeTag"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="markedDataType"></param>
        /// <param name="useRetention"></param>
        /// <param name="retentionExpire"></param>
        /// <param name="retentionOption"></param>
        /// <param name="asyncState"></param>
        void AsyncMarkedDataUpdate(
            Guid markedDataId,
            Guid[] deviceIds,
            DateTime timeStart, DateTime timeTag, DateTime timeEnd,
            string reference,
            string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption,
            object asyncState);

        /// <summary>
        /// MarkedDataDelete
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <param name="asyncState"></param>
        void AsyncMarkedDataDelete(Guid[] markedDataId, object asyncState);

        /// <summary>
        /// MarkedDataGet
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <param name="asyncState"></param>
        void AsyncMarkedDataGet(Guid markedDataId, object asyncState);

        /// <summary>
        /// MarkedDataSearch
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="searchText"></param>
        /// <param name="users"></param>
        /// <param name="createdFromTime"></param>
        /// <param name="createdToTime"></param>
        /// <param name="markedDataFromTime"></param>
        /// <param name="markedDataToTime"></param>
        /// <param name="tagTimeFromTime"></param>
        /// <param name="tagTimeToTime"></param>
        /// <param name="retentionExpireFrom"></param>
        /// <param name="retentionExpireTo"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="sortOrder"></param>
        /// <param name="sortAscending"></param>
        /// <param name="asyncState"></param>
        void AsyncMarkedDataSearch(
            Guid[] deviceIds,
            string searchText,
            string[] users,
            DateTime createdFromTime, DateTime createdToTime,
            DateTime markedDataFromTime, DateTime markedDataToTime,
            DateTime tagTimeFromTime, DateTime tagTimeToTime,
            DateTime retentionExpireFrom, DateTime retentionExpireTo,
            int pageIndex, int pageSize,
            VideoOS.Shared.ServerAPI.SortOrderOption sortOrder, bool sortAscending,
            object asyncState);

        /// <summary> 
        /// StartManualRecording
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="asyncState"></param>
        void AsyncStartManualRecording(Guid[] deviceIds, object asyncState);

        /// <summary> 
        /// StopManualRecording
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="asyncState"></param>
        void AsyncStopManualRecording(Guid[] deviceIds, object asyncState);

        /// <summary> 
        /// IsManualRecording
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="asyncState"></param>
        void AsyncIsManualRecording(Guid[] deviceIds, object asyncState);

        /// <summary> 
        /// PTZReserveSession
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZReserveSession(Guid deviceId, object asyncState);

        /// <summary> 
        /// PTZPausePatrollingSession
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZPausePatrollingSession(Guid deviceId, object asyncState);

        /// <summary> 
        /// PTZReleaseSession
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZReleaseSession(Guid deviceId, object asyncState);

        /// <summary> 
        /// PTZGetSessionInfo
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZGetSessionInfo(Guid deviceId, object asyncState);

        /// <summary> 
        /// PTZStartPatrollingProfile
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="patrollingProfileId"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZStartPatrollingProfile(Guid deviceId, Guid patrollingProfileId, object asyncState);

        /// <summary> 
        /// PTZStopPatrollingProfile
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="patrollingProfileId"></param>
        /// <param name="asyncState"></param>
        void AsyncPTZStopManualPatrollingProfile(Guid deviceId, Guid patrollingProfileId, object asyncState);

        /// <summary>
        /// The methods from here to BookmarkUpdate are the blocking counterparts of the
        /// AsyncBookmark members, with the same parameters minus asyncState. They return the result
        /// directly instead of raising AsyncResult.
        /// </summary>
        Bookmark BookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description);
        /// <summary>
        /// Deletes by bookmark id alone; no device id is needed.
        /// </summary>
        void BookmarkDelete(Guid bookmarkId);
        Bookmark BookmarkGet(Guid bookmarkId);
        /// <summary>
        /// Takes the same live flag as AsyncBookmarkGetNewReference, so a reference can be
        /// requested for live or non-live use.
        /// </summary>
        BookmarkReference BookmarkGetNewReference(Guid deviceId, bool live);
        Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        /// <summary>
        /// Overload that adds per-field switches (header, description, reference, user) and
        /// separate header and description filters to the plain search above.
        /// </summary>
        Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        /// <summary>
        /// Searches around a point in time, bounded both by timeLimit and by countLimit.
        /// </summary>
        Bookmark[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        Bookmark[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        /// <summary>
        /// Takes the full set of fields plus the bookmark id, so every field has to be passed
        /// again, not just the changed ones.
        /// </summary>
        Bookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description);

        /// <summary>
        /// Changes the layout of one monitor on one video wall. The layout is addressed by id.
        /// </summary>
        Task ChangeViewLayoutAsync(Guid videoWallId, Guid monitorId, Guid layoutId, CancellationToken cancellationToken);

        /// <summary>
        /// Check if the client/clientProfileSettings are allowed to use with this server, SmartWall version
        /// </summary>
        /// <param name="major"></param>
        /// <param name="minor"></param>
        /// <param name="revision"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<ServerAPISmartClientVersion> CheckSmartClientVersionAsync(int major, int minor, string revision, CancellationToken cancellationToken);

        /// <summary>
        /// Reports through a Task&lt;bool&gt;, so a caller can check reachability without catching
        /// an exception.
        /// </summary>
        Task<bool> IsOnlineAsync(CancellationToken cancellationToken);

        /// <summary>
        /// This method clear a view, specified by Monitor, in a videoWall 
        /// </summary>
        /// <param name="videoWallId">The videoWall Id</param>
        /// <param name="monitor">The Monitor with id. SmartWall update/place specific view. </param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task ClearViewAsync(Guid videoWallId, Monitor monitor, CancellationToken cancellationToken);

        /// <summary>
        /// This method clear (place none media) item in the position, position in a videoWall 
        /// </summary>
        /// <param name="videoWallId">The videoWall Id</param>
        /// <param name="monitor">Monitor id and current layout id</param>
        /// <param name="position">position of the view</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task ClearViewItemAsync(Guid videoWallId, Monitor monitor, int position, CancellationToken cancellationToken);

        /// <summary>
        /// Changes state on a single monitor
        /// </summary>
        /// <param name="videoWallId"></param>
        /// <param name="monitorId"></param>
        /// <param name="xmlState"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task SetMonitorStateAsync(Guid videoWallId, Guid monitorId, string xmlState, CancellationToken cancellationToken);


        /// <summary>
        /// To check if the desired action is permitted, this is a wrapper for Version 9.4 of the LogicControlService
        /// </summary>
        /// <param name="videoWallId"></param>
        /// <param name="action"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<bool> IsPermittedTimeBasedActionAsync(Guid videoWallId, VideoOS.Shared.ServerAPI.SmartWallActionPermissionToken action, CancellationToken cancellationToken);

        /// <summary>
        /// Get the current configuration
        /// WARNING: this may be null until after authentication, work in progress to not have this as part of the public API
        /// </summary>
        [CanBeNull]
        IServerConfiguration Configuration
        {
            get;
        }

        /// <summary>
        /// Create an edge retrieval task
        /// </summary>
        /// <param name="deviceId">The deviceId</param>
        /// <param name="recorderId">The recorderId</param>
        /// <param name="startTime">The start time</param>
        /// <param name="endTime">The end time</param>
        /// <param name="metadata">The metadata</param>
        /// <param name="cancellationToken">The cancellationToken</param>
        /// <returns>IEdgeRetrievalTask</returns>
        Task<IEdgeRetrievalTask> CreateEdgeRetrievalTaskAsync(Guid deviceId, Guid recorderId, DateTime startTime, DateTime endTime, string metadata, CancellationToken cancellationToken);

        IClientCredentials Credentials
        {
            get;
        }

        ITokenCache IdentityTokenCache
        {
            get;
        }

        /// <summary>
        /// Get the IdpInfo used for authorization
        /// </summary>
        IdpInfo IdpInfo
        {
            get;
        }

        /// <summary>
        /// Dual AuthorizationId
        /// </summary>
        /// <remarks>
        /// This authorization id is meant to clear out when out of focus. To the best of my knowledge it is only allowed
        /// to be used from the system dashboard.
        /// </remarks>
        string DualAuthorizationId { get; }

        string DomainAndUserName { get; }

        string VMODomainAndUserName { get; }
        
        /// <summary>
        /// Blocking counterpart of AsyncEventTrigger. There is no blocking form here that takes
        /// metadata.
        /// </summary>
        void EventTrigger(Guid eventId);
        /// <summary>
        /// Edge retrieval tasks are addressed by a long task id, unlike most other objects in this
        /// interface, which use Guids.
        /// </summary>
        Task<IEnumerable<IEdgeRetrievalTask>> GetAllEdgeRetrievalTasksAsync(CancellationToken cancellationToken);

        /// <summary>
        /// withSetting chooses whether the profile comes back with its settings included.
        /// </summary>
        Task<ClientProfile> GetClientProfileAsync(bool withSetting, CancellationToken cancellationToken);

        Task<IConfigurationInfo> GetConfigurationAsync(CancellationToken cancellationToken);

        Task<IServerInfo> GetMasterSlaveStructureAsync(CancellationToken cancellationToken);
        Task<ProductInfo> GetProductInfoAsync(CancellationToken cancellationToken);
        /// <summary>
        /// Each of the two version queries has a blocking form and an async form that both return
        /// an int. ServerVersion, by contrast, is a settable Version property.
        /// </summary>
        int GetProtocolVersion();
        Task<int> GetProtocolVersionAsync(CancellationToken cancellationToken);
        int GetServerVersion();
        Task<int> GetServerVersionAsync(CancellationToken cancellationToken);
        /// <summary>
        /// Takes one of the ServiceInfo entries returned by GetServiceRegistrationServicesAsync.
        /// </summary>
        Task<string> GetServiceRegistrationServiceDataAsync(ServiceInfo serviceInfo, CancellationToken cancellationToken);
        Task<ServiceInfo[]> GetServiceRegistrationServicesAsync(CancellationToken cancellationToken);
        Task<SystemLicenseInfo> GetSystemLicenseInfoAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Get all system dashboard states
        /// </summary>
        /// <returns>List of dashboards</returns>
        List<ISystemDashboard> GetSystemDashboards();

        /// <summary>
        /// Get states for monitors/views matching the input
        /// </summary>
        /// <param name="ids">Set of ids for monitors or views</param>
        /// <returns>List of states for the monitors/views that matched any of the ids</returns>
        List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByIds(string[] ids);

        /// <summary>
        /// Get states for monitors/views matching the input
        /// </summary>
        /// <param name="types">Set of names for state source types</param>
        /// <returns>List of states for the monitors/views that matched any of the Types</returns>
        List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByTypes(string[] types);

        /// <summary>
        /// Blocking and returns an IEnumerable. If the sequence is lazy, enumerating it more than
        /// once may query again.
        /// </summary>
        IEnumerable<FailoverServerInfo> GetAllFailoverServers();

        Task<VideoWall> GetVideoWallAsync(Guid id, CancellationToken cancellationToken);

        Task<Monitor> GetVideoWallMonitorAsync(Guid videoWallId, Guid monitorId, CancellationToken cancellationToken);

        /// <summary>
        /// Takes the whole VideoWall instead of its id, so the caller has to have loaded the wall
        /// first, for example through GetVideoWallAsync.
        /// </summary>
        Task<VideoOS.RemoteClient.Data.VideoWall.Preset> GetVideoWallPresetAsync(VideoWall videoWall, Guid presetId, CancellationToken cancellationToken);

        Task<List<VideoWall>> GetVideoWallsAsync(CancellationToken cancellationToken);

        List<ViewLayoutData> GetViewLayouts();

        /// <summary>
        /// Blocking counterpart of AsyncInputGetState. Both keep the parameter name outputDeviceId.
        /// </summary>
        IOState InputGetState(Guid outputDeviceId);

        /// <summary>
        /// Read-only, with no setter, unlike ServerType.
        /// </summary>
        bool IsSlaveServer { get; }

        /// <summary>
        /// The three JPEG getters differ only in how the time is matched: at, at or after, or at or
        /// before that time.
        /// </summary>
        IJPEGData JPEGGetAt(Guid deviceId, DateTime time);
        IJPEGData JPEGGetAtOrAfter(Guid deviceId, DateTime time);
        IJPEGData JPEGGetAtOrBefore(Guid deviceId, DateTime time);
        /// <summary>
        /// instanceId identifies the logging-in instance. The returned LoginResult has to be
        /// checked, because this method reports its outcome through the result as well as through
        /// the task.
        /// </summary>
        Task<LoginResult> LoginAsync(Guid instanceId, CancellationToken cancellationToken);
        /// <summary>
        /// The value can change while the service is in use; LoginTokenChangedEvent signals this.
        /// Re-read it when needed instead of caching it.
        /// </summary>
        string LoginToken { get; }
        /// <summary>
        /// Raised with ServerIdEventArgs, so listeners can tell which server's token changed.
        /// </summary>
        event EventHandler<ServerIdEventArgs> LoginTokenChangedEvent;
        /// <summary>
        /// Token refresh is stopped separately through StopTokenRefresh.
        /// </summary>
        void Logout();
        void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId);
        void OutputActivate(Guid outputDeviceId);
        void OutputDeactivate(Guid outputDeviceId);
        IOState OutputGetState(Guid outputDeviceId);
        void OutputTrigger(Guid outputDeviceId, TimeSpan duration);
        /// <summary>
        /// Returns only preset names. PresetsGet returns Preset objects. PresetMoveTo and PresetSet
        /// address a preset by name, while the update, delete and order methods address it by Guid.
        /// </summary>
        string[] PresetGetList(Guid deviceId);
        void PresetMoveTo(Guid deviceId, string presetName);
        void PresetSet(Guid deviceId, string presetName);
        System.Collections.ObjectModel.ReadOnlyCollection<Preset> PresetsGet(Guid deviceId);
        /// <summary>
        /// Returns the Guid of the new preset, which the update, delete and order methods expect.
        /// </summary>
        Guid PresetCreate(Guid deviceId, string presetName);
        void PresetUpdateName(Guid deviceId, Guid presetId, string newPresetName);
        /// <summary>
        /// Takes no position values; it only names which preset to update.
        /// </summary>
        void PresetUpdatePosition(Guid deviceId, Guid presetId);
        void PresetDelete(Guid deviceId, Guid presetId);
        /// <summary>
        /// Takes the preset ids in the order the caller wants them.
        /// </summary>
        void PresetsOrder(Guid deviceId, Guid[] presetIds);
        /// <summary>
        /// Coordinates are given against a reference frame of refWidth by refHeight. For example,
        /// with a 640 by 480 reference, centerX 320 and centerY 240 is the middle of the image.
        /// </summary>
        void PTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom);
        /// <summary>
        /// Returns IPTZArgs, the same type that PTZMoveAbsolute accepts, so a position that has
        /// been read can be passed back to move to it.
        /// </summary>
        VideoOS.RemoteClient.Common.Drivers.IPTZArgs PTZGetAbsolutePosition(Guid deviceId);
        void PTZMoveAbsolute(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs);
        void PTZMoveHome(Guid deviceId);
        void PTZMoveRelative(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs);
        /// <summary>
        /// Starts a movement; PTZMoveStop ends it.
        /// </summary>
        void PTZMoveStart(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs);
        void PTZMoveStop(Guid deviceId);
        /// <summary>
        /// Takes the same refWidth and refHeight reference frame as PTZCenter. The edges here come
        /// in the order left, top, right, bottom.
        /// </summary>
        void PTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double right, double bottom);
        /// <summary>
        /// Reserve, release and get-session-info work on a per-device PTZ session.
        /// </summary>
        void PTZReserveSession(Guid deviceId);
        void PTZReleaseSession(Guid deviceId);
        IPtzSessionInfo PTZGetSessionInfo(Guid deviceId);

        /// <summary>
        /// Takes the profile id, which comes from GetPatrollingProfiles or CreatePatrollingProfile.
        /// </summary>
        void PTZStartPatrollingProfile(Guid deviceId, Guid patrollingProfileId);

        /// <summary>
        /// Needs the same device and profile ids that were used to start patrolling.
        /// </summary>
        void PTZStopManualPatrollingProfile(Guid deviceId, Guid patrollingProfileId);

        /// <summary>
        /// Returns the changes from the given time onward. Passing the time of the last query lets
        /// callers poll.
        /// </summary>
        Change[] QueryChanges(DateTime changesFrom);
        /// <summary>
        /// Looks up failover information for one recorder by its id.
        /// </summary>
        RecorderFailoverInfo QueryRecorderInfo(Guid recorderID);
        event EventHandler<RestartEventArgs> RestartEvent;
        /// <summary>
        /// The restricted media id is supplied by the caller, not generated by the server.
        /// </summary>
        RestrictedMediaResult RestrictedMediaCreate(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd);
        System.Collections.ObjectModel.ReadOnlyCollection<RestrictedMedia> RestrictedMediaQueryAll();
        /// <summary>
        /// The device list is changed as a difference: devicesToAdd and devicesToRemove, not a full
        /// replacement list.
        /// </summary>
        RestrictedMediaResult RestrictedMediaUpdate(Guid restrictedMediaId, Guid[] devicesToAdd, Guid[] devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd);
        RestrictedMediaResult RestrictedMediaDelete(Guid restrictedMediaId);
        /// <summary>
        /// Entering live mode takes only the devices and a start time. Exiting takes header,
        /// description and end time, and returns a RestrictedMediaResult rather than a live result.
        /// </summary>
        RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] devices, DateTime timeStart);
        RestrictedMediaResult RestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd);
        System.Collections.ObjectModel.ReadOnlyCollection<RestrictedMediaLive> RestrictedMediaLiveQueryAll();
        RestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] devices, DateTime timeStart);
        /// <summary>
        /// Takes a device array; its async counterpart names the same argument guids.
        /// </summary>
        RestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] devices);
        /// <summary>
        /// Returns at most maxCount entries between minTime and maxTime. The Async counterpart
        /// takes asyncState as its second argument instead of its last.
        /// </summary>
        ISequenceEntry[] SequencesGet(Guid deviceId, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount);

        /// <summary>
        /// Limits the results by count on each side of centerTime. The WithSpan variant below also
        /// limits each side by time.
        /// </summary>
        ISequenceEntry[] SequencesGetAround(Guid deviceId, Guid sequenceType, DateTime centerTime, int maxCountBefore, int maxCountAfter);

        ISequenceEntry[] SequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter);
        ISequenceType[] SequencesGetTypes(Guid deviceId);
        /// <summary>
        /// The address properties are settable, so they have to be set before any call that
        /// contacts the server.
        /// </summary>
        Uri ServerAddress { get; set; }
        Guid ServerId { get; set; }

        /// <summary>
        /// Value from serviceRegistration
        /// </summary>
        bool ServerSupportsCache { get; }

        ServerTypes ServerType { get; set; }
        Uri ServerCommandServiceUrl { get; set; }
        Uri ServiceRegistrationServiceUrl { get; set; }

        /// <summary>
        /// Set a IServerConfiguration to the CommandService, this will make the CommandService settings available to configurationHelper on the CommandService and on all ConfigurationHelpers created from this one
        /// </summary>
        /// <param name="serverConfiguration">the configuration</param>
        void SetLookupConfiguration([CanBeNull]IServerConfiguration serverConfiguration);

        /// <summary>
        /// This method place/updates a view, specified by viewId, in a videoWall 
        /// </summary>
        /// <param name="videoWallId">The videoWall Id</param>
        /// <param name="monitor">Monitor id and current layout id</param>
        /// <param name="viewId">The id of the view to place. SmartWall update/place specific view. </param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task SetViewAsync(Guid videoWallId, Monitor monitor, Guid viewId, CancellationToken cancellationToken);

        /// <summary>
        /// This method set the xml in a view item, specified by viewItemXml and position, in a videoWall on a monitor
        /// </summary>
        /// <param name="videoWallId">The videoWall Id</param>
        /// <param name="monitorId">The Monitor Id, also known as view item id</param>
        /// <param name="viewItemXml">the xml string with the view item definition</param>
        /// <param name="position">the position where to set the view item</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task SetViewItemOnMonitorAsync(Guid videoWallId, Guid monitorId, string viewItemXml, int position, CancellationToken cancellationToken);


        /// <summary>
        /// Every smart search call takes the device id together with the search id returned by
        /// SmartSearchStart.
        /// </summary>
        void SmartSearchCancel(Guid deviceId, Guid smartSearchId);

        /// <summary>
        /// continueSearch decides whether the search goes on after these results are read.
        /// </summary>
        ISmartSearchResult SmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch);

        ISmartSearchStatus SmartSearchGetStatus(Guid deviceId, Guid smartSearchId);
        /// <summary>
        /// Returns the search id needed by the status, result and cancel calls.
        /// </summary>
        Guid SmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, ITimeDuration searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize);

        Task StopEdgeRetrievalTaskAsync(long taskId, CancellationToken cancellationToken);

        /// <summary>
        /// Stops token refresh. LoginToken may go stale after this.
        /// </summary>
        void StopTokenRefresh();

        /// <summary>
        /// Requests timeLineInformationCount intervals of timeLineInformationInterval each,
        /// starting at timeLineInformationBeginTime. For example, a one-minute interval with a
        /// count of 60 covers one hour.
        /// </summary>
        ITimeLineInformationData[] TimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval, int timeLineInformationCount);
        Task<IEdgeRetrievalTask> GetEdgeRetrievalTaskAsync(long taskId, CancellationToken cancellationToken);

        /// <summary>
        /// There are two monitor updates. UpdateMonitorAsync and UpdateMonitorViewAndStateAsync
        /// both take the whole Monitor.
        /// </summary>
        Task UpdateMonitorAsync(Guid videoWallId, Monitor monitor, CancellationToken cancellationToken);

        Task UpdateMonitorViewAndStateAsync(Guid videoWallId, Monitor monitor, CancellationToken cancellationToken);

        Task UpdateVideoWallAsync(VideoWall videoWall, CancellationToken cancellationToken);

        Task UpdateVideoWallPresetAsync(Guid videoWallId, VideoOS.RemoteClient.Data.VideoWall.Preset preset, CancellationToken cancellationToken);
        /// <summary>
        /// Exposed as an id string, not as a TimeZoneInfo.
        /// </summary>
        string ServerTimeZoneId { get; }

        //
        // Summary:
        //     Get a new marked data reference id.
        //
        // Parameters:
        //   deviceId:
        //
        //   live:
        //     Is this new marked data for live only.
        //
        // Returns:
        //     A reference id.
        MarkedDataReference MarkedDataGetNewReference(Guid[] deviceId, bool live);

        //
        // Summary:
        //     MarkedDataCreate
        //
        // Parameters:
        //   markedDataId:
        //
        //   deviceIds:
        //
        //   timeStart:
        //
        //   timeTag:
        //
        //   timeEnd:
        //
        //   reference:
        //
        //   header:
        //
        //   description:
        //
        //   markedDataType:
        //
        //   useRetention:
        //
        //   retentionExpire:
        //
        //   retentionOption:
        MarkedDataResult MarkedDataCreate(
            Guid markedDataId,
            Guid[] deviceIds,
            DateTime timeStart, DateTime timeTag, DateTime timeEnd,
            string reference,
            string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);

        //
        // Summary:
        //     MarkedDataUpdate
        //
        // Parameters:
        //   markedDataId:
        //
        //   deviceIds:
        //
        //   timeStart:
        //
        //   timeTag:
        //
        //   timeEnd:
        //
        //   reference:
        //
        //   header:
        //
        //   description:
        //
        //   markedDataType:
        //
        //   useRetention:
        //
        //   retentionExpire:
        //
        //   retentionOption:
        MarkedDataResult MarkedDataUpdate(
            Guid markedDataId,
            Guid[] deviceIds,
            DateTime timeStart, DateTime timeTag, DateTime timeEnd,
            string reference,
            string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);

        //
        // Summary:
        //     MarkedDataDelete
        //
        // Parameters:
        //   markedDataId:
        MarkedDataResult[] MarkedDataDelete(Guid[] markedDataId);

        //
        // Summary:
        //     MarkedDataGet
        //
        // Parameters:
        //   markedDataId:
        MarkedData MarkedDataGet(Guid markedDataId);

        //
        // Summary:
        //     MarkedDataSearch
        //
        // Parameters:
        //   deviceIds:
        //
        //   searchText:
        //
        //   users:
        //
        //   createdFromTime:
        //
        //   createdToTime:
        //
        //   markedDataFromTime:
        //
        //   markedDataToTime:
        //
        //   tagTimeFromTime:
        //
        //   tagTimeToTime:
        //
        //   retentionExpireFrom:
        //
        //   retentionExpireTo:
        //
        //   pageIndex:
        //
        //   pageSize:
        //
        //   sortOrder:
        //
        //   sortAscending:
        MarkedData[] MarkedDataSearch(
            Guid[] deviceIds,
            string searchText,
            string[] users,
            DateTime createdFromTime, DateTime createdToTime,
            DateTime markedDataFromTime, DateTime markedDataToTime,
            DateTime tagTimeFromTime, DateTime tagTimeToTime,
            DateTime retentionExpireFrom, DateTime retentionExpireTo,
            int pageIndex, int pageSize,
            VideoOS.Shared.ServerAPI.SortOrderOption sortOrder, bool sortAscending);

        /// <summary>
        /// Sets the value that DualAuthorizationId returns.
        /// </summary>
        void SetDualAuthorizationId(string authorizationId);

        /// <summary>
        /// Returns a string for the requesting user. The name suggests it is the authorization id
        /// that SetDualAuthorizationId stores.
        /// </summary>
        Task<string> AuthorizeAsync(string requestingUser, CancellationToken cancellationToken);

        /// <summary>
        /// Looks up a parameter by feature name and parameter name. Both are plain strings, so a
        /// misspelled name is not caught when the code is compiled.
        /// </summary>
        string GetFeatureParameterValue(string featureName, string parameterName);

        Task<IList<ViewGroupData>> GetViewGroupsAsync(CancellationToken cancellationToken);
        Task<ViewGroupData> GetViewGroupAsync(Guid viewGroupId, CancellationToken cancellationToken);

        /// <summary>
        /// Returns the view groups recursively, unlike GetViewGroupsAsync.
        /// </summary>
        Task<IList<ViewGroupDataInfo>> GetViewGroupsRecursiveAsync(CancellationToken cancellationToken);

        Task<GroupData> GetGroupAsync(Guid groupId, CancellationToken cancellationToken);

        Task<IList<GroupData>> GetSubGroupsAsync(Guid groupId, CancellationToken cancellationToken);

        Task<IList<ViewData>> GetViewsAsync(Guid groupId, CancellationToken cancellationToken);

        Task<ViewData> GetViewAsync(Guid viewId, CancellationToken cancellationToken);

        /// <summary>
        /// Creating needs the parent id, but updating does not take a parent. Deleting a view needs
        /// its parent, while deleting a group takes only its own id.
        /// </summary>
        Task CreateViewAsync(Guid parentId, ViewData viewData, CancellationToken cancellationToken);

        Task CreateGroupAsync(Guid parentId, GroupData groupData, CancellationToken cancellationToken);

        Task UpdateGroupAsync(GroupData groupData, CancellationToken cancellationToken);

        Task UpdateViewAsync(ViewData viewData, CancellationToken cancellationToken);

        Task DeleteViewAsync(Guid parentId, Guid id, CancellationToken cancellationToken);

        Task DeleteGroupAsync(Guid id, CancellationToken cancellationToken);

        /// <summary>
        /// Takes a security namespace Guid and an action name, and answers synchronously.
        /// </summary>
        bool HasOverallPermission(Guid securityNamespace, string securityAction);


        /// <summary>
        /// Registers the given plugin definitions with this service.
        /// </summary>
        void RegisterPluginIntegrations(IEnumerable<PluginDefinition> pluginDefinitions);

        /// <summary>
        /// Both the token cache and idpInfo are marked NotNull. This call is what supplies
        /// IdentityTokenCache and IdpInfo, and secureConnection is passed along with them.
        /// </summary>
        Task SetIdentityTokenCacheAsync([NotNull]ITokenCache identityTokenCache, [NotNull]IdpInfo idpInfo, bool secureConnection, CancellationToken cancellationToken);
        /// <summary>
        /// Settable, and checked by VerifyApiGatewayUrlAsync.
        /// </summary>
        Uri ApiGatewayServiceBaseUrl { get; set; }

        /// <summary>
        /// Checks if the url returned from getting product information (getSchemaCodeService.ts) is accessible.
        /// </summary>
        /// <returns>bool, true if accessible</returns>
        Task<VerifyApiGatewayUrlResult> VerifyApiGatewayUrlAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Read-only flag, to be checked before attempting LoginAsync.
        /// </summary>
        bool CanClientLogin { get; }
        /// <summary>
        /// Connects to the master site. The returned bool reports success instead of an exception
        /// doing so.
        /// </summary>
        Task<bool> ConnectMasterSiteAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Prepare a slave connection
        /// </summary>
        /// <param name="site">IServerInfo</param>
        /// <param name="allowUnsecureConnection">bool indicating if unsecure connection as fall back is allowed</param>
        /// <param name="cancellationToken">Task cancellationToken</param>
        /// <returns>Task, param1 failOverProperties bool if expanded fail over properties exist and is valid, param2 Uri hint to one of the successful connect url.
        /// On success param2 is a valid url in order of: preferred secure connect url, secure url, preferred insecure connect url, insecure url 
        /// </returns>
        Task<(bool, Uri)> ConnectChildSiteAsync(IServerInfo site, bool allowUnsecureConnection, CancellationToken cancellationToken);

        /// <summary>
        /// Write an Audit Log
        /// </summary>
        /// <param name="logLevel">The logLevel</param>
        /// <param name="resourceId">The resourceId</param>
        /// <param name="resourceName">The resourceName</param>
        /// <param name="resourceType">The resourceType</param>
        /// <param name="resourceLocation">The resourceLocation</param>
        /// <param name="userCredentials">The userCredentials</param>
        /// <param name="auditType">The auditType</param>
        /// <param name="accessGranted">The accessGranted</param>
        /// <param name="logType">The logType</param>
        /// <param name="logEntryId">The entryId</param>
        /// <param name="description">The description</param>
        /// <param name="cancellationToken">The CancellationToken</param>
        /// <returns>Task</returns>
        Task WriteAuditLogAsync(string logLevel, string resourceId, string resourceName, string resourceType, string resourceLocation, string userCredentials, string auditType, string accessGranted, string logType, string logEntryId, string description, CancellationToken cancellationToken);

        /// <summary>
        /// Reads the audit log settings. It is async and takes a cancellation token, like
        /// WriteAuditLogAsync.
        /// </summary>
        Task<AuditLogSettings> GetAuditLogSettingsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// A general error event for the service, separate from the failures reported through
        /// AsyncResult.
        /// </summary>
        event EventHandler<ErrorOccuredEventArgs> ErrorOccurred;
    }
}
