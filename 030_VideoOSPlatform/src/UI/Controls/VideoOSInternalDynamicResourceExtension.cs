using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Extension class for resolving internal resources (VideoOSInternalResourceKeys)
    /// </summary>
    /// <example>
    /// <code>
    /// Foreground="{VideoOS:VideoOSInternalDynamicResource ResourceKey=VideoOSInternalForeground}"
    /// Background="{VideoOS:VideoOSInternalDynamicResource ResourceKey=VideoOSInternalClientNavigationBarBackground}"
    /// Foreground="{VideoOS:VideoOSInternalDynamicResource ResourceKey=VideoOSInternalMenuBarForeground}"
    /// Background="{VideoOS:VideoOSInternalDynamicResource ResourceKey=VideoOSInternalMenuBarBackground}"
    /// </code>
    /// </example>
    public class VideoOSInternalDynamicResourceExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Initializes a new instance of the VideoOSInternalDynamicResourceExtension class.
        /// </summary>
        /// <param name="resourceKey">The value assigned to the VideoOSInternalDynamicResourceExtension.ResourceKey property</param>
        public VideoOSInternalDynamicResourceExtension(VideoOSInternalResourceKeys resourceKey)
        {
            // The key is the internal enum value. Resources registered under the public enum, or
            // under a string with the same name, will not match it.
            ResourceKey = resourceKey;
        }
    }
}
