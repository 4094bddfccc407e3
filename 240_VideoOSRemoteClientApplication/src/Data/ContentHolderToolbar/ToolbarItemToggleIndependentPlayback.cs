/*
 * Defines the toolbar toggle item for independent playback, giving it a title, a tooltip and a
 * playback icon that follows the theme. After setting these, it hands itself to the content holder
 * if the holder implements the matching provider interface; this class sets no Action of its own.
 * Dispose unsubscribes from theme changes once.
 */
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.Platform.UI.Controls;
using resources = VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    public class ToolbarItemToggleIndependentPlayback : ContentHolderToolbarItemBase, IToggleToolbarItem
    {
        private static readonly VideoOSIconSourceBase _darkIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_playback_default.png") };
        private static readonly VideoOSIconSourceBase _lightIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_playback_default.png") };
        
        private bool _disposed;

        public ToolbarItemToggleIndependentPlayback(IToolbarAppState appState)
            : base(appState)
        {
            // The subscription is made before the first UpdateIcon, so later theme switches
            // replace the icon chosen here.
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;

            Title = resources.Strings.ToolbarItemToggleIndependentPlaybackTitle;
            Tooltip = resources.Strings.ToolbarItemToggleIndependentPlaybackTooltip;

            UpdateIcon();

            IToolBarItemToggleIndependentPlaybackProvider selectedContentItem = appState.ContentHolder as IToolBarItemToggleIndependentPlaybackProvider;
            // This runs last, so the provider receives a fully initialized item; other holders
            // never learn of it.
            selectedContentItem?.ToggleIndependentPlaybackSetToolBarItem(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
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

        private void UpdateIcon()
        {
            // Any theme other than Light gets the dark icon.
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }
    }
}
