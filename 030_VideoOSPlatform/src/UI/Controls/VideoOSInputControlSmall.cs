/*
 * Makes WPF look up a theme style keyed to this small type, not the base class's style.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A small size Video OS input control.
    /// </summary>
    public sealed class VideoOSInputControlSmall : VideoOSInputControlBase
    {
        static VideoOSInputControlSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSInputControlSmall), new FrameworkPropertyMetadata(typeof(VideoOSInputControlSmall)));
            // Theming setup runs once, before the first instance exists.
            ThemeManager.InitializeThemingSystem();
        }
    }
}
