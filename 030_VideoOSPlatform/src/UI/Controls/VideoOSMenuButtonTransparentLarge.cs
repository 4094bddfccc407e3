/*
 * Sealed menu button variant that selects its own themed style and reports a large menu size.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSMenuButtonTransparentLarge : VideoOSMenuButtonBase
    {
        static VideoOSMenuButtonTransparentLarge()
        {
            // Without this override, instances would fall back to the base button's style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMenuButtonTransparentLarge), new FrameworkPropertyMetadata(typeof(VideoOSMenuButtonTransparentLarge)));
            ThemeManager.InitializeThemingSystem();
        }

        internal override MenuSizes MenuSize => MenuSizes.Large;
    }
}
