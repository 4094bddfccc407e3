using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Primary button in medium size.
    /// </summary>
    public sealed class VideoOSButtonPrimaryMedium : VideoOSButtonPrimaryBase
    {
        static VideoOSButtonPrimaryMedium()
        {
            // Picks the default style keyed by this type, then makes sure the theming system is
            // set up before any instance is styled.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonPrimaryMedium), new FrameworkPropertyMetadata(typeof(VideoOSButtonPrimaryMedium)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSButtonPrimaryMedium"/> class.
        /// </summary>
        public VideoOSButtonPrimaryMedium()
        {
        }
    }
}
