using System;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenuUtils
{
    /// <summary>
    /// Event arguments class that is used when DRARIVEL item's IMIPItemActionsContextMenu has an item clicked
    /// </summary>
    public class DrarivelItemActionsContextMenuClickedEventArgs : EventArgs
    {
        /// <summary>
        /// ID of the clicked DRARIVEL item action
        /// </summary>
        public string MenuItemId { get; private set; }

        /// <summary>
        /// Creates an instance of this class
        /// </summary>
        /// <param name="menuItemId">ID of the clicked DRARIVEL item action</param>
        public DrarivelItemActionsContextMenuClickedEventArgs(string menuItemId)
        {
            // May be null when the action data had no id; the value is passed through unchanged.
            MenuItemId = menuItemId;
        }
    }
}
