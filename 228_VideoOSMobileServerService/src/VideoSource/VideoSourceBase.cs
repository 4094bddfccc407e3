/*
 * Declares a delegate that hands handlers a batch of video data items in a single call.
 */
namespace VideoOS.Mobile.Server.Service.VideoSource
{
    public delegate void OnVideoData(System.Collections.Generic.IEnumerable<VideoOS.Mobile.Portable.VideoChannel.VideoData> data);
}
