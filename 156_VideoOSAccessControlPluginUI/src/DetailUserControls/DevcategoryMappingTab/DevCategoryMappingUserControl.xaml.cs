/*
 * Lets the user override the categories of access control types. Init builds a tree of type groups
 * from the system manager, and selecting a type node loads its default and possible categories
 * into the list boxes. The checkbox and list-selection handlers stage edits in _categoryChanges,
 * keyed by type, and raise ConfigurationChangedByUser. Only
 * ApplyConfigurationToAccessControlSystemItem writes the staged lists into each type's
 * CustomCategories. The _categoryUiUpdatedFromCode flag keeps the handlers from treating changes
 * made by code as user edits.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.EventServer.Communication.AccessControl;
using System;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevcategoryMappingTab
{
    /// <summary>
    /// Interaction logic for DevCategoryMappingUserControl.xaml
    /// </summary>
    public partial class DevCategoryMappingUserControl : UserControl, IDetailUserControl
    {
        private AccessControlSystemManager _accessControlSystemManager;
        private AccessControlClient _accessControlClient;
        /// <summary>
        /// Staged edits per type: a missing key means the user has not touched that type, a null
        /// value means the override is removed, and a list means these categories override the
        /// defaults, where an empty list is allowed.
        /// </summary>
        private Dictionary<AccessControlType, List<Category>> _categoryChanges = new Dictionary<AccessControlType, List<Category>>();
        /// <summary>
        /// True while code is filling the checkbox or list box, so the change handlers these
        /// updates raise do not record them as user edits.
        /// </summary>
        private bool _categoryUiUpdatedFromCode;


        public event EventHandler ConfigurationChangedByUser;
        public event EventHandler ForceSaveConfiguration = delegate { };

        public UserControl WPFUserControl
        {
            get { return this; }
        }


        public bool SomeConfigarationChangesPending { get; set; }


        public DevCategoryMappingUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null client throws, but a null manager is accepted and only empties the tree. Staged
        /// changes are cleared first so edits from an earlier system are not applied to this one.
        /// </summary>
        public void Init(AccessControlSystemManager accessControlSystemManager, AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            if (accessControlClient == null) throw new ArgumentNullException("accessControlClient");

            _accessControlSystemManager = accessControlSystemManager;
            _accessControlClient = accessControlClient;

            _categoryChanges.Clear();
            UpdateTreeView();
        }

        public void Close()
        {
            _accessControlSystemManager = null;
        }

        /// <summary>
        /// Staged category choices are not checked; the result is always true.
        /// </summary>
        public bool ValidateConfiguration()
        {
            return true;
        }

        /// <summary>
        /// Writes each staged value, null included, to the type's CustomCategories; the staged list
        /// object itself is assigned, and the entries remain staged afterwards.
        /// </summary>
        public void ApplyConfigurationToAccessControlSystemItem()
        {
            foreach (KeyValuePair<AccessControlType, List<Category>> item in _categoryChanges)
            {
                item.Key.CustomCategories = item.Value;
            }
        }

        private void TabItem_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void _itemsTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Set before filling the controls, because setting IsChecked and changing
            // SelectedItems raise the handlers below.
            _categoryUiUpdatedFromCode = true;
            bool isSelected = false;

            TreeViewItem treeViewItem = _itemsTreeView.SelectedItem as TreeViewItem;
            if (treeViewItem != null)
            {
                AccessControlType accessControlType = treeViewItem.Tag as AccessControlType;
                if (accessControlType != null)
                {
                    isSelected = true;
                    _defaultCatagoriesListBox.ItemsSource = accessControlType.DefaultCategories;
                    _customCategoryValueListBox.ItemsSource = accessControlType.PossibleCategories;
                    _overrideDefaultCheckBox.IsChecked = false;
                    _customCategoryValueListBox.IsEnabled = false;
                    _customCategoryValueListBox.SelectedItems.Clear();

                    // A staged entry takes precedence over the stored CustomCategories. For
                    // example, stored [A] with a staged null shows the box unchecked, and a staged
                    // empty list shows it checked with nothing selected.
                    if (_categoryChanges.ContainsKey(accessControlType) ? _categoryChanges[accessControlType] != null : accessControlType.CustomCategories != null)
                    {
                        _overrideDefaultCheckBox.IsChecked = true;
                        _customCategoryValueListBox.IsEnabled = true;
                        // When the outer test passed and the type is staged, its staged list is
                        // non-null, so the else branch handles only unstaged types with stored
                        // custom categories.
                        if (_categoryChanges.ContainsKey(accessControlType) && _categoryChanges[accessControlType] != null)
                        {
                            foreach (Category category in _categoryChanges[accessControlType])
                            {
                                _customCategoryValueListBox.SelectedItems.Add(category);
                            }
                        }
                        else
                        {
                            foreach (Category category in accessControlType.CustomCategories)
                            {
                                _customCategoryValueListBox.SelectedItems.Add(category);
                            }
                        }
                    }
                }
            }
            // Group header nodes carry no AccessControlType, so the category grid is hidden;
            // Hidden keeps its layout space.
            if (isSelected)
            {
                _categoryGrid.Visibility = Visibility.Visible;
            }
            else
            {
                _categoryGrid.Visibility = Visibility.Hidden;
            }
            _categoryUiUpdatedFromCode = false;
        }

        /// <summary>
        /// Checking starts an override with an empty list until the user picks categories.
        /// Unchecking stages null to remove the override.
        /// </summary>
        private void _overrideDefaultCheckBox_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!_categoryUiUpdatedFromCode)
            {
                // Set here too, because SelectedItems.Clear would otherwise raise SelectionChanged
                // and stage an empty list over the intended null.
                _categoryUiUpdatedFromCode = true;
                TreeViewItem treeViewItem = _itemsTreeView.SelectedItem as TreeViewItem;
                if (treeViewItem != null)
                {
                    AccessControlType accessControlType = treeViewItem.Tag as AccessControlType;
                    if (accessControlType != null)
                    {
                        if (!_categoryChanges.ContainsKey(accessControlType))
                        {
                            _categoryChanges.Add(accessControlType, null);
                        }
                        if (_overrideDefaultCheckBox.IsChecked.GetValueOrDefault())
                        {
                            _customCategoryValueListBox.IsEnabled = true;
                            _categoryChanges[accessControlType] = new List<Category>(); ;
                        }
                        else
                        {
                            _customCategoryValueListBox.SelectedItems.Clear();
                            _customCategoryValueListBox.IsEnabled = false;
                            _categoryChanges[accessControlType] = null;
                        }
                    }
                    // Raised whenever a tree node is selected, even one that is not a type.
                    if (ConfigurationChangedByUser != null)
                    {
                        ConfigurationChangedByUser(this, new EventArgs());
                    }
                }
                _categoryUiUpdatedFromCode = false;
            }
        }

        /// <summary>
        /// Stages a fresh copy of the whole current selection, replacing any earlier entry for the
        /// type; selecting A and then B stages [A, B].
        /// </summary>
        private void _customCategoryValueListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_categoryUiUpdatedFromCode)
            {
                TreeViewItem treeViewItem = _itemsTreeView.SelectedItem as TreeViewItem;
                if (treeViewItem != null)
                {
                    AccessControlType accessControlType = treeViewItem.Tag as AccessControlType;
                    if (accessControlType != null)
                    {
                        List<Category> categoryList = new List<Category>();
                        foreach (Category category in _customCategoryValueListBox.SelectedItems)
                        {
                            categoryList.Add(category);
                        }
                        if (!_categoryChanges.ContainsKey(accessControlType))
                        {
                            _categoryChanges.Add(accessControlType, null);
                        }
                        _categoryChanges[accessControlType] = categoryList;
                    }
                    if (ConfigurationChangedByUser != null)
                    {
                        ConfigurationChangedByUser(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Builds one group node per element kind, using the grouping helper from the device info
        /// tab; with no manager the tree is emptied.
        /// </summary>
        private void UpdateTreeView()
        {
            if (_accessControlSystemManager != null)
            {
                List<TreeViewItem> localList = new List<TreeViewItem>();
                localList.Add(DevInfoTab.DevInfoUserControl.BuildElementGroupTreeNode(_accessControlSystemManager, "State Types", typeof(AccessControlStateType)));
                localList.Add(DevInfoTab.DevInfoUserControl.BuildElementGroupTreeNode(_accessControlSystemManager, "Command Types", typeof(AccessControlCommandType)));
                localList.Add(DevInfoTab.DevInfoUserControl.BuildElementGroupTreeNode(_accessControlSystemManager, "Event Types", typeof(AccessControlEventType)));
                localList.Add(DevInfoTab.DevInfoUserControl.BuildElementGroupTreeNode(_accessControlSystemManager, "Server Types", typeof(AccessControlServerType)));
                localList.Add(DevInfoTab.DevInfoUserControl.BuildElementGroupTreeNode(_accessControlSystemManager, "Unit Types", typeof(AccessControlUnitType)));

                _itemsTreeView.ItemsSource = localList;
            }
            else
            {
                _itemsTreeView.ItemsSource = null;
            }
        }
    }
}
