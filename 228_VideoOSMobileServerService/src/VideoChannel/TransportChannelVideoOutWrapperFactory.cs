using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{

    public class TransportChannelVideoOutWrapperFactory : ITransportChannelVideoOutWrapperFactory
    {
        /// <summary>
        /// Creates a new wrapper on every call; nothing is cached or shared between calls.
        /// </summary>
        public ITransportChannelVideoOutWrapper Create(VideoParams videoParams, ChannelParams channelParams)
        {
            return new TransportChannelVideoOutWrapper(videoParams, channelParams);
        }
    }
}
