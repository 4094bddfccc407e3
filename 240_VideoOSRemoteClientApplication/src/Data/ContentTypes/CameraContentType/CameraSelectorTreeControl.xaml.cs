/*
 * Builds a camera tree whose children load only when a node is expanded. On Loaded, the top-level
 * camera groups from the server configuration become root nodes. Each expansion then builds the
 * expanded group's child groups and cameras. Every node keeps its CameraGroup or Camera object as
 * its identifier, which is how expansion finds the children to load. The node images are looked up
 * once on Loaded and reused for later expansions, and one comparer sorts every level.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.resources;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    /// <summary>
    /// Interaktionslogik für CameraSelectorTreeControl.xaml
    /// </summary>
    public partial class CameraSelectorTreeControl : UserControl
    {
        /// <summary>
        /// These images are set in the Loaded handler from the tree view's resources. They stay
        /// null until then, and also if a resource is missing or is not a BitmapImage.
        /// </summary>
        private ImageSource TreeImageServer;
        private ImageSource TreeImageCameraGroup;
        private ImageSource TreeImageCamera;

        /// <summary>
        /// This single comparer sorts both the root list and every child list, so all levels are
        /// ordered the same way.
        /// </summary>
        private TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer(true, true, true);

        /// <summary>
        /// Construction
        /// </summary>
        public CameraSelectorTreeControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates a node linked to its parent, which is null for roots, sets its image through the
        /// attached property, and appends it to the caller's list. The caller sorts the list
        /// afterwards.
        /// </summary>
        private static void AddTreeNode(object identifier, string nodeText, bool hasPossibleSubitems, ImageSource nodeImage,
            TreeViewItemData parent, List<TreeViewItemData> addNodeToThisCollection)
        {
            TreeViewItemData newTreeNode = new TreeViewItemData(identifier, nodeText, hasPossibleSubitems, parent);

            TreeViewProperties.SetNodeImage(newTreeNode, nodeImage);

            addNodeToThisCollection.Add(newTreeNode);
        }

        private void CameraSelectorTreeControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            TreeImageCameraGroup = CameraTreeView.TryFindResource("ScTreeGroupImage") as System.Windows.Media.Imaging.BitmapImage;
            TreeImageCamera = CameraTreeView.TryFindResource("ScTreeCameraImage") as System.Windows.Media.Imaging.BitmapImage;
            TreeImageServer = CameraTreeView.TryFindResource("ScTreeServerSiteImage") as System.Windows.Media.Imaging.BitmapImage;

            List<TreeViewItemData> treeData = new List<TreeViewItemData>();
            // Copies the configured groups into a new list before building the roots.
            List<CameraGroup> groups = new List<CameraGroup>(Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups);
            foreach (CameraGroup group in groups)
            {
                // Management-server groups get the server image and other groups the group image.
                // Every group is added with hasPossibleSubitems true.
                if (group.IsManagementServer)
                {
                    AddTreeNode(group, group.Name, true, TreeImageServer, null, treeData);
                }
                else
                {
                    AddTreeNode(group, group.Name, true, TreeImageCameraGroup, null, treeData);
                }
            }

            treeData.Sort(_nodeComparer);

            // Replaces the whole root list each time Loaded runs.
            CameraTreeView.ItemsSource = treeData;
        }

        /// <summary>
        /// Builds the child list for the expanded node in a fresh list. Child groups are added
        /// before cameras, but the sort below sets the final order.
        /// </summary>
        private void TreeView_OnItemHasBeenExpandedSynchronousEvent2(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            List<TreeViewItemData> treeData = new List<TreeViewItemData>();

            // If Data is null, or its identifier is not a CameraGroup, the list stays empty and
            // the node gets no children.
            if (args != null && args.Data != null)
            {
                var nodeData = args.Data;
                var identifier = nodeData.Identifier;
                var cameraGroup = identifier as CameraGroup;

                if (cameraGroup != null)
                {
                    foreach (CameraGroup group in cameraGroup.CameraGroups)
                    {
                        if (group.IsManagementServer)
                        {
                            AddTreeNode(group, group.Name, true, TreeImageServer, nodeData, treeData);
                        }
                        else
                        {
                            var name = group.Name;
                            // A non-server child group whose name equals
                            // DataConvert.CamerasConstant is shown under the localized name. Its
                            // identifier is still the group itself. Root groups are not renamed.
                            if (name.Equals(DataConvert.CamerasConstant))
                                name = Strings.SelectCameraDialog_XPECameraGroupName;
                            AddTreeNode(group, name, true, TreeImageCameraGroup, nodeData, treeData);
                        }
                    }

                    foreach (Camera camera in cameraGroup.Cameras)
                    {
                        // Cameras are added with hasPossibleSubitems false, unlike groups.
                        AddTreeNode(camera, camera.Name, false, TreeImageCamera, nodeData, treeData);
                    }
                }
            }

            treeData.Sort(_nodeComparer);

            // The sorted list goes back through args as the expanded node's children.
            args.ChildItemDatas = treeData;
        }
    }
}
