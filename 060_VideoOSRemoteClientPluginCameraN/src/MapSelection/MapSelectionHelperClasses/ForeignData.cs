/*
 * Pairs a list of found tree items with a count. Both are fixed at construction, and the count is
 * stored on its own rather than taken from the list.
 */
using System.Collections.Generic;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapSelection.MapSelectionHelperClasses
{
    internal class ForeignData
    {
        public List<TreeViewItemData> FoundItems { get; }
        public int Count { get; }

        public ForeignData(List<TreeViewItemData> foundItems, int count)
        {
            FoundItems = foundItems;
            Count = count;
        }
    }
}
