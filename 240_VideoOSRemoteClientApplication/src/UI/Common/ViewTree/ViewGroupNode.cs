/*
 * Wraps a ViewGroup as an expandable tree node. The base constructor gets true, so the node holds
 * a placeholder child until it is expanded. On expansion, the base EnsureChildrenLoadedAsync pulls
 * children from LoadChildrenOverride and sorts them. CompareToOverride sets the order among
 * sibling view group nodes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.RemoteClient.Common.Api.Clients;
using VideoOS.RemoteClient.Common.Events;
using VideoOS.RemoteClient.Application.Utility;
using VideoOS.RemoteClient.Application.UI.Common.Dialogs.Base;
using VideoOS.RemoteClient.Messages;
using VideoOS.Universal.Utilities.Comparison;
using VideoOS.RemoteClient.Universal.Utilities.MessageBox;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// Representing a tree node for a <see cref="ViewGroup"/>.
    /// </summary>
    public class ViewGroupNode : TreeNodeBase
    {
        private readonly ViewGroup _viewGroup;

        internal ViewGroupNode(TreeViewModel parentTree, ITreeNodeFactory factory, object header, ViewGroup viewGroup) : base(parentTree, factory, header, true)
        {
            _viewGroup = viewGroup;
            // A read-only group gets its own icon key.
            IconResourceKey = viewGroup.ReadOnly ? "ScTreeViewGroupReadOnlyImage" : "ScTreeViewGroupImage";
        }

        /// <summary>
        /// Gets the view group.
        /// </summary>
        public ViewGroup ViewGroup
        {
            get { return _viewGroup; }
        }
        /// <inheritdoc/>
        public override Task Accept(ViewTreeVisitorBase visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Compares to override.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        protected override int CompareToOverride(TreeNodeBase other)
        {
            // The base calls this only when other's type is this node's type or derives from it,
            // so the cast yields a ViewGroupNode.
            ViewGroupNode otherViewGroupNode = other as ViewGroupNode;

            return StringLogicalComparer.Compare(ViewsTreeSortComparer.ViewGroupName(this.ViewGroup.DisplayName), ViewsTreeSortComparer.ViewGroupName(otherViewGroupNode.ViewGroup.DisplayName));
        }

        protected override IEnumerable<TreeNodeBase> LoadChildrenOverride()
        {
            // The base yields nothing, but forwarding it keeps any base children included.
            foreach (TreeNodeBase node in base.LoadChildrenOverride())
            {
                yield return node;
            }

            // For an invisible group this yields nothing, so after expansion Children becomes an
            // empty list in place of the placeholder.
            if (_viewGroup.Visible)
            {
                foreach (Group group in _viewGroup.Groups)
                {
                    yield return NodeFactory.CreateGroupNode(ParentTree, group);
                }
            }
        }
    }
}
