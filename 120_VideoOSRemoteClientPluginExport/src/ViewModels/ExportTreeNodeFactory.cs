/*
 * Builds the export selection tree on top of the shared TreeNodeFactory. It supplies no smart wall
 * group, expands the root and current-view nodes, and marks views, current view, cameras and view
 * items as selectable. Cameras and view items get a node only when ExportSelectionHelper allows
 * their export; a view item with a linked camera also needs export allowed on that camera.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    /// <summary>
    /// TreeNodeFactory class used with exports. 
    /// </summary>
    public class ExportTreeNodeFactory : TreeNodeFactory
    {
        /// <summary>
        /// Constructor for Export TreeNodeFactory.
        /// </summary>
        /// <param name="workroom">Current workroom.</param>
        public ExportTreeNodeFactory([NotNull] IWorkroom workroom) : base(workroom)
        {
        }

        /// <inheritdoc />
        protected override TreeNodeBase CreateSmartWallGroupNode(TreeViewModel parentTree)
        {
            // Returns null without calling the base, so no smart wall group node is produced.
            return null;
        }

        /// <inheritdoc />
        protected override IEnumerable<TreeNodeBase> CreateRootNodes(TreeViewModel parentTree)
        {
            // Takes the base root nodes unchanged and only adjusts their expansion state.
            IEnumerable<TreeNodeBase> rootNodes = base.CreateRootNodes(parentTree);
            // OfType also skips null entries, so a missing root node is not dereferenced.
            foreach (var rootNode in rootNodes.OfType<TreeNodeBase>())
            {
                rootNode.IsExpanded = true;
            }
            return rootNodes;
        }

        /// <inheritdoc />
        protected override TreeNodeBase CreateCurrentViewNode(TreeViewModel parentTree)
        {
            // The base node is reused; a null result is passed back as is.
            var currentViewNode = base.CreateCurrentViewNode(parentTree);
            if (currentViewNode != null)
            {
                // Shown expanded and selectable so the current view can itself be picked as an
                // export source.
                currentViewNode.IsExpanded = true;
                currentViewNode.IsSelectable = true;
            }

            return currentViewNode;
        }

        /// <inheritdoc />
        protected override TreeNodeBase CreateViewNode(TreeViewModel parentTree, object header, View view)
        {
            var viewNode = base.CreateViewNode(parentTree, header, view);
            if (viewNode != null)
            {
                // Every view node the base creates becomes selectable.
                viewNode.IsSelectable = true;
            }

            return viewNode;
        }

        /// <inheritdoc />
        protected override TreeNodeBase CreateCameraNode(TreeViewModel parentTree, Camera camera, string name)
        {
            // Export permission is checked on the DeviceId first, so no node is built for a camera
            // that may not be exported.
            if (ExportSelectionHelper.ExportIsAllowed(camera.DeviceId))
            {
                var cameraNode = base.CreateCameraNode(parentTree, camera, name);
                if (cameraNode != null)
                {
                    cameraNode.IsSelectable = true;
                    // Only a non-null base node is made selectable and returned; every other path
                    // returns null.
                    return cameraNode;
                }
            }

            return null;
        }
        /// <inheritdoc />
        protected override TreeNodeBase CreateViewItemNode(TreeViewModel parentTree, ViewItemBase viewItem, object header, bool isOnCurrentView, int viewItemIndex)
        {
            // The view item is filtered before any node is built.
            if (ExportSelectionHelper.IsViewItemAllowed(viewItem))
            {
                var viewItemNode = base.CreateViewItemNode(parentTree, viewItem, header, isOnCurrentView, viewItemIndex);
                if (viewItemNode != null)
                {
                    // Export settings are built only for the permission check; the node itself
                    // does not keep them.
                    var setting = viewItem.CreateExportSettings(isOnCurrentView, viewItemIndex);
                    if (setting.ExportDeviceSetting == null || // if there is no linked camera
                        ExportSelectionHelper.ExportIsAllowed(setting.ExportDeviceSetting.DeviceId))
                    {
                        // Selectable when no camera is linked or the linked camera's DeviceId
                        // passes the export check.
                        viewItemNode.IsSelectable = true;
                        return viewItemNode;
                    }
                }
            }

            // Reached when the view item is disallowed, the base gives no node, or the linked
            // camera may not be exported.
            return null;
        }
    }
}
