/*
 * Connects the client to its main server, keeps per-server command services, and relays server and
 * multicast notifications to the rest of the application. InitializeAsync must run first. It logs
 * in through the identity server, or builds an offline service, and stores the result in
 * _masterCommandService, which most properties read. The constructor wires view, workroom and
 * workspace events, and each of them ends in StopPTZMovement. Multicast manager and command
 * service callbacks are passed to the WPF dispatcher, where they update the multicast manager or
 * are raised again as this controller's own events.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.CommandApi;
using VideoOS.Common.MulticastRegistration;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Helpers;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.Common.Login;
using VideoOS.RemoteClient.Data.EventArgs;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.CommandService;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Utilities.Validation;
using VideoOS.Platform.SDK.Multicast;
using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
using AuthenticationType = VideoOS.RemoteClient.Common.Login.AuthenticationType;
using CommandService = VideoOS.Shared.ServerAPI.CommandService.CommandService;

namespace VideoOS.RemoteClient.Application.Controllers
{
    public partial class ServerCommandController : IServerCommandControllerInterface, IEdgeRetrievalServerCommunication, IViewServerCommunication, ISystemDashboardCommunication, IPtzSessionInfoCommunication
    {
        /// <summary>
        /// Main command service. I.e. the one connected to this.ServerUrl, and not one of the registered recording servers
        /// </summary>
        protected ICommandService _masterCommandService;
        /// <summary>
        /// Returns a status rather than throwing for token, unauthorized and server-detection
        /// failures. An unsupported authentication type throws ArgumentException, and none of the
        /// catch clauses below can handle that type. Credentials may be null only for ExternalIDP,
        /// since that path never reads them.
        /// </summary>
        internal virtual async Task<InitializeResult> InitializeAsync(System.Net.ICredentials masterServerCredentials, Uri masterServerAddress, bool offline, AuthenticationType loginAuthenticationType, bool allowUnsecure, string loginProviderId, CancellationToken cancellationToken)
        {
            if (loginAuthenticationType != AuthenticationType.ExternalIDP)
            {
                masterServerCredentials.NullCheck(nameof(masterServerCredentials), nameof(InitializeAsync));
            }
			try
			{
				// Both PTZ caches are cleared even when login later fails or the mode is offline,
				// so no cached move from an earlier session survives a new initialization.
				_ptzArgsMoveAbsoluteCache.Clear();
				_ptzArgsCacheMoveStart.ClearCache();

                if (!offline)
                {
                    NetworkCredential networkCredential = null;
                    ITokenCache tokenCache;
                    bool isIdentityTokenAvaliable;
                    VideoOS.IdentityServer.Common.IdpInfo idpInfos;
                    
                    // Basic and Windows each pick the matching credential and then jump into the
                    // shared ExternalIDP block. ExternalIDP alone leaves networkCredential null,
                    // for example Basic gives the "Basic" credential and ExternalIDP gives none.
                    switch (loginAuthenticationType)
                    {
                        case AuthenticationType.Basic: // Basic
                            networkCredential = masterServerCredentials.GetCredential(masterServerAddress, "Basic");
                            goto case AuthenticationType.ExternalIDP;
                        case AuthenticationType.WindowsDefault:
                        case AuthenticationType.Windows: // Negotiate
                            networkCredential = masterServerCredentials.GetCredential(masterServerAddress, "Negotiate");
                            goto case AuthenticationType.ExternalIDP;
                        case AuthenticationType.ExternalIDP: // Basic or Negotiate
                            IClientCredentials credential = new ClientCredentials(loginAuthenticationType, networkCredential);
                            ValidateCredentials(credential);
                            (tokenCache, isIdentityTokenAvaliable, idpInfos) = await AttemptLoginToIdentityServerAsync(credential, masterServerAddress, allowUnsecure, loginProviderId, false, cancellationToken);
                            credential.UpgradeToOAuth(isIdentityTokenAvaliable);
                            // Cancellation is checked only after the identity server attempt. A
                            // cancelled login returns before _masterCommandService is replaced, so
                            // any previous service stays in place and no events are registered.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                return InitializeResult.UserCancelled;
                            }
                            _masterCommandService = new CommandService(credential, tokenCache, idpInfos, Logger);
                            _masterCommandService.ServerCommandServiceUrl = masterServerAddress;
                            _masterCommandService.ServerAddress = new UriBuilder(masterServerAddress.Scheme, masterServerAddress.Host, masterServerAddress.Port).Uri;
                            // ConfigureAwait(false) lets the rest of this method, including
                            // endpoint detection and event registration, continue off the captured
                            // UI context.
                            await _masterCommandService.InitializeAsync(cancellationToken).ConfigureAwait(false);
                            await DetermineServerEndpointsAsync(_masterCommandService, _masterCommandService.ServerAddress, cancellationToken);
                            break;
                        default:
                            throw new ArgumentException($"{nameof(AuthenticationType)}.{default(AuthenticationType)} is not supported", nameof(loginAuthenticationType));
                    }
                   
                }
                else
                {
                    _masterCommandService = new CommandServiceOffline(Logger);
                }
            
                // Reached for both online and offline services, but only when no exception or
                // early return happened above.
                InternalRegisterEvents(_masterCommandService);
            }
            catch (TokenException failed)
            {
                return failed.Result;
            }
            catch (CommandAPIUnauthorizedException)
            {
                return InitializeResult.Unauthorized;
            }
            catch (CommandAPIException)
            {
                return InitializeResult.UnableToDetectServer;
            }

			return InitializeResult.Success;
        }

        /// <summary>
        /// Per-server command services keyed by server id. The lookups below return null for
        /// unknown ids, except GetLoginToken, which falls back to the main server.
        /// </summary>
        protected Dictionary<Guid, ICommandService> _commandServices = new Dictionary<Guid, ICommandService>();
        private ulong _lastPtzMoveCommandIndex;
        private MulticastManager _multicastManager;
        private IControllerManager _controllerManager;
        /// <summary>
        /// Compared with the server id in FireLoginTokenChangedEvent to decide whether the legacy
        /// token event is raised.
        /// </summary>
        private VideoOS.Shared.ServerAPI.IServerInfo
            _masterServerInfo; // Shortcut, because it is used very often when working on the main server
        /// <summary>
        /// Holds the device of the current PTZ move; its DeviceId is compared with the selected
        /// camera when the camera id changes.
        /// </summary>
        protected PtzArgsCache _ptzArgsCacheMoveStart = new PtzArgsCache(false);
        /// <summary>
        /// Per-device caches for absolute PTZ moves, emptied at the start of every InitializeAsync.
        /// </summary>
        protected Dictionary<Guid, PtzArgsCache> _ptzArgsMoveAbsoluteCache = new Dictionary<Guid, PtzArgsCache>();
        private int maxProgress;
        private int currentProgress;
        private ILogger _logger;
        private static ILogger _staticLogger;
        private object joystickPtzRessourceLock = new object();
        /// <summary>
        /// Remembered so its CameraIdChangedEvent can be unsubscribed when another item is
        /// selected.
        /// </summary>
        private CameraViewItem _selectedCameraViewItem;
        internal event EventHandler<ConfigurationProgressEventArgs> ConfigurationProgress;
        DeviceConfigurationFetcher _deviceConfigurationFetcher;

        [CanBeNull]
        private IServerConfiguration _lookupServerConfiguration;

        /// <summary>
        /// Each entry's HasConfiguration flag drives HasUnconenctedServers and ConnectedServerIds.
        /// </summary>
        private Dictionary<Guid, IServerInfo> _serverInfosById = new Dictionary<Guid, IServerInfo>();
        private object progressLock = new object();
        private readonly string _serverUnavailableMessageId = "ServerUnavailable";
        private readonly HashSet<Guid> _unavailableServers = new HashSet<Guid>();
        private int _pendingPtzTimeoutMilliSec = ClientApplicationConfiguration.PendingPtzTimeoutMilliSec;
        private ConcurrentDictionary<Guid, IEnumerable<FailoverServerInfo>> _failorverServers = new ConcurrentDictionary<Guid, IEnumerable<FailoverServerInfo>>();
        private ConcurrentDictionary<Guid, int> _cachedServerVersions = new ConcurrentDictionary<Guid, int>();
        private DateTime _lastPtzCommand = DateTime.UtcNow;

        /// <summary>
        /// Both loggers use the same category. The static one is reassigned by every new instance.
        /// </summary>
        public ServerCommandController(IControllerManager controllerManager)
        {
            _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
            _staticLogger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
            _controllerManager = controllerManager;

            _deviceConfigurationFetcher = new DeviceConfigurationFetcher(controllerManager);
            
            _controllerManager.ApplicationController.GlobalViewSelection.SelectedViewItemChanged += ViewSelection_SelectedViewItemChanged;
            _controllerManager.ApplicationController.SystemInformationChangedEvent += applicationController_SystemInformationChangedEvent;
            _controllerManager.ApplicationController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;
            _controllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent += MultiWindowController_MainUIWindowManagerCreatedEvent;
            _controllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent += MultiWindowController_MainUIWindowManagerDestroyedEvent;

            // Init runs before the handlers are attached, so anything the manager raises during
            // Init reaches no handler of this class.
            _multicastManager = new MulticastManager(Logger);
            _multicastManager.Init();
            _multicastManager.MulticastContinueEvent += _multicastManager_MulticastContinueEvent;
            _multicastManager.MulticastConfigEvent += _multicastManager_MulticastConfigEvent;
            _multicastManager.MulticastRestartEvent += _multicastManager_MulticastRestartEvent;
        }

        private ILogger Logger
        {
            get { return _logger; }
        }

        [Obsolete("This event shold no longer be used. Use instead LoginTokenChangedWithServerIdEvent")]
        public event EventHandler<System.EventArgs> LoginTokenChangedEvent;

        public event EventHandler<ServerIdEventArgs> LoginTokenChangedWithServerIdEvent;

        /// <summary>
        /// The id-based event is raised for every server. The obsolete event is raised only when
        /// the id matches the known main server, and not at all while _masterServerInfo is null.
        /// Handlers are copied to locals so that an unsubscribe between the check and the call
        /// cannot cause a null invoke.
        /// </summary>
        private void FireLoginTokenChangedEvent(Guid serverId)
        {
            var handler = LoginTokenChangedWithServerIdEvent;
            handler?.Invoke(this, new ServerIdEventArgs(serverId));

            var loginTokenChangedEvent = LoginTokenChangedEvent;
            if (_masterServerInfo != null && serverId == _masterServerInfo.Id && loginTokenChangedEvent != null)
            {
                loginTokenChangedEvent.Invoke(this, new System.EventArgs());
            }
        }

        public event EventHandler<ServerIdEventArgs> IdentityTokenCacheChangedEvent;

        private void FireIdentityTokenCacheChangedEvent(Guid serverId)
        {
            var handler = IdentityTokenCacheChangedEvent;
            handler?.Invoke(this, new ServerIdEventArgs(serverId));
        }

        public event EventHandler<ErrorOccuredEventArgs> CommandError;

        private void FireCommandError(ErrorOccuredEventArgs args)
        {
            var handler = CommandError;
            handler?.Invoke(this, args);
        }

        public event EventHandler<DeviceSpecificErrorEventArgs> DeviceSpecificError;

        private void FireDeviceSpecificError(Guid deviceId, DeviceSpecificErrorEventArgs.DeviceSpecificErrorCodes errorCode)
        {
            var handler = DeviceSpecificError;
            handler?.Invoke(this, new DeviceSpecificErrorEventArgs(deviceId, errorCode));
        }

        public event EventHandler<ServerInfoEventArgs> ChildServerAdded;

        private void FireChildServerAdded(IServerInfo serverInfo)
        {
            var handler = ChildServerAdded;
            handler?.Invoke(this, new ServerInfoEventArgs(serverInfo));
        }

        public event EventHandler<ServerIdEventArgs> ChildServerRemoved;

        private void FireChildServerRemoved(Guid serverId)
        {
            var handler = ChildServerRemoved;
            handler?.Invoke(this, new ServerIdEventArgs(serverId));
        }

        /// <summary>
        /// Gets Server Id of the "current" server - typically the main server
        /// </summary>
        private Guid MasterServerId
        {
            // Guid.Empty until InitializeAsync has created the main command service.
            get
            {
                if (_masterCommandService != null)
                {
                    return _masterCommandService.ServerId;
                }

                return Guid.Empty;
            }
        }

        /// <summary>
        /// Have the main server or any servers in the _serverInfosById not been establised a connection successfully yet.
        /// </summary>
        internal bool HasUnconenctedServers
        {
            // An empty dictionary yields false, and so does one where every entry has
            // configuration.
            get
            {
                foreach (var si in _serverInfosById.Values)
                {
                    // If at least one server has not established a connection
                    if (!si.HasConfiguration)
                    {
                        return true;
                    }
                }

                // All servers have all been connected
                return false;
            }
        }
        public IEnumerable<Guid> ConnectedServerIds
        {
            // A new list is built on each read, so callers get a snapshot that later dictionary
            // changes do not alter.
            get
            {
                List<Guid> connectedServerIds = new List<Guid>();
                foreach (var si in _serverInfosById)
                {
                    if (si.Value.HasConfiguration)
                    {
                        connectedServerIds.Add(si.Key);
                    }
                }

                return connectedServerIds;
            }
        }

        public virtual IServerInfo MasterServerInfo => _masterServerInfo;

        public Uri ServerUrl
        {
            // There is no null guard here. Reading or writing before InitializeAsync dereferences
            // a null service and throws NullReferenceException.
            get
            {
                return _masterCommandService.ServerCommandServiceUrl;
            }

            set
            {
                _masterCommandService.ServerCommandServiceUrl = value;
            }
        }

        public Uri GetServerUrl(Guid serverId)
        {
            if (_commandServices.TryGetValue(serverId, out ICommandService loginServer))
            {
                return loginServer.ServerCommandServiceUrl;
            }

            return null;
        }

        [Obsolete("Please use GetLoginToken instead")]
        public string LoginToken
        {
            get
            {
                if (_masterCommandService != null)
                {
                    return _masterCommandService.LoginToken;
                }

                return null;
            }
        }

        public string MasterServerTimeZoneId
        {
            // Before initialization this falls back to the local machine's time zone id.
            get
            {
                if (_masterCommandService != null)
                {
                    return _masterCommandService.ServerTimeZoneId;
                }

                return TimeZoneInfo.Local.Id;
            }
        }

        /// <summary>
        /// An unknown server id returns the main server's token, and that fallback throws if the
        /// main service was never created.
        /// </summary>
        public string GetLoginToken(Guid serverId)
        {
            if (_commandServices.TryGetValue(serverId, out ICommandService loginServer))
            {
                return loginServer.LoginToken;
            }

            return _masterCommandService.LoginToken;
        }

        public IClientCredentials Credentials
        {
            get
            {
                return _masterCommandService.Credentials;
            }
        }

        [CanBeNull]
        public IClientCredentials GetCredentials(Guid serverId)
        {
            if (_commandServices.TryGetValue(serverId, out ICommandService loginServer))
            {
                return loginServer.Credentials;
            }

            return null;
        }

        [CanBeNull]
        public ITokenCache GetIdentityTokenCache(Guid serverId)
        {

            if (_commandServices.TryGetValue(serverId, out ICommandService loginServer))
            {
                return loginServer.IdentityTokenCache;
            }

            return null;
        }

        public ITokenCache MasterServerIdentityTokenCache
        {
            // Throws rather than returning null before initialization, unlike
            // GetIdentityTokenCache, which returns null for an unknown server.
            get
            {
                if (_masterCommandService != null)
                {
                    return _masterCommandService.IdentityTokenCache;
                }

                throw new System.InvalidOperationException("_masterCommandService not initialized.");
            }
        }

        /// <summary>
        /// The null-conditional makes both user names null until a main command service exists.
        /// </summary>
        public string DomainAndUser => _masterCommandService?.DomainAndUserName;

        public string VMODomainAndUser => _masterCommandService?.VMODomainAndUserName;

        #region EventHandlers

        /// <summary>
        /// PTZ is stopped before rewiring the camera-id subscription, so the previous camera gets
        /// the stop command.
        /// </summary>
        private void ViewSelection_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            StopPTZMovement();
            SubscribeToCameraIdChanged(sender, e);
        }

        private void SubscribeToCameraIdChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            // Detaching from the previous item keeps a deselected camera from still triggering
            // stops when its camera id changes.
            if (_selectedCameraViewItem != null)
            {
                _selectedCameraViewItem.CameraIdChangedEvent -= _selectedCameraViewItem_CameraIdChangedEvent;
            }

            if (e.ViewItem is CameraViewItem cameraViewItem)
            {
                _selectedCameraViewItem = cameraViewItem;
                _selectedCameraViewItem.CameraIdChangedEvent += _selectedCameraViewItem_CameraIdChangedEvent;
            }
            else
            {
                _selectedCameraViewItem = null;
            }
        }
        /// <summary>
        /// The field is read here, not the sender. Example: the cache holds camera A and the item
        /// switches to B, so movement stops; switching back to A while A is still cached stops
        /// nothing.
        /// </summary>
        private void _selectedCameraViewItem_CameraIdChangedEvent(object sender, System.EventArgs e)
        {
            if (_selectedCameraViewItem.CameraId != _ptzArgsCacheMoveStart.DeviceId) // stop old camera
            {
                StopPTZMovement();
            }
        }

        /// <summary>
        /// Subscriptions run along a chain: window manager to workroom controller to each
        /// workroom's workspace controller. Each level is undone in the matching destroyed or
        /// removed handler.
        /// </summary>
        private void MultiWindowController_MainUIWindowManagerCreatedEvent(object sender, MainUIWindowManagerCreatedEventArgs e)
        {
            e.MainWindowManager.WorkroomController.WorkroomAdded += WorkroomController_WorkroomAdded;
            e.MainWindowManager.WorkroomController.WorkroomRemoved += WorkroomController_WorkroomRemoved;
            e.MainWindowManager.WorkroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;
        }

        private void MultiWindowController_MainUIWindowManagerDestroyedEvent(object sender, MainUIWindowManagerDestroyedEventArgs e)
        {
            e.MainWindowManager.WorkroomController.WorkroomAdded -= WorkroomController_WorkroomAdded;
            e.MainWindowManager.WorkroomController.WorkroomRemoved -= WorkroomController_WorkroomRemoved;
            e.MainWindowManager.WorkroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;
        }

        private void WorkroomController_WorkroomAdded(object sender, WorkroomAddedEventArgs e)
        {
            e.AddedWorkroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            e.AddedWorkroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
        }

        private void WorkroomController_WorkroomRemoved(object sender, WorkroomRemovedEventArgs e)
        {
            e.RemovedWorkroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            e.RemovedWorkroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged; ;
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            StopPTZMovement();
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            StopPTZMovement();
        }

        private void WorkroomController_SelectedWorkroomChanged(object sender, WorkroomController.SelectedWorkroomChangedEventArgs e)
        {
            StopPTZMovement();
        }

        /// <summary>
        /// The config is reset first so the manager keeps no stale configuration when system
        /// information is missing.
        /// </summary>
        void applicationController_SystemInformationChangedEvent(object sender, System.EventArgs e)
        {
            _multicastManager.ServerConfig = null;
            if (_controllerManager?.ApplicationController?.SystemInformation != null)
            {
                _multicastManager.ServerConfig = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
            }
        }

        /// <summary>
        /// Multicast state is dropped only on logout, and a login changes nothing here.
        /// </summary>
        void ApplicationController_LoginStateChangedEvent(object sender, LoginStateChangedEventArgs e)
        {
            if (!e.LoggedIn)
            {
                _multicastManager.Clear();
            }
        }

        /// <summary>
        /// Moves the notification onto the application dispatcher. Any exception, such as
        /// Application.Current being null during shutdown, is swallowed.
        /// </summary>
        void CommandService_LoginTokenChangedEvent(object sender, ServerIdEventArgs e)
        {            
            try
            {
                if (_controllerManager != null)
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall((System.Action)(() => HandleLoginTokenChangedEvent(e.ServerId)));
                }
            }
            catch (Exception ex)
            {
                // Ignore
            }
        }
        private void HandleLoginTokenChangedEvent(Guid serverId)
        {
            FireLoginTokenChangedEvent(serverId);
        }

        /// <summary>
        /// Skips the dispatch when no application controller exists yet. Device and session ids are
        /// passed along as received.
        /// </summary>
        private void _multicastManager_MulticastContinueEvent(object sender, VideoOS.Common.MulticastRegistration.MulticastManager.MulticastCommandEventArgs e)
        {            
            if (_controllerManager?.ApplicationController != null)
            {
                try
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall((System.Action)(() => MulticastContinue(e.DeviceIds, e.SessionIds)));
                }
                catch (Exception ex)
                {
                    // Ignore
                }
            }
        }

        /// <summary>
        /// Exceptions from AsyncMulticastContinue, or from a null deviceIds array in the log call,
        /// are swallowed so the dispatcher callback never throws.
        /// </summary>
        private void MulticastContinue(Guid[] deviceIds, Guid[] sessionIds)
        {
            try
            {
                Logger.LogDebug("Multicast - AsyncMulticastContinue. No of devices: {No}", deviceIds.Length);
                AsyncMulticastContinue(deviceIds, sessionIds);
            }
            catch (Exception e)
            {
                // Oops....
            }
        }

        private void _multicastManager_MulticastRestartEvent(object sender, System.EventArgs e)
        {
            if (_controllerManager?.ApplicationController != null)
            {
                try
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall((System.Action)(() => MulticastRestart()));
                }
                catch (Exception ex)
                {
                    // Ignore
                }
            }
        }

        /// <summary>
        /// A restart goes back through ProcessNewMulticastDevices.
        /// </summary>
        private void MulticastRestart()
        {
            Logger.LogDebug("Multicast - Restart multicast.");
            ProcessNewMulticastDevices();
        }

        private void _multicastManager_MulticastConfigEvent(object sender, VideoOS.Common.MulticastRegistration.MulticastManager.MulticastConfigEventArgs e)
        {
            try
            {
                if (_controllerManager != null)
                {
                    // BeginInvoke always queues the work, even when called on the UI thread.
                    // Exceptions from the dispatch are swallowed.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() => MulticastConfig(e.DeviceId, e.IPAddress, e.Port, e.SSRC, e.PrivacyMask, e.PrivacyMaskVersion, e.ExistingSessionId)));
                }
            }
            catch (Exception err)
            {
                // Ignore
            }
        }

        private void MulticastConfig(Guid deviceId, string ipAddress, int port, int ssrc, string privacyMask, int privacyMaskVersion, Guid existingSessionId)
        {
            try
            {                            
                // An empty address first triggers cleanup of deleted multicast devices. Processing
                // still goes on, so a non-empty device id with an empty address is also raised as
                // a config event.
                if (ipAddress == String.Empty)
                {
                    ProcessDeletedMulticastDevices();                                
                }

                // Is this a multicast device that we have recived information about? 
                if (deviceId != Guid.Empty)
                {
                    // An existing session id means the device already has a session, which is
                    // ended before the new configuration is announced.
                    if (existingSessionId != Guid.Empty) // Termininate ongoing multicast session.
                    {
                        ProcessObsoleteMulticastDeviceSession(deviceId, existingSessionId);
                    }
                                        
                    FireMulticastConfigEvent(deviceId, ipAddress, port, ssrc, privacyMask, privacyMaskVersion); 
                }                                
            }
            catch (Exception e)
            {
                // Oops...
            }
        }

        public event MulticastConfigEventHandler MulticastConfigEvent;

        /// <summary>
        /// Runs on the UI thread when reached from MulticastConfig, and does nothing when no
        /// handler is attached.
        /// </summary>
        protected virtual void FireMulticastConfigEvent(Guid deviceId, string ipAddress, int port, int ssrc, string privacyMask, int privacyMaskVersion)
        {
            if (MulticastConfigEvent != null)
            {
                MulticastConfigEvent(this, new MulticastConfigEventArgs(deviceId, ipAddress, port, ssrc, privacyMask, privacyMaskVersion));
            }
        }

        /// <summary>
        /// Multicast start results arrive on a command service callback and are handled on the
        /// dispatcher. Dispatch failures are ignored.
        /// </summary>
        private void AsyncMulticastStart_ResultCallback(object sender, AsyncResultEventArgs args)
        {   
            try   
            {
                if (_controllerManager != null)
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() => HandleCommandServiceAsyncResult(args)));
                }
            }
            catch (Exception e)
            {
                // Ignore
            }
        }

        #endregion

        /// <summary>
        /// Only two result shapes are handled: an IMulticastInfo array, whose entries each update
        /// the manager, and an Exception. Any other result, and a null argument, are ignored.
        /// </summary>
        private void HandleCommandServiceAsyncResult(AsyncResultEventArgs asyncObj)
        {
            if (asyncObj != null)
            {
                if (asyncObj.Result is IMulticastInfo[] infoArray)
                {
                    foreach (IMulticastInfo info in infoArray)
                    {
                        Logger.LogDebug("Multicast - AsyncMulticastStart response. Id: {DeviceId}, SessionId: {MulticastSessionId}, Address: {IPAddress}, Port: {ClientPort}", info.DeviceId, info.MulticastSessionId, info.IPAddress, info.ClientPort);
                        // The interval is given in microseconds and TimeSpan ticks are 100 ns, so
                        // the value is multiplied by 10. Example: 30,000,000 µs gives 300,000,000
                        // ticks, which is 30 seconds.
                        TimeSpan keepAliveTime = new TimeSpan(10L * info.KeepAliveInterval.MicroSeconds);
                        _multicastManager.SetDeviceInfo(
                            info.DeviceId, info.MulticastSessionId, info.IPAddress, info.ClientPort, 
                            (int)info.SSRC, info.PrivacyMask, info.PrivacyMaskVersion, keepAliveTime, 
                            info.Encrypted, info.Success);
                    }

                    return;
                }
                if (asyncObj.Result is Exception)
                {
                    // On failure, AsyncState is expected to hold the requested device ids, and
                    // each one is marked as failed. Any other state type marks none.
                    Guid[] devices = asyncObj.AsyncState as Guid[];
                    if (devices != null)
                    {
                        foreach (Guid initDevice in devices)
                        {
                            _multicastManager.SetError(initDevice);
                        }
                    }
                }
            }
        }
    }
}
