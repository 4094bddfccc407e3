using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.TileLayout
{
    /// <summary>
    /// The items that a change of a tile layout's selection added and removed, and whether the user made it.
    /// </summary>
    public class SelectedItemsChangedEventArgs : EventArgs
    {
        public SelectedItemsChangedEventArgs(IEnumerable<object> itemsSelected, IEnumerable<object> itemsDeselected, bool isUserTriggered)
        {
            ItemsSelected = new List<object>(itemsSelected);
            ItemsDeselected = new List<object>(itemsDeselected);
            IsUserTriggered = isUserTriggered;
        }

        public IReadOnlyList<object> ItemsSelected { get; }

        public IReadOnlyList<object> ItemsDeselected { get; }

        public bool IsUserTriggered { get; }
    }
}
