/*
 * Sealed menu button variant that selects its own themed style and reports a small menu size. Its
 * static setup runs once, before the type is first used.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSMenuButtonTransparentExtraSmall : VideoOSMenuButtonBase
    {
        static VideoOSMenuButtonTransparentExtraSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMenuButtonTransparentExtraSmall), new FrameworkPropertyMetadata(typeof(VideoOSMenuButtonTransparentExtraSmall)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// The name says ExtraSmall, but the menu size reported is Small.
        /// </summary>
        internal override MenuSizes MenuSize => MenuSizes.Small;
    }
}
