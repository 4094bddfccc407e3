/*
 * Creates video stream-out wrappers through the generic factory interface by closing the generic
 * wrapper over VideoData; both params are passed through unchanged.
 */
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{

    public class TransportChannelVideoOutWrapperFactory : ITransportChannelStreamOutWrapperFactory<VideoOS.Mobile.Portable.VideoChannel.VideoData>
    {
        public ITransportChannelStreamOutWrapper<VideoOS.Mobile.Portable.VideoChannel.VideoData> Create(StreamParams videoParams, ChannelParams channelParams)
        {
            return new TransportChannelStreamOutWrapper<VideoOS.Mobile.Portable.VideoChannel.VideoData>(videoParams, channelParams);
        }
    }
}
