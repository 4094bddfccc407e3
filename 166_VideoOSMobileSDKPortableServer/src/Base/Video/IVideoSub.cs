/*
 * Contract with a single method that requests the next video frame.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    public interface IVideoSub
    {
        void GetNextFrame();
    }
}
