using System.Windows;
using VideoOS.Platform.Client;

namespace VideoOS.Platform.UI.Controls
{
    public static partial class VideoOSTheming
    {
        /// <summary>
        /// The theme forced on an element by ThemeManager.ApplyThemeOnElement, inherited by its
        /// content; null where the application's theme applies. Themed resource bindings
        /// (VideoOSResource) watch it to look their resource up again.
        /// </summary>
        public static readonly DependencyProperty ThemeProperty = DependencyProperty.RegisterAttached(
            "Theme",
            typeof(ThemeType?),
            typeof(VideoOSTheming),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
    }
}
