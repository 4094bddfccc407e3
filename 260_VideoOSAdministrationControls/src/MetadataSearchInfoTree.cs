using System;
using VideoOS.Administration.Controls;
using VideoOS.Management.VmoClient;
using VideoOS.MetadataSearch.Common;
using VideoOS.Utilities.Sorting;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Metadata category object
    /// </summary>
    public sealed class MetadataSearchInfoTree : IInfoTreeToolTip, ITreeSortComparable
    {
        /// <summary>
        /// Get the metadata category object
        /// </summary>
        public MetadataCategory MetadataCategory { get; private set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataSearchInfoTree"/> class.
        /// </summary>
        /// <param name="metadataCategory">The MetadataCategory object.</param>
        public MetadataSearchInfoTree(MetadataCategory metadataCategory)
        {
            MetadataCategory = metadataCategory;
        }

        /// <summary>
        /// The tooltip for the node
        /// </summary>
        public string ToolTip
        {
            get
            {
                // Metadata category nodes always show an empty tooltip.
                return string.Empty;
            }
        }

        #region ITreeSortComparable Members

        /// <summary>
        /// This class does not derive from IconInfo, so no icon or overlay is rendered through it.
        /// </summary>
        int ITreeSortComparable.SortOrderGroup => 2;

        /// <summary>
        /// For comparing in the same SortOrderGroup
        /// </summary>
        string ITreeSortComparable.SortKey => Categories.GetValue(MetadataCategory.Id);

        /// <summary>
        /// Compare this object with other
        /// </summary>
        /// <param name="other">Object to compare with this one</param>
        int ITreeSortComparable.CompareTo(object other)
        {
            if (!(other is MetadataSearchInfoTree otherItem))
                return 0;

            // This repeats the SortKey lookup for both items. Keep it in step with SortKey if the
            // lookup changes.
            return AlphanumericComparatorFast.CompareStrings(Categories.GetValue(MetadataCategory.Id), Categories.GetValue(otherItem.MetadataCategory.Id));
        }
        #endregion ITreeSortComparable Members
    }
}
