/*
 * Provides the carousel's step-backward toolbar button. It sets its title and tooltip, picks the
 * light or dark icon to match the current theme, and follows theme changes. It also hands itself
 * to a content holder that implements IToolBarItemCarouselPreviousProvider. The theme subscription
 * lasts until the first Dispose call with disposing set.
 */
using System;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.RemoteClient.Plugin.Carrousel.resources;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    public class ToolBarItemCarouselPrevious : ContentHolderToolbarItemBase
    {
        private bool _disposed;
        private static readonly VideoOSIconSourceBase _darkIcon = new VideoOSIconUriSource { Uri = new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Plugin.Carrousel;component/resources/icn16x16_dark_stepbackward_default.png") };
        private static readonly VideoOSIconSourceBase _lightIcon = new VideoOSIconUriSource { Uri = new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Plugin.Carrousel;component/resources/icn16x16_light_stepbackward_default.png") };

        public ToolBarItemCarouselPrevious(IToolbarAppState appState) : base(appState)
        {
            // Subscribed before the icon is first chosen; the handler stays attached until
            // Dispose(true).
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;

            Title = Strings.ToolbarItemCarouselPrevTitle;
            Tooltip = Strings.ToolbarItemCarouselPrevTooltip;

            UpdateIcon();

            // A holder that does not implement the provider interface is never given this button.
            if (appState.ContentHolder is IToolBarItemCarouselPreviousProvider holder)
            {
                holder.CarouselPreviousSetToolBarItem(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The _disposed flag makes the unsubscription happen only once even if Dispose runs
            // again. A call with disposing false leaves the subscription in place.
            if ((_disposed == false) & disposing)
            {
                _disposed = true;
                ControllerManager.ThemeController.ThemeChangedEvent -= themeController_ThemeChangedEvent;
            }

            base.Dispose(disposing);
        }

        void themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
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
