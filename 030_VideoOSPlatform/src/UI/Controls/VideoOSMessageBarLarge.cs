/*
 * Defines the large message bar, which passes its own two action-list margins to
 * VideoOSMessageBarBase. Its static setup gives the class its own default style key and starts the
 * theming system before the first instance exists.
 */
using System.Windows;


namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSMessageBarLarge : VideoOSMessageBarBase
    {
        internal override System.Windows.Thickness InlineActionListMargin
        {
            get
            {
                // Thickness takes left, top, right, bottom, so this is 24 left and 4 top. The
                // small and medium bars use a top of 0.
                return new System.Windows.Thickness(24, 4, 0, 0);
            }
        }

        internal override System.Windows.Thickness OwnlineActionListMargin
        {
            get
            {
                return new System.Windows.Thickness(0, 5, 0, 5);
            }
        }

        static VideoOSMessageBarLarge()
        {

            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSMessageBarLarge),
                 new System.Windows.FrameworkPropertyMetadata(typeof(VideoOSMessageBarLarge)));
            ThemeManager.InitializeThemingSystem();
        }

        public VideoOSMessageBarLarge()
        {
        }

    }
}
