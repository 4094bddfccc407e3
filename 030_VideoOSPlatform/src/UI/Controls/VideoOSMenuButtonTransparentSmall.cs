/*
 * Sealed menu button variant that selects its own themed style and reports a small menu size.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSMenuButtonTransparentSmall : VideoOSMenuButtonBase
    {
        static VideoOSMenuButtonTransparentSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMenuButtonTransparentSmall), new FrameworkPropertyMetadata(typeof(VideoOSMenuButtonTransparentSmall)));
            // Each variant makes this call in its own static constructor, so whichever variant is
            // created first triggers it.
            ThemeManager.InitializeThemingSystem();
        }

        internal override MenuSizes MenuSize => MenuSizes.Small;
    }
}
