/*
 * Builds the sound notification menu entry of a content holder's toolbar, with a fixed title and
 * tooltip and an audio icon picked by theme. The constructor registers the item with the holder if
 * the holder implements the sound notification provider interface. SubitemsRootShown later
 * notifies that same provider after the base handling runs. The theme subscription made in the
 * constructor is removed in Dispose.
 */
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using resources = VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    internal class ToolBarItemSoundNotification : ContentHolderToolbarItemBase, IMenuToolBarItem
    {
        private static readonly VideoOSIconSourceBase _darkIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_audio.png") };
        private static readonly VideoOSIconSourceBase _lightIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_audio.png") };
        
        private bool _disposed;

        public ToolBarItemSoundNotification(IToolbarAppState appState)
            : base(appState)
        {
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;

            Title = resources.Strings.ToolbarItemSoundNotificationTitle;
            Tooltip = resources.Strings.ToolbarItemSoundNotificationTooltip;
            OverflowNumericalValue = int.MinValue;

            UpdateIcon();

            IToolBarItemSoundNotificationProvider selectedContentItem = appState.ContentHolder as IToolBarItemSoundNotificationProvider;
            // For a holder lacking the provider interface, the cast yields null and the
            // null-conditional call does nothing.
            selectedContentItem?.SoundNotificationSetToolBarItem(this);
        }

        protected override void Dispose(bool disposing)
        {
            // _disposed is set before unsubscribing, so a second call skips the removal;
            // base.Dispose still runs on every call.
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

            // The holder is read from ToolbarAppState at call time rather than cached from
            // construction.
            IToolBarItemSoundNotificationProvider selectedContentItem = ToolbarAppState.ContentHolder as IToolBarItemSoundNotificationProvider;
            selectedContentItem?.SoundNotificationSubitemsRootShown();
        }

        private void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateIcon();
        }

        private void UpdateIcon()
        {
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }
    }
}
