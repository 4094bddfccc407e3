using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.LoadAndGrowTreeView
{
    /// <summary>
    /// The node that has been expanded.
    /// </summary>
    public class ItemHasBeenExpandedSynchronousArgs : EventArgs
    {
        public ItemHasBeenExpandedSynchronousArgs(TreeViewItemData data)
        {
            Data = data;
        }

        public TreeViewItemData Data { get; }

        /// <summary>
        /// The children that a handler of the second expand event sets; null leaves the node as it is.
        /// </summary>
        public List<TreeViewItemData> ChildItemDatas { get; set; }
    }

    /// <summary>
    /// The node that has been double-clicked.
    /// </summary>
    public class ItemDoubleClickedArgs : EventArgs
    {
        public ItemDoubleClickedArgs(TreeViewItemData item)
        {
            Item = item;
        }

        public TreeViewItemData Item { get; }
    }
}

namespace VideoOS.UI.Common.WPF.LoadAndGrowTreeView
{
    /// <summary>
    /// Tells that a node has been expanded for the first time; the handler fetches its children as it likes
    /// and hands them back through <see cref="ItemHasBeenExpandedASynchronousArgs.CallBackMethod"/>.
    /// </summary>
    public delegate void ItemHasBeenExpandedASynchronousEventHandler(object sender, ItemHasBeenExpandedASynchronousArgs args);

    /// <summary>
    /// The node that has been expanded, and where its children go once they are there.
    /// </summary>
    public class ItemHasBeenExpandedASynchronousArgs : EventArgs
    {
        public ItemHasBeenExpandedASynchronousArgs(TreeViewItemData data, Action<TreeViewItemData, List<TreeViewItemData>> callBackMethod)
        {
            Data = data;
            CallBackMethod = callBackMethod;
        }

        public TreeViewItemData Data { get; }

        public Action<TreeViewItemData, List<TreeViewItemData>> CallBackMethod { get; }
    }

    /// <summary>
    /// The node that is collapsed.
    /// </summary>
    public class PreviewItemCollapseArgs : EventArgs
    {
        public PreviewItemCollapseArgs(TreeViewItemData collapsedItem)
        {
            CollapsedItem = collapsedItem;
        }

        public TreeViewItemData CollapsedItem { get; }
    }
}
