/*
 * Base for a legacy command service that talks to a video management server. It keeps the
 * connection settings: service URLs, server address and type, credentials, an optional identity
 * token cache and identity-provider info. The constructors store these settings and create a
 * token-expiry timer that stays disarmed. Callers set the URLs directly, through the clone
 * constructor or through AdaptAsync, then call InitializeAsync, which rebuilds the server-service
 * and service-registration clients and hooks the completion events back to this instance. Video
 * wall and site-connection operations are abstract for subclasses. Dispose logs out when logged
 * in, then releases the timer, clients and configuration.
 */
#nullable disable
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.Common.CommandApi;
using VideoOS.Common.Data;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.Common.Util;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.Common;
using VideoOS.Platform;
using VideoOS.Platform.CloudConfiguration;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login.Util;
using VideoOS.RemoteClient.Common;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.ServiceChannel;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.RemoteClient.Universal.Recorder.Client;
using VideoOS.RemoteClient.Universal.Utilities;
using VideoOS.RemoteClient.WPF.Common.Utilities.Login;
using VideoOS.Shared.ServerAPI.ClientSvc.Service;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.Util;
using VideoOS.Shared.ServerAPI.WCF;
using VideoOS.Shared.ServerAPI.WCF.Interface;
using VideoOS.Utilities.Telemetry;
using VideoOS.Utilities.Validation;
using VideoOS.VmoClient;
using VideoOS.VmoClient.Cache;
using VideoOS.VmoClient.Domain;
using VideoOS.VmoClient.Domain.Exceptions;
using VideoOS.VmoClient.Domain.Handlers;
using VideoOS.WebService.Common.DTO.Code3.TelemetryHelpers;

using Monitor = VideoOS.RemoteClient.Data.VideoWall.Monitor;

namespace VideoOS.Shared.ServerAPI.CommandService.Legacy {
    using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
    /// <summary>
    /// The command service class. For performing direct communication with a server,
    /// including all the actions and updates.
    /// </summary>
    public abstract partial class CommandServiceLegacy : ICommandService, ICommandServiceCustomSettings, ICommandAPIExceptionConverter
    {
        #region Private fields
        /// <summary>
        /// Starts as a fresh random id per instance and can be replaced through ServerId;
        /// LoginTokenChangedEvent reports this value so listeners can tell which server's token
        /// changed.
        /// </summary>
        private Guid _serverId = Guid.NewGuid();
        /// <summary>
        /// 300000 ms is 5 × 60 × 1000 ms.
        /// </summary>
        private readonly int _minLimitedTime = 300000; // 5 minutes limited time in ms. 1 day = 86,400,000 ms 
        private readonly int _reloginIntervalSlaves = 60000; // retry each minute
        private readonly int _reloginIntervalNoServer = 10000; // retry each 10 seconds

        /// <summary>
        /// Fraction of a token's lifetime, per the comment; for example a token that lives 3600
        /// seconds would be renewed after 0.6 × 3600 = 2160 seconds.
        /// </summary>
        private readonly double _pctOfTimeToLive = 0.6; // Relogin at 60% of time to live

        /// <summary>
        /// Guards _loginInfo; LoginToken takes this lock before reading the token so it sees a
        /// consistent login info object.
        /// </summary>
        private object _loginInfoLock = new object();
        private Guid _loginInstanceId = Guid.NewGuid();
        /// <summary>
        /// -1 means "not fetched yet"; GetProtocolVersion and GetProtocolVersionAsync share this
        /// cache and query the server only while it still holds -1.
        /// </summary>
        private int _protocolVersion = -1;
        private IServiceRegistration _serviceRegistrationService;
        private ILoginInfo _loginInfo;
        private ServerTypes _serverType = ServerTypes.Unknown;
        /// <summary>
        /// May stay null; Configuration can return null and Dispose uses a null-conditional call on
        /// it.
        /// </summary>
        [CanBeNull]
        private IServerConfiguration _serverConfiguration;
        /// <summary>
        /// Created disarmed in both constructors with _tokenExpireTimer_Callback as its callback;
        /// Dispose disposes it and sets it to null.
        /// </summary>
        private Timer _tokenExpireTimer;
        protected bool _isloggedIn;
        protected bool _isSlaveServer;
        /// <summary>
        /// Recorder service clients keyed by Guid, in a plain Dictionary created with the instance.
        /// </summary>
        private readonly IDictionary<Guid, IRecorderCommandServiceClient> _recorderServices = new Dictionary<Guid, IRecorderCommandServiceClient>();
        private ViewGroupSerializationController _viewContainerManager;
        #endregion

        #region CommandService methods
        /// <summary>
        /// Subclasses supply the transport-specific connection and video wall operations below;
        /// this base class implements none of them.
        /// </summary>
        public abstract Task<bool> ConnectMasterSiteAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Returns a success flag together with a Uri for the child site.
        /// </summary>
        public abstract Task<(bool, Uri)> ConnectChildSiteAsync(IServerInfo site, bool allowUnsecureConnection, CancellationToken cancellationToken);

        public abstract Task<List<VideoWall>> GetVideoWallsAsync(CancellationToken cancellationToken);
        public abstract Task<VideoWall> GetVideoWallAsync(Guid id, CancellationToken cancellationToken);

        public abstract Task UpdateVideoWallAsync(VideoWall videoWall, CancellationToken cancellationToken);
        public abstract Task<Monitor> GetVideoWallMonitorAsync(Guid videoWallId, Guid monitorId, CancellationToken cancellationToken);

        public abstract Task UpdateMonitorAsync(Guid videoWallId, Monitor monitor, CancellationToken cancellationToken);

        public abstract Task<VideoOS.RemoteClient.Data.VideoWall.Preset> GetVideoWallPresetAsync(VideoWall videoWall, Guid presetId, CancellationToken cancellationToken);

        public abstract Task UpdateVideoWallPresetAsync(Guid videoWallId, VideoOS.RemoteClient.Data.VideoWall.Preset preset, CancellationToken cancellationToken);

        public abstract Task UpdateMonitorViewAndStateAsync(Guid videoWallId, Monitor monitor, CancellationToken cancellationToken);

        public abstract Task ActivatePresetAsync(Guid videoWallId, Guid presetId, CancellationToken cancellationToken);

        public abstract Task SetViewItemOnMonitorAsync(Guid videoWallId, Guid monitorId, string viewItemXml, int position, CancellationToken cancellationToken);

        public abstract Task SetViewAsync(Guid videoWallId, Monitor monitor, Guid viewId, CancellationToken cancellationToken);

        public abstract Task ChangeViewLayoutAsync(Guid videoWallId, Guid monitorId, Guid layoutId, CancellationToken cancellationToken);

        public abstract Task ClearViewAsync(Guid videoWallId, Monitor monitor, CancellationToken cancellationToken);

        public abstract Task ClearViewItemAsync(Guid videoWallId, Monitor monitor, int position, CancellationToken cancellationToken);
        public abstract Task SetMonitorStateAsync(Guid videoWallId, Guid monitorId, string xmlState, CancellationToken cancellationToken);

        public abstract Task<bool> IsPermittedTimeBasedActionAsync(Guid videoWallId, SmartWallActionPermissionToken action, CancellationToken cancellationToken);

        /// <summary>
        /// Always true for this class; nothing in it overrides or changes the value.
        /// </summary>
        public bool ServerSupportsCache => true;

        /// <summary>
        /// Makes it possible to handle the result of each individual asynchronous function
        /// call.
        /// </summary>
        public event AsyncResultEventHandler AsyncResult;
        /// <summary>
        /// Wraps result and asyncState in AsyncResultEventArgs with this instance as sender; with
        /// no subscribers nothing is raised.
        /// </summary>
        protected virtual void FireAsyncResult(object result, object asyncState)
        {
            if (AsyncResult != null)
                AsyncResult.Invoke(this, new AsyncResultEventArgs(result, asyncState));
        }

        /// <summary>
        /// All command services get their own event
        /// </summary>
        public event EventHandler<RestartEventArgs> RestartEvent;
        /// <summary>
        /// Passes the restart delay in milliseconds through unchanged; the null-conditional call
        /// skips raising when nobody subscribed.
        /// </summary>
        protected void FireRestartEvent(int milliSecondsToRestart)
        {
            RestartEvent?.Invoke(this, new RestartEventArgs(milliSecondsToRestart));
        }

        /// <summary>
        /// All command services get their own event
        /// </summary>
        public event EventHandler<ServerIdEventArgs> LoginTokenChangedEvent;

        /// <summary>
        /// Carries only _serverId, so subscribers must read LoginToken themselves to get the new
        /// token.
        /// </summary>
        private void FireLoginTokenChangedEvent()
        {
            LoginTokenChangedEvent?.Invoke(this, new ServerIdEventArgs(_serverId));
        }
        #endregion

        #region CommandServiceLegacy properties
        /// <summary>
        /// Server services logger.
        /// </summary>
        protected ILogger Logger { get; }

        public Version ServerVersion { get; set; }

        /// <summary>
        /// Exposes _serverConfiguration as is, so callers must expect null.
        /// </summary>
        public IServerConfiguration Configuration => _serverConfiguration;

        public bool IsSlaveServer => _isSlaveServer;
        /// <summary>
        /// Returns the protocol version of this server, ie. what versions are supported
        /// </summary>
        /// <returns>Protocol version</returns>
        public int GetProtocolVersion()
        {
            // Lazy cache: the first call asks the server through GetServerVersion and later calls
            // return the stored value. There is no lock, so two first calls at once may both query
            // the server, and a server answer of -1 is asked for again on the next call.
            if (_protocolVersion == -1)
            {
                _protocolVersion = GetServerVersion();
            }
            return _protocolVersion;
        }

        /// <summary>
        ///     Async wrapper for GetProtocolVersion
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<int> GetProtocolVersionAsync(CancellationToken cancellationToken)
        {
            // Same cache as the synchronous version, so a value fetched by either method serves
            // both.
            if (_protocolVersion == -1)
            {
                _protocolVersion = await GetServerVersionAsync(cancellationToken);
            }
            return _protocolVersion;
        }

        private static readonly string ASYNC_RELOGIN_USERSTATE = "ASYNC_RELOGIN_USERSTATE";
        /// <summary>
        /// One instance shared by every command service, filled in once by the static constructor.
        /// </summary>
        private static readonly ClientCapabilitiesDto CapabilitiesDto = new ClientCapabilitiesDto();
        #endregion

        /// <summary>
        /// Runs once before the type is first used, so every instance reports privacy mask support
        /// at version 2 through CapabilitiesDto.
        /// </summary>
        static CommandServiceLegacy()
        {
            CapabilitiesDto.PrivacyMask = true;
            CapabilitiesDto.PrivacyMaskVersion = 2;
        }

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="isSlaveServer">Is this a slave server</param>
        /// <param name="credentials">Authentication</param>
        /// <param name="logger">Optional (preferred) logger</param>
        internal CommandServiceLegacy(bool isSlaveServer, [NotNull] IClientCredentials credentials, [CanBeNull] ILogger logger)
            : this(isSlaveServer, credentials, null, null, logger)
        {
        }

        /// <summary>
        /// Constructor with "pre-authenticated" id_server_token, such as token received from the federated login.
        /// </summary>
        /// <param name="isSlaveServer">Is this a slave server</param>
        /// <param name="credentials">Authentication</param>
        /// <param name="identityTokenCache">VmsCache (preferred)</param>
        /// <param name="idpInfo">IdpInfo (preferred)</param>
        /// <param name="logger">Optional (preferred) logger</param>
        internal CommandServiceLegacy(bool isSlaveServer, [NotNull] IClientCredentials credentials, [CanBeNull] ITokenCache identityTokenCache, [CanBeNull] IdpInfo idpInfo, [CanBeNull] ILogger logger)
        {
            // Credentials are checked for null before any field is stored; identityTokenCache,
            // idpInfo and logger may be null.
            credentials.NullCheck(nameof(credentials));
            _isSlaveServer = isSlaveServer;
            Credentials = credentials;
            IdentityTokenCache = identityTokenCache;
            IdpInfo = idpInfo;
            Logger = logger;

            // Change(Infinite, Infinite) keeps the timer from firing until another part of the
            // class arms it with a real due time.
            _tokenExpireTimer = new Timer(_tokenExpireTimer_Callback);
            _tokenExpireTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Constructor for clone
        /// </summary>
        /// <param name="existingCommandService"></param>
        /// <param name="logger">Optional (preferred) logger</param>
        internal CommandServiceLegacy([NotNull] ICommandService existingCommandService, [CanBeNull] ILogger logger)
        {
            existingCommandService.NullCheck(nameof(existingCommandService));

            // Copies the slave flag, credentials, token cache, IdpInfo, address, type and both
            // service URLs; ServerId, ApiGatewayServiceBaseUrl, login state and the service
            // clients are not copied. The clients exist only after InitializeAsync runs on the new
            // instance. Setting IdentityTokenCache here cannot throw, because the new instance has
            // no cache yet.
            _isSlaveServer = existingCommandService.IsSlaveServer;
            Credentials = existingCommandService.Credentials;
            IdentityTokenCache = existingCommandService.IdentityTokenCache;
            IdpInfo = existingCommandService.IdpInfo;
            Logger = logger;
            ServerAddress = existingCommandService.ServerAddress;
            ServerType = existingCommandService.ServerType;
            ServerCommandServiceUrl = existingCommandService.ServerCommandServiceUrl;
            ServiceRegistrationServiceUrl = existingCommandService.ServiceRegistrationServiceUrl;

            // Same disarmed timer setup as the other constructor, so a clone never shares the
            // original's timer.
            _tokenExpireTimer = new Timer(_tokenExpireTimer_Callback);
            _tokenExpireTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Takes over the other command service's connection settings that are set, then
        /// initializes again.
        /// </summary>
        public Task AdaptAsync([NotNull] ICommandService commandService, CancellationToken cancellationToken)
        {
            commandService.NullCheck(nameof(commandService));
            // Each setting is copied only when the other service has a usable value, so empty,
            // null or Unknown values never overwrite what this instance already holds. For
            // example, an Unknown server type on the other service leaves this ServerType
            // unchanged.
            if (!string.IsNullOrWhiteSpace(commandService.DualAuthorizationId))
            {
                SetDualAuthorizationId(commandService.DualAuthorizationId);
            }
            if (commandService.ServerAddress != null)
            {
                ServerAddress = commandService.ServerAddress;
            }
            // Unknown serves as the "not set" value for server type.
            if (commandService.ServerType != ServerTypes.Unknown)
            {
                ServerType = commandService.ServerType;
            }
            if (commandService.ServerCommandServiceUrl != null)
            {
                ServerCommandServiceUrl = commandService.ServerCommandServiceUrl;
            }
            if (commandService.ServiceRegistrationServiceUrl != null)
            {
                ServiceRegistrationServiceUrl = commandService.ServiceRegistrationServiceUrl;
            }
            if (commandService.ApiGatewayServiceBaseUrl != null)
            {
                ApiGatewayServiceBaseUrl = commandService.ApiGatewayServiceBaseUrl;
            }
            // Rebuilds the clients so the adopted URLs take effect. Reinitialize carries the
            // current server service's DualAuthorizationId over to the new client.
            return InitializeAsync(cancellationToken);
        }

        /// <summary>
        /// Without a master/slave hierarchy the structure is this one server.
        /// </summary>
        public virtual Task<IServerInfo> GetMasterSlaveStructureAsync(CancellationToken cancellationToken)
        {
            // Describes this one server with Guid.Empty as id and an empty name, using the current
            // ServerAddress and ServerType; subclasses with a hierarchy can override this.
            IServerInfo info = new ServerInfo(Guid.Empty, string.Empty, ServerAddress, ServerType);
            return Task.FromResult(info);
        }

        /// <summary>
        /// Reinitialize runs synchronously before the already-completed task is returned; the
        /// cancellation token is not consulted.
        /// </summary>
        public Task InitializeAsync(CancellationToken cancellationToken)
        {
            Reinitialize();

            return Task.CompletedTask;
        }

        public IConfigurationHelper CreateConfigurationHelper()
        {
            // Returns a new helper on every call; nothing is cached.
            return new ConfigurationHelperSvc();
        }

        public Task SetIdentityTokenCacheAsync([NotNull] ITokenCache identityTokenCache, [NotNull] IdpInfo idpInfo, bool secureConnection, CancellationToken cancellationToken)
        {
            identityTokenCache.NullCheck(nameof(identityTokenCache));
            idpInfo.NullCheck(nameof(idpInfo));

            // The cache may be set only once per instance; the property setter enforces the same
            // rule.
            if (IdentityTokenCache != null)
            {
                throw new InvalidOperationException("IdentityTokenCache already set");
            }
            // Order matters: cache and IdpInfo are stored and the credentials upgraded to OAuth
            // before InitializeAsync. The service clients are constructed with IdentityTokenCache,
            // so clients built earlier do not have it until Reinitialize replaces them.
            IdentityTokenCache = identityTokenCache;
            IdpInfo = idpInfo;
            Credentials.UpgradeToOAuth(secureConnection);

            return InitializeAsync(cancellationToken);
        }

        /// <summary>
        ///     Releases all resources used by this <see cref="T:VideoOS.Reconstruction.Client.Software.Common.ServerConnector.DataProvider.ICommandService" />.
        /// </summary>
        /// <remarks>
        ///     Calling <see cref="M:VideoOS.Reconstruction.Client.Software.Common.ServerConnector.DataProvider.IService.Dispose" /> indicates
        ///     that you are done with the <see cref="T:VideoOS.Reconstruction.Client.Software.Common.ServerConnector.DataProvider.ICommandService" />
        ///     instance, and it should as far as possible release resources held and clean up.
        ///     The instance will still be fully accessable but some internal caching / resources might be released.
        ///     Data which is held in domain objects might be cleared.
        /// </remarks>
        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is released; all cleanup happens on the Dispose() path.
            if (disposing)
            {
                if (_isloggedIn)
                {
                    // Logout runs first, while the service clients still exist.
                    Logout();
                }

                if (_tokenExpireTimer != null)
                {
                    _tokenExpireTimer.Dispose();
                    _tokenExpireTimer = null;
                }

                // Handlers are detached before the client is disposed so the old client holds no
                // callbacks into this instance.
                if (_serverService != null)
                {
                    ShutdownServerServiceEvents();
                    _serverService.Dispose();
                    _serverService = null;
                }

                if (_serviceRegistrationService != null)
                {
                    _serviceRegistrationService.Dispose();
                    _serviceRegistrationService = null;
                }

                // The configuration may never have been set, hence the null-conditional dispose.
                _serverConfiguration?.Dispose();
                _serverConfiguration = null;
            }
        }

        /// <summary>
        /// Standard dispose pattern: managed cleanup through Dispose(true), then SuppressFinalize
        /// so the finalizer is skipped.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public Guid ServerId
        {
            set { _serverId = value; }
            get { return _serverId; }
        }

        /// <summary>
        /// Reads straight from _serverService, so this throws NullReferenceException when no server
        /// service exists, such as before initialization or when ServerCommandServiceUrl was null
        /// at the last Reinitialize.
        /// </summary>
        public string DualAuthorizationId => _serverService.DualAuthorizationId;

        public string DomainAndUserName => Credentials.DomainAndUserName;

        public virtual string VMODomainAndUserName => DomainAndUserName;

        /// <summary>
        /// The base class reports false; subclasses that support client login override it.
        /// </summary>
        public virtual bool CanClientLogin => false;

        public IClientCredentials Credentials { get; }

        /// <summary>
        /// Write-once: once a non-null cache is stored, any further set throws; storing null while
        /// empty is allowed and leaves it settable.
        /// </summary>
        public ITokenCache IdentityTokenCache
        {
            get { return _identityTokenCache; }
            protected set
            {
                if (_identityTokenCache != null)
                {
                    throw new InvalidOperationException("IdentityTokenCache can only be set once for the instance.");
                }
                _identityTokenCache = value;
            }
        }

        public IdpInfo IdpInfo { get; protected set; }

        public Uri ServerCommandServiceUrl { get; set; }

        public Uri ServerAddress { get; set; }

        public Uri ServiceRegistrationServiceUrl { get; set; }

        /// <summary>
        /// Returns null while no login info is stored; the read happens under _loginInfoLock.
        /// </summary>
        public string LoginToken
        {
            get
            {
                string res = null;
                lock (_loginInfoLock)
                {
                    if (_loginInfo != null)
                    {
                        res = _loginInfo.Token;
                    }
                }
                return res;
            }
        }
        public ServerTypes ServerType
        {
            get { return _serverType; }
            set { _serverType = value; }
        }

        /// <summary>
        /// The base class reports the local machine's time zone id; subclasses can supply the
        /// server's own zone.
        /// </summary>
        public virtual string ServerTimeZoneId => TimeZoneInfo.Local.Id;

        private ITokenCache _identityTokenCache;
        private const string DefaultErrorExceptionInvalidGrantError = "invalid_grant";
        private const string AccessTokenErrorMessage = "Failed to retrieve access token";

        /// <summary>
        /// Recreate the webservices references and set logging configuration
        /// </summary>
        protected void Reinitialize()
        {
            // Tears down both clients and recreates each one only if its URL is set, so either
            // client can be left null after this call.
            string tmpDualAuthId = null;
            if (_serverService != null)
            {
                // Handlers must be detached before disposal; the DualAuthorizationId is saved
                // first so the new client keeps it.
                ShutdownServerServiceEvents();

                tmpDualAuthId = _serverService.DualAuthorizationId;
                _serverService.Dispose();
                _serverService = null;
            }

            if (_serviceRegistrationService != null)
            {
                _serviceRegistrationService.Dispose();
                _serviceRegistrationService = null;
            }

            if (ServerCommandServiceUrl != null)
            {
                // The client captures the current Credentials and IdentityTokenCache at
                // construction, which is why changing the cache requires calling Reinitialize
                // again.
                _serverService = new ServerApiSvcDecorator(Credentials, IdentityTokenCache);
                _serverService.Url = ServerCommandServiceUrl;
                _serverService.DualAuthorizationId = tmpDualAuthId;

                // Hooks the completion handlers only onto the newly created client; the old one
                // was already detached above.
                SetupServerServiceEvents();
            }

            if (ServiceRegistrationServiceUrl != null)
            {
                // The registration client is built from the same credentials and token cache as
                // the server client.
                _serviceRegistrationService = new ServiceRegistrationApiSvcDecorator(Credentials, IdentityTokenCache);
                _serviceRegistrationService.Url = ServiceRegistrationServiceUrl;
            }
        }

        #region ServerService communication and events
        /// <summary>
        /// Routes every asynchronous completion of the server client to this instance's handlers.
        /// EventTriggerCompleted and EventTriggerWithMetadataCompleted share one handler. Each
        /// subscription here must have a matching removal in ShutdownServerServiceEvents.
        /// </summary>
        private void SetupServerServiceEvents()
        {
            _serverService.LoginCompleted += ServerService_LoginCompleted;
            _serverService.EventTriggerCompleted += ServerService_EventTriggerCompleted;
            _serverService.EventTriggerWithMetadataCompleted += ServerService_EventTriggerCompleted;
            _serverService.MatrixMonitorActivateCameraCompleted += ServerService_MatrixMonitorActivateCameraCompleted;
            _serverService.BookmarkGetNewReferenceCompleted += ServerService_BookmarkGetNewReferenceCompleted;
            _serverService.BookmarkCreateCompleted += ServerService_BookmarkCreateCompleted;
            _serverService.BookmarkUpdateCompleted += ServerService_BookmarkUpdateCompleted;
            _serverService.BookmarkDeleteCompleted += ServerService_BookmarkDeleteCompleted;
            _serverService.BookmarkGetCompleted += ServerService_BookmarkGetCompleted;
            _serverService.BookmarkSearchTimeCompleted += ServerService_BookmarkSearchTimeCompleted;
            _serverService.BookmarkSearchFromBookmarkCompleted += ServerService_BookmarkSearchFromBookmarkCompleted;
            _serverService.MarkedDataGetNewReferenceCompleted += ServerService_MarkedDataGetNewReferenceCompleted;
            _serverService.MarkedDataCreateCompleted += ServerService_MarkedDataCreateCompleted;
            _serverService.MarkedDataUpdateCompleted += ServerService_MarkedDataUpdateCompleted;
            _serverService.MarkedDataDeleteCompleted += ServerService_MarkedDataDeleteCompleted;
            _serverService.MarkedDataGetCompleted += ServerService_MarkedDataGetCompleted;
            _serverService.MarkedDataSearchCompleted += ServerService_MarkedDataSearchCompleted;
            _serverService.RestrictedMediaCreateCompleted += ServerService_RestrictedMediaCreateCompleted;
            _serverService.RestrictedMediaQueryAllCompleted += ServerService_RestrictedMediaQueryAllCompleted;
            _serverService.RestrictedMediaUpdateCompleted += ServerService_RestrictedMediaUpdateCompleted;
            _serverService.RestrictedMediaDeleteCompleted += ServerService_RestrictedMediaDeleteCompleted;
            _serverService.RestrictedMediaLiveModeEnterCompleted += ServerService_RestrictedMediaLiveModeEnterCompleted;
            _serverService.RestrictedMediaLiveModeExitCompleted += ServerService_RestrictedMediaLiveModeExitCompleted;
            _serverService.RestrictedMediaLiveQueryAllCompleted += ServerService_RestrictedMediaLiveQueryAllCompleted;
            _serverService.RestrictedMediaLiveUpdateCompleted += ServerService_RestrictedMediaLiveUpdateCompleted;
            _serverService.RestrictedMediaLiveDeleteCompleted += ServerService_RestrictedMediaLiveDeleteCompleted;
            _serverService.GetPresetsCompleted += ServerService_PresetsGetCompleted;
            _serverService.CreatePresetCompleted += ServerService_PresetCreateCompleted;
            _serverService.DeletePresetCompleted += ServerService_PresetDeleteCompleted;
            _serverService.OrderPresetsCompleted += ServerService_PresetsOrderCompleted;
            _serverService.UpdatePresetNameCompleted += ServerService_PresetUpdateNameCompleted;
            _serverService.UpdatePresetPositionCompleted += ServerService_PresetUpdatePositionCompleted;
        }

        /// <summary>
        /// Mirrors SetupServerServiceEvents one for one. A subscription left out here would keep
        /// the disposed client's handler attached to this instance.
        /// </summary>
        private void ShutdownServerServiceEvents()
        {
            _serverService.LoginCompleted -= ServerService_LoginCompleted;
            _serverService.EventTriggerCompleted -= ServerService_EventTriggerCompleted;
            _serverService.EventTriggerWithMetadataCompleted -= ServerService_EventTriggerCompleted;
            _serverService.MatrixMonitorActivateCameraCompleted -= ServerService_MatrixMonitorActivateCameraCompleted;
            _serverService.BookmarkGetNewReferenceCompleted -= ServerService_BookmarkGetNewReferenceCompleted;
            _serverService.BookmarkCreateCompleted -= ServerService_BookmarkCreateCompleted;
            _serverService.BookmarkUpdateCompleted -= ServerService_BookmarkUpdateCompleted;
            _serverService.BookmarkDeleteCompleted -= ServerService_BookmarkDeleteCompleted;
            _serverService.BookmarkGetCompleted -= ServerService_BookmarkGetCompleted;
            _serverService.BookmarkSearchTimeCompleted -= ServerService_BookmarkSearchTimeCompleted;
            _serverService.BookmarkSearchFromBookmarkCompleted -= ServerService_BookmarkSearchFromBookmarkCompleted;
            _serverService.MarkedDataGetNewReferenceCompleted -= ServerService_MarkedDataGetNewReferenceCompleted;
            _serverService.MarkedDataCreateCompleted -= ServerService_MarkedDataCreateCompleted;
            _serverService.MarkedDataUpdateCompleted -= ServerService_MarkedDataUpdateCompleted;
            _serverService.MarkedDataDeleteCompleted -= ServerService_MarkedDataDeleteCompleted;
            _serverService.MarkedDataGetCompleted -= ServerService_MarkedDataGetCompleted;
            _serverService.MarkedDataSearchCompleted -= ServerService_MarkedDataSearchCompleted;
            _serverService.RestrictedMediaCreateCompleted -= ServerService_RestrictedMediaCreateCompleted;
            _serverService.RestrictedMediaQueryAllCompleted -= ServerService_RestrictedMediaQueryAllCompleted;
            _serverService.RestrictedMediaUpdateCompleted -= ServerService_RestrictedMediaUpdateCompleted;
            _serverService.RestrictedMediaDeleteCompleted -= ServerService_RestrictedMediaDeleteCompleted;
            _serverService.RestrictedMediaLiveModeEnterCompleted -= ServerService_RestrictedMediaLiveModeEnterCompleted;
            _serverService.RestrictedMediaLiveModeExitCompleted -= ServerService_RestrictedMediaLiveModeExitCompleted;
            _serverService.RestrictedMediaLiveQueryAllCompleted -= ServerService_RestrictedMediaLiveQueryAllCompleted;
            _serverService.RestrictedMediaLiveUpdateCompleted -= ServerService_RestrictedMediaLiveUpdateCompleted;
            _serverService.RestrictedMediaLiveDeleteCompleted -= ServerService_RestrictedMediaLiveDeleteCompleted;
            _serverService.GetPresetsCompleted -= ServerService_PresetsGetCompleted;
            _serverService.CreatePresetCompleted -= ServerService_PresetCreateCompleted;
            _serverService.DeletePresetCompleted -= ServerService_PresetDeleteCompleted;
            _serverService.OrderPresetsCompleted -= ServerService_PresetsOrderCompleted;
            _serverService.UpdatePresetNameCompleted -= ServerService_PresetUpdateNameCompleted;
            _serverService.UpdatePresetPositionCompleted -= ServerService_PresetUpdatePositionCompleted;
        }
        #endregion
    }
}
