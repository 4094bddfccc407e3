/*
 * Defines the medium message bar, which passes its own action-list margins to
 * VideoOSMessageBarBase and registers a default style keyed on this class.
 */
using System.Windows;


namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSMessageBarMedium : VideoOSMessageBarBase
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

        static VideoOSMessageBarMedium()
        {
            // This runs once, in the static constructor, because WPF rejects a second
            // OverrideMetadata call for the same type. Without it, the class would keep whatever
            // default style key its base class resolves to.
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSMessageBarMedium),
                 new System.Windows.FrameworkPropertyMetadata(typeof(VideoOSMessageBarMedium)));
            ThemeManager.InitializeThemingSystem();
        }
        public VideoOSMessageBarMedium()
        {
        }

    }
}
