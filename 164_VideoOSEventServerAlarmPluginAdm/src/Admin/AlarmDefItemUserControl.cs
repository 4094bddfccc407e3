/*
 * A Windows Forms user control for editing one alarm definition. The public FillContent loads an
 * AlarmDefItem and its lookup lists into the controls, item-picker dialogs edit the lists,
 * ValidateContent checks required fields, and GetContent writes the edited values back into an
 * AlarmDefItem. Owner and map lists load asynchronously through update managers, and their Updated
 * handlers re-enter on the UI thread through BeginInvoke. The shared flag
 * _signalConfigurationChanged is cleared while the code itself fills controls, so only real user
 * edits raise ConfigurationChangedByUser and set IsDirty. Choosing an event group or event type
 * filters the next combo, switches between the generic source picker and the access-control door
 * drop-down, and resets Sources; Close must be called to unhook and close both update managers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using VideoOS.Central.Util;
using VideoOS.EventServer.AlarmPlugin.Admin.Admin.MapUpdate;
using VideoOS.EventServer.AlarmPlugin.Admin.Admin.OwnerUpdate;
using VideoOS.EventServer.AlarmPlugin.Admin.Resources;
using VideoOS.EventServer.AlarmPlugin.Admin.Util;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.EventServer.AlarmPlugin.Shared.Enums;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.Alarms.RestApi.Client;
using AlarmCategory = VideoOS.EventServer.Alarms.RestApi.Client.AlarmCategory;
using VideoOS.EventServer.Communication.AlarmSecurity;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.EventServer.Communication.Map;
using VideoOS.Management.Common;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Util;
using AlarmPluginDefinition = VideoOS.EventServer.AlarmPlugin.Admin.AlarmPluginDefinition;
using Feature = VideoOS.EventServer.AlarmPlugin.Shared.Enums.Feature;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public class AlarmDefItemUserControl : UserControl
    {
        /// <summary>
        /// Copied from the alarmCloseReasonsEnabled argument of FillContent before the null check,
        /// so a cleared control also uses it. It decides whether the require-reason and
        /// require-comment controls may be enabled, which overrides the license-based state set in
        /// the constructor.
        /// </summary>
        private bool _closeReasonsEnabled;
        /// <summary>
        /// Group list passed in by FillContent and sorted in place by InitializeComboBoxes. The
        /// EventType setter searches it to find the group of a matched event type.
        /// </summary>
        private List<Communication.Configuration.EventTypeGroup> _eventTypeGroups = new List<Communication.Configuration.EventTypeGroup>();
        /// <summary>
        /// The full event type list. The group combo handler filters it by GroupID into the event
        /// combo, so this list must keep every type even while the combo shows only one group.
        /// </summary>
        private List<Communication.Configuration.EventType> _eventTypes = new List<Communication.Configuration.EventType>();
        /// <summary>
        /// Backing field for Sources. The setter compares new values against it to skip redundant
        /// refreshes of the text box, owner list and smart map state.
        /// </summary>
        private List<Item> _sources;
        private List<Item> _startEvents;
        private List<Item> _stopEvents;
        private List<Item> _managementTimeoutEvents;
        private List<Item> _relatedCameras;
        private List<Item> _eventsTriggered;
        /// <summary>
        /// Starts as a DRARIVELOwnerUpdateManager and is replaced in the constructor when the
        /// master site is a server of type "XPCO". Its Updated event delivers the permitted users
        /// for the current sources.
        /// </summary>
        private OwnerUpdateManager _ownerUpdateManager;
        private MapUpdateManager _mapUpdateManager;
        /// <summary>
        /// Owner text in FormatIdentity form that should be reselected once the owner list has
        /// reloaded asynchronously. It is taken from the definition, and UpdateOwnerList refreshes
        /// it from the current selection before it clears the combo.
        /// </summary>
        private string _selectedUser;
        /// <summary>
        /// Holds the same list object as the loaded definition's AlarmActions, so
        /// OnAlarmActionMapChanged edits that list directly. GetContent hands out a copy.
        /// </summary>
        private List<AlarmAction> _alarmActions;
        /// <summary>
        /// Lazily built cache behind AllSelectableKinds. It is null until first read.
        /// </summary>
        private List<Guid> _allSelectableKinds;
        /// <summary>
        /// Plain storage for the definition's timeout. GetContent does not read it and instead
        /// derives the timeout from the combo index through ParseManagementTimeoutTime.
        /// </summary>
        private TimeSpan _managementTimeoutTime;
        /// <summary>
        /// While false, OnConfigurationChangedByUser does nothing. It stays false through
        /// InitializeComponent and the constructor's layout work, and becomes true only at the end
        /// of the constructor. The fill and update methods clear it and restore it in finally
        /// blocks, so programmatic changes never mark the control dirty.
        /// </summary>
        private bool _signalConfigurationChanged = false;
        private MapClientManager _mapClientManager = new MapClientManager();
        /// <summary>
        /// License features computed once in the constructor from ManageAlarms, Map and SmartMap.
        /// Later code checks it to decide which owner, auto-close and map controls may be enabled.
        /// </summary>
        private Feature[] _features;
        /// <summary>
        /// True while SetSelectedAccessControlSource rebuilds the door combo, so the combo's
        /// SelectedIndexChanged handler ignores those programmatic selections. It starts true, so
        /// selection events before the first rebuild are ignored as well.
        /// </summary>
        private bool _initAccessControlSource = true;
        /// <summary>
        /// Fixed ObjectId that marks the "Other sources" pseudo row of the access-control combo.
        /// Selecting a row with this id opens the item picker instead of using the row as a source.
        /// </summary>
        private readonly Guid _otherAccesControlSourcesId = new Guid("17A0CDE8-69EA-4C13-9D6D-52B299635CEB");
        /// <summary>
        /// Extra pixels added to the map group box height when the groups below it are moved on
        /// show or hide.
        /// </summary>
        private const int GroupBoxHeightOffset = 6;
        /// <summary>
        /// Gap added to the radio button height when the map-type radio buttons are shown or
        /// hidden.
        /// </summary>
        private const int MapRadioButtonOffset = 11;
        /// <summary>
        /// Fixed height that the smart-map-disabled notice adds to the map group box and to
        /// everything laid out below it.
        /// </summary>
        private const int SmartMapDisabledNotificationLabelOffset = 40;

        /// <summary>
        /// How far the groups below the map box move when it appears or disappears: its height plus
        /// 6. For example, a 100-pixel box shifts them by 106 pixels.
        /// </summary>
        private int GroupBoxMarginDistance => _mapGroupBox.Height + GroupBoxHeightOffset;

        /// <summary>
        /// Shows or hides the map group box and moves the operator action and other group boxes by
        /// the same distance, up on hide and down on show.
        /// </summary>
        private void SetMapGroupBoxVisibility(bool visible)
        {
            // The method acts only on a real change of visibility, so repeated calls with the same
            // value never shift the groups twice.
            if (visible && !_mapGroupBox.Visible || !visible && _mapGroupBox.Visible)
            {
                int changeBy = GroupBoxMarginDistance;
                if (!visible)
                    changeBy *= -1;

                _operatorActionGroupBox.Top += changeBy;
                _otherGroupBox.Top += changeBy;
                _mapGroupBox.Visible = visible;
            }
        }

        /// <summary>
        /// Shows or hides both map-type radio buttons together. The map combo, map label and group
        /// box height change by the radio button height plus 11 pixels, and the groups below move
        /// the same distance.
        /// </summary>
        private void SetMapRadioButtonVisibility(bool visible)
        {
            // The smart map button's visibility stands for both buttons; when it already matches
            // the request, nothing moves.
            if (visible && !_smartMapRadioButton.Visible || !visible && _smartMapRadioButton.Visible)
            {
                int changeBy = _mapRadioButton.Height + MapRadioButtonOffset;
                if (!visible)
                    changeBy *= -1;

                _mapComboBox.Top += changeBy;
                _mapLabel.Top += changeBy;
                _mapGroupBox.Height += changeBy;

                _operatorActionGroupBox.Top += changeBy;
                _otherGroupBox.Top += changeBy;

                _smartMapRadioButton.Visible = visible;
                _mapRadioButton.Visible = visible;
            }
        }

        /// <summary>
        /// Source kinds for which smart map alarms are allowed, taken from the constructor
        /// argument. IsAllowedSourceItem tests a source's FQID kind against this list.
        /// </summary>
        private readonly List<Guid> AllowedSmartMapSourceGuids;
        /// <summary>
        /// Disabling the smart map option also forces the classic map radio button on, so the map
        /// type read by GetMapType never stays on a disabled choice. The notice label is shown
        /// exactly when the option is disabled.
        /// </summary>
        private void SetSmartMapRadioButtonAvailability(bool enabled)
        {
            _smartMapRadioButton.Enabled = enabled;
            if (!enabled)
            {
                _mapRadioButton.Checked = true;
            }
            SetSmartMapDisabledNotificationLabelVisibility(!enabled);
        }

        /// <summary>
        /// Shows or hides the notice label and icon. The map group box grows or shrinks by 40
        /// pixels, and every other control in the box plus the two groups below move by the same
        /// amount.
        /// </summary>
        private void SetSmartMapDisabledNotificationLabelVisibility(bool visible)
        {
            if (visible && !_smartMapDisabledNotificationLabel.Visible || !visible && _smartMapDisabledNotificationLabel.Visible)
            {
                int changeBy = SmartMapDisabledNotificationLabelOffset;
                if (!visible)
                    changeBy *= -1;

                _mapGroupBox.Height += changeBy;

                // Local predicate that keeps the label and icon in place while their sibling
                // controls in the map group box move.
                bool IsNotLabelOrIcon(Control x) => !Equals(x, _smartMapDisabledNotificationLabel) && !Equals(x, _smartMapDisabledNotificationIcon);
                foreach (var control in _mapGroupBox.Controls.Cast<Control>().Where(IsNotLabelOrIcon))
                    control.Top += changeBy;

                _operatorActionGroupBox.Top += changeBy;
                _otherGroupBox.Top += changeBy;

                _smartMapDisabledNotificationLabel.Visible = visible;
                _smartMapDisabledNotificationIcon.Visible = visible;
            }
        }

        private bool IsAllowedSourceItem(Item item)
        {
            return AllowedSmartMapSourceGuids.Contains(item.FQID.Kind);
        }

        /// <summary>
        /// Smart map is checked first, then classic map. When neither radio button is checked,
        /// which happens when the map group is hidden, the result is MapType.None.
        /// </summary>
        private MapType GetMapType()
        {
            if (_smartMapRadioButton.Checked)
            {
                return MapType.SmartMap;
            }
            if (_mapRadioButton.Checked)
            {
                return MapType.Map;
            }
            return MapType.None;
        }

        /// <summary>
        /// SmartMap and Map check their radio buttons. Any other value, including None, falls back
        /// to the license-based default.
        /// </summary>
        private void SetMapType(MapType mapType)
        {
            if (mapType == MapType.SmartMap)
            {
                _smartMapRadioButton.Checked = true;
                return;
            }
            if (mapType == MapType.Map)
            {
                _mapRadioButton.Checked = true;
                return;
            }
            SetMapRadioButtonDefaultValue();
        }

        /// <summary>
        /// Default choice: smart map when SmartMap is licensed and its button is enabled, otherwise
        /// classic map when Map is licensed. For example, with {Map, SmartMap} and the smart map
        /// button disabled, classic map is checked. The map combo is enabled only when ManageAlarms
        /// is licensed and classic map is checked.
        /// </summary>
        private void SetMapRadioButtonDefaultValue()
        {
            bool hasMapFeatureEnabled = _features.Contains(Feature.Map);
            bool hasSmartMapFeatureEnabled = _features.Contains(Feature.SmartMap);

            _smartMapRadioButton.Checked = hasSmartMapFeatureEnabled && _smartMapRadioButton.Enabled;
            _mapRadioButton.Checked = hasMapFeatureEnabled && (!hasSmartMapFeatureEnabled || !_smartMapRadioButton.Enabled);
            _mapComboBox.Enabled = _features.Contains(Feature.ManageAlarms) && _mapRadioButton.Checked;
        }

        /// <summary>
        /// Reset to false only by the public FillContent for a non-null definition. Set to true
        /// only when OnConfigurationChangedByUser actually raises its event.
        /// </summary>
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Built on first read from six built-in kinds plus the kind of every selectable item node
        /// in plugin definitions other than the Central plugin. Duplicates are not removed. The
        /// source pickers fall back to this list when the event type declares no source kinds.
        /// </summary>
        private List<Guid> AllSelectableKinds
        {
            get
            {
                if (_allSelectableKinds == null)
                {
                    // Add all selectable kinds
                    _allSelectableKinds = new List<Guid>();
                    _allSelectableKinds.Add(Kind.Camera);
                    _allSelectableKinds.Add(Kind.Microphone);
                    _allSelectableKinds.Add(Kind.Speaker);
                    _allSelectableKinds.Add(Kind.InputEvent);
                    _allSelectableKinds.Add(Kind.Output);
                    _allSelectableKinds.Add(Kind.TriggerEvent);

                    // Check all plugins for selectable kinds
                    foreach (var plugin in EnvironmentManager.Instance.AllPluginDefinitions)
                    {
                        // Null plugins, the Central plugin and plugins without item nodes add no
                        // kinds.
                        if (plugin != null && plugin.Id != AlarmPluginDefinition.CentralPluginId && plugin.ItemNodes != null)
                        {
                            foreach (var itemNode in plugin.ItemNodes)
                            {
                                AddKindsRecursive(_allSelectableKinds, itemNode);
                            }
                        }
                    }
                }
                return _allSelectableKinds;
            }
        }

        /// <summary>
        /// Depth-first walk over an item node tree. It adds the ItemKind of each selectable node
        /// whose kind is not Guid.Empty and skips null nodes and null child lists.
        /// </summary>
        private static void AddKindsRecursive(List<Guid> kinds, VideoOS.Platform.Admin.ItemNode node)
        {
            if (node != null)
            {
                if (node.Selectable && node.ItemKind != Guid.Empty)
                {
                    kinds.Add(node.ItemKind);
                }

                if (node.ItemNodes != null)
                {
                    foreach (var childNode in node.ItemNodes)
                    {
                        AddKindsRecursive(kinds, childNode);
                    }
                }
            }
        }

        public bool AlarmDefinitionEnabled
        {
            get => _enableCheckBox.Checked;
            set => _enableCheckBox.Checked = value;
        }

        public string AlarmDefinitionName
        {
            // The getter trims, so validation and GetContent never see leading or trailing spaces,
            // even before the Leave handler trims the text box.
            get => _nameTextBox.Text.Trim();
            set => _nameTextBox.Text = value;
        }

        public string Description
        {
            get => _descriptionTextBox.Text;
            set => _descriptionTextBox.Text = value;
        }

        public string EventType
        {
            // Returns the selected type's ID as a string, or its Message when the ID is
            // Guid.Empty. It returns null when no EventType object is selected, which
            // ValidateContent reports as a missing triggering event.
            get
            {
                if (_triggeringEventComboBox.SelectedItem is Communication.Configuration.EventType eventType)
                {
                    if (eventType.ID != Guid.Empty)
                        return eventType.ID.ToString();
                    return eventType.Message;
                }
                return null;
            }
            set
            {
                // Finds the first combo item whose ID string or Message equals the value, the same
                // two forms the getter produces. If nothing matches, both the group and the type
                // selection become null.
                object selectedEventType = null;
                // Search for EventType
                foreach (object item in _triggeringEventComboBox.Items)
                {
                    if (item is Communication.Configuration.EventType type)
                    {
                        if (type.ID.ToString() == value || type.Message == value)
                        {
                            selectedEventType = item;
                            break;
                        }
                    }
                }
                object selectedEventGroup = null;
                // The group lookup runs only for a matched type. It also switches the source area
                // to the door drop-down or the generic picker before the group selection is
                // applied.
                if (selectedEventType != null)
                {
                    foreach (Communication.Configuration.EventTypeGroup group in _eventTypeGroups)
                    {
                        if (group.ID == ((Communication.Configuration.EventType)selectedEventType).GroupID)
                        {
                            selectedEventGroup = group;
                            if (group.ID == Constants.AccessControlCategoryEventGroup)
                            {
                                ShowAccessControlSources();
                            }
                            else
                            {
                                ShowSystemSources();
                            }
                            break;
                        }
                    }
                }

                // Setting the group fires the group combo handler when the selection changes. That
                // handler refills the event combo with only this group's types and clears Sources,
                // so callers must set Sources after EventType.
                _triggeringEventGroupComboBox.SelectedItem = selectedEventGroup;

                // When EventType group External, EventType is forced to be set to External.
                // So the correct values should be picked from the rest of the boxes.
                if (EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPCO" &&
                    value != null && value.Equals(Constants.ExternalEventType.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    // Hiding the combo here matches what the group handler does for the External
                    // group.
                    _triggeringEventComboBox.Visible = false;
                }
                else
                {
                    _triggeringEventComboBox.Visible = true;
                }

                // The group handler refills the combo with the same EventType objects, so
                // selecting by reference still finds the matched type.
                _triggeringEventComboBox.SelectedItem = selectedEventType;
            }
        }

        public List<Item> Sources
        {
            get => _sources;
            set
            {
                // Change test: null to null counts as unchanged. Two lists count as equal when the
                // counts match and every new item is contained in the old list, using Item's
                // equality. For example, old [A, B] with new [B, A] is unchanged, while new [A] is
                // a change.
                var changed = false;
                if (value != null)
                {
                    changed = _sources == null || value.Count != _sources.Count || value.Any((x) => !_sources.Contains(x));
                }
                else if (_sources != null)
                {
                    changed = true;
                }

                if (!changed)
                    return;

                _sources = value;
                // Keeps the access-control combo in step with the new sources, selecting a door
                // row or "Other sources" when the access-control group is active.
                SetSelectedAccessControlSource(_sources);
                _sourcesTextBox.Text = FormatItems(_sources);

                // Make sure to update the owners with the new sources
                if (_sources != null)
                {
                    UpdateOwnerList(_sources.ToArray());
                }


                // Programmatic assignments during fills run with signalling off, so only picker
                // and combo changes by the user mark the control dirty.
                if (_signalConfigurationChanged)
                {
                    OnConfigurationChangedByUser(this, new EventArgs());
                }

                // Smart map availability is re-evaluated only when the map-type radio buttons are
                // visible. The option stays enabled when at least one source kind is allowed;
                // empty or null sources disable it and force classic map.
                if (_smartMapRadioButton.Visible)
                {
                    bool hasAllowedItems = _sources != null && _sources.Count > 0 && _sources.Any(x => IsAllowedSourceItem(x));

                    SetSmartMapRadioButtonAvailability(hasAllowedItems);
                }
            }

        }

        public EnableRule EnableRule
        {
            // EventTriggered when the event radio button is checked. TimeProfile only when the
            // time profile radio button is checked and the combo holds a real Item. The "Always"
            // string entry, or no selection, maps to Always.
            get
            {
                if (_eventBasedRadioButton.Checked)
                {
                    return EnableRule.EventTriggered;
                }
                if (_timeProfileRadioButton.Checked && _timeProfileComboBox.SelectedItem is Item)
                {
                    return EnableRule.TimeProfile;
                }
                return EnableRule.Always;
            }
            set
            {
                // Always and any unknown value are stored as the time profile radio button plus
                // the "Always" string entry, which the getter reads back as Always.
                switch (value)
                {
                    case EnableRule.TimeProfile:
                        _timeProfileRadioButton.Checked = true;
                        break;
                    case EnableRule.EventTriggered:
                        _eventBasedRadioButton.Checked = true;
                        break;
                    case EnableRule.Always:
                    default:
                        _timeProfileRadioButton.Checked = true;
                        _timeProfileComboBox.SelectedItem = Shared.Resources.Strings.StringResources.TimeProfileAlways;
                        break;
                }
            }
        }

        public Item TimeProfile
        {
            get => _timeProfileComboBox.SelectedItem as Item;
            set
            {
                // The cleared control has no entries, and there is no "Always" entry to fall back
                // on, so the value is ignored.
                if (_timeProfileComboBox.Items.Count == 0)
                {
                    return;
                }

                // Profiles match by FQID.ObjectId, not by reference. A null value or an unknown id
                // selects index 0, the "Always" entry that InitializeComboBoxes adds first.
                var found = false;
                foreach (var item in _timeProfileComboBox.Items)
                {
                    if (item is Item item1 && value != null)
                    {
                        if (item1.FQID.ObjectId.Equals(value.FQID.ObjectId))
                        {
                            _timeProfileComboBox.SelectedItem = item;
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    _timeProfileComboBox.SelectedIndex = 0;
                }
            }
        }

        public List<Item> ManagementTimeoutEvents
        {
            get => _managementTimeoutEvents;
            set
            {
                _managementTimeoutEvents = value;
                _managementTimeoutEventTextBox.Text = FormatItems(value);
            }
        }

        /// <summary>
        /// Not tied to the management combo. FillContent stores the definition's value here, while
        /// the combo index is set separately by InitializeComboBoxes.
        /// </summary>
        public TimeSpan ManagementTimeoutTime
        {
            get => _managementTimeoutTime;
            set => _managementTimeoutTime = value;
        }

        public List<Item> StartEvents
        {
            get => _startEvents;
            set
            {
                _startEvents = value;
                _startEventTextBox.Text = FormatItems(value);
            }
        }

        public List<Item> StopEvents
        {
            get => _stopEvents;
            set
            {
                _stopEvents = value;
                _stopEventTextBox.Text = FormatItems(value);
            }
        }

        public List<Item> RelatedCameras
        {
            get => _relatedCameras;
            set
            {
                _relatedCameras = value;
                _relatedCamerasTextBox.Text = FormatItems(value);
            }
        }

        public string InitialOwner
        {
            // An empty selection or a placeholder string is not an Identity, so the getter gives
            // string.Empty. The setter selects the first entry whose formatted text equals the
            // value and leaves the selection unchanged when there is no match.
            get => FormatIdentity(_ownerComboBox.SelectedItem as Identity);
            set
            {
                foreach (var item in _ownerComboBox.Items)
                {
                    if (item is Identity identity && FormatIdentity(identity) == value)
                    {
                        _ownerComboBox.SelectedItem = item;
                        return;
                    }
                }
            }
        }

        public List<Item> EventsTriggered
        {
            get => _eventsTriggered;
            set
            {
                _eventsTriggered = value;
                _eventsTriggeredTextBox.Text = FormatItems(value);
            }
        }

        /// <summary>
        /// Wraps GetMapType and SetMapType. GetContent stores the result as an int, and FillContent
        /// casts the stored int back.
        /// </summary>
        private MapType MapType
        {
            get => GetMapType();
            set => SetMapType(value);
        }

        #region Event handlers

        /// <summary>
        /// Raised only through OnConfigurationChangedByUser, with this control as sender, when a
        /// subscriber exists and signalling is on.
        /// </summary>
        internal event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// Returns string.Empty for null or empty input and the message unchanged otherwise. The
        /// event combo's Format handler and the auto-close checkbox text both use it.
        /// </summary>
        internal static string FormatEventMessage(string message, TargetServerType serverType)
        {
            if (string.IsNullOrEmpty(message))
                return string.Empty;

            return message;
        }

        #endregion Event Handlers

        #region Initialization

        public AlarmDefItemUserControl(AlarmSecurityClientManager alarmSecurityClientManager, List<Guid> allowedSmartMapSourceGuids)
        {
            // Designer setup runs while _signalConfigurationChanged is still false, so default
            // checked states fire handlers that change nothing.
            InitializeComponent();

            // Default owner source. It is replaced below only when the master site is a server
            // whose type is exactly "XPCO", using an ordinal comparison.
            _ownerUpdateManager = new DRARIVELOwnerUpdateManager();

            FQID masterSite = EnvironmentManager.Instance.MasterSite;

            if (masterSite != null && masterSite.ServerId != null)
            {
                if (masterSite.Kind.Equals(Platform.Kind.Server) && 
                    masterSite.ServerId.ServerType.Equals("XPCO", StringComparison.Ordinal))
                {
                    _ownerUpdateManager = new AlarmSecurityOwnerUpdateManager(alarmSecurityClientManager);
                }
            }

            // The update managers may raise Updated off the UI thread. Both handlers detect this
            // and re-post themselves with BeginInvoke.
            _ownerUpdateManager.Updated += UpdateOwnerDropDown;
            _mapUpdateManager = new MapUpdateManager(_mapClientManager);
            _mapUpdateManager.Updated += UpdateMapDropDown;

            // Each feature is added only when its license check passes. The set is frozen into
            // _features below.
            HashSet<Feature> features = new HashSet<Feature>();
            if (ManagedAlarmsAvailable())
                features.Add(Feature.ManageAlarms);

            if (MapFeatureAvailable())
                features.Add(Feature.Map);

            if (SmartMapFeatureAvailable())
                features.Add(Feature.SmartMap);

            // Owner, auto-close, assignable-to-admins and close-reason controls follow the
            // ManageAlarms feature here. FillContent later recomputes the reason and comment
            // controls from _closeReasonsEnabled.
            _ownerLabel.Enabled = features.Contains(Feature.ManageAlarms);
            _ownerComboBox.Enabled = features.Contains(Feature.ManageAlarms);
            _autoCloseAlarmLabel.Enabled = features.Contains(Feature.ManageAlarms);
            _autoCloseAlarmCheckBox.Enabled = features.Contains(Feature.ManageAlarms);
            _assignableToAdminsLabel.Enabled = features.Contains(Feature.ManageAlarms);
            _assignableToAdminsCheckBox.Enabled = features.Contains(Feature.ManageAlarms);
            _requireReasonOnCloseLabel.Enabled = features.Contains(Feature.ManageAlarms);
            _requireReasonOnCloseCheckBox.Enabled = features.Contains(Feature.ManageAlarms);
            _requireCommentOnCloseLabel.Enabled = features.Contains(Feature.ManageAlarms);
            _requireCommentOnCloseCheckBox.Enabled = features.Contains(Feature.ManageAlarms);

            // Without Map the whole map group is hidden and the groups below move up. With Map,
            // the map-type radio buttons stay only if SmartMap is also licensed.
            if (!features.Contains(Feature.Map))
            {
                SetMapGroupBoxVisibility(false);
            }
            else
            {
                SetMapRadioButtonVisibility(features.Contains(Feature.SmartMap));
            }

            // Turned on only after the layout changes, so none of the constructor's work counts as
            // a user edit.
            _signalConfigurationChanged = true;
            _features = features.ToArray();

            // The enable checkbox is editable only when HasDisabledAccessGlobal returns true.
            _enableCheckBox.Enabled = AlarmPluginDefinition.HasDisabledAccessGlobal();

            // Must be assigned before any Sources assignment, because that setter uses it through
            // IsAllowedSourceItem when the smart map button is visible.
            AllowedSmartMapSourceGuids = allowedSmartMapSourceGuids;

            _smartMapDisabledNotificationLabel.Text = Strings.NoSmartMapAlarmsWhenSourceIsNotDevice;
        }

        private static bool MapFeatureAvailable()
        {
            // Map is available when a system license exists and its ProductCode is at least 300.
            return EnvironmentManager.Instance.SystemLicense != null &&
                EnvironmentManager.Instance.SystemLicense.ProductCode >= 300;
        }

        private static bool ManagedAlarmsAvailable()
        {
            // Asks the license whether the feature named by Feature.ManageAlarms.ToString() is
            // enabled.
            return EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled(Feature.ManageAlarms.ToString());
        }

        private static bool SmartMapFeatureAvailable()
        {
            // Smart map is available when a system license exists and its ProductCode is at least
            // 460.
            return EnvironmentManager.Instance.SystemLicense != null &&
                EnvironmentManager.Instance.SystemLicense.ProductCode >= 460;
        }

        private TimeSpan ParseManagementTimeoutTime()
        {
            // Maps combo indexes 0 to 9 onto the durations listed in the designer. Index -1 or any
            // other value falls back to one minute.
            switch (_managementComboBox.SelectedIndex)
            {
                case 0: // 1 minute
                    return new TimeSpan(0, 1, 0);

                case 1: // 5 minutes
                    return new TimeSpan(0, 5, 0);

                case 2: // 10 minutes
                    return new TimeSpan(0, 10, 0);

                case 3: // 15 minutes
                    return new TimeSpan(0, 15, 0);

                case 4: // 30 minutes
                    return new TimeSpan(0, 30, 0);

                case 5: // 1 hour
                    return new TimeSpan(1, 0, 0);

                case 6: // 2 hours
                    return new TimeSpan(2, 0, 0);

                case 7: // 5 hours
                    return new TimeSpan(5, 0, 0);

                case 8: // 1 day
                    return new TimeSpan(1, 0, 0, 0);

                case 9: // 7 days
                    return new TimeSpan(7, 0, 0, 0);
            }
            return new TimeSpan(0, 1, 0);
        }

        private static int ManagementTimeoutTimeToIndex(TimeSpan timeSpan)
        {
            // Inverse of ParseManagementTimeoutTime. Total minutes are rounded to a whole number
            // by Convert.ToInt64, for example 2 hours becomes 120 and then index 6. One minute and
            // any unlisted duration, such as 45 minutes, give index 0.
            var val = Convert.ToInt64(timeSpan.TotalMinutes);
            switch (val)
            {
                case 5L:
                    return 1;
                case 10L:
                    return 2;
                case 15L:
                    return 3;
                case 30L:
                    return 4;
                case 60L:
                    return 5;
                case 120L:
                    return 6;
                case 300L:
                    return 7;
                case 1440L:
                    return 8;
                case 10080L:
                    return 9;
            }
            return 0;
        }

        public void FillContent(AlarmDefItem alarmDefinition, List<Communication.Configuration.EventType> eventTypes, List<Communication.Configuration.EventTypeGroup> eventTypeGroups, List<Item> timeProfiles, List<AlarmCategory> alarmCategories, List<AlarmPriorityConfig> alarmPriorities, bool alarmCloseReasonsEnabled)
        {
            // Stored before the null check, so ClearContent and the fill below both see the
            // current setting.
            _closeReasonsEnabled = alarmCloseReasonsEnabled;
            if (alarmDefinition != null)
            {
                var prevSignalConfigurationChanged = _signalConfigurationChanged;
                // Signalling is suppressed for the whole fill, and the finally block restores it
                // only if it was on before, even when the fill throws.
                _signalConfigurationChanged = false;
                try
                {
                    IsDirty = false;
                    _eventTypes = eventTypes;
                    _eventTypeGroups = eventTypeGroups;
                    // Combos are rebuilt before the values are applied, because the property
                    // setters select existing combo entries.
                    InitializeComboBoxes(timeProfiles, alarmDefinition.ManagementTimeoutTime, alarmCategories, alarmPriorities);
                    FillContent(alarmDefinition, false);
                    Enabled = true;
                }
                finally
                {
                    if (prevSignalConfigurationChanged)
                        _signalConfigurationChanged = true;
                }
            }
            else
            {
                // A null definition empties and disables the control through ClearContent.
                ClearContent();
            }
        }

        /// <summary>
        /// Order matters here. EventType comes before Sources, because the combo handlers fired by
        /// EventType reset Sources to null. Sources comes before MapType, because the Sources
        /// setter may disable smart map. With clear set to true, map loading and the map type are
        /// skipped.
        /// </summary>
        private void FillContent(AlarmDefItem alarmDefinition, bool clear)
        {
            AlarmDefinitionEnabled = alarmDefinition.Enabled;
            AlarmDefinitionName = alarmDefinition.Name;
            Description = alarmDefinition.Description;
            _selectedUser = alarmDefinition.Owner;
            _alarmActions = alarmDefinition.AlarmActions;

            // Clears old maps so they never show while the asynchronous map update for this
            // definition is pending.
            _mapComboBox.Items.Clear();

            EventType = alarmDefinition.EventType;
            Sources = alarmDefinition.Sources;
            RelatedCameras = alarmDefinition.RelatedCameras;

            if (!clear)
            {
                if (_features.Contains(Feature.Map))
                {
                    // A "Loading" string entry is shown until UpdateMapDropDown replaces the list.
                    // Because it is not a ComboBoxItem, selecting it does not touch the map alarm
                    // action.
                    _mapComboBox.Items.Add(Shared.Resources.Strings.StringResources.Loading);
                    _mapComboBox.SelectedIndex = 0;
                    _mapUpdateManager.Update();
                }

                // The definition stores the map type as an int, which is cast back here. Any value
                // that is neither SmartMap nor Map selects the license-based default.
                MapType = (MapType)alarmDefinition.MapType;
            }
            

            // TimeProfile is set before EnableRule. For Always, the EnableRule setter then
            // overrides the combo with the "Always" entry.
            TimeProfile = alarmDefinition.TimeProfile;
            StartEvents = alarmDefinition.EnablingEvents;
            StopEvents = alarmDefinition.DisablingEvents;
            EnableRule = alarmDefinition.EnableRule;

            // Selects the priority entry whose Guid equals the definition's. With no match, the
            // selection left by the rebuild stays.
            foreach (var item in _priorityComboBox.Items)
            {
                if (item is ComboBoxItem<Guid> componentItem)
                {
                    var guid = componentItem.Tag;
                    if (guid.Equals(alarmDefinition.Priority))
                    {
                        _priorityComboBox.SelectedItem = item;
                    }
                }
            }

            foreach (var item in _categoryComboBox.Items)
            {
                if (item is ComboBoxItem<Guid> componentItem)
                {
                    var guid = componentItem.Tag;
                    if (guid.Equals(alarmDefinition.Category))
                    {
                        _categoryComboBox.SelectedItem = item;
                    }
                }
            }

            EventsTriggered = alarmDefinition.TriggerEvents;
            _autoCloseAlarmCheckBox.Checked = alarmDefinition.AutoClose;
            _assignableToAdminsCheckBox.Checked = alarmDefinition.AssignableToAdmins;

            // The reason controls follow _closeReasonsEnabled. The comment controls additionally
            // require the reason box to be checked, which
            // RequireReasonOnCloseCheckBox_CheckedChanged also maintains.
            _requireReasonOnCloseLabel.Enabled = _closeReasonsEnabled;
            _requireReasonOnCloseCheckBox.Enabled = _closeReasonsEnabled;
            _requireReasonOnCloseCheckBox.Checked = alarmDefinition.RequireReasonOnClose;

            _requireCommentOnCloseLabel.Enabled = _closeReasonsEnabled && _requireReasonOnCloseCheckBox.Checked;
            _requireCommentOnCloseCheckBox.Enabled = _closeReasonsEnabled && _requireReasonOnCloseCheckBox.Checked;
            _requireCommentOnCloseCheckBox.Checked = alarmDefinition.RequireCommentOnClose;

            ManagementTimeoutEvents = alarmDefinition.ManagementTimeoutEvents;
            ManagementTimeoutTime = alarmDefinition.ManagementTimeoutTime;

        }

        /// <summary>
        /// Empties every list combo, fills the fields from a new AlarmDefItem with map loading
        /// skipped, and disables the whole control, all with signalling suppressed.
        /// </summary>
        public void ClearContent()
        {
            var prevSignalConfigurationChanged = _signalConfigurationChanged;
            _signalConfigurationChanged = false;
            try
            {
                ClearComboBoxes();
                FillContent(new AlarmDefItem(), true);
                Enabled = false;
            }
            finally
            {
                if (prevSignalConfigurationChanged)
                    _signalConfigurationChanged = true;
            }
        }

        private void ClearComboBoxes()
        {
            // The management combo is not cleared, because its fixed duration entries come from
            // the designer resources.
            _triggeringEventComboBox.Items.Clear();
            _triggeringEventGroupComboBox.Items.Clear();
            _timeProfileComboBox.Items.Clear();
            _priorityComboBox.Items.Clear();
            _categoryComboBox.Items.Clear();
            _ownerComboBox.Items.Clear();
            _mapComboBox.Items.Clear();
            _accessControlSourceComboBox.Items.Clear();
        }

        private void InitializeComboBoxes(List<Item> timeProfiles, TimeSpan managementTimeoutTime, List<AlarmCategory> alarmCategories, List<AlarmPriorityConfig> alarmPriorities)
        {
            // The caller's lists are sorted in place with NumericStringCompare, so the order of
            // those lists changes for the caller too.
            ClearComboBoxes();

            // Event Groups

            if (_eventTypeGroups != null)
            {
                // Groups sort by name so that embedded numbers order by value.
                _eventTypeGroups.Sort((a, b) => NumericStringCompare(a.Name, b.Name));
                foreach (var item in _eventTypeGroups)
                {
                    // The unknown group is listed only when at least one event type belongs to it;
                    // otherwise selecting it would show an empty event list.
                    if (item.ID == Constants.UnknownEventGroup)
                    {
                        // If there are not any generic events, the unknown group should not be added as it then shows no events
                        var foundGenericEvent = false;
                        if (_eventTypes != null)
                        {
                            foreach (var eventType in _eventTypes)
                            {
                                if (eventType.GroupID == Constants.UnknownEventGroup)
                                {
                                    foundGenericEvent = true;
                                    break;
                                }
                            }
                        }
                        if (foundGenericEvent)
                        {
                            _triggeringEventGroupComboBox.Items.Add(item);
                        }
                    }
                    else
                    {
                        _triggeringEventGroupComboBox.Items.Add(item);
                    }
                }
            }

            // Event Types...
            _triggeringEventComboBox.Enabled = false;
            // The event combo holds every type here. The group handler later narrows it to one
            // group and enables it.
            if (_eventTypes != null)
            {
                _eventTypes.Sort((a, b) => NumericStringCompare(FormatEventMessage(a.Message, a.ServerType), FormatEventMessage(b.Message, a.ServerType)));
                foreach (var item in _eventTypes)
                {
                    _triggeringEventComboBox.Items.Add(item);
                }
            }

            // Time Profiles...
            _timeProfileComboBox.Items.Add(StringResources.TimeProfileAlways);

            // The "Always" string entry is already at index 0, so profiles follow it and the
            // TimeProfile setter can fall back to index 0.
            if (timeProfiles != null)
            {
                timeProfiles.Sort((a, b) => NumericStringCompare(a.Name, b.Name));
                foreach (var item in timeProfiles)
                {
                    _timeProfileComboBox.Items.Add(item);
                }
            }

            // Alarm Categories
            if (alarmCategories != null)
            {
                // An empty entry tagged Guid.Empty stands for no category. GetContent leaves
                // Category unchanged when it is selected.
                _categoryComboBox.Items.Add(new ComboBoxItem<Guid>(string.Empty, Guid.Empty));
                foreach (var alarmCategory in alarmCategories)
                {
                    var prItem = new ComboBoxItem<Guid>(alarmCategory.Name, alarmCategory.Id);
                    _categoryComboBox.Items.Add(prItem);
                }
            }

            // Alarm Priorities
            if (alarmPriorities != null)
            {
                // An empty entry stands for no priority. Real entries are labelled "level: name",
                // for example "1: High", and the combo is sorted by that text.
                _priorityComboBox.Items.Add(new ComboBoxItem<Guid>(string.Empty, Guid.Empty));
                foreach (var alarmPriority in alarmPriorities)
                {
                    var prItem = new ComboBoxItem<Guid>($"{alarmPriority.Level}: {alarmPriority.Name}", alarmPriority.Id);
                    _priorityComboBox.Items.Add(prItem);
                }
            }

            // Management Timeout Time...
            _managementComboBox.SelectedIndex = ManagementTimeoutTimeToIndex(managementTimeoutTime);
        }

        // Updates the owner drop-down list.
        private void UpdateOwnerList(Item[] sources)
        {
            // Null sources leave the owner combo untouched. An empty array shows a single empty
            // entry. Any sources start an asynchronous reload, with the combo disabled and showing
            // "Loading" until UpdateOwnerDropDown runs.
            if (sources != null)
            {
                if (sources.Length > 0)
                {
                    _ownerComboBox.Enabled = false;

                    // Remember the current user with something in the list will override it later.
                    if (_ownerComboBox.SelectedItem != null)
                    {
                        // The current selection is saved before clearing, so UpdateOwnerDropDown
                        // can reselect it once the new list arrives.
                        var selectedIdentity = _ownerComboBox.SelectedItem as Identity;
                        _selectedUser = FormatIdentity(selectedIdentity);
                    }
                    _ownerComboBox.Items.Clear();
                    _ownerComboBox.Items.Add(Shared.Resources.Strings.StringResources.Loading);
                    _ownerComboBox.SelectedIndex = 0;

                    // Update drop-down asynchronously
                    _ownerUpdateManager.Update(sources);
                }
                else
                {
                    _ownerComboBox.Items.Clear();
                    _ownerComboBox.Items.Add(""); // Shows an empty string in the GUI
                    _ownerComboBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Rebuilds the owner combo from the update result on the UI thread, with signalling
        /// suppressed so the rebuild is not a user edit.
        /// </summary>
        private void UpdateOwnerDropDown(object sender, OwnerUpdateEventArgs data)
        {
            if (InvokeRequired)
            {
                // We're not in the UI thread, so we need to call BeginInvoke
                BeginInvoke(new EventHandler<OwnerUpdateEventArgs>(UpdateOwnerDropDown), new object[] { sender, data });
                return;
            }

            var prevSignalConfigurationChanged = _signalConfigurationChanged;
            _signalConfigurationChanged = false;

            try
            {
                // The empty first entry lets the definition have no owner, and it stays selected
                // when nothing matches.
                _ownerComboBox.Items.Clear();
                _ownerComboBox.Items.Add(string.Empty);
                _ownerComboBox.SelectedIndex = 0;
                // Null Users means the lookup failed. The error is shown, and the combo keeps only
                // the empty entry and stays disabled, since UpdateOwnerList disabled it.
                if (data.Users == null)
                {
                    EnvironmentManager.Instance.ExceptionDialog(Shared.Resources.Strings.StringResources.AlarmDefinitionCaption, new Exception(Shared.Resources.Strings.StringResources.AlarmDefinitionGetPermittedUsersFailed, data.Error));
                    return;
                }

                foreach (Identity user in data.Users)
                {
                    // Windows groups and invalid identities are left out, so only single
                    // identities can be picked as owner.
                    if (user.Type != IdentityType.WindowsGroup && user.Type != IdentityType.InvalidIdentity)
                    {
                        _ownerComboBox.Items.Add(user);
                    }
                }

                // The combo is sorted, so indexes follow the sorted order. Every entry whose
                // formatted text equals _selectedUser is selected in turn, so the last match wins.
                var i = 0;
                foreach (var item in _ownerComboBox.Items)
                {
                    if (_selectedUser != null && FormatIdentity(item as Identity) == _selectedUser)
                    {
                        _ownerComboBox.SelectedIndex = i;
                    }
                    i++;
                }

                // The combo is re-enabled only when ManageAlarms is licensed.
                _ownerComboBox.Enabled = _features.Contains(Feature.ManageAlarms);
            }
            finally
            {
                if (prevSignalConfigurationChanged)
                    _signalConfigurationChanged = true;
            }
        }

        /// <summary>
        /// Writes the edited values into the caller's item. The time profile and the start and stop
        /// events are stored only when the matching EnableRule is active and are null otherwise.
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

            // Priority and Category are written only for a real entry. With the empty entry, the
            // item keeps whatever value it already had.
            if (_priorityComboBox.SelectedItem is ComboBoxItem<Guid> componentItem && componentItem.Tag != Guid.Empty)
            {
                alarmDefItem.Priority = componentItem.Tag;
            }

            if (_categoryComboBox.SelectedItem is ComboBoxItem<Guid> categoryItem && categoryItem.Tag != Guid.Empty)
            {
                alarmDefItem.Category = categoryItem.Tag;
            }

            alarmDefItem.Owner = InitialOwner;
            alarmDefItem.TriggerEvents = EventsTriggered;
            alarmDefItem.AutoClose = _autoCloseAlarmCheckBox.Checked;
            alarmDefItem.AssignableToAdmins = _assignableToAdminsCheckBox.Checked;
            alarmDefItem.RequireReasonOnClose = _requireReasonOnCloseCheckBox.Checked;
            // A comment can only be required on close together with a reason.
            alarmDefItem.RequireCommentOnClose = _requireCommentOnCloseCheckBox.Checked && _requireReasonOnCloseCheckBox.Checked;

            alarmDefItem.ManagementTimeoutEvents = ManagementTimeoutEvents;
            // The timeout comes from the combo index, not from ManagementTimeoutTime.
            alarmDefItem.ManagementTimeoutTime = ParseManagementTimeoutTime();

            // A copy, so map changes made later in this control do not alter the list stored in
            // the item.
            alarmDefItem.AlarmActions = new List<AlarmAction>(_alarmActions);

            alarmDefItem.MapType = (int)MapType;
        }

        #endregion Initialization

        #region Validation

        public bool ValidateContent(string currentName, AlarmDefItemManager.IsUniqueNameDelegate IsUniqueAlarmDefinitionName)
        {
            // Rethrowing UnauthorizedAccessExceptions when access is revoked enables us to refresh the view in case of revoked access.
            // Otherwise unauthorized exceptions would just be ignored.
            if (!AlarmPluginDefinition.HasEditSettingsAccessGlobal())
            {
                // The exception propagates to the caller, as the comment above describes.
                throw new UnauthorizedAccessException();
            }

            // The checks run in field order. The first failure records the control to focus and
            // the message, and the later checks are skipped.
            Control control = null;
            string validationErrorText = null;

            if (string.IsNullOrEmpty(AlarmDefinitionName))
            {
                control = _nameTextBox;
                validationErrorText = string.Format(CultureInfo.CurrentCulture, StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.Name);
            }
            else if (AlarmDefinitionName != currentName && !IsUniqueAlarmDefinitionName(AlarmDefinitionName))
            {
                // A name equal to currentName is exempt from the uniqueness check, so a definition
                // can be saved under its own name.
                control = _nameTextBox;
                validationErrorText = StringResources.AlarmDefinitionNotUniqueName;
            }
            else if (EventType == null)
            {
                control = _triggeringEventComboBox;
                validationErrorText = string.Format(CultureInfo.CurrentCulture, StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.AlarmDefinitionTriggeringEvent);
            }
            else if (Sources == null || Sources.Count == 0)
            {
                control = _sourcesTextBox;
                validationErrorText = string.Format(CultureInfo.CurrentCulture, StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.AlarmDefinitionSources);
            }
            else if (EnableRule == EnableRule.TimeProfile && TimeProfile == null)
            {
                control = _timeProfileComboBox;
                validationErrorText = string.Format(CultureInfo.CurrentCulture, StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.TimeProfile);
            }
            else if (EnableRule == EnableRule.EventTriggered && (StartEvents == null || StartEvents.Count == 0))
            {
                control = _startEventTextBox;
                validationErrorText = string.Format(CultureInfo.CurrentCulture, StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.AlarmDefinitionStartEvent);
            }
            else if (EnableRule == EnableRule.EventTriggered && (StopEvents == null || StopEvents.Count == 0))
            {
                control = _stopEventTextBox;
                validationErrorText = string.Format(CultureInfo.CurrentCulture, StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.AlarmDefinitionStopEvent);
            }

            // Failures are reported by focusing the field and throwing
            // ValidateAndSaveDRARIVELException. The method never returns false.
            if (validationErrorText != null)
            {
                control.Focus();
                throw new ValidateAndSaveDRARIVELException(validationErrorText);
            }

            return true;
        }

        #endregion Validation

        #region Public Methods

        /// <summary>
        /// Unhooks the handlers before closing the managers, so a late result cannot reach this
        /// control, then drops both references.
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

        /// <summary>
        /// Swaps the generic source text box and button for the access-control door combo.
        /// ShowSystemSources does the reverse.
        /// </summary>
        public void ShowAccessControlSources()
        {
            _sourcesTextBox.Visible = false;
            _selectSourcesButton.Visible = false;
            _accessControlSourceComboBox.Visible = true;
        }

        #endregion Public Methods

        #region Helpers

        /// <summary>
        /// Null or empty gives string.Empty, and one item gives its name. Several items give the
        /// localized count text followed by the names in parentheses, for example "&lt;count
        /// text&gt; (Cam A, Cam B)".
        /// </summary>
        private static string FormatItems(List<Item> items)
        {
            if (items == null || items.Count == 0)
                return string.Empty;

            if (items.Count == 1)
                return items[0].Name;

            var builder = new StringBuilder();
            builder.Append(string.Format(CultureInfo.CurrentCulture, StringResources.AlarmDefinitionItemsSelected, items.Count));
            builder.Append(" (").Append(items.ToStringList(item => item.Name, ", ")).Append(')');
            return builder.ToString();
        }

        /// <summary>
        /// With both a domain and an account, the result is "DisplayName (domain\account)" with the
        /// domain and account lowercased, for example "Operator (site\op1)". Otherwise it is
        /// DisplayName, or string.Empty when that is null. Owner matching compares these strings.
        /// </summary>
        private static string FormatIdentity(Identity identity)
        {
            if (identity == null)
                return string.Empty;

            if (!string.IsNullOrEmpty(identity.Domain) && !string.IsNullOrEmpty(identity.AccountName))
            {
                return string.Format(CultureInfo.CurrentCulture, "{0} ({1}\\{2})", identity.DisplayName, identity.Domain.ToLowerInvariant(), identity.AccountName.ToLowerInvariant());
            }

            return identity.DisplayName ?? string.Empty;
        }

        // Compares strings so that embedded numbers are ordered by value
        private static int NumericStringCompare(string str1, string str2)
        {
            // The capture group keeps each digit run in the split result at an odd index. For
            // example, "Door 10" becomes ["Door ", "10", ""] and "Door 9" becomes ["Door ", "9",
            // ""].
            string[] parts1 = Regex.Split(str1, "([0-9]+)");
            string[] parts2 = Regex.Split(str2, "([0-9]+)");
            int count = Math.Min(parts1.Length, parts2.Length);

            for (int i = 0; i < count; i++)
            {
                int result;
                // Odd-index parts are compared as numbers, so 10 sorts after 9. Text parts, and
                // digit runs too large for int, use string CompareTo.
                if (i % 2 != 0 && int.TryParse(parts1[i], out int number1) && int.TryParse(parts2[i], out int number2))
                    result = number1.CompareTo(number2);
                else
                    result = parts1[i].CompareTo(parts2[i]);

                if (result != 0)
                    return result;
            }

            // When all shared parts are equal, the string with fewer parts sorts first.
            return parts1.Length.CompareTo(parts2.Length);
        }

        /// <summary>
        /// The text box, button and door combo are enabled together, so whichever is visible
        /// becomes usable.
        /// </summary>
        private void EnableSourceSelection()
        {
            _sourcesTextBox.Enabled = true;
            _selectSourcesButton.Enabled = true;
            _accessControlSourceComboBox.Enabled = true;
        }

        private void DisableSourceSelection()
        {
            _sourcesTextBox.Enabled = false;
            _selectSourcesButton.Enabled = false;
            _accessControlSourceComboBox.Enabled = false;
        }

        private void ShowSystemSources()
        {
            _sourcesTextBox.Visible = true;
            _selectSourcesButton.Visible = true;
            _accessControlSourceComboBox.Visible = false;
        }

        #endregion Helpers

        #region GUI Event Handlers

        /// <summary>
        /// Wired to the name box's Leave event, so the stored text matches the trimmed
        /// AlarmDefinitionName.
        /// </summary>
        private void TrimTextBoxText(object sender, EventArgs e)
        {
            if (sender is TextBox tb)
                tb.Text = tb.Text.Trim();
        }

        private void _triggeringEventGroupComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs for user selections and for selections made by the EventType setter.
            Communication.Configuration.EventTypeGroup eventTypeGroup = _triggeringEventGroupComboBox.SelectedItem as Communication.Configuration.EventTypeGroup;

            if (eventTypeGroup == null)
            {
                _triggeringEventComboBox.Enabled = false;
                DisableSourceSelection();
            }

            if (eventTypeGroup != null)
            {
                // The event combo is refilled only for a real group. With no group, the old list
                // remains but is disabled.
                _triggeringEventComboBox.Items.Clear();
                foreach (var eventType in _eventTypes)
                {
                    if (eventTypeGroup.ID == eventType.GroupID)
                    {
                        _triggeringEventComboBox.Items.Add(eventType);
                    }
                }
            }

            // The MeltaLio Access specific category has it's own control
            if (eventTypeGroup != null && eventTypeGroup.ID.Equals(Constants.AccessControlCategoryEventGroup))
            {
                // Chooses between the door drop-down and the generic picker before the enable
                // state is set below.
                ShowAccessControlSources();
            }
            else
            {
                ShowSystemSources();
            }

            if (eventTypeGroup == null)
            {
                _triggeringEventComboBox.Enabled = false;
                DisableSourceSelection();
            }
            // Force EventType to be External if EventTypeGroup External otherwise enable EventType selection
            else if (eventTypeGroup.ID.Equals(Constants.ExternalEventsGroup))
            {
                // Routed through the EventType setter, which reselects the same group and the
                // External type and fires the type handler.
                EventType = Constants.ExternalEventType.ToString();
                _triggeringEventComboBox.Visible = false;
                EnableSourceSelection();
            }
            else
            {
                _triggeringEventComboBox.Enabled = true;
                _triggeringEventComboBox.Visible = true;
                DisableSourceSelection();
            }
            // Sources from a previous group are dropped, so they cannot be saved with a different
            // event type.
            Sources = null;
        }

        /// <summary>
        /// Clears Sources and enables source selection only when an event type is chosen.
        /// Auto-close is reset to unchecked and offered only when the type has an AutoCloseMessage
        /// and ManageAlarms is licensed; the message becomes the checkbox text.
        /// </summary>
        private void _triggeringEventComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Communication.Configuration.EventType eventType = _triggeringEventComboBox.SelectedItem as Communication.Configuration.EventType;
            Sources = null;

            if (eventType != null)
            {
                EnableSourceSelection();
            }
            else
            {
                DisableSourceSelection();
            }

            _autoCloseAlarmCheckBox.Checked = false;
            if (eventType != null && !string.IsNullOrEmpty(eventType.AutoCloseMessage))
            {
                _autoCloseAlarmLabel.Enabled = _features.Contains(Feature.ManageAlarms);
                _autoCloseAlarmCheckBox.Enabled = _features.Contains(Feature.ManageAlarms);
                _autoCloseAlarmCheckBox.Text = FormatEventMessage(eventType.AutoCloseMessage, eventType.ServerType);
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
            // The start and stop event panel is usable only for the event-triggered rule.
            _startStopEventPanel.Enabled = _eventBasedRadioButton.Checked;
            OnConfigurationChangedByUser(sender, e);
        }

        private void _timeProfileRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The time profile combo is usable only while its radio button is checked.
            _timeProfileComboBox.Enabled = _timeProfileRadioButton.Checked;
            OnConfigurationChangedByUser(sender, e);
        }

        private void _mapComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only ComboBoxItem entries with signalling on change the alarm action. The "Loading"
            // string does not qualify. The empty "no map" entry carries a null Tag, which removes
            // the map action.
            if (_mapComboBox.SelectedItem is ComboBoxItem<MapUpdateData> selected && _signalConfigurationChanged)
            {
                OnAlarmActionMapChanged(selected.Tag);

                OnConfigurationChangedByUser(sender, e);
            }
        }

        /// <summary>
        /// Keeps a single map-change alarm action in step with the chosen map. When _alarmActions
        /// is null, nothing happens.
        /// </summary>
        private void OnAlarmActionMapChanged(MapUpdateData mapUpdateData)
        {
            if (_alarmActions != null)
            {
                string alarmActionData = null;

                if (mapUpdateData != null)
                {
                    XmlWriterSettings mapChangeDataSettings = new XmlWriterSettings();
                    // Without a byte order mark or XML declaration, the decoded string is just the
                    // mapChange element, which UpdateMapDropDown later parses with LoadXml.
                    mapChangeDataSettings.Encoding = new UTF8Encoding(false);
                    mapChangeDataSettings.OmitXmlDeclaration = true;
                    using (MemoryStream stream = new MemoryStream())
                    using (XmlWriter xmlWriter = XmlWriter.Create(stream, mapChangeDataSettings))
                    {
                        // Writes mapChange with serverId, mapId and mapName child elements, the
                        // element names UpdateMapDropDown looks up.
                        xmlWriter.WriteStartElement("mapChange");
                        xmlWriter.WriteElementString("serverId", mapUpdateData.ServerId.Id.ToString());
                        xmlWriter.WriteElementString("mapId", mapUpdateData.Id.ToString());
                        xmlWriter.WriteElementString("mapName", mapUpdateData.Name);
                        xmlWriter.WriteEndElement();
                        // Flush pushes the writer's buffered output into the stream before its
                        // bytes are read.
                        xmlWriter.Flush();

                        alarmActionData = Encoding.UTF8.GetString(stream.ToArray());
                    }
                }

                // Edit or remove existing alarm action if found
                var alarmActionFound = false;
                // Only the first map-change action is edited, or removed when the map is cleared.
                for (int index = 0; index < _alarmActions.Count; index++)
                {
                    if (_alarmActions[index].ActionType.Equals(AlarmActionConstants.AlarmActionMapChange))
                    {
                        alarmActionFound = true;
                        if (mapUpdateData == null)
                        {
                            _alarmActions.RemoveAt(index);
                            break;
                        }

                        _alarmActions[index].Data = alarmActionData;
                        break;
                    }
                }

                // Add new alarm action if no alarm action was found and map should be set
                if (!alarmActionFound && mapUpdateData != null)
                {
                    // When no map-change action exists yet, one is added with a new id.
                    _alarmActions.Add(new AlarmAction()
                    {
                        Id = Guid.NewGuid(),
                        ActionType = AlarmActionConstants.AlarmActionMapChange,
                        Data = alarmActionData
                    });
                }
            }
        }

        private void RequireReasonOnCloseCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The comment controls follow the reason checkbox and also need close reasons enabled.
            _requireCommentOnCloseLabel.Enabled = _closeReasonsEnabled && _requireReasonOnCloseCheckBox.Checked;
            _requireCommentOnCloseCheckBox.Enabled = _closeReasonsEnabled && _requireReasonOnCloseCheckBox.Checked;
            OnConfigurationChangedByUser(sender, e);
        }

        private void _eventMessageComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            Communication.Configuration.EventType eventType = e.ListItem as Communication.Configuration.EventType;
            // Event types are shown through FormatEventMessage. Any other entry, such as a string,
            // is shown as that string, or as null otherwise.
            e.Value = eventType != null ? FormatEventMessage(eventType.Message, eventType.ServerType) : (e.ListItem as string);
        }

        private void _timeProfileComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            // Profiles show their Name, and the "Always" string entry shows as itself.
            e.Value = e.ListItem is Item item ? item.Name : (e.ListItem as string);
        }

        private void _ownerComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            Identity identity = e.ListItem as Identity;
            // Identities show their FormatIdentity text, matching the text used to compare owners.
            e.Value = identity != null ? FormatIdentity(identity) : (e.ListItem as string);
        }

        private void _triggeringEventGroupComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            Communication.Configuration.EventTypeGroup eventTypeGroup = e.ListItem as Communication.Configuration.EventTypeGroup;
            // Groups show their Name, and any other entry is shown as a string.
            e.Value = eventTypeGroup != null ? eventTypeGroup.Name : (e.ListItem as string);
        }

        #endregion GUI Event Handlers

        #region GUI Button Click Handlers

        private void _selectSourcesButton_Click(object sender, EventArgs e)
        {
            ShowSourceItemPicker(Sources);
        }

        /// <summary>
        /// Opens the picker prefilled with the given sources and replaces Sources only when the
        /// dialog returns OK.
        /// </summary>
        private void ShowSourceItemPicker(List<Item> sources)
        {
            var selectedEventType = _triggeringEventComboBox.SelectedItem as Communication.Configuration.EventType;
            var selectedEventTypeGroup = _triggeringEventGroupComboBox.SelectedItem as Communication.Configuration.EventTypeGroup;

            using (CustomItemPickerForm itemPick = new CustomItemPickerForm())
            {
                itemPick.ShowRegisteredServices = ShowRegisteredServices(selectedEventType, selectedEventTypeGroup);
                itemPick.Text = StringResources.ItemPickerCaptionSelectSources;
                // The event type's own SourceKinds are copied into a new list. When it has none,
                // or no type is selected, the picker falls back to AllSelectableKinds.
                itemPick.KindFilter = selectedEventType != null && selectedEventType.SourceKinds != null && selectedEventType.SourceKinds.Length > 0 ? new List<Guid>(selectedEventType.SourceKinds) : AllSelectableKinds;
                // Without a selected type, the picker opens on the camera kind.
                itemPick.KindSelected = selectedEventType != null ? selectedEventType.DefaultSourceKind : Platform.Kind.Camera;
                itemPick.ItemsSelected = sources;
                itemPick.AllowAllItems = true;

                if (selectedEventType != null)
                {
                    // Disabling Enterprise and Corporate as appropriate
                    if (!selectedEventType.ServerType.HasFlag(TargetServerType.XPE))
                    {
                        // An event type whose ServerType lacks the XPE flag disallows enterprise
                        // items; one lacking XPCO disallows corporate items.
                        itemPick.AllowEnterprise = false;
                    }
                    if (!selectedEventType.ServerType.HasFlag(TargetServerType.XPCO))
                    {
                        itemPick.AllowCorporate = false;
                    }
                }

                if (itemPick.ShowDialog() == DialogResult.OK)
                {
                    Sources = itemPick.ItemsSelected;
                }
            }
        }

        private static bool ShowRegisteredServices(Communication.Configuration.EventType eventType, Communication.Configuration.EventTypeGroup eventTypeGroup)
        {
            // Registered services appear only for event types whose source kinds include the
            // server kind, within the system monitor events group.
            return eventType?.SourceKinds != null && eventType.SourceKinds.Contains(Platform.Kind.Server) &&
                   eventTypeGroup.ID == Constants.SystemMonitorEventsGroup;
        }

        private void ShowAccessControlSourceItemPicker()
        {
            List<Item> sources = new List<Item>();

            // When the current source is a single door row from the drop-down, the picker starts
            // empty instead of showing that pseudo door item.
            if (_sources != null && _sources.Count > 0 && _sources[0].FQID.Kind != CategoryHandler.CategoryUnitTypeDoor.Id)
            {
                // Prepopulate the previously selected values
                sources = Sources;
            }

            var selectedEventType = _triggeringEventComboBox.SelectedItem as Communication.Configuration.EventType;

            using (CustomItemPickerForm itemPick = new CustomItemPickerForm())
            {
                itemPick.Text = StringResources.ItemPickerCaptionSelectSources;
                itemPick.KindFilter = selectedEventType != null && selectedEventType.SourceKinds != null && selectedEventType.SourceKinds.Length > 0 ? new List<Guid>(selectedEventType.SourceKinds) : AllSelectableKinds;
                itemPick.KindSelected = selectedEventType != null ? selectedEventType.DefaultSourceKind : Platform.Kind.Camera;
                itemPick.ItemsSelected = sources;
                itemPick.AllowAllItems = true;

                if (selectedEventType != null)
                {
                    // Disabling Enterprise and Corporate as appropriate
                    if (!selectedEventType.ServerType.HasFlag(TargetServerType.XPE))
                    {
                        itemPick.AllowEnterprise = false;
                    }
                    if (!selectedEventType.ServerType.HasFlag(TargetServerType.XPCO))
                    {
                        itemPick.AllowCorporate = false;
                    }
                }

                if (itemPick.ShowDialog() == DialogResult.OK)
                {
                    Sources = itemPick.ItemsSelected;
                }
                else
                {
                    // On cancel, the combo still shows "Other sources", so it is reset to match
                    // the unchanged Sources.
                    SetSelectedAccessControlSource(Sources);
                }
            }
        }

        private void _selectManagentEventButton_Click(object sender, EventArgs e)
        {
            using (CustomItemPickerForm itemPick = new CustomItemPickerForm())
            {
                // Management timeout events are limited to outputs and user-defined trigger
                // events, with generic events excluded.
                itemPick.ExcludeGenericEvents = true;
                itemPick.Text = StringResources.ItemPickerCaptionSelectManagementEvents;
                itemPick.KindFilter = new List<Guid>() { Platform.Kind.Output, Platform.Kind.TriggerEvent };
                itemPick.ItemsSelected = ManagementTimeoutEvents;
                if (itemPick.ShowDialog() == DialogResult.OK)
                {
                    ManagementTimeoutEvents = itemPick.ItemsSelected;
                    OnConfigurationChangedByUser(sender, e);
                }
            }
        }

        private void _selectStartEventButton_Click(object sender, EventArgs e)
        {
            using (CustomItemPickerForm itemPick = new CustomItemPickerForm())
            {
                itemPick.Text = StringResources.ItemPickerCaptionSelectStartEvents;
                // Start events may be input events or trigger events.
                itemPick.KindFilter = new List<Guid>() { Platform.Kind.InputEvent, Platform.Kind.TriggerEvent };
                itemPick.ItemsSelected = StartEvents;
                if (itemPick.ShowDialog() == DialogResult.OK)
                {
                    StartEvents = itemPick.ItemsSelected;
                    OnConfigurationChangedByUser(sender, e);
                }
            }
        }

        private void _selectStopEventButton_Click(object sender, EventArgs e)
        {
            using (CustomItemPickerForm itemPick = new CustomItemPickerForm())
            {
                itemPick.Text = StringResources.ItemPickerCaptionSelectStopEvents;
                // Stop events use the same kinds as start events.
                itemPick.KindFilter = new List<Guid>() { Platform.Kind.InputEvent, Platform.Kind.TriggerEvent };
                itemPick.ItemsSelected = StopEvents;
                if (itemPick.ShowDialog() == DialogResult.OK)
                {
                    StopEvents = itemPick.ItemsSelected;
                    OnConfigurationChangedByUser(sender, e);
                }
            }
        }

        private void _selectRelatedCamerasButton_Click(object sender, EventArgs e)
        {
            using (CustomItemPickerForm itemPick = new CustomItemPickerForm())
            {
                itemPick.Text = StringResources.ItemPickerCaptionSelectRelatedCameras;
                // Related cameras are limited to the camera kind.
                itemPick.KindFilter = new List<Guid>() { Platform.Kind.Camera };
                itemPick.ItemsSelected = RelatedCameras;
                if (itemPick.ShowDialog() == DialogResult.OK)
                {
                    RelatedCameras = itemPick.ItemsSelected;
                    OnConfigurationChangedByUser(sender, e);
                }
            }
        }

        private void _selectEventsTriggeredButton_Click(object sender, EventArgs e)
        {
            using (CustomItemPickerForm itemPick = new CustomItemPickerForm())
            {
                itemPick.ExcludeGenericEvents = true;
                itemPick.Text = StringResources.ItemPickerCaptionSelectEventsTriggered;
                itemPick.KindFilter = new List<Guid>() { Platform.Kind.Output, Platform.Kind.TriggerEvent };
                // Reads the backing field directly, which holds the same list as EventsTriggered.
                itemPick.ItemsSelected = _eventsTriggered;
                if (itemPick.ShowDialog() == DialogResult.OK)
                {
                    EventsTriggered = itemPick.ItemsSelected;
                    OnConfigurationChangedByUser(sender, e);
                }
            }
        }

        #endregion GUI Button Click Handlers

        #region Event Handlers

        /// <summary>
        /// The designer wires many controls' change events straight to this method. IsDirty becomes
        /// true only when a subscriber exists and signalling is on.
        /// </summary>
        void OnConfigurationChangedByUser(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null && _signalConfigurationChanged)
            {
                IsDirty = true;
                ConfigurationChangedByUser(this, e);
            }
        }

        #endregion Event Handlers

        #region Access Control Source

        private void _accessControlSourceComboBox_DropDown(object sender, EventArgs e)
        {
            // The door list is built lazily on first drop-down.
            PopulateAccessControlSourceDropDown();
        }

        private void PopulateAccessControlSourceDropDown()
        {
            // Filling only an empty combo keeps repeated drop-downs from adding duplicate rows.
            // SetSelectedAccessControlSource clears the combo to force a rebuild.
            if (_accessControlSourceComboBox.Items.Count == 0)
            {
                var doorItems = new List<AccessControlIntegrationItem>();
                // Only access-control integration items that contain the door category are
                // offered.
                foreach (var item in PluginManager.GetItemNode(AccessControlKind.AccessControlUnitKind).ItemManager.GetItems())
                {
                    if (item is AccessControlIntegrationItem accessControlIntegrationItem)
                    {
                        if (accessControlIntegrationItem.ContainsAccessControlCategory(CategoryHandler.CategoryUnitTypeDoor))
                            doorItems.Add(accessControlIntegrationItem);
                    }
                }

                // Add pseudo row "All X" first
                _accessControlSourceComboBox.Items.Add(VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.GetAllItem(CategoryHandler.CategoryUnitTypeDoor.Id));

                // Sort alphabetically and numerically
                foreach (var accessControlIntegrationItem in doorItems.OrderBy(t => t.Name, Comparer<string>.Create((x, y) => NumericStringCompare(x, y))))
                {
                    // Rows are ordered as the "All" pseudo row first, then doors sorted by
                    // NumericStringCompare on their names, then "Other sources".
                    _accessControlSourceComboBox.Items.Add(CreateDoorItem(accessControlIntegrationItem));
                }

                // Add pseudo row "Other sources..." last
                Item otherItem = VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.GetAllItem(CategoryHandler.CategoryUnitTypeDoor.Id);
                // This row is told apart from the "All" row by the fixed id and its own name.
                otherItem.FQID.ObjectId = _otherAccesControlSourcesId;
                otherItem.Name = StringResources.OtherSources;
                _accessControlSourceComboBox.Items.Add(otherItem);
            }
        }

        private static Item CreateDoorItem(AccessControlIntegrationItem door)
        {
            // The kind is set to the door category id, so SetSelectedAccessControlSource and
            // ShowAccessControlSourceItemPicker can recognise a source that came from this combo.
            return new Item(door.FQID.ServerId, door.FQID.ParentId, door.FQID.ObjectId, String.Format(CultureInfo.CurrentCulture, "{0} {1}", door.Name, Strings.AccessControlPlusUnits), door.FQID.FolderType, CategoryHandler.CategoryUnitTypeDoor.Id);
        }

        private void SetSelectedAccessControlSource(List<Item> sources)
        {
            // Guards the combo handler for the whole rebuild. The finally block drops the guard
            // even when population throws.
            _initAccessControlSource = true;
            try
            {
                _accessControlSourceComboBox.Items.Clear();
                var eventTypeGroup = _triggeringEventGroupComboBox.SelectedItem as Communication.Configuration.EventTypeGroup;
                // The combo is repopulated only for the access-control group with non-null
                // sources; otherwise it stays empty.
                if (eventTypeGroup != null && eventTypeGroup.ID == Constants.AccessControlCategoryEventGroup && sources != null)
                {
                    PopulateAccessControlSourceDropDown();
                    // A single door-category source selects its row by ObjectId.
                    if (sources.Count == 1 && sources[0].FQID.Kind == CategoryHandler.CategoryUnitTypeDoor.Id)
                    {
                        foreach (var item in _accessControlSourceComboBox.Items)
                        {
                            if (((Item)item).FQID.ObjectId == sources[0].FQID.ObjectId)
                            {
                                _accessControlSourceComboBox.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    else if (sources.Count > 0)
                    {
                        foreach (var item in _accessControlSourceComboBox.Items)
                        {
                            if (((Item)item).FQID.ObjectId == _otherAccesControlSourcesId)
                            {
                                _accessControlSourceComboBox.SelectedItem = item;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                _initAccessControlSource = false;
            }
        }

        private void _accessControlSourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selections made during a rebuild are ignored. A user pick of "Other sources" opens
            // the picker, and any other row becomes the only source.
            if (!_initAccessControlSource)
            {
                Item selectedSource = _accessControlSourceComboBox.SelectedItem as Item;

                if (selectedSource.FQID.ObjectId == _otherAccesControlSourcesId)
                {
                    ShowAccessControlSourceItemPicker();
                }
                else
                {
                    Sources = new List<Item>() { selectedSource };
                }
            }
        }

        #endregion Access Control Source

        #region Map Update Manager
        /// <summary>
        /// Rebuilds the map combo on the UI thread with signalling suppressed, so restoring the
        /// saved selection neither rewrites the alarm action nor marks the control dirty.
        /// </summary>
        private void UpdateMapDropDown(object sender, MapUpdateEventArgs data)
        {
            if (InvokeRequired)
            {
                // We're not in the UI thread, so we need to call BeginInvoke
                BeginInvoke(new EventHandler<MapUpdateEventArgs>(UpdateMapDropDown), new object[] { sender, data });
                return;
            }

            var prevSignalConfigurationChanged = _signalConfigurationChanged;
            _signalConfigurationChanged = false;

            try
            {
                _mapComboBox.Items.Clear();

                // The empty first entry has a null Tag and means no map. It stays selected when no
                // stored map matches.
                ComboBoxItem<MapUpdateData> noMap = new ComboBoxItem<MapUpdateData>(string.Empty, null);
                _mapComboBox.Items.Add(noMap);
                _mapComboBox.SelectedIndex = 0;

                // Null Maps means the lookup failed. The error is shown, and only the empty entry
                // remains.
                if (data.Maps == null)
                {
                    EnvironmentManager.Instance.ExceptionDialog(StringResources.AlarmDefinitionCaption, new Exception(StringResources.AlarmDefinitionGetRelatedMapsFailed, data.Error));
                    return;
                }

                var mapActionServerId = Guid.Empty;
                var mapActionMapId = string.Empty;

                if (_alarmActions != null)
                {
                    foreach (AlarmAction alarmAction in _alarmActions)
                    {
                        if (alarmAction.ActionType.Equals(AlarmActionConstants.AlarmActionMapChange))
                        {
                            // Parse data
                            XmlDocument parsed = new XmlDocument();
                            // Parses the XML written by OnAlarmActionMapChanged. Ids are taken
                            // only when both the serverId and mapId elements have content.
                            parsed.LoadXml(alarmAction.Data);

                            XmlElement root = parsed["mapChange"];
                            XmlElement serverIdTag = root["serverId"];
                            XmlElement mapIdTag = root["mapId"];

                            if (serverIdTag != null && serverIdTag.HasChildNodes && mapIdTag != null && mapIdTag.HasChildNodes)
                            {
                                mapActionServerId = Guid.Parse(serverIdTag.InnerText);
                                mapActionMapId = mapIdTag.InnerText;
                            }

                            // Stops at the first map-change action, the same one that
                            // OnAlarmActionMapChanged edits.
                            break;
                        }
                    }
                }

                foreach (MapUpdateData mapData in data.Maps)
                {
                    ComboBoxItem<MapUpdateData> map = new ComboBoxItem<MapUpdateData>(mapData.ToString(), mapData);
                    // The map combo is not sorted, so the index returned by Add is the item's
                    // position.
                    var itemIndex = _mapComboBox.Items.Add(map);

                    // A map is selected when its server id equals the stored Guid and its map id
                    // equals the stored string by ordinal comparison.
                    if (!mapActionServerId.Equals(Guid.Empty) && !mapActionMapId.Equals(Guid.Empty) &&
                        mapActionServerId.Equals(mapData.ServerId.Id) && mapActionMapId.Equals(mapData.Id, StringComparison.Ordinal))
                    {
                        _mapComboBox.SelectedIndex = itemIndex;
                    }
                }
            }
            finally
            {
                if (prevSignalConfigurationChanged)
                    _signalConfigurationChanged = true;
            }
        }

        #endregion

        private void _smartMapRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Only reports the change. The map combo is enabled by the classic map handler.
            OnConfigurationChangedByUser(sender, e);
        }

        private void _MapRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The map combo is usable only when classic map is chosen.
            _mapComboBox.Enabled = _mapRadioButton.Checked;
            OnConfigurationChangedByUser(sender, e);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-owned component container, disposed in Dispose.
        /// </summary>
        private IContainer components = null;
        private GroupBox _triggerGroupBox;
        private GroupBox _activationGroupBox;
        private GroupBox _otherGroupBox;
        private Label _triggeringEventLabel;
        private ComboBox _triggeringEventComboBox;
        private Label _sourcesLabel;
        private RadioButton _eventBasedRadioButton;
        private RadioButton _timeProfileRadioButton;
        private ComboBox _timeProfileComboBox;
        private Label _startEventLabel;
        private Label _stopEventLabel;
        private Button _selectSourcesButton;
        private TextBox _sourcesTextBox;
        private Label _nameLabel;
        private TextBox _nameTextBox;
        private Label _descriptionLabel;
        private TextBox _descriptionTextBox;
        private CheckBox _enableCheckBox;
        private GroupBox _alarmDefinitionGroupBox;
        private Label _enableLabel;
        private TextBox _startEventTextBox;
        private Button _selectStopEventButton;
        private Button _selectStartEventButton;
        private TextBox _stopEventTextBox;
        private Panel _startStopEventPanel;
        private ComboBox _triggeringEventGroupComboBox;
        private GroupBox _operatorActionGroupBox;
        private Label _managementEventLabel;
        private TextBox _managementTimeoutEventTextBox;
        private Button _selectManagementEventButton;
        private Label _managementTimeLabel;
        private ComboBox _managementComboBox;
        private Panel _panelRelatedCameras;
        private Panel _panelOwner;
        private ComboBox _categoryComboBox;
        private Label _alarmCategoryLabel;
        private Button _selectEventsTriggeredButton;
        private TextBox _eventsTriggeredTextBox;
        private ComboBox _ownerComboBox;
        private Label _eventsTriggeredLabel;
        private CheckBox _autoCloseAlarmCheckBox;
        private ComboBox _priorityComboBox;
        private Label _autoCloseAlarmLabel;
        private Label _ownerLabel;
        private Label _alarmPriorityLabel;
        private Button _selectRelatedCamerasButton;
        private TextBox _relatedCamerasTextBox;
        private Label _relatedCamerasLabel;
        private Label _assignableToAdminsLabel;
        private CheckBox _assignableToAdminsCheckBox;
        private GroupBox _mapGroupBox;
        private RadioButton _mapRadioButton;
        private RadioButton _smartMapRadioButton;
        private Label _alarmManagerViewLabel;
        private ComboBox _mapComboBox;
        private Label _mapLabel;
        private ComboBox _accessControlSourceComboBox;
        private Label _smartMapDisabledNotificationLabel;
        private PictureBox _smartMapDisabledNotificationIcon;
        private CheckBox _requireCommentOnCloseCheckBox;
        private CheckBox _requireReasonOnCloseCheckBox;
        private Label _requireCommentOnCloseLabel;
        private Label _requireReasonOnCloseLabel;

        /// <summary>
        /// Disposes the designer component container before the base UserControl disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated setup. It creates the controls, applies localized layout and text
        /// from the resources, nests them into group boxes and panels, and wires their events to
        /// the handlers above. The time profile and smart map radio buttons and the
        /// assignable-to-admins checkbox start checked, and the management combo gets its ten fixed
        /// duration entries.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AlarmDefItemUserControl));
            this._triggerGroupBox = new GroupBox();
            this._accessControlSourceComboBox = new ComboBox();
            this._triggeringEventGroupComboBox = new ComboBox();
            this._selectSourcesButton = new Button();
            this._sourcesTextBox = new TextBox();
            this._triggeringEventComboBox = new ComboBox();
            this._sourcesLabel = new Label();
            this._triggeringEventLabel = new Label();
            this._activationGroupBox = new GroupBox();
            this._startStopEventPanel = new Panel();
            this._startEventTextBox = new TextBox();
            this._stopEventLabel = new Label();
            this._selectStopEventButton = new Button();
            this._startEventLabel = new Label();
            this._stopEventTextBox = new TextBox();
            this._selectStartEventButton = new Button();
            this._timeProfileComboBox = new ComboBox();
            this._eventBasedRadioButton = new RadioButton();
            this._timeProfileRadioButton = new RadioButton();
            this._otherGroupBox = new GroupBox();
            this._panelOwner = new Panel();
            this._categoryComboBox = new ComboBox();
            this._alarmCategoryLabel = new Label();
            this._selectEventsTriggeredButton = new Button();
            this._eventsTriggeredTextBox = new TextBox();
            this._ownerComboBox = new ComboBox();
            this._eventsTriggeredLabel = new Label();
            this._autoCloseAlarmCheckBox = new CheckBox();
            this._assignableToAdminsCheckBox = new CheckBox();
            this._priorityComboBox = new ComboBox();
            this._autoCloseAlarmLabel = new Label();
            this._assignableToAdminsLabel = new Label();
            this._ownerLabel = new Label();
            this._alarmPriorityLabel = new Label();
            this._panelRelatedCameras = new Panel();
            this._selectRelatedCamerasButton = new Button();
            this._relatedCamerasTextBox = new TextBox();
            this._relatedCamerasLabel = new Label();
            this._nameLabel = new Label();
            this._nameTextBox = new TextBox();
            this._descriptionLabel = new Label();
            this._descriptionTextBox = new TextBox();
            this._enableCheckBox = new CheckBox();
            this._alarmDefinitionGroupBox = new GroupBox();
            this._enableLabel = new Label();
            this._operatorActionGroupBox = new GroupBox();
            this._requireCommentOnCloseCheckBox = new CheckBox();
            this._requireReasonOnCloseCheckBox = new CheckBox();
            this._requireCommentOnCloseLabel = new Label();
            this._requireReasonOnCloseLabel = new Label();
            this._managementEventLabel = new Label();
            this._managementTimeoutEventTextBox = new TextBox();
            this._selectManagementEventButton = new Button();
            this._managementTimeLabel = new Label();
            this._managementComboBox = new ComboBox();
            this._mapGroupBox = new GroupBox();
            this._mapComboBox = new ComboBox();
            this._mapLabel = new Label();
            this._mapRadioButton = new RadioButton();
            this._smartMapRadioButton = new RadioButton();
            this._alarmManagerViewLabel = new Label();
            this._smartMapDisabledNotificationLabel = new Label();
            this._smartMapDisabledNotificationIcon = new PictureBox();
            this._triggerGroupBox.SuspendLayout();
            this._activationGroupBox.SuspendLayout();
            this._startStopEventPanel.SuspendLayout();
            this._otherGroupBox.SuspendLayout();
            this._panelOwner.SuspendLayout();
            this._panelRelatedCameras.SuspendLayout();
            this._alarmDefinitionGroupBox.SuspendLayout();
            this._operatorActionGroupBox.SuspendLayout();
            this._mapGroupBox.SuspendLayout();
            ((ISupportInitialize)(this._smartMapDisabledNotificationIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // _triggerGroupBox
            // 
            resources.ApplyResources(this._triggerGroupBox, "_triggerGroupBox");
            this._triggerGroupBox.Controls.Add(this._accessControlSourceComboBox);
            this._triggerGroupBox.Controls.Add(this._triggeringEventGroupComboBox);
            this._triggerGroupBox.Controls.Add(this._selectSourcesButton);
            this._triggerGroupBox.Controls.Add(this._sourcesTextBox);
            this._triggerGroupBox.Controls.Add(this._triggeringEventComboBox);
            this._triggerGroupBox.Controls.Add(this._sourcesLabel);
            this._triggerGroupBox.Controls.Add(this._triggeringEventLabel);
            this._triggerGroupBox.Name = "_triggerGroupBox";
            this._triggerGroupBox.TabStop = false;
            // 
            // _accessControlSourceComboBox
            // 
            resources.ApplyResources(this._accessControlSourceComboBox, "_accessControlSourceComboBox");
            this._accessControlSourceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._accessControlSourceComboBox.FormattingEnabled = true;
            this._accessControlSourceComboBox.Name = "_accessControlSourceComboBox";
            this._accessControlSourceComboBox.DropDown += new EventHandler(this._accessControlSourceComboBox_DropDown);
            this._accessControlSourceComboBox.SelectedIndexChanged += new EventHandler(this._accessControlSourceComboBox_SelectedIndexChanged);
            // 
            // _triggeringEventGroupComboBox
            // 
            resources.ApplyResources(this._triggeringEventGroupComboBox, "_triggeringEventGroupComboBox");
            this._triggeringEventGroupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._triggeringEventGroupComboBox.DropDownWidth = 133;
            this._triggeringEventGroupComboBox.FormattingEnabled = true;
            this._triggeringEventGroupComboBox.Name = "_triggeringEventGroupComboBox";
            this._triggeringEventGroupComboBox.SelectedIndexChanged += new EventHandler(this._triggeringEventGroupComboBox_SelectedIndexChanged);
            this._triggeringEventGroupComboBox.Format += new ListControlConvertEventHandler(this._triggeringEventGroupComboBox_Format);
            // 
            // _selectSourcesButton
            // 
            resources.ApplyResources(this._selectSourcesButton, "_selectSourcesButton");
            this._selectSourcesButton.Name = "_selectSourcesButton";
            this._selectSourcesButton.UseVisualStyleBackColor = true;
            this._selectSourcesButton.Click += new EventHandler(this._selectSourcesButton_Click);
            // 
            // _sourcesTextBox
            // 
            resources.ApplyResources(this._sourcesTextBox, "_sourcesTextBox");
            this._sourcesTextBox.Name = "_sourcesTextBox";
            this._sourcesTextBox.ReadOnly = true;
            this._sourcesTextBox.TabStop = false;
            // 
            // _triggeringEventComboBox
            // 
            resources.ApplyResources(this._triggeringEventComboBox, "_triggeringEventComboBox");
            this._triggeringEventComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._triggeringEventComboBox.FormattingEnabled = true;
            this._triggeringEventComboBox.Name = "_triggeringEventComboBox";
            this._triggeringEventComboBox.SelectedIndexChanged += new EventHandler(this._triggeringEventComboBox_SelectedIndexChanged);
            this._triggeringEventComboBox.Format += new ListControlConvertEventHandler(this._eventMessageComboBox_Format);
            // 
            // _sourcesLabel
            // 
            resources.ApplyResources(this._sourcesLabel, "_sourcesLabel");
            this._sourcesLabel.Name = "_sourcesLabel";
            // 
            // _triggeringEventLabel
            // 
            resources.ApplyResources(this._triggeringEventLabel, "_triggeringEventLabel");
            this._triggeringEventLabel.Name = "_triggeringEventLabel";
            // 
            // _activationGroupBox
            // 
            resources.ApplyResources(this._activationGroupBox, "_activationGroupBox");
            this._activationGroupBox.Controls.Add(this._startStopEventPanel);
            this._activationGroupBox.Controls.Add(this._timeProfileComboBox);
            this._activationGroupBox.Controls.Add(this._eventBasedRadioButton);
            this._activationGroupBox.Controls.Add(this._timeProfileRadioButton);
            this._activationGroupBox.Name = "_activationGroupBox";
            this._activationGroupBox.TabStop = false;
            // 
            // _startStopEventPanel
            // 
            resources.ApplyResources(this._startStopEventPanel, "_startStopEventPanel");
            this._startStopEventPanel.Controls.Add(this._startEventTextBox);
            this._startStopEventPanel.Controls.Add(this._stopEventLabel);
            this._startStopEventPanel.Controls.Add(this._selectStopEventButton);
            this._startStopEventPanel.Controls.Add(this._startEventLabel);
            this._startStopEventPanel.Controls.Add(this._stopEventTextBox);
            this._startStopEventPanel.Controls.Add(this._selectStartEventButton);
            this._startStopEventPanel.Name = "_startStopEventPanel";
            // 
            // _startEventTextBox
            // 
            resources.ApplyResources(this._startEventTextBox, "_startEventTextBox");
            this._startEventTextBox.Name = "_startEventTextBox";
            this._startEventTextBox.ReadOnly = true;
            // 
            // _stopEventLabel
            // 
            resources.ApplyResources(this._stopEventLabel, "_stopEventLabel");
            this._stopEventLabel.Name = "_stopEventLabel";
            // 
            // _selectStopEventButton
            // 
            resources.ApplyResources(this._selectStopEventButton, "_selectStopEventButton");
            this._selectStopEventButton.Name = "_selectStopEventButton";
            this._selectStopEventButton.UseVisualStyleBackColor = true;
            this._selectStopEventButton.Click += new EventHandler(this._selectStopEventButton_Click);
            // 
            // _startEventLabel
            // 
            resources.ApplyResources(this._startEventLabel, "_startEventLabel");
            this._startEventLabel.Name = "_startEventLabel";
            // 
            // _stopEventTextBox
            // 
            resources.ApplyResources(this._stopEventTextBox, "_stopEventTextBox");
            this._stopEventTextBox.Name = "_stopEventTextBox";
            this._stopEventTextBox.ReadOnly = true;
            // 
            // _selectStartEventButton
            // 
            resources.ApplyResources(this._selectStartEventButton, "_selectStartEventButton");
            this._selectStartEventButton.Name = "_selectStartEventButton";
            this._selectStartEventButton.UseVisualStyleBackColor = true;
            this._selectStartEventButton.Click += new EventHandler(this._selectStartEventButton_Click);
            // 
            // _timeProfileComboBox
            // 
            resources.ApplyResources(this._timeProfileComboBox, "_timeProfileComboBox");
            this._timeProfileComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._timeProfileComboBox.FormattingEnabled = true;
            this._timeProfileComboBox.Name = "_timeProfileComboBox";
            this._timeProfileComboBox.SelectedIndexChanged += new EventHandler(this.OnConfigurationChangedByUser);
            this._timeProfileComboBox.Format += new ListControlConvertEventHandler(this._timeProfileComboBox_Format);
            // 
            // _eventBasedRadioButton
            // 
            resources.ApplyResources(this._eventBasedRadioButton, "_eventBasedRadioButton");
            this._eventBasedRadioButton.Name = "_eventBasedRadioButton";
            this._eventBasedRadioButton.UseVisualStyleBackColor = true;
            this._eventBasedRadioButton.CheckedChanged += new EventHandler(this._eventBasedRadioButton_CheckedChanged);
            // 
            // _timeProfileRadioButton
            // 
            resources.ApplyResources(this._timeProfileRadioButton, "_timeProfileRadioButton");
            this._timeProfileRadioButton.Checked = true;
            this._timeProfileRadioButton.Name = "_timeProfileRadioButton";
            this._timeProfileRadioButton.TabStop = true;
            this._timeProfileRadioButton.UseVisualStyleBackColor = true;
            this._timeProfileRadioButton.CheckedChanged += new EventHandler(this._timeProfileRadioButton_CheckedChanged);
            // 
            // _otherGroupBox
            // 
            resources.ApplyResources(this._otherGroupBox, "_otherGroupBox");
            this._otherGroupBox.Controls.Add(this._panelOwner);
            this._otherGroupBox.Controls.Add(this._panelRelatedCameras);
            this._otherGroupBox.Name = "_otherGroupBox";
            this._otherGroupBox.TabStop = false;
            // 
            // _panelOwner
            // 
            this._panelOwner.Controls.Add(this._categoryComboBox);
            this._panelOwner.Controls.Add(this._alarmCategoryLabel);
            this._panelOwner.Controls.Add(this._selectEventsTriggeredButton);
            this._panelOwner.Controls.Add(this._eventsTriggeredTextBox);
            this._panelOwner.Controls.Add(this._ownerComboBox);
            this._panelOwner.Controls.Add(this._eventsTriggeredLabel);
            this._panelOwner.Controls.Add(this._autoCloseAlarmCheckBox);
            this._panelOwner.Controls.Add(this._assignableToAdminsCheckBox);
            this._panelOwner.Controls.Add(this._priorityComboBox);
            this._panelOwner.Controls.Add(this._autoCloseAlarmLabel);
            this._panelOwner.Controls.Add(this._assignableToAdminsLabel);
            this._panelOwner.Controls.Add(this._ownerLabel);
            this._panelOwner.Controls.Add(this._alarmPriorityLabel);
            resources.ApplyResources(this._panelOwner, "_panelOwner");
            this._panelOwner.Name = "_panelOwner";
            // 
            // _categoryComboBox
            // 
            resources.ApplyResources(this._categoryComboBox, "_categoryComboBox");
            this._categoryComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._categoryComboBox.FormattingEnabled = true;
            this._categoryComboBox.Name = "_categoryComboBox";
            this._categoryComboBox.Sorted = true;
            this._categoryComboBox.SelectedIndexChanged += new EventHandler(this.OnConfigurationChangedByUser);
            // 
            // _alarmCategoryLabel
            // 
            resources.ApplyResources(this._alarmCategoryLabel, "_alarmCategoryLabel");
            this._alarmCategoryLabel.Name = "_alarmCategoryLabel";
            // 
            // _selectEventsTriggeredButton
            // 
            resources.ApplyResources(this._selectEventsTriggeredButton, "_selectEventsTriggeredButton");
            this._selectEventsTriggeredButton.Name = "_selectEventsTriggeredButton";
            this._selectEventsTriggeredButton.UseVisualStyleBackColor = true;
            this._selectEventsTriggeredButton.Click += new EventHandler(this._selectEventsTriggeredButton_Click);
            // 
            // _eventsTriggeredTextBox
            // 
            resources.ApplyResources(this._eventsTriggeredTextBox, "_eventsTriggeredTextBox");
            this._eventsTriggeredTextBox.Name = "_eventsTriggeredTextBox";
            this._eventsTriggeredTextBox.ReadOnly = true;
            this._eventsTriggeredTextBox.TabStop = false;
            // 
            // _ownerComboBox
            // 
            resources.ApplyResources(this._ownerComboBox, "_ownerComboBox");
            this._ownerComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._ownerComboBox.FormattingEnabled = true;
            this._ownerComboBox.Name = "_ownerComboBox";
            this._ownerComboBox.Sorted = true;
            this._ownerComboBox.SelectedIndexChanged += new EventHandler(this.OnConfigurationChangedByUser);
            this._ownerComboBox.Format += new ListControlConvertEventHandler(this._ownerComboBox_Format);
            // 
            // _eventsTriggeredLabel
            // 
            resources.ApplyResources(this._eventsTriggeredLabel, "_eventsTriggeredLabel");
            this._eventsTriggeredLabel.Name = "_eventsTriggeredLabel";
            // 
            // _autoCloseAlarmCheckBox
            // 
            resources.ApplyResources(this._autoCloseAlarmCheckBox, "_autoCloseAlarmCheckBox");
            this._autoCloseAlarmCheckBox.Name = "_autoCloseAlarmCheckBox";
            this._autoCloseAlarmCheckBox.UseVisualStyleBackColor = true;
            this._autoCloseAlarmCheckBox.CheckedChanged += new EventHandler(this.OnConfigurationChangedByUser);
            // 
            // _assignableToAdminsCheckBox
            // 
            resources.ApplyResources(this._assignableToAdminsCheckBox, "_assignableToAdminsCheckBox");
            this._assignableToAdminsCheckBox.Checked = true;
            this._assignableToAdminsCheckBox.CheckState = CheckState.Checked;
            this._assignableToAdminsCheckBox.Name = "_assignableToAdminsCheckBox";
            this._assignableToAdminsCheckBox.UseVisualStyleBackColor = true;
            this._assignableToAdminsCheckBox.CheckedChanged += new EventHandler(this.OnConfigurationChangedByUser);
            // 
            // _priorityComboBox
            // 
            resources.ApplyResources(this._priorityComboBox, "_priorityComboBox");
            this._priorityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._priorityComboBox.FormattingEnabled = true;
            this._priorityComboBox.Name = "_priorityComboBox";
            this._priorityComboBox.Sorted = true;
            this._priorityComboBox.SelectedIndexChanged += new EventHandler(this.OnConfigurationChangedByUser);
            // 
            // _autoCloseAlarmLabel
            // 
            resources.ApplyResources(this._autoCloseAlarmLabel, "_autoCloseAlarmLabel");
            this._autoCloseAlarmLabel.Name = "_autoCloseAlarmLabel";
            // 
            // _assignableToAdminsLabel
            // 
            resources.ApplyResources(this._assignableToAdminsLabel, "_assignableToAdminsLabel");
            this._assignableToAdminsLabel.Name = "_assignableToAdminsLabel";
            // 
            // _ownerLabel
            // 
            resources.ApplyResources(this._ownerLabel, "_ownerLabel");
            this._ownerLabel.Name = "_ownerLabel";
            // 
            // _alarmPriorityLabel
            // 
            resources.ApplyResources(this._alarmPriorityLabel, "_alarmPriorityLabel");
            this._alarmPriorityLabel.Name = "_alarmPriorityLabel";
            // 
            // _panelRelatedCameras
            // 
            this._panelRelatedCameras.Controls.Add(this._selectRelatedCamerasButton);
            this._panelRelatedCameras.Controls.Add(this._relatedCamerasTextBox);
            this._panelRelatedCameras.Controls.Add(this._relatedCamerasLabel);
            resources.ApplyResources(this._panelRelatedCameras, "_panelRelatedCameras");
            this._panelRelatedCameras.Name = "_panelRelatedCameras";
            // 
            // _selectRelatedCamerasButton
            // 
            resources.ApplyResources(this._selectRelatedCamerasButton, "_selectRelatedCamerasButton");
            this._selectRelatedCamerasButton.Name = "_selectRelatedCamerasButton";
            this._selectRelatedCamerasButton.UseVisualStyleBackColor = true;
            this._selectRelatedCamerasButton.Click += new EventHandler(this._selectRelatedCamerasButton_Click);
            // 
            // _relatedCamerasTextBox
            // 
            resources.ApplyResources(this._relatedCamerasTextBox, "_relatedCamerasTextBox");
            this._relatedCamerasTextBox.Name = "_relatedCamerasTextBox";
            this._relatedCamerasTextBox.ReadOnly = true;
            this._relatedCamerasTextBox.TabStop = false;
            // 
            // _relatedCamerasLabel
            // 
            resources.ApplyResources(this._relatedCamerasLabel, "_relatedCamerasLabel");
            this._relatedCamerasLabel.Name = "_relatedCamerasLabel";
            // 
            // _nameLabel
            // 
            resources.ApplyResources(this._nameLabel, "_nameLabel");
            this._nameLabel.Name = "_nameLabel";
            // 
            // _nameTextBox
            // 
            resources.ApplyResources(this._nameTextBox, "_nameTextBox");
            this._nameTextBox.Name = "_nameTextBox";
            this._nameTextBox.TextChanged += new EventHandler(this.OnConfigurationChangedByUser);
            this._nameTextBox.Leave += new EventHandler(this.TrimTextBoxText);
            // 
            // _descriptionLabel
            // 
            resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
            this._descriptionLabel.Name = "_descriptionLabel";
            // 
            // _descriptionTextBox
            // 
            resources.ApplyResources(this._descriptionTextBox, "_descriptionTextBox");
            this._descriptionTextBox.Name = "_descriptionTextBox";
            this._descriptionTextBox.TextChanged += new EventHandler(this.OnConfigurationChangedByUser);
            // 
            // _enableCheckBox
            // 
            resources.ApplyResources(this._enableCheckBox, "_enableCheckBox");
            this._enableCheckBox.Name = "_enableCheckBox";
            this._enableCheckBox.UseVisualStyleBackColor = true;
            this._enableCheckBox.CheckedChanged += new EventHandler(this.OnConfigurationChangedByUser);
            // 
            // _alarmDefinitionGroupBox
            // 
            resources.ApplyResources(this._alarmDefinitionGroupBox, "_alarmDefinitionGroupBox");
            this._alarmDefinitionGroupBox.Controls.Add(this._enableLabel);
            this._alarmDefinitionGroupBox.Controls.Add(this._enableCheckBox);
            this._alarmDefinitionGroupBox.Controls.Add(this._descriptionTextBox);
            this._alarmDefinitionGroupBox.Controls.Add(this._descriptionLabel);
            this._alarmDefinitionGroupBox.Controls.Add(this._nameTextBox);
            this._alarmDefinitionGroupBox.Controls.Add(this._nameLabel);
            this._alarmDefinitionGroupBox.Name = "_alarmDefinitionGroupBox";
            this._alarmDefinitionGroupBox.TabStop = false;
            // 
            // _enableLabel
            // 
            resources.ApplyResources(this._enableLabel, "_enableLabel");
            this._enableLabel.Name = "_enableLabel";
            // 
            // _operatorActionGroupBox
            // 
            resources.ApplyResources(this._operatorActionGroupBox, "_operatorActionGroupBox");
            this._operatorActionGroupBox.Controls.Add(this._requireCommentOnCloseCheckBox);
            this._operatorActionGroupBox.Controls.Add(this._requireReasonOnCloseCheckBox);
            this._operatorActionGroupBox.Controls.Add(this._requireCommentOnCloseLabel);
            this._operatorActionGroupBox.Controls.Add(this._requireReasonOnCloseLabel);
            this._operatorActionGroupBox.Controls.Add(this._managementEventLabel);
            this._operatorActionGroupBox.Controls.Add(this._managementTimeoutEventTextBox);
            this._operatorActionGroupBox.Controls.Add(this._selectManagementEventButton);
            this._operatorActionGroupBox.Controls.Add(this._managementTimeLabel);
            this._operatorActionGroupBox.Controls.Add(this._managementComboBox);
            this._operatorActionGroupBox.Name = "_operatorActionGroupBox";
            this._operatorActionGroupBox.TabStop = false;
            // 
            // _requireCommentOnCloseCheckBox
            // 
            resources.ApplyResources(this._requireCommentOnCloseCheckBox, "_requireCommentOnCloseCheckBox");
            this._requireCommentOnCloseCheckBox.Name = "_requireCommentOnCloseCheckBox";
            this._requireCommentOnCloseCheckBox.UseVisualStyleBackColor = true;
            this._requireCommentOnCloseCheckBox.CheckedChanged += new EventHandler(this.OnConfigurationChangedByUser);
            // 
            // _requireReasonOnCloseCheckBox
            // 
            resources.ApplyResources(this._requireReasonOnCloseCheckBox, "_requireReasonOnCloseCheckBox");
            this._requireReasonOnCloseCheckBox.Name = "_requireReasonOnCloseCheckBox";
            this._requireReasonOnCloseCheckBox.UseVisualStyleBackColor = true;
            this._requireReasonOnCloseCheckBox.CheckedChanged += new EventHandler(this.RequireReasonOnCloseCheckBox_CheckedChanged);
            // 
            // _requireCommentOnCloseLabel
            // 
            resources.ApplyResources(this._requireCommentOnCloseLabel, "_requireCommentOnCloseLabel");
            this._requireCommentOnCloseLabel.Name = "_requireCommentOnCloseLabel";
            // 
            // _requireReasonOnCloseLabel
            // 
            resources.ApplyResources(this._requireReasonOnCloseLabel, "_requireReasonOnCloseLabel");
            this._requireReasonOnCloseLabel.Name = "_requireReasonOnCloseLabel";
            // 
            // _managementEventLabel
            // 
            resources.ApplyResources(this._managementEventLabel, "_managementEventLabel");
            this._managementEventLabel.Name = "_managementEventLabel";
            // 
            // _managementTimeoutEventTextBox
            // 
            resources.ApplyResources(this._managementTimeoutEventTextBox, "_managementTimeoutEventTextBox");
            this._managementTimeoutEventTextBox.Name = "_managementTimeoutEventTextBox";
            this._managementTimeoutEventTextBox.ReadOnly = true;
            // 
            // _selectManagementEventButton
            // 
            resources.ApplyResources(this._selectManagementEventButton, "_selectManagementEventButton");
            this._selectManagementEventButton.Name = "_selectManagementEventButton";
            this._selectManagementEventButton.UseVisualStyleBackColor = true;
            this._selectManagementEventButton.Click += new EventHandler(this._selectManagentEventButton_Click);
            // 
            // _managementTimeLabel
            // 
            resources.ApplyResources(this._managementTimeLabel, "_managementTimeLabel");
            this._managementTimeLabel.Name = "_managementTimeLabel";
            // 
            // _managementComboBox
            // 
            resources.ApplyResources(this._managementComboBox, "_managementComboBox");
            this._managementComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._managementComboBox.FormattingEnabled = true;
            this._managementComboBox.Items.AddRange(new object[] {
            resources.GetString("_managementComboBox.Items"),
            resources.GetString("_managementComboBox.Items1"),
            resources.GetString("_managementComboBox.Items2"),
            resources.GetString("_managementComboBox.Items3"),
            resources.GetString("_managementComboBox.Items4"),
            resources.GetString("_managementComboBox.Items5"),
            resources.GetString("_managementComboBox.Items6"),
            resources.GetString("_managementComboBox.Items7"),
            resources.GetString("_managementComboBox.Items8"),
            resources.GetString("_managementComboBox.Items9")});
            this._managementComboBox.Name = "_managementComboBox";
            this._managementComboBox.SelectedIndexChanged += new EventHandler(this._managementComboBox_SelectedIndexChanged);
            // 
            // _mapGroupBox
            // 
            resources.ApplyResources(this._mapGroupBox, "_mapGroupBox");
            this._mapGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this._mapGroupBox.Controls.Add(this._mapComboBox);
            this._mapGroupBox.Controls.Add(this._mapLabel);
            this._mapGroupBox.Controls.Add(this._mapRadioButton);
            this._mapGroupBox.Controls.Add(this._smartMapRadioButton);
            this._mapGroupBox.Controls.Add(this._alarmManagerViewLabel);
            this._mapGroupBox.Controls.Add(this._smartMapDisabledNotificationLabel);
            this._mapGroupBox.Controls.Add(this._smartMapDisabledNotificationIcon);
            this._mapGroupBox.Name = "_mapGroupBox";
            this._mapGroupBox.TabStop = false;
            // 
            // _mapComboBox
            // 
            resources.ApplyResources(this._mapComboBox, "_mapComboBox");
            this._mapComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._mapComboBox.FormattingEnabled = true;
            this._mapComboBox.Name = "_mapComboBox";
            this._mapComboBox.SelectedIndexChanged += new EventHandler(this._mapComboBox_SelectedIndexChanged);
            // 
            // _mapLabel
            // 
            resources.ApplyResources(this._mapLabel, "_mapLabel");
            this._mapLabel.Name = "_mapLabel";
            // 
            // _mapRadioButton
            // 
            resources.ApplyResources(this._mapRadioButton, "_mapRadioButton");
            this._mapRadioButton.Name = "_mapRadioButton";
            this._mapRadioButton.UseVisualStyleBackColor = true;
            this._mapRadioButton.CheckedChanged += new EventHandler(this._MapRadioButton_CheckedChanged);
            // 
            // _smartMapRadioButton
            // 
            resources.ApplyResources(this._smartMapRadioButton, "_smartMapRadioButton");
            this._smartMapRadioButton.Checked = true;
            this._smartMapRadioButton.Name = "_smartMapRadioButton";
            this._smartMapRadioButton.TabStop = true;
            this._smartMapRadioButton.UseVisualStyleBackColor = true;
            this._smartMapRadioButton.CheckedChanged += new EventHandler(this._smartMapRadioButton_CheckedChanged);
            // 
            // _alarmManagerViewLabel
            // 
            resources.ApplyResources(this._alarmManagerViewLabel, "_alarmManagerViewLabel");
            this._alarmManagerViewLabel.Name = "_alarmManagerViewLabel";
            // 
            // _smartMapDisabledNotificationLabel
            // 
            resources.ApplyResources(this._smartMapDisabledNotificationLabel, "_smartMapDisabledNotificationLabel");
            this._smartMapDisabledNotificationLabel.Name = "_smartMapDisabledNotificationLabel";
            // 
            // _smartMapDisabledNotificationIcon
            // 
            resources.ApplyResources(this._smartMapDisabledNotificationIcon, "_smartMapDisabledNotificationIcon");
            this._smartMapDisabledNotificationIcon.Name = "_smartMapDisabledNotificationIcon";
            this._smartMapDisabledNotificationIcon.TabStop = false;
            // 
            // AlarmDefItemUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._mapGroupBox);
            this.Controls.Add(this._operatorActionGroupBox);
            this.Controls.Add(this._otherGroupBox);
            this.Controls.Add(this._activationGroupBox);
            this.Controls.Add(this._triggerGroupBox);
            this.Controls.Add(this._alarmDefinitionGroupBox);
            this.Name = "AlarmDefItemUserControl";
            this._triggerGroupBox.ResumeLayout(false);
            this._triggerGroupBox.PerformLayout();
            this._activationGroupBox.ResumeLayout(false);
            this._activationGroupBox.PerformLayout();
            this._startStopEventPanel.ResumeLayout(false);
            this._startStopEventPanel.PerformLayout();
            this._otherGroupBox.ResumeLayout(false);
            this._panelOwner.ResumeLayout(false);
            this._panelOwner.PerformLayout();
            this._panelRelatedCameras.ResumeLayout(false);
            this._panelRelatedCameras.PerformLayout();
            this._alarmDefinitionGroupBox.ResumeLayout(false);
            this._alarmDefinitionGroupBox.PerformLayout();
            this._operatorActionGroupBox.ResumeLayout(false);
            this._operatorActionGroupBox.PerformLayout();
            this._mapGroupBox.ResumeLayout(false);
            this._mapGroupBox.PerformLayout();
            ((ISupportInitialize)(this._smartMapDisabledNotificationIcon)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
