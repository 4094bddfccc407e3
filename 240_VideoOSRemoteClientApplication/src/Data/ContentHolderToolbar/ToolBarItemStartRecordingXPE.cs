/*
 * A toolbar item whose icon follows the application theme. The constructor subscribes to theme
 * changes and sets the icon for the current theme, and each later change sets it again. If the
 * content holder implements the start-recording provider interface, the constructor passes this
 * item to it. Dispose removes the theme handler.
 */
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    public class ToolBarItemStartRecordingXPE : ContentHolderToolbarItemBase
    {
        /// <summary>
        /// Both icons are loaded once for the type and shared by every instance.
        /// </summary>
        private static readonly ImageSource _darkIcon = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_startrecording_default.png");
        private static readonly ImageSource _lightIcon = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_startrecording_default.png");

        public ToolBarItemStartRecordingXPE(IToolbarAppState appState): base(appState)
        {
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;
            UpdateIcon();

            var provider = appState.ContentHolder as IToolBarItemStartRecordingXPEProvider;
            if (provider != null)
            {
                provider.StartRecordingXPESetToolBarItem(this);
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            // Removes the handler added in the constructor, so later theme changes no longer
            // update this item.
            ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
        }

        private void themeController_ThemeChangedEvent(object sender, Controllers.Theme.ThemeChangedEventArgs e)
        {
            UpdateIcon();
        }

        private void UpdateIcon()
        {
            // Any theme other than Light gets the dark icon.
            Icon = ControllerManager.ThemeController.Theme == Controllers.Theme.ThemeType.Light ? _lightIcon : _darkIcon;
        }
    }
}
