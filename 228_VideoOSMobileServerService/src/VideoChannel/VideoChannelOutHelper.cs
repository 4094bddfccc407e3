/*
 * Builds the outgoing transport channel for the given channel parameters: a plain HTTP channel or
 * an HTTPS one. When the caller passes no request tracker, a new one carrying the channel's byte
 * order is supplied.
 */
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Server.Service.VideoChannel.HTTP;
using VideoOS.Mobile.Windows.Log;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    internal class VideoChannelOutHelper
    {
        /// <param name="channelParams">The ch params.</param>
        /// <param name="clientRequests">Used for non-push communication channels.</param>
        public static ITransportChannelVideoOut CreateTransportChannel(ChannelParams channelParams,
                                                                       ClientRequests clientRequests = null)
        {
            ITransportChannelVideoOut iTransportChannelVideoOut = null;
            // Callers that pass no tracker get a fresh one per channel, so no requests are shared.
            if (null == clientRequests)
            {
                clientRequests = new ClientRequests(){ByteOrder = channelParams.ByteOrder};
            }

            try
            {
                // Any other channel type leaves the result null, and exceptions from a constructor
                // are logged, after which null is returned.
                switch (channelParams.ChannelType)
                {
                    case ChannelTypes.Http: // HTTP/HTTP PULL
                        iTransportChannelVideoOut =
                            new HttpTransportChannelVideoOut(channelParams, clientRequests);
                        break;
                    case ChannelTypes.Https: // HTTPS (SSL/TLS)
                        iTransportChannelVideoOut =
                            new HttpTransportChannelSecureVideoOut(channelParams, clientRequests);
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("VideoChannelOut.CreateActualChannel", ex.Message);
            }

            return iTransportChannelVideoOut;
        }
    }
}
