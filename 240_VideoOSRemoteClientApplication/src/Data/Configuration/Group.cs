using System;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Common;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// A named group inside a view group or another group, holding child groups and views; adds and removes in its
    /// group list are raised again through AddItem and RemoveItem. It is written as a "group" XML element of its own:
    /// its child groups and views are stored apart.
    /// </summary>
    public class Group : ConfigurationItemBase
    {
        protected string _description = string.Empty;
        protected DateTime _lastModified;
        protected ConfigurationItemList _groups;
        protected ConfigurationItemList _views;

        public event ConfigurationItemList.ConfigurationItemListEventHandler AddItem;
        public event ConfigurationItemList.ConfigurationItemListEventHandler RemoveItem;

        public Group(string displayName) : base(displayName)
        {
            CreateLists();
        }

        /// <summary>
        /// A group read from its stored XML element (id, display name, shortcut and properties).
        /// </summary>
        public Group(string description, DateTime lastModified, XmlNode groupNode) : base(groupNode)
        {
            _description = description;
            _lastModified = lastModified;
            CreateLists();
        }

        private void CreateLists()
        {
            _groups = new ConfigurationItemList(this);
            _groups.AddItem += (sender, args) => AddItem?.Invoke(sender, args);
            _groups.RemoveItem += (sender, args) => RemoveItem?.Invoke(sender, args);
            _views = new ConfigurationItemList(this);
        }

        protected override bool IsDirtySupported
        {
            get
            {
                return true;
            }
        }

        public ConfigurationItemList Groups
        {
            get { return _groups; }
        }

        public ConfigurationItemList Views
        {
            get { return _views; }
        }

        public string Description
        {
            get { return _description; }
        }

        public DateTime LastModified
        {
            get { return _lastModified; }
        }

        internal void Update(string description, DateTime lastModified, XmlNode groupNode)
        {
            Update(groupNode);
            _description = description;
            _lastModified = lastModified;
        }

        public override void Serialize(XmlTextWriter xmlTextWriter, OfflineSerializationData offlineSerializationData)
        {
            xmlTextWriter.WriteStartElement("group");
            xmlTextWriter.WriteAttributeString("id", _Id.ToString());
            xmlTextWriter.WriteAttributeString("displayname", _displayName);
            xmlTextWriter.WriteAttributeString("shortcut", _shortcut);

            if (offlineSerializationData != null && offlineSerializationData.IncludeSmartClientId)
                xmlTextWriter.WriteAttributeString("smartClientId", SmartClientId.SmartClientApplicationId.ToString());

            base.Serialize(xmlTextWriter, offlineSerializationData);
            xmlTextWriter.WriteEndElement();
        }
    }
}
