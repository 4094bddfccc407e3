/*
 * View model for one rule row of the action grids of an access control system. It keeps the rule's
 * name, its enabled flag and four lists (events, sources, time profiles and actions), and it never
 * holds a null list. Set raises PropertyChanged whenever a property gets a different value. Each
 * drop-down method opens a context menu under the given element. A menu item either replaces one
 * list with a fixed choice, or opens a modal picker window and takes the picker's lists only if
 * the window is accepted. Validate and ValidateProfile set the error flags the grid can show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.Windows;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab
{
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// One row of the actions and access request profile grids: a rule of the access control
    /// system being edited (its trigger events, their sources, the time profiles and the actions),
    /// with the drop-down menus that pick them.
    /// </summary>
    public class ActionModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Handed to the picker windows so they can list this system's items.
        /// </summary>
        private readonly AccessControlSystemManager _accessControlSystemManager;
        private string _name;
        private bool _enabled;
        /// <summary>
        /// The four lists are never null: the constructor and the setters put an empty list in
        /// place of null.
        /// </summary>
        private List<RuleEventBase> _ruleEvents;
        private List<RuleSourceBase> _ruleSources;
        private List<RuleTimeProfileBase> _ruleTimeProfiles;
        private List<RuleActionBase> _ruleActions;
        /// <summary>
        /// Error flags change only through Validate and ValidateProfile, and they notify like the
        /// other properties.
        /// </summary>
        private bool _nameError;
        private bool _eventsError;
        private bool _sourcesError;
        private bool _timeProfilesError;
        private bool _actionsError;

        /// <summary>
        /// A new, enabled rule with nothing chosen yet.
        /// </summary>
        public ActionModel(AccessControlSystemManager accessControlSystemManager)
            : this(accessControlSystemManager, Guid.NewGuid(), string.Empty, true, false, null, null, null, null)
        {
        }

        public ActionModel(AccessControlSystemManager accessControlSystemManager, Guid id, string name, bool enabled, bool readOnly,
            IEnumerable<RuleEventBase> ruleEvents, IEnumerable<RuleSourceBase> ruleSources, IEnumerable<RuleTimeProfileBase> ruleTimeProfiles, IEnumerable<RuleActionBase> ruleActions)
        {
            _accessControlSystemManager = accessControlSystemManager;
            Id = id;
            _name = name;
            _enabled = enabled;
            ReadOnly = readOnly;
            // ToList gives the model its own list, so later changes to the caller's sequence are
            // not seen here.
            _ruleEvents = ruleEvents?.ToList() ?? new List<RuleEventBase>();
            _ruleSources = ruleSources?.ToList() ?? new List<RuleSourceBase>();
            _ruleTimeProfiles = ruleTimeProfiles?.ToList() ?? new List<RuleTimeProfileBase>();
            _ruleActions = ruleActions?.ToList() ?? new List<RuleActionBase>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Guid Id { get; private set; }

        public bool ReadOnly { get; private set; }

        public string Name
        {
            get { return _name; }
            // Set compares with the current value, so assigning the same name raises nothing.
            set { Set(ref _name, value); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { Set(ref _enabled, value); }
        }

        public List<RuleEventBase> RuleEvents
        {
            get { return _ruleEvents; }
            // Lists compare by reference. Assigning a new list notifies even when its content is
            // equal, while adding to the current list in place notifies nothing. The menu handlers
            // therefore always assign new lists.
            set { Set(ref _ruleEvents, value ?? new List<RuleEventBase>()); }
        }

        public List<RuleSourceBase> RuleSources
        {
            get { return _ruleSources; }
            set { Set(ref _ruleSources, value ?? new List<RuleSourceBase>()); }
        }

        public List<RuleTimeProfileBase> RuleTimeProfiles
        {
            get { return _ruleTimeProfiles; }
            set { Set(ref _ruleTimeProfiles, value ?? new List<RuleTimeProfileBase>()); }
        }

        public List<RuleActionBase> RuleActions
        {
            get { return _ruleActions; }
            set { Set(ref _ruleActions, value ?? new List<RuleActionBase>()); }
        }

        public bool NameError { get { return _nameError; } private set { Set(ref _nameError, value); } }

        public bool EventsError { get { return _eventsError; } private set { Set(ref _eventsError, value); } }

        public bool SourcesError { get { return _sourcesError; } private set { Set(ref _sourcesError, value); } }

        public bool TimeProfilesError { get { return _timeProfilesError; } private set { Set(ref _timeProfilesError, value); } }

        public bool ActionsError { get { return _actionsError; } private set { Set(ref _actionsError, value); } }

        /// <summary>
        /// A rule of the actions tab needs a name, a trigger, the trigger's sources, a time
        /// profile and an action; each missing part is flagged.
        /// </summary>
        public bool Validate()
        {
            // All five flags are set before the result is formed, so every missing part is flagged
            // at once instead of stopping at the first. Example: a named rule with events and
            // sources but no time profile or action sets TimeProfilesError and ActionsError, and
            // returns false.
            NameError = string.IsNullOrWhiteSpace(Name);
            EventsError = !RuleEvents.Any();
            SourcesError = !RuleSources.Any();
            TimeProfilesError = !RuleTimeProfiles.Any();
            ActionsError = !RuleActions.Any();
            return !(NameError || EventsError || SourcesError || TimeProfilesError || ActionsError);
        }

        /// <summary>
        /// An access request profile is chosen by its name, so it needs one.
        /// </summary>
        public bool ValidateProfile()
        {
            // Only the name flag is touched; the other flags keep whatever the last Validate left.
            NameError = string.IsNullOrWhiteSpace(Name);
            return !NameError;
        }

        /// <summary>
        /// The trigger: access control events of this system, or events of other items (external
        /// events, which are their own sources).
        /// </summary>
        public void ShowEventsDropDown(FrameworkElement placementTarget)
        {
            ShowDropDown(placementTarget,
                MenuItem(StringResources.Events_AccessControlEvents, () =>
                {
                    // The picker starts from the current access control events only; external
                    // event entries are filtered out.
                    AccessControlEventPickerWindow window = new AccessControlEventPickerWindow
                    {
                        AccessControlSystemManager = _accessControlSystemManager,
                        RuleEvents = RuleEvents.OfType<AccessControlEventRuleEvent>().Cast<RuleEventBase>().ToList()
                    };
                    if (ShowPicker(window, placementTarget))
                    {
                        // Switching from an external event to access control events drops the
                        // sources, which belonged to the external event. Example: a rule with one
                        // SystemEventRuleEvent and two item sources ends with the chosen events
                        // and no sources, so Validate flags SourcesError until sources are picked
                        // again.
                        if (RuleEvents.OfType<SystemEventRuleEvent>().Any())
                        {
                            RuleSources = new List<RuleSourceBase>();
                        }
                        // Taken only when the picker was accepted; cancelling leaves events and
                        // sources as they were.
                        RuleEvents = window.RuleEvents;
                    }
                }),
                MenuItem(StringResources.Events_ExternalEvents, ShowExternalEventPicker(placementTarget)));
        }

        public void ShowSourcesDropDown(FrameworkElement placementTarget)
        {
            // With an external event, the sources are the external items, so the external event
            // picker opens directly instead of a menu.
            if (RuleEvents.OfType<SystemEventRuleEvent>().Any())
            {
                ShowExternalEventPicker(placementTarget)();
                return;
            }

            // All doors replaces any picked sources with a single entry. Selecting sources opens
            // the picker seeded with only the individually picked sources.
            ShowDropDown(placementTarget,
                MenuItem(StringResources.Sources_AllDoors, () => RuleSources = new List<RuleSourceBase> { new AccessControlAllDoorsRuleSource() }),
                MenuItem(StringResources.Sources_SelectSource, () =>
                {
                    AccessControlOperationableInstancePickerWindow window = new AccessControlOperationableInstancePickerWindow
                    {
                        AccessControlSystemManager = _accessControlSystemManager,
                        RuleSources = RuleSources.OfType<AccessControlOperationableInstanceRuleSource>().Cast<RuleSourceBase>().ToList()
                    };
                    if (ShowPicker(window, placementTarget))
                    {
                        RuleSources = window.RuleSources;
                    }
                }));
        }

        /// <summary>
        /// Always, or one of the management server's time profiles.
        /// </summary>
        public void ShowTimeProfilesDropDown(FrameworkElement placementTarget)
        {
            // Always is the first entry and is offered even when no configuration is available.
            List<MenuItem> menuItems = new List<MenuItem>
            {
                MenuItem(StringResources.TimeProfiles_Always, () => RuleTimeProfiles = new List<RuleTimeProfileBase> { new AlwaysRuleTimeProfile() })
            };
            if (Configuration.Instance != null)
            {
                // A null item list is treated as empty, which leaves only Always. Each iteration
                // captures its own timeProfile, so each menu entry uses its own FQID.
                foreach (Item timeProfile in Configuration.Instance.GetItemsByKindSorted(Kind.TimeProfile) ?? new List<Item>())
                {
                    menuItems.Add(MenuItem(timeProfile.Name, () => RuleTimeProfiles = new List<RuleTimeProfileBase> { new DrarivelRuleTimeProfile(timeProfile.FQID) }));
                }
            }
            ShowDropDown(placementTarget, menuItems.ToArray());
        }

        /// <summary>
        /// The action; its settings are edited below the grid, in the editor of its type.
        /// </summary>
        public void ShowActionsDropDown(FrameworkElement placementTarget)
        {
            // Every choice replaces the list with one new action of that type, so the rule holds
            // one action and its earlier action settings are dropped.
            ShowDropDown(placementTarget,
                MenuItem(StringResources.Actions_AccessRequestFlyout, () => RuleActions = new List<RuleActionBase> { new AccessRequestRuleAction() }),
                MenuItem(StringResources.Actions_SystemAction, () => RuleActions = new List<RuleActionBase> { new SystemActionRuleAction() }),
                MenuItem(StringResources.Actions_GoToPTZPreset, () => RuleActions = new List<RuleActionBase> { new PtzRuleAction() }),
                MenuItem(StringResources.Actions_StartRecording, () => RuleActions = new List<RuleActionBase> { new StartRecordingRuleAction() }));
        }

        /// <summary>
        /// Returned as an Action, so the events menu can run it on click and ShowSourcesDropDown
        /// can run it at once. On accept it replaces all events with one SystemEventRuleEvent,
        /// which drops any access control events, and replaces the sources with the picked items.
        /// </summary>
        private Action ShowExternalEventPicker(FrameworkElement placementTarget)
        {
            return () =>
            {
                ExternalEventPickerWindow window = new ExternalEventPickerWindow
                {
                    RuleSources = RuleSources.OfType<SystemItemRuleSource>().Cast<RuleSourceBase>().ToList()
                };
                if (ShowPicker(window, placementTarget))
                {
                    RuleEvents = new List<RuleEventBase> { new SystemEventRuleEvent() };
                    RuleSources = window.RuleSources;
                }
            };
        }

        /// <summary>
        /// ShowDialog returns a nullable bool, and only true, meaning an accepted dialog, counts.
        /// Without an owning window, the picker is centred on the screen.
        /// </summary>
        private static bool ShowPicker(Window window, FrameworkElement placementTarget)
        {
            window.Owner = Window.GetWindow(placementTarget);
            window.WindowStartupLocation = window.Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Static factory named like the type it returns; the menu item keeps the click closure.
        /// </summary>
        private static MenuItem MenuItem(string header, Action click)
        {
            MenuItem menuItem = new MenuItem { Header = header };
            menuItem.Click += (sender, e) => click();
            return menuItem;
        }

        /// <summary>
        /// The menu is not stored anywhere; setting IsOpen shows it below the target.
        /// </summary>
        private static void ShowDropDown(FrameworkElement placementTarget, params MenuItem[] menuItems)
        {
            ContextMenu contextMenu = new ContextMenu
            {
                PlacementTarget = placementTarget,
                Placement = PlacementMode.Bottom,
                ItemsSource = menuItems
            };
            contextMenu.IsOpen = true;
        }

        /// <summary>
        /// Uses the default equality for T and the calling property's name, so each setter raises
        /// PropertyChanged for itself only when the value changes.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
