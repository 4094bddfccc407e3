using System;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Sorting;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// DRARIVEL Object Item
    /// </summary>
    public sealed class DRARIVELObjectInfoTree : ITreeSortComparable
    {
        /// <summary>
        /// Gets the DRARIVEL object.
        /// </summary>
        public DRARIVELObject DRARIVELObject { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELObjectInfoTree"/> class.
        /// </summary>
        /// <param name="drarivelObject">The DRARIVEL object.</param>
        public DRARIVELObjectInfoTree(DRARIVELObject drarivelObject)
        {
            // A null object is rejected here, so later member reads can rely on DRARIVELObject being
            // set.
            if (drarivelObject == null)
                throw new ArgumentNullException(nameof(drarivelObject));

            DRARIVELObject = drarivelObject;
        }

        #region Base Class Overrides
        /// <summary>
        /// Checks Equals
        /// </summary>
        /// <param name="obj">The other NodeInfo object</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (!(obj is DRARIVELObjectInfoTree item))
                return false;

            // Equality is by DRARIVELObject Id only; the name does not matter.
            return DRARIVELObject.Id == item.DRARIVELObject.Id;
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // This is the base hash code, not one based on Id. Items that are Equal may still land
            // in different hash buckets.
            return base.GetHashCode();
        }
        #endregion Base Class Overrides

        #region ITreeSortComparable Members

        public int SortOrderGroup
        {
            get { return 23; }
        }

        public string SortKey
        {
            get { return DRARIVELObject.Name; }
        }

        public int CompareTo(object other)
        {
            if (!(other is DRARIVELObjectInfoTree otherItem))
                return 0;

            // Objects sort by name, with digit runs compared as numbers, inside SortOrderGroup 23.
            return AlphanumericComparatorFast.CompareStrings(SortKey, otherItem.SortKey);
        }
        #endregion ITreeSortComparable Members
    }
}
