/*
 * Lets the user choose which access control event types a rule reacts to. On load, the window
 * builds one row per event type from AccessControlSystemManager and checks each row whose Id
 * matches an AccessControlEventRuleEvent already in RuleEvents. It then sorts the rows by name and
 * binds them to the grid. OK replaces RuleEvents with one rule event per checked row, while Cancel
 * leaves the property as it stood after loading. The OK button stays disabled until at least one
 * row is checked.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.Windows
{
    public partial class AccessControlEventPickerWindow
    {
        /// <summary>
        /// Must be set before the window loads, because the Loaded handler calls it without a null
        /// check.
        /// </summary>
        public AccessControlSystemManager AccessControlSystemManager { get; set; }
        /// <summary>
        /// Read on load to preselect rows and replaced by a new list on OK, so the caller should
        /// read it after ShowDialog returns true.
        /// </summary>
        public List<RuleEventBase> RuleEvents { get; set; }
        /// <summary>
        /// Serves as the grid's item source and is the only state that OK and the button check
        /// read.
        /// </summary>
        private readonly List<EventInfo> _eventInfos = new List<EventInfo>();

        /// <summary>
        /// A grid row that pairs one event type with the checked state of its checkbox.
        /// </summary>
        public class EventInfo : INotifyPropertyChanged
        {
            public AccessControlEventType AccessControlEventType { get; set; }
            public bool Selected { get; set; }
            public event PropertyChangedEventHandler PropertyChanged = (a, b) => { };
        }

        public AccessControlEventPickerWindow()
        {
            InitializeComponent();
        }

        private void AccessControlEventPickerWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (RuleEvents == null)
            {
                RuleEvents = new List<RuleEventBase>();
            }

            foreach (AccessControlEventType accessControlEventType in AccessControlSystemManager.GetAccessControlElements(typeof(AccessControlEventType)))
            {
                EventInfo eventInfo = new EventInfo();
                eventInfo.AccessControlEventType = accessControlEventType;

                // Entries of any other rule event type are ignored here, and matching duplicates
                // just set Selected to true again.
                foreach (RuleEventBase ruleEventBase in RuleEvents)
                {
                    if (ruleEventBase is AccessControlEventRuleEvent && ((AccessControlEventRuleEvent)ruleEventBase).EventTypeId == accessControlEventType.Id)
                    {
                        eventInfo.Selected = true;
                    }
                }
                _eventInfos.Add(eventInfo);
            }
            // Sorts by string.CompareTo, which is culture-sensitive, and does so before the list
            // is bound so the grid shows the sorted order.
            _eventInfos.Sort((a, b) => a.AccessControlEventType.Name.CompareTo(b.AccessControlEventType.Name));

            _eventsDataGrid.ItemsSource = _eventInfos;
            // Rows preselected from RuleEvents can enable OK straight away.
            UpdateOkButtonState();
        }

        private void SelectedCheckBox_OnChanged(object sender, RoutedEventArgs e)
        {
            UpdateOkButtonState();
        }

        private void _okButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Building a fresh list leaves any list the caller passed in unchanged, but rule
            // events of other types are not carried over into the result.
            RuleEvents = new List<RuleEventBase>();
            foreach (EventInfo eventInfo in _eventInfos)
            {
                if (eventInfo.Selected)
                {
                    // Only the event type Id is stored, which is the same value the load step
                    // compares against EventTypeId.
                    RuleEvents.Add(new AccessControlEventRuleEvent(eventInfo.AccessControlEventType.Id));
                }
            }

            DialogResult = true;
            Close();
        }

        private void _cancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Enables OK on the first checked row and returns early, otherwise disables it; for
        /// example, with no rows checked OK stays disabled.
        /// </summary>
        private void UpdateOkButtonState()
        {
            foreach (EventInfo eventInfo in _eventInfos)
            {
                if (eventInfo.Selected)
                {
                    _okButton.IsEnabled = true;
                    return;
                }
            }

            _okButton.IsEnabled = false;
        }
    }
}
