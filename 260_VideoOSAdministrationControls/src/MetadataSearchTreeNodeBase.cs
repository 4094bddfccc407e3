/*
 * Abstract base for metadata search tree nodes, so callers can read any node's VmoObject without
 * checking whether it is the root or a category.
 */
using Infragistics.Win.UltraWinTree;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls

{
    public abstract class MetadataSearchTreeNodeBase : UltraTreeNode
    {
        public abstract VmoObject VmoObject { get; }

        /// <summary>
        /// Create MetadataSearchTreeNodeBase
        /// </summary>
        public MetadataSearchTreeNodeBase(string key, string text)
            : base(key, text)
        {
        }
    }
}
