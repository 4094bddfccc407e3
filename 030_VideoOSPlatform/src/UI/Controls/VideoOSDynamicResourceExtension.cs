using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Extension class for resolving resources available for this SDK version (VideoOSResourceKeys)
    /// </summary>
    /// <example>
    /// <code>
    /// Foreground="{VideoOS:VideoOSDynamicResource ResourceKey=VideoOSForeground}"
    /// Background="{VideoOS:VideoOSDynamicResource ResourceKey=VideoOSClientNavigationBarBackground}"
    /// Foreground="{VideoOS:VideoOSDynamicResource ResourceKey=VideoOSMenuBarForeground}"
    /// Background="{VideoOS:VideoOSDynamicResource ResourceKey=VideoOSMenuBarBackground}"
    /// </code>
    /// </example>
    public class VideoOSDynamicResourceExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Initializes a new instance of the VideoOSDynamicResourceExtension class.
        /// </summary>
        /// <param name="resourceKey">The value assigned to the VideoOSDynamicResourceExtension.ResourceKey property</param>
        public VideoOSDynamicResourceExtension(VideoOSResourceKeys resourceKey)
        {
            // The enum value itself is stored as the key, not a string. The resources therefore
            // have to be registered under these enum values for the dynamic lookup to resolve.
            ResourceKey = resourceKey;
        }
    }
}
