using VideoOS.Mobile.Portable.VideoChannel.Binary;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// All data associated with a Video frame.
    /// </summary>
    public class PushVideoFrame : PushStreamData
    {
        public LocationInfo LocationInfo;

        public PushVideoFrame()
            : base()
        {
            // Null until a location is attached; consumers must check it.
            LocationInfo = null;
        }
    }
}
