using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// An accent small icon button with a cog icon by default.
    /// </summary>
    /// <remarks>
    /// When you click the button, it will display a menu with your <see cref="System.Windows.Controls.MenuItem"/>.
    /// </remarks>
    public sealed class VideoOSMenuButtonAccentSmall : VideoOSMenuButtonBase
    {
        static VideoOSMenuButtonAccentSmall()
        {
            // Makes WPF pick the small accent style; theming is set up on first use of the type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMenuButtonAccentSmall), new FrameworkPropertyMetadata(typeof(VideoOSMenuButtonAccentSmall)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Small button opens the Small menu size, shared with the extra-small button.
        /// </summary>
        internal override MenuSizes MenuSize => VideoOSMenuButtonBase.MenuSizes.Small;
    }
}
