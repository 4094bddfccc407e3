/*
 * A content-holder toolbar item for starting recording, whose icon follows the application theme.
 * The constructor subscribes to theme changes, sets the first icon, and hands the item to the
 * content holder when the holder implements the start-recording provider interface. `Close`
 * removes the theme subscription. Until it is called, the theme controller keeps a reference to
 * the item and keeps updating its icon.
 */
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    public class ToolBarItemStartRecording : ContentHolderToolbarItemBase
    {
        /// <summary>
        /// Both icons are loaded once per type and shared by every instance.
        /// </summary>
        private static readonly ImageSource _darkIcon = ToolbarItemBase.LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_startrecording_default.png");
        private static readonly ImageSource _lightIcon = ToolbarItemBase.LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_startrecording_default.png");

        public ToolBarItemStartRecording(IToolbarAppState appState) : base(appState)
        {
            ToolbarAppState.ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;

            UpdateIcon();

            // A content holder that does not implement the provider interface is skipped, and the
            // item is then never handed to it.
            var startRecordingProvider = appState.ContentHolder as IToolBarItemStartRecordingProvider;
            if (startRecordingProvider != null)
                startRecordingProvider.StartRecordingSetToolBarItem(this);
        }

        public override void Close()
        {
            ToolbarAppState.ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
        }

        private void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateIcon();
        }

        private void UpdateIcon()
        {
            // Any theme other than `Light` gets the dark icon.
            Icon = ToolbarAppState.ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }
    }
}
