using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// An accent extra-small icon button with a cog icon by default.
    /// </summary>
    /// <remarks>
    /// When you click the button, it will display a menu with your <see cref="System.Windows.Controls.MenuItem"/>.
    /// </remarks>
    public sealed class VideoOSMenuButtonAccentExtraSmall : VideoOSMenuButtonBase
    {
        static VideoOSMenuButtonAccentExtraSmall()
        {
            // Makes WPF pick the extra-small accent style; theming is set up on first use of the
            // type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMenuButtonAccentExtraSmall), new FrameworkPropertyMetadata(typeof(VideoOSMenuButtonAccentExtraSmall)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// The extra-small button uses the Small menu size, as the small button does, since no
        /// separate extra-small menu size is used here.
        /// </summary>
        internal override MenuSizes MenuSize => VideoOSMenuButtonBase.MenuSizes.Small;
    }
}
