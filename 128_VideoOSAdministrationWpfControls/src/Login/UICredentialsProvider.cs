/*
 * Holds the state of the logon dialog: server type, server address, authentication mode, user
 * name, and a password kept only in its DataProtection-protected form. It also keeps a history of
 * server addresses and of user names paired with their stored passwords. The constructor fills
 * defaults from the local host and the current Windows identity. Assigning HistoryFile then
 * overwrites these from an XML file, one node at a time. SaveToFile writes the same layout through
 * SaveToStream, which also folds the current login into the histories. ValidateAndCollect picks
 * which dialog control should get focus.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Xml;
using VideoOS.Common;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Interfaces;
using System.Security.Principal;
using ServerType = VideoOS.Common.Integration.ServerType;
using CorporateServerType = VideoOS.Common.Integration.CorporateServerType;

namespace VideoOS.Administration.WpfControls.Login
{
    public class UICredentialsProvider : IUICredentialsProvider
    {
        private const string LocalHost = "localhost";

        /// <summary>
        /// While this is null or empty, SaveToFile writes nothing.
        /// </summary>
        private string _settingsFile;

        private List<string> _serverAddressHistory;
        /// <summary>
        /// Maps a user name to its stored protected password, which is empty when the password was
        /// not persisted.
        /// </summary>
        private Dictionary<string, string> _userNameHistory;

        public Image LogoImage { get; set; }

        public string HistoryFile
        {
            get { return _settingsFile; }
            // Loading happens as soon as the path is assigned. Assigning again appends the file's
            // address entries to the existing list instead of replacing it.
            set
            {
                _settingsFile = value;
                LoadFromFile(_settingsFile);
            }
        }

        // Server types
        public Collection<ServerType> ServerTypeCollection { get; private set; }
        public Guid ServerTypeId { get; set; }

        // Server address history
        public ReadOnlyCollection<string> ServerAddressHistory
        {
            get
            {
                if (_serverAddressHistory == null)
                {
                    _serverAddressHistory = new List<string>();
                }

                // The read-only wrapper is a view over the live list, so later additions made by
                // SaveToStream show through it.
                return new ReadOnlyCollection<string>(_serverAddressHistory);
            }
        }

        public Uri ServerAddress { get; set; }
        public ConnectionAuthenticationType AuthenticationType { get; set; }

        public string LoginProviderId { get; set; }

        // User name history
        public Dictionary<string, string> UserNameHistory
        {
            get
            {
                if (_userNameHistory == null)
                {
                    _userNameHistory = new Dictionary<string, string>();
                }

                // The live dictionary is returned, so callers can change the history directly.
                return _userNameHistory;
            }
        }

        public string UserName { get; set; }
        public string EncryptedPassword { get; private set; }

        public string Password
        {
            get
            {
                // Returns null when nothing is stored and an empty string when Unprotect throws,
                // so callers can tell "no password" apart from "unreadable".
                if (string.IsNullOrEmpty(EncryptedPassword))
                { return null; }
                else
                {
                    try
                    {
                        return DataProtection.Unprotect(EncryptedPassword);
                    }
                    catch
                    {
                        return string.Empty;
                    }
                }
            }
            set
            {
                // Null or empty clears the stored value. If Protect throws, the exception is
                // swallowed and the previous EncryptedPassword is kept.
                try
                {
                    if (!string.IsNullOrEmpty(value))
                        EncryptedPassword = DataProtection.Protect(value);
                    else
                        EncryptedPassword = null;
                }
                catch
                { }
            }
        }

        public bool PersistPassword { get; set; }
        public bool ShowRememberPassword { get; set; }
        public LogOnDialogMode DialogMode { get; set; }

        public UICredentialsProvider(LogOnDialogMode dialogMode, string logOnServerTypeName)
        {
            DialogMode = dialogMode;
            // Only one server type is offered, named by the caller.
            ServerType[] serverTypes = new ServerType[]
            {
                new CorporateServerType(logOnServerTypeName)
            };

            ServerTypeCollection = new Collection<ServerType>(serverTypes);

            // Calling SetDefaults here makes the instance usable even if HistoryFile is never set
            // or the file is missing.
            SetDefaults();
        }

        /// <summary>
        /// As a side effect, this replaces EncryptedPassword with the history entry for the user.
        /// An unknown user leaves EncryptedPassword unchanged and returns an empty string.
        /// </summary>
        public string TryFindPassword(string userName)
        {
            string password = string.Empty;
            if (UserNameHistory.TryGetValue(userName, out password))
            {
                EncryptedPassword = password;
                return Password;
            }
            return string.Empty;
        }

        private void LoadFromFile(string fileName)
        {
            _settingsFile = fileName;

            try
            {
                // A missing file, or any error while opening or parsing it, leaves the current
                // values as they are.
                if (File.Exists(_settingsFile))
                {
                    using (FileStream fs = new FileStream(_settingsFile, FileMode.Open, FileAccess.Read))
                    {
                        XmlReader reader = XmlReader.Create(fs);
                        LoadFromStream(reader);
                    }
                }
            }
            catch
            {
            }
        }

        private void LoadFromStream(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(reader);
            }
            catch
            {
                // After a parse failure, defaults are restored and the empty document is still
                // queried. Because no node matches, the values stay at their defaults.
                SetDefaults();
            }

            // Last login settings
            try
            {
                XmlNode serverGuid = doc.SelectSingleNode("/login/lastlogin/servertype");
                if (serverGuid != null)
                {
                    try
                    {
                        ServerTypeId = new Guid(serverGuid.InnerText);
                    }
                    catch
                    {
                        // A malformed GUID in the file becomes Guid.Empty without resetting the
                        // other fields.
                        ServerTypeId = Guid.Empty;
                    }
                }

                XmlNode serverAddress = doc.SelectSingleNode("/login/lastlogin/serveraddress");
                if (serverAddress != null)
                {
                    ServerAddress = new Uri(serverAddress.InnerText);
                }

                XmlNode authType = doc.SelectSingleNode("/login/lastlogin/authenticationtype");
                if (authType != null)
                {
                    string name = authType.InnerText;
                    // Enum.IsDefined is case-sensitive, so "windows" is not accepted. Unknown
                    // names fall back to WindowsDefault.
                    if (Enum.IsDefined(typeof(ConnectionAuthenticationType), name))
                        AuthenticationType = (ConnectionAuthenticationType)Enum.Parse(typeof(ConnectionAuthenticationType), name);
                    else
                        AuthenticationType = ConnectionAuthenticationType.WindowsDefault;
                }
                XmlNode loginProvId = doc.SelectSingleNode("/login/lastlogin/loginproviderid");
                if (loginProvId != null)
                {
                    LoginProviderId = loginProvId.InnerText ?? string.Empty;
                }

                // Under WindowsDefault the stored user name is ignored. The current Windows
                // account is used and no password is kept.
                if (AuthenticationType == ConnectionAuthenticationType.WindowsDefault)
                {
                    using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                    {
                        UserName = identity.Name;
                        EncryptedPassword = string.Empty;
                    }
                }
                else
                {
                    XmlNode userName = doc.SelectSingleNode("/login/lastlogin/username");
                    if (userName != null)
                    {
                        UserName = userName.InnerText;
                    }
                }

                XmlNode persistPass = doc.SelectSingleNode("/login/lastlogin/rememberpassword");
                if (persistPass != null)
                {
                    // Convert.ToBoolean accepts the "True"/"False" text that SaveToStream writes
                    // with bool.ToString.
                    PersistPassword = Convert.ToBoolean(persistPass.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }

                XmlNode showRememberPass = doc.SelectSingleNode("/login/lastlogin/showrememberpassword");
                if (showRememberPass != null)
                {
                    ShowRememberPassword = Convert.ToBoolean(showRememberPass.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
                // Any failure in this block resets all last-login fields through SetDefaults,
                // including values already read, for example a server address that Uri rejects or
                // non-boolean remember text.
                SetDefaults();
            }

            // Server address history
            try
            {
                if (_serverAddressHistory == null)
                {
                    _serverAddressHistory = new List<string>();
                }

                // Entries are appended without checking for duplicates.
                XmlNodeList serverAddresses = doc.SelectNodes("login/historyaddress/entry");
                if (serverAddresses != null && serverAddresses.Count > 0)
                {
                    foreach (XmlNode addressNode in serverAddresses)
                    {
                        _serverAddressHistory.Add(addressNode.InnerText);
                    }
                }
            }
            catch
            { }

            // User name history
            try
            {
                if (_userNameHistory == null)
                {
                    _userNameHistory = new Dictionary<string, string>();
                }

                XmlNodeList userNames = doc.SelectNodes("login/historyusername/entry");
                if (userNames.Count > 0)
                {
                    foreach (XmlNode userNameNode in userNames)
                    {
                        XmlAttribute userNameAttr = userNameNode.Attributes["username"];
                        if (userNameAttr != null)
                        {
                            XmlAttribute userPass = userNameNode.Attributes["password"];
                            if (userPass != null)
                            {
                                string user = userNameAttr.InnerText;
                                string pass = userPass.InnerText;

                                // Entries without a user name, or without a password attribute,
                                // are skipped. An empty password attribute is still kept.
                                if (!string.IsNullOrEmpty(user) && pass != null)
                                {
                                    // Add throws on a repeated user name, and the catch below
                                    // stops loading there. Entries read before that point stay in
                                    // the history.
                                    _userNameHistory.Add(user, pass);
                                }
                            }
                        }
                    }
                }
            }
            catch
            { }

            // When passwords are remembered, the last user's stored password is loaded into
            // EncryptedPassword through TryFindPassword. It is cleared if none is found or if it
            // decodes to empty. When passwords are not remembered, it is always cleared.
            if (PersistPassword)
            {
                if (string.IsNullOrEmpty(TryFindPassword(UserName)))
                    EncryptedPassword = string.Empty;
            }
            else
                EncryptedPassword = string.Empty;
        }

        public void SaveToFile()
        {
            try
            {
                if (string.IsNullOrEmpty(_settingsFile))
                {
                    return;
                }

                // Writing goes to a sibling temp file first, for example "login.xml" becomes
                // "login.xml.tmp". The existing file is replaced only after the write completes.
                // Every error is swallowed, so the caller gets no sign of failure.
                string tempFilename = _settingsFile + ".tmp";
                if (File.Exists(tempFilename))
                    File.Delete(tempFilename);
                DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(tempFilename));
                if (!dir.Exists)
                    dir.Create();

                using (FileStream fs = new FileStream(tempFilename, FileMode.Create, FileAccess.ReadWrite))
                {
                    XmlWriterSettings writerSettings = new XmlWriterSettings();
                    writerSettings.Indent = true;
                    XmlWriter writer = XmlWriter.Create(fs, writerSettings);
                    SaveToStream(writer);
                }

                // The target is deleted first because File.Move fails when the destination already
                // exists.
                if (File.Exists(_settingsFile)) File.Delete(_settingsFile);
                File.Move(tempFilename, _settingsFile);
            }
            catch
            { }
        }

        /// <summary>
        /// Element paths match those read by LoadFromStream. The writer is closed at the end. The
        /// method also changes state: it clears UserName and EncryptedPassword under
        /// WindowsDefault, and it adds the current address and user to the histories.
        /// </summary>
        public void SaveToStream(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            writer.WriteStartElement("login");
            writer.WriteStartElement("lastlogin");      // Last login
            writer.WriteElementString("servertype", ServerTypeId.ToString());
            writer.WriteElementString("serveraddress", ServerAddress.ToString());
            writer.WriteElementString("authenticationtype", Enum.GetName(typeof(ConnectionAuthenticationType), AuthenticationType));
            writer.WriteElementString("loginproviderid", LoginProviderId);

            // Copy user name of most recent login, if applicable
            if (AuthenticationType == ConnectionAuthenticationType.WindowsDefault)
            {
                // The user name element is written empty here, which matches LoadFromStream
                // reading the Windows identity instead for this mode.
                UserName = EncryptedPassword = string.Empty;
            }
            writer.WriteElementString("username", UserName);
            writer.WriteElementString("rememberpassword", PersistPassword.ToString());
            writer.WriteElementString("showrememberpassword", ShowRememberPassword.ToString());
            writer.WriteEndElement();

            if (_serverAddressHistory == null) _serverAddressHistory = new List<string>();
            if (_userNameHistory == null) _userNameHistory = new Dictionary<string, string>();
            writer.WriteStartElement("historyaddress");   // Server address history
            // Addresses are compared by their string form, so the current address is added only
            // once.
            if (!_serverAddressHistory.Contains(ServerAddress.ToString()))
                _serverAddressHistory.Add(ServerAddress.ToString());

            foreach (string serverAddress in _serverAddressHistory)
            {
                writer.WriteElementString("entry", serverAddress);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("historyusername"); // User name history

            // Ensure recently used user name is in history
            if (AuthenticationType != ConnectionAuthenticationType.WindowsDefault && !_userNameHistory.ContainsKey(UserName))
                _userNameHistory.Add(UserName, PersistPassword ? EncryptedPassword : string.Empty);
            else if (AuthenticationType != ConnectionAuthenticationType.WindowsDefault && !PersistPassword)
                _userNameHistory[UserName] = string.Empty;

            foreach (string userName in _userNameHistory.Keys)
            {
                writer.WriteStartElement("entry");
                writer.WriteAttributeString("username", userName);

                string password = string.Empty;
                // If PersistPassword is false, every entry is written with an empty password.
                // Otherwise the current user gets the live EncryptedPassword and other users get
                // their history values.
                if (PersistPassword)
                {
                    if (userName.Equals(UserName))
                    {
                        password = EncryptedPassword;
                    }
                    else
                    {
                        _userNameHistory.TryGetValue(userName, out password);
                    }
                }
                writer.WriteAttributeString("password", password);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        private void SetDefaults()
        {
            // Only last-login fields are reset. The histories, LoginProviderId and PersistPassword
            // keep their values.
            ServerTypeId = Guid.Empty;
            ServerAddress = GetHostNameForLocalHost();

            AuthenticationType = ConnectionAuthenticationType.WindowsDefault;
            try
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    UserName = identity.Name;
                }
            }
            catch (SecurityException)
            {
                UserName = string.Empty;
            }

            ShowRememberPassword = true;
            EncryptedPassword = string.Empty;
        }

        private static Uri GetHostNameForLocalHost()
        {
            string hostNameToUse;
            try
            {
                // The fallback chain is: the DNS name that localhost resolves to, then the machine
                // name, then the literal "localhost".
                hostNameToUse = Dns.GetHostEntry(LocalHost).HostName;
            }
            catch (SocketException)
            {
                try
                {
                    hostNameToUse = Environment.MachineName;
                }
                catch (InvalidOperationException)
                {
                    hostNameToUse = LocalHost;
                }
            }

            return UriHandler.CreateHttpUri(hostNameToUse, false);
        }

        /// <summary>
        /// Simple validation of values before returning them to the caller.
        /// </summary>
        /// <returns>Automatically set focus control</returns>
        public LogOnDialogControl ValidateAndCollect()
        {
            if (ServerAddress == null)
            {
                return LogOnDialogControl.ServerAddress;
            }
            // WindowsDefault always sends focus to Password. It first swaps in the current Windows
            // account and clears the password, which leaves EncryptedPassword null.
            if (AuthenticationType == ConnectionAuthenticationType.WindowsDefault)
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    UserName = identity.Name;
                    Password = string.Empty;
                    return LogOnDialogControl.Password;
                }
            }

            // Otherwise focus goes to the first empty field, and None is returned when both fields
            // are filled.
            if (string.IsNullOrEmpty(UserName)) return LogOnDialogControl.UserName;
            if (string.IsNullOrEmpty(this.EncryptedPassword)) return LogOnDialogControl.Password;

            return LogOnDialogControl.None;
        }
    }
}
