using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenuUtils
{
    /// <summary>
    /// Class for displaying DRARIVEL item actions context menu
    /// </summary>
    public class DrarivelItemActionsContextMenu : IDrarivelItemActionsContextMenu
    {
        private IContextMenuIcons _iconsService;
        private MenuItem[] _menuItems;

        /// <summary>
        /// Triggers when item in the context menu has been clicked
        /// </summary>
        public event EventHandler<DrarivelItemActionsContextMenuClickedEventArgs> OnItemClicked = (a, b) => { };

        /// <summary>
        /// Creates an instance of this class
        /// </summary>
        /// <param name="iconsService">Class that stores icons used in the context menu</param>
        /// <exception cref="ArgumentNullException">One of the required parameters is null</exception>
        public DrarivelItemActionsContextMenu(IContextMenuIcons iconsService)
        {
            if (iconsService == null)
            {
                throw new ArgumentNullException(nameof(iconsService));
            }

            _iconsService = iconsService;
        }

        /// <summary>
        /// Opens returns context menu for the selected DRARIVEL item
        /// </summary>
        /// <param name="data">Action menu data from the GIS plugin's server-side code</param>
        /// <returns>List of menu items presented in the context menu</returns>
        public MenuItem[] OpenMenu(DrarivelItemMenuActionsData[] data)
        {
            // Only one menu is live at a time: reopening detaches the click handlers of the
            // previous items before new ones replace them, so old items can no longer raise
            // OnItemClicked.
            if (_menuItems != null)
            {
                CloseMenu();
            }

            // A null data array throws here; an empty array yields an empty menu.
            _menuItems = data.Select(CreateMenuItem).ToArray();
            return _menuItems;
        }

        /// <summary>
        /// Closes context menu for the selected DRARIVEL item
        /// </summary>
        public void CloseMenu()
        {
            if (_menuItems == null)
            {
                return;
            }

            // Detaching every handler means items still held by the caller no longer fire after
            // the menu is closed.
            foreach (var menuItem in _menuItems)
            {
                menuItem.Click -= ItemClicked;
            }

            _menuItems = null;
        }

        private MenuItem CreateMenuItem(DrarivelItemMenuActionsData data)
        {
            MenuItem menuItem = new MenuItem()
            {
                Header = data.Text,
                StaysOpenOnClick = false,
                IsCheckable = data.IsCheckable,
                IsEnabled = data.Enabled,
                IsChecked = data.Checked,
            };

            menuItem.Click += ItemClicked;
            menuItem.Tag = CreateTagData(data);
            // Checkable items show a check-state icon instead of the action's own icon, so Icon
            // from the data is ignored for them.
            menuItem.Icon = data.IsCheckable ? _iconsService.GetCheckableIcon(data.Checked) : _iconsService.GetIcon(data.ActionId, data.Icon);
            return menuItem;
        }

        private void ItemClicked(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            // The tag set in CreateMenuItem carries the action id back to the click, so
            // subscribers receive only that id.
            ContextMenuPlugInItemData tagData = menuItem.Tag as ContextMenuPlugInItemData;
            OnItemClicked(this, new DrarivelItemActionsContextMenuClickedEventArgs(tagData.MenuItemID));
        }

        private ContextMenuPlugInItemData CreateTagData(DrarivelItemMenuActionsData data)
        {
            return new ContextMenuPlugInItemData
            {
                MenuItemID = data.ActionId,
            };
        }

        /// <summary>
        /// Holds the action id in the MenuItem's Tag.
        /// </summary>
        private class ContextMenuPlugInItemData
        {
            public string MenuItemID { get; set; }
        }
    }
}
