/*
 * Lets a video source report the quality of its incoming connection.
 */
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    public interface IVideoSourceQuality
    {
        ConnectionQuality GetInputConnectionQuality();
    }
}
