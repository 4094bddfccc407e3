using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// The small text box.
    /// </summary>
    public sealed class VideoOSTextBoxSmall : VideoOSTextBoxBase
    {
        static VideoOSTextBoxSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBoxSmall), new FrameworkPropertyMetadata(typeof(VideoOSTextBoxSmall)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
