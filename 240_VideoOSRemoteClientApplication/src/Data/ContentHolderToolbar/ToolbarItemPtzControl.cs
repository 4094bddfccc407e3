/*
 * Shows a menu toolbar item whose icon reflects who holds the PTZ session for the camera. A
 * content holder implementing the PTZ provider interface receives the item at construction and
 * then reports session changes by calling UpdateIcon. UpdateIcon stores the reported session user
 * type so a later theme change can pick the matching icon again. There are three icon states, each
 * with light and dark versions: idle, current user, and another user or virtual client. Dispose
 * removes the theme subscription.
 */
namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    using VideoOS.Platform.UI.Controls;
    using VideoOS.RemoteClient.Application.Controllers;
    using VideoOS.RemoteClient.Application.Controllers.PtzSessionController;
    using VideoOS.RemoteClient.Application.Controllers.Theme;
    using VideoOS.RemoteClient.Application.Data.ToolbarItem;
    using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
    using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;

    /// <summary>
    /// Toolbar item for visualizing PTZ control state
    /// </summary>
    public class ToolbarItemPtzControl : ContentHolderToolbarItemBase, IMenuToolBarItem
    {
        /// <summary>
        /// Six static icons cover three session states times two themes; all are loaded once and
        /// shared by every instance.
        /// </summary>
        private static readonly VideoOSIconSourceBase _darkIdleIcon =
            new VideoOSIconBitmapSource
            {
                BitmapSource =
                    LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_ptzcontrol_default.png")
            };
        private static readonly VideoOSIconSourceBase _lightIdleIcon =
            new VideoOSIconBitmapSource
            {
                BitmapSource =
                    LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_ptzcontrol_default.png")
            };
        private static readonly VideoOSIconSourceBase _darkCurrentUserIcon =
            new VideoOSIconBitmapSource
            {
                BitmapSource =
                    LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_ptzcontrol_green.png")
            };
        private static readonly VideoOSIconSourceBase _darkOtherUserIcon =
            new VideoOSIconBitmapSource
            {
                BitmapSource =
                    LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_ptzcontrol_red.png")
            };
        private static readonly VideoOSIconSourceBase _lightCurrentUserIcon =
            new VideoOSIconBitmapSource
            {
                BitmapSource =
                    LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_ptzcontrol_green.png")
            };
        private static readonly VideoOSIconSourceBase _lightOtherUserIcon =
            new VideoOSIconBitmapSource
            {
                BitmapSource =
                    LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_ptzcontrol_red.png")
            };

        /// <summary>
        /// Last session user type passed to UpdateIcon; the theme handler reuses it so a theme
        /// switch keeps the right state.
        /// </summary>
        private PtzSessionUserType _sessionUserType;
        private bool _disposed;

        /// <summary>
        /// Constructs
        /// </summary>
        /// <param name="appState">Ref to app state</param>
        public ToolbarItemPtzControl(IToolbarAppState appState) : base(appState)
        {
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;
            // Starts as Unknown, which falls to the default branch and shows the idle icon.
            _sessionUserType = PtzSessionUserType.Unknown;
            // Uses int.MaxValue, the opposite extreme from the int.MinValue set by the other menu
            // toolbar items here.
            OverflowNumericalValue = int.MaxValue;
            Title = resources.Strings.ToolbarItemPtzControlTitle;
            Tooltip = resources.Strings.ToolbarItemPtzControlTooltip;

            UpdateIcon(_sessionUserType);

            // After this hand-off the provider is expected to drive UpdateIcon as the PTZ session
            // changes.
            if (appState.ContentHolder is IToolBarItemPtzControlProvider provider)
                provider.PtzControlSetToolBarItem(this);
        }

        /// <summary>
        /// Called from Dispose
        /// </summary>
        /// <param name="disposing">True if disposing, false if in finalizer</param>
        protected override void Dispose(bool disposing)
        {
            // The guard ensures the theme handler is removed once and only on explicit disposal;
            // base.Dispose always runs.
            if (!_disposed & disposing)
            {
                _disposed = true;
                ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// themeController_ThemeChangedEvent
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            // Re-applies the stored session type so the icon switches theme without losing the
            // session state.
            UpdateIcon(_sessionUserType);
        }

        /// <summary>
        /// Updates icon according to session type
        /// </summary>
        /// <param name="sessionUserType">Session type</param>
        public void UpdateIcon(PtzSessionUserType sessionUserType)
        {
            // The type is stored before the icon is chosen, so later theme changes use the most
            // recent session state.
            _sessionUserType = sessionUserType;
            switch (sessionUserType)
            {
                // Another user and a virtual client are both shown with the same other-user icon.
                case PtzSessionUserType.OtherUser:
                case PtzSessionUserType.VirtualClient:
                    IconSource = (ControllerManager.ThemeController.Theme == ThemeType.Light)
                                     ? _lightOtherUserIcon
                                     : _darkOtherUserIcon;
                    break;
                // The current user holding the session gets its own icon, separate from other
                // users.
                case PtzSessionUserType.CurrentUser:
                    IconSource = (ControllerManager.ThemeController.Theme == ThemeType.Light)
                                     ? _lightCurrentUserIcon
                                     : _darkCurrentUserIcon;
                    break;
                // Unknown and any value not listed above show the idle icon.
                default:
                    IconSource = (ControllerManager.ThemeController.Theme == ThemeType.Light)
                                     ? _lightIdleIcon
                                     : _darkIdleIcon;
                    break;
            }
        }
    }
}
