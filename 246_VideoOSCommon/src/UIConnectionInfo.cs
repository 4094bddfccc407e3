using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Security.Principal;
using System.Windows.Media;
using System.Xml;

namespace VideoOS.Common
{
    /// <summary>
    /// Information about the connection to a server.
    /// This information is, in addition to the server address, also the way to parameter "tune" the login function.
    /// 
    /// You will need to give LoginControl an instance of this object when asking it to Login.
    /// The content can then either be provided by the user or be provisioned by VideoOS based on the metadata found in the server.
    /// This class also handles the setting and retrieving of the information to and from the XML settings file on disk so you will 
    /// only need to create an instance of this class and the XML file will be created and populated by your subsequent calls to 
    /// the SaveToFile() method.
    /// 
    /// UIConnectionInfo is Not thread safe.
    /// </summary>
    public sealed class UIConnectionInfo
    {
        #region Private fields

        /// <summary>
        /// Path of the history file. While it is null or empty, SaveToFile writes nothing.
        /// </summary>
        private string _settingsFile;
        private LoginCallback _loginCallback;
        private ImageSource _logoImage;
        private Collection<ServerType> _serverTypeCollection;
        private Guid _serverTypeId;
        private List<string> _serverAddressHistory;
        private Uri _serverAddress;
        private AuthenticationType _authenticationType;
        private Dictionary<string, string> _userNameHistory;
        private readonly List<string> _unsecureConnectionAllowedUsers = new List<string>();
        private string _userName;
        /// <summary>
        /// Holds only DataProtection output, never clear text. Null and empty both read back as
        /// null through Password, but ValidateAndCollect treats only null as a missing password.
        /// </summary>
        private string _encryptedPassword;
        private bool _persistPassword;
        private bool _autoLogin;
        private bool _disableAutoLogin;
        private bool _showRememberPassword;
        private bool _showAutoLogin;

        #endregion

        /// <summary>
        /// Login callback to be used if making use of <seealso cref="LoginControl.Login(Collection{UIConnectionInfo},LoginCallback)"/>.
        /// </summary>
        public LoginCallback LoginCallback
        {
            get { return _loginCallback; }
        }

        /// <summary>
        /// Login callback that the front page's login worker runs off the UI thread.
        /// </summary>
        public Login.AsyncLoginCallback<Login.IOnlineConnectionInfo> AsyncLoginCallback { get; }

        /// <summary>
        /// True when the login is made by a startup script.
        /// </summary>
        public bool IsScriptLogin { get; set; }

        /// <summary>
        /// True when the user has allowed this login to use an unsecure connection.
        /// </summary>
        public bool AllowUnsecureConnection { get; set; }

        ///<summary>
        /// The logo image to display at the top of the dialog.
        ///</summary>
        ///<value>The logo image. If set to null, default resource will be displayed.</value>
        public ImageSource LogoImage
        {
            get { return _logoImage; }
            set { _logoImage = value; }
        }

        ///<summary>
        ///The Full path-name of a settings file containing the information about the last logged in servers and the prefilled servers shown
        ///in the drop down. The settings will be loaded from the specified file.
        ///</summary>
        public string HistoryFile
        {
            get { return _settingsFile; }
            set
            {
                // Setting the path loads the file at once. If the file does not exist, all current
                // values are kept and no defaults are applied.
                _settingsFile = value;
                LoadFromFile(_settingsFile);
            }
        }

        ///<summary>
        ///List of ServerTypes to be displayed in the dialog. If this list contains more than one entry, the drop down ListBox will be visible.
        ///If a servertype is selected in the list box, the ServerTypeId will correspond with the identifier of the server object.
        ///</summary>
        public Collection<ServerType> ServerTypeCollection
        {
            get { return _serverTypeCollection; }
            set { _serverTypeCollection = value; }
        }

        /// <summary>
        /// Identifier of the external login provider to sign in with, when AuthenticationType is External.
        /// </summary>
        public string LoginProviderId { get; set; }

        /// <summary>
        /// Unique identifier of the server type this connection information is related to.
        /// </summary>
        public Guid ServerTypeId
        {
            get { return _serverTypeId; }
            set { _serverTypeId = value; }
        }

        ///<summary>
        ///List of the addresses
        ///</summary>
        public ReadOnlyCollection<string> ServerAddressHistory
        {
            get
            {
                if (_serverAddressHistory == null)
                {
                    _serverAddressHistory = new List<string>();
                }
                // The wrapper is a live view of the list, so addresses that SaveToStream adds
                // later also appear through an instance obtained earlier.
                return new ReadOnlyCollection<string>(_serverAddressHistory);
            }
        }

        /// <summary>
        /// Gets or sets the server address
        /// </summary>
        public Uri ServerAddress
        {
            get { return _serverAddress; }
            set { _serverAddress = value; }
        }

        ///<summary>
        /// Specifies what the authentication type to be selected when the user is presented with the LoginControl.
        ///</summary>
        ///<value>The type of authentication: Basic, WindowsDefault or WindowsNTLM.</value>
        public AuthenticationType AuthenticationType
        {
            get { return _authenticationType; }
            set { _authenticationType = value; }
        }

        ///<summary>
        ///List of the user names that where selected by the user
        ///</summary>
        public Dictionary<string, string> UserNameHistory
        {
            get
            {
                if (_userNameHistory == null)
                {
                    _userNameHistory = new Dictionary<string, string>();
                }
                // Returns the live dictionary, so caller edits are written by the next save. Keys
                // are user names; values are protected passwords as stored in the file.
                return _userNameHistory;
            }
        }

        /// <summary>
        /// Gets or sets the user name as it was entered in the text box
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// This property should not be accessed directly. 
        /// Please use <see cref="Password"/> instead.
        /// </summary>
        public string EncryptedPassword
        {
            get { return _encryptedPassword; }
        }

        /// <summary>
        /// Gets or sets the password
        /// </summary>
        public string Password
        {
            get
            {
                // Null means no password is stored. An empty string means a stored value that
                // could not be unprotected, so callers can tell the two cases apart.
                if (String.IsNullOrEmpty(_encryptedPassword))
                {
                    return null;
                }
                
                try
                {
                    return DataProtection.Unprotect(_encryptedPassword);
                }
                catch
                {
                    return string.Empty;
                }
            }

            set
            {
                try
                {
                    // Null or empty clears the stored password. If Protect throws, the previous
                    // protected value is kept unchanged.
                    if (!string.IsNullOrEmpty(value))
                    {
                        _encryptedPassword = DataProtection.Protect(value);
                    }
                    else
                    {
                        _encryptedPassword = null;
                    }
                }
                catch
                {
                }
            }
        }

        ///<summary>
        /// Specifies if the Remember password checkbox should be checked at startup of the LoginControl.
        ///</summary>
        public bool PersistPassword
        {
            get { return _persistPassword; }
            set { _persistPassword = value; }
        }

        ///<summary>
        /// Specifies if the Auto login checkbox should be checked at startup of the LoginControl.
        ///</summary>
        public bool AutoLogin
        {
            get { return _autoLogin; }
            set { _autoLogin = value; }
        }

        ///<summary>
        /// Specifies if the LoginControl shall skip the dialog and do auto login without presenting the dialog.
        ///</summary>
        public bool DisableAutoLogin
        {
            get { return _disableAutoLogin; }
            set { _disableAutoLogin = value; }
        }

        ///<summary>
        /// Specifies if the Remember password checkbox should be shown in the LoginControl.
        ///</summary>
        public bool ShowRememberPassword
        {
            get { return _showRememberPassword; }
            set { _showRememberPassword = value; }
        }

        ///<summary>
        /// Specifies if the Auto login checkbox should be shown in the LoginControl.
        ///</summary>
        public bool ShowAutoLogin
        {
            get { return _showAutoLogin; }
            set { _showAutoLogin = value; }
        }

        /// <summary>
        /// Creates a <see cref="UIConnectionInfo"/> object
        /// </summary>
        /// <param name="loginCallback">The login callback that will be used <seealso cref="LoginControl.Login(Collection{UIConnectionInfo},LoginCallback)"/></param>
        public UIConnectionInfo(LoginCallback loginCallback)
        {
            _loginCallback = loginCallback;
            // A single UnknownServerType entry keeps the server type drop down hidden, which is
            // only shown for more than one entry.
            _serverTypeCollection = new Collection<ServerType>(new ServerType[] { new UnknownServerType() });
            SetDefaults();
        }

        /// <summary>
        /// Creates a <see cref="UIConnectionInfo"/> object for the front page's asynchronous login
        /// </summary>
        public UIConnectionInfo(Login.AsyncLoginCallback<Login.IOnlineConnectionInfo> asyncLoginCallback)
            : this((LoginCallback)null)
        {
            AsyncLoginCallback = asyncLoginCallback;
        }

        /// <summary>
        /// Creates a <see cref="UIConnectionInfo"/> object
        /// </summary>
        /// <param name="loginCallback">The login callback that will be used <seealso cref="LoginControl.Login(Collection{UIConnectionInfo},LoginCallback)"/></param>
        /// <param name="serverTypes">An array of <seealso cref="ServerType"/>. If the array contains more than one entry, the server type dropdown list will be visible.
        /// One entry in the array will be selected by default. If ServerTypeId is set the matching entry will be selected; otherwise the entry selected will be the first one.
        /// </param>
        public UIConnectionInfo(LoginCallback loginCallback, ServerType[] serverTypes)
        {
            if (serverTypes == null)
            {
                // Null is rejected, but an empty array is accepted.
                throw new ArgumentNullException("serverTypes");
            }
            // Collection wraps the array without copying it. Changes to the caller's array show
            // through, and Add or Remove on ServerTypeCollection throw because an array has a
            // fixed size.
            _serverTypeCollection = new Collection<ServerType>(serverTypes);
            _loginCallback = loginCallback;
            SetDefaults();
        }

        /// <summary>
        /// Attempt to retrieve the password is the username is found in the authentication dialog history.
        /// This is used when skipping the use of the authentication dialog.
        /// </summary>
        /// <param name="userName">User name as provided from OS or by a previous use of the authentication dialog.</param>
        /// <param name="currentAuthenticationType">Authentication type valid for this retrieval.</param>
        public string TryFindPassword(string userName, AuthenticationType currentAuthenticationType)
        {
            string foundPassword = string.Empty;

            // Always returns empty for WindowsDefault. With history present, userName must not be
            // null because the dictionary lookup rejects a null key.
            if (currentAuthenticationType != AuthenticationType.WindowsDefault)
            {
                if ((_userNameHistory != null) && (_userNameHistory.TryGetValue(userName, out foundPassword)))
                {
                    // On a hit, this overwrites the current protected password, so Password and a
                    // later save both use the stored value.
                    _encryptedPassword = foundPassword;
                    return Password;
                }
                else
                {
                    return string.Empty;
                }
            }
            return string.Empty;
        }

        private void LoadFromFile(string fileName)
        {
            _settingsFile = fileName;
            if ((_settingsFile != null) && (File.Exists(_settingsFile)))
            {
                // Opened read-only. The file is only read here and is never locked for writing.
                using (FileStream stream = new FileStream(_settingsFile, FileMode.Open, FileAccess.Read))
                {
                    XmlReader reader = XmlReader.Create(stream);
                    LoadFromStream(reader);
                }
            }
        }

        private void LoadFromStream(XmlReader reader)
        {
            // Each section below is guarded separately. A failure in lastlogin resets that block
            // to defaults, but the address and user history are still read. Entries are appended
            // to any existing history, so loading the same file twice duplicates the addresses.
            XmlDocument settings = new XmlDocument();

            try
            {
                settings.Load(reader);
            }
            catch
            {
                // After a parse failure the document is empty, so none of the lookups below find
                // anything and the defaults stay.
                SetDefaults();
            }

            try
            {
                XmlNode item = settings.SelectSingleNode("/login/lastlogin/servertype");
                if (item != null)
                {
                    try
                    {
                        _serverTypeId = new Guid(item.InnerText);
                    }
                    catch
                    {
                        // An unreadable GUID only clears the server type; it does not reset the
                        // other values.
                        _serverTypeId = Guid.Empty;
                    }
                }

                item = settings.SelectSingleNode("/login/lastlogin/serveraddress");
                if (item != null)
                {
                    string text = item.InnerText;
                    // A relative or malformed address throws here, and the catch below then resets
                    // every lastlogin value, including those already read.
                    _serverAddress = new Uri(text);
                }

                item = settings.SelectSingleNode("/login/lastlogin/authenticationtype");
                if (item != null)
                {
                    string text = item.InnerText;

                    // The match is on enum names and is case sensitive, so "1" or "basic" is not
                    // defined and falls back to WindowsDefault.
                    if (Enum.IsDefined(typeof(AuthenticationType), text))
                    {
                        _authenticationType = (AuthenticationType)Enum.Parse(typeof(AuthenticationType), text);
                    }
                    else
                    {
                        _authenticationType = AuthenticationType.WindowsDefault;
                    }
                }
                // This check also runs when the element is absent, using the type that was already
                // set. For WindowsDefault the user name comes from the current Windows account,
                // not from the file.
                if (_authenticationType == AuthenticationType.WindowsDefault)
                {
                    _userName = WindowsIdentity.GetCurrent().Name;
                    _encryptedPassword = string.Empty;
                }
                else
                {
                    item = settings.SelectSingleNode("/login/lastlogin/username");
                    if (item != null)
                    {
                        _userName = item.InnerText;
                    }
                }

                item = settings.SelectSingleNode("/login/lastlogin/rememberpassword");
                if (item != null)
                {
                    // Accepts "True" or "False" in any case, which matches what SaveToStream
                    // writes. Any other text throws and resets the whole lastlogin block to
                    // defaults.
                    _persistPassword = Convert.ToBoolean(item.InnerText, CultureInfo.InvariantCulture);
                }

                item = settings.SelectSingleNode("/login/lastlogin/autologin");
                if (item != null)
                {
                    _autoLogin = Convert.ToBoolean(item.InnerText, CultureInfo.InvariantCulture);
                }

                item = settings.SelectSingleNode("/login/lastlogin/showrememberpassword");
                if (item != null)
                {
                    _showRememberPassword = Convert.ToBoolean(item.InnerText, CultureInfo.InvariantCulture);
                }

                item = settings.SelectSingleNode("/login/lastlogin/showautologin");
                if (item != null)
                {
                    _showAutoLogin = Convert.ToBoolean(item.InnerText, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
                SetDefaults();
            }

            try
            {
                if (_serverAddressHistory == null)
                {
                    _serverAddressHistory = new List<string>();
                }

                XmlNodeList nodes = settings.SelectNodes("login/historyaddress/entry");
                if ((nodes != null) && (nodes.Count > 0))
                {
                    foreach (XmlNode node in nodes)
                    {
                        _serverAddressHistory.Add(node.InnerText);
                    }
                }
            }
            catch
            {
            }

            try
            {
                if (_userNameHistory == null)
                {
                    _userNameHistory = new Dictionary<string, string>();
                }

                XmlNodeList users = settings.SelectNodes("login/historyusername/entry");

                if (users.Count > 0)
                {
                    foreach (XmlNode userNode in users)
                    {
                        XmlAttribute userNameAttribute = userNode.Attributes["username"];
                        if (userNameAttribute != null)
                        {
                            XmlAttribute encryptedPasswordAttribute = userNode.Attributes["password"];
                            if (encryptedPasswordAttribute != null)
                            {
                                string uName = userNameAttribute.InnerText;
                                string ePassword = encryptedPasswordAttribute.InnerText;
                                // Entries with an empty user name are skipped, while an empty
                                // password is kept. A duplicate user name makes Add throw, and the
                                // entries after it are then dropped.
                                if (!string.IsNullOrEmpty(uName) && ePassword != null)
                                {
                                    _userNameHistory.Add(uName, ePassword);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            foreach (XmlNode userNode in settings.SelectNodes("login/unsecureconnectionallowed/entry"))
            {
                XmlAttribute userNameAttribute = userNode.Attributes["username"];
                if (userNameAttribute != null && !_unsecureConnectionAllowedUsers.Contains(userNameAttribute.InnerText))
                {
                    _unsecureConnectionAllowedUsers.Add(userNameAttribute.InnerText);
                }
            }
            // Both branches clear the password first. A password is restored from the history only
            // when remember password was stored and the type is not WindowsDefault.
            if (_persistPassword)
            {
                _encryptedPassword = string.Empty;
                TryFindPassword(_userName, _authenticationType);
            }
            else
            {
                _encryptedPassword = string.Empty;
            }
        }

        /// <summary>
        /// Creates or updates an existing settings file with the information supplied in the <see cref="UIConnectionInfo"/>
        /// </summary>
        public void SaveToFile()
        {
            if (string.IsNullOrEmpty(_settingsFile))
            {
                return;
            }
            // The file is written to a temporary file and then moved into place, so a failure
            // while writing leaves the existing history file untouched.
            string path = _settingsFile + ".tmp";

            if (File.Exists(path))
            {
                // Removes a temporary file left behind by an earlier failed save.
                File.Delete(path);
            }

			// Ensure directory exists
		    string dir = Path.GetDirectoryName(path);
			DirectoryInfo dirInfo = new DirectoryInfo(dir);
			if (!dirInfo.Exists)
				dirInfo.Create();

            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
            {
                var setting = new XmlWriterSettings();
                setting.Indent = true;
                XmlWriter writer = XmlWriter.Create(stream, setting);
                // SaveToStream flushes and closes the writer before the stream is disposed, so the
                // temporary file is complete before it is moved.
                SaveToStream(writer);
            }
            if (File.Exists(_settingsFile))
            {
                // File.Move fails when the target exists, so the old file must be deleted first.
                File.Delete(_settingsFile);
            }

            File.Move(path, _settingsFile);
        }

        /// <summary>
        /// Saves the assocaited options to the provided <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="writer">Target for data to be written to.</param>
        public void SaveToStream(XmlWriter writer)
        {
            // Requires ServerAddress to be set and creates missing history collections. This also
            // changes the object: it records the current address and user in the histories and,
            // for WindowsDefault, clears the user name and password.
            writer.WriteStartElement("login");

            writer.WriteStartElement("lastlogin");
            {
                writer.WriteElementString("servertype", _serverTypeId.ToString());
                writer.WriteElementString("serveraddress", _serverAddress.ToString());
                // The enum name is written so that the Enum.IsDefined check on load accepts it.
                writer.WriteElementString("authenticationtype", Enum.GetName(typeof(AuthenticationType), _authenticationType));
                if (_authenticationType == AuthenticationType.WindowsDefault)
                {
                    // For WindowsDefault nothing about the Windows account is stored. The user
                    // name is written empty and rebuilt from the current identity on load.
                    _userName = _encryptedPassword = string.Empty;
                }
                writer.WriteElementString("username", _userName);
                writer.WriteElementString("rememberpassword", _persistPassword.ToString());
                writer.WriteElementString("autologin", _autoLogin.ToString());
                writer.WriteElementString("showrememberpassword", _showRememberPassword.ToString());
                writer.WriteElementString("showautologin", _showAutoLogin.ToString());
            }
            writer.WriteEndElement();

            if (_serverAddressHistory == null) _serverAddressHistory = new List<string>();
            if (_userNameHistory == null) _userNameHistory = new Dictionary<string, string>();
            writer.WriteStartElement("historyaddress");
            {
                if (!_serverAddressHistory.Contains(_serverAddress.ToString()))
                {
                    _serverAddressHistory.Add(_serverAddress.ToString());
                }

                foreach (string addresses in _serverAddressHistory)
                {
                    writer.WriteElementString("entry", addresses);
                }

            }
            writer.WriteEndElement();

            writer.WriteStartElement("historyusername");
            {
                if (_authenticationType != AuthenticationType.WindowsDefault)
                {
                    // A known user's stored entry is not updated here unless remembering is off.
                    // The current user's password is written from the current value only when
                    // PersistPassword is set.
                    if (!_userNameHistory.ContainsKey(_userName))
                    {
                        _userNameHistory.Add(_userName, _persistPassword ? _encryptedPassword : string.Empty);
                    }
                    else if (!_persistPassword)
                    {
                        _userNameHistory[_userName] = string.Empty;
                    }
                }

                foreach (string user in _userNameHistory.Keys)
                {
                    writer.WriteStartElement("entry");
                    writer.WriteAttributeString("username", user);
                    string currentPassword = string.Empty;

                    // Without PersistPassword every entry is written with an empty password, so
                    // the stored passwords are dropped by this save.
                    if (_persistPassword)
                    {
                        if (user.Equals(_userName))
                        {
                            currentPassword = _encryptedPassword;
                        }
                        else
                        {
                            _userNameHistory.TryGetValue(user, out currentPassword);
                        }
                    }

                    if (_authenticationType == AuthenticationType.WindowsDefault)
                    {
                        // For WindowsDefault, stored passwords are written back unchanged whether
                        // or not PersistPassword is set.
                        _userNameHistory.TryGetValue(user, out currentPassword);
                    }

                    writer.WriteAttributeString("password", currentPassword);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("unsecureconnectionallowed");
            foreach (string user in _unsecureConnectionAllowedUsers)
            {
                writer.WriteStartElement("entry");
                writer.WriteAttributeString("username", user);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            // The writer is closed here, so callers cannot write to it after this call.
            writer.Close();
        }

        private static UIConnectionInfo LoadHistoryFile(string historyFile)
        {
            var info = new UIConnectionInfo((LoginCallback)null) { HistoryFile = historyFile };
            // Without a file the histories are not made yet, and SaveToStream writes both.
            info._serverAddressHistory = info._serverAddressHistory ?? new List<string>();
            info._userNameHistory = info._userNameHistory ?? new Dictionary<string, string>();
            return info;
        }

        /// <summary>
        /// Remembers in the history file that the user allows logins over an unsecure connection.
        /// </summary>
        public static void SetUnsecureConnectionAllowedForUser(string historyFile, string userName)
        {
            var info = LoadHistoryFile(historyFile);
            if (!info._unsecureConnectionAllowedUsers.Contains(userName))
            {
                info._unsecureConnectionAllowedUsers.Add(userName);
                info.SaveToFile();
            }
        }

        /// <summary>
        /// True when the history file remembers that the user allows logins over an unsecure connection.
        /// </summary>
        public static bool IsUnsecureConnectionAllowedForUser(string historyFile, string userName)
        {
            return LoadHistoryFile(historyFile)._unsecureConnectionAllowedUsers.Contains(userName);
        }

        /// <summary>
        /// Forgets the user's remembered choice to allow logins over an unsecure connection.
        /// </summary>
        public static void ClearUnsecureConnectionAllowedForUser(string historyFile, string userName)
        {
            var info = LoadHistoryFile(historyFile);
            if (info._unsecureConnectionAllowedUsers.Remove(userName))
            {
                info.SaveToFile();
            }
        }

        private void SetDefaults()
        {
            _serverTypeId = Guid.Empty;
            _serverAddress = new Uri("http://localhost");
            _authenticationType = AuthenticationType.WindowsDefault;

            try
            {
                _userName = WindowsIdentity.GetCurrent().Name;
            }
            catch (System.Security.SecurityException)
            {
                _userName = string.Empty;
            }
            // PersistPassword, AutoLogin and DisableAutoLogin are not reset here and keep their
            // previous values.
            _showRememberPassword = true;
            _showAutoLogin = true;
            _encryptedPassword = string.Empty;
        }

        /// <summary>
        /// Check the edit fields of this UIConnectionInfo for errors and collect edited data into the UIConnectionInfo object.
        /// </summary>
        /// <returns>The input field that needs to be corrected before attempting the login.</returns>
        public DialogLoginControls ValidateAndCollect()
        {

            if (ServerAddress == null)
            {
                return DialogLoginControls.ServerAddress;
            }

            // The first failing field is returned. Only null counts as missing, so an empty user
            // name passes, and so does the empty password set after a load.
            if (this.AuthenticationType != AuthenticationType.WindowsDefault)
            {
                if (UserName == null)
                    return DialogLoginControls.UserName;

                if (_encryptedPassword == null)
                    return DialogLoginControls.Password;
            }
            else
            {
                UserName = WindowsIdentity.GetCurrent().Name;
                // Sets the stored password to null for WindowsDefault logins.
                Password = string.Empty;
            }
            return DialogLoginControls.None;
        }

    }

    /// <summary>
    /// Exception thrown when UIConnectionInfo fails to load or save a file.
    /// Message will explain details of underlying exceptions.
    /// </summary>
    public class UIConnectionInfoException : Exception
    {
        /// <summary>
        /// Constructor with message parameter.
        /// </summary>
        /// <param name="message">Message that provides details for exception.</param>
        public UIConnectionInfoException(string message)
            : base(message)
        {

        }
    }
}
