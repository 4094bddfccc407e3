/*
 * Represents the alarm data settings as one configuration item that holds lists of priorities,
 * priority-to-sound id pairs, states, categories, list columns and reason codes, plus a flag for
 * reason codes. Each property hands out and replaces the stored list reference, so callers edit
 * the lists in place. The constructor sets the item's identity from the configured server and the
 * settings kind, and marks the item as having children.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;


namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    using Configuration = VideoOS.Platform.Configuration;
    public class AlarmDataSettingsItem : Item
    {
        private List<AlarmPriority> _priorities = new List<AlarmPriority>();
        /// <summary>
        /// Each entry pairs two ids. The getter returns the live list, and the setter stores
        /// whatever list it is given, null included.
        /// </summary>
        private List<Tuple<Guid, Guid>> _prioritySoundMappings = new List<Tuple<Guid, Guid>>();
        private List<AlarmState> _states = new List<AlarmState>();
        private List<AlarmCategory> _categories = new List<AlarmCategory>();
        private List<AlarmListColumn> _listColumns = new List<AlarmListColumn>();
        private List<string> _reasonCodes = new List<string>();
        private bool _reasonCodeEnabled;

        public List<AlarmPriority> Priorities
        {
            get { return _priorities; }
            set { _priorities = value; }
        }

        public List<Tuple<Guid, Guid>> PrioritySoundMappings
        {
            get { return _prioritySoundMappings; }
            set { _prioritySoundMappings = value; }
        }

        public List<AlarmState> States
        {
            get { return _states; }
            set { _states = value; }
        }

        public List<AlarmCategory> Categories
        {
            get { return _categories; }
            set { _categories = value; }
        }

        public List<AlarmListColumn> ListColumns
        {
            get { return _listColumns; }
            set { _listColumns = value; }
        }

        public List<string> ReasonCodes
        {
            get { return _reasonCodes; }
            set { _reasonCodes = value; }
        }

        public bool ReasonCodeEnabled
        {
            get { return _reasonCodeEnabled; }
            set { _reasonCodeEnabled = value; }
        }

        /// <summary>
        /// The same kind value serves as both the kind and the object id, with an empty parent id,
        /// so every instance built against one server gets the same identity.
        /// </summary>
        public AlarmDataSettingsItem()
            : base(new FQID(Configuration.Instance.ServerFQID.ServerId, Guid.Empty, AlarmPluginDefinition.AlarmDataSettingsKind, FolderType.No, AlarmPluginDefinition.AlarmDataSettingsKind), StringResources.AlarmDataSettingsCaption)
        {
            HasChildren = HasChildren.Yes;
        }
    }
}
