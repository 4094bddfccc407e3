/*
 * Defines the small message bar, which passes its own action-list margins to
 * VideoOSMessageBarBase. Its static constructor registers a style key for this class and starts
 * theming.
 */
using System.Windows;


namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSMessageBarSmall : VideoOSMessageBarBase
    {
        internal override System.Windows.Thickness InlineActionListMargin
        {
            get
            {
                return new System.Windows.Thickness(24, 0, 0, 0);
            }
        }

        internal override System.Windows.Thickness OwnlineActionListMargin
        {
            get
            {
                return new System.Windows.Thickness(0, 5, 0, 5);
            }
        }

        static VideoOSMessageBarSmall()
        {
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSMessageBarSmall),
                 new System.Windows.FrameworkPropertyMetadata(typeof(VideoOSMessageBarSmall)));
            // A static constructor runs before the first instance is built or a static member is
            // used, so theming is initialised by the time any small bar is shown.
            ThemeManager.InitializeThemingSystem();
        }
        public VideoOSMessageBarSmall()
        {
        }

    }
}
