/*
 * Large hyperlink button whose static constructor makes WPF look up a default style keyed by this
 * type and starts the theming system.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSButtonHyperlinkLarge : VideoOSButtonHyperlinkBase
    {
        static VideoOSButtonHyperlinkLarge()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonHyperlinkLarge),
                new FrameworkPropertyMetadata(typeof(VideoOSButtonHyperlinkLarge)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
