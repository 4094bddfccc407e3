/*
 * Provides the open-smart-map entry for a content-holder toolbar. It uses fixed title and tooltip
 * strings and an icon that follows the current theme through a ThemeChangedEvent subscription.
 * When the content holder implements IToolBarItemOpenSmartMap, the item registers itself with it
 * once at construction. Dispose removes the theme subscription so the theme controller releases
 * the item.
 */
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;

using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    /// <summary>
    /// An open smart map toolbar item
    /// </summary>
    public class ToolbarItemOpenSmartMap : ContentHolderToolbarItemBase
    {
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarItemOpenSmartMap"/> class.
        /// </summary>
        public ToolbarItemOpenSmartMap(IToolbarAppState appState)
            : base(appState)
        {
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;

            Title = Strings.ToolbarItemOpenSmartMapTitle;
            Tooltip = Strings.ToolbarItemOpenSmartMapTooltip;

            UpdateIcon();

            // A content holder that does not implement the interface is never told about this
            // item.
            if (appState.ContentHolder is IToolBarItemOpenSmartMap openSmartMapProvider)
            {
                openSmartMapProvider.OpenSmartMapSetToolBarItem(this);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Setting the flag first makes later calls skip the unsubscribe, while base.Dispose
            // still runs on each call.
            if (!_disposed & disposing)
            {
                _disposed = true;

                ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
            }
            base.Dispose(disposing);
        }

        private void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateIcon();
        }

        /// <summary>
        /// Static: each bitmap is loaded a single time and shared across all open-smart-map items.
        /// </summary>
        private static readonly VideoOSIconSourceBase _darkIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_opensmartmap.png") };
        private static readonly VideoOSIconSourceBase _lightIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_opensmartmap.png") };

        private void UpdateIcon()
        {
            // The light bitmap is used only for the Light theme; all other theme values use the
            // dark bitmap.
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }
    }
}
