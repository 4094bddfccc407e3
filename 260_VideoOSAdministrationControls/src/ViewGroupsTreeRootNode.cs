/*
 * Top node of the view groups tree. It stands for no server object, so VmoObject always returns
 * null, which sets it apart from ViewGroupNode entries.
 */
using System.Diagnostics;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls

{
    public class ViewGroupsTreeRootNode : ViewGroupsTreeNodeBase
    {
        /// <summary>
        /// Create ViewGroupsTreeRootNode
        /// </summary>
        public ViewGroupsTreeRootNode(string key, string text)
            : base(key, text)
        {
        }

        #region Overrides of ViewGroupsTreeNodeBase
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
