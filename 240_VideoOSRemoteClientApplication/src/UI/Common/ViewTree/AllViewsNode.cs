/*
 * Builds the children of the all-views root. It lists the visible view groups from the base class,
 * then adds one smart wall group node after them. That node is added only when the video wall
 * manager exists, reports a video wall and returns a non-empty list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree.resources;
using VideoOS.Shared.Util;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// The 'AllViewsNode' node
    /// </summary>
    public class AllViewsNode : ConfigurationItemListNode
    {
        internal AllViewsNode(TreeViewModel parentTree, ITreeNodeFactory factory, ConfigurationItemList configurationItemList)
            : base(parentTree, factory, Strings.AllViewsNodeCaption, configurationItemList)
        {
        }

        /// <inheritdoc />
        public override Task Accept(ViewTreeVisitorBase visitor)
        {
            return visitor.Visit(this);
        }

        /// <inheritdoc />
        protected override IEnumerable<TreeNodeBase> LoadChildrenOverride()
        {
            foreach (var node in base.LoadChildrenOverride())
            {
                yield return node;
            }

            // Smart Wall node
            if (NodeFactory.ControllerManager.ApplicationController.VideoWallManager?.HasVideoWall == true)
            {
                // The "== true" test above also treats a missing manager as having no video wall.
                // The list is fetched here only to decide whether the group node is worth adding;
                // the group node fetches the walls again for its own children.
                var videoWalls = NodeFactory.ControllerManager.ApplicationController.VideoWallManager.GetVideoWalls();
                if (videoWalls != null && videoWalls.Count > 0)
                {
                    yield return NodeFactory.CreateSmartWallGroupNode(ParentTree);
                }
            }
        }
    }
}
