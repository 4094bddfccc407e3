using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Badge in extra small size.
    /// </summary>
    public sealed class VideoOSBadgeExtraSmall : VideoOSBadgeBase
    {
        static VideoOSBadgeExtraSmall()
        {
            // Picks the default style keyed by this type, then makes sure the theming system is
            // set up before any instance is styled.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSBadgeExtraSmall), new FrameworkPropertyMetadata(typeof(VideoOSBadgeExtraSmall)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSBadgeExtraSmall"/> class.
        /// </summary>
        public VideoOSBadgeExtraSmall()
        {
        }

        /// <summary>
        /// Applies the dark theme on the text of the badge.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must provide a TextBlock named PART_TextBlock for the theme to be
            // applied to.
            TextBlock textBlock = this.GetTemplateChild<TextBlock>("PART_TextBlock");
            // The text is forced to the dark theme whatever the application theme is, so it stays
            // readable on the badge's own background.
            ThemeManager.Instance.ApplyThemeOnElement(textBlock, ThemeType.Dark);
        }
    }
}
