/*
 * Shows the access control system's rules as editable rows in a data grid, with a detail pane for
 * the action of the selected row. Init loads the rules from the manager into ActionModels, and
 * ApplyConfigurationToAccessControlSystemItem writes every row back as a rule. Row selection,
 * added rows and collection edits raise ConfigurationChangedByUser. Collection edits raise it only
 * once Apply has subscribed the handler, and Close unsubscribes it. Each selection change closes
 * the previous detail control and builds a new one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.ActionConfiguration;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab
{
    #region ActionsTabUserControl

    public partial class AccessRequestProfileTabUserControl : UserControl, IDetailUserControl
    {
        /// <summary>
        /// One model per rule, in the order the manager returned them; the grid binds to it only
        /// when the control loads.
        /// </summary>
        public ObservableCollection<ActionModel> ActionModels { get; set; }

        /// <summary>
        /// Both events start with an empty handler, so Invoke never meets a null delegate.
        /// </summary>
        public event EventHandler ConfigurationChangedByUser = (a, b) => { };
        public event EventHandler ForceSaveConfiguration = (a, b) => { };

        public UserControl WPFUserControl { get { return this; } }
        /// <summary>
        /// This field can be working as a buffer
        /// for storing current configuration state. Is it changed or not?
        /// </summary>
        public bool SomeConfigarationChangesPending { get; set; }

        /// <summary>
        /// Set by Init and cleared by Close; Init also compares against it to tell whether it has
        /// already loaded this manager.
        /// </summary>
        private AccessControlSystemManager _accessControlSystemManager;
        private AccessControlClient _accessControlClient;

        public AccessRequestProfileTabUserControl()
        {
            InitializeComponent();
            ActionModels = new ObservableCollection<ActionModel>();
        }

        public void Init(AccessControlSystemManager accessControlSystemManager
                                 , AccessControlClient accessControlClient
                                 , AccessControlClient accessControlClientExtendedTimeout)
        {
            // A repeated Init with the same manager keeps the current rows and any unsaved edits;
            // the client null check below is skipped in that case.
            if (this._accessControlSystemManager == accessControlSystemManager)
                return;

            if (accessControlClient == null)
                throw new ArgumentNullException("accessControlClient");

            this._accessControlSystemManager = accessControlSystemManager;
            this._accessControlClient = accessControlClient;

            // Rows are rebuilt from scratch; with a null manager the grid stays empty.
            ActionModels.Clear();
            if (this._accessControlSystemManager != null)
            {
                foreach (AccessControlRule accessControlRule in this._accessControlSystemManager.GetAccessControlRules())
                {
                    string ruleName = accessControlRule.Name;
                    // The built-in default rule is shown under a localized label instead of its
                    // stored name.
                    if (accessControlRule.Id == AccessControlRule.DefaultAccessRequestRuleId)
                        ruleName = StringResources.WizardStepGetConfiguration_BuiltInAccessRequestNotification;
                    // Read-only rules get the suffix from ReadOnlyPrependText appended for
                    // display; Apply cuts it off again before saving.
                    if (accessControlRule.ReadOnly)
                        ruleName += ReadOnlyPrependText();

                    ActionModels.Add(new ActionModel(_accessControlSystemManager
                            , accessControlRule.Id
                            , ruleName
                            , accessControlRule.Enabled
                            , accessControlRule.ReadOnly
                            , accessControlRule.RuleEvents
                            , accessControlRule.RuleSources
                            , accessControlRule.RuleTimeProfiles
                            , accessControlRule.RuleActions
                            ));
                }
            }
        }

        public void Close()
        {
            this._accessControlSystemManager = null;

            _actionsDataGrid.SelectedItem = null;
            // Unhooking before Clear keeps the clear from raising ConfigurationChangedByUser.
            ActionModels.CollectionChanged -= ActionModels_CollectionChanged;
            ActionModels.Clear();
        }

        /// <summary>
        /// Apply changed settings to the access control system manager
        /// </summary>
        public void ApplyConfigurationToAccessControlSystemItem()
        {
            // The open detail control is closed and removed before the rows are read.
            if (_actionDetailsContentControl.Content is IActionConfigurationUserControl)
                (_actionDetailsContentControl.Content as IActionConfigurationUserControl).Close();

            _actionDetailsContentControl.Content = null;

            List<AccessControlRule> accessControlRules = new List<AccessControlRule>();

            foreach (var m in ActionModels)
            {
                // For read-only rows the name is cut from the last occurrence of the suffix to the
                // end, restoring the stored name; such names must still contain the suffix, since
                // LastIndexOf returns -1 otherwise and Remove then throws.
                accessControlRules.Add(new AccessControlRule(
                    m.Id
                    , m.ReadOnly ? m.Name.Remove(m.Name.LastIndexOf(ReadOnlyPrependText(), System.StringComparison.InvariantCulture)) : m.Name
                    , m.Enabled
                    , m.ReadOnly
                    , m.RuleEvents
                    , m.RuleSources
                    , m.RuleTimeProfiles
                    , m.RuleActions)
                    );
            }

            // The full list replaces the manager's rules, so rows deleted in the grid are left
            // out.
            _accessControlSystemManager.SetAccessControlRules(accessControlRules);
            // From here on, adding or removing rows counts as a user change; the loading done by
            // Init never raised it.
            ActionModels.CollectionChanged += ActionModels_CollectionChanged;
        }

        /// <summary>
        /// The &amp;= runs ValidateProfile on every model even after one fails, so each row is
        /// checked and the result is false if any fails.
        /// </summary>
        public bool ValidateConfiguration()
        {
            var result = true;
            foreach (var m in ActionModels)
            {
                result &= m.ValidateProfile();
            }

            return result;
        }

        private void ActionsTabUserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Selecting the first row here raises SelectionChanged, which fills the detail pane.
            _actionsDataGrid.ItemsSource = ActionModels;

            if (ActionModels.Any())
                _actionsDataGrid.SelectedItem = ActionModels.First();
        }

        /// <summary>
        /// Focus moving into a cell selects the row whose model is that element's DataContext.
        /// </summary>
        private void _actionsDataGrid_OnGotFocus(object sender, RoutedEventArgs e)
        {
            var fe = e.OriginalSource as FrameworkElement;
            if (fe != null)
            {
                _actionsDataGrid.SelectedItem = fe.DataContext;
            }
        }

        private void _actionsDataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Choosing an editable row counts as a user change; read-only rows and an empty
            // selection only refresh the detail pane.
            var actionModel = (ActionModel)_actionsDataGrid.SelectedItem;

            //if selected item is null (including 'Add' button at datagrid's bottom) or readonly
            //just update action details (by emptying settings panel) without calling ConfigurationChangedByUser delegate
            if (actionModel != null && !actionModel.ReadOnly)
                ConfigurationChangedByUser.Invoke(this, new EventArgs());

            UpdateActionDetails();
        }

        private void ActionModels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ConfigurationChangedByUser.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// A new rule gets a fresh Guid, an empty name, the enabled flag, no events, sources or
        /// time profiles, and exactly one AccessRequestRuleAction.
        /// </summary>
        private void AddActionButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.ActionModels.Add(new ActionModel(_accessControlSystemManager,
                                                Guid.NewGuid(),
                                                string.Empty,
                                                true,
                                                false,
                                                null,
                                                null,
                                                null,
                                                new List<RuleActionBase>
                                                    {
                                                        new AccessRequestRuleAction()
                                                    }));

            // Selecting the new row opens its detail pane, and its empty name makes
            // NameTextBox_OnLoaded give the name box focus.
            _actionsDataGrid.SelectedItem = ActionModels.Last();
            _actionsDataGrid.ScrollIntoView(_actionsDataGrid.SelectedItem);
            ConfigurationChangedByUser.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Focuses only name boxes that are empty, which in practice means a row just added.
        /// </summary>
        private void NameTextBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            var tb = (TextBox)sender;
            if (tb != null)
            {
                if (tb.Text == string.Empty)
                    tb.Focus();
            }
        }

        private void DeleteActionButton_OnClick(object sender, RoutedEventArgs e)
        {
            var fe = sender as FrameworkElement;
            if (fe != null)
            {
                // The button's DataContext is its row's model; removing it raises
                // CollectionChanged once Apply has subscribed.
                var m = fe.DataContext as ActionModel;
                if (m != null)
                {
                    ActionModels.Remove(m);
                }
            }
        }

        /// <summary>
        /// The detail pane uses only the first rule action, and builds a control only when that
        /// action is an AccessRequestRuleAction.
        /// </summary>
        private void UpdateActionDetails()
        {
            if (_actionDetailsContentControl.Content is IActionConfigurationUserControl)
                (_actionDetailsContentControl.Content as IActionConfigurationUserControl).Close();

            _actionDetailsContentControl.Content = null;

            IActionConfigurationUserControl actionUserControl = null;
            var actionModel = _actionsDataGrid.SelectedItem as ActionModel;

            if (actionModel != null
                    && actionModel.RuleActions != null
                    && actionModel.RuleActions.Any())
            {
                //only one sub profile is supported in access request profiles.
                if (actionModel.RuleActions[0] is AccessRequestRuleAction)
                {
                    // Read-only rows get a disabled detail control, so they can be viewed but not
                    // edited.
                    actionUserControl = new AccessRequestActionUserControl
                    {
                        IsEnabled = !actionModel.ReadOnly
                    };
                }
            }

            if (actionUserControl != null)
            {
                // The rule passed along is built from the row's current values through a
                // constructor that takes neither the name nor the read-only flag.
                actionUserControl.Init(_accessControlSystemManager,
                    (actionModel.RuleActions[0]),
                    new AccessControlRule(
                    actionModel.Id,
                    actionModel.Enabled,
                    actionModel.RuleEvents,
                    actionModel.RuleSources,
                    actionModel.RuleTimeProfiles,
                    actionModel.RuleActions)
                        );

                _actionDetailsContentControl.Content = actionUserControl;
            }
        }

        private string ReadOnlyPrependText()
        {
            // The leading space separates the suffix from the rule name.
            return " " + StringResources.AccessRequestProfileTabUserControl_ReadOnlyProfile;
        }
    }

    #endregion
}
