using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// A video frame to push.
    /// </summary>
    public class PushVideoFrame
    {
        /// <summary>
        /// Frame data.
        /// </summary>
        public byte[] FrameData;
    }
}
