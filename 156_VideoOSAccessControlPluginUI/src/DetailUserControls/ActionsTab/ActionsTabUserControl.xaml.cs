/*
 * Hosts the grid of access control rules on the actions tab and keeps it in step with an access
 * control system manager. Init loads the manager's rules into ActionModels, and the grid binds to
 * that list when the control loads. The user edits rows through the add, delete and drop-down
 * buttons, and the first action of the selected row opens a matching editor in the details pane.
 * ValidateConfiguration checks every row, and ApplyConfigurationToAccessControlSystemItem writes
 * the whole list back to the manager. Every list change and every selection change raises
 * ConfigurationChangedByUser.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.ActionConfiguration;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.EventServer.Communication.AccessControl;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab
{
    /// <summary>
    /// Interaction logic for ActionsTabUserControl.xaml
    /// </summary>
    public partial class ActionsTabUserControl : IDetailUserControl
    {
        #region Private fields

        /// <summary>
        /// Set by Init and cleared by Close. Init compares the incoming manager with it and skips
        /// reloading when the same manager is passed again.
        /// </summary>
        private AccessControlSystemManager _accessControlSystemManager;
        private AccessControlClient _accessControlClient;

        #endregion

        #region Public properties

        /// <summary>
        /// Bound to the grid in the Loaded handler. Any add, remove or clear on it raises
        /// ConfigurationChangedByUser through ActionModels_CollectionChanged.
        /// </summary>
        public ObservableCollection<ActionModel> ActionModels { get; set; }
        public UserControl WPFUserControl { get { return this; } }
        public bool SomeConfigarationChangesPending { get; set; }

        #endregion

        #region Public events

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event EventHandler ConfigurationChangedByUser = (a, b) => { };
        public event EventHandler ForceSaveConfiguration = (a, b) => { };

        #endregion

        #region Public methods

        public ActionsTabUserControl()
        {
            InitializeComponent();

            ActionModels = new ObservableCollection<ActionModel>();
            ActionModels.CollectionChanged += ActionModels_CollectionChanged;
        }

        /// <summary>
        /// Replaces the contents of ActionModels with the rules of the given manager. The equality
        /// check runs before the null check, so passing the current manager again returns at once
        /// and keeps unsaved edits, even when the client is null. A null manager with a non-null
        /// client leaves the list empty. Clear and each Add raise ConfigurationChangedByUser, so
        /// loading three rules raises it four times.
        /// </summary>
        public void Init(AccessControlSystemManager accessControlSystemManager, AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            if (_accessControlSystemManager == accessControlSystemManager)
                return;
            if (accessControlClient == null)
                throw new ArgumentNullException("accessControlClient");

            _accessControlSystemManager = accessControlSystemManager;
            _accessControlClient = accessControlClient;

            ActionModels.Clear();
            if (_accessControlSystemManager != null)
            {
                foreach (var accessControlRule in _accessControlSystemManager.GetAccessControlRules())
                {
                    ActionModels.Add(new ActionModel(_accessControlSystemManager, accessControlRule.Id, accessControlRule.Name, accessControlRule.Enabled, accessControlRule.ReadOnly, accessControlRule.RuleEvents, accessControlRule.RuleSources, accessControlRule.RuleTimeProfiles, accessControlRule.RuleActions));
                }
            }
        }

        /// <summary>
        /// Clearing the selection first lets the selection handler unhook the selected model and
        /// close the details editor before the list is emptied.
        /// </summary>
        public void Close()
        {
            _accessControlSystemManager = null;
            _actionsDataGrid.SelectedItem = null;
            ActionModels.Clear();
        }

        /// <summary>
        /// Closes the details editor first. It then builds an AccessControlRule for every model in
        /// grid order and hands the complete list to the manager, so rows deleted from ActionModels
        /// are left out of what is set. The details pane stays empty until the selection changes or
        /// the selected model's actions or sources change.
        /// </summary>
        public void ApplyConfigurationToAccessControlSystemItem()
        {
            if (_actionDetailsContentControl.Content is IActionConfigurationUserControl)
            {
                ((IActionConfigurationUserControl)_actionDetailsContentControl.Content).Close();
            }
            _actionDetailsContentControl.Content = null;

            var accessControlRules = new System.Collections.Generic.List<AccessControlRule>();
            foreach (var actionModel in ActionModels)
            {
                accessControlRules.Add(new AccessControlRule(actionModel.Id, actionModel.Name, actionModel.Enabled, actionModel.ReadOnly, actionModel.RuleEvents, actionModel.RuleSources, actionModel.RuleTimeProfiles, actionModel.RuleActions));
            }
            _accessControlSystemManager.SetAccessControlRules(accessControlRules);
        }

        public bool ValidateConfiguration()
        {
            var isValid = true;
            foreach (var actionModel in ActionModels)
            {
                // Uses &= rather than && so every model's Validate runs even after one fails. For
                // results true, false, true the method returns false, and all three models have
                // been checked.
                isValid &= actionModel.Validate();
            }

            return isValid;
        }

        #endregion

        #region Private methods

        private void ActionsTabUserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Selecting the first row raises SelectionChanged, and that handler fills the details
            // pane.
            _actionsDataGrid.ItemsSource = ActionModels;
            if (ActionModels.Any())
            {
                _actionsDataGrid.SelectedItem = ActionModels.First();
            }
        }

        private void _actionsDataGrid_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus bubbles up from the element inside a row that took focus, so its
            // DataContext is that row's model. Selecting it keeps the selection on the row being
            // typed in.
            var originalSource = e.OriginalSource as FrameworkElement;
            if (originalSource != null)
                _actionsDataGrid.SelectedItem = originalSource.DataContext;
        }

        private void _actionsDataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Raised on every selection change, not only on edits. This includes changes made by
            // Close, by the Loaded handler and by the drop-down buttons.
            ConfigurationChangedByUser(this, new EventArgs());

            // Only the selected model keeps a PropertyChanged subscription. Models leaving the
            // selection are unhooked here, and the new one is hooked below.
            foreach (var removedItem in e.RemovedItems)
            {
                var actionModel = removedItem as ActionModel;
                if (actionModel != null)
                {
                    actionModel.PropertyChanged -= actionModel_PropertyChanged;
                }
            }
            var selectedActionModel = _actionsDataGrid.SelectedItem as ActionModel;
            if (selectedActionModel != null)
            {
                selectedActionModel.PropertyChanged += actionModel_PropertyChanged;
            }

            UpdateActionDetails();
        }

        private void actionModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the actions or sources rebuild the details editor. Other property
            // changes leave the open editor in place.
            if (e.PropertyName == "RuleActions" || e.PropertyName == "RuleSources")
            {
                UpdateActionDetails();
            }
        }

        private void ActionModels_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ConfigurationChangedByUser(this, new EventArgs());
        }

        private void AccActionButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The Add already raises ConfigurationChangedByUser through CollectionChanged, so each
            // click raises it twice. The new model is given only the manager.
            ActionModels.Add(new ActionModel(_accessControlSystemManager));
            ConfigurationChangedByUser(this, new EventArgs());
        }

        private void DeleteActionButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The button sits inside a row, so its DataContext is that row's ActionModel, which is
            // then removed by reference.
            var senderElement = sender as FrameworkElement;
            if (senderElement != null)
            {
                var action = senderElement.DataContext as ActionModel;
                if (action != null)
                {
                    ActionModels.Remove(action);
                }
            }
        }

        private void _showRuleEventsDropDownButton_OnClick(object sender, RoutedEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement != null)
            {
                var action = senderElement.DataContext as ActionModel;
                if (action != null)
                {
                    // Focusing the grid and selecting the row first makes the details pane and the
                    // PropertyChanged subscription follow the row being edited. Handled stops the
                    // click from bubbling further up.
                    _actionsDataGrid.Focus();
                    _actionsDataGrid.SelectedItem = action;
                    action.ShowEventsDropDown(senderElement);
                    e.Handled = true;
                }
            }
        }

        private void _showRuleSourcesDropDownButton_OnClick(object sender, RoutedEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement != null)
            {
                var action = senderElement.DataContext as ActionModel;
                if (action != null)
                {
                    // Same order as the events drop-down: select the row, then open the sources
                    // list.
                    _actionsDataGrid.Focus();
                    _actionsDataGrid.SelectedItem = action;
                    action.ShowSourcesDropDown(senderElement);
                    e.Handled = true;
                }
            }
        }

        private void _showRuleTimeProfilesDropDownButton_OnClick(object sender, RoutedEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement != null)
            {
                var action = senderElement.DataContext as ActionModel;
                if (action != null)
                {
                    // Same order as the events drop-down, here for the time profiles list.
                    _actionsDataGrid.Focus();
                    _actionsDataGrid.SelectedItem = action;
                    action.ShowTimeProfilesDropDown(senderElement);
                    e.Handled = true;
                }
            }
        }

        private void _showRukeActionsDropDownButton_OnClick(object sender, RoutedEventArgs e)
        {
            var senderElement = sender as FrameworkElement;
            if (senderElement != null)
            {
                var action = senderElement.DataContext as ActionModel;
                if (action != null)
                {
                    // Same order as the events drop-down, here for the actions list.
                    _actionsDataGrid.Focus();
                    _actionsDataGrid.SelectedItem = action;
                    action.ShowActionsDropDown(senderElement);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the details pane for the selected row, always closing and removing the previous
        /// editor first. The editor type comes from the first rule action only. For example, a row
        /// whose first action is a PtzRuleAction gets a PtzActionUserControl, whatever actions
        /// follow it. No selection, an empty action list or an unrecognised first action leaves the
        /// pane empty.
        /// </summary>
        private void UpdateActionDetails()
        {
            if (_actionDetailsContentControl.Content is IActionConfigurationUserControl)
            {
                ((IActionConfigurationUserControl)_actionDetailsContentControl.Content).Close();
            }
            _actionDetailsContentControl.Content = null;

            IActionConfigurationUserControl actionControl = null;

            var action = _actionsDataGrid.SelectedItem as ActionModel;
            if (action != null && action.RuleActions != null && action.RuleActions.Any())
            {
                if (action.RuleActions[0] is AccessRequestRuleAction)
                {
                    actionControl = new AccessRequestActionUserControl();
                }
                else if (action.RuleActions[0] is PtzRuleAction)
                {
                    actionControl = new PtzActionUserControl();
                }
                else if (action.RuleActions[0] is StartRecordingRuleAction)
                {
                    actionControl = new StartRecordingActionUserControl();
                }
                else if (action.RuleActions[0] is SystemActionRuleAction)
                {
                    actionControl = new SystemActionUserControl();
                }
            }

            if (actionControl != null)
            {
                // The editor receives the manager, the first action and a rule snapshot. The
                // snapshot is built from the model's Id, Enabled flag and current event, source,
                // time profile and action lists. The name and read-only flag are not passed.
                actionControl.Init(_accessControlSystemManager, action.RuleActions[0], new AccessControlRule(action.Id, action.Enabled, action.RuleEvents, action.RuleSources, action.RuleTimeProfiles, action.RuleActions));
                _actionDetailsContentControl.Content = actionControl;
            }
        }

        #endregion
    }
}
