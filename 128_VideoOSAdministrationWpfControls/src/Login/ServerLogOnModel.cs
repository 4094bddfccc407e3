using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Administration.WpfControls.Login.resources;
using VideoOS.Common.Integration;
using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Model.Responses;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Configuration;

namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// An ISubViewModel suitable for server login.
    /// </summary>
    public class ServerLogOnModel : ISubViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerLogOnModel"/> class.
        /// </summary>
        public ServerLogOnModel() : this(null, null, null)
        {
        }

        private readonly string ExternalProviderInfoPath = "IDP/.well-known/openid-configuration/externalproviders";

        private readonly VideoOS.Common.Interfaces.Communication.IUriHandler _uriHandler;
        private readonly ChangePasswordThread _changePasswordThread;
        private readonly ExternalProviderInfoThread _externalProviderInfoThread;
        /// <summary>
        /// Captured when the model is constructed, so construction has to happen on the UI thread.
        /// The probe handlers use it to marshal changes to the bound collection onto that thread.
        /// </summary>
        private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;

        /// <summary>
        /// Shows Close while idle and Cancel during a connection, matching the two roles of Cancel.
        /// </summary>
        private string _cancelButtonText = Strings.Close;
        /// <summary>
        /// Allows the model to inform the user whether the login process is in-progress or finished.
        /// </summary>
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

        /// <summary>
        /// Gets or sets the connect command.
        /// </summary>
        /// <value>The connect command.</value>
        public ICommand ConnectCommand { get; set; }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Gets the help tag id.
        /// </summary>
        public int HelpTagId => 366;

        /// <summary>
        /// Display the 'X' (close) button in the window title-bar
        /// True means that the window itself will display a close button.
        /// False means that the parent of the window must include some other UI that performs the close action.
        /// </summary>
        public bool CloseXButtonVisible => true;

        /// <summary>
        /// Display the "Powered by" tag in the window.
        /// True means that the window itself will display the tag.
        /// False means that the parent of the window must include this tag somewhere.
        /// </summary>
        public bool PoweredByCalbeviaVisible => false;

        #region Login & Logout

        /// <summary>
        /// Gets or sets a value indicating whether this instance is canceling.
        /// </summary>
        /// <value><c>true</c> if this instance is canceling; otherwise, <c>false</c>.</value>
        public bool IsCanceling { get; set; }

        /// <summary>
        /// Gets or sets the display password.
        /// </summary>
        /// <value>The display password.</value>
        public string DisplayPassword { get; set; }

        /// <summary>
        /// Occurs when an internal action is finished.
        /// <remarks>This event is not supported, and should not be handled.</remarks>
        /// </summary>
        public event EventHandler Completed
        {
            // Handlers are discarded, so subscribing has no effect.
            add { }
            remove { }
        }

        /// <summary>
        /// Occurs when an internal action is canceled.
        /// <remarks>This event is not supported, and should not be handled.</remarks>
        /// </summary>
        public event EventHandler CancelRequested
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Occurs when [connect completed].
        /// </summary>
        public event EventHandler<ConnectEventArgs> ConnectCompleted;

        /// <summary>
        /// Occurs when the user closes the window
        /// </summary>
        public event EventHandler CloseRequested;

        /// <summary>
        /// Occurs when [status changed].
        /// </summary>
        public event EventHandler<StatusEventArgs> StatusChanged;

        /// <summary>
        /// Gets or sets the cancellation token source.
        /// </summary>
        /// <value>The cancellation token source.</value>
        private CancellationTokenSource _cancellationTokenSource { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the progress bar is visible.
        /// </summary>
        public bool ProgressBarVisible
        {
            get
            {
                return _progressBarVisible;
            }
            set
            {
                _progressBarVisible = value;
                FirePropertyChanged("ProgressBarVisible");
            }
        }

        #endregion Login & Logout

        private string _selectedServerAddress;
        private ObservableCollection<AuthenticationInfo> _authenticationTypes;
        private AuthenticationInfo _selectedAuthenticationInfo;
        private ConnectionAuthenticationType _currentAuthenticationType;
        private bool _selectedAuthenticationIsFocused;
        private string _username;
        private bool _userNameIsFocused;
        private string _password;
        private bool _passwordIsFocused;
        private string _domain;
        private bool _rememberPassword;
        private bool _rememberPasswordEnabled = true;
        private Visibility _rememberPasswordVisibility;
        private bool _changePasswordEnabled = false;
        private Visibility _changePasswordVisibility = Visibility.Collapsed;
        private bool _connectEnabled = true;
        private bool _cancelEnabled = true;
        private bool _isConnecting;
        private LoginWorker _loginWorker;
        private bool _progressBarVisible;
        #region Construct Model

        public ServerLogOnModel(IUICredentialsProvider credentialsProvider, LoginWorker worker, ConnectionInfo parameterConnectionInfo)
        {
            // GetRequiredService throws if no handler is registered, so the model cannot be built
            // without one.
            _uriHandler = ServiceContainer.Instance.GetRequiredService<VideoOS.Common.Interfaces.Communication.IUriHandler>();
            _changePasswordThread = new ChangePasswordThread(_uriHandler);
            _changePasswordThread.OnSiteWorking += _changePasswordThread_OnSiteWorking;

            _externalProviderInfoThread = new ExternalProviderInfoThread(_uriHandler);
            _externalProviderInfoThread.OnSiteWorking += _externalProviderInfoThread_OnSiteWorking;

            ConnectCommand = new DelegateCommand(_ => Connect());
            CancelCommand = new DelegateCommand(_ => Cancel());
            ChangePassword = new DelegateCommand(_ => OnChangePassword());
            UICredentialsProvider = credentialsProvider;
            _loginWorker = worker;
            // Replaced after every failed or cancelled attempt by SendErrorToUI.
            _cancellationTokenSource = CreateCancellationTokenSource();

            Initialize();

            if (parameterConnectionInfo != null)
                PopulateParameterConnectionInfo(parameterConnectionInfo);
        }

        /// <summary>
        /// Disposes the previous source before replacing it.
        /// </summary>
        private CancellationTokenSource CreateCancellationTokenSource()
        {
            _cancellationTokenSource?.Dispose();

            return new CancellationTokenSource();
        }

        /// <summary>
        /// Volatile because the setter of SelectedServerAddress writes it, while the probe handlers
        /// read it from their own threads.
        /// </summary>
        private volatile System.Uri _selectedServerUri;

        /// <summary>
        /// Marks the address as working and reveals change password only if Basic is selected. A
        /// later switch to Basic picks up the flag in SelectedAuthenticationInfo.
        /// </summary>
        private void _changePasswordThread_OnSiteWorking(object sender, EventArgs e)
        {
            if (_selectedServerUri == null)
                return;
            _isSelectedServerAddressWorking = true;
            if (SelectedAuthenticationInfo.ConnectionType == ConnectionAuthenticationType.Basic)
            {
                ChangePasswordVisibility = Visibility.Visible;
                ChangePasswordEnabled = true;
            }
        }

        private static ExternalProviderModel[] GetExternalProvidersInfo(System.Uri serverUri)
        {
            const string IdpBasePath = "IDP";
            System.UriBuilder idpBaseBuilder = new System.UriBuilder(serverUri.Scheme, serverUri.Host, serverUri.Port) { Path = IdpBasePath };

            IDiscoveryClientFactory discoveryClientFactory = new DiscoveryClientFactory();
            DiscoveryClient discoveryClient = (DiscoveryClient)discoveryClientFactory.Create(new List<System.Uri> { idpBaseBuilder.Uri }, null);

            return discoveryClient.GetExternalProviderAsync(new CancellationToken()).ConfigureAwait(false).GetAwaiter().GetResult().ExternalProviders;
        }

        private readonly object _externalProviderUpdateLock = new object();

        /// <summary>
        /// The lock keeps overlapping probe results from interleaving their removals and additions.
        /// Old providers are always removed first, so a null URI or a null provider list leaves
        /// only the built-in types.
        /// </summary>
        private void _externalProviderInfoThread_OnSiteWorking(object sender, ExternalProviderInfoEventArgs e)
        {
            lock (_externalProviderUpdateLock)
            {
                RemoveExternalProviders();

                if (_selectedServerUri == null)
                    return;

                // e.WorkingUri is the provider info URI; only its scheme, host and port are used.
                var externalProviders = GetExternalProvidersInfo(e.WorkingUri);
                if (externalProviders == null)
                    return;

                // Each provider entry is copied from the server type's External template. It then
                // gets its own name and LoginProviderId and is forced enabled.
                AuthenticationInfo externalAuthInfo = SelectedServerType.AuthenticationTypes.Where(a => a.ConnectionType == ConnectionAuthenticationType.External).First();
                foreach (var externalProvider in externalProviders)
                {
                    AuthenticationExternal newExternalAuthenticationType = new AuthenticationExternal(externalAuthInfo as AuthenticationExternal)
                    {
                        Name = externalProvider.DisplayName,
                        LoginProviderId = externalProvider.LoginProviderId,
                        Enabled = true,
                    };

                    // Send blocks until the UI thread has added the entry, so the reselection
                    // below sees every provider.
                    _syncContext.Send(x => { AuthenticationTypes.Add(newExternalAuthenticationType); }, null);
                }

                // Reselects so a stored External choice is matched again by its LoginProviderId,
                // now that the provider entries exist.
                if (UICredentialsProvider.AuthenticationType == ConnectionAuthenticationType.External)
                    SelectAuthenticationType(UICredentialsProvider.AuthenticationType);
            }
        }

        private void RemoveExternalProviders()
        {
            // ToList takes a snapshot; removing from the collection while enumerating it directly
            // would throw.
            foreach (var externalAuthType in AuthenticationTypes.Where(a => a.ConnectionType == ConnectionAuthenticationType.External).ToList())
                _syncContext.Send(x => { AuthenticationTypes.Remove(externalAuthType); }, null);

            // When the current choice was an external provider, the first remaining entry is
            // selected. This needs AuthenticationTypes to be non-empty after the removal.
            if (_currentAuthenticationType == ConnectionAuthenticationType.External)
                SelectAuthenticationType(AuthenticationTypes[0].ConnectionType);
        }

        /// <summary>
        /// Selects the matching authentication type, if any, and then the address, which schedules
        /// the probes. It then logs in straight away without user input.
        /// </summary>
        private void PopulateParameterConnectionInfo(ConnectionInfo parameterConnectionInfo)
        {
            foreach (AuthenticationInfo authInfo in AuthenticationTypes)
            {
                if (authInfo.ConnectionType == parameterConnectionInfo.AuthenticationType)
                {
                    SelectedAuthenticationInfo = authInfo;
                    break;
                }
            }
            SelectedServerAddress = parameterConnectionInfo.ServerAddress.ToString();
            UserName = parameterConnectionInfo.UserName;
            Password = parameterConnectionInfo.Password;
            DisableControls();
            Connect();
        }

        internal IUICredentialsProvider UICredentialsProvider { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [ensure domain].
        /// </summary>
        /// <value><c>true</c> if [ensure domain]; otherwise, <c>false</c>.</value>
        public bool EnsureDomain { get; set; }

        /// <summary>
        /// Always the first entry; other server types in the collection are not used here.
        /// </summary>
        internal ServerType SelectedServerType
        {
            get { return UICredentialsProvider.ServerTypeCollection[0]; }
        }

        /// <summary>
        ///  Combines simple validation checks with next control logic
        /// </summary>
        private LogOnDialogControl ControlToFocus
        {
            get { return UICredentialsProvider.ValidateAndCollect(); }
        }

        private const string IdpBasePath = "IDP";

        /// <summary>
        /// Gets the child UserControl.
        /// </summary>
        /// <value>
        /// The view.
        /// </value>
        public UserControl View
        {
            get { return new ServerLoginControl { DataContext = this }; }
        }

        /// <summary>
        /// Gets the known server addresses.
        /// Stripped of scheme, trailing slash and port 80
        /// </summary>
        /// <value>The server addresses.</value>
        public ReadOnlyCollection<string> ServerAddresses
        {
            get
            {
                var addresses = new SortedList<string, string>();

                foreach (string address in UICredentialsProvider.ServerAddressHistory)
                {
                    if (address == null)
                        continue;

                    string strippedAddress = address;
                    int uriSchemeIndex = address.IndexOf("://", StringComparison.Ordinal);
                    // An index of 0 means the text starts with "://"; it is then kept as it is.
                    if (uriSchemeIndex > 0)
                        strippedAddress = address.Substring(uriSchemeIndex + 3, address.Length - uriSchemeIndex - 3);
                    if (strippedAddress.EndsWith("/", true, CultureInfo.CurrentUICulture))
                        strippedAddress = strippedAddress.Remove(strippedAddress.Length - 1, 1);
                    if (strippedAddress.EndsWith(":80", true, CultureInfo.CurrentUICulture))
                        strippedAddress = strippedAddress.Remove(strippedAddress.Length - 3, 3);

                    // Needed because SortedList.Add throws on a duplicate key. The list also keeps
                    // the result sorted.
                    if (!addresses.ContainsKey(strippedAddress))
                        addresses.Add(strippedAddress, strippedAddress);
                }
                return new ReadOnlyCollection<string>(addresses.Values);
            }
        }

        /// <summary>
        /// Gets or sets the selected server address WITHOUT http/https scheme
        /// </summary>
        /// <value>The selected server address.</value>
        public string SelectedServerAddress
        {
            get
            {
                string serverHostAndPort = string.Empty;
                if (_selectedServerAddress.StartsWith("http:", StringComparison.OrdinalIgnoreCase))
                    serverHostAndPort = _selectedServerAddress.Replace("http://", string.Empty);
                else
                    serverHostAndPort = _selectedServerAddress.Replace("https://", string.Empty);
                if (serverHostAndPort.EndsWith("/", true, CultureInfo.CurrentUICulture))
                    serverHostAndPort = serverHostAndPort.Remove(serverHostAndPort.Length - 1, 1);
                return serverHostAndPort;
            }
            // Any probe result from the previous address is discarded first: the working flag is
            // cleared, change password is hidden and external providers are removed. This runs
            // before the new address is parsed, so nothing stale survives an invalid entry.
            set
            {
                _selectedServerAddress = value;
                _isSelectedServerAddressWorking = false;
                ChangePasswordVisibility = Visibility.Collapsed;
                ChangePasswordEnabled = false;
                RemoveExternalProviders();

                try
                {
                    _selectedServerUri = _uriHandler.CreateUri(value);
                }
                catch (Exception ex) when (ex is UriFormatException || ex is InvalidOperationException) //InvalidOperationException usually carries Parameter is null exception (which UriFormatException would suffice)
                {
                    // With no URI the probe handlers return early, so change password stays hidden
                    // and no external providers appear until a parsable address is entered.
                    _selectedServerUri = null;
                    RemoveExternalProviders();
                    return;
                }
                var pathBuilder = new System.UriBuilder(_selectedServerUri) { Path = ChangePasswordPath };
                _changePasswordThread.ScheduleNextRun(pathBuilder.Uri);

                var externalProviderInfoBuilder = new System.UriBuilder(_selectedServerUri) { Path = ExternalProviderInfoPath };
                _externalProviderInfoThread.ScheduleNextRun(externalProviderInfoBuilder.Uri);
            }
        }

        public System.Uri SelectedServerUri
        {
            get
            {
                return _selectedServerUri;
            }
        }

        public const string ChangePasswordPath = IdpBasePath + "/Identity/Account/Manage/ChangePassword";
        public const string ChangePasswordQuery = "Username={0}&Culture={1}";

        /// <summary>
        /// Example: user "bob" with UI culture "en-US" gives
        /// ".../IDP/Identity/Account/Manage/ChangePassword?Username=bob&amp;Culture=en-US". The
        /// command is only enabled after a successful probe of a non-null server URI.
        /// </summary>
        public System.Uri ChangePasswordUri
        {
            get
            {
                string queryContent = string.Format(CultureInfo.InvariantCulture, ChangePasswordQuery, UserName, CultureInfo.CurrentUICulture);
                var uri = new System.UriBuilder(SelectedServerUri) { Path = ChangePasswordPath, Query = queryContent }.Uri;
                return uri;
            }
        }

        private bool _selectedServerAddressEnabled = true;
        /// <summary>
        /// Gets or sets a value indicating whether [selected server address enabled].
        /// </summary>
        /// <value><c>true</c> if [selected server address enabled]; otherwise, <c>false</c>.</value>
        public bool SelectedServerAddressEnabled
        {
            get { return _selectedServerAddressEnabled; }
            set
            {
                _selectedServerAddressEnabled = value;
                FirePropertyChanged(nameof(SelectedServerAddressEnabled));
            }
        }

        private bool _selectedServerAddressIsFocused;
        /// <summary>
        /// Gets or sets a value indicating whether [selected server address is focused].
        /// </summary>
        /// <value><c>true</c> if [selected server address is focused]; otherwise, <c>false</c>.</value>
        public bool SelectedServerAddressIsFocused
        {
            get { return _selectedServerAddressIsFocused; }
            set
            {
                _selectedServerAddressIsFocused = value;
                FirePropertyChanged(nameof(SelectedServerAddressIsFocused));
            }
        }

        /// <summary>
        /// Set by the change password probe and cleared whenever the address changes.
        /// </summary>
        private volatile bool _isSelectedServerAddressWorking;

        /// <summary>
        /// List of Authentication types
        /// Should react to Server Address selection
        /// </summary>
        public ObservableCollection<AuthenticationInfo> AuthenticationTypes
        {
            // Built on first access from the server type's enabled entries. UICredentialsProvider
            // must be assigned before this.
            get
            {
                if (_authenticationTypes == null)
                {
                    // We cannot call SelectedServerType until after the UICredentialsProvider has been loaded
                    var serverTypes = SelectedServerType.AuthenticationTypes.Where(a => a.Enabled).ToList();
                    _authenticationTypes = new ObservableCollection<AuthenticationInfo>(serverTypes.Where(a => a.Enabled));
                }
                return _authenticationTypes;
            }
        }

        private bool _firstSet = true;
        /// <summary>
        /// Gets or sets the selected authentication info.
        /// </summary>
        /// <value>The selected authentication info.</value>
        public AuthenticationInfo SelectedAuthenticationInfo
        {
            // Null assignments are ignored, leaving the previous selection in place.
            get { return _selectedAuthenticationInfo; }
            set
            {
                if (value != null)
                {
                    _selectedAuthenticationInfo = value;
                    // Reloads the user name from the provider. This also reloads the stored
                    // password and RememberPassword through the UserName setter.
                    UserName = UICredentialsProvider.UserName;
                    UserNameEnabled = value.SupportUserName;
                    // Windows default always uses the current Windows account. Windows specified
                    // does so only after the first selection and only when switching from another
                    // type, so an initial Windows specified selection keeps the provider's user
                    // name.
                    if (value.ConnectionType == ConnectionAuthenticationType.WindowsDefault ||
                        (!_firstSet
                         && _selectedAuthenticationInfo != null
                         && _currentAuthenticationType != value.ConnectionType
                         && value.ConnectionType == ConnectionAuthenticationType.Windows))
                    {
                        UserName = WindowsIdentity.GetCurrent().Name;
                        Password = string.Empty;
                        RememberPasswordEnabled = false;
                        RememberPassword = false;
                    }
                    else
                    {
                        if (_selectedAuthenticationInfo != null
                            && _currentAuthenticationType != value.ConnectionType
                            && value.ConnectionType == ConnectionAuthenticationType.Basic)
                        {
                            UserName = string.Empty;
                        }
                        if (value.ConnectionType == ConnectionAuthenticationType.External)
                        {
                            UserName = string.Empty;
                            UserNameEnabled = false;
                        }

                        Password = UICredentialsProvider.TryFindPassword(UserName);
                        if (string.IsNullOrEmpty(Password))
                            RememberPassword = false;
                        else
                            RememberPassword = true; // make it true if password is taken from another list/registry
                        // _firstSet only becomes false in this branch, so Windows selections never
                        // end the first-set phase.
                        _firstSet = false;
                    }
                    RememberPasswordEnabled = value.SupportPassword;
                    PasswordEnabled = value.SupportPassword;
                    // Change password is offered only for Basic, and only once the change password
                    // probe reported the server as working.
                    if (value.ConnectionType == ConnectionAuthenticationType.Basic && _isSelectedServerAddressWorking)
                    {
                        UserNameEnabled = true;
                        ChangePasswordVisibility = Visibility.Visible;
                        ChangePasswordEnabled = true;
                    }
                    else
                    {
                        ChangePasswordVisibility = Visibility.Collapsed;
                        ChangePasswordEnabled = false;
                    }
                    Domain = ServerLoginModelHelper.GetDomainNameInfo(UserName, SelectedAuthenticationInfo.ConnectionType);

                    FirePropertyChanged(nameof(SelectedAuthenticationInfo));
                    // Updated last so the comparisons above use the type selected before this
                    // assignment.
                    _currentAuthenticationType = value.ConnectionType;
                }
            }
        }

        private bool _selectedAuthenticationInfoEnabled = true;
        /// <summary>
        /// Gets or sets a value indicating whether [selected authentication info enabled].
        /// </summary>
        /// <value><c>true</c> if [selected authentication info enabled]; otherwise, <c>false</c>.</value>
        public bool SelectedAuthenticationInfoEnabled
        {
            get { return _selectedAuthenticationInfoEnabled; }
            set
            {
                _selectedAuthenticationInfoEnabled = value;
                FirePropertyChanged(nameof(SelectedAuthenticationInfoEnabled));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [selected authentication is focused].
        /// </summary>
        /// <value><c>true</c> if [selected authentication is focused]; otherwise, <c>false</c>.</value>
        public bool SelectedAuthenticationIsFocused
        {
            get { return _selectedAuthenticationIsFocused; }
            set
            {
                _selectedAuthenticationIsFocused = value;
                FirePropertyChanged(nameof(SelectedAuthenticationIsFocused));
            }
        }

        /// <summary>
        /// Gets the known user names.
        /// </summary>
        /// <value>The user names.</value>
        public ReadOnlyCollection<string> UserNames
        {
            get
            {
                var userNames = new List<string>();
                // Keys of the history, so names are unique; sorted with the default string
                // comparer.
                var values = UICredentialsProvider.UserNameHistory.Keys.OrderBy(name => name);
                foreach (var value in values)
                {
                    userNames.Add(value);
                }
                return new ReadOnlyCollection<string>(userNames);
            }
        }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName
        {
            get { return _username; }
            // Every assignment looks up a stored password for the name and overwrites Password and
            // RememberPassword. Callers therefore set Password after UserName. This requires
            // SelectedAuthenticationInfo to be non-null.
            set
            {
                _username = value;
                var password = UICredentialsProvider.TryFindPassword(UserName);
                if (string.IsNullOrEmpty(password))
                {
                    Password = string.Empty;
                    RememberPassword = false;
                }
                else
                {
                    Password = password;
                    RememberPassword = true;
                }
                Domain = ServerLoginModelHelper.GetDomainNameInfo(UserName, SelectedAuthenticationInfo.ConnectionType);
                FirePropertyChanged(nameof(UserName));
            }
        }

        private bool _usernameEnabled = true;
        /// <summary>
        /// Gets or sets a value indicating whether [user name enabled].
        /// </summary>
        /// <value><c>true</c> if [user name enabled]; otherwise, <c>false</c>.</value>
        public bool UserNameEnabled
        {
            get { return _usernameEnabled; }
            set
            {
                _usernameEnabled = value;
                FirePropertyChanged(nameof(UserNameEnabled));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [user name is focused].
        /// </summary>
        /// <value><c>true</c> if [user name is focused]; otherwise, <c>false</c>.</value>
        public bool UserNameIsFocused
        {
            get { return _userNameIsFocused; }
            set
            {
                _userNameIsFocused = value;
                FirePropertyChanged(nameof(UserNameIsFocused));
            }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                FirePropertyChanged(nameof(Password));
            }
        }

        private bool _passwordEnabled = true;
        /// <summary>
        /// Gets or sets a value indicating whether [password enabled].
        /// </summary>
        /// <value><c>true</c> if [password enabled]; otherwise, <c>false</c>.</value>
        public bool PasswordEnabled
        {
            get { return _passwordEnabled; }
            set
            {
                _passwordEnabled = value;
                FirePropertyChanged(nameof(PasswordEnabled));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [password is focused].
        /// </summary>
        /// <value><c>true</c> if [password is focused]; otherwise, <c>false</c>.</value>
        public bool PasswordIsFocused
        {
            get { return _passwordIsFocused; }
            set
            {
                _passwordIsFocused = value;
                FirePropertyChanged(nameof(PasswordIsFocused));
            }
        }

        /// <summary>
        /// Gets or sets the domain.
        /// </summary>
        /// <value>The domain.</value>
        public string Domain
        {
            get { return _domain; }
            set
            {
                _domain = value;
                FirePropertyChanged(nameof(Domain));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [remember password].
        /// </summary>
        /// <value><c>true</c> if [remember password]; otherwise, <c>false</c>.</value>
        public bool RememberPassword
        {
            get { return _rememberPassword; }
            set
            {
                _rememberPassword = value;
                FirePropertyChanged(nameof(RememberPassword));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [remember password enabled].
        /// </summary>
        /// <value><c>true</c> if [remember password enabled]; otherwise, <c>false</c>.</value>
        public bool RememberPasswordEnabled
        {
            get { return _rememberPasswordEnabled; }
            set
            {
                _rememberPasswordEnabled = value;
                FirePropertyChanged(nameof(RememberPasswordEnabled));
            }
        }

        /// <summary>
        /// Gets or sets the remember password visibility.
        /// </summary>
        /// <value>The remember password visibility.</value>
        public Visibility RememberPasswordVisibility
        {
            get { return _rememberPasswordVisibility; }
            set
            {
                _rememberPasswordVisibility = value;
                FirePropertyChanged(nameof(RememberPasswordVisibility));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [change password enabled].
        /// </summary>
        /// <value><c>true</c> if [change password enabled]; otherwise, <c>false</c>.</value>
        public bool ChangePasswordEnabled
        {
            get { return _changePasswordEnabled; }
            set
            {
                _changePasswordEnabled = value;
                FirePropertyChanged(nameof(ChangePasswordEnabled));
            }
        }

        public ICommand ChangePassword { get; }

        /// <summary>
        /// Gets or sets the change password visibility.
        /// </summary>
        /// <value>The change password visibility.</value>
        public Visibility ChangePasswordVisibility
        {
            get { return _changePasswordVisibility; }
            set
            {
                _changePasswordVisibility = value;
                FirePropertyChanged(nameof(ChangePasswordVisibility));
            }
        }
        private void OnChangePassword()
        {
            _uriHandler.ForceLaunch(ChangePasswordUri);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [connect enabled].
        /// </summary>
        /// <value><c>true</c> if [connect enabled]; otherwise, <c>false</c>.</value>
        public bool ConnectEnabled
        {
            get { return _connectEnabled; }
            set
            {
                _connectEnabled = value;
                FirePropertyChanged(nameof(ConnectEnabled));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [cancel enabled].
        /// </summary>
        /// <value><c>true</c> if [cancel enabled]; otherwise, <c>false</c>.</value>
        public bool CancelEnabled
        {
            get { return _cancelEnabled; }
            set
            {
                _cancelEnabled = value;
                FirePropertyChanged(nameof(CancelEnabled));
            }
        }

        /// <summary>
        /// Connects this instance.
        /// </summary>
        public async void Connect()
        {
            // Guards against re-entry from repeated clicks. Only SendErrorToUI clears the flag.
            if (_isConnecting)
                return;
            _isConnecting = true;
            DisableControls();
            UpdateProgress(0, string.Empty);
            NetworkCredential credential = null;

            try
            {
                // Update UICredentialsProvider without persisting it
                UICredentialsProvider.ServerTypeId = SelectedServerType.ServerTypeId;
                var uriHandler = ServiceContainer.Instance.GetRequiredService<VideoOS.Common.Interfaces.Communication.IUriHandler>();
                UICredentialsProvider.ServerAddress = uriHandler.CreateUri(SelectedServerAddress);
                UICredentialsProvider.AuthenticationType = SelectedAuthenticationInfo.ConnectionType;
                UICredentialsProvider.LoginProviderId = SelectedAuthenticationInfo.LoginProviderId;
                UICredentialsProvider.UserName = UserName;
                UICredentialsProvider.Password = Password;
                UICredentialsProvider.PersistPassword = RememberPassword;
                // With EnsureDomain on, a Windows specified name without a backslash gets a domain
                // prefix built from TryGetDomainName.
                string domain = null;
                if (EnsureDomain &&
                    UICredentialsProvider.AuthenticationType == ConnectionAuthenticationType.Windows &&
                    !UICredentialsProvider.UserName.Contains(@"\"))
                {
                    domain = ServerLoginModelHelper.TryGetDomainName();
                    string ensureDomain = ServerLoginModelHelper.BuildUserNameInput(domain, UICredentialsProvider.UserName);
                    UICredentialsProvider.UserName = ensureDomain;
                }
                if (string.IsNullOrEmpty(domain))
                {
                    credential = new NetworkCredential(UICredentialsProvider.UserName, UICredentialsProvider.Password, domain);
                }
                else
                {
                    credential = new NetworkCredential(UICredentialsProvider.UserName, UICredentialsProvider.Password);
                }
            }
            catch (Exception exception) when (exception is UriFormatException ||
                                              exception is InvalidOperationException) //InvalidOperationException usually carries Parameter is null exception (which UriFormatException would suffice)
            {
                SendErrorToUI(Strings.URIError, LogOnDialogControl.ServerAddress);
                return;
            }

            CancelButtonText = Strings.Cancel;
            ProgressBarVisible = true;

            // Run the backend connection
            var authenticateEventArgs = await Task.Run(() => ConnectDoWork(credential), _cancellationTokenSource.Token);

            // Null means ConnectDoWork saw a cancellation. The empty message clears the status
            // text.
            if (authenticateEventArgs == null)
            {
                SendErrorToUI(string.Empty, LogOnDialogControl.None);
                return;
            }

            if (!authenticateEventArgs.AuthenticationSucceeded ||
                (!authenticateEventArgs.AuthenticationSucceeded && authenticateEventArgs.LaunchClientEventArgs != null))
            {
                SendErrorToUI(authenticateEventArgs.Message, authenticateEventArgs.ControlInFocus);
                return;
            }

            //If FIPS setting is on and this is an old system then show the error and return
            if (!authenticateEventArgs.IsCurrentVersion &&
                authenticateEventArgs.LaunchClientEventArgs != null &&
                new RegistryConfiguration().IsFipsEnabled() &&
                new ServerVersion(authenticateEventArgs.LaunchClientEventArgs.TargetVersion) < new ServerVersion(20, 3, 0))
            {
                SendErrorToUI(Strings.CannotLoginWhenFipsEnabled, authenticateEventArgs.ControlInFocus);
                return;
            }

            // From here on the login is being completed, so it can no longer be cancelled.
            CancelEnabled = false;
            if (authenticateEventArgs.LaunchClientEventArgs != null)
                UpdateProgress(0, Strings.LaunchOldClient);

            try
            {
                _loginWorker.LogOnCompleteSuccess();
            }
            catch (Exception ex)
            {
                ServiceContainer.Instance.GetService<VideoOS.Diagnostics.Logging.ILog>().LogError("Unexpected LogOnComplete exception: " + ex.ToString());
                SendErrorToUI(Strings.LoginFailed, LogOnDialogControl.None);
                return;
            }

            // LogOnCompleteSuccess reports a failed launch of an older client through this flag
            // rather than by throwing.
            if (_loginWorker.ResultAuthenticationEventArgs.LaunchOldClientFailed)
            {
                SendErrorToUI(string.Empty, LogOnDialogControl.None);
                return;
            }

            // Send success to the UI
            if (authenticateEventArgs.LaunchClientEventArgs != null)
            {
                ConnectCompleted(this, new ConnectEventArgs(new DialogLoginResult(false)));
            }
            else
            {
                ConnectCompleted(this, new ConnectEventArgs(new DialogLoginResult(true)));
            }
        }

        /// <summary>
        /// Restores the idle state after any failure or cancellation. The token source is replaced
        /// because a cancelled source cannot be reset; the next attempt needs a fresh one.
        /// </summary>
        private void SendErrorToUI(string message, LogOnDialogControl controlInFocus)
        {
            ProgressBarVisible = false;
            CancelButtonText = Strings.Close;
            EnableControls();
            SetFocus(controlInFocus);
            _isConnecting = false;
            StatusMessageType messageType = string.IsNullOrEmpty(message) ? StatusMessageType.None : StatusMessageType.Error;
            UpdateProgress(0, message, messageType);
            _cancellationTokenSource = CreateCancellationTokenSource();
        }

        /// <summary>
        /// Runs on a thread-pool thread and polls in a loop until the worker stops connecting.
        /// Cancellation is checked before each IsConnecting check, and a null result signals that
        /// the connection was cancelled.
        /// </summary>
        private AuthenticateEventArgs ConnectDoWork(NetworkCredential networkCredential)
        {
            _loginWorker.Connect(UICredentialsProvider, networkCredential);
            do
            {
                if (_cancellationTokenSource.Token.IsCancellationRequested)
                {
                    _loginWorker.CancelConnection();
                    return null;
                }
            } while (_loginWorker.IsConnecting);
            return _loginWorker.ResultAuthenticationEventArgs;
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public void Cancel()
        {
            if (_isConnecting)
            {
                IsCanceling = true;
                UpdateProgress(null, Strings.LoginCancelling, StatusMessageType.None);
                CancelEnabled = false;
                _cancellationTokenSource.Cancel();
            }
            else
            {
                FireClosedEvent();
            }
        }

        #endregion Login & Logout

        // Internals and Helpers
        private void EnableControls()
        {
            SelectedServerAddressEnabled = true;
            SelectAuthenticationType(SelectedAuthenticationInfo.ConnectionType);
            // The authentication choice is only offered when there is more than one entry.
            SelectedAuthenticationInfoEnabled = AuthenticationTypes.Count > 1;
            UserNameEnabled = SelectedAuthenticationInfo.SupportUserName;
            PasswordEnabled = SelectedAuthenticationInfo.SupportPassword;
            RememberPasswordEnabled = SelectedAuthenticationInfo.SupportPassword;
            ConnectEnabled = true;
            CancelEnabled = true;
        }

        /// <summary>
        /// Cancel stays enabled so a running connection can still be stopped.
        /// </summary>
        private void DisableControls()
        {
            bool disable = false;
            SelectedServerAddressEnabled = disable;
            SelectedServerAddressIsFocused = disable;
            SelectedAuthenticationInfoEnabled = disable;
            UserNameEnabled = disable;
            PasswordEnabled = disable;
            RememberPasswordEnabled = disable;
            ConnectEnabled = disable;
        }

        /// <summary>
        /// Default resolves to the server type's default. An external entry is picked whenever its
        /// LoginProviderId matches the provider's, whatever type was asked for. Other entries are
        /// matched by type, and the first entry is used when nothing matches.
        /// </summary>
        internal void SelectAuthenticationType(ConnectionAuthenticationType authenticationType)
        {
            if (authenticationType == ConnectionAuthenticationType.NotSet)
            {
                authenticationType = SelectedServerType.DefaultAuthenticationType;
            }

            AuthenticationInfo selectedAuthenticationInfo = null;
            foreach (AuthenticationInfo type in AuthenticationTypes)
            {
                bool isExternalAuth = type is AuthenticationExternal;

                if (isExternalAuth && type.LoginProviderId.Equals(UICredentialsProvider.LoginProviderId, StringComparison.OrdinalIgnoreCase))
                {
                    selectedAuthenticationInfo = type;
                    break;
                }

                if (!isExternalAuth && type.ConnectionType.Equals(authenticationType))
                {
                    selectedAuthenticationInfo = type;
                    break;
                }
            }

            SelectedAuthenticationInfo = selectedAuthenticationInfo ?? AuthenticationTypes[0];
        }

        private void Initialize()
        {
            // Captured before the selection and UserName setters run, since they overwrite the
            // model's Password with the stored lookup.
            var savedPassword = UICredentialsProvider.Password;
            // The selection must come first, because the UserName setter reads
            // SelectedAuthenticationInfo.
            SelectAuthenticationType(UICredentialsProvider.AuthenticationType);
            SelectedServerAddress = UICredentialsProvider.ServerAddress == null ? string.Empty : UICredentialsProvider.ServerAddress.ToString();
            UserName = UICredentialsProvider.UserName;
            UserNameEnabled = SelectedAuthenticationInfo.SupportUserName;
            // A non-empty captured password wins; otherwise the provider's current password is
            // used.
            Password = string.IsNullOrEmpty(savedPassword) ? UICredentialsProvider.Password : savedPassword;
            PasswordEnabled = SelectedAuthenticationInfo.SupportPassword;
            // When the provider hides remember password, it is also forced off and disabled.
            if (UICredentialsProvider.ShowRememberPassword)
            {
                RememberPassword = UICredentialsProvider.PersistPassword;
                RememberPasswordEnabled = SelectedAuthenticationInfo.SupportPassword;
            }
            else
            {
                RememberPassword = false;
                RememberPasswordEnabled = false;
                RememberPasswordVisibility = Visibility.Collapsed;
            }
            Domain = ServerLoginModelHelper.GetDomainNameInfo(UserName, SelectedAuthenticationInfo.ConnectionType);
            SetFocus();
        }

        private void SetFocus()
        {
            SetFocus(ControlToFocus);
        }

        /// <summary>
        /// Only ever sets a flag to true. None and unlisted controls leave the focus unchanged.
        /// </summary>
        private void SetFocus(LogOnDialogControl controlToFocus)
        {
            switch (controlToFocus)
            {
                case LogOnDialogControl.ServerAddress:
                    SelectedServerAddressIsFocused = true;
                    break;

                case LogOnDialogControl.UserName:
                    UserNameIsFocused = true;
                    break;

                case LogOnDialogControl.Password:
                    PasswordIsFocused = true;
                    break;
            }
        }

        /// <summary>
        /// Occurs when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertyChanged(string propertyName)
        {
            // Copied to a local so an unsubscribe between the check and the call cannot leave a
            // null delegate.
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Fires the close request.
        /// </summary>
        protected void FireClosedEvent()
        {
            // Copied to a local for the same reason as in FirePropertyChanged.
            var closeRequested = CloseRequested;
            if (closeRequested != null)
            {
                closeRequested(this, new EventArgs());
            }
        }

        /// <summary>
        /// Updates the progress.
        /// </summary>
        /// <param name="progress">The progress.</param>
        /// <param name="text">The text.</param>
        public void UpdateProgress(double progress, string text)
        {
            UpdateProgress(progress, text, StatusMessageType.None);
        }

        private void UpdateProgress(double? progress, string text, StatusMessageType messageType)
        {
            var statusChanged = StatusChanged;
            if (statusChanged != null)
                statusChanged(this, new LoginStatusEventArgs { Progress = progress, Message = text, StatusMessageType = messageType });
        }
    }
}
