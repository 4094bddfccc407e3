/*
 * Runs the client's sign-in through a front page model whose login view calls
 * ValidateLoginCallbackAsync with what the user entered. That callback connects and authenticates
 * through the server command controller. When the server asks for it, the callback also asks the
 * user about unsecure connections, dual authorization or a password change. It then checks the
 * client version and loads configuration, view groups, layouts, walls and user settings in
 * parallel into one SystemInformation. Every mapped failure becomes a DialogLoginResult handed
 * back to the login view, and the view's ConnectCompleted event is turned into LoginCompleted
 * carrying the loaded SystemInformation. Static fields keep the last entered user name and this
 * session's unsecure-connection choice across instances, while the remembered choice is stored per
 * user in the login history file.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Xml.Linq;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using static VideoOS.RemoteClient.Application.Controllers.ServerCommandController;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Managers.Exceptions;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.Managers.Resources;
using VideoOS.RemoteClient.Application.Managers.StateManagers;
using VideoOS.RemoteClient.Application.PerformanceCounters;
using VideoOS.Common.Definition;
using VideoOS.Common.Login;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.Frontpage;
using VideoOS.UI.Common.WPF.Frontpage.Common;
using VideoOS.UI.Common.WPF.Frontpage.ServerLogin;
using VideoOS.UI.Common.WPF.Themes;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Common;
using DialogLoginResult = VideoOS.Common.Login.DialogLoginResult;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Each instance works on the front page model it is given and swaps that page's SubViewModel
    /// between the server login view and the dual authorization view. The constructor hooks the
    /// page's close event. Dispose unhooks it and disposes the server login model that Login
    /// created.
    /// </summary>
    public class LoginManager : IDisposable
    {
        /// <summary>
        /// Backing property for LoginDialogHistoryFile.
        /// This path should be used for creation of the file and when calling methods that needs the file.
        /// </summary>
        internal static string LoginDialogHistoryFile { get; set; } = ApplicationDataPath.BuildApplicationDataFilePath("LoginHistory.xml");

        /// <summary>
        /// Marks the three boundaries of a clickable link inside version messages.
        /// BuildCompareResultMessage writes text, token, link text, token, target, token.
        /// BuildUriMessageInlines splits the message on the same token again.
        /// </summary>
        private static readonly string UriCodeToken = "_URICODE_";
        /// <summary>
        /// Replaceable hooks that the login flow calls instead of calling the real code directly.
        /// The defaults show the password-change window, start a shell process and create an
        /// AllowUnsecureConnectionManager for the given dialog type.
        /// </summary>
        internal static Func<bool, bool> PasswordChangeRequiredDialog { get; set; } = ShowPasswordChangeRequiredWindow;
        internal static Action<ProcessStartInfo> StartProcess { get; set; } = (startInfo) => Process.Start(startInfo);
        internal static Func<LoginUserActionRequiredDialogType, IAllowUnsecureConnectionManager> AllowUnsecureConnectionManagerFactory { get; set; } = unsecureDialogType => new AllowUnsecureConnectionManager(unsecureDialogType);

        /// <summary>
        /// Static, so these values survive between LoginManager instances in the process;
        /// ValidateLoginCallbackAsync overwrites them at the start of each attempt.
        /// </summary>
        private static Uri _lastServerAddressReturnedFromLoginDialog;
        /// <summary>
        /// The typed user name, prefixed with the domain and a backslash when a domain was given.
        /// It is the key for the remembered unsecure-connection choice, so the static remember,
        /// check and clear methods act on whoever tried to log in last.
        /// </summary>
        private static string _lastUsernameReturnedFromLoginDialog;
        /// <summary>
        /// Set when the user accepts an unsecure connection through SetUnsecureConnectionAllowed,
        /// and reloaded from the history file for the current user at the start of every attempt.
        /// </summary>
        private static bool _isSessionUnsecureConnectionAllowed;

        private IControllerManager _controllerManager;
        /// <summary>
        /// Filled by LoadConfigurationParallelAsync and later handed to LoadClientProfileAsync and
        /// to LoginCompleted; it stays null if the user closes the page before a login succeeds.
        /// </summary>
        private SystemInformation _systemInformation;
        private FrontPageModel _frontPageModel;
        /// <summary>
        /// Created by Login and disposed and cleared by Dispose; it is null before Login runs.
        /// </summary>
        private ServerLoginModel _frontPageSubModel;
        private bool _firstLogin;
        private bool _disposed;
        private IPerformanceProbesManager _performanceProbesManager;

        public event EventHandler<LoginCompletedEventArgs> LoginCompleted;

        /// <summary>
        /// Progress fractions: 0.2 is shown when connecting starts, configuration progress runs
        /// from twice that (0.4) up to 1 minus 0.1 (0.9), and the last 0.1 belongs to view group
        /// loading.
        /// </summary>
        private readonly double _loginProgress = 0.2;
        private readonly double _loginViewGroupProgress = 0.1;

        /// <summary>
        /// Connection info of the current attempt. Login sets it; the validation callback reads its
        /// allow-unsecure flag, and PersistOptionValuesIntoHistoryFile changes it and saves it.
        /// </summary>
        private UIConnectionInfo _uiConnectionInfo;

        /// <summary>
        /// Enables user closing so the user can leave the page; the close handler then ends the
        /// flow with an empty LoginCompleted. The probes manager supplies the LoginTime counter
        /// used by the callback.
        /// </summary>
        internal LoginManager(IControllerManager controllerManager, FrontPageModel frontPageModel, bool firstLogin)
        {
            _controllerManager = controllerManager;
            _frontPageModel = frontPageModel;
            _frontPageModel.EnableUserClosing();
            _firstLogin = firstLogin;

            _performanceProbesManager = NotRecommendedIoCUtils.ResolveDependency<IPerformanceProbesManager>();

            _frontPageModel.CloseEvent += _dialogLogin_CloseEvent;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Standard dispose pattern: the flag makes repeated calls do nothing, and the managed
        /// cleanup runs only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _frontPageModel.CloseEvent -= _dialogLogin_CloseEvent;
                    if (_frontPageSubModel != null)
                    {
                        _frontPageSubModel.Dispose();
                        _frontPageSubModel = null;
                    }
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Prefills the connection info with the caller's server, authentication type, credentials
        /// and auto-login choice, and flags script logins, before showing the login view.
        /// </summary>
        public void Login(Uri serverAddress, AuthenticationType authenticationType, string userName, string password, bool allowAutoLogin, bool isScriptLogin)
        {
            var uiConnectionInfo = new UIConnectionInfo(ValidateLoginCallbackAsync) { HistoryFile = LoginDialogHistoryFile, IsScriptLogin = isScriptLogin };
            uiConnectionInfo.ServerAddress = serverAddress;
            uiConnectionInfo.AuthenticationType = authenticationType;
            uiConnectionInfo.UserName = userName;
            uiConnectionInfo.Password = password;
            uiConnectionInfo.AutoLogin = allowAutoLogin;
            Login(uiConnectionInfo);
        }

        /// <summary>
        /// Opens the login view with only the validation callback and the history file set.
        /// </summary>
        public void Login()
        {
            var uiConnectionInfo = new UIConnectionInfo(ValidateLoginCallbackAsync) { HistoryFile = LoginDialogHistoryFile };
            Login(uiConnectionInfo);
        }

        /// <summary>
        /// Static and without a callback: it only writes AutoLogin = false to the history file, so
        /// auto login is off the next time the file is read.
        /// </summary>
        public static void ClearAutoLoginInLoginHistory()
        {
            var uiConnectionInfo = new UIConnectionInfo((AsyncLoginCallback<IOnlineConnectionInfo>)null) { HistoryFile = LoginDialogHistoryFile, AutoLogin = false };
            uiConnectionInfo.SaveToFile();
        }

        /// <summary>
        /// Must follow Login, because it uses the sub model that Login creates. Afterwards the user
        /// can neither cancel the attempt nor close the front page.
        /// </summary>
        internal void DisableCloseAndCancel()
        {
            _frontPageSubModel.CancelEnabled = false;
            _frontPageModel.DisableUserClosing();
        }

        /// <summary>
        /// True when the configuration accepts unsecure connections for everyone or when this
        /// session's flag is set.
        /// </summary>
        internal static bool IsUnsecureConnectionAllowed()
        {
            return ClientApplicationConfiguration.AutoAcceptNonSecureConnection || _isSessionUnsecureConnectionAllowed;
        }

        /// <summary>
        /// Always allows unsecure connections for this session. The choice is written to the
        /// history file under the last user name only when remember is true and the configuration
        /// doesn't already allow unsecure connections globally.
        /// </summary>
        internal static void SetUnsecureConnectionAllowed(bool remember)
        {
            _isSessionUnsecureConnectionAllowed = true;

            if (ClientApplicationConfiguration.AutoAcceptNonSecureConnection == false &&
                remember)
            {
                UIConnectionInfo.SetUnsecureConnectionAllowedForUser(LoginDialogHistoryFile, _lastUsernameReturnedFromLoginDialog);
            }
        }

        /// <summary>
        /// This method and the clear method both use the user name stored by the latest
        /// ValidateLoginCallbackAsync call, so before any attempt they pass a null name.
        /// </summary>
        internal static bool IsRememberedUnsecureConnectionAllowed()
        {
            return UIConnectionInfo.IsUnsecureConnectionAllowedForUser(LoginDialogHistoryFile, _lastUsernameReturnedFromLoginDialog);
        }

        internal static void ClearRememberedUnsecureConnectionAllowed()
        {
            UIConnectionInfo.ClearUnsecureConnectionAllowedForUser(LoginDialogHistoryFile, _lastUsernameReturnedFromLoginDialog);
        }

        /// <summary>
        /// Builds the server login view for the given connection info and shows it on the shared
        /// front page; the work of connecting happens later in the callback.
        /// </summary>
        private void Login(UIConnectionInfo uiConnectionInfo)
        {
            // Kept in a field because the validation callback and
            // PersistOptionValuesIntoHistoryFile read it after this method has returned.
            _uiConnectionInfo = uiConnectionInfo;

            // The converter's result becomes the login view's restart warning, which is assigned
            // only after the page is shown.
            var restartArgConv = new AutomaticRestart.RestartedAfterArgumentConverter();
            var restarted = restartArgConv.ConvertArgumentToWarningMode();

            _frontPageModel.LangDir = LanguageControl.SelectedLanguage.Name;

            // The login view always uses the dark theme: the dark skin dictionary plus a brush
            // dictionary built from the platform's dark brushes. They are merged in that order, so
            // on a key clash the brush dictionary's entry wins.
            var dark = new ResourceDictionary() { Source = new Uri($"pack://application:,,,/VideoOS.Common.UIThemes;component/Themes/Dark/DefaultDarkClientSkinDictionary.xaml") };
            var brushDictionary = BrushResourceFactory.CreateColorResourceDictionary(Application.ControllerManager.ThemeController.PlatformBrushes[ThemeType.Dark]);
            var resources = new ResourceDictionary();
            resources.MergedDictionaries.Add(dark);
            resources.MergedDictionaries.Add(brushDictionary);

            _frontPageSubModel = new ServerLoginModel(_uiConnectionInfo, resources);
            _frontPageSubModel.EnsureDomain = true;

            // Unsubscribed again in model_ConnectCompleted, so this path raises LoginCompleted
            // only once per login view.
            _frontPageSubModel.ConnectCompleted += model_ConnectCompleted;

            // The sub model is assigned before Show, so the page opens on the server login view.
            _frontPageModel.SubViewModel = _frontPageSubModel;
            _frontPageModel.Show();
            _frontPageSubModel.ShowRestartedWarning = restarted;
        }

        /// <summary>
        /// Updates the host page's progress bar and text and resets the status message type to
        /// None, so an earlier error style doesn't stick to progress text.
        /// </summary>
        private void LoginProgressChanged(double progress, string text)
        {
            if (_frontPageModel != null)
            {
                _frontPageModel.Progress = progress;
                _frontPageModel.Message = text;
                _frontPageModel.StatusMessageType = StatusMessageType.None;
            }
        }

        /// <summary>
        /// The server command controller's authentication type for the front page's choice (its Basic is Simple,
        /// its ExternalIDP is External).
        /// </summary>
        internal static VideoOS.RemoteClient.Common.Login.AuthenticationType ToServerAuthenticationType(AuthenticationType authenticationType)
        {
            // Any value that is not listed maps to Unknown.
            switch (authenticationType)
            {
                case AuthenticationType.WindowsDefault:
                    return VideoOS.RemoteClient.Common.Login.AuthenticationType.WindowsDefault;
                case AuthenticationType.Windows:
                    return VideoOS.RemoteClient.Common.Login.AuthenticationType.Windows;
                case AuthenticationType.Simple:
                    return VideoOS.RemoteClient.Common.Login.AuthenticationType.Basic;
                case AuthenticationType.External:
                    return VideoOS.RemoteClient.Common.Login.AuthenticationType.ExternalIDP;
                default:
                    return VideoOS.RemoteClient.Common.Login.AuthenticationType.Unknown;
            }
        }

        /// <summary>
        /// Detaches the configuration progress handler. It is called before many of the throws and
        /// once configuration has been fetched, so that later controller work doesn't move the bar.
        /// </summary>
        private void RemoveProgressEventHandler()
        {
            _controllerManager.ServerCommandController.ConfigurationProgress -= ServerCommandController_ConfigurationProgress;
        }

        /// <summary>
        /// Cancellation is turned into a LoginFailedException that carries a Cancelled result, so
        /// the callback's catch returns that result instead of an unknown error.
        /// </summary>
        private static void CheckForCancellation(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                throw new LoginFailedException(new DialogLoginResult(LoginResults.Cancelled, Strings.LoginErrorCancelled, WpfMessageBoxImage.Error));
            }
        }

        /// <summary>
        /// Login dialog returned with username and password.
        /// </summary>
        /// <returns></returns>
        private async Task<DialogLoginResult> ValidateLoginCallbackAsync(IOnlineConnectionInfo connectionInfo, CancellationToken cancellationToken)
        {
            // Runs once per attempt as the callback given to UIConnectionInfo. Every failure
            // inside the try ends in the catch below, which logs out, restores the login view and
            // maps the exception to a DialogLoginResult. Only unmapped exceptions leave this
            // method, wrapped in DetailedLoginFailedException.
            Application.LoginStarted();

            ServerCommandController.LoginResult loginResult = ServerCommandController.LoginResult.UnknownLoginError;
            _lastServerAddressReturnedFromLoginDialog = connectionInfo.ServerAddress;
            _lastUsernameReturnedFromLoginDialog = string.IsNullOrEmpty(connectionInfo.DomainName) ? connectionInfo.UserName : $"{connectionInfo.DomainName}\\{connectionInfo.UserName}";
            // Reset on every attempt from the history file, so a choice accepted for one user name
            // is replaced by whatever is remembered for the name now entered.
            _isSessionUnsecureConnectionAllowed = IsRememberedUnsecureConnectionAllowed();

            try
            {
                // On the failure path the catch finishes this LoginTime counter.
                _performanceProbesManager.Counters["LoginTime"].Start();

                string statusString = string.Empty;
                CheckForCancellation(cancellationToken);
                LoginProgressChanged(_loginProgress, Strings.LoginProgressTextConnect);

                // From here on, configuration progress moves the bar; the handler is removed again
                // before many throws and after the configuration is loaded.
                _controllerManager.ServerCommandController.ConfigurationProgress += ServerCommandController_ConfigurationProgress;

                // The first attempt uses the allow-unsecure flag stored in the connection info.
                var resultInit = await _controllerManager.ServerCommandController.InitializeAsync(
                    connectionInfo.Credentials,
                    connectionInfo.ServerAddress,
                    false,
                    ToServerAuthenticationType(connectionInfo.AuthenticationType),
                    _uiConnectionInfo.AllowUnsecureConnection,
                    connectionInfo.LoginProviderId,
                    cancellationToken);

                // One manager serves the whole attempt. It starts with the remembered choice for
                // this user, is passed on to dual authorization and configuration loading, and is
                // asked again at the end whether to keep the choice.
                var allowUnsecureConnectionManager = AllowUnsecureConnectionManagerFactory(LoginUserActionRequiredDialogType.AllowUnsecureConnection);
                allowUnsecureConnectionManager.RememberUserChoice = IsRememberedUnsecureConnectionAllowed();

                // A failed secure connection or an undetected IDP server leads to an offer to
                // retry unsecurely. The user is asked; if they decline, the attempt ends as
                // Cancelled. If the retry fails as well, ValidateCommandControllerInitResult below
                // reports that result.
                if (resultInit == ServerCommandController.InitializeResult.CannotEstablishSecuredConnection ||
                    resultInit == ServerCommandController.InitializeResult.UnableToDetectIDPServer)
                {
                    var authorizeUnsecureConnection = allowUnsecureConnectionManager.DetermineUserAllowsUnsecureConnection(true, ThemeType.Dark);

                    if (authorizeUnsecureConnection)
                    {
                        CheckForCancellation(cancellationToken);
                        resultInit = await _controllerManager.ServerCommandController.InitializeAsync(
                            connectionInfo.Credentials,
                            connectionInfo.ServerAddress,
                            false,
                            ToServerAuthenticationType(connectionInfo.AuthenticationType),
                            authorizeUnsecureConnection,
                            connectionInfo.LoginProviderId,
                            cancellationToken);
                    }
                    else
                    {
                        throw new LoginFailedException(new DialogLoginResult(LoginResults.Cancelled, Strings.LoginErrorCancelled, WpfMessageBoxImage.Error));
                    }
                }

                // Throws a LoginFailedException for every failing init result; any other result
                // falls through.
                ValidateCommandControllerInitResult(resultInit, connectionInfo.ServerAddress, connectionInfo.UserName);

                CheckForCancellation(cancellationToken);

                // An Unknown master server type is reported as server not found before any login
                // call is made.
                ServerTypes masterServerType = _controllerManager.ServerCommandController.GetMasterServerType();
                if (masterServerType == ServerTypes.Unknown)
                {
                    RemoveProgressEventHandler();
                    throw new LoginFailedException(new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorServerNotFound, WpfMessageBoxImage.Warning));
                }

                CheckForCancellation(cancellationToken);
                loginResult = await _controllerManager.ServerCommandController.LoginAsync(_uiConnectionInfo.AllowUnsecureConnection, cancellationToken);
                var loggedInUsername = connectionInfo.UserName;

                // For external authentication the typed name is not used. The name read from the
                // token cache goes into the dual authorization request and into LoginSettings.
                if (connectionInfo.AuthenticationType == AuthenticationType.External)
                {
                    loggedInUsername = GetExternalIdentityUserName();
                }

                NetworkCredential authorizerCredential = null;

                // When dual authorization is required, a second user must approve. The flow shows
                // the authorization view, waits for it, stores the authorization id on the
                // controller and logs in again; that second result is what gets validated below.
                if (loginResult == ServerCommandController.LoginResult.DualAuthorizationRequired)
                {
                    try
                    {
                        // Ensure that the user is logged in using "basic user" on the service channel
                        // in LoginAsync only a windows user can be logged in
                        string tempUserName = loggedInUsername;

                        var userItems = tempUserName.Split('\\');
                        if (userItems.Length == 1)
                        {
                            if (connectionInfo.AuthenticationType == AuthenticationType.Simple ||
                                connectionInfo.AuthenticationType == AuthenticationType.External)
                            {
                                tempUserName = $"[BASIC]\\{tempUserName}";
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(connectionInfo.DomainName))
                                {
                                    tempUserName = $"{connectionInfo.DomainName}\\{tempUserName}";
                                }
                            }
                        }

                        Application.Logger.LogInformation("Authorization needed");

                        // Returns once the authorization view is finished. The cancellation check
                        // lets a cancelled token end the wait through LoginFailedException, and a
                        // cancel by the user surfaces as LoginCancelledException.
                        var authorizationInfo = AuthorizeUser(
                            () => { CheckForCancellation(cancellationToken); },
                            tempUserName,
                            connectionInfo.ServerAddress,
                            allowUnsecureConnectionManager);

                        authorizerCredential = authorizationInfo.AuthorizerCredential;
                        _controllerManager.ServerCommandController.SetMasterServerDualAuthorizationId(authorizationInfo.AuthorizationId);

                        Application.Logger.LogInformation("Authorization done");
                    }
                    catch (LoginCancelledException)
                    {
                        // On cancel, and on the UI thread, auto login is switched off in the file
                        // and on the view, and the server login view is put back; the attempt then
                        // ends as Cancelled.
                        System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                        {
                            ClearAutoLoginInLoginHistory();
                            _frontPageSubModel.AutoLogin = false;
                            _frontPageModel.SubViewModel = _frontPageSubModel;
                        });
                        throw new LoginFailedException(new DialogLoginResult(LoginResults.Cancelled, Strings.LoginErrorCancelled, WpfMessageBoxImage.Error));
                    }

                    loginResult = await _controllerManager.ServerCommandController.LoginAsync(_uiConnectionInfo.AllowUnsecureConnection, cancellationToken);
                }

                CheckForCancellation(cancellationToken);
                // Validates whichever login result is current: the first one, or the one obtained
                // after dual authorization.
                ValidateLoginResultWithThrow(loginResult);

                // A null version info skips the check. When the server expects a newer client, the
                // message is built. A forced upgrade ends the attempt; otherwise the message
                // becomes the text of the Connected result.
                ServerSmartClientVersionInfo serverSmartClientVersionInfo = await _controllerManager.ServerCommandController.GetMasterSmartClientVersionInfoAsync(cancellationToken);
                CheckForCancellation(cancellationToken);
                if (serverSmartClientVersionInfo != null && !CompareVersions(serverSmartClientVersionInfo))
                {
                    statusString = BuildCompareResultMessage(serverSmartClientVersionInfo);
                    if (serverSmartClientVersionInfo.ForceUpgrade == true)
                    {
                        RemoveProgressEventHandler();
                        throw new UpgradeRequiredLoginFailedException(statusString);
                    }
                }

                // Only basic authentication passes the password on; every other type leaves it
                // empty.
                string basicPassword = string.Empty;
                if (connectionInfo.AuthenticationType == AuthenticationType.Simple)
                {
                    basicPassword = connectionInfo.Password;
                }

                IClientCredentials serverCredential = _controllerManager.ServerCommandController.Credentials;
                var loginSettings = new LoginSettings(masterServerType, serverCredential, connectionInfo.ServerAddress,
                                        loggedInUsername, basicPassword, ToServerAuthenticationType(connectionInfo.AuthenticationType), authorizerCredential);

                var isUnsecureAllowed = await LoadConfigurationParallelAsync(loginSettings, allowUnsecureConnectionManager, cancellationToken);
                // The flag set on the connection info reaches the file when
                // PersistOptionValuesIntoHistoryFile saves that connection info.
                if (allowUnsecureConnectionManager.DetermineUserAllowsUnsecureConnection() &&
                    allowUnsecureConnectionManager.RememberUserChoice)
                {
                    // If RememberUserChoice is true then we should ensure that it is saved in the login history file and thereby available next time.
                    _uiConnectionInfo.AllowUnsecureConnection = true;
                }

                // In online mode, a server that doesn't report itself online only adds a high
                // priority client message, and the login still succeeds.
                if (!_controllerManager.ApplicationController.IsOffline && !(await _controllerManager.ServerCommandController.IsOnlineAsync(true, cancellationToken)))
                {
                    _controllerManager.ClientMessageController.AddMessage(Controllers.resources.Strings.ServerRequestFailedServiceNotStarted, ClientMessagePriority.High, Guid.NewGuid(), MessageType.Error);
                }

                // Must stay after LoadConfigurationParallelAsync, because it needs the
                // _systemInformation filled there.
                await ((OptionManager)_controllerManager.ApplicationController.OptionManager).LoadClientProfileAsync(loginSettings.UserName, _systemInformation, cancellationToken);
                // statusString is empty unless a non-forced upgrade message was built above.
                return new DialogLoginResult(LoginResults.Connected, statusString, WpfMessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                // Parallel loading rethrows an AggregateException. Flattening it and taking the
                // inner exception lets the type checks below see the real failure, which is the
                // first one when several failed.
                Exception exception = ex is AggregateException a ? a.Flatten().InnerException : ex;

                _performanceProbesManager.Counters["LoginTime"].Finish();

                // Logout is best effort: its own failure is ignored, so the original error is the
                // one reported.
                try
                {
                    _controllerManager.ServerCommandController.Logout(true);
                }
                catch (Exception) { }

                // Puts the server login view back, because dual authorization may have replaced
                // it.
                System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                {
                    _frontPageModel.SubViewModel = _frontPageSubModel;
                });

                // Cancellation is checked first and gives a plain Cancelled result with no
                // message.
                if (exception is LoginCancelledException || exception is OperationCanceledException)
                {
                    return new DialogLoginResult(LoginResults.Cancelled);
                }
                if (exception is LoginFailedException loginFailedException)
                {
                    return loginFailedException.Result;
                }
                // For a forced upgrade, the version message is shown with a clickable link when it
                // carries the link tokens, and as plain text otherwise. The attempt then fails
                // with the upgrade-required text naming the product.
                if (exception is UpgradeRequiredLoginFailedException upgradeRequiredLoginFailedException)
                {
                    System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                    {
                        var window = ResolveParentWindow();
                        List<Inline> uriMessageInlines = BuildUriMessageInlines(upgradeRequiredLoginFailedException.Message);
                        if (uriMessageInlines != null)
                        {
                            WpfMessageBox.Show(window, uriMessageInlines, Strings.NewClientVersionAvailableTitleText,
                            WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
                        }
                        else
                        {
                            WpfMessageBox.Show(window, upgradeRequiredLoginFailedException.Message, Strings.NewClientVersionAvailableTitleText,
                            WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
                        }
                    });
                    var errorMessage = string.Format(CultureInfo.CurrentCulture, Strings.LoginErrorUpgradeRequired,
                        OemResourceController.Instance.ProductNameString);

                    return new DialogLoginResult(LoginResults.Failed, errorMessage, WpfMessageBoxImage.Warning);
                }
                if (exception is ServerUpgradeRequiredLoginFailedException serverUpgradeRequiredLoginFailedException)
                {
                    System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                    {
                        var window = ResolveParentWindow();
                        WpfMessageBox.Show(window, serverUpgradeRequiredLoginFailedException.Message, Strings.SupportedServerRequiredTitleText,
                            WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
                    });
                    return new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorContactAdmin, WpfMessageBoxImage.Warning);
                }
                // Duplicate items in the configuration get a detailed dialog, while the login view
                // shows only the generic failure text.
                if (exception is IdenticalItemException iie)
                {
                    var errorMessage = GetIdenticalDeviceErrorMessage(iie);

                    System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                    {
                        var window = ResolveParentWindow();
                        WpfMessageBox.Show(window, errorMessage, resources.Strings.IdenticalTitleExceptionMessage,
                        WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
                    });
                    return new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorFailed, WpfMessageBoxImage.Warning);
                }
                // Anything not handled above is logged and rethrown, so it leaves the callback.
                Application.Logger.LogError("{LocalizedText} Exception: {Exception}", Strings.LoginErrorUnknown, exception);
                throw new DetailedLoginFailedException(Strings.LoginErrorUnknown, exception);
            }
        }

        /// <summary>
        /// Will return the username from the IDPs token cache.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// If the token cache is <see langword="null"/>.
        /// </exception>
        /// <returns>Username</returns>
        private string GetExternalIdentityUserName()
        {
            var tokenCache = _controllerManager.ServerCommandController.MasterServerIdentityTokenCache;
            if (tokenCache is null)
                throw new ArgumentNullException(nameof(tokenCache));
            return tokenCache.UserName;
        }

        /// <summary>
        /// Maps init results to failures through a chain of independent ifs. Each result value
        /// matches at most one branch. Results with no branch leave validationResult null, and the
        /// method returns normally.
        /// </summary>
        private void ValidateCommandControllerInitResult(ServerCommandController.InitializeResult initializeResult, Uri serverAddress, string username)
        {
            DialogLoginResult validationResult = null;

            if (initializeResult == ServerCommandController.InitializeResult.UnableToDetectServer ||
                initializeResult == ServerCommandController.InitializeResult.UnableToDetectIDPServer)
            {
                validationResult = new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorServerNotFound, WpfMessageBoxImage.Warning);
            }

            if (initializeResult == ServerCommandController.InitializeResult.Unauthorized)
            {
                validationResult = new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorUserNotOk, WpfMessageBoxImage.Warning);
            }

            if (initializeResult == ServerCommandController.InitializeResult.AccountLocked)
            {
                validationResult = new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorAccountLocked, WpfMessageBoxImage.Warning);
            }

            if (initializeResult == ServerCommandController.InitializeResult.PasswordChangeRequiredSecure ||
                initializeResult == ServerCommandController.InitializeResult.PasswordChangeRequiredInsecure)
            {
                // The progress handler is detached before the modal dialog appears.
                RemoveProgressEventHandler();
                var moveToPasswordChangeRequired = ShowPasswordChangeRequiredDialog();
                if (moveToPasswordChangeRequired)
                {
                    // Opens the change-password page on the server's authority (host and port),
                    // using https for the secure result and http for the insecure one. The user
                    // name is URL-encoded, so user 1 becomes user+1, and the current UI culture
                    // name is appended.
                    var scheme = initializeResult == ServerCommandController.InitializeResult.PasswordChangeRequiredSecure ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
                    var destinationUrl = string.Format(CultureInfo.InvariantCulture, "{0}://{1}/IDP/Identity/Account/Manage/ChangePassword?Username={2}&Culture={3}", scheme, serverAddress.Authority, HttpUtility.UrlEncode(username), CultureInfo.CurrentUICulture.Name);
                    StartProcess(new ProcessStartInfo()
                    {
                        FileName = destinationUrl,
                        UseShellExecute = true,
                        Verb = "open"
                    });
                    // An empty message with passwordChangeRequired set marks the failure as a
                    // password change rather than an error to display.
                    validationResult = new DialogLoginResult(LoginResults.Failed, string.Empty, WpfMessageBoxImage.None, passwordChangeRequired: true);
                }
                else
                {
                    validationResult = new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorPasswordChangeRequired, WpfMessageBoxImage.Warning);
                }
            }

            if (initializeResult == ServerCommandController.InitializeResult.CannotEstablishSecuredConnection)
            {
                validationResult = new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorSecuringServerConnection, WpfMessageBoxImage.Warning);
            }

            if (initializeResult == ServerCommandController.InitializeResult.UnknownError)
            {
                validationResult = new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorServerError, WpfMessageBoxImage.Warning);
            }

            if (validationResult != null)
            {
                RemoveProgressEventHandler();
                throw new LoginFailedException(validationResult);
            }
        }

        /// <summary>
        /// Only Success returns. Every other value detaches the progress handler and throws a
        /// Failed result with a matching message, and unlisted values get the unspecified text.
        /// </summary>
        private void ValidateLoginResultWithThrow(ServerCommandController.LoginResult loginResult)
        {
            switch (loginResult)
            {
                case ServerCommandController.LoginResult.Success:
                    break;

                case ServerCommandController.LoginResult.ServerNotFoundError:
                    RemoveProgressEventHandler();
                    throw new LoginFailedException(new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorServerNotFound, WpfMessageBoxImage.Warning));

                case ServerCommandController.LoginResult.UserPasswordError:
                    RemoveProgressEventHandler();
                    throw new LoginFailedException(new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorUserNotOk, WpfMessageBoxImage.Warning));

                case ServerCommandController.LoginResult.MaximumClientsReached:
                    RemoveProgressEventHandler();
                    throw new LoginFailedException(new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorMaximumClientsReached, WpfMessageBoxImage.Warning));

                case ServerCommandController.LoginResult.TimeProfileError:
                    RemoveProgressEventHandler();
                    throw new LoginFailedException(new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorTimeProfile, WpfMessageBoxImage.Warning));

                case ServerCommandController.LoginResult.VMOConnectError:
                    RemoveProgressEventHandler();
                    throw new LoginFailedException(new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorVMOConnect, WpfMessageBoxImage.Warning));

                case ServerCommandController.LoginResult.ServiceNotStarted:
                    RemoveProgressEventHandler();
                    throw new LoginFailedException(new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorServiceNotStarted, WpfMessageBoxImage.Warning));

                default:
                    RemoveProgressEventHandler();
                    throw new LoginFailedException(new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorUnspecified, WpfMessageBoxImage.Warning));
            }
        }

        # region Load configuration

        /// <summary>
        /// Starts four loads before awaiting any of them: view groups, device configuration with
        /// user settings, view layouts on a pool thread, and video walls. Once all four have
        /// finished, it stores their results in _systemInformation and returns true; failures
        /// surface only as exceptions.
        /// </summary>
        private async Task<bool> LoadConfigurationParallelAsync(LoginSettings loginSettings, IAllowUnsecureConnectionManager allowUnsecureConnectionManager, CancellationToken cancellationToken)
        {
            // Load ViewGroups
            var viewGroupTask = _controllerManager.ServerCommandController.GetViewGroupsRecursiveAsync(cancellationToken);

            //Load devices, will also use configuration and set cache
            var deviceTask = LoadDeviceConfigurationAsync(loginSettings, allowUnsecureConnectionManager, true, cancellationToken);

            // Load ViewLayouts connections
            var viewLayoutTask = Task.Run(() =>
            {
                System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
                try
                {
                    return _controllerManager.ServerCommandController.GetViewLayouts(false);
                }
                finally
                {
                    sw.Stop();
                    Application.Logger?.LogInformation("******************************************** ParallelGroup:1 ***");
                    Application.Logger?.LogInformation(
                        "*** Get ViewLayouts time : {ElapsedMs} ms",
                        sw.ElapsedMilliseconds);
                    Application.Logger?.LogInformation("****************************************************************");
                }
            }, cancellationToken);

            // Load SmartWalls connections
            var smartWallTask = _controllerManager.ServerCommandController.GetVideoWallsAsync(false, cancellationToken);

            Task aggregationTask = null;
            try
            {
                // WhenAll waits for every task even when one fails, but awaiting it rethrows only
                // the first exception. The catch therefore rethrows the task's AggregateException
                // to keep all of them, and the callback flattens it.
                aggregationTask = Task.WhenAll(viewGroupTask, deviceTask, viewLayoutTask, smartWallTask);
                await aggregationTask;
            }
            catch (Exception)
            {
                if (aggregationTask?.Exception != null)
                {
                    throw aggregationTask?.Exception;
                }

                throw;
            }

            // 1.0 minus 0.1 gives 0.9, shown with the view groups text.
            LoginProgressChanged(1.0 - _loginViewGroupProgress, Strings.LoginProgressTextLoadingViewGroups);

            CheckForCancellation(cancellationToken);

            // All four tasks have completed, so Result returns at once. The device result creates
            // the SystemInformation, and the other three are attached to it.
            _systemInformation = deviceTask.Result;
            _systemInformation.ViewLayoutData = viewLayoutTask.Result;
            _systemInformation.ViewGroups = viewGroupTask.Result;
            _systemInformation.SmartWalls = smartWallTask.Result;

            return true;
        }

        /// <summary>
        /// Fetches the configuration, checks that the user may use the application, registers the
        /// configuration on the controller, and builds a SystemInformation carrying the user's
        /// option and state data.
        /// </summary>
        private async Task<SystemInformation> LoadDeviceConfigurationAsync(LoginSettings loginSettings, IAllowUnsecureConnectionManager allowUnsecureConnectionManager, bool useMultiThreads, CancellationToken cancellationToken)
        {
            CheckForCancellation(cancellationToken);

            // CacheIfPossible lets the controller serve this from its cache when it can, instead
            // of fetching again.
            var serverInfo = await _controllerManager.ServerCommandController.GetConfigurationsAsync(
                    loginSettings,
                    Controllers.ApplicationController.FetchType.CacheIfPossible,
                    allowUnsecureConnectionManager,
                    VideoOS.RemoteClient.Application.Controllers.Theme.ThemeType.Dark,
                    cancellationToken,
                    false);

            CheckForCancellation(cancellationToken);
            var serverConfiguration = new ServerConfiguration(serverInfo);
            CheckForCancellation(cancellationToken);

            // Configuration fetching is done, so progress updates stop here; the bar next moves to
            // 0.9 after all parallel loads finish.
            RemoveProgressEventHandler();

            // The user needs at least one of live, browse or setup access; with none of them, the
            // attempt fails with the no-access text.
            bool liveAccess = serverConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientLive;
            bool playbackAccess = serverConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientBrowse;
            bool setupAccess = serverConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientSetup;

            if (!(liveAccess || playbackAccess || setupAccess))
            {
                // user has no access
                throw new LoginFailedException(new DialogLoginResult(LoginResults.Failed, Strings.LoginErrorNoApplicationAccess, WpfMessageBoxImage.Warning));
            }

            // The configuration is registered on the controller before SystemInformation is built
            // from it.
            _controllerManager.ServerCommandController.SetLookupConfiguration(serverConfiguration);

            var userSystemInformation = new SystemInformation(serverConfiguration, loginSettings);
            userSystemInformation.ServiceChannelController = _controllerManager.ServiceChannelController;

            // Both branches load the user's option data in the two forms the tuple returns, plus
            // the state settings. The second branch runs both loads together, and
            // LoadConfigurationParallelAsync always passes true.
            if (!useMultiThreads)
            {
                var (oldOption, newOption) = await OptionManager.GetUserOptionsAsync(_controllerManager, cancellationToken);
                userSystemInformation.OptionUserDataTo2020R3 = oldOption;
                userSystemInformation.OptionUserDataFrom2021R1 = newOption;

                userSystemInformation.StateUserData = await _controllerManager.ServerCommandController.GetCustomSettingDataUser2Async(
                    StateManager.StateSettingsId,
                    cancellationToken,
                    false);
            }
            else
            {
                var getOptionSettingsTask = OptionManager.GetUserOptionsAsync(_controllerManager, cancellationToken);
                var getStateSettingsTask = _controllerManager.ServerCommandController.GetCustomSettingDataUser2Async(StateManager.StateSettingsId, cancellationToken, false);

                await Task.WhenAll(getOptionSettingsTask, getStateSettingsTask);

                var (oldOption, newOption) = getOptionSettingsTask.Result;
                userSystemInformation.OptionUserDataTo2020R3 = oldOption;
                userSystemInformation.OptionUserDataFrom2021R1 = newOption;

                userSystemInformation.StateUserData = getStateSettingsTask.Result;
            }

            return userSystemInformation;
        }

        /// <summary>
        /// Fills the common template with the localized type text and the exception message, and
        /// logs the message. A type with no entry gives empty type text.
        /// </summary>
        internal static string GetIdenticalDeviceErrorMessage(IdenticalItemException iie)
        {
            string typeText = CreateTypeInfo(iie);
            var message = string.Format(CultureInfo.CurrentCulture, resources.Strings.IdenticalCommonExceptionMessage, typeText, iie.Message);

            Application.Logger.LogError("Identical item found in the configuration. Message: {ExceptionMessage}", iie.Message);

            return message;
        }
        /// <summary>
        /// Maps the duplicated item's type to its localized name by exact type comparison; any type
        /// not listed gives an empty string.
        /// </summary>
        private static string CreateTypeInfo(IdenticalItemException iie)
        {
            string typeText = "";
            if (iie.IdenticalType == typeof(Camera))
            {
                typeText = resources.Strings.IdenticalCameraExceptionMessage;
            }
            else if (iie.IdenticalType == typeof(Input))
            {
                typeText = resources.Strings.IdenticalInputExceptionMessage;
            }
            else if (iie.IdenticalType == typeof(Output))
            {
                typeText = resources.Strings.IdenticalOutputExceptionMessage;
            }
            else if (iie.IdenticalType == typeof(Microphone))
            {
                typeText = resources.Strings.IdenticalMicrophoneExceptionMessage;
            }
            else if (iie.IdenticalType == typeof(Speaker))
            {
                typeText = resources.Strings.IdenticalSpeakerExceptionMessage;
            }
            else if (iie.IdenticalType == typeof(EventType))
            {
                typeText = resources.Strings.IdenticalEventExceptionMessage;
            }
            else if (iie.IdenticalType == typeof(ServerInfo))
            {
                typeText = resources.Strings.IdenticalServerExceptionMessage;
            }
            else if (iie.IdenticalType == typeof(Recorder))
            {
                typeText = resources.Strings.IdenticalRecorderExceptionMessage;
            }
            else if (iie.IdenticalType == typeof(License))
            {
                typeText = resources.Strings.IdenticalLicensesExceptionMessage;
            }
            else if (iie.IdenticalType == typeof(MetadataDevice))
            {
                typeText = resources.Strings.IdenticalMetadataExceptionMessage;
            }
            else if (iie.IdenticalType == typeof(Hardware))
            {
                typeText = resources.Strings.IdenticalHardwareExceptionMessage;
            }

            return typeText;
        }

        # endregion

        /// <summary>
        /// Maps controller progress into the middle band: the base is 0.2 × 2 = 0.4 and the span is
        /// 1 − 0.4 − 0.1 = 0.5. So e.Progress 0 shows 0.4, 0.5 shows 0.65, and 1 shows 0.9.
        /// </summary>
        private void ServerCommandController_ConfigurationProgress(object sender, VideoOS.RemoteClient.Application.Controllers.ServerCommandController.ConfigurationProgressEventArgs e)
        {
            double baseProgress = _loginProgress * 2.0;
            double myProgress = baseProgress + (e.Progress * (1.0 - baseProgress - _loginViewGroupProgress));

            LoginProgressChanged(myProgress, Strings.LoginProgressTextRetrievingData);
        }

        /// <summary>
        /// Returns false when the server expects a newer client than this one. Majors are compared
        /// first, then minors, then revision letters, and finally beta numbers. For example, server
        /// 3.2 against client 3.1 is false, and server 3.0 against client 3.1 is true.
        /// </summary>
        private bool CompareVersions(VideoOS.RemoteClient.Application.Data.Configuration.ServerSmartClientVersionInfo ServerSmartClientVersionInfo)
        {
            int clientMajor = Application.Version.Major;
            int clientMinor = Application.Version.Minor;
            string clientRevisionLetter = Application.Version.RevisionLetter;
            bool isAllowed = true;

            if (ServerSmartClientVersionInfo.VersionMajor > clientMajor)
            {
                isAllowed = false;
            }
            else if (ServerSmartClientVersionInfo.VersionMajor == clientMajor)
            {
                if (ServerSmartClientVersionInfo.VersionMinor > clientMinor)
                {
                    isAllowed = false;
                }
                else if (ServerSmartClientVersionInfo.VersionMinor == clientMinor)
                {
                    // Revision letters are compared as strings under the current culture; for
                    // example, server b against client a compares greater, so the client is too
                    // old.
                    if (ServerSmartClientVersionInfo.VersionRevision.CompareTo(clientRevisionLetter) > 0)
                    {
                        isAllowed = false;
                    }
                    else if (ServerSmartClientVersionInfo.VersionRevision.CompareTo(clientRevisionLetter) == 0 && OemResourceController.Instance.VersionBeta != 0)
                    {
                        if (ServerSmartClientVersionInfo.VersionBeta == 0)
                        {
                            isAllowed = false;
                        }
                        else if (ServerSmartClientVersionInfo.VersionBeta > OemResourceController.Instance.VersionBeta)
                        {
                            isAllowed = false;
                        }
                    }
                }
            }
            return isAllowed;
        }

        /// <summary>
        /// Builds the version message: the info text naming the product, then the required or
        /// recommended sentence, then a blank line and the upgrade info holding the link
        /// placeholder, then the server's own upgrade message after another blank line if it has
        /// one.
        /// </summary>
        private static string BuildCompareResultMessage(VideoOS.RemoteClient.Application.Data.Configuration.ServerSmartClientVersionInfo ServerSmartClientVersionInfo)
        {
            string compareString = String.Format(CultureInfo.CurrentCulture, Strings.NewClientVersionAvailableInfoText, OemResourceController.Instance.ProductNameString);

            if (ServerSmartClientVersionInfo.ForceUpgrade == true)
                compareString = compareString + " " + Strings.NewClientVersionAvailableUpgradeRequired;
            else
                compareString = compareString + " " + Strings.NewClientVersionAvailableUpgradeRecommended;

            // Link placeholder made of token, short company name, token, vendor address, token.
            // After formatting, BuildUriMessageInlines splits the message into four pieces: text
            // before, link text, target and text after.
            string uriCodeLinkString = $"{UriCodeToken}{OemResourceController.Instance.CompanyNameShort}{UriCodeToken}{OemResourceController.Instance.VendorPrimaryUrl}{UriCodeToken}";
            compareString = compareString + "\n\n" + String.Format(CultureInfo.InvariantCulture, Strings.NewClientVersionAvailableUpgradeInfoText, uriCodeLinkString);

            if (!String.IsNullOrWhiteSpace(ServerSmartClientVersionInfo.UpgradeMessage))
            {
                compareString = compareString + "\n\n" + ServerSmartClientVersionInfo.UpgradeMessage;
            }
            return compareString;
        }

        /// <summary>
        /// Copies the server's login options into the history file. When remembering the password
        /// isn't available, the saved password is cleared and the current user is dropped from the
        /// name history. An option that is missing or of another type counts as available. It ends
        /// by saving the connection info to the file.
        /// </summary>
        internal void PersistOptionValuesIntoHistoryFile()
        {
            // We need to do an int to avoid dependencies are Enum is defined in here as well as in different
            // Remote Client versions.
            if (_controllerManager.ApplicationController.OptionManager.GetOption(VideoOS.Common.SharedComponent.Options.OptionId.LoginRememberPassword) is VideoOS.RemoteClient.Application.Data.Options.EnumOption option1 && option1.Value is VideoOS.Common.SharedComponent.Options.OptionAvailable optionValue1)
            {
                _uiConnectionInfo.ShowRememberPassword = (int)optionValue1 == (int)VideoOS.Common.SharedComponent.Options.OptionAvailable.Available;
                if (_uiConnectionInfo.ShowRememberPassword == false)
                {
                    _uiConnectionInfo.Password = "";
                    // Checked first, so a user name that isn't in the history is simply left
                    // alone.
                    if (_uiConnectionInfo.UserNameHistory.ContainsKey(_uiConnectionInfo.UserName))
                    {
                        _uiConnectionInfo.UserNameHistory.Remove(_uiConnectionInfo.UserName);
                    }
                }
            }
            else
                _uiConnectionInfo.ShowRememberPassword = true;

            if (_controllerManager.ApplicationController.OptionManager.GetOption(VideoOS.Common.SharedComponent.Options.OptionId.LoginAutoLogin) is VideoOS.RemoteClient.Application.Data.Options.EnumOption option2 && option2.Value is VideoOS.Common.SharedComponent.Options.OptionAvailable optionValue2)
            {
                _uiConnectionInfo.ShowAutoLogin = (int)optionValue2 == (int)VideoOS.Common.SharedComponent.Options.OptionAvailable.Available;
            }
            else
                _uiConnectionInfo.ShowAutoLogin = true;

            _uiConnectionInfo.SaveToFile();
        }

        private void FireLoginCompleted(LoginCompletedEventArgs e)
        {
            LoginCompleted?.Invoke(this, e);
        }

        /// <summary>
        /// Arms the deferred message dialog, detaches itself from the login view, and raises
        /// LoginCompleted with the first-login flag and the loaded system information.
        /// </summary>
        private void model_ConnectCompleted(object sender, ConnectEventArgs e)
        {
            RegisterShowDialogHandler(e);

            if (_frontPageSubModel != null)
            {
                _frontPageSubModel.ConnectCompleted -= model_ConnectCompleted;
            }

            FireLoginCompleted(new LoginCompletedEventArgs
            {
                FirstLogin = _firstLogin,
                SystemInformation = _systemInformation
            });
        }

        /// <summary>
        /// Defers a message until the main window becomes visible. The handler shows the message
        /// with a link when the tokens are present, and as plain text otherwise. It reacts only
        /// when the window turns visible and then detaches itself, so the message appears once.
        /// </summary>
        private static void RegisterShowDialogHandler(ConnectEventArgs connectEvent)
        {
            if (connectEvent.ShowMessage == true)
            {
                // Declared as null first so the lambda can refer to itself when it detaches.
                DependencyPropertyChangedEventHandler showDialog = null;

                showDialog = (s, e) =>
                {
                    if ((bool)e.NewValue == true)
                    {
                        var window = ResolveParentWindow();
                        List<Inline> uriMessageInlines = BuildUriMessageInlines(connectEvent.DialogLoginResult.Message);
                        if (uriMessageInlines != null)
                        {
                            WpfMessageBox.Show(window, uriMessageInlines, Strings.NewClientVersionAvailableTitleText,
                            WpfMessageBoxButton.OK, connectEvent.MessageBoxIcon);
                        }
                        else
                        {
                            WpfMessageBox.Show(window, connectEvent.DialogLoginResult.Message, Strings.NewClientVersionAvailableTitleText,
                            WpfMessageBoxButton.OK, connectEvent.MessageBoxIcon);
                        }
                        System.Windows.Application.Current.MainWindow.IsVisibleChanged -= showDialog;
                    }
                };

                System.Windows.Application.Current.MainWindow.IsVisibleChanged += showDialog;
            }
        }

        /// <summary>
        /// Goes through PasswordChangeRequiredDialog, so whatever hook is set there decides; by
        /// default that is ShowPasswordChangeRequiredWindow.
        /// </summary>
        internal static bool ShowPasswordChangeRequiredDialog(bool authorizingUser = false) => PasswordChangeRequiredDialog(authorizingUser);

        /// <summary>
        /// Shows the dark-themed action-required window on the UI thread, owned by and centred on
        /// the resolved parent window, or centred on the screen when there is none. It returns true
        /// only when the dialog result is true.
        /// </summary>
        private static bool ShowPasswordChangeRequiredWindow(bool authorizingUser)
        {
            var dialogType = authorizingUser ? LoginUserActionRequiredDialogType.PasswordChangeRequiredForAuthorizingUser : LoginUserActionRequiredDialogType.PasswordChangeRequired;
            bool? continueToPasswordChangeWebpage = false;

            System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
            {
                var resources = new ResourceDictionary();
                var dark = new ResourceDictionary() { Source = new Uri($"pack://application:,,,/VideoOS.Common.UIThemes;component/Themes/Dark/DefaultDarkClientSkinDictionary.xaml") };
                var brushDictionary = BrushResourceFactory.CreateColorResourceDictionary(Application.ControllerManager.ThemeController.PlatformBrushes[ThemeType.Dark]);
                resources.MergedDictionaries.Add(dark);
                resources.MergedDictionaries.Add(brushDictionary);

                var dlgUserActionRequired = new LoginUserActionRequiredWindow(dialogType, resources);
                var window = ResolveParentWindow();
                if (window != null)
                {
                    dlgUserActionRequired.Owner = window;
                    dlgUserActionRequired.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                else
                {
                    dlgUserActionRequired.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }

                // ShowDialog can return null, true or false; GetValueOrDefault below turns null
                // into false.
                continueToPasswordChangeWebpage = dlgUserActionRequired.ShowDialog();
            });

            return continueToPasswordChangeWebpage.GetValueOrDefault();
        }

        /// <summary>
        /// Starts from the main window and returns the first open window that isn't the main
        /// window, so an open dialog such as the login page wins. With no other window, it returns
        /// the main window.
        /// </summary>
        internal static Window ResolveParentWindow()
        {
            var result = System.Windows.Application.Current.MainWindow;

            foreach (var window in System.Windows.Application.Current.Windows)
            {
                if (!ReferenceEquals(result, window))
                {
                    result = (Window)window;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when the message has no token. Otherwise it splits text, token, link text,
        /// token, target, token, text into four pieces: a run, a hyperlink whose click opens the
        /// target through the shell, and a trailing run.
        /// </summary>
        private static List<Inline> BuildUriMessageInlines(string message)
        {
            if (message.Contains(UriCodeToken))
            {
                var messageSplittet = message.Split(new[] { UriCodeToken }, StringSplitOptions.None);

                List<Inline> valuePairs = new List<Inline>();
                valuePairs.Add(new Run() { Text = messageSplittet[0] });
                Hyperlink link = new Hyperlink(new Run() { Text = messageSplittet[1] });
                link.Click += new RoutedEventHandler((sender, args) =>
                {
                    Process.Start(new ProcessStartInfo()
                    {
                        FileName = messageSplittet[2],
                        UseShellExecute = true,
                        Verb = "open"
                    });
                });
                valuePairs.Add(link);
                valuePairs.Add(new Run() { Text = messageSplittet[3] });

                return valuePairs;
            }
            return null;
        }

        /// <summary>
        /// Raised when the user closes the front page. It unhooks itself so this fires once, and
        /// reports LoginCompleted with default arguments, which carry no SystemInformation.
        /// </summary>
        private void _dialogLogin_CloseEvent(object sender, EventArgs e)
        {
            _frontPageModel.CloseEvent -= _dialogLogin_CloseEvent;
            FireLoginCompleted(new LoginCompletedEventArgs());
        }

        /// <summary>
        /// Thrown for errors the callback doesn't map; it carries the localized unknown-error text
        /// and keeps the original exception as the inner exception.
        /// </summary>
        class DetailedLoginFailedException : Exception
        {
            public DetailedLoginFailedException(string message, Exception ex) : base(message, ex)
            {

            }
        }

        /// <summary>
        /// Thrown when the server forces a client upgrade; its message is the text built by
        /// BuildCompareResultMessage, link tokens included.
        /// </summary>
        [Serializable]
        class UpgradeRequiredLoginFailedException : Exception
        {
            public UpgradeRequiredLoginFailedException(string message) : base(message, null)
            {
            }
        }

        /// <summary>
        /// Caught in the callback, where its message is shown in a dialog and the login fails with
        /// the contact-administrator text.
        /// </summary>
        [Serializable]
        class ServerUpgradeRequiredLoginFailedException : Exception
        {
            public ServerUpgradeRequiredLoginFailedException(string message) : base(message, null)
            {
            }
        }

        /// <summary>
        /// Read-only pair holding the authorizing user's credential and the authorization id that
        /// the master server issued.
        /// </summary>
        class AuthorizationInfo
        {
            private NetworkCredential _authorizerCredentials;
            private string _authorizationId;

            public NetworkCredential AuthorizerCredential
            {
                get { return _authorizerCredentials; }
            }

            public string AuthorizationId
            {
                get { return _authorizationId; }
            }

            public AuthorizationInfo(NetworkCredential authorizerCredential, string authorizationId)
            {
                _authorizerCredentials = authorizerCredential;
                _authorizationId = authorizationId;
            }
        }

        /// <summary>
        /// Shows the dual authorization view on the front page and waits until it finishes. A user
        /// cancel throws LoginCancelledException; otherwise it returns the authorizer's credential
        /// and the master server authorization id.
        /// </summary>
        private AuthorizationInfo AuthorizeUser(Action cancellationCheck, string requestingUser, Uri serverUri, IAllowUnsecureConnectionManager allowUnsecureConnectionManager)
        {
            // Clears the progress bar and text while the authorization view is shown.
            LoginProgressChanged(0, string.Empty);

            // The manager is disposed when this method returns or throws.
            using (var dualAuthorizationManager = new DualAuthorizationManager(requestingUser, serverUri, allowUnsecureConnectionManager))
            {
                System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                {
                    var dualAuthenticationModel = dualAuthorizationManager.GetDualAuthenticationModel();
                    _frontPageModel.SubViewModel = dualAuthenticationModel;
                });

                // The cancellation check passed in runs during the wait, so a cancelled token ends
                // it with LoginFailedException before IsCanceled is checked.
                dualAuthorizationManager.Wait(cancellationCheck);

                if (dualAuthorizationManager.IsCanceled)
                {
                    Application.Logger.LogInformation("Authorization cancelled");
                    throw new LoginCancelledException();
                }

                return new AuthorizationInfo(dualAuthorizationManager.Credentials, dualAuthorizationManager.MasterServerAuthorizationId);
            }
        }
    }
}
