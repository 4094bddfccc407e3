/*
 * Abstract base for view groups tree nodes, so callers can read any node's VmoObject without
 * checking whether it is the root or a group.
 */
using Infragistics.Win.UltraWinTree;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls

{
    public abstract class ViewGroupsTreeNodeBase : UltraTreeNode
    {
        public abstract VmoObject VmoObject { get; }

        /// <summary>
        /// Create ViewGroupsTreeNodeBase
        /// </summary>
        public ViewGroupsTreeNodeBase(string key, string text)
            : base(key, text)
        {
        }
    }
}
