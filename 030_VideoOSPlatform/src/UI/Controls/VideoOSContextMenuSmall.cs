using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// The context menu with small items, for small buttons and drop-downs.
    /// </summary>
    public sealed class VideoOSContextMenuSmall : VideoOSContextMenuBase
    {
        static VideoOSContextMenuSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSContextMenuSmall), new FrameworkPropertyMetadata(typeof(VideoOSContextMenuSmall)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
