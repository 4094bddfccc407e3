/*
 * Gives typed access to the video wall's localized strings. Each property looks up its key through
 * one shared ResourceManager, which is created on first use, and uses the culture in Culture.
 */
using System.Globalization;
using System.Resources;

namespace VideoOS.RemoteClient.Plugin.VideoWall.Resources.Strings
{
    /// <summary>
    /// The video wall's strings, from the "VideoOS.RemoteClient.Plugin.VideoWall.Resources.Strings.VideoWallResources" resource
    /// (VideoWallResources.resx): its context menus, monitor tile titles and the cell preview's view name.
    /// </summary>
    internal static class VideoWallResources
    {
        /// <summary>
        /// Null until the ResourceManager getter runs for the first time.
        /// </summary>
        private static ResourceManager _resourceManager;

        /// <summary>
        /// When null, GetString uses the current UI culture; setting it changes every later lookup.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Lazy creation. The base name must match the embedded resource's manifest name
                // exactly, or lookups throw MissingManifestResourceException.
                if (_resourceManager == null)
                {
                    _resourceManager = new ResourceManager("VideoOS.RemoteClient.Plugin.VideoWall.Resources.Strings.VideoWallResources", typeof(VideoWallResources).Assembly);
                }
                return _resourceManager;
            }
        }

        /// <summary>
        /// Looked up on every access and not cached. A key missing from the chosen culture falls
        /// back to the neutral resources, and GetString returns null if none of them has it.
        /// </summary>
        internal static string ContextMenuChangeViewLayout => ResourceManager.GetString("ContextMenuChangeViewLayout", Culture);

        internal static string ContextMenuClearView => ResourceManager.GetString("ContextMenuClearView", Culture);

        internal static string ContextMenuRemoveItemFromView => ResourceManager.GetString("ContextMenuRemoveItemFromView", Culture);

        internal static string ContextMenuSendToFloatingWindow => ResourceManager.GetString("ContextMenuSendToFloatingWindow", Culture);

        internal static string ContextMenuSendViewTo => ResourceManager.GetString("ContextMenuSendViewTo", Culture);

        internal static string MonitorTileMenuConnectMonitor => ResourceManager.GetString("MonitorTileMenuConnectMonitor", Culture);

        internal static string MonitorTileMenuDisconnectMonitor => ResourceManager.GetString("MonitorTileMenuDisconnectMonitor", Culture);

        internal static string MonitorTileTitleDisconnectedSuffix => ResourceManager.GetString("MonitorTileTitleDisconnectedSuffix", Culture);

        internal static string VideoMonitorCellPreview => ResourceManager.GetString("VideoMonitorCellPreview", Culture);
    }
}
