using System;
using System.Threading.Tasks;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Task-based video stream requests. A download stream takes video parameters and optional
    /// playback parameters, while an upload stream takes none. Stream change and carousel control
    /// come from the inherited control interface. Unlike the callback form, playback parameters
    /// here have no default and must be passed explicitly.
    /// </summary>
    public interface IVideoAwait : IVideoControlAwait, IStreamControlAwait<VideoParams>
    {
        /// <summary>
        /// Command for requesting video stream.
        /// </summary>
        /// <param name="videoParams">Video parameters.</param>
        /// <param name="playbackParams">Playback parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>RequestStreamResponseDownload.</returns>
        Task<RequestStreamResponseDownload> RequestStreamAsync(VideoParams videoParams, PlaybackParams playbackParams, TimeSpan timeout);

        /// <summary>
        /// Command for requesting upload video stream.
        /// </summary>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>RequestStreamResponseUpload.</returns>
        Task<RequestStreamResponseUpload> RequestUploadStreamAsync(TimeSpan timeout);
    }
}
