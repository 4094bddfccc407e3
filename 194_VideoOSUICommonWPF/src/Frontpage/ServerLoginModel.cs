/*
 * Backs a WPF server login dialog: it holds the server address, authentication type, user name,
 * password, domain and remember/auto-login options as bindable properties, and turns them into a
 * connection attempt through a login worker. Changing the server address starts two throttled
 * background lookups. One reads the server's OpenID discovery document to decide whether password
 * change is offered and over which scheme. The other fetches external login providers and adds
 * them to the authentication type list, retrying over HTTP when HTTPS yields nothing. Connect
 * copies the fields into the shared UiConnectionInfo, disables the controls and starts the worker,
 * whose connect, cancel and error events restore the controls and report status through
 * StatusChanged. Setters cascade (authentication type, then user name, then stored password, then
 * remember and auto-login flags), so SelectedAuthenticationInfo must be set first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Common.Definition;
using VideoOS.Common;
using VideoOS.Common.Login;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Model.Responses;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Frontpage.resources;
using VideoOS.UI.Common.WPF.Frontpage.ServerLogin;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Utilities.Security;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    public class ServerLoginModel : ISubViewModel, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Servers whose reported version is below 21.1 get no password change option;
        /// GetPasswordChangeSupportAsync compares the parsed server_version against this.
        /// </summary>
        private static Version ChangePasswordMinSupportedServerVersion = new Version(21, 1);

        [SuppressMessage("ReSharper", "StaticFieldInGenericType")]
        private static bool _isFirstLogin = true;

        /// <summary>
        /// Placeholders are scheme, server address, URL-encoded user name and UI culture name,
        /// filled in by ChangePassword.
        /// </summary>
        public const string ChangePasswordUrl = "{0}://{1}/IDP/Identity/Account/Manage/ChangePassword?Username={2}&Culture={3}";
        /// <summary>
        /// Placeholders are scheme and server address; the JSON document fetched from here must
        /// carry a server_version member for ServerVersionData to read.
        /// </summary>
        private const string ChangePasswordServerVersionUrl = "{0}://{1}/idp/.well-known/openid-configuration";

        /// <summary>
        /// Placeholders are scheme and server address; the resulting URI is handed to the discovery
        /// client that lists external login providers.
        /// </summary>
        private const string ExternalProviderInfoBaseUrl = "{0}://{1}/idp";
        /// <summary>
        /// Both background lookups wait this long before contacting the server, so rapid address
        /// edits cancel each other before any request is sent.
        /// </summary>
        private static readonly TimeSpan DefaultTaskDelayTimeSpan = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Guards the swap of the change-password token source and the final write of
        /// ChangePasswordSupport, so a superseded lookup cannot overwrite a newer reset.
        /// </summary>
        private readonly object _updateChangePasswordSupportLock = new object();
        private readonly object _updateExternalProviderInfoLock = new object();
        /// <summary>
        /// Holds the source of the most recent lookup only; each new lookup cancels and disposes
        /// the previous one before replacing it.
        /// </summary>
        private CancellationTokenSource _updateChangePasswordSupportCancellationTokenSource;
        private CancellationTokenSource _updateExternalProviderInfoCancellationTokenSource;

        private string _cancelButtonText = Strings.Close;
        private ShowRestartWarningMode _showRestartedWarning;
        private ResourceDictionary _mergedThemeAndPlatformBrushesDictionary;

        /// <summary>
        /// Captured at construction, so the model should be built on the UI thread; every Send
        /// through it marshals collection changes and provider results back to that thread.
        /// </summary>
        private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;
        private bool _authenticationTypeInitialized; // keep track if we've loaded external authtype so we can select the last used authtype

        private bool _isConnecting;
        /// <summary>
        /// Replaced on each Connect; the previous worker is disposed first so its events no longer
        /// reach this model.
        /// </summary>
        private LoginWorker<IOnlineConnectionInfo> _loginWorker;

        private string _selectedServerAddress;
        private bool _selectedServerAddressEnabled = true;
        private bool _selectedServerAddressIsFocused;

        private ObservableCollection<AuthenticationInfo> _authenticationTypes;
        private AuthenticationInfo _selectedAuthenticationInfo;
        private bool _selectedAuthenticationInfoEnabled = true;
        private bool _selectedAuthenticationIsFocused;

        private string _username;
        private bool _usernameEnabled = true;
        private bool _userNameIsFocused;

        private SecureString _password;
        private bool _passwordEnabled = true;
        private bool _passwordIsFocused;

        private string _domain;
        private Visibility _domainVisibility;

        private PasswordChangeSupport _changePasswordSupport;
        private bool _changePasswordEnabled = true;

        private bool _rememberPassword;
        private bool _rememberPasswordEnabled = true;
        private Visibility _rememberPasswordVisibility;

        private bool _autoLogin;
        private bool _autoLoginEnabled = true;
        private Visibility _autoLoginVisibility;

        private bool _connectEnabled = true;
        private bool _cancelEnabled = true;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<ConnectEventArgs> ConnectCompleted;
        public event EventHandler Completed;
        public event EventHandler CancelRequested;
        public event EventHandler CloseRequested;

        public ICommand ConnectCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand ChangePasswordCommand { get; set; }

        /// <summary>
        /// Builds a model with no login callback and no theme dictionary, which leaves the
        /// confirmation dialog without merged brushes.
        /// </summary>
        public ServerLoginModel() : this(
                new UIConnectionInfo((AsyncLoginCallback<IOnlineConnectionInfo>)null), null)
        {
        }

        /// <summary>
        /// Commands and UiConnectionInfo are assigned before Initialize because Initialize reads
        /// UiConnectionInfo and may start connecting-related state such as AutoLogin.
        /// </summary>
        public ServerLoginModel(UIConnectionInfo uiConnectionInfo, [CanBeNull] ResourceDictionary mergedThemeAndPlatformBrushesDictionary)
        {
            _mergedThemeAndPlatformBrushesDictionary = mergedThemeAndPlatformBrushesDictionary;
            ConnectCommand = new DelegateCommand(_ => Connect());
            CancelCommand = new DelegateCommand(_ => Cancel());
            ChangePasswordCommand = new DelegateCommand(_ => ChangePassword());

            UiConnectionInfo = uiConnectionInfo;
            Initialize();
        }

        ~ServerLoginModel()
        {
            // The finalizer passes false, so Dispose releases the worker and token sources only
            // when called explicitly.
            Dispose(false);
        }

        public int HelpTagId => 1;

        public string CancelButtonText
        {
            get => _cancelButtonText;

            set
            {
                if (_cancelButtonText != value)
                {
                    _cancelButtonText = value;
                    FirePropertyChanged(nameof(CancelButtonText));
                }
            }
        }

        public bool CloseXButtonVisible => true;

        public bool PoweredByCalbeviaVisible => false;

        /// <summary>
        /// The getter has a side effect: the first read clears the static flag, so the warning text
        /// is produced once per process and every later read returns an empty string.
        /// </summary>
        private string RestartedText
        {
            get
            {
                if (!_isFirstLogin)
                {
                    return string.Empty;
                }

                _isFirstLogin = false;

                switch (ShowRestartedWarning)
                {
                    case ShowRestartWarningMode.RestartedAfterUserInactivity:
                        return Strings.RestartedAfterInactivityWarning;
                    case ShowRestartWarningMode.RestartedByTimeProfile:
                        return Strings.RestartedAfterTimeProfileWarning;
                    default:
                        return string.Empty;
                }
            }
        }

        public ShowRestartWarningMode ShowRestartedWarning
        {
            get => _showRestartedWarning;

            // Setting the mode immediately pushes the matching warning as a status message with
            // zero progress; for example RestartedByTimeProfile shows the time-profile warning on
            // the first dialog and nothing afterwards.
            set
            {
                _showRestartedWarning = value;
                UpdateProgress(0.0, RestartedText);
            }
        }

        internal UIConnectionInfo UiConnectionInfo { get; set; }

        public bool EnsureDomain { get; set; }

        /// <summary>
        /// Only the first server type in the collection is used; the authentication type list and
        /// the default type all come from it.
        /// </summary>
        internal ServerType SelectedServerType => UiConnectionInfo.ServerTypeCollection[0];

        /// <summary>
        /// ValidateAndCollect runs on every read, so each access revalidates the current connection
        /// info and names the control that still needs input.
        /// </summary>
        private DialogLoginControls ControlToFocus => UiConnectionInfo.ValidateAndCollect();

        /// <summary>
        /// True only after a worker exists and reports cancellation; before the first Connect this
        /// is false.
        /// </summary>
        public bool IsCanceling => _loginWorker != null && _loginWorker.IsCanceled;

        /// <summary>
        /// Each read creates a new control bound to this model, so callers should read it once per
        /// display.
        /// </summary>
        public UserControl View => new ServerLoginControl { DataContext = this };

        public ReadOnlyCollection<string> ServerAddresses
        {
            get
            {
                var keyValues = new SortedList<string, string>();

                foreach (var serverAddress in UiConnectionInfo.ServerAddressHistory.OrderBy(sa => sa))
                {
                    if (serverAddress != null)
                    {
                        string value = serverAddress;
                        // Remove schema from uri
                        int indexAfterSchemaDelimiter = serverAddress.IndexOf("://", StringComparison.Ordinal);
                        if (indexAfterSchemaDelimiter > 0)
                            value = serverAddress.Substring(indexAfterSchemaDelimiter + 3, serverAddress.Length - indexAfterSchemaDelimiter - 3);
                        // Clean up trailing / or :80
                        if (value.EndsWith("/", true, CultureInfo.CurrentUICulture))
                            value = value.Remove(value.Length - 1, 1);
                        if (value.EndsWith(":80", true, CultureInfo.CurrentUICulture))
                            value = value.Remove(value.Length - 3, 3);

                        // SortedList.Add throws ArgumentException for a key already present, which
                        // is how duplicates produced by normalisation are skipped.
                        try
                        {
                            keyValues.Add(value, value);
                        }
                        catch (ArgumentException)
                        {
                            // We will not be adding this pair
                            // OK value was already in the list
                        }
                    }
                }
                return new ReadOnlyCollection<string>(keyValues.Values);
            }
        }

        public string SelectedServerAddress
        {
            get
            {
                string serverAddress = _selectedServerAddress.Trim().Replace("http://", "").Replace("https://", "");

                // Do not accept trailing / but do accept trailing :80
                if (serverAddress.EndsWith("/", true, CultureInfo.CurrentUICulture))
                    serverAddress = serverAddress.Remove(serverAddress.Length - 1, 1);
                return serverAddress;
            }

            // Only a changed value restarts the lookups; change-password support is reset at once,
            // and external providers are re-queried over HTTPS first.
            set
            {
                if (_selectedServerAddress != value)
                {
                    _selectedServerAddress = value;
                    UpdateChangePasswordSupport();
                    UpdateExternalProviderInfo(true);
                }
            }
        }

        public bool SelectedServerAddressEnabled
        {
            get => _selectedServerAddressEnabled;

            set
            {
                _selectedServerAddressEnabled = value;
                FirePropertyChanged(nameof(SelectedServerAddressEnabled));
            }
        }


        public bool SelectedServerAddressIsFocused
        {
            get => _selectedServerAddressIsFocused;

            set
            {
                _selectedServerAddressIsFocused = value;
                FirePropertyChanged(nameof(SelectedServerAddressIsFocused));
            }
        }

        /// <summary>
        /// Built lazily from the enabled authentication types of SelectedServerType and then
        /// cached; external provider entries are later added to and removed from this same
        /// collection, so bindings see the changes.
        /// </summary>
        public ObservableCollection<AuthenticationInfo> AuthenticationTypes
        {
            get
            {
                if (_authenticationTypes == null)
                {
                    var allAuthenticationTypes = SelectedServerType.AuthenticationTypes.Where(a => a.Enabled).ToList();
                    _authenticationTypes = new ObservableCollection<AuthenticationInfo>(allAuthenticationTypes.Where(a => a.Enabled));
                }
                return _authenticationTypes;
            }
        }

        /// <summary>
        /// Null is ignored. The backing field is stored before UserName is assigned because the
        /// UserName setter reads SelectedAuthenticationInfo.Type to look up a stored password for
        /// the new type.
        /// </summary>
        public AuthenticationInfo SelectedAuthenticationInfo
        {
            get => _selectedAuthenticationInfo;

            set
            {
                if (value != null)
                {
                    _selectedAuthenticationInfo = value;

                    UserName = UiConnectionInfo.UserName;
                    UserNameEnabled = value.SupportUserName;

                    // Each branch overrides what the UserName setter just derived: WindowsDefault
                    // takes the current Windows account and drops any password, Simple strips a
                    // domain before looking up its password, and External starts with an empty
                    // user name.
                    switch (value.Type)
                    {
                        case AuthenticationType.WindowsDefault:
                            // Assigning through the UserName setter runs a password lookup again,
                            // which the following Password = null then discards.
                            UiConnectionInfo.UserName = UserName = WindowsIdentity.GetCurrent().Name;
                            Password = null;
                            RememberPassword = false;
                            AutoLogin = false;
                            // Enabled explicitly because the RememberPassword setter leaves
                            // AutoLoginEnabled untouched for WindowsDefault.
                            AutoLoginEnabled = true;
                            break;
                        case AuthenticationType.Simple:
                            UserName = ServerLoginModelHelper.RemoveDomainFromUserName(UserName);
                            Password = SecureStringUtil.EncryptString(UiConnectionInfo.TryFindPassword(UserName, value.Type));
                            // RememberPassword follows whether a password was found; through its
                            // setter this also enables or clears auto-login.
                            RememberPassword = Password.Length > 0;
                            break;
                        case AuthenticationType.Windows:
                            Password = SecureStringUtil.EncryptString(UiConnectionInfo.TryFindPassword(UserName, value.Type));
                            RememberPassword = Password.Length > 0;
                            break;
                        case AuthenticationType.External:
                            // Do not set any username on External, other than what is remembered
                            UserName = String.Empty;
                            Password = null;
                            break;
                        case AuthenticationType.Unknown:
                            // Unknown must be replaced before reaching this setter;
                            // SelectAuthenticationType swaps it for the server type's default.
                            throw new InvalidOperationException("Unknown");
                    }

                    RememberPasswordEnabled = value.SupportPassword;
                    PasswordEnabled = value.SupportPassword;

                    // The domain field is hidden only for Simple authentication; every other type
                    // shows it.
                    DomainVisibility = value.Type == AuthenticationType.Simple ? Visibility.Collapsed : Visibility.Visible;

                    Domain = ServerLoginModelHelper.GetDomainNameInfo(UserName, SelectedAuthenticationInfo.Type);

                    FirePropertyChanged(nameof(SelectedAuthenticationInfo));
                }
            }
        }

        public bool SelectedAuthenticationInfoEnabled
        {
            get => _selectedAuthenticationInfoEnabled;

            set
            {
                _selectedAuthenticationInfoEnabled = value;
                FirePropertyChanged(nameof(SelectedAuthenticationInfoEnabled));
            }
        }
        public bool SelectedAuthenticationIsFocused
        {
            get => _selectedAuthenticationIsFocused;

            set
            {
                _selectedAuthenticationIsFocused = value;
                FirePropertyChanged(nameof(SelectedAuthenticationIsFocused));
            }
        }

        /// <summary>
        /// Returns the user name history keys in ascending order; the stored values are not exposed
        /// here.
        /// </summary>
        public ReadOnlyCollection<string> UserNames
        {
            get
            {
                var res = new List<string>();
                foreach (string name in UiConnectionInfo.UserNameHistory.Keys.OrderBy(name => name))
                {
                    res.Add(name);
                }
                return new ReadOnlyCollection<string>(res);
            }
        }

        /// <summary>
        /// Every assignment, even an unchanged one, reloads the stored password for the new name
        /// and current authentication type. A found password is turned into a SecureString and
        /// ticks RememberPassword; none clears both. Requires SelectedAuthenticationInfo to be set
        /// first.
        /// </summary>
        public string UserName
        {
            get => _username;

            set
            {
                _username = value;

                string encryptedPassword = UiConnectionInfo.TryFindPassword(UserName, SelectedAuthenticationInfo.Type);

                if (string.IsNullOrEmpty(encryptedPassword))
                {
                    Password = null;
                    RememberPassword = false;
                }
                else
                {
                    Password = SecureStringUtil.EncryptString(encryptedPassword);
                    RememberPassword = true;
                }

                // The domain shown depends on both the user name and the authentication type, so
                // it is recomputed whenever the name changes.
                Domain = ServerLoginModelHelper.GetDomainNameInfo(UserName, SelectedAuthenticationInfo.Type);

                FirePropertyChanged(nameof(UserName));
            }
        }

        public bool UserNameEnabled
        {
            get => _usernameEnabled;

            set
            {
                _usernameEnabled = value;
                FirePropertyChanged(nameof(UserNameEnabled));
            }
        }
        public bool UserNameIsFocused
        {
            get => _userNameIsFocused;

            set
            {
                _userNameIsFocused = value;
                FirePropertyChanged(nameof(UserNameIsFocused));
            }
        }
        public SecureString Password
        {
            get => _password;

            set
            {
                _password = value;
                FirePropertyChanged(nameof(Password));
            }
        }

        public bool PasswordEnabled
        {
            get => _passwordEnabled;

            set
            {
                _passwordEnabled = value;
                FirePropertyChanged(nameof(PasswordEnabled));
            }
        }

        public bool PasswordIsFocused
        {
            get => _passwordIsFocused;

            set
            {
                _passwordIsFocused = value;
                FirePropertyChanged(nameof(PasswordIsFocused));
            }
        }

        public string Domain
        {
            get => _domain;

            set
            {
                _domain = value;
                FirePropertyChanged(nameof(Domain));
            }
        }

        public Visibility DomainVisibility
        {
            get => _domainVisibility;

            set
            {
                _domainVisibility = value;
                FirePropertyChanged(nameof(DomainVisibility));
            }
        }

        public PasswordChangeSupport ChangePasswordSupport
        {
            get => _changePasswordSupport;

            set
            {
                _changePasswordSupport = value;
                FirePropertyChanged(nameof(ChangePasswordSupport));
            }
        }

        public bool ChangePasswordEnabled
        {
            get => _changePasswordEnabled;

            set
            {
                _changePasswordEnabled = value;
                FirePropertyChanged(nameof(ChangePasswordEnabled));
            }
        }

        /// <summary>
        /// Setting this flag also drives the auto-login controls for every type except
        /// WindowsDefault: auto-login is enabled only while the password is remembered, and
        /// unticking remember also unticks auto-login.
        /// </summary>
        public bool RememberPassword
        {
            get => _rememberPassword;

            set
            {
                _rememberPassword = value;

                // Guard against non-logged in user trying to connect
                if (SelectedAuthenticationInfo.Type != AuthenticationType.WindowsDefault)
                {
                    AutoLoginEnabled = RememberPassword;

                    if (!AutoLoginEnabled)
                    {
                        AutoLogin = false;
                    }
                }

                FirePropertyChanged(nameof(RememberPassword));
            }
        }

        public bool RememberPasswordEnabled
        {
            get => _rememberPasswordEnabled;

            set
            {
                _rememberPasswordEnabled = value;

                FirePropertyChanged(nameof(RememberPasswordEnabled));
            }
        }

        public Visibility RememberPasswordVisibility
        {
            get => _rememberPasswordVisibility;

            set
            {
                _rememberPasswordVisibility = value;
                FirePropertyChanged(nameof(RememberPasswordVisibility));
            }
        }

        public bool AutoLogin
        {
            get => _autoLogin;

            set
            {
                _autoLogin = value;
                FirePropertyChanged(nameof(AutoLogin));
            }
        }

        public bool AutoLoginEnabled
        {
            get => _autoLoginEnabled;

            set
            {
                _autoLoginEnabled = value;
                FirePropertyChanged(nameof(AutoLoginEnabled));
            }
        }

        public Visibility AutoLoginVisibility
        {
            get => _autoLoginVisibility;

            set
            {
                _autoLoginVisibility = value;
                FirePropertyChanged(nameof(AutoLoginVisibility));
            }
        }

        public bool ConnectEnabled
        {
            get => _connectEnabled;

            set
            {
                _connectEnabled = value;

                FirePropertyChanged(nameof(ConnectEnabled));
            }
        }

        public bool CancelEnabled
        {
            get => _cancelEnabled;

            set
            {
                _cancelEnabled = value;
                FirePropertyChanged(nameof(CancelEnabled));
            }
        }

        /// <summary>
        /// Collects the dialog fields into UiConnectionInfo and starts an asynchronous login.
        /// Validation failures during collection re-enable the controls through SetError and return
        /// without creating a worker.
        /// </summary>
        public void Connect()
        {
            try
            {
                DisableControls();
                UpdateProgress(0, string.Empty);
                CancelButtonText = Strings.Cancel;

                string serverAddress = SelectedServerAddress;

                if (!serverAddress.Contains("://"))
                {
                    serverAddress = "http://" + serverAddress;
                }

                UiConnectionInfo.ServerTypeId = SelectedServerType.ServerTypeId;
                UiConnectionInfo.ServerAddress = new Uri(serverAddress);
                UiConnectionInfo.AuthenticationType = SelectedAuthenticationInfo.Type;
                UiConnectionInfo.UserName = UserName;
                // The login info receives the password in plain form, decrypted from the
                // SecureString.
                UiConnectionInfo.Password = SecureStringUtil.DecryptSecureString(Password);
                UiConnectionInfo.PersistPassword = RememberPassword;
                UiConnectionInfo.AutoLogin = AutoLogin;
                UiConnectionInfo.LoginProviderId = SelectedAuthenticationInfo.LoginProviderId;

                // for enduser 
                if (EnsureDomain && UiConnectionInfo.AuthenticationType == AuthenticationType.Windows
                            && !UiConnectionInfo.UserName.Contains(@"\") && !UiConnectionInfo.UserName.Contains("@"))
                {
                    var ensuredDomain = ServerLoginModelHelper.BuildUserNameInput(ServerLoginModelHelper.TryGetDomainName(), UiConnectionInfo.UserName);
                    UiConnectionInfo.UserName = ensuredDomain;
                }
            }
            catch (UriFormatException)
            {
                SetError(Strings.URIError);
                SelectedServerAddressIsFocused = true;
                return;
            }
            catch (UIConnectionInfoException e)
            {
                SetError(e.Message);
                return;
            }
            catch (NullReferenceException e)
            {
                SetError(UserName == null ? Strings.UserNameError : e.Message);
                return;
            }

            // Set before the worker starts so that Cancel from this point on cancels the
            // connection instead of closing the dialog.
            _isConnecting = true;

            var culture = CultureInfo.CurrentUICulture;

            if (_loginWorker != null)
                _loginWorker.Dispose();

            // The worker receives a ConnectionInfo built from UiConnectionInfo and the UI culture
            // captured at the moment of the click.
            _loginWorker = new LoginWorker<IOnlineConnectionInfo>(UiConnectionInfo.AsyncLoginCallback,
                new ConnectionInfo(UiConnectionInfo), culture);

            _loginWorker.Connect += ConnectCompleted_LoginWorker;
            _loginWorker.Cancel += CancelCompleted_LoginWorker;
            _loginWorker.Error += ErrorOccurred_LoginWorker;

            _loginWorker.OpenConnection();
        }

        /// <summary>
        /// While connecting, this asks the worker to cancel and shows the cancelling message with
        /// no progress value; the dialog stays open until the worker's cancel event restores the
        /// controls. Otherwise it requests the dialog to close.
        /// </summary>
        public void Cancel()
        {
            if (_isConnecting)
            {
                _loginWorker.CancelConnection();
                UpdateProgress(null, Strings.LoginCancelling, StatusMessageType.None, false);
                // Disabled so repeated clicks cannot issue further cancellations while the first
                // one is pending.
                CancelEnabled = false;
            }
            else
            {
                FireClosedEvent();
            }
        }

        /// <summary>
        /// Opens the server's change-password page with the shell's default handler for the URL.
        /// </summary>
        public void ChangePassword()
        {
            // Only SupportedSecure uses HTTPS; SupportedInsecure and NotSupported both fall to
            // HTTP and therefore require the user's confirmation.
            var protocol = ChangePasswordSupport == PasswordChangeSupport.SupportedSecure ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;

            if (protocol == Uri.UriSchemeHttp && !UserConfirmsUnsecureConnection())
            {
                return;
            }

            string uri = string.Format(CultureInfo.InvariantCulture, ChangePasswordUrl, protocol, SelectedServerAddress, HttpUtility.UrlEncode(UserName), CultureInfo.CurrentUICulture.Name);

            Process.Start(
                new ProcessStartInfo
                {
                    FileName = uri,
                    UseShellExecute = true,
                    Verb = "open"
                });
        }

        /// <summary>
        /// Replaces the password with an empty SecureString rather than null, so code reading
        /// Password.Length keeps working.
        /// </summary>
        public virtual void ClearPassword()
        {
            Password = new SecureString();
        }

        /// <summary>
        /// Queries the current address for external login providers and adds one authentication
        /// entry per provider. The HTTPS pass waits for the throttle delay and falls back to a
        /// single HTTP pass when it returns nothing or fails; the HTTP pass neither waits nor
        /// removes entries.
        /// </summary>
        private void UpdateExternalProviderInfo(bool useHttps)
        {
            if (useHttps) // Remove external provider when no https to avoid that users enters username/password in clear text
            {
                RemoveExternalProviders();
            }

            var serverAddress = SelectedServerAddress;

            // Each call gets its own token source and cancels the previous one, so only the latest
            // address's lookup can add providers.
            var cancellationTokenSource = new CancellationTokenSource();
            lock (_updateExternalProviderInfoLock)
            {
                if (_updateExternalProviderInfoCancellationTokenSource != null)
                {
                    _updateExternalProviderInfoCancellationTokenSource.Cancel();
                    _updateExternalProviderInfoCancellationTokenSource.Dispose();
                }
                _updateExternalProviderInfoCancellationTokenSource = cancellationTokenSource;
            }

            Task.Run(async () =>
            {
                // Cancellation before or after the delay ends the task as canceled; no fallback is
                // attempted in that case.
                cancellationTokenSource.Token.ThrowIfCancellationRequested();

                //Throttling to avoid sending too many requests to the server as we will prob get new requests for every keystroke in server address field
                if (useHttps)
                    await Task.Delay(DefaultTaskDelayTimeSpan, cancellationTokenSource.Token);
                cancellationTokenSource.Token.ThrowIfCancellationRequested();

                try
                {
                    var externalProviderInfos = await GetExternalProviderInfoAsync(serverAddress, useHttps, cancellationTokenSource.Token);
                    if (externalProviderInfos == null)
                    {
                        CheckUpdateExternalProviderInfoHttp(useHttps, cancellationTokenSource);
                    }
                    else
                    {
                        // A lookup superseded by a newer address adds no providers. The check runs
                        // on the UI thread, where address changes cancel the previous lookup.
                        _syncContext.Send(x =>
                        {
                            if (!cancellationTokenSource.IsCancellationRequested)
                            {
                                OnGetExternalProviderInfoSuccess(externalProviderInfos);
                            }
                        }, null);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception)
                {
                    CheckUpdateExternalProviderInfoHttp(useHttps, cancellationTokenSource);
                }
            }, cancellationTokenSource.Token);
        }

        /// <summary>
        /// Falls back to HTTP only from an HTTPS attempt that has not been superseded, so a failed
        /// HTTP attempt never loops and a stale address never triggers a new request.
        /// </summary>
        private void CheckUpdateExternalProviderInfoHttp(bool useHttps, CancellationTokenSource cancellationTokenSource)
        {
            if (useHttps && !cancellationTokenSource.IsCancellationRequested)
            {
                //Update external provider info with http if https fails.
                UpdateExternalProviderInfo(false);
            }
        }

        private async Task<ExternalProviderModel[]> GetExternalProviderInfoAsync(string serverUrl, bool useHttps, CancellationToken cancellationToken)
        {
            string useProtocol = useHttps ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
            serverUrl = string.Format(CultureInfo.InvariantCulture, ExternalProviderInfoBaseUrl, useProtocol, serverUrl);
            IDiscoveryClientFactory discoveryClientFactory = new DiscoveryClientFactory();
            var uris = new List<Uri> {new Uri(serverUrl)};
            var discoveryClient = (DiscoveryClient)discoveryClientFactory.Create(uris, null);
            var discoveryDocumentResponse = await discoveryClient.GetExternalProviderAsync(cancellationToken).ConfigureAwait(false);
            return discoveryDocumentResponse.ExternalProviders;
        }

        /// <summary>
        /// Runs within the UI-thread callback of UpdateExternalProviderInfo. The server type must
        /// contain an External authentication entry, since First throws otherwise; it serves as the
        /// template copied for each provider, with the provider's display name and id and Enabled
        /// forced on.
        /// </summary>
        private void OnGetExternalProviderInfoSuccess(ExternalProviderModel[] externalProviderInfos)
        {
            var currentExternalAuthenticationType = SelectedServerType.AuthenticationTypes.Where(a => a.Type == AuthenticationType.External).First();
            foreach (var externalProviderModelKeyValueModel in externalProviderInfos)
            {
                var newExternalAuthenticationType = new AuthenticationExternal(currentExternalAuthenticationType as AuthenticationExternal)
                {
                    Name = externalProviderModelKeyValueModel.DisplayName,
                    LoginProviderId = externalProviderModelKeyValueModel.LoginProviderId,
                    Enabled = true
                };
                _syncContext.Send(x => AuthenticationTypes.Add(newExternalAuthenticationType), null);
            }

            // When the last used type was External, Initialize could not select it because no
            // provider entries existed yet; the first successful provider load selects it now, and
            // only once.
            if (!_authenticationTypeInitialized)
            {
                SelectAuthenticationType(UiConnectionInfo.AuthenticationType);
                _authenticationTypeInitialized = true;
            }
        }

        /// <summary>
        /// Removes every external provider entry from the list. The list is copied first so that
        /// removing entries does not disturb the enumeration. Requires a selected authentication
        /// type, which Initialize sets before the first address change.
        /// </summary>
        private void RemoveExternalProviders()
        {
            foreach (var externalAuthType in AuthenticationTypes.ToList().Where(a => a.Type == AuthenticationType.External))
            {
                _syncContext.Send(x => AuthenticationTypes.Remove(externalAuthType), null);
            }

            // If the removed entry was selected, the selection moves to the first remaining entry;
            // at least one non-external entry must remain for this index to exist.
            if (_selectedAuthenticationInfo.Type == AuthenticationType.External)
            {
                SelectAuthenticationType(AuthenticationTypes[0].Type);
            }
        }

        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        private void ConnectCompleted_LoginWorker(object sender, ConnectEventArgs e)
        {
            try
            {
                if (UiConnectionInfo != null)
                {
                    UiConnectionInfo.SaveToFile();
                }
            }
            catch
            {
            }

            FireConnectCompleted(e);
            // Cleared after the event handlers run, so a Cancel issued from a handler still goes
            // to the worker.
            _isConnecting = false;
        }

        /// <summary>
        /// The worker confirmed cancellation: controls come back, progress is reset and the button
        /// returns to Close, leaving the dialog open for another attempt.
        /// </summary>
        private void CancelCompleted_LoginWorker(object sender, EventArgs e)
        {
            EnableControls();
            _isConnecting = false;
            UpdateProgress(0, string.Empty);
            CancelButtonText = Strings.Close;
        }

        /// <summary>
        /// Restores the controls, shows the error text from the exception and moves focus to the
        /// first control that still fails validation.
        /// </summary>
        private void ErrorOccurred_LoginWorker(object sender, ConnectionErrorEventArgs e)
        {
            EnableControls();
            var statusMessageType = StatusMessageType.Error;

            var loginResult = e.DialogLoginResult;
            if (loginResult != null)
            {
                // Only None and Warning keep their own status type; the other icons are reported
                // as Error.
                switch (loginResult.MessageBoxIcon)
                {
                    case WpfMessageBoxImage.None:
                        statusMessageType = StatusMessageType.None;
                        break;
                    case WpfMessageBoxImage.Error:
                        statusMessageType = StatusMessageType.Error;
                        break;
                    case WpfMessageBoxImage.Information:
                        statusMessageType = StatusMessageType.Error;
                        break;
                    case WpfMessageBoxImage.Warning:
                        statusMessageType = StatusMessageType.Warning;
                        break;
                    case WpfMessageBoxImage.Success:
                        statusMessageType = StatusMessageType.Error;
                        break;
                }

                // The login result decides whether the password box is cleared; without a result
                // it is kept.
                UpdateProgress(0, e.Exception.Message, statusMessageType, loginResult.ClearPassword);
            }
            else
            {
                UpdateProgress(0, e.Exception.Message, statusMessageType, false);
            }
            _isConnecting = false;
            CancelButtonText = Strings.Close;

            SetFocus();
        }

        /// <summary>
        /// Locks every input while the worker runs; CancelEnabled is left on so the attempt can
        /// still be cancelled.
        /// </summary>
        private void DisableControls()
        {
            SelectedAuthenticationInfoEnabled = false;
            SelectedServerAddressEnabled = false;
            UserNameEnabled = false;
            PasswordEnabled = false;
            ChangePasswordEnabled = false;
            RememberPasswordEnabled = false;
            AutoLoginEnabled = false;
            ConnectEnabled = false;
        }

        /// <summary>
        /// Re-selects the authentication type stored in UiConnectionInfo, which reruns the
        /// SelectedAuthenticationInfo setter and reloads the user name from UiConnectionInfo,
        /// including any domain Connect added. The type selector is enabled only when there is more
        /// than one type to choose from.
        /// </summary>
        private void EnableControls()
        {
            SelectedServerAddressEnabled = true;

            ChangePasswordEnabled = true;

            SelectAuthenticationType(UiConnectionInfo.AuthenticationType);
            SelectedAuthenticationInfoEnabled = AuthenticationTypes.Count > 1;
            UserNameEnabled = SelectedAuthenticationInfo.SupportUserName;
            PasswordEnabled = SelectedAuthenticationInfo.SupportPassword;
            RememberPasswordEnabled = SelectedAuthenticationInfo.SupportPassword;
            // Auto-login can be ticked again only when the password is remembered.
            AutoLoginEnabled = RememberPassword;

            ConnectEnabled = true;
            CancelEnabled = true;
        }

        /// <summary>
        /// Unknown falls back to the server type's default. The first entry with a matching type
        /// wins, and the first list entry is used when none matches. For example, with two external
        /// providers listed, selecting External always picks the first of them.
        /// </summary>
        internal void SelectAuthenticationType(AuthenticationType authenticationType)
        {
            if (authenticationType == AuthenticationType.Unknown)
            {
                authenticationType = SelectedServerType.DefaultAuthenticationType;
            }

            var selectedAuthenticationType = AuthenticationTypes[0];

            foreach (var authType in AuthenticationTypes)
            {
                if (authType.Type.Equals(authenticationType))
                {
                    selectedAuthenticationType = authType;
                    break;
                }
            }

            SelectedAuthenticationInfo = selectedAuthenticationType;
        }

        /// <summary>
        /// Order matters: the authentication type is selected first because the user name, password
        /// and remember-password setters all read it, and the server address comes next because its
        /// setter starts the background lookups that may remove external entries from the list.
        /// </summary>
        private void Initialize()
        {
            SelectAuthenticationType(UiConnectionInfo.AuthenticationType);
            // Left false only when the remembered type is External, so that the first provider
            // load can select it.
            _authenticationTypeInitialized = UiConnectionInfo.AuthenticationType != AuthenticationType.External;

            SelectedServerAddress = UiConnectionInfo.ServerAddress == null ? "" : UiConnectionInfo.ServerAddress.ToString();
            UserName = UiConnectionInfo.UserName;
            // The password from the connection info overrides whatever the UserName setter found
            // in storage.
            Password = SecureStringUtil.EncryptString(UiConnectionInfo.Password);
            PasswordEnabled = SelectedAuthenticationInfo.SupportPassword;

            if (UiConnectionInfo.ShowRememberPassword)
            {
                RememberPassword = UiConnectionInfo.PersistPassword;
                RememberPasswordEnabled = SelectedAuthenticationInfo.SupportPassword;
            }
            else
            {
                RememberPassword = false;
                RememberPasswordEnabled = false;
                RememberPasswordVisibility = Visibility.Collapsed;
            }

            if (UiConnectionInfo.ShowAutoLogin)
            {
                // Auto-login is kept only when validation finds nothing missing, it was requested,
                // and it is not disabled.
                if (ControlToFocus == DialogLoginControls.None && UiConnectionInfo.AutoLogin && !UiConnectionInfo.DisableAutoLogin)
                {
                    AutoLogin = true;
                }
                else
                {
                    AutoLogin = false;
                }
            }
            else
            {
                AutoLogin = false;
                AutoLoginEnabled = false;
                AutoLoginVisibility = Visibility.Collapsed;
            }

            Domain = ServerLoginModelHelper.GetDomainNameInfo(UserName, SelectedAuthenticationInfo.Type);

            SetFocus();
            // With auto-login on, the Connect button starts disabled.
            if (AutoLogin)
            {
                ConnectEnabled = false;
            }
        }

        /// <summary>
        /// Focuses the control reported by validation; when nothing is missing, or any other
        /// control is named, no focus flag changes.
        /// </summary>
        private void SetFocus()
        {
            switch (ControlToFocus)
            {
                case DialogLoginControls.ServerAddress:
                    SelectedServerAddressIsFocused = true;
                    break;
                case DialogLoginControls.UserName:
                    UserNameIsFocused = true;
                    break;
                case DialogLoginControls.Password:
                    PasswordIsFocused = true;
                    break;
            }
        }

        /// <summary>
        /// Callers pass property names explicitly; the caller-name default only applies when the
        /// argument is omitted.
        /// </summary>
        private void FirePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void FireConnectCompleted(ConnectEventArgs e)
        {
            ConnectCompleted?.Invoke(this, e);
        }

        /// <summary>
        /// Raises CloseRequested, which Cancel uses when no connection is in progress.
        /// </summary>
        protected void FireClosedEvent()
        {
            CloseRequested?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Reports a validation error while the controls are still disabled from Connect, then
        /// re-enables them and restores the Close caption.
        /// </summary>
        private void SetError(string errorMessage)
        {
            UpdateProgress(0, errorMessage, StatusMessageType.Error, false);
            EnableControls();
            CancelButtonText = Strings.Close;
        }

        /// <summary>
        /// Resets change-password support to NotSupported immediately, then after the throttle
        /// delay asks the server and stores the answer. Each call cancels the previous lookup, so
        /// only the latest address's result is kept.
        /// </summary>
        private void UpdateChangePasswordSupport()
        {
            var serverAddress = SelectedServerAddress;

            var cancellationTokenSource = new CancellationTokenSource();
            lock (_updateChangePasswordSupportLock)
            {
                ChangePasswordSupport = PasswordChangeSupport.NotSupported;
                if (_updateChangePasswordSupportCancellationTokenSource != null)
                {
                    _updateChangePasswordSupportCancellationTokenSource.Cancel();
                    _updateChangePasswordSupportCancellationTokenSource.Dispose();
                }
                _updateChangePasswordSupportCancellationTokenSource = cancellationTokenSource;
            }

            Task.Run(async () =>
            {
                cancellationTokenSource.Token.ThrowIfCancellationRequested();

                //Throttling to avoid sending too many requests to the server as we will prob get new requests for every keystroke in server address field
                await Task.Delay(DefaultTaskDelayTimeSpan, cancellationTokenSource.Token);
                cancellationTokenSource.Token.ThrowIfCancellationRequested();

                var passwordChangeSupport = await GetPasswordChangeSupportAsync(serverAddress, cancellationTokenSource.Token);
                cancellationTokenSource.Token.ThrowIfCancellationRequested();

                // Checking cancellation inside the lock ensures a lookup that was superseded after
                // its request completed cannot overwrite the reset made by the newer call.
                lock (_updateChangePasswordSupportLock)
                {
                    cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    ChangePasswordSupport = passwordChangeSupport;
                }
            }, cancellationTokenSource.Token);
        }

        /// <summary>
        /// Starts from SupportedSecure and downgrades: SupportedInsecure when HTTPS had to be
        /// abandoned for HTTP, NotSupported when the request fails, the version is too old or
        /// anything else throws, including cancellation.
        /// </summary>
        private static async Task<PasswordChangeSupport> GetPasswordChangeSupportAsync(string serverAddress, CancellationToken cancellationToken)
        {
            var passwordChangeSupport = PasswordChangeSupport.SupportedSecure;

            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                string serverVersionJson;
                using (var httpClient = new HttpClient())
                {
                    var url = string.Format(CultureInfo.InvariantCulture, ChangePasswordServerVersionUrl, Uri.UriSchemeHttps, serverAddress);
                    HttpResponseMessage serverVersionResponse;
                    try
                    {
                        serverVersionResponse = await httpClient.GetAsync(url, cancellationToken);
                    }
                    catch (HttpRequestException hre)
                    {
                        // Evaluated as (trust failure) or (non-default port). For example
                        // "host:8081" produces a URL on port 8081, not the HTTPS default, so any
                        // HTTPS failure retries over HTTP. Plain "host" uses port 443 and retries
                        // only on a certificate trust failure.
                        if (hre.InnerException is WebException we && we.Status == WebExceptionStatus.TrustFailure || !new UriBuilder(url).Uri.IsDefaultPort)
                        {
                            //Try with unsecure http if we are on a non standard port (can't use "CertificateIsValid" in  this version of .Net)
                            passwordChangeSupport = PasswordChangeSupport.SupportedInsecure;
                            url = string.Format(CultureInfo.InvariantCulture, ChangePasswordServerVersionUrl, Uri.UriSchemeHttp, serverAddress);
                            serverVersionResponse = await httpClient.GetAsync(url, cancellationToken);
                        }
                        else
                        {
                            // Other HTTPS failures on the default port propagate to the outer
                            // catch and end as NotSupported.
                            throw;
                        }
                    }

                    // A non-success status throws here and also ends as NotSupported.
                    serverVersionResponse.EnsureSuccessStatusCode();
                    cancellationToken.ThrowIfCancellationRequested();

                    serverVersionJson = await serverVersionResponse.Content.ReadAsStringAsync();
                }

                cancellationToken.ThrowIfCancellationRequested();

                // The JSON text is re-encoded as UTF-16 bytes for the serializer.
                using (var stream = new MemoryStream(Encoding.Unicode.GetBytes(serverVersionJson)))
                {
                    var o = new DataContractJsonSerializer(typeof(ServerVersionData));
                    var serverVersionData = o.ReadObject(stream) as ServerVersionData;

                    cancellationToken.ThrowIfCancellationRequested();

                    // For example "20.3" is below 21.1 and disables password change, while "21.1"
                    // is equal and keeps it. A version without a minor part, or a missing member,
                    // throws and ends as NotSupported.
                    if (System.Version.Parse(serverVersionData.ServerVersion) < ChangePasswordMinSupportedServerVersion)
                    {
                        passwordChangeSupport = PasswordChangeSupport.NotSupported;
                    }
                }
            }
            catch (Exception)
            {
                passwordChangeSupport = PasswordChangeSupport.NotSupported;
            }

            return passwordChangeSupport;
        }

        /// <summary>
        /// Maps only the server_version member of the discovery document; other members are ignored
        /// by the serializer.
        /// </summary>
        [DataContract]
        private class ServerVersionData
        {
            [DataMember(Name = "server_version")]
            public string ServerVersion { get; set; }
        }

        /// <summary>
        /// Shows the continue-to-server dialog on the application dispatcher, owned by the resolved
        /// parent window. Only an explicit true result from ShowDialog counts as consent; false or
        /// null both refuse.
        /// </summary>
        private bool UserConfirmsUnsecureConnection()
        {
            bool? allowUnsecure = false;

            Application.Current.Dispatcher.InvokeOrCall(new Action(() =>
            {
                Window parentWindow = ResolveParentWindow();
                var dialog = new LoginUserActionRequiredWindow(LoginUserActionRequiredDialogType.ContinueToServer, _mergedThemeAndPlatformBrushesDictionary)
                {
                    Owner = parentWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                allowUnsecure = dialog.ShowDialog();
            }));

            return allowUnsecure.GetValueOrDefault();
        }

        /// <summary>
        /// Returns the first open window that is not the main window, so the dialog sits on top of
        /// an open dialog such as the login window. Falls back to the main window when it is the
        /// only one.
        /// </summary>
        private static Window ResolveParentWindow()
        {
            Window parentWindow = Application.Current.MainWindow;
            Window LocalDialog;

            var windows = Application.Current.Windows;

            foreach (Window window in windows)
            {
                LocalDialog = window;
                if (parentWindow != LocalDialog)
                {
                    parentWindow = LocalDialog;
                    break;
                }
            }

            return parentWindow;
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit path releases the worker and the lookup token sources; the finalizer
        /// path releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_loginWorker != null)
                {
                    _loginWorker.Dispose();
                    _loginWorker = null;
                }
                if (_updateChangePasswordSupportCancellationTokenSource != null)
                {
                    _updateChangePasswordSupportCancellationTokenSource.Dispose();
                    _updateChangePasswordSupportCancellationTokenSource = null;
                }
                if (_updateExternalProviderInfoCancellationTokenSource != null)
                {
                    _updateExternalProviderInfoCancellationTokenSource.Dispose();
                    _updateExternalProviderInfoCancellationTokenSource = null;
                }
            }
        }

        #endregion


        #region ISubViewModel

        public event EventHandler<StatusEventArgs> StatusChanged;

        /// <summary>
        /// The login screen reports progress through StatusChanged, so the bar stays shown.
        /// </summary>
        public bool ProgressbarVisible => true; // Always visible on login screen

        /// <summary>
        /// Sends a plain status message that does not clear the password.
        /// </summary>
        public void UpdateProgress(double progress, string text)
        {
            UpdateProgress(progress, text, StatusMessageType.None, false);
        }

        /// <summary>
        /// A null progress leaves the bar's value unspecified, which Cancel uses while the
        /// cancellation is pending.
        /// </summary>
        private void UpdateProgress(double? progress, string text, StatusMessageType messageType, bool clearPassword)
        {
            StatusChanged?.Invoke(this, new LoginStatusEventArgs { Progress = progress, Message = text, StatusMessageType = messageType, ClearPassword = clearPassword });
        }

        #endregion

        /// <summary>
        /// ChangePassword opens the page over HTTPS for SupportedSecure, and over HTTP after user
        /// confirmation for the other values.
        /// </summary>
        public enum PasswordChangeSupport
        {
            NotSupported = 0,
            SupportedSecure = 1,
            SupportedInsecure = 2
        }
    }
}
