using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Thumbnail
    /// </summary>
    public interface ISyncThumbnail
    {
        /// <summary>
        /// Request a single image frame from the server
        /// </summary>
        GetThumbnailResponse GetThumbnail(VideoParams videoParams, System.TimeSpan timeout);

        /// <summary>
        /// Request a playback single image frame from the server
        /// </summary>
        GetThumbnailResponse GetThumbnailByTime(VideoParams videoParams, PlaybackParams playbackParams, System.TimeSpan timeout);
    }

}
