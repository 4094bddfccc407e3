/*
 * Represents a named group of views in the configuration tree, holding its metadata and a child
 * list of Group items. Changes to that child list are re-raised through the group's own AddItem
 * and RemoveItem events, so listeners subscribe to the view group rather than to the list.
 * Serialize writes a viewgroup element with the children under groups, followed by what the base
 * class writes. A display name containing the private-group identity is shown as "Private" and
 * cannot be renamed.
 */
using System;
using System.Xml;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.Shared.ServerAPI.CommandService.VMO;
using VideoOS.RemoteClient.Application.UI.Settings;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    public class ViewGroup : ConfigurationItemBase, IAutomationTestVisible
    {
        public enum ViewGroupTypes
        {
            Normal = 0,
            SmartWall
        }

        public static readonly int ViewGroupXmlVersion = 2;
        
        protected string _description;
        protected bool _readOnly;
        protected DateTime _lastModified;
        protected bool _visible;
        protected ViewGroupTypes _type;
        protected int _dataVersion;
        protected ConfigurationItemList _groups;

        public event ConfigurationItemList.ConfigurationItemListEventHandler AddItem;
        public event ConfigurationItemList.ConfigurationItemListEventHandler RemoveItem;

        /// <summary>
        /// Short form with an empty description and DateTime.MinValue as the last-modified time.
        /// </summary>
        public ViewGroup(Guid id, string displayName, ViewGroupTypes type, bool readOnly, int dataVersion) :
            this(id, displayName, type, string.Empty, readOnly, DateTime.MinValue, dataVersion) { }

        public ViewGroup(Guid id, string displayName, ViewGroupTypes type, string description, bool readOnly, DateTime lastModified, int dataVersion) :
            base(displayName, id)
        {
            _description = description;
            _readOnly = readOnly;
            _lastModified = lastModified;
            _visible = true;
            _type = type;
            _dataVersion = dataVersion;
            _groups = new ConfigurationItemList(this);
            // The list raises its add and remove events, and these handlers forward them to this
            // group's subscribers.
            _groups.AddItem += FireAddItem;
            _groups.RemoveItem += FireRemoveItem;
        }

        protected override bool IsDirtySupported
        {
            get
            {
                return true;
            }
        }

        internal void Update(Guid id, string displayName, ViewGroupTypes type, string description, bool readOnly, DateTime lastModified, int dataVersion)
        {
            // Data for a different id is ignored, so callers can pass refreshed data without first
            // checking that it matches this group.
            if (id != Id) return;

            Update(displayName);
            if (_description != description)
            {
                _description = description;
            }
            if (_lastModified != lastModified)
            {
                _lastModified = lastModified;
            }
            if (_readOnly != readOnly)
            {
                _readOnly = readOnly;
            }
            if (_type != type)
            {
                _type = type;
            }
            // The data version is overwritten on every matching update, even when nothing else
            // changed.
            _dataVersion = dataVersion;
        }

        public ConfigurationItemList Groups
        {
            get
            {
                return _groups;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }

        public int DataVersion
        {
            get
            {
                return _dataVersion;
            }
            set
            {
                _dataVersion = value;
            }
        }

        public override string DisplayName
        {
            get
            {
                // A stored name containing the private-group identity is shown as "Private", and
                // the setter below ignores renames of such groups so the marker stays in
                // _displayName.
                if (_displayName.Contains(VMOCommandService.PrivateGroupIdentity))
                {
                    return "Private";
                }

                return base.DisplayName;
            }

            set
            {
                if (!_displayName.Contains(VMOCommandService.PrivateGroupIdentity))
                {
                    base.DisplayName = value;
                }
            }
        }

        public string AutomationId
        {
            // Returns the raw stored name, not the "Private" display text.
            get { return _displayName; }
        }

        public ViewGroupTypes ViewGroupType
        {
            get
            {
                return _type;
            }
        }

        public override void Serialize(XmlTextWriter xmlTextWriter, OfflineSerializationData offlineSerializationData)
        {
            xmlTextWriter.WriteStartElement("viewgroup");

            xmlTextWriter.WriteStartElement("groups");
            // Each child is cast to Group; null entries are skipped.
            foreach (Group g in _groups)
            {
                if (g != null)
                {
                    g.Serialize(xmlTextWriter, offlineSerializationData);
                }
            }
            xmlTextWriter.WriteEndElement();

            base.Serialize(xmlTextWriter, offlineSerializationData);
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Re-raises with the original sender and args, and does nothing when no one has
        /// subscribed.
        /// </summary>
        private void FireAddItem(object sender, ConfigurationItemList.ConfigurationItemListEventArgs args)
        {
            if (AddItem != null)
            {
                AddItem(sender, args);
            }
        }

        private void FireRemoveItem(object sender, ConfigurationItemList.ConfigurationItemListEventArgs args)
        {
            if (RemoveItem != null)
            {
                RemoveItem(sender, args);
            }
        }

    }
}
