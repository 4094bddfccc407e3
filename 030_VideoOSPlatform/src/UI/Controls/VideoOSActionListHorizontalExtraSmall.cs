using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Horizontal action list in extra small size.
    /// </summary>
    public sealed class VideoOSActionListHorizontalExtraSmall : VideoOSActionListBase
    {
        static VideoOSActionListHorizontalExtraSmall()
        {
            // Picks the default style keyed by this type, then makes sure the theming system is
            // set up before any instance is styled.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSActionListHorizontalExtraSmall), new FrameworkPropertyMetadata(typeof(VideoOSActionListHorizontalExtraSmall)));
            // Runs once for this type, before its first instance is created.
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSActionListHorizontalExtraSmall"/> class.
        /// </summary>
        public VideoOSActionListHorizontalExtraSmall()
        {
        }
    }
}
