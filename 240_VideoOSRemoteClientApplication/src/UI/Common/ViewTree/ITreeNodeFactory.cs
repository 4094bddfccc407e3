/*
 * Declares factory methods that build each kind of node in a views tree, and every one takes the
 * TreeViewModel the node belongs to. The root methods return sequences, and the others return a
 * single node. The factory also exposes the controller manager and server configuration that node
 * creation can draw on.
 */
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Data.Common;
using Group = VideoOS.RemoteClient.Application.Data.Configuration.Group;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// Creates the nodes of a views tree; see <see cref="TreeNodeFactory"/>, whose protected virtual methods these forward to.
    /// </summary>
    public interface ITreeNodeFactory
    {
        IEnumerable<TreeNodeBase> CreateRootNodes(TreeViewModel parentTree);

        TreeNodeBase CreateAllViewsNode(TreeViewModel parentTree);

        TreeNodeBase CreateSmartWallGroupNode(TreeViewModel parentTree);

        TreeNodeBase CreateCameraGroupNode(TreeViewModel parentTree, CameraGroup cameraGroup);

        /// <summary>
        /// The return type is nullable, so callers must handle a camera for which no node is made.
        /// </summary>
        TreeNodeBase? CreateCameraNode(TreeViewModel parentTree, Camera camera, string name);

        TreeNodeBase CreateCurrentViewNode(TreeViewModel parentTree);

        TreeNodeBase CreateGroupNode(TreeViewModel parentTree, Group group);

        TreeNodeBase CreatePlaceholderNode(TreeViewModel parentTree);

        TreeNodeBase CreateViewGroupNode(TreeViewModel parentTree, object header, ViewGroup viewGroup);

        TreeNodeBase CreateViewNode(TreeViewModel parentTree, object header, View view);

        /// <summary>
        /// Besides the item and its header, this takes whether the item is in the current view and
        /// the item's index.
        /// </summary>
        TreeNodeBase CreateViewItemNode(TreeViewModel parentTree, ViewItemBase viewItem, object header, bool isInCurrentView, int viewItemIndex);

        IEnumerable<TreeNodeBase> CreateRootCameraGroupNodes(TreeViewModel parentTree);

        /// <summary>
        /// This takes a factory in addition to the one being called, so the nodes below a wall can
        /// be built by a different factory.
        /// </summary>
        TreeNodeBase CreateSmartWallNode(TreeViewModel parentTree, ITreeNodeFactory factory, VideoWall videoWall);

        /// <summary>
        /// A monitor node gets its factory the same way a wall node does.
        /// </summary>
        TreeNodeBase CreateSmartWallMonitorNode(TreeViewModel parentTree, ITreeNodeFactory factory, Monitor monitor);

        IControllerManager ControllerManager { get; }

        IServerConfiguration ServerConfiguration { get; }
    }
}
