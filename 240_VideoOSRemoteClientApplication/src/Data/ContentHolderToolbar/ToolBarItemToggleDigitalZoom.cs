/*
 * Shows a checkmark on the digital zoom toggle item while digital zoom is in effect for the
 * current content holder, and no icon otherwise. The effective setting comes either from the
 * global digital zoom controller or from the holder's own flag, depending on whether the holder
 * uses the global setting. The icon is recomputed on theme changes and when the global setting
 * changes. If the holder implements the provider interface, it receives the item at construction.
 */
using System;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using resources = VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    public class ToolBarItemToggleDigitalZoom : ContentHolderToolbarItemBase
    {
        private static readonly VideoOSIconSourceBase _darkCheckedIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_menuitem_checked_default.png") };
        private static readonly VideoOSIconSourceBase _lightCheckedIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_menuitem_checked_default.png") };

        private bool _disposed;

        public ToolBarItemToggleDigitalZoom(IToolbarAppState appState)
            : base(appState)
        {
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;
            ControllerManager.GlobalDigitalZoomController.GlobalDigitalZoomEnabledChangedEvent += DigitalZoomController_GlobalDigitalZoomEnabledChangedEvent;
            
            Title = resources.Strings.ToolbarItemToggleDigitalZoomTitle;
            Tooltip = resources.Strings.ToolbarItemToggleDigitalZoomTooltip;
            OverflowNumericalValue = int.MinValue;

            UpdateIcon();

            IToolBarItemToggleDigitalZoomProvider selectedContentItem = appState.ContentHolder as IToolBarItemToggleDigitalZoomProvider;
            selectedContentItem?.ToggleDigitalZoomSetToolBarItem(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;
                ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
                ControllerManager.GlobalDigitalZoomController.GlobalDigitalZoomEnabledChangedEvent -= DigitalZoomController_GlobalDigitalZoomEnabledChangedEvent;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This is public so code outside the class can refresh the checkmark; a change to the
        /// holder's own zoom flag raises no event that this class handles.
        /// </summary>
        public void UpdateIcon()
        {
            // Null means no icon. That is the result both for holders without the individual zoom
            // interface and when zoom is off.
            VideoOSIconSourceBase newIcon = null;
            IIndividualDigitalZoomContentHolder individualDigitalZoomContentHolder = ToolbarAppState.ContentHolder as IIndividualDigitalZoomContentHolder;
            if (individualDigitalZoomContentHolder != null)
            {
                // If UseGlobalDigitalZoomSetting is false and UseDigitalZoom is true, the item
                // shows a checkmark even with global zoom disabled. If UseGlobalDigitalZoomSetting
                // is true, only the global flag counts.
                if ((individualDigitalZoomContentHolder.UseGlobalDigitalZoomSetting && ControllerManager.GlobalDigitalZoomController.GlobalDigitalZoomEnabled) ||
                    (!individualDigitalZoomContentHolder.UseGlobalDigitalZoomSetting && individualDigitalZoomContentHolder.UseDigitalZoom))
                {
                    newIcon = ControllerManager.ThemeController.Theme == ThemeType.Light ? _lightCheckedIcon : _darkCheckedIcon;
                }
            }
            IconSource = newIcon;
        }


        private void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateIcon();
        }

        private void DigitalZoomController_GlobalDigitalZoomEnabledChangedEvent(object sender, EventArgs e)
        {
            UpdateIcon();
        }
    }
}
