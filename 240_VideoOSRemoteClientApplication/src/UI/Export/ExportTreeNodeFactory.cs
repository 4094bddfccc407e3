/*
 * Builds the view tree used to pick what to export. It reuses the base factory but drops the smart
 * wall group, expands the root and current view nodes, and marks views, cameras and view items as
 * selectable. Cameras and view items get a node only when export of their device is permitted;
 * otherwise the factory returns null in place of a node.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.AccessControl;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Map;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.Shared.ServerAPI;
using TreeNodeFactory = VideoOS.RemoteClient.Application.UI.Common.ViewTree.TreeNodeFactory;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    using GeneralSection;
    using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

    public class ExportTreeNodeFactory : TreeNodeFactory
    {
        public ExportTreeNodeFactory(IControllerManager controllerManager)
            : base(controllerManager)
        {
        }

        /// <summary>
        /// Returning null means no smart wall group node is built for this tree.
        /// </summary>
        protected override TreeNodeBase CreateSmartWallGroupNode(TreeViewModel parentTree)
        {
            return null;
        }

        protected override IEnumerable<TreeNodeBase> CreateRootNodes(TreeViewModel parentTree)
        {
            var children = base.CreateRootNodes(parentTree);
            // OfType skips null entries, so only real nodes are expanded; the same sequence object
            // is then returned.
            foreach (var child in children.OfType<TreeNodeBase>())
            {
                child.IsExpanded = true;
            }
            return children;
        }

        protected override TreeNodeBase CreateCurrentViewNode(TreeViewModel parentTree)
        {
            var currentViewNode = base.CreateCurrentViewNode(parentTree);
            if (currentViewNode != null)
            {
                currentViewNode.IsExpanded = true;
                currentViewNode.IsSelectable = true;
            }
            return currentViewNode;
        }

        protected override TreeNodeBase CreateViewNode(TreeViewModel parentTree, object header, View view)
        {
            var viewNode = base.CreateViewNode(parentTree, header, view);
            if (viewNode != null)
            {
                viewNode.IsSelectable = true;
            }
            return viewNode;
        }

        protected override TreeNodeBase CreateCameraNode(TreeViewModel parentTree, Camera camera, string name)
        {
            // The permission check runs before the base call, so a camera that may not be exported
            // never gets a node. A null result from the base also yields null.
            if (ExportSelectionHelper.ExportIsAllowed(camera.DeviceId))
            {
                var cameraNode = base.CreateCameraNode(parentTree, camera, name);
                if (cameraNode != null)
                {
                    cameraNode.IsSelectable = true;
                    return cameraNode;
                }
            }
            return null;
        }

        protected override TreeNodeBase CreateViewItemNode(TreeViewModel parentTree, ViewItemBase viewItem, object header, bool isOnCurrentView, int viewItemIndex)
        {
            // A view item becomes a selectable node only after three checks in turn: its type is
            // allowed, the base builds a node, and its device may be exported.
            if (ExportSelectionHelper.IsViewItemAllowed(viewItem))
            {
                var viewItemNode = base.CreateViewItemNode(parentTree, viewItem, header, isOnCurrentView, viewItemIndex);
                if (viewItemNode != null)
                {
                    var exportSettings = viewItem.CreateExportSettings(isOnCurrentView, viewItemIndex);
                    // Settings without an ExportDeviceSetting have no device to check, so such an
                    // item is accepted on the first two checks alone.
                    if (exportSettings.ExportDeviceSetting == null ||
                        ExportSelectionHelper.ExportIsAllowed(exportSettings.ExportDeviceSetting.DeviceId))
                    {
                        viewItemNode.IsSelectable = true;
                        return viewItemNode;
                    }
                }
            }
            return null;
        }
    }
}
