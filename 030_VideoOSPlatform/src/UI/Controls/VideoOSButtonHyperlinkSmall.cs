using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Hyperlink button in small size.
    /// </summary>
    public sealed class VideoOSButtonHyperlinkSmall : VideoOSButtonHyperlinkBase
    {
        static VideoOSButtonHyperlinkSmall()
        {
            // Picks the default style keyed by this type, then makes sure the theming system is
            // set up before any instance is styled.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonHyperlinkSmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonHyperlinkSmall)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSButtonHyperlinkSmall"/> class.
        /// </summary>
        public VideoOSButtonHyperlinkSmall()
        {
        }
    }
}
