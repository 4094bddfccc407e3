/*
 * View model for a server login dialog that mirrors a UIConnectionInfo into bindable values with
 * enabled, focus and visibility flags. Property setters cascade: choosing an authentication type
 * resets the user name, the user name looks up a stored password and sets RememberPassword, and
 * RememberPassword sets whether auto-login may be ticked. Connect copies the edited values back
 * into the UIConnectionInfo, wraps them in a ConnectionInfo and starts a LoginWorker. The worker's
 * start, connect, cancel and error events disable or re-enable the controls and are re-raised as
 * this model's events. _isConnecting is set by Connect and cleared by the handlers, and Cancel
 * uses it to decide whether a worker is running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Common;
using VideoOS.UI.Common.WPF.Helpers;
using VideoOS.UI.Common.WPF.LoginDialog.resources;

namespace VideoOS.UI.Common.WPF.LoginDialog
{
    /// <summary>
    /// ServerLoginModel
    /// </summary>
    public class ServerLoginModel : ISubViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Source of the initial values and target of Connect; set by both constructors and
        /// dereferenced without null checks, starting with Initialize.
        /// </summary>
        internal UIConnectionInfo UiConnectionInfo { get; set; }


        #region Xvalues

        /// <summary>
        /// These enabled flags start true, so controls are usable until Initialize, DisableControls
        /// or a setter cascade changes them.
        /// </summary>
        private bool _selectedServerAddressEnabled = true;
        private bool _selectedAuthenticationInfoEnabled = true;

        private bool _usernameEnabled = true;
        private bool _passwordEnabled = true;
        private bool _rememberPasswordEnabled = true;
        private bool _autoLoginEnabled = true;

        #endregion

        #region Dependency properties
        /// <summary>
        /// Ensures that the user name contains a domain suffix
        /// </summary>
        public bool EnsureDomain { get; set; }

        /// <summary>
        /// Only the first entry of ServerTypeCollection is used, so the collection must hold at
        /// least one.
        /// </summary>
        internal ServerType SelectedServerType
        {
            get { return UiConnectionInfo.ServerTypeCollection[0]; }
        }

        /// <summary>
        /// Calls ValidateAndCollect on every read, so Initialize's two reads and each SetFocus run
        /// that check again.
        /// </summary>
        private DialogLoginControls ControlToFocus
        {
            get { return UiConnectionInfo.ValidateAndCollect(); }
        }

        public string DialogTitle
        {
            get
            {
                return Strings.LoginDialogTitle;
            }
        }

        public Visibility ConnectButtonVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// False until Connect has built a ConnectionInfo; afterwards it reflects that object's
        /// IsCanceled flag, which Cancel sets.
        /// </summary>
        public bool IsCanceling
        {
            get { return _connectionInfo != null ? _connectionInfo.IsCanceled : false; }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<string> ServerAddresses
        {
            get
            {
                SortedList<string, string> sortedList = new SortedList<string, string>();

                foreach (string serverAddress in UiConnectionInfo.ServerAddressHistory.OrderBy(sa => sa))
                {
                    if (serverAddress != null)
                    {
                        string sa = serverAddress;
                        // index > 0 means "://" is not at position 0; the text after it starts at
                        // index + 3.
                        int index = serverAddress.IndexOf("://", StringComparison.Ordinal);
                        if (index > 0)
                            sa = serverAddress.Substring(index + 3, serverAddress.Length - index - 3);

                        if (sa.EndsWith("/", true, CultureInfo.CurrentUICulture))
                            sa = sa.Remove(sa.Length - 1, 1);

                        if (sa.EndsWith(":80", true, CultureInfo.CurrentUICulture))
                            sa = sa.Remove(sa.Length - 3, 3);

                        // SortedList.Add throws ArgumentException for a key already present, so
                        // entries that trim to the same text appear once.
                        try { sortedList.Add(sa, sa); }
                        catch (ArgumentException) { }; // Ignore double entries
                    }
                }

                return new System.Collections.ObjectModel.ReadOnlyCollection<string>(sortedList.Values);
            }
        }
        string _selectedServerAddress;
        public string SelectedServerAddress
        {
            get { 
                string serverAddress = _selectedServerAddress.Replace("http://", ""); 
                if (serverAddress.EndsWith("/", true, CultureInfo.CurrentUICulture))
                {
                    serverAddress = serverAddress.Remove(serverAddress.Length - 1, 1);
                }
                return serverAddress;
            }

            set
            {
                _selectedServerAddress = value;
            }
        }

        public bool SelectedServerAddressEnabled
        {
            get { return _selectedServerAddressEnabled; }
            set
            {
                _selectedServerAddressEnabled = value;
                FirePropertyChanged("SelectedServerAddressEnabled");
            }
        }

        bool _selectedServerAddressIsFocused;
        public bool SelectedServerAddressIsFocused
        {
            get { return _selectedServerAddressIsFocused; }
            set
            {
                _selectedServerAddressIsFocused = value;
                FirePropertyChanged("SelectedServerAddressIsFocused");
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes
        {
            get
            {
                return SelectedServerType.AuthenticationTypes;
            }
        }

        AuthenticationInfo _selectedAuthenticationInfo;
        public AuthenticationInfo SelectedAuthenticationInfo
        {
            get { return _selectedAuthenticationInfo; }
            set
            {
                // Assigned before anything else because the UserName and RememberPassword setters
                // called below read SelectedAuthenticationInfo.Type.
                _selectedAuthenticationInfo = value; 

                // Resetting UserName from the stored value also runs a password lookup for the new
                // type and recomputes the domain text.
                UserName = UiConnectionInfo.UserName;
                UserNameEnabled = value.SupportUserName;

                //WindowsDefault => Use current user;
                if(value.Type==AuthenticationType.WindowsDefault)
                {
                    // For WindowsDefault the current Windows account name is shown; the password
                    // the UserName setter may have found is then cleared and remember/auto-login
                    // are unticked, while the auto-login checkbox stays enabled.
                    UserName = WindowsIdentity.GetCurrent().Name;
                    Password = string.Empty;
                    RememberPassword = false;
                    AutoLogin = false;
                    AutoLoginEnabled = true;
                }
                else
                {
                    //Others try to find password;
                    Password = UiConnectionInfo.TryFindPassword(UserName, value.Type);

                    if (String.IsNullOrEmpty(Password))
                        RememberPassword = false;
                    else
                        RememberPassword = true;
                }                

                RememberPasswordEnabled = value.SupportPassword;
                
                PasswordEnabled = value.SupportPassword;
                // Basic authentication hides the domain line; UpdateDomainNameInfo also empties
                // its text for that case.
                DomainVisibility = value.Type == AuthenticationType.Basic ? Visibility.Collapsed : Visibility.Visible;

                UpdateDomainNameInfo();
                FirePropertyChanged("SelectedAuthenticationType");
            }
        }

        public bool SelectedAuthenticationInfoEnabled
        {
            get { return _selectedAuthenticationInfoEnabled; }
            set
            {
                _selectedAuthenticationInfoEnabled = value;
                FirePropertyChanged("SelectedAuthenticationInfoEnabled");
            }
        }
        bool _selectedAuthenticationIsFocused;
        public bool SelectedAuthenticationIsFocused
        {
            get { return _selectedAuthenticationIsFocused; }
            set
            {
                _selectedAuthenticationIsFocused = value;
                FirePropertyChanged("SelectedAuthenticationIsFocused");
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<string> UserNames
        {
            get
            {
                // Need to convert list to string array to prevent problems with edit controls in history lists
                List<string> userNameHistory = new List<string>();

                // Copies the keys of the history dictionary in its enumeration order; the values
                // are not used here.
                foreach (string userhist in UiConnectionInfo.UserNameHistory.Keys)
                {
                    userNameHistory.Add(userhist);
                }

                return new System.Collections.ObjectModel.ReadOnlyCollection<string>(userNameHistory);
            }
        }

        string _username;
        public string UserName
        {
            get { return _username; }
            set
            {
                // Each change looks up a stored password for this name and the current
                // authentication type: a hit fills Password and ticks RememberPassword, a miss
                // clears both. SelectedAuthenticationInfo must already be set.
                _username = value;
                string pw = UiConnectionInfo.TryFindPassword(UserName, SelectedAuthenticationInfo.Type);
                if (String.IsNullOrEmpty(pw))
                {
                    Password = string.Empty;
                    RememberPassword = false;
                }
                else
                {
                    Password = pw;
                    RememberPassword = true;
                }
                UpdateDomainNameInfo();
                FirePropertyChanged("UserName");
            }
        }

        public bool UserNameEnabled
        {
            get { return _usernameEnabled; }
            set
            {
                _usernameEnabled = value;
                FirePropertyChanged("UserNameEnabled");
            }
        }
        bool _userNameIsFocused;
        public bool UserNameIsFocused
        {
            get { return _userNameIsFocused; }
            set
            {
                _userNameIsFocused = value;
                FirePropertyChanged("UserNameIsFocused");
            }
        }

        string _password;
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                FirePropertyChanged("Password");
            }
        }

        public bool PasswordEnabled
        {
            get { return _passwordEnabled; }
            set
            {
                _passwordEnabled = value;
                FirePropertyChanged("PasswordEnabled");
            }
        }

        bool _passwordIsFocused;
        public bool PasswordIsFocused
        {
            get { return _passwordIsFocused; }
            set
            {
                _passwordIsFocused = value;
                FirePropertyChanged("PasswordIsFocused");
            }
        }

        string _domain;
        public string Domain
        {
            get { return _domain; }
            set
            {
                _domain = value;
                FirePropertyChanged("Domain");
            }
        }

        Visibility _domainVisibility;
        public Visibility DomainVisibility
        {
            get { return _domainVisibility; }
            set
            {
                _domainVisibility = value;
                FirePropertyChanged("DomainVisibility");
            }
        }

        /// <summary>
        /// Define if the password should be persisted
        /// </summary>
        bool _rememberPassword;
        public bool RememberPassword
        {
            get { return _rememberPassword; }
            set
            {
                _rememberPassword = value;

                //AutoLoginEnabled == Remember password;
                //Uset Win Auth, not need to wary about remember password;
                if (SelectedAuthenticationInfo.Type != AuthenticationType.WindowsDefault)
                {
                    AutoLoginEnabled = RememberPassword;

                    if (!AutoLoginEnabled)
                        AutoLogin = false;
                }

                FirePropertyChanged("RememberPassword");
            }
        }
        public bool RememberPasswordEnabled
        {
            get { return _rememberPasswordEnabled; }
            set
            {
                _rememberPasswordEnabled = value;
                FirePropertyChanged("RememberPasswordEnabled");
            }
        }
        /// <summary>
        /// Visibility backing fields start at Visible, the enum's zero value; Initialize collapses
        /// them only when UiConnectionInfo says the option is not shown.
        /// </summary>
        Visibility _rememberPasswordVisibility;
        public Visibility RememberPasswordVisibility
        {
            get { return _rememberPasswordVisibility; }
            set
            {
                _rememberPasswordVisibility = value;
                FirePropertyChanged("RememberPasswordVisibility");
            }
        }

        /// <summary>
        /// Define if autologin is enabled
        /// </summary>
        bool _autoLogin;
        public bool AutoLogin
        {
            get { return _autoLogin; }
            set
            {
                _autoLogin = value;
                FirePropertyChanged("AutoLogin");
            }
        }
        public bool AutoLoginEnabled
        {
            get { return _autoLoginEnabled; }
            set
            {
                _autoLoginEnabled = value;
                FirePropertyChanged("AutoLoginEnabled");
            }
        }

        /// <summary>
        /// Determins if the AutoLogin checkbox should be visible 
        /// </summary>
        Visibility _autoLoginVisibility;
        public Visibility AutoLoginVisibility
        {
            get { return _autoLoginVisibility; }
            set
            {
                _autoLoginVisibility = value;
                FirePropertyChanged("AutoLoginVisibility");
            }
        }

        #endregion

        #region ISubViewModel

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<ConnectEventArgs> ConnectCompleted;
        public event EventHandler<ConnectionErrorEventArgs> ErrorOccurred;
        public event EventHandler<CancelingEventArgs> Canceling;
        public event EventHandler CancelCompleted;

        public ServerLoginModel()
        {
            // The cast selects the UIConnectionInfo constructor overload that takes a
            // LoginCallback, passing no callback.
            UiConnectionInfo = new UIConnectionInfo((LoginCallback)null);
            Initialize();
        }

        public ServerLoginModel(UIConnectionInfo uiConnectionInfo)
        {
            UiConnectionInfo = uiConnectionInfo;

            Initialize();
        }

        public void Connect()
        {
            try
            {
                string serverAddressInput = SelectedServerAddress;

                //if serverAddressInput is not contains "://"
                //means it is an domain name or an IP address;
                //Need to add client protocol "Http://"
                if (!serverAddressInput.Contains("://"))
                {
                    serverAddressInput = "http://" + serverAddressInput;
                }
                UiConnectionInfo.ServerTypeId = SelectedServerType.ServerTypeId;
                // An address that cannot form a Uri throws UriFormatException here, which is
                // handled below.
                UiConnectionInfo.ServerAddress = new Uri(serverAddressInput);
                UiConnectionInfo.AuthenticationType = SelectedAuthenticationInfo.Type;
                UiConnectionInfo.UserName = UserName;
                UiConnectionInfo.Password = Password;
                UiConnectionInfo.PersistPassword = RememberPassword;
                UiConnectionInfo.AutoLogin = AutoLogin;

                if (EnsureDomain && UiConnectionInfo.AuthenticationType == AuthenticationType.Windows)
                {
                    if (!UiConnectionInfo.UserName.Contains("\\"))
                    {
                        //Try to find windows domain name;
                        string domainName = TryGetDomainName();

                        //Build a user name input;
                        //If found domain name, use found domain;
                        //Else only "usename";
                        //May result "UiConnectionInfo.UserName";
                        string userName = BuildUserNameInput(domainName);
                        UiConnectionInfo.UserName = userName;
                    }
                }
                // Built only after every value has been copied in; a UIConnectionInfoException
                // from any step in this block is reported and no worker is started.
                _connectionInfo = new ConnectionInfo(UiConnectionInfo);
            }
            catch (UriFormatException)
            {
                // A malformed address is reported with the URIError text and focus moves to the
                // address box; _isConnecting stays false.
                FireErrorOccurred(new ConnectionErrorEventArgs(new UIConnectionInfoException(Strings.URIError), null));
                SelectedServerAddressIsFocused = true;
                return;
            }
            catch (UIConnectionInfoException ucex)
            {
                FireErrorOccurred(new ConnectionErrorEventArgs(ucex, null));
                return;
            }

            // Set only after setup succeeded, so Cancel calls into the worker only once one
            // exists.
            this._isConnecting = true;
            CultureInfo currentCulture = CultureInfo.CurrentUICulture;

            // The worker receives the calling thread's UI culture along with the callback and
            // connection info; handlers are attached before OpenConnectionAsync so none of its
            // events are missed.
            _loginWorker = new LoginWorker(UiConnectionInfo.LoginCallback, _connectionInfo, currentCulture);
            _loginWorker.Start += StartHandler;
            _loginWorker.Connect += ConnectHandler;
            _loginWorker.Cancel += CancelHandler;
            _loginWorker.Error += ErrorHandler;
            _loginWorker.OpenConnectionAsync();
        }

        public void Cancel()
        {
            // With nothing running, Cancel only raises Canceling with IsConnecting false;
            // otherwise it stops the worker and marks the ConnectionInfo canceled, which
            // IsCanceling then reports.
            bool canceling = _isConnecting;

            if (canceling)
            {
                _loginWorker.CancelConnection();
                _connectionInfo.IsCanceled = true;
            }

            FireCancelling(canceling);
        }

        #endregion
        #region ISubViewModel event handlers
        void StartHandler(object sender, EventArgs e)
        {
            DisableControls();
        }

        void ConnectHandler(object sender, ConnectEventArgs e)
        {
            // Any failure while saving the connection settings is swallowed so ConnectCompleted is
            // still raised.
            try
            {
                if (UiConnectionInfo != null)
                    UiConnectionInfo.SaveToFile();
            }
            catch
            {
                // Ignore
            }

            FireConnectCompleted(e);
            // Cleared only after subscribers to the completion event have run; the cancel and
            // error handlers follow the same order.
            _isConnecting = false;
        }

        void CancelHandler(object sender, EventArgs e)
        {
            EnableControls();
            FireCancelCompleted();
            _isConnecting = false;
        }

        void ErrorHandler(object sender, ConnectionErrorEventArgs e)
        {
            EnableControls();
            FireErrorOccurred(e);
            _isConnecting = false;

            // Focus goes to whichever field ValidateAndCollect points at, so the user lands on the
            // value to correct.
            SetFocus();
        }

        #endregion

        #region Private methods

        private void DisableControls()
        {
            // All six enabled flags are cleared together while the worker runs; EnableControls
            // restores them.
            bool disable = false;

            SelectedAuthenticationInfoEnabled = disable;
            SelectedServerAddressEnabled = disable;
            UserNameEnabled = disable;
            PasswordEnabled = disable;
            RememberPasswordEnabled = disable;
            AutoLoginEnabled = disable;
        }

        private void EnableControls()
        {
            SelectedServerAddressEnabled = true;

            // Reselecting reruns the SelectedAuthenticationInfo setter, which resets UserName from
            // UiConnectionInfo.UserName, the value Connect wrote, and redoes the password lookup.
            SelectAuthenticationType(UiConnectionInfo.AuthenticationType);

            // The authentication selector is enabled only when there is more than one type to
            // choose from.
            SelectedAuthenticationInfoEnabled = AuthenticationTypes.Count > 1;
            UserNameEnabled = SelectedAuthenticationInfo.SupportUserName;
            PasswordEnabled = SelectedAuthenticationInfo.SupportPassword;
            RememberPasswordEnabled = SelectedAuthenticationInfo.SupportPassword;

            // Set last, so auto-login is enabled whatever the RememberPassword cascade during
            // reselection left.
            AutoLoginEnabled = true;
        }

        private void UpdateDomainNameInfo()
        {
            if (SelectedAuthenticationInfo.Type != AuthenticationType.Basic)
            {
                string domainName = GetDomainNameFromUsrName(UserName);
                string info = String.Format(CultureInfo.CurrentUICulture,
                                            "{0}: {1}", Strings.DomainInfo, domainName);
                Domain = info;
            }
            else
            {
                Domain = "";
            }
        }


        private static string GetDomainNameFromUsrName(string userName)
        {
            string domainName;

            if (!string.IsNullOrWhiteSpace(userName))
            {
                //if user name has an "\\" suffix
                //means, "DomainName\\UserName"
                int index = userName.IndexOf("\\", StringComparison.CurrentCultureIgnoreCase);

                if (index > 0)
                    domainName = userName.Substring(0, index); //DomainName
                else //Not find "\" suffix, user input "UserName"
                    domainName = TryGetDomainName();//Try get domain name;
            }
            else //user name is "null/Empty/white space"
                domainName = TryGetDomainName();//Try get domain name;

            return domainName;
        }

        /// <summary>
        /// Returns Environment.UserDomainName, or null when reading it throws
        /// PlatformNotSupportedException or InvalidOperationException.
        /// </summary>
        internal static string TryGetDomainName()
        {
            string domainName = null;

            try
            {
                domainName = Environment.UserDomainName;
            }
            catch (PlatformNotSupportedException)
            {
                domainName = null;
            }
            catch (InvalidOperationException)
            {
                domainName = null;
            }

            return domainName;
        }

        /// <summary>
        /// Only a null or empty domain leaves the name unchanged; any other domain text is joined
        /// to UiConnectionInfo.UserName with a backslash.
        /// </summary>
        internal string BuildUserNameInput(string domainName)
        {
            string userName;

            //If domain name is null/empty/white space
            //Return original uer name;
            if (String.IsNullOrEmpty(domainName))
                userName = UiConnectionInfo.UserName;
            else
                userName = domainName + "\\" + UiConnectionInfo.UserName;

            return userName;
        }

        internal void SelectAuthenticationType(AuthenticationType authenticationType)
        {
            // Unknown falls back to the server type's default; if no listed entry matches, the
            // first one is used, so AuthenticationTypes must not be empty.
            if (authenticationType == AuthenticationType.Unknown)
            {
                authenticationType = SelectedServerType.DefaultAuthenticationType;
            }

            AuthenticationInfo firstAuthenticationInfo = AuthenticationTypes[0];

            foreach (AuthenticationInfo ai in AuthenticationTypes)
            {
                if (ai.Type.Equals(authenticationType))
                {
                    firstAuthenticationInfo = ai;
                    break;
                }
            }

            // Assigning through the property runs its setter cascade over user name, password,
            // remember flag and domain text.
            SelectedAuthenticationInfo = firstAuthenticationInfo;
        }

        private void Initialize()
        {
            SelectAuthenticationType(UiConnectionInfo.AuthenticationType);

            // A missing address becomes "" so the SelectedServerAddress getter always has a string
            // to work on.
            SelectedServerAddress = (UiConnectionInfo.ServerAddress == null)
                                       ? ""
                                       : UiConnectionInfo.ServerAddress.ToString();
            // The UserName setter runs its own password lookup, so the stored Password is assigned
            // afterwards to take its place.
            UserName = UiConnectionInfo.UserName;
            Password = UiConnectionInfo.Password;
            PasswordEnabled = SelectedAuthenticationInfo.SupportPassword;

            // When the option is hidden it is forced off, disabled and collapsed; its setter also
            // adjusts AutoLoginEnabled for non-WindowsDefault types before the auto-login options
            // are applied below.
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
                AutoLogin = UiConnectionInfo.AutoLogin;
            }
            else
            {
                AutoLogin = false;
                AutoLoginEnabled = false;
                AutoLoginVisibility = Visibility.Collapsed;
            }

            UpdateDomainNameInfo();
            SetFocus();

            // Auto-login is ticked at start only when ValidateAndCollect reports no field needing
            // input and UiConnectionInfo does not disable it; this replaces the value set above.
            if (ControlToFocus == DialogLoginControls.None)
                AutoLogin = UiConnectionInfo.AutoLogin && !UiConnectionInfo.DisableAutoLogin;
        }

        private void SetFocus()
        {
            // None, or any other value, sets no focus flag.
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
                default:
                    break;
            }
        }

        #endregion

        #region Event firing methods
        /// <summary>
        /// Both are replaced on each Connect and stay null until the first one; Cancel touches
        /// _loginWorker only while _isConnecting is true.
        /// </summary>
        ConnectionInfo _connectionInfo;
        LoginWorker _loginWorker;

        /// <summary>
        /// The names passed must match the property names the view binds to for the update to reach
        /// it.
        /// </summary>
        void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        void FireConnectCompleted(ConnectEventArgs e)
        {
            if (ConnectCompleted != null)
                ConnectCompleted(this, e);
        }

        void FireCancelCompleted()
        {
            if (CancelCompleted != null)
                CancelCompleted(this, EventArgs.Empty);
        }

        void FireErrorOccurred(ConnectionErrorEventArgs e)
        {
            if (ErrorOccurred != null)
                ErrorOccurred(this, e);
        }

        /// <summary>
        /// isConnecting tells subscribers whether a running connection attempt was stopped or
        /// nothing was running.
        /// </summary>
        void FireCancelling(bool isConnecting)
        {
            if (Canceling != null)
                Canceling(this, new CancelingEventArgs(isConnecting));
        }
        #endregion

        bool _isConnecting;
    }
}
