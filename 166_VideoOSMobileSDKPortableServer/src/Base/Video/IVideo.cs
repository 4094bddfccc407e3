/*
 * Exposes a settable OnVideoFrame handler, which takes a VideoFrame.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    public interface IVideo
    {
        OnVideoFrame NewFrame { get; set; }
    }
}
