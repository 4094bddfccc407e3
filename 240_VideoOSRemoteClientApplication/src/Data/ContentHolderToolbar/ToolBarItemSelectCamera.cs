/*
 * Provides a menu toolbar item for choosing cameras whose sub-items come from the content holder
 * rather than from the item itself. On construction it sets its text and picks an icon for the
 * current theme. If the content holder implements the select-camera provider interface, the item
 * hands itself to it, and each time the sub-item root is shown it asks that provider to refresh. A
 * theme-change subscription keeps the icon in step until Dispose removes it.
 */
namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    using VideoOS.Platform.UI.Controls;
    using VideoOS.RemoteClient.Application.Controllers;
    using VideoOS.RemoteClient.Application.Controllers.Theme;
    using VideoOS.RemoteClient.Application.Data.ToolbarItem;
    using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
    using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;

    /// <summary>
    /// Toobar item for selecting cameras
    /// </summary>
    internal class ToolBarItemSelectCamera : ContentHolderToolbarItemBase, IMenuToolBarItem
    {
        /// <summary>
        /// The static icons are loaded once and shared by all instances of this item.
        /// </summary>
        private static readonly VideoOSIconSourceBase _darkIcon =
            new VideoOSIconBitmapSource
            {
                BitmapSource =
                    LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_camera2.png")
            };

        private static readonly VideoOSIconSourceBase _lightIcon =
            new VideoOSIconBitmapSource
            {
                BitmapSource =
                    LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_camera2.png")
            };

        private bool _disposed;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appState">Context for the toolbar item</param>
        public ToolBarItemSelectCamera(IToolbarAppState appState)
            : base(appState)
        {
            // The subscription keeps the item referenced by the theme controller until Dispose
            // runs.
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;

            // Set to int.MinValue, the same value the other menu toolbar items here use.
            OverflowNumericalValue = int.MinValue;
            Title = resources.Strings.ToolbarItemSelectCameraTitle;
            Tooltip = resources.Strings.ToolbarItemSelectCameraTooltip;

            UpdateIcon();

            var provider = appState.ContentHolder as IToolBarItemSelectCameraProvider;
            // Holders without the provider interface get no reference, and this item then has
            // nothing to fill its sub-items.
            provider?.SelectCameraSetToolBarItem(this);
        }

        /// <summary>
        /// Called from Dispose
        /// </summary>
        /// <param name="disposing">True if disposing, false if in finalizer</param>
        protected override void Dispose(bool disposing)
        {
            // The guard makes the unsubscription happen once and only on an explicit Dispose;
            // base.Dispose runs every time.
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
            // The base handling runs first, then the provider gets its chance to rebuild the
            // camera list shown under the item.
            base.SubitemsRootShown();

            var provider = ToolbarAppState.ContentHolder as IToolBarItemSelectCameraProvider;
            provider?.SelectCameraSubitemsRootShown();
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
            // A Light theme selects the light icon; any other theme selects the dark one.
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }
    }
}
