/*
 * Groups what a stream-handling channel exposes: the stream, playback and carousel managers, its
 * user context and its login details.
 */
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal interface ICommChannelStream
    {

        StreamChannelsManager StreamChannelsManager { get; }

        PlaybackControllersManager PlaybackControllersManager { get; }

        CarouselsManager CarouselsManager { get; }

        ICommChannelUserContext ChannelUserContex { get; }

        ILoginDetails LoginDetails { get; }

    }
}
