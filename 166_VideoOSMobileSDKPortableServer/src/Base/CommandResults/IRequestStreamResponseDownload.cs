using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{    
    /// <summary>
    /// Fixes T to VideoParams, so StreamParams and VideoParams share one type.
    /// </summary>
    public partial interface IRequestStreamResponseDownload : IRequestStreamResponse, IBaseRequestStreamResponseDownload<VideoParams>
    {
        /// <summary>
        /// The video parameters
        /// </summary>
        VideoParams VideoParams { get; }
    }
}
