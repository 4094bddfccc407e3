/*
 * Internal contract for download video objects and the response they start from.
 */
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Interface for Video Download
    /// </summary>
    internal interface IVideoDownload
    {
        /// <summary>
        /// Takes the download-specific response type rather than the base RequestStreamResponse
        /// that IBaseVideo uses.
        /// </summary>
        void Initialize(RequestStreamResponseDownload response);
    }
}
