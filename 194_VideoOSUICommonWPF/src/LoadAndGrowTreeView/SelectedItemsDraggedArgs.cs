using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.LoadAndGrowTreeView
{
    /// <summary>
    /// The selected nodes that the user has started to drag, in tree order.
    /// </summary>
    public class SelectedItemsDraggedArgs : EventArgs
    {
        public SelectedItemsDraggedArgs(List<TreeViewItemData> draggedData)
        {
            DraggedData = draggedData;
        }

        public List<TreeViewItemData> DraggedData { get; }
    }
}
