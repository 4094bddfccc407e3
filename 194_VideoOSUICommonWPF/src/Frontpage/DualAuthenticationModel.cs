/*
 * Collects an authentication type, user name and password from a bound view, writes them into the
 * UIConnectionInfo passed in, and runs a LoginWorker with that information. Results come back
 * through events: StatusChanged for progress and errors, ConnectCompleted on success and
 * CancelRequested on cancel. The constructor resets the connection info to Simple authentication
 * with no stored credentials. UpdateControls switches all inputs together: they are disabled when
 * Connect starts and re-enabled on a validation failure or a login error. Connect, Cancel and the
 * worker callbacks share _isConnecting and _loginWorker, and each Connect disposes the previous
 * worker before creating a new one.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Common.Definition;
using VideoOS.Common;
using VideoOS.Common.Login;
using DialogLoginResult = VideoOS.Common.Login.DialogLoginResult;
using VideoOS.UI.Common.WPF.Frontpage.resources;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Security;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    public class DualAuthenticationModel : ISubViewModel, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Worker for the current attempt; it is replaced after Dispose on each Connect and
        /// released in Dispose(true).
        /// </summary>
        private LoginWorker<IOnlineConnectionInfo> _loginWorker;
        /// <summary>
        /// Set when a worker is started and cleared by its Connect or Error callback; Cancel calls
        /// CancelConnection only while this is true.
        /// </summary>
        private bool _isConnecting;

        private string _requestingUser;

        private AuthenticationInfo _selectedAuthenticationInfo;
        private bool _authenticationTypesEnabled;

        private string _domain;
        private string _userName;
        private bool _userNameEnabled;

        private SecureString _password;
        private bool _passwordEnabled;

        /// <summary>
        /// Starts false; the constructor's UpdateControls(true) turns it on.
        /// </summary>
        private bool _connectEnabled = false;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<StatusEventArgs> StatusChanged;

        public event EventHandler CancelRequested;

        public event EventHandler<ConnectEventArgs> ConnectCompleted;

        public event EventHandler CloseRequested;

        public event EventHandler Completed;

        public ICommand ConnectCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Destructor
        /// </summary>
        ~DualAuthenticationModel()
        {
            // The finalizer passes false, so the login worker is not touched on this path.
            Dispose(false);
        }
        
        public DualAuthenticationModel(UIConnectionInfo uiConnectionInfo, string requestingUser)
        {
            // Both commands ignore their parameter and call the matching private or public method.
            ConnectCommand = new DelegateCommand(_ => Connect());
            CancelCommand = new DelegateCommand(_ => Cancel());

            UiConnectionInfo = uiConnectionInfo;
            // Clears any stored credentials and forces Simple authentication with auto-login off
            // before the form is shown.
            UiConnectionInfo.AuthenticationType = AuthenticationType.Simple;
            UiConnectionInfo.AutoLogin = false;
            UiConnectionInfo.Password = string.Empty;
            UiConnectionInfo.PersistPassword = false;
            UiConnectionInfo.UserName = string.Empty;

            // Runs after UiConnectionInfo is assigned, because the type list comes from its
            // ServerTypeCollection[0]; it also sets SelectedAuthenticationInfo, whose Type the
            // UserName setter reads.
            SelectAuthenticationType(AuthenticationType.Simple);

            RequestingUser = requestingUser;
            // Enables every input at once, including Connect, which starts disabled.
            UpdateControls(true);
        }

        public string RequestingUser
        {
            get => _requestingUser;
            set
            {
                if (_requestingUser != value)
                {
                    _requestingUser = value;
                    FirePropertyChanged(nameof(RequestingUser));
                }
            }
        }

        /// <summary>
        /// Only the first server type's list is used, so ServerTypeCollection must have at least
        /// one entry.
        /// </summary>
        public ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes =>
            UiConnectionInfo.ServerTypeCollection[0].AuthenticationTypes;

        public AuthenticationInfo SelectedAuthenticationInfo
        {
            get => _selectedAuthenticationInfo;

            set
            {
                _selectedAuthenticationInfo = value;
                // Domain is derived from the current name before the name itself is rewritten for
                // the new type.
                Domain = ServerLoginModelHelper.GetDomainNameInfo(UserName, SelectedAuthenticationInfo.Type);
                if (value.Type == AuthenticationType.Windows)
                {
                    UserName = ServerLoginModelHelper.RemoveDomainFromUserName(UserName);
                }
                else if (value.Type == AuthenticationType.Simple)
                {
                    // Example: "bob" becomes the helper's domain for "bob", a backslash, then
                    // "bob"; the setter below then recomputes Domain.
                    UserName = $"{ServerLoginModelHelper.GetDomainNameFromUsrName(UserName)}\\{UserName}";
                }
                // Raised under the name SelectedAuthenticationType rather than this property's own
                // name.
                FirePropertyChanged("SelectedAuthenticationType");
            }
        }

        public bool AuthenticationTypesEnabled
        {
            get => _authenticationTypesEnabled;
            set
            {
                if (_authenticationTypesEnabled != value)
                {
                    _authenticationTypesEnabled = value;
                    FirePropertyChanged(nameof(AuthenticationTypesEnabled));
                }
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

        public string UserName
        {
            get => _userName;
            set
            {
                if (_userName != value)
                {
                    _userName = value;
                    // Every real change of the name re-derives Domain using the currently selected
                    // type.
                    Domain = ServerLoginModelHelper.GetDomainNameInfo(UserName, SelectedAuthenticationInfo.Type);
                    FirePropertyChanged(nameof(UserName));
                }
            }
        }

        public bool UserNameEnabled
        {
            get => _userNameEnabled;
            set
            {
                if (_userNameEnabled != value)
                {
                    _userNameEnabled = value;
                    FirePropertyChanged(nameof(UserNameEnabled));
                }
            }
        }

        public SecureString Password
        {
            get => _password;
            set
            {
                if (_password != value)
                {
                    _password = value;
                    FirePropertyChanged(nameof(Password));
                }
            }
        }

        public bool PasswordEnabled
        {
            get => _passwordEnabled;
            set
            {
                if (_passwordEnabled != value)
                {
                    _passwordEnabled = value;
                    FirePropertyChanged(nameof(PasswordEnabled));
                }
            }
        }

        public bool ConnectEnabled
        {
            get => _connectEnabled;
            set
            {
                if (_connectEnabled != value)
                {
                    _connectEnabled = value;
                    FirePropertyChanged(nameof(ConnectEnabled));
                }
            }
        }

        public int HelpTagId => 52;

        /// <summary>
        /// Fixed values: no auto-login, never reported as canceling, progress bar and close button
        /// shown.
        /// </summary>
        public bool IsCanceling => false;

        public bool AutoLogin => false;

        public bool ProgressbarVisible => true;

        public bool CloseXButtonVisible => true;

        public bool PoweredByCalbeviaVisible => false;

        /// <summary>
        /// Each read creates a new control instance bound to this model.
        /// </summary>
        public UserControl View => new DualAuthenticationControl { DataContext = this };

        public UIConnectionInfo UiConnectionInfo { get; }

        /// <summary>
        /// Copies the form into UiConnectionInfo, then starts a fresh LoginWorker. The outcome
        /// arrives later through ConnectCompleted_LoginWorker or ErrorOccurred_LoginWorker, not as
        /// a return value.
        /// </summary>
        public void Connect()
        {
            try
            {
                // Inputs are locked before the values are copied, so they cannot change during the
                // attempt.
                UpdateControls(false);
                UpdateProgress(0, string.Empty);

                UiConnectionInfo.AuthenticationType = SelectedAuthenticationInfo.Type;
                UiConnectionInfo.UserName = UserName;
                // The password leaves SecureString form here and is stored as a plain string on
                // the connection info.
                UiConnectionInfo.Password = SecureStringUtil.DecryptSecureString(Password);
                UiConnectionInfo.LoginProviderId = SelectedAuthenticationInfo.LoginProviderId;

                if (UiConnectionInfo.AuthenticationType == AuthenticationType.Simple)
                {
                    // Example: "bob" gets a domain from TryGetDomainName joined by
                    // BuildUserNameInput, while "CORP\bob" or "bob@corp" pass through unchanged.
                    if (!UiConnectionInfo.UserName.Contains("\\") && !UiConnectionInfo.UserName.Contains("@"))
                    {
                        // When using basic, we need to prefill the domain in case the user did not add a backslash in the user name
                        string userName = ServerLoginModelHelper.BuildUserNameInput(
                            ServerLoginModelHelper.TryGetDomainName(), UserName);
                        UiConnectionInfo.UserName = userName;
                    }
                }
            }
            catch(UriFormatException) { return; }
            catch (UIConnectionInfoException ex)
            {
                // A validation failure from the connection info is shown as an error status, and
                // no worker is started.
                UpdateProgress(0, ex.Message, StatusMessageType.Error);
                return;
            }
            catch (NullReferenceException ex)
            {
                // A null user name shows the localized UserNameError text; any other null
                // reference shows the raw exception message.
                if (UserName == null)
                {
                    UpdateProgress(0, Strings.UserNameError, StatusMessageType.Error);
                }
                else
                {
                    UpdateProgress(0, ex.Message, StatusMessageType.Error);
                }
                // Re-enables the inputs so the user can correct the form and retry.
                UpdateControls(true);
                return;
            }

            // Set before the worker starts, so a Cancel during the attempt reaches
            // CancelConnection.
            _isConnecting = true;

            // The current UI culture is captured here and passed to the worker.
            var theUICulture = System.Globalization.CultureInfo.CurrentUICulture;

            // Only one worker is kept; the previous attempt's worker is disposed before being
            // replaced.
            if (_loginWorker != null)
            {
                _loginWorker.Dispose();
            }

            _loginWorker = new LoginWorker<IOnlineConnectionInfo>(UiConnectionInfo.AsyncLoginCallback,
                new ConnectionInfo(UiConnectionInfo), theUICulture);
            // Handlers are attached before OpenConnection, so a result raised during that call is
            // not missed.
            _loginWorker.Connect += ConnectCompleted_LoginWorker;
            _loginWorker.Error += ErrorOccurred_LoginWorker;

            _loginWorker.OpenConnection();
        }

        /// <summary>
        /// Unknown maps to the server type's default. A type that is not in the list falls back to
        /// the first entry: for example, if Windows is requested but only Simple is listed, Simple
        /// is selected. AuthenticationTypes[0] throws if the list is empty.
        /// </summary>
        internal void SelectAuthenticationType(AuthenticationType authenticationType)
        {
            if (authenticationType == AuthenticationType.Unknown)
            {
                authenticationType = UiConnectionInfo.ServerTypeCollection[0].DefaultAuthenticationType;
            }
            var authentication = AuthenticationTypes[0];
            foreach (var authInfo in AuthenticationTypes)
            {
                if (authInfo.Type.Equals(authenticationType))
                {
                    authentication = authInfo;
                    break;
                }
            }
            SelectedAuthenticationInfo = authentication;
        }

        /// <summary>
        /// Public form: reports with no message type and never asks the listener to clear the
        /// password.
        /// </summary>
        public void UpdateProgress(double progress, string text)
        {
            UpdateProgress(progress, text, StatusMessageType.None, false);
        }

        /// <summary>
        /// Always raises PropertyChanged, because the new empty SecureString is a different
        /// instance.
        /// </summary>
        public virtual void ClearPassword()
        {
            Password = new SecureString();
        }

        /// <summary>
        /// CancelRequested fires whether or not an attempt is running; CancelConnection is called
        /// only while connecting.
        /// </summary>
        private void Cancel()
        {
            if (_isConnecting)
            {
                _loginWorker.CancelConnection();
                // Passes null progress together with the cancelling text.
                UpdateProgress(null, Strings.LoginCancelling, StatusMessageType.None);
            }

            FireCancelEvent();
        }

        private void FirePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void FireConnectCompleted(ConnectEventArgs e)
        {
            ConnectCompleted?.Invoke(this, e);
        }

        private void FireCancelEvent()
        {
            CancelRequested?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// The clearPassword flag is passed through in LoginStatusEventArgs, and emptying the field
        /// is left to the StatusChanged listener.
        /// </summary>
        private void UpdateProgress(double? progress, string text, StatusMessageType messageType, bool clearPassword = false)
        {
            StatusChanged?.Invoke(this, new LoginStatusEventArgs
            {
                Progress = progress,
                Message = text,
                StatusMessageType = messageType,
                ClearPassword = clearPassword
            });
        }

        /// <summary>
        /// All four flags move together; each setter raises PropertyChanged only on an actual
        /// change.
        /// </summary>
        private void UpdateControls(bool enable)
        {
            AuthenticationTypesEnabled = enable;
            UserNameEnabled = enable;
            PasswordEnabled = enable;
            ConnectEnabled = enable;
        }
        /// <summary>
        /// Re-enables the form and maps the dialog icon to a status type. Warning maps to Warning
        /// and None to None. Question, Information and Error all map to Error, and any other icon
        /// keeps the Error default.
        /// </summary>
        private void ErrorOccurred_LoginWorker(object sender, ConnectionErrorEventArgs e)
        {
            UpdateControls(true);

            var messageType = StatusMessageType.Error;
            switch (e.DialogLoginResult.MessageBoxIcon)
            {
                case WpfMessageBoxImage.None:
                    messageType = StatusMessageType.None;
                    break;
                case WpfMessageBoxImage.Question:
                    messageType = StatusMessageType.Error;
                    break;
                case WpfMessageBoxImage.Warning:
                    messageType = StatusMessageType.Warning;
                    break;
                case WpfMessageBoxImage.Error:
                    messageType = StatusMessageType.Error;
                    break;
                case WpfMessageBoxImage.Information:
                    messageType = StatusMessageType.Error;
                    break;
            }

            // Shows the exception text and forwards the result's ClearPassword flag.
            UpdateProgress(0, e.Exception.Message, messageType, e.DialogLoginResult.ClearPassword);
            _isConnecting = false;
        }

        /// <summary>
        /// On success the event is forwarded and _isConnecting cleared, but the inputs stay
        /// disabled.
        /// </summary>
        private void ConnectCompleted_LoginWorker(object sender, ConnectEventArgs e)
        {
            FireConnectCompleted(e);
            _isConnecting = false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed cleanup runs only when disposing is true. The worker is set to null afterwards,
        /// so a second Dispose does nothing.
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
            }
        }
    }
}
