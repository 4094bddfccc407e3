/*
 * Medium radio button that sets its default style key to its own type so the theme supplies its
 * look, and starts the theming system. All behaviour is inherited.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Represents the medium-sized radio button control.
    /// </summary>
    public sealed class VideoOSRadioButtonMedium : VideoOSRadioButtonBase
    {
        static VideoOSRadioButtonMedium()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSRadioButtonMedium),
                new FrameworkPropertyMetadata(typeof(VideoOSRadioButtonMedium)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
