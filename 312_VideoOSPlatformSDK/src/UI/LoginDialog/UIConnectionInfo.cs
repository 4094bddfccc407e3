/*
 * Holds the login dialog's settings and remembered history, and reads and writes them as XML.
 * Setting HistoryFile loads the file: the last login's server, authentication type, user name and
 * flags, then the server address history, then user names with passwords passed through
 * DataProtection. SaveToFile writes to a temporary file and then replaces the settings file, and
 * SaveToStream adds the current server and user to the histories as it writes. With WindowsDefault
 * authentication the user name comes from the current Windows identity and no password is kept.
 * ValidateAndCollect reports the first missing input before a login attempt.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Principal;
using System.Xml;
using VideoOS.Platform.Common.OAuth;

namespace VideoOS.Platform.SDK.UI.LoginDialog
{
    internal sealed class UIConnectionInfo
    {
        /// <summary>
        /// Assigned only through HistoryFile. While it is null or empty, SaveToFile does nothing.
        /// </summary>
        private string _settingsFile;
        /// <summary>
        /// Created lazily by ServerAddressHistory, LoadFromStream or SaveToStream, so it can be
        /// null until one of them runs.
        /// </summary>
        private List<string> _serverAddressHistory;

        /// <summary>
        /// Maps each user name to its remembered password, or to null when none is kept. Keys use
        /// the default case-sensitive string comparison.
        /// </summary>
        private readonly Dictionary<string, SecureString> _userNameHistory = new Dictionary<string, SecureString>();

        /// <summary>
        /// Starts true, and SetDefaults does not reset it, so only the file or a caller changes it.
        /// </summary>
        private bool _secureOnly = true;

        internal LoginCallback LoginCallback { get; }

        internal UIConnectionInfo(LoginCallback loginCallback)
        {
            LoginCallback = loginCallback;

            // Gives localhost, WindowsDefault and the current Windows user. A later HistoryFile
            // assignment overrides these with whatever the file holds.
            SetDefaults();
        }

        /// <summary>
        /// Assigning loads the file at once. A path to a missing file keeps the current values but
        /// still becomes the save target.
        /// </summary>
        internal string HistoryFile { get => _settingsFile;
            set
            {
                _settingsFile = value;
                LoadFromFile(_settingsFile);
            }
        }

        internal ReadOnlyCollection<string> ServerAddressHistory
        {
            get
            {
                if (_serverAddressHistory == null)
                    _serverAddressHistory = new List<string>();

                // Wraps the live list rather than a copy, so the view shows later additions such
                // as SaveToStream's, while callers cannot modify it.
                return new ReadOnlyCollection<string>(_serverAddressHistory);
            }
        }

        internal Uri ServerAddress { get; set; }

        internal AuthenticationType AuthenticationType { get; set; }

        internal string UserName { get; set; }

        internal SecureString Password { get; set; }

        /// <summary>
        /// Returns the live dictionary, so caller edits change what SaveToStream writes.
        /// </summary>
        internal Dictionary<string, SecureString> UserNameHistory => _userNameHistory;

        internal bool SecureOnly { get => _secureOnly; set => _secureOnly = value; }

        internal bool PersistPassword { get; set; }

        internal bool AutoLogin { get; set; }

        internal bool DisableAutoLogin { get; set; }

        internal bool ShowRememberPassword { get; set; }

        internal bool ShowAutoLogin { get; set; }

        /// <summary>
        /// For a non-Windows login, finds the remembered password and also stores it in Password;
        /// an entry holding null returns null. For WindowsDefault or an unknown user it returns
        /// null and leaves Password unchanged.
        /// </summary>
        internal SecureString TryFindPassword(string userName, AuthenticationType currentAuthenticationType)
        {
            if (currentAuthenticationType != AuthenticationType.WindowsDefault)
            {
                if (_userNameHistory.TryGetValue(userName, out var password))
                {
                    Password = password;
                    return Password;
                }

                return null;
            }

            return null;
        }

        internal IdpExternalProviderInfo IdpExternalProviderInfo { get; set; }

        /// <summary>
        /// When the file does not exist nothing is read, so a first use keeps the constructor
        /// defaults.
        /// </summary>
        private void LoadFromFile(string fileName)
        {
            _settingsFile = fileName;
            if (File.Exists(_settingsFile))
            {
                using (var fileStream = new FileStream(_settingsFile, FileMode.Open, FileAccess.Read))
                {
                    var reader = XmlReader.Create(fileStream);
                    LoadFromStream(reader);
                }
            }
        }

        /// <summary>
        /// Reads each section in its own try block, so a bad history section does not undo the
        /// last-login values. A document that fails to load resets to defaults before the lookups
        /// run.
        /// </summary>
        private void LoadFromStream(XmlReader reader)
        {
            var document = new XmlDocument();
            try
            {
                document.Load(reader);
            }
            catch
            {
                SetDefaults();
            }

            try
            {
                var serverAddressNode = document.SelectSingleNode("/login/lastlogin/serveraddress");
                if (serverAddressNode != null)
                {
                    string serverAddress = serverAddressNode.InnerText;
                    // new Uri throws on a relative or malformed address; the catch below then
                    // calls SetDefaults, which restores only the values it covers.
                    ServerAddress = new Uri(serverAddress);
                }

                var authTypeNode = document.SelectSingleNode("/login/lastlogin/authenticationtype");
                if (authTypeNode != null)
                {
                    string authType = authTypeNode.InnerText;
                    // Enum.IsDefined with a string requires an exact, case-sensitive member name.
                    // An unknown name falls back to WindowsDefault instead of reaching Enum.Parse
                    // and throwing.
                    if (Enum.IsDefined(typeof(AuthenticationType), authType))
                    {
                        AuthenticationType = (AuthenticationType)Enum.Parse(typeof(AuthenticationType), authType);
                    }
                    else
                    {
                        AuthenticationType = AuthenticationType.WindowsDefault;
                    }
                }

                // Uses whatever AuthenticationType is current at this point, including the
                // constructor default when the node is absent.
                if (AuthenticationType == AuthenticationType.WindowsDefault)
                {
                    UserName = WindowsIdentity.GetCurrent().Name;
                    Password = null;
                }
                else
                {
                    var userNameNode = document.SelectSingleNode("/login/lastlogin/username");
                    if (userNameNode != null)
                    {
                        UserName = userNameNode.InnerText;
                    }
                }

                var secureOnlyNode = document.SelectSingleNode("/login/lastlogin/secureonly");
                if (secureOnlyNode != null)
                {
                    // The invariant-culture conversion accepts True or False in any case, matching
                    // what bool.ToString writes in SaveToStream. Any other text throws into the
                    // catch below.
                    SecureOnly = Convert.ToBoolean(secureOnlyNode.InnerText, CultureInfo.InvariantCulture);
                }

                var persistPasswordNode = document.SelectSingleNode("/login/lastlogin/rememberpassword");
                if (persistPasswordNode != null)
                {
                    PersistPassword = Convert.ToBoolean(persistPasswordNode.InnerText, CultureInfo.InvariantCulture);
                }

                var autoLoginNode = document.SelectSingleNode("/login/lastlogin/autologin");
                if (autoLoginNode != null)
                {
                    AutoLogin = Convert.ToBoolean(autoLoginNode.InnerText, CultureInfo.InvariantCulture);
                }

                var showRememberPasswordNode = document.SelectSingleNode("/login/lastlogin/showrememberpassword");
                if (showRememberPasswordNode != null)
                {
                    ShowRememberPassword = Convert.ToBoolean(showRememberPasswordNode.InnerText, CultureInfo.InvariantCulture);
                }

                var showAutoLoginNode = document.SelectSingleNode("/login/lastlogin/showautologin");
                if (showAutoLoginNode != null)
                {
                    ShowAutoLogin = Convert.ToBoolean(showAutoLoginNode.InnerText, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
                SetDefaults();
            }

            try
            {
                if (_serverAddressHistory == null)
                    _serverAddressHistory = new List<string>();

                // Each entry's text is added as is, without parsing, so an address that would not
                // form a Uri is still kept in the history.
                var serverHistoryNodes = document.SelectNodes("login/historyaddress/entry");
                if (serverHistoryNodes != null && serverHistoryNodes.Count > 0)
                {
                    foreach (XmlNode node in serverHistoryNodes)
                    {
                        _serverAddressHistory.Add(node.InnerText);
                    }
                }
            }
            catch
            {
                // swallow this. Not going to stop anything from proceeding.
            }

            try
            {
                var userNameHistoryNodes = document.SelectNodes("login/historyusername/entry");
                if (userNameHistoryNodes.Count > 0)
                {
                    foreach (XmlNode node in userNameHistoryNodes)
                    {
                        // An entry is kept only when it has both attributes and a non-empty user
                        // name. An empty password attribute is stored as a null SecureString.
                        var userNameAttr = node.Attributes["username"];
                        if (userNameAttr != null)
                        {
                            var passwordAttr = node.Attributes["password"];
                            if (passwordAttr != null)
                            {
                                string userName = userNameAttr.InnerText;
                                string password = passwordAttr.InnerText;

                                if (!string.IsNullOrEmpty(userName) && password != null) // empty (non-null) passwords are allowed
                                {
                                    SecureString securePassword = null;
                                    // don't try to unprotect an empty string.
                                    if (password != string.Empty)
                                    {
                                        securePassword = DataProtection.Unprotect(password);
                                    }
                                    // A repeated user name makes Add throw, and the catch below
                                    // ends the loop, so the entries after it are not loaded.
                                    UserNameHistory.Add(userName, securePassword);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // swallow this. Not going to stop anything from proceeding.
            }

            // determine if we need to, and have something to populate the password with.
            // this inevitably means that the user name also needs to be correct
            if (PersistPassword)
            {
                // Runs after every section, so UserName and AuthenticationType already have their
                // final values; with WindowsDefault the lookup yields null.
                Password = TryFindPassword(UserName, AuthenticationType);
            }
            else
            {
                Password = null;
            }
        }

        /// <summary>
        /// Writes the whole file under a .tmp name and deletes and replaces the real file only
        /// after writing finishes. An exception while writing therefore leaves the previous
        /// settings file in place.
        /// </summary>
        internal void SaveToFile()
        {
            if (string.IsNullOrEmpty(_settingsFile))
            {
                return;
            }

            var newFile = _settingsFile + ".tmp";
            // clean up odd cases.
            if (File.Exists(newFile))
            {
                File.Delete(newFile);
            }

            var fileInfo = new FileInfo(newFile);
            // Creates a missing directory, so a first save into a new folder succeeds.
            DirectoryInfo dirInfo = new DirectoryInfo(fileInfo.DirectoryName.ToString());
            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }

            // begin filechange
            using (var fileStream = new FileStream(newFile, FileMode.Create, FileAccess.ReadWrite))
            {
                var settings = new XmlWriterSettings();
                settings.Indent = true; // default is false. Setting this make the XML easier to read if the file is opened with notepad.
                var writer = XmlWriter.Create(fileStream, settings);
                SaveToStream(writer);
            }

            // File.Move fails when the target exists, so the old file is deleted first; between
            // the two calls no settings file exists.
            if (File.Exists(_settingsFile))
            {
                File.Delete(_settingsFile);
            }
            File.Move(newFile, _settingsFile);
        }

        /// <summary>
        /// Also changes state: for WindowsDefault it clears UserName and Password, and it adds the
        /// current server and user to the histories. ServerAddress must not be null. The writer is
        /// closed at the end and cannot be reused.
        /// </summary>
        internal void SaveToStream(XmlWriter writer)
        {
            writer.WriteStartElement("login");                                          // <login>

            writer.WriteStartElement("lastlogin");                                      // <lastlogin>

            writer.WriteElementString("serveraddress", ServerAddress.ToString());                           // <serveraddress>

            // Writes the member name, which LoadFromStream checks with Enum.IsDefined and parses
            // back.
            writer.WriteElementString("authenticationtype", Enum.GetName(typeof(AuthenticationType), AuthenticationType)); // <authenticationtype>
            if (AuthenticationType == AuthenticationType.WindowsDefault)
            {
                // A Windows login is saved with an empty user name, and loading takes the name
                // from the current Windows identity instead.
                UserName = Convert.ToString(string.Empty);
                Password = null;
            }
            writer.WriteElementString("username", UserName);                                // <username>

            writer.WriteElementString("secureonly", SecureOnly.ToString());

            writer.WriteElementString("rememberpassword", PersistPassword.ToString());      // <rememberpassword>

            writer.WriteElementString("autologin", AutoLogin.ToString());                   // <autologin>

            writer.WriteElementString("showrememberpassword", ShowRememberPassword.ToString()); // <showrememberpassword>
            writer.WriteElementString("showautologin", ShowAutoLogin.ToString());              // <showautologin>
            writer.WriteEndElement(); // end lastlogin

            writer.WriteStartElement("historyaddress");                                 // <historyaddress>
            if (_serverAddressHistory == null) _serverAddressHistory = new List<string>();
            // Appended only when no exact string match exists, so the list keeps first-use order
            // without duplicates added by saves.
            if (!_serverAddressHistory.Contains(ServerAddress.ToString()))
                _serverAddressHistory.Add(ServerAddress.ToString());
            foreach (string serverAddress in _serverAddressHistory)
            {
                writer.WriteElementString("entry", serverAddress);
            }

            writer.WriteEndElement(); // end historyaddress

            writer.WriteStartElement("historyusername");                                // <historyusername>
            if (AuthenticationType != AuthenticationType.WindowsDefault)
            {
                // A user already in the history keeps the stored password unless remembering is
                // off. The current Password reaches the file only through the PersistPassword
                // branch below.
                if (!_userNameHistory.ContainsKey(UserName))
                {
                    _userNameHistory.Add(UserName, PersistPassword ? Password : null);
                }
                else if (!PersistPassword)
                {
                    _userNameHistory[UserName] = null;
                }
            }

            // Example: with PersistPassword true the current user's Password is written. With it
            // false the current user gets an empty password, and other users keep their stored
            // values.
            foreach (var userName in UserNameHistory.Keys)
            {
                writer.WriteStartElement("entry");
                writer.WriteAttributeString("username", userName);
                string protectedPassword = string.Empty;
                SecureString securedPassword = null;
                bool isCurrentUser = userName.Equals(UserName);
                if (isCurrentUser && PersistPassword)
                {
                    securedPassword = Password;
                }
                else if (!isCurrentUser)
                {
                    _userNameHistory.TryGetValue(userName, out securedPassword);
                }
                if (securedPassword != null)
                {
                    // Passwords are written only in protected form. A null password becomes an
                    // empty attribute, which LoadFromStream reads back as null.
                    protectedPassword = DataProtection.Protect(securedPassword);
                }
                writer.WriteAttributeString("password", protectedPassword);
                writer.WriteEndElement(); // end entry
            }

            writer.WriteEndElement(); // end historyusername
            writer.WriteEndElement(); // end login
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Restores the server, authentication type, user, password and visibility flags, and
        /// leaves SecureOnly, PersistPassword and AutoLogin unchanged. A SecurityException while
        /// reading the Windows identity leaves the user name empty.
        /// </summary>
        private void SetDefaults()
        {
            ServerAddress = new Uri("http://localhost");
            AuthenticationType = AuthenticationType.WindowsDefault;
            try
            {
                UserName = WindowsIdentity.GetCurrent().Name;
            }
            catch (SecurityException)
            {
                UserName = string.Empty;
            }
            ShowRememberPassword = true;
            ShowAutoLogin = true;
            Password = null;
        }

        /// <summary>
        /// Returns the first control needing input, checked in the order server, user name,
        /// password. Only null fails, so an empty user name or password passes. For WindowsDefault
        /// it fills in the current Windows user, clears the password and returns None once a server
        /// is set.
        /// </summary>
        internal DialogLoginControls ValidateAndCollect()
        {
            if (ServerAddress == null)
            {
                return DialogLoginControls.ServerAddress;
            }

            if (AuthenticationType != AuthenticationType.WindowsDefault)
            {
                if (UserName == null) return DialogLoginControls.UserName;
                if (Password == null) return DialogLoginControls.Password;
            }
            else
            {
                UserName = WindowsIdentity.GetCurrent().Name;
                Password = null;
            }

            return DialogLoginControls.None;
        }
    }

    internal class UIConnectionInfoException : Exception
    {
        internal UIConnectionInfoException(string message)
            : base(message)
        {
        }
    }
}
