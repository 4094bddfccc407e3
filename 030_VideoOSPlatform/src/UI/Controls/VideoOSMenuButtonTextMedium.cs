/*
 * Sealed menu button variant that selects its own themed style and reports a large menu size.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSMenuButtonTextMedium : VideoOSMenuButtonBase
    {
        static VideoOSMenuButtonTextMedium()
        {
            // Keying the default style to this type makes WPF look up this variant's style instead
            // of the base class's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMenuButtonTextMedium), new FrameworkPropertyMetadata(typeof(VideoOSMenuButtonTextMedium)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// The name says Medium, but the menu size reported is Large.
        /// </summary>
        internal override MenuSizes MenuSize => MenuSizes.Large;
    }
}
