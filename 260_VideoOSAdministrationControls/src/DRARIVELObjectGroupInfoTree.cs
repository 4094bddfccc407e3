using System;
using VideoOS.Utilities.Sorting;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// DRARIVEL Object Group Item
    /// </summary>
    public sealed class DRARIVELObjectGroupInfoTree : ITreeSortComparable
    {
        /// <summary>
        /// Gets the DRARIVEL object group.
        /// </summary>
        public DRARIVELObjectGroup DRARIVELObjectGroup { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELObjectGroupInfoTree"/> class.
        /// </summary>
        /// <param name="drarivelObjectGroup">The DRARIVEL object group.</param>
        public DRARIVELObjectGroupInfoTree(DRARIVELObjectGroup drarivelObjectGroup)
        {
            // A null group is rejected at construction, so Equals, SortKey and CompareTo can read
            // DRARIVELObjectGroup without checks.
            if (drarivelObjectGroup == null)
                throw new ArgumentNullException(nameof(drarivelObjectGroup));

            DRARIVELObjectGroup = drarivelObjectGroup;
        }

        #region Base Class Overrides
        /// <summary>
        /// Checks Equals
        /// </summary>
        /// <param name="obj">The other NodeInfo object</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (!(obj is DRARIVELObjectGroupInfoTree item))
                return false;

            // Two items are equal when their groups share an Id, even if they are different
            // instances.
            return DRARIVELObjectGroup.Id == item.DRARIVELObjectGroup.Id;
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash code is the object's base one, not derived from Id. Two items that are
            // Equal can hash differently, so hashed collections may not match them.
            return base.GetHashCode();
        }
        #endregion Base Class Overrides

        #region ITreeSortComparable Members

        public int SortOrderGroup
        {
            get { return 5; }
        }

        public string SortKey
        {
            get { return DRARIVELObjectGroup.Name; }
        }

        public int CompareTo(object other)
        {
            if (!(other is DRARIVELObjectGroupInfoTree otherItem))
                return 0;

            // Group names sort ascending with numeric-aware comparison within SortOrderGroup 5.
            return AlphanumericComparatorFast.CompareStrings(SortKey, otherItem.SortKey);
        }
        #endregion ITreeSortComparable Members
    }
}
