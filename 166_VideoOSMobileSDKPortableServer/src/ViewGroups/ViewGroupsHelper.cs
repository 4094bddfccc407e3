using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Portable.ViewGroupItem;

namespace VideoOS.Mobile.SDK.Portable.Server.ViewGroups
{
    /// <summary>
    /// Helper class for getting Views structure 
    /// </summary>
    public static class ViewGroupsHelper
    {
        /// <summary>
        /// True if user asking for views supports audio in clients
        /// </summary>
        public static bool SupportsAudio = false;

        /// <summary>
        /// Method builds tree of view groups and cameras belongs to them
        /// </summary>
        /// <param name="views"></param>
        /// <param name="tree"></param>
        /// <param name="viewParams"></param>
        /// <param name="timeout">request timeout</param>
        private static void GetViewTree(IViewsSync views, ViewGroupTree tree, ViewParams viewParams, System.TimeSpan timeout)
        {
            // The shared viewParams object is mutated per level, so recursion leaves ViewId set to
            // the last visited node rather than the root.
            viewParams.ViewId = tree.ItemId;
            GetSubItemsResponse response = views.GetViews(viewParams, timeout);

            // A null response or null SubItems simply leaves this node without children instead of
            // failing the whole tree.
            if (response?.SubItems != null)
            {
                // If there are any sub-items - keep searching deeper 
                foreach (var viewItem in response.SubItems.ViewItems)
                {
                    // Only Camera items record their own ID as camera id; every other item type gets
                    // Guid.Empty.
                    var cameraId = viewItem.TypeItem == ViewItem.ItemType.Camera ? viewItem.ID : System.Guid.Empty;
                    var nextViewGroupTree = new ViewGroupTree((ViewItemType)viewItem.TypeItem, viewItem.Name, viewItem.ID, cameraId, viewItem.Timeout, null);

                    // Folders and other non-leaf items are expanded depth-first with one request
                    // per node, so deep trees cost one round trip each.
                    if (!IsItemLeaf((ViewItemType)viewItem.TypeItem))
                    {
                        GetViewTree(views, nextViewGroupTree, viewParams, timeout);
                    }

                    // The child is attached after its own subtree is filled, so the parent never
                    // holds a partially built child.
                    tree.AddSubItem(nextViewGroupTree);
                }
            }
        }

        /// <summary>
        /// Leaf items are never queried for children; a Speaker is a leaf unless SupportsAudio is
        /// set, in which case it is expanded.
        /// </summary>
        private static bool IsItemLeaf(ViewItemType viewItemType)
        {
            if (viewItemType == ViewItemType.Camera || viewItemType == ViewItemType.CaptureProgram ||
                viewItemType == ViewItemType.Playlist || viewItemType == ViewItemType.MobileServer)
                return true;
            if (viewItemType == ViewItemType.Speaker && !SupportsAudio)
                return true;

            return false;
        }

        /// <summary>
        /// Gets the list of Public Views in tree like structure
        /// </summary>
        /// <param name="views">View server interface</param>
        /// <param name="viewParams">Initial view parameters</param>
        /// <param name="timeout">request timeout</param>
        /// <returns></returns>
        public static ViewGroupTree GetPublicViews(IViewsSync views, ViewParams viewParams, System.TimeSpan timeout)
        {
            // Root is a synthetic folder with a fixed name and Guid, no parent and zero timeout;
            // the server children are added beneath it.
            var rootTree = new ViewGroupTree(ViewItemType.Folder, ViewGroupTree.PublicViewsName, ViewGroupTree.PublicViewsGuid, System.Guid.Empty, 0, null);
            GetViewTree(views, rootTree, viewParams, timeout);
            return rootTree;
        }

        /// <summary>
        /// Gets the list of Private Views in tree like structure
        /// </summary>
        /// <param name="views">View server interface</param>
        /// <param name="viewParams">Initial view parameters</param>
        /// <param name="timeout">request timeout</param>
        /// <returns></returns>
        public static ViewGroupTree GetPrivateViews(IViewsSync views, ViewParams viewParams, System.TimeSpan timeout)
        {
            var rootTree = new ViewGroupTree(ViewItemType.Folder, ViewGroupTree.PrivateViewsName, ViewGroupTree.PrivateViewsGuid, System.Guid.Empty, 0, null);
            GetViewTree(views, rootTree, viewParams, timeout);
            return rootTree;
        }

        /// <summary>
        /// Gets the 'All Cameras' view in tree like structure
        /// </summary>
        /// <param name="views">View server interface</param>
        /// <param name="viewParams">Initial view parameters</param>
        /// <param name="timeout">request timeout</param>
        /// <returns></returns>
        public static ViewGroupTree GetAllCamerasView(IViewsSync views, ViewParams viewParams, System.TimeSpan timeout)
        {
            var rootTree = new ViewGroupTree(ViewItemType.Folder, ViewGroupTree.AllCamerasViewName, ViewGroupTree.AllCamerasFolderGuid, System.Guid.Empty, 0, null);
            GetViewTree(views, rootTree, viewParams, timeout);
            return rootTree;
        }

        /// <summary>
        /// Gets the full tree of all views (private, public) and cameras sorted by gorups.
        /// </summary>
        /// <param name="views">View server interface</param>
        /// <param name="viewParams">Initial view parameters</param>
        /// <param name="timeout">request timeout</param>
        /// <returns></returns>
        public static ViewGroupTree GetAllViewsAndCameras(IViewsSync views, ViewParams viewParams, System.TimeSpan timeout)
        {
            // Unlike the other getters this is one request returning the whole tree, with no
            // recursion.
            GetAllItemsResponse response = views.GetAllViewsAndCameras(viewParams, timeout);

            var tree = response.AllSubItems;
            // Any root other than the expected all-views Guid, or a missing tree, yields null; a
            // null response throws here.
            if (tree?.ItemId == ViewGroupTree.AllViewsAndCamerasGuid)
            {
                return tree;
            }

            return null;
        }

    }
}
