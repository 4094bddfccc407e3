/*
 * Implements the command-service contract for an offline session that reads a saved project
 * instead of talking to a live server. Recorded sequences and timeline data come from per-device
 * database connections held in a connection pool. Bookmarks come from an export reader, and view
 * groups and custom settings are loaded and saved through the offline file manager. Asynchronous
 * queries pack their arguments into small data objects, run on the thread pool, and report back
 * through AsyncResult, which fires only while logged in. Device lookups need
 * SetLookupConfiguration to have run, and view-group edits need GetViewGroupsAsync to have built
 * the view controller first.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.Extensions.Logging;

using VideoOS.Common.CommandApi;
using VideoOS.DatabaseUtility;
using VideoOS.DatabaseUtility.MediaStorage;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.Config;
using VideoOS.Management.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.SmartWall.Permissions;
using VideoOS.Platform.Util.SmartWall.Permissions.SmartWallActions;
using VideoOS.Platform.Util.TimeBasedPermission;
using VideoOS.Platform.Util.TimeBasedPermission.PermissionTokens;
using VideoOS.RemoteClient.Application.Managers.FileManagers;
using VideoOS.RemoteClient.Application.TimeBasedPermission;
using VideoOS.RemoteClient.Application.TimeBasedPermission.Handlers;
using VideoOS.RemoteClient.Common;
using VideoOS.RemoteClient.Common.API;
using VideoOS.RemoteClient.Common.API.CommandApiIDs;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Common.DTO.Collections;
using VideoOS.RemoteClient.Common.DTO.Connections;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Common.Interfaces;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.AuditLog;
using VideoOS.RemoteClient.Data.Hardware;
using VideoOS.RemoteClient.Data.LookUps;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.RemoteClient.Data.UIState;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.Data.ConnectionPool;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Exceptions;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.Shared.ServerAPI.WCF;
using VideoOS.IdentityServer.Common;
using VideoOS.RemoteClient.Common.Interfaces;
using VideoOS.RemoteClient.Data.EventArgs;
using VideoOS.RemoteClient.Data.ViewLayout;
using VideoOS.UI.Common.Data.ConnectionPool;

using Monitor = VideoOS.RemoteClient.Data.VideoWall.Monitor;
using Preset = VideoOS.Shared.ServerAPI.Preset;
using SetCustomSettingResultType = VideoOS.Shared.ServerAPI.SetCustomSettingResultType;
using SortOrderOption = VideoOS.Shared.ServerAPI.SortOrderOption;
using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
using ISystemDashboard = VideoOS.RemoteClient.Common.Interfaces.ISystemDashboard;
using PluginDefinition = VideoOS.Platform.PluginDefinition;
using ServiceInfo = VideoOS.Shared.ServerAPI.ServiceInfo;
using IPTZArgs = VideoOS.RemoteClient.Common.Drivers.IPTZArgs;
using SmartWallActionPermissionToken = VideoOS.Shared.ServerAPI.SmartWallActionPermissionToken;
using SequenceType = VideoOS.DatabaseUtility.SequenceType;
using CommandApiIDs = Integration::VideoOS.Common.Integration.CommandApiIDs;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// Serves the client's offline requests. One connection pool lives for the whole lifetime of
    /// the object, and both Logout and Dispose call CloseAll on it with the configured timeout.
    /// Members that only make sense against a live server do one of three things: they throw
    /// NotSupportedException, they do nothing, or they return null, false, an empty value or a
    /// completed task.
    /// </summary>
    internal class CommandServiceOffline : ICommandService, ICommandServiceCustomSettings, IDisposable
    {
        /// <summary>
        /// Holds the arguments of a span-limited sequence query as one object, because
        /// ThreadPool.QueueUserWorkItem passes its worker a single state argument. The synchronous
        /// path also builds one, with a null AsyncState, so both paths share
        /// SequencesGetFromDatabase.
        /// </summary>
        class SequencesGetData
        {
            public Guid DeviceId;
            public object AsyncState;
            /// <summary>
            /// Command API sequence-type GUID; SequencesGetFromDatabase translates it into the
            /// database's own enum before querying.
            /// </summary>
            public Guid SequenceType;
            public DateTime CenterTime;
            public TimeSpan MaxTimeBefore;
            public int MaxCountBefore;
            public TimeSpan MaxTimeAfter;
            public int MaxCountAfter;

            public SequencesGetData(Guid deviceId, object asyncState, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore,
                int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
            {
                DeviceId = deviceId;
                AsyncState = asyncState;
                SequenceType = sequenceType;
                CenterTime = centerTime;
                MaxTimeBefore = maxTimeBefore;
                MaxCountBefore = maxCountBefore;
                MaxTimeAfter = maxTimeAfter;
                MaxCountAfter = maxCountAfter;
            }
        }

        /// <summary>
        /// Argument bundle for timeline queries. The thread-pool worker uses it, and so does the
        /// synchronous TimeLineInformationGet, which passes a null AsyncState.
        /// </summary>
        class TimeLineInformationGetData
        {
            public Guid DeviceId;
            public Guid[] TimeLineInformationTypes;
            public DateTime TimeLineInformationBeginTime;
            /// <summary>
            /// Bucket width expressed in microseconds; TimeLineInformationGetFromDatabase
            /// multiplies it by 10 to turn it into TimeSpan ticks.
            /// </summary>
            public ITimeDuration TimeLineInformationInterval;
            public int TimeLineInformationCount;
            public object AsyncState;

            public TimeLineInformationGetData(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime,
                ITimeDuration timeLineInformationInterval, int timeLineInformationCount, object asyncState)
            {
                DeviceId = deviceId;
                TimeLineInformationTypes = timeLineInformationTypes;
                TimeLineInformationBeginTime = timeLineInformationBeginTime;
                TimeLineInformationInterval = timeLineInformationInterval;
                TimeLineInformationCount = timeLineInformationCount;
                AsyncState = asyncState;
            }
        }

        /// <summary>
        /// Argument bundle shared by both bookmark search kinds. A from-bookmark search leaves Time
        /// at DateTime.MinValue and a time search leaves FromBookmarkId at Guid.Empty, so each
        /// worker reads only the fields its search needs.
        /// </summary>
        class BookmarkSearchData
        {
            public Guid FromBookmarkId;
            public DateTime Time;
            public TimeSpan TimeLimit;
            public int CountLimit;
            public MediaDeviceType[] DeviceTypes;
            public Guid[] OptDeviceIds;
            public string[] OptUsers;
            public string OptSearchStr;
            public bool SearchHeader;
            public bool SearchDescription;
            public bool SearchReference;
            public bool SearchUser;
            public string HeaderFilter;
            public string DescriptionFilter;
            public object AsyncState;

            /// <summary>
            /// Short form that chains to the full constructor with all four search flags set to
            /// true and both filters empty, the same defaults the short synchronous search
            /// overloads use.
            /// </summary>
            public BookmarkSearchData(Guid fromBookmarkId, DateTime time, TimeSpan timeLimit, int countLimit,
                    MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object asyncState)
                : this(
                    fromBookmarkId, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, true, true, true,
                    true, string.Empty, string.Empty, asyncState)
            {
            }

            public BookmarkSearchData(Guid fromBookmarkId, DateTime time, TimeSpan timeLimit, int countLimit,
                    MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader,
                    bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter,
                    object asyncState)
            {
                FromBookmarkId = fromBookmarkId;
                Time = time;
                TimeLimit = timeLimit;
                CountLimit = countLimit;
                DeviceTypes = deviceTypes;
                OptDeviceIds = optDeviceIds;
                OptUsers = optUsers;
                OptSearchStr = optSearchStr;
                SearchHeader = searchHeader;
                SearchDescription = searchDescription;
                SearchReference = searchReference;
                SearchUser = searchUser;
                HeaderFilter = headerFilter;
                DescriptionFilter = descriptionFilter;
                AsyncState = asyncState;
            }
        }

        /// <summary>
        /// Set by LoginAsync and cleared by Logout. FireAsyncResult checks it, so a queued query
        /// that finishes while logged out has its result dropped instead of raised.
        /// </summary>
        private bool _isLoggedIn;
        /// <summary>
        /// Stamped into every Bookmark built from search results; it stays Guid.Empty until the
        /// ServerId setter assigns a value.
        /// </summary>
        private Guid _serverId = Guid.Empty;
        /// <summary>
        /// Obtained with an 'as' cast in the constructor, so it is null when the application's file
        /// manager is some other type. Custom settings, view groups and system information all go
        /// through it.
        /// </summary>
        private FileManagerOffline _fileManager;
        private BookmarkExportReader _bookmarkReader;
        /// <summary>
        /// Connections are requested by a device's SourceId. The two database queries below hand a
        /// DatabaseConnection back with ReleaseConnection once its responses have been copied.
        /// </summary>
        private ConnectionPool _connectionPool;
        private DatabaseLoaderSettings _settings;
        /// <summary>
        /// Created by GetViewGroupsAsync and replaced on every call to it. The sub-group, view-list
        /// and edit methods dereference it, so GetViewGroupsAsync must have run before any of them.
        /// </summary>
        private ViewGroupSerializationController _viewContainerManager;
        private readonly ILogger _logger;

        /// <summary>
        /// Supplied through SetLookupConfiguration and allowed to be null. Device lookups and the
        /// time-zone property read it, and Dispose disposes it and clears it.
        /// </summary>
        [CanBeNull]
        private IServerConfiguration _serverConfiguration;

        public CommandServiceOffline(ILogger logger)
        {
            _fileManager = Application.ControllerManager.ApplicationController.FileManager as FileManagerOffline;

            _bookmarkReader = new BookmarkExportReader(Application.ControllerManager);

            // The pool's close timeout and active-connection cap come from application
            // configuration. The same timeout is later passed to CloseAll in Logout and Dispose.
            _settings = new DatabaseLoaderSettings();
            _settings.CloseConnectionsTimeoutMs = ClientApplicationConfiguration.OfflineDatabaseConnectionTimeOut;
            _settings.MaxActiveConnections = ClientApplicationConfiguration.OfflineDatabaseMaxActiveConnections;

            _logger = logger;
            // Pooled connections are created by a DatabaseConnectionFactory; the two queries below
            // cast them back to DatabaseConnection.
            ConnectionFactory factory = new DatabaseConnectionFactory();
            _connectionPool = new ConnectionPool(_settings, factory, _logger);
            // Touches the interface events so each is referenced inside the class; no event is
            // raised here.
            DoNothing();
        }

        public event EventHandler<ErrorOccuredEventArgs> ErrorOccurred;

        /// <summary>
        /// Reads each event into a discard. No handler is invoked and the method has no other
        /// effect.
        /// </summary>
        private void DoNothing()
        {
            _ = AsyncResult;
            _ = LoginTokenChangedEvent;
            _ = RestartEvent;
        }

        /// <summary>
        /// Offline mode needs no setup, so the returned task is already complete.
        /// </summary>
        public Task InitializeAsync(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Raises AsyncResult only while logged in and with at least one handler attached. The
        /// result is either the query's data or a CommandAPIException from HandleException.
        /// asyncState is passed back unchanged, so the caller can pair each reply with its request.
        /// </summary>
        protected virtual void FireAsyncResult(object result, object asyncState)
        {
            if (_isLoggedIn && AsyncResult != null)
            {
                AsyncResult(this, new AsyncResultEventArgs(result, asyncState));
            }
        }

        /// <summary>
        /// Turns any failure into a CommandAPIException. A media-storage error keeps its Error
        /// value as the message of a CommandAPIOfflineDatabaseException, and anything else becomes
        /// CommandAPIOfflineUnknownException. Both keep the original as the inner exception;
        /// workers send the result through AsyncResult, while synchronous methods throw it.
        /// </summary>
        private CommandAPIException HandleException(Exception ex)
        {
            if (ex is MediaStorageUtilityException mediaStorageUtilityExceptionEx)
            {
                return new CommandAPIOfflineDatabaseException(mediaStorageUtilityExceptionEx.Error.ToString(), ex);
            }

            return new CommandAPIOfflineUnknownException("Project file exception", ex);
        }

        public event VideoOS.Common.CommandApi.AsyncResultEventHandler AsyncResult;
        public event EventHandler<ServerIdEventArgs> LoginTokenChangedEvent;
        public event EventHandler<RestartEventArgs> RestartEvent;

        /// <summary>
        /// Plain auto-property; nothing in this class reads or sets it.
        /// </summary>
        public Version ServerVersion { get; set; }

        /// <summary>
        /// Null until SetLookupConfiguration supplies a configuration, and null again after
        /// Dispose.
        /// </summary>
        public IServerConfiguration Configuration => _serverConfiguration;

        /// <summary>
        /// No login identity exists offline: credential, token-cache, identity-provider and
        /// authorization members return null, and the user names are empty strings.
        /// </summary>
        public IClientCredentials Credentials => null;

        public ITokenCache IdentityTokenCache => null;

        public IdpInfo IdpInfo => null;

        public string DualAuthorizationId => null;

        public string DomainAndUserName => "";

        public string VMODomainAndUserName => DomainAndUserName;

        public bool IsSlaveServer => false;

        public string LoginToken => "";

        /// <summary>
        /// The setter discards any value and the getter returns null, so
        /// GetMasterSlaveStructureAsync reports a null address.
        /// </summary>
        public Uri ServerAddress
        {
            get => null;
            set { }
        }

        /// <summary>
        /// The only way _serverId changes; bookmark search results carry whatever value it holds
        /// when they are built.
        /// </summary>
        public Guid ServerId
        {
            set => _serverId = value;
            get => _serverId;
        }

        public bool ServerSupportsCache => false;

        /// <summary>
        /// Reports Offline whatever is assigned; the setter ignores its value.
        /// </summary>
        public ServerTypes ServerType
        {
            set { }
            get { return ServerTypes.Offline; }
        }

        /// <summary>
        /// Casts the master server's configuration info to the offline interface and reads its
        /// time-zone id. The null-conditional yields null when that cast fails, but
        /// _serverConfiguration itself must be set before this is read.
        /// </summary>
        public virtual string ServerTimeZoneId =>
            ((IConfigurationInfoOffline)_serverConfiguration.MasterServerInfo.ConfigurationInfo)?.ServerTimeZoneId;

        public Uri ServerCommandServiceUrl { get; set; }
        public Uri ServiceRegistrationServiceUrl { get; set; }
        public Uri ApiGatewayServiceBaseUrl { get; set; }
        /// <summary>
        /// These two members throw when read instead of returning a value.
        /// </summary>
        public bool IsVMOConnected => throw new NotSupportedException();
        public bool CanClientLogin => throw new NotSupportedException();

        /// <summary>
        /// Still images are not served offline: all six JPEG methods, synchronous and asynchronous,
        /// throw NotSupportedException.
        /// </summary>
        public void AsyncJPEGGetAt(Guid deviceId, DateTime time, Object asyncState)
        {
            throw new NotSupportedException();
        }

        public void AsyncJPEGGetAtOrAfter(Guid deviceId, DateTime time, Object asyncState)
        {
            throw new NotSupportedException();
        }

        public void AsyncJPEGGetAtOrBefore(Guid deviceId, DateTime time, Object asyncState)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Of the sequence queries, only the span-limited one is implemented offline; this one and
        /// the other plain and type queries throw.
        /// </summary>
        public void AsyncSequencesGet(Guid deviceId, Object asyncState, Guid sequenceType, DateTime minTime,
            DateTime maxTime, int maxCount)
        {
            throw new NotSupportedException();
        }

        public void AsyncSequencesGetAround(Guid deviceId, Object asyncState, Guid sequenceType, DateTime centerTime,
            int maxCountBefore, int maxCountAfter)
        {
            throw new NotSupportedException();
        }

        public void AsyncSequencesGetAroundWithSpan(Guid deviceId, Object asyncState, Guid sequenceType,
                                                DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore,
                                                TimeSpan maxTimeAfter, int maxCountAfter)
        {
            // Returns at once. The worker runs on a thread-pool thread and answers through
            // AsyncResult with either the entries or a mapped exception.
            ThreadPool.QueueUserWorkItem(AsyncSequencesGetAroundWithSpanWorker,
                new SequencesGetData(
                    deviceId,
                    asyncState,
                    sequenceType,
                    centerTime,
                    maxTimeBefore,
                    maxCountBefore,
                    maxTimeAfter,
                    maxCountAfter));
        }

        public void AsyncSequencesGetTypes(Guid deviceId, Object asyncState)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs on the caller's thread yet still answers through AsyncResult. It reports null after
        /// the setting is stored, or when a null setting leaves nothing to write, and reports the
        /// HandleException result if serialization or saving throws. forceOverride is not read.
        /// </summary>
        public void AsyncSetCustomSettingDataUser(Guid customSettingsId, CustomSettingData customSettingData,
            bool forceOverride, Object asyncState)
        {
            try
            {
                if (customSettingData != null)
                {
                    XmlDocument customSettingDataXml = SerializeCustomSetting(customSettingsId, customSettingData);

                    if (customSettingDataXml != null)
                    {
                        _fileManager.SaveCustomSettingDataUser(customSettingsId, customSettingDataXml);
                    }
                }

                FireAsyncResult(null, asyncState);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState);
            }
        }

        public void AsyncTimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes,
                                                DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval, int timeLineInformationCount,
            object asyncState)
        {
            // Queues the timeline query and returns at once; the reply arrives through AsyncResult
            // with the same asyncState.
            ThreadPool.QueueUserWorkItem(AsyncTimeLineInformationGetWorker,
                new TimeLineInformationGetData(
                    deviceId,
                    timeLineInformationTypes,
                    timeLineInformationBeginTime,
                    timeLineInformationInterval,
                    timeLineInformationCount,
                    asyncState));
        }

        /// <summary>
        /// Closes the pooled connections, then disposes the lookup configuration and clears it, so
        /// Configuration returns null afterwards.
        /// </summary>
        public void Dispose()
        {
            _connectionPool.CloseAll(_settings.CloseConnectionsTimeoutMs);
            _serverConfiguration?.Dispose();
            _serverConfiguration = null;
        }

        /// <summary>
        /// Reads the system information from the project file on the calling thread and wraps it in
        /// an already completed task.
        /// </summary>
        public Task<IConfigurationInfo> GetConfigurationAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(_fileManager.LoadSystemInformation());
        }

        /// <summary>
        /// The task holds null when the file manager has no stored XML for this id; otherwise it
        /// holds the deserialized setting, which can itself be null.
        /// </summary>
        public Task<CustomSetting> GetCustomSettingDataGlobalAsync(Guid customSettingsId, CancellationToken cancellationToken)
        {
            CustomSetting customSetting = null;

            XmlDocument customSettingDataXml = _fileManager.LoadCustomSettingDataGlobal(customSettingsId);

            if (customSettingDataXml != null)
            {
                customSetting = DeserializeCustomSetting(customSettingDataXml);
            }

            return Task.FromResult(customSetting);
        }

        /// <summary>
        /// Same steps as the global lookup, but reads the per-user store.
        /// </summary>
        public Task<CustomSetting> GetCustomSettingDataUser2Async(Guid customSettingsId, CancellationToken cancellationToken)
        {
            CustomSetting customSetting = null;

            XmlDocument customSettingDataXml = _fileManager.LoadCustomSettingDataUser(customSettingsId);

            if (customSettingDataXml != null)
            {
                customSetting = DeserializeCustomSetting(customSettingDataXml);
            }

            return Task.FromResult(customSetting);
        }

        /// <summary>
        /// Reports that view-group info without data is not available; the recursive info query
        /// just below returns a null list.
        /// </summary>
        public virtual bool GetViewGroupInfoWithoutDataIsSupported() => false;

        public Task<IList<ViewGroupDataInfo>> GetViewGroupsRecursiveAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult<IList<ViewGroupDataInfo>>(null);
        }

        /// <summary>
        /// Builds a single root view group, named after the project file and using the fixed
        /// offline root id. Stored XML for that id becomes its data; with no stored XML an empty
        /// group is built instead. The list then seeds a new ViewGroupSerializationController, and
        /// the result comes from that controller.
        /// </summary>
        public Task<IList<ViewGroupData>> GetViewGroupsAsync(CancellationToken cancellationToken)
        {
            XmlSerializer sFormatter = new XmlSerializer(typeof(VideoOS.Shared.ServerAPI.BusinessData.ViewGroupData));
            List<VideoOS.Shared.ServerAPI.BusinessData.ViewGroup> listViewGroups = new List<VideoOS.Shared.ServerAPI.BusinessData.ViewGroup>();

            VideoOS.Shared.ServerAPI.BusinessData.ViewGroupInfo viewGroupInfo =
                new VideoOS.Shared.ServerAPI.BusinessData.ViewGroupInfo();
            viewGroupInfo.Id = VideoOS.RemoteClient.Application.Data.Configuration.ViewGroupManager.OfflineRootViewGroupId;
            viewGroupInfo.Name = Application.ControllerManager.ApplicationController.OfflineManager.ProjectFileName;
            viewGroupInfo.ViewGroupType = VideoOS.Shared.ServerAPI.BusinessData.ViewGroupType.Root;

            XmlDocument viewGroupDataXml =
                _fileManager.LoadViewGroupData(VideoOS.RemoteClient.Application.Data.Configuration.ViewGroupManager.OfflineRootViewGroupId);

            if (viewGroupDataXml != null)
            {
                VideoOS.Shared.ServerAPI.BusinessData.ViewGroupData viewGroupData;
                // Parses the document's InnerXml string instead of the document object; the reader
                // and string reader are closed explicitly inside the using block.
                using (StringReader sQsr = new StringReader(viewGroupDataXml.InnerXml.ToString()))
                {
                    XmlTextReader xmlReader = new XmlTextReader(sQsr);
                    viewGroupData = sFormatter.Deserialize(xmlReader) as VideoOS.Shared.ServerAPI.BusinessData.ViewGroupData;
                    xmlReader.Close();
                    sQsr.Close();
                }

                // When deserialization yields null no group is added, so the controller is built
                // over an empty list.
                if (viewGroupData != null)
                {
                    VideoOS.Shared.ServerAPI.BusinessData.ViewGroup viewGroup = new VideoOS.Shared.ServerAPI.BusinessData.ViewGroup();
                    viewGroup.ViewGroupData = viewGroupData;
                    viewGroup.ViewGroupInfo = viewGroupInfo;
                    listViewGroups.Add(viewGroup);
                }
            }
            else
            {
                // Used when the project has no stored view data: an empty ViewGroup element with
                // DataVersion 1 and XmlVersion 2, under the same root info, gives the controller a
                // root group to edit.
                VideoOS.Shared.ServerAPI.BusinessData.ViewGroup viewGroup = new VideoOS.Shared.ServerAPI.BusinessData.ViewGroup();
                viewGroup.ViewGroupData = new VideoOS.Shared.ServerAPI.BusinessData.ViewGroupData();
                viewGroup.ViewGroupData.DataVersion = 1;
                viewGroup.ViewGroupData.XmlVersion = 2;
                XmlDocument xmlD = new XmlDocument();
                viewGroup.ViewGroupData.ViewGroupDataXml = xmlD.CreateNode(XmlNodeType.Element, "ViewGroup", "");
                viewGroup.ViewGroupInfo = viewGroupInfo;
                listViewGroups.Add(viewGroup);
            }

            // Each call replaces the previous controller with one built from freshly loaded
            // project data.
            _viewContainerManager = new ViewGroupSerializationController(listViewGroups.Cast<IViewGroup>().ToList());

            return Task.FromResult(_viewContainerManager.GetViewGroups());
        }

        /// <summary>
        /// Lookups of a single view or group return null offline; only the list queries and edits
        /// below use the controller.
        /// </summary>
        public Task<ViewGroupData> GetViewGroupAsync(Guid groupId, CancellationToken cancellationToken)
        {
            return Task.FromResult<ViewGroupData>(null);
        }

        public Task<GroupData> GetGroupAsync(Guid groupId, CancellationToken cancellationToken)
        {
            return Task.FromResult<GroupData>(null);
        }

        public Task<IList<GroupData>> GetSubGroupsAsync(Guid groupId, CancellationToken cancellationToken)
        {
            // Needs GetViewGroupsAsync to have created the controller first.
            IList<GroupData> subGroups = _viewContainerManager.GetSubGroups(groupId);
            return Task.FromResult(subGroups);
        }

        public Task<ViewData> GetViewAsync(Guid viewId, CancellationToken cancellationToken)
        {
            return Task.FromResult<ViewData>(null);
        }

        public Task<IList<ViewData>> GetViewsAsync(Guid groupId, CancellationToken cancellationToken)
        {
            IList<ViewData> views = _viewContainerManager.GetViews(groupId);
            return Task.FromResult(views);
        }

        /// <summary>
        /// Each edit changes the controller's in-memory tree, then immediately writes the view
        /// group the controller returns to the project file. After each successful call, the file
        /// therefore matches the controller.
        /// </summary>
        public Task CreateViewAsync(Guid parentId, ViewData viewData, CancellationToken cancellationToken)
        {
            var viewGroup = _viewContainerManager.CreateView(parentId, viewData);

            _fileManager.SaveViewGroupData(viewGroup);

            return Task.CompletedTask;
        }

        public Task CreateGroupAsync(Guid parentId, GroupData groupData, CancellationToken cancellationToken)
        {
            var viewGroup = _viewContainerManager.CreateGroup(parentId, groupData);

            _fileManager.SaveViewGroupData(viewGroup);

            return Task.CompletedTask;
        }

        public Task UpdateGroupAsync(GroupData groupData, CancellationToken cancellationToken)
        {
            var viewGroup = _viewContainerManager.UpdateGroup(groupData);

            _fileManager.SaveViewGroupData(viewGroup);

            return Task.CompletedTask;
        }

        public Task UpdateViewAsync(ViewData viewData, CancellationToken cancellationToken)
        {
            var viewGroup = _viewContainerManager.UpdateView(viewData);

            _fileManager.SaveViewGroupData(viewGroup);

            return Task.CompletedTask;
        }

        /// <summary>
        /// parentId is not used; the controller finds the view by its id alone.
        /// </summary>
        public Task DeleteViewAsync(Guid parentId, Guid id, CancellationToken cancellationToken)
        {
            var viewGroup = _viewContainerManager.DeleteView(id);

            _fileManager.SaveViewGroupData(viewGroup);
            return Task.CompletedTask;
        }

        public Task DeleteGroupAsync(Guid id, CancellationToken cancellationToken)
        {
            var viewGroup = _viewContainerManager.DeleteGroup(id);

            _fileManager.SaveViewGroupData(viewGroup);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Every overall permission is granted offline, whatever namespace or action is asked for.
        /// </summary>
        public bool HasOverallPermission(Guid securityNamespace, string securityAction)
        {
            return true;
        }

        /// <summary>
        /// Only the predefined layouts are returned; nothing stored in the project is read.
        /// </summary>
        public List<ViewLayoutData> GetViewLayouts()
        {
            List<ViewLayoutData> viewLayouts = ViewLayoutHelper.CreatePredefinedViewLayoutData();
            return viewLayouts;
        }

        public IJPEGData JPEGGetAt(Guid deviceId, DateTime time)
        {
            throw new NotSupportedException();
        }

        public IJPEGData JPEGGetAtOrAfter(Guid deviceId, DateTime time)
        {
            throw new NotSupportedException();
        }

        public IJPEGData JPEGGetAtOrBefore(Guid deviceId, DateTime time)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Marks the session as logged in, which allows AsyncResult to fire. instanceId is not
        /// checked, and the result is a default LoginResult.
        /// </summary>
        public Task<LoginResult> LoginAsync(Guid instanceId, CancellationToken cancellationToken)
        {
            _isLoggedIn = true;
            return Task.FromResult(new LoginResult());
        }

        /// <summary>
        /// Clears the login flag first, so queued workers that finish later drop their results,
        /// then closes the pooled connections. Unlike Dispose, it keeps the lookup configuration.
        /// </summary>
        public void Logout()
        {
            _isLoggedIn = false;
            _connectionPool.CloseAll(_settings.CloseConnectionsTimeoutMs);
        }

        public ISequenceEntry[] SequencesGet(Guid deviceId, Guid sequenceType, DateTime minTime, DateTime maxTime,
            int maxCount)
        {
            throw new NotSupportedException();
        }

        public ISequenceEntry[] SequencesGetAround(Guid deviceId, Guid sequenceType, DateTime centerTime,
            int maxCountBefore, int maxCountAfter)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Synchronous counterpart of the queued sequence query. It checks the device here as well
        /// as inside SequencesGetFromDatabase and returns null when the id is not an offline
        /// device. Any failure is rethrown as the mapped CommandAPIException.
        /// </summary>
        public ISequenceEntry[] SequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime,
                                                                TimeSpan maxTimeBefore, int maxCountBefore,
                                                                TimeSpan maxTimeAfter, int maxCountAfter)
        {
            try
            {
                // With no lookup configuration set, this dereference throws, and the catch
                // rethrows it as a CommandAPIOfflineUnknownException.
                IOfflineDevice device = Configuration.GetDevice(deviceId) as IOfflineDevice;
                if (device != null)
                {
                    SequencesGetData sequencesGetData = new SequencesGetData(
                        deviceId,
                        null,
                        sequenceType,
                        centerTime,
                        maxTimeBefore,
                        maxCountBefore,
                        maxTimeAfter,
                        maxCountAfter);

                    return SequencesGetFromDatabase(sequencesGetData);
                }
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

            return null;
        }

        public ISequenceType[] SequencesGetTypes(Guid deviceId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Success is reported only when the setting is non-null, serializes, and the file manager
        /// reports the save succeeded. Every other case returns UnspecifiedError.
        /// </summary>
        public Task<SetCustomSettingResultType> SetCustomSettingDataGlobalAsync(Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride, CancellationToken cancellationToken)
        {
            if (customSettingData != null)
            {
                XmlDocument customSettingDataXml = SerializeCustomSetting(customSettingsId, customSettingData);

                if (customSettingDataXml != null)
                {
                    if (_fileManager.SaveCustomSettingDataGlobal(customSettingsId, customSettingDataXml))
                    {
                        return Task.FromResult(SetCustomSettingResultType.Success);
                    }
                }
            }

            return Task.FromResult(SetCustomSettingResultType.UnspecifiedError);
        }

        /// <summary>
        /// Same steps as the global setter, against the per-user store; forceOverride and the token
        /// are not read.
        /// </summary>
        public Task<SetCustomSettingResultType> SetCustomSettingDataUser2Async(Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride, CancellationToken cancellationToken)
        {
            if (customSettingData != null)
            {
                XmlDocument customSettingDataXml = SerializeCustomSetting(customSettingsId, customSettingData);

                if (customSettingDataXml != null)
                {
                    if (_fileManager.SaveCustomSettingDataUser(customSettingsId, customSettingDataXml))
                    {
                        return Task.FromResult(SetCustomSettingResultType.Success);
                    }
                }
            }

            return Task.FromResult(SetCustomSettingResultType.UnspecifiedError);
        }

        /// <summary>
        /// Stores the configuration used for device resolution and the time zone. Null is accepted
        /// and clears it; the previous value is simply overwritten.
        /// </summary>
        public void SetLookupConfiguration([CanBeNull] IServerConfiguration serverConfiguration)
        {
            _serverConfiguration = serverConfiguration;
        }

        public void StopTokenRefresh()
        {
        }

        /// <summary>
        /// Queries the database directly on the caller's thread. The null AsyncState is never used
        /// on this path, and failures are rethrown as mapped exceptions.
        /// </summary>
        public ITimeLineInformationData[] TimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes,
                                                                        DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval,
                                                                        int timeLineInformationCount)
        {
            try
            {
                return TimeLineInformationGetFromDatabase(new TimeLineInformationGetData(
                    deviceId,
                    timeLineInformationTypes,
                    timeLineInformationBeginTime,
                    timeLineInformationInterval,
                    timeLineInformationCount,
                    null));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        public void RegisterPluginIntegrations(IEnumerable<PluginDefinition> pluginDefinitions)
        {
        }

        /// <summary>
        /// Fixed product description: the name Offline with version 1.0.0.
        /// </summary>
        public Task<ProductInfo> GetProductInfoAsync(CancellationToken cancellationToken)
        {
            IProductInfo productInfo = new VideoOS.Shared.ServerAPI.BusinessData.ProductInfo();
            productInfo.ProductName = "Offline";
            productInfo.MajorVersion = "1";
            productInfo.MinorVersion = "0";
            productInfo.ServiceVersion = "0";
            return Task.FromResult(new ProductInfo(productInfo));
        }

        /// <summary>
        /// Wraps the data in a new CustomSetting whose info carries only the id, an empty user and
        /// DateTime.MinValue, and copies only the XML and data version from the input. It
        /// serializes into memory with an empty namespace map, which keeps the default xsi and xsd
        /// declarations off the root. The bytes are then loaded back as an XmlDocument; a null
        /// input gives null.
        /// </summary>
        internal static XmlDocument SerializeCustomSetting(Guid customSettingsId, CustomSettingData customSettingData)
        {
            if (customSettingData != null)
            {
                XmlSerializerNamespaces xmlnsEmpty = new XmlSerializerNamespaces();
                xmlnsEmpty.Add("", "");

                CustomSettingInfo customSettingInfo = new CustomSettingInfo();
                customSettingInfo.Id = customSettingsId;
                customSettingInfo.LastModifiedUser = string.Empty;
                customSettingInfo.LastModifiedTime = DateTime.MinValue;

                CustomSetting customSetting = new CustomSetting();
                CustomSettingData data = new CustomSettingData();
                data.CustomSettingDataXml = customSettingData.CustomSettingDataXml;
                data.DataVersion = customSettingData.DataVersion;
                customSetting.CustomSettingData = data;
                customSetting.CustomSettingInfo = customSettingInfo;

                XmlSerializer sFormatter = new XmlSerializer(typeof(CustomSetting));
                XmlDocument xmlDocument;
                using (var ms = new MemoryStream())
                {
                    sFormatter.Serialize(ms, customSetting, xmlnsEmpty);
                    // Rewinds the stream so Load reads from the first byte; after Serialize the
                    // stream sits at its end.
                    ms.Position = 0;

                    xmlDocument = new XmlDocument();
                    xmlDocument.Load(ms);
                }

                return xmlDocument;
            }

            return null;
        }

        /// <summary>
        /// Inverse of SerializeCustomSetting: deserializes the document's InnerXml through a text
        /// reader. Returns null when the document is null or its root does not deserialize to a
        /// CustomSetting.
        /// </summary>
        internal static CustomSetting DeserializeCustomSetting(XmlDocument xd)
        {
            if (xd != null && xd.InnerXml != null)
            {
                XmlSerializer sFormatter = new XmlSerializer(typeof(CustomSetting));

                StringReader sQsr = new StringReader(xd.InnerXml.ToString());

                XmlTextReader xmlReader = new XmlTextReader(sQsr);

                CustomSetting customSetting = sFormatter.Deserialize(xmlReader) as CustomSetting;

                xmlReader.Close();
                sQsr.Close();

                if (customSetting != null)
                {
                    return customSetting;
                }
            }

            return null;
        }

        /// <summary>
        /// Thread-pool body for from-bookmark searches. A state of any other type ends the worker
        /// without raising AsyncResult. Otherwise it runs the synchronous search and fires either
        /// the bookmarks, possibly null, or the mapped exception.
        /// </summary>
        private void AsyncBookmarkSearchFromBookmarkWorker(object state)
        {
            if (!(state is BookmarkSearchData bookmarkSearchData))
            {
                return;
            }

            try
            {
                Bookmark[] bookmarks = BookmarkSearchFromBookmark(bookmarkSearchData.FromBookmarkId,
                    bookmarkSearchData.TimeLimit, bookmarkSearchData.CountLimit, bookmarkSearchData.DeviceTypes,
                    bookmarkSearchData.OptDeviceIds, bookmarkSearchData.OptUsers, bookmarkSearchData.OptSearchStr,
                    bookmarkSearchData.SearchHeader, bookmarkSearchData.SearchDescription, bookmarkSearchData.SearchReference,
                    bookmarkSearchData.SearchUser, bookmarkSearchData.HeaderFilter, bookmarkSearchData.DescriptionFilter);

                FireAsyncResult(bookmarks, bookmarkSearchData.AsyncState);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), bookmarkSearchData.AsyncState);
            }
        }

        /// <summary>
        /// Queues a from-bookmark search with the default flags and filters. Time is
        /// DateTime.MinValue because this search starts from the bookmark id.
        /// </summary>
        public void AsyncBookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit,
            MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
            Object asyncState)
        {
            ThreadPool.QueueUserWorkItem(AsyncBookmarkSearchFromBookmarkWorker,
                new BookmarkSearchData(
                    fromBookmarkId,
                    DateTime.MinValue,
                    timeLimit,
                    countLimit,
                    deviceTypes,
                    optDeviceIds,
                    optUsers,
                    optSearchStr,
                    asyncState));
        }

        /// <summary>
        /// Same as the short overload, but the caller chooses which fields to search and the header
        /// and description filters.
        /// </summary>
        public void AsyncBookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit,
            MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
            string headerFilter, string descriptionFilter, Object asyncState)
        {
            ThreadPool.QueueUserWorkItem(AsyncBookmarkSearchFromBookmarkWorker,
                new BookmarkSearchData(
                    fromBookmarkId,
                    DateTime.MinValue,
                    timeLimit,
                    countLimit,
                    deviceTypes,
                    optDeviceIds,
                    optUsers,
                    optSearchStr,
                    searchHeader,
                    searchDescription,
                    searchReference,
                    searchUser,
                    headerFilter,
                    descriptionFilter,
                    asyncState));
        }

        /// <summary>
        /// Thread-pool body for time-based searches; it follows the same pattern as the
        /// from-bookmark worker.
        /// </summary>
        private void AsyncBookmarkSearchTimeWorker(object state)
        {
            if (!(state is BookmarkSearchData bookmarkSearchData))
            {
                return;
            }

            try
            {
                Bookmark[] bookmarks = BookmarkSearchTime(bookmarkSearchData.Time, bookmarkSearchData.TimeLimit,
                    bookmarkSearchData.CountLimit, bookmarkSearchData.DeviceTypes,
                    bookmarkSearchData.OptDeviceIds,
                    bookmarkSearchData.OptUsers, bookmarkSearchData.OptSearchStr,
                    bookmarkSearchData.SearchHeader, bookmarkSearchData.SearchDescription, bookmarkSearchData.SearchReference,
                    bookmarkSearchData.SearchUser, bookmarkSearchData.HeaderFilter, bookmarkSearchData.DescriptionFilter);

                FireAsyncResult(bookmarks, bookmarkSearchData.AsyncState);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), bookmarkSearchData.AsyncState);
            }
        }

        /// <summary>
        /// Guid.Empty fills the bookmark id, which time searches do not use.
        /// </summary>
        public void AsyncBookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit,
            MediaDeviceType[] deviceTypes, Guid[] optDeviceIds,
            string[] optUsers, string optSearchStr,
            Object asyncState)
        {
            ThreadPool.QueueUserWorkItem(AsyncBookmarkSearchTimeWorker,
                new BookmarkSearchData(
                    Guid.Empty,
                    time,
                    timeLimit,
                    countLimit,
                    deviceTypes,
                    optDeviceIds,
                    optUsers,
                    optSearchStr,
                    asyncState));
        }

        public void AsyncBookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit,
            MediaDeviceType[] deviceTypes, Guid[] optDeviceIds,
            string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
            string headerFilter, string descriptionFilter,
            Object asyncState)
        {
            ThreadPool.QueueUserWorkItem(AsyncBookmarkSearchTimeWorker,
                new BookmarkSearchData(
                    Guid.Empty,
                    time,
                    timeLimit,
                    countLimit,
                    deviceTypes,
                    optDeviceIds,
                    optUsers,
                    optSearchStr,
                    searchHeader,
                    searchDescription,
                    searchReference,
                    searchUser,
                    headerFilter,
                    descriptionFilter,
                    asyncState));
        }

        /// <summary>
        /// Returns a new helper instance on every call.
        /// </summary>
        public IConfigurationHelper CreateConfigurationHelper()
        {
            return new ConfigurationHelperSvc();
        }

        public Task<VerifyApiGatewayUrlResult> VerifyApiGatewayUrlAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Audit entries are discarded offline, and the audit settings query below returns null.
        /// </summary>
        public Task WriteAuditLogAsync(
            string logLevel,
            string resourceId,
            string resourceName,
            string resourceType,
            string resourceLocation,
            string userCredentials,
            string auditType,
            string accessGranted,
            string logType,
            string logEntryId,
            string description,
            CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task<AuditLogSettings> GetAuditLogSettingsAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult<AuditLogSettings>(null);
        }

        /// <summary>
        /// Adapting from another command service, and activating video-wall presets, are not
        /// supported offline and throw.
        /// </summary>
        public Task AdaptAsync([NotNull] ICommandService commandService, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        public Task ActivatePresetAsync(Guid videoWallId, Guid presetId, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// GIS position, icon, short-name and coverage updates for microphones, inputs, outputs and
        /// cameras are accepted and discarded; nothing is written to the project file.
        /// </summary>
        public Task UpdateMicrophonePositionAsync(Guid microphoneId, string gisPoint, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task UpdateMicrophoneIconAsync(Guid microphoneId, int icon, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task UpdateInputPositionAsync(Guid inputId, string gisPoint, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task UpdateInputIconAsync(Guid inputId, int icon, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task UpdateOutputPositionAsync(Guid outputId, string gisPoint, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task UpdateOutputIconAsync(Guid outputId, int icon, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task UpdateCameraPositionAsync(Guid cameraId, string gisPoint, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task UpdateCameraShortNameAsync(Guid cameraId, string shortName, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task UpdateCameraIconAsync(Guid cameraId, int icon, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public void UpdateCameraCoverageDirection(Guid cameraId, double coverageDirection)
        {
        }

        public void UpdateCameraCoverageDepth(Guid cameraId, double coverageDepth)
        {
        }

        public void UpdateCameraCoverageFieldOfView(Guid cameraId, double coverageFieldOfView)
        {
        }

        public void UpdateCameraCoverage(Guid cameraId, double direction, double depth, double fieldOfView)
        {
        }

        /// <summary>
        /// Lifting privacy masks is never permitted offline, in either overload.
        /// </summary>
        public bool HasLiftPrivacyMaskPermission()
        {
            return false;
        }

        public bool HasLiftPrivacyMaskPermission(bool useHttps, ITokenCache tokenCache)
        {
            return false;
        }

        /// <summary>
        /// Patrolling profiles do not exist offline: queries and updates return null and deletion
        /// does nothing.
        /// </summary>
        public ReadOnlyCollection<IPatrollingProfile> GetPatrollingProfiles(Guid deviceId)
        {
            return null;
        }

        public IPatrollingProfile CreatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            return null;
        }

        public void DeletePatrollingProfile(Guid patrollingProfileId)
        {
        }

        public IPatrollingProfile UpdatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            return null;
        }

        /// <summary>
        /// These bookmark, event, I/O, matrix and multicast requests return without raising
        /// AsyncResult, so a caller waiting on its asyncState receives no reply.
        /// </summary>
        public void AsyncBookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, Object asyncState)
        {
        }

        public void AsyncBookmarkDelete(Guid bookmarkId, Object asyncState)
        {
        }

        public void AsyncBookmarkGet(Guid bookmarkId, Object asyncState)
        {
        }

        public void AsyncBookmarkGetNewReference(Guid deviceId, bool live, Object asyncState)
        {
        }

        public void AsyncBookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, Object asyncState)
        {
        }

        public void AsyncEventTrigger(Guid eventId, Object asyncState)
        {
        }

        public void AsyncEventTriggerWithMetadata(Guid eventId, KeyValue[] metadata, Object asyncState)
        {
        }

        public void AsyncInputGetState(Guid outputDeviceId, Object asyncState)
        {
        }

        public void AsyncMatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId, Object asyncState)
        {
        }

        public void AsyncMulticastContinue(Guid[] deviceIds, Guid[] sessionIds, Object asyncState)
        {
        }

        public void AsyncMulticastStart(Guid[] deviceIds, Object asyncState)
        {
        }

        public void AsyncMulticastStop(Guid[] deviceIds, Guid[] sessionIds, Object asyncState)
        {
        }

        public void AsyncOutputActivate(Guid outputDeviceId, Object asyncState)
        {
        }

        public void AsyncOutputDeactivate(Guid outputDeviceId, Object asyncState)
        {
        }

        public void AsyncOutputGetState(Guid outputDeviceId, Object asyncState)
        {
        }

        public void AsyncOutputTrigger(Guid outputDeviceId, TimeSpan duration, Object asyncState)
        {
        }

        /// <summary>
        /// Preset requests of the Async form do nothing and raise no AsyncResult.
        /// </summary>
        public void AsyncPresetGetList(Guid deviceId, Object asyncState)
        {
        }

        public void AsyncPresetMoveTo(Guid deviceId, string presetName, Object asyncState)
        {
        }

        public void AsyncPresetSet(Guid deviceId, string presetName, Object asyncState)
        {
        }

        public void AsyncPresetsGet(Guid deviceId, Object asyncState)
        {
        }

        public void AsyncPresetCreate(Guid deviceId, string presetName, Object asyncState)
        {
        }

        public void AsyncPresetUpdateName(Guid deviceId, Guid presetId, string newPresetName, Object asyncState)
        {
        }

        public void AsyncPresetUpdatePosition(Guid deviceId, Guid presetId, Object asyncState)
        {
        }

        public void AsyncPresetDelete(Guid deviceId, Guid presetId, Object asyncState)
        {
        }

        public void AsyncPresetsOrder(Guid deviceId, Guid[] presetIds, Object asyncState)
        {
        }

        /// <summary>
        /// PTZ movement, session and patrolling requests of the Async form do nothing and raise no
        /// AsyncResult.
        /// </summary>
        public void AsyncPTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom, Object asyncState)
        {
        }

        public void AsyncPTZGetAbsolutePosition(Guid deviceId, Object asyncState)
        {
        }

        public void AsyncPTZMoveAbsolute(Guid deviceId, IPTZArgs ptzArgs, Object asyncState)
        {
        }

        public void AsyncPTZMoveHome(Guid deviceId, Object asyncState)
        {
        }

        public void AsyncPTZMoveRelative(Guid deviceId, IPTZArgs ptzArgs, Object asyncState)
        {
        }

        public void AsyncPTZMoveStart(Guid deviceId, IPTZArgs ptzArgs, Object asyncState)
        {
        }

        public void AsyncPTZMoveStop(Guid deviceId, Object asyncState)
        {
        }

        public void AsyncPTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right, Object asyncState)
        {
        }

        public void AsyncPTZSendDriverCommand(Guid deviceId, IPTZArgs ptzArgs, string command, Object asyncState)
        {
        }

        /// <summary>
        /// responseAction is never called, so a caller waiting on it gets no response.
        /// </summary>
        public void AsyncSendDriverCommandWithResponse(Guid cameraGuid, string command, string parameter, Action<string, object> responseAction, object userState)
        {
        }

        public void AsyncPTZReserveSession(Guid deviceId, Object asyncState)
        {
        }

        public void AsyncPTZPausePatrollingSession(Guid deviceId, Object asyncState)
        {
        }

        public void AsyncPTZReleaseSession(Guid deviceId, Object asyncState)
        {
        }

        public void AsyncPTZGetSessionInfo(Guid deviceId, Object asyncState)
        {
        }

        public void AsyncPTZStartPatrollingProfile(Guid deviceId, Guid patrollingProfileId, Object asyncState)
        {
        }

        public void AsyncPTZStopManualPatrollingProfile(Guid deviceId, Guid patrollingProfileId, Object asyncState)
        {
        }

        /// <summary>
        /// Smart search and recording requests of the Async form do nothing offline.
        /// </summary>
        public void AsyncSmartSearchCancel(Guid deviceId, Guid smartSearchId, Object asyncState)
        {
        }

        public void AsyncSmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch, Object asyncState)
        {
        }

        public void AsyncSmartSearchGetStatus(Guid deviceId, Guid smartSearchId, Object asyncState)
        {
        }

        public void AsyncSmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, ITimeDuration searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize, Object asyncState)
        {
        }

        public void AsyncStartRecording(Guid deviceId, long recordingTimeMicroSeconds, Object asyncState)
        {
        }

        public void AsyncIsManualRecording(Guid[] deviceIds, Object asyncState)
        {
        }

        public void AsyncStartManualRecording(Guid[] deviceIds, Object asyncState)
        {
        }

        public void AsyncStopManualRecording(Guid[] deviceIds, Object asyncState)
        {
        }

        /// <summary>
        /// Restricted-media requests do nothing: the Async forms raise no result, and the
        /// synchronous forms return null.
        /// </summary>
        public void AsyncRestrictedMediaCreate(Guid restrictedMediaID, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd, Object asyncState)
        {
        }

        public RestrictedMediaResult RestrictedMediaCreate(Guid restrictedMediaID, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            return null;
        }

        public void AsyncRestrictedMediaQueryAll(Object asyncState)
        {
        }

        public ReadOnlyCollection<RestrictedMedia> RestrictedMediaQueryAll()
        {
            return null;
        }

        public void AsyncRestrictedMediaUpdate(Guid restrictedMediaId, Guid[] devicesToAdd, Guid[] devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd, Object asyncState)
        {
        }

        public RestrictedMediaResult RestrictedMediaUpdate(Guid restrictedMediaId, Guid[] devicesToAdd, Guid[] devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            return null;
        }

        public void AsyncRestrictedMediaDelete(Guid restrictedMediaID, Object asyncState)
        {
        }

        public RestrictedMediaResult RestrictedMediaDelete(Guid restrictedMediaID)
        {
            return null;
        }

        public void AsyncRestrictedMediaLiveModeEnter(Guid[] devices, DateTime timeStart, Object asyncState)
        {
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] devices, DateTime timeStart)
        {
            return null;
        }

        public void AsyncRestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd, Object asyncState)
        {
        }

        public RestrictedMediaResult RestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            return null;
        }

        public void AsyncRestrictedMediaLiveQueryAll(Object asyncState)
        {
        }

        public ReadOnlyCollection<RestrictedMediaLive> RestrictedMediaLiveQueryAll()
        {
            return null;
        }

        public void AsyncRestrictedMediaLiveUpdate(Guid[] devices, DateTime timeStart, Object asyncState)
        {
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] devices, DateTime timeStart)
        {
            return null;
        }

        public void AsyncRestrictedMediaLiveDelete(Guid[] guids, Object asyncState)
        {
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] devices)
        {
            return null;
        }



        /// <summary>
        /// Bookmarks can be searched offline but not created, fetched or changed; these members
        /// return null or do nothing.
        /// </summary>
        public Bookmark BookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            return null;
        }

        public void BookmarkDelete(Guid bookmarkId)
        {
        }

        public Bookmark BookmarkGet(Guid bookmarkId)
        {
            return null;
        }

        public BookmarkReference BookmarkGetNewReference(Guid deviceId, bool live)
        {
            return null;
        }

        /// <summary>
        /// Searches every field with no filters by passing true for all four flags and empty
        /// filters.
        /// </summary>
        public Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            return BookmarkSearchFromBookmark(fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, true, true, true, true, string.Empty, string.Empty);
        }


        /// <summary>
        /// Delegates the search to the export reader and wraps each bookmark it finds with
        /// _serverId, keeping their order; for example, three found bookmarks give a three-element
        /// array. A null reader result stays null, and an empty one gives an empty array.
        /// </summary>
        public Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            VideoOS.Common.Proxy.Server.WCF.Bookmark[] foundBookmarks =
                _bookmarkReader.BookmarkSearchFromBookmark(fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr,
                    searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);

            Bookmark[] bookmarks = null;
            if (foundBookmarks != null)
            {
                bookmarks = new Bookmark[foundBookmarks.Length];
                for (int i = 0; i < bookmarks.Length; i++)
                {
                    bookmarks[i] = new Bookmark(_serverId, foundBookmarks[i]);
                }
            }

            return bookmarks;
        }

        /// <summary>
        /// Time search with every field searched and no filters.
        /// </summary>
        public Bookmark[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            return BookmarkSearchTime(time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, true, true, true, true, string.Empty, string.Empty);
        }

        /// <summary>
        /// Same conversion as the from-bookmark search, with the reader searching from a point in
        /// time instead.
        /// </summary>
        public Bookmark[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            VideoOS.Common.Proxy.Server.WCF.Bookmark[] foundBookmarks =
                _bookmarkReader.BookmarkSearchTime(time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr,
                    searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);

            Bookmark[] bookmarks = null;
            if (foundBookmarks != null)
            {
                bookmarks = new Bookmark[foundBookmarks.Length];
                for (int i = 0; i < bookmarks.Length; i++)
                {
                    bookmarks[i] = new Bookmark(_serverId, foundBookmarks[i]);
                }
            }

            return bookmarks;
        }

        public Bookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            return null;
        }

        /// <summary>
        /// Video-wall view and monitor changes complete at once without doing anything.
        /// </summary>
        public Task ChangeViewLayoutAsync(Guid videoWallId, Guid monitorId, Guid layoutId, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// No version check is made offline; the task holds null.
        /// </summary>
        public Task<ServerAPISmartClientVersion> CheckSmartClientVersionAsync(int major, int minor, string revision, CancellationToken cancellationToken)
        {
            return Task.FromResult<ServerAPISmartClientVersion>(null);
        }

        /// <summary>
        /// Reports offline unconditionally.
        /// </summary>
        public Task<bool> IsOnlineAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(false);
        }

        public Task ClearViewAsync(Guid videoWallId, Monitor monitor, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task ClearViewItemAsync(Guid videoWallId, Monitor monitor, int position, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task SetMonitorStateAsync(Guid videoWallId, Guid monitorId, string xmlState, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public void EventTrigger(Guid eventId)
        {
        }

        public Task<ClientProfile> GetClientProfileAsync(bool withSetting, CancellationToken cancellationToken)
        {
            return Task.FromResult<ClientProfile>(null);
        }

        /// <summary>
        /// Builds server info from the offline values: an empty id and name, the null ServerAddress
        /// and the ServerType Offline.
        /// </summary>
        public Task<IServerInfo> GetMasterSlaveStructureAsync(CancellationToken cancellationToken)
        {
            IServerInfo info = new ServerInfo(Guid.Empty, string.Empty, ServerAddress, ServerType);
            return Task.FromResult(info);
        }

        /// <summary>
        /// Fixed values: protocol version 0 and server version 1; the async forms wrap the
        /// synchronous ones.
        /// </summary>
        public int GetProtocolVersion()
        {
            return 0;
        }

        public Task<int> GetProtocolVersionAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(GetProtocolVersion());
        }

        public int GetServerVersion()
        {
            return 1;
        }

        public Task<int> GetServerVersionAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(GetServerVersion());
        }

        /// <summary>
        /// Service registration does not exist offline: the data query returns null and the service
        /// list is null.
        /// </summary>
        public Task<string> GetServiceRegistrationServiceDataAsync(ServiceInfo serviceInfo, CancellationToken cancellationToken)
        {
            return Task.FromResult(default(string));
        }

        public Task<ServiceInfo[]> GetServiceRegistrationServicesAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult<ServiceInfo[]>(null);
        }

        /// <summary>
        /// License, feature-parameter, dashboard and failover queries return null.
        /// </summary>
        public Task<SystemLicenseInfo> GetSystemLicenseInfoAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult<SystemLicenseInfo>(null);
        }

        public string GetFeatureParameterValue(string featureName, string parameterName)
        {
            return null;
        }

        public List<ISystemDashboard> GetSystemDashboards()
        {
            return null;
        }

        public List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByIds(string[] ids)
        {
            return null;
        }

        public List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByTypes(string[] types)
        {
            return null;
        }

        public IEnumerable<FailoverServerInfo> GetAllFailoverServers()
        {
            return null;
        }

        /// <summary>
        /// Video-wall lookups return default values, which is null for these types.
        /// </summary>
        public Task<VideoWall> GetVideoWallAsync(Guid id, CancellationToken cancellationToken)
        {
            return Task.FromResult(default(VideoWall));
        }

        public Task<Monitor> GetVideoWallMonitorAsync(Guid videoWallId, Guid monitorId, CancellationToken cancellationToken)
        {
            return Task.FromResult(default(Monitor));
        }

        public Task<VideoOS.RemoteClient.Data.VideoWall.Preset> GetVideoWallPresetAsync(VideoWall videoWall, Guid presetId, CancellationToken cancellationToken)
        {
            return Task.FromResult(default(VideoOS.RemoteClient.Data.VideoWall.Preset));
        }

        public Task<List<VideoWall>> GetVideoWallsAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult<List<VideoWall>>(null);
        }

        /// <summary>
        /// I/O state queries return the type's default value, and output commands do nothing.
        /// </summary>
        public IOState InputGetState(Guid outputDeviceId)
        {
            return default(IOState);
        }

        public void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId)
        {
        }

        public void OutputActivate(Guid outputDeviceId)
        {
        }

        public void OutputDeactivate(Guid outputDeviceId)
        {
        }

        public IOState OutputGetState(Guid outputDeviceId)
        {
            return default(IOState);
        }

        public void OutputTrigger(Guid outputDeviceId, TimeSpan duration)
        {
        }

        /// <summary>
        /// No preset names are known offline, and moving to or setting a preset does nothing.
        /// </summary>
        public string[] PresetGetList(Guid deviceId)
        {
            return null;
        }

        public void PresetMoveTo(Guid deviceId, string presetName)
        {
        }

        public void PresetSet(Guid deviceId, string presetName)
        {
        }

        public ReadOnlyCollection<Preset> PresetsGet(Guid deviceId)
        {
            // An empty ReadOnlyCollection cannot wrap a null list, so it wraps an empty list
            // instead.
            return new ReadOnlyCollection<Preset>(new List<Preset>());
        }

        /// <summary>
        /// Returns Guid.Empty; no preset is stored.
        /// </summary>
        public Guid PresetCreate(Guid deviceId, string presetName)
        {
            return Guid.Empty;
        }

        public void PresetUpdateName(Guid deviceId, Guid presetId, string newPresetName)
        {
        }

        public void PresetUpdatePosition(Guid deviceId, Guid presetId)
        {
        }

        public void PresetDelete(Guid deviceId, Guid presetId)
        {
        }

        public void PresetsOrder(Guid deviceId, Guid[] presetIds)
        {
        }

        public void PTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom)
        {
        }

        /// <summary>
        /// PTZ position and session queries return null; the movement commands do nothing.
        /// </summary>
        public IPTZArgs PTZGetAbsolutePosition(Guid deviceId)
        {
            return null;
        }

        public void PTZMoveAbsolute(Guid deviceId, IPTZArgs ptzArgs)
        {
        }

        public void PTZMoveHome(Guid deviceId)
        {
        }

        public void PTZMoveRelative(Guid deviceId, IPTZArgs ptzArgs)
        {
        }

        public void PTZMoveStart(Guid deviceId, IPTZArgs ptzArgs)
        {
        }

        public void PTZMoveStop(Guid deviceId)
        {
        }

        public void PTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top,
            double right, double bottom)
        {
        }

        public void PTZReserveSession(Guid deviceId)
        {
        }

        public void PTZReleaseSession(Guid deviceId)
        {
        }

        public IPtzSessionInfo PTZGetSessionInfo(Guid deviceId)
        {
            return null;
        }

        public void PTZStartPatrollingProfile(Guid deviceId, Guid patrollingProfileId)
        {
        }

        public void PTZStopManualPatrollingProfile(Guid deviceId, Guid patrollingProfileId)
        {
        }

        /// <summary>
        /// Throws CommandAPIInternalException instead of NotSupportedException, so handlers written
        /// only for NotSupportedException will not catch it.
        /// </summary>
        public Change[] QueryChanges(DateTime changesFrom)
        {
            throw new CommandAPIInternalException("QueryChanges is not supported in offline");
        }

        /// <summary>
        /// No recorder failover information exists offline.
        /// </summary>
        public RecorderFailoverInfo QueryRecorderInfo(Guid recorderID)
        {
            return null;
        }

        public Task SetViewAsync(Guid videoWallId, Monitor monitor, Guid viewId, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task SetViewItemOnMonitorAsync(Guid videoWallId, Guid monitorId, string viewItemXml, int position, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public void SmartSearchCancel(Guid deviceId, Guid smartSearchId)
        {
        }

        public ISmartSearchResult SmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch)
        {
            return null;
        }

        public ISmartSearchStatus SmartSearchGetStatus(Guid deviceId, Guid smartSearchId)
        {
            return null;
        }

        /// <summary>
        /// Returns Guid.Empty and starts no search; the status and result queries above return
        /// null.
        /// </summary>
        public Guid SmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity,
            ITimeDuration searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize)
        {
            return Guid.Empty;
        }

        public Task UpdateMonitorAsync(Guid videoWallId, Monitor monitor, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task UpdateMonitorViewAndStateAsync(Guid videoWallId, Monitor monitor, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task UpdateVideoWallAsync(VideoWall videoWall, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task UpdateVideoWallPresetAsync(Guid videoWallId, VideoOS.RemoteClient.Data.VideoWall.Preset preset, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Edge retrieval is unavailable: creating or fetching a task yields null, and stopping one
        /// completes at once.
        /// </summary>
        public Task<IEdgeRetrievalTask> CreateEdgeRetrievalTaskAsync(Guid deviceId, Guid recorderId, DateTime startTime,
            DateTime endTime, string metadata, CancellationToken cancellationToken)
        {
            return Task.FromResult<IEdgeRetrievalTask>(null);
        }

        public Task<IEnumerable<IEdgeRetrievalTask>> GetAllEdgeRetrievalTasksAsync(CancellationToken cancellationToken)
        {
            // An empty list rather than null, so callers can enumerate the result directly.
            return Task.FromResult<IEnumerable<IEdgeRetrievalTask>>(new List<IEdgeRetrievalTask>());
        }

        public Task<IEdgeRetrievalTask> GetEdgeRetrievalTaskAsync(long taskId, CancellationToken cancellationToken)
        {
            return Task.FromResult<IEdgeRetrievalTask>(null);
        }

        public Task StopEdgeRetrievalTaskAsync(long taskId, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Marked-data requests do nothing; the Async forms raise no result, and the synchronous
        /// forms return null.
        /// </summary>
        public void AsyncMarkedDataGetNewReference(Guid[] deviceId, bool live, object asyncState)
        {
        }

        public void AsyncMarkedDataCreate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption, object asyncState)
        {
        }

        public void AsyncMarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption, object asyncState)
        {
        }

        public void AsyncMarkedDataDelete(Guid[] markedDataId, object asyncState)
        {
        }

        public void AsyncMarkedDataGet(Guid markedDataId, object asyncState)
        {
        }

        public void AsyncMarkedDataSearch(Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending, object asyncState)
        {
        }

        public MarkedDataReference MarkedDataGetNewReference(Guid[] deviceId, bool live)
        {
            return null;
        }

        public MarkedDataResult MarkedDataCreate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            return null;
        }

        public MarkedDataResult MarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            return null;
        }

        public MarkedDataResult[] MarkedDataDelete(Guid[] markedDataId)
        {
            return null;
        }

        public MarkedData MarkedDataGet(Guid markedDataId)
        {
            return null;
        }

        public MarkedData[] MarkedDataSearch(Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            return null;
        }

        public void SetDualAuthorizationId(string authorizationId)
        {
        }

        /// <summary>
        /// No dual authorization takes place; the task holds an empty string.
        /// </summary>
        public Task<string> AuthorizeAsync(string requestingUser, CancellationToken cancellationToken)
        {
            return Task.FromResult(string.Empty);
        }

        /// <summary>
        /// Every time-based action is permitted offline.
        /// </summary>
        public Task<bool> IsPermittedTimeBasedActionAsync(Guid videoWallId, SmartWallActionPermissionToken action, CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Thread-pool body for the span-limited sequence query. A state of another type ends it
        /// silently; otherwise it fires the entries or the mapped exception.
        /// </summary>
        private void AsyncSequencesGetAroundWithSpanWorker(object state)
        {
            if (!(state is SequencesGetData sequencesGetData))
            {
                return;
            }

            try
            {
                ISequenceEntry[] entries = SequencesGetFromDatabase(sequencesGetData);

                FireAsyncResult(entries, sequencesGetData.AsyncState);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), sequencesGetData.AsyncState);
            }
        }

        /// <summary>
        /// Resolves the device through the lookup configuration, borrows the pooled connection for
        /// its SourceId and maps the sequence type. It then copies each response's begin, end and
        /// trigger times into a new SequenceEntry. It returns null when the id is not an offline
        /// device, when the pooled connection is not a DatabaseConnection, or when the database
        /// returns no array.
        /// </summary>
        private ISequenceEntry[] SequencesGetFromDatabase(SequencesGetData sequencesGetData)
        {
            IOfflineDevice device = Configuration.GetDevice(sequencesGetData.DeviceId) as IOfflineDevice;
            if (device != null)
            {
                ConnectionBase dbConnectionBase = _connectionPool.GetConnection(device.SourceId);
                DatabaseConnection dbConnection = dbConnectionBase as DatabaseConnection;

                ISequenceEntry[] sequenceEntries = null;

                if (dbConnection != null)
                {
                    SequenceType sequenceTypeToDatabase;
                    // Motion and recording sequence GUIDs map to their database types. Any other
                    // GUID, including Guid.Empty, falls back to the database's third sequence type.
                    if (sequencesGetData.SequenceType.Equals(CommandApiIDs.SequenceTypeGuids.MotionSequence))
                    {
                        sequenceTypeToDatabase = SequenceType.MotionSequence;
                    }
                    else if (sequencesGetData.SequenceType.Equals(CommandApiIDs.SequenceTypeGuids.RecordingSequence))
                    {
                        sequenceTypeToDatabase = SequenceType.RecordingSequence;
                    }
                    else
                    {
                        sequenceTypeToDatabase = SequenceType.RecordingWithTriggerSequence;
                    }

                    // The two time limits and two count limits are passed through unchanged; the
                    // database applies them around CenterTime.
                    SequencesResponse[] sequences = dbConnection.SequencesGetAroundWithSpan(sequenceTypeToDatabase, sequencesGetData.CenterTime,
                        sequencesGetData.MaxTimeBefore, sequencesGetData.MaxCountBefore,
                        sequencesGetData.MaxTimeAfter, sequencesGetData.MaxCountAfter);

                    if (sequences != null)
                    {
                        sequenceEntries = new ISequenceEntry[sequences.Length];
                        for (int i = 0; i < sequences.Length; i++)
                        {
                            sequenceEntries[i] = new VideoOS.Shared.ServerAPI.BusinessData.SequenceEntry();
                            sequenceEntries[i].TimeBegin = sequences[i].TimeBegin;
                            sequenceEntries[i].TimeEnd = sequences[i].TimeEnd;
                            sequenceEntries[i].TimeTrigged = sequences[i].TimeTrigged;
                        }
                    }

                    // Returned to the pool only after the responses have been copied into entries.
                    _connectionPool.ReleaseConnection(dbConnection);
                }

                return sequenceEntries;
            }

            return null;
        }

        /// <summary>
        /// Thread-pool body for timeline queries; it follows the same pattern as the sequence
        /// worker.
        /// </summary>
        private void AsyncTimeLineInformationGetWorker(object state)
        {
            if (!(state is TimeLineInformationGetData timeLineInformationGetData))
            {
                return;
            }

            try
            {
                ITimeLineInformationData[] sequenceEntries = TimeLineInformationGetFromDatabase(timeLineInformationGetData);

                FireAsyncResult(sequenceEntries, timeLineInformationGetData.AsyncState);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), timeLineInformationGetData.AsyncState);
            }
        }

        /// <summary>
        /// Works out the media type from the device's class and builds a flag set from the
        /// requested type GUIDs. It then queries the device's database, and each returned bucket
        /// becomes one timeline data object tagged with the device id.
        /// </summary>
        private ITimeLineInformationData[] TimeLineInformationGetFromDatabase(TimeLineInformationGetData timeLineInformationGetData)
        {
            IOfflineDevice device = Configuration.GetDevice(timeLineInformationGetData.DeviceId) as IOfflineDevice;
            if (device != null)
            {
                // Microseconds become ticks by multiplying by 10, since one tick is 100 ns:
                // 60,000,000 µs gives 600,000,000 ticks, which is one minute.
                TimeSpan interval = new TimeSpan(timeLineInformationGetData.TimeLineInformationInterval.MicroSeconds * 10);
                // Anything that is not a camera, speaker or microphone also queries video data.
                MediaType mediaType = MediaType.Video;

                if (device is Camera)
                {
                    mediaType = MediaType.Video;
                }
                else if (device is Speaker || device is Microphone)
                {
                    mediaType = MediaType.Audio;
                }

                // The flags start with RecordedDataAvailable already set, so recorded data is
                // always requested, and an ActivitiesDetected GUID adds that flag. For example,
                // asking only for ActivitiesDetected ends up requesting both. Unknown GUIDs are
                // ignored, and an empty array asks for recorded data alone.
                TimeLineInformationType timeLineInformationType = TimeLineInformationType.RecordedDataAvailable;
                for (int i = 0; i < timeLineInformationGetData.TimeLineInformationTypes.Length; i++)
                {
                    if (timeLineInformationGetData.TimeLineInformationTypes[i] == CommandApiIDs.TimeLineInformationTypeGuids.ActivitiesDetected)
                    {
                        timeLineInformationType |= TimeLineInformationType.ActivitiesDetected;
                    }
                    else if (timeLineInformationGetData.TimeLineInformationTypes[i] == CommandApiIDs.TimeLineInformationTypeGuids.RecordedDataAvailable)
                    {
                        timeLineInformationType |= TimeLineInformationType.RecordedDataAvailable;
                    }
                }

                ConnectionBase dbConnectionBase = _connectionPool.GetConnection(device.SourceId);
                DatabaseConnection dbConnection = dbConnectionBase as DatabaseConnection;

                ITimeLineInformationData[] timeLineInformationData = null;

                if (dbConnection != null)
                {
                    TimelineResponse[] information = dbConnection.GetTimeLineInformation(mediaType, timeLineInformationType,
                        timeLineInformationGetData.TimeLineInformationBeginTime, interval, timeLineInformationGetData.TimeLineInformationCount);

                    // Each response bucket becomes one data object, whose Count is the length of
                    // its Data array.
                    timeLineInformationData = new ITimeLineInformationData[information.Length];
                    for (int i = 0; i < information.Length; i++)
                    {
                        timeLineInformationData[i] = new VideoOS.Shared.ServerAPI.BusinessData.TimeLineInformationData();
                        timeLineInformationData[i].BeginTime = information[i].BeginTime;
                        timeLineInformationData[i].Count = information[i].Data.Length;
                        timeLineInformationData[i].Data = information[i].Data;
                        timeLineInformationData[i].DeviceId = timeLineInformationGetData.DeviceId;

                        ITimeDuration si = new VideoOS.Shared.ServerAPI.BusinessData.TimeDuration();
                        // Converts ticks back to microseconds: one second, 10,000,000 ticks,
                        // becomes 1,000,000.
                        si.MicroSeconds = information[i].IntervalMicroSecs.Ticks / 10;
                        timeLineInformationData[i].Interval = si;

                        // Only exact matches set Type. A response whose ActivityType is any other
                        // value, including both flags combined, keeps the Type the new object
                        // starts with.
                        if (information[i].ActivityType == TimeLineInformationType.ActivitiesDetected)
                        {
                            timeLineInformationData[i].Type = CommandApiIDs.TimeLineInformationTypeGuids.ActivitiesDetected;
                        }
                        else if (information[i].ActivityType == TimeLineInformationType.RecordedDataAvailable)
                        {
                            timeLineInformationData[i].Type = CommandApiIDs.TimeLineInformationTypeGuids.RecordedDataAvailable;
                        }
                    }

                    _connectionPool.ReleaseConnection(dbConnection);
                }

                return timeLineInformationData;
            }

            // An unknown or non-offline device gives an empty array here, whereas the sequence
            // query returns null in that case.
            return new ITimeLineInformationData[0];
        }

        /// <summary>
        /// Identity-token setup and site connections are not supported offline and throw.
        /// </summary>
        public Task SetIdentityTokenCacheAsync([NotNull] ITokenCache identityTokenCache, [NotNull] IdpInfo idpInfo, bool secureConnection, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        public Task<bool> ConnectMasterSiteAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        public Task<(bool, Uri)> ConnectChildSiteAsync(IServerInfo site, bool allowUnsecureConnection, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }
    }
}
