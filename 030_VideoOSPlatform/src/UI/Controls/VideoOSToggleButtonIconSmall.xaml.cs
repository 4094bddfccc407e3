/*
 * Declares a sealed small icon toggle button whose static constructor points WPF's default style
 * lookup at its own type and starts the theming system before any instance exists.
 */
using System.Windows;
using System.Windows.Markup;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Custom VideoOS toggle button Small with Icon content
    /// </summary>
    [RuntimeNameProperty("Name")]
    public sealed class VideoOSToggleButtonIconSmall : VideoOSToggleButtonIconBase
    {
        static VideoOSToggleButtonIconSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSToggleButtonIconSmall), new FrameworkPropertyMetadata(typeof(VideoOSToggleButtonIconSmall)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
