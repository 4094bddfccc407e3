/*
 * Offers a menu toolbar item whose sub-items send a camera to a Smart Wall. The title and tooltip
 * embed the Smart Wall name from the OEM resource controller. The content holder, if it implements
 * the matching provider interface, receives the item at construction and is told each time the
 * sub-item root is shown. It fills the menu by calling BuildSubItems, which turns a camera and
 * view item into Smart Wall menu entries. The icon follows the theme through a subscription that
 * Dispose removes.
 */
namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Controls;
    using VideoOS.Platform.UI.Controls;
    using VideoOS.RemoteClient.Application.Controllers;
    using VideoOS.RemoteClient.Application.Controllers.Theme;
    using VideoOS.RemoteClient.Application.Data.Configuration;
    using VideoOS.RemoteClient.Application.Data.ContentTypes;
    using VideoOS.RemoteClient.Application.Data.ToolbarItem;
    using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
    using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
    using VideoOS.RemoteClient.Application.UI.ContextMenuBuilder;
    using VideoOS.Shared.ServerAPI;

    /// <summary>
    /// Toolbar item for sending a camera to a Smart Wall
    /// </summary>
    public class ToolBarItemSendCameraToSmartWall : ContentHolderToolbarItemBase, IMenuToolBarItem
    {
        /// <summary>
        /// Static icons are loaded once and shared by every instance.
        /// </summary>
        private static readonly VideoOSIconSourceBase _darkIcon =
            new VideoOSIconBitmapSource
            {
                BitmapSource =
                    LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_sendtosmartwall.png")
            };

        private static readonly VideoOSIconSourceBase _lightIcon =
            new VideoOSIconBitmapSource
            {
                BitmapSource =
                    LoadImage("Data.ContentHolderToolbar.resources.icn16x16-light_sendtosmartwall.png")
            };

        private bool _disposed;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appState">Context for the toolbar item</param>
        public ToolBarItemSendCameraToSmartWall(IToolbarAppState appState)
            : base(appState)
        {
            // Until Dispose unsubscribes, the theme controller's event keeps this item alive and
            // updating.
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;

            OverflowNumericalValue = int.MinValue;
            // The localized format strings are filled with the Smart Wall name using the current
            // culture, so the displayed wording follows the OEM naming.
            Title = string.Format(CultureInfo.CurrentCulture, 
                resources.Strings.ToolbarItemSendCameraToSmartWallTitle, OemResourceController.Instance.SmartWallName);
            Tooltip = string.Format(CultureInfo.CurrentCulture, 
                resources.Strings.ToolbarItemSendCameraToSmartWallTooltip, OemResourceController.Instance.SmartWallName);

            UpdateIcon();

            var provider = appState.ContentHolder as IToolBarItemSendCameraToSmartWallProvider;
            // Only content holders implementing the provider interface receive the item; others
            // leave its sub-items unset.
            provider?.SendCameraToSmartWallSetToolBarItem(this);
        }

        /// <summary>
        /// Called from Dispose
        /// </summary>
        /// <param name="disposing">True if disposing, false if in finalizer</param>
        protected override void Dispose(bool disposing)
        {
            // The guard ensures the theme handler is removed once and only on explicit disposal;
            // the base call always runs.
            if (!_disposed & disposing)
            {
                _disposed = true;
                ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Updates the subitems when they need to be updated
        /// </summary>
        public override void SubitemsRootShown()
        {
            base.SubitemsRootShown();

            // After the base handling, the provider is notified so it can rebuild the sub-items,
            // typically through BuildSubItems.
            var provider = ToolbarAppState.ContentHolder as IToolBarItemSendCameraToSmartWallProvider;
            provider?.SendCameraToSmartWallSubitemsRootShown();
        }

        /// <summary>
        /// themeController_ThemeChangedEvent
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateIcon();
        }

        /// <summary>
        /// Updates the icon
        /// </summary>
        private void UpdateIcon()
        {
            // The light icon is used only for the Light theme; other theme values get the dark
            // icon.
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }

        public void BuildSubItems(Camera camera, ViewItemBase viewItem)
        {
            // The menu entries are produced by the same builder that handles sending a camera to a
            // view, asked here only for its Smart Wall items.
            var cSendToGrid = new MenuItemSendCameraToView(camera, viewItem);

            IList<MenuItem> sendToSmartWallItems = cSendToGrid.BuildSendToSmartWallMenuItems();

            // Replaces the whole sub-item list rather than appending, so each call shows only the
            // entries for the given camera.
            Subitems = sendToSmartWallItems;
        }
    }
}
