using System.Collections;
using System.Xml;

namespace VideoOS.Central.Shared.Config
{
    /// <summary>
    /// User object, special properties is not available on a user
    /// </summary>
    public class User : PropertyClass
    {
        /// <summary>
        /// Id for the user
        /// </summary>
        protected System.Guid _Id;
        /// <summary>
        /// A string for the user id
        /// </summary>
        protected string _userId;
        /// <summary>
        /// A string for the user password
        /// </summary>
        protected string _userPassword;
        /// <summary>
        /// Collection of custom settings 
        /// </summary>
        protected SortedList _customSettingsList = new SortedList();

        ///<summary>Constructor for new object</summary>
        public User(string userId, string userPassword)
        {
            // A new user gets a fresh random guid; the node constructor reads the saved one
            // instead.
            _Id = System.Guid.NewGuid();
            _userId = userId;
            _userPassword = userPassword;
        }

        /// <summary>
        /// The password is not read from XML; Serialize never writes it, so it must be supplied.
        /// </summary>
        public User(XmlNode userNode, string userPassword) : base(userNode)
        {
            _Id = new System.Guid(userNode.Attributes["id"].InnerXml);
            _userId = userNode.Attributes["userid"].InnerXml;
            _userPassword = userPassword;
            // A missing "customsettings" element gives null and makes the loop throw.
            XmlNode customSettingsRoot = userNode.SelectSingleNode("customsettings");
            foreach(XmlNode customSetting in customSettingsRoot)
            {
                string settingId = customSetting.Attributes["id"].InnerXml;
                XmlDocument xDoc = new XmlDocument();
                // Each setting's inner XML must be one well-formed element, or LoadXml throws.
                xDoc.LoadXml(customSetting.InnerXml);
                // Add throws on a duplicate setting id within the same node.
                _customSettingsList.Add(settingId, xDoc);
            }
        }

        /// <summary>
        /// Id of currently being logged in user.
        /// </summary>
        public System.Guid Id
        {
            get { return _Id; }
        }

        /// <summary>
        /// userId of currently being logged in user.
        /// </summary>
        public string UserId
        {
            get { return _userId; }
        }

        /// <summary>
        /// userPassword of currently being logged in user.
        /// </summary>
        public string UserPassword
        {
            get { return _userPassword; }
        }

        /// <summary>
        /// Customsettings - not used at this point, i.e. client implementers can
        /// specify a custom setting on a user, custom setting must be an xml document.
        /// </summary>
        /// <param name="settingId"></param>
        /// <param name="settingXml"></param>
        public void SetCustomSetting(string settingId, XmlDocument settingXml)
        {
            if (_customSettingsList.Contains(settingId))
            {
                _customSettingsList[settingId] = settingXml;
            }
            else
                _customSettingsList.Add(settingId, settingXml);
        }

        /// <summary>
        /// Gets the custom setting, see also SetCustomSetting.
        /// </summary>
        /// <param name="settingId"></param>
        /// <returns></returns>
        public XmlDocument GetCustomSetting(string settingId)
        {
            return (XmlDocument)_customSettingsList[settingId];
        }

        internal void Serialize(XmlTextWriter xmlTextWriter)
        {
            xmlTextWriter.WriteStartElement("user");
            xmlTextWriter.WriteAttributeString("id", _Id.ToString());
            xmlTextWriter.WriteAttributeString("userid", _userId);
            xmlTextWriter.WriteStartElement("customsettings");
            for (int i = 0; i < _customSettingsList.Count; i++)
            {
                xmlTextWriter.WriteStartElement("customsetting");
                xmlTextWriter.WriteAttributeString("id", (string)_customSettingsList.GetKey(i));
                // Written raw, so the stored document's outer XML is embedded as is without
                // escaping.
                xmlTextWriter.WriteRaw(((XmlDocument)_customSettingsList.GetByIndex(i)).DocumentElement.OuterXml);
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();
            // Base properties are written inside the user element, after custom settings and
            // before it closes.
            base.Serialize(xmlTextWriter);
            xmlTextWriter.WriteEndElement();
        }            
    }
}
