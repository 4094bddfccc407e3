/*
 * Medium icon button whose static constructor makes WPF look up a default style keyed by this type
 * and starts the theming system.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSButtonIconMedium : VideoOSButtonIconBase
    {
        static VideoOSButtonIconMedium()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonIconMedium),
                new FrameworkPropertyMetadata(typeof(VideoOSButtonIconMedium)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
