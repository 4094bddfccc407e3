/*
 * Internal contract for video objects that take their setup from a stream request response.
 */
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Interface for IBaseVideo
    /// </summary>
    internal interface IBaseVideo
    {
        void Initialize(RequestStreamResponse response);
    }
}
