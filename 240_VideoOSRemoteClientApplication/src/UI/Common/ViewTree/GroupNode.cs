/*
 * Represents a view group folder in the tree. Its children come lazily in this order: whatever the
 * base class supplies, then one node per sub-group, then one per view. When two nodes sort as
 * equal, the tie is broken by where their groups sit in the view group manager's list of all
 * groups, so groups with equal names keep their configured order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// The 'GroupNode' node
    /// </summary>
    public class GroupNode : TreeNodeBase
    {
        private readonly Group _group;

        internal GroupNode(TreeViewModel parentTree, ITreeNodeFactory factory, Group group)
            : base(parentTree, factory, group.DisplayName, true)
        {
            _group = group;

            IconResourceKey = "ScTreeGroupImage";
        }

        /// <summary>
        /// Getter for current Group object which is being represented by current tree node.
        /// </summary>
        public Group Group => _group;

        /// <inheritdoc />
        public override async Task Accept(ViewTreeVisitorBase visitor)
        {
            await visitor.Visit(this);
        }

        /// <inheritdoc />
        protected override IEnumerable<TreeNodeBase> LoadChildrenOverride()
        {
            foreach (TreeNodeBase base_v in base.LoadChildrenOverride())
            {
                yield return base_v;
            }

            // Sub-Groups
            foreach (Group group in _group.Groups)
            {
                // Sub-groups are built directly rather than through the factory, so each nested
                // level repeats this same child layout.
                yield return new GroupNode(ParentTree, NodeFactory, group);
            }

            // Views
            foreach (View view in _group.Views)
            {
                yield return NodeFactory.CreateViewNode(ParentTree, view.DisplayName, view);
            }
        }

        /// <inheritdoc />
        protected override int CompareToOverride(TreeNodeBase other)
        {
            GroupNode otherGroupNode = other as GroupNode;
            int compareResult = base.CompareToOverride(other);
            if (compareResult == 0)
            {
                // Sorting items with same entry names
                var groups = NodeFactory.ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllGroups();
                // Each group in the full list maps to -1 if it is this node's group, 1 if it is
                // the other node's group, and 0 otherwise. The zeros are dropped, so the first
                // value left belongs to whichever of the two groups the list holds first.
                var res = groups.OfType<Group>().Select(
                    x =>
                    {
                        if (x == Group)
                        {
                            return -1;
                        }
                        else
                        {
                            if (x == otherGroupNode.Group)
                            {
                                return 1;
                            }

                            return 0;
                        }
                    }).Where( x => x != 0 ) ;

                // If neither group is in the list, the sequence is empty and FirstOrDefault yields
                // 0, so the nodes stay equal.
                compareResult = res.FirstOrDefault();
            }

            return compareResult;
        }
    }
}
