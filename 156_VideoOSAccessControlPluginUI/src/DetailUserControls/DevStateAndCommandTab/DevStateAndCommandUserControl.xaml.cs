/*
 * Shows a tree of the servers and units of one access control system. For the operationable
 * instance selected in it, the control shows the instance's state types with the current ones in
 * bold, the state icon and properties, and the commands the instance supports. Init stores the
 * manager and client, subscribes to the shared configuration manager's StatesChanged and
 * StatesInvalidated events and builds the tree; selecting a tree item rebuilds the state and
 * command panel from the item's Tag. Executing a command sends the selected instance and command
 * type to the event server through the client and shows the result. The two event handlers only
 * refresh the bold marking of the state list for the selected instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform.AccessControl.Internal.Util;

using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform.AccessControl.Internal.EventServer;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.AccessControl.Plugin.Properties;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevStateAndCommandTab
{
    /// <summary>
    /// Interaction logic for DevStateAndCommandUserControl.xaml
    /// </summary>
    public partial class DevStateAndCommandUserControl : System.Windows.Controls.UserControl, IDetailUserControl
    {
        // Needed input parameters
        private AccessControlSystemManager _accessControlSystemManager;
        /// <summary>
        /// Used only by the command button to reach the event server; Init rejects a null client.
        /// </summary>
        private AccessControlClient _accessControlClient;

        #region Initialization 

        public DevStateAndCommandUserControl()
        {
            InitializeComponent();
        }

        public void Init(AccessControlSystemManager accessControlSystemManager, AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            if (accessControlClient == null)
                throw new ArgumentNullException("accessControlClient");

            _accessControlSystemManager = accessControlSystemManager;
            _accessControlClient = accessControlClient;

            // Remove-then-add keeps repeated Init calls from subscribing twice, which would
            // refresh the state list twice per event.
            AccessControlSystemConfigurationManager.Instance.StatesChanged -= AccessControlSystemConfigurationManager_StatesChanged;
            AccessControlSystemConfigurationManager.Instance.StatesChanged += AccessControlSystemConfigurationManager_StatesChanged;

            AccessControlSystemConfigurationManager.Instance.StatesInvalidated -= AccessControlSystemConfigurationManager_StatesInvalidated;
            AccessControlSystemConfigurationManager.Instance.StatesInvalidated += AccessControlSystemConfigurationManager_StatesInvalidated;

            // Called after the fields are set, since UpdateTreeView reads the manager and shows an
            // empty tree when it is null.
            UpdateTreeView();
        }

        public System.Windows.Controls.UserControl WPFUserControl
        {
            get { return this; }
        }

        public bool SomeConfigarationChangesPending { get; set; }

        public event EventHandler ConfigurationChangedByUser = (object a, EventArgs b) => { };
        public event EventHandler ForceSaveConfiguration = (object a, EventArgs b) => { };

        public void Close()
        {
            // The configuration manager is a shared instance, so the handlers are removed here.
            // Nulling the manager also makes handler calls already posted to the dispatcher return
            // early. The tree and panels are left as they are.
            AccessControlSystemConfigurationManager.Instance.StatesChanged -= AccessControlSystemConfigurationManager_StatesChanged;
            AccessControlSystemConfigurationManager.Instance.StatesInvalidated -= AccessControlSystemConfigurationManager_StatesInvalidated;

            _accessControlSystemManager = null;
        }

        public bool ValidateConfiguration()
        {
            return true;
        }

        public void ApplyConfigurationToAccessControlSystemItem()
        {
            // Nothing to apply
        }

        /// <summary>
        /// Fills the tree with two root groups, Servers and Units, built by DevInfoUserControl's
        /// helper from the manager and the element type. The rest of this control reads each
        /// selected item as a TreeViewItem whose Tag holds its element.
        /// </summary>
        private void UpdateTreeView()
        {
            if (_accessControlSystemManager != null)
            {
                List<TreeViewItem> allRootTreeViewItems = new List<TreeViewItem>();
                allRootTreeViewItems.Add(DevInfoTab.DevInfoUserControl.BuildElementGroupTreeNode(_accessControlSystemManager, "Servers", typeof(AccessControlServer)));
                allRootTreeViewItems.Add(DevInfoTab.DevInfoUserControl.BuildElementGroupTreeNode(_accessControlSystemManager, "Units", typeof(AccessControlUnit)));
                this._itemsTreeView.ItemsSource = allRootTreeViewItems;
            }
            else
            {
                this._itemsTreeView.ItemsSource = null;
            }
        }

        private void TabItem_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion
        #region Event Handlers

        private void _itemsTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Every tree selection rebuilds the whole state and command panel, so nothing from the
            // previous item is kept.
            UpdateStateAndCommandUI();
        }

        private void _commandsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A result shown for an earlier command is cleared as soon as another command is
            // picked, and the button is usable only while a command is selected.
            _executeCommandResultTextBlock.Text = string.Empty;
            _executeCommandResultTextBlock.ToolTip = _executeCommandResultTextBlock.Text;

            ListBoxItem lbi = _commandsListBox.SelectedItem as ListBoxItem;
            _executeCommandButton.IsEnabled = (lbi != null);
        }

        private void _executeCommandButton_Click(object sender, RoutedEventArgs e)
        {
            // Both the instance and the command type come from the Tag of the selected tree and
            // list items. A group node, or any Tag that is not an operationable instance, leaves
            // the instance null, and then only a message is shown.
            AccessControlOperationableInstance accessControlOperationableInstance = null;
            AccessControlCommandType accessControlCommandType = null;

            TreeViewItem tvi = _itemsTreeView.SelectedItem as TreeViewItem;
            if (tvi != null)
            {
                accessControlOperationableInstance = tvi.Tag as AccessControlOperationableInstance;
            }

            ListBoxItem commandItem = _commandsListBox.SelectedItem as ListBoxItem;
            if (commandItem != null)
            {
                accessControlCommandType = commandItem.Tag as AccessControlCommandType;
            }

            if (accessControlOperationableInstance != null && accessControlCommandType != null)
            {
                _executeCommandResultTextBlock.Text = string.Empty;

                // ExecuteCommandAsync is waited on with .Result, so the UI thread waits until the
                // event server answers. A failure arrives wrapped in an AggregateException, which
                // is the exception passed to HandleException below.
                try
                {
                    // Call the event server
                    ExecuteCommandResp execCommResp = _accessControlClient.ExecuteCommandAsync(new ExecuteCommandParams
                    {
                        AccessControlSystemId = accessControlOperationableInstance.AccessControlSystemManager.Id,
                        AccessControlOperationableInstanceId = accessControlOperationableInstance.Id,
                        AccessControlCommandTypeId = accessControlCommandType.Id
                    }).Result;

                    // The text is the Executed flag followed by the error message. A refused
                    // command with the message "Door offline" shows "False, Door offline", and a
                    // success with an empty message shows "True, ".
                    _executeCommandResultTextBlock.Text = execCommResp.AccessControlCommandResult.Executed.ToString() + ", " + execCommResp.AccessControlCommandResult.ErrorMessage;
                    _executeCommandResultTextBlock.ToolTip = _executeCommandResultTextBlock.Text;
                }
                catch (Exception ex)
                {
                    // When HandleException reports the exception as not handled, it is rethrown
                    // unchanged; otherwise a generic communication error is shown instead of a
                    // result.
                    if (!AccessControlClientExceptionHandler.HandleException(ex, "DevStateAndCommandUserControl", "AccessControlClient.ExecuteCommand() exception."))
                        throw;

                    _executeCommandResultTextBlock.Text = StringResources.EventServerCommunicationError;
                    return;
                }
            }
            else
            {
                _executeCommandResultTextBlock.Text = "Operationable instance or command type not selected.";
            }
        }

        /// <summary>
        /// Rebuilds the panel for the selected tree item. The state section needs the instance's
        /// type to be an operationable type, while the command list needs only the instance. When
        /// the selected item is not an operationable instance, nothing is rebuilt and the grid is
        /// hidden.
        /// </summary>
        private void UpdateStateAndCommandUI()
        {
            bool itemSelected = false;

            TreeViewItem tvi = _itemsTreeView.SelectedItem as TreeViewItem;
            if (tvi != null)
            {
                AccessControlOperationableInstance accessControlOperationableInstance = tvi.Tag as AccessControlOperationableInstance;
                if (accessControlOperationableInstance != null)
                {
                    itemSelected = true;

                    AccessControlOperationableType accessControlOperationableType = accessControlOperationableInstance.AccessControlType as AccessControlOperationableType;

                    // Update state
                    _statesListView.ItemsSource = null;
                    // All state outputs are cleared first. An instance whose type is not
                    // operationable, or that has no current state, then shows empty fields instead
                    // of the previous instance's data.
                    _propertiesDataGrid.ItemsSource = null;
                    // Giving the icon a new DataContext does not clear its Source, so the Source is
                    // cleared here and set again only when a state exists.
                    _stateIcon.DataContext = new object();
                    _stateIcon.Source = null;

                    if (accessControlOperationableType != null)
                    {
                        // GetState can give null. The list is then built with no item bold, and
                        // the icon and properties stay empty.
                        AccessControlState accessControlState = AccessControlSystemConfigurationManager.Instance.GetState(accessControlOperationableInstance);

                        List<ListBoxItem> availableStateTypeListItems = new List<ListBoxItem>();
                        foreach (AccessControlStateType accessControlStateType in accessControlOperationableType.AccessControlStateTypes)
                        {
                            ListBoxItem lbi = new ListBoxItem
                            {
                                Content = accessControlStateType.Name,
                                Tag = accessControlStateType,
                            };
                            // A state type is bold when its Id is among the current state's type
                            // Ids. With Ids {A, C} on a type offering A, B and C, the items A and
                            // C are bold.
                            if (accessControlState != null && accessControlState.AccessControlStateTypeIds != null && accessControlState.AccessControlStateTypeIds.ToList().Contains(accessControlStateType.Id))
                                lbi.FontWeight = System.Windows.FontWeights.Bold;

                            availableStateTypeListItems.Add(lbi);
                        }
                        _statesListView.ItemsSource = availableStateTypeListItems;

                        if (accessControlState != null)
                        {
                            _stateIcon.Source = BitmapConverter.ConvertImageToImageSource(IconHandler.IconToBitmap(IconHandler.GetIcon(accessControlState.IconKey)));
                            _propertiesDataGrid.ItemsSource = accessControlState.Properties;
                        }
                    }

                    // Update commands
                    _commandsListBox.Items.Clear();

                    // The command list is filled through Items, not ItemsSource, and is cleared
                    // just above, so commands of the previous instance never remain.
                    foreach (AccessControlCommandType accessControlCommandType in accessControlOperationableInstance.SupportedAccessControlCommandTypes)
                    {
                        ListBoxItem lbi = new ListBoxItem
                        {
                            Content = accessControlCommandType.Name,
                            Tag = accessControlCommandType
                        };
                        _commandsListBox.Items.Add(lbi);
                    }
                }
            }

            // Hidden keeps the grid's layout space. When no operationable instance is selected,
            // the lists are not emptied, only hidden.
            if (itemSelected)
                _stateAndCommandGrid.Visibility = System.Windows.Visibility.Visible;
            else
                _stateAndCommandGrid.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Only states for the selected instance are used, compared by instance Id. The icon and
        /// properties grid keep what UpdateStateAndCommandUI showed, because only the bold marking
        /// is refreshed.
        /// </summary>
        private void AccessControlSystemConfigurationManager_StatesChanged(object sender, AccessControlSystemConfigurationManager.StatesChangedEventArgs e)
        {
            if (System.Windows.Threading.Dispatcher.CurrentDispatcher != this.Dispatcher)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => AccessControlSystemConfigurationManager_StatesChanged(sender, e)));
                return;
            }

            if (_accessControlSystemManager == null)
                return;

            TreeViewItem tvi = _itemsTreeView.SelectedItem as TreeViewItem;
            if (tvi != null)
            {
                var accessControlOperationableInstance = tvi.Tag as AccessControlOperationableInstance;
                if (accessControlOperationableInstance != null)
                {
                    foreach (var accessControlState in e.ChangedStates)
                        if (accessControlOperationableInstance.Id == accessControlState.AccessControlOperationableInstanceId)
                            UpdateListBoxItem(accessControlState);
                }
            }
        }

        /// <summary>
        /// The handler uses no state from the event. It reads the selected instance's current state
        /// back from the configuration manager before re-marking the list, and an event with an
        /// empty instance list changes nothing here.
        /// </summary>
        private void AccessControlSystemConfigurationManager_StatesInvalidated(object sender, AccessControlSystemConfigurationManager.StatesInvalidatedEventArgs e)
        {
            if (System.Windows.Threading.Dispatcher.CurrentDispatcher != this.Dispatcher)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => AccessControlSystemConfigurationManager_StatesInvalidated(sender, e)));
                return;
            }

            if (_accessControlSystemManager == null)
                return;

            AccessControlOperationableInstance selectedAccessControlOperationableInstance = null;

            TreeViewItem tvi = _itemsTreeView.SelectedItem as TreeViewItem;
            if (tvi != null)
            {
                selectedAccessControlOperationableInstance = tvi.Tag as AccessControlOperationableInstance;
            }

            if (selectedAccessControlOperationableInstance == null)
                return;

            foreach (AccessControlOperationableInstance accessControlOperationableInstance in e.InvalidatedOperationableInstances)
            {
                if (selectedAccessControlOperationableInstance.Id == accessControlOperationableInstance.Id)
                {
                    AccessControlState accessControlState = AccessControlSystemConfigurationManager.Instance.GetState(accessControlOperationableInstance);
                    UpdateListBoxItem(accessControlState);
                }
            }
        }

        /// <summary>
        /// Sets each state item to bold or normal from the IDs in the state. A null state leaves
        /// every item normal; a null ID list is not checked here and would throw.
        /// </summary>
        private void UpdateListBoxItem(AccessControlState state)
        {
            // The ItemsSource is either null or the ListBoxItem list built in
            // UpdateStateAndCommandUI, which is why each entry can be cast to ListBoxItem.
            if (_statesListView.ItemsSource != null)
            {
                foreach (ListBoxItem lbi in _statesListView.ItemsSource)
                {
                    AccessControlStateType stateType = lbi.Tag as AccessControlStateType;
                    bool bolded = false;
                    if (stateType != null && state != null && state.AccessControlStateTypeIds.Contains(stateType.Id))
                    {
                        bolded = true;
                    }
                    if (bolded)
                        lbi.FontWeight = System.Windows.FontWeights.Bold;
                    else
                        lbi.FontWeight = System.Windows.FontWeights.Normal;
                }
            }
        }


        #endregion
    }
}
