using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;

using VideoOS.Platform;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Config
{	
	/// <summary>
	/// Login server used when reading a local database or exported video, with no real server
	/// behind it. Login and availability checks always succeed, the session token is fixed, and
	/// global plug-in settings come from XML files next to the data. Most other server features
	/// throw or return empty results.
	/// </summary>
	internal class DBLoginServer: LoginServerBase, ILoginServer
	{
        private UserContext _userContext;

        #region ILoginServer Members

        internal string RootPath { get; set; }

        /// <summary>
        /// A new LoginInfo is built on every get. Each read therefore reports a registration time
        /// of "now" and a fresh one-hour lifetime, so the session never appears to expire.
        /// </summary>
        public override ILoginInfo LoginInfo
        {
            get
            {
                // Proxy.Server comes from the export dll, we are just trying to fool the API mechanism to 
                // bypass the login process and export the data out directly. 
                // (Support for export dll's "Export" DBTransport)
                var loginInfo = new VideoOS.Common.Proxy.Server.WCF.Net.LoginInfo();
                // The token is a fixed constant. It is not tied to any real session and is the
                // same for every caller.
                loginInfo.Token = "#a-login_token";
                loginInfo.RegistrationTime = DateTime.UtcNow;
                // TimeToLive is given in microseconds: 3,600,000,000 µs = 3,600 s = 1 hour.
                loginInfo.TimeToLive = new VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration { MicroSeconds = 3600000000 };
                loginInfo.TimeToLiveLimited = false;

                return loginInfo;
            }
            // Assignments are ignored. The getter always builds its own values.
            set
            {
            }
        }

        /// <summary>
        /// Always reports DATABASE, and the setter ignores any assignment.
        /// </summary>
        public override ServerTypes ServerType
        {
            get
            {
                return ServerTypes.DATABASE;
            }
            set
            {
            }
        }

        /// <summary>
        /// This is the only login state actually stored. GetItemConfiguration stamps it onto the
        /// items it returns.
        /// </summary>
        public override UserContext UserContext
        {
            get
            {
                return _userContext;
            }
            set
            {
                _userContext = value;
            }
        }

        /// <summary>
        /// Any access to this property throws.
        /// </summary>
        public IConfigurationInfo CorporateSystemInfo { get { throw new NotImplementedException(); } }

        /// <summary>
        /// There is no license information for local data, so callers must handle null.
        /// </summary>
        public ISystemLicenseInfo GetSystemLicenseInfo()
        {
            return null;
        }

        /// <summary>
        /// Always true whatever the uri is, because no connection is made.
        /// </summary>
        public override bool IsServerAvailable(Uri uri)
        {
            return true;
        }

        /// <summary>
        /// Login always succeeds and uses neither the uri nor any credentials.
        /// </summary>
        public override bool Login(Uri uri)
        {
			return true;
        }

        public override void GetGuidAndName()
        {
        }

        /// <summary>
        /// Always true, even before Login or after Logout.
        /// </summary>
        public override bool IsLoggedIn()
        {
            return true;
        }

        /// <summary>
        /// Does nothing, and IsLoggedIn keeps returning true afterwards.
        /// </summary>
        public override void Logout()
        {
        }

		public bool GetSystemInfoAndLogin()
		{
			return true;
		}

		public IChange[] QueryChanges(System.DateTime changesFrom)
		{
            // An empty array rather than null, so callers can iterate without a null check. Local
            // data never reports changes.
            return new IChange[0];
		}

		/// <summary>
		/// The recorder and hardware lookups all throw NotImplementedException.
		/// </summary>
		public IRecorderInfo QueryRecorderInfo(Guid recorderId)
		{
            throw new NotImplementedException();
        }

	    public IRecorderInfo[] GetRecorderInfos(Guid[] recorderIds)
	    {
	        throw new NotImplementedException();
	    }

	    public IHardwareInfo[] GetHardwareInfos(Guid[] hardwareIds)
	    {
	        throw new NotImplementedException();
	    }

	    public IAlertOccurrence[] GetAlerts(Guid guid, DateTime time, ITimeDuration timeBefore, int maxCountBefore, ITimeDuration timeAfter,
			int maxCountAfter)
		{
            // Always empty, whatever the device, time window or count limits are.
            return new IAlertOccurrence[0];
		}

        /// <summary>
        /// Events and matrix commands are accepted and discarded without error.
        /// </summary>
        public void EventTriggerWithMetadata(Guid eventGuid, IKeyValue[] metadata)
        {
            // Ignore
        }

        public void MatrixMonitorActivateCamera(Guid matrixGuid, Guid cameraGuid)
        {
            // Ignore
        }

        public void EventTrigger(Guid eventGuid)
		{
        }

        public ICustomSetting GetCustomSettingDataGlobal(Guid platformDefinitionId)
        {
            // RootPath must be set before this call. If it is null, GetDirectoryName returns null
            // and RootPath.ToUpper then throws a NullReferenceException. For example,
            // "C:\Store\Server.scp" gives rootPath "C:\Store".
            string rootPath = System.IO.Path.GetDirectoryName(RootPath);
            string lookupDirectory;
            // 'Database'
            if (RootPath.ToUpper().EndsWith("SCP"))
            {
                // Server.scp
                lookupDirectory = rootPath + @"\Data\CustomSettings";
            }
            else if (RootPath.ToUpper().EndsWith("INI"))
            {
                // Client.ini
                lookupDirectory = rootPath + @"\CustomSettings";
            }
            else
            {
                // Export
                lookupDirectory = rootPath + @"\..\..\CustomSettings";
            }

            // A missing directory or file is not an error. Both cases fall through and return
            // null.
            if (System.IO.Directory.Exists(lookupDirectory))
            {
                // The file name is the Guid in its default hyphenated lowercase form plus ".xml",
                // for example "0a1b2c3d-0000-0000-0000-000000000000.xml".
                string filename = System.IO.Path.Combine(lookupDirectory, platformDefinitionId.ToString() + ".xml");
                if (System.IO.File.Exists(filename))
                {
                    // The whole file is read as text with no validation here. Malformed XML only
                    // shows up when a caller parses it, for example in GetItemConfiguration.
                    var content = System.IO.File.ReadAllText(filename);
                    var customSettingInternalData = new VideoOS.Common.Proxy.Server.WCF.Net.CustomSettingInternalData
                    {
                        CustomSettingDataXml = content,
                        DataVersion = 1
                    };
                    // The file's creation time, in local time, is reported as LastModifiedTime, so
                    // later edits to the file do not change this value.
                    var customSettingInfo = new VideoOS.Common.Proxy.Server.WCF.Net.CustomSettingInfo
                    {
                        Id = platformDefinitionId,
                        LastModifiedTime = System.IO.File.GetCreationTime(filename),
                        LastModifiedUser = "Unknown"
                    };
                    var customSettingInternal = new VideoOS.Common.Proxy.Server.WCF.Net.CustomSettingInternal
                    { // Really just use the two looked up above 
                        CustomSettingData = customSettingInternalData,
                        CustomSettingInfo = customSettingInfo
                    };
                    return customSettingInternal;
                }
            }

            // Null means no global setting exists for this plug-in definition.
            return null;
        }

        /// <summary>
        /// Only global settings are supported. Per-user settings are always reported as absent.
        /// </summary>
        public ICustomSetting GetCustomSettingDataUser(Guid platformDefinitionId)
        {
            return null;
        }

        /// <summary>
        /// Finds one item's configuration inside the global custom setting for
        /// platformDefinitionId. Every failure returns null, whether the file is missing, the XML
        /// is bad, no node matches, or deserialization throws.
        /// </summary>
        public Item GetItemConfiguration(Guid platformDefinitionId, Guid itemKind, Guid itemId)
        {
            try
            {
                var customSetting = GetCustomSettingDataGlobal(platformDefinitionId);
                if (customSetting == null)
                    return null;
                var rootNode = customSetting.CustomSettingData.CustomSettingDataXml;
                if (rootNode != null)
                {
                    // Reparsing OuterXml gives a standalone document, so the absolute path
                    // "/PlatformConfiguration" is resolved against that document's own root.
                    var doc = VideoOS.Utilities.Xml.SafeXmlDocument.LoadXml(rootNode.OuterXml);
                    var customRootNodeAfter = doc.SelectSingleNode("/PlatformConfiguration");
                    if (customRootNodeAfter == null)
                        return null;

                    // The element name is "GUID" followed by the kind Guid, and it is matched on
                    // its itemID attribute. For example, kind 1111…-… and id 2222…-… gives
                    // "Configurations/GUID1111…-…[@itemID="2222…-…"]". Only the first match is
                    // used.
                    var customNode = customRootNodeAfter.SelectSingleNode("Configurations/GUID" + itemKind.ToString() + "[@itemID=\"" + itemId.ToString() +
                                                          "\"]");
                    if (customNode == null)
                        return null;

                    var item = VideoOS.Platform.Util.ConfigurationUtil.DeserializeItem(customNode);
                    // The deserialized item is tied to this server's UserContext. That value is
                    // null if UserContext was never assigned.
                    item.FQID.ServerId.UserContext = UserContext;
                    return item;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Create a new bookmark unique reference.
        /// </summary>
        /// <param name="deviceId">Device (Eg camera, microphone) which are getting a bookmark created from</param>
        /// <param name="live">If true, media is live, otherwise it's playback</param>
        /// <returns></returns>
        public IBookmarkReference BookmarkGetNewReference(Guid deviceId, bool live)
        {
            // None of the bookmark operations are available here, and each one throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Search for media (using a bookmark as position, i.e. previous or next from that position)
        /// </summary>
        /// <param name="fromBookmarkId">Search from this bookmark (usually find previous or next from this searched data)</param>
        /// <param name="timeLimit">Search limit searching forward or backward from the fromBookmark</param>
        /// <param name="countLimit">Search number limit</param>
        /// <param name="deviceTypes">Limit the search for certain media types (but at least one of them)</param>
        /// <param name="optDeviceIds">If any DeviceIds is specified, do limit the search to those devices</param>
        /// <param name="optUsers">User names, if used limit the search - null for all users </param>
        /// <param name="optSearchStr">Do search in description field</param>
        /// <returns></returns>
        public Task<IBookmark[]> BookmarkSearchFromBookmarkAsync(Guid fromBookmarkId, ITimeDuration timeLimit,
                                                                 int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds,
                                                                 string[] optUsers, string optSearchStr)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Search for media (using a bookmark as position, i.e. previous or next from that position)
        /// </summary>
        /// <param name="fromBookmarkId">Search from this bookmark (usually find previous or next from this searched data)</param>
        /// <param name="timeLimit">Search limit searching forward or backward from the fromBookmark</param>
        /// <param name="countLimit">Search number limit</param>
        /// <param name="deviceTypes">Limit the search for certain media types (but at least one of them)</param>
        /// <param name="optDeviceIds">If any DeviceIds is specified, do limit the search to those devices</param>
        /// <param name="optUsers">User names, if used limit the search - null for all users </param>
        /// <param name="optSearchStr">Do search in description field</param>
        /// <param name="searchHeader">Should the headers be searched</param>
        /// <param name="searchDescription">Should the descriptions be searched</param>
        /// <param name="searchReference">Should the references be searched</param>
        /// <param name="searchUser">Should the createdBy-user-name be searched</param>
        /// <param name="headerFilter">Filter each search result also on header - null for no filter</param>
        /// <param name="descriptionFilter">Filter each search result also on description - null for no filter</param>
        /// <returns></returns>
        public Task<IBookmark[]> BookmarkSearchFromBookmarkAsync(Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Search for media (using a DateTime as position, i.e. media from that time on)
        /// </summary>
        /// <returns></returns>
        public Task<IBookmark[]> BookmarkSearchTimeAsync(System.DateTime time, ITimeDuration timeLimit, int countLimit,
                                                         IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers,
                                                         string optSearchStr)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Search for media (using a DateTime as position, i.e. media from that time on)
        /// </summary>
        /// <param name="time">Search from this time</param>
        /// <param name="timeLimit">Search limit searching forward or backward from the fromBookmark</param>
        /// <param name="countLimit">Search number limit</param>
        /// <param name="deviceTypes">Limit the search for certain media types (but at least one of them)</param>
        /// <param name="optDeviceIds">If any DeviceIds is specified, do limit the search to those devices</param>
        /// <param name="optUsers">User names, if used limit the search - null for all users </param>
        /// <param name="optSearchStr">Do search in description field</param>
        /// <param name="searchHeader">Should the headers be searched</param>
        /// <param name="searchDescription">Should the descriptions be searched</param>
        /// <param name="searchReference">Should the references be searched</param>
        /// <param name="searchUser">Should the createdBy-user-name be searched</param>
        /// <param name="headerFilter">Filter each search result also on header - null for no filter</param>
        /// <param name="descriptionFilter">Filter each search result also on description - null for no filter</param>
        /// <returns></returns>
        public Task<IBookmark[]> BookmarkSearchTimeAsync(System.DateTime time, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Delete a bookmark by its id
        /// </summary>
        /// <param name="bookmarkId">The bookmark id gotten from the search, using bookmark.BookmarkId</param>
        public void BookmarkDelete(Guid bookmarkId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Create a new bookmark (must have a valid reference)
        /// </summary>
        /// <param name="deviceId">The deviceId the bookmark applies for - i.e. the camera the server currently are monitoring/playbacking</param>
        /// <param name="timeBegin">Start of bookmark timespan</param>
        /// <param name="timeTrigged">The key/trigged time in the timespan</param>
        /// <param name="timeEnd">End of bookmark timespan</param>
        /// <param name="reference">From BookmarkGetNewReference</param>
        /// <param name="header">Header for bookmark</param>
        /// <param name="description">Description field for the bookmark</param>
        /// <returns></returns>
        public IBookmark BookmarkCreate(Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd,
                                        string reference, string header, string description)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Search for media (using a DateTime as position, i.e. media from that time on)
        /// </summary>
        /// <param name="time">Search from this time</param>
        /// <param name="timeLimit">Search limit searching forward or backward from the fromBookmark</param>
        /// <param name="countLimit">Search number limit</param>
        /// <param name="deviceTypes">Limit the search for certain media types (but at least one of them)</param>
        /// <param name="optDeviceIds">If any DeviceIds is specified, do limit the search to those devices</param>
        /// <param name="optUsers">User names, if used limit the search - null for all users </param>
        /// <param name="optSearchStr">Do search in description field</param>
        /// <returns>A list of bookmarks - ordered as first (nearest time), second, ....</returns>
		public IBookmark[] BookmarkSearchTime(System.DateTime time, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Search for media (using a DateTime as position, i.e. media from that time on)
        /// </summary>
        /// <param name="time">Search from this time</param>
        /// <param name="timeLimit">Search limit searching forward or backward from the fromBookmark</param>
        /// <param name="countLimit">Search number limit</param>
        /// <param name="deviceTypes">Limit the search for certain media types (but at least one of them)</param>
        /// <param name="optDeviceIds">If any DeviceIds is specified, do limit the search to those devices</param>
        /// <param name="optUsers">User names, if used limit the search - null for all users </param>
        /// <param name="optSearchStr">Do search in description field</param>
        /// <param name="searchHeader">Should the headers be searched</param>
        /// <param name="searchDescription">Should the descriptions be searched</param>
        /// <param name="searchReference">Should the references be searched</param>
        /// <param name="searchUser">Should the createdBy-user-name be searched</param>
        /// <param name="headerFilter">Filter each search result also on header - null for no filter</param>
        /// <param name="descriptionFilter">Filter each search result also on description - null for no filter</param>
		public IBookmark[] BookmarkSearchTime(System.DateTime time, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Search for media (using a bookmark as position, i.e. previous or next from that position)
        /// </summary>
        /// <param name="bookmarkId">The bookmark to search for</param>
        /// <returns></returns>
        public IBookmark BookmarkGet(Guid bookmarkId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Update (i.e. modify) the bookmark time, header or description
        /// </summary>
        /// <param name="bookmarkId">Bookmark Id for the bookmark to modify</param>
        /// <param name="deviceId">The deviceId the bookmark applies for - i.e. the camera the server currently are monitoring/playbacking</param>
        /// <param name="timeBegin">Start of bookmark timespan</param>
        /// <param name="timeTrigged">The key/trigged time in the timespan</param>
        /// <param name="timeEnd">End of bookmark timespan</param>
        /// <param name="reference"></param>
        /// <param name="header">Header for bookmark</param>
        /// <param name="description">Description field for the bookmark</param>
        /// <returns></returns>
        public IBookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId,
            DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Search for media (using a bookmark as position, i.e. previous or next from that position)
        /// </summary>
        /// <param name="fromBookmarkId">Search from this bookmark (usually find previous or next from this searched data)</param>
        /// <param name="timeLimit">Search limit searching forward or backward from the fromBookmark</param>
        /// <param name="countLimit">Search number limit</param>
        /// <param name="deviceTypes">Limit the search for certain media types (at least one of them)</param>
        /// <param name="optDeviceIds">If any DeviceIds is specified, do limit the search to those devices</param>
        /// <param name="optUsers">User names, if used limit the search - null for all users </param>
        /// <param name="optSearchStr">Do search in description field</param>
        /// <returns></returns>
		public IBookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Search for media (using a bookmark as position, i.e. previous or next from that position)
        /// </summary>
        /// <param name="fromBookmarkId">Search from this bookmark (usually find previous or next from this searched data)</param>
        /// <param name="timeLimit">Search limit searching forward or backward from the fromBookmark</param>
        /// <param name="countLimit">Search number limit</param>
        /// <param name="deviceTypes">Limit the search for certain media types (at least one of them)</param>
        /// <param name="optDeviceIds">If any DeviceIds is specified, do limit the search to those devices</param>
        /// <param name="optUsers">User names, if used limit the search - null for all users </param>
        /// <param name="optSearchStr">Do search in description field</param>  
        /// <param name="searchHeader">Should the headers be searched</param>
        /// <param name="searchDescription">Should the descriptions be searched</param>
        /// <param name="searchReference">Should the references be searched</param>
        /// <param name="searchUser">Should the createdBy-user-name be searched</param>
        /// <param name="headerFilter">Filter each search result also on header - null for no filter</param>
        /// <param name="descriptionFilter">Filter each search result also on description - null for no filter</param>
		public IBookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The restricted media operations all throw NotImplementedException.
        /// </summary>
        public IRestrictedMediaResult RestrictedMediaCreate(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            throw new NotImplementedException();
        }

        public IRestrictedMediaResult RestrictedMediaDelete(Guid restrictedMediaId)
        {
            throw new NotImplementedException();
        }

        public IRestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] deviceIds)
        {
            throw new NotImplementedException();
        }

        public IRestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] deviceIds, DateTime timeStart)
        {
            throw new NotImplementedException();
        }

        public IRestrictedMediaResult RestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            throw new NotImplementedException();
        }

        public IRestrictedMediaLive[] RestrictedMediaLiveQueryAll()
        {
            throw new NotImplementedException();
        }

        public IRestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] deviceIds, DateTime timeStart)
        {
            throw new NotImplementedException();
        }

        public IRestrictedMedia[] RestrictedMediaQueryAll()
        {
            throw new NotImplementedException();
        }

        public IRestrictedMediaResult RestrictedMediaUpdate(Guid restrictedMediaId, Guid[] deviceIdsToAdd, Guid[] deviceIdsToRemove, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A missing view group is reported as null, and GetViewGroups reports none.
        /// </summary>
        public IViewGroup GetViewGroupData(Guid groupId)
        {
            return null;
        }

		public IViewGroupInfo[] GetViewGroups()
		{
            // Empty rather than null, consistent with the other list queries.
            return new IViewGroupInfo[0];
		}

		/// <summary>
		/// The preset operations all throw NotSupportedException.
		/// </summary>
		public IPresetInfo[] GetPresets(Guid deviceId)
		{
            throw new NotSupportedException();
        }

		public void DeletePreset(Guid id, Guid deviceId)
		{
            throw new NotSupportedException();
        }

		public void UpdatePresetName(Guid id, Guid deviceId, string newName)
		{
            throw new NotSupportedException();
        }

		public void UpdatePresetPosition(Guid id, Guid deviceId)
		{
            throw new NotSupportedException();
        }

		public Guid CreatePreset(Guid deviceId, string name)
		{
            throw new NotSupportedException();
        }

        public void OrderPresets(Guid deviceId, Guid[] ids)
		{
            throw new NotSupportedException();
        }

		/// <summary>
		/// Sequences are not provided by this class. The message points callers to the export path.
		/// </summary>
		public override SequenceCollection GetSequences(Guid deviceId, DateTime time, TimeSpan minutesBefore, int maxCountBefore,
			TimeSpan minutesAfter, int maxCountAfter, Guid seqType)
		{
            throw new NotSupportedException("Should be support via the SDK.Export dll");
        }

		/// <summary>
		/// PTZ has no meaning for stored data, so this always throws.
		/// </summary>
		public override void PTZMove(Guid deviceGuid, string direction)
		{
            throw new NotSupportedException();
		}

        /// <summary>
        /// Unlike GetViewGroups, this throws instead of returning an empty array.
        /// </summary>
        public IDeviceDisabledInfo[] GetDisabledDevices()
		{
            throw new NotSupportedException();
        }
        #endregion ILoginServer Members
    }
}
