using System;
using System.Drawing;
using System.Globalization;

using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Sorting;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Management client profile object
    /// </summary>
    public sealed class ManagementClientProfileInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        private Bitmap _managementClientProfileIcon;

        /// <summary>
        /// Get the management client profile object
        /// </summary>
        public ManagementClientProfile ManagementClientProfile { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementClientProfileInfoTree"/> class.
        /// </summary>
        /// <param name="managementClientProfile">The management client profile object.</param>
        /// <param name="icon">Management client profile icon.</param>
        /// <param name="position">Client profile sort position.</param>
        public ManagementClientProfileInfoTree(ManagementClientProfile managementClientProfile, Bitmap icon, int position)
        {
            ManagementClientProfile = managementClientProfile;
            _managementClientProfileIcon = icon;
            Position = position;
        }

        /// <summary>
        /// Get or set client profile sort position.
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// The RenderIcon is called from the tree for each iteration of the OnPaint methoed.
        /// By overriding this method, you can change the icon of the node dynamically based on
        /// the internal state of the item.
        /// </summary>
        /// <param name="e">empty - for future use</param>
        public override Bitmap RenderIcon(EventArgs e)
        {
            return _managementClientProfileIcon;
        }

        /// <summary>
        /// The tooltip for the node
        /// </summary>
        public string ToolTip
        {
            get
            {
                // Reading this throws if the profile passed to the constructor was null, because
                // the constructor does not check it.
                return ManagementClientProfile.Description;
            }
        }

        #region ITreeSortComparable Members

        /// <summary>
        /// Group 17 places client profiles among the other node kinds. Changing it moves them
        /// relative to every other group.
        /// </summary>
        int ITreeSortComparable.SortOrderGroup => 17;

        /// <summary>
        /// For comparing in the same SortOrderGroup
        /// </summary>
        string ITreeSortComparable.SortKey => Position.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Compare this object with other
        /// </summary>
        /// <param name="other">Object to compare with this one</param>
        int ITreeSortComparable.CompareTo(object other)
        {
            // Any other item type compares as equal (0), so ordering between types comes only from
            // SortOrderGroup.
            if (!(other is ManagementClientProfileInfoTree otherItem))
                return 0;

            // Positions are compared as invariant-culture strings through the alphanumeric
            // comparer, so digit runs are compared as numbers rather than character by character.
            // Negating a non-zero result puts higher positions first. For example, positions 2 and
            // 10 order as 10 then 2.
            var result = AlphanumericComparatorFast.CompareStrings(Position.ToString(CultureInfo.InvariantCulture), otherItem.Position.ToString(CultureInfo.InvariantCulture));
            if (result != 0)
                result = -result;

            return result;
        }
        #endregion ITreeSortComparable Members
    }
}
