/*
 * Small icon button whose static constructor makes WPF look up a default style keyed by this type
 * and starts the theming system.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSButtonIconSmall : VideoOSButtonIconBase
    {
        static VideoOSButtonIconSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonIconSmall),
                new FrameworkPropertyMetadata(typeof(VideoOSButtonIconSmall)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
