using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Horizontal action list in medium size.
    /// </summary>
    public sealed class VideoOSActionListHorizontalMedium : VideoOSActionListBase
    {
        static VideoOSActionListHorizontalMedium()
        {
            // Picks the default style keyed by this type, then makes sure the theming system is
            // set up before any instance is styled.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSActionListHorizontalMedium), new FrameworkPropertyMetadata(typeof(VideoOSActionListHorizontalMedium)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSActionListHorizontalMedium"/> class.
        /// </summary>
        public VideoOSActionListHorizontalMedium()
        {
        }
    }
}
