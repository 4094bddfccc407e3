/*
 * Callback signature that receives one VideoFrame; IVideo.NewFrame has this type.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    public delegate void OnVideoFrame(VideoFrame frame);
}
