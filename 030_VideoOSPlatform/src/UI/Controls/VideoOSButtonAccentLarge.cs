using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Accent button in large size.
    /// </summary>
    public sealed class VideoOSButtonAccentLarge : VideoOSButtonAccentBase
    {
        static VideoOSButtonAccentLarge()
        {
            // Points at this type's default style and starts the theming system once, before the
            // first instance exists.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonAccentLarge), new FrameworkPropertyMetadata(typeof(VideoOSButtonAccentLarge)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSButtonAccentLarge"/> class.
        /// </summary>
        public VideoOSButtonAccentLarge()
        {
        }
    }
}
