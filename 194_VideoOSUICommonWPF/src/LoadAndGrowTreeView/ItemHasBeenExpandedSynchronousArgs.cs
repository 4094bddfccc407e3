using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.LoadAndGrowTreeView
{
    /// <summary>
    /// Asks for the children of a node that is expanded for the first time; the handler returns them,
    /// or null to leave the node as it is.
    /// </summary>
    public delegate List<TreeViewItemData> ItemHasBeenExpandedSynchronousEventHandler(object sender, ItemHasBeenExpandedSynchronousArgs args);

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
}
