/*
 * Small radio button that sets its default style key to its own type so the theme supplies its
 * look, and starts the theming system. All behaviour is inherited.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Represents the small-sized radio button control.
    /// </summary>
    public sealed class VideoOSRadioButtonSmall : VideoOSRadioButtonBase
    {
        static VideoOSRadioButtonSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSRadioButtonSmall),
                new FrameworkPropertyMetadata(typeof(VideoOSRadioButtonSmall)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
