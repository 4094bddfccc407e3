using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface IVideoAsync : IVideoControlAsync, IStreamControlAsync<VideoParams>
    {
        /// <summary>
        /// Command for requesting video stream.
        /// </summary>
        /// <param name="videoParams">Video parameters.</param>
        /// <param name="playbackParams">Playback</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult RequestStream(VideoParams videoParams, PlaybackParams playbackParams = null,
            OnResponse<RequestStreamResponseDownload> onSuccess = null,
            OnResponse<RequestStreamResponseDownload> onFail = null);

        /// <summary>
        /// Command for requesting upload video stream.
        /// </summary>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult RequestUploadStream(OnResponse<RequestStreamResponseUpload> onSuccess = null,
            OnResponse<RequestStreamResponseUpload> onFail = null);
    }
}
