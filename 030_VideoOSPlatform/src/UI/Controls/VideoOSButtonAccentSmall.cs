using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Accent button in small size.
    /// </summary>
    public sealed class VideoOSButtonAccentSmall : VideoOSButtonAccentBase
    {
        static VideoOSButtonAccentSmall()
        {
            // Points at this type's default style and starts the theming system once, before the
            // first instance exists.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonAccentSmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonAccentSmall)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSButtonAccentSmall"/> class.
        /// </summary>
        public VideoOSButtonAccentSmall()
        {
        }
    }
}
