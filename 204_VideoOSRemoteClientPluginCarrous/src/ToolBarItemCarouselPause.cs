/*
 * Provides the carousel's play/pause toolbar button, whose icon depends on both the ShowPause flag
 * and the current theme. Changing ShowPause or the theme re-picks one of four icons. The button
 * also sets its title and tooltip and hands itself to a content holder that implements
 * IToolBarItemCarouselPauseProvider. The theme subscription is released on the first Dispose call
 * with disposing set.
 */
using System;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.RemoteClient.Plugin.Carrousel.resources;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    public class ToolBarItemCarouselPause : ContentHolderToolbarItemBase
    {
        private bool _disposed;
        private static readonly VideoOSIconSourceBase _playDarkIcon = new VideoOSIconUriSource { Uri = new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Plugin.Carrousel;component/resources/icn16x16_dark_play_default.png") };
        private static readonly VideoOSIconSourceBase _playLightIcon = new VideoOSIconUriSource { Uri = new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Plugin.Carrousel;component/resources/icn16x16_light_play_default.png") };
        private static readonly VideoOSIconSourceBase _pauseDarkIcon = new VideoOSIconUriSource { Uri = new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Plugin.Carrousel;component/resources/icn16x16_dark_pause_default.png") };
        private static readonly VideoOSIconSourceBase _pauseLightIcon = new VideoOSIconUriSource { Uri = new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Plugin.Carrousel;component/resources/icn16x16_light_pause_default.png") };
        /// <summary>
        /// Starts false, so a new button shows the play icon.
        /// </summary>
        private bool _showPause;

        public bool ShowPause
        {
            get => _showPause;
            set
            {
                // Assigning the current value does nothing, so no icon update runs.
                if(_showPause != value)
                {
                    _showPause = value;
                    UpdateIcon();
                }
            }
        }

        public ToolBarItemCarouselPause(IToolbarAppState appState) : base(appState)
        {
            ControllerManager.ThemeController.ThemeChangedEvent += themeController_ThemeChangedEvent;

            Title = Strings.ToolbarItemCarouselPauseTitle;
            Tooltip = Strings.ToolbarItemCarouselPauseTooltip;

            UpdateIcon();

            if (appState.ContentHolder is IToolBarItemCarouselPauseProvider holder)
            {
                holder.CarouselPauseSetToolBarItem(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The _disposed flag makes the unsubscription happen only once. A call with disposing
            // false leaves the subscription in place.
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
            // For example, ShowPause true under the Light theme gives the light pause icon, while
            // ShowPause false under any other theme gives the dark play icon.
            if(ShowPause)
            {
                IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _pauseLightIcon : _pauseDarkIcon;
            }
            else
            {
                IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _playLightIcon : _playDarkIcon;
            }
        }
    }
}
