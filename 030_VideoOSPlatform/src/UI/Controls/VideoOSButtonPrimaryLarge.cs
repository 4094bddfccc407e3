using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Primary button in large size.
    /// </summary>
    public sealed class VideoOSButtonPrimaryLarge : VideoOSButtonPrimaryBase
    {
        static VideoOSButtonPrimaryLarge()
        {
            // Picks the default style keyed by this type, then makes sure the theming system is
            // set up before any instance is styled.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonPrimaryLarge), new FrameworkPropertyMetadata(typeof(VideoOSButtonPrimaryLarge)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSButtonPrimaryLarge"/> class.
        /// </summary>
        public VideoOSButtonPrimaryLarge()
        {
        }
    }
}
