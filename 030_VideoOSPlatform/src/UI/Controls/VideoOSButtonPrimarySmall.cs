using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Primary button in small size.
    /// </summary>
    public sealed class VideoOSButtonPrimarySmall : VideoOSButtonPrimaryBase
    {
        static VideoOSButtonPrimarySmall()
        {
            // Picks the default style keyed by this type, then makes sure the theming system is
            // set up before any instance is styled.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonPrimarySmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonPrimarySmall)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSButtonPrimarySmall"/> class.
        /// </summary>
        public VideoOSButtonPrimarySmall()
        {
        }
    }
}
