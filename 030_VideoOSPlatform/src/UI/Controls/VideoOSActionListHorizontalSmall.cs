using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Horizontal action list in small size.
    /// </summary>
    public sealed class VideoOSActionListHorizontalSmall : VideoOSActionListBase
    {
        static VideoOSActionListHorizontalSmall()
        {
            // Points at this type's default style and starts the theming system once, before the
            // first instance exists.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSActionListHorizontalSmall), new FrameworkPropertyMetadata(typeof(VideoOSActionListHorizontalSmall)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSActionListHorizontalSmall"/> class.
        /// </summary>
        public VideoOSActionListHorizontalSmall()
        {
        }
    }
}
