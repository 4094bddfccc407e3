/*
 * Builds the data behind a checkbox tree from which the user picks views, view items and devices,
 * and tracks the picked items in a dictionary keyed by each item's Id. Initialize must run first.
 * It loads the preselected items into that dictionary, then adds either a single "selected
 * devices" root or the full set of roots: current view, linked floating windows, all views and
 * camera groups. Children are built only when the tree asks for them through ExpandTreeNode, which
 * picks a branch by the node's identifier and marks nodes whose Id is already selected as checked.
 * The two checkbox handlers update the same dictionary and raise the add and delete events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common.SelectionTree.resources;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Common.SelectionTree
{
    /// <summary>
    /// Binds to the SelectionTreeView.
    /// </summary>
    public class SelectionTreeViewModel
    {
        /// <summary>
        /// Used for configuration, system information, video walls and linked windows; every
        /// expansion path reads it through ApplicationController.
        /// </summary>
        private ControllerManager _controllerManager;
        /// <summary>
        /// Shared across expansions and cleared by nothing shown, so at most one node ever gets
        /// IsSelected through this mechanism: the first checked item found in the current view or a
        /// floating window, or the first device under the selected-devices root.
        /// </summary>
        private bool _initialSelectionDone;
        /// <summary>
        /// Sorts children of view-side nodes (view group lists, view groups, groups and views);
        /// built from the ApplicationController passed to the constructor.
        /// </summary>
        private readonly ViewsTreeSortComparer _viewNodeComparer;
        /// <summary>
        /// Filters view items and devices and creates the SelectionItem for a view item or an
        /// export setting; it is dereferenced without null checks throughout.
        /// </summary>
        private SelectionHelper _validator;
        /// <summary>
        /// Root nodes the tree view binds to; filled once by Initialize, while deeper levels come
        /// back from ExpandTreeNode as lists.
        /// </summary>
        public ObservableCollection<TreeViewItemData> RootNodes { get; private set; }

        /// <summary>
        /// Fixed identifiers for the synthetic root nodes. ExpandTreeNode recognises these roots by
        /// comparing the string form of the node's Identifier with these values; every floating
        /// window node shares the same identifier.
        /// </summary>
        private static Guid _currentViewNodeId = new Guid("98284679-2F78-4AC3-A71C-8514C2464876");
        private static Guid _floatingWindowsNodeId = new Guid("92CFD2BE-3E4F-461C-8BBE-8051DA6D8294");
        private static Guid _selectedDevicesId = new Guid("CE394431-9FA9-4BC3-BD5E-A30A65B17FC7");

        /// <summary>
        /// Fires when the user selects an item in the tree.
        /// </summary>
        public event EventHandler<SelectionItemEventArgs> SelectionItemAdded;

        /// <summary>
        /// Fires when the user un-selects an item in the tree.
        /// </summary>
        public event EventHandler<SelectionItemEventArgs> SelectionItemDeleted;

        /// <summary>
        /// Initializes a SelectionTreeViewModel.
        /// </summary>
        /// <param name="controllerManager">The controller manager to use. Can't be null.</param>
        /// <param name="validator">The custom selection helper to use for validating selectable view items and device types. Can't be null.</param>
        public SelectionTreeViewModel(ControllerManager controllerManager, SelectionHelper validator)
        {
            // Both arguments are stored without checks; controllerManager is dereferenced right
            // away on the next lines, so a null there fails in the constructor.
            _validator = validator;
            RootNodes = new ObservableCollection<TreeViewItemData>();
            _controllerManager = controllerManager;
            // The view comparer needs the application controller, so it can only be built here and
            // not at field declaration like the device comparer.
            _viewNodeComparer = new ViewsTreeSortComparer(controllerManager.ApplicationController);
        }

        /// <summary>
        /// Initializes the model based on the input and the controller manager.
        /// </summary>
        /// <param name="preselectedItems">The pre-selected items; can be an empty list. This method considers the input, and
        /// sets up a pre-tailored view, eg. a tree only containing device selections. </param>
        public void Initialize(Collection<SelectionItem> preselectedItems)
        {
            // Calling this more than once would add a second set of root nodes and add preselected
            // items only if their Id is not yet present.
            InitTree(preselectedItems);
        }

        /// <summary>
        /// Returns the children of a node when it is expanded; it does not add them to the node.
        /// The branch depends on the identifier: one of the three sentinel Guids, a view group
        /// list, ViewGroup, Group, View, or a camera, microphone or speaker group. Any other
        /// identifier gives an empty list. Each new child records data as its parent.
        /// </summary>
        internal List<TreeViewItemData> ExpandTreeNode(TreeViewItemData data)
        {
            // Stays null for the sentinel roots, so current-view, floating-window and
            // selected-device children keep the order in which they were added.
            IComparer<TreeViewItemData> sortComparer = null;
            List<TreeViewItemData> itemsToAdd = new List<TreeViewItemData>();

            // Guid identifiers are compared by their string form, so the check works whether
            // Identifier holds the Guid boxed or otherwise.
            if (data.Identifier.ToString() == _currentViewNodeId.ToString())
            {
                if (_controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.Configuration != null)
                {
                    // Uses whatever view is selected at expansion time, not the one selected when
                    // the root was built.
                    Data.Configuration.View currentView = _controllerManager.ApplicationController.SelectedView;
                    AddViewToTree(data, itemsToAdd, currentView);
                }
            }
            else if (data.Identifier.ToString() == _floatingWindowsNodeId.ToString())
            {
                if (_controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.Configuration != null)
                {
                    // Floating window nodes are built as SelectionTreeViewWindowData carrying
                    // their own DisplayedView; a plain node with this identifier yields no
                    // children.
                    SelectionTreeViewWindowData windowData = data as SelectionTreeViewWindowData;
                    if (windowData != null)
                    {
                        Data.Configuration.View currentView = windowData.DisplayedView;
                        AddViewToTree(data, itemsToAdd, currentView);
                    }
                }
            }
            else if (data.Identifier.ToString() == _selectedDevicesId.ToString())
            {
                // Reduced-tree root: lists the selected items that have device settings and whose
                // device still exists on the server and passes the validator. Items with only view
                // item settings are skipped.
                if (_controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.SystemInformation != null &&
                    _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null)
                {
                    // treeSelection holds the preselection plus any items checked since, so
                    // re-expanding this root reflects later checks too.
                    foreach (SelectionItem item in treeSelection.Values)
                    {
                        if (item.HasDeviceSettings)
                        {
                            // Not dynamically added, validate if pre-selected
                            Shared.ServerAPI.Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(item.DeviceId);
                            if (device != null && _validator.IsDeviceAllowed(device.DeviceId))
                            {
                                // The node wraps the same SelectionItem instance held in
                                // treeSelection, so unchecking it removes and reports exactly that
                                // object.
                                SelectionTreeViewItemData deviceData = new SelectionTreeViewItemData(item, item.DeviceName, false, data, true, true);
                                // The compare tag pairs the device name with its shortcut for
                                // TreeNodeSortComparer, even though this branch itself does not
                                // sort.
                                TreeNodeSortComparer.SetCompareTag(deviceData, new DefaultComparableTreeViewItemTag(item.DeviceName, device.Shortcut));
                                deviceData.IsChecked = true;
                                itemsToAdd.Add(deviceData);
                                // Only the first device added, on the first expansion that adds
                                // one, becomes the selected node.
                                if (!_initialSelectionDone)
                                {
                                    _initialSelectionDone = true;
                                    deviceData.IsSelected = true;
                                }
                            }
                        }
                    }
                }
            }
            else if (data.Identifier is Data.Configuration.ConfigurationItemList)
            {
                // Sort all views
                sortComparer = _viewNodeComparer;

                // Lists every view group, skipping ViewGroup entries whose Visible is false; other
                // item types in the list are added unconditionally.
                Data.Configuration.ConfigurationItemList list = data.Identifier as Data.Configuration.ConfigurationItemList;
                if (list != null)
                {
                    foreach (Data.Configuration.ConfigurationItemBase item in list)
                    {
                        if (!(item is Data.Configuration.ViewGroup) || (item as Data.Configuration.ViewGroup).Visible) // Not Hidden ViewGroup
                        {
                            SelectionTreeViewItemData cur = new SelectionTreeViewItemData(item, ViewsTreeSortComparer.ViewGroupName(item.DisplayName), true, data, false, true);
                            itemsToAdd.Add(cur);
                        }
                    }
                    // One extra node stands for all video walls. It is added only when the manager
                    // reports a video wall and GetVideoWalls returns at least one.
                    if (_controllerManager.ApplicationController.VideoWallManager != null &&
                        _controllerManager.ApplicationController.VideoWallManager.HasVideoWall)
                    {
                        List<VideoOS.RemoteClient.Data.VideoWall.VideoWall> videoWalls = _controllerManager.ApplicationController.VideoWallManager.GetVideoWalls();
                        if (videoWalls != null && videoWalls.Count > 0)
                        {
                            // The node's identifier is the manager's SmartWallViewGroup. Expanding
                            // it therefore takes whichever branch matches that object's type.
                            SelectionTreeViewItemData smartwall = new SelectionTreeViewItemData(_controllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup, ViewsTreeSortComparer.ViewGroupName(ViewsTreeSortComparer._smartWallName), true, data, false, true);
                            itemsToAdd.Add(smartwall);
                        }
                    }
                }
            }
            else if (data.Identifier is Data.Configuration.ViewGroup)
            {
                // Sort all views
                sortComparer = _viewNodeComparer;

                Data.Configuration.ViewGroup group = (data.Identifier as Data.Configuration.ViewGroup);
                // A hidden view group expands to nothing, even though it could only be reached if
                // it was listed.
                if (group.Visible) // Not Hidden ViewGroup
                {
                    foreach (Data.Configuration.Group g in group.Groups)
                    {
                        SelectionTreeViewItemData cur = new SelectionTreeViewItemData(g, g.DisplayName, true, data, false, true);
                        itemsToAdd.Add(cur);
                    }
                }
            }
            else if (data.Identifier is Data.Configuration.Group)
            {
                // Sort all views
                sortComparer = _viewNodeComparer;

                // A group shows its subgroups first and then its views; the view comparer then
                // decides the final order.
                var group = (data.Identifier as Data.Configuration.Group);
                foreach (Data.Configuration.Group g in group.Groups)
                {
                    SelectionTreeViewItemData cur = new SelectionTreeViewItemData(g, g.DisplayName, true, data, false, true);
                    itemsToAdd.Add(cur);
                }
                foreach (Data.Configuration.View view in group.Views)
                {
                    SelectionTreeViewItemData cur = new SelectionTreeViewItemData(view, view.DisplayName, true, data, false, true);
                    itemsToAdd.Add(cur);
                }
            }
            else if (data.Identifier is Data.Configuration.View)
            {
                // Sort all views
                sortComparer = _viewNodeComparer;

                // Each allowed view item becomes a leaf. Items whose device is no longer on the
                // server are dropped, and items already in the selection come back checked.
                var view = (data.Identifier as Data.Configuration.View);
                foreach (Data.Configuration.ViewItemBase item in view.ViewItems)
                {
                    // Validate
                    if (_validator.IsViewItemAllowed(item))
                    {
                        // Name rules: an embedded camera item becomes "DisplayName (DeviceName)",
                        // for example "Lobby (Cam 3)". Any other item with device settings takes
                        // the server's device name. Items without device settings keep their own
                        // display name.
                        string choiceName = item.DisplayName;
                        // Unlike AddViewToTree, the second argument here is false and no
                        // OriginalViewItemIndex is set.
                        SelectionItem choice = _validator.Create(item, false);

                        // Set only when the item references a device the server configuration no
                        // longer knows. If the server configuration is unavailable, the item is
                        // kept unchecked.
                        bool supressed = false;
                        // Validate SelectionItem source device exists
                        if (choice.HasDeviceSettings &&
                            _controllerManager != null && _controllerManager.ApplicationController != null &&
                            _controllerManager.ApplicationController.SystemInformation != null &&
                            _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null)
                        {
                            Shared.ServerAPI.Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(choice.DeviceId);
                            if (device == null)
                            {
                                supressed = true;
                            }
                            else
                            {
                                if (item is Data.Configuration.IEmbeddedCameraViewItem)
                                {
                                    choiceName = item.DisplayName + " (" + choice.DeviceName + ")";
                                }
                                else
                                {
                                    choiceName = device.Name;
                                }
                            }
                        }

                        // Suppressed items produce no node at all, so the tree never offers a
                        // device the server lacks.
                        if (!supressed)
                        {
                            // If it's already in the selection, use the selection item.
                            bool isSelected = false;
                            // Lookup is by the string Id. A freshly created SelectionItem is
                            // swapped for the stored instance so events and removals work on the
                            // object the caller already holds.
                            if (treeSelection.ContainsKey(choice.Id))
                            {
                                choice = treeSelection[choice.Id]; // Use the same instance as currently selected
                                isSelected = true;
                            }
                            SelectionTreeViewItemData cur = new SelectionTreeViewItemData(choice, choiceName, false, data, true, true);

                            // A checked state comes only from the selection dictionary; the
                            // initial selected node is never set from this branch.
                            cur.IsChecked = isSelected;

                            itemsToAdd.Add(cur);
                        }
                    }
                }
            }
            else if (data.Identifier is Shared.ServerAPI.CameraGroup)
            {
                // Sort all device nodes
                sortComparer = _deviceNodeComparer;

                // Camera groups list subgroups as folders, then the allowed cameras as leaves.
                // AddDeviceNode builds a per-group identity for each camera.
                Shared.ServerAPI.CameraGroup group = data.Identifier as Shared.ServerAPI.CameraGroup;
                foreach (Shared.ServerAPI.CameraGroup cameraGroup in group.CameraGroups)
                {
                    AddFolderNode(cameraGroup, data, itemsToAdd);
                }
                // A camera that sits in several groups gets a separate leaf in each, with a
                // different Id per parent group.
                foreach (Shared.ServerAPI.Camera camera in group.Cameras)
                {
                    if (_validator.IsDeviceAllowed(camera.DeviceId))
                    {
                        SelectionTreeViewItemData cur = AddDeviceNode(data, camera);
                        if (cur != null)
                        {
                            itemsToAdd.Add(cur);
                        }
                    }
                }
            }
            else if (data.Identifier is Shared.ServerAPI.MicrophoneGroup)
            {
                // Sort all device nodes
                sortComparer = _deviceNodeComparer;

                // Same pattern as camera groups, for microphones and their subgroups.
                Shared.ServerAPI.MicrophoneGroup group = data.Identifier as Shared.ServerAPI.MicrophoneGroup;
                foreach (Shared.ServerAPI.MicrophoneGroup mg in group.MicrophoneGroups)
                {
                    AddFolderNode(mg, data, itemsToAdd);
                }
                foreach (Shared.ServerAPI.Microphone mic in group.Microphones)
                {
                    if (_validator.IsDeviceAllowed(mic.DeviceId))
                    {
                        SelectionTreeViewItemData cur = AddDeviceNode(data, mic);
                        itemsToAdd.Add(cur);
                    }
                }
            }
            else if (data.Identifier is Shared.ServerAPI.SpeakerGroup)
            {
                // Sort all device nodes
                sortComparer = _deviceNodeComparer;

                // Same pattern as camera groups, for speakers and their subgroups.
                Shared.ServerAPI.SpeakerGroup group = data.Identifier as Shared.ServerAPI.SpeakerGroup;
                foreach (Shared.ServerAPI.SpeakerGroup mg in group.SpeakerGroups)
                {
                    AddFolderNode(mg, data, itemsToAdd);
                }
                foreach (Shared.ServerAPI.Speaker camera in group.Speakers)
                {
                    if (_validator.IsDeviceAllowed(camera.DeviceId))
                    {
                        SelectionTreeViewItemData cur = AddDeviceNode(data, camera);
                        itemsToAdd.Add(cur);
                    }
                }
            }

            // Perform sorting, if any
            if (sortComparer != null)
            {
                // List.Sort is not stable, so nodes the comparer treats as equal may appear in any
                // order.
                itemsToAdd.Sort(sortComparer);
            }

            // The caller owns the returned list; nothing here keeps a reference to it.
            return itemsToAdd;
        }

        /// <summary>
        /// Appends one leaf per allowed view item of currentView to result and does nothing for a
        /// null view or item list. The view item's position is recorded even for items that are
        /// skipped.
        /// </summary>
        private void AddViewToTree(TreeViewItemData data, List<TreeViewItemData> result, Data.Configuration.View currentView)
        {
            if (currentView != null && currentView.ViewItems != null)
            {
                // Counts every view item, allowed or not, so the index matches the item's position
                // in ViewItems. For example, if items 0 and 1 are rejected, the third item is
                // flagged with index 2.
                int index = 0;
                foreach (Data.Configuration.ViewItemBase item in currentView.ViewItems)
                {
                    // Validate
                    if (_validator.IsViewItemAllowed(item))
                    {
                        // Passes true, unlike the view branch of ExpandTreeNode, and the item is
                        // then marked as coming from the current view.
                        SelectionItem choice = _validator.Create(item, true);
                        choice.OriginalViewItemIndex = index; // This is from current view, flag the index
                        choice.OriginatesFromCurrentView = true;

                        bool supressed = false;
                        // Validate SelectionItem source device exists
                        if (choice.HasDeviceSettings &&
                            _controllerManager != null && _controllerManager.ApplicationController != null &&
                            _controllerManager.ApplicationController.SystemInformation != null &&
                            _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null)
                        {
                            // Only existence is checked here; unlike the view branch, a surviving
                            // device keeps the view item's name rather than the server's device
                            // name.
                            Shared.ServerAPI.Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(choice.DeviceId);
                            if (device == null)
                            {
                                supressed = true;
                            }
                        }

                        if (!supressed)
                        {
                            bool isSelected = false;

                            // When the Id is already selected, the stored instance replaces the
                            // new one. That stored instance keeps its own index and current-view
                            // flags, not the ones just set.
                            if (treeSelection.ContainsKey(choice.Id))
                            {
                                choice = treeSelection[choice.Id]; // Use the same instance as currently selected
                                isSelected = true;
                            }
                            string choiceName = item.DisplayName;
                            if (item is Data.Configuration.IEmbeddedCameraViewItem)
                            {
                                choiceName = choiceName + " (" + choice.DeviceName + ")";
                            }
                            SelectionTreeViewItemData cur = new SelectionTreeViewItemData(choice, choiceName, false, data, true, true);

                            cur.IsChecked = isSelected;

                            // The first already-checked item met while no initial selection exists
                            // becomes the selected node.
                            if (!_initialSelectionDone) // Nothing selected so far
                            {
                                if (isSelected)
                                {
                                    _initialSelectionDone = true;
                                    cur.IsSelected = true;
                                }
                            }
                            result.Add(cur);
                        }
                    }
                    // Incremented outside the validation check so skipped items still advance the
                    // position.
                    index++;
                }
                // Set even when no item was checked, so after any non-empty expansion of a current
                // view or floating window no later node is auto-selected.
                _initialSelectionDone = true;
            }
        }

        /// <summary>
        /// Removes the node's SelectionItem from the selection and raises SelectionItemDeleted only
        /// if its Id was present, so repeated unchecks raise a single event. Nodes whose identifier
        /// is not a SelectionItem change nothing but selection.
        /// </summary>
        internal void HandleTreeViewCheckBoxUnchecked(SelectionTreeViewItemData data)
        {
            if (data == null)
            {
                return;
            }

            // Removal is by Id, so a different instance with the same Id would also be removed and
            // the event carries the node's instance.
            SelectionItem choice = data.Identifier as SelectionItem;
            if (choice != null && treeSelection.ContainsKey(choice.Id))
            {
                treeSelection.Remove(choice.Id);
                FireSelectionItemDeleted(choice);
            }
            // The node is made the selected tree item whether or not anything was removed.
            data.IsSelected = true;
        }

        /// <summary>
        /// Adds the node's SelectionItem and raises SelectionItemAdded only if its Id is new, so a
        /// duplicate check raises no event. Either way the node becomes the selected item.
        /// </summary>
        internal void HandleTreeViewCheckBoxChecked(SelectionTreeViewItemData data)
        {
            if (data == null)
            {
                return;
            }

            SelectionItem choice = data.Identifier as SelectionItem;
            if (choice != null && !treeSelection.ContainsKey(choice.Id))
            {
                treeSelection.Add(choice.Id, choice);
                FireSelectionItemAdded(choice);
            }
            data.IsSelected = true;
        }

        /// <summary>
        /// Current selection keyed by SelectionItem.Id. The Id is a string, so device leaves under
        /// groups carry the group-prefixed Id from DeviceExportSettings.
        /// </summary>
        private Dictionary<string, SelectionItem> treeSelection = new Dictionary<string, SelectionItem>();

        /// <summary>
        /// Scans the preselection once, both to fill treeSelection and to choose the tree shape.
        /// Null entries are skipped, and a duplicate Id keeps the first instance.
        /// </summary>
        private void InitTree(Collection<SelectionItem> preselectedItems)
        {
            // Set by any item with view item settings; that forces the full tree.
            bool hasViewItemSettings = false;
            // Set only by items that have device settings but no view item settings.
            bool hasOnlyDeviceSettings = false;

            // Find out which nodes types are referenced in preselection
            foreach (SelectionItem item in preselectedItems)
            {
                if (item != null)
                {
                    if (item.HasViewItemSettings)
                    {
                        hasViewItemSettings = true;
                    }
                    else if (item.HasDeviceSettings)
                    {
                        hasOnlyDeviceSettings = true;
                    }

                    // Guards against duplicate Ids in the preselection, which Dictionary.Add would
                    // reject with an exception.
                    if (!treeSelection.ContainsKey(item.Id))
                    {
                        treeSelection.Add(item.Id, item);
                    }
                }
            }

            // Build a reduced tree
            if (!hasViewItemSettings && hasOnlyDeviceSettings)
            {
                // Only a device-only preselection gives the reduced tree. An empty list, or items
                // with neither kind of settings, leads to the full tree.
                InitReducedTree();
            }
            else
            {
                InitFullTree();
            }
        }

        /// <summary>
        /// Root order: current view and any floating windows first, then all views, then camera
        /// groups added directly as roots.
        /// </summary>
        private void InitFullTree()
        {
            // Reads ApplicationController and MultiWindowController without null checks, unlike
            // the guarded steps below.
            AddCurrentViewAndLinkedWindows();

            // Root - by ViewGroups hierarchy
            if (_controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.Configuration != null &&
                _controllerManager.ApplicationController.Configuration.ViewGroupManager != null && _controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups != null)
            {
                SelectionTreeViewItemData viewGroups = new SelectionTreeViewItemData(_controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups, Strings.GeneralSectionAllViews, true, null, false, true);
                RootNodes.Add(viewGroups);
            }

            // Root - CameraGroups, when camera view items are available
            if (Data.Configuration.ViewItemBase.PluginTypes.Contains(typeof(Data.ContentTypes.CameraContentType.CameraViewItem)))
            {
                // A null parent makes the camera groups top-level entries in RootNodes.
                BuildRootCameraGroupsNode(null, RootNodes);
            }
        }

        private void InitReducedTree()
        {
            // Single root whose children come from the selected-devices branch of ExpandTreeNode.
            SelectionTreeViewItemData parent = new SelectionTreeViewItemData(_selectedDevicesId, Strings.GeneralSelectionSelectedDevices, true, null, false, true);
            // Starts expanded so the preselected devices are listed without a click.
            parent.IsExpanded = true;

            RootNodes.Add(parent);
        }
        /// <summary>
        /// Adds the current-view root and one root per linked floating window, each only if its
        /// view has at least one item the validator allows.
        /// </summary>
        private void AddCurrentViewAndLinkedWindows()
        {
            // Current view
            SelectionTreeViewItemData currentViewNode = new SelectionTreeViewItemData(_currentViewNodeId, Strings.GeneralSectionCurrentView, true, null, false, true);
            // The node is expanded before it is known whether it will be added at all.
            currentViewNode.IsExpanded = true;
            if (ViewContainsAnyUseFullItems(_controllerManager.ApplicationController.SelectedView))
            {
                RootNodes.Add(currentViewNode);
            }

            // All window nodes share _floatingWindowsNodeId; each is told apart by the
            // DisplayedView copied onto its node.
            ReadOnlyCollection<DetachedViewWindow> linkedWindows = _controllerManager.MultiWindowController.LinkedWindows;
            if (linkedWindows != null && linkedWindows.Count > 0)
            {
                foreach (DetachedViewWindow window in linkedWindows)
                {
                    string floatingWindowString;
                    // A negative window number leaves the number out. For example, 2 gives "label
                    // 2", while -1 gives "label " with a trailing space.
                    if (window.WindowManager.WindowNumber >= 0)
                        floatingWindowString = window.WindowManager.WindowNumber.ToString(CultureInfo.CurrentCulture);
                    else
                        floatingWindowString = "";
                    string name = string.Format(CultureInfo.CurrentUICulture, "{0} {1}", Strings.GeneralSectionFloatingWindow, floatingWindowString);
                    // The DisplayedView is taken now, when the roots are built; a view changed in
                    // the window later is not reflected on expansion.
                    SelectionTreeViewWindowData windowNode = new SelectionTreeViewWindowData(_floatingWindowsNodeId, name, true, null, false, true);
                    windowNode.DisplayedView = window.DisplayedView;
                    if (ViewContainsAnyUseFullItems(windowNode.DisplayedView))
                    {
                        RootNodes.Add(windowNode);
                    }
                }
            }
        }

        /// <summary>
        /// True as soon as one item passes IsViewItemAllowed; a null view or item list gives false.
        /// </summary>
        private bool ViewContainsAnyUseFullItems(Data.Configuration.View view)
        {
            if (view != null && view.ViewItems != null)
            {
                foreach (Data.Configuration.ViewItemBase item in view.ViewItems)
                {
                    // Validate
                    if (_validator.IsViewItemAllowed(item))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the server's top-level camera groups as folder nodes under parentNode in
        /// childNodes. It does nothing if any link to the camera group list is null.
        /// </summary>
        private void BuildRootCameraGroupsNode(TreeViewItemData parentNode, IList<TreeViewItemData> childNodes)
        {
            if (_controllerManager != null && _controllerManager.ApplicationController != null &&
                _controllerManager.ApplicationController.SystemInformation != null &&
                _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null &&
                _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups != null)
            {
                // Copy it so the sort doesn't mess up the underlying camera node collection
                List<Shared.ServerAPI.CameraGroup> list =
                    new List<Shared.ServerAPI.CameraGroup>(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups);

                foreach (Shared.ServerAPI.CameraGroup cameraGroup in list)
                {
                    // Offline, each top-level group is replaced by its direct subgroups, so the
                    // roots start one level down.
                    if (_controllerManager.ApplicationController.IsOffline)
                    {
                        // This group does not have devices, supress it in offline mode
                        // Check it's children instead - add those
                        foreach (Shared.ServerAPI.CameraGroup child in cameraGroup.CameraGroups)
                        {
                            AddFolderNode(child, parentNode, childNodes);
                        }
                    }
                    else
                    {
                        // Add the group itself
                        AddFolderNode(cameraGroup, parentNode, childNodes);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a folder node for any server group. It is static because it reads no instance
        /// state, and it replaces the server's cameras constant with the localized cameras node
        /// text.
        /// </summary>
        private static void AddFolderNode(Shared.ServerAPI.Group group, TreeViewItemData parentNode, IList<TreeViewItemData> childNodes)
        {
            string name = group.Name;

            // An exact, case-sensitive match is needed; any other name is shown as the server
            // sends it.
            if (name.Equals(VideoOS.Common.CommandApi.ServerAPIConsts.CamerasConstant))
                name = SystemPanelControlResources.CamerasNodeText;

            SelectionTreeViewItemData cameraGroupNode = new SelectionTreeViewItemData(group, name, true, parentNode, false, true);
            childNodes.Add(cameraGroupNode);
        }

        /// <summary>
        /// Builds a checkable leaf for one device, using the validator to create its SelectionItem
        /// from export settings. It marks the leaf checked if its Id is in the selection.
        /// </summary>
        private SelectionTreeViewItemData AddDeviceNode(TreeViewItemData parentNode, Shared.ServerAPI.Device device)
        {
            Data.Export.ExportSettings exportSettings;
            // Under a server group the settings get a group-prefixed Id. For example, group G and
            // base Id X give the Id G's string followed by X, so the same device under two groups
            // is checked and reported separately.
            if (parentNode.Identifier is Shared.ServerAPI.Group && (parentNode.Identifier as Shared.ServerAPI.Group) != null)
            {
                exportSettings = new DeviceExportSettings(((Shared.ServerAPI.Group)parentNode.Identifier).GroupId);
            }
            else
            {
                exportSettings = new Data.Export.ExportSettings();
            }
            // The device setting must be set before Create and before the name is read for the
            // node and its compare tag.
            exportSettings.ExportDeviceSetting = new Data.Export.ExportDeviceSetting(device); // Always devicepath, can't use exportdevicesetting.sourceid in this case though (since it has no view id)
            
            SelectionItem choice = _validator.Create(exportSettings);
            SelectionTreeViewItemData device1 = new SelectionTreeViewItemData(choice, exportSettings.ExportDeviceSetting.DeviceName, false, parentNode, true, true);
            // The tag gives the device comparer a name and shortcut to sort on.
            TreeNodeSortComparer.SetCompareTag(device1, new DefaultComparableTreeViewItemTag(exportSettings.ExportDeviceSetting.DeviceName, device.Shortcut));

            // Looks up the export settings' Id, prefixed under groups, not the created
            // SelectionItem's Id, to decide the checked state.
            if (treeSelection.ContainsKey(exportSettings.Id))
            {
                device1.IsChecked = true;
            }
            return device1;
        }

        /// <summary>
        /// The handler is invoked only when at least one subscriber exists; the event args wrap the
        /// item passed in.
        /// </summary>
        private void FireSelectionItemAdded(SelectionItem item)
        {
            if (SelectionItemAdded != null)
            {
                SelectionItemAdded(this, new SelectionItemEventArgs(item));
            }
        }

        /// <summary>
        /// Counterpart for removals, raised only after the item has left treeSelection.
        /// </summary>
        private void FireSelectionItemDeleted(SelectionItem item)
        {
            if (SelectionItemDeleted != null)
            {
                SelectionItemDeleted(this, new SelectionItemEventArgs(item));
            }
        }

        /// <summary>
        /// Sorts the children of camera, microphone and speaker groups, using the compare tags set
        /// on device leaves.
        /// </summary>
        private readonly TreeNodeSortComparer _deviceNodeComparer = new TreeNodeSortComparer(true, true, true);

        /// <summary>
        /// Special class dedicated to 'devices' in the treeview, which uses a separate identity - this identity hint that the embedded, similarly CAM_ named
        /// DeviceExportSettings instances will focus on the video aspect as created in the treeview, and not e.g. microphone/speaker.
        /// By avoiding having the same id.toString value, no selection event conflict in that view.
        /// This is stripped off before consumers use them.
        /// </summary>
        private class DeviceExportSettings : Data.Export.ExportSettings
        {
            /// <summary>
            /// String form of the parent group's Guid, fixed at construction.
            /// </summary>
            private string _parentId;
            /// <summary>
            /// Prefixing the base Id with the parent id gives each group its own Id for the same
            /// device, so treeSelection can hold it once per group.
            /// </summary>
            public override string Id
            {
                get { return _parentId + base.Id; }
            }

            /// <summary>
            /// The base constructor runs first; only the prefix is set here.
            /// </summary>
            public DeviceExportSettings(Guid parentId)
            {
                _parentId = parentId.ToString();
            }
        }
    }
}
