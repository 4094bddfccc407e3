using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// The context menu with large items, for medium and large buttons and drop-downs.
    /// </summary>
    public sealed class VideoOSContextMenuLarge : VideoOSContextMenuBase
    {
        static VideoOSContextMenuLarge()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSContextMenuLarge), new FrameworkPropertyMetadata(typeof(VideoOSContextMenuLarge)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
