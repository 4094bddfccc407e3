/*
 * Represents one video wall in the tree. It sorts against sibling walls by name, and its children
 * are the wall's monitors that show a view, each built through the factory.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.Universal.Utilities.Comparison;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// The 'SmartWallNode' node
    /// </summary>
    public class SmartWallNode : TreeNodeBase
    {
        private readonly VideoWall _videoWall;

        /// <inheritdoc />
        public SmartWallNode(TreeViewModel parentTree, ITreeNodeFactory factory, VideoWall videoWall)
            : base(parentTree, factory, videoWall.Name, true)
        {
            _videoWall = videoWall;
            IconResourceKey = "ScTreeSmartwallImage";
        }

        /// <summary>
        /// Getter for current videoWall object which is being represented by current TreeView node.
        /// </summary>
        public VideoWall VideoWall => _videoWall;

        /// <inheritdoc />
        public override Task Accept(ViewTreeVisitorBase visitor)
        {
            return visitor.Visit(this);
        }

        /// <inheritdoc />
        protected override int CompareToOverride(TreeNodeBase other)
        {
            SmartWallNode smartWallNode = other as SmartWallNode;
            // Both names go through ViewGroupName first. So a server name such as "shared",
            // "private" or "smart walls", in any letter case, is compared as the client's
            // localized name instead.
            return StringLogicalComparer.Compare(ViewsTreeSortComparer.ViewGroupName(VideoWall.Name), ViewsTreeSortComparer.ViewGroupName(smartWallNode.VideoWall.Name));
        }

        /// <inheritdoc />
        protected override IEnumerable<TreeNodeBase> LoadChildrenOverride()
        {
            // Some servers have video wall configurations with empty monitors.
            foreach (var monitor in _videoWall.Monitors)
            {
                // Null monitors are skipped, and so are monitors whose View is not a View. As a
                // result, every monitor node created here has a View from which
                // SmartWallMonitorNode's comparison reads the shortcut and display name without a
                // null check.
                if (monitor != null)
                {
                    View view = monitor.View as View;
                    if (view != null)
                    {
                        yield return NodeFactory.CreateSmartWallMonitorNode(ParentTree, NodeFactory, monitor);
                    }
                }
            }
        }
    }
}
