/*
 * Declares the calls that a session with one server offers: availability checks, login and logout,
 * and fetching the system info, followed by triggering events, reading and writing custom
 * settings, and managing bookmarks, restricted media, view groups, presets, sequences and PTZ.
 * State that outlives a single call is exposed as properties: the login info, server type, user
 * context, server version, auto-reconnect flag and last exception. Several searches come in both
 * blocking and Task-returning forms with the same parameters.
 */
using System;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// The connection to one server that a system info logs in through and reads its configuration,
    /// bookmarks, presets, restricted media and view groups from (the members of DBLoginServer's
    /// "ILoginServer Members" region and of LoginServerBase, which every login server derives from).
    /// </summary>
    public interface ILoginServer
    {
        /// <summary>
        /// IsServerAvailable and Login take only a Uri; the other login details are held in these
        /// settable properties.
        /// </summary>
        ILoginInfo LoginInfo { get; set; }
        ServerTypes ServerType { get; set; }
        UserContext UserContext { get; set; }
        IConfigurationInfo CorporateSystemInfo { get; }
        bool IsServerAvailable(Uri uri);
        bool Login(Uri uri);
        void GetGuidAndName();
        bool IsLoggedIn();
        void Logout();
        bool GetSystemInfoAndLogin();
        /// <summary>
        /// Two ways to fire a user-defined event by id; the first also sends key-value metadata
        /// with it.
        /// </summary>
        void EventTriggerWithMetadata(Guid eventGuid, IKeyValue[] metadata);
        void EventTrigger(Guid eventGuid);
        ICustomSetting GetCustomSettingDataGlobal(Guid platformDefinitionId);
        ICustomSetting GetCustomSettingDataUser(Guid platformDefinitionId);
        IBookmarkReference BookmarkGetNewReference(Guid deviceId, bool live);
        /// <summary>
        /// Bookmark searches come in blocking and Task-returning pairs, each starting either from
        /// an existing bookmark or from a point in time; the longer overload adds per-field search
        /// flags and header and description filters to the same time and count limits.
        /// </summary>
        Task<IBookmark[]> BookmarkSearchFromBookmarkAsync(Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        Task<IBookmark[]> BookmarkSearchFromBookmarkAsync(Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        Task<IBookmark[]> BookmarkSearchTimeAsync(System.DateTime time, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        Task<IBookmark[]> BookmarkSearchTimeAsync(System.DateTime time, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        /// <summary>
        /// Delete needs only the bookmark id, create returns the stored bookmark, and update takes
        /// the id together with every bookmark field again.
        /// </summary>
        void BookmarkDelete(Guid bookmarkId);
        IBookmark BookmarkCreate(Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        IBookmark[] BookmarkSearchTime(System.DateTime time, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        IBookmark[] BookmarkSearchTime(System.DateTime time, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        IBookmark BookmarkGet(Guid bookmarkId);
        IBookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description);
        IBookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        IBookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        /// <summary>
        /// Restricted media covers both recorded spans and live mode: entering live mode takes
        /// device ids and a start time, and exiting it takes a restricted media id plus a header,
        /// description and time span, returning a restricted media result.
        /// </summary>
        IRestrictedMediaResult RestrictedMediaCreate(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd);
        IRestrictedMediaResult RestrictedMediaDelete(Guid restrictedMediaId);
        IRestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] deviceIds);
        IRestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] deviceIds, DateTime timeStart);
        IRestrictedMediaResult RestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd);
        IRestrictedMediaLive[] RestrictedMediaLiveQueryAll();
        IRestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] deviceIds, DateTime timeStart);
        IRestrictedMedia[] RestrictedMediaQueryAll();
        IRestrictedMediaResult RestrictedMediaUpdate(Guid restrictedMediaId, Guid[] deviceIdsToAdd, Guid[] deviceIdsToRemove, string header, string description, DateTime timeStart, DateTime timeEnd);
        /// <summary>
        /// View groups are listed as summaries, then fetched one at a time by group id.
        /// </summary>
        IViewGroup GetViewGroupData(Guid groupId);
        IViewGroupInfo[] GetViewGroups();
        /// <summary>
        /// Presets are scoped to a device id; create returns the new preset's id, and OrderPresets
        /// takes the preset ids in the wanted order.
        /// </summary>
        IPresetInfo[] GetPresets(Guid deviceId);
        void DeletePreset(Guid id, Guid deviceId);
        void UpdatePresetName(Guid id, Guid deviceId, string newName);
        void UpdatePresetPosition(Guid id, Guid deviceId);
        Guid CreatePreset(Guid deviceId, string name);
        void OrderPresets(Guid deviceId, Guid[] ids);
        /// <summary>
        /// Matches the recorder's sequence query: before and after windows as TimeSpans, each with
        /// its own count limit, plus a sequence type id.
        /// </summary>
        SequenceCollection GetSequences(Guid deviceId, DateTime time, TimeSpan minutesBefore, int maxCountBefore, TimeSpan minutesAfter, int maxCountAfter, Guid seqType);
        /// <summary>
        /// Takes the movement direction as a string, unlike the recorder's PTZArgs-based commands.
        /// </summary>
        void PTZMove(Guid deviceGuid, string direction);
        int ServerVersion { get; set; }
        bool AutoReconnect { get; set; }
        System.Exception LastException { get; }
        void RequestNewToken();
        /// <summary>
        /// Global custom settings are read per platform definition id; writing takes an XML node, a
        /// version number and a global flag.
        /// </summary>
        void SetCustomSettingGlobal(Guid id, XmlNode xml, int version, bool global);
        void RegisterIntegration(string instanceId, Guid integrationId, string integrationName, string version, string manufacturerName);
    }
}
