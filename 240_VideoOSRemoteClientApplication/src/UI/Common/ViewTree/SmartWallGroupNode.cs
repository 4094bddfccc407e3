/*
 * Groups the video walls under one node captioned with the OEM smart wall name. Each video wall
 * the manager returns becomes a child node, built by the factory when the children are enumerated.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// The 'SmartWallGroupNode' node
    /// </summary>
    public class SmartWallGroupNode : TreeNodeBase
    {
        private readonly VideoWallManager _videoWallManager;

        /// <inheritdoc />
        public SmartWallGroupNode(TreeViewModel parentTree, ITreeNodeFactory factory, VideoWallManager videoWallManager)
            : base(parentTree, factory, OemResourceController.Instance.SmartWallName, true)
        {
            _videoWallManager = videoWallManager;
            IconResourceKey = "ScTreeViewGroupReadOnlyImage";
        }

        /// <inheritdoc />
        public override Task Accept(ViewTreeVisitorBase visitor)
        {
            return visitor.Visit(this);
        }

        /// <inheritdoc />
        protected override IEnumerable<TreeNodeBase> LoadChildrenOverride()
        {
            // GetVideoWalls is called again on each enumeration, so the children follow the
            // manager's current list rather than the one seen when this node was created.
            foreach (var vw in _videoWallManager.GetVideoWalls())
            {
                yield return NodeFactory.CreateSmartWallNode(ParentTree, NodeFactory, vw);
            }
        }
    }
}
