using System;
using System.Collections.Generic;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    /// <summary>
    /// Stores the configuration data that admin can administrate - used by AlarmManager
    /// </summary>
    public class AlarmDataSettingsItem : Item
    {
        /// <summary>
        /// Every list starts out empty, not null, so readers can enumerate without a check. The
        /// setters do accept null.
        /// </summary>
        private List<AlarmPriority> _priorities = new List<AlarmPriority>();
        /// <summary>
        /// Pairs of two GUIDs, one per priority-to-sound mapping.
        /// </summary>
        private List<Tuple<Guid, Guid>> _prioritySoundMappings = new List<Tuple<Guid, Guid>>();
        private List<AlarmState> _states = new List<AlarmState>();
        private List<AlarmCategory> _categories = new List<AlarmCategory>();
        private List<AlarmListColumn> _listColumns = new List<AlarmListColumn>();
        private List<string> _reasonCodes = new List<string>();
        private bool _reasonCodeEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmDataSettingsItem"/> class.
        /// </summary>
        public AlarmDataSettingsItem()
            : base(new FQID(Configuration.Instance.ServerFQID.ServerId, Guid.Empty, AlarmPluginDefinition.AlarmDataSettingsKind, FolderType.No, AlarmPluginDefinition.AlarmDataSettingsKind), StringResources.AlarmDataSettingsCaption)
        {
            // The FQID uses the current server's ID with an empty object ID and the same kind
            // value in two positions. This is a single settings item that is marked as having
            // children.
            HasChildren = VideoOS.Platform.HasChildren.Yes;
        }

        /// <summary>
        /// Gets or sets the priorities.
        /// </summary>
        /// <value>The priorities.</value>
        public List<AlarmPriority> Priorities
        {
            get { return _priorities; }
            set { _priorities = value; }
        }

        /// <summary>
        /// Gets or sets the priority sound mappings.
        /// </summary>
        /// <value>The priority sound mappings.</value>
        public List<Tuple<Guid, Guid>> PrioritySoundMappings
        {
            get { return _prioritySoundMappings; }
            set { _prioritySoundMappings = value; }
        }

        /// <summary>
        /// Gets or sets the states.
        /// </summary>
        /// <value>The states.</value>
        public List<AlarmState> States
        {
            get { return _states; }
            set { _states = value; }
        }

        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        /// <value>The categories.</value>
        public List<AlarmCategory> Categories
        {
            get { return _categories; }
            set { _categories = value; }
        }

        /// <summary>
        /// Gets or sets the list columns.
        /// </summary>
        /// <value>The list columns.</value>
        public List<AlarmListColumn> ListColumns
        {
            get { return _listColumns; }
            set { _listColumns = value; }
        }

        /// <summary>
        /// Gets or sets the reason codes.
        /// </summary>
        /// <value>The reason codes.</value>
        public List<string> ReasonCodes
        {
            get { return _reasonCodes; }
            set { _reasonCodes = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [reason code enabled].
        /// </summary>
        /// <value><c>true</c> if [reason code enabled]; otherwise, <c>false</c>.</value>
        public bool ReasonCodeEnabled
        {
            get { return _reasonCodeEnabled; }
            set { _reasonCodeEnabled = value; }
        }
    }
}
