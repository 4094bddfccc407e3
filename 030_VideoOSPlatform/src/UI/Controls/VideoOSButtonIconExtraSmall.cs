using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A small extra button which can be used as close button, to next page, to minimize etc.
    /// </summary>
    public sealed class VideoOSButtonIconExtraSmall : VideoOSButtonIconBase
    {
        /// <summary>
        /// Static constructor runs once per type, before first instance, so the style key and
        /// theming are set up before any template lookup.
        /// </summary>
        static VideoOSButtonIconExtraSmall()
        {
            // Overriding the default style key makes WPF look up a theme style keyed by this type
            // instead of the base class style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonIconExtraSmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonIconExtraSmall)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
