using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Accent button in medium size.
    /// </summary>
    public sealed class VideoOSButtonAccentMedium : VideoOSButtonAccentBase
    {
        static VideoOSButtonAccentMedium()
        {
            // Picks the default style keyed by this type, then makes sure the theming system is
            // set up before any instance is styled.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonAccentMedium), new FrameworkPropertyMetadata(typeof(VideoOSButtonAccentMedium)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSButtonAccentMedium"/> class.
        /// </summary>
        public VideoOSButtonAccentMedium()
        {
        }
    }
}
