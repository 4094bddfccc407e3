using System;
using System.Collections;
using System.Data.SqlTypes;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml.Serialization;
using System.Security.Claims;

using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Contracts;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.Tokens;
using VideoOS.Mobile.Common.ServerApi;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.DRARIVEL;
using VideoOS.Shared.ServerAPI.WCF;
using VideoOS.Utilities;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.Diagnostics.Logging;
using VideoOS.Diagnostics.Logging.Contracts;
using VideoOS.Common.Proxy.Recorder;


namespace VideoOS.Common.CommandApi
{
    using ILoginInfo = VideoOS.Shared.ServerAPI.WCF.Interface.ILoginInfo;
    using IServiceRegistration = VideoOS.Shared.ServerAPI.WCF.Interface.IServiceRegistration;
    using ICommandService = VideoOS.Shared.ServerAPI.ICommandService;

    // The server service that this command service creates is the WCF decorator's.
    using IServerService = VideoOS.Shared.ServerAPI.WCF.Interface.IServerService;

    /// <summary>
    /// Main class for handling Server API communications.
    /// Use this class to get access to Recorders and to manage bookmarks, etc.
    /// <para>
    /// It keeps all context information and deals with login and re-login if needed
    /// </para>
    /// </summary>
    public partial class CommandService : ICommandService, IDisposable
    {
		/// <summary>
		/// asynchone Event is sent for all asynch calls.
		/// Server addins can use this to test asynch communication with the server. 
		/// Normally this is only of interest for server addins
		/// </summary>
		public event AsyncResultEventHandler AsyncResult;

		protected virtual void FireAsyncResult(object result, object asyncState)
		{
			// Nothing is raised when there are no subscribers, and the handler runs on the thread
			// that completed the call.
			if (AsyncResult != null)
				AsyncResult(this, new AsyncResultEventArgs(result, asyncState));
		}

	    /// <summary>
	    /// This event is fired if CommandService has logged out from server and should be restarted.
	    /// </summary>
	    public event EventHandler<RestartEventArgs> RestartEvent;

	    /// <summary>
	    /// Fires the restart event.
	    /// </summary>
	    /// <param name="milliSecondsToRestart">Time until restart [milli seconds].</param>
	    protected void FireRestartEvent(int milliSecondsToRestart)
	    {
	        if (RestartEvent != null)
	            RestartEvent(this, new RestartEventArgs(milliSecondsToRestart));
	    }

        /// <summary>
        /// Adapt does not change this value, so it keeps identifying this instance even after it
        /// takes over another service's addresses.
        /// </summary>
        private Guid _serverId = Guid.NewGuid();          // Remains unique, also in case of Adapt.

        /// <summary>
	    /// This event is fired if Login token has been changed because of an new login attempt. 
	    /// </summary>
	    public event EventHandler<ServerIdEventArgs> LoginTokenChangedEvent;

	    private void FireLoginTokenChangedEvent()
	    {
	        // The id is sent instead of the token itself, so listeners read the new token through
	        // LoginToken.
	        LoginTokenChangedEvent?.Invoke(this, new ServerIdEventArgs(_serverId));
	    }

	    #region internal logging support
		/// <summary>
		/// Gets the logger.
		/// </summary>
		/// <value>The logger.</value>
		protected ILog Logger { get; }
		#endregion
		
        /// <summary>
        /// Gets the configuration interface for the server.
        /// </summary>
        /// <value>The configuration.</value>
        public IServerConfiguration Configuration => _serverConfiguration;

	    // Login handling
		private readonly object _loginInfoLock = new object();

		/// <summary>
		/// 300000 ms is 5 minutes.
		/// </summary>
		private readonly int _minLimitedTime = 300000; // 5 minutes.
        /// <summary>
        /// 60000 ms is 1 minute between re-login attempts for slave servers.
        /// </summary>
        private readonly int _reloginIntervalSlaves = 60000; // 1 minutes.
        /// <summary>
        /// 10000 ms is 10 seconds between re-login attempts when no server answers.
        /// </summary>
        private readonly int _reloginIntervalNoServer = 10000; // 10 seconds.

        /// <summary>
        /// A fraction, not a percentage. For a token that lives 3600 s, 0.6 gives 2160 s.
        /// </summary>
        private readonly double _pctOfTimeToLive = 0.6;
		
		private Guid _loginInstanceId = Guid.NewGuid();
		/// <summary>
		/// -1 means the version has not been fetched yet; see ProtocolVersion.
		/// </summary>
		private int _protocolVersion = -1;

		/// <summary>
		/// Flag telling us if we're connected to a slave or primary ServerAPI (DM).
		/// </summary>
		protected bool _isSlaveServer;

		/// <summary>
		/// ServerService object used to interact with ServerAPI
		/// </summary>
		protected IServerService _serverService;
        private IServiceRegistration _serviceRegistrationService;
        private ILoginInfo _loginInfo;
        private IServerConfiguration _serverConfiguration;

        private Timer _tokenExpireTimer;

		/// <summary>
		/// Flag telling if we're logged in onto the SysAPI or not. 
		/// </summary>
        protected bool _isloggedIn;

        private ServerTypes _serverType = ServerTypes.Unknown;

        /// <summary>
        /// Holds recorder service objects, keyed per recorder.
        /// </summary>
        private Hashtable _recorderServices = new Hashtable();

        private ITokenCache _identityTokenCache;

        private ViewGroupSerializationController _viewContainerManager;

        /// <summary>
        /// Passed as user state on asynchronous re-login calls, so their completions can be told
        /// apart from other asynchronous results.
        /// </summary>
        private static readonly string ASYNC_RELOGIN_USERSTATE = "ASYNC_RELOGIN_USERSTATE";
        private static readonly ClientCapabilities Capabilities;

        const string DefaultErrorExceptionInvalidGrantError = "invalid_grant";
        const string AccessTokenErrorMessage = "Failed to retrieve access token";

        
        /// <summary>
        /// Is ServerAPI supporting cached connections. 
        /// </summary>
        public bool ServerSupportsCache => true;
	    

        /// <summary>
        /// Interface to cached server configuration.
        /// Implements ServerId, Server Addresses and Recorder Endpoints
        /// </summary>
        public bool ServerSupportsVMO => ServerType == ServerTypes.Corporate && ProtocolVersion >= 4;

	    /// <summary>
        /// Server Command Service supports new method 'CheckSmartClientVersion'.
        /// Uses own protocol version in range 4-7.
        /// </summary>
        public bool ServerSupportsCheckSmartClientVersion => ServerType == ServerTypes.Corporate && ProtocolVersion > 4;

	    /// <summary>
        /// Server Command Service supports login towards the Master (DM). Used by Slave (CMS).
        /// </summary>
        public bool ServerSupportsMasterSlave => ServerType == ServerTypes.Corporate && ProtocolVersion > 4;

	    /// <summary>
        /// Gets a value indicating whether this instance is slave server.
        /// Uses own protocol version in range 4-7.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is slave server; otherwise, <c>false</c>.
        /// </value>
        public bool IsSlaveServer => _isSlaveServer;

	    /// <summary>
        /// Gets the protocol version that the Api use in it's communication.
        /// Uses own protocol version in range 4-7.
        /// Updated 2011-04-14: Protocol version > 100 are the SVN version numbers.
        /// </summary>
        /// <value>The protocol version.</value>
        public int ProtocolVersion
		{
            get
            {
                // -1 marks "not yet asked". The first read calls the server, and later reads
                // return the cached value. There is no lock here, so two first reads at the same
                // time may both call GetServerVersion.
                if (_protocolVersion == -1) // Recorder 1.0 backward compatibility fix - loosing conenction on computer sleep.
                {
                    _protocolVersion = GetServerVersion();
                }
                return _protocolVersion;
            }
		}

        /// <summary>
		/// The server user ID (used to impersonate other users when accessing the system).
        /// If you are using a CommandService for an Input or Output driver, the dual authorization ID is 
        /// available after a create or validate, which sets the ID. 
        /// (IInput.OnValidateConfiguration or IOutDeviceDriver.OnConfigCreate or IOutDeviceDriver.OnConfigValidate). 
		/// </summary>
		public string DualAuthorizationId => _serverService.DualAuthorizationId;

		/// <summary>
		/// The user id that the server use to identify you with when using the API.
		/// Equals the current logged in users user name. Example format: Test-domain\test-user.
		/// </summary>
		public string DomainAndUserName => Credentials.DomainAndUserName;

		/// <summary>
		/// The user id for the account communicating with Video Management system.
		/// </summary>
		public virtual string VMODomainAndUserName => DomainAndUserName;

		/// <summary>
		/// Gets the server credentials.
		/// </summary>
		public IClientCredentials Credentials { get; }

		/// <summary>
		/// Gets the identity token cache used to cache Identity tokens.
		/// </summary>
		/// <value>The identity token cache.</value>
		public ITokenCache IdentityTokenCache
        {
            get => _identityTokenCache;

            protected set
            {
                // Only a non-null existing cache blocks a new assignment. While the field is still
                // null, it can be assigned again.
                if(_identityTokenCache != null)
                {
                    throw new InvalidOperationException("IdentityTokenCache can only be set once for the instance.");
                }

                _identityTokenCache = value;
            }
        }

		/// <summary>
		/// Returns the URL or IP address of <see cref="ServerService"/>
		/// </summary>
		public Uri ServerUrl
        {
            get => _serverService.Url;

            // This writes to the current service object only, so a later Reinitialize loses the
            // value.
            set => _serverService.Url = value;
        }

	    /// <summary>
		/// Returns the URL or IP address of connected Server - in case source not found.
		/// </summary>
		public Uri ServerAddress { get; set; }

	    /// <summary>
		/// Returns the URL or IP address of <see cref="ServerService"/>
		/// </summary>
		public Uri ServiceRegistrationUrl
        {
            get => _serviceRegistrationService.Url;

            set => _serviceRegistrationService.Url = value;
        }

	    /// <summary>
		/// Gets the current login token.
		/// </summary>
		public string LoginToken
		{
			get
			{
				string loginToken = null;

				// The token is read under the same lock that guards _loginInfo, so callers never
				// see a login info that is half replaced. It is null while not logged in.
				lock (_loginInfoLock)
				{
					if (_loginInfo != null)
					{
						loginToken = _loginInfo.Token;
					}
				}

				return loginToken;
			}
		}
	   
        /// <summary>
        /// Gets the type of server that is identified by this instance of a command service.
        /// </summary>
        public ServerTypes ServerType
        {
            get => _serverType;

            set => _serverType = value;
        }

	    /// <summary>
	    /// Returns the time zone ID of the ServerAPI server.
	    /// </summary>
	    public virtual string ServerTimeZoneId => TimeZoneInfo.Local.Id;

        /// <summary>
        /// Creates an instance of the Server API Command Service class
        /// </summary>
		/// <param name="isSlaveServer">Use in cluster environment where the server can be running as slave server</param>
		/// <param name="credentials">Server credentials</param>
		/// <param name="logger">ILog implementation provided by Server Add-In if available.</param>
		public CommandService(bool isSlaveServer, [NotNull] IClientCredentials credentials, [CanBeNull] ILog logger) : this(isSlaveServer, credentials, null, logger)
        {
        }

        /// <summary>
        /// Creates an instance of the Server API Command Service class
        /// </summary>
		/// <param name="isSlaveServer">Use in cluster environment where the server can be running as slave server</param>
		/// <param name="credentials">Server credentials</param>
		/// <param name="identityTokenCache">Optional parameter - pass an <see cref="ITokenCache"/> identity token cache to enable identity token caching.</param>
		/// <param name="logger">ILog implementation provided by Server Add-In if available.</param>
		public CommandService(bool isSlaveServer, 
                              [NotNull] IClientCredentials credentials, 
                              [CanBeNull] ITokenCache identityTokenCache,
                              [CanBeNull] ILog logger)
        {
            credentials.NullCheck(nameof(credentials));

            _isSlaveServer = isSlaveServer;
            Credentials = credentials;
            // This is the first assignment to the cache, so the once-only check in the setter
            // cannot throw here, and null is accepted.
            IdentityTokenCache = identityTokenCache;
            Logger = logger;

            Initialize();

            // The timer is created with no due time and no period, so it never fires until login
            // code arms it with Change.
            _tokenExpireTimer = new Timer(_tokenExpireTimer_Callback);
            _tokenExpireTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        static CommandService()
        {
            // The capabilities are built once per type and shared by every instance, so changing
            // them affects all connections.
            Capabilities = new ClientCapabilities();
            Capabilities.PrivacyMask = true;
            Capabilities.PrivacyMaskVersion = 2;
        }

        /// <summary>
        /// Creates an instance of the Server API Command Service class from an existing <see cref="ICommandService"/> object.
        /// The purpose of this constructor is to create a separate command service for a new instance of a directly connected application
        /// with separate login information, while keeping things like identity token cache from the existing command service.
        /// </summary>
        /// <param name="existingCommandService">An existing command service.</param>
        /// <param name="logger">ILog implementation provided by Server Add-In if available.</param>
        public CommandService([NotNull] ICommandService existingCommandService, [CanBeNull] ILog logger)
        {
            existingCommandService.NullCheck(nameof(existingCommandService));

            _isSlaveServer = existingCommandService.IsSlaveServer;
            Credentials = existingCommandService.Credentials;
            // A null cache from the existing service leaves the field null, so the setter's
            // once-only check does not trip and a cache can still be set later.
            IdentityTokenCache = existingCommandService.IdentityTokenCache;
            Logger = logger;

            // Initialize must run before the address properties below are copied, because the
            // ServerUrl and ServiceRegistrationUrl setters write straight into the service objects
            // that Initialize creates.
            Initialize();

            // Only addresses and server type are copied here; login state, tokens, protocol
            // version and server id stay fresh for this instance.
            ServerAddress = existingCommandService.ServerAddress;
            ServerType = existingCommandService.ServerType;
            ServerUrl = existingCommandService.ServerUrl;
            ServiceRegistrationUrl = existingCommandService.ServiceRegistrationUrl;

            // As in the other constructor, the timer starts disarmed.
            _tokenExpireTimer = new Timer(_tokenExpireTimer_Callback);
            _tokenExpireTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Make another command service (that is connected to the server) assume the characteristics of this command service.
        /// This method is used in connection with login where the login could fail with the supplied login credentials. To not
        /// mess up the current command service's credentials, a new command service is created and attempted logged in. If the login
        /// goes well with the supplied credentials, the current command service's credentials needs to be updated with the new credentials.
        /// Because credentials are immutable for a command service these are updated through this method instead.
        /// </summary>
        /// <param name="commandService">Command service that should be used to adapt this command service.</param>
        public void Adapt([NotNull] ICommandService commandService)
        {
            commandService.NullCheck(nameof(commandService));

            // A blank id on the other service is ignored, so Adapt never clears an id this
            // instance already holds.
            if (!string.IsNullOrWhiteSpace(commandService.DualAuthorizationId))
            {
                SetDualAuthorizationId(commandService.DualAuthorizationId);
            }

            // Credentials and _serverId are not touched by Adapt, so listeners keyed on ServerId
            // keep seeing the same id afterwards.
            ServerUrl = commandService.ServerUrl;
            ServerAddress = commandService.ServerAddress;
            ServerType = commandService.ServerType;
            ServiceRegistrationUrl = commandService.ServiceRegistrationUrl;
        }

		/// <summary>
		/// Returns the server ID for the currently logged in CommandService instance.
		/// </summary>
		/// <remarks>This Server ID is unique for this instance. Also in case the Command Service is passed to an Add-in and you call Adapt on this server ID is the same for that instance.</remarks>
		/// <returns>The Server ID for the currently logged in Command Service or <see cref="Guid.Empty"/> if not logged in.</returns>
		public Guid ServerId {
            get => _serverId;
			set => _serverId = value;
		}

		/// <summary>
		/// Creates a ConfigurationHelper object for reading and setting ServerAPI configuration.
		/// </summary>
		/// <returns>A ConfigurationHelper interface.</returns>
		public IConfigurationHelper CreateConfigurationHelper()
		{
			// Each call returns a new helper that does not share state with this service.
			return new Shared.ServerAPI.WCF.ConfigurationHelperSvc();
		}

		/// <summary>
		/// Disposes of this instance.
		/// </summary>
		/// <param name="disposing">
		/// True if the object is being disposed,
		/// False if the object is being finalized.
		/// </param>
		protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Logout runs first, while the service objects and the timer still exist, because
                // everything below tears them down.
                if(_isloggedIn)
                { 
                    Logout();
                }

                if (_tokenExpireTimer != null)
                {
                    _tokenExpireTimer.Dispose();
                    _tokenExpireTimer = null;
                }

                // Handlers are detached before the service is disposed, so a call that completes
                // late cannot reach this instance through a disposed service.
                ShutdownServerServiceEvents();
                _serverService.Dispose();
                // The fields are set to null after disposal, so later member access on them fails
                // instead of using a disposed object.
                _serverService = null;
                _serviceRegistrationService.Dispose();
                _serviceRegistrationService = null;
                // The configuration may never have been created, hence the null-conditional call.
                _serverConfiguration?.Dispose();
                _serverConfiguration = null;
            }
        }

        /// <summary>
        /// Disposes the CommandService instance.
        /// </summary>
        public void Dispose()
		{
			// SuppressFinalize is called after the managed teardown, so the runtime skips
			// finalization for this instance.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the current server services and sets them up again.
		/// </summary>
		protected void Reinitialize()
		{
            // Reinitialize can run before the services exist or after they were cleared, so each
            // one is checked before it is disposed.
            if (_serverService != null)
            {
                ShutdownServerServiceEvents();
                _serverService.Dispose();
            }

            if (_serviceRegistrationService != null)
            {
                _serviceRegistrationService.Dispose();
            }

            // Initialize builds new service objects from the same Credentials and
            // IdentityTokenCache and subscribes the handlers again. Any URLs set on the old
            // objects are not carried over.
            Initialize();
		}

		#region Private methods
		
		void Initialize()
		{
            // Both decorators share the instance's credentials and token cache, so a token cached
            // by one can be used by the other.
            _serverService = new ServerApiSvcDecorator(Credentials, IdentityTokenCache);
            _serviceRegistrationService = new ServiceRegistrationApiSvcDecorator(Credentials, IdentityTokenCache);

            // Every handler attached here must be detached in ShutdownServerServiceEvents,
            // otherwise the disposed service keeps a reference to this instance and can still call
            // into it.
            SetupServerServiceEvents();
		}

		#region Server service event setup

		private void SetupServerServiceEvents()
		{
            _serverService.LoginCompleted += _serverService_LoginCompleted;
			_serverService.EventTriggerCompleted += _serverService_EventTriggerCompleted;
			// The plain trigger and the trigger-with-metadata completions share one handler, so
			// that handler must accept the event args of both.
			_serverService.EventTriggerWithMetadataCompleted += _serverService_EventTriggerCompleted;
			_serverService.SetCustomSettingDataGlobalCompleted += _serverService_SetCustomSettingDataGlobalCompleted;
			_serverService.SetCustomSettingDataUserCompleted += _serverService_SetCustomSettingDataUserCompleted;
			_serverService.MatrixMonitorActivateCameraCompleted += _serverService_MatrixMonitorActivateCameraCompleted;

			_serverService.BookmarkGetNewReferenceCompleted += _serverService_BookmarkGetNewReferenceCompleted;
			_serverService.BookmarkCreateCompleted += _serverService_BookmarkCreateCompleted;
			_serverService.BookmarkUpdateCompleted += _serverService_BookmarkUpdateCompleted;
			_serverService.BookmarkDeleteCompleted += _serverService_BookmarkDeleteCompleted;
			_serverService.BookmarkGetCompleted += _serverService_BookmarkGetCompleted;
			_serverService.BookmarkSearchTimeCompleted += _serverService_BookmarkSearchTimeCompleted;
			_serverService.BookmarkSearchFromBookmarkCompleted += _serverService_BookmarkSearchFromBookmarkCompleted;

			_serverService.MarkedDataGetNewReferenceCompleted += _serverService_MarkedDataGetNewReferenceCompleted;
			_serverService.MarkedDataCreateCompleted += _serverService_MarkedDataCreateCompleted;
 			_serverService.MarkedDataUpdateCompleted += _serverService_MarkedDataUpdateCompleted;
 			_serverService.MarkedDataDeleteCompleted += _serverService_MarkedDataDeleteCompleted;
 			_serverService.MarkedDataGetCompleted += _serverService_MarkedDataGetCompleted;
 			_serverService.MarkedDataSearchCompleted += _serverService_MarkedDataSearchCompleted;

			_serverService.RestrictedMediaCreateCompleted += _serverService_RestrictedMediaCreateCompleted;
			_serverService.RestrictedMediaQueryAllCompleted += _serverService_RestrictedMediaQueryAllCompleted;
			_serverService.RestrictedMediaUpdateCompleted += _serverService_RestrictedMediaUpdateCompleted;
			_serverService.RestrictedMediaDeleteCompleted += _serverService_RestrictedMediaDeleteCompleted;

			_serverService.RestrictedMediaLiveModeEnterCompleted += _serverService_RestrictedMediaLiveModeEnterCompleted;
			_serverService.RestrictedMediaLiveModeExitCompleted += _serverService_RestrictedMediaLiveModeExitCompleted;
			_serverService.RestrictedMediaLiveQueryAllCompleted += _serverService_RestrictedMediaLiveQueryAllCompleted;
			_serverService.RestrictedMediaLiveUpdateCompleted += _serverService_RestrictedMediaLiveUpdateCompleted;
			_serverService.RestrictedMediaLiveDeleteCompleted += _serverService_RestrictedMediaLiveDeleteCompleted;

			_serverService.GetClientProfileCompleted += _serverService_GetClientProfileCompleted;

 		    _serverService.GetPresetsCompleted += _serverService_PresetsGetCompleted;
 		    _serverService.CreatePresetCompleted += _serverService_PresetCreateCompleted;
			_serverService.DeletePresetCompleted += _serverService_PresetDeleteCompleted;
			_serverService.OrderPresetsCompleted += _serverService_PresetsOrderCompleted;
 		    _serverService.UpdatePresetNameCompleted += _serverService_PresetUpdateNameCompleted;
 		    _serverService.UpdatePresetPositionCompleted += _serverService_PresetUpdatePositionCompleted;
		}

		private void ShutdownServerServiceEvents()
		{
			// This list mirrors SetupServerServiceEvents entry for entry, including the shared
			// event trigger handler, and has to be kept in step with it.
			_serverService.LoginCompleted -= _serverService_LoginCompleted;
			_serverService.EventTriggerCompleted -= _serverService_EventTriggerCompleted;
			_serverService.EventTriggerWithMetadataCompleted -= _serverService_EventTriggerCompleted;
			_serverService.SetCustomSettingDataGlobalCompleted -= _serverService_SetCustomSettingDataGlobalCompleted;
			_serverService.SetCustomSettingDataUserCompleted -= _serverService_SetCustomSettingDataUserCompleted;
			_serverService.MatrixMonitorActivateCameraCompleted -= _serverService_MatrixMonitorActivateCameraCompleted;

			_serverService.BookmarkGetNewReferenceCompleted -= _serverService_BookmarkGetNewReferenceCompleted;
			_serverService.BookmarkCreateCompleted -= _serverService_BookmarkCreateCompleted;
			_serverService.BookmarkUpdateCompleted -= _serverService_BookmarkUpdateCompleted;
			_serverService.BookmarkDeleteCompleted -= _serverService_BookmarkDeleteCompleted;
			_serverService.BookmarkGetCompleted -= _serverService_BookmarkGetCompleted;
			_serverService.BookmarkSearchTimeCompleted -= _serverService_BookmarkSearchTimeCompleted;
			_serverService.BookmarkSearchFromBookmarkCompleted -= _serverService_BookmarkSearchFromBookmarkCompleted;

			_serverService.MarkedDataGetNewReferenceCompleted -= _serverService_MarkedDataGetNewReferenceCompleted;
			_serverService.MarkedDataCreateCompleted -= _serverService_MarkedDataCreateCompleted;
			_serverService.MarkedDataUpdateCompleted -= _serverService_MarkedDataUpdateCompleted;
			_serverService.MarkedDataDeleteCompleted -= _serverService_MarkedDataDeleteCompleted;
			_serverService.MarkedDataGetCompleted -= _serverService_MarkedDataGetCompleted;
			_serverService.MarkedDataSearchCompleted -= _serverService_MarkedDataSearchCompleted;

			_serverService.RestrictedMediaCreateCompleted -= _serverService_RestrictedMediaCreateCompleted;
			_serverService.RestrictedMediaQueryAllCompleted -= _serverService_RestrictedMediaQueryAllCompleted;
			_serverService.RestrictedMediaUpdateCompleted -= _serverService_RestrictedMediaUpdateCompleted;
			_serverService.RestrictedMediaDeleteCompleted -= _serverService_RestrictedMediaDeleteCompleted;

			_serverService.RestrictedMediaLiveModeEnterCompleted -= _serverService_RestrictedMediaLiveModeEnterCompleted;
			_serverService.RestrictedMediaLiveModeExitCompleted -= _serverService_RestrictedMediaLiveModeExitCompleted;
			_serverService.RestrictedMediaLiveQueryAllCompleted -= _serverService_RestrictedMediaLiveQueryAllCompleted;
			_serverService.RestrictedMediaLiveUpdateCompleted -= _serverService_RestrictedMediaLiveUpdateCompleted;
			_serverService.RestrictedMediaLiveDeleteCompleted -= _serverService_RestrictedMediaLiveDeleteCompleted;

			_serverService.GetClientProfileCompleted -= _serverService_GetClientProfileCompleted;

			_serverService.GetPresetsCompleted -= _serverService_PresetsGetCompleted;
			_serverService.CreatePresetCompleted -= _serverService_PresetCreateCompleted;
			_serverService.DeletePresetCompleted -=	_serverService_PresetDeleteCompleted;
			_serverService.OrderPresetsCompleted -=	_serverService_PresetsOrderCompleted;
			_serverService.UpdatePresetNameCompleted -= _serverService_PresetUpdateNameCompleted;
			_serverService.UpdatePresetPositionCompleted -= _serverService_PresetUpdatePositionCompleted;
		}
		#endregion

		#region Recorder service methods

		private Uri GetRecorderCommandUri(Recorder recorder)
        {
            return new Uri($"{recorder.WebServerUri.AbsoluteUri}recordercommandservice/recordercommandservice.asmx");
        }

        #endregion

        #endregion

    }
}
