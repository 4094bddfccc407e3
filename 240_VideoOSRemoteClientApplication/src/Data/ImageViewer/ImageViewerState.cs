using System.Windows.Interop;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    /// <summary>
    /// The state of the Image Viewer.
    /// </summary>
    public enum ImageViewerState
    {
        /// <summary>
        /// The Image Viewer is displaying live video.
        /// </summary>
        Live,

        /// <summary>
        /// The Image Viewer is displaying recorded, playback video from multiple tiles.
        /// </summary>
        AsyncPlayback,

        /// <summary>
        /// The Image Viewer is displaying recorded, playback video from a single tile only ("sync tile mode").
        /// </summary>
        SyncPlayback,

        /// <summary>
        /// The Image Viewer is in setup mode.
        /// </summary>
        Setup,
    }
}
