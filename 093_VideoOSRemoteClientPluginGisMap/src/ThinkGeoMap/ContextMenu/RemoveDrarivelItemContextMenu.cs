/*
 * Builds the context-menu entry that removes a Drarivel item marker from the map. The constructor
 * fixes the singular and plural headers and an optional icon. Create picks a header from the
 * current selection size of the marker's layer and binds a command that asks the marker to remove
 * itself.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DrarivelItemMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenuUtils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using static VideoOS.Utilities.Validation.ValidationExtensions;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenu
{
    internal class RemoveDrarivelItemContextMenu : IDrarivelItemContextMenuElement
    {
        private readonly string _header;
        /// <summary>
        /// Used as the header when more than one item is selected. Unlike the singular header, it
        /// is not validated.
        /// </summary>
        private readonly string _headerMultiple;
        private readonly IDrarivelItemOverlay _overlay;
        /// <summary>
        /// The icon may be null, in which case the menu item shows no icon.
        /// </summary>
        private readonly object _removeItemIcon;

        public RemoveDrarivelItemContextMenu(
            string header,
            string headerMultiple,
            IDrarivelItemOverlay overlay,
            System.Windows.Media.ImageSource removeItemIcon = null)
        {
            // Only the header and overlay are validated. The plural header and the icon may be
            // null.
            header.NullCheck(string.Empty, nameof(header));
            overlay.NullCheck(string.Empty, nameof(overlay));

            _header = header;
            _headerMultiple = headerMultiple;
            _overlay = overlay;
            _removeItemIcon = removeItemIcon;
        }

        public MenuItem Create(IDrarivelItemMarker marker, IMIPItem itemConfig)
        {
            // The header is chosen when the menu is built, not when it is clicked. For example, 3
            // selected items give the plural header, while 0 or 1 give the singular one.
            MenuItem element = new MenuItem()
            {
                Icon = this._removeItemIcon,
                Header = marker.MapItem.Layer.SelectedItems.Count > 1 ? this._headerMultiple : this._header,
                Command = (new DelegateCommand(
                  (data) => this.HandleRemoveItem(marker, itemConfig))),
            };
            return element;
        }

        private void HandleRemoveItem(IDrarivelItemMarker marker,  IMIPItem config)
        {
            // Removal is delegated entirely to the marker.
            marker.RemoveDrarivelMapItem();
        }
    }
}
