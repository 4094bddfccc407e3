/*
 * Provides the send-camera-to-view menu entry of a content holder's toolbar, with a fixed title, a
 * tooltip and a 16x16 icon that follows the theme. The constructor subscribes to theme changes and
 * sets the text and icon. It then hands the item to the content holder if that holder implements
 * the send-camera-to-view provider interface. When the item's sub-items are shown, that same
 * provider is notified, and Dispose removes the theme subscription.
 */
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using resources = VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    internal class ToolBarItemSendCameraToView : ContentHolderToolbarItemBase, IMenuToolBarItem
    {
        /// <summary>
        /// The icons are static, so all instances share one loaded bitmap per theme.
        /// </summary>
        private static readonly VideoOSIconSourceBase _darkIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_sendtocamera.png") };
        private static readonly VideoOSIconSourceBase _lightIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_sendtocamera.png") };
      
        private bool _disposed;

        public ToolBarItemSendCameraToView(IToolbarAppState appState)
            : base(appState)
        {
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;

            OverflowNumericalValue = int.MinValue;

            Title = resources.Strings.ToolbarItemSendCameraToViewTitle;
            Tooltip = resources.Strings.ToolbarItemSendCameraToViewTooltip;

            UpdateIcon();

            IToolBarItemSendCameraToViewProvider selectedContentItem = appState.ContentHolder as IToolBarItemSendCameraToViewProvider;
            // Registration runs last, so the provider receives an item whose title, tooltip and
            // icon are already set. A holder without the interface never learns of the item.
            selectedContentItem?.SendCameraToViewSetToolBarItem(this);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes a repeated Dispose unsubscribe only once. The handler must be removed
            // because the theme controller's event keeps a reference to this item until then.
            if (!_disposed && disposing)
            {
                _disposed = true;
                ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
            }
            base.Dispose(disposing);
        }

        public override void SubitemsRootShown()
        {
            base.SubitemsRootShown();

            // Base handling runs first, then the provider is notified. If the current holder lacks
            // the interface, nothing more happens.
            IToolBarItemSendCameraToViewProvider selectedContentItem = ToolbarAppState.ContentHolder as IToolBarItemSendCameraToViewProvider;
            selectedContentItem?.SendCameraToViewSubitemsRootShown();
        }

        private void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateIcon();
        }

        private void UpdateIcon()
        {
            // Only the Light theme selects the light icon; any other theme value gets the dark
            // one.
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }
    }
}
