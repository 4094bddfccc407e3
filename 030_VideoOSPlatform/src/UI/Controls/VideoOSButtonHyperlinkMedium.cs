using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Hyperlink button in medium size.
    /// </summary>
    public sealed class VideoOSButtonHyperlinkMedium : VideoOSButtonHyperlinkBase
    {
        static VideoOSButtonHyperlinkMedium()
        {
            // Picks the default style keyed by this type, then makes sure the theming system is
            // set up before any instance is styled.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonHyperlinkMedium), new FrameworkPropertyMetadata(typeof(VideoOSButtonHyperlinkMedium)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSButtonHyperlinkMedium"/> class.
        /// </summary>
        public VideoOSButtonHyperlinkMedium()
        {
        }
    }
}
