/*
 * Large icon button whose static constructor makes WPF look up a default style keyed by this type
 * and starts the theming system.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSButtonIconLarge : VideoOSButtonIconBase
    {
        static VideoOSButtonIconLarge()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonIconLarge),
                new FrameworkPropertyMetadata(typeof(VideoOSButtonIconLarge)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
