/*
 * Top node of the metadata search tree. It stands for no server object, so VmoObject always
 * returns null, which sets it apart from category nodes.
 */
using System.Diagnostics;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls

{
    public class MetadataSearchTreeRootNode : MetadataSearchTreeNodeBase
    {
        /// <summary>
        /// Create MetadataSearchTreeRootNode
        /// </summary>
        public MetadataSearchTreeRootNode(string key, string text)
            : base(key, text)
        {
        }

        #region Overrides of MetadataSearchTreeNodeBase
        /// <summary>
        /// VmoObject. Null for Root.
        /// </summary>
        public override VmoObject VmoObject
        {
            [DebuggerStepThrough] get { return null; }
        }

        #endregion
    }
}
