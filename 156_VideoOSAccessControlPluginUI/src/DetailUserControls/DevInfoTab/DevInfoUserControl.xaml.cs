/*
 * Shows a read-only view of one access-control system for developers. Init fills a property grid
 * with password values masked, a list of external commands, and a tree with one group node per
 * element kind. Selecting a tree node passes its element to the item info control. Clicking an
 * element inside that control walks the tree back to the matching node and selects it. Nothing is
 * edited here, so validation always succeeds and applying configuration does nothing; the static
 * tree builder is also used by the camera mapping tab.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.AccessControl.Plugin.UI.ModalDialog;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Data;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevInfoTab
{
    /// <summary>
    /// Interaction logic for DevInfoUserControl.xaml
    /// </summary>
    public partial class DevInfoUserControl : UserControl, IDetailUserControl
    {
        public event EventHandler ConfigurationChangedByUser = delegate { };
        public event EventHandler ForceSaveConfiguration = delegate { };

        private AccessControlSystemManager _accessControlSystemManager;
        private AccessControlClient _accessControlClient;
        public UserControl WPFUserControl => this;
        public bool SomeConfigarationChangesPending { get; set; }

        public DevInfoUserControl()
        {
            InitializeComponent();
        }

        public void Init(AccessControlSystemManager accessControlSystemManager, AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            // Only the client is checked. A null manager clears the grid and the tree instead of
            // failing.
            if (accessControlClient == null)
            {
                throw new ArgumentNullException("accessControlClientManager");
            }
            _accessControlSystemManager = accessControlSystemManager;
            _accessControlClient = accessControlClient;
            UpdateUI();
        }

        public void Close()
        {
            _accessControlSystemManager = null;
        }

        public bool ValidateConfiguration()
        {
            return true;
        }

        public void ApplyConfigurationToAccessControlSystemItem()
        {
        }

        private void UpdateUI()
        {
            if (_accessControlSystemManager != null)
            {
                _propertyDataGrid.ItemsSource = GetAllPropertiesExceptPassword();
                // Commands are looked up by the manager's Id. The execute button is enabled only
                // while a command is selected (see the selection handler).
                _externalCommandsListBox.ItemsSource = AccessControlSystemConfigurationManager.Instance.GetExternalCommands(_accessControlSystemManager.Id);

                List<TreeViewItem> treeViewItems = new List<TreeViewItem>();
                treeViewItems.Add(BuildElementGroupTreeNode(_accessControlSystemManager, "State Types", typeof(AccessControlStateType)));
                treeViewItems.Add(BuildElementGroupTreeNode(_accessControlSystemManager, "Command Types", typeof(AccessControlCommandType)));
                treeViewItems.Add(BuildElementGroupTreeNode(_accessControlSystemManager, "Event Types", typeof(AccessControlEventType)));
                treeViewItems.Add(BuildElementGroupTreeNode(_accessControlSystemManager, "Server Types", typeof(AccessControlServerType)));
                treeViewItems.Add(BuildElementGroupTreeNode(_accessControlSystemManager, "Unit Types", typeof(AccessControlUnitType)));
                treeViewItems.Add(BuildElementGroupTreeNode(_accessControlSystemManager, "Servers", typeof(AccessControlServer)));
                treeViewItems.Add(BuildElementGroupTreeNode(_accessControlSystemManager, "Units", typeof(AccessControlUnit)));

                _itemsTreeView.ItemsSource = treeViewItems;
            }
            else
            {
                _propertyDataGrid.ItemsSource = null;
                _itemsTreeView.ItemsSource = null;
            }
        }

        private IEnumerable<Property> GetAllPropertiesExceptPassword()
        {
            // A fixed ten-character mask, so the grid shows the same text whatever the real
            // password length.
            string passwordTextValue = new string('•', 10);

            var accessControlPlugin = AccessControlSystemConfigurationManager.Instance.GetAccessControlPlugin(this._accessControlSystemManager.PluginId);
            // Password keys are the plugin's property definitions whose ValueType is
            // PasswordStringType. When the plugin is not found this is null, and the ?? false
            // below then masks nothing.
            var passwordFields = accessControlPlugin?.PropertyDefinitions.Where(propDef => propDef.ValueType == "PasswordStringType")
                .Select(propDef => propDef.Key);

            var properties = new List<Property>(this._accessControlSystemManager.Properties);
            // Each manager property whose key is one of the password keys gets the mask as its
            // value. The key list is rebuilt for every property checked.
            this._accessControlSystemManager.Properties.Where(prop => passwordFields?.ToList().Contains(prop.Key) ?? false).ForEach(x => x.Value = passwordTextValue);
            return properties;
        }

        /// <summary>
        /// Builds a header node with one child per element of the given type, with each child's Tag
        /// set to its element so the selection handlers can find it. The header itself has no Tag.
        /// </summary>
        public static TreeViewItem BuildElementGroupTreeNode(AccessControlSystemManager accessControlSystemManager, string header, Type accessControlElementType)
        {
            TreeViewItem treeViewItemStateTypes = new TreeViewItem { Header = header };
            IEnumerable<AccessControlElement> accessControlElements = accessControlSystemManager.GetAccessControlElements(accessControlElementType);
            // Units form a hierarchy, so only root units (no Parent) start at the top level and
            // each brings its Children along. A unit A with child B gives Units > A > B, not A and
            // B side by side.
            if (accessControlElementType == typeof(AccessControlUnit))
            {
                foreach (AccessControlUnit accessControlElement in accessControlElements)
                {
                    if (accessControlElement.Parent == null)
                    {
                        BuildUnitChildTreeNodesRecursively(treeViewItemStateTypes, accessControlElement);
                    }
                }
            }
            else
            {
                foreach (AccessControlElement accessControlElement in accessControlElements)
                {
                    treeViewItemStateTypes.Items.Add(new TreeViewItem { Header = accessControlElement.Name, Tag = accessControlElement });
                }
            }
            return treeViewItemStateTypes;
        }

        /// <summary>
        /// Depth-first: a unit's node receives all its descendants before it is attached to the
        /// parent node, and its Tag holds the unit.
        /// </summary>
        private static void BuildUnitChildTreeNodesRecursively(TreeViewItem parentTreeViewItem, AccessControlUnit accessControlUnit)
        {
            TreeViewItem treeViewItemUnit = new TreeViewItem { Header = accessControlUnit.Name, Tag = accessControlUnit };
            foreach (AccessControlUnit accessControlUnitChild in accessControlUnit.Children)
            {
                BuildUnitChildTreeNodesRecursively(treeViewItemUnit, accessControlUnitChild);
            }
            parentTreeViewItem.Items.Add(treeViewItemUnit);
        }

        private void _externalCommandsListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedCommand = _externalCommandsListBox.SelectedItem as AccessControlExternalCommand;
            _executeExternalCommandButton.IsEnabled = (selectedCommand != null);
        }

        private void _executeExternalCommandButton_OnClick(object sender, RoutedEventArgs e)
        {
            var selectedCommand = _externalCommandsListBox.SelectedItem as AccessControlExternalCommand;
            if (selectedCommand != null)
            {
                // Only URL-opening commands are run, by handing the Command string to
                // Process.Start; any exception becomes an error message naming the command label.
                // Other command types only produce an unsupported message.
                if (selectedCommand.Type == AccessControlExternalCommandTypes.OpenUrlInExternalBrowser)
                {
                    try
                    {
                        Process.Start(selectedCommand.Command);
                    }
                    catch (Exception ex)
                    {
                        Utils.ShowMessageAsError(string.Empty, $"Failed to execute the external command '{selectedCommand.Label}'. Error: " + ex.Message);
                    }
                }
                else
                {
                    Utils.ShowMessageAsError(string.Empty, $"External command type '{selectedCommand.Type}' not supported.");
                }
            }
        }

        private void _itemsTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewItem itemsTreeViewItemSelected = _itemsTreeView.SelectedItem as TreeViewItem;
            // Nodes without an element in their Tag, such as group headers, clear the info
            // control.
            if (itemsTreeViewItemSelected != null && itemsTreeViewItemSelected.Tag is AccessControlElement selectedAccessControlElement)
            {
                _itemInfoUserControl.AccessControlElement = selectedAccessControlElement;
            }
            else
            {
                _itemInfoUserControl.AccessControlElement = null;
            }
        }

        private void _itemInfoUserControl_AccessControlElementClicked(object sender, EventArgs e)
        {
            // The info control raises this event with the clicked element as sender, not with
            // itself.
            AccessControlElement clickedAccessControlElement = sender as AccessControlElement;
            if (clickedAccessControlElement != null)
            {
                // Searches each top-level group in turn and stops at the first group that holds
                // the element.
                foreach (TreeViewItem itemsTreeViewItem in _itemsTreeView.ItemsSource)
                {
                    List<TreeViewItem> itemsTreeViewItemPath = FindTreeViewItemPathRecursively(itemsTreeViewItem, clickedAccessControlElement);
                    if (itemsTreeViewItemPath != null)
                    {
                        // The path starts with the group node itself, so every node from the group
                        // down to the target is expanded before the last one is selected and
                        // scrolled into view.
                        itemsTreeViewItem.IsExpanded = true;
                        foreach (TreeViewItem itemsTreeViewItemOnPath in itemsTreeViewItemPath)
                        {
                            itemsTreeViewItemOnPath.IsExpanded = true;
                        }

                        itemsTreeViewItemPath[itemsTreeViewItemPath.Count - 1].IsSelected = true;
                        itemsTreeViewItemPath[itemsTreeViewItemPath.Count - 1].BringIntoView();

                        break;
                    }
                }

                // Focus moves to the tree even when no node matched.
                _itemsTreeView.Focus();
            }
        }

        /// <summary>
        /// Returns the chain of nodes from treeViewItem down to the node whose Tag is the same
        /// object as accessControlElement, or null if there is none. Tag is compared by reference.
        /// For example, searching for unit B under Units &gt; A &gt; B returns [Units, A, B],
        /// because each level inserts itself at the front as the recursion unwinds.
        /// </summary>
        private List<TreeViewItem> FindTreeViewItemPathRecursively(TreeViewItem treeViewItem, AccessControlElement accessControlElement)
        {
            if (treeViewItem.Tag == accessControlElement)
            {
                return new List<TreeViewItem> { treeViewItem };
            }

            foreach (TreeViewItem itemsTreeViewItem in treeViewItem.Items)
            {
                List<TreeViewItem> treeViewItemPath = FindTreeViewItemPathRecursively(itemsTreeViewItem, accessControlElement);
                if (treeViewItemPath != null)
                {
                    treeViewItemPath.Insert(0, treeViewItem);
                    return treeViewItemPath;
                }
            }

            return null;
        }
    }
}
