/*
 * Drives a setup dialog where the user builds an ordered carousel list of cameras from a tree of
 * camera groups and cameras, and sets a display time for each camera. The constructor wires up the
 * tree events, loads the node icons, builds the top level of the tree from the server
 * configuration, and then rebuilds the passed-in items against the current configuration. The tree
 * loads lazily: each time a group is expanded, the expand handler supplies that group's child
 * groups and cameras. Adding, removing and reordering all change SelectedCameraItems and then call
 * UpdateButtons, which recomputes every enabled flag from the tree selection and the current list
 * item. The OK command closes the window passed to it with a true dialog result.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Media.Imaging;
using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;
using Camera = VideoOS.Shared.ServerAPI.Camera;
using CameraGroup = VideoOS.Shared.ServerAPI.CameraGroup;
using Group = VideoOS.Shared.ServerAPI.Group;
using TreeNodeCollection = System.Collections.Generic.List<VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData>;

namespace VideoOS.RemoteClient.Plugin.Carrousel.ViewModels
{
    internal class SetupWindowViewModel : VideoOS.UI.Common.WPF.Utils.MvvmHelpers.ViewModelBase
    {
        #region fields

        /// <summary>
        /// Supplies ApplicationController.SystemInformation, whose server configuration provides
        /// both the root groups of the tree and the camera lookup used to restore saved items.
        /// </summary>
        [NotNull]
        private readonly IControllerManager _controllerManager;

        [NotNull]
        private readonly ResourceManager _stringResourceManager;

        /// <summary>
        /// A single comparer sorts both the root nodes and every expanded child list, so all tree
        /// levels are ordered the same way.
        /// </summary>
        [NotNull]
        private readonly TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer(true, true, true);

        /// <summary>
        /// The node image for servers connected.
        /// </summary>
        internal static VideoOSIconSourceBase TreeImageServerConnected;

        /// <summary>
        /// The node image for servers disconnected.
        /// </summary>
        internal static VideoOSIconSourceBase TreeImageServerDisconnected;

        /// <summary>
        /// The node image for camera groups.
        /// </summary>
        internal static VideoOSIconSourceBase TreeImageCameraGroup;

        /// <summary>
        /// The node image for cameras.
        /// </summary>
        internal static VideoOSIconSourceBase TreeImageCamera;

        /// <summary>
        /// The node image for ptz cameras.
        /// </summary>
        internal static VideoOSIconSourceBase TreeImagePtzCamera;

        /// <summary>
        /// These five flags are recomputed together by UpdateButtons, so a value set anywhere else
        /// lasts only until the next update.
        /// </summary>
        private bool _addButtonEnabled;
        private bool _removeAllButtonEnabled;
        private bool _removeButtonEnabled;
        private bool _moveUpButtonEnabled;
        private bool _moveDownButtonEnabled;
        /// <summary>
        /// Both start at 10. DefaultTime is replaced by the constructor argument, and
        /// CustomShowTime follows the current item's own time whenever that item has one.
        /// </summary>
        private int _defaultTime = 10;
        private int _customShowTime = 10;
        private bool _enableCameraDisplayTime;

        /// <summary>
        /// Set to true in the constructor and not changed afterwards. It gates both move buttons in
        /// UpdateButtons.
        /// </summary>
        private readonly bool _enableCameraDisplayOrder;

        /// <summary>
        /// The constructor subscribes to this tree's events. Its TreeView also provides the current
        /// tree selection and the image resources for the node icons.
        /// </summary>
        [NotNull]
        private CarouselCameraTreeView _cameraTreeView = new CarouselCameraTreeView();

        /// <summary>
        /// The carousel list in display order. Added cameras go on the end, and only the move
        /// commands change the order.
        /// </summary>
        public ObservableCollection<CarouselItem> SelectedCameraItems { get; set; } = new ObservableCollection<CarouselItem>();

        /// <summary>
        /// The current item in the carousel list. It is null after AddCameras or
        /// RemoveAllButtonClicked, and the Remove and Move buttons depend on it.
        /// </summary>
        [NotNull]
        private CarouselItem _selectedCameraItem;

        /// <summary>
        /// Each command is created on its first get and then cached in its field, so the view
        /// always binds to the same instance.
        /// </summary>
        private DelegateCommand _addButtonCommand;
        private DelegateCommand _removeButtonCommand;
        private DelegateCommand _removeAllButtonCommand;
        private DelegateCommand _moveUpButtonCommand;
        private DelegateCommand _moveDownButtonCommand;
        private DelegateCommand _okButtonCommand;
        private DelegateCommand _selectionChangedCommand;
        private DelegateCommand _defaultRadioButtonCheckedCommand;
        private DelegateCommand _timeRadioButtonCheckedCommand;

        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="SetupWindowViewModel"/> class.
        /// </summary>
        /// <param name="controllerManager">The controller manager.</param>
        public SetupWindowViewModel([NotNull] IControllerManager controllerManager, int defaultTime, List<CarouselItem> items)
        {
            // NullCheck returns the argument itself and is used here to reject a null manager at
            // construction.
            _controllerManager = controllerManager.NullCheck(nameof(controllerManager));
            _stringResourceManager = new ResourceManager("VideoOS.RemoteClient.Plugin.Carrousel.resources.Strings",
                System.Reflection.Assembly.GetExecutingAssembly());

            // subscribe to events
            _cameraTreeView.TreeView.SelectedItemChanged += CameraTreeView_SelectedItemChanged;
            _cameraTreeView.TreeView.ItemHasBeenExpandedSynchronousEvent2 += CarouselCameraTreeView_ItemHasBeenExpandedSynchronousEvent;
            _cameraTreeView.TreeView.ItemDoubleClickedEvent += CarouselCameraTreeView_ItemDoubleClickedEvent;

            // The static icons are reassigned every time a view model is constructed.
            // TryFindResource returns null for a missing key and the "as" cast gives null for a
            // non-BitmapImage, so an icon's BitmapSource can end up null.
            TreeImageCameraGroup = new VideoOSIconBitmapSource { BitmapSource = _cameraTreeView.TreeView.TryFindResource("ScTreeGroupImage") as BitmapImage };
            TreeImageCamera = new VideoOSIconBitmapSource { BitmapSource = _cameraTreeView.TreeView.TryFindResource("ScTreeCameraImage") as BitmapImage };
            TreeImagePtzCamera = new VideoOSIconBitmapSource { BitmapSource = _cameraTreeView.TreeView.TryFindResource("ScTreePTZCameraImage") as BitmapImage };
            TreeImageServerConnected = new VideoOSIconBitmapSource { BitmapSource = _cameraTreeView.TreeView.TryFindResource("ScTreeServerSiteImage") as BitmapImage };
            TreeImageServerDisconnected = new VideoOSIconBitmapSource { BitmapSource = _cameraTreeView.TreeView.TryFindResource("ScTreeServerSiteErrorImage") as BitmapImage };

            // fill tree with camera groups and cameras
            InitTree();

            // Both flags must be set before UpdateSelectedCameraItems runs, because that path sets
            // SelectedCameraItem, whose setter calls UpdateButtons, which reads the display-order
            // flag.
            _enableCameraDisplayOrder = true;
            EnableCameraDisplayTime = true;

            DefaultTime = defaultTime;
            // Restores the earlier list. Selecting its first item through the property setter also
            // copies that item's time and refreshes the buttons.
            UpdateSelectedCameraItems(items);
        }

        public CarouselItem SelectedCameraItem
        {
            get => _selectedCameraItem;
            set
            {
                // Acts only on a real change. When the new item has its own ShowTime, that value
                // becomes CustomShowTime; when ShowTime is null, CustomShowTime keeps its previous
                // value.
                if (SetProperty(ref _selectedCameraItem, value))
                {
                    if (_selectedCameraItem?.ShowTime != null)
                    {
                        CustomShowTime = _selectedCameraItem.ShowTime.Value;
                    }

                    UpdateButtons();
                }
            }
        }

        #region Bindable Properties

        public CarouselCameraTreeView CameraTreeView
        {
            get => _cameraTreeView;
            set => SetProperty(ref _cameraTreeView, value);
        }

        public bool AddButtonEnabled
        {
            get => _addButtonEnabled;
            set => SetProperty(ref _addButtonEnabled, value);
        }

        public bool RemoveButtonEnabled
        {
            get => _removeButtonEnabled;
            set => SetProperty(ref _removeButtonEnabled, value);
        }

        public bool RemoveAllButtonEnabled
        {
            get => _removeAllButtonEnabled;
            set => SetProperty(ref _removeAllButtonEnabled, value);
        }

        public bool MoveUpButtonEnabled
        {
            get => _moveUpButtonEnabled;
            set => SetProperty(ref _moveUpButtonEnabled, value);
        }

        public int DefaultTime
        {
            get => _defaultTime;
            set => SetProperty(ref _defaultTime, value);
        }

        public int CustomShowTime
        {
            get => _customShowTime;
            set
            {
                // Only an actual change is written back to the current item, so editing the time
                // box changes that item's ShowTime. This assumes SelectedCameraItem is not null at
                // that point.
                if (SetProperty(ref _customShowTime, value))
                {
                    SelectedCameraItem.ShowTime = _customShowTime;
                }
            }
        }

        public bool MoveDownButtonEnabled
        {
            get => _moveDownButtonEnabled;
            set => SetProperty(ref _moveDownButtonEnabled, value);
        }

        public bool EnableCameraDisplayTime
        {
            get => _enableCameraDisplayTime;
            set => SetProperty(ref _enableCameraDisplayTime, value);
        }

        public DelegateCommand AddButtonCommand => _addButtonCommand ?? (_addButtonCommand = new DelegateCommand((param) =>
        {
            AddButtonClicked();
        }));

        public DelegateCommand RemoveButtonCommand => _removeButtonCommand ?? (_removeButtonCommand = new DelegateCommand((param) =>
        {
            RemoveButtonClicked();
        }));

        public DelegateCommand RemoveAllButtonCommand => _removeAllButtonCommand ?? (_removeAllButtonCommand = new DelegateCommand((param) =>
        {
            RemoveAllButtonClicked();
        }));

        public DelegateCommand MoveUpButtonCommand => _moveUpButtonCommand ?? (_moveUpButtonCommand = new DelegateCommand((param) =>
        {
            MoveUpButtonClicked();
        }));

        public DelegateCommand MoveDownButtonCommand => _moveDownButtonCommand ?? (_moveDownButtonCommand = new DelegateCommand((param) =>
        {
            MoveDownButtonClicked();
        }));

        public DelegateCommand OkButtonCommand => _okButtonCommand ?? (_okButtonCommand = new DelegateCommand((param) =>
        {
            // The view must pass the owning Window as the command parameter, because it is cast
            // directly.
            OkButtonClick((Window)param);
        }));

        public DelegateCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new DelegateCommand((param) =>
        {
            return;
        }));

        /// <summary>
        /// The parameter is the radio button's checked state. A null ShowTime marks the item as
        /// using the default time, while the time radio button copies CustomShowTime into the item
        /// instead.
        /// </summary>
        public DelegateCommand DefaultRadioButtonCheckedCommand => _defaultRadioButtonCheckedCommand ?? (_defaultRadioButtonCheckedCommand = new DelegateCommand((param) =>
        {
            if ((bool)param)
            {
                SelectedCameraItem.ShowTime = null;
            }
        }));

        public DelegateCommand TimeRadioButtonCheckedCommand => _timeRadioButtonCheckedCommand ?? (_timeRadioButtonCheckedCommand = new DelegateCommand((param) =>
        {
            if ((bool)param)
            {
                SelectedCameraItem.ShowTime = CustomShowTime;
            }
        }));

        #endregion

        #region Event Handler

        /// <summary>
        /// Called when [camera tree view selected item changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedPropertyChangedEventArgs{Object}"/> instance containing the event data.</param>
        private void CameraTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A change in the tree selection mostly affects whether Add is enabled, but all button
            // flags are recomputed.
            UpdateButtons();
        }

        /// <summary>
        /// Event when an item is double clicked.
        /// </summary>
        /// <param name="sender">Event publisher.</param>
        /// <param name="args">Event information to send to registered event handlers.</param>
        private void CarouselCameraTreeView_ItemDoubleClickedEvent(object sender, ItemDoubleClickedArgs args)
        {
            // A double-click adds only a camera node. For a group node the list stays empty, but
            // AddCameras still clears the tree selection and the current item.
            var data = args.Item;
            var cameras = new List<CarouselCamera>();

            // is double clicked item a camera?
            var camera = data.Identifier as CarouselCamera;
            if (camera != null)
            {
                cameras.Add(camera);
            }

            AddCameras(cameras);
        }

        /// <summary>
        /// Called when [camera tree control item has been expanded].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="ItemHasBeenExpandedSynchronousArgs"/> instance containing the event data.</param>
        private void CarouselCameraTreeView_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            var childrenNodes = new TreeNodeCollection();

            // With null args or null data, the empty list is still sorted, and it is assigned only
            // when args exists.
            if (args?.Data != null)
            {
                var thisData = args.Data;
                var identifier = thisData.Identifier;
                // Only camera group nodes produce children; any other node expands to an empty
                // list.
                if (identifier is CameraGroup)
                {
                    var group = identifier as CameraGroup;
                    var groupList = group.CameraGroups;
                    foreach (var cameraGroup in groupList)
                    {
                        // Subgroups that are management servers get a connected or disconnected
                        // server icon instead of the group icon.
                        AddNode(cameraGroup, cameraGroup.Name, true, (((Group)cameraGroup).IsManagementServer ? GetServerImage(cameraGroup) : TreeImageCameraGroup), thisData, childrenNodes);
                    }

                    var cameraList = group.Cameras;
                    foreach (var camera in cameraList)
                    {
                        // Cameras are wrapped in CarouselCamera so that the add and double-click
                        // handlers recognise them. PTZ-enabled cameras get a separate icon.
                        AddNode(new CarouselCamera(camera), camera.Name, false, (camera.PtzSettings.PtzEnabled ? TreeImagePtzCamera : TreeImageCamera), thisData, childrenNodes);
                    }
                }
            }

            // Children are sorted before being handed back, matching the order of the root level.
            childrenNodes.Sort(_nodeComparer);

            if (args != null)
            {
                args.ChildItemDatas = childrenNodes;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Rebuilds the list by looking up each saved camera by DeviceId in the current
        /// configuration. An item is dropped if there is no system information, no device, or no
        /// match, and each kept item keeps its ShowTime. A null list leaves the current list
        /// untouched.
        /// </summary>
        private void UpdateSelectedCameraItems(List<CarouselItem> items)
        {
            if (items == null)
            {
                return;
            }

            SelectedCameraItems.Clear();
            foreach (var item in items)
            {
                Camera camera = null;
                if (_controllerManager.ApplicationController.SystemInformation != null && item.Camera.Device != null)
                {
                    camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(item.Camera.Device.DeviceId);
                }

                if (camera != null)
                {
                    var selectedCameraItem = new CarouselItem(new CarouselCamera(camera), item.ShowTime);
                    SelectedCameraItems.Add(selectedCameraItem);
                }
            }

            if (SelectedCameraItems.Count > 0)
            {
                SelectedCameraItem = SelectedCameraItems.First();
            }
        }

        /// <summary>
        /// Updates the buttons.
        /// </summary>
        private void UpdateButtons()
        {
            // Add is enabled when at least one selected tree node is a camera without IpixEnabled,
            // or a camera group that is not a management server.
            AddButtonEnabled = false;
            if (_cameraTreeView.TreeView.SelectedItems != null && _cameraTreeView.TreeView.SelectedItems.Count > 0)
            {
                foreach (TreeViewItemData itemData in _cameraTreeView.TreeView.SelectedItems)
                {
                    if ((itemData.Identifier is CarouselCamera && !((CarouselCamera)itemData.Identifier).Device.IpixSettings.IpixEnabled) ||
                        (itemData.Identifier is CameraGroup && !((Group)(CameraGroup)itemData.Identifier).IsManagementServer))
                    {
                        AddButtonEnabled = true;
                        break;
                    }
                }
            }

            // Example: with three items and index 2 current, move down is false (2 < 2 fails) and
            // move up is true (2 > 0).
            var count = SelectedCameraItems.Count;
            var hasSelectedItem = SelectedCameraItem != null ? 1 : 0;
            RemoveAllButtonEnabled = count > 0;
            RemoveButtonEnabled = hasSelectedItem > 0;
            MoveDownButtonEnabled = _enableCameraDisplayOrder && hasSelectedItem > 0 && SelectedCameraItems.IndexOf(SelectedCameraItem) < count - 1;
            MoveUpButtonEnabled = _enableCameraDisplayOrder && hasSelectedItem > 0 && SelectedCameraItems.IndexOf(SelectedCameraItem) > 0;
        }

        /// <summary>
        /// Gathers cameras from every selected node, expanding groups recursively. The group path
        /// filters out IpixEnabled cameras, but directly selected cameras are not checked here, and
        /// a camera reached both directly and through its group is collected twice.
        /// </summary>
        private void AddButtonClicked()
        {
            var cameras = new List<CarouselCamera>();

            var itemColl = CameraTreeView.TreeView.SelectedItems;
            foreach (var item in itemColl)
            {
                var cameraGroup = item.Identifier as CameraGroup;
                if (cameraGroup != null)
                {
                    AddCameraGroup(cameraGroup, cameras);
                }
                else if (item.Identifier is CarouselCamera)
                {
                    cameras.Add((CarouselCamera)item.Identifier);
                }
            }

            AddCameras(cameras);
        }

        /// <summary>
        /// Keeps the current position after a removal. Example: in A,B,C removing B (index 1)
        /// leaves a count of 2, which is greater than 1, so C is selected; removing C (index 2)
        /// instead hits the second branch and selects B.
        /// </summary>
        private void RemoveButtonClicked()
        {
            if (SelectedCameraItem != null)
            {
                var itemIndex = SelectedCameraItems.IndexOf(SelectedCameraItem);
                SelectedCameraItems.Remove(SelectedCameraItem);

                if (SelectedCameraItems.Count > itemIndex)
                {
                    SelectedCameraItem = SelectedCameraItems.ElementAt(itemIndex);

                }
                else if (itemIndex > 0 && SelectedCameraItems.Count <= itemIndex)
                {
                    SelectedCameraItem = SelectedCameraItems.ElementAt(itemIndex - 1);
                }
            }

            UpdateButtons();
        }

        /// <summary>
        /// Clear raises no property change, so the explicit UpdateButtons is what disables Remove
        /// All and the other buttons for the now empty list.
        /// </summary>
        private void RemoveAllButtonClicked()
        {
            SelectedCameraItem = null;
            SelectedCameraItems.Clear();

            UpdateButtons();
        }

        /// <summary>
        /// Precondition: the current item is not first, which MoveUpButtonEnabled enforces.
        /// Example: the item at index 2 is removed, reinserted at index 1, and reselected there.
        /// </summary>
        private void MoveUpButtonClicked()
        {
            if (SelectedCameraItem != null)
            {
                var itemIndex = SelectedCameraItems.IndexOf(SelectedCameraItem);
                var item = SelectedCameraItem;
                SelectedCameraItems.RemoveAt(itemIndex);
                SelectedCameraItems.Insert(itemIndex - 1, item);
                SelectedCameraItem = SelectedCameraItems.ElementAt(itemIndex - 1);
            }

            UpdateButtons();
        }

        /// <summary>
        /// Precondition: the current item is not last, enforced by MoveDownButtonEnabled. Example:
        /// in a list of three, the item at index 0 moves to index 1.
        /// </summary>
        private void MoveDownButtonClicked()
        {
            if (SelectedCameraItem != null)
            {
                var itemIndex = SelectedCameraItems.IndexOf(SelectedCameraItem);
                var item = SelectedCameraItem;
                SelectedCameraItems.RemoveAt(itemIndex);
                SelectedCameraItems.Insert(itemIndex + 1, item);
                SelectedCameraItem = SelectedCameraItems.ElementAt(itemIndex + 1);
            }

            UpdateButtons();
        }

        /// <summary>
        /// Recurses depth-first, so subgroup cameras come before the group's own cameras.
        /// IpixEnabled cameras are skipped at every level.
        /// </summary>
        private static void AddCameraGroup(CameraGroup cameraGroup, List<CarouselCamera> cameras)
        {
            foreach (var cameraSubGroup in cameraGroup.CameraGroups)
            {
                AddCameraGroup(cameraSubGroup, cameras);
            }

            cameras.AddRange(cameraGroup.Cameras.Where(camera => !camera.IpixSettings.IpixEnabled).Select(camera => new CarouselCamera(camera)));
        }

        /// <summary>
        /// Adds the cameras.
        /// </summary>
        /// <param name="items">The items.</param>
        private void AddCameras(System.Collections.IEnumerable items)
        {
            // Every item must be a CarouselCamera because of the cast. The items are appended
            // using the constructor without a show time.
            foreach (var item in items)
            {
                SelectedCameraItems.Add(new CarouselItem((CarouselCamera)item));
            }

            // Deselecting all tree nodes means the next UpdateButtons turns Add off until the user
            // selects again.
            if (CameraTreeView.TreeView.SelectedItems != null)
            {
                foreach (var item in _cameraTreeView.TreeView.SelectedItems)
                {
                    item.IsSelected = false;
                }
            }

            SelectedCameraItem = null;

            UpdateButtons();
        }

        /// <summary>
        /// Called when [button OK click].
        /// </summary>
        /// <param name="window">The window.</param>
        private void OkButtonClick(Window window)
        {
            // Setting DialogResult to true lets the caller of ShowDialog know the setup was
            // confirmed. The caller can then read DefaultTime and SelectedCameraItems.
            window.DialogResult = true;
            window.Close();
        }

        #endregion

        #region Camera and CameraGroup TreeView

        /// <summary>
        /// Initialize the camera groups and camera tree.
        /// </summary>
        private void InitTree()
        {
            if (_cameraTreeView == null)
            {
                return;
            }
            // ItemsSource is detached before the new root list is built and attached in one step
            // at the end.
            _cameraTreeView.TreeView.ItemsSource = null;

            var treeData = new TreeNodeCollection();

            // Only the top-level groups are added here; deeper levels come from the expand
            // handler. The groups are copied into a new list before the loop.
            var allCameraGroups = new List<CameraGroup>(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups);
            foreach (var cameraGroup in allCameraGroups)
            {
                AddNode(cameraGroup, cameraGroup.Name, true, (((Group)cameraGroup).IsManagementServer ? GetServerImage(cameraGroup) : TreeImageCameraGroup), null, treeData);
            }

            treeData.Sort(_nodeComparer);

            _cameraTreeView.TreeView.ItemsSource = treeData;
        }

        private static void AddNode(object identifier, string nodeText, bool hasPossibleSubitems, VideoOSIconSourceBase nodeIconSource, TreeViewItemData parent, ICollection<TreeViewItemData> addNodeToThisCollection)
        {
            // The parent links a child to the node that was expanded, and it is null for root
            // nodes. hasPossibleSubitems is true only for groups, so only group nodes can be
            // expanded.
            var node = new TreeViewItemData(identifier, nodeText, hasPossibleSubitems, parent, null);
            TreeViewProperties.SetNodeImage(node, nodeIconSource);

            // The Ipix flag is attached only to camera nodes, so the view can style those nodes
            // differently.
            if (identifier is CarouselCamera camera)
            {
                CarouselCameraProperties.SetIsIpix(node, camera.Device.IpixSettings.IpixEnabled);
            }

            addNodeToThisCollection.Add(node);
        }

        /// <summary>
        /// A server group with no configuration gets the disconnected icon; any other server group
        /// gets the connected icon.
        /// </summary>
        private static VideoOSIconSourceBase GetServerImage(Group group)
        {
            if (!group.ServerInfo.HasConfiguration)
            {
                return TreeImageServerDisconnected;
            }
            return TreeImageServerConnected;
        }
        #endregion
    }
}
