using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Class with Sync Video functionality, RequestStreamSync
    /// </summary>
    public interface IVideoSync : IVideoControlSync, IStreamControlSync<VideoParams>
    {
        /// <summary>
        /// Request video stream for given camera and channel. Returned object for download can then be used for videos.
        /// </summary>
        /// <param name="videoParams">Parameter specifying more details about what is being requested</param>
        /// <param name="playbackParams">Playback params specifying playback speed and time position</param>
        /// <param name="timeout">Time it will wait for the action to complete</param>
        /// <returns>Response data</returns>
        RequestStreamResponseDownload RequestStream(VideoParams videoParams, PlaybackParams playbackParams, TimeSpan timeout);

        /// <summary>
        /// Request a stream to be sent to us. The server will respond to this request with a stream,
        /// and we will be capable of uploading image frames to the server via the UploadVideoStream
        /// function which will distribute/multicast the frames we send to any client subscribing to
        /// that video stream.
        /// </summary>
        /// <param name="timeout">Time it will wait for the action to complete</param>
        /// <returns>Response data</returns>
        RequestStreamResponseUpload RequestUploadStream(TimeSpan timeout);
    }
}
