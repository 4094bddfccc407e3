using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// An accent medium icon button with a cog icon by default.
    /// </summary>
    /// <remarks>
    /// When you click the button, it will display a menu with your <see cref="System.Windows.Controls.MenuItem"/>.
    /// </remarks>
    public sealed class VideoOSMenuButtonAccentMedium : VideoOSMenuButtonBase
    {
        static VideoOSMenuButtonAccentMedium()
        {
            // Makes WPF pick the medium accent style; theming is set up on first use of the type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMenuButtonAccentMedium), new FrameworkPropertyMetadata(typeof(VideoOSMenuButtonAccentMedium)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// The medium button uses the Large menu size, the same as the large button, so medium and
        /// large buttons open menus of the same size.
        /// </summary>
        internal override MenuSizes MenuSize => VideoOSMenuButtonBase.MenuSizes.Large;
    }
}
