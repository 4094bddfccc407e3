using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Security;
using VideoOS.Common;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Drivers;
using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Data.ViewLayout;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI
{
    using IConfigurationInfo = VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo;
    using ISystemDashboard = VideoOS.RemoteClient.Common.Interfaces.ISystemDashboard;
    using ISystemDashboardStateSource = VideoOS.RemoteClient.Common.Interfaces.ISystemDashboardStateSource;
    using IPTZArgs = VideoOS.RemoteClient.Common.Drivers.IPTZArgs;
    /// <summary>
    /// Interface for public Command Service API.
    /// </summary>
    public interface ICommandService : IDisposable
    {
        /// <summary>
        /// This returns a new helper on each call, by the name Create. The caller holds the
        /// returned object.
        /// </summary>
        IConfigurationHelper CreateConfigurationHelper();

        /// <summary>
        /// The position is passed as a string and not as numeric coordinates. Its format is
        /// whatever the server parses for gisPoint.
        /// </summary>
        void UpdateMicrophonePosition(Guid microphoneId, string gisPoint);
        /// <summary>
        /// The icon is an int index or code and not an image.
        /// </summary>
        void UpdateMicrophoneIcon(Guid microphoneId, int icon);
        void UpdateInputPosition(Guid inputId, string gisPoint);
        void UpdateInputIcon(Guid inputId, int icon);
        void UpdateCameraPosition(Guid cameraId, string gisPoint);
        void UpdateCameraShortName(Guid cameraId, string shortName);
        void UpdateCameraIcon(Guid cameraId, int icon);
        void UpdateCameraCoverageDirection(Guid cameraId, double coverageDirection);
        void UpdateCameraCoverageDepth(Guid cameraId, double coverageDepth);
        void UpdateCameraCoverageFieldOfView(Guid cameraId, double coverageFieldOfView);
        /// <summary>
        /// This sets direction, depth and field of view in one call. The three single-value Update
        /// methods above set only one of them each.
        /// </summary>
        void UpdateCameraCoverage(Guid cameraId, double direction, double depth, double fieldOfView);

        /// <summary>
        ///  Determine if the user that is logged on has lift privacy mask permission
        /// </summary>
        /// <returns> return true if user has permission otherwise return false</returns>
        bool HasLiftPrivacyMaskPermission();

        /// <summary>
        /// Determine if the someone else has lift privacy mask permission by supply userName and password
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns> return true if user has permission otherwise return false</returns>
        bool HasLiftPrivacyMaskPermission(string userName, SecureString password);

        /// <summary>
        /// Determine the user(for internal use, means use token cache of the user)has lift privacy mask permission 
        /// </summary>
        /// <returns> return true if user has permission otherwise return false</returns>
        bool HasLiftPrivacyMaskPermission(bool useHttps, ITokenCache tokenCache);

        void ActivatePreset(Guid videoWallId, Guid presetId);

        /// <summary>
        ///  Get patrolling profiles 
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        ReadOnlyCollection<IPatrollingProfile> GetPatrollingProfiles(Guid deviceId);
        /// <summary>
        /// 
        /// </summary>
        /// <param name="patrollingProfile"></param>
        /// <returns>created patrolling profile</returns>
        IPatrollingProfile CreatePatrollingProfile(IPatrollingProfile patrollingProfile);
        void DeletePatrollingProfile(Guid patrollingProfileId);
        /// <summary>
        /// 
        /// </summary>
        /// <param name="patrollingProfile"></param>
        /// <returns>updated patrolling profile</returns>
        IPatrollingProfile UpdatePatrollingProfile(IPatrollingProfile patrollingProfile);

        /// <summary>
        /// This takes another ICommandService instance, so one implementation can adopt the state
        /// of another behind the same contract.
        /// </summary>
        void Adapt(ICommandService commandService);
        /// <summary>
        /// There are three times, in the order begin, triggered, end. The parameter is spelled
        /// timeTrigged. Named arguments must use that spelling.
        /// </summary>
        void AsyncBookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, object asyncState);
        void AsyncBookmarkDelete(Guid bookmarkId, object asyncState);
        void AsyncBookmarkGet(Guid bookmarkId, object asyncState);
        void AsyncBookmarkGetNewReference(Guid deviceId, bool live, object asyncState);
        /// <summary>
        /// This overload searches with optSearchStr only. The longer overload below adds per-field
        /// switches and separate header and description filters.
        /// </summary>
        void AsyncBookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object asyncState);
        /// <summary>
        /// The four booleans choose which fields optSearchStr is matched against. headerFilter and
        /// descriptionFilter apply on their own fields.
        /// </summary>
        void AsyncBookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object asyncState);
        /// <summary>
        /// This searches around a point in time, limited by both timeLimit and countLimit. The
        /// FromBookmark variant starts from an existing bookmark instead.
        /// </summary>
        void AsyncBookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object asyncState);
        void AsyncBookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object asyncState);
        /// <summary>
        /// The update resends the full bookmark, including deviceId, so fields that are not meant
        /// to change must still be supplied.
        /// </summary>
        void AsyncBookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, object asyncState);
        void AsyncEventTrigger(Guid eventId, object asyncState);
        /// <summary>
        /// The metadata travels as KeyValue pairs alongside the event id. The plain
        /// AsyncEventTrigger sends the id alone.
        /// </summary>
        void AsyncEventTriggerWithMetadata(Guid eventId, KeyValue[] metadata, object asyncState);
        /// <summary>
        /// Retrieves the state of an input.
        /// </summary>
        /// <param name="outputDeviceId">Device ID of the output device to receive the state of.</param>
        /// <param name="asyncState">A user-supplied state for the operation.
        ///  This object is passed unmodified to the FinishInputGetState method.</param>
        void AsyncInputGetState(Guid outputDeviceId, object asyncState);

        /// <summary>
        /// The three JPEG calls differ only in how they match the requested time: exactly at it, at
        /// or after it, or at or before it.
        /// </summary>
        void AsyncJPEGGetAt(Guid deviceId, DateTime time, object asyncState);

        void AsyncJPEGGetAtOrAfter(Guid deviceId, DateTime time, object asyncState);

        void AsyncJPEGGetAtOrBefore(Guid deviceId, DateTime time, object asyncState);

        /// <summary>
        /// The instanceId identifies this client instance for the login. The synchronous form
        /// returns a LoginResult.
        /// </summary>
        void AsyncLogin(Guid instanceId, object asyncState);

        /// <summary>
        /// This shows deviceId on the given matrix monitor.
        /// </summary>
        void AsyncMatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId, object asyncState);

        /// <summary>
        ///  Multicast continue for the specific video device.
        /// </summary>
        /// <param name="deviceIds">IDs of the video cameras</param>
        /// <param name="sessionIds">Session IDs received in StartStream response.</param>
        /// <param name="asyncState">A user-supplied state for the operation.  
        /// This object is passed unmodified to the FinishMulticastStart method.</param>
        /// <remarks>Multicast continue communicates with one server. The VMS environment doesn't have to be redundant. 
        ///  There's no need to manage failure scenarios.</remarks>
        void AsyncMulticastContinue(Guid[] deviceIds, Guid[] sessionIds, object asyncState);

        /// <summary>
        /// Multicast start for one or more video devices.
        /// </summary>
        /// <param name="deviceIds">IDs of the video cameras.</param>
        /// <param name="asyncState"> A user-supplied state for the operation.
        ///  This object is passed unmodified to the FinishMulticastStart method.</param>
        /// <remarks>Multicast start communicates with one server. The VMS environment doesn't have to be redundant. 
        /// There's no need to manage failure scenarios.</remarks>
        void AsyncMulticastStart(Guid[] deviceIds, object asyncState);

        /// <summary> Multicast stop of the specific video device.</summary>
        ///  <param name="deviceIds">IDs of the video cameras</param>
        ///  <param name="sessionIds">SessionIds received in StartStream response</param>
        /// <param name="asyncState">A user-supplied state for the operation.
        ///  This object is passed unmodified to the FinishMulticastStop method.</param>
        ///<remarks>Multicast start communicates with one server. The VMS environment doesn't have to be redundant. 
        ///There's no need to manage failure scenarios.</remarks>
        void AsyncMulticastStop(Guid[] deviceIds, Guid[] sessionIds, object asyncState);
        /// <summary>
        /// Activates an output.
        /// </summary>
        /// <param name="outputDeviceId">Device ID of the output device.</param>
        /// <param name="asyncState"> A user-supplied state for the operation.
        /// This object is passed unmodified to the FinishOutputActivate method.</param>
        void AsyncOutputActivate(Guid outputDeviceId, object asyncState);

        /// <summary>
        /// Deactivates an output.
        /// </summary>
        /// <param name="outputDeviceId">Device ID of the output device.</param>
        /// <param name="asyncState">A user-supplied state for the operation.
        /// This object is passed unmodified to the FinishOutputDeactivate method.</param>
        void AsyncOutputDeactivate(Guid outputDeviceId, object asyncState);
        /// <summary>
        /// Retrieves the state of an output.
        /// </summary>
        /// <param name="outputDeviceId">Device ID of the output device to receive the state of.</param>
        /// <param name="asyncState">A user-supplied state for the operation.
        /// This object is passed unmodified to the FinishInputGetState method.</param>
        void AsyncOutputGetState(Guid outputDeviceId, object asyncState);
        /// <summary>
        /// Triggers an output's state for a specific duration.
        /// </summary>
        /// <param name="outputDeviceId">Device ID of the output device.</param>
        /// <param name="duration">The timespan of the activation.</param>
        /// <param name="asyncState">A user-supplied state for the operation.
        /// This object is passed unmodified to the FinishOutputTrigger method.</param>
        void AsyncOutputTrigger(Guid outputDeviceId, TimeSpan duration, object asyncState);

        /// <summary>
        /// Presets here are addressed by name. The calls further down address them by Guid.
        /// </summary>
        void AsyncPresetGetList(Guid deviceId, object asyncState);
        void AsyncPresetMoveTo(Guid deviceId, string presetName, object asyncState);
        void AsyncPresetSet(Guid deviceId, string presetName, object asyncState);
        void AsyncPresetsGet(Guid deviceId, object asyncState);

        /// <summary>
        /// This creates a preset from a name only. The synchronous PresetCreate returns the new
        /// preset's Guid, which the update, delete and order calls then use.
        /// </summary>
        void AsyncPresetCreate(Guid deviceId, string presetName, object asyncState);
        void AsyncPresetUpdateName(Guid deviceId, Guid presetId, string newPresetName, object asyncState);
        /// <summary>
        /// No position is passed, so the preset takes whatever the device's current position is.
        /// </summary>
        void AsyncPresetUpdatePosition(Guid deviceId, Guid presetId, object asyncState);
        void AsyncPresetDelete(Guid deviceId, Guid presetId, object asyncState);
        /// <summary>
        /// The order of presetIds in the array is the order being set.
        /// </summary>
        void AsyncPresetsOrder(Guid deviceId, Guid[] presetIds, object asyncState);

        /// <summary>
        /// The centre point and zoom are given together with a reference width and height. The ref
        /// values describe the frame that centerX and centerY are measured in.
        /// </summary>
        void AsyncPTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom, object asyncState);
        void AsyncPTZGetAbsolutePosition(Guid deviceId, object asyncState);
        /// <summary>
        /// Absolute, relative and start moves all take IPTZArgs. The meaning of the values depends
        /// on which call carries them.
        /// </summary>
        void AsyncPTZMoveAbsolute(Guid deviceId, IPTZArgs ptzArgs, object asyncState);
        void AsyncPTZMoveHome(Guid deviceId, object asyncState);
        void AsyncPTZMoveRelative(Guid deviceId, IPTZArgs ptzArgs, object asyncState);
        /// <summary>
        /// A move started here continues until AsyncPTZMoveStop is called for the same device.
        /// </summary>
        void AsyncPTZMoveStart(Guid deviceId, IPTZArgs ptzArgs, object asyncState);
        void AsyncPTZMoveStop(Guid deviceId, object asyncState);
        /// <summary>
        /// The coordinate order here is left, top, bottom, right, while the synchronous
        /// PTZRectangle takes left, top, right, bottom. Code that moves between the two forms must
        /// reorder the last two edges, or the rectangle is sent with bottom and right swapped.
        /// </summary>
        void AsyncPTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right, object asyncState);
        /// <summary>
        /// This sends a raw driver command string together with PTZ arguments.
        /// </summary>
        void AsyncPTZSendDriverCommand(Guid deviceId, IPTZArgs ptzArgs, string command, object asyncState);

        /// <summary>
        /// The caller supplies the restrictedMediaId when creating. It is not assigned by the call.
        /// </summary>
        void AsyncRestrictedMediaCreate(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd, object asyncState);

        void AsyncRestrictedMediaQueryAll(object asyncState);

        /// <summary>
        /// Devices are changed as a difference, with separate add and remove arrays, not as a
        /// replacement list.
        /// </summary>
        void AsyncRestrictedMediaUpdate(Guid restrictedMediaId, Guid[] devicesToAdd, Guid[] devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd, object asyncState);

        void AsyncRestrictedMediaDelete(Guid restrictedMediaId, object asyncState);

        /// <summary>
        /// Entering live mode takes only devices and a start time. The end, header and description
        /// are supplied when the mode is exited.
        /// </summary>
        void AsyncRestrictedMediaLiveModeEnter(Guid[] devices, DateTime timeStart, object asyncState);

        /// <summary>
        /// Exit turns the live restriction into a stored restricted media entry with its own id,
        /// text and time range. That is why it returns a RestrictedMediaResult and not a live
        /// result.
        /// </summary>
        void AsyncRestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd, object asyncState);

        void AsyncRestrictedMediaLiveQueryAll(object asyncState);

        void AsyncRestrictedMediaLiveUpdate(Guid[] devices, DateTime timeStart, object asyncState);

        /// <summary>
        /// The array named guids here matches the devices array of the synchronous
        /// RestrictedMediaLiveDelete.
        /// </summary>
        void AsyncRestrictedMediaLiveDelete(Guid[] guids, object asyncState);

        /// <summary>
        /// Sends a command to a device driver by channel of a server.
        /// </summary>
        /// <param name="cameraGuid">The ID of the device.</param>
        /// <param name="command">The text of command.</param>
        /// <param name="parameter">The parameter of command.</param>
        /// <param name="responseAction">The callback action of response.</param>
        /// <param name="userState">A user-supplied state to pass to the user action for operation.</param>
        void AsyncSendDriverCommandWithResponse(Guid cameraGuid, string command, string parameter, Action<string, object> responseAction, object userState);

        /// <summary>Event handler for asynchronous results from an AddServer method call.
        /// </summary>
        event AsyncResultEventHandler AsyncResult;

        /// <summary>
        /// Retrieves a list of sequences.
        /// </summary>
        /// <param name="deviceId">ID of the device to retrieve sequences from.</param>
        /// <param name="asyncState">A user-supplied state for the operation.
        /// This object is passed unmodified to the FinishSequencesGetTypes method.</param>
        /// <param name="sequenceType">ID of the class of sequences to load.
        /// Can be SequenceTypeEnum.MotionSequence, SequenceTypeEnum.RecordingSequence or a custom sequence type ID.
        /// Sequences are conceptional periods of video. Often constructed from metadata to highlight periods of interest,
        /// such as motion or recording.</param>
        /// <param name="minTime">The minimum time of the range involved in the search.
        /// The resulting sequences returned from the server will all have SequenceEntry.EventTime > minTime unless
        /// ... The sequences may stretch over the edges.</param>
        /// <param name="maxTime">The maximum time of the range involved in the search.
        /// The resulting sequences returned from the server will all have SequenceEntry.EventTime &lt; maxTime unless
        /// ... The sequences may stretch over the edges.</param>
        /// <param name="maxCount">The maximum number of sequences to return.</param>
        void AsyncSequencesGet(Guid deviceId, object asyncState, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount);
        /// <summary>
        /// Unlike most asynchronous calls here, asyncState is the second parameter and not the
        /// last. Positional callers must keep that order.
        /// </summary>
        void AsyncSequencesGetAround(Guid deviceId, object asyncState, Guid sequenceType, DateTime centerTime, int maxCountBefore, int maxCountAfter);

        /// <summary>
        /// This works like AsyncSequencesGetAround, but each side is also limited by a time span.
        /// The TimeSpan and count for each side sit next to each other: before, then after.
        /// </summary>
        void AsyncSequencesGetAroundWithSpan(Guid deviceId, object asyncState, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter);

        /// <summary>
        /// Retrieves sequence type info.
        /// </summary>
        /// <param name="deviceId">ID of the device to retrieve sequences from.</param>
        /// <param name="asyncState">A user-supplied state for the operation.
        /// This object is passed unmodified to the FinishSequencesGetTypes method.</param>
        void AsyncSequencesGetTypes(Guid deviceId, object asyncState);

        /// <summary>
        /// forceOverride chooses whether an existing value is replaced. The synchronous form
        /// reports the outcome as a SetCustomSettingResultType.
        /// </summary>
        void AsyncSetCustomSettingDataGlobal(Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride, object asyncState);

        /// <summary>
        /// Cancel, get result and get status all need both the device and the smartSearchId that
        /// was returned when the search started.
        /// </summary>
        void AsyncSmartSearchCancel(Guid deviceId, Guid smartSearchId, object asyncState);

        /// <summary>
        /// continueSearch chooses whether the search keeps running after this result is fetched.
        /// </summary>
        void AsyncSmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch, object asyncState);

        void AsyncSmartSearchGetStatus(Guid deviceId, Guid smartSearchId, object asyncState);

        /// <summary>
        /// sensitivity is a plain int. The mask, the interval and the result mask size are
        /// interface types supplied by the caller.
        /// </summary>
        void AsyncSmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, ITimeDuration searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize, object asyncState);

        /// <summary>
        /// The recording length is given in microseconds as a long. For example, 10 seconds is
        /// 10,000,000 and one minute is 60,000,000.
        /// </summary>
        void AsyncStartRecording(Guid deviceId, long recordingTimeMicroSeconds, object asyncState);

        /// <summary>
        /// The range starts at the begin time and is divided into timeLineInformationCount slices,
        /// each of length timeLineInformationInterval.
        /// </summary>
        void AsyncTimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval, int timeLineInformationCount, object asyncState);

        /// <summary>
        /// This takes an array of device ids, while the bookmark form takes a single device. One
        /// reference can cover several devices.
        /// </summary>
        void AsyncMarkedDataGetNewReference(Guid[] deviceId, bool live, object asyncState);

        /// <summary>
        /// markedDataType is a plain int, not an enum. Per the synchronous documentation, 0 means
        /// camera and 1 means audio. When useRetention is false, retentionExpire is expected to be
        /// DateTime.MaxValue.
        /// </summary>
        void AsyncMarkedDataCreate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption, object asyncState);

        /// <summary>
        /// This has the same parameter set and rules as AsyncMarkedDataCreate. The whole record is
        /// sent again, not only the fields that changed.
        /// </summary>
        void AsyncMarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption, object asyncState);

        /// <summary>
        /// Deletion takes an array of ids. The synchronous form returns one MarkedDataResult per
        /// entry, so a partial failure shows up per item and not as a single outcome.
        /// </summary>
        void AsyncMarkedDataDelete(Guid[] markedDataId, object asyncState);

        void AsyncMarkedDataGet(Guid markedDataId, object asyncState);

        /// <summary>
        /// The filters and paging rules are the same as for the synchronous MarkedDataSearch. A
        /// pageIndex of 0 with a pageSize of 0 asks for every entry in one result.
        /// </summary>
        void AsyncMarkedDataSearch(Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending, object asyncState);

        /// <summary>
        /// Start, stop and query each take a device array, so several devices are handled in one
        /// request.
        /// </summary>
        void AsyncStartManualRecording(Guid[] deviceIds, object asyncState);
        void AsyncStopManualRecording(Guid[] deviceIds, object asyncState);
        void AsyncIsManualRecording(Guid[] deviceIds, object asyncState);

        /// <summary>
        /// A PTZ session is reserved, paused or released per device. Moves made while another
        /// session holds the device may be refused by the server.
        /// </summary>
        void AsyncPTZReserveSession(Guid deviceId, object asyncState);
        void AsyncPTZPausePatrollingSession(Guid deviceId, object asyncState);
        void AsyncPTZReleaseSession(Guid deviceId, object asyncState);
        void AsyncPTZGetSessionInfo(Guid deviceId, object asyncState);
        /// <summary>
        /// Starting and stopping a patrol both need the patrollingProfileId as well as the device.
        /// </summary>
        void AsyncPTZStartPatrollingProfile(Guid deviceId, Guid patrollingProfileId, object asyncState);
        void AsyncPTZStopManualPatrollingProfile(Guid deviceId, Guid patrollingProfileId, object asyncState);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="timeBegin"></param>
        /// <param name="timeTrigged"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <returns>Created Bookmark.</returns>
        Bookmark BookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description);
        /// <summary>
        /// The synchronous bookmark calls match the asynchronous ones above parameter for
        /// parameter, minus asyncState.
        /// </summary>
        void BookmarkDelete(Guid bookmarkId);
        Bookmark BookmarkGet(Guid bookmarkId);
        /// <summary>
        /// The live flag chooses whether the reference is for live or recorded video.
        /// </summary>
        BookmarkReference BookmarkGetNewReference(Guid deviceId, bool live);
        Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        Bookmark[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        Bookmark[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        Bookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description);
        /// <summary>
        /// The layout is changed on one monitor of one video wall. Both ids are required.
        /// </summary>
        void ChangeViewLayout(Guid videoWallId, Guid monitorId, Guid layoutId);
        /// <summary>
        /// The client version is passed as major, minor and a string revision.
        /// ServerSupportsCheckSmartClientVersion reports whether the server offers this check.
        /// </summary>
        ServerAPISmartClientVersion CheckSmartClientVersion(int major, int minor, string revision);
        /// <summary>
        /// This reports whether the connection is online at the moment of the call, so the answer
        /// can change right after it returns.
        /// </summary>
        bool IsOnline();
        void ClearView(Guid videoWallId, Guid monitorId);
        /// <summary>
        /// position picks a single item within the monitor's view. ClearView clears the whole view.
        /// </summary>
        void ClearViewItem(Guid videoWallId, Guid monitorId, int position);
        /// <summary>
        /// The monitor state is passed as an XML string.
        /// </summary>
        void SetMonitorState(Guid videoWallId, Guid monitorId, string xmlState);

        /// <summary>
        /// The action is a flags token, so one call can ask about a combination of actions.
        /// </summary>
        bool IsPermittedTimeBasedAction(Guid videoWallObjectId, SmartWallActionPermissionToken action);
        IServerConfiguration Configuration { get; }
        /// <summary>
        /// The retrieval window is from startTime to endTime on the given recorder. metadata is a
        /// free string.
        /// </summary>
        IEdgeRetrievalTask CreateEdgeRetrievalTask(Guid deviceId, Guid recorderId, DateTime startTime, DateTime endTime, string metadata);
        IClientCredentials Credentials { get; }

        /// <summary>
        /// This token cache is the same type that the HasLiftPrivacyMaskPermission overload
        /// accepts.
        /// </summary>
        ITokenCache IdentityTokenCache { get; }
        /// <summary>
        /// Return the authorization Id for dual authorized login, still get it if user's current login mode is not dual authorized login
        /// </summary>
        string DualAuthorizationId { get; }
        /// <summary>
        /// DomainAndUserName = the server login the current user. 
        /// The current user logs in via Active Directory: DomainAndUsername=user@domain,  
        /// or /WFA, when IDP 'Windows AD'
        /// The current user logs in basic user: DomainAndUserName = DOMAIN\username
        /// </summary>
        string DomainAndUserName { get; }
        /// <summary>
        /// VMO_DomainAndUserName = the original domain and user that was used to login to the VMO server.
        /// The server login the current user. 
        /// The current user logs in via Active Directory: DomainAndUsername=user@domain,  
        /// or /WFA, when IDP 'Windows AD'
        /// The current user logs in basic user: DomainAndUserName = DOMAIN\username
        /// </summary>
        string VMODomainAndUserName { get; }
        /// <summary>
        /// This is the blocking form of AsyncEventTrigger.
        /// </summary>
        void EventTrigger(Guid eventId);
        System.Collections.Generic.IEnumerable<IEdgeRetrievalTask> GetAllEdgeRetrievalTasks();
        /// <summary>
        /// withSetting chooses whether the settings are included in the returned profile.
        /// </summary>
        ClientProfile GetClientProfile(bool withSetting);
        IConfigurationInfo GetConfiguration();
        /// <summary>
        /// Custom settings come in three scopes, each with its own getter: global, user, and user2.
        /// The setters further down follow the same split.
        /// </summary>
        CustomSetting GetCustomSettingDataGlobal(Guid customSettingsId);
        CustomSetting GetCustomSettingDataUser(Guid customSettingsId);
        CustomSetting GetCustomSettingDataUser2(Guid customSettingsId);
        /// <summary>
        /// The master and slave layout is returned as one ServerInfo tree.
        /// </summary>
        ServerInfo GetMasterSlaveStructure();
        ProductInfo GetProductInfo();
        /// <summary>
        /// This is an int and is separate from ProtocolVersion.
        /// </summary>
        int GetServerVersion();
        /// <summary>
        /// This returns the data for one service, chosen from the list given by
        /// GetServiceRegistrationServices.
        /// </summary>
        string GetServiceRegistrationServiceData(ServiceInfo serviceInfo);
        ServiceInfo[] GetServiceRegistrationServices();
        ServerAPISmartClientVersion GetSmartClientVersion();
        SystemLicenseInfo GetSystemLicenseInfo();
        System.Collections.Generic.List<ISystemDashboard> GetSystemDashboards();

        /// <summary>
        /// Gets the system monitor state sources which matches any of the passed SharedIds
        /// </summary>
        /// <param name="ids">An array of SharedId strings</param>
        /// <returns></returns>
        System.Collections.Generic.List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByIds(string[] ids);

        /// <summary>
        /// Gets the system monitor state sources which matches any of the passed types
        /// </summary>
        /// <param name="types">An array of DescriptionItemTypes strings</param>
        /// <returns></returns>
        System.Collections.Generic.List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByTypes(string[] types);

        /// <summary>
        /// This method will gets a list of All RecorderFailover servers defined in the system
        /// </summary>
        /// <returns></returns>
        System.Collections.Generic.IEnumerable<FailoverServerInfo> GetAllFailoverServers();

        VideoWall GetVideoWall(Guid id);
        Monitor GetVideoWallMonitor(Guid videoWallId, Guid monitorId);
        /// <summary>
        /// This takes an already loaded VideoWall object, not its id.
        /// </summary>
        VideoOS.RemoteClient.Data.VideoWall.Preset GetVideoWallPreset(VideoWall videoWall, Guid presetId);
        System.Collections.Generic.List<VideoWall> GetVideoWalls();
        System.Collections.Generic.List<ViewLayoutData> GetViewLayouts();
        /// <summary>
        /// The parameter is named outputDeviceId, but this call reads the state of an input.
        /// </summary>
        IOState InputGetState(Guid outputDeviceId);
        /// <summary>
        /// ServerSupportsMasterSlave reports whether this distinction applies to the server.
        /// </summary>
        bool IsSlaveServer { get; }
        IJPEGData JPEGGetAt(Guid deviceId, DateTime time);
        IJPEGData JPEGGetAtOrAfter(Guid deviceId, DateTime time);
        IJPEGData JPEGGetAtOrBefore(Guid deviceId, DateTime time);
        /// <summary>
        /// The instanceId has the same meaning as in AsyncLogin.
        /// </summary>
        LoginResult Login(Guid instanceId);
        /// <summary>
        /// The token can be replaced while connected. Read it when it is needed, and not once at
        /// start-up.
        /// </summary>
        string LoginToken { get; }
        /// <summary>
        /// This is raised when LoginToken is replaced. The ServerIdEventArgs carry the server's
        /// identity.
        /// </summary>
        event EventHandler<ServerIdEventArgs> LoginTokenChangedEvent;
        void Logout();
        void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId);
        void OutputActivate(Guid outputDeviceId);
        void OutputDeactivate(Guid outputDeviceId);
        IOState OutputGetState(Guid outputDeviceId);
        /// <summary>
        /// The output is activated for the given duration. OutputActivate and OutputDeactivate
        /// switch it without a time limit.
        /// </summary>
        void OutputTrigger(Guid outputDeviceId, TimeSpan duration);
        /// <summary>
        /// Only names are returned here. PresetsGet returns full Preset objects.
        /// </summary>
        string[] PresetGetList(Guid deviceId);
        void PresetMoveTo(Guid deviceId, string presetName);
        void PresetSet(Guid deviceId, string presetName);
        ReadOnlyCollection<Preset> PresetsGet(Guid deviceId);
        /// <summary>
        /// This returns the Guid of the new preset, which the id-based preset calls need.
        /// </summary>
        Guid PresetCreate(Guid deviceId, string presetName);
        void PresetUpdateName(Guid deviceId, Guid presetId, string newPresetName);
        void PresetUpdatePosition(Guid deviceId, Guid presetId);
        void PresetDelete(Guid deviceId, Guid presetId);
        void PresetsOrder(Guid deviceId, Guid[] presetIds);
        /// <summary>
        /// This is the protocol the connection speaks, and it is distinct from GetServerVersion.
        /// </summary>
        int ProtocolVersion { get; }
        void PTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom);
        IPTZArgs PTZGetAbsolutePosition(Guid deviceId);
        void PTZMoveAbsolute(Guid deviceId, IPTZArgs ptzArgs);
        void PTZMoveHome(Guid deviceId);
        void PTZMoveRelative(Guid deviceId, IPTZArgs ptzArgs);
        /// <summary>
        /// A move begun here lasts until PTZMoveStop is called.
        /// </summary>
        void PTZMoveStart(Guid deviceId, IPTZArgs ptzArgs);
        void PTZMoveStop(Guid deviceId);
        /// <summary>
        /// The edges come in the order left, top, right, bottom. The asynchronous form swaps the
        /// last two, so keep callers matched to the form they use.
        /// </summary>
        void PTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double right, double bottom);

        /// <summary>
        /// Reserve and release are paired per device. PTZGetSessionInfo reports the current holder
        /// and state.
        /// </summary>
        void PTZReserveSession(Guid deviceId);
        void PTZReleaseSession(Guid deviceId);
        IPtzSessionInfo PTZGetSessionInfo(Guid deviceId);
        void PTZStartPatrollingProfile(Guid deviceId, Guid patrollingProfileId);
        void PTZStopManualPatrollingProfile(Guid deviceId, Guid patrollingProfileId);

        /// <summary>
        /// This returns the changes made since the given time. Passing the time of the last query
        /// gives incremental updates.
        /// </summary>
        Change[] QueryChanges(DateTime changesFrom);
        RecorderFailoverInfo QueryRecorderInfo(Guid recorderID);
        /// <summary>
        /// This is raised when the server signals a restart.
        /// </summary>
        event EventHandler<RestartEventArgs> RestartEvent;
        RestrictedMediaResult RestrictedMediaCreate(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd);
        ReadOnlyCollection<RestrictedMedia> RestrictedMediaQueryAll();
        RestrictedMediaResult RestrictedMediaUpdate(Guid restrictedMediaId, Guid[] devicesToAdd, Guid[] devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd);
        RestrictedMediaResult RestrictedMediaDelete(Guid restrictedMediaId);
        /// <summary>
        /// This returns a live result. Stored entries come out of RestrictedMediaLiveModeExit.
        /// </summary>
        RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] devices, DateTime timeStart);
        RestrictedMediaResult RestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd);
        ReadOnlyCollection<RestrictedMediaLive> RestrictedMediaLiveQueryAll();
        RestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] devices, DateTime timeStart);
        RestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] devices);
        ISequenceEntry[] SequencesGet(Guid deviceId, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount);
        ISequenceEntry[] SequencesGetAround(Guid deviceId, Guid sequenceType, DateTime centerTime, int maxCountBefore, int maxCountAfter);
        ISequenceEntry[] SequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter);
        ISequenceType[] SequencesGetTypes(Guid deviceId);
        /// <summary>
        /// The address, id, type and URLs can all be set, so they can change after construction.
        /// </summary>
        Uri ServerAddress { get; set; }
        Guid ServerId { get; set; }
        bool ServerSupportsCache { get; }
        bool ServerSupportsCheckSmartClientVersion { get; }
        bool ServerSupportsMasterSlave { get; }
        bool ServerSupportsVMO { get; }
        ServerTypes ServerType { get; set; }
        Uri ServerUrl { get; set; }
        Uri ServiceRegistrationUrl { get; set; }
        /// <summary>
        /// Each scope has its own setter. forceOverride has the same meaning in all three.
        /// </summary>
        SetCustomSettingResultType SetCustomSettingDataGlobal(Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride);
        SetCustomSettingResultType SetCustomSettingDataUser(Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride);
        SetCustomSettingResultType SetCustomSettingDataUser2(Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride);
        /// <summary>
        /// This replaces the configuration used for lookups with the one given.
        /// </summary>
        void SetLookupConfiguration(IServerConfiguration serverConfiguration);
        void SetView(Guid videoWallId, Guid monitorId, Guid viewId);
        /// <summary>
        /// The view item is passed as XML and placed at the given position on the monitor.
        /// </summary>
        void SetViewItemOnMonitor(Guid videoWallId, Guid monitorId, string viewItemXml, int position);
        void SmartSearchCancel(Guid deviceId, Guid smartSearchId);
        ISmartSearchResult SmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch);
        ISmartSearchStatus SmartSearchGetStatus(Guid deviceId, Guid smartSearchId);
        /// <summary>
        /// This returns the search id that SmartSearchCancel, SmartSearchGetResult and
        /// SmartSearchGetStatus need.
        /// </summary>
        Guid SmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, ITimeDuration searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize);

        /// <summary>
        /// Edge retrieval tasks are addressed by a long task id, not by a Guid.
        /// </summary>
        void StopEdgeRetrievalTask(long taskId);

        /// <summary>
        /// After this call the token cache is no longer renewed by this service.
        /// </summary>
        void StopTokenRefresh();

        ITimeLineInformationData[] TimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval, int timeLineInformationCount);
        /// <summary>
        /// The task is looked up by the same long id that StopEdgeRetrievalTask uses.
        /// </summary>
        IEdgeRetrievalTask GetEdgeRetrievalTask(long taskId);
        /// <summary>
        /// Both update calls take the full Monitor object for the given wall.
        /// </summary>
        void UpdateMonitor(Guid videoWallId, Monitor monitor);
        void UpdateMonitorView(Guid videoWallId, Monitor monitor);
        void UpdateVideoWall(VideoWall videoWall);
        /// <summary>
        /// This uses the video wall Preset type, not the PTZ Preset type returned by PresetsGet.
        /// </summary>
        void UpdateVideoWallPreset(Guid videoWallId, VideoOS.RemoteClient.Data.VideoWall.Preset preset);

        /// <summary>
        /// This is the Id (as defined as in .Net http://msdn.microsoft.com/en-us/library/system.timezoneinfo.id.aspx, or here: http://msdn.microsoft.com/en-us/library/system.timezoneinfo.findsystemtimezonebyid.aspx) 
        /// for the server time zone. Using the ID, a TimeZoneInfo reference can be created that will apply to the server configuration, and can be used when converting times between the server and client representation.
        /// </summary>
        string ServerTimeZoneId { get; }

        /// <summary>
        /// This methods gets a new reference from the Central system. The method can be called multiple times but always returns 
        /// a unique reference.
        /// </summary>
        /// <param name="deviceId">UUID of device to query</param>
        /// <param name="live">Whether or not the marked data is to be added live or not.</param>
        /// <returns>A <see cref="VideoOS.Shared.ServerAPI.MarkedData"/> object containing the marked data. It may be null on fault(error).</returns>
        MarkedDataReference MarkedDataGetNewReference(Guid[] deviceId, bool live);

        /// <summary>
        /// Call this method on the central server to create an marked data.
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <param name="deviceIds">IDs of the devices containning the MarkedData.</param>
        /// <param name="timeStart">Start of the Marked Data Range.</param>
        /// <param name="timeTag">TimeTagged of the Marked Data Point.</param>
        /// <param name="timeEnd">end of the Marked Data Range.</param>
        /// <param name="reference">Reference string of the Marked Data. Must be filled with a value.</param>
        /// <param name="header">Header Text for the Marked Data.</param>
        /// <param name="description">Description Text for the Marked Data.</param>
        /// <param name="markedDataType">References which device type this is marked data for. Default is 0 for Camera and 1 for Audio.</param>
        /// <param name="useRetention">Set to true if Retention should be used.</param>
        /// <param name="retentionExpire">Retention expire date. If UseRetention is false then this should be DateTime.MaxValue.</param>
        /// <param name="retentionOption">Selects action to carry out on retention expire.</param>
        MarkedDataResult MarkedDataCreate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);
        /// <summary>
        /// Call this method on the central server to update a marked data.
        /// </summary>
        /// <param name="markedDataId">GUID of the marked data to update.</param>
        /// <param name="deviceIds">IDs of the devices containing the MarkedData.</param>
        /// <param name="timeStart">Start of the Marked Data Range.</param>
        /// <param name="timeTag">TimeTagged of the Marked Data Point.</param>
        /// <param name="timeEnd">end of the Marked Data Range.</param>
        /// <param name="reference">Reference string of the Marked Data. Must be filled with a value.</param>
        /// <param name="header">Header Text for the Marked Data.</param>
        /// <param name="description">Description Text for the Marked Data.</param>
        /// <param name="markedDataType">References which device type this is marked data for. Default is 0 for Camera and 1 for Audio.</param>
        /// <param name="useRetention">Set to true if Retention should be used.</param>
        /// <param name="retentionExpire">Retention expire date. If UseRetention is false then this should be DateTime.MaxValue.</param>
        /// <param name="retentionOption">Selects action to carry out on retention expire.</param>
        MarkedDataResult MarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);
        /// <summary>
        /// Call this method on the central server to delete a MarkedData.
        /// </summary>
        /// <param name="markedDataId">ID of MarkedData to delete.</param>
        MarkedDataResult[] MarkedDataDelete(Guid[] markedDataId);

        /// <summary>
        /// Call this method on the central server to get a marked data.
        /// </summary>
        /// <param name="markedDataId">ID of MarkedData to get.</param>
        /// <returns>A <see cref="VideoOS.Shared.ServerAPI.MarkedData"/> object containing the marked data. It may be null on fault(error).</returns>
        MarkedData MarkedDataGet(Guid markedDataId);

        /// <summary>
        /// Searches for marked data. The more parameters that are provided means the more filtered search results that 
        /// will be returned. Call on the central server.
        /// </summary>
        /// <param name="deviceIds">IDs of the devices containning the MarkedData. Optional means null or an empty string array means that skipping this, to filter.</param>
        /// <param name="searchText">Match partial or full text from <see cref="MarkedData"/> field: Reference, Header or Description. 
        /// Optional means an empty string(not null) means that skipping this, to filter.</param>
        /// <param name="users">User names the marked data was created by (or last updated by). Optional means null or an empty string array means that skipping this, to filter.</param>
        /// <param name="createdFromTime">Marked Data point was created on this date. If the date does not have a time component then DateTime.MaxValue means optional
        /// skipping this, to filter.</param>
        /// <param name="createdToTime">Marked Data point was created up until this date. If the date does not have a time component then DateTime.MaxValue  means optional
        /// skipping this, to filter.</param>
        /// <param name="markedDataFromTime">Marked Range or time of the marked data greater than or equal to the value. If the date does not have a time component then DateTime.MaxValue means optional
        /// skipping this, to filter.</param>
        /// <param name="markedDataToTime">Marked Range or time of the marked data less than or equal to the value. If the date does not have a time component then DateTime.MaxValue means optional
        /// skipping this, to filter.</param>
        /// <param name="tagTimeFromTime">Marked Data point was tagged on this date. If the date does not have a time component then DateTime.MaxValue means optional
        /// skipping this, to filter.</param>
        /// <param name="tagTimeToTime">Marked Data point was created tagged to this date. If the date does not have a time component then DateTime.MaxValue means optional
        /// skipping this, to filter.</param>
        /// <param name="retentionExpireFrom">Retention expire from date. If the date does not have a time component then DateTime.MaxValue means optional
        /// skipping this, to filter.</param>
        /// <param name="retentionExpireTo">Retention expire to date. If the date does not have a time component then DateTime.MaxValue means optional
        /// skipping this, to filter.</param>
        /// <param name="pageIndex">Current index for a result set. Cannot be null. By setting to 0 and page size to 0, then it means that all result entries are 
        /// returned in a single call (no paging). Cannot be null.</param>
        /// <param name="pageSize">Alter from paging. Cannot be null.</param>
        /// <param name="sortOrder">Result set should sort by type <see cref="SortOrderOptions"/>. Cannot be null</param>
        /// <param name="sortAscending">Sort ascending if true else descending order. Cannot be null.</param>
        /// <returns>A list of marked data objects. In case of fault(error) of no items found then null is returned.</returns>
        MarkedData[] MarkedDataSearch(Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);

        /// <summary>
        /// This sets the id used for dual authorization. It pairs with the value returned by
        /// Authorize and read through DualAuthorizationId.
        /// </summary>
        void SetDualAuthorizationId(string authorizationId);
        //Authorization
        /// <summary>
        /// This method is called to send a login request to a manager with a specified role
        /// </summary>
        /// <param name="requestingUser">This is used only by internal applications to impersonate a specified user; The Domain\User name of the requesting user,
        /// for normal clients the value should always be NULL
        /// </param>
        /// <returns>
        /// authorizationId to be used in dual authorization, the second login must have a different windows login
        /// </returns>
        string Authorize(string requestingUser);

        /// <summary>
        /// The value is looked up by feature name and then by parameter name, and comes back as a
        /// string.
        /// </summary>
        string GetFeatureParameterValue(string featureName, string parameterName);

        System.Collections.Generic.IList<ViewGroupData> GetViewGroups();

        ViewGroupData GetViewGroup(Guid viewGroupId);

        /// <summary>
        /// This returns ViewGroupDataInfo and not ViewGroupData, so it is a separate shape from
        /// GetViewGroups.
        /// </summary>
        System.Collections.Generic.IList<ViewGroupDataInfo> GetViewGroupsCommandService();

        GroupData GetGroup(Guid groupId);
        System.Collections.Generic.IList<GroupData> GetSubGroups(Guid groupId);
        System.Collections.Generic.IList<ViewData> GetViews(Guid groupId);
        ViewData GetView(Guid viewId);
        /// <summary>
        /// Views and groups are created under a parent id. Updates take the full data object, and
        /// deletes take only the id.
        /// </summary>
        void CreateView(Guid parentId, ViewData viewData);
        void CreateGroup(Guid parentId, GroupData groupData);
        void UpdateGroup(GroupData groupData);
        void UpdateView(ViewData viewData);
        void DeleteView(Guid id);
        void DeleteGroup(Guid id);


        /// <summary>
        /// Permission is checked by a security namespace Guid and an action name string.
        /// </summary>
        bool HasOverallPermission(Guid securityNamespace, string securityAction);

        /// <summary>
        /// This registers all the plug-in definitions given in one call.
        /// </summary>
        void RegisterPluginIntegrations(System.Collections.Generic.IEnumerable<VideoOS.Platform.PluginDefinition> pluginDefinitions);
    }
    /// <summary>
    /// This is a flags enum, so every named value must be a distinct power of two for combinations
    /// to test correctly. Playback is 1 &lt;&lt; 0, which is 1. The next token would be 1 &lt;&lt;
    /// 1, which is 2. None is 0 and matches no action when it is tested with a bitwise AND.
    /// </summary>
    [Flags]
    public enum SmartWallActionPermissionToken
    {
        /// <summary>
        /// No permission to the action
        /// </summary>
        None = 0,

        /// <summary>
        /// Token permitting start of playback
        /// </summary>
        Playback = 1 << 0,

        /// <summary>
        /// Token permitting a view to be connected to a smart wall monitor (the client's (240) connect button asks for it);
        /// own value. The command services have no permission name for it, so its check ends refused.
        /// </summary>
        SmartWallMonitor = 1 << 1
    }
}
namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Lists the different authorization action types
    /// </summary>
    public enum AuthorizationActionType
    {
        /// <summary>
        /// Authorization should relate login
        /// </summary>
        Login = 0,
    }

    /// <summary>
    /// EventSource
    /// </summary>
    public enum EventSource
    {
        /// <summary>
        /// Undefined is the first member and so has the value 0, which makes it the default for an
        /// unset EventSource.
        /// </summary>
        Undefined,
        Device,
        External,
        Hardware,
        Recorder,
        Server,
        System,
        Timer
    }
}
