/*
 * Makes WPF look up a theme style keyed to this medium type, not the base class's style.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A medium size Video OS input control.
    /// </summary>
    public sealed class VideoOSInputControlMedium : VideoOSInputControlBase
    {
        static VideoOSInputControlMedium()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSInputControlMedium), 
                new FrameworkPropertyMetadata(typeof(VideoOSInputControlMedium)));
            
            // Runs in the static constructor, before the first instance is created.
            ThemeManager.InitializeThemingSystem();
        }
    }
}
