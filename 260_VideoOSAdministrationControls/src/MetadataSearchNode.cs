/*
 * Represents one metadata category beneath the metadata search root. The category is held in the
 * MetadataSearchInfoTree stored in the node's Tag, and VmoObject, MetadataCategory and Info all
 * read through that Tag.
 */
using System.Diagnostics;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls

{
    public class MetadataSearchNode : MetadataSearchTreeNodeBase
    {
        /// <summary>
        /// Create MetadataSearchNode
        /// </summary>
        public MetadataSearchNode(string key, string text)
            : base(key, text)
        {
        }

        #region Overrides of MetadataSearchTreeNodeBase
        /// <summary>
        /// VmoObject rerefenses to MetadataCategory.
        /// </summary>
        public override VmoObject VmoObject
        {
            [DebuggerStepThrough]
            get { return Info.MetadataCategory; }
        }
        #endregion

        /// <summary>
        /// Get MetadataCategory
        /// </summary>
        public MetadataCategory MetadataCategory
        {
            [DebuggerStepThrough] get { return Info.MetadataCategory; }
        }

        /// <summary>
        /// Get Info
        /// </summary>
        public MetadataSearchInfoTree Info
        {
            // The 'as' cast gives null when Tag is unset or holds another type, and the two
            // category getters then throw a NullReferenceException.
            [DebuggerStepThrough] get { return Tag as MetadataSearchInfoTree; }
        }
    }
}
