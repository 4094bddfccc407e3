using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// The medium text box.
    /// </summary>
    public sealed class VideoOSTextBoxMedium : VideoOSTextBoxBase
    {
        static VideoOSTextBoxMedium()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBoxMedium), new FrameworkPropertyMetadata(typeof(VideoOSTextBoxMedium)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
