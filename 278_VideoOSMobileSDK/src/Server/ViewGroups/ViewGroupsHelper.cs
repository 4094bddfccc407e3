using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.ViewGroupItem;

namespace VideoOS.Mobile.SDK.Server.ViewGroups
{
    public class ViewGroupsHelper
    {
        /// <summary>
        /// Synchronous Function for retrieving the view information (views and folders in the tree structure)
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="tree"></param>
        /// <param name="timeout"></param>
        public static void GetViewTree(ISyncMode connection, ViewGroupTree tree, TimeSpan timeout)
        {
            // Get the sub items
            GetSubItemsResponse response = connection.GetSubItems(tree.ItemId, timeout);
            // Add the subitemsview to the tree
            // And repeat the steps for this when it's a new view or subgroup
            Guid camId;
            foreach (VideoOS.Mobile.MetaChannel.CommEnties.ViewItem subItems in response.SubItems.ViewItems)
            {
                // For a camera item the item's own id is used as the camera id; other kinds get
                // Guid.Empty.
                camId = (subItems.TypeItem == MetaChannel.CommEnties.ViewItem.ItemType.Camera)
                            ? subItems.ID
                            : Guid.Empty;
                ViewGroupTree t = new ViewGroupTree(subItems.TypeItem,
                                                              subItems.Name, subItems.ID, camId);
                // Only non-camera items are descended into; a camera is a leaf.
                if (t.ItemType != ViewItemType.Camera)
                    GetViewTree(connection, t, timeout);
                // Added after its own subtree is filled, so the parent only ever holds complete
                // children.
                tree.AddSubItem(t);
            }
        }

        /// <summary>
        /// Function for retrieving the public view structure (views and folders in the tree structure)
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static ViewGroupTree GetPublicViews(ISyncMode connection, TimeSpan timeout)
        {
            // Get the tree with views
            ViewGroupTree tree = new ViewGroupTree(ViewItemType.Root,
                                                   ViewGroupTree.PublicViewsName,
                                                   ViewGroupTree.PublicViewsGuid, Guid.Empty);
            GetViewTree(connection, tree, timeout);
            return tree;
        }

        /// <summary>
        /// Function for retrieving the private view structure (views and folders in the tree structure)
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static ViewGroupTree GetPrivateViews(ISyncMode connection, TimeSpan timeout)
        {
            ViewGroupTree tree = new ViewGroupTree(ViewItemType.Root,
                                                   ViewGroupTree.PrivateViewsName,
                                                   ViewGroupTree.PrivateViewsGuid, Guid.Empty);
            GetViewTree(connection, tree, timeout);
            return tree;
        }

        /// <summary>
        /// Function for retrieving the view structure of cameras (views and folders in the tree structure)
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static ViewGroupTree GetAllCamerasViews(ISyncMode connection, TimeSpan timeout)
        {
            ViewGroupTree tree = new ViewGroupTree(ViewItemType.Root,
                                                   ViewGroupTree.AllCamerasListName,
                                                   ViewGroupTree.AllCamerasFolderGuid, Guid.Empty);
            GetViewTree(connection, tree, timeout);
            return tree;
        }

        /// <summary>
        /// Extract the Guids of the cameras in a tree
        /// </summary>
        /// <param name="guids"></param>
        /// <param name="tree"></param>
        public static void ExtractCamerasGuids(List<Guid> guids, ViewGroupTree tree)
        {
            List<ViewGroupTree> cameras = new List<ViewGroupTree>();
            ExtractCameras(cameras, tree);

            foreach (ViewGroupTree camera in cameras)
            {
                guids.Add(camera.CameraId);
            }
        }

        /// <summary>
        /// extract the cameras in a tree
        /// </summary>
        /// <param name="cameras"></param>
        /// <param name="item"></param>
        
        public static void ExtractCameras(List<ViewGroupTree> cameras, ViewGroupTree item)
        {
            if (item.ItemType == ViewItemType.Camera)
            {
                cameras.Add(item);
                return;
            }
            foreach (IViewGroupItem subItem in item.GetMembersList())
            {
                // A member that is not a ViewGroupTree becomes null here and throws on the next
                // ItemType check.
                ExtractCameras(cameras, subItem as ViewGroupTree);
            }
        }
    }
}
