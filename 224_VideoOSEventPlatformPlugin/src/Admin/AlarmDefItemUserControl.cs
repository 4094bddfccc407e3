/*
 * Lets a user edit one alarm definition in a WinForms panel. The public FillContent loads an
 * AlarmDefItem and its lookup lists (event types, groups, time profiles, priorities, categories)
 * into the controls, GetContent copies the edited values back into an AlarmDefItem, and
 * ValidateContent throws on the first missing or clashing field. Owner and map lists arrive
 * asynchronously from two update managers, whose Updated events are marshalled back to the UI
 * thread before those combo boxes are refilled. A shared _signalConfigurationChanged flag is
 * cleared around each programmatic refill, so only user edits set IsDirty and raise
 * ConfigurationChangedByUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using VideoOS.Central.Util;
using VideoOS.Event.PlatformPlugin.Admin.MapUpdate;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Event.PlatformPlugin.Shared.MapClient;
using VideoOS.Management.Common;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    public partial class AlarmDefItemUserControl : UserControl
    {
        #region Private fields

        /// <summary>
        /// Backing delegate for ConfigurationChangedByUser; it is invoked only from
        /// OnConfigurationChangedByUser, and only while signalling is on.
        /// </summary>
        private EventHandler _configurationChangedByUser;
        /// <summary>
        /// Item lists held by the property setters below, each mirrored into a read-only text box
        /// through FormatItems; any of them may be null.
        /// </summary>
        private List<Item> _sources;
        private List<Item> _startEvents;
        private List<Item> _stopEvents;
        private List<Item> _managementTimeoutEvents;
        private List<Item> _relatedCameras;
        private List<Item> _eventsTriggered;
        /// <summary>
        /// Filled lazily by AllSelectableKinds on first use and kept for the control's lifetime.
        /// </summary>
        private List<Guid> _allSelectableKinds;
        /// <summary>
        /// Written by the ManagementTimeoutTime setter; GetContent takes the timeout from the combo
        /// box index through ParseManagementTimeoutTime.
        /// </summary>
        private TimeSpan _managementTimeoutTime;
        /// <summary>
        /// Chosen in the constructor from the master site; its Updated event supplies the permitted
        /// users for the owner combo box.
        /// </summary>
        private OwnerUpdateManager _ownerUpdateManager;
        private MapUpdateManager _mapUpdateManager;
        /// <summary>
        /// Shared with _mapUpdateManager, which is built from it in the constructor.
        /// </summary>
        private readonly MapClientManager _mapClientManager = new MapClientManager();
        /// <summary>
        /// Replaced by the lists handed to the public FillContent; those same list instances are
        /// sorted in place by InitializeComboBoxes.
        /// </summary>
        private List<EventTypeGroup> _eventTypeGroups = new List<EventTypeGroup>();
        private List<EventType> _eventTypes = new List<EventType>();
        /// <summary>
        /// Owner text to reselect when an owner reload finishes; compared with FormatIdentity
        /// output, so it uses the same "name (domain\account)" form.
        /// </summary>
        private string _selectedUser;
        /// <summary>
        /// Holds the definition's own action list; map selections edit it in place, and GetContent
        /// hands out a copy.
        /// </summary>
        private List<VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmAction> _alarmActions;
        /// <summary>
        /// License flag read once in the constructor; the owner, auto-close and map controls are
        /// never enabled when it is false.
        /// </summary>
        private readonly bool _manageAlarms;
        /// <summary>
        /// Starts false (field default), so change events raised during construction are ignored;
        /// cleared around every programmatic update and restored in finally blocks.
        /// </summary>
        private bool _signalConfigurationChanged;
        #endregion

        #region Internal events

        /// <summary>
        /// Explicit accessors route subscribers to the private delegate so
        /// OnConfigurationChangedByUser can test it for null and invoke it.
        /// </summary>
        internal event EventHandler ConfigurationChangedByUser
        {
            add { _configurationChangedByUser += value; }
            remove { _configurationChangedByUser -= value; }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Cleared by the public FillContent and set by OnConfigurationChangedByUser when a user
        /// change is signalled.
        /// </summary>
        public bool IsDirty { get; private set; }

        public AlarmDefItemUserControl()
        {
            InitializeComponent();
            // The default owner manager is replaced only when the master site is a Server kind
            // whose ServerId.ServerType is "XPCO"; both null checks come first because ServerType
            // is read through ServerId.
            _ownerUpdateManager = new DRARIVELOwnerUpdateManager();
            FQID masterSite = EnvironmentManager.Instance.MasterSite;

            if (masterSite != null && masterSite.ServerId != null)
                if (masterSite.Kind.Equals(Kind.Server) && masterSite.ServerId.ServerType.Equals("XPCO"))
                    _ownerUpdateManager = new AlarmSecurityOwnerUpdateManager();

            // Both managers may raise Updated off the UI thread; the handlers re-post themselves
            // with BeginInvoke.
            _ownerUpdateManager.Updated += UpdateOwnerDropDown;

            _mapUpdateManager = new MapUpdateManager(_mapClientManager);
            _mapUpdateManager.Updated += UpdateMapDropDown;

            // Later handlers reuse this flag when re-enabling owner, map and auto-close controls,
            // so a reload never turns them on without the feature.
            _manageAlarms = EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("ManageAlarms");

            _ownerLabel.Enabled = _manageAlarms;
            _ownerComboBox.Enabled = _manageAlarms;
            _autoCloseAlarmLabel.Enabled = _manageAlarms;
            _autoCloseAlarmCheckBox.Enabled = _manageAlarms;
            _mapComboBox.Enabled = _manageAlarms;

            // Enabled last, so events raised while the designer code ran were not reported as user
            // changes.
            _signalConfigurationChanged = true;
        }

        /// <summary>
        /// Kinds offered by the source picker when the chosen event type lists no source kinds: six
        /// built-in kinds, then every selectable kind found in plugin item trees, skipping the
        /// plugin whose Id is CentralPluginId. Duplicates are not removed.
        /// </summary>
        private List<Guid> AllSelectableKinds
        {
            get
            {
                if (_allSelectableKinds == null)
                {
                    _allSelectableKinds = new List<Guid>();
                    _allSelectableKinds.Add(Kind.Camera);
                    _allSelectableKinds.Add(Kind.Microphone);
                    _allSelectableKinds.Add(Kind.Speaker);
                    _allSelectableKinds.Add(Kind.InputEvent);
                    _allSelectableKinds.Add(Kind.Output);
                    _allSelectableKinds.Add(Kind.TriggerEvent);

                    foreach (PluginDefinition plugin in EnvironmentManager.Instance.AllPluginDefinitions)
                    {
                        if (plugin != null && plugin.Id != AlarmPluginDefinition.CentralPluginId && plugin.ItemNodes != null)
                        {
                            foreach (VideoOS.Platform.Admin.ItemNode node in plugin.ItemNodes)
                            {
                                AddKindsRecursive(_allSelectableKinds, node);
                            }
                        }
                    }
                }
                return _allSelectableKinds;
            }
        }

        /// <summary>
        /// Depth-first walk: a node's ItemKind is added when it is selectable and not Guid.Empty,
        /// and its children are visited whether or not the node itself was added.
        /// </summary>
        private void AddKindsRecursive(List<Guid> kinds, VideoOS.Platform.Admin.ItemNode node)
        {
            if (node != null)
            {
                if (node.Selectable && node.ItemKind != Guid.Empty)
                    kinds.Add(node.ItemKind);

                if (node.ItemNodes != null)
                    foreach (VideoOS.Platform.Admin.ItemNode subNode in node.ItemNodes)
                        AddKindsRecursive(kinds, subNode);
            }
        }

        public bool AlarmDefinitionEnabled
        {
            get { return _enableCheckBox.Checked; }
            set { _enableCheckBox.Checked = value; }
        }

        public string AlarmDefinitionName
        {
            // Trimmed on read, so ValidateContent and GetContent see "  Door  " as "Door" and an
            // all-space name as empty.
            get { return _nameTextBox.Text.Trim(); }
            set { _nameTextBox.Text = value; }
        }

        public string Description
        {
            get { return _descriptionTextBox.Text; }
            set { _descriptionTextBox.Text = value; }
        }

        /// <summary>
        /// The event type is exchanged as a string: the ID text when the ID is not Guid.Empty,
        /// otherwise the message text. The setter accepts either form.
        /// </summary>
        public string EventType
        {
            get
            {
                EventType eventType = _triggeringEventComboBox.SelectedItem as EventType;
                if (eventType != null)
                    return (eventType.ID != Guid.Empty) ? eventType.ID.ToString() : eventType.Message;

                return null;
            }
            set
            {
                // Linear search, first match wins; with no match both combo boxes end up with no
                // selection.
                object eventTypeItem = null;
                foreach (object item in _triggeringEventComboBox.Items)
                {
                    EventType eventType = item as EventType;
                    if (eventType != null)
                    {
                        if (eventType.ID.ToString() == value || eventType.Message == value)
                        {
                            eventTypeItem = item;
                            break;
                        }
                    }
                }

                // The group is looked up by the event type's GroupID, so a value can only be
                // restored if its group is in _eventTypeGroups.
                object eventTypeGroupItem = null;
                if (eventTypeItem != null)
                {
                    EventType eventType = eventTypeItem as EventType;
                    foreach (EventTypeGroup group in _eventTypeGroups)
                    {
                        if (group.ID == eventType.GroupID)
                        {
                            eventTypeGroupItem = group;
                            break;
                        }
                    }
                }

                // The group must be set first: its SelectedIndexChanged handler clears and refills
                // the event list from _eventTypes. The event object found above is one of those
                // same instances, so selecting it afterwards still works; in the other order the
                // refill would drop the selection.
                _triggeringEventGroupComboBox.SelectedItem = eventTypeGroupItem;
                // Selecting the event runs its handler, which sets Sources to null, so callers
                // must assign Sources after EventType.
                _triggeringEventComboBox.SelectedItem = eventTypeItem;
            }
        }

        /// <summary>
        /// A non-null list also starts an asynchronous owner reload for those sources; null only
        /// clears the text box.
        /// </summary>
        public List<Item> Sources
        {
            get { return _sources; }
            set
            {
                _sources = value;
                _sourcesTextBox.Text = FormatItems(value);
                if (value != null)
                    UpdateOwnerList(value.ToArray());
            }
        }

        /// <summary>
        /// The event-based radio takes precedence; a checked time-profile radio yields TimeProfile
        /// only when a real Item is selected, so the "always" string entry yields Always.
        /// </summary>
        public EnableRule EnableRule
        {
            get
            {
                if (_eventBasedRadioButton.Checked)
                    return EnableRule.EventTriggered;
                if (_timeProfileRadioButton.Checked && _timeProfileComboBox.SelectedItem is Item)
                    return EnableRule.TimeProfile;
                return EnableRule.Always;
            }
            set
            {
                switch (value)
                {
                    case EnableRule.EventTriggered:
                        _eventBasedRadioButton.Checked = true;
                        break;
                    case EnableRule.TimeProfile:
                        _timeProfileRadioButton.Checked = true;
                        break;
                    // Always and any other value select the time-profile radio with the "always"
                    // string entry, which the getter reads back as Always.
                    default:
                        _timeProfileRadioButton.Checked = true;
                        _timeProfileComboBox.SelectedItem = StringResources.TimeProfileAlways;
                        break;
                }
            }
        }

        /// <summary>
        /// Matches by FQID.ObjectId, not by reference, so items from another query still match.
        /// </summary>
        public Item TimeProfile
        {
            get { return _timeProfileComboBox.SelectedItem as Item; }
            set
            {
                // Returning early avoids setting SelectedIndex 0 on an empty list, which would be
                // out of range.
                if (_timeProfileComboBox.Items.Count == 0)
                    return;

                bool found = false;
                foreach (object item in _timeProfileComboBox.Items)
                {
                    Item i = item as Item;
                    if (i != null && value != null)
                    {
                        if (i.FQID.ObjectId.Equals(value.FQID.ObjectId))
                        {
                            _timeProfileComboBox.SelectedItem = item;
                            found = true;
                            break;
                        }
                    }
                }

                // Null or unknown values fall back to index 0, the "always" entry that
                // InitializeComboBoxes adds first.
                if (!found)
                    _timeProfileComboBox.SelectedIndex = 0;
            }
        }

        public List<Item> ManagementTimeoutEvents
        {
            get { return _managementTimeoutEvents; }
            set
            {
                _managementTimeoutEvents = value;
                _managementTimeoutEventTextBox.Text = FormatItems(value);
            }
        }

        /// <summary>
        /// Only stores the value; the combo box position is set from the definition in
        /// InitializeComboBoxes.
        /// </summary>
        public TimeSpan ManagementTimeoutTime
        {
            get { return _managementTimeoutTime; }
            set
            {
                _managementTimeoutTime = value;
            }
        }

        public List<Item> StartEvents
        {
            get { return _startEvents; }
            set
            {
                _startEvents = value;
                _startEventTextBox.Text = FormatItems(value);
            }
        }

        public List<Item> StopEvents
        {
            get { return _stopEvents; }
            set
            {
                _stopEvents = value;
                _stopEventTextBox.Text = FormatItems(value);
            }
        }

        public List<Item> RelatedCameras
        {
            get { return _relatedCameras; }
            set
            {
                _relatedCameras = value;
                _relatedCamerasTextBox.Text = FormatItems(value);
            }
        }

        /// <summary>
        /// Read and written as FormatIdentity text; the setter selects the first matching identity
        /// and leaves the current selection when none matches.
        /// </summary>
        public string InitialOwner
        {
            get { return FormatIdentity(_ownerComboBox.SelectedItem as Identity); }
            set
            {
                foreach (object item in _ownerComboBox.Items)
                {
                    Identity identity = item as Identity;
                    if (identity != null)
                    {
                        if (FormatIdentity(identity) == value)
                        {
                            _ownerComboBox.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
        }

        public List<Item> EventsTriggered
        {
            get { return _eventsTriggered; }
            set
            {
                _eventsTriggered = value;
                _eventsTriggeredTextBox.Text = FormatItems(value);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Resets the panel to a blank, disabled state with signalling off; the private FillContent
        /// gets clear = true, so no map load is started.
        /// </summary>
        public void ClearContent()
        {
            _signalConfigurationChanged = false;
            try
            {
                ClearComboBoxes();
                FillContent(new AlarmDefItem(), true);
                Enabled = false;
            }
            finally
            {
                _signalConfigurationChanged = true;
            }
        }

        /// <summary>
        /// A null definition clears the panel. Lookup lists are stored before InitializeComboBoxes
        /// because it reads them, and the combo boxes must be filled before the private FillContent
        /// selects entries in them.
        /// </summary>
        public void FillContent(AlarmDefItem alarmDefinition, List<EventType> eventTypes, List<EventTypeGroup> eventTypeGroups, List<Item> timeProfiles, AlarmDataSettingsItem alarmDataSettings)
        {
            if (alarmDefinition != null)
            {
                _signalConfigurationChanged = false;
                try
                {
                    IsDirty = false;
                    _eventTypes = eventTypes;
                    _eventTypeGroups = eventTypeGroups;
                    InitializeComboBoxes(timeProfiles, alarmDefinition.ManagementTimeoutTime, alarmDataSettings);
                    FillContent(alarmDefinition, false);
                    Enabled = true;
                }
                finally
                {
                    _signalConfigurationChanged = true;
                }
            }
            else
            {
                ClearContent();
            }
        }

        /// <summary>
        /// Writes every edited field into the given item; the time profile is kept only for the
        /// TimeProfile rule and start/stop events only for EventTriggered, others become null.
        /// </summary>
        public void GetContent(AlarmDefItem alarmDefItem)
        {
            alarmDefItem.Enabled = AlarmDefinitionEnabled;
            alarmDefItem.Name = AlarmDefinitionName;
            alarmDefItem.Description = Description;
            alarmDefItem.EventType = EventType;
            alarmDefItem.Sources = Sources;
            alarmDefItem.RelatedCameras = RelatedCameras;
            alarmDefItem.EnableRule = EnableRule;
            alarmDefItem.TimeProfile = EnableRule == EnableRule.TimeProfile ? TimeProfile : null;
            alarmDefItem.EnablingEvents = EnableRule == EnableRule.EventTriggered ? StartEvents : null;
            alarmDefItem.DisablingEvents = EnableRule == EnableRule.EventTriggered ? StopEvents : null;
            // A blank priority or category entry (tag Guid.Empty) leaves the target's existing
            // Priority or Category unchanged.
            ComboBoxItem<Guid> priority = _priorityComboBox.SelectedItem as ComboBoxItem<Guid>;
            if (priority != null && priority.Tag != Guid.Empty)
                alarmDefItem.Priority = priority.Tag;
            ComboBoxItem<Guid> category = _categoryComboBox.SelectedItem as ComboBoxItem<Guid>;
            if (category != null && category.Tag != Guid.Empty)
                alarmDefItem.Category = category.Tag;
            alarmDefItem.Owner = InitialOwner;
            alarmDefItem.TriggerEvents = EventsTriggered;
            alarmDefItem.AutoClose = _autoCloseAlarmCheckBox.Checked;
            alarmDefItem.ManagementTimeoutEvents = ManagementTimeoutEvents;
            // Derived from the selected combo index, e.g. index 5 gives one hour.
            alarmDefItem.ManagementTimeoutTime = ParseManagementTimeoutTime();
            // A fresh list, so later map selections in this panel do not alter the caller's item.
            alarmDefItem.AlarmActions = new List<VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmAction>(_alarmActions);
        }

        /// <summary>
        /// Checks in a fixed order and stops at the first problem: name, name uniqueness (skipped
        /// while the name equals currentName), triggering event, sources, time profile, then start
        /// and stop events for the event-based rule. On failure it focuses the field and throws
        /// ValidateAndSaveDRARIVELException; it returns true otherwise.
        /// </summary>
        public bool ValidateContent(string currentName, AlarmDefItemManager.IsUniqueNameDelegate IsUniqueAlarmDefinitionName)
        {
            Control control = null;
            string msg = null;
            if (AlarmDefinitionName == string.Empty)
            {
                control = _nameTextBox;
                msg = string.Format(StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.Name);
            }
            else if (AlarmDefinitionName != currentName && !IsUniqueAlarmDefinitionName(AlarmDefinitionName))
            {
                control = _nameTextBox;
                msg = StringResources.AlarmDefinitionNotUniqueName;
            }
            else if (EventType == null)
            {
                control = _triggeringEventComboBox;
                msg = string.Format(StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.AlarmDefinitionTriggeringEvent);
            }
            else if (Sources == null || Sources.Count == 0)
            {
                control = _sourcesTextBox;
                msg = string.Format(StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.AlarmDefinitionSources);
            }
            else if (EnableRule == EnableRule.TimeProfile && TimeProfile == null)
            {
                control = _timeProfileComboBox;
                msg = string.Format(StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.TimeProfile);
            }
            else
            {
                if (EnableRule == EnableRule.EventTriggered)
                {
                    if (StartEvents == null || StartEvents.Count == 0)
                    {
                        control = _startEventTextBox;
                        msg = string.Format(StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.AlarmDefinitionStartEvent);
                    }
                    else if (StopEvents == null || StopEvents.Count == 0)
                    {
                        control = _stopEventTextBox;
                        msg = string.Format(StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.AlarmDefinitionStopEvent);
                    }
                }
            }
            if (msg != null)
            {
                control.Focus();
                throw new ValidateAndSaveDRARIVELException(msg);
            }

            return true;
        }

        /// <summary>
        /// Detaches and closes both update managers and drops them, so it must be the last call: a
        /// later FillContent or Sources assignment would need them again.
        /// </summary>
        public void Close()
        {
            _mapUpdateManager.Updated -= UpdateMapDropDown;
            _mapUpdateManager.Close();
            _mapUpdateManager = null;

            _ownerUpdateManager.Updated -= UpdateOwnerDropDown;
            _ownerUpdateManager.Close();
            _ownerUpdateManager = null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Display text for an event message: null or empty gives empty text, XPE messages are
        /// wrapped with EventMessageXPE only when the master site's ServerType is not "XPE", and
        /// XPCO messages are always wrapped.
        /// </summary>
        internal static string FormatEventMessage(string message, TargetServerType serverType)
        {
            if (string.IsNullOrEmpty(message))
                return string.Empty;

            if (serverType == ConfigurationClient.TargetServerType.XPE && EnvironmentManager.Instance.MasterSite.ServerId.ServerType != "XPE")
                return string.Format(StringResources.EventMessageXPE, message);
            else if (serverType == ConfigurationClient.TargetServerType.XPCO)
                return string.Format(StringResources.EventMessageXPCO, message);

            return message;
        }

        /// <summary>
        /// Maps the ten combo positions to 1, 5, 10, 15 and 30 minutes, 1, 2 and 5 hours, 1 day and
        /// 7 days; any other index, including -1 for no selection, gives one minute. The order must
        /// match the ten resource strings the designer loads.
        /// </summary>
        private TimeSpan ParseManagementTimeoutTime()
        {
            switch (_managementComboBox.SelectedIndex)
            {
                case 0:
                    return new TimeSpan(0, 1, 0);
                case 1:
                    return new TimeSpan(0, 5, 0);
                case 2:
                    return new TimeSpan(0, 10, 0);
                case 3:
                    return new TimeSpan(0, 15, 0);
                case 4:
                    return new TimeSpan(0, 30, 0);
                case 5:
                    return new TimeSpan(1, 0, 0);
                case 6:
                    return new TimeSpan(2, 0, 0);
                case 7:
                    return new TimeSpan(5, 0, 0);
                case 8:
                    return new TimeSpan(1, 0, 0, 0);
                case 9:
                    return new TimeSpan(7, 0, 0, 0);
                default:
                    return new TimeSpan(0, 1, 0);
            }
        }

        /// <summary>
        /// Inverse of ParseManagementTimeoutTime on whole minutes; TotalMinutes is rounded by
        /// Convert.ToInt64, and any duration not in the table, e.g. 45 minutes, maps to index 0 and
        /// would be saved back as one minute.
        /// </summary>
        private int ManagementTimeoutTimeToIndex(TimeSpan timeSpan)
        {
            switch (Convert.ToInt64(timeSpan.TotalMinutes))
            {
                case 1:
                    return 0;
                case 5:
                    return 1;
                case 10:
                    return 2;
                case 15:
                    return 3;
                case 30:
                    return 4;
                case 60:
                    return 5;
                case 120:
                    return 6;
                case 300:
                    return 7;
                case 1440:
                    return 8;
                case 10080:
                    return 9;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Order matters here: _selectedUser is set before Sources so the owner reload can reselect
        /// it, _alarmActions before the map load so the stored map can be found, and the map list
        /// is emptied so no stale entry remains when clearing.
        /// </summary>
        private void FillContent(AlarmDefItem alarmDefinition, bool clear)
        {
            AlarmDefinitionEnabled = alarmDefinition.Enabled;
            AlarmDefinitionName = alarmDefinition.Name;
            Description = alarmDefinition.Description;
            _selectedUser = alarmDefinition.Owner;
            _alarmActions = alarmDefinition.AlarmActions;
            _mapComboBox.Items.Clear();

            EventType = alarmDefinition.EventType;
            Sources = alarmDefinition.Sources;
            RelatedCameras = alarmDefinition.RelatedCameras;

            // TimeProfile is applied before EnableRule so the Always case can still switch the
            // combo back to the "always" entry.
            TimeProfile = alarmDefinition.TimeProfile;
            StartEvents = alarmDefinition.EnablingEvents;
            StopEvents = alarmDefinition.DisablingEvents;
            EnableRule = alarmDefinition.EnableRule;

            // Every entry is a ComboBoxItem<Guid> added by InitializeComboBoxes; when clearing the
            // list is empty and nothing is selected.
            foreach (ComboBoxItem<Guid> item in _priorityComboBox.Items)
            {
                Guid tagGuid = item.Tag;
                if (tagGuid.Equals(alarmDefinition.Priority))
                    _priorityComboBox.SelectedItem = item;
            }

            foreach (ComboBoxItem<Guid> item in _categoryComboBox.Items)
            {
                if (item.Tag.Equals(alarmDefinition.Category))
                    _categoryComboBox.SelectedItem = item;
            }

            EventsTriggered = alarmDefinition.TriggerEvents;

            _autoCloseAlarmCheckBox.Checked = alarmDefinition.AutoClose;
            ManagementTimeoutEvents = alarmDefinition.ManagementTimeoutEvents;
            ManagementTimeoutTime = alarmDefinition.ManagementTimeoutTime;

            // Only a real load shows the "Loading" placeholder and starts the asynchronous map
            // query; UpdateMapDropDown replaces the placeholder.
            if (!clear)
            {
                _mapComboBox.Items.Add(StringResources.Loading);
                _mapComboBox.SelectedIndex = 0;

                _mapUpdateManager.Update();
            }
        }

        /// <summary>
        /// The management combo is not cleared because its ten fixed entries come from resources
        /// and ParseManagementTimeoutTime depends on their positions.
        /// </summary>
        private void ClearComboBoxes()
        {
            _triggeringEventComboBox.Items.Clear();
            _triggeringEventGroupComboBox.Items.Clear();
            _timeProfileComboBox.Items.Clear();
            _priorityComboBox.Items.Clear();
            _categoryComboBox.Items.Clear();
            _ownerComboBox.Items.Clear();
            _mapComboBox.Items.Clear();
        }

        /// <summary>
        /// Clears and refills every lookup combo box; the event combo is disabled until the user or
        /// the EventType setter picks a group.
        /// </summary>
        private void InitializeComboBoxes(List<Item> timeProfiles, TimeSpan managementTimeoutTime, AlarmDataSettingsItem alarmDataSettings)
        {
            ClearComboBoxes();

            if (_eventTypeGroups != null)
            {
                // Sorted with NumericStringCompare so "Group 2" comes before "Group 10".
                _eventTypeGroups.Sort(delegate(EventTypeGroup a, EventTypeGroup b) { return NumericStringCompare(a.Name, b.Name); });
                foreach (EventTypeGroup eventTypeGroup in _eventTypeGroups)
                {
                    // The group with an empty ID is listed only when at least one event type has
                    // an empty GroupID, so it never appears empty.
                    if (eventTypeGroup.ID == Guid.Empty)
                    {
                        bool found = false;
                        if (_eventTypes != null)
                        {
                            foreach (EventType eventType in _eventTypes)
                            {
                                if (eventType.GroupID == Guid.Empty)
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }
                        if (found)
                            _triggeringEventGroupComboBox.Items.Add(eventTypeGroup);
                    }
                    else
                    {
                        _triggeringEventGroupComboBox.Items.Add(eventTypeGroup);
                    }
                }
            }

            _triggeringEventComboBox.Enabled = false;

            if (_eventTypes != null)
            {
                // Sorted by the formatted message, the same text the Format handler shows, so the
                // list order matches what the user reads.
                _eventTypes.Sort(delegate(EventType a, EventType b) { return NumericStringCompare(FormatEventMessage(a.Message, a.ServerType), FormatEventMessage(b.Message, b.ServerType)); });

                foreach (EventType eventType in _eventTypes)
                {
                    _triggeringEventComboBox.Items.Add(eventType);
                }
            }

            // The "always" string entry is always at index 0, which the TimeProfile setter relies
            // on as its fallback.
            _timeProfileComboBox.Items.Add(StringResources.TimeProfileAlways);
            if (timeProfiles != null)
            {
                timeProfiles.Sort(delegate(Item a, Item b) { return NumericStringCompare(a.Name, b.Name); });

                foreach (Item timeProfile in timeProfiles)
                {
                    _timeProfileComboBox.Items.Add(timeProfile);
                }
            }

            // A blank entry tagged Guid.Empty comes first; GetContent treats it as "no choice".
            // alarmDataSettings must not be null here.
            ComboBoxItem<Guid> priority = new ComboBoxItem<Guid>(string.Empty, Guid.Empty);
            _priorityComboBox.Items.Add(priority);
            foreach (AlarmPriority alarmPriority in alarmDataSettings.Priorities)
            {
                priority = new ComboBoxItem<Guid>(alarmPriority.Name, alarmPriority.Id);
                _priorityComboBox.Items.Add(priority);
            }

            ComboBoxItem<Guid> category = new ComboBoxItem<Guid>(string.Empty, Guid.Empty);
            _categoryComboBox.Items.Add(category);
            foreach (AlarmCategory alarmCategory in alarmDataSettings.Categories)
            {
                category = new ComboBoxItem<Guid>(alarmCategory.Name, alarmCategory.Id);
                _categoryComboBox.Items.Add(category);
            }

            _managementComboBox.SelectedIndex = ManagementTimeoutTimeToIndex(managementTimeoutTime);
        }

        /// <summary>
        /// Null sources change nothing; an empty array leaves a single blank owner entry; otherwise
        /// the current owner is remembered, a disabled "Loading" placeholder is shown, and the
        /// owner manager is asked for the permitted users of those sources.
        /// </summary>
        private void UpdateOwnerList(Item[] sources)
        {
            if (sources != null)
            {
                if (sources.Count<Item>() > 0)
                {
                    _ownerComboBox.Enabled = false;
                    if (_ownerComboBox.SelectedItem != null)
                    {
                        Identity id = _ownerComboBox.SelectedItem as Identity;
                        _selectedUser = FormatIdentity(id);
                    }

                    _ownerComboBox.Items.Clear();
                    _ownerComboBox.Items.Add(StringResources.Loading);
                    _ownerComboBox.SelectedIndex = 0;

                    _ownerUpdateManager.Update(sources);
                }
                else
                {
                    _ownerComboBox.Items.Clear();
                    _ownerComboBox.Items.Add("");
                    _ownerComboBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Refills the owner list on the UI thread with signalling off. A blank entry comes first;
        /// on failure (Users is null) an error dialog is shown and the combo stays disabled. Groups
        /// and service users are skipped, and the user whose FormatIdentity text equals
        /// _selectedUser becomes selected.
        /// </summary>
        private void UpdateOwnerDropDown(object sender, OwnerUpdateEventArgs data)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<OwnerUpdateEventArgs>(UpdateOwnerDropDown), new object[] { sender, data });
                return;
            }
            _signalConfigurationChanged = false;
            try
            {
                _ownerComboBox.Items.Clear();
                _ownerComboBox.Items.Add(string.Empty);
                _ownerComboBox.SelectedIndex = 0;
                if (data.Users == null)
                {
                    EnvironmentManager.Instance.ExceptionDialog(StringResources.AlarmDefinitionCaption,
                                                                new Exception(StringResources.AlarmDefinitionGetPermittedUsersFailed, data.Error));
                }
                else
                {
                    foreach (Identity user in data.Users)
                    {
                        if (user.Type != IdentityType.Group && user.Type != IdentityType.ServiceUser)
                        {
                            int index = _ownerComboBox.Items.Add(user);
                            if (_selectedUser != null && FormatIdentity(user) == _selectedUser)
                                _ownerComboBox.SelectedIndex = index;
                        }
                    }

                    _ownerComboBox.Enabled = _manageAlarms;
                }
            }
            finally
            {
                _signalConfigurationChanged = true;
            }
        }

        /// <summary>
        /// Refills the map list on the UI thread with signalling off, which also stops the map
        /// handler from rewriting alarm actions during the reload. A blank entry with a null tag
        /// comes first; on failure an error dialog is shown and the combo stays disabled.
        /// </summary>
        private void UpdateMapDropDown(object sender, MapUpdateEventArgs data)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<MapUpdateEventArgs>(UpdateMapDropDown), new object[] { sender, data });
                return;
            }

            _signalConfigurationChanged = false;
            try
            {
                _mapComboBox.Items.Clear();
                ComboBoxItem<MapUpdateData> item = new ComboBoxItem<MapUpdateData>(string.Empty, null);
                _mapComboBox.Items.Add(item);
                _mapComboBox.SelectedIndex = 0;

                if (data.Maps == null)
                {
                    EnvironmentManager.Instance.ExceptionDialog(StringResources.AlarmDefinitionCaption,
                        new Exception(StringResources.AlarmDefinitionGetRelatedMapsFailed, data.Error));
                }
                else
                {
                    Guid serverId = Guid.Empty;
                    string mapId = string.Empty;

                    if (_alarmActions != null)
                    {
                        // Only the first map-change action is read; the loop stops there even if
                        // its serverId or mapId element is missing or empty.
                        foreach (VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmAction alarmAction in _alarmActions)
                        {
                            if (alarmAction.ActionType.Equals(AlarmActionConstants.AlarmActionMapChange))
                            {
                                XmlDocument xmlDoc = new XmlDocument();
                                // A null XmlResolver stops the document from fetching external
                                // resources while parsing the stored action data.
                                xmlDoc.XmlResolver = null;
                                xmlDoc.LoadXml(alarmAction.Data);

                                XmlNode mapChangeNode = xmlDoc["mapChange"];
                                XmlNode serverIdNode = mapChangeNode["serverId"];
                                XmlNode mapIdNode = mapChangeNode["mapId"];

                                if (serverIdNode == null || !serverIdNode.HasChildNodes || mapIdNode == null || !mapIdNode.HasChildNodes)
                                    break;

                                serverId = Guid.Parse(serverIdNode.InnerText);
                                mapId = mapIdNode.InnerText;
                                break;
                            }
                        }
                    }

                    // Each map is added in the order returned, and the one whose ServerId.Id and
                    // Id match the stored action is selected.
                    foreach (MapUpdateData mapData in data.Maps)
                    {
                        item = new ComboBoxItem<MapUpdateData>(mapData.ToString(), mapData);
                        int index = _mapComboBox.Items.Add(item);
                        if (!serverId.Equals(Guid.Empty) && !mapId.Equals(Guid.Empty))
                        {
                            if (serverId.Equals(mapData.ServerId.Id) && mapId.Equals(mapData.Id))
                                _mapComboBox.SelectedIndex = index;
                        }
                    }

                    _mapComboBox.Enabled = _manageAlarms;
                }
            }
            finally
            {
                _signalConfigurationChanged = true;
            }
        }

        /// <summary>
        /// Null or empty gives empty text, one item gives its name, and more give the count, e.g.
        /// three items format AlarmDefinitionItemsSelected with 3.
        /// </summary>
        private string FormatItems(List<Item> items)
        {
            if (items != null && items.Count > 0)
            {
                if (items.Count == 1)
                {
                    return items[0].Name;
                }
                return string.Format(StringResources.AlarmDefinitionItemsSelected, items.Count);
            }
            return string.Empty;
        }

        /// <summary>
        /// With both domain and account name set the result is "DisplayName (Domain\AccountName)",
        /// e.g. "User (DOM\acct)"; otherwise just DisplayName, and empty for null. This text serves
        /// as both display text and owner key.
        /// </summary>
        private string FormatIdentity(Identity identity)
        {
            if (identity != null && !string.IsNullOrEmpty(identity.Domain) && !string.IsNullOrEmpty(identity.AccountName))
                return identity != null ? string.Format("{0} ({1}\\{2})", identity.DisplayName, identity.Domain, identity.AccountName) : string.Empty;

            return identity != null ? identity.DisplayName ?? string.Empty : string.Empty;
        }

        /// <summary>
        /// Natural sort: Regex.Split with a capturing group puts digit runs at odd indexes. "Cam10"
        /// splits to ["Cam","10",""] and "Cam9" to ["Cam","9",""]; index 1 compares 10 with 9 as
        /// numbers, so Cam9 sorts first. Text parts use string.CompareTo, digit runs too long for
        /// int fall back to it, and equal prefixes are ordered by part count.
        /// </summary>
        private int NumericStringCompare(string str1, string str2)
        {
            string[] ss1 = Regex.Split(str1, "([0-9]+)");
            string[] ss2 = Regex.Split(str2, "([0-9]+)");

            int arrayLength = Math.Min(ss1.Length, ss2.Length);

            for (int i = 0; i < arrayLength; i++)
            {
                int result;

                int int1;
                int int2;
                if (i % 2 != 0 && int.TryParse(ss1[i], out int1) && int.TryParse(ss2[i], out int2))
                    result = int1.CompareTo(int2);
                else
                    result = ss1[i].CompareTo(ss2[i]);

                if (result != 0)
                    return result;
            }

            return ss1.Length.CompareTo(ss2.Length);
        }
        #endregion

        #region Private event handlers

        /// <summary>
        /// Every user-change path ends here; nothing happens while signalling is off or no one is
        /// subscribed.
        /// </summary>
        private void OnConfigurationChangedByUser(object sender, EventArgs e)
        {
            if (_configurationChangedByUser != null && _signalConfigurationChanged)
            {
                IsDirty = true;
                _configurationChangedByUser(this, e);
            }
        }

        /// <summary>
        /// Runs on Leave; changing Text raises TextChanged, which reports a user change only when
        /// trimming removed something.
        /// </summary>
        private void TrimTextBoxText(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (sender != null)
                textBox.Text = textBox.Text.Trim();
        }

        /// <summary>
        /// Refills the event list with the chosen group's event types; no group disables the event
        /// list. Either way the sources are reset and their controls disabled until an event type
        /// is chosen.
        /// </summary>
        private void _triggeringEventGroupComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            EventTypeGroup selectedEventTypeGroup = _triggeringEventGroupComboBox.SelectedItem as EventTypeGroup;
            if (selectedEventTypeGroup == null)
            {
                _triggeringEventComboBox.Enabled = false;
            }
            else
            {
                _triggeringEventComboBox.Items.Clear();
                foreach (EventType eventType in _eventTypes)
                {
                    if (selectedEventTypeGroup.ID == eventType.GroupID)
                    {
                        _triggeringEventComboBox.Items.Add(eventType);
                    }
                }
                _triggeringEventComboBox.Enabled = true;
            }

            Sources = null;
            _sourcesTextBox.Enabled = false;
            _selectSourcesButton.Enabled = false;
        }

        /// <summary>
        /// A new event type drops the sources, since they may not fit it, and enables source
        /// selection only when an event is selected. Auto-close is unchecked and offered only for
        /// event types with an AutoCloseMessage and the license, its label showing that message.
        /// </summary>
        private void _triggeringEventComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            EventType selectedEventType = _triggeringEventComboBox.SelectedItem as EventType;

            Sources = null;
            _sourcesTextBox.Enabled = (selectedEventType != null);
            _selectSourcesButton.Enabled = (selectedEventType != null);

            _autoCloseAlarmCheckBox.Checked = false;
            if (selectedEventType != null && !string.IsNullOrEmpty(selectedEventType.AutoCloseMessage))
            {
                _autoCloseAlarmLabel.Enabled = _manageAlarms;
                _autoCloseAlarmCheckBox.Enabled = _manageAlarms;
                _autoCloseAlarmCheckBox.Text = FormatEventMessage(selectedEventType.AutoCloseMessage, selectedEventType.ServerType);
            }
            else
            {
                _autoCloseAlarmLabel.Enabled = false;
                _autoCloseAlarmCheckBox.Enabled = false;
                _autoCloseAlarmCheckBox.Text = string.Empty;
            }

            OnConfigurationChangedByUser(sender, e);
        }

        private void _managementComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnConfigurationChangedByUser(sender, e);
        }

        private void _eventBasedRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Switching radios raises CheckedChanged on both buttons, so each panel follows its
            // own button and the change is reported twice.
            _startStopEventPanel.Enabled = _eventBasedRadioButton.Checked;
            OnConfigurationChangedByUser(sender, e);
        }

        private void _timeProfileRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _timeProfileComboBox.Enabled = _timeProfileRadioButton.Checked;
            OnConfigurationChangedByUser(sender, e);
        }

        /// <summary>
        /// Updates the definition's map-change action from a user's map choice; events during
        /// programmatic refills are ignored. The chosen map becomes
        /// "&lt;mapChange&gt;&lt;serverId/&gt;&lt;mapId/&gt;&lt;mapName/&gt;&lt;/mapChange&gt;" XML
        /// with the name escaped.
        /// </summary>
        private void _mapComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBoxItem<MapUpdateData> item = _mapComboBox.SelectedItem as ComboBoxItem<MapUpdateData>;
            if (item != null && _signalConfigurationChanged)
            {
                if (_alarmActions != null)
                {
                    StringBuilder data = new StringBuilder();
                    if (item.Tag != null)
                    {
                        data.Append("<mapChange>");
                        data.Append("<serverId>");
                        data.Append(item.Tag.ServerId.Id.ToString());
                        data.Append("</serverId>");
                        data.Append("<mapId>");
                        data.Append(item.Tag.Id.ToString());
                        data.Append("</mapId>");
                        data.Append("<mapName>");
                        data.Append(System.Security.SecurityElement.Escape(item.Tag.Name));
                        data.Append("</mapName>");
                        data.Append("</mapChange>");
                    }

                    // The first existing map-change action is updated, or removed when the blank
                    // entry was chosen; a new action with a fresh Guid is added only when none
                    // exists and a real map was chosen.
                    bool found = false;
                    for (int i = 0; i < _alarmActions.Count; i++)
                    {
                        VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmAction alarmAction = _alarmActions[i];
                        if (alarmAction.ActionType.Equals(AlarmActionConstants.AlarmActionMapChange))
                        {
                            found = true;
                            if (item.Tag == null)
                            {
                                _alarmActions.RemoveAt(i);
                                break;
                            }

                            _alarmActions[i].Data = data.ToString();
                            break;
                        }
                    }

                    if (!found && item.Tag != null)
                    {
                        _alarmActions.Add(new VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmAction() { Id = Guid.NewGuid(), ActionType = AlarmActionConstants.AlarmActionMapChange, Data = data.ToString() });
                    }
                }

                OnConfigurationChangedByUser(sender, e);
            }
        }

        #endregion

        #region

        /// <summary>
        /// Format handlers give typed entries their display text and show placeholder strings such
        /// as "Loading" unchanged.
        /// </summary>
        private void _eventMessageComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            EventType eventType = e.ListItem as EventType;
            e.Value = eventType != null ? FormatEventMessage(eventType.Message, eventType.ServerType) : e.ListItem as string;
        }

        private void _timeProfileComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            Item timeProfile = e.ListItem as Item;
            e.Value = timeProfile != null ? timeProfile.Name : e.ListItem as string;
        }

        private void _ownerComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            Identity identity = e.ListItem as Identity;
            e.Value = identity != null ? FormatIdentity(identity) : e.ListItem as string;
        }

        private void _triggeringEventGroupComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            EventTypeGroup eventTypeGroup = e.ListItem as EventTypeGroup;
            e.Value = eventTypeGroup != null ? eventTypeGroup.Name : e.ListItem as string;
        }

        /// <summary>
        /// Opens the picker limited to the event type's SourceKinds, or AllSelectableKinds when it
        /// lists none, starting on its DefaultSourceKind or Camera. Enterprise and corporate items
        /// are disallowed when the event's ServerType lacks the XPE or XPCO flag.
        /// </summary>
        private void _selectSourcesButton_Click(object sender, EventArgs e)
        {
            EventType eventType = _triggeringEventComboBox.SelectedItem as EventType;

            CustomItemPickerForm form = new CustomItemPickerForm();
            form.Text = StringResources.ItemPickerCaptionSelectSources;
            form.KindFilter = eventType != null && eventType.SourceKinds != null && eventType.SourceKinds.Length > 0 ? new List<Guid>(eventType.SourceKinds) : AllSelectableKinds;
            form.KindSelected = eventType != null ? eventType.DefaultSourceKind : Kind.Camera;
            form.ItemsSelected = Sources;
            form.AllowAllItems = true;
            if (eventType != null && !eventType.ServerType.HasFlag(ConfigurationClient.TargetServerType.XPE))
                form.AllowEnterprise = false;
            if (eventType != null && !eventType.ServerType.HasFlag(ConfigurationClient.TargetServerType.XPCO))
                form.AllowCorporate = false;

            // Only OK applies the choice; the Sources setter then starts an owner reload for the
            // new sources.
            if (form.ShowDialog() == DialogResult.OK)
            {
                Sources = form.ItemsSelected;
                OnConfigurationChangedByUser(sender, e);
            }
        }

        /// <summary>
        /// Timeout events are limited to outputs and trigger events; cancelling leaves the current
        /// list untouched.
        /// </summary>
        private void _selectManagentEventButton_Click(object sender, EventArgs e)
        {
            CustomItemPickerForm form = new CustomItemPickerForm();
            form.Text = StringResources.ItemPickerCaptionSelectManagementEvents;
            form.KindFilter = new List<Guid>() { Kind.Output, Kind.TriggerEvent };
            form.ItemsSelected = ManagementTimeoutEvents;

            if (form.ShowDialog() == DialogResult.OK)
            {
                ManagementTimeoutEvents = form.ItemsSelected;
                OnConfigurationChangedByUser(sender, e);
            }
        }

        /// <summary>
        /// Start and stop pickers both accept input events and trigger events.
        /// </summary>
        private void _selectStartEventButton_Click(object sender, EventArgs e)
        {
            CustomItemPickerForm form = new CustomItemPickerForm();
            form.Text = StringResources.ItemPickerCaptionSelectStartEvents;
            form.KindFilter = new List<Guid>() { Kind.InputEvent, Kind.TriggerEvent };
            form.ItemsSelected = StartEvents;

            if (form.ShowDialog() == DialogResult.OK)
            {
                StartEvents = form.ItemsSelected;
                OnConfigurationChangedByUser(sender, e);
            }
        }

        private void _selectStopEventButton_Click(object sender, EventArgs e)
        {
            CustomItemPickerForm form = new CustomItemPickerForm();
            form.Text = StringResources.ItemPickerCaptionSelectStopEvents;
            form.KindFilter = new List<Guid>() { Kind.InputEvent, Kind.TriggerEvent };
            form.ItemsSelected = StopEvents;

            if (form.ShowDialog() == DialogResult.OK)
            {
                StopEvents = form.ItemsSelected;
                OnConfigurationChangedByUser(sender, e);
            }
        }

        /// <summary>
        /// Related cameras are limited to cameras.
        /// </summary>
        private void _selectRelatedCamerasButton_Click(object sender, EventArgs e)
        {
            CustomItemPickerForm form = new CustomItemPickerForm();
            form.Text = StringResources.ItemPickerCaptionSelectRelatedCameras;
            form.KindFilter = new List<Guid>() { Kind.Camera };
            form.ItemsSelected = RelatedCameras;

            if (form.ShowDialog() == DialogResult.OK)
            {
                RelatedCameras = form.ItemsSelected;
                OnConfigurationChangedByUser(sender, e);
            }
        }

        private void _selectEventsTriggeredButton_Click(object sender, EventArgs e)
        {
            CustomItemPickerForm form = new CustomItemPickerForm();
            form.Text = StringResources.ItemPickerCaptionSelectEventsTriggered;
            form.KindFilter = new List<Guid>() { Kind.Output, Kind.TriggerEvent };
            // Reads the field directly, which is the same list the EventsTriggered getter returns.
            form.ItemsSelected = _eventsTriggered;

            if (form.ShowDialog() == DialogResult.OK)
            {
                EventsTriggered = form.ItemsSelected;
                OnConfigurationChangedByUser(sender, e);
            }
        }

        /// <summary>
        /// Disposes only the designer components; detaching the update managers is left to Close.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
