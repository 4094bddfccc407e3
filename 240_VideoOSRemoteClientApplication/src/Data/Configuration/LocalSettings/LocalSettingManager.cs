/*
 * Keeps a list of XML settings, each scoped as global, per user, per server or per
 * user-and-server, and loads them from and saves them to a file through a file manager. The
 * constructor fixes the user id and server URI that every later set and get uses as its scope,
 * then rebuilds setting objects from the stored document using the type name each one recorded.
 * Set methods replace any entry with the same type, id and scope and raise SettingsChangedEvent;
 * get methods return the first match or null. Nothing reaches the disk until SaveSettings
 * serializes the sorted list back into a document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using VideoOS.Common.Interfaces;
using VideoOS.RemoteClient.Application.Managers.FileManagers;

namespace VideoOS.RemoteClient.Application.Data.Configuration.LocalSettings
{
    /// <summary>
    /// Enables to implement settings in which user specific settings can be implemented seperately from server specific settings.
    /// </summary>
    public class LocalSettingManager
    {
        /// <summary>
        /// User id that scopes user and user-server settings; it is empty when the application is
        /// offline.
        /// </summary>
        string _userId;
        /// <summary>
        /// Server URI that scopes server and user-server settings; it is localhost when the
        /// application is offline.
        /// </summary>
        Uri _serverUri;
        /// <summary>
        /// Holds settings of every scope together, and is also the lock object for every read and
        /// write of the list.
        /// </summary>
        List<ISetting> _settingsList = new List<ISetting>();

        /// <summary>
        /// Because this is static, every instance shares it and each constructor call replaces it,
        /// so SaveSettings on any instance writes through the file manager that was passed most
        /// recently.
        /// </summary>
        private static IFileManager _fileManager;
        /// <summary>
        /// Passes an empty user id and localhost. Either branch of the main constructor then ends
        /// with those same values, so user and server settings made through this instance are keyed
        /// to them.
        /// </summary>
        public LocalSettingManager(IFileManager fileManager) : this(string.Empty, new Uri("http://localhost"), fileManager)
        {
        }

        /// <summary>
        /// Constructor for LocalSettingManager
        /// </summary>
        /// <param name="userId">Client's user ID. User specific settings will be valid for this user.</param>
        /// <param name="serverUri">Server URI for Client. Server specific settings will be valid for this server</param>
        public LocalSettingManager(string userId, Uri serverUri, IFileManager fileManager)
        {
            // when not logged in, userId and serverUri is unkown
            if (Application.ControllerManager.ApplicationController.IsOffline)
            {
                // With no login there is no real user or server, so settings saved offline are
                // found again only by a manager that has these same values.
                _serverUri = new Uri("http://localhost");
                _userId = String.Empty;
            }
            else
            {
                _serverUri = serverUri;
                _userId = userId;
            }

            _fileManager = fileManager;

            // A null document leaves the list empty.
            var settingsDocument = _fileManager.LoadUserSettings30();

            if (settingsDocument != null)
            {
                // Any exception ends the loop silently; settings added before it stay and the rest
                // of the file is ignored.
                try
                {
                    XmlNodeList settingNodeList = settingsDocument.SelectNodes("settings/setting");
                    foreach (XmlNode node in settingNodeList)
                    {
                        // A null result means the node could not be rebuilt. It is skipped, and
                        // because saving writes only the list, it is also missing from the next
                        // saved file.
                        ISetting setting = SettingBase.GenerateSetting(node);
                        if (setting != null)
                            _settingsList.Add(setting);
                    }
                }
                catch (Exception)
                {
                }
            }
        }


        #region Event
        /// <summary>
        /// Occurs when Settings has changed.
        /// </summary>
        public event EventHandler SettingsChangedEvent;

        /// <summary>
        /// Occurs when Settings has changed.
        /// </summary>
        protected virtual void FireSettingsChangedEvent()
        {
            // Handlers run synchronously on the caller's thread, after OverwriteSetting has
            // released the list lock.
            if (SettingsChangedEvent != null)
                SettingsChangedEvent(this, new EventArgs());
        }
        #endregion

        #region Whole Client Settings
        /// <summary>
        /// Saves Global settings for Application.
        /// </summary>
        /// <param name="settingId">identification of the setting</param>
        /// <param name="settingData">Setting data</param>
        public void SetGlobalSetting(string settingId, XmlDocument settingData)
        {
            // The new entry replaces the old one's whole data document; nothing is merged.
            SettingGlobal setting = new SettingGlobal(settingId);
            setting.SettingData = settingData;
            OverwriteSetting(setting);
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Gets Global setting saved earlier.
        /// </summary>
        /// <param name="settingId">identification of the setting</param>
        /// <returns>Returns setting data or null if not found.</returns>
        public XmlDocument GetGlobalSetting(string settingId)
        {
            // Scans in list order. OverwriteSetting keeps one entry per type, id and scope, but
            // loading does not remove duplicates, so the first match wins.
            lock (_settingsList)
            {
                foreach (ISetting storedSetting in _settingsList)
                {
                    SettingGlobal setting = storedSetting as SettingGlobal;
                    if (setting != null && setting.SettingId == settingId)
                    {
                        // Returns the stored document object itself, so a caller that edits it
                        // changes the stored setting without raising SettingsChangedEvent.
                        return setting.SettingData;
                    }
                }
            }
            return null;
        }
        #endregion

        #region User Specific Settings
        /// <summary>
        /// Saves User specific settings.
        /// </summary>
        /// <param name="settingId">identification of the setting</param>
        /// <param name="settingData">Setting data</param>
        public void SetUserSetting(string settingId, XmlDocument settingData)
        {
            SettingUser setting = new SettingUser(settingId, _userId);
            setting.SettingData = settingData;
            OverwriteSetting(setting);
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Gets User specific settings saved earlier.
        /// </summary>
        /// <param name="settingId">identification of the setting</param>
        /// <returns>Returns setting data or null if not found</returns>
        public XmlDocument GetUserSetting(string settingId)
        {
            lock (_settingsList)
            {
                foreach (ISetting storedSetting in _settingsList)
                {
                    SettingUser setting = storedSetting as SettingUser;
                    // User ids match ignoring case under the current culture, so a setting stored
                    // for "Bob" is returned when the current user id is "bob".
                    if (setting != null && setting.SettingId == settingId && string.Equals(setting.UserId,_userId, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return setting.SettingData;
                    }
                }
            }
            return null;
        }
        #endregion

        #region Server Specific Settings
        /// <summary>
        /// Saves Server specific settings
        /// </summary>
        /// <param name="settingId">identification of the setting</param>
        /// <param name="settingData">Setting data</param>
        public void SetServerSetting(string settingId, XmlDocument settingData)
        {
            SettingServer setting = new SettingServer(settingId, _serverUri);
            setting.SettingData = settingData;
            OverwriteSetting(setting);
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Gets Server specific settings saved earlier.
        /// </summary>
        /// <param name="settingId">identification of the setting</param>
        /// <returns>Returns setting data or null if not found</returns>
        public XmlDocument GetServerSetting(string settingId)
        {
            lock (_settingsList)
            {
                foreach (ISetting storedSetting in _settingsList)
                {
                    SettingServer setting = storedSetting as SettingServer;
                    if (setting != null && setting.SettingId == settingId && setting.ServerUri == _serverUri)
                    {
                        return setting.SettingData;
                    }
                }
            }
            return null;
        }
        #endregion

        #region User-Server Specific Settings
        /// <summary>
        /// Saves User-Server specific settings.
        /// </summary>
        /// <param name="settingId">identification of the setting</param>
        /// <param name="settingData">Setting data</param>
        public void SetUserServerSetting(string settingId, XmlDocument settingData)
        {
            SettingUserServer setting = new SettingUserServer(settingId, _userId, _serverUri);
            setting.SettingData = settingData;
            OverwriteSetting(setting);
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Gets User-Server specific settings saved earlier.
        /// </summary>
        /// <param name="settingId">identification of the setting</param>
        /// <returns>Returns setting data or null if not found</returns>
        public XmlDocument GetUserServerSetting(string settingId)
        {
            lock (_settingsList)
            {
                // Combines the user and server filters; the loop returns on its first element, so
                // it behaves like taking the first match or null.
                foreach (SettingUserServer setting in _settingsList.OfType<SettingUserServer>().Where(
                    setting =>
                        setting.SettingId == settingId &&
                        string.Equals(setting.UserId, _userId, StringComparison.CurrentCultureIgnoreCase) &&
                        setting.ServerUri == _serverUri))
                {
                    return setting.SettingData;
                }
            }
            return null;
        }
        #endregion

        #region File handling

        /// <summary>
        /// Saves the settings to file.
        /// </summary>
        public bool SaveSettings()
        {
            // Returns whatever the file manager reports. The in-memory list is kept either way,
            // though generating the document has left it sorted.
            XmlDocument settingsDocument = GenerateSettingsDocument();
            return _fileManager.SaveUserSettings30(settingsDocument);
        }

        /// <summary>
        /// Generates the settings document.
        /// </summary>
        /// <returns></returns>
        XmlDocument GenerateSettingsDocument()
        {
            XmlDocument xmldoc;

            // The settings are written with an XmlTextWriter into memory and parsed back, which
            // hands the file manager an ordinary XmlDocument.
            using (MemoryStream stream = new MemoryStream())
            {
                xmldoc = new XmlDocument();

                XmlTextWriter xmlTextWriter = new XmlTextWriter(stream, Encoding.UTF8);
                // Passing true marks the declaration standalone="yes".
                xmlTextWriter.WriteStartDocument(true);
                xmlTextWriter.WriteStartElement("settings");
                lock (_settingsList)
                {
                    // Sorting reorders the stored list itself, so the file comes out in a stable
                    // order. It reads SettingData.InnerXml and treats a setting without data as
                    // having empty data.
                    _settingsList.Sort((a, b) => Comparer(a, b));
                    // Serialize is called without exporting, so real user ids and server URIs are
                    // written.
                    foreach (SettingBase storedSetting in _settingsList)
                    {
                        storedSetting.Serialize(xmlTextWriter);
                    }
                }
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();
                // Flushing moves the writer's buffered output into the stream; without it Load
                // could read an incomplete document.
                xmlTextWriter.Flush();

                // Rewinds to the start; the writer leaves the position at the end, where Load
                // would find nothing to read.
                stream.Position = 0;

                xmldoc.Load(stream);

                stream.Close();
            }

            return xmldoc;
        }


        #region Private methods

        /// <summary>
        /// Removes the first stored entry that CompareSetting reports as having the same type, id
        /// and scope, then appends the new setting to the end of the list.
        /// </summary>
        void OverwriteSetting(ISetting setting)
        {
            lock (_settingsList)
            {
                foreach (SettingBase storedSetting in _settingsList)
                {
                    if (storedSetting.CompareSetting(setting))
                    {
                        _settingsList.Remove(storedSetting);
                        // The break is required: removing from the list invalidates the foreach
                        // enumerator, and moving to the next element would throw.
                        break;
                    }
                }
                _settingsList.Add(setting);
            }
        }

        /// <summary>
        /// Orders by id followed by the data's inner XML, using a culture-sensitive comparison, and
        /// treats missing data as empty. For example, id "Layout" with data "&lt;a/&gt;" becomes
        /// "Layout&lt;a/&gt;" and sorts before "Layout&lt;b/&gt;". Scope is not compared, so
        /// entries from different scopes with the same id and data compare equal, and List.Sort
        /// leaves their relative order undefined.
        /// </summary>
        int Comparer(ISetting a, ISetting b)
        {
            int compareValue = string.Compare(a.SettingId + (a.SettingData != null ? a.SettingData.InnerXml : string.Empty), b.SettingId + (b.SettingData != null ? b.SettingData.InnerXml : string.Empty));
            return compareValue;
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Holds the id and data document and writes the parts of a setting element that every scope
    /// shares. Subclasses decide matching in CompareSetting and add scope attributes in
    /// SerializeSpecialized. Each subclass needs a public constructor taking an XmlNode, because
    /// GenerateSetting builds settings through that constructor.
    /// </summary>
    abstract class SettingBase : ISetting
    {
        string _settingId;
        XmlDocument _settingDataDocument;

        abstract internal bool CompareSetting(ISetting setting);
        abstract internal void SerializeSpecialized(XmlTextWriter xmlTextWriter, bool exporting);

        protected SettingBase(string settingId)
        {
            _settingId = settingId;
        }

        /// <summary>
        /// A missing id attribute or data child, or data content that is not a single well-formed
        /// root element, throws here; GenerateSetting turns that into null.
        /// </summary>
        protected SettingBase(XmlNode settingNode)
        {
            _settingId = settingNode.Attributes["id"].InnerText;
            XmlNode settingDataNode = settingNode.SelectSingleNode("data");

            _settingDataDocument = new XmlDocument();
            _settingDataDocument.LoadXml(settingDataNode.InnerXml);
        }

        public string SettingId
        {
            get { return _settingId; }
        }

        public XmlDocument SettingData
        {
            get { return _settingDataDocument; }
            set { _settingDataDocument = value; }
        }

        public void Serialize(XmlTextWriter xmlTextWriter, bool exporting = false)
        {
            xmlTextWriter.WriteStartElement("setting");
            // Records the full type name plus the assembly name, so Type.GetType in
            // GenerateSetting can find the same class when the file is read back.
            string typeInformation = GetType().FullName + ", " + GetType().Assembly.GetName().Name;
            xmlTextWriter.WriteAttributeString("type", typeInformation);
            xmlTextWriter.WriteAttributeString("id", _settingId);

            // Scope attributes have to be written here, while the setting element is still open
            // for attributes and before the data child is started.
            this.SerializeSpecialized(xmlTextWriter, exporting);

            xmlTextWriter.WriteStartElement("data");
            if (_settingDataDocument != null)
            {
                // WriteRaw inserts the root element's markup without escaping, so on load the data
                // element's InnerXml is that same element, which the XmlNode constructor loads
                // again.
                xmlTextWriter.WriteRaw(_settingDataDocument.DocumentElement.OuterXml);
            }
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Rebuilds a setting by creating the class named in the node's type attribute and passing
        /// the node to that class's XmlNode constructor.
        /// </summary>
        static internal ISetting GenerateSetting(XmlNode settingNode)
        {
            // This lookup sits outside the try, so a node without a type attribute throws to the
            // caller, which then stops loading the remaining nodes.
            string typeInformation = settingNode.Attributes["type"].InnerText;
            // Type.GetType returns null for an unknown name; CreateInstance then throws, and the
            // catch returns null.
            Type serializerType = Type.GetType(typeInformation);
            object setting = null;

            try
            {
                // Exceptions thrown by the constructor come back wrapped by reflection and are
                // caught here too, so a malformed node yields null.
                setting = Activator.CreateInstance(serializerType, settingNode);
            }
            catch
            {
                return null;
            }

            return (ISetting)setting;
        }
    }

    /// <summary>
    /// Global scope: matched by id alone and written without scope attributes.
    /// </summary>
    class SettingGlobal : SettingBase
    {
        public SettingGlobal(string settingId)
            : base(settingId)
        {
        }

        public SettingGlobal(XmlNode settingNode)
            : base(settingNode)
        {
        }

        internal override bool CompareSetting(ISetting setting)
        {
            SettingGlobal compareTo = setting as SettingGlobal;
            // Matches only another SettingGlobal with the same id, compared case-sensitively;
            // scoped settings with the same id are kept alongside it.
            if (compareTo != null && SettingId.Equals(compareTo.SettingId))
            {
                return true;
            }
            return false;
        }

        internal override void SerializeSpecialized(XmlTextWriter xmlTextWriter, bool exporting)
        {
        }
    }

    class SettingServer : SettingBase
    {
        protected Uri _serverUri;

        public SettingServer(string settingId, Uri serverUri)
            : base(settingId)
        {
            _serverUri = serverUri;
        }

        public SettingServer(XmlNode settingNode)
            : base(settingNode)
        {
            // An invalid serveruri value throws here, and GenerateSetting then returns null for
            // the node.
            _serverUri = new Uri(settingNode.Attributes["serveruri"].InnerText);
        }

        public Uri ServerUri
        {
            get { return _serverUri; }
            set { _serverUri = value; }
        }

        internal override bool CompareSetting(ISetting setting)
        {
            SettingServer compareTo = setting as SettingServer;
            if (compareTo != null && SettingId.Equals(compareTo.SettingId) && ServerUri.Equals(compareTo.ServerUri))
            {
                return true;
            }
            return false;
        }

        internal override void SerializeSpecialized(XmlTextWriter xmlTextWriter, bool exporting)
        {
            if (exporting)
                xmlTextWriter.WriteAttributeString("serveruri", "http://localhost/");
            else
                xmlTextWriter.WriteAttributeString("serveruri", _serverUri.ToString());
        }
    }

    class SettingUser : SettingBase
    {
        protected string _userId;

        public SettingUser(string settingId, string userId)
            : base(settingId)
        {
            _userId = userId;
        }

        public SettingUser(XmlNode settingNode)
            : base(settingNode)
        {
            _userId = settingNode.Attributes["userid"].InnerText;
        }

        public string UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        internal override bool CompareSetting(ISetting setting)
        {
            SettingUser compareTo = setting as SettingUser;
            // User ids are compared ignoring case under the current culture, the same rule that
            // GetUserSetting uses.
            if (compareTo != null && SettingId.Equals(compareTo.SettingId) && string.Equals(UserId, compareTo.UserId, StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }

        internal override void SerializeSpecialized(XmlTextWriter xmlTextWriter, bool exporting)
        {
            // When exporting, the user id is written empty, the same value an offline manager
            // uses.
            if (exporting)
                xmlTextWriter.WriteAttributeString("userid","");
            else
                xmlTextWriter.WriteAttributeString("userid", _userId);
        }
    }

    class SettingUserServer : SettingBase
    {
        protected string _userId;
        protected Uri _serverUri;

        public SettingUserServer(string settingId, string userId, Uri serverUri)
            : base(settingId)
        {
            _userId = userId;
            _serverUri = serverUri;
        }

        public SettingUserServer(XmlNode settingNode)
            : base(settingNode)
        {
            _userId = settingNode.Attributes["userid"].InnerText;
            _serverUri = new Uri(settingNode.Attributes["serveruri"].InnerText);
        }

        public string UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        public Uri ServerUri
        {
            get { return _serverUri; }
            set { _serverUri = value; }
        }

        internal override bool CompareSetting(ISetting setting)
        {
            SettingUserServer compareTo = setting as SettingUserServer;
            // Matches only when the id, the user id (ignoring case) and the server URI all agree.
            if (compareTo != null && SettingId.Equals(compareTo.SettingId) && UserId.Equals(compareTo.UserId, StringComparison.CurrentCultureIgnoreCase) && ServerUri.Equals(compareTo.ServerUri))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// When exporting, both scopes are blanked exactly as the two single-scope classes do.
        /// </summary>
        internal override void SerializeSpecialized(XmlTextWriter xmlTextWriter, bool exporting)
        {
            if (exporting)
            {
                xmlTextWriter.WriteAttributeString("userid","");
                xmlTextWriter.WriteAttributeString("serveruri","http://localhost/");
            }
            else
            {
                xmlTextWriter.WriteAttributeString("userid", _userId);
                xmlTextWriter.WriteAttributeString("serveruri", _serverUri.ToString());
            }
        }
    }


}
