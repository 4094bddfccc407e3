/*
 * Drives the main window through sign-in: Login takes a silent path for supplied connection info
 * or shows a ConnectionDialog whose events call OnGetTokenCache, OnDetectVersion, OnAuthenticate,
 * OnAuthorize and OnLogOnComplete. These handlers share one AuthenticateEventArgs, reading and
 * setting its success, authorize-needed, version and error fields, so each step sees what earlier
 * ones decided. Asynchronous token, logon and authorize work is blocked on synchronously and
 * retried when a failure counts as retriable. A matching server version leads to Initialize;
 * otherwise MCLauncher is asked to start another client build.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Administration.Handlers;
using VideoOS.Administration.Properties;
using VideoOS.Administration.WpfControls;
using VideoOS.Administration.WpfControls.Login;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Extensions;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.Communication;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Validation;
using ConnectionManager = VideoOS.Administration.Client.ConnectionManager;
using UnauthorizedException = VideoOS.Common.Integration.UnauthorizedException;

namespace VideoOS.Administration
{
    /// <summary>
    /// This is the Application main form
    /// </summary>
    public partial class FormMain : Form
    {
        /// <summary>
        /// Maximum number of attempts to login FromConnectionInfo/requestToken after throwing an exception
        /// </summary>
        private const int MaximumRetryAttempts = 3;

        /// <summary>
        /// Not read by any code shown here.
        /// </summary>
        private const bool DoNotCreateTokenMonitoringThread = false;

        /// <summary>
        /// UI is to be reset
        /// </summary>
        bool _ResetUI = false;
        private PersistWindowState _windowState = null;
        private FrameworkUserControl _saveCtrl = null;
        private string _prevNavigationId;
        /// <summary>
        /// Built with fixed false and true flags and kept for the form's lifetime.
        /// </summary>
        private HelpRequestHandling helpRequestHandled = new HelpRequestHandling(false, true);
        /// <summary>
        /// Keyed by an integer and starts empty; nothing shown here adds to it.
        /// </summary>
        private Dictionary<int, Bitmap> _images = new Dictionary<int, Bitmap>();

        private bool _closing = false;
        private bool _isSitesTreeControlPaneClosed = false; //track whether the SitesTreeControlTab is closed or not.

        /// <summary>
        /// This value will be initialized in FormMain_Load callback, which is after control is set to visible
        ///  As such, Control focus on the initial display is unaffected by this flag being false at that time.
        ///  And flag will be set to true at the end of FormMain_Load callback.
        /// </summary>
        private bool _okToSetDirty; //flag to control IsDirty overridable event.  Gets set after FormShow callback is done.

        /// <summary>
        /// Initialize to false.  It will get set when a save sequence is executed
        /// </summary>
        private bool _isDirty; //true if any form save event is triggered.   Only used for OfflineImport 
        /// <summary>
        /// Supplies the token cache factory, token cache list, IdP exception handler, logon error
        /// handler and URI handler that the login handlers look up on demand.
        /// </summary>
        private readonly IServiceContainer _serviceContainer;
        private readonly ITokenCacheFactory _tokenCacheFactory;
        /// <summary>
        /// Holds the dialog while LaunchLoginDialog shows it, so ShowDialogResetPassword and
        /// BringAppToForeground can target it; while it is null those two methods do nothing, as in
        /// a silent login.
        /// </summary>
        private ConnectionDialog _connectionDialog = null;
        private readonly ISiteEventsHandler _siteEventHandler;

        /// <summary>
        /// There is a fatal error while trying to start up the app.
        /// </summary>
        public static bool FatalError = false;

        private const string OAuthErrorInvalidGrant = "invalid_grant";
        /// <summary>
        /// Not read by any code shown here.
        /// </summary>
        private CommunicationStatusEventArgs lastStatus;
        /// <summary>
        /// Created and wired in the constructor with a 2000 ms interval; Start is not called in the
        /// code shown.
        /// </summary>
        private System.Windows.Forms.Timer timer2Sec;
        private const string TreeNavigationKey = "AC17C6CE-BABF-4a39-A882-8F780A363E77";
        private NavigationTree TreeNavigation;
        private const string SitesTreeKey = "A8952931-90CF-4670-8449-1AE78B9E0EA6";
        private bool _sitesFocus;
        private SitesUserControl _siteUserControl;
        /// <summary>
        /// Not read by any code shown here.
        /// </summary>
        private const int _siteWaitTimeout = 50;
        private System.ComponentModel.IContainer components;
        private UltraDockManager DockManager;
        private UnpinnedTabArea _FormMainUnpinnedTabAreaLeft;
        private UnpinnedTabArea _FormMainUnpinnedTabAreaRight;
        private UnpinnedTabArea _FormMainUnpinnedTabAreaTop;
        private UnpinnedTabArea _FormMainUnpinnedTabAreaBottom;
        private AutoHideControl _FormMainAutoHideControl;
        private UltraToolbarsManager ToolbarsManager;
        private UltraToolbarsDockArea _FormMain_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _FormMain_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _FormMain_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _FormMain_Toolbars_Dock_Area_Bottom;
        private UltraStatusBar StatusBar;
        private ImageList imageList;
        private HelpProvider helpProvider;
        private Panel MainPanel;
        private WindowDockingArea windowDockingArea1;
        private DockableWindow dockableWindow1;
        private DockableWindow dockableWindow2;
        private IconDefinition shownIcon = IconDefinition.StatusOk;
        /// <summary>
        /// Stored together with timeBetweenUpdates as a two-second spacing; neither is read by the
        /// code shown here.
        /// </summary>
        private DateTime lastUpdate = DateTime.UtcNow;
        private TimeSpan timeBetweenUpdates = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Constructor for FormMain
        /// </summary>
        /// <param name="app">The app object responsible for storing instances used across the application</param>
        /// <param name="serviceContainer">The service container object containing services for Client 3.0</param>
        public FormMain(App app,
            IServiceContainer serviceContainer)
        {
            // Checks app for null before any of its members are used below.
            app.NullCheck(nameof(app));

            // The site events handler is resolved at once, so a container without
            // ISiteEventsHandler makes construction fail here instead of at first use.
            _serviceContainer = serviceContainer ?? throw new ArgumentNullException(nameof(serviceContainer));
            _siteEventHandler = _serviceContainer.GetRequiredService<ISiteEventsHandler>();
            Client.AddIn.Clear();
            _App = app;

            // Runs before imageList is handed to _App and before events are wired, so those lines
            // work with whatever the designer code has set up.
            InitializeComponent();

            DoubleBuffered = true; //avoid flickering

            //setup window title
            Text = OemResources.Instance.Manager.ApplicationNameShort;

            timer2Sec = new System.Windows.Forms.Timer();
            timer2Sec.Interval = 2000;
            timer2Sec.Tick += new EventHandler(timer2Sec_Tick);

            // Routes data change, save, load, command response, command failure and communication
            // status notifications from the shared App objects into this form; the subscriptions
            // are made once, here, before any login runs.
            _App.ServerManager.DataChangedEvent += new EventHandler<DataRowChangeEventArgs>(ServerManager_DataChangedEventHandler);
            _App.ServerManager.DataSavedEvent += new EventHandler<EventArgs>(ServerManager_DataSavedEventHandler);
            _App.ServerCommandResponse.ResponseReceived += new EventHandler<ResponseReceivedEventArgs>(ServerManager_ResponseReceived);
            _App.ServerManager.CommunicationStatus += ServerManager_CommunicationStatus;
            _App.ServerManager.DataLoadedEvent += new EventHandler<EventArgs>(ServerManager_DataLoadedEvent);
            _App.ServerCommandResponse.CommandFailed += ServerCommandResponse_CommandFailed;

            _App.ImageList = imageList;

            // Window placement is stored under the local user UI settings folder.
            _windowState = new PersistWindowState(this, AdminSettings.LocalUserUISettingsFolder);

            // Help content follows the culture in the app settings.
            VideoOS.Common.Controls.CorporateHelp.Instance.Initialize(app.Settings.CurrentCultureSpecName);

            // Setup the event handling for Help.
            HelpRequested += FormMain_HelpRequested;
            Resize += FormMain_Resize;

            // The TokenExpired subscription is made on the factory taken from the serviceContainer
            // argument, the same container kept in _serviceContainer and searched again inside
            // OnGetTokenCache.
            _tokenCacheFactory = serviceContainer.GetRequiredService<ITokenCacheFactory>();
            _tokenCacheFactory.TokenExpired += TokenCacheFactory_TokenExpiredEvent;
        }

        /// <summary>
        /// There are unsaved changes
        /// </summary>
        public bool IsDirty => _isDirty;

        private VideoOS.Administration.Client.App _App;

        /// <summary>
        /// Returns true only when a silent login reaches Initialize, or when the dialog closes
        /// without Cancel and reports the server as the current version.
        /// </summary>
        internal bool Login(IConnectionInfo connectionInfo, bool isSilentLogin)
        {
            // The silent path needs both a connection and the flag; anything else shows the login
            // dialog, even if connection info was given.
            if (connectionInfo != null && isSilentLogin)
            {
                return SilentLogin(connectionInfo);
            }

            return LaunchLoginDialog();
        }

        /// <summary>
        /// Runs the dialog's steps in a fixed order without the dialog: validate the IdP server,
        /// get a token cache, authenticate, then either hand off to MCLauncher or initialize the
        /// form. There is no version check or authorize step here.
        /// </summary>
        internal bool SilentLogin(IConnectionInfo connectionInfo)
        {
            _sitesFocus = false; // Late override of _sitesFocus

            AuthenticateEventArgs authenticateEventArgs = null;
            // Without connection info nothing can be validated, so the launcher is started with no
            // arguments and the login reports failure.
            if (connectionInfo == null)
            {
                MCLauncher.LaunchLatestVersion();
                return false;
            }

            // The asynchronous IdP check is waited on synchronously, so the calling thread blocks
            // until the server answers or the call throws.
            IIdpServerValidation idpServerValidation = ServiceContainer.Instance.GetRequiredService<IIdpServerValidation>();
            IIdpServerInformation idpServerInformation =
                idpServerValidation.ValidateIdpServerAsync(connectionInfo.ServerAddress).ConfigureAwait(false).GetAwaiter().GetResult();

            authenticateEventArgs = new AuthenticateEventArgs(connectionInfo, idpServerInformation);

            // Ensure that we have a token cache to use
            OnGetTokenCache(this, authenticateEventArgs);

            OnAuthenticate(this, authenticateEventArgs);

            NetworkCredential credential;
            // WindowsDefault takes the process's default credentials, cast to NetworkCredential;
            // other types build a credential from the stored user name, password and domain.
            if (connectionInfo.AuthenticationType == ConnectionAuthenticationType.WindowsDefault)
            {
                credential = (NetworkCredential)CredentialCache.DefaultCredentials;
            }
            else
            {
                credential = new NetworkCredential(connectionInfo.UserName, connectionInfo.Password, connectionInfo.DomainName);
            }

            // AuthorizeNeeded is set by OnAuthenticate on DualAuthorizationRequiredException; the
            // silent path cannot ask for a second user, so the server address, credential and
            // AuthorizationId go to MCLauncher and this login returns false.
            if (authenticateEventArgs.AuthorizeNeeded)
            {
                MCLauncher.LaunchLatestVersion(connectionInfo.ServerAddress, connectionInfo.AuthenticationType, credential, "", connectionInfo.AuthorizationId);
                return false;
            }

            // A failure shows the stored UserException under the application name, then hands the
            // same connection to MCLauncher with an empty AuthorizationId.
            if (authenticateEventArgs != null && !authenticateEventArgs.AuthenticationSucceeded)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, authenticateEventArgs.UserException, this);
                MCLauncher.LaunchLatestVersion(connectionInfo.ServerAddress, connectionInfo.AuthenticationType, credential, "", string.Empty);
                return false;
            }

            if (authenticateEventArgs == null || authenticateEventArgs != null && authenticateEventArgs.AuthenticationSucceeded)
            {
                // Initialize runs before the site control reads ManagementServer.ComputerName from
                // StaticApp.App.VmoClient, and CheckMarkedInconsistentSites runs before the server
                // manager is started.
                Initialize(connectionInfo);
                StaticApp.App.HomeSiteConnectionInfo = connectionInfo;

                _siteUserControl.HomeComputerName = StaticApp.App.VmoClient.ManagementServer.ComputerName;
                _siteUserControl.Init(imageList, _siteEventHandler);

                CheckMarkedInconsistentSites();

                StaticApp.App.ServerManager.Start(this);

                TreeNavigation.Focus();
                return true;
            }

            MCLauncher.LaunchLatestVersion(connectionInfo.ServerAddress, connectionInfo.AuthenticationType, null, "", string.Empty);
            return false;
        }

        /// <summary>
        /// Wires the shared handlers into a ConnectionDialog and shows it modally; the handlers run
        /// while ShowDialog is open and leave their results in the dialog's AuthenticationInfo.
        /// </summary>
        private bool LaunchLoginDialog()
        {
            Image logo = OemResources.Instance.Manager.LoginLogo;
            UICredentialsProvider uiConnectionInfo = new UICredentialsProvider(LogOnDialogMode.Administartion, OemResources.Instance.Manager.LoginServerTypeName);
            uiConnectionInfo.LogoImage = logo;

            // Past logins are read from and stored in login.xml under the local user settings
            // folder.
            string historyFile = Path.Combine(AdminSettings.LocalUserSettingsFolder, "login.xml");
            uiConnectionInfo.HistoryFile = historyFile;
            uiConnectionInfo.DialogMode = LogOnDialogMode.Administartion;
            // Command line values are applied after the fixed settings, so they fill or replace
            // what the dialog starts with.
            SetValuesWithCommandLineArgs(uiConnectionInfo);

            // The dialog is also stored in _connectionDialog; the using block disposes it when
            // ShowDialog returns.
            using (_connectionDialog = new ConnectionDialog(uiConnectionInfo, TimeSpan.FromSeconds(2)))
            {
                _connectionDialog.GetTokenCache += OnGetTokenCache;
                _connectionDialog.DetectVersion += OnDetectVersion;
                _connectionDialog.Authenticate += OnAuthenticate;
                _connectionDialog.Authorize += OnAuthorize;
                _connectionDialog.LogOnComplete += OnLogOnComplete;
                // Cancel returns false at once; any other result returns IsCurrentVersion, so a
                // login that launched another client build also returns false.
                if (_connectionDialog.ShowDialog(this) == DialogResult.Cancel)
                    return false;

                return _connectionDialog.AuthenticationInfo.IsCurrentVersion;
            }
        }

        /// <summary>
        /// Each value is copied only when the command line supplies it, so missing arguments leave
        /// the dialog's defaults in place.
        /// </summary>
        private void SetValuesWithCommandLineArgs(UICredentialsProvider uiConnectionInfo)
        {
            if (!string.IsNullOrEmpty(_App.CommandLineArgs.GetServerAddressFromCommandLine))
            {
                uiConnectionInfo.ServerAddress = new Uri(_App.CommandLineArgs.GetServerAddressFromCommandLine);
            }

            if (!string.IsNullOrEmpty(_App.CommandLineArgs.GetLoginProviderId))
            {
                uiConnectionInfo.LoginProviderId = _App.CommandLineArgs.GetLoginProviderId;
            }

            if (_App.CommandLineArgs.HasAuthenticationType)
            {
                // The type is set before the user name and password checks below, because both
                // read uiConnectionInfo.AuthenticationType.
                uiConnectionInfo.AuthenticationType = _App.CommandLineArgs.GetAuthenticationType;
            }

            if (!string.IsNullOrEmpty(_App.CommandLineArgs.GetUserName))
            {
                var userNameWithDomain = string.Empty;
                // The domain is put in front only for Windows authentication with a domain
                // argument: domain DOM and user admin give "DOM\admin"; Basic gives just "admin".
                if (uiConnectionInfo.AuthenticationType == ConnectionAuthenticationType.Windows && !string.IsNullOrEmpty(_App.CommandLineArgs.GetDomain))
                {
                    userNameWithDomain = _App.CommandLineArgs.GetDomain + @"\";
                }

                uiConnectionInfo.UserName = userNameWithDomain + _App.CommandLineArgs.GetUserName;
            }

            // A password is taken only for Basic or Windows logins; for other types a password
            // argument is ignored.
            var needAuthentication =
                uiConnectionInfo.AuthenticationType == ConnectionAuthenticationType.Basic ||
                uiConnectionInfo.AuthenticationType == ConnectionAuthenticationType.Windows;

            var password = _App.CommandLineArgs.GetPassword;

            if (needAuthentication && !string.IsNullOrEmpty(password))
            {
                uiConnectionInfo.Password = password;
            }
        }

        /// <summary>
        /// Sets the AuthenticateEventArgs flags from the IdP's version comparison: EqualToClient
        /// marks the current version; NewerThanClient is an error; OlderThanClient, and Unknown
        /// after a fallback lookup, prepare LaunchClientEventArgs for another client build. Any
        /// other value changes nothing.
        /// </summary>
        private void OnDetectVersion(object sender, AuthenticateEventArgs e)
        {
            // The server version comes from the IdP configuration when it reports one; otherwise
            // it stays null until the Unknown case loads it.
            bool isVersionFromIdentityProvider = e.IdpServerInformation.IdpConfiguration != null
                                                 && !string.IsNullOrEmpty(e.IdpServerInformation.IdpConfiguration.ServerVersion);
            Version clientVersion = VersionDetector.LoadClientVersion();
            Version serverVersion = isVersionFromIdentityProvider ?
                    new Version(e.IdpServerInformation.IdpConfiguration.ServerVersion) : null;
            ServerVersionCompareResult serverVersionCompareResult = e.IdpServerInformation.ServerVersionCompare;

            switch (serverVersionCompareResult)
            {
                default:
                    break;

                case ServerVersionCompareResult.Unknown:
                    try
                    {
                        // With no comparison from the IdP, the version is read from the server
                        // over the connection; a ConnectionException reports its inner exception
                        // and ends this case as failed.
                        serverVersion = VersionDetector.LoadServerVersion(e.ConnectionInfo);
                    }
                    catch (ConnectionException connectionException)
                    {
                        e.UserException = connectionException.InnerException;
                        HandleLoginError(e);
                        e.AuthenticationSucceeded = false;
                        break;
                    }

                    // If a server of that version is expected to support OAuth, failing to get a
                    // comparison from the IdP is reported as IdP unavailable, not as an older
                    // server.
                    if (IsOAuthSupportExpected(serverVersion.GetVersionWithoutBuild()))
                    {
                        e.UserException = new EndpointNotFoundException(Main.IdpUnavailable);
                        HandleLoginError(e);
                        e.AuthenticationSucceeded = false;
                        break;
                    }

                    // AllowHttp is the reverse of UseSecureConnection, so a plain HTTP connection
                    // lets the launched client use HTTP.
                    e.LaunchClientEventArgs = new LaunchClientEventArgs(e.ConnectionInfo.ServerAddress,
                        (NetworkCredential)e.ConnectionInfo.Credentials,
                        serverVersion.GetVersionWithoutBuild(),
                        !e.ConnectionInfo.UseSecureConnection);
                    // AuthenticationSucceeded here means the login may go on to the launch, not
                    // that the client matches the server; IsCurrentVersion stays unset, so
                    // OnLogOnComplete launches the other client.
                    e.AuthenticationSucceeded = true;
                    e.LaunchClientEventArgs.AuthenticateEventArgs = e;
                    break;

                case ServerVersionCompareResult.EqualToClient:
                    e.IsCurrentVersion = true;
                    break;
                case ServerVersionCompareResult.NewerThanClient:
                    // The message shows server and client versions in display form, formatted for
                    // the current culture.
                    string errorMessage = string.Format(CultureInfo.CurrentCulture,
                        Main.InvalidServerVersion,
                        serverVersion.GetVersionDisplayValue(),
                        clientVersion.GetVersionDisplayValue());
                    e.UserException = new InvalidVersionException(errorMessage);
                    HandleLoginError(e);
                    e.AuthenticationSucceeded = false;
                    break;
                case ServerVersionCompareResult.OlderThanClient:
                    // A version with no revision part gets revision 1 and build 0: server "21.2"
                    // becomes 21.2.0.1. Versions that do have a revision go through
                    // GetVersionWithoutBuild.
                    var bwVersion = serverVersion.Revision == -1
                        ? new Version(serverVersion.Major, serverVersion.Minor, 0, 1)
                        : serverVersion.GetVersionWithoutBuild();
                    e.LaunchClientEventArgs = new LaunchClientEventArgs(e.ConnectionInfo.ServerAddress,
                        (NetworkCredential)e.ConnectionInfo.Credentials,
                        bwVersion,
                        !e.ConnectionInfo.UseSecureConnection);
                    e.AuthenticationSucceeded = true;
                    e.LaunchClientEventArgs.AuthenticateEventArgs = e;
                    break;
            }
        }

        /// <summary>
        /// Creates a token cache for the connection, refreshes its token synchronously and stores
        /// it either as the authorizing user's cache or as the active home site cache. With
        /// UseAuthorizingUser set, as OnAuthorize does, it works on AuthorizeConnectionInfo.
        /// </summary>
        private void OnGetTokenCache(object sender, AuthenticateEventArgs e)
        {
            var retryNeeded = false;
            var retryCount = MaximumRetryAttempts;
            var connectionInfo = (e.UseAuthorizingUser ? e.AuthorizeConnectionInfo : e.ConnectionInfo);
            // Inside this do-while, continue jumps to the while (retryNeeded) check, so each path
            // sets retryNeeded before continuing and break ends the loop.
            do
            {
                ITokenCache activeTokenCache = null;
                try
                {
                    VideoOS.Administration.Client.App.Logger.LogInfo("GetTokenCache:");
                    var tokenCacheFactory = _serviceContainer.GetRequiredService<ITokenCacheFactory>();
                    activeTokenCache = tokenCacheFactory.Create(connectionInfo);
                    if (activeTokenCache == null)
                    {
                        // We did not get a token cache - try again
                        retryNeeded = retryCount >= 0;
                        retryCount--;
                        continue;
                    }

                    VideoOS.Administration.Client.App.Logger.LogInfo("  TokenCache created.");
                    activeTokenCache.RefreshToken(e.CancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                    VideoOS.Administration.Client.App.Logger.LogInfo("  Token obtained successfully");
                    // For OpenIdLogin the login dialog is raised again once the token has been
                    // obtained.
                    if (connectionInfo.AuthenticationType == ConnectionAuthenticationType.OpenIdLogin)
                    {
                        BringAppToForeground();
                    }

                    e.AuthenticationSucceeded = true;
                    // The authorizing user's cache goes only onto the args; the primary login
                    // replaces the factory's ActiveTokenCache and registers the cache as the home
                    // site for the server address.
                    if (e.UseAuthorizingUser)
                    {
                        e.AuthorizeTokenCache = activeTokenCache;
                    }
                    else
                    {
                        tokenCacheFactory.ActiveTokenCache = activeTokenCache;
                        ITokenCacheList tokenCacheList = _serviceContainer.GetRequiredService<ITokenCacheList>();
                        tokenCacheList.AddHomeSite(e.ConnectionInfo.ServerAddress, activeTokenCache);
                    }
                }
                catch (OperationCanceledException)
                {
                    // don't raise exception
                }
                catch (Exception exception)
                {
                    // The failed cache is disposed before deciding; a retry creates a new one on
                    // the next pass.
                    activeTokenCache?.Dispose();
                    IIdpExceptionHandler exceptionHandler = _serviceContainer.GetRequiredService<IIdpExceptionHandler>();
                    // Only failures the IdP exception handler calls retriable are retried; the
                    // counter allows up to four retries, after which the exception is reported
                    // through HandleLoginError and the login is marked failed.
                    if (retryCount >= 0 && exceptionHandler.CanRetryAfterException(exception))
                    {
                        retryNeeded = true;
                        retryCount--;
                    }
                    else
                    {
                        retryNeeded = false;
                        e.UserException = exception;
                        HandleLoginError(e);
                        e.AuthenticationSucceeded = false;
                    }

                    continue;
                }

                break;
            } while (retryNeeded);
        }

        /// <summary>
        /// Runs LogOnThread synchronously on the calling thread and turns its outcome into flags on
        /// the args, retrying only on HTTP 404.
        /// </summary>
        private void OnAuthenticate(object sender, AuthenticateEventArgs e)
        {
            var retryNeeded = false;
            var retryCount = MaximumRetryAttempts;
            do
            {
                try
                {
                    VideoOS.Administration.Client.App.Logger.LogInfo("Authenticate:");
                    try
                    {
                        var logOnThread = new LogOnThread(ConnectionManager.Instance, e);

                        logOnThread.Run(e.CancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                    }
                    catch (Exception e1) when (e1 is ServerException || e1 is ServerCommunicationException)
                    {
                        // A server or communication error whose inner fault is unauthorized access
                        // is rethrown as UnauthorizedException with the not-authorized message;
                        // the outer catch below reports it like any other failure.
                        if (e1.InnerException != null && ServerManager.IsUnauthorizedAccessFaultException(e1.InnerException))
                        {
                            string message = Main.MsgBoxUserNotAuthorized;
                            throw new UnauthorizedException(message);
                        }
                        throw;
                    }

                    e.AuthenticationSucceeded = true;
                }
                catch (InvalidVersionException)
                {
                    e.AuthenticationSucceeded = true;
                    retryNeeded = false;
                    continue;
                }
                catch (DualAuthorizationRequiredException)
                {
                    e.AuthorizeNeeded = true;
                    retryNeeded = false;
                    continue;
                }
                catch (OperationCanceledException)
                {
                    // don't raise exception
                }
                catch (Exception exception)
                {
                    // The WebException may be the exception itself or its direct inner exception;
                    // deeper nesting is not looked at.
                    var webException = exception as WebException ?? exception.InnerException as WebException;
                    // A 404 is retried while the counter is at 0 or above: from 3 that is four
                    // retries, five attempts in all; any other failure is reported at once.
                    if (webException != null && IsHttpStatusCode(webException, System.Net.HttpStatusCode.NotFound) && retryCount >= 0)
                    {
                        retryNeeded = true;
                        retryCount--;
                    }
                    else
                    {
                        retryNeeded = false;
                        e.UserException = exception;
                        HandleLoginError(e);
                        e.AuthenticationSucceeded = false;
                    }
                    continue;
                }

                break;
            } while (retryNeeded);
        }
        
        /// <summary>
        /// Gets a token cache for the authorizing user, then runs AuthorizeThread to get an
        /// authorization id that is saved on ConnectionInfo for the rest of the login and for
        /// MCLauncher.
        /// </summary>
        private void OnAuthorize(object sender, AuthenticateEventArgs e)
        {
            var retryNeeded = false;
            var retryCount = MaximumRetryAttempts;
            do
            {
                try
                {
                    // UseAuthorizingUser makes OnGetTokenCache use AuthorizeConnectionInfo and
                    // store the cache in AuthorizeTokenCache; it is reset at once so later steps
                    // work on the primary connection.
                    e.UseAuthorizingUser = true;
                    OnGetTokenCache(this, e);
                    e.UseAuthorizingUser = false;

                    // A failed token step has already been reported by OnGetTokenCache, so the
                    // loop just ends.
                    if (!e.AuthenticationSucceeded)
                    {
                        break;
                    }
                    var authorizeThread = new AuthorizeThread(ConnectionManager.Instance, e);
                    string authorizationId = authorizeThread.Run(e.CancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();

                    // An empty or null id is treated as failed authorization without setting
                    // UserException, so no error message is produced for it.
                    if (string.IsNullOrEmpty(authorizationId))
                    {
                        e.AuthenticationSucceeded = false;
                        break;
                    }

                    e.AuthenticationSucceeded = true;
                    e.ConnectionInfo.AuthorizationId = authorizationId;
                }
                catch (OperationCanceledException)
                {
                    // don't raise exception
                }
                catch (Exception exception)
                {
                    var webException = exception as WebException ?? exception.InnerException as WebException;
                    // Retried on HTTP 404 with the same count as OnAuthenticate; each retry runs
                    // the token cache step again.
                    if (webException != null && IsHttpStatusCode(webException, System.Net.HttpStatusCode.NotFound) && retryCount >= 0)
                    {
                        retryNeeded = true;
                        retryCount--;
                    }
                    else
                    {
                        retryNeeded = false;
                        e.UserException = exception;
                        HandleLoginError(e);
                        e.AuthenticationSucceeded = false;
                    }
                    continue;
                }
                break;
            } while (retryNeeded);
        }

        /// <summary>
        /// Turns AuthenticateEventArgs.UserException into something the user sees; calls with no
        /// args or no exception do nothing.
        /// </summary>
        private void HandleLoginError(AuthenticateEventArgs authenticateEventArgs)
        {
            if (authenticateEventArgs == null || authenticateEventArgs.UserException == null)
            {
                return;
            }

            VideoOS.Administration.Client.App.Logger.LogDebug(authenticateEventArgs.UserException.ToString());
            // A required password change opens the reset page for the user who failed: the
            // authorizing user when AuthorizeNeeded is set, else the primary user. No Message is
            // set in this case.
            if (authenticateEventArgs.UserException is ChangePasswordException)
            {
                ShowDialogResetPassword(authenticateEventArgs.ConnectionInfo.ServerAddress, authenticateEventArgs.AuthorizeNeeded ? authenticateEventArgs.AuthorizeConnectionInfo.UserName : authenticateEventArgs.ConnectionInfo.UserName);
                return;
            }

            // Any other exception is mapped by ILogOnErrorHandler to a message and a control to
            // focus, copied onto the args; a null result leaves both unchanged.
            var loginErrorHandler = _serviceContainer.GetRequiredService<ILogOnErrorHandler>();
            ILogOnErrorArgs logOnErrorArgs = loginErrorHandler.HandleLogOnError(authenticateEventArgs.UserException);

            if (logOnErrorArgs != null)
            {
                authenticateEventArgs.Message = logOnErrorArgs.LogOnErrorMessage;
                authenticateEventArgs.ControlInFocus = logOnErrorArgs.ControlInFocus;
            }
        }

        /// <summary>
        /// Show password reset dialog
        /// </summary>
        public void ShowDialogResetPassword(Uri serverAddress, string userName)
        {
            var uriHandler = _serviceContainer.GetRequiredService<IUriHandler>();

            // The query carries the user name and current UI culture: user admin under en-US gives
            // "Username=admin&Culture=en-US", appended to the server address with the path
            // replaced by the fixed ChangePassword path.
            string query = string.Format(CultureInfo.InvariantCulture, "Username={0}&Culture={1}", userName, CultureInfo.CurrentUICulture);
            UriBuilder changePasswordUriBuilder = new UriBuilder(serverAddress) { Path = "IDP/Identity/Account/Manage/ChangePassword", Query = query };

            // There is no dialog to own the reset page during a silent login.
            if (_connectionDialog == null)
            {
                return;
            }

            // The reset dialog is opened on a new background thread, so this method returns at
            // once and the thread does not keep the process alive on exit.
            var newThread = new Thread(() =>
            {
                DialogResetPassword.ShowDialog(_connectionDialog, _connectionDialog.ConnectionControlHost, uriHandler, changePasswordUriBuilder.Uri);
            })
            {
                IsBackground = true,
                Name = "DialogResetPassword"
            };

            newThread.Start();
        }

        private void BringAppToForeground()
        {
            if (_connectionDialog == null)
            {
                return;
            }

            // A background thread queues the work onto the WPF application's dispatcher, where the
            // dialog is shown, activated and focused.
            var newThread = new Thread(() =>
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _connectionDialog.Show();
                    _connectionDialog.Activate();
                    // Turning TopMost on and then off raises the dialog above other windows
                    // without leaving it always on top.
                    _connectionDialog.TopMost = true;
                    _connectionDialog.TopMost = false;
                    _connectionDialog.Focus();
                }));
            })
            {
                IsBackground = true,
                Name = "ConnectionDialogFocus"
            };

            newThread.Start();
        }

        /// <summary>
        /// Runs after the dialog's login steps: when the server is not the current version and a
        /// launch was prepared, another client is started with matching credentials; otherwise the
        /// form is initialized with the connection.
        /// </summary>
        private void OnLogOnComplete(object sender, AuthenticateEventArgs e)
        {
            if (!e.IsCurrentVersion && e.LaunchClientEventArgs != null)
            {
                try
                {
                    NetworkCredential credential = null;
                    var loginProviderId = string.Empty;

                    switch (e.ConnectionInfo.AuthenticationType)
                    {
                        case ConnectionAuthenticationType.Basic:
                        case ConnectionAuthenticationType.Windows:
                        case ConnectionAuthenticationType.WindowsDefault:
                            // Password-based logins pass the credentials from
                            // LaunchClientEventArgs on to the launched client.
                            credential = new NetworkCredential(e.LaunchClientEventArgs.Credentials.UserName,
                                e.LaunchClientEventArgs.Credentials.Password,
                                e.LaunchClientEventArgs.Credentials.Domain);
                            if (e.ConnectionInfo.AuthenticationType == ConnectionAuthenticationType.Basic)
                            {
                                // Basic logins carry the fixed "[BASIC]" value in the Domain field
                                // in place of a domain.
                                credential.Domain = "[BASIC]";
                            }

                            break;
                        case ConnectionAuthenticationType.OpenIdLogin:
                            loginProviderId = e.ConnectionInfo.LoginProviderId;
                            break;
                        default:
                            // This exception is not caught below, so it leaves OnLogOnComplete to
                            // whatever raised the event.
                            throw new InvalidOperationException("Unknown Authentication Type");
                    }

                    bool usingVms21 = e.LaunchClientEventArgs.TargetVersion.Major < 22 ? true : false;

                    MCLauncher.LaunchClient(e.LaunchClientEventArgs.ServerAddress,
                        e.ConnectionInfo.AuthenticationType,
                        credential,
                        loginProviderId,
                        e.LaunchClientEventArgs.TargetVersion,
                        e.ConnectionInfo.AuthorizationId,
                        e.LaunchClientEventArgs.AllowHttp,
                        usingVms21);
                }
                catch (VersionNotSupportedException)
                {
                    // An unsupported target version is logged and shown, and LaunchOldClientFailed
                    // is set, with no wait and no Initialize.
                    VideoOS.Administration.Client.App.Logger.LogError("Management Server version '" + e.LaunchClientEventArgs.TargetVersion + "' is not supported by the Client.");
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                        Main.VersionNotSupported, this);
                    e.LaunchOldClientFailed = true;
                    return;
                }

                // Blocks this thread for five seconds after a launch, then returns without
                // Initialize.
                Thread.Sleep(TimeSpan.FromSeconds(5));
                return;
            }

            // Reached when IsCurrentVersion is set or no launch was prepared; either way
            // Initialize runs with the connection.
            Initialize(e.ConnectionInfo);
        }
    }
}
