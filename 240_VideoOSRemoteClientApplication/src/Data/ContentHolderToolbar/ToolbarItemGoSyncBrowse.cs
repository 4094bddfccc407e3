/*
 * Creates the synchronized-playback browse entry for a content-holder toolbar. It uses fixed title
 * and tooltip strings and a theme-dependent icon that a ThemeChangedEvent subscription keeps
 * current. If the content holder implements IToolBarItemGoSyncBrowseProvider, the item passes
 * itself to it once at construction. Dispose removes the theme subscription so the theme
 * controller no longer references the item.
 */
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;

using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    /// <summary>
    /// A synchronized playback browse toolbar item.
    /// </summary>
    public class ToolbarItemGoSyncBrowse : ContentHolderToolbarItemBase
    {
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarItemGoSyncBrowse"/> class.
        /// </summary>
        public ToolbarItemGoSyncBrowse(IToolbarAppState appState)
            : base(appState)
        {
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;

            Title = Strings.ToolbarItemGoSyncBrowseTitle;
            Tooltip = Strings.ToolbarItemGoSyncBrowseTooltip;

            UpdateIcon();

            // Holders without the provider interface never receive a reference to this item.
            if (appState.ContentHolder is IToolBarItemGoSyncBrowseProvider goSyncBrowseProvider)
            {
                goSyncBrowseProvider.GoSyncBrowseSetToolBarItem(this);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag is set first, so a second Dispose call does not try the removal again;
            // base.Dispose runs every time.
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
        /// Static fields: both bitmaps are loaded once and shared by every instance of this item.
        /// </summary>
        private static readonly VideoOSIconSourceBase _darkIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_PlaybackSync.png") };
        private static readonly VideoOSIconSourceBase _lightIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_PlaybackSync.png") };

        private void UpdateIcon()
        {
            // Light picks the light bitmap; every other theme value picks the dark one.
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }
    }
}
