/*
 * Serves the HTTP video channel unchanged, except that its listener prefixes use the https scheme
 * and the secure meta channel's port.
 */
using System;

using VideoOS.Mobile.Server.Service.Configuration;

namespace VideoOS.Mobile.Server.Service.VideoChannel.HTTP
{
    class HttpTransportChannelSecureVideoOut : HttpTransportChannelVideoOut
    {
        // Uri properties
        public override string UriPreffix { get { return "https"; } }
        /// <summary>
        /// The base constructor reads this virtual property while building its prefixes, so the
        /// override already applies there. The IP still comes from the non-secure meta channel
        /// settings.
        /// </summary>
        public override int UriPort { get { return InternalConfig.Config.HttpSecureMetaChannel.Address.Port; } }

        public HttpTransportChannelSecureVideoOut(ChannelParams tChannelParams, ClientRequests clientRequests)
            : base(tChannelParams, clientRequests)
        {
        }
    }
}
