using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree.resources;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.UI.Common.WPF.ViewModels;
using VideoOS.RemoteClient.Data.Common;
using VideoOS.RemoteClient.UI.Common.WPF.ViewModels;
using VideoOS.Utilities.Validation;
using Group = VideoOS.RemoteClient.Application.Data.Configuration.Group;

#nullable enable
namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// Factory class for tree nodes.
    /// </summary>
    public class TreeNodeFactory : ITreeNodeFactory
    {
        private readonly IControllerManager _controllerManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNodeFactory"/> class.
        /// </summary>
        /// <param name="workroom">The workroom.</param>
        public TreeNodeFactory([NotNull] IWorkroom workroom)
        {
            // Checked before the next lines dereference Workroom.WindowManager.
            workroom.NullCheck();

            Workroom = workroom;
            // Read once here. A later change of the window manager's controller manager is not
            // picked up.
            _controllerManager = Workroom.WindowManager.ControllerManager;
        }

        /// <summary>
        /// Gets the workroom.
        /// </summary>
        /// <value>
        /// The workroom.
        /// </value>
        public IWorkroom Workroom { get; }

        /// <summary>
        /// Gets the controller manager.
        /// </summary>
        /// <value>
        /// The controller manager.
        /// </value>
        public IControllerManager ControllerManager
        {
            get { return _controllerManager; }
        }

        /// <summary>
        /// Gets what the current system information of the connected system.
        /// </summary>
        public IServerConfiguration? ServerConfiguration
        {
            get
            {            
                // Null whenever any link of this chain is missing. Callers must handle a null
                // configuration.
                if (ControllerManager != null && ControllerManager.ApplicationController != null && ControllerManager.ApplicationController.SystemInformation != null && ControllerManager.ApplicationController.SystemInformation.ServerConfiguration != null)
                {
                    return ControllerManager.ApplicationController.SystemInformation.ServerConfiguration;
                }

                return null;
            }
        }

        /// <summary>
        /// Creates the root nodes.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <returns></returns>
        protected virtual IEnumerable<TreeNodeBase> CreateRootNodes(TreeViewModel parentTree)
        {
            // The current view node always stays first and is kept out of the sort. The rest are
            // ordered by CompareTo. Null entries (no current view, no views, no video wall) still
            // reach the result; the tree filters them out.
            return new[] { CreateCurrentViewNode(parentTree) }
                .Concat(
                    (new[] { CreateAllViewsNode(parentTree) })
                        .Concat(CreateRootCameraGroupNodes(parentTree))
                        .Concat(new[] { CreateSmartWallGroupNode(parentTree) })
                        .OrderBy(x => x));
        }

        /// <summary>
        /// Creates the surrounding All views TreeNode (not the child nodes).
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <returns></returns>
        protected virtual TreeNodeBase CreateAllViewsNode(TreeViewModel parentTree)
        {
            // Null when the view groups are unavailable; the tree drops a null root.
            if (_controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.Configuration != null && _controllerManager.ApplicationController.Configuration.ViewGroupManager != null && _controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups != null)
            {
                return new AllViewsNode(parentTree, this, ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups);
            }

            return null;
        }

        /// <summary>
        /// Creates the smart wall group node.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <returns></returns>
        protected virtual TreeNodeBase CreateSmartWallGroupNode(TreeViewModel parentTree)
        {
            // Video walls appear only when the manager reports at least one wall.
            if (ControllerManager != null && ControllerManager.ApplicationController.VideoWallManager != null && ControllerManager.ApplicationController.VideoWallManager.HasVideoWall)
            {
                return new SmartWallGroupNode(parentTree, this, ControllerManager.ApplicationController.VideoWallManager);
            }

            return null;
        }

        /// <summary>
        /// Creates the camera group node.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <param name="cameraGroup">The camera group.</param>
        /// <returns></returns>
        protected virtual TreeNodeBase CreateCameraGroupNode(TreeViewModel parentTree, CameraGroup cameraGroup)
        {
            string displayName = cameraGroup.Name;
            // The server's fixed name for the root camera group is shown with localized text
            // instead. Exact, case-sensitive match.
            if (displayName.Equals(VideoOS.Common.CommandApi.ServerAPIConsts.CamerasConstant))
                displayName = SystemPanelControlResources.CamerasNodeText;
            
            return new CameraGroupNode(parentTree, this, displayName, cameraGroup);
        }

        /// <summary>
        /// Creates the camera node.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <param name="camera">The camera.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        protected virtual TreeNodeBase CreateCameraNode(TreeViewModel parentTree, Camera camera, string name)
        {
            return new CameraNode(parentTree, this, camera, name);
        }

        /// <summary>
        /// Creates the current view node.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <returns></returns>
        protected virtual TreeNodeBase CreateCurrentViewNode(TreeViewModel parentTree)
        {
            // A current view node exists only with a server configuration, a shared view and at
            // least one item in that view; otherwise null.
            if (ServerConfiguration != null)
            {
                // Current view
                VideoOS.RemoteClient.Application.Data.Configuration.View? currentView = Workroom.WindowManager.WindowViewSelection.LastSharedView;
                if (currentView != null)
                {
                    if (currentView.ViewItems != null && currentView.ViewItems.Count > 0)
                    {
                        // True marks this as the current view, so its item nodes are created as
                        // being on the current view.
                        return new ViewNode(parentTree, this, string.Format(CultureInfo.CurrentCulture, Strings.CurrentViewNodeCaption, currentView.DisplayName), currentView, true);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Creates the group node.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <param name="group">The group.</param>
        /// <returns></returns>
        protected virtual TreeNodeBase CreateGroupNode(TreeViewModel parentTree, Group group)
        {
            return new GroupNode(parentTree, this, group);
        }

        /// <summary>
        /// Creates the placeholder node.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <returns></returns>
        protected virtual TreeNodeBase CreatePlaceholderNode(TreeViewModel parentTree)
        {
            return new PlaceholderNode(parentTree, this);
        }

        /// <summary>
        /// Creates the view group node.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <param name="header">The header.</param>
        /// <param name="viewGroup">The view group.</param>
        /// <returns></returns>
        protected virtual TreeNodeBase CreateViewGroupNode(TreeViewModel parentTree, object header, ViewGroup viewGroup)
        {
            return new ViewGroupNode(parentTree, this, header, viewGroup);
        }

        /// <summary>
        /// Creates the view node.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <param name="header">The header.</param>
        /// <param name="view">The view.</param>
        /// <returns></returns>
        protected virtual TreeNodeBase CreateViewNode(TreeViewModel parentTree, object header, View view)
        {
            return new ViewNode(parentTree, this, header, view, false);
        }

        /// <summary>
        /// Creates the view item node.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <param name="viewItem">The view item.</param>
        /// <param name="header">The header.</param>
        /// <param name="isOnCurrentView">if set to <c>true</c> [is on current view].</param>
        /// <param name="viewItemIndex">Index of the view item.</param>
        /// <returns></returns>
        protected virtual TreeNodeBase CreateViewItemNode(TreeViewModel parentTree, ViewItemBase viewItem, object header, bool isOnCurrentView, int viewItemIndex)
        {
            return new ViewItemNode(parentTree, this, header, viewItem, isOnCurrentView, viewItemIndex);
        }

        /// <summary>
        /// Creates the root camera group nodes.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <returns></returns>
        protected virtual IEnumerable<TreeNodeBase> CreateRootCameraGroupNodes(TreeViewModel parentTree)
        {
            // An iterator: these checks and IsOffline are evaluated when the result is enumerated,
            // not when the method is called. Camera groups are listed only if the camera view item
            // type is registered.
            if ((_controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.SystemInformation != null && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups != null) &&
                (ViewItemBase.PluginTypes != null && ViewItemBase.PluginTypes.Contains(typeof(CameraViewItem))))
            {
                // Enumerates a copy, so the loop does not run over the configuration's own list.
                List<CameraGroup> rootGroup = new List<CameraGroup>(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups);
                foreach (CameraGroup groupInfo in rootGroup)
                {
                    // if offline we want to display camGroupsNode instead of "ALL" camera group node
                    // see: WTW-57856
                    if (_controllerManager.ApplicationController.IsOffline)
                        foreach (var subGroup in groupInfo.CameraGroups)
                            yield return CreateCameraGroupNode(parentTree, subGroup);
                    else
                        yield return CreateCameraGroupNode(parentTree, groupInfo);
                }
            }
        }

        /// <summary>
        /// Creates the smart wall node.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <param name="factory">The node factory.</param>
        /// <param name="videoWall">The video wall.</param>
        /// <returns></returns>
        protected virtual TreeNodeBase CreateSmartWallNode(TreeViewModel parentTree, ITreeNodeFactory factory, VideoWall videoWall)
        {
            return new SmartWallNode(parentTree, factory, videoWall);
        }

        /// <summary>
        /// Creates the smart wall monitor node.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <param name="factory">The node factory.</param>
        /// <param name="monitor">The monitor.</param>
        /// <returns></returns>
        protected virtual TreeNodeBase CreateSmartWallMonitorNode(TreeViewModel parentTree, ITreeNodeFactory factory, Monitor monitor)
        {
            return new SmartWallMonitorNode(parentTree, factory, monitor);
        }

        #region ITreeNodeFactory Members

        /// <summary>
        /// These explicit members forward to the protected virtual methods, so subclasses change
        /// behaviour by overriding them and interface callers get the override.
        /// </summary>
        IEnumerable<TreeNodeBase> ITreeNodeFactory.CreateRootNodes(TreeViewModel parentTree)
        {
            return CreateRootNodes(parentTree);
        }

        TreeNodeBase ITreeNodeFactory.CreateAllViewsNode(TreeViewModel parentTree)
        {
            return CreateAllViewsNode(parentTree);
        }

        TreeNodeBase ITreeNodeFactory.CreateSmartWallGroupNode(TreeViewModel parentTree)
        {
            return CreateSmartWallGroupNode(parentTree);
        }

        TreeNodeBase ITreeNodeFactory.CreateCameraGroupNode(TreeViewModel parentTree, CameraGroup cameraGroup)
        {
            return CreateCameraGroupNode(parentTree, cameraGroup);
        }


        /// <summary>
        /// Declared nullable on the interface, though this implementation always returns a node.
        /// </summary>
        TreeNodeBase? ITreeNodeFactory.CreateCameraNode(TreeViewModel parentTree, Camera camera, string name)
        {
            return CreateCameraNode(parentTree, camera, name);
        }

        TreeNodeBase ITreeNodeFactory.CreateCurrentViewNode(TreeViewModel parentTree)
        {
            return CreateCurrentViewNode(parentTree);
        }

        TreeNodeBase ITreeNodeFactory.CreateGroupNode(TreeViewModel parentTree, Group group)
        {
            return CreateGroupNode(parentTree, group);
        }

        TreeNodeBase ITreeNodeFactory.CreatePlaceholderNode(TreeViewModel parentTree)
        {
            return CreatePlaceholderNode(parentTree);
        }

        TreeNodeBase ITreeNodeFactory.CreateViewGroupNode(TreeViewModel parentTree, object header, ViewGroup viewGroup)
        {
            return CreateViewGroupNode(parentTree, header, viewGroup);
        }

        TreeNodeBase ITreeNodeFactory.CreateViewNode(TreeViewModel parentTree, object header, View view)
        {
            return CreateViewNode(parentTree, header, view);
        }

        TreeNodeBase ITreeNodeFactory.CreateViewItemNode(TreeViewModel parentTree, ViewItemBase viewItem, object header, bool isInCurrentView, int viewItemIndex)
        {
            return CreateViewItemNode(parentTree, viewItem, header, isInCurrentView, viewItemIndex);
        }

        IEnumerable<TreeNodeBase> ITreeNodeFactory.CreateRootCameraGroupNodes(TreeViewModel parentTree)
        {
            return CreateRootCameraGroupNodes(parentTree);
        }

        TreeNodeBase ITreeNodeFactory.CreateSmartWallNode(TreeViewModel parentTree, ITreeNodeFactory factory, VideoWall videoWall)
        {
            return CreateSmartWallNode(parentTree, factory, videoWall);
        }

        TreeNodeBase ITreeNodeFactory.CreateSmartWallMonitorNode(TreeViewModel parentTree, ITreeNodeFactory factory, Monitor monitor)
        {
            return CreateSmartWallMonitorNode(parentTree, factory, monitor);
        }

        IControllerManager ITreeNodeFactory.ControllerManager
        {
            get { return ControllerManager; }
        }

        IServerConfiguration ITreeNodeFactory.ServerConfiguration
        {
            // May return null, as the property above shows.
            get { return ServerConfiguration; }
        }

        #endregion ITreeNodeFactory Members
    }
}
