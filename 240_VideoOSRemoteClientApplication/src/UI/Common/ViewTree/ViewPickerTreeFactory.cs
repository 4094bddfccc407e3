/*
 * Builds a tree for choosing a view or a Smart Wall monitor. The root nodes are the visible view
 * groups, sorted, followed by the Smart Wall group node. View nodes get a header with their
 * shortcut, lose their children and become selectable, and monitor nodes are selectable too.
 * Current-view and view-item nodes are returned as null. Known group names are replaced by
 * localized or OEM display names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree.resources;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    public class ViewPickerTreeFactory : TreeNodeFactory
    {
        public ViewPickerTreeFactory(IWorkroom workroom)
            : base(workroom)
        {
        }

        protected override IEnumerable<TreeNodeBase> CreateRootNodes(TreeViewModel parentTree)
        {
            // An empty typed sequence used as the seed so later Concat calls can append to it.
            var res = Enumerable.Repeat<TreeNodeBase>(null, 0);    // Workaround for using Concat with multiple elements

            // Every link of the configuration chain is checked. If any link is null, the roots
            // contain only the Smart Wall group.
            if ((ControllerManager != null) && (ControllerManager.ApplicationController != null) && (ControllerManager.ApplicationController.Configuration != null) && (ControllerManager.ApplicationController.Configuration.ViewGroupManager != null) && (ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups != null))
            {
                // This LINQ query is deferred: the nodes are created when the result is
                // enumerated, and created again on each further enumeration. orderby node relies
                // on the nodes' own ordering.
                var viewGroupNodes =
                    from x in ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.OfType<ViewGroup>()
                    where (x != null)
                        && (x.Visible)
                    select CreateViewGroupNode(parentTree, GetViewGroupDisplayName(x), x) into node
                    orderby node
                    select node;
                res = res.Concat(viewGroupNodes);
            }

            var smartWallGroupNode = CreateSmartWallGroupNode(parentTree);

            return res.Concat(new[] { smartWallGroupNode });
        }

        protected override TreeNodeBase CreateCurrentViewNode(TreeViewModel parentTree)
        {
            return null;
        }

        protected override TreeNodeBase CreateViewNode(TreeViewModel parentTree, object header, View view)
        {
            string headerText = view.DisplayName;
            // The header passed in is ignored and rebuilt from the view's display name and
            // shortcut.
            header = VideoOS.RemoteClient.Application.Common.Utilities.BuildDisplayNameWithShortcut(headerText, view.Shortcut);

            var viewNode = base.CreateViewNode(parentTree, header, view);
            // Drops the view-item nodes the base created, so views become leaf nodes.
            viewNode.Children.Clear();  // remove view items
            viewNode.IsSelectable = true;
            return viewNode;
        }

        protected override TreeNodeBase CreateViewItemNode(TreeViewModel parentTree, ViewItemBase viewItem, object header, bool isOnCurrentView, int viewItemIndex)
        {
            return null;
        }

        protected override TreeNodeBase CreateSmartWallMonitorNode(TreeViewModel parentTree, ITreeNodeFactory factory, VideoOS.RemoteClient.Data.VideoWall.Monitor monitor)
        {
            var monitorNode = base.CreateSmartWallMonitorNode(parentTree, factory, monitor);
            monitorNode.IsSelectable = true;
            return monitorNode;
        }

        private string GetViewGroupDisplayName(ViewGroup viewGroup)
        {
            var displayName = viewGroup.DisplayName;

            // Names are lowercased with the invariant culture, so "Shared", "SHARED" and "shared"
            // all map to the localized name.
            if (displayName.ToLower(CultureInfo.InvariantCulture) == "shared")
            {
                return Strings.ViewGroupShared;
            }
            if (displayName.ToLower(CultureInfo.InvariantCulture) == "private")
            {
                return Strings.ViewGroupPrivate;
            }
            if (displayName.ToLower(CultureInfo.InvariantCulture) == "smart walls")
            {
                // "smart walls" maps to the OEM-configured Smart Wall name.
                return OemResourceController.Instance.SmartWallName;
            }

            // Any other name is shown as stored.
            return displayName;
        }
    }
}
