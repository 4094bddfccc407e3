/*
 * Wraps a management-server client connection for the viewer. It opens and closes that connection,
 * runs video wall commands on a background request thread, and reads or writes views, view groups,
 * video walls, presets, patrolling profiles, device map data, dashboards and permission checks.
 * Commands from the Begin methods are queued, and a worker thread started by a successful connect
 * drains the queue and raises RequestDone for each request; LogOut stops that thread. Most data
 * methods instead run synchronously on the caller's thread, taking the client from
 * VmoClientInstance and locking it while they talk to the server. Server objects are copied into
 * the viewer's own wall, monitor, preset and profile types, with the user's permissions folded in
 * as they are copied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Login;
using VideoOS.Common.SharedComponent;
using VideoOS.Common.Types;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Data.ViewLayout;
using VideoOS.Shared.Properties;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.WebService.Common;
using Monitor = VideoOS.RemoteClient.Data.VideoWall.Monitor;
using VideoWall = VideoOS.RemoteClient.Data.VideoWall.VideoWall;
using ViewData = VideoOS.Shared.ServerAPI.ViewData;
using PatrollingProfile = VideoOS.Management.VmoClient.PatrollingProfile;
using PatrollingStep = VideoOS.Management.VmoClient.PatrollingStep;

namespace VideoOS.Common.CommandApi
{
    using ViewItem = VideoOS.Management.VmoClient.ViewItem;
    using Preset = VideoOS.RemoteClient.Data.VideoWall.Preset;
    using VmoClient = VideoOS.Management.VmoClient.VmoClient;
    using AuthenticationType = VideoOS.RemoteClient.Common.Login.AuthenticationType;
    using ViewItemData = VideoOS.Shared.ServerAPI.ViewItemData;
    using SystemDashboard = VideoOS.RemoteClient.Common.Types.SystemDashboard;
    using ISystemDashboard = VideoOS.RemoteClient.Common.Interfaces.ISystemDashboard;
    using ISystemDashboardStateSource = VideoOS.RemoteClient.Common.Interfaces.ISystemDashboardStateSource;
    using SystemDashboardStateSource = VideoOS.RemoteClient.Common.Types.SystemDashboardStateSource;
    using GroupData = VideoOS.Shared.ServerAPI.GroupData;
    using ViewGroupData = VideoOS.Shared.ServerAPI.ViewGroupData;

    /// <summary>
    /// The VMOViewerClientFacade is a facade for VMO data and functionality for the Viewer.
    /// This class will handle synchronization of requests, etc.
    /// </summary>
    internal class VMOViewerClientFacade : IDisposable // !!! This class is not thread safe !!!
    {
        #region Delegates

        /// <summary>
        /// Signature of RequestDone handlers. The same RequestObject that was queued is passed
        /// back, with ErrorMessage and Exception filled in by HandleException when handling it
        /// threw.
        /// </summary>
        internal delegate void RequestDoneEventHandler(RequestObject requestObject);

        #endregion Delegates

        #region Public properties

        /// <summary>
        /// Text form of the fixed private-group identity. GetViewGroup and GetViewGroups use this
        /// string as the display name of the private group they build locally.
        /// </summary>
        public static string PrivateGroupIdentity => _privateGroupIdentity.ToString();
        /// <summary>
        /// Text form of the fixed id the viewer uses for the private view group. GetViewGroup,
        /// GetSubGroups and CreateGroup accept it wherever they also accept the server's own
        /// PrivateUserGroupId.
        /// </summary>
        public static string PrivateViewGroupXPCOId => _privateViewGroupXPCOId.ToString();
        /// <summary>
        /// The private view group is named after the logged-on user name of the current connection.
        /// </summary>
        private string PrivateViewGroupName => DomainAndUserName;

        #endregion Public properties

        #region Internal properties

        /// <summary>
        /// The user name of the current connection
        /// </summary>
        internal string DomainAndUserName => _vmoClient.ServerConnection.LogOnName;

        /// <summary>
        /// Reads the management server's time zone id. Any exception while reading it, for example
        /// when no connection is open, is swallowed. A null or empty result falls back to the local
        /// machine's time zone id, so callers always get a usable id.
        /// </summary>
        public string ServerTimeZoneId
        {
            get
            {
                string ret = null;
                try
                {
                    ret = _vmoClient.ManagementServer.TimeZone;
                }
                catch { }

                if (string.IsNullOrEmpty(ret))
                {
                    ret = System.TimeZoneInfo.Local.Id;
                }
                return ret;
            }
        }

        #endregion Internal properties

        #region Internal events

        /// <summary>
        /// Raised on the request thread after each queued request has been handled, whether it
        /// succeeded, failed or found no target. Handlers therefore run on that thread and not on
        /// the thread that called the Begin method.
        /// </summary>
        internal event RequestDoneEventHandler RequestDone;

        #endregion Internal events

        #region Private fields

        /// <summary>
        /// Starts as the not-connected placeholder and is set back to it after LogOut, Dispose or a
        /// failed ConnectSlave. Members can therefore read _vmoClient.ServerConnection without
        /// first checking the client itself for null.
        /// </summary>
        private IVmoClient _vmoClient = VmoClient.VmoClientNotConnected;
        /// <summary>
        /// Synchronized queue shared by callers of the Begin methods and the request thread. Items
        /// stay here until ServerRequest dequeues them, which happens only while _running is true.
        /// </summary>
        private readonly Queue _requests = Queue.Synchronized(new Queue());
        /// <summary>
        /// Wakes the request thread early. EnqueueRequest sets it when a request arrives, and
        /// LogOut sets it so the thread sees _running turn false without waiting out its one-second
        /// timeout.
        /// </summary>
        private readonly AutoResetEvent _resetEvent = new AutoResetEvent(false);
        private Thread _requestThread;
        /// <summary>
        /// Volatile because it is written on the caller's thread under _connLockObject and read by
        /// the request loop without any lock.
        /// </summary>
        private volatile bool _running;
        /// <summary>
        /// Serializes Connect, ConnectSlave and LogOut, so that these three never replace or tear
        /// down the client at the same time.
        /// </summary>
        private readonly object _connLockObject = new object();
        /// <summary>
        /// Site ids seen during the current GetServerStructure walk. A repeated id makes the walk
        /// throw SiteIdAlreadyReadException and start over, and every attempt clears the list
        /// first.
        /// </summary>
        private readonly List<Guid> _serverIdList = new List<Guid>();
        /// <summary>
        /// Owned by this object and released in Dispose.
        /// </summary>
        private readonly ITokenCacheList _tokenCacheList = new TokenCacheList();

        #endregion Private fields

        /// <summary>
        /// Set once in the constructor. Its ServerAuthentication value picks the constructor used
        /// in Connect, and its AuthenticationType value picks the path taken in ConnectSlave and
        /// CanClientLogin.
        /// </summary>
        private IClientCredentials Credentials { get; }

        /// <summary>
        /// Key under which a group's XML is stored in a view group's CustomProperties. GetGroup,
        /// GetSubGroups, CreateGroup and UpdateGroup all read or write this key.
        /// </summary>
        private static string CustomPropertyXmlDefinition => _customPropertyXmlDenifition;

        #region Internal methods

        /// <summary>
        /// Only stores the credentials after rejecting null. Nothing connects until Connect or
        /// ConnectSlave is called.
        /// </summary>
        internal VMOViewerClientFacade([NotNull] IClientCredentials credentials)
        {
            credentials.NullCheck();
            Credentials = credentials;
        }

        /// <summary>
        /// Always logs out first, so any earlier connection and request thread are stopped before a
        /// new one is made. The auth mode chooses the ServerConnection constructor: the two OAuth
        /// modes both use the token cache and differ only by the bool flag. The request
        /// thread is started only when the connection opens; otherwise this returns false and
        /// leaves the client in place unopened.
        /// </summary>
        internal bool Connect(string serverName, int port, ITokenCache identityTokenCache)
        {
            lock (_connLockObject)
            {
                // Logout
                LogOut();
                IServerConnection serverConnection;
                switch (Credentials.ServerAuthentication)
                {
                    case ServerAuthentication.OAuthSecure:
                        serverConnection = new ServerConnection(serverName, true, identityTokenCache);
                        break;
                    case ServerAuthentication.OAuthUnsecure:
                        serverConnection = new ServerConnection(serverName, false, identityTokenCache);
                        break;
                    // Both legacy modes send the stored domain-qualified user name and password.
                    // The current-user mode passes only the server name.
                    case ServerAuthentication.LegacyWindows:
                    case ServerAuthentication.LegacyBasic:
                        serverConnection = new ServerConnection(serverName, Credentials.DomainAndUserName, Credentials.Password);
                        break;
                    case ServerAuthentication.LegacyWindowsCurrentUser:
                        serverConnection = new ServerConnection(serverName);
                        break;
                    // Any other mode throws before a connection object exists, so _vmoClient stays
                    // the placeholder that LogOut just put back.
                    default:
                        throw new NotImplementedException(string.Format(CultureInfo.CurrentCulture, "Unknown Credentials.ServerAuthentication: {0}", Credentials.ServerAuthentication));
                }
                // The port is set before Connect so that the connection attempt uses it.
                serverConnection.ServerPort = port;
                _vmoClient = new VmoClient(serverConnection);
                // Whether the connection opened is read back through IsConnected afterwards rather
                // than taken from a return value.
                _vmoClient.ServerConnection.Connect();
                if (IsConnected)
                {
                    // Only start the request thread if we are connected
                    StartServerRequestThread(serverName);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Connects to one site through the shared site token cache instead of building a
        /// ServerConnection directly. Unlike Connect, it logs out only when already connected. It
        /// accepts only the Windows, Windows-default and Basic authentication types, and puts the
        /// stored network credential into the site connection info. On success, connectedUri is the
        /// address the connector reached and the request thread is started under the site's name.
        /// On failure it returns false with connectedUri null, except that an unsecure-connection
        /// refusal is rethrown.
        /// </summary>
        internal bool ConnectSlave(ISite site, bool allowUnsecureConnection, out Uri connectedUri)
        {
            connectedUri = null;
            lock (_connLockObject)
            {
                if (IsConnected)
                {
                    LogOut();
                }
                ISiteConnectionInfo siteConnectionInfo;
                switch (Credentials.AuthenticationType)
                {
                    case AuthenticationType.WindowsDefault:
                    case AuthenticationType.Windows:
                    case AuthenticationType.Basic:
                        siteConnectionInfo = new SiteConnectionInfo(new SiteConnectionInfoWindows(site, allowUnsecureConnection, Credentials.NetworkCredential));
                        break;
                    default:
                        throw new NotImplementedException(string.Format(CultureInfo.CurrentCulture, "Unknown Credentials.InitialServerAuthentication: {0}", Credentials.AuthenticationType));
                }

                // The connector draws on SiteTokenCacheStore.Instance and identifies itself with
                // the client name passed to ClientTokenSettings.
                var siteConnector = new SiteConnectorFactory(SiteTokenCacheStore.Instance, new ClientTokenSettings("VmsClient")).Create();
                var siteConnectionResult = siteConnector.GetSiteConnection(siteConnectionInfo);
                // All three checks must pass. A successful result whose client is missing, or
                // whose connection is not open, counts as a failure.
                if (siteConnectionResult.IsSuccess && siteConnectionResult.VmoClient != null && siteConnectionResult.VmoClient.ServerConnection.IsOpen)
                {
                    _vmoClient = siteConnectionResult.VmoClient;
                    connectedUri = siteConnectionResult.ServerAddress;
                    StartServerRequestThread(site.Name);
                    return true;
                }

                // The placeholder is restored before any rethrow, so a failed attempt does not
                // leave the connector's client in place.
                _vmoClient = VmoClient.VmoClientNotConnected;
                if (siteConnectionResult.HighPriorityException?.ExceptionFound is UnsecureConnectionNotAllowedException)
                {
                    throw siteConnectionResult.HighPriorityException?.ExceptionFound;
                }
                return false;
            }
        }

        /// <summary>
        /// Stops the request thread, then closes and releases the client. The thread is told to
        /// stop through _running and _resetEvent and is given up to five seconds to finish; LogOut
        /// carries on after that whether or not it has. A NullReferenceException from Disconnect,
        /// which can occur when nothing is connected, is ignored.
        /// </summary>
        internal void LogOut()
        {
            lock (_connLockObject)
            {
                if (_running)
                {
                    _running = false;
                    _resetEvent.Set();
                    _requestThread.Join(5000);
                }
                try
                {
                    _vmoClient.ServerConnection.Disconnect();
                }
                catch (NullReferenceException)
                {
                    // Ignore. It can happen if we are not connected.
                }

                // After disposal the placeholder is put back, so IsConnected reports false and the
                // next Connect starts from a known state.
                _vmoClient.Dispose();
                _vmoClient = VmoClient.VmoClientNotConnected;
            }
        }

        /// <summary>
        /// False when the current client has no ServerConnection or when that connection is not
        /// open.
        /// </summary>
        public bool IsConnected => _vmoClient.ServerConnection != null && _vmoClient.ServerConnection.IsOpen;

        /// <summary>
        /// Asks the server whether the smart client may log on. For the Windows-default type the
        /// check is made without a user name; otherwise it uses the stored domain and user name. It
        /// answers true when not connected and when the server raises NotSupportedException, so
        /// logon is blocked only by an explicit false from a connected server.
        /// </summary>
        public bool CanClientLogin
        {
            get
            {
                if (IsConnected)
                {
                    // Base implementation will throw an exception if trying to check for an authentication type as basic user
                    try
                    {
                        if (Credentials.AuthenticationType == AuthenticationType.WindowsDefault)
                        {
                            return _vmoClient.ManagementServer.SecuritySection.ClientLogOnSupported(ClientType.SmartClient);
                        }
                        return _vmoClient.ManagementServer.SecuritySection.ClientLogOnSupported(ClientType.SmartClient, Credentials.DomainAndUserName);
                    }
                    catch (NotSupportedException)
                    {
                        // ignore - but allow logon!
                    }
                }
                return true;
            }
        }

        #endregion Internal methods

        #region Internal request methods

        /// <summary>
        /// Each Begin method only wraps its arguments in a request object, queues it and wakes the
        /// request thread; the work happens later in ServerRequest and the outcome arrives through
        /// RequestDone. Requests queued while no thread is running stay in the queue until one
        /// starts.
        /// </summary>
        internal void BeginActivatePreset(Guid videoWallId, Guid presetId)
        {
            var requestObject = new ActivatePresetRequestObject(videoWallId, presetId);
            EnqueueRequest(requestObject);
        }

        /// <summary>
        /// The monitor is looked up when the request runs, so a monitor removed in the meantime
        /// makes the request do nothing.
        /// </summary>
        internal void BeginChangeViewLayout(Guid videoWallId, Guid monitorId, Guid layoutId)
        {
            var requestObject = new ChangeViewLayoutRequestObject(videoWallId, monitorId, layoutId);
            EnqueueRequest(requestObject);
        }

        /// <summary>
        /// Position is zero-based. ServerRequest ignores a position outside the monitor's current
        /// view items instead of failing.
        /// </summary>
        internal void BeginClearViewItem(Guid videoWallId, Guid monitorId, int position)
        {
            var requestObject = new ClearViewItemRequestObject(videoWallId, monitorId, position);
            EnqueueRequest(requestObject);
        }

        /// <summary>
        /// The state XML is handed to the monitor as given. A state type the monitor does not
        /// support raises NotSupportedException, and the request thread ignores it.
        /// </summary>
        internal void BeginSetMonitorState(Guid videoWallId, Guid monitorId, string xmlState)
        {
            var requestObject = new SetMonitorStateObject(videoWallId, monitorId, xmlState);
            EnqueueRequest(requestObject);
        }

        /// <summary>
        /// Clears every item of the monitor's current view, not a single position.
        /// </summary>
        internal void BeginClearView(Guid videoWallId, Guid monitorId)
        {
            var requestObject = new ClearViewRequestObject(videoWallId, monitorId);
            EnqueueRequest(requestObject);
        }

        /// <summary>
        /// The view is looked up by id when the request runs. If it no longer exists, nothing is
        /// applied and RequestDone still fires.
        /// </summary>
        internal void BeginSetView(Guid videoWallId, Guid monitorId, Guid viewId)
        {
            var requestObject = new SetViewRequestObject(videoWallId, monitorId, viewId);
            EnqueueRequest(requestObject);
        }

        /// <summary>
        /// The single view item XML is applied starting at the given position of the monitor's
        /// layout.
        /// </summary>
        internal void BeginSetViewItemOnMonitor(Guid videoWallId, Guid monitorId, string viewItemXml, int position)
        {
            var requestObject = new SetViewItemOnMonitorRequestObject(videoWallId, monitorId, viewItemXml, position);
            EnqueueRequest(requestObject);
        }

        #endregion Internal request methods

        #region Public data accessing

        /// <summary>
        /// Internal clients must use this accessor in order to get the VMO object for a call.
        /// In case this is a session base connection (as opposed to connection base)
        /// this is used to create a read-only readthrough client instance.
        /// Technique to improve multi-site support.
        /// </summary>
        public IVmoClient VmoClientInstance
        {
            // On servers above major version 7, every read builds a fresh client over the same
            // ServerConnection. On 7.x and older, the shared _vmoClient is returned. Callers that
            // lock the returned client therefore lock a fresh object on newer servers and the
            // shared client on older ones.
            get
            {
                // Session based vs. connection based (7.x) connection
                // Hack to avoid refresh problem
                if (_vmoClient.ServerConnection.ServerVersion.Major > 7)
                {
                    // Create read-through client instance
                    var vmoClientReadThrough = new VmoClient(_vmoClient.ServerConnection);
                    return vmoClientReadThrough;
                }
                return _vmoClient;
            }
        }

        /// <summary>
        /// The user name of the current connection
        /// </summary>
        public string DomainAndUsername => _vmoClient.ServerConnection.LogOnName;

        /// <summary>
        /// Gets a list of view layouts that is aligned with the remote viewers API
        /// </summary>
        /// <returns>A list of view layouts</returns>
        internal List<ViewLayoutData> GetViewLayouts()
        {
            // Walks every layout group and every layout in it, deserializing each layout's
            // definition XML into the viewer's ViewLayout type. Layouts with empty XML are
            // skipped, so a group that holds only such layouts contributes nothing. All layouts
            // from one server group share a single ViewLayoutGroup copy, and the first constructor
            // argument is passed as null.
            var viewLayoutDatas = new List<ViewLayoutData>();

            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                foreach (var vlg in vmoClient.ManagementServer.ViewLayoutGroups)
                {
                    var vlGroup = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
                    vlGroup.Id = vlg.Id;
                    vlGroup.Name = vlg.Name;

                    foreach (var vl in vlg.ViewLayouts)
                    {
                        string xml = vl.DefinitionXml;
                        if (!string.IsNullOrEmpty(xml))
                        {
                            var mySerializer = new XmlSerializer(typeof(VideoOS.RemoteClient.Data.ViewLayout.ViewLayout));
                            var reader = new StringReader(xml);
                            var rdr = new XmlTextReader(reader);
                            // Clearing XmlResolver stops the reader from fetching external
                            // entities or DTDs named in the server-supplied XML.
                            rdr.XmlResolver = null;
                            // The as-cast yields null instead of throwing when the result is not a
                            // ViewLayout, and that null would be passed on into ViewLayoutData.
                            var layout = mySerializer.Deserialize(rdr) as VideoOS.RemoteClient.Data.ViewLayout.ViewLayout;
                            rdr.Close();
                            reader.Close();

                            var viewLayoutData = new ViewLayoutData(null, vl.Name, layout, vlGroup);
                            viewLayoutDatas.Add(viewLayoutData);
                        }
                    }
                }
            }
            return viewLayoutDatas;
        }

        /// <summary>
        /// Gets all video walls
        /// </summary>
        internal List<VideoWall> GetVideoWalls()
        {
            // Builds one wall per server video wall, including all of its monitors. A preset is
            // added only when the user may both read and operate the wall, so presets the user can
            // only read are left out. Returns an empty list when the server has no video wall
            // collection.
            var retVal = new List<VideoWall>();
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                if (vmoClient.ManagementServer.VideoWalls != null)
                {
                    // For all Walls
                    foreach (var vwa in vmoClient.ManagementServer.VideoWalls)
                    {
                        var videoWall = CreateVideoWallObject(vwa);

                        foreach (var mon in vwa.Monitors)
                        {
                            var monitor = CreateMonitorObject(vmoClient, videoWall, mon);
                            videoWall.Monitors.Add(monitor);
                        }

                        foreach (var vwp in vwa.VideoWallPresets)
                        {
                            bool readAllowed;
                            bool writeAllowed;
                            // Preset rights come from the owning wall's effective permissions, not
                            // from the preset itself.
                            GetPresetPermission(vmoClient, vwp, out readAllowed, out writeAllowed);
                            if (writeAllowed)
                            {
                                var preset = CreatePresetObject(vmoClient, vwp, videoWall);
                                videoWall.Presets.Add(preset);
                            }
                        }
                        retVal.Add(videoWall);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gets the video wall with a specific identifier
        /// </summary>
        /// <param name="id">The video wall identifier</param>
        /// <returns>A video wall instance or null if it couldn't be found</returns>
        internal VideoWall GetVideoWalls(Guid id)
        {
            // Unlike the list version, this returns only the wall's own fields and permission; no
            // monitors or presets are added to it. Returns null when there is no wall collection
            // or no wall with that id.
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                if (vmoClient.ManagementServer.VideoWalls != null)
                {
                    VideoOS.Management.VmoClient.VideoWall vwa = null;
                    vwa = vmoClient.ManagementServer.VideoWalls[id];

                    if (vwa != null)
                    {
                        return CreateVideoWallObject(vwa);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Refreshes only Id, Name, Width and Height of the given wall from the server. Title bar,
        /// status text, monitors and presets are left as they were, and nothing happens if the wall
        /// no longer exists.
        /// </summary>
        internal void UpdateVideoWall(VideoWall videoWall)
        {
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                if (vmoClient.ManagementServer.VideoWalls != null)
                {
                    VideoOS.Management.VmoClient.VideoWall vwa = null;
                    vwa = vmoClient.ManagementServer.VideoWalls[videoWall.Id];

                    if (vwa != null)
                    {
                        UpdateVideoWallObject(videoWall, vwa);
                    }
                }
            }
        }

        /// <summary>
        /// The returned monitor's Parent is VideoWall.NotAnObject, because no wall object is built
        /// here. Returns null when the wall collection, the wall or the monitor is missing.
        /// </summary>
        internal Monitor GetVideoWallMonitor(Guid videoWallId, Guid monitorId)
        {
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                if (vmoClient.ManagementServer.VideoWalls != null)
                {
                    VideoOS.Management.VmoClient.Monitor mon = null;
                    VideoOS.Management.VmoClient.VideoWall vw = vmoClient.ManagementServer.VideoWalls[videoWallId];
                    if (vw != null)
                    {
                        mon = vw.Monitors[monitorId];
                    }

                    if (mon != null)
                    {
                        return CreateMonitorObject(vmoClient, VideoWall.NotAnObject, mon);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies aspect ratio, location, name, size, runtime state and permission from the server
        /// monitor into monitorToUpdate. Its Id, Parent and ViewData are left unchanged, and a
        /// missing wall or monitor leaves it untouched.
        /// </summary>
        internal void UpdateMonitor(Guid videoWallId, Monitor monitorToUpdate)
        {
            if (monitorToUpdate == null)
            {
                throw new ArgumentNullException(nameof(monitorToUpdate));
            }
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                if (vmoClient.ManagementServer.VideoWalls != null)
                {
                    VideoOS.Management.VmoClient.Monitor mon = null;
                    VideoOS.Management.VmoClient.VideoWall vw = vmoClient.ManagementServer.VideoWalls[videoWallId];
                    if (vw != null)
                    {
                        mon = vw.Monitors[monitorToUpdate.Id];
                    }

                    if (mon != null)
                    {
                        UpdateMonitorObject(vmoClient, monitorToUpdate, mon);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the monitor's view until it is stable, then rebuilds monitor.ViewData from it.
        /// When the wall, monitor or view is missing, or the view is deleted or has no definition
        /// XML, ViewData keeps its old value.
        /// </summary>
        internal void UpdateMonitorView(Guid videoWallId, Monitor monitor)
        {
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                if (vmoClient.ManagementServer.VideoWalls != null)
                {
                    VideoOS.Management.VmoClient.VideoWall vw = vmoClient.ManagementServer.VideoWalls[videoWallId];
                    if (vw != null)
                    {
                        VideoOS.Management.VmoClient.Monitor mon = vw.Monitors[monitor.Id];
                        if (mon != null)
                        {
                            VideoOS.Management.VmoClient.View view = mon.View;
                            if (view != null)
                            {
                                // Runs before DefinitionXml is read, so the definition and the
                                // item list come from the same server state.
                                SecureViewRefresh(view);
                                if (!view.IsDeleted && !string.IsNullOrEmpty(view.DefinitionXml))
                                {
                                    var viewData = VideoOS.Common.SharedComponent.ViewData.CreateFromXMLDefinition(view.DefinitionXml);
                                    viewData.Id = view.Id;
                                    int i = 0;
                                    // Item XML and ids are paired with layout slots by enumeration
                                    // order. The first server item fills slot 0, the second fills
                                    // slot 1, and so on.
                                    foreach (var vi in view.ViewItems)
                                    {
                                        viewData.SetViewItemData(i, vi.DefinitionXml);
                                        viewData.ViewItemsInfo[i].ViewItemData.Id = vi.Id;
                                        i++;
                                    }
                                    monitor.ViewData = viewData.GetFullXML();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets a specific Video wall preset
        /// </summary>
        /// <param name="videoWall">The wall that the preset belongs to</param>
        /// <param name="presetId">The preset identifier</param>
        /// <returns>A preset instance</returns>
        internal Preset GetVideoWallPreset(VideoWall videoWall, Guid presetId)
        {
            // Returns null when the wall collection, the wall or the preset is missing. The
            // preset's Parent is the wall object passed in, not a newly built one.
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                if (vmoClient.ManagementServer.VideoWalls != null)
                {
                    VideoOS.Management.VmoClient.VideoWallPreset vwp = null;
                    VideoOS.Management.VmoClient.VideoWall vw = vmoClient.ManagementServer.VideoWalls[videoWall.Id];
                    if (vw != null)
                    {
                        vwp = vw.VideoWallPresets[presetId];
                    }

                    if (vwp != null)
                    {
                        return CreatePresetObject(vmoClient, vwp, videoWall);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Refreshes Id, Name and permission of the given preset. The wall is found by videoWallId,
        /// not through preset.Parent.
        /// </summary>
        internal void UpdateVideoWallPreset(Guid videoWallId, Preset preset)
        {
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                if (vmoClient.ManagementServer.VideoWalls != null)
                {
                    VideoOS.Management.VmoClient.VideoWallPreset vwp = null;
                    vwp = vmoClient.ManagementServer.VideoWalls[videoWallId].VideoWallPresets[preset.Id];

                    if (vwp != null)
                    {
                        UpdatePresetObject(vmoClient, preset, vwp);
                    }
                }
            }
        }

        #endregion Public data accessing

        #region Secure data accessing

        /// <summary>
        /// Gets a specific view group or null if the user doesn't have permission to access the group
        /// </summary>
        /// <param name="viewGroupId">The view group identifier</param>
        /// <returns>The view group or null. He might or might not have access to all its data stored in Custom Properties</returns>
        public ViewGroupData GetViewGroup(Guid viewGroupId)
        {
            // Returns null when not connected. The fourth ViewGroupData argument is false for the
            // private group; for a public group it is true unless the user holds all of Edit,
            // Delete and Operate.
            if (!IsConnected)
            {
                return null;
            }

            // The fixed private id is answered locally without a server call, and the resulting
            // group is named with the private-group identity string.
            if (viewGroupId.Equals(_privateViewGroupXPCOId))
            {
                return new ViewGroupData(_privateViewGroupXPCOId, _privateGroupIdentity.ToString(), string.Empty, false, DateTime.MinValue);
            }

            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                var publicViewGroup = vmoClient.Repositories.GetObjectById<PublicViewGroup>(viewGroupId, true);
                var permission = publicViewGroup.EffectivePermissions(DomainAndUserName);
                // Example: a user with Edit and Operate but without Delete gets isReadOnly false
                // here, so the value passed on becomes true.
                var isReadOnly = permission.Edit && permission.Delete && permission.Operate;
                return new ViewGroupData(publicViewGroup.Id, publicViewGroup.Name, string.Empty, !isReadOnly, DateTime.MinValue);
            }
        }

        /// <summary>
        /// Gets all view groups
        /// </summary>
        public IList<ViewGroupData> GetViewGroups()
        {
            // The private group is always first and carries the server's PrivateUserGroupId, not
            // the fixed private id that GetViewGroup answers to. Public groups follow in server
            // order, flagged the same way as in GetViewGroup.
            var viewGroups = new List<ViewGroupData>();
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                var privateViewData = new ViewGroupData(new Guid(vmoClient.ManagementServer.PrivateUserGroupId), _privateGroupIdentity.ToString(), string.Empty, false, DateTime.MinValue);
                viewGroups.Add(privateViewData);

                foreach (var viewGroup in vmoClient.ManagementServer.PublicViewGroups)
                {
                    var permission = viewGroup.EffectivePermissions(DomainAndUserName);
                    var isReadOnly = permission.Edit && permission.Delete && permission.Operate;
                    var viewData = new ViewGroupData(viewGroup.Id, viewGroup.Name, string.Empty, !isReadOnly, DateTime.MinValue);
                    viewGroups.Add(viewData);
                }
            }
            return viewGroups;
        }

        /// <summary>
        /// Gets the group with the specified identifier
        /// </summary>
        /// <param name="groupId">The group identifier</param>
        /// <returns>The group instance, null if not found</returns>
        public GroupData GetGroup(Guid groupId)
        {
            // Returns the group together with its XML stored under the custom-property key, or
            // null when not connected.
            if (!IsConnected)
            {
                return null;
            }

            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                var viewGroup = vmoClient.Repositories.GetObjectById<ViewGroup>(groupId, true);
                return new GroupData(viewGroup.Id, viewGroup.CustomProperties[CustomPropertyXmlDefinition]);
            }
        }

        /// <summary>
        /// Gets all view group within a certain group
        /// </summary>
        /// <param name="groupId">The identifier of the parent group</param>
        /// <returns>A list of view groups, might be empty</returns>
        public IList<GroupData> GetSubGroups(Guid groupId)
        {
            // Picks the children by the kind of group asked for. Either private id gives the
            // top-level private groups; a private group gives its private children; any other id
            // is read as a public group with public children. Each result carries its
            // custom-property XML.
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                ViewGroup[] viewGroups = null;
                // First level, i.e. Private group
                if (groupId.Equals(_privateViewGroupXPCOId) || groupId.Equals(new Guid(vmoClient.ManagementServer.PrivateUserGroupId)))
                {
                    viewGroups = vmoClient.ManagementServer.PrivateViewGroups.ToArray();
                }
                // A private group
                else if (vmoClient.Repositories.GetObjectById<ViewGroup>(groupId, false).GetType() == typeof(PrivateViewGroup))
                {
                    viewGroups = vmoClient.Repositories.GetObjectsByParentId<PrivateViewGroup, PrivateViewGroup>(groupId, false);
                }
                // A public group
                else
                {
                    viewGroups = vmoClient.Repositories.GetObjectsByParentId<PublicViewGroup, PublicViewGroup>(groupId, false);
                }
                return viewGroups.Select(pvg => new GroupData(pvg.Id, pvg.CustomProperties[CustomPropertyXmlDefinition])).ToList();
            }
        }

        /// <summary>
        /// Gets all views within a certain group
        /// </summary>
        /// <param name="groupId">The identifier of the group</param>
        /// <returns>A list of views, might be empty</returns>
        public IList<ViewData> GetViews(Guid groupId)
        {
            // Each view under the group becomes one ViewData, with its items in the order the
            // server lists them. PublicViewGroup is the parent type given to the repository.
            var viewInfos = new List<ViewData>();
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                var views = vmoClient.Repositories.GetObjectsByParentId<PublicViewGroup, VideoOS.Management.VmoClient.View>(groupId, false);
                foreach (VideoOS.Management.VmoClient.View view in views)
                {
                    var viewItems = view.ViewItems.Select(viewItem => new ViewItemData(viewItem.Id, viewItem.DefinitionXml)).ToList();
                    var viewInfo = new ViewData(view.Id, view.DefinitionXml, viewItems);
                    viewInfos.Add(viewInfo);
                }
            }
            return viewInfos;
        }

        /// <summary>
        /// Get a view
        /// </summary>
        /// <param name="viewId">The view identifier</param>
        /// <returns>The view instance, null if it couldn't be found</returns>
        public ViewData GetView(Guid viewId)
        {
            // Returns null when not connected. Otherwise it returns the view with each item
            // keeping its server id and XML.
            if (!IsConnected)
            {
                return null;
            }

            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                var view = vmoClient.Repositories.GetObjectById<VideoOS.Management.VmoClient.View>(viewId, true);
                var viewItems = view.ViewItems.Select(viewItem => new ViewItemData(viewItem.Id, viewItem.DefinitionXml)).ToList();
                return new ViewData(view.Id, view.DefinitionXml, viewItems);
            }
        }

        /// <summary>
        /// Creates a view on the server
        /// </summary>
        /// <param name="parentId">The parent group identifier</param>
        /// <param name="viewData">The view data</param>
        internal void CreateView(Guid parentId, ViewData viewData)
        {
            // The parent group is fetched before the item check. A view with no items is rejected
            // before anything is created on the server. The view and every item are created with
            // the caller's ids, and the view takes its name and XML from viewData.
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                var viewGroup = vmoClient.Repositories.GetObjectById<ViewGroup>(parentId, false);
                if (viewData.ViewItems.Count == 0)
                {
                    throw new InvalidArgumentException("No viewitems found on view.");
                }
                var viewItems = new List<CustomViewItem>();
                foreach (var viewItemData in viewData.ViewItems)
                {
                    var viewItem = new CustomViewItem(viewItemData.Id);
                    viewItem.DefinitionXml = viewItemData.Xml;
                    viewItems.Add(viewItem);
                }

                var view = new VideoOS.Management.VmoClient.View(viewGroup, viewData.Id, viewItems.ToArray());
                view.Name = viewData.DisplayName;
                view.DefinitionXml = viewData.Xml;
                view.Create();
            }
        }

        /// <summary>
        /// Creates a view group on the server
        /// </summary>
        /// <param name="parentId">The identifier of the parent group</param>
        /// <param name="groupData">The group data</param>
        internal void CreateGroup(Guid parentId, GroupData groupData)
        {
            // Where the new group goes depends on the parent. Either private id creates a
            // top-level private group under the management server; a private parent gets a private
            // child; any other parent is treated as public. The XML is stored in custom properties
            // before Create, so it is written together with the group.
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                ViewGroup serverGroup = null;
                if (parentId.Equals(_privateViewGroupXPCOId) || parentId.Equals(new Guid(vmoClient.ManagementServer.PrivateUserGroupId)))
                {
                    serverGroup = new PrivateViewGroup(vmoClient.ManagementServer, groupData.DisplayName, groupData.Id);
                }
                else
                {
                    var parentGroup = vmoClient.Repositories.GetObjectById<ViewGroup>(parentId, false);
                    if (parentGroup is PrivateViewGroup)
                    {
                        serverGroup = new PrivateViewGroup(parentGroup as PrivateViewGroup, groupData.DisplayName, groupData.Id);
                    }
                    else
                    {
                        serverGroup = new PublicViewGroup(parentGroup as PublicViewGroup, groupData.DisplayName, groupData.Id);
                    }
                }
                serverGroup.CustomProperties[CustomPropertyXmlDefinition] = groupData.Xml;
                serverGroup.Create();
            }
        }

        /// <summary>
        /// Always writes name and XML and calls Update, without comparing them to the current
        /// values.
        /// </summary>
        internal void UpdateGroup(GroupData groupData)
        {
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                var serverGroup = vmoClient.Repositories.GetObjectById<ViewGroup>(groupData.Id, false);
                serverGroup.Name = groupData.DisplayName;
                serverGroup.CustomProperties[CustomPropertyXmlDefinition] = groupData.Xml;
                serverGroup.Update();
            }
        }

        /// <summary>
        /// Writes only what differs. Each server view item is compared by position with viewData's
        /// item at the same index, given the new id and XML where they differ, and updated on its
        /// own. The view is updated last, and only if its name or XML changed. viewData must hold
        /// at least as many items as the server view; any items beyond the server's count are
        /// ignored.
        /// </summary>
        internal void UpdateView(ViewData viewData)
        {
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                var view = vmoClient.Repositories.GetObjectById<VideoOS.Management.VmoClient.View>(viewData.Id, true);

                // Write view data if changed
                var needUpdateOfView = false;
                if (!view.Name.Equals(viewData.DisplayName))
                {
                    view.Name = viewData.DisplayName;
                    needUpdateOfView = true;
                }

                if (!view.DefinitionXml.Equals(viewData.Xml))
                {
                    view.DefinitionXml = viewData.Xml;
                    needUpdateOfView = true;
                }

                // Write view item data if changed
                int i = 0;
                foreach (var viewItem in new List<ViewItem>(view.ViewItems)) // To avoid "modified" collection exceptions
                {
                    bool updateNeeded = false;
                    var viewItemData = viewData.ViewItems[i++];
                    if (!viewItem.Id.Equals(viewItemData.Id))
                    {
                        // A mismatched id at a position is resolved by changing the server item's
                        // id, not by reordering items.
                        viewItem.ChangeId(viewItemData.Id);
                        updateNeeded = true;
                    }

                    if (!viewItem.DefinitionXml.Equals(viewItemData.Xml))
                    {
                        viewItem.DefinitionXml = viewItemData.Xml;
                        updateNeeded = true;
                    }

                    if (updateNeeded)
                    {
                        viewItem.Update();
                    }
                }

                if (needUpdateOfView)
                {
                    view.Update();
                }
            }
        }

        /// <summary>
        /// Deletes the view by id on the server; no existence check is made before Delete.
        /// </summary>
        internal void DeleteView(Guid id)
        {
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                var view = vmoClient.Repositories.GetObjectById<VideoOS.Management.VmoClient.View>(id, false);
                view.Delete();
            }
        }

        /// <summary>
        /// Deletes the group by id on the server; no existence check is made before Delete.
        /// </summary>
        internal void DeleteGroup(Guid id)
        {
            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                var group = vmoClient.Repositories.GetObjectById<ViewGroup>(id, false);
                group.Delete();
            }
        }

        #endregion Secure data accessing

        #region Server info

        internal ServerInfo GetServerStructure()
        {
            // This code is intended to retrieve the server structure as soon as possible. Since we don't want to call the server multiple times,
            // all the information is retrieved in one call, taking what we have when the exception occurs.
            try
            {
                // Makes up to ten attempts. Each attempt clears _serverIdList, rebuilds the tree
                // from the management server down, and starts over if the walk meets a site id
                // twice. If all ten attempts hit a repeat, null is returned, and any other
                // exception also ends with null.
                ServerInfo serverInfo = null;
                int tryCount = 10;
                int retryCount = 0;
                bool success = false;
                while (!success && retryCount < tryCount)
                {
                    retryCount++;
                    _serverIdList.Clear();
                    // The root's id is added to the seen list first, so a child site that reports
                    // the root's id also forces a retry.
                    serverInfo = new ServerInfo(new ServerSiteCorporate(_vmoClient.ManagementServer));
                    _serverIdList.Add(serverInfo.Id);
                    try
                    {
                        GetMasterSlaves(ref serverInfo);
                        success = true;
                    }
                    catch (SiteIdAlreadyReadException)
                    {
                        serverInfo = null;
                    }
                }

                return serverInfo;
            }
            catch { }

            return null;
        }

        #endregion Server info

        #region Retrieval

        /// <summary>
        /// Returns null when the device is not found. An authorization failure from the server is
        /// rethrown as CommandAPIUnauthorizedException, as in the other methods here that catch
        /// VmoUnauthorizedAccessException.
        /// </summary>
        public RequestEdgeStorageTask CreateEdgeStorageRetrieval(Guid recorderId, Guid deviceId, DateTime startTime, DateTime endTime, string metadata)
        {
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    var device = vmoClient.Repositories.GetObjectById<RecordingDevice>(deviceId, true);
                    return device?.RequestEdgeStorageRetrieval(startTime, endTime, metadata);
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
        }

        /// <summary>
        /// Loads every task from every recording server in order to find one. Returns null when no
        /// task has that id.
        /// </summary>
        public RequestEdgeStorageTask GetEdgeStorageTask(long taskId)
        {
            return GetAllEdgeStorageTasks().FirstOrDefault(i => i.Id == taskId);
        }

        /// <summary>
        /// Servers below major version 6 give an empty list. Any other kind of task returned by
        /// LoadTasks is dropped by the type filter.
        /// </summary>
        public IEnumerable<RequestEdgeStorageTask> GetAllEdgeStorageTasks()
        {
            var ret = new List<RequestEdgeStorageTask>();
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    if (vmoClient.ServerConnection.ServerVersion.Major >= 6)
                    {
                        IEnumerable<RequestEdgeStorageTask> tasks = vmoClient.ManagementServer.RecordingServers.SelectMany(r => r.LoadTasks()).OfType<RequestEdgeStorageTask>();
                        ret.AddRange(tasks);
                    }
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
            return ret;
        }

        /// <summary>
        /// Stops every loaded task whose id matches; an unknown id does nothing.
        /// </summary>
        internal void StopEdgeRetrievalTask(long taskId)
        {
            try
            {
                foreach (RequestEdgeStorageTask i in GetAllEdgeStorageTasks().Where(i => i.Id == taskId))
                {
                    i.Stop();
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
        }

        /// <summary>
        /// Uses _vmoClient directly rather than VmoClientInstance, and takes no lock.
        /// </summary>
        internal bool IsPermittedTimeBasedAction(string action, string objectId)
        {
            return _vmoClient.ManagementServer.SecuritySection.IsPermittedTimeBasedAction(action, objectId);
        }

        #endregion

        #region FeatureParameters

        /// <summary>
        /// Gets the value of the requested parameter for a specified feature
        /// </summary>
        /// <param name="featureName">Id of the feature for which the parameter is of interest</param>
        /// <param name="parameterName">Id of the parameter</param>
        public string GetFeatureParameterValue(string featureName, string parameterName)
        {
            // An unlicensed feature gives an empty string without the parameter ever being
            // requested.
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    return vmoClient.ManagementServer.IsFeatureLicensed(featureName) ? vmoClient.ManagementServer.GetFeatureParameterValue(featureName, parameterName) : string.Empty;
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
        }
        #endregion

        #region SystemDashboards

        /// <summary>
        /// Gets a list of system dashboards that is aligned with the remote viewers API
        /// </summary>
        /// <returns>A list of system dashboards</returns>
        internal List<ISystemDashboard> GetSystemDashboards()
        {
            // Only servers of major version 8 or above are asked. Older servers, or a missing
            // configuration collection, give an empty list.
            var ret = new List<ISystemDashboard>();

            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    if (vmoClient.ServerConnection.ServerVersion.Major >= 8 && vmoClient.ManagementServer.SystemDashboardConfigurations != null)
                    {
                        SystemDashboardConfigurationCollection collection = vmoClient.ManagementServer.SystemDashboardConfigurations;
                        if (collection != null)
                        {
                            foreach (SystemDashboardConfiguration vmoDashboard in collection)
                            {
                                ret.Add(CreateSystemDashboardObject(vmoDashboard));
                            }
                        }
                    }
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
            return ret;
        }

        #endregion

        #region SystemDashboardStateSources

        /// <summary>
        /// Gets a list of system dashboard state sources by identifiers that is aligned with the remote viewers API
        /// </summary>
        /// <returns>A list of system dashboard state sources</returns>
        internal List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByIds(string[] ids)
        {
            // Queried only on servers of major version 8 or above, returning an empty list
            // otherwise; each result keeps only its id and name.
            var retSources = new List<ISystemDashboardStateSource>();
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    if (vmoClient.ServerConnection.ServerVersion.Major >= 8)
                    {
                        foreach (SystemMonitorStateSource stateSource in vmoClient.ManagementServer.QuerySystemMonitorStateSourcesByIds(ids))
                        {
                            retSources.Add(CreateSystemDashboarStateSourcesdObject(stateSource));
                        }
                    }
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
            return retSources;
        }

        /// <summary>
        /// Gets a list of system dashboard state sources by types that is aligned with the remote viewers API
        /// </summary>
        /// <returns>A list of system dashboard state sources</returns>
        internal List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByTypes(string[] types)
        {
            // Same rules as the query by ids, but the server selects sources by their type names.
            var retSources = new List<ISystemDashboardStateSource>();
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    if (vmoClient.ServerConnection.ServerVersion.Major >= 8)
                    {
                        foreach (SystemMonitorStateSource stateSource in vmoClient.ManagementServer.QuerySystemMonitorStateSourcesByTypes(types))
                        {
                            retSources.Add(CreateSystemDashboarStateSourcesdObject(stateSource));
                        }
                    }
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
            return retSources;
        }

        #endregion

        #region FailoverServers

        /// <summary>
        /// Gets all failover servers
        /// </summary>
        /// <returns>A list of FailoverServerInfo</returns>
        internal IEnumerable<FailoverServerInfo> GetAllFailoverServers()
        {
            // Collects the top-level failover servers, then every server inside each group and its
            // nested groups. A server listed both directly and inside a group appears once, with
            // FailoverComparer deciding equality. Servers below major version 8 give an empty
            // result.
            var ret = new List<FailoverServerInfo>();
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    if (vmoClient.ServerConnection.ServerVersion.Major >= 8)
                    {
                        foreach (VideoOS.Management.VmoClient.FailoverServer server in vmoClient.ManagementServer.FailoverServers)
                        {
                            ret.Add(new FailoverServerInfo(server.Id, server.Name, server.Enabled));
                        }

                        foreach (VideoOS.Management.VmoClient.FailoverServerGroup group in vmoClient.ManagementServer.FailoverServerGroups)
                        {
                            ret.AddRange(GetFailoverServersRecursive(group));
                        }
                    }
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
            // Distinct is lazy, so de-duplication runs each time the caller enumerates the result;
            // the list itself is built only once.
            return ret.Distinct(new FailoverComparer());
        }

        /// <summary>
        /// Depth first: a group's own servers come before those of its subgroups.
        /// </summary>
        private IEnumerable<FailoverServerInfo> GetFailoverServersRecursive(VideoOS.Management.VmoClient.FailoverServerGroup group)
        {
            var ret = new List<FailoverServerInfo>();
            foreach (VideoOS.Management.VmoClient.FailoverServer server in group.FailoverServers)
            {
                ret.Add(new FailoverServerInfo(server.Id, server.Name, server.Enabled));
            }
            foreach (VideoOS.Management.VmoClient.FailoverServerGroup subGroup in group.FailoverServerGroups)
            {
                ret.AddRange(GetFailoverServersRecursive(subGroup));
            }
            return ret;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Body of the request thread. While _running is true, it takes one request at a time from
        /// the queue and dispatches on its concrete type; an empty queue makes it wait up to a
        /// second or until _resetEvent is set. Monitors, presets and views are looked up by id at
        /// run time, so a missing target or a dropped connection makes the request do nothing. Any
        /// exception is recorded on the request by HandleException.
        /// </summary>
        private void ServerRequest()
        {
            while (_running)
            {
                if (_requests.Count > 0)
                {
                    // Count and Dequeue are separate calls. Only this thread dequeues, so an item
                    // seen by the count check is still there when it is taken.
                    var requestObject = _requests.Dequeue() as RequestObject;
                    try
                    {
                        if (requestObject is ActivatePresetRequestObject)
                        {
                            var actPreq = requestObject as ActivatePresetRequestObject;
                            var preset = GetVideoWallPreset(actPreq.PresetId);
                            preset?.Activate();
                        }
                        else if (requestObject is ChangeViewLayoutRequestObject)
                        {
                            var cpreq = requestObject as ChangeViewLayoutRequestObject;
                            var monitor = GetMonitor(cpreq.MonitorId);
                            monitor?.ApplyLayout(cpreq.LayoutId);
                        }
                        else if (requestObject is ClearViewRequestObject)
                        {
                            var clearPreq = requestObject as ClearViewRequestObject;
                            var monitor = GetMonitor(clearPreq.MonitorId);
                            monitor?.View.Clear();
                        }
                        else if (requestObject is ClearViewItemRequestObject)
                        {
                            var clearPreq = requestObject as ClearViewItemRequestObject;
                            var monitor = GetMonitor(clearPreq.MonitorId);
                            // Example: with four view items, positions 0 to 3 are accepted and
                            // position 2 clears the third item; 4 or -1 is ignored.
                            if (monitor != null && clearPreq.Position < monitor.View.ViewItems.Count && clearPreq.Position >= 0)
                            {
                                int i = 0;
                                foreach (var vi in monitor.View.ViewItems)
                                {
                                    if (i++ == clearPreq.Position)
                                    {
                                        vi.Clear();
                                        break;
                                    }
                                }
                            }
                        }
                        else if (requestObject is SetViewRequestObject)
                        {
                            var setPreq = requestObject as SetViewRequestObject;
                            var monitor = GetMonitor(setPreq.MonitorId);
                            if (monitor != null)
                            {
                                var vmoClient = VmoClientInstance;
                                lock (vmoClient)
                                {
                                    var view = vmoClient.Repositories.GetObjectById<VideoOS.Management.VmoClient.View>(setPreq.ViewId, false);
                                    if (view != null)
                                    {
                                        monitor.View.ApplyView(view);
                                    }
                                }
                            }
                        }
                        else if (requestObject is SetViewItemOnMonitorRequestObject)
                        {
                            var setPreq = requestObject as SetViewItemOnMonitorRequestObject;
                            var monitor = GetMonitor(setPreq.MonitorId);
                            // The XML is wrapped in a one-element array because ApplyViewItemsXml
                            // takes an array of item XML starting at Position.
                            monitor?.ApplyViewItemsXml(new[] { setPreq.ViewItemXml }, setPreq.Position);
                        }
                        else if (requestObject is SetMonitorStateObject)
                        {
                            var setPreq = requestObject as SetMonitorStateObject;
                            var monitor = GetMonitor(setPreq.MonitorId);
                            try
                            {
                                monitor?.ApplyMonitorState(setPreq.State);
                            }
                            catch (NotSupportedException)
                            {
                                // Ignore not supported state type (e.g. SmartWall)
                            }
                        }
                    }
                    catch (VmoException ex)
                    {
                        HandleException(requestObject, ex);
                    }
                    catch (Exception ex)
                    {
                        HandleException(requestObject, ex);
                    }
                    finally
                    {
                        // Fires even when the request failed or its target was missing, so
                        // listeners get exactly one callback per dequeued request.
                        FireRequestDoneEvent(requestObject);
                    }
                }
                else
                {
                    // Returns early when EnqueueRequest or LogOut sets the event. Otherwise the
                    // loop rechecks _running and the queue once a second.
                    _resetEvent.WaitOne(1000);
                }
            }
        }

        /// <summary>
        /// Adds each attached child site of the management server as a child of parent and descends
        /// into it. Detached sites, and entries that are not ChildSite, are skipped along with
        /// everything below them. Nothing is added unless parent wraps a ServerSiteCorporate around
        /// a ManagementServer.
        /// </summary>
        private void GetMasterSlaves(ref ServerInfo parent)
        {
            if (parent.RawSite is ServerSiteCorporate serverSiteCorporate)
            {
                if (serverSiteCorporate.RawSite is ManagementServer managementServer)
                {
                    if (managementServer.ChildSites != null)
                    {
                        foreach (ISite site in managementServer.ChildSites)
                        {
                            if (site is ChildSite childSite && childSite.ConnectionState == ConnectionState.Attached)
                            {
                                // A repeated id aborts the whole walk. GetServerStructure catches
                                // the exception, drops the partial tree and tries again.
                                if (_serverIdList.Contains(childSite.Id))
                                    throw new SiteIdAlreadyReadException();

                                _serverIdList.Add(childSite.Id);

                                var serverInfo = new ServerInfo(new ServerSiteCorporate(childSite));
                                parent.Slaves.Add(serverInfo);

                                GetSlaveSlaves(serverInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same rules one level down, recursing until a site has no attached children.
        /// It shares _serverIdList with GetMasterSlaves, so a duplicate anywhere in the tree
        /// restarts the walk.
        /// </summary>
        private void GetSlaveSlaves(ServerInfo serverInfo)
        {
            if (((serverInfo.RawSite as ServerSiteCorporate).RawSite as ChildSite) is ChildSite childSite && childSite.ChildSites != null)
            {
                foreach (ISite site in childSite.ChildSites)
                {
                    if (site is ChildSite childSite1 && childSite1.ConnectionState == ConnectionState.Attached)
                    {
                        if (_serverIdList.Contains(childSite1.Id))
                            throw new SiteIdAlreadyReadException();

                        _serverIdList.Add(childSite1.Id);

                        var si = new ServerInfo(new ServerSiteCorporate(childSite1));
                        serverInfo.Slaves.Add(si);

                        GetSlaveSlaves(si);
                    }
                }
            }
        }

        // This is formalized code to ensure a view is in a stable state. We have seen issues with a view
        // not being refreshed correctly, i.e. fresh view items are added and bad items are deleted.
        // The problem has been seen when moving rapidly between a lot of bookmark or camera elements in the timeline
        private void SecureViewRefresh(VideoOS.Management.VmoClient.View view)
        {
            // Any exception, including one thrown by a server refresh, ends the attempt silently
            // and leaves the view refreshed only as far as it got.
            try
            {
                if (view != null)
                {
                    // ts1 and ts2 start out different, so the body runs at least once. Each round
                    // refreshes the view, notes LastModified, reloads the items, then refreshes
                    // and notes LastModified again. The loop ends when no change landed in
                    // between; for example, an edit during the item reload makes ts2 differ from
                    // ts1, and another round runs.
                    for (DateTime ts1 = DateTime.MinValue, ts2 = DateTime.MaxValue; ts1 != ts2;)
                    {
                        view.Refresh();
                        ts1 = view.LastModified;
                        view.ViewItems.Refresh(true);
                        var count = view.ViewItems.Count;
                        view.Refresh();
                        ts2 = view.LastModified;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Joins the message of an exception and of each inner one with " --&gt; ", outermost
        /// first. Example: an outer message A with inner B, which has inner C, gives "A --&gt; B
        /// --&gt; C". A null exception gives an empty string.
        /// </summary>
        private string GetExceptionMessageTree(Exception exception)
        {
            if (exception == null)
                return "";

            string error = exception.Message;
            Exception nextException = exception.InnerException;
            while (nextException != null)
            {
                error += " --> " + nextException.Message;
                nextException = nextException.InnerException;
            }
            return error;
        }

        /// <summary>
        /// Fills ErrorMessage and Exception according to the request kind. Command and load/save
        /// failures are wrapped in CommandAPIVMOException with the localized VMO error text; the
        /// command message also names the request and the short exception type name. Unknown
        /// requests keep the original exception, and their message names its full type. A request
        /// type not listed here leaves both fields unset.
        /// </summary>
        private void HandleException(RequestObject requestObject, Exception ex)
        {
            switch (requestObject.RequestType)
            {
                #region Command

                case RequestType.Command:
                    requestObject.ErrorMessage = string.Format(CultureInfo.InvariantCulture, "VMOViewerClientFacade: {0} failed with {1} exception. Error message: {2}", requestObject.RequestName, ex.GetType().Name, GetExceptionMessageTree(ex));
                    requestObject.Exception = new CommandAPIVMOException(Resources.VMOCommandError, ex);
                    break;

                #endregion Command

                #region Save/Load

                case RequestType.LoadSave:
                    requestObject.ErrorMessage = string.Format(CultureInfo.InvariantCulture, "VMOViewerClientFacade: Load/Save operation failed with {0} exception. Error message: {1}", ex.GetType().Name, GetExceptionMessageTree(ex));
                    requestObject.Exception = new CommandAPIVMOException(Resources.VMOCommandError, ex);
                    break;

                #endregion Save/Load

                #region Unknown

                case RequestType.Unknown:
                    requestObject.ErrorMessage = string.Format(CultureInfo.InvariantCulture, "VMOViewerClientFacade: {0} failed with {1}. Error message: {2}", requestObject.RequestName, ex.GetType().FullName, GetExceptionMessageTree(ex));
                    requestObject.Exception = ex;
                    break;

                    #endregion Unknown
            }
        }

        private VideoOS.Management.VmoClient.VideoWall GetVideoWall(Guid videoWallId)
        {
            if (!IsConnected)
            {
                return null;
            }

            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                return vmoClient.Repositories.GetObjectById<VideoOS.Management.VmoClient.VideoWall>(videoWallId, false);
            }
        }

        /// <summary>
        /// Used by the request thread to find presets. Returns null when not connected; otherwise
        /// it returns the repository's result for the id.
        /// </summary>
        private VideoOS.Management.VmoClient.VideoWallPreset GetVideoWallPreset(Guid presetId)
        {
            if (!IsConnected)
            {
                return null;
            }

            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                return vmoClient.Repositories.GetObjectById<VideoOS.Management.VmoClient.VideoWallPreset>(presetId, false);
            }
        }

        /// <summary>
        /// Used by every monitor request in ServerRequest. Returns null when not connected, which
        /// is what makes those requests do nothing after a disconnect.
        /// </summary>
        private VideoOS.Management.VmoClient.Monitor GetMonitor(Guid monitorId)
        {
            if (!IsConnected)
            {
                return null;
            }

            var vmoClient = VmoClientInstance;
            lock (vmoClient)
            {
                return vmoClient.Repositories.GetObjectById<VideoOS.Management.VmoClient.Monitor>(monitorId, false);
            }
        }

        /// <summary>
        /// Setting the event after enqueuing wakes a waiting request thread at once rather than at
        /// its next one-second check.
        /// </summary>
        private void EnqueueRequest(RequestObject requestObject)
        {
            _requests.Enqueue(requestObject);
            _resetEvent.Set();
        }

        /// <summary>
        /// The delegate is copied first, so a handler removed on another thread between the null
        /// check and the call cannot cause a null invocation.
        /// </summary>
        private void FireRequestDoneEvent(RequestObject requestObject)
        {
            RequestDoneEventHandler handler = RequestDone;
            handler?.Invoke(requestObject);
        }

        /// <summary>
        /// Guarded by _running, so a repeated connect while the thread runs does not start a second
        /// one. The thread is a background thread, so it does not keep the process alive, and its
        /// name carries the server or site name.
        /// </summary>
        private void StartServerRequestThread(string serverName)
        {
            if (!_running)
            {
                _running = true;
                _requestThread = new Thread(ServerRequest)
                {
                    Name = string.Format(CultureInfo.InvariantCulture, "VMO Request Thread ({0})", serverName),
                    IsBackground = true
                };
                _requestThread.Start();
            }
        }

        /// <summary>
        /// Copies the dashboard's fields one to one into the viewer's dashboard type.
        /// </summary>
        private SystemDashboard CreateSystemDashboardObject(SystemDashboardConfiguration vmoDashboard)
        {
            var dashboard = new SystemDashboard
            {
                Id = vmoDashboard.Id,
                Name = vmoDashboard.Name,
                EventTypes = vmoDashboard.EventTypes,
                SingleStateSourceId = vmoDashboard.SingleStateSourceId,
                StateSourceType = vmoDashboard.StateSourceType,
                Position = vmoDashboard.Position
            };
            return dashboard;
        }

        /// <summary>
        /// Only Id and Name are carried over into the viewer type.
        /// </summary>
        private SystemDashboardStateSource CreateSystemDashboarStateSourcesdObject(SystemMonitorStateSource vmoDashboardSources)
        {
            var dashboardStateSource = new SystemDashboardStateSource
            {
                Id = vmoDashboardSources.Id,
                Name = vmoDashboardSources.Name
            };
            return dashboardStateSource;
        }

        /// <summary>
        /// The wall's permission comes from the server's effective permissions for the logged-on
        /// user, converted by PermissionHelper. The title bar is shown only when the server's
        /// setting is Caption.
        /// </summary>
        private VideoWall CreateVideoWallObject(VideoOS.Management.VmoClient.VideoWall vw)
        {
            var permissionSet = vw.EffectivePermissions(VmoClientInstance.ServerConnection.LogOnName);
            var permission = PermissionHelper.Convert(VmoClientInstance.ServerConnection, permissionSet);

            var videoWall = new VideoWall(vw.Id, vw.Name, permission)
            {
                Width = vw.Width,
                Height = vw.Height,
                ShowTitleBar = vw.TitleBar == TitleBar.Caption,
                ShowStatusText = vw.StatusText,
            };
            return videoWall;
        }

        /// <summary>
        /// Builds a viewer monitor from a server monitor: geometry, name, aspect ratio, runtime
        /// state, view XML and permission. A state that deserializes to MonitorState.NotAnObject
        /// becomes a fresh live state. The view XML is set only when the monitor has a view with
        /// non-empty definition XML, with item ids and XML paired by order as in UpdateMonitorView.
        /// </summary>
        private Monitor CreateMonitorObject(IVmoClient vmoClient, VideoWall videoWall, VideoOS.Management.VmoClient.Monitor m)
        {
            var monitor = new Monitor();
            // An enum cast keeps the numeric value, so the server and viewer aspect-ratio enums
            // must number their members alike.
            monitor.AspectRatio = (VideoOS.RemoteClient.Data.VideoWall.AspectRatio)m.AspectRatio;
            monitor.Id = m.Id;
            monitor.Parent = videoWall;
            monitor.LocationX = m.Location.X;
            monitor.LocationY = m.Location.Y;
            monitor.Name = m.Name;
            monitor.Size = m.MonitorSize;

            var state = MonitorState.Deserialize(m.State);
            monitor.RuntimeState = state == MonitorState.NotAnObject ? new MonitorLiveState() : state;

            var vw = m.View;
            if (vw != null && !string.IsNullOrEmpty(vw.DefinitionXml))
            {
                var viewData = VideoOS.Common.SharedComponent.ViewData.CreateFromXMLDefinition(vw.DefinitionXml);
                viewData.Id = m.View.Id;
                int i = 0;
                foreach (var vi in vw.ViewItems)
                {
                    viewData.SetViewItemData(i, vi.DefinitionXml);
                    viewData.ViewItemsInfo[i].ViewItemData.Id = vi.Id;
                    i++;
                }
                monitor.ViewData = viewData.GetFullXML();
            }

            SetPermission(vmoClient, m, monitor);
            return monitor;
        }

        private Preset CreatePresetObject(IVmoClient vmoClient, VideoOS.Management.VmoClient.VideoWallPreset p, VideoWall parent)
        {
            var preset = new Preset();
            preset.Id = p.Id;
            preset.Name = p.Name;
            preset.Parent = parent;

            SetPermission(vmoClient, p, preset);

            return preset;
        }

        /// <summary>
        /// ReadWrite needs both read and operate on the owning wall, Read needs read alone, and
        /// anything else, including a wall with no permission set, gives None.
        /// </summary>
        private void SetPermission(IVmoClient vmoClient, VideoOS.Management.VmoClient.VideoWallPreset vmoVideoWallPreset, Preset preset)
        {
            bool readAllowed;
            bool writeAllowed;
            GetPresetPermission(vmoClient, vmoVideoWallPreset, out readAllowed, out writeAllowed);
            if (writeAllowed)
            {
                preset.Permission = Permission.ReadWrite;
                return;
            }
            if (readAllowed)
            {
                preset.Permission = Permission.Read;
                return;
            }
            preset.Permission = Permission.None;
        }

        /// <summary>
        /// Monitor rights are the rights of the monitor's wall; no separate per-monitor check is
        /// made.
        /// </summary>
        private void SetPermission(IVmoClient vmoClient, VideoOS.Management.VmoClient.Monitor vmoMonitor, Monitor monitor)
        {
            monitor.Permission = GetMonitorPermission(vmoClient, vmoMonitor);
        }

        /// <summary>
        /// Only these four fields are copied; the wall's permission, title bar and status text keep
        /// their current values.
        /// </summary>
        private void UpdateVideoWallObject(VideoWall videoWallDestination, VideoOS.Management.VmoClient.VideoWall videoWallSource)
        {
            videoWallDestination.Id = videoWallSource.Id;
            videoWallDestination.Name = videoWallSource.Name;
            videoWallDestination.Width = videoWallSource.Width;
            videoWallDestination.Height = videoWallSource.Height;
        }

        private void UpdateMonitorObject(IVmoClient vmoClient, Monitor targetMonitor, VideoOS.Management.VmoClient.Monitor sourceMonitor)
        {
            targetMonitor.AspectRatio = (VideoOS.RemoteClient.Data.VideoWall.AspectRatio)sourceMonitor.AspectRatio;
            targetMonitor.LocationX = sourceMonitor.Location.X;
            targetMonitor.LocationY = sourceMonitor.Location.Y;
            targetMonitor.Name = sourceMonitor.Name;
            targetMonitor.Size = sourceMonitor.MonitorSize;

            var state = MonitorState.Deserialize(sourceMonitor.State);
            targetMonitor.RuntimeState = state == MonitorState.NotAnObject ? new MonitorLiveState() : state;

            SetPermission(vmoClient, sourceMonitor, targetMonitor);
        }

        private void UpdatePresetObject(IVmoClient vmoClient, Preset preset, VideoOS.Management.VmoClient.VideoWallPreset p)
        {
            preset.Id = p.Id;
            preset.Name = p.Name;

            SetPermission(vmoClient, p, preset);
        }

        /// <summary>
        /// Reads the wall's effective permissions through the passed client, but converts them
        /// against VmoClientInstance's connection.
        /// </summary>
        private Permission GetMonitorPermission(IVmoClient vmoClient, VideoOS.Management.VmoClient.Monitor monitor)
        {
            var permissionSet = monitor.VideoWall.EffectivePermissions(vmoClient.ServerConnection.LogOnName);
            return PermissionHelper.Convert(VmoClientInstance.ServerConnection, permissionSet);
        }

        /// <summary>
        /// Both flags stay false when the wall reports no permission set. Write also requires read,
        /// so writeAllowed true always implies readAllowed true.
        /// </summary>
        private void GetPresetPermission(IVmoClient vmoClient, VideoOS.Management.VmoClient.VideoWallPreset videoWallPreset, out bool readAllowed, out bool writeAllowed)
        {
            readAllowed = false;
            writeAllowed = false;
            var permissionSet = videoWallPreset.VideoWall.EffectivePermissions(vmoClient.ServerConnection.LogOnName);
            if (permissionSet != null)
            {
                readAllowed = permissionSet.Read;
                writeAllowed = permissionSet.Read && permissionSet.Operate;
            }
        }

        #endregion Private methods

        #region PTZ patrolling profiles

        /// <summary>
        /// Creates a profile on the camera named by DeviceId, appends the steps in the given order
        /// with their wait times in whole seconds, then returns the created server profile
        /// converted back. A missing camera throws CommandAPIVMODeviceNotFoundException. A step
        /// without a preset throws CommandAPIVMODevicePtzPresetNotFoundException before Create is
        /// called.
        /// </summary>
        internal IPatrollingProfile CreatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    var camera = vmoClient.Repositories.GetObjectById<CameraDevice>(patrollingProfile.DeviceId, false);
                    if (camera != null)
                    {
                        var newPatrollingProfile = new PatrollingProfile(camera);
                        newPatrollingProfile.Name = patrollingProfile.Name;
                        // An end position is set only when the id text differs from Guid.Empty's
                        // text, compared ignoring case.
                        if (!patrollingProfile.EndPositionPresetId.Equals(Guid.Empty.ToString(), StringComparison.OrdinalIgnoreCase))
                            newPatrollingProfile.EndPosition = new PatrollingStep(newPatrollingProfile, new PatrollingPreset(patrollingProfile.EndPositionPresetId));

                        foreach (IPatrollingStep patrollingStep in patrollingProfile.PatrollingSteps)
                        {
                            if (patrollingStep.PatrollingPresetId == Guid.Empty.ToString())
                                throw new CommandAPIVMODevicePtzPresetNotFoundException();

                            // Only the wait time is set on a new step here; transition time and
                            // speeds are not passed, unlike in UpdatePatrollingProfile.
                            var newPatrollingStep = new PatrollingStep(newPatrollingProfile, new PatrollingPreset(patrollingStep.PatrollingPresetId))
                            {
                                WaitTime = TimeSpan.FromSeconds(patrollingStep.WaitTime)
                            };

                            newPatrollingProfile.InsertStepLast(newPatrollingStep);
                        }
                        newPatrollingProfile.Create();
                        return ConvertFromVmoToSmartClient(newPatrollingProfile);
                    }
                    throw new CommandAPIVMODeviceNotFoundException();
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
        }

        /// <summary>
        /// Throws PatrollingProfileNotFoundException when no profile has the id.
        /// </summary>
        internal void DeletePatrollingProfile(Guid patrollingProfileId)
        {
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    var patrollingProfile = vmoClient.Repositories.GetObjectById<PatrollingProfile>(patrollingProfileId, false);
                    if (patrollingProfile != null)
                    {
                        patrollingProfile.Delete();
                    }
                    else
                    {
                        throw new PatrollingProfileNotFoundException();
                    }
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
        }

        /// <summary>
        /// Replaces the profile's steps rather than merging them. All old steps are removed from
        /// last to first, the end position is set, replaced or cleared, the new steps are appended
        /// in order, and Update is called once. The input object is returned as given, not read
        /// back from the server. An unknown id throws PatrollingProfileUpdateException.
        /// </summary>
        internal IPatrollingProfile UpdatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    var editedProfile = vmoClient.Repositories.GetObjectById<PatrollingProfile>(patrollingProfile.Id, false);
                    if (editedProfile != null)
                    {
                        editedProfile.Name = patrollingProfile.Name;

                        //Remove old steps
                        for (int i = editedProfile.PatrollingSteps.Count - 1; i >= 0; i--)
                        {
                            // Removing from the end keeps the lower indexes valid while the list
                            // shrinks.
                            editedProfile.RemoveStep(editedProfile.PatrollingSteps[i]);
                        }

                        //update positionEnd
                        if (!patrollingProfile.EndPositionPresetId.Equals(Guid.Empty.ToString()))
                        {
                            if (editedProfile.EndPosition != null)
                            {
                                editedProfile.EndPosition.Preset = new PatrollingPreset(patrollingProfile.EndPositionPresetId);
                            }
                            else
                            {
                                editedProfile.EndPosition = new PatrollingStep(editedProfile, new PatrollingPreset(patrollingProfile.EndPositionPresetId));
                            }
                        }
                        else
                        {
                            editedProfile.EndPosition = null;
                        }

                        //inserts new patrolling steps
                        foreach (IPatrollingStep step in patrollingProfile.PatrollingSteps)
                        {
                            if (step.PatrollingPresetId == Guid.Empty.ToString())
                                throw new CommandAPIVMODevicePtzPresetNotFoundException();

                            // Each step gets its wait and transition times in seconds, and the
                            // single Speed value is passed for all three speed arguments.
                            var createdStep = new PatrollingStep(editedProfile, new PatrollingPreset(step.PatrollingPresetId), TimeSpan.FromSeconds(step.WaitTime), TimeSpan.FromSeconds(step.ExpectedTransitionTimeToPreset), step.Speed, step.Speed, step.Speed);

                            editedProfile.InsertStepLast(createdStep);
                        }

                        editedProfile.Update();
                        return patrollingProfile;
                    }

                    throw new PatrollingProfileUpdateException();
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
        }

        /// <summary>
        /// Lists the profiles of one camera. A null result from the repository gives an empty
        /// read-only list.
        /// </summary>
        internal ReadOnlyCollection<IPatrollingProfile> GetPatrollingProfiles(Guid deviceId)
        {
            var patrollingProfileVmos = new List<IPatrollingProfile>();
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    var patrollingProfiles = vmoClient.Repositories.GetObjectsByParentId<CameraDevice, PatrollingProfile>(deviceId, false);
                    if (patrollingProfiles != null)
                    {
                        foreach (PatrollingProfile patrollingProfile in patrollingProfiles)
                        {
                            var patrollingProfileVmo = ConvertFromVmoToSmartClient(patrollingProfile);
                            patrollingProfileVmos.Add(patrollingProfileVmo);
                        }
                    }
                    return new ReadOnlyCollection<IPatrollingProfile>(patrollingProfileVmos);
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
        }

        /// <summary>
        /// Maps a server profile to the viewer type. Times are cast to int seconds, so 2.9 s
        /// becomes 2, and each step's speed is its PanSpeed. EndPositionPresetId is set only when
        /// there is an end position that has a preset.
        /// </summary>
        private IPatrollingProfile ConvertFromVmoToSmartClient(PatrollingProfile vmoProfile)
        {
            var vmobile = new VideoOS.RemoteClient.Data.PTZ.PatrollingProfile();
            vmobile.Id = vmoProfile.Id;
            vmobile.Name = vmoProfile.Name;
            vmobile.DeviceId = vmoProfile.CameraDevice.Id;
            var segments = new List<IPatrollingStep>();
            foreach (var segment in vmoProfile.PatrollingSteps)
            {
                segments.Add(new VideoOS.RemoteClient.Data.PTZ.PatrollingStep(segment.Position, (int)segment.WaitTime.TotalSeconds, (int)segment.ExpectedTransitionTimeToPreset.TotalSeconds, segment.Preset.Id, segment.PanSpeed, vmoProfile.CameraDevice.Id));
            }
            if (vmoProfile.EndPosition != null && vmoProfile.EndPosition.Preset != null)
            {
                vmobile.EndPositionPresetId = vmoProfile.EndPosition.Preset.Id;
            }

            vmobile.PatrollingSteps = segments.ToArray();

            return vmobile;
        }

        #endregion PTZ patrolling profiles

        #region PositionableItems

        /// <summary>
        /// Each public wrapper changes one property. The private updater treats a null argument as
        /// "leave unchanged" and always calls Update, even when nothing was set.
        /// </summary>
        public void UpdateMicrophonePosition(Guid microphoneId, string gisPoint)
        {
            UpdateMicrophone(microphoneId, gisPoint);
        }
        public void UpdateMicrophoneIcon(Guid microphoneId, int icon)
        {
            UpdateMicrophone(microphoneId, null, null, icon);
        }
        /// <summary>
        /// Throws CommandAPIVMODeviceNotFoundException when no microphone has that id; otherwise it
        /// writes only the non-null arguments.
        /// </summary>
        private void UpdateMicrophone(Guid microphoneId, string gisPoint = null, string shortName = null, int? icon = null)
        {
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    var device = vmoClient.Repositories.GetObjectById<MicrophoneDevice>(microphoneId, true);
                    if (device == null)
                    {
                        throw new CommandAPIVMODeviceNotFoundException();
                    }
                    if (gisPoint != null)
                    {
                        device.GisPoint = gisPoint;
                    }
                    if (shortName != null)
                    {
                        device.ShortName = shortName;
                    }
                    if (icon != null)
                    {
                        device.Icon = icon.Value;
                    }
                    device.Update();
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
        }

        public void UpdateInputPosition(Guid inputId, string gisPoint)
        {
            UpdateInput(inputId, gisPoint);
        }
        public void UpdateInputIcon(Guid inputId, int icon)
        {
            UpdateInput(inputId, null, null, icon);
        }
        /// <summary>
        /// Same rules as UpdateMicrophone, for input devices; only position and icon have public
        /// wrappers.
        /// </summary>
        private void UpdateInput(Guid inputId, string gisPoint = null, string shortName = null, int? icon = null)
        {
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    var device = vmoClient.Repositories.GetObjectById<InputDevice>(inputId, true);
                    if (device == null)
                    {
                        throw new CommandAPIVMODeviceNotFoundException();
                    }
                    if (gisPoint != null)
                    {
                        device.GisPoint = gisPoint;
                    }
                    if (shortName != null)
                    {
                        device.ShortName = shortName;
                    }
                    if (icon != null)
                    {
                        device.Icon = icon.Value;
                    }
                    device.Update();
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
        }

        public void UpdateCameraPosition(Guid cameraId, string gisPoint)
        {
            UpdateCamera(cameraId, gisPoint);
        }
        public void UpdateCameraShortName(Guid cameraId, string shortName)
        {
            UpdateCamera(cameraId, null, shortName);
        }
        public void UpdateCameraIcon(Guid cameraId, int icon)
        {
            UpdateCamera(cameraId, null, null, icon);
        }
        public void UpdateCameraCoverageDirection(Guid cameraId, double coverageDirection)
        {
            UpdateCamera(cameraId, null, null, null, coverageDirection);
        }
        public void UpdateCameraCoverageDepth(Guid cameraId, double coverageDepth)
        {
            UpdateCamera(cameraId, null, null, null, null, coverageDepth);
        }
        public void UpdateCameraCoverageFieldOfView(Guid cameraId, double coverageFieldOfView)
        {
            UpdateCamera(cameraId, null, null, null, null, null, coverageFieldOfView);
        }
        /// <summary>
        /// Sets all three coverage values with a single Update.
        /// </summary>
        public void UpdateCameraCoverage(Guid cameraId, double coverageDirection, double coverageDepth, double coverageFieldOfView)
        {
            UpdateCamera(cameraId, null, null, null, coverageDirection, coverageDepth, coverageFieldOfView);
        }
        /// <summary>
        /// Any mix of the six properties can be set in one call, and each null argument keeps the
        /// camera's current value. Example: UpdateCameraCoverageDepth passes only coverageDepth, so
        /// direction and field of view stay as they were. A missing camera throws
        /// CommandAPIVMODeviceNotFoundException.
        /// </summary>
        private void UpdateCamera(Guid cameraId, string gisPoint = null, string shortName = null, int? icon = null, double? coverageDirection = null, double? coverageDepth = null, double? coverageFieldOfView = null)
        {
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    var device = vmoClient.Repositories.GetObjectById<CameraDevice>(cameraId, true);
                    if (device == null)
                    {
                        throw new CommandAPIVMODeviceNotFoundException();
                    }
                    if (gisPoint != null)
                    {
                        device.GisPoint = gisPoint;
                    }
                    if (shortName != null)
                    {
                        device.ShortName = shortName;
                    }
                    if (icon != null)
                    {
                        device.Icon = icon.Value;
                    }
                    if (coverageDirection != null)
                    {
                        device.CoverageDirection = coverageDirection.Value;
                    }
                    if (coverageDepth != null)
                    {
                        device.CoverageDepth = coverageDepth.Value;
                    }
                    if (coverageFieldOfView != null)
                    {
                        device.CoverageFieldOfView = coverageFieldOfView.Value;
                    }
                    device.Update();
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
        }
        #endregion

        #region LiftPrivacyMask

        /// <summary>
        /// Checks whether the user has permission to lift privacy mask
        /// </summary>
        public bool HasLiftPrivacyMaskPermission()
        {
            // Checks the overall camera permission named LIFT_PRIVACY_MASKING for the user of the
            // current connection.
            try
            {
                var vmoClient = VmoClientInstance;
                lock (vmoClient)
                {
                    return vmoClient.ManagementServer.SecuritySection.HasOverallPermission(SecurityNamespaceIdentifier.Camera, "LIFT_PRIVACY_MASKING");
                }
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
        }

        /// <summary>
        /// Checks whether a user with the password provided has permission to lift privacy mask
        /// </summary>
        /// <param name="userName">Name of the user</param>
        /// <param name="password">Password matching the user</param>
        public bool HasLiftPrivacyMaskPermission(string userName, SecureString password)
        {
            // Checks the permission for another user by opening a second, short-lived connection
            // with that user's name and password; the current connection is not touched. A wrong
            // name or password gives false. The extra client and connection are always released,
            // client first, then disconnect and dispose.
            ServerConnection serverConnection = null;
            IVmoClient vmoClient = null;
            try
            {
                var currentVmoClientInstance = VmoClientInstance;
                serverConnection = new ServerConnection(currentVmoClientInstance.ServerConnection.ServerName, userName, password);
                // The current port is reused only when both log-on names carry the [BASIC] prefix
                // or neither does. Otherwise the new connection keeps whatever port its
                // constructor chose.
                if ((currentVmoClientInstance.ServerConnection.LogOnName.StartsWith("[BASIC]") && userName.StartsWith("[BASIC]")) ||
                    (!currentVmoClientInstance.ServerConnection.LogOnName.StartsWith("[BASIC]") && !userName.StartsWith("[BASIC]")))
                {
                    serverConnection.ServerPort = currentVmoClientInstance.ServerConnection.ServerPort;
                }

                serverConnection.Connect();
                vmoClient = new VmoClient(serverConnection);
                return vmoClient.ManagementServer.SecuritySection.HasOverallPermission(SecurityNamespaceIdentifier.Camera, "LIFT_PRIVACY_MASKING");
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
            catch (UserNamePasswordException)
            {
                return false;
            }
            finally
            {
                vmoClient?.Dispose();
                serverConnection?.Disconnect();
                serverConnection?.Dispose();
            }
        }

        /// <summary>
        /// Checks whether a user with the token cache provided has permission to lift privacy mask
        /// </summary>
        /// <param name="useHttps">Indicates whether secure communication is used (has to be the same as for the initial connection)</param>
        /// <param name="tokenCache">Token cache with identity token for other user than current one</param>
        public bool HasLiftPrivacyMaskPermission(bool useHttps, ITokenCache tokenCache)
        {
            // Same check for a user given by a token cache. Here the current port is always
            // reused, and cleanup follows the same order as in the name and password version.
            ServerConnection serverConnection = null;
            IVmoClient vmoClient = null;
            try
            {
                var currentVmoClientInstance = VmoClientInstance;
                serverConnection = new ServerConnection(currentVmoClientInstance.ServerConnection.ServerName, useHttps, tokenCache);
                serverConnection.ServerPort = currentVmoClientInstance.ServerConnection.ServerPort;
                serverConnection.Connect();
                vmoClient = new VmoClient(serverConnection);
                return vmoClient.ManagementServer.SecuritySection.HasOverallPermission(SecurityNamespaceIdentifier.Camera, "LIFT_PRIVACY_MASKING");
            }
            catch (VmoUnauthorizedAccessException e)
            {
                throw new CommandAPIUnauthorizedException("User not authorized", e);
            }
            catch (UserNamePasswordException)
            {
                return false;
            }
            finally
            {
                vmoClient?.Dispose();
                serverConnection?.Disconnect();
                serverConnection?.Dispose();
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Releases the token caches, the wake event and the client, then puts the placeholder
        /// back. It does not change _running or stop the request thread; only LogOut does that.
        /// </summary>
        public void Dispose()
        {
            _tokenCacheList.Dispose();
            _resetEvent?.Dispose();
            _vmoClient?.Dispose();
            _vmoClient = VmoClient.VmoClientNotConnected;
        }

        #endregion Dispose

        #region Private constants

        private static readonly Guid _privateGroupIdentity = new Guid("F898DAC0-F1A3-4cde-8103-54A9F73DAFDD");
        private static readonly Guid _privateViewGroupXPCOId = new Guid("4BF8A8B0-54AB-4E82-994F-98D8E9584176");
        private const string _customPropertyXmlDenifition = "CustomPropertyXmlDefinition";

        #endregion Private constants

        #region Private exceptions

        /// <summary>
        /// Private signal between the site walk and GetServerStructure. It does not leave this
        /// class, because GetServerStructure catches it.
        /// </summary>
        private class SiteIdAlreadyReadException : Exception
        {
            public SiteIdAlreadyReadException() { }
        }

        #endregion Private exceptions
    }
}
