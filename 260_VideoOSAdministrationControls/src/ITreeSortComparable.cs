/*
 * Declares a numeric sort group, a string sort key and a comparison used to order tree nodes.
 */
namespace VideoOS.Administration.Controls
{
    public interface ITreeSortComparable
    {
        int SortOrderGroup
        {
            get;
        }
        string SortKey
        {
            get;
        }
        int CompareTo(object other);
    }
}
