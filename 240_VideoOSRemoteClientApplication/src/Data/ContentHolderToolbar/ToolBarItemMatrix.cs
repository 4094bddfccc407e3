/*
 * Builds the matrix entry for a content-holder toolbar. The constructor fills the title and
 * tooltip format strings with the OEM matrix product name, picks a theme-dependent icon and, when
 * the content holder implements IToolBarItemMatrixProvider, passes itself to that provider. A
 * theme-change subscription keeps the icon current until Dispose removes it. SubitemsRootShown
 * forwards the showing of the submenu root to the same provider.
 */
using System.Globalization;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    internal class ToolBarItemMatrix : ContentHolderToolbarItemBase, IMenuToolBarItem
    {
        /// <summary>
        /// Stops Dispose from removing the theme handler more than once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarItemMatrix"/> class.
        /// </summary>
        public ToolBarItemMatrix(IToolbarAppState appState)
            : base(appState)
        {
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;

            // int.MinValue is the same value the plugin toolbar items assign for
            // ToolbarPluginOverflowMode.NeverInOverflow.
            OverflowNumericalValue = int.MinValue;

            Title = string.Format(CultureInfo.CurrentCulture, Strings.ToolbarItemMatrixTitle, OemResourceController.Instance.MatrixProductNameString);
            Tooltip = string.Format(CultureInfo.CurrentCulture, Strings.ToolbarItemMatrixTooltip, OemResourceController.Instance.MatrixProductNameString);

            UpdateIcon();

            // Content holders that lack the provider interface are never given a reference to this
            // item.
            if (appState.ContentHolder is IToolBarItemMatrixProvider matrixProvider)
            {
                matrixProvider.MatrixSetToolBarItem(this);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag is set before unsubscribing, so a repeated call skips the removal;
            // base.Dispose runs on every call.
            if (!_disposed & disposing)
            {
                _disposed = true;

                ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
            }
            base.Dispose(disposing);
        }

        public override void SubitemsRootShown()
        {
            base.SubitemsRootShown();

            // The provider is looked up again on each call, so it follows the current
            // ContentHolder of the app state rather than the one seen at construction.
            if (ToolbarAppState.ContentHolder is IToolBarItemMatrixProvider matrixProvider)
            {
                matrixProvider.MatrixSubitemsRootShown();
            }
        }

        private void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateIcon();
        }

        /// <summary>
        /// Static, so each bitmap is loaded once per type and shared by every matrix item.
        /// </summary>
        private static readonly VideoOSIconSourceBase _darkIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.matrix_dark.png") };
        private static readonly VideoOSIconSourceBase _lightIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.matrix_light.png") };

        private void UpdateIcon()
        {
            // Light selects the light bitmap; any other theme value selects the dark one.
            IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightIcon : _darkIcon;
        }
    }
}
