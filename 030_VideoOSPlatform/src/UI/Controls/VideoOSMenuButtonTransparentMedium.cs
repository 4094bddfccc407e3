/*
 * Sealed menu button variant that selects its own themed style and reports a large menu size.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSMenuButtonTransparentMedium : VideoOSMenuButtonBase
    {
        static VideoOSMenuButtonTransparentMedium()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMenuButtonTransparentMedium), new FrameworkPropertyMetadata(typeof(VideoOSMenuButtonTransparentMedium)));
            // This call sits in the static constructor, so it runs before the first instance of
            // this type exists.
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// The name says Medium, but the menu size reported is Large.
        /// </summary>
        internal override MenuSizes MenuSize => MenuSizes.Large;
    }
}
