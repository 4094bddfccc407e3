using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// An accent large icon button with a cog icon by default.
    /// </summary>
    /// <remarks>
    /// When you click the button, it will display a menu with your <see cref="System.Windows.Controls.MenuItem"/>.
    /// </remarks>
    public sealed class VideoOSMenuButtonAccentLarge : VideoOSMenuButtonBase
    {
        static VideoOSMenuButtonAccentLarge()
        {
            // Makes WPF pick the large accent style; theming is set up on first use of the type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMenuButtonAccentLarge), new FrameworkPropertyMetadata(typeof(VideoOSMenuButtonAccentLarge)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Large button opens the Large menu size.
        /// </summary>
        internal override MenuSizes MenuSize => VideoOSMenuButtonBase.MenuSizes.Large;
    }
}
