/*
 * Builds the node data for a load-on-expand tree with three top-level kinds of entry: camera
 * groups and servers, a single "current view" entry, and a "views" entry. The methods are static
 * and read their data from the application controller's server configuration, view group manager
 * and video wall manager. GetTopLevelNodes fills the root level first. GetExpandedSubItems is then
 * called for each node the user expands; it returns only that node's direct children, so deeper
 * levels are built one expansion at a time. The two static comparers are shared by every call, and
 * the views comparer captures the application controller when the type is first used, so that
 * controller must already exist by then.
 */
namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Media;
    using VideoOS.RemoteClient.Application.Common;
    using VideoOS.RemoteClient.Application.Data.Configuration;
    using VideoOS.RemoteClient.Application.UI.Common;
    using VideoOS.RemoteClient.Application.UI.Common.SelectionTree;
    using VideoOS.RemoteClient.Data.VideoWall;
    using VideoOS.Shared.ServerAPI;
    using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
    using VideoOS.UI.Common.WPF.Utils.Converters;
    using Group = VideoOS.RemoteClient.Application.Data.Configuration.Group;
    using View = VideoOS.RemoteClient.Application.Data.Configuration.View;

    /// <summary>
    /// This Class contains the methods to fill the tree of cameragroups and view groups
    /// </summary>
    public class TreeViewFiller
    {
        #region Private fields
        /// <summary>
        /// Compares the tree nodes
        /// </summary>
        private static readonly TreeNodeSortComparer NodeComparer = new TreeNodeSortComparer(true, true, true);

        /// <summary>
        /// Specific sort comparer for the view tree
        /// </summary>
        private static readonly ViewsTreeSortComparer ViewsNodeComparer = new ViewsTreeSortComparer(Application.ControllerManager.ApplicationController);
        #endregion

        /// <summary>
        /// The private constructor keeps the class from being instantiated; it is only used through
        /// its static methods.
        /// </summary>
        private TreeViewFiller()
        {
        }

        /// <summary>
        /// Fill the tree with the groups
        /// </summary>
        /// <param name="viewsNodeIdentifier">The group node identifer</param>
        /// <param name="currentViewNodeIdentifier">The current view node identifier.</param>
        /// <returns>List of the added TreeViewItemData</returns>
        internal static ObservableCollection<TreeViewItemData> GetTopLevelNodes(object viewsNodeIdentifier, object currentViewNodeIdentifier)
        {
            // Server and cameragroups
            ObservableCollection<TreeViewItemData> nodeItemCollection = GetTopLevelCameraGroups();

            // Current view
            TreeViewItemData currentViewNode = new TreeViewItemData(currentViewNodeIdentifier, resources.Strings.SequencePreviewTreeViewCurrentView, false, null);
            // The current view entry is created with a false flag and gets no image here, unlike
            // the group entries, which pass true.
            nodeItemCollection.Add(currentViewNode);

            // Views
            TreeViewItemData viewsNode = new TreeViewItemData(viewsNodeIdentifier, resources.Strings.SequencePreviewTreeViewViews, true, null);
            // The views entry has no parent and no children yet; its sub items are built only
            // later, when GetExpandedSubItems recognises its identifier.
            TreeViewProperties.SetNodeImage(viewsNode, SelectionTree.TreeImageViewGroupImage);
            nodeItemCollection.Add(viewsNode);

            // Only the camera groups are sorted; the current view and views entries are appended
            // after the sort, so they always come last at the root.
            return nodeItemCollection;
        }

        /// <summary>
        /// Expands the item that has been activated in the tree.
        /// </summary>
        /// <param name="expandedItem">The expanded item.</param>
        /// <param name="viewsNodeIdentifier">The views node identifier.</param>
        /// <returns>List of the expanded item and containing items or NULL</returns>
        internal static List<TreeViewItemData> GetExpandedSubItems(TreeViewItemData expandedItem, object viewsNodeIdentifier)
        {
            // Stays null when no item is given, so callers must handle a null result as well as an
            // empty list.
            List<TreeViewItemData> items = null;
            if (expandedItem != null)
            {
                // The CameraGroup test runs first, so a camera group node is never compared with
                // the views identifier.
                if (expandedItem.Identifier is CameraGroup)
                {
                    items = GetAllCameraGroupItems(expandedItem);
                }
                else if (expandedItem.Identifier == viewsNodeIdentifier)
                {
                    // The views identifier is compared with ==, so the caller must pass the same
                    // identifier object it gave GetTopLevelNodes. Passing two nulls rebuilds the
                    // first level of view groups from scratch.
                    items = GetViewGroups(null, null);
                }
                else
                {
                    // Every other identifier goes here, including view groups, groups, the smart
                    // wall entry, video walls and leaf nodes. An unknown type yields an empty list
                    // rather than null.
                    items = GetViewGroupExpanded(expandedItem);
                }
            }

            return items;
        }

        #region Private methods
        /// <summary>
        /// Gets the top level camera groups
        /// </summary>
        private static ObservableCollection<TreeViewItemData> GetTopLevelCameraGroups()
        {
            // The configured camera groups are copied into a new list before they are iterated.
            List<CameraGroup> managementServerCameraGroups = new List<CameraGroup>(Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups);
            List<TreeViewItemData> nodeCollection = new List<TreeViewItemData>();

            foreach (CameraGroup cameraGroup in managementServerCameraGroups)
            {
                TreeViewItemData node = new TreeViewItemData(cameraGroup, cameraGroup.Name, true, null);
                // Management server groups get a connected or disconnected server image; every
                // other group gets the plain group image.
                if (cameraGroup.IsManagementServer)
                {
                    TreeViewProperties.SetNodeImage(node, GetServerImage(cameraGroup));
                }
                else
                {
                    TreeViewProperties.SetNodeImage(node, SelectionTree.TreeImageGroupImage);
                }

                nodeCollection.Add(node);
            }

            // The nodes are sorted here, before they are wrapped in the observable collection, so
            // the collection is created already in order.
            nodeCollection.Sort(NodeComparer);

            return new ObservableCollection<TreeViewItemData>(nodeCollection);
        }

        /// <summary>
        /// All items in recursive Cameragroups are added
        /// </summary>
        /// <param name="parent">Parent node</param>
        /// <returns>List of Tree nodes</returns>
        private static List<TreeViewItemData> GetAllCameraGroupItems(TreeViewItemData parent)
        {
            // A parent whose identifier is not a CameraGroup leaves this null, and
            // AddCameraGroupItems then returns an empty list.
            CameraGroup cameraGroup = null;
            if (parent != null)
            {
                cameraGroup = parent.Identifier as CameraGroup;
            }

            return AddCameraGroupItems(cameraGroup, parent);
        }

        /// <summary>
        /// Recursive method to add the camera groups and their cameras to the tree
        /// </summary>
        /// <param name="group">Camera group that again contains camera groups and cameras</param>
        /// <param name="parent">Parent node</param>
        /// <returns>List of sub tree nodes</returns>
        private static List<TreeViewItemData> AddCameraGroupItems(CameraGroup group, TreeViewItemData parent)
        {
            List<TreeViewItemData> parentSubitems = new List<TreeViewItemData>();
            // Casting null to CameraGroup makes the compiler pick CameraGroup's == overload if one
            // exists. A null group skips both loops and produces an empty, sorted list.
            if ((CameraGroup)null != group)
            {
                foreach (CameraGroup childGroup in group.CameraGroups)
                {
                    TreeViewItemData node = new TreeViewItemData(childGroup, childGroup.Name, true, parent);
                    if (childGroup.IsManagementServer)
                    {
                        TreeViewProperties.SetNodeImage(node, GetServerImage(childGroup));
                    }
                    else
                    {
                        TreeViewProperties.SetNodeImage(node, SelectionTree.TreeImageGroupImage);
                    }

                    parentSubitems.Add(node);
                }

                // Cameras are iterated over a copy of the group's camera list rather than the live
                // collection.
                List<Camera> cameras = new List<Camera>(group.Cameras);

                foreach (Camera camera in cameras)
                {
                    AddItemCamera(parentSubitems, camera, parent);
                }
            }

            // Child groups and cameras are gathered in one list and sorted together, so a group's
            // folders and cameras share a single ordering.
            parentSubitems.Sort(NodeComparer);

            return parentSubitems;
        }

        /// <summary>
        /// Adding cameras to the tree
        /// </summary>
        /// <param name="parentSubitems">Parent sub items</param>
        /// <param name="camera">Camera</param>
        /// <param name="parent">Parent Node</param>
        private static void AddItemCamera(List<TreeViewItemData> parentSubitems, Camera camera, TreeViewItemData parent)
        {
            // Null cameras in the group are skipped silently instead of producing an empty node.
            if ((Camera)null != camera)
            {
                TreeViewItemData node = new TreeViewItemData(camera, camera.Name, false, parent);
                TreeViewProperties.SetNodeImage(node, SelectionTree.TreeImageCamera);

                parentSubitems.Add(node);
            }
        }

        /// <summary>
        /// Gets the server image.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>Correct server image</returns>
        private static ImageSource GetServerImage(VideoOS.Shared.ServerAPI.Group group)
        {
            // A server whose ServerInfo reports no configuration is shown as disconnected. The
            // CameraGroup nodes above are passed in as their ServerAPI.Group base type.
            if (!group.ServerInfo.HasConfiguration)
            {
                return SelectionTree.TreeImageServerDisconnectedImage;
            }

            return SelectionTree.TreeImageServerConnectedImage;
        }

        /// <summary>
        /// Gets the first levels of view groups
        /// </summary>
        /// <param name="changedViewGroup">Changed view group</param>
        /// <param name="currentViewGroups">Current collection of view groups</param>
        /// <returns>List of Tree Nodes</returns>
        private static List<TreeViewItemData> GetViewGroups(ViewGroup changedViewGroup, List<TreeViewItemData> currentViewGroups)
        {
            // A fresh list is used for a full rebuild; when an existing list is supplied, that
            // list is changed in place and returned.
            List<TreeViewItemData> nodeCollection = new List<TreeViewItemData>();

            if (currentViewGroups != null)
            {
                // From here on the caller's own list is modified and sorted, so the caller sees
                // every change.
                nodeCollection = currentViewGroups;
            }

            if (Application.ControllerManager.ApplicationController.Configuration != null)
            {
                // Starts as an empty list, so a changed group that is neither re-added nor the
                // smart wall produces no new nodes in the loop below.
                ConfigurationItemList viewGroups = new ConfigurationItemList(null);
                if (changedViewGroup != null)
                {
                    // Checks whether the changed group still exists in the view group manager,
                    // which decides between rebuilding it and only removing it.
                    bool isAdded = Application.ControllerManager.ApplicationController.Configuration.ViewGroupManager.HasViewGroup(changedViewGroup.Id);
                    // A changed group that still exists is rebuilt by itself, unless it is the
                    // smart wall group. The smart wall group falls to neither branch here and is
                    // handled in the block that checks for the smart wall further down.
                    if (changedViewGroup != Application.ControllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup && isAdded)
                    {
                        viewGroups.Add(changedViewGroup);
                    }
                    else if (!isAdded)
                    {
                        // A group that no longer exists is only handed to RemoveChangedViewGroup
                        // together with the list; no node for it is added.
                        UI.Panels.Controls.ViewsPanelControl.RemoveChangedViewGroup(changedViewGroup, nodeCollection);
                    }
                }
                else
                {
                    // With no changed group, all view groups from the manager are used, which is
                    // the only path GetExpandedSubItems takes.
                    viewGroups = Application.ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups;
                }

                foreach (ViewGroup viewGroup in viewGroups)
                {
                    if (viewGroup.Visible)
                    {
                        // RemoveChangedViewGroup is called for the group and the working list
                        // before the group's new node is appended. Invisible groups are skipped
                        // entirely, both here and for the node.
                        UI.Panels.Controls.ViewsPanelControl.RemoveChangedViewGroup(viewGroup, nodeCollection);
                        // The display name is passed through ViewsTreeSortComparer.ViewGroupName
                        // rather than used as it is.
                        TreeViewItemData node = new TreeViewItemData(viewGroup, ViewsTreeSortComparer.ViewGroupName(viewGroup.DisplayName), true, null);
                        if (viewGroup.ReadOnly)
                        {
                            TreeViewProperties.SetNodeImage(node, SelectionTree.TreeImageViewGroupReadOnlyImage);
                        }
                        else
                        {
                            TreeViewProperties.SetNodeImage(node, SelectionTree.TreeImageViewGroupImage);
                        }

                        nodeCollection.Add(node);
                    }
                }

                // Runs on a full rebuild (null) or when the changed group is the smart wall group,
                // so smart wall handling is kept apart from the ordinary view groups.
                if (changedViewGroup == Application.ControllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup || changedViewGroup == null)
                {
                    if (changedViewGroup != null)
                    {
                        UI.Panels.Controls.ViewsPanelControl.RemoveChangedViewGroup(changedViewGroup, nodeCollection);
                    }

                    // The smart wall entry is added only when the video wall manager exists,
                    // reports a video wall, and returns at least one wall. With none, a full
                    // rebuild shows no smart wall node.
                    if (Application.ControllerManager.ApplicationController.VideoWallManager != null && Application.ControllerManager.ApplicationController.VideoWallManager.HasVideoWall)
                    {
                        List<VideoWall> videoWalls = Application.ControllerManager.ApplicationController.VideoWallManager.GetVideoWalls();
                        if (videoWalls != null && videoWalls.Count > 0)
                        {
                            // The node's identifier is the manager's SmartWallViewGroup, which
                            // GetViewGroupExpanded compares against to list the video walls.
                            TreeViewItemData node = new TreeViewItemData(Application.ControllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup, ViewsTreeSortComparer.ViewGroupName(ViewsTreeSortComparer._smartWallName), true, null);
                            TreeViewProperties.SetNodeImage(node, SelectionTree.TreeImageViewGroupReadOnlyImage);
                            nodeCollection.Add(node);
                        }
                    }
                }
            }

            // The whole list is sorted with the views comparer, including any nodes that were
            // already in a caller-supplied list.
            nodeCollection.Sort(ViewsNodeComparer);

            return nodeCollection;
        }

        /// <summary>
        /// Gets the expanded subitems of view groups
        /// </summary>
        /// <param name="expandedItem">Item to expand</param>
        /// <returns>List of sub items</returns>
        private static List<TreeViewItemData> GetViewGroupExpanded(TreeViewItemData expandedItem)
        {
            List<TreeViewItemData> nodeCollection = new List<TreeViewItemData>();

            if (expandedItem != null)
            {
                // The identifier is cast once to each candidate type. The if chain below takes the
                // first match, starting with the smart wall entry.
                object item = expandedItem.Identifier;
                ViewGroup viewGroup = item as ViewGroup;
                Group group = item as Group;
                VideoWall videoWall = item as VideoWall;

                // Smart Wall
                if (item == Application.ControllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup)
                {
                    // Each video wall becomes an expandable child of the smart wall node; its
                    // monitors are listed when that child is expanded.
                    List<VideoWall> videoWalls = Application.ControllerManager.ApplicationController.VideoWallManager.GetVideoWalls();
                    foreach (VideoWall smartWall in videoWalls)
                    {
                        TreeViewItemData node = new TreeViewItemData(smartWall, smartWall.Name, true, expandedItem);
                        TreeViewProperties.SetNodeImage(node, SelectionTree.TreeImageSmartWallImage);
                        nodeCollection.Add(node);
                    }
                }

                // View Group and its Sub Groups
                else if (viewGroup != null)
                {
                    // Only the view group's sub groups are listed here, not views. The view
                    // group's own ReadOnly flag picks the image for each sub group.
                    foreach (Group subGroup in viewGroup.Groups)
                    {
                        TreeViewItemData node = new TreeViewItemData(subGroup, subGroup.DisplayName, true, expandedItem);
                        // A read-only view group gives its sub groups the read-only group image,
                        // so the lock state is visible one level down.
                        if (viewGroup.ReadOnly)
                        {
                            TreeViewProperties.SetNodeImage(node, SelectionTree.TreeImageGroupReadOnlyImage);
                        }
                        else
                        {
                            TreeViewProperties.SetNodeImage(node, SelectionTree.TreeImageGroupImage);
                        }

                        nodeCollection.Add(node);
                    }
                }

                // Groups and View
                else if (group != null)
                {
                    // For a nested group the read-only state comes from
                    // FindReadOnlyStateOfViewGroup on the tree node rather than from the group
                    // itself. That state then sets the image of every sub group and view below it.
                    bool isReadOnly = UI.Panels.Controls.ViewsPanelControl.FindReadOnlyStateOfViewGroup(expandedItem);
                    foreach (Group subGroup in group.Groups)
                    {
                        TreeViewItemData node = new TreeViewItemData(subGroup, subGroup.DisplayName, true, expandedItem);
                        if (isReadOnly)
                        {
                            TreeViewProperties.SetNodeImage(node, SelectionTree.TreeImageGroupReadOnlyImage);
                        }
                        else
                        {
                            TreeViewProperties.SetNodeImage(node, SelectionTree.TreeImageGroupImage);
                        }

                        nodeCollection.Add(node);
                    }

                    foreach (View subView in group.Views)
                    {
                        // The visible text joins the view's name and shortcut through
                        // BuildDisplayNameWithShortcut.
                        string displayName = Utilities.BuildDisplayNameWithShortcut(subView.DisplayName, subView.Shortcut);
                        TreeViewItemData node = new TreeViewItemData(subView, displayName, false, expandedItem);
                        if (isReadOnly)
                        {
                            // Both branches convert the same layout icon. Read-only views differ
                            // only by the lock overlay made visible next.
                            ImageSource image = BitmapConverter.ConvertImageToImageSource(subView.ViewLayout.Icon);
                            TreeViewProperties.SetNodeImage(node, image);
                            TreeViewProperties.SetLockOverlayVisibility(node, System.Windows.Visibility.Visible);
                        }
                        else
                        {
                            ImageSource image = BitmapConverter.ConvertImageToImageSource(subView.ViewLayout.Icon);
                            TreeViewProperties.SetNodeImage(node, image);
                        }

                        // The plain name and shortcut are attached as a compare tag, kept apart
                        // from the combined display text built above.
                        DefaultComparableTreeViewItemTag tag = new DefaultComparableTreeViewItemTag(subView.DisplayName, subView.Shortcut);
                        TreeNodeSortComparer.SetCompareTag(node, tag);

                        nodeCollection.Add(node);
                    }
                }

                // Video wall monitors
                else if (videoWall != null)
                {
                    // Monitors are looked up by the wall's Id. A null result leaves the list empty
                    // instead of failing.
                    List<Monitor> monitors = Application.ControllerManager.ApplicationController.VideoWallManager.GetMonitors(videoWall.Id);
                    if (monitors != null)
                    {
                        foreach (Monitor monitor in monitors)
                        {
                            // Only monitors whose View is a configuration View get a node; the
                            // shortcut in their compare tag comes from that view.
                            View view = monitor.View as View;
                            if (view != null)
                            {
                                TreeViewItemData node = new TreeViewItemData(monitor, monitor.Name, false, expandedItem);
                                TreeViewProperties.SetNodeImage(node, SelectionTree.TreeImageSmartWallMonitorImage);

                                DefaultComparableTreeViewItemTag tag = new DefaultComparableTreeViewItemTag(monitor.Name, view.Shortcut);
                                TreeNodeSortComparer.SetCompareTag(node, tag);

                                nodeCollection.Add(node);
                            }
                        }
                    }
                }
            }

            // Every expansion result is sorted with the views comparer, whichever branch produced
            // it, even an empty list.
            nodeCollection.Sort(ViewsNodeComparer);

            return nodeCollection;
        }
        #endregion Private methods
    }
}
