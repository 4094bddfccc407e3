/*
 * Supplies content-holder toolbar buttons for bookmarking and copying an image. The abstract base
 * takes the toolbar app state and derives the workroom, the window manager and the controller
 * manager from it, in that order. Each concrete button sets its text and picks an icon for the
 * current theme. It then subscribes to theme changes so the icon follows later switches, and hands
 * itself to the content holder when the holder implements the matching provider interface.
 * Dispose(true) removes the theme subscription once.
 */
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar {
    /// <summary>
    /// ContentHolderToolbarItemBase class
    /// </summary>
    public abstract class ContentHolderToolbarItemBase : ToolbarItemBase {
        /// <summary>
        /// Workroom
        /// </summary>
        protected IWorkroom Workroom { get; }

        /// <summary>
        /// Window manager
        /// </summary>
        protected IWindowManager WindowManager { get; }

        /// <summary>
        /// Controller manager
        /// </summary>
        protected IControllerManager ControllerManager { get; }

        /// <summary>
        /// App state
        /// </summary>
        public IToolbarAppState ToolbarAppState { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appState">App state</param>
        public ContentHolderToolbarItemBase([NotNull] IToolbarAppState appState) {
            // Validation runs first because the chain below dereferences appState and each value
            // it yields.
            appState.NullCheck();

            ToolbarAppState = appState;
            // Order matters: each of these three values is read from the one set just before it,
            // so reordering would read a null property.
            Workroom = ToolbarAppState.Workroom;
            WindowManager = Workroom.WindowManager;
            ControllerManager = WindowManager.ControllerManager;
        }
    }

    /// <summary>
    /// Adds a 'Bookmark' button in the toolbar for content holders which handles <see cref="IToolBarItemBookmarkProvider"/>
    /// </summary>
    public class ToolbarItemBookmark : ContentHolderToolbarItemBase {
        /// <summary>
        /// Ensures the theme handler is removed only once, however often Dispose is called.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appState"><see cref="IToolbarAppState"/></param>
        public ToolbarItemBookmark(IToolbarAppState appState) : base(appState) {
            // Subscribing keeps this item reachable from the theme controller until Dispose(true)
            // removes the handler.
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;

            Title = Strings.ToolbarItemBookmarkTitle;
            Tooltip = Strings.ToolbarItemBookmarkTooltip;

            UpdateIcon();

            // Only holders implementing the bookmark provider receive this item. For other holders
            // the button is still built but nothing is registered.
            if (appState.ContentHolder is IToolBarItemBookmarkProvider bookmarkProvider) {
                bookmarkProvider.BookmarkSetToolBarItem(this);
            }
        }

        /// <summary>
        /// Disposing/clean up resources
        /// </summary>
        /// <param name="disposing">true from Dispose(), false from destructor</param>
        protected override void Dispose(bool disposing) {
            // Non-short-circuit '&' on two bools gives the same result as '&&'. The finalizer path
            // (disposing false) skips the unsubscribe.
            if (!_disposed & disposing) {
                _disposed = true;
                ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
            }

            // Base disposal runs on every call, including repeated calls and finalizer calls.
            base.Dispose(disposing);
        }

        private void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e) {
            UpdateIcon();
        }

        private void UpdateIcon() {
            // Only ThemeType.Light selects the light icon; every other theme value gets the dark
            // one.
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }
        /// <summary>
        /// Static fields, so each image is loaded once per type and shared by all instances; the
        /// argument is the embedded resource path.
        /// </summary>
        private static readonly VideoOSIconSourceBase _darkIcon = new VideoOSIconBitmapSource() { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_addbookmark_default.png") };
        private static readonly VideoOSIconSourceBase _lightIcon = new VideoOSIconBitmapSource() { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_addbookmark_default.png") };
    }

    /// <summary>
    /// Adds a 'Copy image' button in the toolbar for content holders which handles <see cref="IToolBarItemCopyToClipboardProvider"/>
    /// </summary>
    public class ToolbarItemCopyImageToClipboard : ContentHolderToolbarItemBase {
        /// <summary>
        /// Same one-time unsubscribe guard as the bookmark item.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appState"><see cref="IToolbarAppState"/></param>
        public ToolbarItemCopyImageToClipboard(IToolbarAppState appState) : base(appState) {
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;

            Title = Strings.ToolbarItemCopyTitle;
            Tooltip = Strings.ToolbarItemCopyTooltip;

            UpdateIcon();

            // Registration happens only when the holder implements the copy-to-clipboard provider.
            if (appState.ContentHolder is IToolBarItemCopyToClipboardProvider copyToClipboardProvider) {
                copyToClipboardProvider.CopyToClipboardSetToolBarItem(this);
            }
        }

        /// <summary>
        /// Disposing/clean up resources
        /// </summary>
        /// <param name="disposing">true from Dispose(), false from destructor</param>
        protected override void Dispose(bool disposing) {
            // Only an explicit Dispose removes the theme handler, and only the first time.
            if (!_disposed & disposing) {
                _disposed = true;
                ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
            }

            base.Dispose(disposing);
        }

        private void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e) {
            UpdateIcon();
        }

        private void UpdateIcon() {
            // Any theme except Light falls back to the dark icon.
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }
        /// <summary>
        /// Loaded once for the class and shared by every copy-image button.
        /// </summary>
        private static readonly VideoOSIconSourceBase _darkIcon = new VideoOSIconBitmapSource() { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_copyimage_default.png") };
        private static readonly VideoOSIconSourceBase _lightIcon = new VideoOSIconBitmapSource() { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_copyimage_default.png") };
    }
}
