using System;
using System.Windows.Controls;

using VideoOS.GisMapSharedData.DataContracts.Drarivel;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenuUtils
{
    /// <summary>
    /// Describes an object that can create and manage MenuItems for DRARIVEL Item's actions.
    /// </summary>
    public interface IDrarivelItemActionsContextMenu
    {
        /// <summary>
        /// Event that is raised when one of the menu items is clicked.
        /// </summary>
        event EventHandler<DrarivelItemActionsContextMenuClickedEventArgs> OnItemClicked;

        /// <summary>
        /// Creates and opens menu.
        /// </summary>
        /// <param name="data">Menu items data.</param>
        /// <returns>Created MenuItems</returns>
        MenuItem[] OpenMenu(DrarivelItemMenuActionsData[] data);

        /// <summary>
        /// Closes the menu and unsubscribes from clicked events.
        /// </summary>
        void CloseMenu();
    }
}
