/*
 * Wraps a ViewLayoutGroup as a tree node item that shows the group's description as its tooltip.
 * All such items share sort group 1, and CompareTo orders two of them alphanumerically by group
 * name.
 */
using VideoOS.Administration.Controls;
using VideoOS.Utilities.Sorting;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    public sealed class ViewLayoutGroupInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        public ViewLayoutGroup ViewLayoutGroup { get; private set; }

        /// <summary>
        /// The group is stored as given, and ToolTip, SortKey and CompareTo read it directly.
        /// </summary>
        public ViewLayoutGroupInfoTree(ViewLayoutGroup viewLayoutGroup)
        {
            ViewLayoutGroup = viewLayoutGroup;
        }

        //This is the tooltip for the node.
        public string ToolTip
        {
            get
            {
                return ViewLayoutGroup.Description;
            }
        }

        #region ITreeSortComparable Members

        public int SortOrderGroup
        {
            get
            {
                return 1;
            }
        }

        public string SortKey
        {
            get
            {
                return ViewLayoutGroup.Name;
            }
        }

        public int CompareTo(object other)
        {
            ViewLayoutGroupInfoTree otherItem = other as ViewLayoutGroupInfoTree;
            // Null or any object of another type compares as equal (0) rather than throwing.
            if (otherItem == null)
                return 0;

            return AlphanumericComparatorFast.CompareStrings(SortKey, otherItem.SortKey);
        }

        #endregion
    }
}
