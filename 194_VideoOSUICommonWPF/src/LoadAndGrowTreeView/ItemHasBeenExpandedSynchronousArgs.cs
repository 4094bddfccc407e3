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
