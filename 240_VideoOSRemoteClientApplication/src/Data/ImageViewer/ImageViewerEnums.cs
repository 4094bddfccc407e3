/*
 * Groups the image viewer enums: the viewer mode (live, two kinds of playback, setup), the
 * multicast state, and whether digital zoom is forced on, forced off or not forced.
 */
namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    public class ImageViewerEnums
    {
        public enum ImageViewerState
        {
            Live,
            AsyncPlayback,
            SyncPlayback,
            Setup
        }

        public enum MulticastMode
        {
            Disabled = 0,
            Stopped = 1,
            Started = 2
        };

        public enum ForceDigitalZoomType
        {
            NoForce = 0,
            ForceEnabled = 1,
            ForceDisabled = 2
        };
    }
}
