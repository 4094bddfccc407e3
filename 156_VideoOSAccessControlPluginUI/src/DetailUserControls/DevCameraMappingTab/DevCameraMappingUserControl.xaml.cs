/*
 * Lets the user link access-control servers and units to cameras. Init builds a tree of servers
 * and units. Selecting a node shows its linked cameras, and the change button opens
 * SelectCamerasForm to replace them. Edits are kept in a per-instance dictionary instead of being
 * written to the instances, so the grid and the dialog read pending edits first. Only
 * ApplyConfigurationToAccessControlSystemItem copies them onto each instance's
 * RelatedSurveillanceItems, and every confirmed edit raises ConfigurationChangedByUser so the host
 * knows changes exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.UI;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevCameraMappingTab
{
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// Interaction logic for DevCameraMappingUserControl.xaml
    /// </summary>
    public partial class DevCameraMappingUserControl : UserControl, IDetailUserControl
    {
        public event EventHandler ConfigurationChangedByUser;
        public event EventHandler ForceSaveConfiguration = delegate { };

        private AccessControlSystemManager _accessControlSystemManager;
        private AccessControlClient _accessControlClient;
        public UserControl WPFUserControl => this;
        public bool SomeConfigarationChangesPending { get; set; }
        /// <summary>
        /// Pending camera lists, keyed by the instance they belong to. Only instances edited
        /// through the change button have an entry; the others still report their stored
        /// RelatedSurveillanceItems. Entries stay in place after being applied.
        /// </summary>
        Dictionary<AccessControlOperationableInstance, List<FQID>> _relatedCameraChanges = new Dictionary<AccessControlOperationableInstance, List<FQID>>();

        public DevCameraMappingUserControl()
        {
            InitializeComponent();
        }

        public void Init(AccessControlSystemManager accessControlSystemManager, AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            // Only the client is checked. A null manager is allowed and makes UpdateTreeView clear
            // the tree.
            if (accessControlClient == null)
            {
                throw new ArgumentNullException(nameof(accessControlClient));
            }
            _accessControlSystemManager = accessControlSystemManager;
            _accessControlClient = accessControlClient;
            UpdateTreeView();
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
            // Writes each pending list onto its instance; instances without an entry keep their
            // stored cameras.
            foreach (KeyValuePair<AccessControlOperationableInstance, List<FQID>> keyValuePair in _relatedCameraChanges)
            {
                keyValuePair.Key.RelatedSurveillanceItems = keyValuePair.Value;
            }
        }

        private void _itemsTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            UpdateRelatedCamerasGrid();
        }

        private void _changeButton_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem itemsTreeViewItemSelected = _itemsTreeView.SelectedItem as TreeViewItem;
            if (itemsTreeViewItemSelected != null)
            {
                AccessControlOperationableInstance accessControlOperationableInstanceSelected = itemsTreeViewItemSelected.Tag as AccessControlOperationableInstance;
                if (accessControlOperationableInstanceSelected != null)
                {
                    SelectCamerasForm selectSurveillanceItemsForm = new SelectCamerasForm { StartPosition = System.Windows.Forms.FormStartPosition.CenterParent };
                    // Preloads the dialog with the current cameras, which are the pending ones if
                    // this instance was already edited.
                    selectSurveillanceItemsForm.SelectedSurveillanceItems = GetRelatedItems(accessControlOperationableInstanceSelected);
                    AccessControlPluginItemManager.AddOwnerToModalForm(selectSurveillanceItemsForm);
                    if (selectSurveillanceItemsForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The list for an instance is created once and then emptied and refilled,
                        // so the dialog's result replaces earlier choices instead of extending
                        // them. For example, cameras A and B, then picking only C, leaves [C].
                        if (!_relatedCameraChanges.ContainsKey(accessControlOperationableInstanceSelected))
                        {
                            _relatedCameraChanges.Add(accessControlOperationableInstanceSelected, new List<FQID>());
                        }

                        _relatedCameraChanges[accessControlOperationableInstanceSelected].Clear();
                        var fqiDs = selectSurveillanceItemsForm.SelectedSurveillanceItems
                            .Select(selectedSurveillanceItem => selectedSurveillanceItem.FQID).ToList();
                        _relatedCameraChanges[accessControlOperationableInstanceSelected].AddRange(fqiDs ?? new List<FQID>());

                        // No default handler is attached to this event, hence the null-conditional
                        // call.
                        ConfigurationChangedByUser?.Invoke(this, new EventArgs());

                        // update
                        UpdateRelatedCamerasGrid();
                    }
                }
            }
        }

        private void UpdateTreeView()
        {
            if (_accessControlSystemManager != null)
            {
                List<TreeViewItem> treeViewItems = new List<TreeViewItem>();
                // Reuses the info tab's builder, which nests units under their parent units. Group
                // header nodes get no Tag, so selecting one shows no cameras.
                treeViewItems.Add(DevInfoTab.DevInfoUserControl.BuildElementGroupTreeNode(_accessControlSystemManager, "Servers", typeof(AccessControlServer)));
                treeViewItems.Add(DevInfoTab.DevInfoUserControl.BuildElementGroupTreeNode(_accessControlSystemManager, "Units", typeof(AccessControlUnit)));

                _itemsTreeView.ItemsSource = treeViewItems;
            }
            else
            {
                _itemsTreeView.ItemsSource = null;
            }
        }

        private void UpdateRelatedCamerasGrid()
        {
            // Becomes true only when the selected node's Tag is an
            // AccessControlOperationableInstance. Header nodes and an empty selection leave it
            // false, which hides the grid.
            bool something = false;

            TreeViewItem itemsTreeViewItemSelected = _itemsTreeView.SelectedItem as TreeViewItem;
            if (itemsTreeViewItemSelected != null)
            {
                AccessControlOperationableInstance accessControlOperationableInstanceSelected = itemsTreeViewItemSelected.Tag as AccessControlOperationableInstance;
                if (accessControlOperationableInstanceSelected != null)
                {
                    something = true;

                    List<ItemInfo> items = new List<ItemInfo>();
                    foreach (var item in GetRelatedItems(accessControlOperationableInstanceSelected))
                    {
                        items.Add(new ItemInfo { Item = item, Name = item.Name });
                    }

                    _relatedSurveillanceItemsListBox.ItemsSource = items;
                }
            }

            if (something)
            {
                _relatedCamerasGrid.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden, unlike Collapsed, keeps the grid's layout space reserved.
                _relatedCamerasGrid.Visibility = Visibility.Hidden;
            }
        }

        private List<Item> GetRelatedItems(AccessControlOperationableInstance accessControlOperationableInstance)
        {
            List<FQID> relatedCameraFqiDs = new List<FQID>();
            // Pending edits take priority over the stored list, even when the pending list is
            // empty.
            if (_relatedCameraChanges.ContainsKey(accessControlOperationableInstance))
            {
                relatedCameraFqiDs = _relatedCameraChanges[accessControlOperationableInstance];
            }
            else
            {
                relatedCameraFqiDs = accessControlOperationableInstance.RelatedSurveillanceItems.ToList();
            }
            // Each FQID is resolved through the platform configuration, and ids that resolve to
            // null are dropped, so the result can hold fewer items than the FQID list.
            return relatedCameraFqiDs.Select(relatedCameraFqiD => Configuration.Instance.GetItem(relatedCameraFqiD))
                .Where(item => item != null).ToList();
        }

        /// <summary>
        /// Wraps an item for the list box, whose default item text comes from ToString, so the
        /// camera name is what the user sees.
        /// </summary>
        private class ItemInfo
        {
            public Item Item { get; set; }
            public string Name { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }
    }

}
