/*
 * Represents one public view group under the view groups root. The group is held in the
 * ViewGroupInfoTree stored in the node's Tag, and VmoObject, ViewGroup and Info all read through
 * it.
 */
using System.Diagnostics;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls

{
    public class ViewGroupNode : ViewGroupsTreeNodeBase
    {
        /// <summary>
        /// Create ViewGroupNode
        /// </summary>
        public ViewGroupNode(string key, string text)
            : base(key, text)
        {
        }

        #region Overrides of ViewGroupsTreeNodeBase
        /// <summary>
        /// VmoObject references the view group.
        /// </summary>
        public override VmoObject VmoObject
        {
            [DebuggerStepThrough]
            get { return Info.ViewGroup; }
        }
        #endregion

        /// <summary>
        /// Get ViewGroup
        /// </summary>
        public PublicViewGroup ViewGroup
        {
            [DebuggerStepThrough] get { return Info.ViewGroup; }
        }

        /// <summary>
        /// Get Info
        /// </summary>
        public ViewGroupInfoTree Info
        {
            // A Tag that is unset or holds another type gives null here, and the two view group
            // getters then throw.
            [DebuggerStepThrough] get { return Tag as ViewGroupInfoTree; }
        }
    }
}
