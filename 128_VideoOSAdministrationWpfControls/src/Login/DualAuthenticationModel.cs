/*
 * View model for a dialog that collects a second set of credentials and passes them, with the
 * requesting user's name, to the dual stage of a LoginWorker login. The constructor resets the
 * shared UICredentialsProvider to empty Windows credentials. It also selects Windows in an
 * authentication list from which OAuth and External entries are removed. Connect copies the
 * entered values into that provider and builds a ConnectionInfo. It then runs ConnectDoWork on the
 * thread pool, which starts LoginWorker.ConnectDual and polls until the worker reports
 * DualFinished. Success calls LogOnCompleteSuccess and raises ConnectCompleted; failure or
 * cancellation goes through SendErrorToUI, which re-enables the inputs and replaces the
 * cancellation source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Common.Integration;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.Communication;
using VideoOS.Common.Interfaces.ServerValidation;

namespace VideoOS.Administration.WpfControls.Login
{
    public class DualAuthenticationModel : ISubViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true, so Cancel is usable before any connect attempt; UpdateControls never
        /// changes it.
        /// </summary>
        private bool _cancelEnabled = true;
        private ConnectionInfo _connectionInfo;
        /// <summary>
        /// Set while a Connect attempt is in flight. It blocks a second Connect and tells Cancel
        /// whether the worker must be stopped. Cleared again by SendErrorToUI and by the empty user
        /// name branch.
        /// </summary>
        private bool _isConnecting;
        /// <summary>
        /// Worker shared with the caller; ConnectDual writes into the result its earlier Connect
        /// stored, so this dialog depends on that earlier run.
        /// </summary>
        private LoginWorker _loginWorker;
        private string _requestingUser;
        public DualAuthenticationModel(UICredentialsProvider credentialsProvider, LoginWorker worker, string requestingUser, AuthenticateEventArgs eventArgs)
        {
            ConnectCommand = new DelegateCommand(_ => { Connect(); });
            CancelCommand = new DelegateCommand(_ => { Cancel(); });

            UICredentialsProvider = credentialsProvider;
            EventArgs = eventArgs;
            _loginWorker = worker;
            CancellationTokenSource = new CancellationTokenSource();

            // Clears whatever the shared provider still holds, so the dialog starts with empty
            // Windows credentials and password persistence off.
            UICredentialsProvider.AuthenticationType = ConnectionAuthenticationType.Windows;
            UICredentialsProvider.Password = string.Empty;
            UICredentialsProvider.PersistPassword = false;
            UICredentialsProvider.UserName = string.Empty;
            // Must run before anything assigns UserName, because the UserName setter reads
            // SelectedAuthenticationInfo.ConnectionType.
            SelectAuthenticationType(ConnectionAuthenticationType.Windows);

            RequestingUser = requestingUser;

            // Inputs start enabled and the user name box gets focus.
            UpdateControls(true);
            SetFocus(AuthorizeDialogControl.UserName);
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<StatusEventArgs> StatusChanged;
        public event EventHandler CloseRequested
        {
            add
            {
            }
            remove
            {
            }
        }
        public event EventHandler CancelRequested;
        public event EventHandler Completed
        {
            add
            {
            }
            remove
            {
            }
        }
        public event EventHandler<ConnectEventArgs> ConnectCompleted;
        public ICommand ConnectCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        /// <summary>
        /// Replaced with a fresh instance after each failed, empty or cancelled attempt;
        /// ConnectDoWork reads it through this property on every polling pass.
        /// </summary>
        private CancellationTokenSource CancellationTokenSource { get; set; }
        public string RequestingUser
        {
            get { return _requestingUser; }
            set
            {
                if (_requestingUser != value)
                {
                    _requestingUser = value;
                    FirePropertyChanged("RequestingUser");
                }
            }
        }
        public ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes
        {
            get
            {
                // Rebuilt on every read from the first server type entry, which must exist. OAuth
                // and External are dropped; for example [Windows, Basic, OAuth] becomes [Windows,
                // Basic].
                List<AuthenticationInfo> collection = new List<AuthenticationInfo>(UICredentialsProvider.ServerTypeCollection[0].AuthenticationTypes);

                var authenticationType = collection.FirstOrDefault(e => e.ConnectionType == ConnectionAuthenticationType.OAuth);
                collection.Remove(authenticationType);

                var externalAuthenticationType = collection.FirstOrDefault(e => e.ConnectionType == ConnectionAuthenticationType.External);
                collection.Remove(externalAuthenticationType);

                return new ReadOnlyCollection<AuthenticationInfo>(collection);
            }
        }

        private AuthenticationInfo _selectedAuthenticationInfo;
        public AuthenticationInfo SelectedAuthenticationInfo
        {
            get { return _selectedAuthenticationInfo; }
            set
            {
                // Null assignments are ignored and keep the previous selection.
                if (value != null)
                {
                    // Stored before Domain and UserName are updated, because the next line and the
                    // UserName setter both read SelectedAuthenticationInfo.
                    _selectedAuthenticationInfo = value;
                    Domain = ServerLoginModelHelper.GetDomainNameInfo(UserName, SelectedAuthenticationInfo.ConnectionType);
                    // Basic clears the user name. Windows rewrites it as the domain from the
                    // helper, a backslash, then the current name. Each UserName change recomputes
                    // Domain again.
                    if (value.ConnectionType == ConnectionAuthenticationType.Basic)
                    {
                        UserName = String.Empty;
                    }
                    else if (value.ConnectionType == ConnectionAuthenticationType.Windows)
                    {
                        UserName = ServerLoginModelHelper.GetDomainNameFromUsrName(UserName) + "\\" + UserName;
                    }
                    FirePropertyChanged("SelectedAuthenticationType");
                }
            }
        }
        private bool _authenticationTypesEnabled;
        public bool AuthenticationTypesEnabled
        {
            get { return _authenticationTypesEnabled; }
            set
            {
                if (_authenticationTypesEnabled != value)
                {
                    _authenticationTypesEnabled = value;
                    FirePropertyChanged("AuthenticationTypesEnabled");
                }
            }
        }
        public bool EnsureDomain { get; set; }
        private string _domain;
        public string Domain
        {
            get { return _domain; }
            set
            {
                // No equality check, so every assignment raises PropertyChanged, including the
                // recomputation on each UserName change.
                _domain = value;
                FirePropertyChanged("Domain");
            }
        }
        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set
            {
                if (_userName != value)
                {
                    _userName = value;
                    // Domain is derived from the name and the current authentication type, so
                    // SelectedAuthenticationInfo must be non-null before any UserName assignment.
                    Domain = ServerLoginModelHelper.GetDomainNameInfo(UserName, SelectedAuthenticationInfo.ConnectionType);
                    FirePropertyChanged("UserName");
                }
            }
        }
        private bool _userNameEnabled;
        public bool UserNameEnabled
        {
            get { return _userNameEnabled; }
            set
            {
                if (_userNameEnabled != value)
                {
                    _userNameEnabled = value;
                    FirePropertyChanged("UserNameEnabled");
                }
            }
        }
        private bool _userNameIsFocused;
        public bool UserNameIsFocused
        {
            get { return _userNameIsFocused; }
            set
            {
                // No equality check: setting true again still notifies the bound view, so SetFocus
                // can re-request focus.
                _userNameIsFocused = value;
                FirePropertyChanged("UserNameIsFocused");
            }
        }
        private string _password;
        public string Password
        {
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                    FirePropertyChanged("Password");
                }
            }
        }
        private bool _passwordEnabled;
        public bool PasswordEnabled
        {
            get { return _passwordEnabled; }
            set
            {
                if (_passwordEnabled != value)
                {
                    _passwordEnabled = value;
                    FirePropertyChanged("PasswordEnabled");
                }
            }
        }
        private bool _passwordIsFocused;
        public bool PasswordIsFocused
        {
            get { return _passwordIsFocused; }
            set
            {
                _passwordIsFocused = value;
                FirePropertyChanged("PasswordIsFocused");
            }
        }
        private bool _connectEnabled;
        public bool ConnectEnabled
        {
            get { return _connectEnabled; }
            set
            {
                if (_connectEnabled != value)
                {
                    _connectEnabled = value;
                    FirePropertyChanged("ConnectEnabled");
                }
            }
        }
        public bool CancelEnabled
        {
            get { return _cancelEnabled; }
            set
            {
                _cancelEnabled = value;
                FirePropertyChanged("CancelEnabled");
            }
        }
        public int HelpTagId { get { return 10397; } }
        public bool IsCanceling { get { return false; } }
        private bool _progressBarVisible;
        public bool ProgressBarVisible
        {
            get { return _progressBarVisible; }
            set
            {
                _progressBarVisible = value;
                FirePropertyChanged("ProgressBarVisible");
            }
        }
        public bool CloseXButtonVisible { get { return true; } }
        public bool PoweredByCalbeviaVisible { get { return false; } }
        /// <summary>
        /// Each read creates a new control whose DataContext is this model.
        /// </summary>
        public UserControl View { get { return new DualAuthenticationControl { DataContext = this }; } }

        /// <summary>
        /// Shared with the caller; Connect overwrites its authentication type, user name and
        /// password with the dialog's values.
        /// </summary>
        public UICredentialsProvider UICredentialsProvider { get; set; }

        public AuthenticateEventArgs EventArgs { get; set; }

        public async void Connect()
        {
            // While an attempt runs, repeated Connect calls return here, so a double click starts
            // only one attempt.
            if (_isConnecting)
            {
                return;
            }

            _isConnecting = true;
            // Locks the inputs and clears the status line at zero progress before the connection
            // is built.
            UpdateControls(false);
            UpdateProgress(0, string.Empty);

            try
            {
                UICredentialsProvider.AuthenticationType = SelectedAuthenticationInfo.ConnectionType;
                UICredentialsProvider.UserName = UserName;
                UICredentialsProvider.Password = Password;

                string domain = null;

                if (EnsureDomain && UICredentialsProvider.AuthenticationType == ConnectionAuthenticationType.Windows && !UICredentialsProvider.UserName.Contains("\\"))
                {
                    domain = ServerLoginModelHelper.TryGetDomainName();
                    string newName = ServerLoginModelHelper.BuildUserNameInput(domain, UICredentialsProvider.UserName);
                    UICredentialsProvider.UserName = newName;
                }

                // Checks the dialog's UserName, not the provider's possibly prefixed value. An
                // empty entry ends here with an invalid-credentials error and a fresh token
                // source, without calling the worker.
                if (string.IsNullOrEmpty(UserName))
                {
                    ProgressBarVisible = false;
                    UpdateControls(true);
                    UpdateProgress(0, resources.Strings.InvalidCredentials, StatusMessageType.Error);
                    _isConnecting = false;
                    CancellationTokenSource = new CancellationTokenSource();
                    return;
                }

                NetworkCredential credential = null;
                // The domain argument is passed only when it was looked up above; otherwise the
                // credential carries the name as entered.
                if (string.IsNullOrEmpty(domain))
                {
                    credential = new NetworkCredential(UICredentialsProvider.UserName, UICredentialsProvider.Password);
                }
                else
                {
                    credential = new NetworkCredential(UICredentialsProvider.UserName, UICredentialsProvider.Password, domain);
                }

                IUriHandler uriHandler = ServiceContainer.Instance.GetRequiredService<IUriHandler>();
                IServerConnectionInfo serverConnectionInfo = ServiceContainer.Instance.GetRequiredService<IServerConnectionInfo>();

                // Kept in a field because ConnectDoWork reads it on a thread-pool thread.
                _connectionInfo = new ConnectionInfo(UICredentialsProvider.ServerTypeId, UICredentialsProvider.ServerAddress, UICredentialsProvider.AuthenticationType, credential, serverConnectionInfo, uriHandler);
            }
            catch (Exception exception) when (exception is UriFormatException || exception is InvalidOperationException)
            {
                return;
            }

            CultureInfo cultureInfo = CultureInfo.CurrentUICulture;

            ProgressBarVisible = true;
            // Cancel stays disabled while the worker runs; SendErrorToUI turns it back on.
            CancelEnabled = false;

            // The polling loop runs on the thread pool so the UI thread is not blocked. The await
            // resumes on the captured context, so the UI updates below happen there.
            var authenticateEventArgs = await Task.Run<AuthenticateEventArgs>(() => ConnectDoWork(), CancellationTokenSource.Token);

            // A null result is how ConnectDoWork reports cancellation; the status is cleared
            // rather than shown as an error.
            if (authenticateEventArgs == null)
            {
                SendErrorToUI(string.Empty);
                return;
            }

            if (!authenticateEventArgs.AuthenticationSucceeded)
            {
                // The worker's message is shown as an error and the inputs are re-enabled for
                // another try.
                SendErrorToUI(authenticateEventArgs.Message);
                return;
            }

            // LogOnCompleteSuccess notifies nobody while the worker still reports IsConnecting or
            // holds no result.
            _loginWorker.LogOnCompleteSuccess();

            //Fire completed event
            ConnectCompleted(this, new ConnectEventArgs(new DialogLoginResult(true)));
        }

        /// <summary>
        /// Starts the worker's dual stage, then loops without sleeping until DualFinished is true.
        /// The model's token is checked on each pass; once cancelled, it cancels the worker's
        /// connection and returns null. Otherwise it returns the worker's
        /// ResultAuthenticationEventArgs, which ConnectDual filled in.
        /// </summary>
        AuthenticateEventArgs ConnectDoWork()
        {
            // ConnectDual returns at once if the worker is already connecting. It also writes into
            // the result left by the earlier Connect, so that result must be non-null.
            _loginWorker.ConnectDual(_connectionInfo, RequestingUser);

            while (!_loginWorker.DualFinished)
            {
                if (CancellationTokenSource.Token.IsCancellationRequested)
                {
                    _loginWorker.CancelConnection();
                    return null;
                }
                //Wait...
            }

            return _loginWorker.ResultAuthenticationEventArgs;
        }


        private void SetFocus(AuthorizeDialogControl controlToFocus)
        {
            // Only UserName and Password map to focus flags; any other value changes nothing.
            switch (controlToFocus)
            {
                case AuthorizeDialogControl.UserName:
                    UserNameIsFocused = true;
                    break;
                case AuthorizeDialogControl.Password:
                    PasswordIsFocused = true;
                    break;
            }
        }

        private void SendErrorToUI(string message)
        {
            ProgressBarVisible = false;
            CancelEnabled = true;
            // An empty message maps to StatusMessageType.None, so the status line is cleared; any
            // other text is reported as an error.
            var messageType = string.IsNullOrEmpty(message) ? StatusMessageType.None : StatusMessageType.Error;
            UpdateProgress(0, message, messageType);
            UpdateControls(true);
            _isConnecting = false;
            // A new source lets the next Connect start with an uncancelled token.
            CancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Sets selected auth type in combobox.
        /// </summary>
        /// <param name="authenticationType">Auth type</param>
        internal void SelectAuthenticationType(ConnectionAuthenticationType authenticationType)
        {
            if (authenticationType == ConnectionAuthenticationType.NotSet)
            {
                // NotSet falls back to the first server type's default.
                authenticationType = UICredentialsProvider.ServerTypeCollection[0].DefaultAuthenticationType;
            }

            // If the requested type was filtered out or is not offered, the first remaining entry
            // is used. For example asking for OAuth with [Windows, Basic] gives Windows. The
            // filtered list must therefore be non-empty.
            var selection = AuthenticationTypes[0]; // pick first authentication type as default
            foreach (var entry in AuthenticationTypes)
            {
                if (entry.ConnectionType.Equals(authenticationType))
                {
                    selection = entry;
                    break;
                }
            }

            SelectedAuthenticationInfo = selection;
        }

        /// <summary>
        /// Update progress bar with text.
        /// </summary>
        /// <param name="progress">Percent complete.</param>
        /// <param name="text">Text to show in progress bar.</param>
        public void UpdateProgress(double progress, string text)
        {
            // Forwards with StatusMessageType.None, so the text is reported with no message type.
            UpdateProgress(progress, text, StatusMessageType.None);
        }

        private void Cancel()
        {
            // The active token cache is dropped on every cancel, whether or not an attempt is
            // running.
            LoginWorker.ForceClearTokenCacheIfSet();

            if (_isConnecting)
            {
                _loginWorker.CancelConnection();
                // Null progress selects the private double? overload and reports no percentage.
                UpdateProgress(null, resources.Strings.LoginCancelling, StatusMessageType.None);
            }

            // Resets the inputs and token source, then raises CancelRequested for the host.
            SendErrorToUI(string.Empty);
            FireCancelEvent();
        }

        private void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void FireCancelEvent()
        {
            if (CancelRequested != null)
            {
                CancelRequested(this, new EventArgs());
            }
        }

        /// <summary>
        /// Update progress bar with text and color.
        /// </summary>
        /// <param name="progress">Percent complete.</param>
        /// <param name="text">Text to show in progress bar.</param>
        /// <param name="messageType">Message type. Decides text color.</param>
        private void UpdateProgress(double? progress, string text, StatusMessageType messageType)
        {
            // Copying the delegate keeps the null check and the call on the same handler list if a
            // subscriber detaches in between.
            var handler = StatusChanged;
            if (handler != null)
            {
                handler(this, new LoginStatusEventArgs { Progress = progress, Message = text, StatusMessageType = messageType });
            }
        }

        private void UpdateControls(bool enable)
        {
            // CancelEnabled is not touched here; Connect and SendErrorToUI set it separately.
            AuthenticationTypesEnabled = enable;
            UserNameEnabled = enable;
            PasswordEnabled = enable;
            ConnectEnabled = enable;
        }
    }
}
