/*
 * Tree item that holds only the integer sort key it passes to IntNodeSort.
 */
using VideoOS.Administration.Controls;

namespace VideoOS.Administration.Controls
{
    public sealed class ViewLayoutsInfoTree : IntNodeSort
    {
        public ViewLayoutsInfoTree(int sortKey) : base(sortKey)
        {
        }
    }
}
