using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Accent button in extra small size.
    /// </summary>
    public sealed class VideoOSButtonAccentExtraSmall : VideoOSButtonAccentBase
    {
        static VideoOSButtonAccentExtraSmall()
        {
            // Picks the default style keyed by this type, then makes sure the theming system is
            // set up before any instance is styled.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonAccentExtraSmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonAccentExtraSmall)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSButtonAccentExtraSmall"/> class.
        /// </summary>
        public VideoOSButtonAccentExtraSmall()
        {
        }
    }
}
