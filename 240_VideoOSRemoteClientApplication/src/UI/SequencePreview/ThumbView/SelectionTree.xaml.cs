/*
 * A WPF control for building the camera list of a sequence preview, with a tree of cameras, camera
 * groups, views, view groups and video walls on one side and a list of chosen cameras on the
 * other. Initialize loads the tree images, records the incoming camera ids up to the
 * ViewMaxCameras limit, marks cameras without Browse or GetSequences rights as disallowed, and
 * fills the tree and the list. Adding a tree node walks down from that node to its cameras and
 * ends in SelectCamera. Removing goes through DeSelectCamera. Both keep an id dictionary and the
 * list's observable collection in step under one lock. Controller and video-wall events collapse
 * the Views node and expand it again, restoring its earlier expansion state. The constructor
 * attaches these event handlers and Close detaches them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.RemoteClient.Application.UI.SequencePreview.resources;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using Group = VideoOS.RemoteClient.Application.Data.Configuration.Group;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView
{
    /// <summary>
    /// Interaction logic for SelectionTree.xaml
    /// </summary>
    internal partial class SelectionTree
    {
        /// <summary>
        /// Cached when the controller handlers are attached. A non-null value is both the guard
        /// against subscribing twice and the reference Close uses to unsubscribe.
        /// </summary>
        private ApplicationController _applicationController;
        /// <summary>
        /// Direction used by the next status sort. SortSelectedListView flips it after every sort.
        /// The enum's default is Ascending, so the first sort puts working cameras first unless a
        /// caller sets the direction beforehand.
        /// </summary>
        private ListSortDirection _lastDirection;
        /// <summary>
        /// Assigned only in Initialize. While it is null, SelectCamera adds nothing, so every add
        /// path does nothing until Initialize has run. ViewMaxCameras caps the number of selected
        /// cameras.
        /// </summary>
        private SequenceExplorerSettings _settings;
        private VideoWallManager _videoWallManager;

        /// <summary>
        /// Write-only so that an owner can choose the direction of the next status sort.
        /// </summary>
        internal ListSortDirection LastDirection { set { _lastDirection = value; } }
        internal List<Guid> CameraIds { get { return _cameraIds; } }
        internal List<Guid> DisallowedCameras { get {return _disallowedCameras; } }
        internal Dictionary<Guid, String> CameraNames { get {return _cameraNames; } }
        internal ObservableCollection<SelectedCameraData> SelectedCamerasCollection { get { return _selectedCamerasCollection; } }
        internal Dictionary<Guid, SelectedCameraData> SelectedCameras { get { return _selectedCameras; } }
        /// <summary>
        /// Exposes the lock object so that outside code can lock the same object as the add,
        /// remove, refill and sort code here.
        /// </summary>
        internal object SelectedCamerasChanging { get { return _selectedCamerasChanging; } }

        // Members for the selection tree
        internal static ImageSource TreeImageViewGroupImage;
        /// <summary>
        /// These images are static, so all instances share them, and each Initialize call
        /// overwrites them. A value is null when TryFindResource finds nothing or the resource is
        /// not a BitmapImage.
        /// </summary>
        internal static ImageSource TreeImageViewGroupReadOnlyImage;
        internal static ImageSource TreeImageGroupImage;
        internal static ImageSource TreeImageGroupReadOnlyImage;
        internal static ImageSource TreeImageServerConnectedImage;
        internal static ImageSource TreeImageServerDisconnectedImage;
        internal static ImageSource TreeImageSmartWallImage;
        internal static ImageSource TreeImageSmartWallMonitorImage;
        internal static ImageSource TreeImageCamera;

        // Members representing user selection
        private ObservableCollection<SelectedCameraData> _selectedCamerasCollection = new ObservableCollection<SelectedCameraData>();
        /// <summary>
        /// Id lookup for the selection. It mirrors _selectedCamerasCollection, which is the list
        /// view's ItemsSource. Every add or remove updates both inside the SelectedCamerasChanging
        /// lock, so they hold the same cameras.
        /// </summary>
        private Dictionary<Guid, SelectedCameraData> _selectedCameras = new Dictionary<Guid, SelectedCameraData>();
        private readonly object _selectedCamerasChanging = new object();

        // Members for broken cameras handling
        private List<Guid> _cameraIds = new List<Guid>();
        /// <summary>
        /// Ids of cameras whose CameraAccess lacks Browse or GetSequences. FillSelectedCameras and
        /// Refresh show these cameras as Broken.
        /// </summary>
        private List<Guid> _disallowedCameras = new List<Guid>();
        /// <summary>
        /// Names keyed by id. FillSelectedCameras indexes it directly, so every id passed there
        /// needs an entry here. Initialize adds a name for each id it accepts.
        /// </summary>
        private Dictionary<Guid, string> _cameraNames = new Dictionary<Guid, string>();

        /// <summary>
        /// Reference-only markers for the top-level "Views" and "current view" nodes. They are
        /// handed to TreeViewFiller and later recognized by identity in AddSelections,
        /// UpdateViewsNode and LoadViewsNodeState.
        /// </summary>
        private object _viewsNodeIdentifier = new object();
        private object _currentViewNodeIdentifier = new object();

        /// <summary>
        /// The handlers attached here stay attached until Close is called.
        /// </summary>
        public SelectionTree()
        {
            InitializeComponent();
            Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            SetupApplicationControllerEventHandlers();
            SetupVideoWallManagerEventHandlers();
        }

        /// <summary>
        /// The cached references are kept, so a second Close is harmless because removing an absent
        /// handler does nothing. Calling the setup methods again after Close would not reattach
        /// anything, because the fields are already non-null.
        /// </summary>
        public void Close()
        {
            RemoveVideoWallManagerEventHandlers();
            RemoveApplicationControllerEventHandlers();
        }

        /// <summary>
        /// The cast to the concrete ApplicationController throws InvalidCastException if the
        /// manager holds another implementation of the interface.
        /// </summary>
        private void SetupApplicationControllerEventHandlers()
        {
            if (_applicationController == null)
            {
                _applicationController = (ApplicationController)Application.ControllerManager.ApplicationController;

                _applicationController.ViewGroupAddedEvent += ApplicationController_ViewGroupAddedEvent;
                _applicationController.ViewGroupRemovedEvent += ApplicationController_ViewGroupRemovedEvent;
                _applicationController.ConfigurationChangedEvent += ApplicationController_ConfigurationChangedEvent;
                _applicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
            }
        }

        private void RemoveApplicationControllerEventHandlers()
        {
            if (_applicationController != null)
            {
                _applicationController.ViewGroupAddedEvent -= ApplicationController_ViewGroupAddedEvent;
                _applicationController.ViewGroupRemovedEvent -= ApplicationController_ViewGroupRemovedEvent;
                _applicationController.ConfigurationChangedEvent -= ApplicationController_ConfigurationChangedEvent;
                _applicationController.ViewGroupModifiedEvent -= ApplicationController_ViewGroupModifiedEvent;
            }
        }

        private void SetupVideoWallManagerEventHandlers()
        {
            if (_videoWallManager == null)
            {
                // Read straight from the controller manager, independent of the cached
                // _applicationController.
                _videoWallManager = Application.ControllerManager.ApplicationController.VideoWallManager;

                _videoWallManager.OnMonitorChanged += VideoWallManager_OnMonitorChanged;
                _videoWallManager.OnVideoWallChanged += VideoWallManager_OnVideoWallChanged;
            }
        }

        private void RemoveVideoWallManagerEventHandlers()
        {
            if (_videoWallManager != null)
            {
                _videoWallManager.OnMonitorChanged -= VideoWallManager_OnMonitorChanged;
                _videoWallManager.OnVideoWallChanged -= VideoWallManager_OnVideoWallChanged;
            }
        }

        /// <summary>
        /// Rebuilds the whole selection from a list of ids. Each id becomes Broken if it is in
        /// _disallowedCameras and Ok otherwise. A repeated id is added only once. A missing name
        /// makes _cameraNames[id] throw KeyNotFoundException before anything is added for that id.
        /// This method does not check ViewMaxCameras, so callers must already have capped the list.
        /// </summary>
        private void FillSelectedCameras(List<Guid> cameraIds)
        {
            lock (SelectedCamerasChanging)
            {
                _selectedCameras.Clear();
                _selectedCamerasCollection.Clear();
                foreach (Guid id in cameraIds)
                {
                    SequencePreviewCameraState state = SequencePreviewCameraState.Ok;
                    if (_disallowedCameras.Contains(id))
                    {
                        state = SequencePreviewCameraState.Broken;
                    }
                    var sel = new SelectedCameraData(id, _cameraNames[id], state);
                    if (!_selectedCameras.ContainsKey(id))
                    {
                        _selectedCameras.Add(id, sel);
                        _selectedCamerasCollection.Add(sel);
                    }
                }
                UpdateRemoveAllButtonEnabledState();
            }
        }

        /// <summary>
        /// Returns a single level only: first the direct subgroups, then the direct cameras.
        /// SelectCameraGroup supplies the recursion.
        /// </summary>
        private List<ConfigurationItem> GetAllCameraGroupSubItems(CameraGroup group)
        {
            List<ConfigurationItem> result = new List<ConfigurationItem>();
            foreach (CameraGroup c in group.CameraGroups)
            {
                result.Add(c);
            }
            foreach (Camera c in group.Cameras)
            {
                result.Add(c);
            }
            return result;
        }

        /// <summary>
        /// Lists each top-level Group, followed by that group's direct views. Deeper groups are
        /// reached when SelectGroup recurses. The direct views are therefore visited both through
        /// SelectGroup and from this list, and the duplicate-id check in SelectCamera leaves the
        /// selection unchanged the second time.
        /// </summary>
        private List<ConfigurationItemBase> GetAllViewGroupSubItems(ViewGroup viewGroup)
        {
            List<ConfigurationItemBase> subItems = new List<ConfigurationItemBase>();
            foreach (Group g in viewGroup.Groups)
            {
                subItems.Add(g);
                foreach (View view in g.Views)
                {
                    subItems.Add(view);
                }
            }
            return subItems;
        }

        /// <summary>
        /// Depth-first: nested groups are handled before the group's own cameras. Once the
        /// selection reaches ViewMaxCameras, the remaining cameras are skipped silently by
        /// SelectCamera.
        /// </summary>
        private void SelectCameraGroup(CameraGroup groupToBeSelected)
        {
            List<ConfigurationItem> items = GetAllCameraGroupSubItems(groupToBeSelected);
            foreach (ConfigurationItem item in items)
            {
                if (item is CameraGroup)
                {
                    SelectCameraGroup((CameraGroup)item);
                }
                else if (item is Camera)
                {
                    SelectCamera((Camera)item);
                }
            }
        }

        /// <summary>
        /// The single entry point that adds a camera. A null camera, a missing _settings or a full
        /// selection makes the call do nothing. For example, with ViewMaxCameras 16 and 16 cameras
        /// selected, a 17th is ignored even if it is new. _cameraIds and _cameraNames are filled
        /// before the duplicate check, so those two lists only grow and never get repeats.
        /// </summary>
        private void SelectCamera(Camera camera)
        {
            if (camera != null && _settings != null && _selectedCameras.Count < _settings.ViewMaxCameras)
            {
                Guid id = camera.DeviceId;
                if (!_cameraIds.Contains(id))
                {
                    _cameraIds.Add(id);
                }
                if (!_cameraNames.ContainsKey(id))
                {
                    _cameraNames.Add(id, camera.Name);
                }

                SequencePreviewCameraState state = SequencePreviewCameraState.Ok;
                // A camera missing either right is still added, but it shows as Broken and is
                // remembered in _disallowedCameras so that Refresh and FillSelectedCameras keep
                // that status.
                if (!camera.CameraAccess.Browse || !camera.CameraAccess.GetSequences)
                {
                    if (!_disallowedCameras.Contains(id))
                    {
                        _disallowedCameras.Add(id);
                    }
                    state = SequencePreviewCameraState.Broken;
                }

                var sel = new SelectedCameraData(id, camera.Name, state);

                // The dictionary check and both inserts happen in one locked step, so the
                // dictionary and the bound collection cannot drift apart. A camera that is already
                // selected keeps its existing entry.
                lock (SelectedCamerasChanging)
                {
                    if (!_selectedCameras.ContainsKey(id))
                    {
                        _selectedCameras.Add(id, sel);
                        _selectedCamerasCollection.Add(sel);
                    }
                }

                UpdateRemoveAllButtonEnabledState();
            }
        }

        /// <summary>
        /// Removes the id from all five collections. Removing an id that is not present is a no-op
        /// in each of them. Only the paired selection collections are changed under the lock.
        /// </summary>
        private void DeSelectCamera(Guid id)
        {
            if (_cameraIds != null && _cameraNames != null && _disallowedCameras != null && _selectedCameras != null && _selectedCamerasCollection != null)
            {
                _cameraIds.Remove(id);
                _cameraNames.Remove(id);
                _disallowedCameras.Remove(id);
                SelectedCameraData sel;

                lock (SelectedCamerasChanging)
                {
                    if (_selectedCameras.TryGetValue(id, out sel))
                    {
                        _selectedCamerasCollection.Remove(sel);
                        _selectedCameras.Remove(id);
                    }
                }

                UpdateRemoveAllButtonEnabledState();
            }
        }

        /// <summary>
        /// Dispatches each selected tree node on its identifier type, and every branch ends in
        /// SelectCamera calls. The two marker nodes are matched by reference identity, last. A
        /// monitor's view is cast with as, so a non-View gives null, which SelectView ignores.
        /// </summary>
        private void AddSelections()
        {
            List<TreeViewItemData> selectedItems = _treeViewCameras.SelectedItems;
            foreach (TreeViewItemData item in selectedItems)
            {
                object identifier = item.Identifier;

                if (identifier is Camera) // Item is a camera
                {
                    SelectCamera((Camera)identifier);
                }
                else if (identifier is CameraGroup) // Item is a camera group
                {
                    SelectCameraGroup((CameraGroup)identifier); // Select all cameras in the group
                }
                else if (identifier is Monitor) // Item is a monitor
                {
                    SelectView(((Monitor)identifier).View as View);
                }
                else if (identifier is VideoWall) // Item is a videowall
                {
                    SelectVideoWall((VideoWall)identifier);
                }
                else if (identifier is View) // Item is a view
                {
                    SelectView((View)identifier);
                }
                else if (identifier is ViewGroup) // Item is a viewgroup
                {
                    SelectViewGroup((ViewGroup)identifier);
                }
                else if (identifier == _viewsNodeIdentifier) // Item is the views node
                {
                    SelectAllViewGroups();
                }
                else if (identifier == _currentViewNodeIdentifier) // Item is the current view node
                {
                    // Takes whatever view the application has selected at the moment of the click.
                    // If no view is selected, nothing is added.
                    View currentView = Application.ControllerManager.ApplicationController.SelectedView;
                    if (currentView != null)
                    {
                        SelectView(currentView);
                    }
                }
            }
        }

        /// <summary>
        /// Collects ids from CameraViewItem entries, skipping Guid.Empty, and resolves each id
        /// through the server configuration. A camera the configuration cannot resolve may come
        /// back null, and SelectCamera ignores null. Cameras are added in view-item order, so when
        /// the cap is reached the earlier items win.
        /// </summary>
        private void SelectView(View selectedView)
        {
            if (selectedView != null)
            {
                List<Camera> cameras = new List<Camera>();
                List<Guid> cameraIds = new List<Guid>();

                foreach (object viewItem in selectedView.ViewItems)
                {
                    CameraViewItem cameraViewItem = viewItem as CameraViewItem;
                    if (cameraViewItem != null && cameraViewItem.CameraId != Guid.Empty)
                    {
                        cameraIds.Add(cameraViewItem.CameraId);
                    }
                }

                if (cameraIds.Count > 0)
                {
                    foreach (Guid cameraId in cameraIds)
                    {
                        Camera camera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
                        cameras.Add(camera);
                    }
                }

                foreach (Camera camera in cameras)
                {
                    SelectCamera(camera);
                }
            }
        }

        /// <summary>
        /// Selects every view group and then, if any exist, every video wall. When the smart wall
        /// view group is among the view groups, SelectViewGroup also selects the walls, and the
        /// repeated cameras are dropped as duplicates.
        /// </summary>
        private void SelectAllViewGroups()
        {
            ConfigurationItemList viewGroups = Application.ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups;
            if (viewGroups != null)
            {
                foreach (ViewGroup viewGroup in viewGroups)
                {
                    SelectViewGroup(viewGroup);
                }
            }
            if (Application.ControllerManager.ApplicationController.VideoWallManager.HasVideoWall)
            {
                List<VideoWall> videoWalls = Application.ControllerManager.ApplicationController.VideoWallManager.GetVideoWalls();

                if (videoWalls != null)
                {
                    foreach (VideoWall videoWall in videoWalls)
                    {
                        SelectVideoWall(videoWall);
                    }
                }
            }
        }

        /// <summary>
        /// The smart wall view group is expanded through the video walls' monitors instead of its
        /// own groups. Any other view group goes through its groups and views.
        /// </summary>
        private void SelectViewGroup(ViewGroup selectedViewGroup)
        {
            if (selectedViewGroup != null)
            {
                if (selectedViewGroup == Application.ControllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup)
                {
                    if (Application.ControllerManager.ApplicationController.VideoWallManager.HasVideoWall)
                    {
                        List<VideoWall> videoWalls = Application.ControllerManager.ApplicationController.VideoWallManager.GetVideoWalls();

                        if (videoWalls != null)
                        {
                            foreach (VideoWall videoWall in videoWalls)
                            {
                                SelectVideoWall(videoWall);
                            }
                        }
                    }
                }
                else
                {
                    List<ConfigurationItemBase> subItems = GetAllViewGroupSubItems(selectedViewGroup);
                    foreach (ConfigurationItemBase item in subItems)
                    {
                        if (item is Group)
                        {
                            SelectGroup((Group)item);
                        }
                        else if (item is View)
                        {
                            SelectView((View)item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each monitor contributes the cameras of its current view. A monitor whose view is not a
        /// View yields null, which SelectView skips.
        /// </summary>
        private void SelectVideoWall(VideoWall videoWall)
        {
            if (videoWall != null)
            {
                foreach (Monitor monitor in videoWall.Monitors)
                {
                    View view = monitor.View as View;
                    SelectView(view);
                }
            }
        }

        /// <summary>
        /// Recurses into subgroups before the group's own views, so nested views are added first.
        /// </summary>
        private void SelectGroup(Group selectedGroup)
        {
            if (selectedGroup != null)
            {
                foreach (Group subGroup in selectedGroup.Groups)
                {
                    SelectGroup(subGroup);
                }
                foreach (View subView in selectedGroup.Views)
                {
                    SelectView(subView);
                }
            }
        }

        /// <summary>
        /// SelectedItems is copied first because DeSelectCamera removes items from the list's
        /// ItemsSource, which would change SelectedItems while it is being enumerated.
        /// </summary>
        private void RemoveSelections()
        {
            var deSelectCameraList = new List<SelectedCameraData>();
            foreach (SelectedCameraData selectedCameraData in _listViewSelectedCameras.SelectedItems)
            {
                deSelectCameraList.Add(selectedCameraData);
            }
            foreach (SelectedCameraData camera in deSelectCameraList)
            {
                DeSelectCamera(camera.Id);
            }
        }

        /// <summary>
        /// Keeps the "remove all" button in step with whether any camera is selected. Every path
        /// that changes the selection calls this method.
        /// </summary>
        private void UpdateRemoveAllButtonEnabledState()
        {
            if (_selectedCamerasCollection.Count == 0)
            {
                _removeAllButton.IsEnabled = false;
            }
            else
            {
                _removeAllButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Finds the container that the Down key would move to from currentItem. If walkIntoSubtree
        /// is set and the item is expanded, the result is its first child. Otherwise it is the next
        /// generated sibling, and failing that the search climbs to the parent without descending
        /// again. hasBeenAtTheBottom carries the item the climb started from. When the climb ends
        /// at the tree's last top-level item, that starting item is returned. So the result equals
        /// the starting item exactly when nothing follows it. Unrealized containers are skipped,
        /// and a climb that finds none returns null.
        /// </summary>
        private TreeViewItem FindNextFocusableItem(TreeViewItem currentItem, bool walkIntoSubtree, TreeViewItem hasBeenAtTheBottom = null)
        {
            if (walkIntoSubtree && currentItem != null && currentItem.IsExpanded)
            {
                // See if the current item has any subitems to bring into focus
                TreeViewItem first_subitem = currentItem.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;

                if (first_subitem != null) // Found first_subitem, return it
                {
                    return first_subitem;
                }
            }

            if (currentItem != null)
            {
                // Item has no subitems to focus on.
                // Get the parent items collection to be able to find the next sibling item
                ItemsControl parent_items_control = ItemsControl.ItemsControlFromItemContainer(currentItem);

                if (parent_items_control != null)
                {
                    // See if this item is the last one in the collection - then walk upwards/dig out one level
                    int index_of_current_item = parent_items_control.ItemContainerGenerator.IndexFromContainer(currentItem);
                    int total_items_in_collection = parent_items_control.Items.Count;

                    if (parent_items_control is TreeView)
                    {
                        // Example: top-level A has expanded children a1 and a2, and top-level B is
                        // last and collapsed. From a2 the search climbs to A, which is not last,
                        // and returns B. From B it returns B itself. If B is expanded and b1 is
                        // B's last child, then from b1 it climbs to B and returns b1.
                        if (index_of_current_item == (total_items_in_collection - 1))
                        {
                            // If the bottom has been reached before, return that item
                            if (hasBeenAtTheBottom != null)
                            {
                                return hasBeenAtTheBottom;
                            }
                            return currentItem;
                        }
                    }

                    // Walk through remaining sibling items
                    while (++index_of_current_item < total_items_in_collection)
                    {
                        // ContainerFromIndex returns null for items whose container has not been
                        // generated, so the search moves on to the next index.
                        TreeViewItem next_sibling_item = parent_items_control.ItemContainerGenerator.ContainerFromIndex(index_of_current_item) as TreeViewItem;

                        if (next_sibling_item != null)
                        {
                            // Found a container that exists (not virtualized)...
                            return next_sibling_item;
                        }
                    }

                    // No more valid following sibling items, walk one level upwards and find the next sibling item relative to the parent item
                    // Continue until we run out of items (return NULL)
                    TreeViewItem parent_node = parent_items_control as TreeViewItem;
                    if (parent_node != null)
                    {
                        // The first climb records the item it started from. Later climbs pass the
                        // same item along, so the result refers to the deepest item.
                        if (hasBeenAtTheBottom == null)
                        {
                            return FindNextFocusableItem(parent_node, false, currentItem);
                        }
                        return FindNextFocusableItem(parent_node, false, hasBeenAtTheBottom);
                    }

                    return null;
                }
            }

            return null; // Has not found any valid candidates to focus on..
        }

        /// <summary>
        /// The video-wall handlers use this asynchronous dispatcher path, while the controller
        /// handlers call UpdateViewsNode directly.
        /// </summary>
        private void BeginInvokeUpdateViewsNode()
        {
            if (Dispatcher != null)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(UpdateViewsNode));
            }
        }

        /// <summary>
        /// Runs only when logged in and when the top-level Views node is expanded. If the Views
        /// node is collapsed, it is left untouched. The ids of the expanded nodes beneath it are
        /// saved, the node is collapsed, layout is forced so the collapse takes effect, and then
        /// the saved nodes are expanded again. Only the first matching node is handled.
        /// </summary>
        private void UpdateViewsNode()
        {
            if (Application.ControllerManager.ApplicationController.LoggedIn)
            {
                var source = _treeViewCameras.ItemsSource as ObservableCollection<TreeViewItemData>;
                if (source != null)
                {
                    foreach (TreeViewItemData t in source)
                    {
                        if (t.Identifier == _viewsNodeIdentifier && t.IsExpanded)
                        {
                            var savedStateForViewsNode = new HashSet<object>();
                            // Wrapping the node in a one-item list lets SaveViewsNodeState treat
                            // it as a root and walk its children.
                            var dummyTopOfTree = new List<TreeViewItemData> { t };
                            SaveViewsNodeState(dummyTopOfTree, ref savedStateForViewsNode);

                            t.IsExpanded = false;

                            _treeViewCameras.UpdateLayout();

                            LoadViewsNodeState(dummyTopOfTree, savedStateForViewsNode);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks depth-first and descends only into expanded nodes, so expansion inside a collapsed
        /// branch is not recorded. Configuration items, video walls and server groups each
        /// contribute a Guid. Any other identifier, such as the marker objects, adds nothing but is
        /// still walked.
        /// </summary>
        private void SaveViewsNodeState(IEnumerable items, ref HashSet<object> result)
        {
            if (items != null)
            {
                foreach (TreeViewItemData item in items)
                {
                    if (item.IsExpanded)
                    {
                        object objIdentifier = item.Identifier;
                        if (objIdentifier is ConfigurationItemBase)
                        {
                            result.Add(((ConfigurationItemBase)objIdentifier).Id);
                        }
                        else if (objIdentifier is VideoWall)
                        {
                            result.Add(((VideoWall)objIdentifier).Id);
                        }
                        else if (objIdentifier is VideoOS.Shared.ServerAPI.Group)
                        {
                            result.Add(((VideoOS.Shared.ServerAPI.Group)objIdentifier).GroupId);
                        }
                        SaveViewsNodeState(item.SubItems, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// Expands each node whose Guid is in the saved set, plus the Views marker node, and then
        /// recurses into that node's SubItems. Layout is forced after each expansion so the
        /// expansion is applied before the children are visited. Ids of all three kinds share one
        /// set and are compared as Guids.
        /// </summary>
        private void LoadViewsNodeState(IEnumerable items, HashSet<object> state)
        {
            if (items != null && state != null && state.Count > 0)
            {
                foreach (TreeViewItemData item in items)
                {
                    object identifier = item.Identifier;
                    Guid id = Guid.Empty;
                    if (identifier is ConfigurationItemBase)
                    {
                        id = ((ConfigurationItemBase)identifier).Id;
                    }
                    else if (identifier is VideoWall)
                    {
                        id = ((VideoWall)identifier).Id;
                    }
                    else if (identifier is VideoOS.Shared.ServerAPI.Group)
                    {
                        id = ((VideoOS.Shared.ServerAPI.Group)identifier).GroupId;
                    }

                    if ((id != Guid.Empty && state.Contains(id)) || identifier == _viewsNodeIdentifier /* Always expand top views node */)
                    {
                        item.IsExpanded = true;
                        _treeViewCameras.UpdateLayout();

                        LoadViewsNodeState(item.SubItems, state);
                    }
                }
            }
        }

        /// <summary>
        /// Must run before any selection can be added, because it sets _settings. It replaces the
        /// tree's top-level nodes and rebuilds the selected list from the given ids.
        /// </summary>
        internal void Initialize(ReadOnlyCollection<Guid> cameraIds, SequenceExplorerSettings settings)
        {
            TreeImageViewGroupReadOnlyImage = TryFindResource("ScTreeViewGroupReadOnlyImage") as BitmapImage;
            TreeImageViewGroupImage = TryFindResource("ScTreeViewGroupImage") as BitmapImage;
            TreeImageGroupImage = TryFindResource("ScTreeGroupImage") as BitmapImage;
            TreeImageGroupReadOnlyImage = TryFindResource("ScTreeGroupReadOnlyImage") as BitmapImage;
            TreeImageServerConnectedImage = TryFindResource("ScTreeServerSiteImage") as BitmapImage;
            TreeImageServerDisconnectedImage = TryFindResource("ScTreeServerSiteErrorImage") as BitmapImage;
            TreeImageSmartWallImage = TryFindResource("ScTreeSmartwallImage") as BitmapImage;
            TreeImageSmartWallMonitorImage = TryFindResource("ScTreeSmartwallMonitorImage") as BitmapImage;
            TreeImageCamera = TryFindResource("ScTreeCameraImage") as BitmapImage;

            // Setup broken camera handling
            _cameraIds.Clear();
            _cameraNames.Clear();
            _settings = settings;
            // Only the first ViewMaxCameras ids are examined. For example, with 20 ids and a cap
            // of 16, ids 17 to 20 are ignored. An id the configuration cannot resolve, or a
            // repeated id, is dropped without being replaced, so fewer than 16 may remain.
            int nrOfCameras = cameraIds.Count;
            if (cameraIds.Count > _settings.ViewMaxCameras)
            {
                nrOfCameras = _settings.ViewMaxCameras;
            }

            IServerConfiguration serverConfiguration = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration;

            for (int i = 0; i < nrOfCameras; i++)
            {
                Guid id = cameraIds[i];
                Camera camera = serverConfiguration.GetCamera(id);
                if (camera != null && !_cameraIds.Contains(id))
                {
                    _cameraIds.Add(id);
                    if (!_cameraNames.ContainsKey(id))
                    {
                        _cameraNames.Add(id, camera.Name);
                    }
                    if (!camera.CameraAccess.Browse || !camera.CameraAccess.GetSequences)
                    {
                        _disallowedCameras.Add(id);
                    }
                }
            }

            // Clearing ItemsSource first forces the tree to take the newly built top-level nodes.
            _treeViewCameras.ItemsSource = null;
            _treeViewCameras.ItemsSource = TreeViewFiller.GetTopLevelNodes(_viewsNodeIdentifier, _currentViewNodeIdentifier);

            // The list is detached while FillSelectedCameras clears and refills its collection,
            // and attached again afterwards.
            _listViewSelectedCameras.ItemsSource = null;
            FillSelectedCameras(_cameraIds);
            _listViewSelectedCameras.ItemsSource = _selectedCamerasCollection;
        }

        /// <summary>
        /// Recomputes each status from _disallowedCameras alone. Any other status an entry held,
        /// such as PartlyFunctional or NoSequences, is replaced by Ok unless the camera is
        /// disallowed.
        /// </summary>
        internal void Refresh()
        {
            if (_selectedCamerasCollection != null)
            {
                foreach (var cameraData in _selectedCamerasCollection)
                {
                    if (_disallowedCameras.Contains(cameraData.Id))
                    {
                        cameraData.Status = SequencePreviewCameraState.Broken;
                    }
                    else
                    {
                        cameraData.Status = SequencePreviewCameraState.Ok;
                    }
                }
            }
        }

        /// <summary>
        /// Sorts only when the status column header is clicked. Entries are bucketed as
        /// Ok/NoSequences, PartlyFunctional and Broken, and each bucket keeps the current order.
        /// Example: Broken A, Ok B, PartlyFunctional C, Ok D. An ascending sort gives B, D, C, A.
        /// The next call sorts descending and gives A, C, B, D.
        /// </summary>
        internal void SortSelectedListView(string header)
        {
            if (header != null && header == Strings.SequencePreviewSelectedCamerasStatus)
            {
                lock (SelectedCamerasChanging)
                {
                    List<SelectedCameraData> cameraDataGreen = new List<SelectedCameraData>();
                    List<SelectedCameraData> cameraDataYellow = new List<SelectedCameraData>();
                    List<SelectedCameraData> cameraDataRed = new List<SelectedCameraData>();

                    foreach (SelectedCameraData info in _selectedCamerasCollection)
                    {
                        switch (info.Status)
                        {
                            case SequencePreviewCameraState.Ok:
                            case SequencePreviewCameraState.NoSequences:
                                cameraDataGreen.Add(info);
                                break;
                            case SequencePreviewCameraState.PartlyFunctional:
                                cameraDataYellow.Add(info);
                                break;
                            case SequencePreviewCameraState.Broken:
                                cameraDataRed.Add(info);
                                break;
                        }
                    }
                    _selectedCamerasCollection.Clear();
                    if (_lastDirection == ListSortDirection.Ascending)
                    {
                        foreach (SelectedCameraData info in cameraDataGreen)
                        {
                            _selectedCamerasCollection.Add(info);
                        }
                        foreach (SelectedCameraData info in cameraDataYellow)
                        {
                            _selectedCamerasCollection.Add(info);
                        }
                        foreach (SelectedCameraData info in cameraDataRed)
                        {
                            _selectedCamerasCollection.Add(info);
                        }
                        // Flips the direction so the next click on the header reverses the order.
                        LastDirection = ListSortDirection.Descending;
                    }
                    else
                    {
                        foreach (SelectedCameraData info in cameraDataRed)
                        {
                            _selectedCamerasCollection.Add(info);
                        }
                        foreach (SelectedCameraData info in cameraDataYellow)
                        {
                            _selectedCamerasCollection.Add(info);
                        }
                        foreach (SelectedCameraData info in cameraDataGreen)
                        {
                            _selectedCamerasCollection.Add(info);
                        }
                        LastDirection = ListSortDirection.Ascending;
                    }
                }
                UpdateRemoveAllButtonEnabledState();
            }
        }

        /// <summary>
        /// Returns the ids in the list's current display order, which follows any status sort. It
        /// reads the collection without taking the lock.
        /// </summary>
        internal List<Guid> GetSelectedCamerasIds()
        {
            List<Guid> result = new List<Guid>();
            foreach (var value in SelectedCamerasCollection)
            {
                result.Add(value.Id);
            }
            return result;
        }

        /// <summary>
        /// The lookup is made under the same lock as the add and remove code, so it does not read
        /// the dictionary while those methods change it.
        /// </summary>
        internal bool GetSelectedCameraData(Guid cameraId, out SelectedCameraData cameraData)
        {
            bool result;
            lock (SelectedCamerasChanging)
            {
                result = SelectedCameras.TryGetValue(cameraId, out cameraData);
            }
            return result;
        }

        private void ApplicationController_ConfigurationChangedEvent(object sender, EventArgs e)
        {
            UpdateViewsNode();
        }

        private void VideoWallManager_OnVideoWallChanged(object sender, VideoWallChangedEventArgs e)
        {
            BeginInvokeUpdateViewsNode();
        }

        private void VideoWallManager_OnMonitorChanged(object sender, VideoWallMonitorChangedEventArgs e)
        {
            BeginInvokeUpdateViewsNode();
        }

        private void ApplicationController_ViewGroupRemovedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
        {
            UpdateViewsNode();
        }

        private void ApplicationController_ViewGroupAddedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
        {
            UpdateViewsNode();
        }

        /// <summary>
        /// Skips the Views node refresh when the change comes from a content grid, or when only
        /// view items or a monitor's view changed. Every other view-group change collapses the
        /// Views node and restores its expansion.
        /// </summary>
        private void ApplicationController_ViewGroupModifiedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
        {
            if (e.CustomData is ContentGrid)
            {
                return;
            }
            if (e.CustomData is ApplicationController.ViewGroupChangedInfo)
            {
                ApplicationController.ViewGroupChangedInfo info = (ApplicationController.ViewGroupChangedInfo)e.CustomData;
                if (info.ChangeType == ApplicationController.ViewChangeType.ViewItemChange ||
                    info.ChangeType == ApplicationController.ViewChangeType.MonitorViewChange)
                {
                    return;
                }
            }

            UpdateViewsNode();
        }

        /// <summary>
        /// Supplies children on demand for the node being expanded, using TreeViewFiller and the
        /// Views marker. Null args give a null result.
        /// </summary>
        private List<TreeViewItemData> TreeViewCameras_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            List<TreeViewItemData> result = null;
            if (args != null)
            {
                result = TreeViewFiller.GetExpandedSubItems(args.Data, _viewsNodeIdentifier);
            }
            return result;
        }

        #region UI Event handlers

        private void AddSelections_Click(object sender, RoutedEventArgs e)
        {
            AddSelections();
        }

        private void RemoveSelections_Click(object sender, RoutedEventArgs e)
        {
            RemoveSelections();
        }

        /// <summary>
        /// The collection is copied first because DeSelectCamera removes entries from the
        /// collection being looped over.
        /// </summary>
        private void RemoveAllSelections_Click(object sender, RoutedEventArgs e)
        {
            var deSelectCameraList = new List<SelectedCameraData>();
            foreach (SelectedCameraData selectedCameraData in _selectedCamerasCollection)
            {
                deSelectCameraList.Add(selectedCameraData);
            }
            foreach (SelectedCameraData camera in deSelectCameraList)
            {
                DeSelectCamera(camera.Id);
            }
        }

        // Item double-clicked event from list of selected cameras
        private void _listViewSelectedCameras_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Walks up the visual tree from the clicked element. Only a double-click inside a
            // ListViewItem removes anything, so clicks on headers or empty space are ignored. All
            // selected rows are removed, not only the one clicked.
            DependencyObject dependencyObject = (DependencyObject)e.OriginalSource;

            while ((dependencyObject != null) && !(dependencyObject is ListViewItem))
            {
                dependencyObject = System.Windows.Media.VisualTreeHelper.GetParent(dependencyObject);
            }
            if (dependencyObject != null)
            {
                RemoveSelections();
            }
        }

        // Item double-clicked event from tree of all cameras
        private void _treeViewCameras_ItemDoubleClickedEvent(object sender, ItemDoubleClickedArgs args)
        {
            // Only camera nodes add on double-click. AddSelections then adds every selected node,
            // not just the one clicked.
            if (args.Item.Identifier is Camera)
            {
                AddSelections();
            }
        }

        private void _listViewSelectedCameras_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_listViewSelectedCameras.SelectedItems.Count == 0)
            {
                _removeSelectedButton.IsEnabled = false;
            }
            else
            {
                _removeSelectedButton.IsEnabled = true;
            }
        }

        private void _treeViewCameras_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_treeViewCameras.SelectedItem == null)
            {
                _addSelectedButton.IsEnabled = false;
            }
            else
            {
                _addSelectedButton.IsEnabled = true;
            }
        }

        private void TreeViewCameras_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // FindNextFocusableItem returns the focused item itself when nothing follows it. Its
            // DataContext then equals the selected data item, and swallowing the key keeps focus
            // inside the tree.
            if (e.Key == Key.Down)
            {
                // User pressed Arrow Down button, only way to know if the selected item was the last is to check if
                // we now have moved to a new focused element, if not - we are at the bottom of the tree so should prevent 
                // moving into the bottom section
                UIElement element = Keyboard.FocusedElement as UIElement;
                if (element != null)
                {
                    var selectedItem = _treeViewCameras.SelectedItem as TreeViewItemData;
                    // If focus is not on a TreeViewItem, the as cast gives null, the search
                    // returns null, and the key is passed on.
                    TreeViewItem nextTreeViewItemOfFocusedTreeViewItem = FindNextFocusableItem(element as TreeViewItem, true);

                    if ((nextTreeViewItemOfFocusedTreeViewItem != null) && (selectedItem == nextTreeViewItemOfFocusedTreeViewItem.DataContext))
                    {
                        e.Handled = true;
                    }
                }
            }
            else if (e.Key == Key.Right)
            {
                var selectedItem = _treeViewCameras.SelectedItem as TreeViewItemData;
                if (selectedItem != null)
                {
                    // Don't allow expansion of nodes when there is no data to expand with..
                    if (selectedItem.SubItems == null || selectedItem.SubItems.Count == 0)
                    {
                        // Marking the key handled stops the TreeView's default handling of Right
                        // for this node.
                        e.Handled = true;
                    }
                }
            }
        }
        #endregion
    }
}
